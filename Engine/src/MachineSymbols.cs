using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// The visible symbols of every reel, first reel first.
	/// </summary>
	public class MachineSymbols : List<ReelSymbols>
	{
		public MachineSymbols()
		{
		}
	}
}
