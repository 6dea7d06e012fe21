/*
 * Derives from WinningJackpot and adds no members, so it differs only by its type.
 */
namespace Engine
{
	public class WinningProgressiveJackpot : WinningJackpot
	{
		public WinningProgressiveJackpot()
		{
		}
	}
}
