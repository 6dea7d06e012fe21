/*
 * Listed in AnticipationResults.SuperSymbols; it declares nothing beyond its constructor.
 */
namespace Engine
{
	public class SuperSymbolAnticipationResult
	{
		public SuperSymbolAnticipationResult()
		{
		}
	}
}
