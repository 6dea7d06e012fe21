/*
 * A per-reel grid of row flags; the sized constructor starts every cell false.
 */
using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// One ReelMask per reel.
	/// </summary>
	public class MachineMask : List<ReelMask>
	{
		public MachineMask()
		{
		}

		public MachineMask(int reelCount, int visibleSymbolsPerReel)
		{
			for (int i = 0; i < reelCount; i++)
			{
				Add(new ReelMask(new bool[visibleSymbolsPerReel]));
			}
		}

		public bool IsSet(int reel, int row)
		{
			// A reel or row beyond the grid reads as unset rather than throwing.
			return reel < Count && row < this[reel].Rows.Length && this[reel].Rows[row];
		}
	}
}
