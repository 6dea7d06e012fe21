using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Anticipated when the line shows Symbols in order, other symbols between them.
	/// </summary>
	public class OrderedLineAnticipation : Anticipation
	{
		public OrderedLineAnticipation()
		{
		}

		public override bool IsAnticipated(PaylineSymbols line, out List<int> reels, out List<Point2> symbols, MachineMask disabled)
		{
			return Walk(line, disabled, true, false, out reels, out symbols);
		}
	}
}
