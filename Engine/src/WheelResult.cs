/*
 * Pairs an integer step count with a double winning amount.
 */
namespace Engine
{
	public class WheelResult
	{
		public WheelResult()
		{
		}


		public int Steps { get; set; }
		public double Winning { get; set; }

	}
}
