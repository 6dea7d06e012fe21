namespace Engine
{
	/// <summary>
	/// A pool that starts at SeedAmount, grows by Contribution of each bet and is won with WinChance on a spin.
	/// </summary>
	public class ProgressiveJackpotConfig
	{
		public ProgressiveJackpotConfig()
		{
			RewardType = "Credits";
		}

		public double SeedAmount { get; set; }
		public double Contribution { get; set; }
		public double WinChance { get; set; }
		public string RewardType { get; set; }
	}
}
