namespace Engine
{
	/// <summary>
	/// A slice of a prize wheel.
	/// </summary>
	public abstract class SpinningWheelSlice
	{
		protected SpinningWheelSlice()
		{
		}

		/// <summary>
		/// The label shown on the slice.
		/// </summary>
		public abstract string GetText();
	}
}
