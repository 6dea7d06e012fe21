using System.Collections.Generic;

namespace Engine
{
	public class WildBurstDisplayMechanic : DisplayMechanic
	{
		public WildBurstDisplayMechanic()
		{
			// Points starts as an empty list, so callers can add to it without a null check.
			this.Points = new List<Engine.Point>();
		}

		public Symbol WildSymbol { get; set; }

		public Engine.Config.WildBurstShape Shape { get; set; }

		public List<Engine.Point> Points { get; set; }
	}
}
