/*
 * Adds a double Weight to the inherited Resource members, nothing more.
 */
namespace Engine
{
	public class WeightedResource : Resource
	{
		public WeightedResource()
		{
		}


		public double Weight { get; set; }
	}
}
