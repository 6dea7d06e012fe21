namespace Engine
{
	public interface ISlotFeature
	{
		/// <summary>
		/// Runs on a winning spin, after the winnings are set and before they are credited.
		/// </summary>
		void PostSpinUpdate(SpinResult result, User user);
	}
}
