/*
 * A subclass of Winning with no members of its own, so it is told apart only by its type.
 */
namespace Engine
{
	public class WinningJackpot : Winning
	{
		public WinningJackpot()
		{
		}
	}
}
