/*
 * Display mechanic with wild symbol, burst shape and points; Points starts as an empty list, not
 * null.
 */
using System.Collections.Generic;

namespace Engine
{
	public class WildBurstDisplayMechanic : DisplayMechanic
	{
		public WildBurstDisplayMechanic()
		{
			this.Points = new List<Point>();
		}

		public Symbol WildSymbol { get; set; }

		public Config.WildBurstShape Shape { get; set; }

		public List<Point> Points { get; set; }
	}
}
