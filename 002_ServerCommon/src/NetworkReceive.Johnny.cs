/*
 * Turns the positional argument lists that screens pass into JSON request bodies for dungeon,
 * equipment, hero package, boss-raid pet and shop packet types, and copies the finance and mission
 * lists of some replies into NetworkCS. Request_Johnny picks a builder by packet type. Each
 * builder creates a new request object, fills the session fields through FillSession (or
 * FillCashDevice for store purchases), reads its arguments by index with unboxing casts, and
 * serializes the object with JsonConvert. Receive_Johnny deserializes a reply and passes its
 * finance and completed missions to SetReceiveFinaceDataToUI and SetReceiveMissionDataToUI. Every
 * builder depends on the caller adding values of the exact boxed type, in the documented order.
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
	public string Request_Johnny(PacketType type, List<object> data)
	{
		// Stays string.Empty only when no case matches, because every builder below serializes a
		// whole object and so never returns an empty string.
		string result = string.Empty;

		switch (type)
		{
			case PacketType.BuyPlayingKeyRequestParameter:
				result = ReqBuyPlayingKey(data);
				break;
			case PacketType.AwakeningDungeon_StartRequestParameter:
				result = ReqAwakeningDungeon_Start(data);
				break;
			case PacketType.AwakeningDungeon_EndRequestParameter:
				result = ReqAwakeningDungeon_End(data);
				break;
			case PacketType.AwakeningDungeon_ChooseClrRewardsRequestParameter:
				result = ReqAwakeningDungeon_ChooseClrRewards(data);
				break;
			case PacketType.AwakeningDungeon_DeleteClrRewardsRequestParameter:
				// DeleteClrRewards here and EnterShop below take no arguments, so data is never
				// read for these two types.
				result = ReqAwakeningDungeon_DeleteClrRewards();
				break;
			case PacketType.AwakeningDungeonAccumulateReward_TakeRequestParameter:
				result = ReqAwakeningDungeonAccumulateReward_Take(data);
				break;
			case PacketType.AwakeningEquip_EnterShopRequestParameter:
				result = ReqAwakeningEquip_EnterShop();
				break;
			case PacketType.AwakeningEquip_PickRequestParameter:
				result = ReqAwakeningEquip_Pick(data);
				break;
			case PacketType.AwakeningHeroCashPackage_PreparePurchaesRequestParameter:
				result = ReqAwakeningHeroCashPackage_PreparePurchaes(data);
				break;
			case PacketType.AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter:
				result = ReqAwakeningHeroCashPackage_ConfirmPurchaes(data);
				break;
			case PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter:
				result = ReqBossRaid_JoinPet_BossRaidTeam(data);
				break;
			case PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter:
				result = ReqBossRaid_DisjoinPet_BossRaidTeam(data);
				break;
			case PacketType.BuyGoldByGemRequestParameter:
				result = ReqBuyGoldByGem(data);
				break;
			case PacketType.BuySweepTicketByGemRequestParameter:
				result = ReqBuySweepTicketByGem(data);
				break;
			case PacketType.BuyVIPPackRequestParameter:
				result = ReqBuyVIPPack(data);
				break;
			case PacketType.BuyRandomEquipByGemRequestParameter:
				result = ReqBuyRandomEquipByGem(data);
				break;
			case PacketType.BuyRandomEquipByGoldRequestParameter:
				result = ReqBuyRandomEquipByGold(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Johnny(PacketType type, string parse)
	{
		// Only types whose reply carries finance or completed missions have a case here.
		// ChooseClrRewards, DeleteClrRewards, both cash-package steps, both boss-raid pet steps
		// and BuyPlayingKey change nothing in NetworkCS through this method.
		switch (type)
		{
			case PacketType.AwakeningDungeon_StartRequestParameter:
				RevAwakeningDungeon_Start(parse);
				break;
			case PacketType.AwakeningDungeon_EndRequestParameter:
				RevAwakeningDungeon_End(parse);
				break;
			case PacketType.AwakeningDungeonAccumulateReward_TakeRequestParameter:
				RevAwakeningDungeonAccumulateReward_Take(parse);
				break;
			case PacketType.AwakeningEquip_EnterShopRequestParameter:
				RevAwakeningEquip_EnterShop(parse);
				break;
			case PacketType.AwakeningEquip_PickRequestParameter:
				RevAwakeningEquip_Pick(parse);
				break;
			case PacketType.BuyGoldByGemRequestParameter:
				RevBuyGoldByGem(parse);
				break;
			case PacketType.BuySweepTicketByGemRequestParameter:
				RevBuySweepTicketByGem(parse);
				break;
			case PacketType.BuyVIPPackRequestParameter:
				RevBuyVIPPack(parse);
				break;
			case PacketType.BuyRandomEquipByGemRequestParameter:
				RevBuyRandomEquipByGem(parse);
				break;
			case PacketType.BuyRandomEquipByGoldRequestParameter:
				RevBuyRandomEquipByGold(parse);
				break;
		}
	}

	// The session fields every request of these parts carries: token, game version, language, session key, country.
	private static void FillSession(ClientProtocolGenenal rp)
	{
		// NetworkCS.UserAccount is read on every call, so it must be set before any builder in
		// these parts runs; if it is null, this line throws NullReferenceException.
		rp.ctoken = NetworkCS.UserAccount.ctoken;
		rp.version = ApplicationData.GameVersion;
		rp.langCode = ApplicationData.language;
		rp.sessionKey = ApplicationData.Sessionkey;
		rp.countryCode = ApplicationData.ClientLanguage;
	}

	// The session fields, then the store and device fields a purchase request carries.
	private static void FillCashDevice(CashRequestGeneral rp)
	{
		// The session fields are written first. The purchase field language then gets the same
		// ApplicationData.language value that langCode was given.
		FillSession(rp);
		rp.mkt = ApplicationData.MarketType;
		rp.phoneModel = ApplicationData.phoneModel;
		rp.device = ApplicationData.device;
		rp.udid = ApplicationData.Hivedid;
		rp.osversion = ApplicationData.osversion;
		rp.country = ApplicationData.country;
		rp.language = ApplicationData.language;
		rp.mac = ApplicationData.macAddr;
		rp.mdn = ApplicationData.phoneNum;
		rp.androidid = ApplicationData.android_id;
		rp.device_language = ApplicationData.Device_Language;
		rp.game_language = ApplicationData.Game_Language;
	}

	#region 각성 던전

	/// <summary>
	/// AdventureUI passes retry, didx, reqno, usingTeamIdx (ints), the helper's friendlyrefidx (long)
	/// and the paid-entry flag bUseCash (bool), in that order.
	/// </summary>
	private string ReqAwakeningDungeon_Start(List<object> _params)
	{
		AwakeningDungeon_StartRequestParameter rp = new AwakeningDungeon_StartRequestParameter();
		FillSession(rp);

		// Each of these is an unboxing cast, so it throws InvalidCastException unless the boxed
		// value has exactly that type. A boxed int at slot 4 fails for friendlyrefidx, and a boxed
		// long at slot 0 fails for retry. The builders that use MakeRequest go through Convert
		// instead. The list needs at least six entries.
		rp.retry = (int)_params[0];
		rp.didx = (int)_params[1];
		rp.reqno = (int)_params[2];
		rp.usingTeamIdx = (int)_params[3];
		rp.friendlyrefidx = (long)_params[4];
		rp.bUseCash = (bool)_params[5];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevAwakeningDungeon_Start(string p)
	{
		AwakeningDungeon_StartResultParameter t = JsonConvert.DeserializeObject<AwakeningDungeon_StartResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	/// <summary>
	/// BattleManager fills the same list as for EndDungeonRequestParameter: clrcode, dticket, bclear,
	/// clrtimesecs, the slain-monster list, the box list (5) and the goblin (6), which this request
	/// does not carry, then gainGold at 7.
	/// </summary>
	private string ReqAwakeningDungeon_End(List<object> _params)
	{
		AwakeningDungeon_EndRequestParameter rp = new AwakeningDungeon_EndRequestParameter();
		FillSession(rp);

		// The list needs at least eight entries even though slots 5 and 6 are skipped, because
		// gainGold is read from slot 7; a shorter list throws ArgumentOutOfRangeException from the
		// indexer.
		rp.clrcode = (string)_params[0];
		rp.dticket = (long)_params[1];
		rp.bclear = (bool)_params[2];
		rp.clrtimesecs = (int)_params[3];
		// The cast assigns the caller's list itself rather than a copy, but the request is
		// serialized before this method returns, so later edits to that list do not change the
		// JSON.
		rp.slaymonsterlist = (List<EndDungeonRequestParameter.DefeatMonsterID>)_params[4];
		rp.gainGold = (int)_params[7];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevAwakeningDungeon_End(string p)
	{
		AwakeningDungeon_EndResultParameter t = JsonConvert.DeserializeObject<AwakeningDungeon_EndResultParameter>(p);
		// This reply names its finance syncfinance, not finance. Both helpers return early on
		// null, so a reply that lacks either field leaves that part of NetworkCS as it was.
		SetReceiveFinaceDataToUI(t.syncfinance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqAwakeningDungeon_ChooseClrRewards(List<object> _params)
	{
		AwakeningDungeon_ChooseClrRewardsRequestParameter rp = new AwakeningDungeon_ChooseClrRewardsRequestParameter();
		FillSession(rp);

		// The chosen reward's index is the only argument, and Receive_Johnny has no case for this
		// reply.
		rp.clrrewardidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqAwakeningDungeon_DeleteClrRewards()
	{
		AwakeningDungeon_DeleteClrRewardsRequestParameter rp = new AwakeningDungeon_DeleteClrRewardsRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqAwakeningDungeonAccumulateReward_Take(List<object> _params)
	{
		AwakeningDungeonAccumulateReward_TakeRequestParameter rp = new AwakeningDungeonAccumulateReward_TakeRequestParameter();
		FillSession(rp);

		// Slot 0 must hold a boxed RewardValueDesc; any other type throws InvalidCastException.
		rp.choose = (RewardValueDesc)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevAwakeningDungeonAccumulateReward_Take(string p)
	{
		AwakeningDungeonAccumulateReward_TakeResultParameter t = JsonConvert.DeserializeObject<AwakeningDungeonAccumulateReward_TakeResultParameter>(p);
		// Like the dungeon end reply, this one carries syncfinance, but no mission list is read
		// from it.
		SetReceiveFinaceDataToUI(t.syncfinance);
	}

	#endregion

	#region 각성 장비

	private string ReqAwakeningEquip_EnterShop()
	{
		AwakeningEquip_EnterShopRequestParameter rp = new AwakeningEquip_EnterShopRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevAwakeningEquip_EnterShop(string p)
	{
		AwakeningEquip_EnterShopResultParameter t = JsonConvert.DeserializeObject<AwakeningEquip_EnterShopResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqAwakeningEquip_Pick(List<object> _params)
	{
		AwakeningEquip_PickRequestParameter rp = new AwakeningEquip_PickRequestParameter();
		FillSession(rp);

		rp.pickidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevAwakeningEquip_Pick(string p)
	{
		AwakeningEquip_PickResultParameter t = JsonConvert.DeserializeObject<AwakeningEquip_PickResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	#endregion

	#region 각성 영웅 패키지

	private string ReqAwakeningHeroCashPackage_PreparePurchaes(List<object> _params)
	{
		AwakeningHeroCashPackage_PreparePurchaesRequestParameter rp = new AwakeningHeroCashPackage_PreparePurchaesRequestParameter();
		FillCashDevice(rp);

		// pidx comes first and heroidx second, both as boxed ints. The store and device fields
		// come from FillCashDevice, not from the list.
		rp.pidx = (int)_params[0];
		rp.heroidx = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	/// <summary>
	/// PopupPackageShop adds a fifth entry, false, that no field of this request takes.
	/// </summary>
	private string ReqAwakeningHeroCashPackage_ConfirmPurchaes(List<object> _params)
	{
		AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter rp = new AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter();
		FillCashDevice(rp);

		// Slot 0 is the pseq the prepare reply gave; the receipt data follows from slot 1. On
		// norritec the member id comes from ApplicationData.HiveUid, not from the list.
		rp.pseq = (string)_params[0];
		// The market type decides which receipt object is filled and how many entries are read:
		// two (slots 0 and 1) on googleplay_norritec, four (slots 0 to 3) otherwise. Only one of
		// norritec_data and google_data is ever set.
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

	#region 보스 레이드 펫

	/// <summary>
	/// BossRaidTeamSetting passes the team tab (RaidTeamSelectState), the slot (ePetIcon + 1) and
	/// the pet's manidx (long); the two enums unbox as their int value.
	/// </summary>
	private string ReqBossRaid_JoinPet_BossRaidTeam(List<object> _params)
	{
		ServerCommon.BossRaid.BossRaid_JoinPet_BossRaidTeamRequestParameter rp = new ServerCommon.BossRaid.BossRaid_JoinPet_BossRaidTeamRequestParameter();
		FillSession(rp);

		rp.tidx = (int)_params[0];
		rp.slotno = (int)_params[1];
		rp.petmanidx = (long)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	private string ReqBossRaid_DisjoinPet_BossRaidTeam(List<object> _params)
	{
		ServerCommon.BossRaid.BossRaid_DisjoinPet_BossRaidTeamRequestParameter rp = new ServerCommon.BossRaid.BossRaid_DisjoinPet_BossRaidTeamRequestParameter();
		FillSession(rp);

		// Disjoin reads two entries where Join reads three, and no pet index is sent.
		rp.tidx = (int)_params[0];
		rp.slotno = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	#endregion

	#region 상점

	/// <summary>
	/// RenewalStoreUI passes the product's pIdx and the shop's bShopDailyBuyLimit.
	/// </summary>
	private string ReqBuyGoldByGem(List<object> _params)
	{
		BuyGoldByGemRequestParameter rp = new BuyGoldByGemRequestParameter();
		FillSession(rp);

		// The flag at slot 1 is read without a count check, so this builder needs two entries,
		// unlike ReqBuyPlayingKey, which also accepts a one-entry list.
		rp.buyProductNo = (int)_params[0];
		rp.bShopDailyBuyLimit = (bool)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevBuyGoldByGem(string p)
	{
		BuyGoldByGemResultParameter t = JsonConvert.DeserializeObject<BuyGoldByGemResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqBuySweepTicketByGem(List<object> _params)
	{
		BuySweepTicketByGemRequestParameter rp = new BuySweepTicketByGemRequestParameter();
		FillSession(rp);

		rp.buyProductNo = (int)_params[0];
		rp.bShopDailyBuyLimit = (bool)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevBuySweepTicketByGem(string p)
	{
		BuySweepTicketByGemResultParameter t = JsonConvert.DeserializeObject<BuySweepTicketByGemResultParameter>(p);
		// Unlike the gold and VIP purchase handlers, this one reads no mission list from its
		// reply.
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqBuyVIPPack(List<object> _params)
	{
		BuyVIPPackRequestParameter rp = new BuyVIPPackRequestParameter();
		FillSession(rp);

		rp.buyProductNo = (int)_params[0];
		rp.bShopDailyBuyLimit = (bool)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevBuyVIPPack(string p)
	{
		BuyVIPPackResultParameter t = JsonConvert.DeserializeObject<BuyVIPPackResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// RenewalStoreUI passes the pick count, the free-pick flag, the product's pIdx and the
	/// shop's bShopDailyBuyLimit.
	/// </summary>
	private string ReqBuyRandomEquipByGem(List<object> _params)
	{
		BuyRandomEquipByGemRequestParameter rp = new BuyRandomEquipByGemRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.bFree = (bool)_params[1];
		rp.pidx = (int)_params[2];
		rp.bShopDailyBuyLimit = (bool)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevBuyRandomEquipByGem(string p)
	{
		BuyRandomEquipByGemResultParameter t = JsonConvert.DeserializeObject<BuyRandomEquipByGemResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	private string ReqBuyRandomEquipByGold(List<object> _params)
	{
		BuyRandomEquipByGoldRequestParameter rp = new BuyRandomEquipByGoldRequestParameter();
		FillSession(rp);

		// Reads the same four slots, in the same order and with the same types, as
		// ReqBuyRandomEquipByGem; only the request and reply types differ.
		rp.trycnt = (int)_params[0];
		rp.bFree = (bool)_params[1];
		rp.pidx = (int)_params[2];
		rp.bShopDailyBuyLimit = (bool)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevBuyRandomEquipByGold(string p)
	{
		BuyRandomEquipByGoldResultParameter t = JsonConvert.DeserializeObject<BuyRandomEquipByGoldResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	#endregion

	// RenewalStoreUI: the product's pIdx and the shop's bShopDailyBuyLimit; StoreUI sends the product no only.
	private string ReqBuyPlayingKey(List<object> _params)
	{
		BuyPlayingKeyRequestParameter rp = new BuyPlayingKeyRequestParameter();
		FillSession(rp);

		rp.buyProductNo = (int)_params[0];
		// With a one-entry list, as StoreUI sends, bShopDailyBuyLimit is never assigned and keeps
		// whatever value the new request object starts with. A two-entry list sets it from slot 1.
		if (_params.Count > 1)
		{
			rp.bShopDailyBuyLimit = (bool)_params[1];
		}

		return JsonConvert.SerializeObject(rp);
	}
}
