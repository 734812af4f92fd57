/*
 * Builds JSON request bodies and handles JSON replies for costume, shop, gift box, guide quest,
 * twist dungeon, awakening equipment, arena team, cash pack, clover and boss raid calls, as Req
 * and Rev method pairs of NetworkReceive. Most Req methods fill a request parameter object with
 * the account token, game version, language, session key and country code from
 * NetworkCS.UserAccount and ApplicationData. They then copy call-specific values out of the
 * positional _params list and return JsonConvert.SerializeObject of the object. Three costume Req
 * methods instead cast _params[0] to a ready-made request and serialize it unchanged. Rev methods
 * that read the reply deserialize it into the matching result type and pass its finance snapshot,
 * mission list or both to SetReceiveFinaceDataToUI and SetReceiveMissionDataToUI. The positions
 * and boxed types in _params are the contract with callers: a wrong type throws
 * InvalidCastException and a list that is too short throws ArgumentOutOfRangeException.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetworkCS;
using ServerCommon;
using System;
using ServerCommon.Costume;
using ServerCommon.GiftBox;
using ServerCommon.SpecialDungeon;

public partial class NetworkReceive
{
	/// <summary>
	/// Unlike most Req methods, this one adds no session fields. The caller must pass an already
	/// filled Costume_BuyCommonProductRequestParameter as _params[0], and its ctoken, session key
	/// and other header values are serialized exactly as the caller set them. Any other object type
	/// at index 0 throws InvalidCastException, while a null entry passes the cast and
	/// SerializeObject turns it into the JSON text null.
	/// </summary>
	private string ReqCostume_BuyCommonProduct(List<System.Object> _params)
	{
		Costume_BuyCommonProductRequestParameter reqParam = new Costume_BuyCommonProductRequestParameter();
		reqParam = (Costume_BuyCommonProductRequestParameter)_params[0];
		

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// If the reply text is the JSON literal null, DeserializeObject returns null and reading
	/// sync_Finance throws NullReferenceException. The same holds for every Rev method in this
	/// class that reads a member of its result.
	/// </summary>
	private void RevCostume_BuyCommonProduct(string p)
	{
		Costume_BuyCommonProductResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<Costume_BuyCommonProductResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.sync_Finance);
	}

	/// <summary>
	/// This has the same pass-through contract as the common product purchase: _params[0] must be a
	/// complete Costume_BuyPackageProductRequestParameter, because nothing is filled in here.
	/// </summary>
	private string ReqCostume_BuyPackageProduct(List<System.Object> _params)
	{
		Costume_BuyPackageProductRequestParameter reqParam = new Costume_BuyPackageProductRequestParameter();
		reqParam = (Costume_BuyPackageProductRequestParameter)_params[0];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// Only the finance snapshot of the package purchase reply is forwarded to the UI.
	/// </summary>
	private void RevCostume_BuyPackageProduct(string p)
	{
		Costume_BuyPackageProductResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<Costume_BuyPackageProductResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.sync_Finance);
	}

	/// <summary>
	/// This costume call builds its own request rather than taking one from the caller. _params[0]
	/// is the only caller input and must be a boxed bool. A null there throws
	/// NullReferenceException on unboxing, and any other type throws InvalidCastException.
	/// </summary>
	private string ReqCostume_BuyEncPoint(List<System.Object> _params)
	{
		Costume_BuyEncPointRequestParameter reqParam = new Costume_BuyEncPointRequestParameter();
		// These five header fields are read from global state at the moment the request is built,
		// so a later change to the session key or language is not reflected in an already
		// serialized string.
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;
		reqParam.bProtocolDailyActiveLimitOn = (bool)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevCostume_BuyEncPoint(string p)
	{
		Costume_BuyEncPointResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<Costume_BuyEncPointResultParameter>(p);
		SetReceiveFinaceDataToUI(result.sync_Finance);
	}

	/// <summary>
	/// This is a pass-through like the other two costume purchases: the enchant request object
	/// arrives fully built in _params[0] and is serialized as given.
	/// </summary>
	private string ReqCostume_Enchant(List<System.Object> _params)
	{
		Costume_EnchantRequestParameter reqParam = new Costume_EnchantRequestParameter();
		reqParam = (Costume_EnchantRequestParameter)_params[0];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevCostume_Enchant(string p)
	{
		Costume_EnchantResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<Costume_EnchantResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.sync_Finance);
	}

	/// <summary>
	/// Only the common header fields are sent and no entry of _params is read, so an empty list
	/// works.
	/// </summary>
	private string ReqCostume_GetFinance(List<System.Object> _params)
	{
		Costume_GetFinanceRequestParameter reqParam = new Costume_GetFinanceRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevCostume_GetFinance(string p)
	{
	}

	/// <summary>
	/// Two entries are expected. Index 0 is a List of BuyHeroMaterialNode items and index 1 is a
	/// boxed bool. A null list at index 0 passes the reference cast and is stored as it is, but a
	/// null at index 1 throws when unboxed.
	/// </summary>
	private string ReqShop_BuyHeroMaterial(List<System.Object> _params)
	{
		Shop_BuyHeroMaterialRequestParameter reqParam = new Shop_BuyHeroMaterialRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.buylist = (List<Shop_BuyHeroMaterialRequestParameter.BuyHeroMaterialNode>)_params[0];
		reqParam.bProtocolDailyActiveLimitOn = (bool)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// On this result type the finance member is named finance, not sync_Finance as in the costume
	/// replies, so each handler has to read the member of its own result class.
	/// </summary>
	private void RevShop_BuyHeroMaterial(string p)
	{
		Shop_BuyHeroMaterialResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<Shop_BuyHeroMaterialResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// Only header fields are filled and nothing is read from _params.
	/// </summary>
	private string ReqGiftBox_GetChoiceList(List<System.Object> _params)
	{
		GiftBox_GetChoiceListRequestParameter reqParam = new GiftBox_GetChoiceListRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevGiftBox_GetChoiceList(string p)
	{
	}

	/// <summary>
	/// As with the choice list request, only header fields are filled and _params is not read.
	/// </summary>
	private string ReqGiftBox_Choice(List<System.Object> _params)
	{
		GiftBox_ChoiceRequestParameter reqParam = new GiftBox_ChoiceRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevGiftBox_Choice(string p)
	{
	}

	/// <summary>
	/// Only header fields are sent and _params is not read.
	/// </summary>
	private string ReqGuideQuest_GetJournalList(List<System.Object> _params)
	{
		GuideQuest_GetJournalListRequestParameter reqParam = new GuideQuest_GetJournalListRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevGuideQuest_GetJournalList(string p)
	{
	}

	/// <summary>
	/// _params[0] must be a boxed int, because unboxing needs the exact type. For example, passing
	/// 5 works, but passing 5L or a boxed short throws InvalidCastException before anything is
	/// serialized.
	/// </summary>
	private string ReqGuideQuest_TakeReward(List<System.Object> _params)
	{
		GuideQuest_TakeRewardRequestParameter reqParam = new GuideQuest_TakeRewardRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.midx = (int)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// Only the finance snapshot is forwarded; no other member of the reward reply is read here.
	/// </summary>
	private void RevGuideQuest_TakeReward(string p)
	{
		GuideQuest_TakeRewardResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<GuideQuest_TakeRewardResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// Index 0 is a boxed int stored as lastteamidx and index 1 is a List of TeamSquadParameter
	/// stored as settings. The arena save takes a single TeamSquadParameter instead of a list.
	/// </summary>
	private string ReqTwistDungeon_TeamSquadSetup(List<System.Object> _params)
	{
		TwistDungeon_TeamSquadSetupRequestParameter reqParam = new TwistDungeon_TeamSquadSetupRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.lastteamidx = (int)_params[0];
		reqParam.settings = (List<TeamSquadParameter>)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevTwistDungeon_TeamSquadSetup(string p)
	{
	}

	/// <summary>
	/// Three entries are read in fixed order: retry as int, difficulty as TwistDungeonDifficulty
	/// and usingTeamIdx as int. Swapping the values at index 0 and index 2 raises no error, since
	/// both casts to int succeed, but it sends each value in the other's field.
	/// </summary>
	private string ReqTwistDungeon_Start(List<System.Object> _params)
	{
		TwistDungeon_StartRequestParameter reqParam = new TwistDungeon_StartRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.retry = (int)_params[0];
		reqParam.difficulty = (ServerCommon.SpecialDungeon.TwistDungeonDifficulty)_params[1];
		reqParam.usingTeamIdx = (int)_params[2];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevTwistDungeon_Start(string p)
	{
	}

	/// <summary>
	/// Four entries are read in order: bclear as bool, clrcode as string, clrtimesecs as int and
	/// slaymonsterlist as a List of TwistDungeonSlayMonsterInfo. A null at index 1 or 3 passes the
	/// reference cast and is stored as null. A null at index 0 or 2 throws NullReferenceException
	/// when unboxed.
	/// </summary>
	private string ReqTwistDungeon_End(List<System.Object> _params)
	{
		TwistDungeon_EndRequestParameter reqParam = new TwistDungeon_EndRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.bclear = (bool)_params[0];
		reqParam.clrcode = (string)_params[1];
		reqParam.clrtimesecs = (int)_params[2];
		reqParam.slaymonsterlist = (List<TwistDungeonSlayMonsterInfo>)_params[3];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// The mission list is passed first and the finance sync second; on this result type the
	/// finance member is spelled sync_finance.
	/// </summary>
	private void RevTwistDungeon_End(string p)
	{
		TwistDungeon_EndResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<TwistDungeon_EndResultParameter>(p);
		SetReceiveMissionDataToUI(result.successMissionList);
		SetReceiveFinaceDataToUI(result.sync_finance);
	}

	/// <summary>
	/// heromanidx must be boxed as long and equipslot as EquipSlot. dfevtidx and bProgressDF do not
	/// come from the caller: they are read from ManagerCS when the request is built, so they
	/// reflect that state at this moment.
	/// </summary>
	private string ReqAwakeningEquip_UnEquip(List<System.Object> _params)
	{
		AwakeningEquip_UnEquipRequestParameter reqParam = new AwakeningEquip_UnEquipRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.heromanidx = (long)_params[0];
		reqParam.equipslot = (EquipSlot)_params[1];
		reqParam.dfevtidx = ManagerCS.Getdfevtidx();
		reqParam.bProgressDF = ManagerCS.GetbProgressDF();

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevAwakeningEquip_UnEquip(string p)
	{
		AwakeningEquip_UnEquipResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<AwakeningEquip_UnEquipResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// Three entries are read: a single TeamSquadParameter, then arenaTeamforceType as a boxed int,
	/// then a PlayerArenaTeamExtInfo. A null at index 0 or 2 is accepted by the reference casts.
	/// </summary>
	private string ReqSaveArenaTeam(List<System.Object> _params)
	{
		ServerCommon.Arena.SaveArenaTeamRequestParameter reqParam = new ServerCommon.Arena.SaveArenaTeamRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.settings = (TeamSquadParameter)_params[0];
		reqParam.arenaTeamforceType = (int)_params[1];
		reqParam.arenaTeamExtInfo = (ServerCommon.Arena.PlayerArenaTeamExtInfo)_params[2];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevSaveArenaTeam(string p)
	{
	}

	/// <summary>
	/// Purchase preparation sends no langCode. Instead it carries a larger client profile: mkt,
	/// phoneModel, device, udid, osversion, country, language, mac, mdn, androidid and both device
	/// and game language. After that come product_manidx and evtidx from _params[0] and _params[1],
	/// both boxed ints.
	/// </summary>
	private string ReqNewUserCashPackProduct_PreparePurchase(List<System.Object> _params)
	{
		NewUserCashPackProduct_PreparePurchaseRequestParameter reqParam = new NewUserCashPackProduct_PreparePurchaseRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.sessionKey = ApplicationData.Sessionkey;

		reqParam.countryCode = ApplicationData.ClientLanguage;

		// The same ApplicationData.MarketType value is what the confirm requests test to choose
		// which receipt block to fill.
		reqParam.mkt = ApplicationData.MarketType;

		reqParam.phoneModel = ApplicationData.phoneModel;
		reqParam.device = ApplicationData.device;
		reqParam.udid = ApplicationData.Hivedid;

		reqParam.osversion = ApplicationData.osversion;

		reqParam.country = ApplicationData.country;
		reqParam.language = ApplicationData.language;

		reqParam.mac = ApplicationData.macAddr;
		reqParam.mdn = ApplicationData.phoneNum;
		
		reqParam.androidid = ApplicationData.android_id;

		reqParam.device_language = ApplicationData.Device_Language;
		reqParam.game_language = ApplicationData.Game_Language;

		reqParam.product_manidx = (int)_params[0];
		reqParam.evtidx = (int)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevNewUserCashPackProduct_PreparePurchase(string p)
	{
	}

	/// <summary>
	/// The confirm request sends the same client profile fields as the prepare request. _params[0]
	/// is pseq, a string that may be null without failing the cast, and the later entries depend on
	/// the market type.
	/// </summary>
	private string ReqNewUserCashPackProduct_ConfirmPurchase(List<System.Object> _params)
	{
		NewUserCashPackProduct_ConfirmPurchaseRequestParameter reqParam = new NewUserCashPackProduct_ConfirmPurchaseRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.sessionKey = ApplicationData.Sessionkey;

		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.mkt = ApplicationData.MarketType;

		reqParam.phoneModel = ApplicationData.phoneModel;
		reqParam.device = ApplicationData.device;
		reqParam.udid = ApplicationData.Hivedid;

		reqParam.osversion = ApplicationData.osversion;

		reqParam.country = ApplicationData.country;
		reqParam.language = ApplicationData.language;
		
		reqParam.mac = ApplicationData.macAddr;
		reqParam.mdn = ApplicationData.phoneNum;

		reqParam.androidid = ApplicationData.android_id;
		
		reqParam.device_language = ApplicationData.Device_Language;
		reqParam.game_language = ApplicationData.Game_Language;

		reqParam.pseq = (string)_params[0];

		// The market type decides which receipt block is filled, and the other one is left unset.
		// For googleplay_norritec the caller passes two entries, pseq and tradeno, and memberid comes
		// from ApplicationData.HiveUid. Every other market needs four entries: pseq, transaction,
		// signature and orderid. A list of two then throws ArgumentOutOfRangeException at
		// _params[2].
		if(ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			reqParam.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo()
			{
				tradeno = (string)_params[1],
				memberid = ApplicationData.HiveUid
			};
		}
		else
		{
			// Three strings are read in order as transaction, signature and orderid. A null entry
			// is stored as null, but a non-string object at any of these indexes throws
			// InvalidCastException.
			reqParam.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo()
			{
				transaction = (string)_params[1],
				signature = (string)_params[2],
				orderid = (string)_params[3]
			};
		}

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// Only the finance member of the confirm reply is forwarded; no mission list is read for this
	/// purchase.
	/// </summary>
	private void RevNewUserCashPackProduct_ConfirmPurchase(string p)
	{
		NewUserCashPackProduct_ConfirmPurchaseResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<NewUserCashPackProduct_ConfirmPurchaseResultParameter>(p);

		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// This uses the same client profile fields and _params layout as the new-user pack prepare
	/// request: product_manidx at index 0 and evtidx at index 1, both boxed ints.
	/// </summary>
	private string ReqAwakeningCashPackProduct_PreparePurchase(List<System.Object> _params)
	{
		AwakeningCashPackProduct_PreparePurchaseRequestParameter reqParam = new AwakeningCashPackProduct_PreparePurchaseRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		
		reqParam.countryCode = ApplicationData.ClientLanguage;
		
		reqParam.mkt = ApplicationData.MarketType;
		
		reqParam.phoneModel = ApplicationData.phoneModel;
		reqParam.device = ApplicationData.device;
		reqParam.udid = ApplicationData.Hivedid;
		
		reqParam.osversion = ApplicationData.osversion;
		
		reqParam.country = ApplicationData.country;
		reqParam.language = ApplicationData.language;
		
		reqParam.mac = ApplicationData.macAddr;
		reqParam.mdn = ApplicationData.phoneNum;
		
		reqParam.androidid = ApplicationData.android_id;
		
		reqParam.device_language = ApplicationData.Device_Language;
		reqParam.game_language = ApplicationData.Game_Language;
		
		reqParam.product_manidx = (int)_params[0];
		reqParam.evtidx = (int)_params[1];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevAwakeningCashPackProduct_PreparePurchase(string p)
	{
	}

	/// <summary>
	/// This mirrors the new-user pack confirm field for field, and only the request type differs. A
	/// change to the shared profile fields or to the receipt layout has to be made in both methods
	/// to keep the callers' lists valid.
	/// </summary>
	private string ReqAwakeningCashPackProduct_ConfirmPurchase(List<System.Object> _params)
	{
		AwakeningCashPackProduct_ConfirmPurchaseRequestParameter reqParam = new AwakeningCashPackProduct_ConfirmPurchaseRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		
		reqParam.countryCode = ApplicationData.ClientLanguage;
		
		reqParam.mkt = ApplicationData.MarketType;
		
		reqParam.phoneModel = ApplicationData.phoneModel;
		reqParam.device = ApplicationData.device;
		reqParam.udid = ApplicationData.Hivedid;
		
		reqParam.osversion = ApplicationData.osversion;
		
		reqParam.country = ApplicationData.country;
		reqParam.language = ApplicationData.language;
		
		reqParam.mac = ApplicationData.macAddr;
		reqParam.mdn = ApplicationData.phoneNum;
		
		reqParam.androidid = ApplicationData.android_id;
		
		reqParam.device_language = ApplicationData.Device_Language;
		reqParam.game_language = ApplicationData.Game_Language;
		
		reqParam.pseq = (string)_params[0];
		
		// This is the same market split as the new-user pack confirm. googleplay_norritec reads only
		// _params[1], as tradeno. Any other market reads _params[1] to _params[3] as transaction,
		// signature and orderid. The caller's list length must therefore follow
		// ApplicationData.MarketType at the moment this runs.
		if(ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			reqParam.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo()
			{
				tradeno = (string)_params[1],
				memberid = ApplicationData.HiveUid
			};
		}
		else
		{
			// The receipt block types come from ConfirmPurchaseCashProductRequestParameter and are
			// shared by both confirm requests, so the fields assigned here match the new-user pack
			// branch.
			reqParam.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo()
			{
				transaction = (string)_params[1],
				signature = (string)_params[2],
				orderid = (string)_params[3]
			};
		}
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevAwakeningCashPackProduct_ConfirmPurchase(string p)
	{
		AwakeningCashPackProduct_ConfirmPurchaseResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<AwakeningCashPackProduct_ConfirmPurchaseResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// _params[0] must be a List of CloverFriendSendInfo entries. An empty list still passes the
	/// cast and is serialized and sent.
	/// </summary>
	private string ReqGiveCloverToFriendList(List<System.Object> _params)
	{
		GiveCloverToFriendListRequestParameter reqParam = new GiveCloverToFriendListRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.list = (List<GiveCloverToFriendListRequestParameter.CloverFriendSendInfo>)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// Only the mission list is forwarded; finance is not updated from this reply.
	/// </summary>
	private void RevGiveCloverToFriendList(string p)
	{
		GiveCloverToFriendListResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<GiveCloverToFriendListResultParameter>(p);

		SetReceiveMissionDataToUI(result.successMissionList);
	}

	/// <summary>
	/// Five entries are read in order: roomType int, myRoleType int, bPrivateRoom bool, difficult
	/// int and password string. For a room that is not private the caller still has to supply index
	/// 4, even as null, or the read throws ArgumentOutOfRangeException.
	/// </summary>
	private string ReqBossRaid_CreateRaidParty(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_CreateRaidPartyRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_CreateRaidPartyRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.roomType = (int)_params[0];
		reqParam.myRoleType = (int)_params[1];
		reqParam.bPrivateRoom = (bool)_params[2];
		reqParam.difficult = (int)_params[3];
		reqParam.password = (string)_params[4];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_CreateRaidParty(string p)
	{
	}

	/// <summary>
	/// Three boxed ints are read: selectRoomType, myRoleType and difficult. Unlike the direct join,
	/// no room index or password is sent.
	/// </summary>
	private string ReqBossRaid_QuickJoinParty(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_QuickJoinPartyRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_QuickJoinPartyRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.selectRoomType = (int)_params[0];
		reqParam.myRoleType = (int)_params[1];
		reqParam.difficult = (int)_params[2];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_QuickJoinParty(string p)
	{
	}

	/// <summary>
	/// roomidx must be a boxed long while myRoleType is a boxed int. Passing the room index as a
	/// plain int, for example 42 instead of 42L, throws InvalidCastException. password at index 2
	/// may be null.
	/// </summary>
	private string ReqBossRaid_DirectJoinParty(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_DirectJoinPartyRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_DirectJoinPartyRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.roomidx = (long)_params[0];
		reqParam.myRoleType = (int)_params[1];
		reqParam.password = (string)_params[2];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_DirectJoinParty(string p)
	{
	}

	/// <summary>
	/// Only header fields are sent and _params is not read.
	/// </summary>
	private string ReqBossRaid_EnterBossRaid(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_EnterBossRaidRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_EnterBossRaidRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_EnterBossRaid(string p)
	{
	}

	/// <summary>
	/// Only header fields are sent and _params is not read.
	/// </summary>
	private string ReqBossRaid_EnterBossRaidShop(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_EnterBossRaidShopRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_EnterBossRaidShopRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_EnterBossRaidShop(string p)
	{
	}

	/// <summary>
	/// teamidx at index 0 must be a boxed int.
	/// </summary>
	private string ReqBossRaid_BossRaidSetUsingTeam(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidSetUsingTeamRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidSetUsingTeamRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.teamidx = (int)_params[0];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidSetUsingTeam(string p)
	{
	}

	/// <summary>
	/// The entries are equip_rolemanidx as long, slotNo as int and equip_skillmanidx as long.
	/// Putting an int such as 3 at index 0 throws, because a boxed int cannot be unboxed as long;
	/// it has to be 3L.
	/// </summary>
	private string ReqBossRaid_BossRaidEquipSkill(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidEquipSkillRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidEquipSkillRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.equip_rolemanidx = (long)_params[0];
		reqParam.slotNo = (int)_params[1];
		reqParam.equip_skillmanidx = (long)_params[2];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidEquipSkill(string p)
	{
	}

	/// <summary>
	/// levelUpSkill_manidx at index 0 is the only caller value and must be a boxed long.
	/// </summary>
	private string ReqBossRaid_BossRaidSkillLevelUp(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidSkillLevelUpRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidSkillLevelUpRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.levelUpSkill_manidx = (long)_params[0];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// The finance snapshot from the skill level-up reply is forwarded to the UI.
	/// </summary>
	private void RevBossRaid_BossRaidSkillLevelUp(string p)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidSkillLevelUpResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BossRaid.BossRaid_BossRaidSkillLevelUpResultParameter>(p);

		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// levelUp_rolemanidx at index 0 is the only caller value and must be a boxed long.
	/// </summary>
	private string ReqBossRaid_BossRaidRoleTypeLevelUp(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidRoleTypeLevelUpRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidRoleTypeLevelUpRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.levelUp_rolemanidx = (long)_params[0];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// The finance snapshot from the role type level-up reply is forwarded to the UI.
	/// </summary>
	private void RevBossRaid_BossRaidRoleTypeLevelUp(string p)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidRoleTypeLevelUpResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BossRaid.BossRaid_BossRaidRoleTypeLevelUpResultParameter>(p);

		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// Only header fields are sent and _params is not read.
	/// </summary>
	private string ReqBossRaid_GetBossRaidSeasonInfo(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_GetBossRaidSeasonInfoRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_GetBossRaidSeasonInfoRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_GetBossRaidSeasonInfo(string p)
	{
	}

	/// <summary>
	/// Only header fields are sent and _params is not read.
	/// </summary>
	private string ReqBossRaid_GetBossRaidFinance(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_GetBossRaidFinanceRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_GetBossRaidFinanceRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// The finance reply goes through the same UI setter as every other finance sync in this class.
	/// </summary>
	private void RevBossRaid_GetBossRaidFinance(string p)
	{
		ServerCommon.BossRaid.BossRaid_GetBossRaidFinanceResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BossRaid.BossRaid_GetBossRaidFinanceResultParameter>(p);

		SetReceiveFinaceDataToUI(result.finance);
	}

	/// <summary>
	/// The entries are read in order as tidx int, slotno int and heromanidx long. The matching
	/// unequip request sends only the first two.
	/// </summary>
	private string ReqBossRaid_BossRaidEquipTeamInHero(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidEquipTeamInHeroRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidEquipTeamInHeroRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.tidx = (int)_params[0];
		reqParam.slotno = (int)_params[1];
		reqParam.heromanidx = (long)_params[2];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidEquipTeamInHero(string p)
	{
	}

	/// <summary>
	/// productidx and buyshopidx are both boxed ints. Swapping them raises no error here because
	/// both casts succeed, but each value then lands in the other's field.
	/// </summary>
	private string ReqBossRaid_BuyBossRaidShop(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BuyBossRaidShopRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BuyBossRaidShopRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.productidx = (int)_params[0];
		reqParam.buyshopidx = (int)_params[1];

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	/// <summary>
	/// Finance is forwarded before missions here, which is the reverse of the twist dungeon end
	/// handler.
	/// </summary>
	private void RevBossRaid_BuyBossRaidShop(string p)
	{
		ServerCommon.BossRaid.BossRaid_BuyBossRaidShopResultParameter result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BossRaid.BossRaid_BuyBossRaidShopResultParameter>(p);
		
		SetReceiveFinaceDataToUI(result.finance);
		SetReceiveMissionDataToUI(result.successMissionList);
	}

	/// <summary>
	/// roleType_manidx at index 0 must be a boxed long and slotno at index 1 a boxed int.
	/// </summary>
	private string ReqBossRaid_BossRaidUnEquipSkill(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidUnEquipSkillRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidUnEquipSkillRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.roleType_manidx = (long)_params[0];
		reqParam.slotno = (int)_params[1];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidUnEquipSkill(string p)
	{
	}

	/// <summary>
	/// team_manidx at index 0 must be a boxed long and usingRoleType at index 1 a boxed int.
	/// </summary>
	private string ReqBossRaid_BossRaidUsingRoleType(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidUsingRoleTypeRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidUsingRoleTypeRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.team_manidx = (long)_params[0];
		reqParam.usingRoleType = (int)_params[1];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidUsingRoleType(string p)
	{
	}

	/// <summary>
	/// tidx and slotno, both boxed ints, pick the slot to clear, and no hero index is sent.
	/// </summary>
	private string ReqBossRaid_BossRaidUnEquipTeamInHero(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.tidx = (int)_params[0];
		reqParam.slotno = (int)_params[1];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidUnEquipTeamInHero(string p)
	{
	}

	/// <summary>
	/// smanidx and heromanidx must both be boxed longs, in that order.
	/// </summary>
	private string ReqBossRaid_BossRaidSupportsEquip(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidSupportsEquipRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidSupportsEquipRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.smanidx = (long)_params[0];
		reqParam.heromanidx = (long)_params[1];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidSupportsEquip(string p)
	{
	}

	/// <summary>
	/// Only smanidx, a boxed long, is sent, and no hero index is given when unequipping.
	/// </summary>
	private string ReqBossRaid_BossRaidSupportsUnEquip(List<System.Object> _params)
	{
		ServerCommon.BossRaid.BossRaid_BossRaidSupportsUnEquipRequestParameter reqParam = new ServerCommon.BossRaid.BossRaid_BossRaidSupportsUnEquipRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		reqParam.smanidx = (long)_params[0];
		
		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}

	private void RevBossRaid_BossRaidSupportsUnEquip(string p)
	{
	}

	/// <summary>
	/// Only header fields are sent and _params is not read, so any list works, including an empty
	/// one.
	/// </summary>
	private string ReqDirectBuyBossRaidTicket(List<System.Object> _params)
	{
		ServerCommon.DirectBuyBossRaidTicketRequestParameter reqParam = new ServerCommon.DirectBuyBossRaidTicketRequestParameter();
		reqParam.ctoken = NetworkCS.UserAccount.ctoken;
		reqParam.version = ApplicationData.GameVersion;
		reqParam.langCode = ApplicationData.language;
		reqParam.sessionKey = ApplicationData.Sessionkey;
		reqParam.countryCode = ApplicationData.ClientLanguage;

		return Newtonsoft.Json.JsonConvert.SerializeObject(reqParam);
	}
}
