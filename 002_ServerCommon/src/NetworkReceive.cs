/*
 * Routes one incoming request to its handler and hands back that handler's string reply. The
 * caller passes a PacketType and a List<object> of arguments, and a single switch picks the
 * matching Req method of this partial class. Some handlers get the argument list and others are
 * called with no arguments at all. The reply string is returned to the caller unchanged. The
 * method keeps no state between calls, so each packet is routed on its own, whatever packets came
 * before it. A packet type with no case here gets an empty string back.
 */
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;

public partial class NetworkReceive
{
    /// <summary>
    /// Works in two steps: choose a handler by exact PacketType match, then return the string that
    /// handler produced. `data` is passed on as the same List instance, not a copy, so a handler
    /// that changes it changes the caller's list too. The list is never read, counted or
    /// null-checked here. For the no-argument handlers, a null or empty `data` does no harm because
    /// they never see it. For the handlers that take `data`, whatever shape it arrives in reaches
    /// them as is.
    /// </summary>
    public string Request_ETC(PacketType type, List<object> data)
    {
        // This is the fallback reply. Any PacketType without a case leaves this value in place.
        // That includes an integer cast to PacketType that matches no enum member. No exception is
        // thrown and nothing is logged for such packets, so an unknown request and a handler that
        // replies with an empty string look the same to the caller.
        string result = string.Empty;

        // There is no default section. C# rejects two case labels with the same constant value, so
        // each PacketType value reaches at most one handler. Every section ends in break because
        // C# forbids falling from one non-empty section into the next. To add a request, add a new
        // case that assigns result and breaks.
        switch (type)
        {
            // LogInRequestParameter is one of several login-style entries. GuestLogIn, LegalLogIn,
            // CheckDevice and C2SHive_LogIn further down each have their own handler, and every
            // one of them receives the raw `data` list.
            case PacketType.LogInRequestParameter:
                result = ReqLogin(data);
                break;
            // MakeNick gets the request arguments. Whatever the client sent is passed along in
            // `data` unchanged.
            case PacketType.MakeNickNameRequestParameter:
                result = ReqMakeNick(data);
                break;
            // StartDungeon and EndDungeon further down are separate packets with separate
            // handlers, and both receive `data`. Because this method keeps nothing between calls,
            // an end packet is routed the same way whether or not a start packet came first.
            case PacketType.StartDungeonRequestParameter:
                result = ReqStartDungeon(data);
                break;
            // ChooseFirstHero takes arguments, while GetFirstHeroList just below takes none. Any
            // arguments attached to the list request are dropped at the call.
            case PacketType.ChooseFirstHeroRequestParameter:
                result = ReqChooseFirstHero(data);
                break;
            case PacketType.GetFirstHeroListRequestParameter:
                result = ReqGetFirstHeroList();
                break;
            // Called with no arguments. For example, a GetHeroListRequestParameter packet carrying
            // a list of three objects still calls ReqGetHeroList(). The three objects never reach
            // it, and its return value becomes the reply.
            case PacketType.GetHeroListRequestParameter:
                result = ReqGetHeroList();
                break;
            // The squad handler gets `data`. SaveArenaTeam, SetCurrentTeam and the arena and
            // boss-raid team setters further down each route to a different handler.
            case PacketType.SaveTeamSquadRequestParameter:
                result = ReqSaveTeamSquad(data);
                break;
            case PacketType.EndDungeonRequestParameter:
                result = ReqEndDungeon(data);
                break;
            // The finance request drops `data`. The handler name ReqGetPlayerFinace is used as
            // written, so search for that exact spelling when tracing this case.
            case PacketType.GetPlayerFinanceRequestParameter:
                result = ReqGetPlayerFinace();
                break;
            // Three message-box entries share one area. Getting the contents takes no arguments,
            // taking one item gets `data`, and the take-all request further down is again called
            // without arguments.
            case PacketType.GetMessageBoxContentsRequestParameter:
                result = ReqGetMessageBoxContent();
                break;
            case PacketType.TakeItemFromMessageBoxRequestParameter:
                result = ReqTakeItemFromMessageBox(data);
                break;
            // ReqEnterLobby is the one handler in this switch reached from two packet types.
            // FBP_Flow_EnterLobbyFastRequest near the end routes here as well, so changing this
            // handler affects both packets.
            case PacketType.EnterLobbyRequestParameter:
                result = ReqEnterLobby(data);
                break;
            // EnterShop and GetItemList are both called without arguments, so any payload on these
            // packets is ignored.
            case PacketType.EnterShopRequestParameter:
                result = ReqEnterShop();
                break;
            case PacketType.GetItemListRequestParameter:
                result = ReqGetItemList();
                break;
            // Equip and UnEquip are separate packets with separate handlers, and both receive
            // `data`. The lock and decomposition switches at the end of the switch are routed
            // independently of these.
            case PacketType.EquipRequestParameter:
                result = ReqEquip(data);
                break;
            case PacketType.TakeAllItemFromMessageBoxRequestParameter:
                result = ReqTakeAllItemFromMessageBox();
                break;
            // SellItem and SellEquippedItem route to separate handlers, and so do SellHero,
            // SellMaterialItem, SellRune and SellHeroMaterial. Each handler receives `data`, and
            // this method does not check which kind of thing it names.
            case PacketType.SellItemRequestParameter:
                result = ReqSellItem(data);
                break;
            case PacketType.UnEquipRequestParameter:
                result = ReqUnEquip(data);
                break;
            case PacketType.SellEquippedItemRequestParameter:
                result = ReqSellEquippedItem(data);
                break;
            // These three hero entries, sell, composition and enchanting, all pass `data`.
            // SuperEnchantingHero, EvolutionHero and ReCompositionHero further down each have
            // their own case.
            case PacketType.SellHeroRequestParameter:
                result = ReqSellHero(data);
                break;
            case PacketType.CompositionHeroRequestParameter:
                result = ReqCompositionHero(data);
                break;
            case PacketType.EnchantingHeroRequestParameter:
                result = ReqEnchantingHero(data);
                break;
            // AddTeam takes no arguments, so a client cannot pass anything to it through this
            // route.
            case PacketType.AddTeamRequestParameter:
                result = ReqAddTeam();
                break;
            // The social and game-friend requests from here to BreakGameFriend mostly forward
            // `data`. EnterFriendManager and GetGameFriendDominion are the exceptions and are
            // called with no arguments.
            case PacketType.SaveSocialFriendListRequestParameter:
                result = ReqSaveSocialFriendList(data);
                break;
            case PacketType.EnterFriendManagerRequestParameter:
                result = ReqEnterFriendManager();
                break;
            case PacketType.GetGameFriendDominionRequestParameter:
                result = ReqGetGameFriendDominion();
                break;
            // OneMoreAdventureReward receives `data`. It is one of several adventure-related
            // entries, together with EnterAdventureMode, GetAdventureLevelRankings,
            // BuyAdventureRandomBoosterItem, ContinueAdventureCombat and the sweep requests.
            case PacketType.OneMoreAdventureRewardRequestParameter:
                result = ReqOneMoreAdventureReward(data);
                break;
            case PacketType.InviteGameFriendRequestParameter:
                result = ReqInviteGameFriend(data);
				break;
			// Invite and reply are two separate packets. This method does not pair a reply with an
			// earlier invitation, so they are routed in whatever order they arrive.
			case PacketType.ReplyGameFriendInvitationRequestParameter:
				result = ReqReplyGameFriendInvitation(data);
                break;
            case PacketType.SearchUserRequestParameter:
                result = ReqSearchUser(data);
                break;
            case PacketType.VoteRecommenderRequestParameter:
                result = ReqVoteRecommender(data);
                break;
            // GiveCloverToFriend keeps its own handler. GiveCloverToFriendList further down routes
            // to a different handler, ReqGiveCloverToFriendList.
            case PacketType.GiveCloverToFriendRequestParameter:
                result = ReqGiveCloverToFriend(data);
                break;
            case PacketType.AskGimmePlayingKeyToFriendRequestParameter:
                result = ReqAskGimmePlayingKeyToFriend(data);
                break;
            case PacketType.BreakGameFriendRequestParameter:
                result = ReqBreakGameFriend(data);
                break;
            case PacketType.EnterAdventureModeRequestParameter:
                result = ReqEnterAdventureMode(data);
                break;
            case PacketType.GetAdventureLevelRankingsRequestParameter:
                result = ReqGetAdventureLevelRankings(data);
                break;
            // GetFriendsHeroList and GetPlayerLobbyInfo take `data`. GetHelperList just below is
            // called with no arguments.
            case PacketType.GetFriendsHeroListRequestParameter:
                result = ReqGetFriendsHeroList(data);
                break;
            case PacketType.GetPlayerLobbyInfoRequestParameter:
                result = ReqGetPlayerLobbyInfo(data);
                break;
            case PacketType.GivePlayingKeyToFriendRequestParameter:
                result = ReqGivePlayingKeyToFriend(data);
                break;
            case PacketType.GetHelperListRequestParameter:
                result = ReqGetHelperList();
                break;
            // The booster purchase is called without arguments. Any value the client puts in
            // `data` for this packet is not passed on.
            case PacketType.BuyAdventureRandomBoosterItemRequestParameter:
                result = ReqBuyAdventureRandomBoosterItem();
                break;
            // CheckDailyConnect takes no arguments. GetDailyConnectReward further down is a
            // separate no-argument handler, so the two are reached independently.
            case PacketType.CheckDailyConnectRequestParameter:
                result = ReqCheckDailyConnect();
                break;
            // SetCurrentTeam receives `data`. The arena entries that follow, from EnterArenaWorld
            // through RecoverWinCombo, all pass `data` as well.
            case PacketType.SetCurrentTeamRequestParameter:
                result = ReqSetCurrentTeam(data);
                break;
            case PacketType.EnterArenaWorldRequestParameter:
                result = ReqEnterArenaWorld(data);
                break;
            case PacketType.ReadyArenaMatchRequestParameter:
                result = ReqReadyArenaMatch(data);
                break;
            case PacketType.EndArenaMatchRequestParameter:
                result = ReqEndArenaMatch(data);
                break;
            case PacketType.GetArenaRankOfWorldRequestParameter:
                result = ReqGetArenaRankOfWorld(data);
                break;
            case PacketType.GetArenaRankOfFriendsRequestParameter:
                result = ReqGetArenaRankOfFriends(data);
                break;
            case PacketType.RecoverWinComboRequestParameter:
                result = ReqRecoverWinCombo(data);
                break;
            // The VIP hero pick and the hero collections request both forward `data`.
            // GetMaterialList right after them does not.
            case PacketType.PickRandomHeroByVIPRequestParameter:
                result = ReqPickRandomHeroByVIP(data);
                break;
            case PacketType.GetHeroCollectionsRequestParameter:
                result = ReqGetHeroCollections(data);
                break;
            case PacketType.GetMaterialListRequestParameter:
                result = ReqGetMaterialList();
                break;
            case PacketType.SellMaterialItemRequestParameter:
                result = ReqSellMaterialItem(data);
                break;
            // The honor shop purchase receives `data`. DefenseShop, AlwaysEventShop, BossRaidShop
            // and WorldArena shop purchases each route to their own handler further down.
            case PacketType.BuyHonorShopProductRequestParameter:
                result = ReqBuyHonorShopProduct(data);
                break;
            case PacketType.TakeArenaRewardRequestParameter:
                result = ReqTakeArenaReward(data);
                break;
            // The handler called here is ReqArenaMatchHistory, with no "Get" in its name, unlike
            // the packet name. It is called without arguments.
            case PacketType.GetArenaMatchHistoryRequestParameter:
                result = ReqArenaMatchHistory();
                break;
            // Equip crafting receives `data`. PieceExchange_CommitEquipCraft further down routes
            // to a separate handler, ReqPieceExchangeCommitEquipCraft.
            case PacketType.CommitEquipCraftingRequestParameter:
                result = ReqCommitEquipCrafting(data);
                break;
            // From here to CheckDevice, the guest and legal login and transition packets each map
            // to a matching handler, and each receives `data` as is.
            case PacketType.GuestLogInRequestParameter:
                result = ReqGuestLogIn(data);
                break;
            case PacketType.LegalLogInRequestParameter:
                result = ReqLegalLogIn(data);
                break;
            case PacketType.GuestTransCheckBindRequestParameter:
                result = ReqGuestTransCheckBind(data);
				break;
            case PacketType.GuestTransitionAcceptRequestParameter:
                result = ReqGuestTransitionAccept(data);
                break;
            case PacketType.CheckDeviceRequestParameter:
                result = ReqCheckDevice(data);
                break;
            // The hero and equip cabinet expansions take no arguments. ExpandRuneCabinet further
            // down does receive `data`.
            case PacketType.ExpandHeroCabinetRequestParameter:
                result = ReqExpandHeroCabinet();
                break;
            case PacketType.ExpandEquipCabinetRequestParameter:
                result = ReqExpandEquipCabinet();
                break;
            // The handler keeps the packet's spelling, ReqInviteSocicalFriend.
            // AskInviteSocialFriend further down is a different packet with a different handler.
            case PacketType.InviteSocicalFriendRequestParameter:
                result = ReqInviteSocicalFriend(data);
                break;
            // Each C2SHive_ packet maps to a handler of the same name with a Req prefix, and all
            // three receive `data`.
            case PacketType.C2SHive_LogInRequestParameter:
                result = ReqC2SHive_LogIn(data);
                break;
            case PacketType.C2SHive_TransCheckRequestParameter:
                result = ReqC2SHive_TransCheck(data);
                break;
            case PacketType.C2SHive_TransAcceptRequestParameter:
                result = ReqC2SHive_TransAccept(data);
                break;
            case PacketType.ContinueAdventureCombatRequestParameter:
                result = ReqContinueAdventureCombat(data);
				break;
			// The cash product flow is split into Prepare, Confirm and Cancel packets. This method
			// holds nothing between them, so each step reaches its handler independently. Any rule
			// about the order of these calls is not checked here. The event, guerrilla, premium,
			// new-user and awakening pack products follow the same split further down.
			case PacketType.GetBasicCashProductsRequestParameter:
				result = ReqGetBasicCashProducts(data);
				break;
			case PacketType.PreparePurchaseCashProductRequestParameter:
				result = ReqPreparePurchaseCashProduct(data);
				break;
			case PacketType.ConfirmPurchaseCashProductRequestParameter:
				result = ReqConfirmPurchaseCashProduct(data);
				break;
			case PacketType.CancelPurchaseCashProductRequestParameter:
				result = ReqCancelPurchaseCashProduct(data);
				break;
			// DoneTutorial receives `data`. The StartXxxTutorial entries after it are mixed:
			// StartEnchantingHeroTutorial and StartCommonTutorial get `data`, and the other
			// start-tutorial handlers are called with none.
			case PacketType.DoneTutorialRequestParameter:
				result = ReqDoneTutorial(data);
				break;
			case PacketType.HeroDivisionRequestParameter:
				result = ReqHeroDivision(data);
				break;
			case PacketType.HeroRandomLevelupRequestParameter:
				result = ReqHeroRandomLevelup(data);
				break;
			case PacketType.StartEquipTutorialRequestParameter:
				result = ReqStartEquipTutorial();
				break;
			case PacketType.StartEnchantingHeroTutorialRequestParameter:
				result = ReqStartEnchantingHeroTutorial(data);
				break;
			case PacketType.GetEventCashProductSaleInfoRequestParameter:
				result = ReqGetEventCashProductSaleInfo();
				break;
			case PacketType.PreparePurchaseEventCashPackProductRequestParameter:
				result = ReqPreparePurchaseEventCashPackProduct(data);
				break;
			case PacketType.ConfirmPurchaseEventCashPackProductRequestParameter:
				result = ReqConfirmPurchaseEventCashPackProduct(data);
				break;
			case PacketType.StartCompositionHeroTutorialRequestParameter:
				result = ReqStartCompositionHeroTutorial();
				break;
			case PacketType.StartEquipCraftingTutorialRequestParameter:
				result = ReqStartEquipCraftingTutorial();
				break;
			case PacketType.PrepareGuerrillaCashPackProductRequestParameter:
				result = ReqPrepareGuerrillaCashPackProduct(data);
				break;
			case PacketType.ConfirmGuerrillaCashPackProductRequestParameter:
				result = ReqConfirmGuerrillaCashPackProduct(data);
				break;
			case PacketType.StartPickRandomHeroByGemTutorialRequestParameter:
				result = ReqStartPickRandomHeroByGemTutorial();
				break;
			case PacketType.StartInGameBasicPlayTutorialRequestParameter:
				result = ReqStartInGameBasicPlayTutorial();
				break;
			case PacketType.StartTowerRushFirstTutorialRequestParameter:
				result = ReqStartTowerRushFirstTutorial();
				break;
			// The packet name is plural, StartCommonTutorials, but the handler is singular,
			// ReqStartCommonTutorial. Search for the singular form to find it.
			case PacketType.StartCommonTutorialsRequestParameter:
				result = ReqStartCommonTutorial(data);
				break;
			// DecisionLocalWorld receives `data`. DecisionGeoIP further down is a separate packet
			// with its own handler.
			case PacketType.DecisionLocalWorldRequestParameter:
				result = ReqDecisionLocalWorld(data);
				break;
			case PacketType.AskInviteSocialFriendRequestParameter:
				result = ReqAskInviteSocialFriend(data);
				break;
			// ReportAbusing and GetNextFriend both forward `data`.
			case PacketType.ReportAbusingRequestParameter:
				result = ReqReportAbusing(data);
				break;
			case PacketType.GetNextFriendRequestParameter:
				result = ReqGetNextFriend(data);
				break;
            // The event dungeon trio, fest info, start and end, all pass `data`. The
            // AlwaysEventDungeon entries further down use a separate set of handlers.
            case PacketType.GetEventDungeonFestInfoRequestParameter:
                result = ReqGetEventDungeonFestInfo(data);
                break;
            case PacketType.StartEventDungeonRequestParameter:
                result = ReqStartEventDungeon(data);
                break;
            case PacketType.EndEventDungeonRequestParameter:
                result = ReqEndEventDungeon(data);
                break;
			// In the defense group, entering the world and both rank queries are called without
			// arguments. Combat start and end, reward taking and shop purchase get `data`.
			case PacketType.EnterDefenseWorldRequestParameter:
                result = ReqEnterDefenseWorld();
                break;
			case PacketType.StartDefenseCombatRequestParameter:
                result = ReqStartDefenseCombat(data);
                break;
			case PacketType.EndDefenseCombatRequestParameter:
                result = ReqEndDefenseCombat(data);
                break;
			case PacketType.GetDefenseWorldRankRequestParameter:
                result = ReqGetDefenseWorldRank();
                break;
			case PacketType.GetDefenseFriendRankRequestParameter:
                result = ReqGetDefenseFriendRank();
                break;
			case PacketType.TakeDefenseRewardRequestParameter:
                result = ReqTakeDefenseReward(data);
                break;
			case PacketType.BuyDefenseShopProductRequestParameter:
                result = ReqBuyDefenseShopProduct(data);
                break;
            // GetAttendanceInfo takes no arguments, while GoAttendance gets `data`.
            case PacketType.GetAttendanceInfoRequestParameter:
                result = ReqGetAttendanceInfo();
                break;
            case PacketType.GoAttendanceRequestParameter:
                result = ReqGoAttendance(data);
                break;
            case PacketType.SuperEnchantingHeroRequestParameter:
                result = ReqSuperEnchantingHero(data);
                break;
            // The guild entries mix the two call forms. Create, check name, search, join, cancel
            // join, reply, master permission, banish, intro, notice and join type get `data`.
            // Recommended lists, disjoin, my info, join ask list, delete and the check-in trio are
            // called without arguments.
            case PacketType.CreateGuildRequestParameter:
                result = ReqCreateGuild(data);
                break;
            case PacketType.CheckGuildNameRequestParameter:
                result = ReqCheckGuildName(data);
                break;
            case PacketType.GetRecommenderGuildRequestParameter:
                result = ReqGetRecommenderGuild();
                break;
            case PacketType.RefreshRecommenderGuildRequestParameter:
                result = ReqRefreshRecommenderGuild();
                break;
            case PacketType.SearchGuildRequestParameter:
                result = ReqSearchGuild(data);
                break;
            case PacketType.JoinGuildRequestParameter:
                result = ReqJoinGuild(data);
                break;
            case PacketType.DisjoinGuildRequestParameter:
                result = ReqDisjoinGuild();
                break;
            case PacketType.CancelJoinGuildRequestRequestParameter:
                result = ReqCancelJoinGuildRequest(data);
                break;
            case PacketType.GetMyGuildInfoRequestParameter:
                result = ReqGetMyGuildInfo();
                break;
            case PacketType.GetGuildJoinAskListRequestParameter:
                result = ReqGetGuildJoinAskList();
                break;
            case PacketType.ReplyGuildJoinAskRequestParameter:
                result = ReqReplyGuildJoinAsk(data);
                break;
            case PacketType.DeleteGuildRequestParameter:
                result = ReqDeleteGuild();
                break;
            // Guild member management requests that name a target pass it only through `data`. The
            // dispatcher does not check who sends them.
            case PacketType.PermissionGuildMasterRequestParameter:
                result = ReqPermissionGuildMaster(data);
                break;
            case PacketType.BanishGuildMemberRequestParameter:
                result = ReqBanishGuildMember(data);
                break;		
            case PacketType.GuildCheckInRequestParameter:
                result = ReqGuildCheckIn();
                break;
            case PacketType.GetGuildCheckInJournalRequestParameter:
                result = ReqGetGuildCheckInJournal();
                break;
            case PacketType.TakeGuildCheckInRewardRequestParameter:
                result = ReqTakeGuildCheckInReward();
                break;	
            case PacketType.ModifyGuildIntroRequestParameter:
                result = ReqModifyGuildIntro(data);
                break;
            case PacketType.ModifyGuildPublicNoticeRequestParameter:
                result = ReqModifyGuildPublicNotice(data);
                break;
            case PacketType.SetGuildJoinTypeRequestParameter:
                result = ReqSetGuildJoinType(data);
                break;
            // All five AlwaysEventDungeon and AlwaysEventShop entries forward `data`.
            case PacketType.GetAlwaysEventDungeonRequestParameter:
                result = ReqGetAlwaysEventDungeon(data);
                break;
            case PacketType.GetAlwaysEventDungeonShopRequestParameter:
                result = ReqGetAlwaysEventDungeonShop(data);
                break;
            case PacketType.StartAlwaysEventDungeonRequestParameter:
                result = ReqStartAlwaysEventDungeon(data);
                break;
            case PacketType.EndAlwaysEventDungeonRequestParameter:
                result = ReqEndAlwaysEventDungeon(data);
                break;
            case PacketType.AlwaysEventShopBuyItemRequestParameter:
                result = ReqAlwaysEventShopBuyItem(data);
                break;
            case PacketType.DecisionGeoIPRequestParameter:
                result = ReqDecisionGeoIP(data);
                break;
            // The two server and service info queries take `data`, unlike the other info getters
            // in this switch that are called with none.
            case PacketType.GetAdditionServerInfoRequestParameter:
                result = ReqGetAdditionServerInfo(data);
                break;
			case PacketType.GetServiceInfoRequestParameter:
                result = ReqGetServiceInfo(data);
                break;
			case PacketType.PreparePurchasePremiumPackProductRequestParameter:
                result = ReqPreparePurchasePremiumPackProduct(data);
                break;
			// The packet name is spelled ConfirmPurchasePremiumProductRequstParameter as it
			// stands, and the handler is ReqConfirmPurchasePremiumProduct.
			case PacketType.ConfirmPurchasePremiumProductRequstParameter:
                result = ReqConfirmPurchasePremiumProduct(data);
                break;
            // Guild level and every guild buff operation pass `data`, including the list query and
            // the release-all request.
            case PacketType.UpgradeGuildLevelRequestParameter:
                result = ReqUpgradeGuildLevel(data);
                break;
            case PacketType.UpgradeGuildBuffRequestParameter:
                result = ReqUpgradeGuildBuff(data);
                break;	
            case PacketType.InitiateGuildBuffRequestParameter:
                result = ReqInitiateGuildBuff(data);
                break;	
            case PacketType.ActivateGuildBuffRequestParameter:
                result = ReqActivateGuildBuff(data);
                break;	
            case PacketType.DeactivateGuildBuffRequestParameter:
                result = ReqDeactivateGuildBuff(data);
                break;
            case PacketType.GetGuildBuffListInfoRequestParameter:
                result = ReqGetGuildBuffListInfo(data);
                break;
            case PacketType.ReleaseAllGuildBuffRequestParameter:
                result = ReqReleaseAllGuildBuff(data);
                break;
            // Mission list, member points, and promotion and demotion between elder and normal
            // membership all forward `data`.
            case PacketType.GetGuildMissionListRequestParameter:
                result = ReqGetGuildMissionList(data);
                break;
            case PacketType.GetGuildMemberPointListRequestParameter:
                result = ReqGetGuildMemberPointList(data);
                break;
            case PacketType.PromotionToElderGuildMembershipRequestParameter:
                result = ReqPromotionToElderGuildMembership(data);
                break;
            case PacketType.DemotionToNormalGuildMembershipRequestParameter:
                result = ReqDemotionToNormalGuildMembership(data);
                break;
            // Unlike the other handlers, the two GuildAdmiration handlers keep the
            // RequestParameter suffix in their names. The journal list one takes no arguments.
            case PacketType.GuildAdmiration_GetJournalListRequestParameter:
                result = ReqGuildAdmiration_GetJournalListRequestParameter();
                break;
            case PacketType.GuildAdmiration_PerformRequestParameter:
                result = ReqGuildAdmiration_PerformRequestParameter(data);
                break;
            // CheckServiceStatus receives `data`. The rune entries that follow all pass `data`,
            // including GetRuneList.
            case PacketType.CheckServiceStatusRequestParameter:
                result = ReqCheckServiceStatus(data);
                break;
            case PacketType.GetRuneListRequestParameter:
                result = ReqGetRuneList(data);
                break;
            case PacketType.EquipRuneRequestParameter:
                result = ReqEquipRune(data);
                break;
            case PacketType.UnEquipRuneRequestParameter:
                result = ReqUnEquipRune(data);
                break;
            // The packet name is spelled GetFriendRuneSlotReqeustParameter as it stands. It maps
            // to ReqGetFriendRuneSlot.
            case PacketType.GetFriendRuneSlotReqeustParameter:
                result = ReqGetFriendRuneSlot(data);
                break;
            case PacketType.SellRuneRequestParameter:
                result = ReqSellRune(data);
                break;
            case PacketType.ExpandRuneCabinetRequestParameter:
                result = ReqExpandRuneCabinet(data);
                break;
            case PacketType.EvolutionHeroRequestParameter:
                result = ReqEvolutionHero(data);
                break;
            case PacketType.ComposeRuneRequestParameter:
                result = ReqComposeRune(data);
                break;
            case PacketType.PickRandomRuneByRubyRequestParameter:
                result = ReqPickRandomRuneByRuby(data);
                break;
            // The sweep entries, SweepAdventure, InitSweepAdventureCount and DirectBuySweepTicket,
            // are separate packets with separate handlers. DirectBuyKey sits between them.
            case PacketType.SweepAdventureRequestParameter:
                result = ReqSweepAdventure(data);
                break;
            // The WGW_ prefix is dropped from the handler names. For example,
            // WGW_EnterGuildWarLobbyRequestParameter goes to ReqEnterGuildWarLobby. Every WGW_
            // handler in this switch receives `data`.
            case PacketType.WGW_EnterGuildWarLobbyRequestParameter:
                result = ReqEnterGuildWarLobby(data);
                break;
            case PacketType.InitSweepAdventureCountRequestParameter:
                result = ReqInitSweepAdventureCount(data);
                break;
            case PacketType.DirectBuySweepTicketRequestParameter:
                result = ReqDirectBuySweepTicket(data);
                break;
            case PacketType.DirectBuyKeyRequestParameter:
                result = ReqDirectBuyKey(data);
                break;
            case PacketType.WGW_StartCombatInGuildWarRequestParameter:
                result = ReqStartCombatInGuildWar(data);
                break;
            case PacketType.WGW_FlipGuildWarMembershipRequestParameter:
                result = ReqFlipGuildWarMembership(data);
                break;
            case PacketType.WGW_GetFlipGuildWarMembershipListRequestParameter:
                result = ReqGetFlipGuildWarMembershipList(data);
                break;
            case PacketType.WGW_GetGuildWarDefenceTeamRequestParameter:
                result = ReqGetGuildWarDefenceTeam(data);
                break;
            case PacketType.WGW_SetupGuildWarDefenceTeamRequestParameter:
                result = ReqSetupGuildWarDefenceTeam(data);
                break;
            case PacketType.WGW_JoinGuildWarLeagueRequestParameter:
                result = ReqJoinGuildWarLeague(data);
                break;
            case PacketType.WGW_DeclareGuildWarRequestParameter:
                result = ReqDeclareGuildWar(data);
                break;
            case PacketType.WGW_ChooseEnemyInGuildWarRequestParameter:
                result = ReqChooseEnemyInGuildWar(data);
                break;
            case PacketType.WGW_EndCombatInGuildWarRequestParameter:
                result = ReqEndCombatInGuildWar(data);
                break;
            case PacketType.WGW_SurrenderGuildWarRequestParameter:
                result = ReqSurrenderGuildWar(data);
                break;
            case PacketType.WGW_DeclareWinGuildWarRequestParameter:
                result = ReqDeclareWinGuildWar(data);
                break;
            case PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter:
                result = ReqGetGuildWarfareHistoryAsInvader(data);
                break;
            case PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter:
                result = ReqGetGuildWarfareHistoryAsDefender(data);
                break;
            case PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter:
                result = ReqGetGuildWarMemberAttackHistory(data);
                break;
            case PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter:
                result = ReqGetGuildWarMemberDefenceHistory(data);
                break;
            case PacketType.WGW_GetMyGuildWarDefenceRequestParameter:
                result = ReqGetMyGuildWarDefence(data);
                break;
            case PacketType.WGW_GetGuildWarSeasonRankingsRequestParameter:
                result = ReqGetGuildWarSeasonRankings(data);
                break;
            case PacketType.WGW_GetGuildWarAttackerListRequestParameter:
                result = ReqGetGuildWarAttackerList(data);
                break;
            case PacketType.WGW_GetGuildWarMemberRankingsRequestParameter:
                result = ReqGetGuildWarMemberRankings(data);
                break;
            case PacketType.WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter:
                result = ReqGetGuildWarSeasonSubLeagueRankings(data);
                break;
            case PacketType.WGW_GetGuildWarSeasonRewardInfoRequestParameter:
                result = ReqGetGuildWarSeasonRewardInfo(data);
                break;
            case PacketType.WGW_TakeGuildWarfareRewardRequestParameter:
                result = ReqTakeGuildWarfareReward(data);
                break;
            // This packet has no WGW_ prefix, but it still goes to a guild-war-named handler,
            // ReqTakeGuildWarSeasonReward. It is separate from WGW_TakeGuildWarfareReward just
            // above it.
            case PacketType.TakeGuildWarSeasonRewardRequestParameter:
                result = ReqTakeGuildWarSeasonReward(data);
                break;
            case PacketType.WGW_RefreshGuildWarStatusRequestParameter:
                result = ReqRefreshGuildWarStatus(data);
                break;
            // The three PersonalVendor_ packets keep their prefix in the handler names and all
            // pass `data`.
            case PacketType.PersonalVendor_GetProductListRequestParameter:
                result = ReqPersonalVendor_GetProductList(data);
                break;
            case PacketType.PersonalVendor_BuyProductRequestParameter:
                result = ReqPersonalVendor_BuyProduct(data);
                break;
            case PacketType.PersonalVendor_RefreshProductListRequestParameter:
                result = ReqPersonalVendor_RefreshProductList(data);
                break;
            // ReCompositionHero and ReCompositionHeroConfirm, further down, are separate packets.
            // This method does not link a confirm to an earlier recomposition.
            case PacketType.ReCompositionHeroRequestParameter:
                result = ReqReCompositionHero(data);
                break;
            // GetHeroMaterialList is called without arguments. SellHeroMaterial right after it
            // gets `data`.
            case PacketType.GetHeroMaterialListRequestParameter:
                result = ReqGetHeroMaterialList();
                break;
            case PacketType.SellHeroMaterialRequestParameter:
                result = ReqSellHeroMaterial(data);
                break;
            // The normal and Ex hero dungeons each have their own start and end handlers, and all
            // four receive `data`.
            case PacketType.StartHeroDungeonRequestParameter:
                result = ReqStartHeroDungeon(data);
                break;
            case PacketType.EndHeroDungeonRequestParameter:
                result = ReqEndHeroDungeon(data);
                break;
            case PacketType.StartExHeroDungeonRequestParameter:
                result = ReqStartExHeroDungeon(data);
                break;
            case PacketType.EndExHeroDungeonRequestParameter:
                result = ReqEndExHeroDungeon(data);
                break;
            // PieceExchange_Get takes no arguments, and PieceExchange_Take gets `data`.
            case PacketType.PieceExchange_GetRequestParameter:
                result = ReqPieceExchange_Get();
                break;
            case PacketType.PieceExchange_TakeRequestParameter:
                result = ReqPieceExchange_Take(data);
                break;
            // The VortexDungeon_ entries all pass `data`. VortexDungeon_ChooseClrRewards further
            // down joins this group.
            case PacketType.VortexDungeon_GetRemainEnterCountRequestParameter:
                result = ReqVortexDungeon_GetRemainEnterCount(data);
                break;
            case PacketType.VortexDungeon_StartGameRequestParameter:
                result = ReqVortexDungeon_StartGame(data);
                break;
            case PacketType.VortexDungeon_EndGameRequestParameter:
                result = ReqVortexDungeon_EndGame(data);
                break;
            case PacketType.VortexDungeon_RandomEquipByPieceItemRequestParameter:
                result = ReqVortexDungeon_RandomEquipByPieceItem(data);
                break;
            case PacketType.HeroDungeonAccumulateReward_TakeRequestParameter:
                result = ReqHeroDungeonAccumulateReward_Take(data);
                break;
            // The event mission list and the daily connect reward are both called without
            // arguments.
            case PacketType.Mission_GetEventMissionListRequestParameter:
                result = ReqMission_GetEventMissionList();
                break;
            case PacketType.GetDailyConnectRewardRequestParameter:
                result = ReqGetDailyConnectReward();
                break;
            case PacketType.DirectBuyItemRequestParameter:
                result = ReqDirectBuyItem(data);
                break;
            // The handler is named ReqHeroExpPotionUes as it stands. Search for that spelling when
            // tracing this packet.
            case PacketType.HeroExpPotion_UseRequestParameter:
                result = ReqHeroExpPotionUes(data);
                break;
            case PacketType.MessageBox_TakeOptionalCouponRequestParameter:
                result = ReqMessageBox_TakeOptionalCoupon(data);
                break;
            case PacketType.PieceExchange_CommitEquipCraftRequestParameter:
                result = ReqPieceExchangeCommitEquipCraft(data);
                break;
            // The three Exploration_ requests each forward `data`.
            case PacketType.Exploration_EnterModeRequestParameter:
                result = ReqExploration_EnterMode(data);
                break;
            case PacketType.Exploration_SentExplTeamRequestParameter:
                result = ReqExploration_SentExplTeam(data);
                break;
            case PacketType.Exploration_ReturnExplTeamRequestParameter:
                result = ReqExploration_ReturnExplTeam(data);
                break;
            // FusionEvent, HeroAwakening and both PassiveSkill steps receive `data`. Imbue and
            // ConfirmImbue are routed independently.
            case PacketType.FusionEvent_GetInfoRequestParameter:
                result = ReqFusionEvent_GetInfo(data);
                break;
            case PacketType.HeroAwakening_DoAwakeRequestParameter:
                result = ReqHeroAwakening_DoAwake(data);
                break;
            case PacketType.PassiveSkill_ImbueRequestParameter:
                result = ReqPassiveSkill_Imbue(data);
                break;
            case PacketType.PassiveSkill_ConfirmImbueRequestParameter:
                result = ReqPassiveSkill_ConfirmImbue(data);
                break;
            case PacketType.GetEventCashProductListRequestParameter:
                result = ReqGetEventCashProductList(data);
                break;
            // LuckyDice_GetBoard takes no arguments, and LuckyDice_GoGame gets `data`.
            case PacketType.LuckyDice_GetBoardRequestParameter:
                result = ReqLuckyDice_GetBoard();
                break;
            case PacketType.LuckyDice_GoGameRequestParameter:
                result = ReqLuckyDice_GoGame(data);
                break;
            case PacketType.ReCompositionHeroConfirmRequestParameter:
                result = ReqReCompositionHeroConfirm(data);
                break;
            // The packet label has a trailing underscore before RequestParameter, and the handler
            // ReqGetNorritecCashProductList takes no arguments.
            case PacketType.GetNorritecCashProductList_RequestParameter:
                result = ReqGetNorritecCashProductList();
                break;
            // Every Costume_ entry passes `data`, including Costume_GetFinance. The general
            // finance handler near the top takes none.
            case PacketType.Costume_EnterShopRequestParameter:
                result = ReqCostume_EnterShop(data);
                break;
            case PacketType.Costume_EquipRequestParameter:
                result = ReqCostume_Equip(data);
                break;
            case PacketType.Costume_UnEquipRequestParameter:
                result = ReqCostume_UnEquip(data);
                break;
            case PacketType.Costume_BuyCommonProductRequestParameter:
                result = ReqCostume_BuyCommonProduct(data);
                break;
            case PacketType.Costume_BuyPackageProductRequestParameter:
                result = ReqCostume_BuyPackageProduct(data);
                break;
            case PacketType.Costume_BuyEncPointRequestParameter:
                result = ReqCostume_BuyEncPoint(data);
                break;
            case PacketType.Costume_EnchantRequestParameter:
                result = ReqCostume_Enchant(data);
                break;
            case PacketType.Costume_GetFinanceRequestParameter:
                result = ReqCostume_GetFinance(data);
                break;
            // The shop material purchase and the GiftBox and GuideQuest pairs all forward `data`.
            case PacketType.Shop_BuyHeroMaterialRequestParameter:
                result = ReqShop_BuyHeroMaterial(data);
                break;
            case PacketType.GiftBox_GetChoiceListRequestParameter:
                result = ReqGiftBox_GetChoiceList(data);
                break;
            case PacketType.GiftBox_ChoiceRequestParameter:
                result = ReqGiftBox_Choice(data);
                break;
            case PacketType.GuideQuest_GetJournalListRequestParameter:
                result = ReqGuideQuest_GetJournalList(data);
                break;
            case PacketType.GuideQuest_TakeRewardRequestParameter:
                result = ReqGuideQuest_TakeReward(data);
                break;
            // AwakeningEquip_UnEquip has its own handler, separate from the plain UnEquip handler
            // near the top.
            case PacketType.AwakeningEquip_UnEquipRequestParameter:
                result = ReqAwakeningEquip_UnEquip(data);
                break;
            // The three TwistDungeon_ steps pass `data`.
            case PacketType.TwistDungeon_TeamSquadSetupRequestParameter:
                result = ReqTwistDungeon_TeamSquadSetup(data);
                break;
            case PacketType.TwistDungeon_StartRequestParameter:
                result = ReqTwistDungeon_Start(data);
                break;
            case PacketType.TwistDungeon_EndRequestParameter:
                result = ReqTwistDungeon_End(data);
                break;
            case PacketType.SaveArenaTeamRequestParameter:
                result = ReqSaveArenaTeam(data);
                break;
            case PacketType.NewUserCashPackProduct_PreparePurchaseRequestParameter:
                result = ReqNewUserCashPackProduct_PreparePurchase(data);
                break;
            case PacketType.NewUserCashPackProduct_ConfirmPurchaseRequestParameter:
                result = ReqNewUserCashPackProduct_ConfirmPurchase(data);
                break;
            case PacketType.AwakeningCashPackProduct_PreparePurchaseRequestParameter:
                result = ReqAwakeningCashPackProduct_PreparePurchase(data);
                break;
            case PacketType.AwakeningCashPackProduct_ConfirmPurchaseRequestParameter:
                result = ReqAwakeningCashPackProduct_ConfirmPurchase(data);
                break;
            // GiveCloverToFriendList has its own handler, ReqGiveCloverToFriendList, and does not
            // reuse the single-friend one.
            case PacketType.GiveCloverToFriendListRequestParameter:
                result = ReqGiveCloverToFriendList(data);
                break;
            // Every BossRaid_ packet keeps its prefix in the handler name and passes `data`.
            // DirectBuyBossRaidTicket at the end of this group has no prefix.
            case PacketType.BossRaid_CreateRaidPartyRequestParameter:
                result = ReqBossRaid_CreateRaidParty(data);
                break;
            case PacketType.BossRaid_QuickJoinPartyRequestParameter:
                result = ReqBossRaid_QuickJoinParty(data);
                break;
            case PacketType.BossRaid_DirectJoinPartyRequestParameter:
                result = ReqBossRaid_DirectJoinParty(data);
                break;
            case PacketType.BossRaid_EnterBossRaidRequestParameter:
                result = ReqBossRaid_EnterBossRaid(data);
                break;
            case PacketType.BossRaid_EnterBossRaidShopRequestParameter:
                result = ReqBossRaid_EnterBossRaidShop(data);
                break;
            case PacketType.BossRaid_BossRaidSetUsingTeamRequestParameter:
                result = ReqBossRaid_BossRaidSetUsingTeam(data);
                break;
            case PacketType.BossRaid_BossRaidEquipSkillRequestParameter:
                result = ReqBossRaid_BossRaidEquipSkill(data);
                break;
            case PacketType.BossRaid_BossRaidSkillLevelUpRequestParameter:
                result = ReqBossRaid_BossRaidSkillLevelUp(data);
                break;
            case PacketType.BossRaid_BossRaidRoleTypeLevelUpRequestParameter:
                result = ReqBossRaid_BossRaidRoleTypeLevelUp(data);
                break;
            case PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter:
                result = ReqBossRaid_GetBossRaidSeasonInfo(data);
                break;
            case PacketType.BossRaid_GetBossRaidFinanceRequestParameter:
                result = ReqBossRaid_GetBossRaidFinance(data);
                break;
            case PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter:
                result = ReqBossRaid_BossRaidEquipTeamInHero(data);
                break;
            case PacketType.BossRaid_BuyBossRaidShopRequestParameter:
                result = ReqBossRaid_BuyBossRaidShop(data);
                break;
            case PacketType.BossRaid_BossRaidUnEquipSkillRequestParameter:
                result = ReqBossRaid_BossRaidUnEquipSkill(data);
                break;
            case PacketType.BossRaid_BossRaidUsingRoleTypeRequestParameter:
                result = ReqBossRaid_BossRaidUsingRoleType(data);
                break;
            case PacketType.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter:
                result = ReqBossRaid_BossRaidUnEquipTeamInHero(data);
                break;
            case PacketType.BossRaid_BossRaidSupportsEquipRequestParameter:
                result = ReqBossRaid_BossRaidSupportsEquip(data);
                break;
            case PacketType.BossRaid_BossRaidSupportsUnEquipRequestParameter:
                result = ReqBossRaid_BossRaidSupportsUnEquip(data);
                break;
            case PacketType.DirectBuyBossRaidTicketRequestParameter:
                result = ReqDirectBuyBossRaidTicket(data);
                break;
            case PacketType.VortexDungeon_ChooseClrRewardsRequestParameter:
                result = ReqVortexDungeon_ChooseClrRewards(data);
                break;
            // Every WorldArena_ packet maps to a handler of the same name with a Req prefix, and
            // all of them receive `data`. Challenge and revenge each have separate start and end
            // handlers.
            case PacketType.WorldArena_EnterRequestParameter:
                result = ReqWorldArena_Enter(data);
                break;
            case PacketType.WorldArena_RefreshMatchListRequestParameter:
                result = ReqWorldArena_RefreshMatchList(data);
                break;
            case PacketType.WorldArena_SetDefenseTeamRequestParameter:
                result = ReqWorldArena_SetDefenseTeam(data);
                break;
            case PacketType.WorldArena_TakeRankRewardsRequestParameter:
                result = ReqWorldArena_TakeRankRewards(data);
                break;
            case PacketType.WorldArena_GetCombatHistoryRequestParameter:
                result = ReqWorldArena_GetCombatHistory(data);
                break;
            case PacketType.WorldArena_BuyShopProductRequestParameter:
                result = ReqWorldArena_BuyShopProduct(data);
                break;
            case PacketType.WorldArena_StartChallengeRequestParameter:
                result = ReqWorldArena_StartChallenge(data);
                break;
            case PacketType.WorldArena_StartRevengeRequestParameter:
                result = ReqWorldArena_StartRevenge(data);
                break;
            case PacketType.WorldArena_EndChallengeRequestParameter:
                result = ReqWorldArena_EndChallenge(data);
                break;
            case PacketType.WorldArena_EndRevengeRequestParameter:
                result = ReqWorldArena_EndRevenge(data);
                break;
            case PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter:
                result = ReqWorldArena_GetRecentDefenseTeamInfo(data);
                break;
            case PacketType.WorldArena_GetTotalRankingRequestParameter:
                result = ReqWorldArena_GetTotalRanking(data);
                break;
            case PacketType.WorldArena_GetAttackRankingRequestParameter:
                result = ReqWorldArena_GetAttackRanking(data);
                break;
            case PacketType.WorldArena_GetDefenseRankingRequestParameter:
                result = ReqWorldArena_GetDefenseRanking(data);
                break;
            case PacketType.WorldArena_SetDefenseTeamSkillOrderRequestParameter:
                result = ReqWorldArena_SetDefenseTeamSkillOrder(data);
                break;
            case PacketType.WorldArena_SetAttackTeamRequestParameter:
                result = ReqWorldArena_SetAttackTeam(data);
                break;
            // This second lobby entry shares ReqEnterLobby with EnterLobbyRequestParameter, so the
            // handler gets whatever data layout this packet carries and must handle both. It and
            // the heartbeat below are the packet types here without the RequestParameter suffix.
            case PacketType.FBP_Flow_EnterLobbyFastRequest:
                result = ReqEnterLobby(data);
                break;
            // The heartbeat handler is called with no arguments, so a KeepAlive_Request reaches
            // ReqKeepAlive() without its payload.
            case PacketType.KeepAlive_Request:
                result = ReqKeepAlive();
                break;
            // The three LockSwitch handlers and the decomposition switch each receive `data`.
            case PacketType.Equip_LockSwitchRequestParameter:
                result = ReqEquip_LockSwitch(data);
                break;
            case PacketType.Jewel_LockSwitchRequestParameter:
                result = ReqJewel_LockSwitch(data);
                break;
            case PacketType.Rune_LockSwitchRequestParameter:
                result = ReqRune_LockSwitch(data);
                break;
            case PacketType.Equip_DecompositionSwitchRequestParameter:
                result = ReqEquip_DecompositionSwitch(data);
                break;
        }

        // Whatever the chosen handler returned is passed back unchanged. If no case matched, the
        // empty string set at the start is returned.
        return result;
    }
}
