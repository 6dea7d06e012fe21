using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Anticipated when the line shows Symbols in order from the first reel.
	/// </summary>
	public class LineAnticipation : Anticipation
	{
		public LineAnticipation()
		{
		}

		public override bool IsAnticipated(PaylineSymbols line, out List<int> reels, out List<Point2> symbols, MachineMask disabled)
		{
			return Walk(line, disabled, true, true, out reels, out symbols);
		}
	}
}
