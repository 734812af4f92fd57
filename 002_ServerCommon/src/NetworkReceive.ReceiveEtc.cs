

/*
 * Receive_ETC routes one incoming packet to its handler: it switches on the PacketType value and
 * calls the Rev method for that case, handing over the payload string parse unchanged. The
 * dispatcher keeps no state between calls and returns nothing, so parsing the payload, changing
 * game data and sending any reply all happen inside the chosen handler. Each case ends in break,
 * so at most one handler runs per call. A type with no case label is dropped without error. The
 * cases fall into feature areas such as login, heroes, friends, arena, guilds, guild war, boss
 * raid, costumes and world arena, but each packet is routed on its own with no ordering between
 * related requests.
 */
using ServerCommon;


public partial class NetworkReceive
{
    /// <summary>
    /// Takes the packet's type tag and its raw payload and forwards the payload to one handler.
    /// This method does not read, trim or check parse, so a null or empty payload reaches the
    /// handler as it is, and that handler alone decides what such input means. The same type sent
    /// twice runs the same handler twice, because nothing here remembers earlier packets. The
    /// method is void, so whether a handler succeeds or fails is not visible to the caller through
    /// a return value.
    /// </summary>
    public void Receive_ETC(PacketType type, string parse)
    {
        // C# requires every case label to be a distinct constant, so if two PacketType members
        // ever shared one underlying value this switch would stop compiling until one label went.
        // There is no default branch: any PacketType value without a label here, including a
        // member newly added to the enum, makes the call return without running a handler or
        // logging anything. A new packet type therefore only takes effect once a case for it is
        // added to this switch.
        switch (type)
        {
            // Plain login request. Guest, legal, device-check and C2SHive_ login packets further
            // down each have their own label and handler, so a change to one login path does not
            // carry over to the others.
            case PacketType.LogInRequestParameter:
                RevLogin(parse);
                break;

            // This label uses the MakeNickNameResultParameter member, not a RequestParameter one;
            // the switch compares values exactly, so a packet reaches RevMakeNick only when the
            // caller passes that very member.
            case PacketType.MakeNickNameResultParameter:
                RevMakeNick(parse);
                break;

            // Dungeon start is routed separately from EndDungeon below. The switch does not check
            // that a start came before an end for the same player, so any such ordering has to be
            // kept by the handlers.
            case PacketType.StartDungeonRequestParameter:
                RevStartDungeon(parse);
                break;

            // The handler here is RevChooseFirestHero, whose wording differs from the enum member,
            // so a text search on one name will not reach the other.
            case PacketType.ChooseFirstHeroRequestParameter:
                RevChooseFirestHero(parse);
                break;

            case PacketType.GetFirstHeroListRequestParameter:
                RevGetFirstHeroList(parse);
                break;

            case PacketType.GetHeroListRequestParameter:
                RevGetHeroList(parse);
                break;

            // Saving a team squad is one of several team packets; AddTeam, SetCurrentTeam,
            // SaveArenaTeam, the world-arena team setters and the twist-dungeon squad setup each
            // have their own label, so a change to team rules may need more than one handler
            // touched.
            case PacketType.SaveTeamSquadRequestParameter:
                RevSaveTeamSquad(parse);
                break;

            case PacketType.EndDungeonRequestParameter:
                RevEndDungeon(parse);
                break;

            // The handler for this label is RevGetPlayerFinace, spelled differently from the enum
            // member; searches should use both names.
            case PacketType.GetPlayerFinanceRequestParameter:
                RevGetPlayerFinace(parse);
                break;

            // Message box packets are split across separate labels: listing contents, taking one
            // item, taking all items and, much further down, taking an optional coupon. Each goes
            // to its own handler, and this switch does not group or order them.
            case PacketType.GetMessageBoxContentsRequestParameter:
                RevGetMessageBoxContent(parse);
                break;

            case PacketType.TakeItemFromMessageBoxRequestParameter:
                RevTakeItemFromMessageBox(parse);
                break;

            // Lobby entry and shop entry are independent requests; nothing here makes one a
            // precondition for the other.
            case PacketType.EnterLobbyRequestParameter:
                RevEnterLobby(parse);
                break;

            case PacketType.EnterShopRequestParameter:
                RevEnterShop(parse);
                break;

            case PacketType.GetItemListRequestParameter:
                RevGetItemList(parse);
                break;

            // Equip and UnEquip, and later rune and costume equip packets, are separate types with
            // separate handlers, so the switch alone does not pair an equip with its matching
            // unequip.
            case PacketType.EquipRequestParameter:
                RevEquip(parse);
                break;

            case PacketType.TakeAllItemFromMessageBoxRequestParameter:
                RevTakeAllItemFromMessageBox(parse);
                break;

            // Selling is split by what is sold: plain items here, equipped items, heroes, material
            // items, hero materials and runes each have their own label and handler further on.
            case PacketType.SellItemRequestParameter:
                RevSellItem(parse);
                break;

            case PacketType.UnEquipRequestParameter:
                RevUnEquip(parse);
                break;

            case PacketType.SellEquippedItemRequestParameter:
                RevSellEquippedItem(parse);
                break;

            case PacketType.SellHeroRequestParameter:
                RevSellHero(parse);
                break;

            // Hero growth requests such as composition, enchanting, super enchanting, evolution,
            // division, random level-up, recomposition and awakening are each routed alone; a
            // request of one kind never reaches another kind's handler.
            case PacketType.CompositionHeroRequestParameter:
                RevCompositionHero(parse);
                break;

            case PacketType.EnchantingHeroRequestParameter:
                RevEnchantingHero(parse);
                break;

            case PacketType.AddTeamRequestParameter:
                RevAddTeam(parse);
                break;

            // Friend management starts here. Social friend lists, game friend invitations,
            // replies, searches, clovers, playing keys and breaking friendship are all distinct
            // packet types, each mapped one to one onto a handler in the cases that follow.
            case PacketType.SaveSocialFriendListRequestParameter:
                RevSaveSocialFriendList(parse);
                break;

            case PacketType.EnterFriendManagerRequestParameter:
                RevEnterFriendManager(parse);
                break;

            case PacketType.GetGameFriendDominionRequestParameter:
                RevGetGameFriendDominion(parse);
                break;

            // Extra adventure reward has its own packet type, separate from EndDungeon, so it is
            // handled even if sent without a matching dungeon end in the same call sequence.
            case PacketType.OneMoreAdventureRewardRequestParameter:
                RevOneMoreAdventureReward(parse);
                break;

            case PacketType.InviteGameFriendRequestParameter:
                RevInviteGameFriend(parse);
                break;

            case PacketType.ReplyGameFriendInvitationRequestParameter:
                RevReplyGameFriendInvitation(parse);
                break;

            case PacketType.SearchUserRequestParameter:
                RevSearchUser(parse);
                break;

            case PacketType.VoteRecommenderRequestParameter:
                RevVoteRecommender(parse);
                break;

            // Giving a clover to one friend is this label; giving clovers to a list of friends is
            // GiveCloverToFriendListRequestParameter much further down, with its own handler.
            case PacketType.GiveCloverToFriendRequestParameter:
                RevGiveCloverToFriend(parse);
                break;

            // Asking a friend for a playing key and giving one, below, are two different packet
            // types reaching different handlers.
            case PacketType.AskGimmePlayingKeyToFriendRequestParameter:
                RevAskGimmePlayingKeyToFriend(parse);
                break;

            case PacketType.BreakGameFriendRequestParameter:
                RevBreakGameFriend(parse);
                break;

            // Adventure mode entry and its level rankings are requested separately; sweeping an
            // adventure and resetting or buying sweep counts come later under their own labels.
            case PacketType.EnterAdventureModeRequestParameter:
                RevEnterAdventureMode(parse);
                break;

            case PacketType.GetAdventureLevelRankingsRequestParameter:
                RevGetAdventureLevelRankings(parse);
                break;

            case PacketType.GetFriendsHeroListRequestParameter:
                RevGetFriendsHeroList(parse);
                break;

            case PacketType.GetPlayerLobbyInfoRequestParameter:
                RevGetPlayerLobbyInfo(parse);
                break;

            case PacketType.GivePlayingKeyToFriendRequestParameter:
                RevGivePlayingKeyToFriend(parse);
                break;

            case PacketType.GetHelperListRequestParameter:
                RevGetHelperList(parse);
                break;

            case PacketType.BuyAdventureRandomBoosterItemRequestParameter:
                RevBuyAdventureRandomBoosterItem(parse);
                break;

            // Daily connect has two packet types: this check, and
            // GetDailyConnectRewardRequestParameter further down, each with its own handler.
            case PacketType.CheckDailyConnectRequestParameter:
                RevCheckDailyConnect(parse);
                break;

            case PacketType.SetCurrentTeamRequestParameter:
                RevSetCurrentTeam(parse);
                break;

            // Arena flow is split into enter, ready, end, world rank, friend rank, win-combo
            // recovery, reward and match history. The switch routes each in isolation, so a ready
            // before an end is only kept if the handlers enforce it.
            case PacketType.EnterArenaWorldRequestParameter:
                RevEnterArenaWorld(parse);
                break;

            case PacketType.ReadyArenaMatchRequestParameter:
                RevReadyArenaMatch(parse);
                break;

            case PacketType.EndArenaMatchRequestParameter:
                RevEndArenaMatch(parse);
                break;

            case PacketType.GetArenaRankOfWorldRequestParameter:
                RevGetArenaRankOfWorld(parse);
                break;

            case PacketType.GetArenaRankOfFriendsRequestParameter:
                RevGetArenaRankOfFriends(parse);
                break;

            case PacketType.RecoverWinComboRequestParameter:
                RevRecoverWinCombo(parse);
                break;

            // Random hero picks exist in more than one form; this label and the tutorial pick by
            // gem below are separate packet types.
            case PacketType.PickRandomHeroByVIPRequestParameter:
                RevPickRandomHeroByVIP(parse);
                break;

            case PacketType.GetHeroCollectionsRequestParameter:
                RevGetHeroCollections(parse);
                break;

            case PacketType.GetMaterialListRequestParameter:
                RevGetMaterialList(parse);
                break;

            case PacketType.SellMaterialItemRequestParameter:
                RevSellMaterialItem(parse);
                break;

            // Honor shop purchase; other shops such as defense, always-event, boss raid, world
            // arena, personal vendor and costume purchases each use their own label further down.
            case PacketType.BuyHonorShopProductRequestParameter:
                RevBuyHonorShopProduct(parse);
                break;

            case PacketType.TakeArenaRewardRequestParameter:
                RevTakeArenaReward(parse);
                break;

            // The handler is RevArenaMatchHistory, without the Get prefix of the enum member,
            // which matters when searching for it.
            case PacketType.GetArenaMatchHistoryRequestParameter:
                RevArenaMatchHistory(parse);
                break;

            case PacketType.CommitEquipCraftingRequestParameter:
                RevCommitEquipCrafting(parse);
                break;

            // Guest and legal login, guest transition checks and acceptance, and the device check
            // are separate types; the switch imposes no order between a transition check and its
            // acceptance.
            case PacketType.GuestLogInRequestParameter:
                RevGuestLogIn(parse);
                break;

            case PacketType.LegalLogInRequestParameter:
                RevLegalLogIn(parse);
                break;

            case PacketType.GuestTransCheckBindRequestParameter:
                RevGuestTransCheckBind(parse);
                break;

            case PacketType.GuestTransitionAcceptRequestParameter:
                RevGuestTransitionAccept(parse);
                break;

            case PacketType.CheckDeviceRequestParameter:
                RevCheckDevice(parse);
                break;

            // Cabinet expansion is split by kind: heroes and equipment here, runes further down,
            // each with a separate handler.
            case PacketType.ExpandHeroCabinetRequestParameter:
                RevExpandHeroCabinet(parse);
                break;

            case PacketType.ExpandEquipCabinetRequestParameter:
                RevExpandEquipCabinet(parse);
                break;

            // The handler is RevInviteSocicalFriend, matching the enum member's spelling;
            // AskInviteSocialFriend below is a different packet type with a different handler.
            case PacketType.InviteSocicalFriendRequestParameter:
                RevInviteSocicalFriend(parse);
                break;

            // C2SHive_ login and the two C2SHive_ transition packets mirror the guest login and
            // transition packets above but map to their own handlers, so the two families can
            // change independently.
            case PacketType.C2SHive_LogInRequestParameter:
                RevC2SHive_LogIn(parse);
                break;

            case PacketType.C2SHive_TransCheckRequestParameter:
                RevC2SHive_TransCheck(parse);
                break;

            case PacketType.C2SHive_TransAcceptRequestParameter:
                RevC2SHive_TransAccept(parse);
                break;

            case PacketType.ContinueAdventureCombatRequestParameter:
                RevContinueAdventureCombat(parse);
                break;

            // Cash product listing is separate from purchasing; other product families later on,
            // such as event cash, guerrilla, premium, new-user, awakening and the Norritec list,
            // use their own labels.
            case PacketType.GetBasicCashProductsRequestParameter:
                RevGetBasicCashProducts(parse);
                break;

            // Purchasing is spread over prepare, confirm and cancel packets. This dispatcher keeps
            // nothing between them, so tying a confirm or cancel to an earlier prepare is left to
            // the handlers.
            case PacketType.PreparePurchaseCashProductRequestParameter:
                RevPreparePurchaseCashProduct(parse);
                break;

            case PacketType.ConfirmPurchaseCashProductRequestParameter:
                RevConfirmPurchaseCashProduct(parse);
                break;

            case PacketType.CancelPurchaseCashProductRequestParameter:
                RevCancelPurchaseCashProduct(parse);
                break;

            // Tutorial completion and the various tutorial starts are separate packet types, each
            // with its own handler.
            case PacketType.DoneTutorialRequestParameter:
                RevDoneTutorial(parse);
                break;

            case PacketType.HeroDivisionRequestParameter:
                RevHeroDivision(parse);
                break;

            case PacketType.HeroRandomLevelupRequestParameter:
                RevHeroRandomLevelup(parse);
                break;

            case PacketType.StartEquipTutorialRequestParameter:
                RevStartEquipTutorial(parse);
                break;

            case PacketType.StartEnchantingHeroTutorialRequestParameter:
                RevStartEnchantingHeroTutorial(parse);
                break;

            case PacketType.GetEventCashProductSaleInfoRequestParameter:
                RevGetEventCashProductSaleInfo(parse);
                break;

            case PacketType.PreparePurchaseEventCashPackProductRequestParameter:
                RevPreparePurchaseEventCashPackProduct(parse);
                break;

            case PacketType.ConfirmPurchaseEventCashPackProductRequestParameter:
                RevConfirmPurchaseEventCashPackProduct(parse);
                break;

            case PacketType.StartCompositionHeroTutorialRequestParameter:
                RevStartCompositionHeroTutorial(parse);
                break;

            case PacketType.StartEquipCraftingTutorialRequestParameter:
                RevStartEquipCraftingTutorial(parse);
                break;

            // Guerrilla cash packs have prepare and confirm packets but no cancel label in this
            // switch.
            case PacketType.PrepareGuerrillaCashPackProductRequestParameter:
                RevPrepareGuerrillaCashPackProduct(parse);
                break;

            case PacketType.ConfirmGuerrillaCashPackProductRequestParameter:
                RevConfirmGuerrillaCashPackProduct(parse);
                break;

            case PacketType.StartPickRandomHeroByGemTutorialRequestParameter:
                RevStartPickRandomHeroByGemTutorial(parse);
                break;

            case PacketType.StartInGameBasicPlayTutorialRequestParameter:
                RevStartInGameBasicPlayTutorial(parse);
                break;

            case PacketType.StartTowerRushFirstTutorialRequestParameter:
                RevStartTowerRushFirstTutorial(parse);
                break;

            // The enum member here is plural, StartCommonTutorialsRequestParameter, while the
            // handler is RevStartCommonTutorial.
            case PacketType.StartCommonTutorialsRequestParameter:
                RevStartCommonTutorial(parse);
                break;

            // World and region decisions come as two types: this local-world decision and
            // DecisionGeoIP further down, routed to different handlers.
            case PacketType.DecisionLocalWorldRequestParameter:
                RevDecisionLocalWorld(parse);
                break;

            case PacketType.AskInviteSocialFriendRequestParameter:
                RevAskInviteSocialFriend(parse);
                break;

            case PacketType.ReportAbusingRequestParameter:
                RevReportAbusing(parse);
                break;

            // Paging to the next friend is a separate packet, so each page is a fresh call with
            // its own payload.
            case PacketType.GetNextFriendRequestParameter:
                RevGetNextFriend(parse);
                    break;

            // Event dungeon info, start and end are three packet types; start and end are not
            // linked here.
            case PacketType.GetEventDungeonFestInfoRequestParameter:
                RevGetEventDungeonFestInfo(parse);
                break;

            case PacketType.StartEventDungeonRequestParameter:
                RevStartEventDungeon(parse);
                break;

            case PacketType.EndEventDungeonRequestParameter:
                RevEndEventDungeon(parse);
                break;

            // Defense mode covers enter, combat start and end, world and friend rankings, reward
            // and shop purchase, each on its own label.
            case PacketType.EnterDefenseWorldRequestParameter:
                RevEnterDefenseWorld(parse);
                break;

            case PacketType.StartDefenseCombatRequestParameter:
                RevStartDefenseCombat(parse);
                break;

            case PacketType.EndDefenseCombatRequestParameter:
                RevEndDefenseCombat(parse);
                break;

            case PacketType.GetDefenseWorldRankRequestParameter:
                RevGetDefenseWorldRank(parse);
                break;

            case PacketType.GetDefenseFriendRankRequestParameter:
                RevGetDefenseFriendRank(parse);
                break;

            case PacketType.TakeDefenseRewardRequestParameter:
                RevTakeDefenseReward(parse);
                break;

            case PacketType.BuyDefenseShopProductRequestParameter:
                RevBuyDefenseShopProduct(parse);
                break;

            // Attendance has an info request and a separate go request, each handled
            // independently.
            case PacketType.GetAttendanceInfoRequestParameter:
                RevGetAttendanceInfo(parse);
                break;

            case PacketType.GoAttendanceRequestParameter:
                RevGoAttendance(parse);
                break;

            case PacketType.SuperEnchantingHeroRequestParameter:
                RevSuperEnchantingHero(parse);
                break;

            // Guild management begins here: creation, name checks, recommendations, search, join,
            // leave, join cancel, info, join requests and replies, deletion, master and member
            // changes, check-in, intro, notice and join type. Each maps to one handler.
            case PacketType.CreateGuildRequestParameter:
                RevCreateGuild(parse);
                break;

            case PacketType.CheckGuildNameRequestParameter:
                RevCheckGuildName(parse);
                break;

            case PacketType.GetRecommenderGuildRequestParameter:
                RevGetRecommenderGuild(parse);
                break;

            case PacketType.RefreshRecommenderGuildRequestParameter:
                RevRefreshRecommenderGuild(parse);
                break;

            case PacketType.SearchGuildRequestParameter:
                RevSearchGuild(parse);
                break;

            case PacketType.JoinGuildRequestParameter:
                RevJoinGuild(parse);
                break;

            case PacketType.DisjoinGuildRequestParameter:
                RevDisjoinGuild(parse);
                break;

            // The enum member name repeats Request, CancelJoinGuildRequestRequestParameter, while
            // the handler is RevCancelJoinGuildRequest.
            case PacketType.CancelJoinGuildRequestRequestParameter:
                RevCancelJoinGuildRequest(parse);
                break;

            case PacketType.GetMyGuildInfoRequestParameter:
                RevGetMyGuildInfo(parse);
                break;

            case PacketType.GetGuildJoinAskListRequestParameter:
                RevGetGuildJoinAskList(parse);
                break;

            case PacketType.ReplyGuildJoinAskRequestParameter:
                RevReplyGuildJoinAsk(parse);
                break;

            case PacketType.DeleteGuildRequestParameter:
                RevDeleteGuild(parse);
                break;

            case PacketType.PermissionGuildMasterRequestParameter:
                RevPermissionGuildMaster(parse);
                break;

            case PacketType.BanishGuildMemberRequestParameter:
                RevBanishGuildMember(parse);
                break;

            case PacketType.GuildCheckInRequestParameter:
                RevGuildCheckIn(parse);
                break;

            case PacketType.GetGuildCheckInJournalRequestParameter:
                RevGetGuildCheckInJournal(parse);
                break;

            case PacketType.TakeGuildCheckInRewardRequestParameter:
                RevTakeGuildCheckInReward(parse);
                break;

            case PacketType.ModifyGuildIntroRequestParameter:
                RevModifyGuildIntro(parse);
                break;

            case PacketType.ModifyGuildPublicNoticeRequestParameter:
                RevModifyGuildPublicNotice(parse);
                break;

            case PacketType.SetGuildJoinTypeRequestParameter:
                RevSetGuildJoinType(parse);
                break;

            // Always-event dungeon info, shop, start, end and shop purchase are five packet types
            // with five handlers.
            case PacketType.GetAlwaysEventDungeonRequestParameter:
                RevGetAlwaysEventDungeon(parse);
                break;

            case PacketType.GetAlwaysEventDungeonShopRequestParameter:
                RevGetAlwaysEventDungeonShop(parse);
                break;

            case PacketType.StartAlwaysEventDungeonRequestParameter:
                RevStartAlwaysEventDungeon(parse);
                break;

            case PacketType.EndAlwaysEventDungeonRequestParameter:
                RevEndAlwaysEventDungeon(parse);
                break;

            case PacketType.AlwaysEventShopBuyItemRequestParameter:
                RevAlwaysEventShopBuyItem(parse);
                break;

            case PacketType.DecisionGeoIPRequestParameter:
                RevDecisionGeoIP(parse);
                break;

            // Server and service info queries and the later service status check are separate
            // packet types, each with its own handler.
            case PacketType.GetAdditionServerInfoRequestParameter:
                RevGetAdditionServerInfo(parse);
                break;

            case PacketType.GetServiceInfoRequestParameter:
                RevGetServiceInfo(parse);
                break;

            case PacketType.PreparePurchasePremiumPackProductRequestParameter:
                RevPreparePurchasePremiumPackProduct(parse);
                break;

            // The enum member here is spelled ConfirmPurchasePremiumProductRequstParameter and its
            // prepare counterpart above includes Pack, so the pair does not share a common name
            // stem.
            case PacketType.ConfirmPurchasePremiumProductRequstParameter:
                RevConfirmPurchasePremiumProduct(parse);
                break;

            // Guild growth and buffs: level upgrade, buff upgrade, initiate, activate, deactivate,
            // list info and release-all each reach their own handler, so the dispatcher does not
            // enforce that a buff is initiated before it is activated.
            case PacketType.UpgradeGuildLevelRequestParameter:
                RevUpgradeGuildLevel(parse);
                break;

            case PacketType.UpgradeGuildBuffRequestParameter:
                RevUpgradeGuildBuff(parse);
                break;

            case PacketType.InitiateGuildBuffRequestParameter:
                RevInitiateGuildBuff(parse);
                break;

            case PacketType.ActivateGuildBuffRequestParameter:
                RevActivateGuildBuff(parse);
                break;

            case PacketType.DeactivateGuildBuffRequestParameter:
                RevDeactivateGuildBuff(parse);
                break;

            case PacketType.GetGuildBuffListInfoRequestParameter:
                RevGetGuildBuffListInfo(parse);
                break;

			case PacketType.ReleaseAllGuildBuffRequestParameter:
				RevReleaseAllGuildBuff(parse);
				break;

            // Guild missions, member points, promotion to elder and demotion to normal are
            // independent requests.
            case PacketType.GetGuildMissionListRequestParameter:
                RevGetGuildMissionList(parse);
                break;

            case PacketType.GetGuildMemberPointListRequestParameter:
                RevGetGuildMemberPointList(parse);
                break;

            case PacketType.PromotionToElderGuildMembershipRequestParameter:
				RevPromotionToElderGuildMembership(parse);
                break;

            case PacketType.DemotionToNormalGuildMembershipRequestParameter:
			    RevDemotionToNormalGuildMembership(parse);
                break;

            // The two GuildAdmiration_ handlers keep the full enum member name, including
            // RequestParameter, unlike most handlers in this switch.
            case PacketType.GuildAdmiration_GetJournalListRequestParameter:
                RevGuildAdmiration_GetJournalListRequestParameter(parse);
                break;

            case PacketType.GuildAdmiration_PerformRequestParameter:
                RevGuildAdmiration_PerformRequestParameter(parse);
                break;

            case PacketType.CheckServiceStatusRequestParameter:
                RevCheckServiceStatus(parse);
                break;

            // Rune handling covers list, equip, unequip, friend slot lookup, sell, cabinet
            // expansion, composition and random pick by ruby, each on its own label.
            case PacketType.GetRuneListRequestParameter:
                RevGetRuneList(parse);
                break;

            case PacketType.EquipRuneRequestParameter:
                RevEquipRune(parse);
                break;

            case PacketType.UnEquipRuneRequestParameter:
                RevUnEquipRune(parse);
                break;

            // The enum member here is spelled GetFriendRuneSlotReqeustParameter, while the handler
            // is RevGetFriendRuneSlot.
            case PacketType.GetFriendRuneSlotReqeustParameter:
                RevGetFriendRuneSlot(parse);
                break;

            case PacketType.SellRuneRequestParameter:
                RevSellRune(parse);
                break;

            case PacketType.ExpandRuneCabinetRequestParameter:
                RevExpandRuneCabinet(parse);
				break;

			case PacketType.EvolutionHeroRequestParameter:
				RevEvolutionHero(parse);
				break;

			case PacketType.ComposeRuneRequestParameter:
				RevComposeRune(parse);
				break;

            case PacketType.PickRandomRuneByRubyRequestParameter:
                RevPickRandomRuneByRuby(parse);
                break;

            // Sweep-related packets are split: sweeping here, count reset and direct ticket
            // purchase below, each sent and handled separately.
            case PacketType.SweepAdventureRequestParameter:
                RevSweepAdventure(parse);
                break;



            // WGW_ guild war packets generally drop the WGW_ prefix in their handler names, such
            // as RevEnterGuildWarLobby for this label.
            case PacketType.WGW_EnterGuildWarLobbyRequestParameter:
                RevEnterGuildWarLobby(parse);
                break;

            case PacketType.InitSweepAdventureCountRequestParameter:
                RevInitSweepAdventureCount(parse);
                break;

            case PacketType.DirectBuySweepTicketRequestParameter:
                RevDirectBuySweepTicket(parse);
                break;

            case PacketType.DirectBuyKeyRequestParameter:
                RevDirectBuyKey(parse);
                break;

            // Guild war combat start and end are separate labels further apart in the switch;
            // nothing here pairs a start with its end.
            case PacketType.WGW_StartCombatInGuildWarRequestParameter:
                RevStartCombatInGuildWar(parse);
                break;

            case PacketType.WGW_FlipGuildWarMembershipRequestParameter:
                RevFlipGuildWarMembership(parse);
                break;

            case PacketType.WGW_GetFlipGuildWarMembershipListRequestParameter:
                RevGetFlipGuildWarMembershipList(parse);
                break;

            case PacketType.WGW_GetGuildWarDefenceTeamRequestParameter:
                RevGetGuildWarDefenceTeam(parse);
                break;

            case PacketType.WGW_SetupGuildWarDefenceTeamRequestParameter:
                RevSetupGuildWarDefenceTeam(parse);
                break;

            case PacketType.WGW_JoinGuildWarLeagueRequestParameter:
                RevJoinGuildWarLeague(parse);
                break;

            case PacketType.WGW_DeclareGuildWarRequestParameter:
                RevDeclareGuildWar(parse);
                break;

            case PacketType.WGW_ChooseEnemyInGuildWarRequestParameter:
                RevChooseEnemyInGuildWar(parse);
                break;

            case PacketType.WGW_EndCombatInGuildWarRequestParameter:
                RevEndCombatInGuildWar(parse);
                break;

            case PacketType.WGW_SurrenderGuildWarRequestParameter:
                RevSurrenderGuildWar(parse);
                break;

            case PacketType.WGW_DeclareWinGuildWarRequestParameter:
                RevDeclareWinGuildWar(parse);
                break;

            case PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter:
                RevGetGuildWarfareHistoryAsInvader(parse);
                break;

            case PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter:
                RevGetGuildWarfareHistoryAsDefender(parse);
                break;

            case PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter:
                RevGetGuildWarMemberAttackHistory(parse);
                break;

            case PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter:
                RevGetGuildWarMemberDefenceHistory(parse);
                break;

            case PacketType.WGW_GetMyGuildWarDefenceRequestParameter:
                RevGetMyGuildWarDefence(parse);
                break;

            case PacketType.WGW_GetGuildWarSeasonRankingsRequestParameter:
                RevGetGuildWarSeasonRankings(parse);
                break;

            case PacketType.WGW_GetGuildWarAttackerListRequestParameter:
                RevGetGuildWarAttackerList(parse);
                break;

            case PacketType.WGW_GetGuildWarMemberRankingsRequestParameter:
                RevGetGuildWarMemberRankings(parse);
                break;

            case PacketType.WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter:
                RevGetGuildWarSeasonSubLeagueRankings(parse);
                break;

            case PacketType.WGW_GetGuildWarSeasonRewardInfoRequestParameter:
                RevGetGuildWarSeasonRewardInfo(parse);
                break;

            case PacketType.WGW_TakeGuildWarfareRewardRequestParameter:
                RevTakeGuildWarfareReward(parse);
                break;

            // This guild war season reward member has no WGW_ prefix, unlike the season reward
            // info label above it.
            case PacketType.TakeGuildWarSeasonRewardRequestParameter:
                RevTakeGuildWarSeasonReward(parse);
                break;

            case PacketType.WGW_RefreshGuildWarStatusRequestParameter:
                RevRefreshGuildWarStatus(parse);
                break;


            // Personal vendor list, purchase and refresh are routed separately, so a refresh does
            // not trigger a list reply unless its handler sends one.
            case PacketType.PersonalVendor_GetProductListRequestParameter:
                RevPersonalVendor_GetProductList(parse);
                break;

            case PacketType.PersonalVendor_BuyProductRequestParameter:
                RevPersonalVendor_BuyProduct(parse);
                break;

            case PacketType.PersonalVendor_RefreshProductListRequestParameter:
                RevPersonalVendor_RefreshProductList(parse);
                break;
            // Hero recomposition and ReCompositionHeroConfirm further down are two packets; the
            // confirm arrives as its own call with its own payload.
            case PacketType.ReCompositionHeroRequestParameter:
                RevReCompositionHero(parse);
                break;

            case PacketType.GetHeroMaterialListRequestParameter:
                RevGetHeroMaterialList(parse);
                break;

            case PacketType.SellHeroMaterialRequestParameter:
                RevSellHeroMaterial(parse);
                break;

            // Hero dungeons and the Ex hero dungeon variant have separate start and end labels, so
            // the four packets reach four handlers.
            case PacketType.StartHeroDungeonRequestParameter:
                RevStartHeroDungeon(parse);
                break;

            case PacketType.EndHeroDungeonRequestParameter:
                RevEndHeroDungeon(parse);
                break;
            case PacketType.StartExHeroDungeonRequestParameter:
                RevStartExHeroDungeon(parse);
                break;

            case PacketType.EndExHeroDungeonRequestParameter:
                RevEndExHeroDungeon(parse);
                break;

            // Piece exchange get, take and, further down, commit equip craft are three packet
            // types; the last uses the handler RevPieceExchangeCommitEquipCraft without an
            // underscore.
            case PacketType.PieceExchange_GetRequestParameter:
                RevPieceExchange_Get(parse);
                break;

            case PacketType.PieceExchange_TakeRequestParameter:
                RevPieceExchange_Take(parse);
                break;

            // Vortex dungeon enter count, start, end, random equip by piece item, and the clear
            // reward choice below are all routed on their own.
            case PacketType.VortexDungeon_GetRemainEnterCountRequestParameter:
                RevVortexDungeon_GetRemainEnterCount(parse);
                break;

            case PacketType.VortexDungeon_StartGameRequestParameter:
                RevVortexDungeon_StartGame(parse);
                break;

            case PacketType.VortexDungeon_EndGameRequestParameter:
                RevVortexDungeon_EndGame(parse);
                break;

            case PacketType.VortexDungeon_RandomEquipByPieceItemRequestParameter:
                RevVortexDungeon_RandomEquipByPieceItem(parse);
                break;

            case PacketType.HeroDungeonAccumulateReward_TakeRequestParameter:
                RevHeroDungeonAccumulateReward_Take(parse);
                break;

            case PacketType.Mission_GetEventMissionListRequestParameter:
                RevMission_GetEventMissionList(parse);
                break;

            case PacketType.GetDailyConnectRewardRequestParameter:
                RevGetDailyConnectReward(parse);
                break;

            case PacketType.DirectBuyItemRequestParameter:
                RevDirectBuyItem(parse);
                break;

            // The handler for this label is RevHeroExpPotionUes, whose wording differs from the
            // enum member.
            case PacketType.HeroExpPotion_UseRequestParameter:
                RevHeroExpPotionUes(parse);
                break;

            case PacketType.MessageBox_TakeOptionalCouponRequestParameter:
                RevMessageBox_TakeOptionalCoupon(parse);
                break;

            case PacketType.PieceExchange_CommitEquipCraftRequestParameter:
                RevPieceExchangeCommitEquipCraft(parse);
                break;

            // Exploration enter, team sending and team return are separate packets; the switch
            // keeps no link between a sent team and its return.
            case PacketType.Exploration_EnterModeRequestParameter:
                RevExploration_EnterMode(parse);
                break;

            case PacketType.Exploration_SentExplTeamRequestParameter:
                RevExploration_SentExplTeam(parse);
                break;

            case PacketType.Exploration_ReturnExplTeamRequestParameter:
                RevExploration_ReturnExplTeam(parse);
                break;

            case PacketType.FusionEvent_GetInfoRequestParameter:
                RevFusionEvent_GetInfo(parse);
                break;

            case PacketType.HeroAwakening_DoAwakeRequestParameter:
                RevHeroAwakening_DoAwake(parse);
                break;

            // Passive skill imbue and its confirm come as two packets, so the confirm reaches its
            // handler on a separate call.
            case PacketType.PassiveSkill_ImbueRequestParameter:
                RevPassiveSkill_Imbue(parse);
                break;

            case PacketType.PassiveSkill_ConfirmImbueRequestParameter:
                RevPassiveSkill_ConfirmImbue(parse);
                break;

            case PacketType.GetEventCashProductListRequestParameter:
                RevGetEventCashProductList(parse);
                break;

            // Lucky dice board fetch and game play are separate requests with separate handlers.
            case PacketType.LuckyDice_GetBoardRequestParameter:
                RevLuckyDice_GetBoard(parse);
                break;

            case PacketType.LuckyDice_GoGameRequestParameter:
                RevLuckyDice_GoGame(parse);
                break;

            case PacketType.ReCompositionHeroConfirmRequestParameter:
                RevReCompositionHeroConfirm(parse);
                break;

            // RevGetNorritecCashProductList is called with no argument; parse is ignored for this
            // type, so changes to this packet's payload have no effect unless the handler's
            // signature changes too.
            case PacketType.GetNorritecCashProductList_RequestParameter:
                RevGetNorritecCashProductList();
                break;

            // Costume packets cover shop entry, equip, unequip, common and package purchases,
            // enchant point purchase, enchanting and finance, each with its own handler.
            case PacketType.Costume_EnterShopRequestParameter:
                RevCostume_EnterShop(parse);
                break;

            case PacketType.Costume_EquipRequestParameter:
                RevCostume_Equip(parse);
                break;

            case PacketType.Costume_UnEquipRequestParameter:
                RevCostume_UnEquip(parse);
                break;

            case PacketType.Costume_BuyCommonProductRequestParameter:
                RevCostume_BuyCommonProduct(parse);
                break;

            case PacketType.Costume_BuyPackageProductRequestParameter:
                RevCostume_BuyPackageProduct(parse);
                break;

            case PacketType.Costume_BuyEncPointRequestParameter:
                RevCostume_BuyEncPoint(parse);
                break;

            case PacketType.Costume_EnchantRequestParameter:
                RevCostume_Enchant(parse);
                break;

            // Like MakeNickName above, this costume finance label uses a ResultParameter member,
            // so only that exact value reaches RevCostume_GetFinance.
            case PacketType.Costume_GetFinanceResultParameter:
                RevCostume_GetFinance(parse);
                break;

            case PacketType.Shop_BuyHeroMaterialRequestParameter:
                RevShop_BuyHeroMaterial(parse);
                break;

            // Gift box choice list and choice are separate packets; a choice is not checked
            // against an earlier list request here.
            case PacketType.GiftBox_GetChoiceListRequestParameter:
                RevGiftBox_GetChoiceList(parse);
                break;

            case PacketType.GiftBox_ChoiceRequestParameter:
                RevGiftBox_Choice(parse);
                break;

            // Guide quest journal and reward taking, and awakening equipment unequip, are separate
            // types and handlers.
            case PacketType.GuideQuest_GetJournalListRequestParameter:
                RevGuideQuest_GetJournalList(parse);
                break;
            case PacketType.GuideQuest_TakeRewardRequestParameter:
                RevGuideQuest_TakeReward(parse);
                break;
            case PacketType.AwakeningEquip_UnEquipRequestParameter:
                RevAwakeningEquip_UnEquip(parse);
                break;
            // Twist dungeon squad setup, start and end are three labels; the switch does not
            // require the setup before the start.
            case PacketType.TwistDungeon_TeamSquadSetupRequestParameter:
                RevTwistDungeon_TeamSquadSetup(parse);
                break;
            case PacketType.TwistDungeon_StartRequestParameter:
                RevTwistDungeon_Start(parse);
                break;
            case PacketType.TwistDungeon_EndRequestParameter:
                RevTwistDungeon_End(parse);
                break;
            case PacketType.SaveArenaTeamRequestParameter:
                RevSaveArenaTeam(parse);
                break;
            // New-user and awakening cash packs each have prepare and confirm labels with no
            // cancel label in this switch.
            case PacketType.NewUserCashPackProduct_PreparePurchaseRequestParameter:
                RevNewUserCashPackProduct_PreparePurchase(parse);
                break;
            case PacketType.NewUserCashPackProduct_ConfirmPurchaseRequestParameter:
                RevNewUserCashPackProduct_ConfirmPurchase(parse);
                break;
            case PacketType.AwakeningCashPackProduct_PreparePurchaseRequestParameter:
                RevAwakeningCashPackProduct_PreparePurchase(parse);
                break;
            case PacketType.AwakeningCashPackProduct_ConfirmPurchaseRequestParameter:
                RevAwakeningCashPackProduct_ConfirmPurchase(parse);
                break;

            case PacketType.GiveCloverToFriendListRequestParameter:
                RevGiveCloverToFriendList(parse);
                break;
            // Boss raid packets cover party creation and joins, entry, shop, team, skills, role
            // types, season info, finance and supports. Each is routed to its own handler, so
            // equip and unequip pairs are handled as independent calls.
            case PacketType.BossRaid_CreateRaidPartyRequestParameter:
                RevBossRaid_CreateRaidParty(parse);
                break;

            case PacketType.BossRaid_QuickJoinPartyRequestParameter:
                RevBossRaid_QuickJoinParty(parse);
                break;

            case PacketType.BossRaid_DirectJoinPartyRequestParameter:
                RevBossRaid_DirectJoinParty(parse);
                break;

            case PacketType.BossRaid_EnterBossRaidRequestParameter:
                RevBossRaid_EnterBossRaid(parse);
                break;

            case PacketType.BossRaid_EnterBossRaidShopRequestParameter:
                RevBossRaid_EnterBossRaidShop(parse);
                break;

            case PacketType.BossRaid_BossRaidSetUsingTeamRequestParameter:
                RevBossRaid_BossRaidSetUsingTeam(parse);
                break;

            case PacketType.BossRaid_BossRaidEquipSkillRequestParameter:
                RevBossRaid_BossRaidEquipSkill(parse);
                break;

            case PacketType.BossRaid_BossRaidSkillLevelUpRequestParameter:
                RevBossRaid_BossRaidSkillLevelUp(parse);
                break;

            case PacketType.BossRaid_BossRaidRoleTypeLevelUpRequestParameter:
                RevBossRaid_BossRaidRoleTypeLevelUp(parse);
                break;

            case PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter:
                RevBossRaid_GetBossRaidSeasonInfo(parse);
                break;

            case PacketType.BossRaid_GetBossRaidFinanceRequestParameter:
                RevBossRaid_GetBossRaidFinance(parse);
                break;

            case PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter:
                RevBossRaid_BossRaidEquipTeamInHero(parse);
                break;

            case PacketType.BossRaid_BuyBossRaidShopRequestParameter:
                RevBossRaid_BuyBossRaidShop(parse);
                break;

            case PacketType.BossRaid_BossRaidUnEquipSkillRequestParameter:
                RevBossRaid_BossRaidUnEquipSkill(parse);
                break;

            case PacketType.BossRaid_BossRaidUsingRoleTypeRequestParameter:
                RevBossRaid_BossRaidUsingRoleType(parse);
                break;

            case PacketType.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter:
                RevBossRaid_BossRaidUnEquipTeamInHero(parse);
                break;

            case PacketType.BossRaid_BossRaidSupportsEquipRequestParameter:
                RevBossRaid_BossRaidSupportsEquip(parse);
                break;

            case PacketType.BossRaid_BossRaidSupportsUnEquipRequestParameter:
                RevBossRaid_BossRaidSupportsUnEquip(parse);
                break;
            // Boss raid ticket purchase uses a DirectBuy label outside the BossRaid_ prefix,
            // alongside the other DirectBuy sweep ticket, key and item labels earlier.
            case PacketType.DirectBuyBossRaidTicketRequestParameter:
                RevDirectBuyBossRaidTicket(parse);
                break;
            case PacketType.VortexDungeon_ChooseClrRewardsRequestParameter:
                RevVortexDungeon_ChooseClrRewards(parse);
                break;


            // World arena packets include entry, match list refresh, team setup, rewards, history,
            // shop, challenge and revenge start and end, rankings and skill order, each with its
            // own label.
            case PacketType.WorldArena_EnterRequestParameter:
                RevWorldArena_Enter(parse);
                break;

            case PacketType.WorldArena_RefreshMatchListRequestParameter:
                RevWorldArena_RefreshMatchList(parse);
                break;

            case PacketType.WorldArena_SetDefenseTeamRequestParameter:
                RevWorldArena_SetDefenseTeam(parse);
                break;

            case PacketType.WorldArena_TakeRankRewardsRequestParameter:
                RevWorldArena_TakeRankRewards(parse);
                break;

            case PacketType.WorldArena_GetCombatHistoryRequestParameter:
                RevWorldArena_GetCombatHistory(parse);
                break;

            case PacketType.WorldArena_BuyShopProductRequestParameter:
                RevWorldArena_BuyShopProduct(parse);
                break;

            // Challenge and revenge each have start and end labels; the switch does not connect a
            // start to its end.
            case PacketType.WorldArena_StartChallengeRequestParameter:
                RevWorldArena_StartChallenge(parse);
                break;

            case PacketType.WorldArena_StartRevengeRequestParameter:
                RevWorldArena_StartRevenge(parse);
                break;

            case PacketType.WorldArena_EndChallengeRequestParameter:
                RevWorldArena_EndChallenge(parse);
                break;

            case PacketType.WorldArena_EndRevengeRequestParameter:
                RevWorldArena_EndRevenge(parse);
                break;

            case PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter:
                RevWorldArena_GetRecentDefenseTeamInfo(parse);
                break;

            case PacketType.WorldArena_GetTotalRankingRequestParameter:
                RevWorldArena_GetTotalRanking(parse);
                break;

            case PacketType.WorldArena_GetAttackRankingRequestParameter:
                RevWorldArena_GetAttackRanking(parse);
                break;

            case PacketType.WorldArena_GetDefenseRankingRequestParameter:
                RevWorldArena_GetDefenseRanking(parse);
                break;

            case PacketType.WorldArena_SetDefenseTeamSkillOrderRequestParameter:
                RevWorldArena_SetDefenseTeamSkillOrder(parse);
                break;

            case PacketType.WorldArena_SetAttackTeamRequestParameter:
                RevWorldArena_SetAttackTeam(parse);
                break;

			// Lock switches for equipment, jewels and runes are three separate packets reaching
			// three handlers.
			case PacketType.Equip_LockSwitchRequestParameter:
				RevEquip_LockSwitch(parse);
				break;

            case PacketType.Jewel_LockSwitchRequestParameter:
                RevJewel_LockSwitch(parse);
                break;

            case PacketType.Rune_LockSwitchRequestParameter:
                RevRune_LockSwitch(parse);
                break;

            // Last case; after it the switch ends without a default branch, so any type not listed
            // above returns without effect.
            case PacketType.Equip_DecompositionSwitchRequestParameter:
                RevEquip_DecompositionSwitch(parse);
                break;
        }

    }
}
