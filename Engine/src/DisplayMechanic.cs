/*
 * Declares a class whose only member is a parameterless constructor.
 */
namespace Engine
{
	public class DisplayMechanic
	{
		public DisplayMechanic()
		{
		}
	}
}
