namespace Engine
{
	/// <summary>
	/// Pays when the line shows Symbols in reel order from the first reel, wilds standing in.
	/// </summary>
	public class LinePayout : Payout
	{
		public LinePayout()
		{
		}

		public virtual bool LineMatches(PaylineSymbols line)
		{
			if (line.Count < Symbols.Count) return false;
			for (int i = 0; i < Symbols.Count; i++)
			{
				if (!Matches(Symbols[i], line[i].Symbol)) return false;
			}
			return true;
		}
	}
}
