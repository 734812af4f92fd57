/*
 * Builds JSON request bodies for guild, guild raid, treasure-hunt, hero evaluation, mission,
 * growth-room, growth-package and cash-shop packet types, and copies finance and completed
 * missions from some replies into NetworkCS. Request_Leo and Receive_Leo dispatch by packet type
 * the same way Request_Johnny and Receive_Johnny do. The builders share FillSession and
 * FillCashDevice with that part. Arguments are read by index with unboxing casts, so a value boxed
 * as any other numeric type throws InvalidCastException. The two confirm-purchase builders read
 * their receipt fields according to the running market type.
 */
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
	public string Request_Leo(PacketType type, List<object> data)
	{
		// An unmatched type leaves this empty. The builders for GetGuildCoinShop, treasure-hunt
		// EnterMode, hero evaluation, the full mission list, growth-room Enter and BuyTicket never
		// read data.
		string result = string.Empty;

		switch (type)
		{
			case PacketType.GetShopCashProductRequest:
				result = ReqGetShopCashProduct(data);
				break;
			case PacketType.GetGuildNoticeBoardRequestParameter:
				result = ReqGetGuildNoticeBoard(data);
				break;
			case PacketType.GetGuildRaidRankingsRequestParameter:
				result = ReqGetGuildRaidRankings(data);
				break;
			case PacketType.GetGuildRaidRewardInfoRequestParameter:
				result = ReqGetGuildRaidRewardInfo(data);
				break;
			case PacketType.GetGuildVisibleInfoRequestParameter:
				result = ReqGetGuildVisibleInfo(data);
				break;
			case PacketType.GetGuildCoinShopRequestParameter:
				result = ReqGetGuildCoinShop();
				break;
			case PacketType.GuildCoinShopBuyProductRequestParameter:
				result = ReqGuildCoinShopBuyProduct(data);
				break;
			case PacketType.GuildCoinShopChargeProductRequestParameter:
				result = ReqGuildCoinShopChargeProduct(data);
				break;
			case PacketType.GuildWarPushConfig_SetRequestParameter:
				result = ReqGuildWarPushConfig_Set(data);
				break;
			case PacketType.GuildTreasureHunter_EnterModeRequestParameter:
				result = ReqGuildTreasureHunter_EnterMode();
				break;
			case PacketType.GuildTreasureHunter_FindRequestParameter:
				result = ReqGuildTreasureHunter_Find(data);
				break;
			case PacketType.GuildTreasureHunter_RegRequestParameter:
				result = ReqGuildTreasureHunter_Reg(data);
				break;
			case PacketType.GuildTreasureHunter_HelpRequestParameter:
				result = ReqGuildTreasureHunter_Help(data);
				break;
			case PacketType.GuildTreasureHunter_TakeRewardRequestParameter:
				result = ReqGuildTreasureHunter_TakeReward(data);
				break;
			case PacketType.GuildTreasureHunter_UesGuildChatRequestParameter:
				result = ReqGuildTreasureHunter_UesGuildChat(data);
				break;
			case PacketType.GetHeroEvaluationListRequestParameter:
				result = ReqGetHeroEvaluationList();
				break;
			case PacketType.GetMissionListRequestParameter:
				result = ReqGetMissionList();
				break;
			case PacketType.GetMissionListByCategoryRequestParameter:
				result = ReqGetMissionListByCategory(data);
				break;
			case PacketType.GrowthRoom_EnterRequestParameter:
				result = ReqGrowthRoom_Enter();
				break;
			case PacketType.GrowthRoom_BuyTicketRequestParameter:
				result = ReqGrowthRoom_BuyTicket();
				break;
			case PacketType.GrowthRoom_InitRequestParameter:
				result = ReqGrowthRoom_Init(data);
				break;
			case PacketType.GrowthRoom_SetRequestParameter:
				result = ReqGrowthRoom_Set(data);
				break;
			case PacketType.GrowthRoom_CancelRequestParameter:
				result = ReqGrowthRoom_Cancel(data);
				break;
			case PacketType.GrowthRoom_DoneRequestParameter:
				result = ReqGrowthRoom_Done(data);
				break;
			case PacketType.GrowthRoom_ForceDoneRequestParameter:
				result = ReqGrowthRoom_ForceDone(data);
				break;
			case PacketType.GrowthCashPackage_TakeRequestParameter:
				result = ReqGrowthCashPackage_Take(data);
				break;
			case PacketType.GrowthCashPackage2_TakeRequestParameter:
				result = ReqGrowthCashPackage2_Take(data);
				break;
			case PacketType.GrowthCashPackages_PreparePurchaseRequestParameter:
				result = ReqGrowthCashPackages_PreparePurchase(data);
				break;
			case PacketType.GrowthCashPackages_ConfirmPurchaseRequestParameter:
				result = ReqGrowthCashPackages_ConfirmPurchase(data);
				break;
			case PacketType.GrowthCashPackages2_PreparePurchaseRequestParameter:
				result = ReqGrowthCashPackages2_PreparePurchase(data);
				break;
			case PacketType.GrowthCashPackages2_ConfirmPurchaseRequestParameter:
				result = ReqGrowthCashPackages2_ConfirmPurchase(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Leo(PacketType type, string parse)
	{
		// Of the treasure-hunt types, only Find, Reg and Help have handlers. TakeReward,
		// UesGuildChat, EnterMode, every guild and guild-raid request, hero evaluation, both
		// mission lists, GrowthRoom Cancel and Done, every growth-package step and
		// GetShopCashProduct leave NetworkCS untouched here.
		switch (type)
		{
			case PacketType.GuildTreasureHunter_FindRequestParameter:
				RevGuildTreasureHunter_Find(parse);
				break;
			case PacketType.GuildTreasureHunter_RegRequestParameter:
				RevGuildTreasureHunter_Reg(parse);
				break;
			case PacketType.GuildTreasureHunter_HelpRequestParameter:
				RevGuildTreasureHunter_Help(parse);
				break;
			case PacketType.GrowthRoom_EnterRequestParameter:
				RevGrowthRoom_Enter(parse);
				break;
			case PacketType.GrowthRoom_BuyTicketRequestParameter:
				RevGrowthRoom_BuyTicket(parse);
				break;
			case PacketType.GrowthRoom_InitRequestParameter:
				RevGrowthRoom_Init(parse);
				break;
			case PacketType.GrowthRoom_SetRequestParameter:
				RevGrowthRoom_Set(parse);
				break;
			case PacketType.GrowthRoom_ForceDoneRequestParameter:
				RevGrowthRoom_ForceDone(parse);
				break;
		}
	}

	#region 길드 레이드

	private string ReqGetGuildNoticeBoard(List<object> _params)
	{
		ServerCommon.GuildConquest.GetGuildNoticeBoardRequestParameter rp = new ServerCommon.GuildConquest.GetGuildNoticeBoardRequestParameter();
		FillSession(rp);

		// The three guild-raid builders each read one boxed int into guildIdx and differ only in
		// request type; GetGuildVisibleInfo below writes the lower-case field guildidx.
		rp.guildIdx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGetGuildRaidRankings(List<object> _params)
	{
		ServerCommon.GuildConquest.GetGuildRaidRankingsRequestParameter rp = new ServerCommon.GuildConquest.GetGuildRaidRankingsRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGetGuildRaidRewardInfo(List<object> _params)
	{
		ServerCommon.GuildConquest.GetGuildRaidRewardInfoRequestParameter rp = new ServerCommon.GuildConquest.GetGuildRaidRewardInfoRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 길드

	private string ReqGetGuildVisibleInfo(List<object> _params)
	{
		ServerCommon.Guild.GetGuildVisibleInfoRequestParameter rp = new ServerCommon.Guild.GetGuildVisibleInfoRequestParameter();
		FillSession(rp);

		rp.guildidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGetGuildCoinShop()
	{
		ServerCommon.Guild.GetGuildCoinShopRequestParameter rp = new ServerCommon.Guild.GetGuildCoinShopRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGuildCoinShopBuyProduct(List<object> _params)
	{
		ServerCommon.Guild.GuildCoinShopBuyProductRequestParameter rp = new ServerCommon.Guild.GuildCoinShopBuyProductRequestParameter();
		FillSession(rp);

		rp.pidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGuildCoinShopChargeProduct(List<object> _params)
	{
		ServerCommon.Guild.GuildCoinShopChargeProductRequestParameter rp = new ServerCommon.Guild.GuildCoinShopChargeProductRequestParameter();
		FillSession(rp);

		// The caller's list object is assigned, not copied. Because SerializeObject runs before
		// the method returns, later edits to that list do not change the returned JSON.
		rp.chargelist = (List<ServerCommon.Guild.GuildCoinShopChargeInfo>)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	/// <summary>
	/// GuildWarLobby passes the guild's index and benable as an int: 1 turns the push on, 0 off.
	/// </summary>
	private string ReqGuildWarPushConfig_Set(List<object> _params)
	{
		ServerCommon.GuildConquest.GuildWar.GuildWarPushConfig_SetRequestParameter rp = new ServerCommon.GuildConquest.GuildWar.GuildWarPushConfig_SetRequestParameter();
		FillSession(rp);

		rp.guildidx = (int)_params[0];
		rp.benable = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 길드 보물 사냥

	private string ReqGuildTreasureHunter_EnterMode()
	{
		ServerCommon.Guild.GuildTreasureHunter_EnterModeRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_EnterModeRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGuildTreasureHunter_Find(List<object> _params)
	{
		ServerCommon.Guild.GuildTreasureHunter_FindRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_FindRequestParameter();
		FillSession(rp);

		rp.bUseFree = (bool)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGuildTreasureHunter_Find(string p)
	{
		ServerCommon.Guild.GuildTreasureHunter_FindResultParameter t = JsonConvert.DeserializeObject<ServerCommon.Guild.GuildTreasureHunter_FindResultParameter>(p);
		// This reply names its finance sync_fin. Find reads no mission list, while Reg below reads
		// both.
		SetReceiveFinaceDataToUI(t.sync_fin);
	}

	private string ReqGuildTreasureHunter_Reg(List<object> _params)
	{
		ServerCommon.Guild.GuildTreasureHunter_RegRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_RegRequestParameter();
		FillSession(rp);

		rp.tidx = (int)_params[0];
		// Reg reads two entries, tidx as a boxed int and then bUseFree as a boxed bool, while Find
		// reads only the flag.
		rp.bUseFree = (bool)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGuildTreasureHunter_Reg(string p)
	{
		ServerCommon.Guild.GuildTreasureHunter_RegResultParameter t = JsonConvert.DeserializeObject<ServerCommon.Guild.GuildTreasureHunter_RegResultParameter>(p);
		SetReceiveFinaceDataToUI(t.sync_fin);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqGuildTreasureHunter_Help(List<object> _params)
	{
		ServerCommon.Guild.GuildTreasureHunter_HelpRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_HelpRequestParameter();
		FillSession(rp);

		// manidx must be a boxed long; a boxed int throws InvalidCastException here, and the same
		// holds for TakeReward and UesGuildChat below.
		rp.manidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGuildTreasureHunter_Help(string p)
	{
		ServerCommon.Guild.GuildTreasureHunter_HelpResultParameter t = JsonConvert.DeserializeObject<ServerCommon.Guild.GuildTreasureHunter_HelpResultParameter>(p);
		// Only the mission list is read from the help reply; its finance, if any, is not applied.
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqGuildTreasureHunter_TakeReward(List<object> _params)
	{
		ServerCommon.Guild.GuildTreasureHunter_TakeRewardRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_TakeRewardRequestParameter();
		FillSession(rp);

		rp.manidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGuildTreasureHunter_UesGuildChat(List<object> _params)
	{
		ServerCommon.Guild.GuildTreasureHunter_UesGuildChatRequestParameter rp = new ServerCommon.Guild.GuildTreasureHunter_UesGuildChatRequestParameter();
		FillSession(rp);

		rp.manidx = (long)_params[0];
		// The cast also accepts null, and with the default settings SerializeObject then writes
		// chatmsg as a JSON null.
		rp.chatmsg = (string)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 영웅 평가

	private string ReqGetHeroEvaluationList()
	{
		GetHeroEvaluationListRequestParameter rp = new GetHeroEvaluationListRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 미션

	private string ReqGetMissionList()
	{
		GetMissionListRequestParameter rp = new GetMissionListRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGetMissionListByCategory(List<object> _params)
	{
		GetMissionListByCategoryRequestParameter rp = new GetMissionListByCategoryRequestParameter();
		FillSession(rp);

		// Slot 0 must be a boxed MissionJournalCategory or a boxed value of its underlying type.
		// SerializeObject's default settings write the enum as its number.
		rp.category = (MissionJournalCategory)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 성장의 방

	private string ReqGrowthRoom_Enter()
	{
		ServerCommon.GrowthRoom.GrowthRoom_EnterRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_EnterRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGrowthRoom_Enter(string p)
	{
		ServerCommon.GrowthRoom.GrowthRoom_EnterResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_EnterResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqGrowthRoom_BuyTicket()
	{
		ServerCommon.GrowthRoom.GrowthRoom_BuyTicketRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_BuyTicketRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGrowthRoom_BuyTicket(string p)
	{
		ServerCommon.GrowthRoom.GrowthRoom_BuyTicketResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_BuyTicketResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqGrowthRoom_Init(List<object> _params)
	{
		ServerCommon.GrowthRoom.GrowthRoom_InitRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_InitRequestParameter();
		FillSession(rp);

		// Init identifies only the hero; Set below also takes a slot and a goal, and Cancel, Done
		// and ForceDone take only the slot.
		rp.hero_manidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGrowthRoom_Init(string p)
	{
		ServerCommon.GrowthRoom.GrowthRoom_InitResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_InitResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	/// <summary>
	/// GrowthRoomHeroInfo passes the room's slot, the hero's manidx (long) and the goal HeroGrowth.
	/// </summary>
	private string ReqGrowthRoom_Set(List<object> _params)
	{
		ServerCommon.GrowthRoom.GrowthRoom_SetRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_SetRequestParameter();
		FillSession(rp);

		rp.slotno = (int)_params[0];
		rp.hero_manidx = (long)_params[1];
		// All three entries must be present, or the indexer throws ArgumentOutOfRangeException;
		// slot 2 must unbox as HeroGrowth.
		rp.goal = (HeroGrowth)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGrowthRoom_Set(string p)
	{
		ServerCommon.GrowthRoom.GrowthRoom_SetResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_SetResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqGrowthRoom_Cancel(List<object> _params)
	{
		ServerCommon.GrowthRoom.GrowthRoom_CancelRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_CancelRequestParameter();
		FillSession(rp);

		// Neither Cancel nor Done has a reply handler, unlike ForceDone, whose reply finance is
		// copied to NetworkCS.
		rp.slotno = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthRoom_Done(List<object> _params)
	{
		ServerCommon.GrowthRoom.GrowthRoom_DoneRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_DoneRequestParameter();
		FillSession(rp);

		rp.slotno = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthRoom_ForceDone(List<object> _params)
	{
		ServerCommon.GrowthRoom.GrowthRoom_ForceDoneRequestParameter rp = new ServerCommon.GrowthRoom.GrowthRoom_ForceDoneRequestParameter();
		FillSession(rp);

		rp.slotno = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevGrowthRoom_ForceDone(string p)
	{
		ServerCommon.GrowthRoom.GrowthRoom_ForceDoneResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_ForceDoneResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	#endregion

	#region 성장 패키지

	/// <summary>
	/// GrowupPackageListItem passes pmanidx, evtidx, playerlevel and orderid of the reward, in that
	/// order; the market type is the running one.
	/// </summary>
	private string ReqGrowthCashPackage_Take(List<object> _params)
	{
		ServerCommon.GrowthCashPackage.GrowthCashPackage_TakeRequestParameter rp = new ServerCommon.GrowthCashPackage.GrowthCashPackage_TakeRequestParameter();
		FillSession(rp);

		// All four entries, orderid included, must be boxed ints; a boxed long at any slot throws
		// at its cast.
		rp.pmanidx = (int)_params[0];
		rp.evtidx = (int)_params[1];
		rp.playerlevel = (int)_params[2];
		rp.orderid = (int)_params[3];
		// ReqGrowthCashPackage2_Take reads the same four slots but does not set mktType; only this
		// builder takes it from ApplicationData.MarketType.
		rp.mktType = ApplicationData.MarketType;

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthCashPackage2_Take(List<object> _params)
	{
		ServerCommon.GrowthCashPackage.GrowthCashPackage2_TakeRequestParameter rp = new ServerCommon.GrowthCashPackage.GrowthCashPackage2_TakeRequestParameter();
		FillSession(rp);

		rp.pmanidx = (int)_params[0];
		rp.evtidx = (int)_params[1];
		rp.playerlevel = (int)_params[2];
		rp.orderid = (int)_params[3];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthCashPackages_PreparePurchase(List<object> _params)
	{
		GrowthCashPackages_PreparePurchaseRequestParameter rp = new GrowthCashPackages_PreparePurchaseRequestParameter();
		FillCashDevice(rp);

		// product_manidx and evtidx are boxed ints, and the store and device fields come from
		// FillCashDevice rather than the list. The second-package prepare builder reads the same
		// two slots.
		rp.product_manidx = (int)_params[0];
		rp.evtidx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthCashPackages_ConfirmPurchase(List<object> _params)
	{
		GrowthCashPackages_ConfirmPurchaseRequestParameter rp = new GrowthCashPackages_ConfirmPurchaseRequestParameter();
		FillCashDevice(rp);

		// Slot 0 is the pseq the prepare reply gave; the receipt data follows from slot 1. On
		// norritec the member id comes from ApplicationData.HiveUid, not from the list.
		rp.pseq = (string)_params[0];
		// Reads two entries on googleplay_norritec and four on any other market. A two-entry list
		// that reaches the other branch throws ArgumentOutOfRangeException at slot 2.
		if (ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			rp.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			rp.norritec_data.tradeno = (string)_params[1];
			rp.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			rp.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			rp.google_data.transaction = (string)_params[1];
			rp.google_data.signature = (string)_params[2];
			rp.google_data.orderid = (string)_params[3];
		}

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthCashPackages2_PreparePurchase(List<object> _params)
	{
		GrowthCashPackages2_PreparePurchaseRequestParameter rp = new GrowthCashPackages2_PreparePurchaseRequestParameter();
		FillCashDevice(rp);

		rp.product_manidx = (int)_params[0];
		rp.evtidx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqGrowthCashPackages2_ConfirmPurchase(List<object> _params)
	{
		GrowthCashPackages2_ConfirmPurchaseRequestParameter rp = new GrowthCashPackages2_ConfirmPurchaseRequestParameter();
		FillCashDevice(rp);

		// Slot 0 is the pseq the prepare reply gave; the receipt data follows from slot 1. On
		// norritec the member id comes from ApplicationData.HiveUid, not from the list.
		rp.pseq = (string)_params[0];
		// Same slot layout and market branching as ReqGrowthCashPackages_ConfirmPurchase; only the
		// request type differs.
		if (ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			rp.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			rp.norritec_data.tradeno = (string)_params[1];
			rp.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			rp.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			rp.google_data.transaction = (string)_params[1];
			rp.google_data.signature = (string)_params[2];
			rp.google_data.orderid = (string)_params[3];
		}

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	// UIController and RenewalStoreUI: the market type as its int value.
	private string ReqGetShopCashProduct(List<object> _params)
	{
		ServerCommon.RenewShop.GetShopCashProductRequest rp = new ServerCommon.RenewShop.GetShopCashProductRequest();
		FillSession(rp);

		// mkt is taken from the list, not from ApplicationData.MarketType as FillCashDevice does,
		// and the entry must unbox to int.
		rp.mkt = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
}
