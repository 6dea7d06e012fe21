using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// A machine with one payline through the middle row, with the chance of each payout and loss.
	/// </summary>
	public class SingleLineSlotConfig : SlotConfig
	{
		public SingleLineSlotConfig()
		{
			LinePayouts = new List<SingleLinePayoutConfig>();
			Symbols = new List<Symbol>();
		}

		public List<SingleLinePayoutConfig> LinePayouts { get; set; }

		/// <summary>
		/// May be null: every losing combination is then an utter loss.
		/// </summary>
		public List<SingleLineLossConfig> LossConfigs { get; set; }

		public List<Payout> Payouts
		{
			get { return LinePayouts.Select(p => p.Payout).ToList(); }
		}

		public bool AllowDuplicateResultsForLosses { get; set; }
		public List<MysterySymbolConfig> MysterySymbolConfigs { get; set; }

		/// <summary>
		/// Every symbol of the machine, mystery substitutes included.
		/// </summary>
		public List<Symbol> Symbols { get; set; }
		public string MachineCategory { get; set; }
	}
}
