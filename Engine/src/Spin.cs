using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// One spin: who played, the bet and what came of it.
	/// </summary>
	public class Spin
	{
		public Spin()
		{
		}

		public User User { get; set; }
		public double BetAmount { get; set; }
		public SpinResult Result { get; set; }

		/// <summary>
		/// What each winning pays: its amount times its multiplier, or the amount alone when fixed.
		/// The bet and the experience are not in it.
		/// </summary>
		public List<Resource> AllWinnings()
		{
			return Result.Winnings.Select(w => new Resource
			{
				Name = w.Payout.RewardType,
				Count = w.Payout.FixedPayout ? w.Payout.Amount : w.Payout.Amount * w.Multiplier,
			}).ToList();
		}
	}
}
