namespace Engine
{
	/// <summary>
	/// A deep-link reward waiting for the server to confirm it.
	/// </summary>
	public class LinkIncentive
	{
		public LinkIncentive()
		{
		}

		public bool Collected { get; set; }
		public string LinkId { get; set; }
		public int DaysTenure { get; set; }
		public int DaysSinceLastPlayed { get; set; }
		public string PayerStatus { get; set; }
	}
}
