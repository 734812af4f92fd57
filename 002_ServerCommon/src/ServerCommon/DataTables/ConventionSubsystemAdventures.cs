/*
 * Adventure difficulties, the last section index for each, and level clear types.
 */
namespace ServerCommon.DataTables
{
	public enum AdventureDifficultType
	{
		None	= 0,
		ArmesNormal,
		ArmesHard,
		ArmesHell,
		ContinentHard,
		ContinentHell,
		SealHard,
		SealHell,
		ForgottenIslandHard,
		ForgottenIslandHell,
		MAX,
	}

	/// <summary>
	/// Names match AdventureDifficultType without None and MAX; values rise in the same order, e.g.
	/// ArmesNormal 72, then ArmesHard 144.
	/// </summary>
	public enum AdventureEndSectionUidx
	{
		ArmesNormal = 72,
		ArmesHard = 144,
		ArmesHell = 216,
		ContinentHard = 256,
		ContinentHell = 296,
		SealHard = 344,
		SealHell = 392,
		ForgottenIslandHard = 440,
		ForgottenIslandHell = 488,
	}

	public enum AdventureLevelClearType 
	{
		Annihilation = 0,
		TimeAttack,
	}
}
