using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Pays when the line shows every one of Symbols in any order, wilds standing in.
	/// </summary>
	public class UnorderedLinePayout : LinePayout
	{
		public UnorderedLinePayout()
		{
		}

		public override bool LineMatches(PaylineSymbols line)
		{
			List<Symbol> free = new List<Symbol>();
			foreach (SymbolWithPosition s in line) free.Add(s.Symbol);

			// Exact symbols are taken first, so the wilds are left for what has no exact match.
			List<Symbol> missing = new List<Symbol>();
			foreach (Symbol wanted in Symbols)
			{
				if (!free.Remove(wanted)) missing.Add(wanted);
			}
			foreach (Symbol wanted in missing)
			{
				Symbol wild = free.Find(s => s.IsWild());
				if (wild == null) return false;
				free.Remove(wild);
			}
			return true;
		}
	}
}
