namespace Engine
{
	/// <summary>
	/// Marks the settings a machine is given for one of its features.
	/// </summary>
	public interface ISlotFeatureParams
	{
	}
}
