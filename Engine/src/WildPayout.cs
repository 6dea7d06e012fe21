/*
 * Bundles a multiplier with a chance and a mystery chance.
 */
namespace Engine
{
	public class WildPayout
	{
		public WildPayout()
		{
		}

		public double Multiplier { get; set; }
		public double Chance { get; set; }
		public double MysteryChance { get; set; }
	}
}
