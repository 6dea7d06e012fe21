using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Pays when at least Count of Symbols show anywhere on the reels.
	/// </summary>
	public class ScatterPayout : Payout
	{
		public ScatterPayout()
		{
		}

		public override string Type
		{
			get { return "Scatter"; }
		}

		/// <summary>
		/// Returns the matching cells, or null when there are fewer than Count.
		/// </summary>
		public List<SymbolWithPosition> GetScatterMatches(MachineSymbols symbols)
		{
			List<SymbolWithPosition> matches = new List<SymbolWithPosition>();
			for (int x = 0; x < symbols.Count; x++)
			{
				for (int y = 0; y < symbols[x].Count; y++)
				{
					Symbol s = symbols[x][y];
					if (s != null && Symbols.Contains(s)) matches.Add(new SymbolWithPosition { Symbol = s, x = x, y = y });
				}
			}
			return matches.Count > 0 && matches.Count >= Count ? matches : null;
		}
	}
}
