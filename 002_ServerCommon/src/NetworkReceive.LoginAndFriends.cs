/*
 * Builds the JSON request bodies and reads the JSON replies for login, dungeon runs, heroes,
 * items, the message box, the lobby, friends and the arena. Each Req method creates a parameter
 * object and fills its session fields from shared static state: the token from
 * NetworkCS.UserAccount, and the version, session key and client language from ApplicationData. It
 * then copies the caller's positional arguments out of a List<object> by fixed index and type, and
 * returns JsonConvert.SerializeObject of the object. Most requests have a matching Rev method that
 * deserializes the server's reply. Where a Rev method acts on the reply, it stores login data in
 * NetworkCS or forwards finance and completed-mission lists to the UI through
 * SetReceiveFinaceDataToUI and SetReceiveMissionDataToUI. RevLogin stores the token that the other
 * builders here read, so a request built before it runs carries whatever ctoken held before.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ServerCommon;
using Newtonsoft.Json;

public partial class NetworkReceive
{
	#region [Login]
	/// <summary>
	/// Picks the credentials by the mode in _params[0], which must be a boxed int. Mode 0 takes uid
	/// and password from _params[1] and _params[2] as strings, mode 1 builds a temporary uid, and
	/// any other value falls back to fixed literals. Only mode 0 reads more than one argument.
	/// </summary>
	private string ReqLogin(List<object> _params)
	{
		LogInRequestParameter lp = new LogInRequestParameter();


		if ((int)_params[0] == 0)
		{
			lp.uid = (string)_params[1];
			lp.pwd = (string)_params[2];
		}
		else if ((int)_params[0] == 1)
		{
			//임시 ID 를 만드시구요.
			lp.uid = "tempid" + NetworkCS.ActiveTime.ToString() + "_" + NetworkCS.TempUid.ToString();
			// The temporary uid just built joins NetworkCS.ActiveTime and NetworkCS.TempUid with
			// an underscore, so ActiveTime 1234 and TempUid 7 give "tempid1234_7"; the password is
			// a fixed literal.
			lp.pwd = "n";
		}
		else
		{
			lp.uid = "kkk";
			lp.pwd = "n";
		}

		// Logs the chosen uid whichever branch ran, including a uid supplied in mode 0.
		Debug.Log("Make TempID : " + lp.uid);
		return JsonConvert.SerializeObject(lp);
	}
	/// <summary>
	/// Stores the token and player id from the login reply into NetworkCS.UserAccount, where the
	/// other request builders here pick up ctoken. It keeps gstate in
	/// NetworkCS.VariationProcessData and returns the manager's login state to Login_State.None.
	/// </summary>
	private void RevLogin(string p)
	{
		LogInResultParameter t = JsonConvert.DeserializeObject<LogInResultParameter>(p);
		NetworkCS.UserAccount.ctoken = t.ctoken;
		NetworkCS.UserAccount.pid = t.pid;
		NetworkCS.VariationProcessData = t.gstate;
		ManagerCS.instance.eLoginState = Login_State.None;

		Debug.Log("NetworkCS.VariationProcessData = t.gstate; : " + NetworkCS.VariationProcessData);
	}

	/// <summary>
	/// _params is not read; the body holds only the token and the client language as the country
	/// code.
	/// </summary>
	private string ReqMakeNick(List<object> _params)
	{
		MakeNickNameRequestParameter mp = new MakeNickNameRequestParameter();
		mp.ctoken = NetworkCS.UserAccount.ctoken;
		mp.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(mp);
	}
	private void RevMakeNick(string p)
	{
		MakeNickNameResultParameter t = JsonConvert.DeserializeObject<MakeNickNameResultParameter>(p);
	}
	#endregion [Login]

	#region [한 게임에 대한 처리]

	/// <summary>
	/// Argument order is fixed: retry (int), dungeon index didx (int), friendlyrefidx (long),
	/// usingTeamIdx (int) and the scenario macro ticket flag (bool). Each is unboxed to exactly
	/// that type, so a boxed int in the long slot throws InvalidCastException.
	/// </summary>
	private string ReqStartDungeon(List<object> _params)
	{
		StartDungeonRequestParameter sp = new StartDungeonRequestParameter();
		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;

		// langCode and countryCode come from two different settings, ApplicationData.language and
		// ApplicationData.ClientLanguage, and may differ.
		sp.langCode = ApplicationData.language;
		sp.sessionKey = ApplicationData.Sessionkey;
		sp.countryCode = ApplicationData.ClientLanguage;

		sp.retry = (int)_params[0];
		sp.didx = (int)_params[1];
		sp.friendlyrefidx = (long)_params[2];
		sp.usingTeamIdx = (int)_params[3];
		sp.bUseScenarioMacroTicket = (bool)_params[4];

		return JsonConvert.SerializeObject(sp);
	}
	/// <summary>
	/// Only the completed-mission list of the reply is used; it goes to the UI.
	/// </summary>
	private void RevStartDungeon(string p)
	{
		StartDungeonResultParameter t = JsonConvert.DeserializeObject<StartDungeonResultParameter>(p);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// Takes one boxed int, the chosen hero index; no session key or country code is sent.
	/// </summary>
	private string ReqChooseFirstHero(List<object> _params)
	{
		ChooseFirstHeroRequestParameter sp = new ChooseFirstHeroRequestParameter();
		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.chooseidx = (int)_params[0];
		sp.version = ApplicationData.GameVersion;

		return JsonConvert.SerializeObject(sp);
	}
	private void RevChooseFirestHero(string p)
	{
	}

	/// <summary>
	/// No arguments and no session key; only token and version are sent.
	/// </summary>
	private string ReqGetFirstHeroList()
	{
		GetFirstHeroListRequestParameter sp = new GetFirstHeroListRequestParameter();
		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;

		return JsonConvert.SerializeObject(sp);
	}
	private void RevGetFirstHeroList(string p)
	{
	}

	private string ReqGetHeroList()
	{
		GetHeroListRequestParameter sp = new GetHeroListRequestParameter();

		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;
		sp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(sp);
	}
	private void RevGetHeroList(string p)
	{
	}

	//팀스쿼드 저장
	private string ReqSaveTeamSquad(List<object> _params)
	{
		// Expects the last used team index (int), the full list of squad settings and the arena
		// team type (int), in that order. The list is assigned and then serialized before
		// returning, so changes the caller makes to it afterwards don't reach the returned JSON.
		SaveTeamSquadRequestParameter sp = new SaveTeamSquadRequestParameter();
		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;
		sp.lastteamidx = (int)_params[0];
		sp.settings = (List<TeamSquadParameter>)_params[1];
		sp.arenaTeamforceType = (int)_params[2];

		sp.sessionKey = ApplicationData.Sessionkey;
		sp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(sp);
	}
	private void RevSaveTeamSquad(string p)
	{
	}


	/// <summary>
	/// Eight positional arguments in this order: clear code (string), dungeon ticket (long),
	/// cleared flag (bool), clear time in seconds (int), slain monster list, treasure box list,
	/// goblin engagement info and gained gold (int). A missing index throws
	/// ArgumentOutOfRangeException and a wrong boxed type throws InvalidCastException before
	/// anything is serialized.
	/// </summary>
	private string ReqEndDungeon(List<object> _params)
	{
		EndDungeonRequestParameter ep = new EndDungeonRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.countryCode = ApplicationData.ClientLanguage;

		ep.clrcode = (string)_params[0];
		ep.dticket = (long)_params[1];
		ep.bclear = (bool)_params[2];
		ep.clrtimesecs = (int)_params[3];
		ep.slaymonsterlist = (List<EndDungeonRequestParameter.DefeatMonsterID>)_params[4];
		ep.gainboxlist = (List<GainTreasureBoxID>)_params[5];
		ep.combatGoblinInfo = (GoblinEngagementInfo)_params[6];
		ep.gainGold = (int)_params[7];

		ep.sessionKey = ApplicationData.Sessionkey;


		return JsonConvert.SerializeObject(ep);
	}
	private void RevEndDungeon(string p)
	{
		EndDungeonResultParameter t = JsonConvert.DeserializeObject<EndDungeonResultParameter>(p);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	#endregion [한 게임에 대한 처리]

	#region [다이아몬드]
	/// <summary>
	/// Takes no arguments and sends no session key.
	/// </summary>
	private string ReqGetPlayerFinace()
	{
		GetPlayerFinanceRequestParameter gp = new GetPlayerFinanceRequestParameter();
		gp.ctoken = NetworkCS.UserAccount.ctoken;
		gp.version = ApplicationData.GameVersion;
		gp.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(gp);
	}
	/// <summary>
	/// Splits the reply: the arena currency goes into NetworkCS.ArenaFinaceData for later readers,
	/// while the general finance block is pushed to the UI.
	/// </summary>
	private void RevGetPlayerFinace(string p)
	{
		GetPlayerFinanceResultParameter t = JsonConvert.DeserializeObject<GetPlayerFinanceResultParameter>(p);
		NetworkCS.ArenaFinaceData = t.arena_finance;
		SetReceiveFinaceDataToUI(t.finance);
	}

	/// <summary>
	/// No arguments and no session key are sent.
	/// </summary>
	private string ReqGetMessageBoxContent()
	{
		GetMessageBoxContentsRequestParameter gp = new GetMessageBoxContentsRequestParameter();
		gp.ctoken = NetworkCS.UserAccount.ctoken;
		gp.version = ApplicationData.GameVersion;
		gp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(gp);
	}
	private void RevGetMessageBoxContent(string p)
	{
	}

	/// <summary>
	/// _params[0] is the message id as a boxed long; no session key is sent.
	/// </summary>
	private string ReqTakeItemFromMessageBox(List<object> _params)
	{
		TakeItemFromMessageBoxRequestParameter tp = new TakeItemFromMessageBoxRequestParameter();
		tp.ctoken = NetworkCS.UserAccount.ctoken;
		tp.version = ApplicationData.GameVersion;
		tp.manidx = (long)_params[0];
		tp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(tp);
	}
	/// <summary>
	/// Forwards both the finance block and the completed-mission list, finance first.
	/// </summary>
	private void RevTakeItemFromMessageBox(string p)
	{
		TakeItemFromMessageBoxResultParameter t = JsonConvert.DeserializeObject<TakeItemFromMessageBoxResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}
	#endregion [다이아몬드]

	#region [그외 로비에 들어오는 부분에 대한 처리]

	/// <summary>
	/// Session flags come from NetworkCS: bNoBRKick mirrors bEnterLobbyForBossRaidNoKick and bFirst
	/// mirrors bEnterLobby; _params is not read.
	/// </summary>
	private string ReqEnterLobby(List<object> _params)
	{
		EnterLobbyRequestParameter lp = new EnterLobbyRequestParameter();
		lp.bNoBRKick = NetworkCS.bEnterLobbyForBossRaidNoKick;
		lp.bFirst = NetworkCS.bEnterLobby;
		lp.ctoken = NetworkCS.UserAccount.ctoken;
		lp.version = ApplicationData.GameVersion;
		lp.mkt = (int)ApplicationData.MarketType;
		lp.sessionKey = ApplicationData.Sessionkey;
		lp.countryCode = ApplicationData.ClientLanguage;

		// Maintenance fields default to off and empty; only the first lobby entry while
		// firstEnterLobby is set carries the stored receiveEnterLobby value.
		lp.bMainTain = false;
		lp.mainTime = string.Empty;
		lp.did = ApplicationData.Hivedid;


		if (ManagerCS.instance.firstEnterLobby)
		{
			// Both the flag and the stored value are cleared, so a second call sends bMainTain
			// false and an empty mainTime. mainTime is read before receiveEnterLobby is emptied,
			// so the value still reaches this request.
			ManagerCS.instance.firstEnterLobby = false;

			lp.bMainTain = true;
			lp.mainTime = ManagerCS.instance.receiveEnterLobby;
			ManagerCS.instance.receiveEnterLobby = string.Empty;
		}

		return JsonConvert.SerializeObject(lp);
	}
	private void RevEnterLobby(string p)
	{
		EnterLobbyResultParameter t = JsonConvert.DeserializeObject<EnterLobbyResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	/// <summary>
	/// The heartbeat NetworkConnection sends while the game connection is idle: the session fields
	/// only.
	/// </summary>
	private string ReqKeepAlive()
	{
		// Fields are filled by the generic MakeRequest helper rather than one by one, so what the
		// heartbeat carries is decided there.
		return JsonConvert.SerializeObject(MakeRequest<KeepAlive_Request>());
	}

	private string ReqEnterShop()
	{
		EnterShopRequestParameter ep = new EnterShopRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		// appostype takes MarketType as it is, while the lobby and daily-connect requests send it
		// cast to int in mkt.
		ep.appostype = ApplicationData.MarketType;
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevEnterShop(string p)
	{
		EnterShopResultParameter t = JsonConvert.DeserializeObject<EnterShopResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}
	#endregion [그외 로비에 들어오는 부분에 대한 처리]

	#region [아이템 장비]
	/// <summary>
	/// No arguments and no session key are sent.
	/// </summary>
	private string ReqGetItemList()
	{
		GetItemListRequestParameter gp = new GetItemListRequestParameter();
		gp.ctoken = NetworkCS.UserAccount.ctoken;
		gp.version = ApplicationData.GameVersion;
		gp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(gp);
	}
	private void RevGetItemList(string p)
	{
	}

	/// <summary>
	/// Arguments: hero id (long), item id (long) and destination slot as a boxed int. The two
	/// logging calls unbox the ids too, so a wrong type fails there first.
	/// </summary>
	private string ReqEquip(List<object> _params)
	{
		EquipRequestParameter ep = new EquipRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		Debug.Log("(long)_params[0] : " + (long)_params[0]);
		Debug.Log("(long)_params[1] : " + (long)_params[1]);

		ep.heromanidx = (long)_params[0];
		ep.itemmanidx = (long)_params[1];
		// The slot is unboxed as int and then converted to EquipSlot; the conversion doesn't check
		// the value, so an int outside the enum is sent as it is.
		ep.destslot = (EquipSlot)(int)_params[2];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevEquip(string p)
	{
	}

	private string ReqTakeAllItemFromMessageBox()
	{
		TakeAllItemFromMessageBoxRequestParameter ep = new TakeAllItemFromMessageBoxRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevTakeAllItemFromMessageBox(string p)
	{
		TakeAllItemFromMessageBoxResultParameter t = JsonConvert.DeserializeObject<TakeAllItemFromMessageBoxResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	//장비 판매 리스트
	private string ReqSellItem(List<object> _params)
	{
		// Every element of _params is an item id as a boxed long. Each is wrapped in its own
		// Numeric64 and appended to ep.equipmanidxlist, which is added to directly and so must
		// already exist on a new request. Three ids give three entries; an empty argument list
		// gives a request with none.
		SellItemRequestParameter ep = new SellItemRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		Numeric64 itemId = null;
		for (int i = 0; i < _params.Count; i++)
		{
			itemId = new Numeric64((long)_params[i]);
			ep.equipmanidxlist.Add(itemId);
		}

		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevSellItem(string p)
	{
		SellItemResultParameter t = JsonConvert.DeserializeObject<SellItemResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// Same argument shape as ReqSellEquippedItem: hero id (long), then the slot as a boxed int
	/// converted to EquipSlot.
	/// </summary>
	private string ReqUnEquip(List<object> _params)
	{
		UnEquipRequestParameter ep = new UnEquipRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.heromanidx = (long)_params[0];
		ep.equipslot = (EquipSlot)(int)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevUnEquip(string p)
	{
	}

	private string ReqSellEquippedItem(List<object> _params)
	{
		SellEquippedItemRequestParameter ep = new SellEquippedItemRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.heromanidx = (long)_params[0];
		ep.equipslot = (EquipSlot)(int)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevSellEquippedItem(string p)
	{
		SellEquippedItemResultParameter t = JsonConvert.DeserializeObject<SellEquippedItemResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// Arguments: list of hero ids (List&lt;long&gt;), whether team settings are included (bool),
	/// the squad settings list and the last team index (int). The team data travels with the sale
	/// in the same request.
	/// </summary>
	private string ReqSellHero(List<object> _params)
	{
		SellHeroRequestParameter ep = new SellHeroRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.heromanidxlist = (List<long>)_params[0];
		ep.bSetTeam = (bool)_params[1];
		ep.settings = (List<TeamSquadParameter>)_params[2];
		ep.lastteamidx = (int)_params[3];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevSellHero(string p)
	{
		SellHeroResultParameter t = JsonConvert.DeserializeObject<SellHeroResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}
	#endregion [장비]

	#region  [유닛]
	/// <summary>
	/// Exactly two hero ids are read from _params[0] and _params[1] and appended in that order to
	/// heromanidxlist. The team flag, settings and last team index follow at indexes 2 to 4, and
	/// anything after index 4 is ignored.
	/// </summary>
	private string ReqCompositionHero(List<object> _params)
	{
		CompositionHeroRequestParameter ep = new CompositionHeroRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		Debug.Log("(long)_params[0] : " + (long)_params[0]);
		Debug.Log("(long)_params[1] : " + (long)_params[1]);

		ep.heromanidxlist.Add((long)_params[0]);
		ep.heromanidxlist.Add((long)_params[1]);

		ep.bSetTeam = (bool)_params[2];
		ep.settings = (List<TeamSquadParameter>)_params[3];
		ep.lastteamidx = (int)_params[4];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevCompositionHero(string p)
	{
		CompositionHeroResultParameter t = JsonConvert.DeserializeObject<CompositionHeroResultParameter>(p);
		SetReceiveMissionDataToUI(t.successMissionList);
	}


	/// <summary>
	/// Index 0 is the hero being enhanced, indexes 1 to 3 are the team flag, settings and last team
	/// index, and every index from 4 onward is a consumed hero id. With six arguments, _params[4]
	/// and _params[5] become the two consumed ids; with exactly four, the consumed list stays
	/// empty.
	/// </summary>
	private string ReqEnchantingHero(List<object> _params)
	{
		EnchantingHeroRequestParameter ep = new EnchantingHeroRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.heromanidx = (long)_params[0];
		Debug.Log("_params[0] : " + _params[0]);

		ep.bSetTeam = (bool)_params[1];
		ep.settings = (List<TeamSquadParameter>)_params[2];
		ep.lastteamidx = (int)_params[3];

		for (int i = 4; i < _params.Count; ++i)
		{
			ep.consumedheromanidxlist.Add((long)_params[i]);

			Debug.Log("_params[i] : " + _params[i]);
		}
		// The two event values are read from ManagerCS at build time, not passed in by the caller.
		ep.dfevtidx = ManagerCS.Getdfevtidx();
		ep.bProgressDF = ManagerCS.GetbProgressDF();

		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevEnchantingHero(string p)
	{
		EnchantingHeroResultParameter t = JsonConvert.DeserializeObject<EnchantingHeroResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
		SetReceiveMissionDataToUI(t.successMissionList);
	}
	#endregion [유닛]

	#region [일반 유틸 부분]
	private string ReqAddTeam()
	{
		AddTeamRequestParameter ap = new AddTeamRequestParameter();
		ap.ctoken = NetworkCS.UserAccount.ctoken;
		ap.version = ApplicationData.GameVersion;
		ap.sessionKey = ApplicationData.Sessionkey;
		ap.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ap);
	}
	private void RevAddTeam(string p)
	{
		AddTeamResultParameter t = JsonConvert.DeserializeObject<AddTeamResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	/// <summary>
	/// Each element of _params is cast to SocialFriendIDDesc and appended to idlistex in order. Any
	/// other element type throws InvalidCastException, and an empty list sends no ids.
	/// </summary>
	private string ReqSaveSocialFriendList(List<object> _params)
	{
		SaveSocialFriendListRequestParameter sp = new SaveSocialFriendListRequestParameter();

		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;

		for (int i = 0; i < _params.Count; i++)
		{
			sp.idlistex.Add((SocialFriendIDDesc)_params[i]);
		}

		sp.sessionKey = ApplicationData.Sessionkey;

		sp.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(sp);
	}
	private void RevSaveSocialFriendList(string p)
	{
		SaveSocialFriendListResultParameter t = JsonConvert.DeserializeObject<SaveSocialFriendListResultParameter>(p);
	}


	/// <summary>
	/// isPageing is always sent as true, and the social login flag and both app-scoped ids are read
	/// from ManagerCS.instance rather than from arguments.
	/// </summary>
	private string ReqEnterFriendManager()
	{
		EnterFriendManagerRequestParameter ep = new EnterFriendManagerRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		ep.isPageing = true;
		ep.bLoginFacebook = ManagerCS.instance.bFacebookLogIn;
		ep.appscopedid = ManagerCS.instance.MyAppScopeID;
		ep.invitedAppScopedid = ManagerCS.instance.InviteAppScopeID;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevEnterFriendManager(string p)
	{
	}

	private string ReqGetGameFriendDominion()
	{
		GetGameFriendDominionRequestParameter ep = new GetGameFriendDominionRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevGetGameFriendDominion(string p)
	{
	}

	/// <summary>
	/// Takes the same first two values as ReqEndDungeon: clear code (string) and dungeon ticket
	/// (long).
	/// </summary>
	private string ReqOneMoreAdventureReward(List<object> _params)
	{
		OneMoreAdventureRewardRequestParameter ep = new OneMoreAdventureRewardRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.clrcode = (string)_params[0];
		ep.dticket = (long)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevOneMoreAdventureReward(string p)
	{
	}

	/// <summary>
	/// _params[0] is the target account index as a boxed long.
	/// </summary>
	private string ReqInviteGameFriend(List<object> _params)
	{
		InviteGameFriendRequestParameter ep = new InviteGameFriendRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.targetaccidx = (long)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevInviteGameFriend(string p)
	{
		InviteGameFriendResultParameter t = JsonConvert.DeserializeObject<InviteGameFriendResultParameter>(p);
		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// Arguments: accept flag (bool), then the inviting account index (long).
	/// </summary>
	private string ReqReplyGameFriendInvitation(List<object> _params)
	{
		ReplyGameFriendInvitationRequestParameter ep = new ReplyGameFriendInvitationRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.bAccept = (bool)_params[0];
		ep.inviteaccidx = (long)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevReplyGameFriendInvitation(string p)
	{
	}

	/// <summary>
	/// _params[0] is the search text, cast to string; a null element passes through as null.
	/// </summary>
	private string ReqSearchUser(List<object> _params)
	{
		SearchUserRequestParameter ep = new SearchUserRequestParameter();

		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.findvalue = (string)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevSearchUser(string p)
	{
	}

	/// <summary>
	/// _params[0] is the nickname, cast to string.
	/// </summary>
	private string ReqVoteRecommender(List<object> _params)
	{
		VoteRecommenderRequestParameter ep = new VoteRecommenderRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.nickname = (string)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevVoteRecommender(string p)
	{
	}

	/// <summary>
	/// Category is sent as a plain int here, while the playing-key requests below convert it to
	/// FriendCategory.
	/// </summary>
	private string ReqGiveCloverToFriend(List<object> _params)
	{
		GiveCloverToFriendRequestParameter ep = new GiveCloverToFriendRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.whoaccidx = (long)_params[0];
		ep.category = (int)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGiveCloverToFriend(string p)
	{
		GiveCloverToFriendResultParameter t = JsonConvert.DeserializeObject<GiveCloverToFriendResultParameter>(p);

		SetReceiveMissionDataToUI(t.successMissionList);
	}

	/// <summary>
	/// Arguments: category as a boxed int converted to FriendCategory, then the friend's index as a
	/// boxed long; ReqGivePlayingKeyToFriend uses the same order.
	/// </summary>
	private string ReqAskGimmePlayingKeyToFriend(List<object> _params)
	{
		AskGimmePlayingKeyToFriendRequestParameter ep = new AskGimmePlayingKeyToFriendRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.category = (FriendCategory)(int)_params[0];
		ep.who_idx = (long)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevAskGimmePlayingKeyToFriend(string p)
	{
	}

	private string ReqGivePlayingKeyToFriend(List<object> _params)
	{
		GivePlayingKeyToFriendRequestParameter ep = new GivePlayingKeyToFriendRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.category = (FriendCategory)(int)_params[0];
		ep.who_idx = (long)_params[1];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGivePlayingKeyToFriend(string p)
	{
	}

	/// <summary>
	/// _params[0] is the target account index as a boxed long.
	/// </summary>
	private string ReqBreakGameFriend(List<object> _params)
	{
		BreakGameFriendRequestParameter ep = new BreakGameFriendRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.targetaccidx = (long)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevBreakGameFriend(string p)
	{
	}


	/// <summary>
	/// _params[0] is a boxed bool for bRefresh.
	/// </summary>
	private string ReqEnterAdventureMode(List<object> _params)
	{
		EnterAdventureModeRequestParameter ep = new EnterAdventureModeRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.bRefresh = (bool)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevEnterAdventureMode(string p)
	{
	}

	/// <summary>
	/// _params[0] is the dungeon index as a boxed int.
	/// </summary>
	private string ReqGetAdventureLevelRankings(List<object> _params)
	{
		GetAdventureLevelRankingsRequestParameter ep = new GetAdventureLevelRankingsRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.didx = (int)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGetAdventureLevelRankings(string p)
	{
	}

	/// <summary>
	/// _params[0] is the friend's account index as a boxed long.
	/// </summary>
	private string ReqGetFriendsHeroList(List<object> _params)
	{
		GetFriendsHeroListRequestParameter ep = new GetFriendsHeroListRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.whoaccidx = (long)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGetFriendsHeroList(string p)
	{
	}

	/// <summary>
	/// Arguments: account index (long), then the arena flag (bool).
	/// </summary>
	private string ReqGetPlayerLobbyInfo(List<object> _params)
	{
		GetPlayerLobbyInfoRequestParameter ep = new GetPlayerLobbyInfoRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.whoaccidx = (long)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		ep.bArena = (bool)_params[1];
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGetPlayerLobbyInfo(string p)
	{
	}


	private string ReqGetHelperList()
	{
		GetHelperListRequestParameter ep = new GetHelperListRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevGetHelperList(string p)
	{
	}

	#endregion [일반 유틸 부분]

	#region [모험모드 부분]
	private string ReqBuyAdventureRandomBoosterItem()
	{
		BuyAdventureRandomBoosterItemRequestParameter ep = new BuyAdventureRandomBoosterItemRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevBuyAdventureRandomBoosterItem(string p)
	{
		BuyAdventureRandomBoosterItemResultParameter t = JsonConvert.DeserializeObject<BuyAdventureRandomBoosterItemResultParameter>(p);
		SetReceiveFinaceDataToUI(t.finance);
	}

	private string ReqPickRandomHeroByVIP(List<object> _params)
	{
		PickRandomHeroByVIPRequestParameter ep = new PickRandomHeroByVIPRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	/// <summary>
	/// Both the mission list and the finance block are forwarded, missions first, unlike the other
	/// replies in this class that forward both with finance first.
	/// </summary>
	private void RevPickRandomHeroByVIP(string p)
	{
		PickRandomHeroByVIPResultParameter t = JsonConvert.DeserializeObject<PickRandomHeroByVIPResultParameter>(p);
		SetReceiveMissionDataToUI(t.successMissionList);

		SetReceiveFinaceDataToUI(t.finance);
	}
	#endregion [모험모드 부분]

	#region [보상형 광고 데일리 출석 체크]
	/// <summary>
	/// Sends only token, version and market type as an int; no session key or country code.
	/// </summary>
	private string ReqCheckDailyConnect()
	{
		CheckDailyConnectRequestParameter ep = new CheckDailyConnectRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.mkt = (int)ApplicationData.MarketType;

		return JsonConvert.SerializeObject(ep);
	}
	private void RevCheckDailyConnect(string p)
	{
	}


	#endregion [보상형 광고 데일리 출석 체크]

	#region  [현재 팀 설정]
	/// <summary>
	/// _params[0] is the team index as a boxed int.
	/// </summary>
	private string ReqSetCurrentTeam(List<object> _params)
	{
		SetCurrentTeamRequestParameter sp = new SetCurrentTeamRequestParameter();
		sp.ctoken = NetworkCS.UserAccount.ctoken;
		sp.version = ApplicationData.GameVersion;

		sp.teamidx = (int)_params[0];
		sp.sessionKey = ApplicationData.Sessionkey;
		sp.countryCode = ApplicationData.ClientLanguage;


		return JsonConvert.SerializeObject(sp);
	}
	private void RevSetCurrentTeam(string p)
	{
	}
	#endregion  [현재 팀 설정]

	#region [Arena]
	/// <summary>
	/// bFirst comes from the caller here, unlike ReqEnterLobby, which reads it from
	/// NetworkCS.bEnterLobby.
	/// </summary>
	private string ReqEnterArenaWorld(List<object> _params)
	{
		ServerCommon.Arena.EnterArenaWorldRequestParameter ep = new ServerCommon.Arena.EnterArenaWorldRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.bFirst = (bool)_params[0];
		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevEnterArenaWorld(string p)
	{
	}

	/// <summary>
	/// Five arguments in order: retry flag, use-cash flag, formation number (int), rematch target
	/// account index (long) and rematch time, which must be a boxed DateTime. A null in that last
	/// slot throws NullReferenceException on unboxing.
	/// </summary>
	private string ReqReadyArenaMatch(List<object> _params)
	{
		ServerCommon.Arena.ReadyArenaMatchRequestParameter ep = new ServerCommon.Arena.ReadyArenaMatchRequestParameter();
		ep.ctoken = NetworkCS.UserAccount.ctoken;
		ep.version = ApplicationData.GameVersion;

		ep.bRetry = (bool)_params[0];
		ep.bUseCash = (bool)_params[1];
		ep.formationNo = (int)_params[2];
		ep.rematchTargetAccidx = (long)_params[3];
		ep.rematchTime = (DateTime)_params[4];

		ep.sessionKey = ApplicationData.Sessionkey;
		ep.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(ep);
	}
	private void RevReadyArenaMatch(string p)
	{
	}
	#endregion
}
