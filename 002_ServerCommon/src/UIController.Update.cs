/*
 * Runs the lobby screen's per-frame loop. It advances a few sale and event countdowns and applies
 * a freshly received lobby snapshot once, when bGetPlayerFinaceSuccess is raised. It refreshes the
 * currency bar when the network layer marks finance data as changed, and polls a fixed list of
 * receive handlers. Applying a snapshot rebuilds hero and team data, starts shop and push timers,
 * connects chat, and opens the screen chosen by the first raised navigation flag on ManagerCS,
 * falling back to the main lobby. Network callbacks such as CheckDailyConnectDlg and
 * LoadHeroCollectionsDlg only store a result and raise a flag, which a later Update consumes. The
 * Escape key goes first to the newest popup, then to the current screen's own back action, and on
 * the main lobby to an exit prompt; many branches return early and skip every later step for that
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Costume;
using ServerCommon.Exploration;
using ServerCommon.GiftBox;
using ServerCommon.Guild;
using ServerCommon.LuckyDice;
using ServerCommon.Pets;
using ServerCommon.Runes;
using ServerCommon.Tutorials;
using UnityEngine;

public partial class UIController : MonoBehaviour
{
    /// <summary>
    /// Order matters here. The snapshot branch returns after applying its data, so on that frame
    /// the finance refresh, every receive poller, the Escape handling, the tooltip timer and both
    /// potion counters wait until the next frame. Any Escape branch that returns also skips the
    /// tooltip timer and the potion counters for that frame, so those counters simply advance one
    /// frame later.
    /// </summary>
    private void Update()
    {
        // In test mode nothing below runs, not even the potion counters, so no countdown advances
        // and no received data is applied while IsTestMode is set.
        if (IsTestMode)
        {
            return;
        }
        // MakeNickReceive and ChatUpdate, like PostBoxReceive a little further down, run ahead of
        // the snapshot branch, so they are serviced even on the frame whose snapshot handling
        // returns early.
        MakeNickReceive();
        ChatUpdate();
        // The month-of-hero countdown advances every frame while the timer exists. While time
        // remains, bSpecialHeroMonthTimeEnd is held false; once TotalSeconds reaches zero the
        // lobby's hero id list and remaining seconds are emptied instead. The timer reference is
        // not dropped here, so after expiry this clearing repeats on each frame, and each repeat
        // leaves the same empty list and zero.
        if (specialMonthHeroTimer != null)
        {
            specialMonthHeroTimer.CounterUpdate();
            if (specialMonthHeroTimer.TotalSeconds > 0)
            {
                bSpecialHeroMonthTimeEnd = false;
            }
            else if (GetEnterLobby != null)
            {
                // The null test on GetEnterLobby lets this countdown expire before any lobby
                // snapshot has been applied without touching a missing object.
                GetEnterLobby.monthOfHeroInfo.heroIdList.Clear();
                GetEnterLobby.monthOfHeroInfo.remainTimeSecs = 0;
            }
        }
        // This timer is created in the snapshot branch when skillImbueSaleBuff.remainTimes is
        // above zero. On expiry the whole buff is replaced by a default SkillImbueSaleBuffInfo, so
        // every value it carried is reset, not just the remaining time.
        if (HeroAwakenSkillSaleTimer != null)
        {
            HeroAwakenSkillSaleTimer.CounterUpdate();
            if (HeroAwakenSkillSaleTimer.TotalSeconds <= 0)
            {
                GetEnterLobby.skillImbueSaleBuff = new SkillImbueSaleBuffInfo();
                // Dropping the reference stops both the countdown and this reset from running
                // again; only a later snapshot reporting remaining time creates a new timer.
                HeroAwakenSkillSaleTimer = null;
            }
        }
        PostBoxReceive();
        // bGetPlayerFinaceSuccess marks that a lobby snapshot is waiting. It is lowered before the
        // network check, so a snapshot that arrives together with a network error is dropped
        // rather than retried on the next frame.
        if (bGetPlayerFinaceSuccess)
        {
            Debug.LogWarning("----------- ui에서 데이터 세팅 시작 -----");
            bGetPlayerFinaceSuccess = false;
            // When CheckNetworkError fails, everything up to the final log is skipped and the
            // method still returns, so the frame ends without the pollers, the finance refresh or
            // Escape handling.
            if (NetworkCS.CheckNetworkError(null))
            {
                // SendDeepLink is called for every accepted snapshot, whichever entry path below
                // is taken, and before the lobby object is rebuilt.
                ManagerCS.instance.SendDeepLink();
                // The boss raid no-kick flag is lowered by any accepted snapshot, on both the
                // first-entry path and the rebuild path.
                if (NetworkCS.bEnterLobbyForBossRaidNoKick)
                {
                    NetworkCS.bEnterLobbyForBossRaidNoKick = false;
                }
                // When this flag is set (the session's first entry), the current lobby object is
                // kept as it is, the flag is cleared and the server is asked whether a daily
                // connection reward is due. Otherwise the object is rebuilt from the pending copy
                // further down.
                if (NetworkCS.bEnterLobby)
                {
                    NetworkCS.bEnterLobby = false;
                    // CheckDailyConnectDlg only stores the reply and raises bCheckDailyConnect.
                    // The attendance board is built later by CheckDailyConnectReceive, one of the
                    // per-frame pollers; since this branch returns before the pollers are reached,
                    // that happens on the next frame at the earliest.
                    NetworkCS.instance.Connect(PacketType.CheckDailyConnectRequestParameter, null, CheckDailyConnectDlg);
                }
                else
                {
                    Debug.LogWarning("--- Ui Json Data 파싱 ----");
                    // Each value is read from the current GetEnterLobby and round-tripped through
                    // JSON before the object is swapped. Serializing and deserializing with
                    // Json.NET builds new lists and element objects, so the carried values share
                    // no instances with the old object. Fields that are written back below keep
                    // their previous values; every field not written back, such as
                    // heroMaxCapacity, premiumcabinet, serverTime or skillImbueSaleBuff, comes
                    // from TmpGetEnterLobby.
                    List<HeroCompanion> heroes = JsonConvert.DeserializeObject<List<HeroCompanion>>(JsonConvert.SerializeObject(GetEnterLobby.heroes));
                    List<EquipItemContext> items = JsonConvert.DeserializeObject<List<EquipItemContext>>(JsonConvert.SerializeObject(GetEnterLobby.items));
                    List<TeamSquadParameter> teams = JsonConvert.DeserializeObject<List<TeamSquadParameter>>(JsonConvert.SerializeObject(GetEnterLobby.teams));
                    List<RuneArticle> runes = JsonConvert.DeserializeObject<List<RuneArticle>>(JsonConvert.SerializeObject(GetEnterLobby.runes));
                    List<PetCompanion> petList = JsonConvert.DeserializeObject<List<PetCompanion>>(JsonConvert.SerializeObject(GetEnterLobby.petList));
                    List<ItemArticle> craftMaterialList = JsonConvert.DeserializeObject<List<ItemArticle>>(JsonConvert.SerializeObject(GetEnterLobby.CraftMaterialList));
                    List<ItemArticle> heroMaterialList = JsonConvert.DeserializeObject<List<ItemArticle>>(JsonConvert.SerializeObject(GetEnterLobby.heroMaterialList));
                    List<ExplorationProgress> explorations = JsonConvert.DeserializeObject<List<ExplorationProgress>>(JsonConvert.SerializeObject(GetEnterLobby.explorations));
                    List<NextDirectBuyItemInfo> nextbuyinfolist = JsonConvert.DeserializeObject<List<NextDirectBuyItemInfo>>(JsonConvert.SerializeObject(GetEnterLobby.nextbuyinfolist));
                    List<ItemArticle> piecelist = JsonConvert.DeserializeObject<List<ItemArticle>>(JsonConvert.SerializeObject(GetEnterLobby.piecelist));
                    List<ItemArticle> consumeItemCabinetList = JsonConvert.DeserializeObject<List<ItemArticle>>(JsonConvert.SerializeObject(GetEnterLobby.ConsumeItemCabinetList));
                    List<DiscountFestival> disfestivals = JsonConvert.DeserializeObject<List<DiscountFestival>>(JsonConvert.SerializeObject(GetEnterLobby.disfestivals));
                    List<CostumeArticle> costumeList = JsonConvert.DeserializeObject<List<CostumeArticle>>(JsonConvert.SerializeObject(GetEnterLobby.costumeList));
                    List<CostumeVisibleDesc> unvisiblelist = JsonConvert.DeserializeObject<List<CostumeVisibleDesc>>(JsonConvert.SerializeObject(GetEnterLobby.unvisiblelist));
                    // For ints and bools the round trip returns the same value, so these lines
                    // simply read the old counts and flags before the swap.
                    int nCostumeShop_Products = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.nCostumeShop_Products));
                    int nCostumeShop_NewProduct = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.nCostumeShop_NewProduct));
                    int newEvtMiReward = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.newEvtMiReward));
                    int newMsgCnt = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.newMsgCnt));
                    int newMissionReward = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.newMissionReward));
                    int newAcheiveReward = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.newAcheiveReward));
                    int newHCBookCnt = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.newHCBookCnt));
                    bool bNewPersonalVendorProduct = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bNewPersonalVendorProduct));
                    // luckyDiceDesc and GiftBoxState are single objects rather than lists; the
                    // round trip gives the rebuilt snapshot its own instance of each.
                    LuckyDiceDesc luckyDiceDesc = JsonConvert.DeserializeObject<LuckyDiceDesc>(JsonConvert.SerializeObject(GetEnterLobby.luckyDiceDesc));
                    bool bExchangePiece = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bExchangePiece));
                    bool bEnablePersonlVendor = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bEnablePersonlVendor));
                    bool bExploration = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bExploration));
                    bool bFusionEvt = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bFusionEvt));
                    int rt_FusionEvt = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.rt_FusionEvt));
                    GiftBoxState giftBoxState = JsonConvert.DeserializeObject<GiftBoxState>(JsonConvert.SerializeObject(GetEnterLobby.GiftBoxState));
                    List<PerformGuideQuestTask> guideQuestList = JsonConvert.DeserializeObject<List<PerformGuideQuestTask>>(JsonConvert.SerializeObject(GetEnterLobby.guideQuestList));
                    List<GuildBuffPrimeDesc> activatedguildbuffList = JsonConvert.DeserializeObject<List<GuildBuffPrimeDesc>>(JsonConvert.SerializeObject(GetEnterLobby.activatedguildbuffList));
                    // The locked hero and locked pet index lists are carried the same way, so the
                    // lock lists held before the swap are the ones kept.
                    List<Numeric64> lockedHeromanidxList = JsonConvert.DeserializeObject<List<Numeric64>>(JsonConvert.SerializeObject(GetEnterLobby.lockedHeromanidxList));
                    List<Numeric64> lockedPetManidxList = JsonConvert.DeserializeObject<List<Numeric64>>(JsonConvert.SerializeObject(GetEnterLobby.lockedPetManidxList));
                    int costume_discount_rate = JsonConvert.DeserializeObject<int>(JsonConvert.SerializeObject(GetEnterLobby.costume_discount_rate));
                    bool bOpenTournament = JsonConvert.DeserializeObject<bool>(JsonConvert.SerializeObject(GetEnterLobby.bOpenTournament));
                    // From here GetEnterLobby refers to the pending snapshot, and the assignments
                    // that follow overwrite its fields with the carried copies made above.
                    GetEnterLobby = TmpGetEnterLobby;
                    GetEnterLobby.heroes = heroes;
                    GetEnterLobby.items = items;
                    GetEnterLobby.teams = teams;
                    GetEnterLobby.runes = runes;
                    GetEnterLobby.petList = petList;
                    GetEnterLobby.CraftMaterialList = craftMaterialList;
                    GetEnterLobby.heroMaterialList = heroMaterialList;
                    GetEnterLobby.explorations = explorations;
                    GetEnterLobby.nextbuyinfolist = nextbuyinfolist;
                    GetEnterLobby.piecelist = piecelist;
                    GetEnterLobby.ConsumeItemCabinetList = consumeItemCabinetList;
                    GetEnterLobby.unvisiblelist = unvisiblelist;
                    GetEnterLobby.costumeList = costumeList;
                    GetEnterLobby.nCostumeShop_Products = nCostumeShop_Products;
                    GetEnterLobby.nCostumeShop_NewProduct = nCostumeShop_NewProduct;
                    GetEnterLobby.newEvtMiReward = newEvtMiReward;
                    GetEnterLobby.newMsgCnt = newMsgCnt;
                    GetEnterLobby.newMissionReward = newMissionReward;
                    GetEnterLobby.newAcheiveReward = newAcheiveReward;
                    GetEnterLobby.newHCBookCnt = newHCBookCnt;
                    GetEnterLobby.bNewPersonalVendorProduct = bNewPersonalVendorProduct;
                    GetEnterLobby.luckyDiceDesc = luckyDiceDesc;
                    GetEnterLobby.bExchangePiece = bExchangePiece;
                    GetEnterLobby.bEnablePersonlVendor = bEnablePersonlVendor;
                    GetEnterLobby.bExploration = bExploration;
                    GetEnterLobby.bFusionEvt = bFusionEvt;
                    GetEnterLobby.rt_FusionEvt = rt_FusionEvt;
                    GetEnterLobby.GiftBoxState = giftBoxState;
                    GetEnterLobby.guideQuestList = guideQuestList;
                    GetEnterLobby.activatedguildbuffList = activatedguildbuffList;
                    GetEnterLobby.lockedHeromanidxList = lockedHeromanidxList;
                    GetEnterLobby.lockedPetManidxList = lockedPetManidxList;
                    GetEnterLobby.costume_discount_rate = costume_discount_rate;
                    GetEnterLobby.bOpenTournament = bOpenTournament;
                }
                // GetHeroList is rebuilt from scratch on every accepted snapshot. Heroes are
                // assigned only when the list is non-empty, so with zero heroes the fresh object
                // keeps its own default heroes value. The heroes and teams assigned here are the
                // same list instances the snapshot holds, not copies.
                GetHeroList = new GetHeroListResultParameter();
                if (GetEnterLobby.heroes.Count > 0)
                {
                    GetHeroList.heroes = GetEnterLobby.heroes;
                }
                // A positive remainTimes starts a sale countdown from now, and the block near the
                // top of Update resets the buff when it runs out. Zero or a negative value leaves
                // any running countdown untouched.
                if (GetEnterLobby.skillImbueSaleBuff.remainTimes > 0)
                {
                    // A new CountRef replaces any countdown still running, so the remaining time
                    // from the newest snapshot always wins.
                    HeroAwakenSkillSaleTimer = new CountRef();
                    HeroAwakenSkillSaleTimer.Init(DateTime.Now, GetEnterLobby.skillImbueSaleBuff.remainTimes, 0, 1, 0);
                }
                GetHeroList.teams = GetEnterLobby.teams;
                GetHeroList.heroMaxCapacity = GetEnterLobby.heroMaxCapacity;
                // bNewGuideQuest is mirrored on ManagerCS for every snapshot; the same value later
                // decides which close action the guide quest reward popup uses on Escape.
                ManagerCS.instance.bNewGuideQuest = GetEnterLobby.bNewGuideQuest;
                if (GetEnterLobby.bNewGuideQuest)
                {
                    // new List<T> makes a shallow copy: the manager's list can be reordered or
                    // trimmed without changing the snapshot's list, though both hold the same task
                    // objects.
                    ManagerCS.instance.guideQuestList = new List<PerformGuideQuestTask>(GetEnterLobby.guideQuestList);
                }
                // The collections cache that recruits and rewards update is loaded once.
                if (NetworkStorageCS.GetGetHeroCollections() == null)
                    NetworkCS.instance.Connect(PacketType.GetHeroCollectionsRequestParameter, new List<object> { false }, LoadHeroCollectionsDlg);
                // InitHeroData and InitPetData run at once with whatever collections are cached.
                // When the collections request above was sent, LoadHeroCollectionsDlg runs both
                // again once the reply arrives, so hero and pet data are built twice on that
                // entry.
                InitHeroData();
                InitPetData();
                // One premium package timer is set per premiumcabinet entry, keyed by its evtidx
                // with that entry's remaining seconds; an empty list sets none and leaves earlier
                // timers as they were.
                for (int i = 0; i < GetEnterLobby.premiumcabinet.Count; i++)
                {
                    ManagerCS.instance.SetPremiumPackageTimer(GetEnterLobby.premiumcabinet[i].evtidx, GetEnterLobby.premiumcabinet[i].remainsec);
                }
                // The monthly package timer is set only when the snapshot carries an mcd entry;
                // without one, nothing here touches a timer set earlier.
                if (GetEnterLobby.mcd != null)
                {
                    ManagerCS.instance.SetMonthlyPacakgeTimer(GetEnterLobby.mcd.remainsec);
                }
                // dokistate, plimitlist and the daily buy limit values are applied without a null
                // test, so every snapshot must carry dokistate.
                ManagerCS.instance.SetStorePurchaseTimer(GetEnterLobby.dokistate.pidx, GetEnterLobby.dokistate.remaintimesec);
                ManagerCS.instance.SetActiveLimitList(GetEnterLobby.bShopDailyBuyLimit, GetEnterLobby.sdbl_RemainTimeSec, GetEnterLobby.plimitlist);
                // The guide quest list is copied onto ManagerCS again here regardless of
                // bNewGuideQuest, so after this point the manager holds a shallow copy from this
                // snapshot in every case.
                ManagerCS.instance.guideQuestList = new List<PerformGuideQuestTask>(GetEnterLobby.guideQuestList);
                // GetEnterLobbyTime takes Unity's Time.time, seconds since startup, while
                // ManagerCS.GetEnterLobbyTime below takes the wall clock through DateTime.Now, so
                // the two stamps are on different clocks and cannot be compared directly.
                GetEnterLobbyTime = Time.time;
                // bNext is turned into the 1 or 0 that bRaidPushState holds; any other value of
                // bRaidPushState is replaced on every snapshot.
                if (GetEnterLobby.bNext)
                {
                    ManagerCS.instance.bRaidPushState = 1;
                }
                else
                {
                    ManagerCS.instance.bRaidPushState = 0;
                }
                // The raid and tournament push values are stored right after the wall-clock stamp
                // of this snapshot, so they can be related to the moment they were received.
                ManagerCS.instance.GetEnterLobbyTime = System.DateTime.Now;
                ManagerCS.instance.RaidPushTime = GetEnterLobby.rNextTime;
                ManagerCS.instance.ArenaTournamentPushTime = GetEnterLobby.remainsec_OpenRound;
                ManagerCS.instance.ArenaTournamentSeasonLocalPushState = GetEnterLobby.state;
                Debug.LogWarning("<<<<<<ManagerCS.instance.bRaidPushState:" + ManagerCS.instance.bRaidPushState);
                Debug.LogWarning("<<<<<<ManagerCS.instance.GetEnterLobbyTime:" + ManagerCS.instance.GetEnterLobbyTime);
                Debug.LogWarning("<<<<<<ManagerCS.instance.RaidPushTime:" + ManagerCS.instance.RaidPushTime);
                // primeInfo replaces ManagerCS.UserData, and ReceivedFinaceTimer is stamped with
                // the wall clock as finance data arrives with the snapshot.
                ManagerCS.instance.UserData = GetEnterLobby.primeInfo;
                NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;
                // The top bar controller is looked up under the child named TopUI and cached.
                // Until the first snapshot sets it, the finance refresh further down is skipped
                // and its change flag stays raised, so a finance change received earlier is
                // applied on the first frame after the snapshot frame.
                if (_FinaceObject == null)
                {
                    _FinaceObject = base.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
                }
                // Arena and tower timers on the top bar come from the snapshot here; afterwards
                // arena values also arrive through the finance refresh path with ArenaFinaceData.
                _FinaceObject.SetArenaTimer(GetEnterLobby.arena_finance);
                _FinaceObject.SetTowerTimer(GetEnterLobby.tower_status);
                // The chat endpoint is stored before ChatInstance is called. The chat connection
                // singleton is assigned only when none is set, so repeated snapshots reuse the
                // same connection object and only call ChatInstance on it again.
                NetworkCS.chatserver_ip = GetEnterLobby.chatserver_ip;
                NetworkCS.chatserver_port = GetEnterLobby.chatserver_port;
                if (NetworkCS.ChatServer == null)
                {
                    NetworkCS.ChatServer = ChattingConnection.instance;
                }
                NetworkCS.ChatServer.ChatInstance();
                // ServerTime is initialised from the whole snapshot, and ManagerCS then receives
                // serverTime separately; both run for each accepted snapshot.
                MonoSingleton<ServerTime>.instance.Init(GetEnterLobby);
                ManagerCS.instance.SetServerTime(GetEnterLobby.serverTime);
                // Costume articles and the hidden costume list reach ManagerCS from the carried
                // fields, so on a rebuild they hold the values kept across the swap rather than
                // TmpGetEnterLobby's.
                ManagerCS.instance.SetCostumeArticle(GetEnterLobby.costumeList);
                ManagerCS.instance.SetCostumeUnvisibleList(GetEnterLobby.unvisiblelist);
                // curPlayerLevelInfo is dereferenced by the log that follows, so every snapshot
                // must carry it.
                ManagerCS.instance.curPlayerLevelStatus = GetEnterLobby.curPlayerLevelInfo;
                Debug.LogWarning("Get Now Player Level : " + ManagerCS.instance.curPlayerLevelStatus.curLv);
                // Only one destination is opened per snapshot: the flags are tested in this fixed
                // order and the first raised one wins. Each winning flag is lowered before the
                // screen changes so a later snapshot does not repeat the jump, while other raised
                // flags stay set and are honoured on a later lobby entry. For example, with both
                // bTower and bEquip raised, this snapshot opens Tower and clears bTower, and the
                // next one opens EquipEX.
                if (ManagerCS.instance.bAgain)
                {
                    ManagerCS.instance.bAgain = false;
                    // A retry returns to the entry screen of the mode in ManagerCS.GameType; any
                    // game type not tested here goes to AdventureDirect.
                    if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
                    {
                        ChangeUI2(UIState.AwakenSpecialDungeonAdventure, false);
                    }
                    else if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
                    {
                        ChangeUI2(UIState.SuperAwakenSpecialDungeonAdventure, false);
                    }
                    else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
                    {
                        ChangeUI(UIState.DimensionStageReady, null, false);
                    }
                    else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
                    {
                        // For the twist dungeon, bAgain is raised again right after being lowered,
                        // so the flag is still set while the special dungeon screen opens with the
                        // Skewed type.
                        ManagerCS.instance.bAgain = true;
                        // In each special dungeon branch SpecialDungeonType is assigned before
                        // ChangeUI2, so it already holds the chosen type when the screen change
                        // runs.
                        SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Skewed;
                        ChangeUI2(UIState.SpecialDungeon);
                    }
                    else
                    {
                        ChangeUI2(UIState.AdventureDirect);
                    }
                }
                else if (ManagerCS.instance.bWorldMap)
                {
                    // Each branch below follows one pattern: lower its own flag, set any value the
                    // next screen reads, then switch screens; the world map is reached through
                    // GoScenarioWorldMapUI instead of ChangeUI2.
                    ManagerCS.instance.bWorldMap = false;
                    GoScenarioWorldMapUI();
                }
                else if (ManagerCS.instance.bDimensionReady)
                {
                    ManagerCS.instance.bDimensionReady = false;
                    ChangeUI2(UIState.VortexDungeonLobby);
                }
                else if (ManagerCS.instance.bChangePvpUI)
                {
                    ManagerCS.instance.bChangePvpUI = false;
                    ChangeUI2(UIState.ArenaMenu);
                }
                else if (ManagerCS.instance.bChangeGuildWarUI)
                {
                    ManagerCS.instance.bChangeGuildWarUI = false;
                    ChangeUI2(UIState.GuildWarLobby);
                }
                else if (ManagerCS.instance.bChangeArenaTournamentUI)
                {
                    ManagerCS.instance.bChangeArenaTournamentUI = false;
                    ChangeUI2(UIState.ArenaTournament);
                }
                else if (ManagerCS.instance.bGuildTowerReady)
                {
                    ManagerCS.instance.bGuildTowerReady = false;
                    ChangeUI2(UIState.GuildTowerBattle);
                }
                else if (ManagerCS.instance.bAwakenSpecialDungeonReady)
                {
                    ManagerCS.instance.bAwakenSpecialDungeonReady = false;
                    SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
                    ChangeUI2(UIState.SpecialDungeon);
                }
                else if (ManagerCS.instance.bSuperAwakenSpecialDungeonReady)
                {
                    ManagerCS.instance.bSuperAwakenSpecialDungeonReady = false;
                    SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.SuperAwaken;
                    ChangeUI2(UIState.SpecialDungeon);
                }
                else if (ManagerCS.instance.bTwistDungeonReady)
                {
                    ManagerCS.instance.bTwistDungeonReady = false;
                    SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Skewed;
                    ChangeUI2(UIState.SpecialDungeon);
                }
                else if (ManagerCS.instance.bTower)
                {
                    ManagerCS.instance.bTower = false;
                    ChangeUI2(UIState.Tower);
                }
                else if (ManagerCS.instance.bTowerFortress)
                {
                    ManagerCS.instance.bTowerFortress = false;
                    ChangeUI2(UIState.TowerFortress);
                }
                else if (ManagerCS.instance.bTeammanagement)
                {
                    ManagerCS.instance.bTeammanagement = false;
                    ChangeUI2(UIState.TeamManagement);
                }
                else if (ManagerCS.instance.bEquip)
                {
                    ManagerCS.instance.bEquip = false;
                    ChangeUI2(UIState.EquipEX);
                }
                else if (ManagerCS.instance.bDefenseMode)
                {
                    ManagerCS.instance.bDefenseMode = false;
                    ChangeUI2(UIState.DefenseWorld);
                }
                else if (ManagerCS.instance.bFriendLobby)
                {
                    ManagerCS.instance.bFriendLobby = false;
                    // GetPlayerLobbyInfo is copied from ManagerCS before the screen change, so it
                    // already holds the manager's value when ChangeUI2 runs.
                    GetPlayerLobbyInfo = ManagerCS.instance.GetPlayerLobbyInfo;
                    ChangeUI2(UIState.FriendLobby);
                }
                else if (ManagerCS.instance.bShop)
                {
                    ManagerCS.instance.bShop = false;
                    // When CheckTutorial reports false for the gem hero pick tutorial and there is
                    // room for another hero, the tutorial starts instead of the shop. Example: 20
                    // heroes with capacity 30 starts it; 30 of 30 skips it and opens the Hero tab
                    // of the store. The return also skips the guide quest navigation and the final
                    // log, and bShop is already lowered, so the shop is not reopened by a later
                    // snapshot.
                    if (!TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) && GetHeroList.heroes.Count < GetHeroList.heroMaxCapacity)
                    {
                        TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem, null);
                        return;
                    }
                    // ReserveMenu is set before ChangeUI2, so the store already has the Hero tab
                    // choice when it opens.
                    ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
                    ChangeUI2(UIState.Shop);
                }
                else if (ManagerCS.instance.bBossRaidReady)
                {
                    ManagerCS.instance.bBossRaidReady = false;
                    ChangeUI2(UIState.BossRaidReady);
                }
                else if (ManagerCS.instance.bBossRaidParty)
                {
                    ManagerCS.instance.bBossRaidParty = false;
                    ChangeUI2(UIState.BossRaidParty);
                }
                else if (ManagerCS.instance.bMissionDaily)
                {
                    // The requested tab is moved into MissionDailyChangeState and the manager's
                    // copy is reset to None before the screen change, so the request is consumed
                    // exactly once.
                    MissionDailyChangeState = ManagerCS.instance.MissionDailyState;
                    ManagerCS.instance.bMissionDaily = false;
                    ManagerCS.instance.MissionDailyState = eMissionDailyTab.None;
                    ChangeUI2(UIState.MissionDaily);
                }
                else if (ManagerCS.instance.bMissionAchieve)
                {
                    // Same hand-over for achievements: the tab moves into
                    // MissionAchieveChangeState and the manager's value returns to None.
                    MissionAchieveChangeState = ManagerCS.instance.MissionAchieveState;
                    ManagerCS.instance.bMissionAchieve = false;
                    ManagerCS.instance.MissionAchieveState = eMissionAchieveTab.None;
                    ChangeUI2(UIState.MissionAchieve);
                }
                else if (ManagerCS.instance.bDirectNavi_RTA)
                {
                    ManagerCS.instance.bDirectNavi_RTA = false;
                    ChangeUI2(UIState.RealTimeArena);
                }
                else
                {
                    // Default destination. ChangeUI runs first and LobbyUI then receives the
                    // snapshot reference, so its GetEnterLobby is the same object this controller
                    // holds.
                    ChangeUI(UIState.MainLobby);
                    MainLobbyObj.GetComponent<LobbyUI>().GetEnterLobby = GetEnterLobby;
                }
                // A RenewalGuideQuestMidx of -1 or below means no pending guide quest navigation.
                // Otherwise the main lobby's navigation button is selected whichever screen was
                // opened above, so MainLobbyObj must exist even when another screen was chosen.
                if (ManagerCS.instance.RenewalGuideQuestMidx > -1)
                {
                    MainLobbyObj.GetComponent<LobbyUI>().SelectGuideQuestNavigationBtn(ManagerCS.instance.RenewalGuideQuestMidx);
                }
            }
            // This log and return run whether or not the network check passed; the rest of Update
            // resumes on the next frame.
            Debug.LogWarning("----- UIcontroller Finace Data Set OK -----");
            return;
        }
        // isFinaceChange is consumed even on the guild lobby, guild tower and guild tower battle
        // screens, where this path does not write the top bar, so a change arriving there is not
        // shown by this path. GetFinaceTime is stamped in both cases, in DateTime ticks of 100
        // nanoseconds.
        if (_FinaceObject != null && NetworkCS.isFinaceChange)
        {
            NetworkCS.isFinaceChange = false;
            if (!(State == UIState.GuildLobby || State == UIState.GuildTower || State == UIState.GuildTowerBattle))
            {
                _FinaceObject.SetFinace(NetworkCS.FinaceData);
                _FinaceObject.SetSpecialFinace(NetworkCS.SpecialFinaceData);
                _FinaceObject.SetArenaTimer(NetworkCS.ArenaFinaceData);
                _FinaceObject.SetRealTimeArenaFinance(NetworkCS.RealTimeArenaFinanceData);
            }
            GetFinaceTime = DateTime.Now.Ticks;
        }
        // The receive pollers run in this fixed order on every frame that gets this far.
        // CheckDailyConnectReceive, defined below, is one of them and consumes the flag raised by
        // CheckDailyConnectDlg.
        GetShopCashProductData();
        TeamManagementReceive();
        EnterFriendManagerReceive();
        EnterAdventureModeUpdate();
        UpdateEnterArenaTournament();
        EnterCollection();
        GetItemListReceive();
        GetRuneListReceive();
        GetMaterialListReceive();
        GetHeroMaterialListReceive();
        Receive_EnterHeroAscension();
        EnterWorldArena();
        EnterDefenseWorld();
        EnterDefenseWorld2();
        GetAttendanceInfo();
        EnterTower();
        EnterTowerFortress();
        GetHelperListUpdate();
        GetRecommenderGuildReceive();
        GetMyGuildInfoReceive();
        EnterGuildRaidWorldReceive();
        ReadyGuildRaidCombatReceive();
        EnterGuildWarLobbyReceive();
        EnterGuildTreasureHunterReceive();
        GrowthRoom_EnterRequestReceive();
        VortexDungeon_GetRemainEnterCountRequestReceive();
        EnterSpecialDungeonModeReceive();
        EnterAwakenSpecialDungeonModeAdventureReceive();
        EnterSuperAwakenSpecialDungeonModeAdventureReceive();
        Costume_EnterShopReceive();
        BossRaid_GetBossRaidFinanceReceive();
        BossRaid_GetBossRaidSeasonInfoReceive();
        BossRaid_EnterBossRaidReceive();
        BossRaid_EnterBossRaidShopReceive();
        AwakeningEquip_EnterShopReceive();
        EnterHeroPopularity();
        GetMissionDailyListUpdate();
        GetMissionAchieveListUpdate();
        CheckDailyConnectReceive();
        GetGuildCoinShopUpdate();
        Receive_RealTimeArenaEnter();
        Receive_RealTimeArenaEnterStore();
        // Escape is resolved by a chain of guards, each of which may end handling for this frame.
        // Guards that call Input.ResetInputAxes clear Unity's input state for the rest of the
        // frame, so later scripts no longer see the press; guards that only return leave the key
        // visible to them.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While a network request is in progress, Escape is swallowed entirely.
            if (NetworkCS.bActiveProgress)
            {
                Debug.Log("a");
                Input.ResetInputAxes();
                return;
            }
            // The blacksmith, loading scene, storyboard, game config and attendance checks find
            // objects by their scene names, so renaming any of those objects removes its effect
            // here.
            if (GameObject.Find("Blacksmith(Clone)") != null)
            {
                Debug.Log("c");
                return;
            }
            if (GameObject.Find("LoadScene") != null)
            {
                Debug.Log("d");
                Input.ResetInputAxes();
                return;
            }
            // An open chat window takes the key ahead of tutorials, popups and screens and handles
            // it through EscapeUpdate.
            if (ChatModule.GetComponent<ChatUI>().isOnChat())
            {
                Debug.Log("b");
                Input.ResetInputAxes();
                ChatModule.GetComponent<ChatUI>().EscapeUpdate();
                return;
            }
            // A CurrentTutorial of 0 means no tutorial is running; any other value makes Escape do
            // nothing, without resetting input.
            if (TutorialManager.instance.CurrentTutorial != 0)
            {
                return;
            }
            if (GameObject.Find("StoryBoard") != null)
            {
                Debug.Log("c");
                return;
            }
            // When the guide quest system reports that escaping is not possible, the key is
            // ignored without resetting input.
            if (!ManagerCS.instance.bGuideQuestEscapePossible())
            {
                return;
            }
            if (GameObject.Find("New_GameConfig(Clone)") != null)
            {
                Debug.Log("e");
                return;
            }
            // The attendance board is found by the name CheckDailyConnectReceive gives it and
            // closed through CloseUI, ahead of any popup.
            if (GameObject.Find("Attendance") != null)
            {
                Debug.Log("f");
                Input.ResetInputAxes();
                GameObject.Find("Attendance").GetComponent<AttendanceUI>().CloseUI();
                return;
            }
            // The worship result popup blocks Escape only while it is active; an inactive instance
            // left in the scene does not.
            GameObject worshipResult = GameObject.Find("New_PopupWorshipResult(Clone)");
            if (worshipResult != null && worshipResult.activeSelf)
            {
                return;
            }
            // The hero mix material screen handles Escape itself: an effect in progress blocks the
            // key, otherwise the first OK or OKWEBVIEW popup is removed, and only when neither
            // type is present does the screen go back. Popups of other types do not stop the back
            // action.
            if (State == UIState.HeroMixMaterial)
            {
                HeroMixMaterialInfo heroMixMaterialInfo = CurStateObject.GetComponent<HeroMixMaterialInfo>();
                if (heroMixMaterialInfo.bEffectPlay)
                {
                    return;
                }
                // The list is scanned in list order, not by MakeTime, so the first matching entry
                // is the one closed.
                for (int j = 0; j < PopupManager.CurrentPops.Count; j++)
                {
                    if (PopupManager.CurrentPops[j]._PType == PopupType.OK)
                    {
                        PopupManager.CurrentPops[j].RemovePop();
                        return;
                    }
                    // The web view popup's first button callback runs before removal, so closing
                    // it by Escape acts like pressing that button.
                    if (PopupManager.CurrentPops[j]._PType == PopupType.OKWEBVIEW)
                    {
                        PopupManager.CurrentPops[j].Btn1Dlg();
                        PopupManager.CurrentPops[j].RemovePop();
                        return;
                    }
                }
                heroMixMaterialInfo.SelectBackBtn();
                return;
            }
            else
            {
                if (State == UIState.HeroMix)
                {
                    // On the hero mix screen every popup is removed in one press; only with no
                    // popups open does the screen go back.
                    if (PopupManager.CurrentPops.Count > 0)
                    {
                        PopupManager.instance.RemoveAllPops();
                        return;
                    }
                    CurStateObject.GetComponent<HeroMixRenewalUI>().SelectBackBtn();
                    return;
                }
                else if (State == UIState.RuneFusion || State == UIState.RuneChange || State == UIState.RuneOptionChange || State == UIState.RuneUpgrade)
                {
                    // On the rune screens the option result popup blocks Escape; otherwise
                    // handling continues to the general popup logic below rather than returning.
                    if (GameObject.Find("PopupRuneOptionResult(Clone)") != null)
                    {
                        return;
                    }
                }
                // An error popup from the recording object is confirmed through OkBtn before any
                // regular popup is considered.
                if (ManagerCS.instance.GetPlayRECObj() != null)
                {
                    PlayRECFunction playRecFunction = ManagerCS.instance.GetPlayRECObj().GetComponent<PlayRECFunction>();
                    if (playRecFunction != null && playRecFunction.ErrorPopup != null)
                    {
                        playRecFunction.OkBtn();
                        return;
                    }
                }
                // The newest popup is found by MakeTime; the strict comparison keeps the earlier
                // entry on a tie. Example: MakeTime values 5, 9, 9 select the second popup. popup
                // stays null only if every entry in the list is null.
                if (PopupManager.CurrentPops.Count > 0)
                {
                    Popup popup = null;
                    for (int k = 0; k < PopupManager.CurrentPops.Count; k++)
                    {
                        if (popup == null)
                        {
                            popup = PopupManager.CurrentPops[k];
                        }
                        else if (popup.MakeTime < PopupManager.CurrentPops[k].MakeTime)
                        {
                            popup = PopupManager.CurrentPops[k];
                        }
                    }
                    if (popup == null)
                    {
                        return;
                    }
                    // Exploration start and awakened equipment change popups ignore Escape without
                    // resetting input.
                    if (popup._PType == PopupType.EXPLOREARMESSTART || popup._PType == PopupType.ChangeAwakenEqipItem)
                    {
                        return;
                    }
                    // Item-type popups run their optional third button callback and are removed.
                    // The one exception is MAKEITEM2 with its item navigation open, where only the
                    // material popup closes and the item popup stays.
                    if (popup._PType == PopupType.ITEM || popup._PType == PopupType.ITEM2 || popup._PType == PopupType.ITEMSELL || popup._PType == PopupType.MAKEITEM || popup._PType == PopupType.MAKEITEM2 || popup._PType == PopupType.MATERIALITEM || popup._PType == PopupType.HEROMATERIALITEM)
                    {
                        if (popup._PType == PopupType.MAKEITEM2 && popup.GetOpenItemNavi())
                        {
                            popup.CloseMaterialPopup();
                            return;
                        }
                        Input.ResetInputAxes();
                        if (popup.Btn3Dlg != null)
                        {
                            popup.Btn3Dlg();
                        }
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.FUSION || popup._PType == PopupType.ScenarioAutoClear)
                    {
                        // Fusion and scenario auto-clear popups are not removed here; only their
                        // first button callback runs, without a null test.
                        Input.ResetInputAxes();
                        popup.Btn1Dlg();
                    }
                    else if (popup._PType == PopupType.RUNEPOP2)
                    {
                        Input.ResetInputAxes();
                        if (popup.Btn3Dlg != null)
                        {
                            popup.Btn3Dlg();
                        }
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.RUNEPOP)
                    {
                        // RUNEPOP calls Btn3Dlg without a null test, so that popup type must be
                        // created with the callback set.
                        Input.ResetInputAxes();
                        popup.Btn3Dlg();
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.SWEEPLOADING || popup._PType == PopupType.REFUSION)
                    {
                        // Sweep loading and re-fusion popups stay open: Escape is consumed and
                        // nothing else happens.
                        Input.ResetInputAxes();
                    }
                    else if (popup._PType == PopupType.SWEEPRESULT)
                    {
                        // The sweep result popup runs its optional first button callback and is
                        // removed.
                        Input.ResetInputAxes();
                        if (popup.Btn1Dlg != null)
                        {
                            popup.Btn1Dlg();
                        }
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.GOBLINSTORE)
                    {
                        // ClosePopup is tried first; only when it returns false is the close
                        // button pressed. A popup lacking a PopupGoblinStore component gets no
                        // close action, though input is still reset.
                        Input.ResetInputAxes();
                        PopupGoblinStore goblinStore = popup.GetComponent<PopupGoblinStore>();
                        if (goblinStore != null && !goblinStore.ClosePopup())
                        {
                            goblinStore.PressCloseButton();
                        }
                    }
                    else if (popup._PType == PopupType.OKWEBVIEW)
                    {
                        Input.ResetInputAxes();
                        popup.Btn1Dlg();
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.MACROBOX)
                    {
                        // Macro box popups run the third callback without a null test and are not
                        // removed here.
                        Input.ResetInputAxes();
                        popup.Btn3Dlg();
                    }
                    else if (popup._PType == PopupType.PICKINGHERO)
                    {
                        // Hero picking popups follow the same rule: the third callback runs and
                        // the popup is not removed here.
                        Input.ResetInputAxes();
                        popup.Btn3Dlg();
                    }
                    else if (popup._PType == PopupType.PICKINGEQUIPITEM)
                    {
                        Input.ResetInputAxes();
                        popup.GetComponent<PopupPickingEquipItem>().SelectPopupCloseBtn();
                    }
                    else if (popup._PType == PopupType.FUSIONEVENT)
                    {
                        // The fusion event popup closes its hero info panel first when SmallPop is
                        // active, and the whole popup otherwise, so two presses are needed
                        // starting from the info panel.
                        Input.ResetInputAxes();
                        if (popup.SmallPop.activeSelf)
                        {
                            popup.CloseFusionEventHeroInfo();
                        }
                        else
                        {
                            popup.PressCloseBtn();
                        }
                    }
                    else if (popup._PType == PopupType.LUCKYDICE)
                    {
                        // The lucky dice popup closes through its own component when present;
                        // without one the press is consumed and nothing closes.
                        Input.ResetInputAxes();
                        PopupLuckyDice luckyDice = popup.GetComponent<PopupLuckyDice>();
                        if (luckyDice != null)
                        {
                            luckyDice.CloseLuckyDicePopup();
                        }
                    }
                    else if (popup._PType == PopupType.LUCKYDICERESULT)
                    {
                        Input.ResetInputAxes();
                        popup.Btn3Dlg();
                        popup.RemovePop();
                    }
                    else if (popup._PType == PopupType.EXPLOREARMES)
                    {
                        // The exploration popup closes through ExplorationArmes when the component
                        // exists; otherwise input is reset and it stays open.
                        Input.ResetInputAxes();
                        ExplorationArmes explorationArmes = popup.GetComponent<ExplorationArmes>();
                        if (explorationArmes != null)
                        {
                            explorationArmes.CloseBtn();
                        }
                    }
                    else
                    {
                        // An event cash product popup with a third callback runs it and stays.
                        // Without that callback it falls through the remaining tests to the
                        // generic branch at the bottom, which runs Btn2Dlg if set and removes the
                        // popup.
                        if (popup._PType == PopupType.EVENTCASHPRODUCT && popup.Btn3Dlg != null)
                        {
                            Input.ResetInputAxes();
                            popup.Btn3Dlg();
                        }
                        else if (popup._PType != PopupType.EXPPotion)
                        {
                            // EXPPotion skips this whole block, so that popup ignores Escape
                            // without resetting input. Equipped costume popups run their optional
                            // second callback before PressCloseBtn.
                            if (popup._PType == PopupType.EQUIPCOSTUME)
                            {
                                Input.ResetInputAxes();
                                if (popup.Btn2Dlg != null)
                                {
                                    popup.Btn2Dlg();
                                }
                                popup.PressCloseBtn();
                            }
                            else if (popup._PType == PopupType.BUYPOPUPDICTIONARY)
                            {
                                Input.ResetInputAxes();
                                popup.GetComponent<PopupAwakenMaterialDictionary>().SelectCloseBtn();
                            }
                            else
                            {
                                // The hero material buy popup ignores Escape without resetting
                                // input.
                                if (popup._PType == PopupType.BUYPOPUPHEROMATERIAL)
                                {
                                    return;
                                }
                                else if (popup._PType == PopupType.GIFTBOX)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupEventGiftUI>().CloseEventGiftPopup();
                                }
                                else if (popup._PType == PopupType.GUIDEQUEST)
                                {
                                    Input.ResetInputAxes();
                                    popup.RemovePop();
                                }
                                else if (popup._PType == PopupType.GUIDEQUESTREWARD)
                                {
                                    Input.ResetInputAxes();
                                    // The guide quest reward popup picks its close action from
                                    // ManagerCS.bNewGuideQuest, the value mirrored from the latest
                                    // snapshot.
                                    if (ManagerCS.instance.bNewGuideQuest)
                                    {
                                        popup.GetComponent<PopupGuideQuestComplete>().SelectRenewalGuideQuestCloseBtn();
                                    }
                                    else
                                    {
                                        popup.GetComponent<PopupGuideQuestComplete>().SelectCloseBtn();
                                    }
                                }
                                else if (popup._PType == PopupType.GUIDEQUESTHELP)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupGuideQuestHelp>().SelectCloseBtn();
                                }
                                else if (popup._PType == PopupType.GUIDEQUESTCLEAR)
                                {
                                    Input.ResetInputAxes();
                                    popup.RemovePop();
                                }
                                else if (popup._PType == PopupType.ACCURESYSTEM)
                                {
                                    Input.ResetInputAxes();
                                    // The AccureSystem popup closes its inner popup first when
                                    // that is open, otherwise itself, so from an open inner popup
                                    // two presses close both.
                                    Popup accurePopup = popup.GetComponent<Popup>();
                                    if (accurePopup.Get_AccureSystem_PopupOpen())
                                    {
                                        accurePopup.Select_AccureSystem_PopupCloseBtn();
                                    }
                                    else
                                    {
                                        popup.Select_AccureSystem_CloseBtn();
                                    }
                                }
                                else if (popup._PType == PopupType.RAIDHEROPICK)
                                {
                                    // The raid hero pick popup consumes Escape but stays open.
                                    Input.ResetInputAxes();
                                }
                                else if (popup._PType == PopupType.ARENAGRADEINFO)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupArenaGradeInfo>().SelectCloseBtn();
                                }
                                else if (popup._PType == PopupType.ARENAHEROINFO)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupArenaHeroInfo>().SelectCloseBtn();
                                }
                                else if (popup._PType == PopupType.ARENASIMPLETEAMINFO)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupArenaSimpleTeamInfo>().SelectCloseBtn();
                                }
                                else if (popup._PType == PopupType.ARENATEAMINFO)
                                {
                                    Input.ResetInputAxes();
                                    popup.GetComponent<PopupArenaTeamInfo>().SelectCloseBtn();
                                }
                                else
                                {
                                    // The hero mix direction popup ignores Escape without
                                    // resetting input.
                                    if (popup._PType == PopupType.HEROMIXDIRECTION)
                                    {
                                        return;
                                    }
                                    else if (popup._PType == PopupType.ARENAPETINFO)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupArenaPetInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopAsk)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopAsk>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopPick)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopPick>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopSpecialDetail)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopSpecialDetail>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultItem)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopResultItem>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultHero10)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopResultHero10>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultHero)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupResultGetHero>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultPet)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopResultPet>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultRune)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopResultRune>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopResultJewel)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopResultJewel>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.AwakenFragmentStore)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupAwakenFragmentStore>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.AwakenFragmentBuy)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupAwakenFragmentBuy>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.AwakenFragmentEquipPick)
                                    {
                                        Input.ResetInputAxes();
                                        PopupAwakenFragmentEquipPick equipPick = popup.GetComponent<PopupAwakenFragmentEquipPick>();
                                        // While bBuying is set the equipment pick popup stays
                                        // open; the reset above still consumes the key.
                                        if (!equipPick.bBuying)
                                        {
                                            equipPick.SelectCloseBtn();
                                        }
                                    }
                                    else if (popup._PType == PopupType.AwakenFragmentEquipPickResult)
                                    {
                                        Input.ResetInputAxes();
                                        PopupAwakenFragmentEquipPickResult equipPickResult = popup.GetComponent<PopupAwakenFragmentEquipPickResult>();
                                        // The pick result popup follows the same bBuying rule.
                                        if (!equipPickResult.bBuying)
                                        {
                                            equipPickResult.SelectCloseBtn();
                                        }
                                    }
                                    else if (popup._PType == PopupType.ShopMileageHelp)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopMileageHelp>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopMileageAsk)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopMileageAsk>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopMileageResult)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopMileageResult>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopAwakenHeroPicking)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopAwakenHeroPicking>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.ShopAwakenHeroPickingDetailInfo)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupShopAwakenHeroPickingDetailInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.MissionReward)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupMissionReward>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.LimitResult)
                                    {
                                        Input.ResetInputAxes();
                                        // Limit result popups close through their second button
                                        // callback, called without a null test.
                                        popup.Btn2Dlg();
                                    }
                                    else if (popup._PType == PopupType.GuildIntroduce)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildIntroduce>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildShopCharge)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildShopCharge>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.TowerMaterialInfo)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupTowerMaterialInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.TowerBossCharacterDetail)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupTowerBossCharacterDetail>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.TowerResultSummonBoss)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupResultGetHero>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.SpecialDungeonAccureReward)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupSpecialDungeonAccureReward>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.SpecialDungeonClearReward)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupSpecialDungeonClearReward>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.SpecialDungeonAccureRewardOk)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupSpecialDungeonAccureRewardOk>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.SpecialDungeonExitReCountReward)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupSpecialDungeonExitReCountReward>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.Jewel)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupJewelDetail>().CloseDlg();
                                    }
                                    else if (popup._PType == PopupType.JewelEnchantResult)
                                    {
                                        Input.ResetInputAxes();
                                        // The jewel enchant result popup is confirmed through
                                        // PressOKBtn on its Popup component rather than a close
                                        // button.
                                        popup.GetComponent<Popup>().PressOKBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildInfo)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerNotice)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerNotice>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerReward)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerReward>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerRewardList)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerRewardList>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerRewardRoulette)
                                    {
                                        // The guild tower roulette popup consumes Escape but stays
                                        // open.
                                        Input.ResetInputAxes();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerRewardRouletteOk)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerRewardRouletteOk>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerHelp)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerHelp>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerFloorInfo)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerFloorInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.GuildTowerBossBuffInfo)
                                    {
                                        Input.ResetInputAxes();
                                        popup.GetComponent<PopupGuildTowerBossBuffInfo>().SelectCloseBtn();
                                    }
                                    else if (popup._PType == PopupType.MAKEITEMSUCCESS)
                                    {
                                        // Make-item success popups run the optional third
                                        // callback, then are removed.
                                        Input.ResetInputAxes();
                                        if (popup.Btn3Dlg != null)
                                        {
                                            popup.Btn3Dlg();
                                        }
                                        popup.RemovePop();
                                    }
                                    else if (popup._PType == PopupType.PackageShop)
                                    {
                                        // Package shop popups follow the same rule as make-item
                                        // success.
                                        Input.ResetInputAxes();
                                        if (popup.Btn3Dlg != null)
                                        {
                                            popup.Btn3Dlg();
                                        }
                                        popup.RemovePop();
                                    }
                                    else
                                    {
                                        // Any popup type not matched above runs its optional
                                        // second callback. For a month hero popup with its hero
                                        // info open, only the info is closed and the popup stays,
                                        // after Btn2Dlg has already run. Every other type is
                                        // removed.
                                        Input.ResetInputAxes();
                                        if (popup.Btn2Dlg != null)
                                        {
                                            popup.Btn2Dlg();
                                        }
                                        if (popup._PType == PopupType.MONTHHERO && popup.GetComponent<HeroMonth>().bOpenHeroInfoUI)
                                        {
                                            popup.GetComponent<HeroMonth>().CloseHeroInfo();
                                            return;
                                        }
                                        popup.RemovePop();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No popups are open, so Escape goes to the current screen. Of the screens in
                    // the test below only WorldMap acts; the others do nothing here and do not
                    // reset input.
                    Debug.Log("h : " + State);
                    if (State == UIState.Dictionary || State == UIState.Pvp || State == UIState.PvpSetting || State == UIState.FriendManagement || State == UIState.PostBox || State == UIState.WorldMap || State == UIState.DefenseLobby || State == UIState.DefenseWorld || State == UIState.RuneFusion || State == UIState.RuneChange || State == UIState.RuneOptionChange || State == UIState.RuneUpgrade || State == UIState.GuildWarLobby || State == UIState.BossRaidMenu || State == UIState.BossRaidParty || State == UIState.BossRaidReady || State == UIState.BossRaidStore || State == UIState.BossRaidTeamSetting)
                    {
                        if (State == UIState.WorldMap)
                        {
                            WorldMapUI worldMap = CurStateObject.GetComponent<WorldMapUI>();
                            // Arriving from hero mix, Escape on the world map returns to the main
                            // lobby through ChangeUI2 with true unless a world map popup is open.
                            // Otherwise, with OpenMakeItem false the world map handles Escape
                            // itself, and with it true the same lobby return applies. The Count
                            // test keeps Peek from running on an empty PreState.
                            if (PreState.Count > 0 && (PreState.Peek() == UIState.HeroMix || PreState.Peek() == UIState.HeroMixMaterial))
                            {
                                if (worldMap.bOpenPopup || worldMap.bOpenSmallPopup)
                                {
                                    return;
                                }
                                // Small popups are cleared before the jump to the main lobby.
                                Input.ResetInputAxes();
                                PopupManager.instance.RemoveSmallPops();
                                ChangeUI2(UIState.MainLobby, true);
                                return;
                            }
                            else
                            {
                                if (!OpenMakeItem)
                                {
                                    // SelectEscapeBtn runs even when a world map popup is open;
                                    // the popup test below applies only when OpenMakeItem is set.
                                    worldMap.SelectEscapeBtn();
                                    return;
                                }
                                if (worldMap.bOpenPopup || worldMap.bOpenSmallPopup)
                                {
                                    return;
                                }
                                Input.ResetInputAxes();
                                PopupManager.instance.RemoveSmallPops();
                                ChangeUI2(UIState.MainLobby, true);
                            }
                        }
                    }
                    else if (State != UIState.MainLobby)
                    {
                        // Input is reset before the loading check, so while the load progress
                        // object is active the key is consumed and dropped.
                        Input.ResetInputAxes();
                        if (NetworkCS.instance.LoadProgress.activeInHierarchy)
                        {
                            return;
                        }
                        // Team management closes its sort panel first. With the character detail
                        // open, its grow info popup closes next, then the awaken skill popups are
                        // checked in the order 1, 4, 2, 0, 3: index 1 blocks Escape and the others
                        // are hidden one per press. With the pet detail open instead, 1, 4, 2 and
                        // 0 are checked. When nothing in an open detail matches, PopUI below runs.
                        if (State == UIState.TeamManagement)
                        {
                            NewTeamManagement teamManagement = UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>();
                            if (teamManagement.HeroSortObj.activeSelf)
                            {
                                teamManagement.CloseSortGradeKindBtn();
                                return;
                            }
                            if (UIStorageObject.CharactorDetail.activeInHierarchy)
                            {
                                NewCharactorDetail charactorDetail = UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>();
                                if (charactorDetail.GrowInfoPopup.activeSelf)
                                {
                                    // The grow info popup closes through the
                                    // PopupDictionaryGrowInfo on its GrowInfo child.
                                    charactorDetail.GrowInfoPopup.transform.FindChild("GrowInfo").GetComponent<PopupDictionaryGrowInfo>().CloseBtn();
                                    return;
                                }
                                if (charactorDetail.AwakenSkillPops[1].activeInHierarchy)
                                {
                                    return;
                                }
                                if (charactorDetail.AwakenSkillPops[4].activeInHierarchy)
                                {
                                    charactorDetail.AwakenSkillPops[4].SetActive(false);
                                    return;
                                }
                                if (charactorDetail.AwakenSkillPops[2].activeInHierarchy)
                                {
                                    charactorDetail.AwakenSkillPops[2].SetActive(false);
                                    return;
                                }
                                if (charactorDetail.AwakenSkillPops[0].activeInHierarchy)
                                {
                                    charactorDetail.AwakenSkillPops[0].SetActive(false);
                                    return;
                                }
                                if (charactorDetail.AwakenSkillPops[3].activeInHierarchy)
                                {
                                    charactorDetail.AwakenSkillPops[3].SetActive(false);
                                    return;
                                }
                            }
                            else if (UIStorageObject.PetDetail.activeInHierarchy)
                            {
                                PetDetail petDetail = UIStorageObject.PetDetail.GetComponent<PetDetail>();
                                if (petDetail.AwakenSkillPops[1].activeInHierarchy)
                                {
                                    return;
                                }
                                if (petDetail.AwakenSkillPops[4].activeInHierarchy)
                                {
                                    petDetail.AwakenSkillPops[4].SetActive(false);
                                    return;
                                }
                                if (petDetail.AwakenSkillPops[2].activeInHierarchy)
                                {
                                    petDetail.AwakenSkillPops[2].SetActive(false);
                                    return;
                                }
                                if (petDetail.AwakenSkillPops[0].activeInHierarchy)
                                {
                                    petDetail.AwakenSkillPops[0].SetActive(false);
                                    return;
                                }
                            }
                            else
                            {
                                // With neither detail panel open, team management goes back
                                // through its own button and PopUI is not called.
                                UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().SelectBackBtn();
                                return;
                            }
                        }
                        else
                        {
                            if (State == UIState.PowerUP)
                            {
                                // The power up screen is found by its scene name rather than
                                // through CurStateObject; with its sort panel closed, Escape falls
                                // through to PopUI.
                                NewPowerUPUI powerUpUI = GameObject.Find("New_PowerUp(Clone)").GetComponent<NewPowerUPUI>();
                                if (powerUpUI != null && powerUpUI.HeroSortObj.activeSelf)
                                {
                                    powerUpUI.CloseSortGradeKindBtn();
                                    return;
                                }
                            }
                            else
                            {
                                if (State == UIState.Awaken)
                                {
                                    // While the awaken effect plays, Escape either finishes it,
                                    // when SevenObjects[0] is active, or is ignored. An open
                                    // navigation popup closes next; otherwise PopUI runs.
                                    AwakenUI awakenUI = CurStateObject.GetComponent<AwakenUI>();
                                    if (awakenUI.EffectObject.activeInHierarchy)
                                    {
                                        if (awakenUI.SevenObjects[0].activeInHierarchy)
                                        {
                                            awakenUI.FinishBtn();
                                            return;
                                        }
                                        return;
                                    }
                                    else if (awakenUI.NaviPopup.activeInHierarchy)
                                    {
                                        awakenUI.NaviClose();
                                        return;
                                    }
                                }
                                else if (State == UIState.SuperAwaken)
                                {
                                    SuperAwakenUI superAwakenUI = CurStateObject.GetComponent<SuperAwakenUI>();
                                    // Any active play effect finishes the super awaken sequence;
                                    // null entries in the list are skipped. An open navigation
                                    // popup closes next, and otherwise PopUI runs.
                                    for (int m = 0; m < superAwakenUI.SuperAwakenPlayEffectObj.Count; m++)
                                    {
                                        if (!(superAwakenUI.SuperAwakenPlayEffectObj[m] == null) && superAwakenUI.SuperAwakenPlayEffectObj[m].activeInHierarchy)
                                        {
                                            superAwakenUI.FinishBtn();
                                            return;
                                        }
                                    }
                                    if (superAwakenUI.NaviPopup.activeInHierarchy)
                                    {
                                        superAwakenUI.NaviClose();
                                        return;
                                    }
                                }
                                else if (State == UIState.GuildLobby)
                                {
                                    // Guild lobby popups close one per press in this order: visit,
                                    // flag select, war reward, small, main. With none open, PopUI
                                    // runs.
                                    GuildUILobby guildLobby = CurStateObject.GetComponent<GuildUILobby>();
                                    if (guildLobby.GuildVisitPopup.activeInHierarchy)
                                    {
                                        guildLobby.CloseGuildVisitPopup();
                                        return;
                                    }
                                    if (guildLobby.bGuildFlagSelectPopupOpen)
                                    {
                                        guildLobby.HideFlagBtn();
                                        return;
                                    }
                                    if (guildLobby.bGuildWarRewardPopupOpen)
                                    {
                                        guildLobby.CloseGuildWarRewardPopup();
                                        return;
                                    }
                                    if (guildLobby.bGuildSmallPopupOpen)
                                    {
                                        guildLobby.CloseGuildSmallPopup();
                                        return;
                                    }
                                    if (guildLobby.bGuildPopupOpen)
                                    {
                                        guildLobby.CloseGuildPopup();
                                        return;
                                    }
                                }
                                else
                                {
                                    // These screens provide their own back action and return; a
                                    // screen not listed in this chain falls through to PopUI.
                                    if (State == UIState.Adventure || State == UIState.AwakenSpecialDungeonAdventure || State == UIState.SuperAwakenSpecialDungeonAdventure)
                                    {
                                        AdventureUI adventureUI = CurStateObject.GetComponent<AdventureUI>();
                                        // The lucky info panel closes first; a second press goes
                                        // back.
                                        if (adventureUI.b_showLuckyInfo)
                                        {
                                            adventureUI.SelectCloseLuckyInfo();
                                            return;
                                        }
                                        adventureUI.SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.Tower)
                                    {
                                        CurStateObject.GetComponent<TowerRenewalUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.TowerFortress)
                                    {
                                        CurStateObject.GetComponent<TowerFortressUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.EquipEX)
                                    {
                                        CurStateObject.GetComponent<EquipEXUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.SpecialDungeon)
                                    {
                                        CurStateObject.GetComponent<SpecialDungeonLobbyUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.DimensionStageReady)
                                    {
                                        CurStateObject.GetComponent<DimensionDungeonReadyUI>().SelectEscapeBtn();
                                        return;
                                    }
                                    else if (State == UIState.Shop)
                                    {
                                        CurStateObject.GetComponent<RenewalStoreUI>().SelectEscapeBtn();
                                        return;
                                    }
                                    else if (State == UIState.AwakeningEquipShop)
                                    {
                                        CurStateObject.GetComponent<AwakeningEquipShopUI>().SelectEscapeBtn();
                                        return;
                                    }
                                    else if (State == UIState.SkewedSpecialDungeonReady)
                                    {
                                        CurStateObject.GetComponent<SkewedDungeonSetting>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.ArenaMenu)
                                    {
                                        ArenaMenuUI arenaMenu = CurStateObject.GetComponent<ArenaMenuUI>();
                                        // The arena menu closes all its small popups in one press
                                        // before going back.
                                        if (arenaMenu.bSmallPopup)
                                        {
                                            arenaMenu.SelectCloseAllSmallPopup();
                                            return;
                                        }
                                        arenaMenu.SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.ArenaReady)
                                    {
                                        CurStateObject.GetComponent<ArenaReadyUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.MissionDaily)
                                    {
                                        CurStateObject.GetComponent<MissionDailyUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.MissionAchieve)
                                    {
                                        CurStateObject.GetComponent<MissionAchieveUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.GuildShop)
                                    {
                                        CurStateObject.GetComponent<GuildShopUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.EquipItemDecomposition)
                                    {
                                        CurStateObject.GetComponent<EquipItemDecompositionUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.Battle_Adventure || State == UIState.Battle_Pvp)
                                    {
                                        CurStateObject.GetComponent<NewBattleUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.VortexDungeonLobby)
                                    {
                                        CurStateObject.GetComponent<VortexDungeonLobbyUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.HeroPopularity)
                                    {
                                        CurStateObject.GetComponent<HeroPopularity>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.GrowthRoom)
                                    {
                                        CurStateObject.GetComponent<GrowthRoomUI>().SelectBackBtn();
                                        return;
                                    }
                                    else if (State == UIState.RealTimeArenaHeroSelect)
                                    {
                                        CurStateObject.GetComponent<RealTimeArenaHeroSelect>().SelectBackBtn();
                                        return;
                                    }
                                }
                            }
                        }
                        // PopUI is the default back action, reached by every non-lobby screen
                        // whose branch above did not return.
                        PopUI();
                    }
                    else
                    {
                        // On the main lobby, Escape first hides the hub popup, then opens the icon
                        // cabinet when bIconCabinet is false, and only when neither applies does
                        // it offer to exit. When MainLobbyObj or its LobbyUI is missing, the exit
                        // prompt comes straight away.
                        Input.ResetInputAxes();
                        if (State == UIState.MainLobby && MainLobbyObj != null)
                        {
                            LobbyUI lobbyUI = MainLobbyObj.GetComponent<LobbyUI>();
                            if (lobbyUI != null)
                            {
                                if (lobbyUI.Hubpopup.activeInHierarchy)
                                {
                                    lobbyUI.Hubpopup.SetActive(false);
                                    return;
                                }
                                if (!lobbyUI.bIconCabinet)
                                {
                                    lobbyUI.SelectIconCabinetBtn();
                                    return;
                                }
                            }
                        }
                        // No exit prompt is shown while bEventDungeonAgain is set; otherwise an
                        // OKCLRMOREGAME popup is made with ExitGame as its callback.
                        if (!ManagerCS.instance.bEventDungeonAgain)
                        {
                            PopupManager.instance.MakePopup(PopupType.OKCLRMOREGAME, SSLocalization.Format("managerCS", 5), ExitGame, null, default(Vector3), 3f, -1);
                        }
                    }
                }
            }
        }
        // A touch sets the timer to 3 and the same frame then adds deltaTime, so the tooltip hides
        // on the frame of any touch: 3 + 0.016 is over 3. Without a touch it hides once the
        // accumulated time passes 3 seconds, counted from whatever value it held when shown.
        if (BuyPopupInDictionaryToolTip != null)
        {
            if (UICamera.touchCount > 0)
            {
                BuyPopupInDictionaryToolTipTime = 3f;
            }
            BuyPopupInDictionaryToolTipTime += Time.deltaTime;
            if (BuyPopupInDictionaryToolTipTime > 3f)
            {
                BuyPopupInDictionaryToolTip.SetActive(false);
                BuyPopupInDictionaryToolTip = null;
            }
        }
        // Both potion counters advance only on frames that reach this point; the snapshot frame
        // and every Escape branch that returns skip them.
        HeroPotionTimer.CounterUpdate();
        PlayerPotionTimer.CounterUpdate();
    }

    /// <summary>
    /// Reply handler for the collections request. The reply is stored only if nothing was cached
    /// while it was in flight, so the first stored result is kept. Hero and pet data are rebuilt
    /// either way, redoing the work done when the snapshot was applied, now with collections
    /// available.
    /// </summary>
    void LoadHeroCollectionsDlg(ref string obj)
    {
        if (NetworkStorageCS.GetGetHeroCollections() == null)
            NetworkStorageCS.SetGetHeroCollections(JsonConvert.DeserializeObject<GetHeroCollectionsResultParameter>(obj));
        InitHeroData();
        InitPetData();
    }

    /// <summary>
    /// Reply handler for the daily connection check: it only parses and raises bCheckDailyConnect,
    /// leaving all UI work to CheckDailyConnectReceive on a later Update. A second reply arriving
    /// before that runs overwrites the first.
    /// </summary>
    void CheckDailyConnectDlg(ref string obj)
    {
        CheckDailyConnectResult = JsonConvert.DeserializeObject<CheckDailyConnectResultParameter>(obj);
        bCheckDailyConnect = true;
    }

    /// <summary>
    /// Opens the attendance board (the object the back key closes by the name "Attendance") when
    /// a reward is due: the returning or new player's board first, whose closing shows the daily
    /// board when that one has a reward too.
    /// </summary>
    void CheckDailyConnectReceive()
    {
        if (bCheckDailyConnect)
        {
            // The flag is lowered before the error check, so a failed reply is dropped rather than
            // retried.
            bCheckDailyConnect = false;
            CheckDailyConnectResultParameter data = CheckDailyConnectResult;
            // The board opens only when at least one of the three rewards is due; with none due,
            // nothing is created.
            if (NetworkCS.CheckNetworkError() && (data.ComeBackInfo.bTake || data.NewUserInfo.bTake || data.DailyInfo.bOkReward))
            {
                GameObject obj = Instantiate(Resmanager.Load("UI/Popup/Attendance", "prefab")) as GameObject;
                obj.name = "Attendance";
                AttendanceUI attendance = obj.GetComponent<AttendanceUI>();
                attendance.Init(data);
                // Example: ComeBackInfo.bTake false, NewUserInfo.bTake true and
                // DailyInfo.bOkReward true selects SetNewUser.
                if (data.ComeBackInfo.bTake)
                    attendance.SetComeBackUser();
                else if (data.NewUserInfo.bTake)
                    attendance.SetNewUser();
                else
                    attendance.SetAttendance();
            }
        }
    }
}
