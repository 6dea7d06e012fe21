namespace Engine
{
	/// <summary>
	/// A reel stop. ShiftType "-" pulls the payline up onto it from below, "+" down onto it from above, "+-" both.
	/// </summary>
	public class WeightedSymbol
	{
		public WeightedSymbol()
		{
		}

		public Symbol Symbol { get; set; }
		public string ShiftType { get; set; }
	}
}
