/*
 * Wraps a WheelPosition together with an active flag and step count.
 */
namespace Engine
{
	public class WheelGamePosition
	{
		public WheelGamePosition()
		{
		}

		public WheelPosition Position { get; set; }
		public bool Active { get; set; }
		public int Steps { get; set; }
	}
}
