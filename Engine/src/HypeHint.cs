/*
 * Bundles a name-keyed chance map, a payout and a near-hit hint.
 */
using System.Collections.Generic;

namespace Engine
{
	public class HypeHint
	{
		public HypeHint()
		{
		}

		public Dictionary<string, double> ChanceMap { get; set; }
		public Payout Payout { get; set; }
		public NearHitHint NearHit { get; set; }
	}
}
