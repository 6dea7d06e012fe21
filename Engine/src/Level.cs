namespace Engine
{
	/// <summary>
	/// The player's level and the experience each bet unit earns at it.
	/// </summary>
	public class Level
	{
		public Level()
		{
			LevelNum = 1;
			ExpSpinMultiplier = 1;
		}

		public int LevelNum { get; set; }
		public double ExpSpinMultiplier { get; set; }
	}
}
