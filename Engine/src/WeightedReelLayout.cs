using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// The stops of one reel, top to bottom.
	/// </summary>
	public class WeightedReelLayout : List<WeightedSymbol>
	{
		public WeightedReelLayout()
		{
		}
	}
}
