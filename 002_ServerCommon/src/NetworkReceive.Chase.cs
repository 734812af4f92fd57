using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using Newtonsoft.Json;

public partial class NetworkReceive
{
	/// <summary>
	/// Builds the JSON body of the request types of this part (see NetworkConnection.MakeSendPacket).
	/// A type without a case here gets string.Empty, and MakeSendPacket asks the next part.
	/// </summary>
	public string Request_Chase(PacketType type, List<object> data)
	{
		string result = string.Empty;

		switch (type)
		{
			case PacketType.ReformCashShop_GetRequestParameter:
				result = ReqReformCashShop_Get(data);
				break;
			case PacketType.ReadyGuildRaidCombatRequestParameter:
				result = ReqReadyGuildRaidCombat(data);
				break;
			case PacketType.ReadyTowerRushCombatRequestParameter:
				result = ReqReadyTowerRushCombat(data);
				break;
			case PacketType.ReadyTowerRushCombatV2RequestParameter:
				result = ReqReadyTowerRushCombatV2(data);
				break;
			case PacketType.RealTimeArena_BuyShopProductRequestParameter:
				result = ReqRealTimeArena_BuyShopProduct(data);
				break;
			case PacketType.RealTimeArena_BuyTicketRequestParameter:
				result = ReqRealTimeArena_BuyTicket(data);
				break;
			case PacketType.RealTimeArena_CancelMatchingRequestParameter:
				result = ReqRealTimeArena_CancelMatching(data);
				break;
			case PacketType.RealTimeArena_CheckMatchingRequestParameter:
				result = ReqRealTimeArena_CheckMatching(data);
				break;
			case PacketType.RealTimeArena_EnterModeRequestParameter:
				result = ReqRealTimeArena_EnterMode(data);
				break;
			case PacketType.RealTimeArena_EnterShopRequestParameter:
				result = ReqRealTimeArena_EnterShop(data);
				break;
			case PacketType.RealTimeArena_MissionRequestParameter:
				result = ReqRealTimeArena_Mission(data);
				break;
			case PacketType.RealTimeArena_RefreshShopProductRequestParameter:
				result = ReqRealTimeArena_RefreshShopProduct(data);
				break;
			case PacketType.RealTimeArena_StartMatchingRequestParameter:
				result = ReqRealTimeArena_StartMatching(data);
				break;
			case PacketType.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter:
				result = ReqRegisterGuildNoticetoGuildPublicChatMSG(data);
				break;
			case PacketType.Rename_AccountNickNameRequestParameter:
				result = ReqRename_AccountNickName(data);
				break;
			case PacketType.Rename_GuildNameRequestParameter:
				result = ReqRename_GuildName(data);
				break;
			case PacketType.Rune_ChangeOptionRequestParameter:
				result = ReqRune_ChangeOption(data);
				break;
			case PacketType.Rune_ChangeOptionRollbackRequestParameter:
				result = ReqRune_ChangeOptionRollback(data);
				break;
			case PacketType.SetGuildRaidDifficultyRequestParameter:
				result = ReqSetGuildRaidDifficulty(data);
				break;
			case PacketType.Shop_BuyFragmentRequestParameter:
				result = ReqShop_BuyFragment(data);
				break;
			case PacketType.SpecialEnchantingHeroRequestParameter:
				result = ReqSpecialEnchantingHero(data);
				break;
			case PacketType.StartGuildRaidCombatRequestParameter:
				result = ReqStartGuildRaidCombat(data);
				break;
			case PacketType.SummonTowerHeroRequestParameter:
				result = ReqSummonTowerHero(data);
				break;
			case PacketType.SummonTowerHeroV2RequestParameter:
				result = ReqSummonTowerHeroV2(data);
				break;
			case PacketType.SuperAwakeningDungeonAccumulateReward_TakeRequestParameter:
				result = ReqSuperAwakeningDungeonAccumulateReward_Take(data);
				break;
			case PacketType.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter:
				result = ReqSuperAwakeningDungeon_ChooseClrRewards(data);
				break;
			case PacketType.SuperAwakeningDungeon_EndRequestParameter:
				result = ReqSuperAwakeningDungeon_End(data);
				break;
			case PacketType.SuperAwakeningDungeon_StartRequestParameter:
				result = ReqSuperAwakeningDungeon_Start(data);
				break;
			case PacketType.TakeGuildRaidRewardRequestParameter:
				result = ReqTakeGuildRaidReward(data);
				break;
			case PacketType.TakeMissionPerfectRewardRequestParameter:
				result = ReqTakeMissionPerfectReward(data);
				break;
			case PacketType.TakeMissionRewardRequestParameter:
				result = ReqTakeMissionReward(data);
				break;
			case PacketType.TransFormRuneRequestParameter:
				result = ReqTransFormRune(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Chase(PacketType type, string parse)
	{
		switch (type)
		{
			case PacketType.ReadyTowerRushCombatRequestParameter:
				RevReadyTowerRushCombat(parse);
				break;
			case PacketType.ReadyTowerRushCombatV2RequestParameter:
				RevReadyTowerRushCombatV2(parse);
				break;
			case PacketType.RealTimeArena_BuyShopProductRequestParameter:
				RevRealTimeArena_BuyShopProduct(parse);
				break;
			case PacketType.RealTimeArena_BuyTicketRequestParameter:
				RevRealTimeArena_BuyTicket(parse);
				break;
			case PacketType.RealTimeArena_EnterModeRequestParameter:
				RevRealTimeArena_EnterMode(parse);
				break;
			case PacketType.RealTimeArena_MissionRequestParameter:
				RevRealTimeArena_Mission(parse);
				break;
			case PacketType.RealTimeArena_RefreshShopProductRequestParameter:
				RevRealTimeArena_RefreshShopProduct(parse);
				break;
			case PacketType.Rename_AccountNickNameRequestParameter:
				RevRename_AccountNickName(parse);
				break;
			case PacketType.Rename_GuildNameRequestParameter:
				RevRename_GuildName(parse);
				break;
			case PacketType.Rune_ChangeOptionRequestParameter:
				RevRune_ChangeOption(parse);
				break;
			case PacketType.Shop_BuyFragmentRequestParameter:
				RevShop_BuyFragment(parse);
				break;
			case PacketType.SpecialEnchantingHeroRequestParameter:
				RevSpecialEnchantingHero(parse);
				break;
			case PacketType.SummonTowerHeroRequestParameter:
				RevSummonTowerHero(parse);
				break;
			case PacketType.SummonTowerHeroV2RequestParameter:
				RevSummonTowerHeroV2(parse);
				break;
			case PacketType.SuperAwakeningDungeonAccumulateReward_TakeRequestParameter:
				RevSuperAwakeningDungeonAccumulateReward_Take(parse);
				break;
			case PacketType.SuperAwakeningDungeon_EndRequestParameter:
				RevSuperAwakeningDungeon_End(parse);
				break;
			case PacketType.SuperAwakeningDungeon_StartRequestParameter:
				RevSuperAwakeningDungeon_Start(parse);
				break;
			case PacketType.TakeMissionPerfectRewardRequestParameter:
				RevTakeMissionPerfectReward(parse);
				break;
			case PacketType.TakeMissionRewardRequestParameter:
				RevTakeMissionReward(parse);
				break;
			case PacketType.TransFormRuneRequestParameter:
				RevTransFormRune(parse);
				break;
		}
	}

	// The request types of this part (R to Z). Each builder reads the list its callers pass, by
	// position, and fills the common fields as the builders in NetworkReceive02.cs do; the daily
	// limit flag of the types NetworkConnection.CheckDailyActiveLimitParameter names is the last
	// entry. A reply handler applies only the finance and missions the reply carries; everything
	// else of a reply is read by the caller's own delegate.

	// UIController: the guild idx (int).
	private string ReqReadyGuildRaidCombat(List<object> _params)
	{
		ServerCommon.GuildConquest.ReadyGuildRaidCombatRequestParameter rp = new ServerCommon.GuildConquest.ReadyGuildRaidCombatRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// TowerUI: the floor (int), the tower category (int), the paid-with-gems flag (true from
	// NotEnoughTowerDlg, the gem popup), the retry flag, then the active team idx (int).
	private string ReqReadyTowerRushCombat(List<object> _params)
	{
		ServerCommon.TowerRush.ReadyTowerRushCombatRequestParameter rp = new ServerCommon.TowerRush.ReadyTowerRushCombatRequestParameter();
		FillSession(rp);

		rp.towerlv = (int)_params[0];
		rp.towertype = (int)_params[1];
		rp.bCash = (bool)_params[2];
		rp.bRetry = (bool)_params[3];
		rp.usingTeamIdx = (int)_params[4];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevReadyTowerRushCombat(string p)
	{
		ServerCommon.TowerRush.ReadyTowerRushCombatResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TowerRush.ReadyTowerRushCombatResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// TowerFortressUI, TowerRenewalUI: the retry value (int), the paid-with-gems flag, the tower
	// category (int), the floor (int), the active team idx (int), then the daily-limit flag
	// NetworkConnection appends.
	private string ReqReadyTowerRushCombatV2(List<object> _params)
	{
		ServerCommon.TowerRush.ReadyTowerRushCombatV2RequestParameter rp = new ServerCommon.TowerRush.ReadyTowerRushCombatV2RequestParameter();
		FillSession(rp);

		rp.retry = (int)_params[0];
		rp.bCash = (bool)_params[1];
		rp.towertype = (int)_params[2];
		rp.towerlv = (int)_params[3];
		rp.usingTeamIdx = (int)_params[4];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[5];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevReadyTowerRushCombatV2(string p)
	{
		ServerCommon.TowerRush.ReadyTowerRushCombatV2ResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TowerRush.ReadyTowerRushCombatV2ResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// RealTimeArenaStore: the product idx (int).
	private string ReqRealTimeArena_BuyShopProduct(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_BuyShopProductRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_BuyShopProductRequestParameter();
		FillSession(rp);

		rp.pidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRealTimeArena_BuyShopProduct(string p)
	{
		ServerCommon.RealTimeArena.RealTimeArena_BuyShopProductResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_BuyShopProductResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.sync_finance);
		SetReceiveRealTimeArenaFinanceToUI(jp.arena_finance);
	}

	// RealTimeArenaUI: no arguments.
	private string ReqRealTimeArena_BuyTicket(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_BuyTicketRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_BuyTicketRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRealTimeArena_BuyTicket(string p)
	{
		ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.sync_finance);
		SetReceiveRealTimeArenaFinanceToUI(jp.arena_finance);
	}

	// RealTimeArenaUI: no arguments.
	private string ReqRealTimeArena_CancelMatching(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_CancelMatchingRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_CancelMatchingRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// RealTimeArenaUI: no arguments.
	private string ReqRealTimeArena_CheckMatching(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_CheckMatchingRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_CheckMatchingRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// UIController: no arguments. The reply's arena finance is what RealTimeArenaUI checks tickets against.
	private string ReqRealTimeArena_EnterMode(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_EnterModeRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_EnterModeRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRealTimeArena_EnterMode(string p)
	{
		ServerCommon.RealTimeArena.RealTimeArena_EnterModeResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_EnterModeResultParameter>(p);

		SetReceiveRealTimeArenaFinanceToUI(jp.arena_finance);
	}

	// UIController, RealTimeArenaStore: no arguments.
	private string ReqRealTimeArena_EnterShop(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_EnterShopRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_EnterShopRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// RealTimeArenaManager: no arguments.
	private string ReqRealTimeArena_Mission(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_MissionRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_MissionRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRealTimeArena_Mission(string p)
	{
		ServerCommon.RealTimeArena.RealTimeArena_MissionResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_MissionResultParameter>(p);

		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RealTimeArenaStore: no arguments.
	private string ReqRealTimeArena_RefreshShopProduct(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_RefreshShopProductRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_RefreshShopProductRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRealTimeArena_RefreshShopProduct(string p)
	{
		ServerCommon.RealTimeArena.RealTimeArena_RefreshShopProductResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_RefreshShopProductResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.sync_finance);
		SetReceiveRealTimeArenaFinanceToUI(jp.arena_finance);
	}

	// RealTimeArenaUI: no arguments.
	private string ReqRealTimeArena_StartMatching(List<object> _params)
	{
		ServerCommon.RealTimeArena.RealTimeArena_StartMatchingRequestParameter rp = new ServerCommon.RealTimeArena.RealTimeArena_StartMatchingRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// GuildRaidUI, PopupGuildTowerNotice: the guild idx (int), then the post's manIdx (long).
	private string ReqRegisterGuildNoticetoGuildPublicChatMSG(List<object> _params)
	{
		ServerCommon.GuildConquest.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter rp = new ServerCommon.GuildConquest.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];
		rp.guildNotice_manIdx = (long)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// Popup (shop path): the new nickname, the product idx (int), then the daily buy-limit flag.
	private string ReqRename_AccountNickName(List<object> _params)
	{
		ServerCommon.Rename_AccountNickNameRequestParameter rp = new ServerCommon.Rename_AccountNickNameRequestParameter();
		FillSession(rp);

		rp.newnickname = (string)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRename_AccountNickName(string p)
	{
		ServerCommon.Rename_AccountNickNameResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Rename_AccountNickNameResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// Popup: the new guild name, the emblem (int), the product idx (int), then the daily buy-limit flag.
	private string ReqRename_GuildName(List<object> _params)
	{
		ServerCommon.Rename_GuildNameRequestParameter rp = new ServerCommon.Rename_GuildNameRequestParameter();
		FillSession(rp);

		rp.newguildname = (string)_params[0];
		rp.newemblem = (int)_params[1];
		rp.pidx = (int)_params[2];
		rp.bShopDailyBuyLimit = (bool)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRename_GuildName(string p)
	{
		ServerCommon.Rename_GuildNameResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Rename_GuildNameResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// RuneChange: the rune manidx (long), the options to change (List<Numeric64>), then the daily-limit
	// flag NetworkConnection appends.
	private string ReqRune_ChangeOption(List<object> _params)
	{
		ServerCommon.Runes.Rune_ChangeOptionRequestParameter rp = new ServerCommon.Runes.Rune_ChangeOptionRequestParameter();
		FillSession(rp);

		rp.rune_manidx = (long)_params[0];
		rp.opt_manidxlist = (List<Numeric64>)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevRune_ChangeOption(string p)
	{
		ServerCommon.Runes.Rune_ChangeOptionResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Runes.Rune_ChangeOptionResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// Popup: the rune manidx (long).
	private string ReqRune_ChangeOptionRollback(List<object> _params)
	{
		ServerCommon.Runes.Rune_ChangeOptionRollbackRequestParameter rp = new ServerCommon.Runes.Rune_ChangeOptionRollbackRequestParameter();
		FillSession(rp);

		rp.rune_manidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// GuildTowerInformation: the guild idx (int), then the difficulty (int).
	private string ReqSetGuildRaidDifficulty(List<object> _params)
	{
		ServerCommon.GuildConquest.SetGuildRaidDifficultyRequestParameter rp = new ServerCommon.GuildConquest.SetGuildRaidDifficultyRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];
		rp.difficulty = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupAwakenFragmentBuy: the fragment's item idx (int), the count bought (int), then the daily-limit
	// flag NetworkConnection appends.
	private string ReqShop_BuyFragment(List<object> _params)
	{
		ServerCommon.Shop_BuyFragmentRequestParameter rp = new ServerCommon.Shop_BuyFragmentRequestParameter();
		FillSession(rp);

		rp.pickidx = (int)_params[0];
		rp.buycnt = (int)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevShop_BuyFragment(string p)
	{
		ServerCommon.Shop_BuyFragmentResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Shop_BuyFragmentResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// SpecialPowerUpUI: the target hero manidx (long), the consumed hero manidx (long), bSetTeam (bool),
	// the teams or null, then the active team idx (int).
	private string ReqSpecialEnchantingHero(List<object> _params)
	{
		ServerCommon.SpecialEnchantingHeroRequestParameter rp = new ServerCommon.SpecialEnchantingHeroRequestParameter();
		FillSession(rp);

		rp.heromanidx = (long)_params[0];
		rp.consumedheromanidx = (long)_params[1];
		rp.bSetTeam = (bool)_params[2];
		rp.settings = (List<TeamSquadParameter>)_params[3];
		rp.lastteamidx = (int)_params[4];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSpecialEnchantingHero(string p)
	{
		ServerCommon.SpecialEnchantingHeroResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.SpecialEnchantingHeroResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// GuildTowerBattleUI and BattleManager send four entries: retry (int), the guild idx (int), the floor
	// (int) and the team idx (int). GuildRaidUIMain and GuildWarUIMain send the last three only, and
	// retry then stays 0.
	private string ReqStartGuildRaidCombat(List<object> _params)
	{
		ServerCommon.GuildConquest.StartGuildRaidCombatRequestParameter rp = new ServerCommon.GuildConquest.StartGuildRaidCombatRequestParameter();
		FillSession(rp);

		int pos = 0;
		if (_params.Count > 3)
		{
			rp.retry = (int)_params[pos++];
		}
		rp.guildIdx = (int)_params[pos++];
		rp.floor = (int)_params[pos++];
		rp.usingTeamIdx = (int)_params[pos++];

		return JsonConvert.SerializeObject(rp);
	}

	// TowerUI: the tower category (int), then the pieces spent (List<ItemArticle>).
	private string ReqSummonTowerHero(List<object> _params)
	{
		ServerCommon.TowerRush.SummonTowerHeroRequestParameter rp = new ServerCommon.TowerRush.SummonTowerHeroRequestParameter();
		FillSession(rp);

		rp.towerid = (int)_params[0];
		rp.spendpiecelist = (List<ItemArticle>)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSummonTowerHero(string p)
	{
		ServerCommon.TowerRush.SummonTowerHeroResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TowerRush.SummonTowerHeroResultParameter>(p);

		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PopupTowerBossCharacterDetail: the piece category (int), then the piece spent (ItemArticle).
	private string ReqSummonTowerHeroV2(List<object> _params)
	{
		ServerCommon.TowerRush.SummonTowerHeroV2RequestParameter rp = new ServerCommon.TowerRush.SummonTowerHeroV2RequestParameter();
		FillSession(rp);

		rp.cateid = (int)_params[0];
		rp.spendpiece = (ItemArticle)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSummonTowerHeroV2(string p)
	{
		ServerCommon.TowerRush.SummonTowerHeroV2ResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TowerRush.SummonTowerHeroV2ResultParameter>(p);

		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PopupSpecialDungeonAccureReward: the chosen reward (RewardValueDesc).
	private string ReqSuperAwakeningDungeonAccumulateReward_Take(List<object> _params)
	{
		ServerCommon.SuperAwakeningDungeonAccumulateReward_TakeRequestParameter rp = new ServerCommon.SuperAwakeningDungeonAccumulateReward_TakeRequestParameter();
		FillSession(rp);

		rp.choose = (RewardValueDesc)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSuperAwakeningDungeonAccumulateReward_Take(string p)
	{
		ServerCommon.SuperAwakeningDungeonAccumulateReward_TakeResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.SuperAwakeningDungeonAccumulateReward_TakeResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.syncfinance);
	}

	// ResultUI, PopupSpecialDungeonExitReCountReward: the chosen card idx (int).
	private string ReqSuperAwakeningDungeon_ChooseClrRewards(List<object> _params)
	{
		ServerCommon.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter rp = new ServerCommon.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter();
		FillSession(rp);

		rp.clrrewardidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// BattleManager builds the list EndDungeon gets: clrcode, dticket (long), bclear, clrtimesecs (int),
	// the slain monsters, the boxes, the goblin, then the gold (int). This request has no box or
	// goblin field, so entries 5 and 6 are not read.
	private string ReqSuperAwakeningDungeon_End(List<object> _params)
	{
		ServerCommon.SuperAwakeningDungeon_EndRequestParameter rp = new ServerCommon.SuperAwakeningDungeon_EndRequestParameter();
		FillSession(rp);

		rp.clrcode = (string)_params[0];
		rp.dticket = (long)_params[1];
		rp.bclear = (bool)_params[2];
		rp.clrtimesecs = (int)_params[3];
		rp.slaymonsterlist = (List<EndDungeonRequestParameter.DefeatMonsterID>)_params[4];
		rp.gainGold = (int)_params[7];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSuperAwakeningDungeon_End(string p)
	{
		ServerCommon.SuperAwakeningDungeon_EndResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.SuperAwakeningDungeon_EndResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.syncfinance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// AdventureUI: retry (int), the dungeon idx (int), reqno (int), the active team idx (int), the
	// paid-entry flag, then the daily-limit flag NetworkConnection appends.
	private string ReqSuperAwakeningDungeon_Start(List<object> _params)
	{
		ServerCommon.SuperAwakeningDungeon_StartRequestParameter rp = new ServerCommon.SuperAwakeningDungeon_StartRequestParameter();
		FillSession(rp);

		rp.retry = (int)_params[0];
		rp.didx = (int)_params[1];
		rp.reqno = (int)_params[2];
		rp.usingTeamIdx = (int)_params[3];
		rp.bUseCash = (bool)_params[4];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[5];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevSuperAwakeningDungeon_Start(string p)
	{
		ServerCommon.SuperAwakeningDungeon_StartResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.SuperAwakeningDungeon_StartResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// GuildRaidUI, PopupGuildTowerReward: the season idx, the reward idx, then the guild idx (ints).
	private string ReqTakeGuildRaidReward(List<object> _params)
	{
		ServerCommon.GuildConquest.TakeGuildRaidRewardRequestParameter rp = new ServerCommon.GuildConquest.TakeGuildRaidRewardRequestParameter();
		FillSession(rp);

		rp.seasonIdx = (int)_params[0];
		rp.rewardIdx = (int)_params[1];
		rp.guildIdx = (int)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// MissionDailyUI: the mission category (MissionJournalCategory).
	private string ReqTakeMissionPerfectReward(List<object> _params)
	{
		ServerCommon.TakeMissionPerfectRewardRequestParameter rp = new ServerCommon.TakeMissionPerfectRewardRequestParameter();
		FillSession(rp);

		rp.category = (MissionJournalCategory)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevTakeMissionPerfectReward(string p)
	{
		ServerCommon.TakeMissionPerfectRewardResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TakeMissionPerfectRewardResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// EventMission, MissionDailyUI: the mission category (a MissionJournalCategory, or its int value), then
	// the mission idx list (List<int>). A boxed int unboxes to the enum, whose underlying type is int.
	private string ReqTakeMissionReward(List<object> _params)
	{
		ServerCommon.TakeMissionRewardRequestParameter rp = new ServerCommon.TakeMissionRewardRequestParameter();
		FillSession(rp);

		rp.category = (MissionJournalCategory)_params[0];
		rp.midxlist = (List<int>)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevTakeMissionReward(string p)
	{
		ServerCommon.TakeMissionRewardResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.TakeMissionRewardResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// RuneChange: the rune manidx (long), the target RuneCategory, then the daily-limit flag
	// NetworkConnection appends.
	private string ReqTransFormRune(List<object> _params)
	{
		ServerCommon.Runes.TransFormRuneRequestParameter rp = new ServerCommon.Runes.TransFormRuneRequestParameter();
		FillSession(rp);

		rp.trunemanidx = (long)_params[0];
		rp.runeCategory = (int)(ServerCommon.Enums.RuneCategory)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevTransFormRune(string p)
	{
		ServerCommon.Runes.TransFormRuneResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Runes.TransFormRuneResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	/// <summary>
	/// The real-time arena finance a reply carries becomes NetworkCS.RealTimeArenaFinanceData, which
	/// RealTimeArenaUI and RealTimeArenaStore check tickets and honor points against;
	/// isFinaceChange tells the top bar to show it. A reply without one leaves both alone.
	/// </summary>
	private void SetReceiveRealTimeArenaFinanceToUI(ServerCommon.RealTimeArena.RealTimeArenaFinanceParameter _finance)
	{
		if (_finance == null)
		{
			return;
		}
		NetworkCS.RealTimeArenaFinanceData = _finance;
		NetworkCS.isFinaceChange = true;
	}

	// PopupPackageShop: the market type as its int value.
	private string ReqReformCashShop_Get(List<object> _params)
	{
		ServerCommon.RenewShop.ReformCashShop_GetRequestParameter rp = new ServerCommon.RenewShop.ReformCashShop_GetRequestParameter();
		FillSession(rp);

		rp.mkt = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
}
