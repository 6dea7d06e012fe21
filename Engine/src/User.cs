using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// The player: wallet, experience, level and the game's saved state.
	/// </summary>
	public class User
	{
		public User()
		{
			BetMultiplier = 1;
			DailyBonusMinuteDuration = 24 * 60;
			Level = new Level();
			Stats = new UserStats();
			Resources = new Dictionary<string, double>();
			Flags = new List<string>();
			Challenges = new Dictionary<string, ChallengeData>();
			CollectedIncentives = new List<string>();
			PendingIncentives = new List<Incentive>();
		}

		public double Credits { get; set; }
		public double Exp { get; set; }
		public double BetMultiplier { get; set; }
		public double DailyBonusMinuteDuration { get; set; }
		public Level Level { get; set; }
		public UserStats Stats { get; set; }

		/// <summary>
		/// Amounts of every resource other than Credits and Exp, by name.
		/// </summary>
		public Dictionary<string, double> Resources { get; set; }
		public List<string> Flags { get; set; }
		public Dictionary<string, ChallengeData> Challenges { get; set; }
		public List<LinkIncentive> PendingLinkIncentives { get; set; }
		public List<string> CollectedIncentives { get; set; }
		public List<Incentive> PendingIncentives { get; set; }

		/// <summary>
		/// Adds the resource's count to the amount of that name.
		/// </summary>
		public void UpdateResource(Resource resource)
		{
			switch (resource.Name)
			{
				case "Credits":
					Credits += resource.Count;
					break;
				case "Exp":
					Exp += resource.Count;
					break;
				default:
					double count;
					Resources.TryGetValue(resource.Name, out count);
					Resources[resource.Name] = count + resource.Count;
					break;
			}
		}

		public void UpdateResources(List<Resource> resources)
		{
			foreach (Resource resource in resources)
			{
				UpdateResource(resource);
			}
		}

		public bool HasFlag(string flag)
		{
			return Flags.Contains(flag);
		}

		public void SetFlag(string flag)
		{
			if (!Flags.Contains(flag)) Flags.Add(flag);
		}
	}
}
