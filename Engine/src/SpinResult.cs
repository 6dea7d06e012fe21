/*
 * Collects what one spin produced; jackpot machines, features and Spin.AllWinnings read their
 * parts from it.
 */
using System.Collections.Generic;

namespace Engine
{
	public class SpinResult
	{
		public SpinResult()
		{
		}

		public List<int> PositionShifts { get; set; }
		public AnticipationResults AnticipationResults { get; set; }
		public List<Winning> Winnings { get; set; }
		public Resource SpinCost { get; set; }
		public double SpinExp { get; set; }
		public MachineSymbols MachineSymbols { get; set; }
		public List<int> FinalPositions { get; set; }
		public HypeHint HypeHint { get; set; }
		public MysteryReveal MysteryReveal { get; set; }
		public int ReplayCount { get; set; }
		/// <summary>
		/// Set only when a multi-scatter jackpot count is reached; CalculateJackpotWin returns null
		/// while it is null.
		/// </summary>
		public MultiScatterJackpotResult MultiScatterJackpotResult { get; set; }
	}
}
