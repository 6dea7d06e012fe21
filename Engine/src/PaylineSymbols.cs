using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// The symbols on a payline, one per reel in reel order.
	/// </summary>
	public class PaylineSymbols : List<SymbolWithPosition>
	{
		public PaylineSymbols()
		{
		}

		public Payline Payline { get; set; }

		public bool ContainsAWild()
		{
			return this.Any(s => s.Symbol.IsWild());
		}

		/// <summary>
		/// The product of the wilds' multipliers, 1 with no wild.
		/// </summary>
		public double GetMultiplierTotal(SlotConfig config)
		{
			double total = 1;
			foreach (SymbolWithPosition s in this)
			{
				if (s.Symbol.IsWild()) total *= s.Symbol.Multiplier;
			}
			return total;
		}
	}
}
