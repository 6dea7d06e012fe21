using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// Settings shared by every machine.
	/// </summary>
	public class GameConfig
	{
		public GameConfig()
		{
			Bets = new List<Bet>();
			ProgressiveJackpotConfigs = new Dictionary<string, ProgressiveJackpotConfig>();
			ManagedGameConfig = new ManagedGameConfig();
		}

		public static GameConfig Instance { get; set; } = new GameConfig();

		/// <summary>
		/// The bets of machines that have none of their own.
		/// </summary>
		public List<Bet> Bets { get; set; }

		/// <summary>
		/// By machine name.
		/// </summary>
		public Dictionary<string, ProgressiveJackpotConfig> ProgressiveJackpotConfigs { get; set; }
		public List<MultiScatterJackpotConfig> MultiScatterJackpotConfigs { get; set; }
		public ManagedGameConfig ManagedGameConfig { get; set; }

		public bool HasProgressiveConfigForMachine(string machineName)
		{
			return machineName != null && ProgressiveJackpotConfigs.ContainsKey(machineName);
		}

		public ProgressiveJackpotConfig GetProgressiveConfigForMachine(string machineName)
		{
			return HasProgressiveConfigForMachine(machineName) ? ProgressiveJackpotConfigs[machineName] : null;
		}

		public List<Bet> GetBetsForLevel(int level)
		{
			return Bets.Where(b => b.MinLevel <= level).ToList();
		}
	}
}
