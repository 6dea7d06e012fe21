using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// Chains lie on some cells of the reels; a win breaks the chains on its winning cells.
	/// </summary>
	public class BreakingChainsSlotFeature : ISlotFeature
	{
		public BreakingChainsSlotFeature(ChainLayout layout)
		{
			Layout = layout;
		}

		public ChainLayout Layout { get; private set; }

		/// <summary>
		/// The chains of the params that lie on the reels, or null when there are none.
		/// </summary>
		public static ChainLayout GetStartingLayout(SlotConfig config, BreakingChainsSlotFeatureParams p)
		{
			if (p.Chains == null) return null;
			List<Point2> chains = p.Chains.Where(c => c.x >= 0 && c.x < config.ReelCount && c.y >= 0 && c.y < config.VisibleSymbolsPerReel).ToList();
			return chains.Count == 0 ? null : new ChainLayout { Chains = chains };
		}

		public void PostSpinUpdate(SpinResult result, User user)
		{
			foreach (Winning winning in result.Winnings)
			{
				IEnumerable<SymbolWithPosition> cells = null;
				if (winning is WinningLine)
				{
					// Only the cells that make the payout: its symbols and the wilds.
					List<Symbol> wanted = winning.Payout.GetMatchingSymbols();
					cells = (winning as WinningLine).Symbols.Where(s => wanted.Contains(s.Symbol) || s.Symbol.IsWild());
				}
				else if (winning is WinningScatter)
				{
					cells = (winning as WinningScatter).Symbols;
				}

				if (cells == null) continue;
				foreach (SymbolWithPosition cell in cells)
				{
					Layout.Chains.Remove(new Point2(cell.x, cell.y));
				}
			}
		}
	}
}
