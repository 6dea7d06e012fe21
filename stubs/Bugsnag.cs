// Stand-in for the Bugsnag crash reporter: only the severity the game's config names.
namespace Bugsnag
{
	public enum LogSeverity
	{
		Error
	}
}
