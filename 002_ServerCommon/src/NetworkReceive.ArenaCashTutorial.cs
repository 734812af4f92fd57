/*
 * Builds the JSON request bodies for a group of server calls and handles some of their replies:
 * arena, hero collection, materials, equipment crafting, honor shop, login and device transfer,
 * storage expansion, adventure looting, cash purchases and tutorials. Each Req method fills one
 * request parameter object from a positional List<object> plus static values from UserAccount,
 * ApplicationData and ManagerCS, then returns the object serialized with JsonConvert. Each Rev
 * method takes the reply string. Where its body is not empty, it deserializes the matching result
 * type and passes the finance and mission data to SetReceiveFinaceDataToUI and
 * SetReceiveMissionDataToUI. These methods use no instance fields, so the only shared state is the
 * static data read at the moment a request is built.
 */
using System.Collections.Generic;
using static NetworkCS;
using ServerCommon;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon.Arena;
using ServerCommon.Tutorials;
using ServerCommon.Encryption;

public partial class NetworkReceive
{
	#region REQ, REV
	#region Arena
	/// <summary>
	/// Req 아레나 경기 종료 
	/// </summary>
	/// <param name="_params"></param>
	/// <returns></returns>
	string ReqEndArenaMatch(List<object> _params)
	{
		// The list slots are read by position with unboxing casts, so slot 0 must hold a boxed
		// bool, slot 1 a string and slot 2 a boxed int. A boxed long in slot 2 throws
		// InvalidCastException, and a list shorter than 3 throws on indexing.
		EndArenaMatchRequestParameter kSendParam = new EndArenaMatchRequestParameter();
		// The token, version, session key and country code are copied from static state when this
		// method runs, so the request carries whatever those hold at that moment. The same four
		// header fields are filled by most non-login requests below.
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.bWin = (bool)_params[0];	
		kSendParam.wincode= (string)_params[1];  // Comeback or DoubleKill or TripleKill or Server Awesome or GodLike or Barrier or Missile or Crash or ???? 
		kSendParam.playingtimesecs = (int)_params[2];
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevEndArenaMatch(string p)
	{
		// A reply body of the JSON literal null deserializes to null, and the field reads that
		// follow would then throw NullReferenceException.
		EndArenaMatchResultParameter kRecvParam = JsonConvert.DeserializeObject<EndArenaMatchResultParameter>(p);
		// Here the mission list is forwarded before finance, while RevCommitEquipCrafting forwards
		// finance first. Keep the order if the UI handlers depend on it.
		SetReceiveMissionDataToUI( kRecvParam.successMissionList );
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}

	/// <summary>
	/// 아레나 월드 랭킹 req
	/// </summary>
	string ReqGetArenaRankOfWorld(List<object> _params)
	{
		// Builds a paged world ranking query from the caller's page number and page size.
		GetArenaRankOfWorldRequestParameter kSendParam = new GetArenaRankOfWorldRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		// pageno and countperpage must both be boxed ints. This method does not check their range,
		// so any paging limits are left to the server.
		kSendParam.pageno = (int)_params[0];
		kSendParam.countperpage = (int)_params[1];	
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	/// <summary>
	/// 아레나 월드 랭킹 rev
	/// </summary>
	void RevGetArenaRankOfWorld(string p)
	{
	}
	
	/// <summary>
	/// 아레나 친구 랭킹 req
	/// </summary>
	string ReqGetArenaRankOfFriends(List<object> _params)
	{
		// The friends ranking request sends only the common header fields, so it has no paging,
		// and _params is not read.
		GetArenaRankOfFriendsRequestParameter kSendParam = new GetArenaRankOfFriendsRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	/// <summary>
	/// 아레나 친구 랭킹 rev
	/// </summary>
	void RevGetArenaRankOfFriends(string p)
	{
	}
	
	/// <summary>
	/// 이긴 연승 기록을 복원한다(AP 소비 발생)
	/// </summary>
	string ReqRecoverWinCombo(List<object> _params)
	{
		// Only header fields are sent and _params is not read. The server decides the cost and the
		// result, and the new balance comes back through the finance block in RevRecoverWinCombo.
		RecoverWinComboRequestParameter kSendParam = new RecoverWinComboRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevRecoverWinCombo(string p)
	{
		// After a win streak is restored, only finance is forwarded to the UI, because the shown
		// result has no mission list.
		RecoverWinComboResultParameter kRecvParam = JsonConvert.DeserializeObject<RecoverWinComboResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion
	
	#region 영웅 컬렉션
	/// <summary>
	/// 영웅 컬렉션 보기(열린 화면용)
	/// </summary>
	string ReqGetHeroCollections(List<object> _params)
	{
		// Only slot 0 is read. It is a boxed bool that goes into bSetNoRead.
		GetHeroCollectionsRequestParameter kSendParam = new GetHeroCollectionsRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		// A null in slot 0 makes the unboxing cast throw NullReferenceException, so the caller
		// must always pass a value.
		kSendParam.bSetNoRead =  (bool)_params[0];
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGetHeroCollections(string p)
	{
	}
	#endregion
	#region 재료 템
	/// <summary>
	/// 재료 템 목록 req
	/// </summary>
	string ReqGetMaterialList()
	{
		// This Req takes no list at all, so the code that calls it must use the parameterless
		// form, unlike the List<object> variants.
		GetMaterialListRequestParameter kSendParam = new GetMaterialListRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	/// <summary>
	/// 재료 템 목록 rev
	/// </summary>
	void RevGetMaterialList(string p)
	{
	}
	
	/// <summary>
	/// 재료 템을 팔아 골드(혹은 골드 버프)를 획득한다
	/// </summary>
	string ReqSellMaterialItem(List<object> _params)
	{
		// Builds a sell request for one material stack from its manidx and count.
		SellMaterialItemRequestParameter kSendParam = new SellMaterialItemRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		// manidx is unboxed as long. A caller that boxes an int here gets InvalidCastException
		// even though the number would fit.
		kSendParam.manidx = (long)_params[0];	
		// cnt is taken as given. No check for zero or negative counts is done on the client side.
		kSendParam.cnt = (int)_params[1];	
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevSellMaterialItem(string p)
	{
		// The gold earned from the sale reaches the UI through the finance block of the result.
		SellMaterialItemResultParameter kRecvParam = JsonConvert.DeserializeObject<SellMaterialItemResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion
	#region 장비 조합
	/// <summary>
	/// 장비 조합 시도를 알려줌
	/// </summary>
	string ReqCommitEquipCrafting(List<object> _params)
	{
		// Slots 1 and 2 are reference casts, so the caller's list objects are placed into the
		// request as they are. Their contents are read only when SerializeObject runs at the end.
		CommitEquipCraftingRequestParameter kSendParam = new CommitEquipCraftingRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.planNo = (int)_params[0];
		// A null in slot 1 or slot 2 passes the cast and is serialized as a JSON null, unlike a
		// null in slot 0, which throws.
		kSendParam.useEquipItem = (List<EquipItemContext>)_params[1];
		kSendParam.useMaterialList = (List<CommitEquipCraftingRequestParameter.UseNode>)_params[2];
		kSendParam.sessionKey = ApplicationData.Sessionkey;		
		kSendParam.countryCode = ApplicationData.ClientLanguage;
		// The values of dfevtidx and bProgressDF come from ManagerCS at build time, not from
		// _params. The same pair is attached in ReqHeroDivision.
		kSendParam.dfevtidx = ManagerCS.Getdfevtidx();
		kSendParam.bProgressDF = ManagerCS.GetbProgressDF();
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevCommitEquipCrafting(string p)
	{
		// Crafting can change both currency and mission progress, so both parts of the result are
		// forwarded, finance first.
		CommitEquipCraftingResultParameter kRecvParam = JsonConvert.DeserializeObject<CommitEquipCraftingResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
		SetReceiveMissionDataToUI( kRecvParam.successMissionList );
	}
	#endregion
	
	
	
	#region 명예 상점
	/// <summary>
	/// 명예 상점 구입 시도
	/// </summary>
	string ReqBuyHonorShopProduct(List<object> _params)
	{
		// Builds the purchase request for one honor shop product.
		BuyHonorShopProductRequestParameter kSendParam = new BuyHonorShopProductRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		// The product number is the only caller-supplied value and must be a boxed int in slot 0.
		kSendParam.productno = (int)_params[0];
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevBuyHonorShopProduct(string p)
	{
	}
	#endregion
	
	
	
	
	#region 보상
	/// <summary>
	/// 1) 하나 이상의 보상을 최종적으로 획득 시도(보상을 획득 시도한 순간 즉시 자원(파편 포함) 획득되는 보상들(영웅, 증표)을 제외한 모든 보상의 서버 로그가 남는다)
	/// </summary>
	string ReqTakeArenaReward(List<object> _params)
	{
		// Builds a request that claims arena rewards.
		TakeArenaRewardRequestParameter kSendParam = new TakeArenaRewardRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		// The reward list is passed by reference into the request. Changes made to it by the
		// caller before serialization finishes would be included.
		kSendParam.rewardlist = (List<ArenaRewardContent>)_params[0];	
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevTakeArenaReward(string p)
	{
		// Claimed rewards that change currency show up in the UI through this finance update.
		TakeArenaRewardResultParameter kRecvParam = JsonConvert.DeserializeObject<TakeArenaRewardResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion
	
	#region 경기 기록
	/// <summary>
	/// 1) 수행한 경기 기록
	/// </summary>
	string ReqArenaMatchHistory()
	{
		// Like ReqGetMaterialList, this Req takes no list and sends only the header fields.
		GetArenaMatchHistoryRequestParameter kSendParam = new GetArenaMatchHistoryRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevArenaMatchHistory(string p)
	{
	}
	#endregion

	#region 로그인 - 히브2.0
	string ReqGuestLogIn(List<object> _params)
	{
		// The login requests below do not fill ctoken, sessionKey or countryCode. Every value
		// comes from the list, except where ApplicationData is read explicitly.
		GuestLogInRequestParameter kSendParam = new GuestLogInRequestParameter();
		kSendParam.did			= (string)_params[0];			// string
		kSendParam.guestid		= (string)_params[1];			// string
		// gameindex is slot 2 here, but it is slot 3 in ReqLegalLogIn and ReqGuestTransCheckBind,
		// so callers must follow each method's own layout.
		kSendParam.gameindex	= (int)_params[2];				// int
		kSendParam.guid			= (string)_params[3];			// string

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGuestLogIn(string p)
	{
	}

	string ReqLegalLogIn(List<object> _params)
	{
		// Five slots are read: four strings and one boxed int in slot 3.
		LegalLogInRequestParameter kSendParam = new LegalLogInRequestParameter();
		kSendParam.uid			= (string)_params[0];			// string
		kSendParam.did			= (string)_params[1];			// string
		// The session key here is the one passed in slot 2, not ApplicationData.Sessionkey, which
		// is used by the non-login requests.
		kSendParam.sessionkey	= (string)_params[2];			// string
		kSendParam.gameindex	= (int)_params[3];				// int
		kSendParam.guid			= (string)_params[4];			// string

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevLegalLogIn(string p)
	{
	}

	string ReqGuestTransCheckBind(List<object> _params)
	{
		// Builds the guest-to-account bind check from four slots: uid, did, guestid and gameindex.
		GuestTransCheckBindRequestParameter kSendParam = new GuestTransCheckBindRequestParameter();
		kSendParam.uid			= (string)_params[0];			// string
		kSendParam.did			= (string)_params[1];			// string
		kSendParam.guestid		= (string)_params[2];			// string
		kSendParam.gameindex	= (int)_params[3];				// int

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGuestTransCheckBind(string p)
	{
	}

	string ReqGuestTransitionAccept(List<object> _params)
	{
		// Six slots are read. Slots 4 and 5 must be boxed bools that set bExistHubUID and
		// bUsePreData.
		GuestTransitionAcceptRequestParameter kSendParam = new GuestTransitionAcceptRequestParameter();
		kSendParam.uid			    = (string)_params[0];	  // string
		kSendParam.did			    = (string)_params[1];	  // string
		kSendParam.guestid		    = (string)_params[2];	  // string
		kSendParam.gameindex	    = (int)_params[3];	      // int
		kSendParam.bExistHubUID     = (bool)_params[4];       // bool
		kSendParam.bUsePreData      = (bool)_params[5];       // bool
		
		// The request is serialized twice, once for the log line and once for the return value, so
		// the logged text matches the body that is returned.
		Debug.Log("ReqGuestTransitionAccept "+JsonConvert.SerializeObject(kSendParam));

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGuestTransitionAccept(string p)
	{
	}

	string ReqCheckDevice(List<object> _params)
	{
		// Only the device id in slot 0 is sent, with no session header.
		CheckDeviceRequestParameter kSendParam = new CheckDeviceRequestParameter();
		kSendParam.did			    = (string)_params[0];	  // string

		Debug.Log("ReqGuestTransitionAccept " + JsonConvert.SerializeObject(kSendParam));

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevCheckDevice(string p)
	{
	}

	#endregion


	#region 영웅 창고 확장
	/// <summary>
	/// 영웅 창고를 확장함
	/// </summary>
	string ReqExpandHeroCabinet()
	{
		// Builds the hero storage expansion request from header fields only.
		ExpandHeroCabinetRequestParameter kSendParam = new ExpandHeroCabinetRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevExpandHeroCabinet(string p)
	{
		// The cost of the expansion comes back in the finance block and is forwarded to the UI.
		ExpandHeroCabinetResultParameter kRecvParam = JsonConvert.DeserializeObject<ExpandHeroCabinetResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion
	#region 장비 창고 확장
	/// <summary>
	/// 장비 창고를 확장함
	/// </summary>
	string ReqExpandEquipCabinet()
	{
		// Builds the equipment storage expansion request from header fields only.
		ExpandEquipCabinetRequestParameter kSendParam = new ExpandEquipCabinetRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevExpandEquipCabinet(string p)
	{
		// As with the hero storage, only finance is forwarded from this reply.
		ExpandEquipCabinetResultParameter kRecvParam = JsonConvert.DeserializeObject<ExpandEquipCabinetResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion



	string ReqInviteSocicalFriend(List<object> _params)
	{
		// Builds a social friend invite from a media id and a target user descriptor.
		InviteSocicalFriendRequestParameter kSendParam = new InviteSocicalFriendRequestParameter();
		kSendParam.ctoken			= UserAccount.ctoken;
		kSendParam.version		    = ApplicationData.GameVersion;
		kSendParam.sessionKey		= ApplicationData.Sessionkey;
		// media_id must be a boxed int in slot 0.
		kSendParam.media_id        = (int)_params[0];			// int
		// Slot 1 is cast to SocialFriendIDDesc, so a null there is allowed and serialized as null,
		// while any other type throws InvalidCastException.
		kSendParam.targetuser      = (SocialFriendIDDesc)_params[1];
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevInviteSocicalFriend(string p)
	{
	}

	/// <summary>
	/// 히브 디바이스 로그인(req)
	/// </summary>
	string ReqC2SHive_LogIn(List<object> _params)
	{
		// The list must hold at least 15 entries, since index 14 is read. Version, market, phone
		// model, MAC, OS, language, country, game language and client IP come from
		// ApplicationData, not from the list.
		C2SHive_LogInRequestParameter kSendParam = new C2SHive_LogInRequestParameter();
		kSendParam.appid			= (string)_params[0];			// string
		kSendParam.gameid			= (int)_params[1];				// int
		kSendParam.did				= (string)_params[2];			// string
		kSendParam.vid				= (string)_params[3];			// string
		kSendParam.uid				= (string)_params[4];			// string
		kSendParam.sessionkey		= (string)_params[5];			// string
		kSendParam.bGuest			= (bool)_params[6];				// bool
		kSendParam.guid				= (string)_params[7];			// string
		kSendParam.version			= ApplicationData.GameVersion;
		kSendParam.pushToken        = (string)_params[9];				// string
		// MarketType is cast to int for this request, while the cash requests assign MarketType to
		// mkt without a cast.
		kSendParam.mkt				= (int)ApplicationData.MarketType;				// int
		// isTestServer is unboxed from slot 11, so a null or non-bool value there throws.
		kSendParam.isTestServer		= (bool)_params[11];
		kSendParam.phoneModel		= ApplicationData.phoneModel;
		kSendParam.macaddress		= ApplicationData.macAddr;
		kSendParam.osname			= ApplicationData.osversion;
		kSendParam.osver			= ApplicationData.osversion;
		kSendParam.langCode			= ApplicationData.language;
		kSendParam.country			= ApplicationData.country;
		kSendParam.game_language	= ApplicationData.Game_Language;

		kSendParam.xigncode_cookie	 = (string)_params[12];
		kSendParam.client_ip		= ApplicationData.ip_address;
		
		// The as operator gives null when slot 13 holds anything other than a FileEncryptNode, so
		// a wrong type sends a null fNode instead of throwing, unlike the hard casts around it.
		kSendParam.fNode			= _params[13] as FileEncryptNode;
		kSendParam.usercontrycode	= (string)_params[14];
		
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevC2SHive_LogIn(string p)
	{
	}
	/// <summary>
	/// 히브 디바이스 변경 체크(req)
	/// </summary>
	string ReqC2SHive_TransCheck(List<object> _params)
	{
		// Builds a device change check from the device id and the current and new vid values, all
		// of them strings.
		C2SHive_TransCheckRequestParameter kSendParam = new C2SHive_TransCheckRequestParameter();
		kSendParam.did				= (string)_params[0];			// string
		kSendParam.current_vid		= (string)_params[1];			// string
		kSendParam.change_vid		= (string)_params[2];			// string

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevC2SHive_TransCheck(string p)
	{
	}

	/// <summary>
	/// 히브 디바이스 변경 허용(req)
	/// </summary>
	string ReqC2SHive_TransAccept(List<object> _params)
	{
		// Builds the device change acceptance. Slots 0 to 2 are the same as in
		// ReqC2SHive_TransCheck, and slots 3 and 4 add two boxed bools.
		C2SHive_TransAcceptRequestParameter kSendParam = new C2SHive_TransAcceptRequestParameter();
		kSendParam.did				= (string)_params[0];			// string
		kSendParam.current_vid		= (string)_params[1];			// string
		kSendParam.change_vid		= (string)_params[2];			// string
		kSendParam.bExistHubUID   = (bool)_params[3];				// bool
		kSendParam.bUsePreData = (bool)_params[4];					// bool

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevC2SHive_TransAccept(string p)
	{
	}

	#region 어드벤처 모드 전투 후 루팅 하기
	

	string ReqContinueAdventureCombat(List<object> _params)
	{
		// Builds the loot request sent after an adventure battle.
		ContinueAdventureCombatRequestParameter kSendParam = new ContinueAdventureCombatRequestParameter();
		kSendParam.ctoken			= UserAccount.ctoken;
		kSendParam.version		    = ApplicationData.GameVersion;
		kSendParam.sessionKey		= ApplicationData.Sessionkey;
		kSendParam.countryCode		= ApplicationData.ClientLanguage;		
		// didx must be a boxed int in slot 0, and slot 1 must be a boxed bool for
		// bProtocolDailyActiveLimitOn.
		kSendParam.didx  = (int)_params[0];
		kSendParam.bProtocolDailyActiveLimitOn = (bool)_params[1];
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevContinueAdventureCombat(string p)
	{
		// Looting can change currency, so the finance block of the reply is pushed to the UI.
		ContinueAdventureCombatResultParameter kRecvParam = JsonConvert.DeserializeObject<ContinueAdventureCombatResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}


	
	#endregion

	
	
	#region 캐쉬 상품 구입

	string ReqGetBasicCashProducts(List<object> _params)
	{ 
		// Builds the basic cash product list query for the current market. _params is not read.
		GetBasicCashProductsRequestParameter kSendParam = new GetBasicCashProductsRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;
		// The market type is sent so the product list can depend on the store in use.
		kSendParam.mkt = ApplicationData.MarketType;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGetBasicCashProducts(string p)
	{
	}


	string ReqPreparePurchaseCashProduct(List<object> _params)
	{
		// The prepare, confirm and cancel cash requests all carry the same block of device and
		// locale fields from ApplicationData. Changing one of these methods usually means changing
		// the others too.
		PreparePurchaseCashProductRequestParameter kSendParam = new PreparePurchaseCashProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version 				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// Only slot 0 is read, as a boxed int product id.
		kSendParam.product_manidx 		= (int)_params[0];
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevPreparePurchaseCashProduct(string p)
	{
	}

	/// <summary>
	/// 캐쉬샵 아이템 구입 최종 완료 req
	/// </summary>
	string ReqConfirmPurchaseCashProduct(List<object> _params)
	{
		// Confirm reads slot 0 as a boxed bool and slots 1 and 2 as strings, and then reads more
		// slots depending on the market branch below.
		ConfirmPurchaseCashProductRequestParameter kSendParam = new ConfirmPurchaseCashProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// bRestore is unboxed, so a missing or null slot 0 throws before the market branch is
		// reached.
		kSendParam.bRestore				= (bool)_params[0];
		kSendParam.pid					= (string)_params[1];				//string pid;
		kSendParam.pseq					= (string)_params[2];				//string pseq;

		// The layout of the list depends on the market. On googleplay_norritec only slot 3 is read
		// after pid and pseq, so 4 entries are enough. Every other market reads slots 3 to 6, so 7
		// entries are needed. Only the branch taken fills its data block; the other block keeps
		// whatever the parameter class gives it.
		if(ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			// Each confirm builds a new NorritecInfo or GoogleInfo object, so values from an
			// earlier request never carry over.
			kSendParam.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			kSendParam.norritec_data.tradeno = (string)_params[3];
			// memberid is read from static state rather than from the list, so it has to be set
			// before the confirm request is built.
			kSendParam.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			kSendParam.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			kSendParam.google_data.transaction = (string)_params[3];
			kSendParam.google_data.signature = (string)_params[4];
			kSendParam.google_data.orderid = (string)_params[5];
			// bGooglePromoCode is set only on the non-norritec path. On norritec it is never assigned and
			// is sent with its default value.
			kSendParam.bGooglePromoCode = (bool)_params[6];
		}
		
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevConfirmPurchaseCashProduct(string p)
	{
		// A completed cash purchase updates currency, so the finance part of the reply is
		// forwarded to the UI.
		ConfirmPurchaseCashProductResultParameter kRecvParam = JsonConvert.DeserializeObject<ConfirmPurchaseCashProductResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}

	/// <summary>
	/// 캐쉬 상품 구입 취소 req
	/// </summary>
	string ReqCancelPurchaseCashProduct(List<object> _params)
	{
		// Cancel sends the same header and device block as prepare and confirm.
		CancelPurchaseCashProductRequestParameter kSendParam = new CancelPurchaseCashProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// Only the purchase sequence string in slot 0 is read.
		kSendParam.pseq					= (string)_params[0];
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevCancelPurchaseCashProduct(string p)
	{
	}

	#endregion

	#region 튜토리얼 관련
	/// <summary>
	/// 튜토리얼 완료 보고
	/// </summary>
	string ReqDoneTutorial(List<object> _params)
	{
		// Reports a finished tutorial by its index.
		DoneTutorialRequestParameter kSendParam = new DoneTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		// The tutorial index comes from the caller as a boxed int, unlike the Start tutorial
		// requests below, which fix it in code.
		kSendParam.idx = (int)_params[0];
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevDoneTutorial(string p)
	{
	}
	#endregion
	
	#region 영웅 배치
	/// <summary>
	/// 영웅 배치 시도
	/// </summary>
	string ReqHeroDivision(List<object> _params)
	{
		// Four slots are read: a boxed long, a boxed bool, a list of TeamSquadParameter and a
		// boxed int.
		HeroDivisionRequestParameter kSendParam = new HeroDivisionRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.sacrificeheromanidx = (long)_params[0];
		kSendParam.bSetTeam = (bool)_params[1];
		// The settings list is cast by reference, so a null in slot 2 is serialized as null
		// instead of throwing.
		kSendParam.settings = (List<TeamSquadParameter>)_params[2];
		kSendParam.lastteamidx = (int)_params[3];
		kSendParam.countryCode = ApplicationData.ClientLanguage;
		kSendParam.dfevtidx = ManagerCS.Getdfevtidx();
		kSendParam.bProgressDF = ManagerCS.GetbProgressDF();
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevHeroDivision(string p)
	{
		// Only finance is forwarded from the hero placement result.
		HeroDivisionResultParameter kRecvParam = JsonConvert.DeserializeObject<HeroDivisionResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion

	#region 영웅 강화(시험 기능 POC 동안은(Reservoir 에서는 유효하지 않음))
	/// <summary>
	/// 특정 보유 영웅을 랜덤 레벨업 시킨다(영웅 강화 기능에서 사랑의 속삭임(ip reservoir tutorial 5-2) 이후의 챕터에서 사용할 수 있는 'DB'(dog block) 버튼. POC 에서만 유효하며 POC 종료 후에는 사용되지 않는다)
	/// </summary>
	string ReqHeroRandomLevelup(List<object> _params)
	{
		// Builds the random level-up request for one owned hero.
		HeroRandomLevelupRequestParameter kSendParam = new HeroRandomLevelupRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		// heromanidx is unboxed as long, so it must not be boxed as an int.
		kSendParam.heromanidx = (long)_params[0];
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevHeroRandomLevelup(string p)
	{
		// Only finance is forwarded from the level-up result.
		HeroRandomLevelupResultParameter kRecvParam = JsonConvert.DeserializeObject<HeroRandomLevelupResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion

	#region 장비 강화 튜토리얼 시작
	/// <summary>
	/// 장비 강화 튜토리얼 시작
	/// </summary>
	string ReqStartEquipTutorial()
	{
		// This Req takes no list and always sends the same tutorial index.
		StartEquipTutorialRequestParameter kSendParam = new StartEquipTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		// The tutorial number is a constant in the request rather than a caller value. Each Start
		// tutorial method here sets a different constant.
		kSendParam.tuto_idx = 7;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevStartEquipTutorial(string p)
	{
	}
	/// <summary>
	/// 스킬 강화 튜토리얼 시작
	/// </summary>
	string ReqStartEnchantingHeroTutorial(List<object> _params)
	{
		// Unlike the other Start tutorial requests, this one also reads a hero index from slot 0
		// as a boxed int.
		StartEnchantingHeroTutorialRequestParameter kSendParam = new StartEnchantingHeroTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.tuto_idx = 8;
		kSendParam.heroidx = (int)_params[0];
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevStartEnchantingHeroTutorial(string p)
	{
		// This tutorial start returns a finance block, which is forwarded to the UI.
		StartEnchantingHeroTutorialResultParameter kRecvParam = JsonConvert.DeserializeObject<StartEnchantingHeroTutorialResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	/// <summary>
	/// 슬롯 증설 튜토리얼 시작
	/// </summary>
	string ReqStartCompositionHeroTutorial()
	{
		// This Req takes no list and sends a fixed tutorial index with the header fields.
		StartCompositionHeroTutorialRequestParameter kSendParam = new StartCompositionHeroTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.tuto_idx = 9;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevStartCompositionHeroTutorial(string p)
	{
	}
	/// <summary>
	/// 장비 조합 튜토리얼 시작
	/// </summary>
	string ReqStartEquipCraftingTutorial()
	{
		// This Req also takes no list and sends a fixed tutorial index.
		StartEquipCraftingTutorialRequestParameter kSendParam = new StartEquipCraftingTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.tuto_idx = 10;
		kSendParam.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevStartEquipCraftingTutorial(string p)
	{
		// Only the finance block of the crafting tutorial result is forwarded.
		StartEquipCraftingTutorialResultParameter kRecvParam = JsonConvert.DeserializeObject<StartEquipCraftingTutorialResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion

	#region 게릴라 상품 구매 req rev
	/// <summary>
	/// 이벤트중인 게릴라 상품 정보를 얻는다. 
	/// </summary>
	string ReqGetEventCashProductSaleInfo()
	{
		// Event product info is queried per market, and no list is read.
		GetEventCashProductSaleInfoRequestParameter kSendParam = new GetEventCashProductSaleInfoRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.mkt = ApplicationData.MarketType;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevGetEventCashProductSaleInfo(string p)
	{
	}
	 
	string ReqPreparePurchaseEventCashPackProduct(List<object> _params)
	{
		// The event pack prepare request reuses the same device block as the basic cash purchase,
		// and adds an event index.
		PreparePurchaseEventCashPackProductRequestParameter kSendParam = new PreparePurchaseEventCashPackProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version 				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		kSendParam.product_manidx 		= (int)_params[0];
		// Slot 0 is the product id and slot 1 is the event id, and both must be boxed ints.
		kSendParam.evtidx				= (int)_params[1];
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevPreparePurchaseEventCashPackProduct(string p)
	{
	}

	/// <summary>
	/// 캐쉬샵 이벤트 아이템 구입 최종 완료 req
	/// </summary>
	string ReqConfirmPurchaseEventCashPackProduct(List<object> _params)
	{
		// The event pack confirm reads pseq from slot 0, and the rest of the list depends on the
		// market branch.
		ConfirmPurchaseEventCashPackProductRequestParameter kSendParam = new ConfirmPurchaseEventCashPackProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// A null pseq passes the string cast and is sent as null.
		kSendParam.pseq					= (string)_params[0];					//string pseq;

		// There is no bRestore or pid here, so the market data starts at slot 1, not slot 3. Norritec
		// needs 2 entries and the other markets need 4. There is no promo-code flag on this
		// request.
		if(ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			// The nested NorritecInfo and GoogleInfo types are taken from
			// ConfirmPurchaseCashProductRequestParameter. Changing those types also changes this
			// payload and the guerrilla confirm payload.
			kSendParam.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			// tradeno comes from slot 1 here, while the basic confirm reads it from slot 3.
			kSendParam.norritec_data.tradeno = (string)_params[1];
			kSendParam.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			kSendParam.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			// Transaction, signature and order id are read from slots 1 to 3, in that order.
			kSendParam.google_data.transaction = (string)_params[1];
			kSendParam.google_data.signature = (string)_params[2];
			kSendParam.google_data.orderid = (string)_params[3];
		}
		
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevConfirmPurchaseEventCashPackProduct(string p)
	{
		// Finance from the event pack purchase is forwarded to the UI.
		ConfirmPurchaseEventCashPackProductResultParameter kRecvParam = JsonConvert.DeserializeObject<ConfirmPurchaseEventCashPackProductResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	#endregion
	#region 이벤트 캐쉬 상품 tutorial
	/// <summary>
	/// 이벤트 캐쉬 상품 구입 구입에 사용할 pseq 를 발급 받는다 req
	/// </summary>
	string ReqPrepareGuerrillaCashPackProduct(List<object> _params)
	{
		// The guerrilla prepare request has the same field set and slot layout as
		// ReqPreparePurchaseEventCashPackProduct.
		PrepareGuerrillaCashPackProductRequestParameter kSendParam = new PrepareGuerrillaCashPackProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// Slot 0 is the product id and slot 1 is the event id, both boxed ints.
		kSendParam.product_manidx = (int)_params[0];
		kSendParam.evtidx = (int)_params[1];
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevPrepareGuerrillaCashPackProduct(string p)
	{
	}

	/// <summary>
	/// 게릴라 캐쉬상품 구입 최종 완료 req
	/// </summary>
	string ReqConfirmGuerrillaCashPackProduct(List<object> _params)
	{
		// The guerrilla confirm request carries the same device block as the other cash confirms.
		ConfirmGuerrillaCashPackProductRequestParameter kSendParam = new ConfirmGuerrillaCashPackProductRequestParameter();
		kSendParam.ctoken				= UserAccount.ctoken;
		kSendParam.version				= ApplicationData.GameVersion;
		kSendParam.sessionKey 			= ApplicationData.Sessionkey;
		kSendParam.countryCode 			= ApplicationData.ClientLanguage;
		kSendParam.mkt 					= ApplicationData.MarketType;
		kSendParam.phoneModel			= ApplicationData.phoneModel;
		kSendParam.device				= ApplicationData.device;
		kSendParam.udid					= ApplicationData.Hivedid;
		kSendParam.osversion			= ApplicationData.osversion;
		kSendParam.country				= ApplicationData.country;
		kSendParam.language				= ApplicationData.language;
		kSendParam.mac					= ApplicationData.macAddr;
		kSendParam.mdn					= ApplicationData.phoneNum;
		kSendParam.androidid			= ApplicationData.android_id;
		kSendParam.device_language		= ApplicationData.Device_Language;
		kSendParam.game_language		= ApplicationData.Game_Language;
		// pseq is read from slot 0 with a string cast, so a null is allowed and is sent as null.
		kSendParam.pseq					= (string)_params[0];				//string pseq;

		// This uses the same slot layout as the event pack confirm: pseq in slot 0 and market data
		// from slot 1. On norritec the memberid comes from ApplicationData.HiveUid, not from the list.
		if(ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			// This uses the same nested types as the other confirms, so a change to
			// ConfirmPurchaseCashProductRequestParameter changes this payload as well.
			kSendParam.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			kSendParam.norritec_data.tradeno = (string)_params[1];
			kSendParam.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			// For markets other than googleplay_norritec, the list needs at least 4 entries,
			// because slot 3 is read.
			kSendParam.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			kSendParam.google_data.transaction = (string)_params[1];
			kSendParam.google_data.signature = (string)_params[2];
			kSendParam.google_data.orderid = (string)_params[3];
		}
		
		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevConfirmGuerrillaCashPackProduct(string p)
	{
		// Finance from the guerrilla purchase is forwarded to the UI.
		ConfirmGuerrillaCashPackProductResultParameter kRecvParam = JsonConvert.DeserializeObject<ConfirmGuerrillaCashPackProductResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}
	/// <summary>
	///  랜덤 영웅 36명 채용 튜토리얼 시작
	/// </summary>
	string ReqStartPickRandomHeroByGemTutorial()
	{
		// This Req takes no list and sends a fixed tutorial index.
		StartPickRandomHeroByGemTutorialRequestParameter kSendParam = new StartPickRandomHeroByGemTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.tuto_idx = 12;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);
	}
	void RevStartPickRandomHeroByGemTutorial(string p)
	{
		// The tutorial start result includes finance, which is pushed to the UI.
		StartPickRandomHeroByGemTutorialResultParameter kRecvParam =
			JsonConvert.DeserializeObject<StartPickRandomHeroByGemTutorialResultParameter>(p);
		SetReceiveFinaceDataToUI(kRecvParam.finance);
	}

	/// <summary>
	/// 전투진행 기본 게임 튜토리얼 시작
	/// </summary>
	string ReqStartInGameBasicPlayTutorial()
	{
		// This Req takes no list and sends tutorial index 1, a fixed value like the other Start
		// tutorial requests.
		StartInGameBasicPlayTutorialRequestParameter kSendParam = new StartInGameBasicPlayTutorialRequestParameter();
		kSendParam.ctoken = UserAccount.ctoken;
		kSendParam.version    = ApplicationData.GameVersion;
		kSendParam.sessionKey = ApplicationData.Sessionkey;
		kSendParam.tuto_idx = 1;
		kSendParam.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(kSendParam);

	}
	void RevStartInGameBasicPlayTutorial(string p)
	{
	}
	#endregion
	#endregion
}
