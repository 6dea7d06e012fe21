/// <summary>
/// Declares result categories with no explicit values, so each member's integer is its declaration
/// position from zero, and inserting or reordering members shifts every later value.
/// </summary>
public enum ResultType
{
	UtterLoss,
	UtterLossWithWilds,
	LossWDiamonds,
	LossWAnticipatedBonus,
	LossWAnticipatedFreespin,
	LossWin,
	LossWinWithWilds,
	LossWinWAnticipatedBonus,
	LossWinWAnticipatedFreespin,
	StandardWin,
	StandardWinWithWilds,
	StandardWinWAnticipatedBonus,
	StandardWinWAnticipatedFreespin,
	StandardHighWin,
	StandardHighWinWithWilds,
	StandardHighWinWAnticipatedBonus,
	StandardHighWinWAnticipatedFreespin,
	BigWin,
	BigWinWithWilds,
	BigWinWAnticipatedBonus,
	BigWinWAnticipatedFreespin,
	MegaWin,
	MegaWinWithWilds,
	EpicWin,
	EpicWinWithWilds,
	Bonus,
	Freespin3,
	Freespin4,
	Freespin5,
	FiveOfAKind,
	FiveOfAKindWithWilds,
	Custom,
}
