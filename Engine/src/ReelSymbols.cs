using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// The visible symbols of one reel, top row first. A null entry is a cell left out.
	/// </summary>
	public class ReelSymbols : List<Symbol>
	{
		public ReelSymbols()
		{
		}
	}
}
