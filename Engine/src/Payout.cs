using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// What a combination of Symbols pays: Amount of RewardType, multiplied by wilds unless FixedPayout.
	/// </summary>
	public class Payout
	{
		public Payout()
		{
			Symbols = new List<Symbol>();
			RewardType = "Credits";
		}

		public List<Symbol> Symbols { get; set; }

		/// <summary>
		/// How many symbols the payout needs.
		/// </summary>
		public int Count { get; set; }
		public double Amount { get; set; }
		public bool FixedPayout { get; set; }
		public string RewardType { get; set; }

		public virtual string Type
		{
			get { return "Line"; }
		}

		public List<Symbol> GetMatchingSymbols()
		{
			return new List<Symbol>(Symbols);
		}

		/// <summary>
		/// True when the symbol is the wanted one or a wild standing in for it.
		/// </summary>
		protected static bool Matches(Symbol wanted, Symbol actual)
		{
			return actual != null && (actual.Equals(wanted) || actual.IsWild());
		}

		public override string ToString()
		{
			return string.Join(" ", Symbols) + " pays " + Amount + " " + RewardType;
		}
	}
}
