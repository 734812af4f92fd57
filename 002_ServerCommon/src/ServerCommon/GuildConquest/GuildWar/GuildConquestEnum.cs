/*
 * Guild war enums for outcomes, season and warfare states, member combat results and war results.
 */
namespace ServerCommon.GuildConquest.GuildWar
{
	public enum GuildWarOutComeType
	{
		DEC_TIMEOUT = 0,
		DEC_WIN = 1,
		DEC_LOSE = 2,
	}

	public enum GuildWarSeasonState
	{
		InReady = 0,
		InPlay,
		EndAsWaitReport,
		EndAsInReport,
		Ended,
	}

	public enum GuildWarfareState
	{
		InPeace = 0,
		InWar,
		InEnd,
		EndCool,		
	}

	/// <summary>
	/// Draw takes 0 here, where WarResultType has None; Win and Lose are 1 and 2 in both.
	/// </summary>
	public enum MemberCombatResult
	{
		Draw,
		Win,
		Lose
	}

	public enum WarResultType
	{
		None = 0,
		Win = 1,
		Lose = 2,
	}
}
