namespace Engine
{
	/// <summary>
	/// Marks a slot machine.
	/// </summary>
	public interface ISlotMachine
	{
	}
}
