/*
 * A scatter winning that adds a double dynamic multiplier.
 */
namespace Engine
{
	public class WinningDynamicScatter : WinningScatter
	{
		public WinningDynamicScatter()
		{
		}

		public double DynamicMultiplier { get; set; }
	}
}
