/*
 * A winning with a Point2 position and a DoubleExpAdded flag.
 */
namespace Engine
{
	public class WinningIndependantScatter : Winning
	{
		public WinningIndependantScatter()
		{
		}

		public Point2 Pos { get; set; }

		public bool DoubleExpAdded { get; set; }
	}
}
