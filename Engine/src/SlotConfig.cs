using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	/// <summary>
	/// What every slot machine is built from: its reels, paylines, anticipation rules and bets.
	/// </summary>
	public class SlotConfig
	{
		public SlotConfig()
		{
			BetResource = "Credits";
			VisibleSymbolsPerReel = 3;
			Layout = new List<WeightedReelLayout>();
			Paylines = new List<Payline>();
			Bets = new List<Bet>();
		}

		public string Name { get; set; }
		public string BetResource { get; set; }

		/// <summary>
		/// One reel per layout.
		/// </summary>
		public int ReelCount
		{
			get { return Layout.Count; }
		}
		public int VisibleSymbolsPerReel { get; set; }
		public List<WeightedReelLayout> Layout { get; set; }
		public List<Payline> Paylines { get; set; }

		/// <summary>
		/// Null when the machine has no anticipation; Paylines must then be non-empty.
		/// </summary>
		public List<Anticipation> Anticipation { get; set; }
		public List<Bet> Bets { get; set; }

		public List<Bet> GetBetsForLevel(int level)
		{
			return Bets.Where(b => b.MinLevel <= level).ToList();
		}
	}
}
