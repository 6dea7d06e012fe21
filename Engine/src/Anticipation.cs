using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// A rule that slows the last reels down when the first ones show Symbols, teasing a win.
	/// </summary>
	public abstract class Anticipation
	{
		protected Anticipation()
		{
			Symbols = new List<Symbol>();
		}

		public string HitSound { get; set; }

		/// <summary>
		/// The teasing symbols.
		/// </summary>
		public List<Symbol> Symbols { get; set; }

		/// <summary>
		/// True when the line shows every one of Symbols with a reel still to come. Gives the
		/// reels after the last teasing one and the cells (reel, row) that tease.
		/// </summary>
		public abstract bool IsAnticipated(PaylineSymbols line, out List<int> reels, out List<Point2> symbols, MachineMask disabled);

		/// <summary>
		/// Walks the line from the first reel. In order, each cell must be the next wanted symbol;
		/// otherwise any wanted symbol not yet seen. With fromFirstReel every cell up to the last
		/// teasing one must tease. Cells set in disabled never tease.
		/// </summary>
		protected bool Walk(PaylineSymbols line, MachineMask disabled, bool inOrder, bool fromFirstReel, out List<int> reels, out List<Point2> symbols)
		{
			reels = new List<int>();
			symbols = new List<Point2>();
			List<Symbol> wanted = new List<Symbol>(Symbols);
			foreach (SymbolWithPosition cell in line)
			{
				if (wanted.Count == 0)
				{
					reels.Add(cell.x);
					continue;
				}

				int found = -1;
				if (disabled == null || !disabled.IsSet(cell.x, cell.y))
				{
					found = inOrder ? (IsWanted(wanted[0], cell.Symbol) ? 0 : -1) : wanted.FindIndex(w => IsWanted(w, cell.Symbol));
				}

				if (found >= 0)
				{
					wanted.RemoveAt(found);
					symbols.Add(new Point2(cell.x, cell.y));
				}
				else if (fromFirstReel)
				{
					return false;
				}
			}
			return wanted.Count == 0 && reels.Count > 0;
		}

		private static bool IsWanted(Symbol wanted, Symbol actual)
		{
			return actual.Equals(wanted) || actual.IsWild();
		}
	}
}
