/*
 * A Winning that also records the payline it won on and the symbols that landed on it.
 */
namespace Engine
{
	public class WinningLine : Winning
	{
		public WinningLine()
		{
		}

		public PaylineSymbols Symbols { get; set; }
		public Payline Payline { get; set; }
	}
}
