namespace Engine
{
	/// <summary>
	/// Per-spin options. PRNG, when set, replaces the machine's generator so a spin can be replayed.
	/// </summary>
	public class SpinOptions
	{
		public SpinOptions()
		{
			ExpMultiplier = 1.0;
		}

		public PRNG PRNG { get; set; }
		public double ExpMultiplier { get; set; }
		public bool ProgressiveJackpotEnabled { get; set; }
	}
}
