using System.Linq;

namespace Engine
{
	/// <summary>
	/// Counts the config's symbol on the reels after a win and pays the jackpot for that count.
	/// </summary>
	public class MultiScatterJackpotMachine
	{
		public MultiScatterJackpotMachine(MultiScatterJackpotConfig config)
		{
			Config = config;
		}

		public MultiScatterJackpotConfig Config { get; private set; }

		/// <summary>
		/// The count and the amount of the largest payout it reaches, or null when it reaches none.
		/// </summary>
		public MultiScatterJackpotResult CalculateIfWinAMultiScatterJackpot(User user, SpinResult result, SlotConfig config)
		{
			int count = result.MachineSymbols.Sum(reel => reel.Count(s => s != null && s.Name == Config.SymbolName));
			var reached = Config.Payouts.Where(p => p.Key <= count).OrderBy(p => p.Key).ToList();
			if (reached.Count == 0) return null;

			return new MultiScatterJackpotResult { SymbolCount = count, Amount = reached.Last().Value };
		}

		public WinningJackpot CalculateJackpotWin(User user, SpinResult result)
		{
			if (result.MultiScatterJackpotResult == null) return null;

			return new WinningJackpot
			{
				Payout = new Payout { Amount = result.MultiScatterJackpotResult.Amount, RewardType = Config.RewardType, FixedPayout = true },
			};
		}
	}
}
