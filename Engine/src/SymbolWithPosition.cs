namespace Engine
{
	/// <summary>
	/// A symbol at reel x, row y.
	/// </summary>
	public class SymbolWithPosition
	{
		public SymbolWithPosition()
		{
		}

		public Symbol Symbol { get; set; }
		public int x { get; set; }
		public int y { get; set; }
	}
}
