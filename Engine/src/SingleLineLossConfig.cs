using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// The chance of one kind of loss: a line that shows Payout's pattern (Default) or that one
	/// reel's move would have made pay (NearHit), with or without wilds.
	/// </summary>
	public class SingleLineLossConfig
	{
		public enum PatternType
		{
			Default,
			NearHit
		}

		public SingleLineLossConfig()
		{
			ShiftBuckets = SingleLinePayoutConfig.NoShifts();
			WildChances = new List<WildPayout>();
		}

		public PatternType OptionalPatternType { get; set; }
		public double LossChance { get; set; }

		/// <summary>
		/// The chance of the variant without a wild.
		/// </summary>
		public double NoWild { get; set; }
		public double[] ShiftBuckets { get; set; }
		public Payout Payout { get; set; }
		public List<WildPayout> WildChances { get; set; }
		public Dictionary<string, double> HypeChance { get; set; }

		public bool DefinesWildChances
		{
			get { return WildChances.Any(w => w.Chance > 0); }
		}

		public bool MatchesLine(PaylineSymbols line)
		{
			LinePayout linePayout = Payout as LinePayout;
			return linePayout != null && linePayout.LineMatches(line);
		}

		/// <summary>
		/// Null for the no-wild share (the first NoWild of the roll), else the wild whose share
		/// holds the roll; past every share, null.
		/// </summary>
		public WildPayout RollForWild(double roll)
		{
			double running = NoWild;
			if (roll < running) return null;
			foreach (WildPayout wild in WildChances)
			{
				running += wild.Chance;
				if (wild.Chance > 0 && roll < running) return wild;
			}
			return null;
		}

		public ShiftChance GetShift(double roll)
		{
			return SingleLinePayoutConfig.RollShift(ShiftBuckets, roll);
		}
	}
}
