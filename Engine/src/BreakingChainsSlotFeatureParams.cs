using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Chains holds the cells chained at the start.
	/// </summary>
	public class BreakingChainsSlotFeatureParams : ISlotFeatureParams
	{
		public BreakingChainsSlotFeatureParams()
		{
		}

		public bool IsEnabled { get; set; }
		public List<Point2> Chains { get; set; }
	}
}
