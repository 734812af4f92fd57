/*
 * Builds the JSON request bodies for this part's request types and applies the effects of five
 * reply types. Request_Dylan picks a builder by PacketType. Each builder creates a request object,
 * or takes the one the caller passes for the two end-of-combat types, and fills either the session
 * fields or, for the four cash-product types, the cash-device fields. It then copies the caller's
 * list entries by position and serializes with Json.NET. Receive_Dylan deserializes a successful
 * reply and passes its finance or mission list to SetReceiveFinaceDataToUI and
 * SetReceiveMissionDataToUI. An entry missing from the list, or boxed as a different type, makes
 * the cast throw rather than send a partial body.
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
	public string Request_Dylan(PacketType type, List<object> data)
	{
		string result = string.Empty;

		// Five of these cases (CheckChinaIP, CheckChinaIPWithNickname, EnterSpecialDungeonMode,
		// ExHeroDungeon_DeleteClrRewards, EnterTowerRushWorldV2) call builders that take no list,
		// so whatever the caller put in data is ignored for them.
		switch (type)
		{
			// The four CommonShopCashProduct cases build with FillCashDevice instead of
			// FillSession; every other builder here uses FillSession, except ReqCheckChinaIP,
			// which fills nothing.
			case PacketType.CommonShopCashProduct_PreparePurchaseRequest:
				result = ReqCommonShopCashProduct_PreparePurchase(data);
				break;
			case PacketType.CommonShopCashProduct_ConfirmRequest:
				result = ReqCommonShopCashProduct_Confirm(data);
				break;
			case PacketType.CommonShopCashProductCheck_PreparePurchaseRequest:
				result = ReqCommonShopCashProductCheck_PreparePurchase(data);
				break;
			case PacketType.CommonShopCashProductCheck_ConfirmPurchaseRequest:
				result = ReqCommonShopCashProductCheck_ConfirmPurchase(data);
				break;
			case PacketType.DirectBuyShopFunctionRequest:
				result = ReqDirectBuyShopFunction(data);
				break;
			case PacketType.DirectBuyShopHeroRequest:
				result = ReqDirectBuyShopHero(data);
				break;
			case PacketType.CheckChinaIPRequestParameter:
				result = ReqCheckChinaIP();
				break;
			case PacketType.CheckChinaIPWithNicknameRequestParameter:
				result = ReqCheckChinaIPWithNickname();
				break;
			case PacketType.ContinueSweepAdventureRequestParameter:
				result = ReqContinueSweepAdventure(data);
				break;
			case PacketType.EnterSpecialDungeonModeRequestParameter:
				result = ReqEnterSpecialDungeonMode();
				break;
			case PacketType.ExHeroDungeon_ChooseClrRewardsRequestParameter:
				result = ReqExHeroDungeon_ChooseClrRewards(data);
				break;
			case PacketType.ExHeroDungeon_DeleteClrRewardsRequestParameter:
				result = ReqExHeroDungeon_DeleteClrRewards();
				break;
			case PacketType.EnterTowerRushWorldV2RequestParameter:
				result = ReqEnterTowerRushWorldV2();
				break;
			case PacketType.EndTowerRushCombatV2RequestParameter:
				result = ReqEndTowerRushCombatV2(data);
				break;
			case PacketType.EnterGuildRaidWorldRequestParameter:
				result = ReqEnterGuildRaidWorld(data);
				break;
			case PacketType.EndGuildRaidCombatRequestParameter:
				result = ReqEndGuildRaidCombat(data);
				break;
			case PacketType.DeleteGuildNoticeBoardRequestParameter:
				result = ReqDeleteGuildNoticeBoard(data);
				break;
			case PacketType.FaceBook_AddInvitationLogRequestParameter:
				result = ReqFaceBook_AddInvitationLog(data);
				break;
			case PacketType.DataTable_GetOptionalCouponDetailInfoRequestParameter:
				result = ReqDataTable_GetOptionalCouponDetailInfo(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Dylan(PacketType type, string parse)
	{
		// Only these five types get a reply handler in this part; the cash-shop, guild notice,
		// Facebook and coupon types have their replies left untouched here.
		switch (type)
		{
			case PacketType.ContinueSweepAdventureRequestParameter:
				RevContinueSweepAdventure(parse);
				break;
			case PacketType.EnterSpecialDungeonModeRequestParameter:
				RevEnterSpecialDungeonMode(parse);
				break;
			case PacketType.EndTowerRushCombatV2RequestParameter:
				RevEndTowerRushCombatV2(parse);
				break;
			case PacketType.EnterGuildRaidWorldRequestParameter:
				RevEnterGuildRaidWorld(parse);
				break;
			case PacketType.EndGuildRaidCombatRequestParameter:
				RevEndGuildRaidCombat(parse);
				break;
		}
	}

	#region 접속 지역

	/// <summary>
	/// This request class has no fields (it does not derive from ClientProtocolGenenal), so the
	/// body is an empty object; Title sends it to the login server before any login.
	/// </summary>
	private string ReqCheckChinaIP()
	{
		CheckChinaIPRequestParameter rp = new CheckChinaIPRequestParameter();

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqCheckChinaIPWithNickname()
	{
		// Unlike ReqCheckChinaIP, this request goes through FillSession, so its body carries the
		// session fields.
		CheckChinaIPWithNicknameRequestParameter rp = new CheckChinaIPWithNicknameRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 모험 소탕

	private string ReqContinueSweepAdventure(List<object> _params)
	{
		ContinueSweepAdventureRequestParameter rp = new ContinueSweepAdventureRequestParameter();
		FillSession(rp);

		// Both entries are cast to int, so the dungeon idx and team idx must be boxed ints; a
		// boxed long would throw InvalidCastException on unboxing.
		rp.didx = (int)_params[0];
		rp.usingTeamIdx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevContinueSweepAdventure(string p)
	{
		ContinueSweepAdventureResultParameter t = JsonConvert.DeserializeObject<ContinueSweepAdventureResultParameter>(p);
		// The finance of this result class is in syncfinance rather than finance, so the field
		// name must match the result type when copying this pattern.
		SetReceiveFinaceDataToUI(t.syncfinance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	#endregion

	#region 스페셜 던전

	private string ReqEnterSpecialDungeonMode()
	{
		EnterSpecialDungeonModeRequestParameter rp = new EnterSpecialDungeonModeRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevEnterSpecialDungeonMode(string p)
	{
		EnterSpecialDungeonModeResultParameter t = JsonConvert.DeserializeObject<EnterSpecialDungeonModeResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqExHeroDungeon_ChooseClrRewards(List<object> _params)
	{
		ExHeroDungeon_ChooseClrRewardsRequestParameter rp = new ExHeroDungeon_ChooseClrRewardsRequestParameter();
		FillSession(rp);

		// The chosen reward card index is the only entry read; further entries are ignored.
		rp.clrrewardidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqExHeroDungeon_DeleteClrRewards()
	{
		ExHeroDungeon_DeleteClrRewardsRequestParameter rp = new ExHeroDungeon_DeleteClrRewardsRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 타워 러시

	private string ReqEnterTowerRushWorldV2()
	{
		ServerCommon.TowerRush.EnterTowerRushWorldV2RequestParameter rp = new ServerCommon.TowerRush.EnterTowerRushWorldV2RequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqEndTowerRushCombatV2(List<object> _params)
	{
		// The caller hands over the whole request, filled during the combat; only the
		// session fields are added here.
		ServerCommon.TowerRush.EndTowerRushCombatV2RequestParameter rp = (ServerCommon.TowerRush.EndTowerRushCombatV2RequestParameter)_params[0];
		// The object filled here is the one the caller passed in, so the session fields are
		// written onto the caller's own request before serialization.
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevEndTowerRushCombatV2(string p)
	{
		ServerCommon.TowerRush.EndTowerRushCombatV2ResultParameter t = JsonConvert.DeserializeObject<ServerCommon.TowerRush.EndTowerRushCombatV2ResultParameter>(p);
		// This reply applies missions only; no finance is passed on for the end of a tower rush
		// combat.
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	#endregion

	#region 길드 레이드

	private string ReqEnterGuildRaidWorld(List<object> _params)
	{
		ServerCommon.GuildConquest.EnterGuildRaidWorldRequestParameter rp = new ServerCommon.GuildConquest.EnterGuildRaidWorldRequestParameter();
		FillSession(rp);

		// Only the guild idx is sent; it must be a boxed int.
		rp.guildIdx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevEnterGuildRaidWorld(string p)
	{
		ServerCommon.GuildConquest.EnterGuildRaidWorldResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GuildConquest.EnterGuildRaidWorldResultParameter>(p);
		// This result type names its finance field fiance, and that field goes to the same
		// SetReceiveFinaceDataToUI as the finance of the other handlers.
		SetReceiveFinaceDataToUI(t.fiance);
	}

	private string ReqEndGuildRaidCombat(List<object> _params)
	{
		// The caller hands over the whole request, filled during the combat; only the
		// session fields are added here.
		ServerCommon.GuildConquest.EndGuildRaidCombatRequestParameter rp = (ServerCommon.GuildConquest.EndGuildRaidCombatRequestParameter)_params[0];
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevEndGuildRaidCombat(string p)
	{
		ServerCommon.GuildConquest.EndGuildRaidCombatResultParameter t = JsonConvert.DeserializeObject<ServerCommon.GuildConquest.EndGuildRaidCombatResultParameter>(p);
		// The finance is applied before the mission list, the same order as
		// RevContinueSweepAdventure.
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqDeleteGuildNoticeBoard(List<object> _params)
	{
		ServerCommon.GuildConquest.DeleteGuildNoticeBoardRequestParameter rp = new ServerCommon.GuildConquest.DeleteGuildNoticeBoardRequestParameter();
		FillSession(rp);

		// The guild idx is unboxed as int but the post's manIdx as long, so a caller must box the
		// second entry as a long; an int there would fail the cast.
		rp.guildIdx = (int)_params[0];
		rp.manIdx = (long)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 페이스북

	/// <summary>
	/// FriendManagement adds one entry per invited Facebook id, each as a string.
	/// </summary>
	private string ReqFaceBook_AddInvitationLog(List<object> _params)
	{
		FaceBook_AddInvitationLogRequestParameter rp = new FaceBook_AddInvitationLogRequestParameter();
		FillSession(rp);

		// Every entry is added in list order, so three invited ids give a target_scopedid of three
		// strings; an empty list adds nothing and still sends the request.
		for (int i = 0; i < _params.Count; i++)
		{
			rp.target_scopedid.Add((string)_params[i]);
		}

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	// PostBoxUI (an optional coupon mail): the coupon's uidx (int).
	private string ReqDataTable_GetOptionalCouponDetailInfo(List<object> _params)
	{
		DataTable_GetOptionalCouponDetailInfoRequestParameter rp = new DataTable_GetOptionalCouponDetailInfoRequestParameter();
		FillSession(rp);

		// The coupon's uidx, boxed as an int, is the only entry read.
		rp.uidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupPackageShop: the common product's manidx and event idx (ints).
	private string ReqCommonShopCashProduct_PreparePurchase(List<object> _params)
	{
		ServerCommon.RenewShop.CommonShopCashProduct_PreparePurchaseRequest rp = new ServerCommon.RenewShop.CommonShopCashProduct_PreparePurchaseRequest();
		// FillCashDevice stands in for FillSession here, as in the other three cash-product
		// builders.
		FillCashDevice(rp);

		rp.manidx = (int)_params[0];
		rp.evtidx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupPackageShop: the prepared sequence, then the store receipt, signature and transaction id, as in ReqMonthlyCashProductPackage_Confirm.
	private string ReqCommonShopCashProduct_Confirm(List<object> _params)
	{
		ServerCommon.RenewShop.CommonShopCashProduct_ConfirmRequest rp = new ServerCommon.RenewShop.CommonShopCashProduct_ConfirmRequest();
		FillCashDevice(rp);

		rp.pseq = (string)_params[0];
		// The market decides how many entries are read. For googleplay_norritec, only entry 1 (the
		// trade number) is used, with the member id taken from ApplicationData.HiveUid, e.g.
		// ["pseq","tradeno"]. Every other market reads entries 1 to 3 as transaction, signature
		// and orderid, so it needs four entries.
		if (ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			// Only one of norritec_data or google_data is assigned per request; the other is never
			// set by this builder.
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

	// PopupPackageShop (account-checking shop): the common product's manidx and event idx (ints).
	private string ReqCommonShopCashProductCheck_PreparePurchase(List<object> _params)
	{
		ServerCommon.RenewShop.CommonShopCashProductCheck_PreparePurchaseRequest rp = new ServerCommon.RenewShop.CommonShopCashProductCheck_PreparePurchaseRequest();
		FillCashDevice(rp);

		rp.manidx = (int)_params[0];
		rp.evtidx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupPackageShop (account-checking shop): the prepared sequence, then the store receipt, signature and transaction id.
	private string ReqCommonShopCashProductCheck_ConfirmPurchase(List<object> _params)
	{
		ServerCommon.RenewShop.CommonShopCashProductCheck_ConfirmPurchaseRequest rp = new ServerCommon.RenewShop.CommonShopCashProductCheck_ConfirmPurchaseRequest();
		FillCashDevice(rp);

		rp.pseq = (string)_params[0];
		// Same market split as ReqCommonShopCashProduct_Confirm: two entries for
		// googleplay_norritec, four for any other market.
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

	// RenewalStoreUI: the product's pIdx and the shop's bShopDailyBuyLimit.
	private string ReqDirectBuyShopFunction(List<object> _params)
	{
		ServerCommon.RenewShop.DirectBuyShopFunctionRequest rp = new ServerCommon.RenewShop.DirectBuyShopFunctionRequest();
		FillSession(rp);

		// The product's pIdx from the caller is stored in buyProductNo; this request type has no
		// pidx field of its own here.
		rp.buyProductNo = (int)_params[0];
		rp.bShopDailyBuyLimit = (bool)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// RenewalStoreUI: the pick count, the product's pIdx and the shop's bShopDailyBuyLimit.
	private string ReqDirectBuyShopHero(List<object> _params)
	{
		ServerCommon.RenewShop.DirectBuyShopHeroRequest rp = new ServerCommon.RenewShop.DirectBuyShopHeroRequest();
		FillSession(rp);

		// The pick count comes first, then the pIdx. This order differs from
		// ReqDirectBuyShopFunction, where the pIdx is entry 0, so the two lists are not
		// interchangeable.
		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
}
