/*
 * Public fields pairing a step count with a float weight.
 */
namespace Engine
{
	public class WheelSteps
	{
		public int Steps;
		public float Weight;
		public WheelSteps()
		{
		}
	}

}
