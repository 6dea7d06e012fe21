namespace Engine
{
	/// <summary>
	/// Game-wide switches managed from outside the machines.
	/// </summary>
	public class ManagedGameConfig
	{
		public ManagedGameConfig()
		{
		}

		public bool NoExpOnSpin { get; set; }
	}
}
