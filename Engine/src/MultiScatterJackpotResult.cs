/*
 * Records how many scatter symbols showed and the jackpot amount paid.
 */
namespace Engine
{
	public class MultiScatterJackpotResult
	{
		public MultiScatterJackpotResult()
		{
		}

		public int SymbolCount { get; set; }
		public double Amount { get; set; }
	}
}
