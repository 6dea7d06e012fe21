namespace Engine
{
	/// <summary>
	/// One flag per visible row of a reel.
	/// </summary>
	public class ReelMask
	{
		public ReelMask(bool[] rows)
		{
			// Copied, so one array can be handed to every reel.
			Rows = (bool[])rows.Clone();
		}

		public bool[] Rows { get; set; }
	}
}
