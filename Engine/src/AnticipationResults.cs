using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// Reels to anticipate, the cells teasing them and the sound to play.
	/// </summary>
	public class AnticipationResults
	{
		public AnticipationResults()
		{
		}

		public List<int> Reels { get; set; }
		public List<SuperSymbolAnticipationResult> SuperSymbols { get; set; }
		public List<Point2> Symbols { get; set; }
		public string HitSound { get; set; }
	}
}
