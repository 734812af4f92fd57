/*
 * Builds JSON request bodies for server calls and applies the server's replies to client state.
 * Every Req method creates a new request parameter object and fills the same five session fields
 * from NetworkCS.UserAccount and ApplicationData. It then copies entries from a List<object> into
 * typed fields by fixed index and cast, and serializes the result with Newtonsoft.Json. Rev
 * methods with a body deserialize the reply string into the matching result type and pass its
 * finance, honor-point or mission data to the SetReceive...ToUI helpers; the remaining Rev methods
 * discard the reply. Request_Taldalix and Receive_Taldalix pick the Req or Rev method for a
 * PacketType, so callers must pass the same type to both and supply params in the exact order each
 * Req method reads them.
 */
using System;
using System.Collections.Generic;

public partial class NetworkReceive
{
	#region Send&Receve Packet Function

	private void RevDirectBuyBossRaidTicket(string p)
	{
		// Deserializing a reply of JSON null gives a null jp, and the next member access then
		// throws NullReferenceException; nothing here checks for that.
		var jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.DirectBuyBossRaidTicketResultParameter>(p);

		// Only the finance section of the reply reaches the UI. Any other field of the result is
		// ignored.
		SetReceiveFinaceDataToUI(jp.finance);
	}

	private string ReqVortexDungeon_ChooseClrRewards(List<object> _params)
	{
		ServerCommon.VortexDungeon.VortexDungeon_ChooseClrRewardsRequestParameter rp = new ServerCommon.VortexDungeon.VortexDungeon_ChooseClrRewardsRequestParameter();
		// Every Req method in this file repeats this same five-line session header, so a change to
		// what the server expects here must be made in each one. countryCode is filled from
		// ApplicationData.ClientLanguage as written.
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// This is an unboxing cast, so the entry must be a boxed int. Passing a long such as 3L
		// throws InvalidCastException, and an empty list throws ArgumentOutOfRangeException.
		rp.clrrewardidx = (int)_params[0];
		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevVortexDungeon_ChooseClrRewards(string p)
	{
		// Only successMissionList from the reply is synced to local state.
		ServerCommon.VortexDungeon.VortexDungeon_ChooseClrRewardsResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_ChooseClrRewardsResultParameter>(p);

		// local정보 동기화
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	#region 세계 아레나 Start

	//매치 진행 계산(Arena Enter)
	private string ReqWorldArena_Enter(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_EnterRequestParameter rp = new ServerCommon.WorldArena.WorldArena_EnterRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// _params is never read, so callers may pass an empty list or even null for this request.
		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_Enter(string p)
	{
		ServerCommon.WorldArena.WorldArena_EnterResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_EnterResultParameter>(p);

		// The honor point sits inside arena_finance. If the server omits that object, this line
		// throws.
		SetReceiveFinaceHonorPointToUI(jp.arena_finance.worldArenaHonorPoint);
	}
	private string ReqWorldArena_RefreshMatchList(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_RefreshMatchListRequestParameter rp = new ServerCommon.WorldArena.WorldArena_RefreshMatchListRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// The three flags are read strictly by position: 0 is bProtectBuff, 1 is bInstantRefresh
		// and 2 is bProtocolDailyActiveLimitOn. A list like { true, false } throws at index 2
		// before anything is serialized.
		rp.bProtectBuff = (bool)_params[0];
		rp.bInstantRefresh = (bool)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_RefreshMatchList(string p)
	{
		ServerCommon.WorldArena.WorldArena_RefreshMatchListResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_RefreshMatchListResultParameter>(p);

		// The arena honor point is applied first and the general finance sync second, both from
		// the same reply.
		SetReceiveFinaceHonorPointToUI(jp.arena_finance.worldArenaHonorPoint);
		SetReceiveFinaceDataToUI(jp.sync_finance);
	}

	#endregion

	private string ReqWorldArena_SetDefenseTeam(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_SetDefenseTeamRequestParameter rp = new ServerCommon.WorldArena.WorldArena_SetDefenseTeamRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// These 'as' casts turn an entry of the wrong type into null instead of throwing, so a
		// mismatched team object is sent as a null field. The (int), (long) and (bool) casts
		// elsewhere in the file throw instead.
		rp.settings = _params[0] as ServerCommon.TeamSquadParameter;
		rp.arenaTeamExtInfo = _params[1] as ServerCommon.WorldArena.WorldArenaTeamExtInfo;


		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	/// <summary>
	/// An empty handler: the reply is received but nothing on the client is updated from it.
	/// </summary>
	private void RevWorldArena_SetDefenseTeam(string p)
	{
	}
	//순위 보상 받기
	private string ReqWorldArena_TakeRankRewards(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_TakeRankRewardsRequestParameter rp = new ServerCommon.WorldArena.WorldArena_TakeRankRewardsRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;


		// No parameters beyond the session header are sent, and _params is not read.
		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_TakeRankRewards(string p)
	{
		ServerCommon.WorldArena.WorldArena_TakeRankRewardsResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_TakeRankRewardsResultParameter>(p);

		// Same honor-point-then-finance order as RevWorldArena_RefreshMatchList, with both fields
		// at the top level of the reply.
		SetReceiveFinaceHonorPointToUI(jp.arena_finance.worldArenaHonorPoint);
		SetReceiveFinaceDataToUI(jp.sync_finance);
	}

	private string ReqWorldArena_GetCombatHistory(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_TakeRankRewardsRequestParameter rp = new ServerCommon.WorldArena.WorldArena_TakeRankRewardsRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;


		// Only the session header goes out. _params is not read, and the reply handler below is
		// empty.
		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_GetCombatHistory(string p)
	{
	}

	//상점 구매
	private string ReqWorldArena_BuyShopProduct(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_BuyShopProductRequestParameter rp = new ServerCommon.WorldArena.WorldArena_BuyShopProductRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;


		// idx must be a boxed int at index 0, read with the same unboxing rule as the other int
		// fields.
		rp.idx = (int)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_BuyShopProduct(string p)
	{
		ServerCommon.WorldArena.WorldArena_BuyShopProductResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_BuyShopProductResultParameter>(p);

		SetReceiveFinaceHonorPointToUI(jp.arena_finance.worldArenaHonorPoint);
		SetReceiveFinaceDataToUI(jp.sync_finance);
	}

	private string ReqWorldArena_StartChallenge(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_StartChallengeRequestParameter rp = new ServerCommon.WorldArena.WorldArena_StartChallengeRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Expects five entries in this order: target id (boxed long), team squad, extension info,
		// bUseDia, daily-limit flag. For example, passing the target as an int literal 42 instead
		// of 42L throws InvalidCastException here.
		rp.target_manidx = (long)_params[0];
		rp.settings = _params[1] as ServerCommon.TeamSquadParameter;
		rp.arenaTeamExtInfo = _params[2] as ServerCommon.WorldArena.WorldArenaTeamExtInfo;
		rp.bUseDia = (bool)_params[3];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[4];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_StartChallenge(string p)
	{
		ServerCommon.WorldArena.WorldArena_StartChallengeResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_StartChallengeResultParameter>(p);

		// Unlike the Enter and RefreshMatchList replies, the finance data here is nested one level
		// deeper under jp.info.
		SetReceiveFinaceHonorPointToUI(jp.info.arena_finance.worldArenaHonorPoint);
		SetReceiveFinaceDataToUI(jp.info.sync_finance);
	}

	private string ReqWorldArena_StartRevenge(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_StartRevengeRequestParameter rp = new ServerCommon.WorldArena.WorldArena_StartRevengeRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Same layout as StartChallenge minus the daily-limit flag, so only four entries are read
		// (indices 0 to 3).
		rp.target_manidx = (long)_params[0];
		rp.settings = _params[1] as ServerCommon.TeamSquadParameter;
		rp.arenaTeamExtInfo = _params[2] as ServerCommon.WorldArena.WorldArenaTeamExtInfo;
		rp.bUseDia = (bool)_params[3];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_StartRevenge(string p)
	{
		ServerCommon.WorldArena.WorldArena_StartRevengeResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_StartRevengeResultParameter>(p);

		// Reads honor point and finance from jp.info, matching the StartChallenge reply shape.
		SetReceiveFinaceHonorPointToUI(jp.info.arena_finance.worldArenaHonorPoint);
		SetReceiveFinaceDataToUI(jp.info.sync_finance);
	}

	private string ReqWorldArena_EndChallenge(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_EndChallengeRequestParameter rp = new ServerCommon.WorldArena.WorldArena_EndChallengeRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// A (string) cast of a null entry yields null without throwing. An entry of any other type
		// throws.
		rp.wincode = (string)_params[0];
		rp.target_manidx = (long)_params[1];
		rp.bWin = (bool)_params[2];
		// playtimesec must be a boxed int. For a 90-second fight the caller passes 90, not 90L.
		rp.playtimesec = (int)_params[3];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_EndChallenge(string p)
	{
		ServerCommon.WorldArena.WorldArena_EndChallengeResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_EndChallengeResultParameter>(p);

		// Only the completed-mission list is applied. Honor point and finance are not refreshed
		// from this reply.
		SetReceiveMissionDataToUI(jp.info.successMissionList);
	}

	private string ReqWorldArena_EndRevenge(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_EndRevengeRequestParameter rp = new ServerCommon.WorldArena.WorldArena_EndRevengeRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Same four-entry order as EndChallenge: wincode, target id, bWin, playtimesec.
		rp.wincode = (string)_params[0];
		rp.target_manidx = (long)_params[1];
		rp.bWin = (bool)_params[2];
		rp.playtimesec = (int)_params[3];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_EndRevenge(string p)
	{
		ServerCommon.WorldArena.WorldArena_EndRevengeResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_EndRevengeResultParameter>(p);

		// Like EndChallenge, only the mission list under jp.info is synced.
		SetReceiveMissionDataToUI(jp.info.successMissionList);
	}

	//방어팀 부여 정보 가져오기
	private string ReqWorldArena_GetRecentDefenseTeamInfo(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_GetRecentDefenseTeamInfoRequestParameter rp = new ServerCommon.WorldArena.WorldArena_GetRecentDefenseTeamInfoRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// The player id to look up is read from index 0 and must be a boxed long.
		rp.manidx = (long)_params[0];


		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_GetRecentDefenseTeamInfo(string p)
	{
	}

	private string ReqWorldArena_GetTotalRanking(List<object> _params)
	{
		// The three ranking requests send only the session header, and their reply handlers are
		// empty.
		ServerCommon.WorldArena.WorldArena_GetTotalRankingRequestParameter rp = new ServerCommon.WorldArena.WorldArena_GetTotalRankingRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_GetTotalRanking(string p)
	{
	}
	private string ReqWorldArena_GetAttackRanking(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_GetAttackRankingRequestParameter rp = new ServerCommon.WorldArena.WorldArena_GetAttackRankingRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_GetAttackRanking(string p)
	{
	}

	private string ReqWorldArena_GetDefenseRanking(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_GetDefenseRankingRequestParameter rp = new ServerCommon.WorldArena.WorldArena_GetDefenseRankingRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_GetDefenseRanking(string p)
	{
	}



	//방어팀 스킬순 등록 , 통신후 확인안함
	private string ReqWorldArena_SetDefenseTeamSkillOrder(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_SetDefenseTeamSkillOrderRequestParameter rp = new ServerCommon.WorldArena.WorldArena_SetDefenseTeamSkillOrderRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Only the extension info is sent, read with 'as', so a wrong entry type goes out as null.
		// The reply is ignored.
		rp.arenaTeamExtInfo = _params[0] as ServerCommon.WorldArena.WorldArenaTeamExtInfo;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_SetDefenseTeamSkillOrder(string p)
	{
	}


	//공격팀 설정 , 통신후 확인안함
	private string ReqWorldArena_SetAttackTeam(List<object> _params)
	{
		ServerCommon.WorldArena.WorldArena_SetAttackTeamRequestParameter rp = new ServerCommon.WorldArena.WorldArena_SetAttackTeamRequestParameter();
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Index 0 holds the squad and index 1 the extension info, the same order as
		// SetDefenseTeam.
		rp.settings = _params[0] as ServerCommon.TeamSquadParameter;
		rp.arenaTeamExtInfo = _params[1] as ServerCommon.WorldArena.WorldArenaTeamExtInfo;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevWorldArena_SetAttackTeam(string p)
	{
	}
	#region Manage_LockAndDecomposition
	//장비 잠궈두기
	private string ReqEquip_LockSwitch(List<object> _params)
	{
		ServerCommon.Equip_LockSwitchRequestParameter rp = new ServerCommon.Equip_LockSwitchRequestParameter();


		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// equipmanidx must be boxed Int64 and tlock boxed Int16. A plain int literal like 1 for
		// tlock throws, so callers pass (short)1.
		rp.equipmanidx = (Int64)_params[0];
		rp.tlock = (Int16)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevEquip_LockSwitch(string p)
	{
	}
	//보석 잠금
	private string ReqJewel_LockSwitch(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_LockSwitchRequestParameter rp = new ServerCommon.Jewels.Jewel_LockSwitchRequestParameter();


		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Same Int64 id plus Int16 tlock layout as the equipment lock.
		rp.jewelmanidx = (Int64)_params[0];
		rp.tlock = (Int16)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_LockSwitch(string p)
	{
	}
	//룬 잠금
	private string ReqRune_LockSwitch(List<object> _params)
	{
		ServerCommon.Runes.Rune_LockSwitchRequestParameter rp = new ServerCommon.Runes.Rune_LockSwitchRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Rune lock uses the identical two-entry layout, with the rune id at index 0.
		rp.runemanidx = (Int64)_params[0];
		rp.tlock = (Int16)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevRune_LockSwitch(string p)
	{
	}
	//장비 분해
	private string ReqEquip_DecompositionSwitch(List<object> _params)
	{
		ServerCommon.Equip_DecompositionSwitchRequestParameter rp = new ServerCommon.Equip_DecompositionSwitchRequestParameter();


		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// This is a direct reference cast, so the entry must already be a List<Numeric64>. A
		// List<long> throws InvalidCastException, while null passes through and serializes as
		// null.
		rp.equipmanidxlist = (List<ServerCommon.Numeric64>)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevEquip_DecompositionSwitch(string p)
	{
	}
	#endregion
	#endregion

	/// <summary>
	/// Maps a PacketType to the Req method that builds its JSON. None of the world arena, vortex
	/// dungeon, boss raid ticket or lock/decomposition methods above are reached through this
	/// switch.
	/// </summary>
	public string Request_Taldalix(ServerCommon.PacketType type, List<object> data)
	{
		// Stays empty for any type without a case, so callers receive string.Empty rather than an
		// exception for an unmatched type.
		string request = string.Empty;

		switch (type)
		{
			case ServerCommon.PacketType.HeroAscension_GetPlanListRequestParameter:
				request = ReqHeroList(data);
				break;
			case ServerCommon.PacketType.HeroAscension_CommitPlanProductionRequestParameter:
				request = ReqCommitPlanProduction(data);
				break;
			case ServerCommon.PacketType.LimiteBreakHeroRequestParameter:
				request = ReqLimiteBreakHero(data);
				break;
			case ServerCommon.PacketType.CostumeSwitchVisibleRequestParameter:
				request = ReqCostumeSwitchVisible(data);
				break;
			case ServerCommon.PacketType.GetContentsNavigationRequestParameter:
				request = ReqContentsNavInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentEnterRequestParameter:
				request = ReqArenaTournamentEnterInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentTeamSettingRequestParameter:
				request = ReqArenaTournamentTeamSettingInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentStartCombatRequestParameter:
				request = ReqArenaTournamentAtkStartCombatInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentGetMatchDefenderInfoRequestParameter:
				// This type is built by ReqArenaTournamentStartAtkTeamSettingInfo, which sends
				// roundcate and groupid.
				request = ReqArenaTournamentStartAtkTeamSettingInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentEndCombatRequestParameter:
				request = ReqArenaTournamentEndCombatDataInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentJoinPlayerInfoRequestParameter:
				request = ReqArenaTournamentJoinPlayerInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentCheerRequestParameter:
				request = ReqArenaTournamentEnterCheerInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentEndCombatInfoRequestParameter:
				request = ReqArenaTournamentEndCombatUserInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentGetRewardRequestParameter:
				request = ReqArenaTournamentRequestRewardInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournament_TakeCheerRankRewardRequestParameter:
				request = ReqArenaTournament_TakeCheerRankRewardRequestParameter(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentTakeJoinRewardRequestParameter:
				request = ReqArenaTournamentRequestJoinRewardInfo(data);
				break;
			case ServerCommon.PacketType.ArenaTournamentTakeCheerRewardRequestParameter:
				request = ReqArenaTournamentRequestCheerRewardInfo(data);
				break;
			case ServerCommon.PacketType.RuneEvolution_RequestParameter:
				request = ReqRuneEvolutionRequestInfo(data);
				break;
			case ServerCommon.PacketType.HeroSuperAwakening_DoAwakeRequestParameter:
				request = ReqHeroSuperAwakeningRequestInfo(data);
				break;
			case ServerCommon.PacketType.SuperPassiveSkill_ImbueRequestParameter:
				request = SuperPassiveSkill_ImbueRequestInfo(data);
				break;
			case ServerCommon.PacketType.SuperPassiveSkill_ConfirmImbueRequestParameter:
				request = SuperPassiveSkill_ConfirmImbueRequestInfo(data);
				break;
			case ServerCommon.PacketType.ScenarioAutoClearRequestParameter:
				request = ScenarioAutoClearRequestInfo(data);
				break;
		   case ServerCommon.PacketType.NewGuideQuest_GetJournalListRequestParameter:
				request = ReqRenewalGuideQuest_GetJournalList(data);
				break;
		   case ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter:
				request = ReqRenewalGuideQuest_TakeReward(data);
				break;
		   case ServerCommon.PacketType.NewGuideQuest_GetJournalRequestParameter:
				request = ReqRenewalGuideQuest_GetJournalRequest(data);
				break;
			case ServerCommon.PacketType.LimitGuestUser_GetRequestParameter:
				request = ReqLimitGuestUser(data);
				break;
			case ServerCommon.PacketType.AwakeningEquip_ChangeEffectRequestParameter:
				request = ReqAwakeningEquip_ChangeEffect(data);
				break;
			case ServerCommon.PacketType.AwakeningEquip_ChangeEffectConfirmRequestParameter:
				request = ReqAwakeningEquip_ChangeEffectConfirm(data);
				break;
		}
		return request;
	}

	/// <summary>
	/// Reply handling runs only for the types listed here. Any other type falls through the switch
	/// silently. Several types that Request_Taldalix builds have no case here, so their replies
	/// leave the interface untouched when they come through this path.
	/// </summary>
	public void Receive_Taldalix(ServerCommon.PacketType type, string parse)
	{
		switch (type)
		{
			// Cases key on the same RequestParameter enum members used in Request_Taldalix, so the
			// reply is dispatched with the type that built the request.
			case ServerCommon.PacketType.HeroAscension_GetPlanListRequestParameter:
				RevHeroList(parse);
				break;
			case ServerCommon.PacketType.HeroAscension_CommitPlanProductionRequestParameter:
				RevCommitPlanProduction(parse);
				break;
			case ServerCommon.PacketType.LimiteBreakHeroRequestParameter:
				RevLimiteBreakHero(parse);
				break;
			case ServerCommon.PacketType.RuneEvolution_RequestParameter:
				RevRuneEvolutionResultInfo(parse);
				break;
			case ServerCommon.PacketType.HeroSuperAwakening_DoAwakeRequestParameter:
				RevHeroSuperAwakeningResultInfo(parse);
				break;
			case ServerCommon.PacketType.SuperPassiveSkill_ImbueRequestParameter:
				SuperPassiveSkill_ImbueResultInfo(parse);
				break;
			case ServerCommon.PacketType.SuperPassiveSkill_ConfirmImbueRequestParameter:
				SuperPassiveSkill_ConfirmImbueResultInfo(parse);
				break;
			case ServerCommon.PacketType.ScenarioAutoClearRequestParameter:
				ScenarioAutoClearResultPram(parse);
				break;
			case ServerCommon.PacketType.NewGuideQuest_GetJournalListRequestParameter:
				RevRenewalGuideQuest_GetJournalList(parse);
				break;
			case ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter:
				RevRenewalGuideQuest_TakeReward(parse);
				break;
			case ServerCommon.PacketType.NewGuideQuest_GetJournalRequestParameter:
				RevRenewalGuideQuest_GetJournalResult(parse);
				break;
			case ServerCommon.PacketType.AwakeningEquip_ChangeEffectRequestParameter:
				RevAwakeningEquip_ChangeEffect(parse);
				break;
			case ServerCommon.PacketType.AwakeningEquip_ChangeEffectConfirmRequestParameter:
				RevAwakeningEquip_ChangeEffectConfirm(parse);
				break;
		}
	}

	#region Test send / receive Packet Function

	private string ReqHeroList(List<object> _params)
	{
		ServerCommon.HeroAcensions.HeroAscension_GetPlanListRequestParameter rp = new ServerCommon.HeroAcensions.HeroAscension_GetPlanListRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Sends only the session header, and RevHeroList below leaves the reply unused.
		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	private void RevHeroList(string p)
	{
	}

	private string ReqCommitPlanProduction(List<object> _params)
	{
		ServerCommon.HeroAcensions.HeroAscension_CommitPlanProductionRequestParameter rp = new ServerCommon.HeroAcensions.HeroAscension_CommitPlanProductionRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Index 0 is groupidx, index 1 is heroidx and index 2 must be a List<Int64> of material
		// ids. dfevtidx and bProgressDF come from ManagerCS at build time, not from _params.
		rp.groupidx = (int)_params[0];
		rp.heroidx = (int)_params[1];
		rp.materials = (List<Int64>)_params[2];
		rp.dfevtidx = ManagerCS.Getdfevtidx(); //Dead Frontier Event IDX
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private void RevCommitPlanProduction(string p)
	{
		ServerCommon.HeroAcensions.HeroAscension_CommitPlanProductionResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.HeroAcensions.HeroAscension_CommitPlanProductionResultParameter>(p);

		// Finance is applied before the mission list, both from the same reply.
		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	private string ReqLimiteBreakHero(List<object> _params)
	{
		ServerCommon.LimiteBreakHeroRequestParameter rp = new ServerCommon.LimiteBreakHeroRequestParameter();


		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Expects five entries: base hero id (Int64), list of Numeric64 material ids, bSetTeam,
		// list of team squads and lastteamidx (int). ManagerCS supplies the two event fields.
		rp.baseheromanidx = (Int64)_params[0];
		rp.rawheromanidxlist = (List<ServerCommon.Numeric64>)_params[1];
		rp.bSetTeam = (bool)_params[2];
		rp.settings = (List<ServerCommon.TeamSquadParameter>)_params[3];
		rp.lastteamidx = (int)_params[4];
		rp.dfevtidx = ManagerCS.Getdfevtidx(); //Dead Frontier Event IDX
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private void RevLimiteBreakHero(string p)
	{
		ServerCommon.LimiteBreakHeroResultParameter jp = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.LimiteBreakHeroResultParameter>(p);

		// Only sync_finance is applied from this reply.
		SetReceiveFinaceDataToUI(jp.sync_finance);
	}

	private string ReqCostumeSwitchVisible(List<object> _params)
	{
		ServerCommon.Costume.CostumeSwitchVisibleRequestParameter rp = new ServerCommon.Costume.CostumeSwitchVisibleRequestParameter();


		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// bvisible is declared as an int here, so the caller must pass an int such as 1 or 0. A
		// boxed bool true throws.
		rp.bvisible = (int)_params[0];
		rp.cost_manidx = (Int64)_params[1];
		rp.costidx = (int)_params[2];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private string ReqContentsNavInfo(List<object> _params)
	{
		// Sends the session header only, and _params is not read.
		ServerCommon.GetContentsNavigationRequestParameter rp = new ServerCommon.GetContentsNavigationRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}	

	private string ReqArenaTournamentEnterInfo(List<object> _params)
	{
		// Sends the session header only, and _params is not read.
		ServerCommon.ArenaTournament.ArenaTournamentEnterRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentEnterRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}	

	private string ReqArenaTournamentTeamSettingInfo(List<object> _params)
	{
		ServerCommon.ArenaTournament.ArenaTournamentTeamSettingRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentTeamSettingRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Index 0 must be a List<TeamSquadParameter>. A null entry is sent as null, while another
		// list type throws.
		rp.settings = (List<ServerCommon.TeamSquadParameter>)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private string ReqArenaTournamentAtkStartCombatInfo(List<object> _params)
	{
		ServerCommon.ArenaTournament.ArenaTournamentStartCombatRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentStartCombatRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// groupid sits at index 0 and the squad list at index 1.
		rp.groupid = (int)_params[0];
		rp.settings = (List<ServerCommon.TeamSquadParameter>)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private string ReqArenaTournamentStartAtkTeamSettingInfo(List<object> _params)
	{
		ServerCommon.ArenaTournament.ArenaTournamentGetMatchDefenderInfoRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentGetMatchDefenderInfoRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Here roundcate is index 0 and groupid index 1, which is the reverse of where groupid
		// sits in ReqArenaTournamentAtkStartCombatInfo.
		rp.roundcate = (int)_params[0];
		rp.groupid = (int)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}	

	private string ReqArenaTournamentEndCombatDataInfo(List<object> _params)
	{
		ServerCommon.ArenaTournament.ArenaTournamentEndCombatRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentEndCombatRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// Five entries: seasonNo, roundcate, groupid (all boxed ints), then owner and target as
		// ArenaTournamentCombat_Result. An entry of any other type throws on the cast.
		rp.seasonNo = (int)_params[0];
		rp.roundcate = (int)_params[1];
		rp.groupid = (int)_params[2];
		rp.owner = (ServerCommon.ArenaTournament.ArenaTournamentCombat_Result)_params[3];
		rp.target = (ServerCommon.ArenaTournament.ArenaTournamentCombat_Result)_params[4];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private string ReqArenaTournamentJoinPlayerInfo(List<object> _params)
	{		
		ServerCommon.ArenaTournament.ArenaTournamentJoinPlayerInfoRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentJoinPlayerInfoRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// cheer_manidx is read from index 0 as a boxed Int64.
		rp.cheer_manidx = (Int64)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}

	private string ReqArenaTournamentEnterCheerInfo(List<object> _params)
	{
		ServerCommon.ArenaTournament.ArenaTournamentCheerRequestParameter rp = new ServerCommon.ArenaTournament.ArenaTournamentCheerRequestParameter();

		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;

		// The field is spelled cheear_manidx on this request type, while the join-player request
		// uses cheer_manidx; each must be set by its own name.
		rp.cheear_manidx = (Int64)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(rp);
	}
	#endregion
}
