namespace Engine
{
	/// <summary>
	/// A chance that a win replays ReplayCount more times.
	/// </summary>
	public class ReplayPayout
	{
		public ReplayPayout()
		{
		}

		public double Chance { get; set; }
		public int ReplayCount { get; set; }
	}
}
