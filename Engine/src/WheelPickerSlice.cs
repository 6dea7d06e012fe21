/*
 * A wheel slice whose text is its bet multiplier, formatted by double.ToString with the current
 * culture.
 */
namespace Engine
{
	public class WheelPickerSlice : SpinningWheelSlice
	{
		public WheelPickerSlice()
		{
		}

		public double BetMultiplier { get; set; }
		public string WedgeColor { get; set; }

		public override string GetText()
		{
			return BetMultiplier.ToString();
		}
	}
}
