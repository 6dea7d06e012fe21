namespace Engine
{
	/// <summary>
	/// The cells a payline runs through (Mask) and the cells switched off on it (DisabledMask).
	/// </summary>
	public class Payline
	{
		public Payline(int reelCount, int visibleSymbolsPerReel)
		{
			Mask = new MachineMask(reelCount, visibleSymbolsPerReel);
			DisabledMask = new MachineMask(reelCount, visibleSymbolsPerReel);
		}

		public MachineMask Mask { get; set; }
		public MachineMask DisabledMask { get; set; }
	}
}
