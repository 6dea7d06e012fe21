using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// The chance of one payout (OverallHit), split into a standard hit and wild hits, and the
	/// chance of each number of shifted reels.
	/// </summary>
	public class SingleLinePayoutConfig
	{
		public SingleLinePayoutConfig()
		{
			ShiftBuckets = NoShifts();
			WildChances = new List<WildPayout>();
			ReplayChances = new List<ReplayPayout>();
		}

		public double OverallHit { get; set; }
		public double StandardHit { get; set; }
		public int Priority { get; set; }

		/// <summary>
		/// The chance of each ShiftChance, indexed by its value.
		/// </summary>
		public double[] ShiftBuckets { get; set; }
		public Payout Payout { get; set; }
		public List<WildPayout> WildChances { get; set; }
		public List<ReplayPayout> ReplayChances { get; set; }
		public Dictionary<string, double> HypeChance { get; set; }

		public ShiftChance GetShift(double roll)
		{
			return RollShift(ShiftBuckets, roll);
		}

		/// <summary>
		/// All the chance on no shifted reel.
		/// </summary>
		internal static double[] NoShifts()
		{
			double[] buckets = new double[(int)ShiftChance.DontCare + 1];
			buckets[(int)ShiftChance.Zero] = 1;
			return buckets;
		}

		/// <summary>
		/// A draw over the buckets, weighted by their chances; never DontCare.
		/// </summary>
		internal static ShiftChance RollShift(double[] buckets, double roll)
		{
			int count = System.Math.Min(buckets.Length, (int)ShiftChance.DontCare);
			double target = roll * buckets.Take(count).Sum();
			double running = 0;
			for (int i = 0; i < count; i++)
			{
				running += buckets[i];
				if (buckets[i] > 0 && target < running) return (ShiftChance)i;
			}
			return ShiftChance.Zero;
		}
	}
}
