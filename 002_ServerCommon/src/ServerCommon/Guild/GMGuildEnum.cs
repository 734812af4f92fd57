namespace ServerCommon.Guild
{
	public enum GuildEventCode
	{
		/// <summary>
		/// None = 0 means no event.
		/// </summary>
		None = 0,
		Create = 1,
		Delete = 2,
		JoinAccepted = 3,
		Banish = 4,
		PermissionMaster = 5,
		Disjoin = 6,
		Rename = 7
	}

	public enum GuildJoinRequestState
	{
		/// <summary>
		/// Requesting is the default 0.
		/// </summary>
		Requesting = 0,
		Accepted = 1,
		Denied = 2,
		Canceled = 3
	}

	public enum GuildJoinType
	{
		/// <summary>
		/// Free is the default 0.
		/// </summary>
		Free = 0,
		Ask = 1
	}

	public enum GuildLongPropKey
	{
		/// <summary>
		/// Long-property key; 0 is unset.
		/// </summary>
		None = 0,
		CheckInTotCount = 1 // 길드출석체크용 - 일일히 다른 VO 짤 필요 없이 LongVO를 GuildVO줄때도 같이 줌
	}

	public enum GuildMemberGrade
	{
		/// <summary>
		/// Lower value means higher rank, and None is 3 rather than 0, so a default grade of 0
		/// reads as Master.
		/// </summary>
		Master = 0,
		Elder = 1,
		Member = 2,
		None = 3
	}

	// 길드미션목표타입은 DB에 저장되는 값이다.
	public enum GuildMissionTaskType
	{
		/// <summary>
		/// Values are stored in the database, so none may be renumbered or reused.
		/// </summary>
		Kill_Any = 101,	//	몬스터 등급 구분 없이 어떤 몬스터든 처치
		Kill_A4 = 102,	//	A4등급 몬스터 처치
		Kill_A5 = 103,	//	A5등급 몬스터 처치
		Kill_A1 = 104,	//	A1등급 몬스터 처치
		Kill_A2 = 105,	//	A2 등급 몬스터 처치
		Kill_A3 = 106,	//	A3등급 몬스터 처치
		Kill_Boss = 107,	//	모든 보스 타입 몬스터 처치
		Kill_Rare = 108,	//	모든 희귀(레어) 몬스터 처치
		Kill_Uniquue = 109,	//	모든 유니크 몬스터 처치
		Join_BossRaid = 110,	//		
		Win_BossRaid = 111,	


		// Scenario
		Win_AdtLevel_Any = 209,

		// Arena
		Entry_Arena = 701,
		/// <summary>
		/// Arena_Victory and Arena_Win are separate stored codes.
		/// </summary>
		Arena_Victory = 702,
		Arena_Win = 703,

		// Tower
		Entry_Tower = 801,
		/// <summary>
		/// The Tower band continues at 815 and 816 after 801.
		/// </summary>
		Kill_TowerBossAny = 815,	// 타워 아무 보스나 처치한다.

		Entry_Fortress = 816,	// 요새전 입장 체크

		// Quest
		Done_MissionAny = 1201,

		// Hero
		Hero_Enchant = 17,
		/// <summary>
		/// Hero codes 10 and 17 sit below the 100 bands.
		/// </summary>
		Hero_Lv_Any = 10,

		DefenseJoin = 1001,		// 공성전 입장 하고 결과 체크

		GuildRaidJoin = 1101,	// 길드레이드에 참가하여 결과 체크

		/// <summary>
		/// Codes sit in hundreds bands per content: 100 kills, 700 arena, 800 tower and so on.
		/// </summary>
		GuildWarMemberCombat_Try = 2101,

		//Vortex Dungeon
		VortexDungeon_Clr_Any = 2301,
		/// <summary>
		/// Tier numbers map to codes as code = 2301 + tier; for example T3 = 2304.
		/// </summary>
		VortexDungeon_Clr_T1 = 2302,
		VortexDungeon_Clr_T2 = 2303,
		VortexDungeon_Clr_T3 = 2304,
		VortexDungeon_Clr_T4 = 2305,
		VortexDungeon_Goblin_Kill = 2306,
		VortexDungeon_Goblin_Met = 2307,
        VortexDungeon_Try_Any = 2308,

        // 영웅 진급 관련
        HeroAscension_Get_Any = 3501,		// 영웅 진급 아무 등급 획득
		/// <summary>
		/// Grades follow 3501 for any grade.
		/// </summary>
		HeroAscension_Get_S = 3502,		// 영웅 진급 S등급 획득
		HeroAscension_Get_A = 3503,		// 영웅 진급 A등급 획득
		HeroAscension_Get_B = 3504,		// 영웅 진급 B등급 획득

		
	}

	public enum GuildState
	{
		/// <summary>
		/// Active is the default 0.
		/// </summary>
		Active = 0,
		Drop = 1,
		ChangeMaster = 2,
	}

	public enum GuildTreasureRegState
	{
		/// <summary>
		/// Wait is the default 0.
		/// </summary>
		Wait = 0,
		Progress = 1,
		Done = 2,
	}

	public enum GuildTreasureRemoveReason
	{
		/// <summary>
		/// ExpireTime is the default 0 reason.
		/// </summary>
		ExpireTime = 0,
		TakeReward = 1,
		DeleteMember = 2,
	}
}
