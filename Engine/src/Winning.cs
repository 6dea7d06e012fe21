/*
 * Pairs a payout with a multiplier that defaults to 1, not 0.
 */
namespace Engine
{
	public class Winning
	{
		public Winning()
		{
            Multiplier = 1;
		}

		public Payout Payout { get; set; }
		public double Multiplier { get; set; }

	}
}
