using System;

namespace Engine
{
	/// <summary>
	/// A seeded generator, so that a spin can be played again with the same rolls.
	/// </summary>
	public class PRNG
	{
		private readonly Random random;

		public PRNG(int seed)
		{
			random = new Random(seed);
		}

		/// <summary>
		/// In [0, 1).
		/// </summary>
		public double NextDouble()
		{
			return random.NextDouble();
		}

		/// <summary>
		/// Never negative.
		/// </summary>
		public int NextInt()
		{
			return random.Next();
		}

		/// <summary>
		/// In [0, maxValue).
		/// </summary>
		public int Next(int maxValue)
		{
			return random.Next(maxValue);
		}
	}
}
