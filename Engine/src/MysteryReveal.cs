using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// What the mystery symbols of a win turned out to be.
	/// </summary>
	public class MysteryReveal
	{
		public MysteryReveal()
		{
		}

		public List<Symbol> ActualResults { get; set; }
	}
}
