using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Anticipated when the line shows Symbols in any order.
	/// </summary>
	public class SetLineAnticipation : Anticipation
	{
		public SetLineAnticipation()
		{
		}

		public override bool IsAnticipated(PaylineSymbols line, out List<int> reels, out List<Point2> symbols, MachineMask disabled)
		{
			return Walk(line, disabled, false, false, out reels, out symbols);
		}
	}
}
