using System;

namespace Engine
{
	/// <summary>
	/// Grows a machine's jackpot pool by a share of each bet and pays it out on a lucky roll.
	/// </summary>
	public class ProgressiveJackpotMachine
	{
		public ProgressiveJackpotMachine(ProgressiveJackpotConfig config)
		{
			Config = config;
			Pool = config.SeedAmount;
		}

		public ProgressiveJackpotConfig Config { get; private set; }
		public double Pool { get; private set; }

		/// <summary>
		/// Adds the spin's share to the pool, then rolls: on a win the whole pool is paid and it
		/// starts again from the seed; otherwise null.
		/// </summary>
		public WinningProgressiveJackpot CalculateJackpotWin(SpinResult result, User user, Random rand)
		{
			Pool += -result.SpinCost.Count * Config.Contribution;
			if (rand.NextDouble() >= Config.WinChance) return null;

			WinningProgressiveJackpot win = new WinningProgressiveJackpot
			{
				Payout = new Payout { Amount = Pool, RewardType = Config.RewardType, FixedPayout = true },
			};
			Pool = Config.SeedAmount;
			return win;
		}
	}
}
