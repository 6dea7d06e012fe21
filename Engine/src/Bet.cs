namespace Engine
{
	/// <summary>
	/// A bet amount, offered from MinLevel on.
	/// </summary>
	public class Bet
	{
		public Bet()
		{
		}

		public double Amount { get; set; }
		public int MinLevel { get; set; }
	}
}
