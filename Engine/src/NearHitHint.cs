namespace Engine
{
	/// <summary>
	/// The reel that, moved one way, would have made the payout.
	/// </summary>
	public class NearHitHint
	{
		public NearHitHint()
		{
		}

		public Payout Payout { get; set; }
		public bool Downward { get; set; }
		public int ReelIndex { get; set; }
	}
}
