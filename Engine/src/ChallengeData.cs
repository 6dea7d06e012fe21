using System;

namespace Engine
{
	/// <summary>
	/// The player's state in one challenge.
	/// </summary>
	public class ChallengeData
	{
		public ChallengeData()
		{
		}

		public string Key { get; set; }
		public string Badge { get; set; }
		public bool Completed { get; set; }
		public bool Failed { get; set; }
		public DateTime CompletedTime { get; set; }
		public double Progress { get; set; }
	}
}
