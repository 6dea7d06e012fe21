using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Pays Payouts[n] when n or more SymbolName symbols show on MachineName's reels.
	/// </summary>
	public class MultiScatterJackpotConfig
	{
		public MultiScatterJackpotConfig()
		{
			Payouts = new Dictionary<int, double>();
			RewardType = "Credits";
		}

		public string MachineName { get; set; }
		public string SymbolName { get; set; }
		public Dictionary<int, double> Payouts { get; set; }
		public string RewardType { get; set; }
	}
}
