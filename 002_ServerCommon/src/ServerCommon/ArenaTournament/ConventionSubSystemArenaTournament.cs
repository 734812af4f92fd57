/*
 * Tournament enums for combat, round and season results and states, with explicit or implied
 * integer values.
 */
namespace ServerCommon.ArenaTournament
{
	#region Arena Tournament
	public enum ArenaTournamentCombatResult
	{
		None = 0,
		Lose = 1,
		Win = 2,
		Draw,
	}
	public enum ArenaTournamentCombatState
	{
		Wait = 0,
		Start = 1,
		End = 2,
	}

	/// <summary>
	/// Rank_1 to Rank_3 come first, so Round4 here is 4 while ArenaTournamentRound.Round4 is 2; a
	/// cast between the two enums does not keep the round.
	/// </summary>
	public enum ArenaTournamentRewardRank
	{	
		Rank_1 = 1,
		Rank_2 = 2,
		Rank_3 = 3,
		Round4 = 4,
		Round8 = 5,
		Round16 = 6,
		Round32 = 7,
	}
	/// <summary>
	/// Counts from the final outward, Final 0 to Round32 5, so MAX is 6, one past the last round.
	/// </summary>
	public enum ArenaTournamentRound
	{
		Final = 0,
		Semifinal,
		Round4,
		Round8,
		Round16,
		Round32,

        MAX
	}

	public enum ArenaTournamentRoundResult
	{
		None = 0,
		Lose = 1,
		Win = 2,
		GiveUp,
	}

	public enum ArenaTournamentRoundState
	{
		None = 0,
		Wait = 1,
		Play = 2,
		Close,
		StartReport,
		WaitNextRound
	}

	public enum ArenaTournamentSeasonState
	{
		WaitCopy = 0,	//시즌 시작 전 준비
		WaitPlay = 1,
		InPlay = 2,//////시즌 진행
		EndAsWaitReport = 3,
		EndAsInReport = 4,
		EndAsWaitNewSeason = 5,
	}
	#endregion
}
