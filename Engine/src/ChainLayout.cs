using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// The cells that are still chained.
	/// </summary>
	public class ChainLayout
	{
		public ChainLayout()
		{
			Chains = new List<Point2>();
		}

		public List<Point2> Chains { get; set; }

		public ChainLayout DeepCopy()
		{
			return new ChainLayout { Chains = Chains.ToList() };
		}
	}
}
