/*
 * A winning listing matched positions and symbols; both lists start null, not empty.
 */
using System.Collections.Generic;

namespace Engine
{
	public class WinningScatter : Winning
	{
		public WinningScatter()
		{
		}

		public List<Point2> Matches { get; set; }
		public List<SymbolWithPosition> Symbols { get; set; }
	}
}
