/*
 * Declares a class with no members beyond a parameterless constructor.
 */
namespace Engine
{
	public class Point
	{
		public Point()
		{
		}
	}
}
