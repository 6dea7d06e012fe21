/*
 * Public fields pairing an integer position with a double reward.
 */
namespace Engine
{
	public class WheelPosition
	{
		public int Position;
		public double Reward;
		public WheelPosition()
		{
		}
	}

}
