/*
 * Drives screen changes for the main UI and keeps the data each screen needs. ChangeUI2 takes a
 * target UIState and does one of three things. It may restore a saved backup object, switch at
 * once through ChangeUI when cached data already exists, or send a server request. For a request,
 * a callback deserializes the JSON reply into a public result field and raises a matching bool
 * flag. A receive method later clears that flag, checks NetworkCS.CheckNetworkError, and only then
 * calls ChangeUI. Navigation history is kept on the PreState stack, and lobby data is shared with
 * ManagerCS through the GetEnterLobby property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;

using System;
using ServerCommon.HeroAcensions;
using ServerCommon.WorldArena;
using ArenaTournament = ServerCommon.ArenaTournament;
using Attendance = ServerCommon.Attendance;
using BossRaid = ServerCommon.BossRaid;
using Costume = ServerCommon.Costume;
using DefenseWorld = ServerCommon.DefenseWorld;
using GrowthRoom = ServerCommon.GrowthRoom;
using Guild = ServerCommon.Guild;
using GuildConquest = ServerCommon.GuildConquest;
using Jewels = ServerCommon.Jewels;
using RealTimeArena = ServerCommon.RealTimeArena;
using TowerRush = ServerCommon.TowerRush;
using VortexDungeon = ServerCommon.VortexDungeon;
using WorldArena = ServerCommon.WorldArena;
using WorldGuildWar = ServerCommon.WorldGuildWar;

public partial class UIController : MonoBehaviour
{
    public MonoBehaviour SceneChanger;

    public List<HeroCompanion> nReUpdateheroes = new List<HeroCompanion>();
    public List<int> RecruitList = new List<int>();
    public int RemainCount = 0;

    bool bGetPlayerFinaceSuccess = false;

    bool IsTestMode = false;
    
    public GetHeroListResultParameter GetHeroList = new GetHeroListResultParameter();
    /// <summary>
    /// State is the screen now shown. In the backup-restore path of ChangeUI2 it is overwritten
    /// only after the old value has been pushed onto PreState.
    /// </summary>
    public UIState State;
    public UIState LastState;
    public bool IsDivide = false;
    /// <summary>
    /// This stack holds previous screens for back navigation. ChangeUI2 pushes State onto it unless
    /// the call is a pop or bDivideReserve is set, and going to MainLobby empties it.
    /// </summary>
    public Stack<UIState> PreState = new Stack<UIState>();

    public GameObject CurStateObject;
    public GameObject TitleObject;
    public UIFinaceController _FinaceObject;

    /// <summary>
    /// These flags pair with the result fields below. A callback sets its flag after storing the
    /// reply, and the matching receive method clears the flag before checking for a network error,
    /// so each stored reply causes at most one screen change.
    /// </summary>
    bool bEnterHeroMixMode = false;
    bool bTeamManagementReceive = false;
    bool bEnterAdventureMode = false;
    bool bEnterAdventureMode2 = false;
    bool bEnterFriendManagerReceive = false;
    bool bGetGameFriendDominionReceive = false;
    bool bGetHelperList = false;
    bool bGetHelperListAwakenSpecialDungeon = false;
    bool bGetMissionDailyList = false;
    bool bGetMissionAchieveList = false;
    bool bEnterShop = false;
    bool bEnterCollection = false;
    bool bGetItemList = false;
    bool bGetMaterialList = false;
    bool bGetHeroMaterialList = false;
    bool bRuneList = false;
    bool bEnterWorldArena = false;
    bool bEnterTower = false;
	bool bEnterTowerFortress = false;
    bool bEnterDefenseWorld = false;
    bool bEnterDefenseWorld2 = false;
    bool bGetAttendanceInfo = false;
    bool bGetRecommenderGuild = false;
    bool bGetMyGuildInfoResult = false;
    bool bEnterGuildRaidWorldResult = false;
    bool bReadyGuildRaidCombatResult = false;
    bool bEnterGuildWarLobbyResult = false;
    bool bEnterGuildTreasureHunterResult = false;
    bool bGrowthRoom_EnterResult = false;
    
    bool bVortexDungeon_GetRemainEnterCountResult = false;
    public VortexDangeonLobbyUI.VortexDangeonLobbyDataInfo VortexDangeonLobbyDataInfoResult;

    bool bEnterSpecialDungeonModeResult = false;
    bool bEnterAwakenSpecialDungeonModeAdventureResult = false;
    bool bEnterSuperAwakenSpecialDungeonModeAdventureResult = false;
    bool bChooseFirstHero = false;
    bool bCostume_EnterShopResult = false;
    bool bBossRaid_GetBossRaidSeasonInfoResult = false;
    bool bBossRaid_GetBossRaidFinanceResult = false;
    bool bBossRaid_EnterBossRaidResult = false;
    bool bBossRaid_EnterBossRaidShopResult = false;
    bool bAwakeningEquip_EnterShopResult = false;
    bool bGetShopCashProductDlg = false;
    bool bGetHeroEvaluation = false;
    bool bGetGuildCoinShopResult = false;
    bool bRealTimeArenaEnter = false;
    bool bRealTimeArenaEnterShop = false;
    public bool bTeamManagementBackKeyNetworkCheck = false;

    /// <summary>
    /// TmpGetEnterLobby, TempGetShopCashProduct and tempGetHeroEvaluationList are private holding
    /// fields for replies. No code in this part reads them.
    /// </summary>
    EnterLobbyContext TmpGetEnterLobby = null;
    ServerCommon.RenewShop.GetShopCashProudctResult TempGetShopCashProduct = null;
    GetHeroEvaluationListResultParameter tempGetHeroEvaluationList = null;
    public bool bSortHero = false;


    /// <summary>
    /// This property reads and writes ManagerCS.instance directly, so lobby data outlives this
    /// component and is shared with other code. ChangeUI2 reads newHCBookCnt from it, and the boss
    /// raid entry reads the nickname and level from it, so it must be non-null by then.
    /// </summary>
    public EnterLobbyContext GetEnterLobby { get { return ManagerCS.instance.GetEnterLobby; } set { ManagerCS.instance.GetEnterLobby = value; } }
    public EnterFriendManagerResultParameter EnterFriendManagerResult = null;
    public GetPlayerLobbyInfoResultParameter GetPlayerLobbyInfo = null;
    public GetGameFriendDominionResultParameter GetGameFriendDominionResult = null;

    public SearchUserResultParameter SearchUser = null;
    public GetMissionListResultParameter GetMissionDailyList = null;
    public GetMissionListByCategoryResultParameter GetMissionAchieveList = null;

    public GetFriendsHeroListResultParameter GetFriendsHeroList = null;
    public EnterShopResultParameter GetEnterShop = new EnterShopResultParameter();
    public GetMessageBoxContentsResultParameter PostBoxMessage = null;
    public WorldArena.WorldArena_EnterResultParameter WorldArena_EnterResult = null;

	/// <summary>
	/// A non-null value acts as a cache for both the Tower and TowerFortress states. Fetching it
	/// for either screen lets the other switch without a request.
	/// </summary>
	public TowerRush.EnterTowerRushWorldV2ResultParameter EnterTowerRushWorldV2Result = null;
	public DefenseWorld.EnterDefenseWorldResultParameter EnterDefenseWorldResult = null;

    public Attendance.GetAttendanceInfoResultParameter GetAttendanceInfoResult = null;
    public Guild.GetRecommenderGuildResultParameter GetRecommenderGuildResult = null;
    public Guild.GetMyGuildInfoResultParameter GetMyGuildInfoResult = null;

    public GuildConquest.EnterGuildRaidWorldResultParameter EnterGuildRaidWorldResult = null;
    public GuildConquest.ReadyGuildRaidCombatResultParameter ReadyGuildRaidCombatResult = null;

    public WorldGuildWar.WGW_EnterGuildWarLobbyResultParameter EnterGuildWarLobbyResult = null;
    public Guild.GuildTreasureHunter_EnterModeResultParameter EnterGuildTreasureHunterResult = null;

    public GrowthRoom.GrowthRoom_EnterResultParameter GrowthRoom_EnterResult = null;

    public VortexDungeon.VortexDungeon_GetRemainEnterCountResultParameter VortexDungeon_GetRemainEnterCountResult = null;

    /// <summary>
    /// ChangeUI2 checks this field against null to decide whether the awakened and super-awakened
    /// adventure screens must first ask for dungeon mode data.
    /// </summary>
    public EnterSpecialDungeonModeResultParameter EnterSpecialDungeonModeResult = null;
    public ChooseFirstHeroResultParameter ChooseFirstHeroResult = null;

    public Costume.Costume_EnterShopResultParameter Costume_EnterShopResult = null;

    /// <summary>
    /// When this is still null, the boss raid entry path asks for season info before the ready
    /// screen is shown.
    /// </summary>
    public BossRaid.BossRaid_GetBossRaidSeasonInfoResultParameter BossRaid_GetBossRaidSeasonInfoResult = null;
    public BossRaid.BossRaid_GetBossRaidFinanceResultParameter BossRaid_GetBossRaidFinanceResult = null;
    public BossRaid.BossRaid_EnterBossRaidResultParameter BossRaid_EnterBossRaidResult = null;
    public BossRaid.BossRaid_EnterBossRaidShopResultParameter BossRaid_EnterBossRaidShopResult = null;

    public AwakeningEquip_EnterShopResultParameter AwakeningEquip_EnterShopResult = null;
    public HeroAscension_GetPlanListResultParameter heroMixListSettingResult = null;
    public Guild.GetGuildCoinShopResultParameter GetGuildCoinShopResult = null;
    public RealTimeArena.RealTimeArena_EnterModeResultParameter RealTimeArena_EnterModeResult = null;
    public RealTimeArena.RealTimeArena_EnterShopResultParameter RealTimeArena_EnterShopResult = null;

    public DateTime ReceivedWorldArenaTimer;
    public DateTime ReceivedTowerTimer;
    public DateTime ReceivedDefenseTimer;

    public RenewalStoreUI.eStoreTabType ReserveMenu = RenewalStoreUI.eStoreTabType.cash;
    public TeamManagementState TeamMenu;

    public float BufScrollKakaoFriend = 0f;
    public float BufScrollGameFriend = 0f;
    public float BufScrollRequestFriend = 0f;
    public float BufScrollFindFriend = 0f;

    public int CurrentSelectIdx = -1;
    public long CurrentSelectUIdx = 0;

    public int CurrentSuperAwakeningSelectIdx = -1;
    public long CurrentSuperAwakeningSelectManIdx = 0;

    public int CurrentSelectPetIdx = -1;
    public long CurrentSelectPetUIdx = 0;

    public List<TeamSquadParameter> teamManagementBeforeTeamSquad = new List<TeamSquadParameter>();

    public int teamManagementBeforeUsingTeamIdx = -1;

    public List<long> lockHeroList = new List<long>();

    public TeamBuffInfo CharacterDetailsToHeroTeamBuff = new TeamBuffInfo();

    List<object> ReentryLimitUIDataObj = new List<object>();

    [HideInInspector]
    public int iFriendLobbyBackState = 0;

    bool IsPop = false;

    #region 영웅 조합 관련
    public UIController.HeroMixMainInfo HeroMix_MainHeroInfo;
    #endregion

    #region 영혼(던전) 관련 - 마지막 모드

    public SpecialDungeonLobbyUI.eDungeonType SpecialDungeonType =
        SpecialDungeonLobbyUI.eDungeonType.Awaken;
    #endregion

    #region 보스레이드 관련
    /// <summary>
    /// Three hero slots for the boss raid, all starting at 0.
    /// </summary>
    public long[] BossRaidmanidxs = new long[3] { 0, 0, 0 };
    /// <summary>
    /// BossRaid_EnterBossRaidReceive fills in accidx, nickname and level here after a successful
    /// entry reply.
    /// </summary>
    public BossRaidUser BossRaidUIUserData = new BossRaidUser();
    #endregion

    // 채팅 관련
    public GameObject ChatModule;

    #region 길드 타워
    public GuildTowerUIMoveInfo GuildTowerUIMoveData = new GuildTowerUIMoveInfo();
    #endregion

    private int HeroTableMaxIdx = -1;


    public float GetEnterLobbyTime = 0f;
    public long GetFinaceTime = 0;
    public long LastSelectedIconUidx = 0;
    
    /// <summary>
    /// These arrays hold five hero slots, and the pet arrays below hold one slot. Both sizes are
    /// set at construction and never change in this code.
    /// </summary>
    public ServerCommon.HeroCompanion[] TeamBuffSetHeroCompanions = new ServerCommon.HeroCompanion[5];

    public bool BackBtnHold = true;
    public bool TopUIBtnHold = false;

    public delegatePopupMessage changedlg;

    public bool bDivideReserve = false;
    public int DivideIdx1 = -1;
    public int DivideIdx2 = -1;
    public bool OpenMakeItem = false;
    public bool OpenGuildNotice = false;

    /// <summary>
    /// Restoring a screen takes two steps. While isBackUP is set, the next ChangeUI2 call turns it
    /// into isBackUP2. A later call whose target equals BackUpState then rebuilds the screen from
    /// BackUPObject instead of going to the server.
    /// </summary>
    bool isBackUP = false;
    bool isBackUP2 = false;

    /// <summary>
    /// This is the state and object that the isBackUP2 path restores. BackUPObject is destroyed
    /// once it has been copied, so each backup can be restored only once.
    /// </summary>
    UIState BackUpState;
    GameObject BackUPObject;
    string BackUPScript = string.Empty;

    bool bReserveHiveLogin = false;
    public bool bSelectPrevPVPListBtn = false;

    public eMissionDailyTab MissionDailyChangeState;
    public eMissionAchieveTab MissionAchieveChangeState;

    public bool bReCompositionFusion = false;       // 영웅 오마주 여부 판정 부울 값
    public int nReCompositionResultHeroIdx = 0;     // 파티 수정 대상 영웅 테이블 인댁스
    public long lReCompositionResultManIdx = 0;     // 파티 수정 대상 영웅 배출 인댁스

    public GameObject MainLobbyObj = null;
    public GameObject TopUIObject = null;

    public EquipCraftingPlanDetailDesc MakeItemPlanDesc = null;

    public bool bCharactorDetailToCostume = false;

    public bool bDetailEntryEquip = false;

    /// <summary>
    /// 상세 정보창을 도감 툴팁에서 호출하여 상세정보에서 구매 후 뒤로 갔을때 호출되는 툴팁. 필요할때 세팅해서 사용
    /// </summary>
    public GameObject BuyPopupInDictionaryToolTip = null;
    public float BuyPopupInDictionaryToolTipTime = 0;

    #region 퀘스트 가이드 미션 관련
    public int nCurQuestGuideMidx = 0;
    #endregion

    #region 보스레이드
    public BossRaid.BossRaid_DirectJoinPartyResultParameter BossRaid_DirectJoinPartyResult = null;
    public BossRaid.BossRaid_CreateRaidPartyResultParameter BossRaid_CreateRaidPartyResult = null;
    public BossRaid.BossRaid_QuickJoinPartyResultParameter BossRaid_QuickJoinPartyResult = null;
    public bool bBossRaidKicked = false;
    #endregion

    public bool bBossRaidCharaterDetailsOpen = false;
    public int nBossRaidCharaterDetailsShopIdx = 0;

    public bool bBuyAwakenMaterial = false;

    #region 아레나 각성/재정비 구입 관련
    float fAwakeningTickTime = 0f;
    public bool bArenaDefenseSetAutoSkill = false;
    public bool bArenaChallengeBattle = false;
    public bool bArenaRevengeBattle = false;
    #endregion

    public UIStorage UIStorageObject;

    public bool bArenaEquip = false;
    public bool bCharacterDetail = false;
    public bool bPetDetail = false;

    public bool bCallMyGuildInfoProtocol = false;

    /// <summary>
    /// This is set only when the boss raid entry reply arrives before any season info is stored. It
    /// lets the season reply be told apart from a request made from the raid menu.
    /// </summary>
    bool bBossRaidReadyUI = false;
    public long DetailmanIdx = 0; // 오마주에서 사용하기 위해 Detail화면 호출될때 마다 메인덱스를 넣어줌
    public long DetailPetManIdx = 0; // 펫 오마주에서 사용하기 위해 Detail화면 호출될때 마다 메인덱스를 넣어줌

    public CountRef HeroAwakenSkillSaleTimer = null;

    #region 첫 플레이 이벤트
    public CountRef specialMonthHeroTimer = new CountRef();
    public bool bSpecialHeroMonthTimeEnd = false;
    #endregion

    #region 펫 합성 관련
    public PetFusionState PetFusionState = PetFusionState.First;
    #endregion

    #region 보스 레이드 팀 셋팅 관련
    public ServerCommon.HeroCompanion[] ArenaDefenseSetHeroCompanions = new HeroCompanion[5];
    public ServerCommon.Pets.PetCompanion[] ArenaDefenseSetPetCompanions = new ServerCommon.Pets.PetCompanion[1];
    public BossRaidTeamSetting.eStorageSectionState BossRaidTeamSettingStorageState = BossRaidTeamSetting.eStorageSectionState.Normal;
    #endregion

    #region 아레나 스킬창 관련
    public List<HeroCompanion> ArenaDefenseSetAutoSkillCompanionList = new List<HeroCompanion>();
    #endregion

    #region 아레나 스킬창 관련
    public ServerCommon.HeroCompanion[] ArenaAttackSetHeroCompanions = new ServerCommon.HeroCompanion[5];
    public ServerCommon.Pets.PetCompanion[] ArenaAttackSetPetCompanions = new ServerCommon.Pets.PetCompanion[1];
    public WorldArena.WorldArenaTeamExtInfo ArenaAttackSetAutoSkillInfos = new WorldArena.WorldArenaTeamExtInfo();
    #endregion

    #region 아레나 전투준비 데이터
    public WorldArenaReadyData ArenaReadyBattleEnemyData = new WorldArenaReadyData();
    public WorldArenaReadyData ArenaReadyBattleMyData = new WorldArenaReadyData();
    #endregion

    #region 아레나 장비창 관련
    public List<HeroCompanion> ArenaEquipExHeroList = new List<HeroCompanion>();
    #endregion

    #region 팀 교체 처리 변수 선언
    public bool bChangeHeroSquad = false;
    public bool bChangePetSquad = false;
    #endregion

    public bool bSortDirection = false;//true = 내림차순, false = 오름차순
    public int SelectSortHeroGrade = 0;

    public bool bSortPetDirection = false;//true = 내림차순, false = 오름차순

    public CountRef HeroPotionTimer = new CountRef();

    public CountRef PlayerPotionTimer = new CountRef();

    #region 우편함 관련 선언
    public ePostBoxState PostBoxState = ePostBoxState.None;
    public long PrevPostBoxManidx = 0;
    #endregion

    #region 타워 산맥 관련
    public TowerCategory TowerFortressCategory = TowerCategory.Category_1;
    public int TowerFortressLevel = 1;
    #endregion

    ArenaTournament.ArenaTournamentEnterResultParameter EnterArenaTournamentInfo = null;
    bool bEnterArenaTournament = false;

    public bool bBeforePopupIsRuneChange = false;

    public AdventureUI.AdventureType AdventureUIType = AdventureUI.AdventureType.Adventure;

    #region 보석 방 이동 관련
    public Jewels.JewelPrime SelectedJewel = null;
    public JewelEnchantUI.eTabType JewelEnchantTabType = JewelEnchantUI.eTabType.Enchant;
    #endregion

    #region 장비 EX 관련
    public EquipMenu EquipExStartingTab = EquipMenu.EQUIP;
    public bool bSaveEquipment = false;
    public EquipEXUI.SaveEquipmentInfo SaveEquipment = new EquipEXUI.SaveEquipmentInfo();
    #endregion

    #region 우편함 관련 선언
    bool bPostBoxReceive = false;
    #endregion

    bool bCheckDailyConnect = false;
    CheckDailyConnectResultParameter CheckDailyConnectResult = null;

    #region 룬창 처리 변수
    public UIState RuneChangeState = UIState.RuneFusion;
    public List<long> nRuneList = new List<long>();
    #endregion

    [HideInInspector]
    public bool bShowCostumePackageHelp = false;

    #region 채팅 관련
    bool bChatLogin = false;
    #endregion

    bool bMakeNickNameResult = false;
    MakeNickNameResultParameter MakeNickNameResult = null;

    private void Awake()
    {
        // The track is started only when the BGM object's name is not already the main UI track.
        // Coming back to this scene with that track playing therefore does not restart it.
        if (SoundBGM.instance.name != "UIBGM_Main_UI")
        {
            SoundBGM.instance.Play("UIBGM_Main_UI");
        }

        // Reaching this scene ends the AutoCombat and ScenarioMode tutorials by resetting the
        // current tutorial to None. Any other tutorial in progress is left as it is.
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.AutoCombat ||
            TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.ScenarioMode)
        {
            TutorialManager.instance.CurrentTutorial = ServerCommon.Tutorials.TutorialID.None;
        }

        ManagerCS.instance.IsBasicTutorial = false;
        // Both event timers are set to the current local time plus
        // GameConstraints.FirstEventShowPerMin minutes, counted from this Awake.
        ManagerCS.instance.EventCashTimer = DateTime.Now.AddMinutes(GameConstraints.FirstEventShowPerMin);
        ManagerCS.instance.GuarrilaCashTimer = DateTime.Now.AddMinutes(GameConstraints.FirstEventShowPerMin);

        // GameObject.Find looks the object up by name. The scene must contain an active object
        // called "UIStorage" that has a UIStorage component; otherwise Find returns null and
        // GetComponent throws a NullReferenceException.
        UIStorageObject = GameObject.Find("UIStorage").GetComponent<UIStorage>();

        // The timers are built again even though the field initializers already made them, so
        // every Awake starts with fresh counters.
        HeroPotionTimer = new CountRef();
        PlayerPotionTimer = new CountRef();
    }

    void OnApplicationPause(bool _isPause)
    {
        // When the app resumes, Time.timeScale is set back to 1 no matter what value it had before
        // the pause. Pausing leaves it unchanged.
        if(_isPause == false)
        {
            Time.timeScale = 1f;
        }
    }

    //(방식 : 하나로 통합)
    public void ChangeUI2(UIState _state, bool pop = false)
    {
        // Any switch to EquipEX is blocked until the Equip tutorial is done. In that case the
        // tutorial starts and the method returns before IsPop, State or any request is touched.
        if (_state == UIState.EquipEX)
        {
            if (TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.Equip) == false)
            {
                TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.Equip, null);
                return;
            }
        }

        // IsPop is stored first because the backup path below reads it. True means the call is a
        // back navigation, so the current state must not be pushed onto PreState.
        IsPop = pop;
        Debug.Log("ChangeUI2 : " + _state);

        // obj carries the request arguments in order. Cases that add nothing pass null instead of
        // this list.
        List<object> obj = new List<object>();

        // Restore path: this runs only when the previous call armed isBackUP2 and the target is
        // the state that was backed up. It returns before the switch, so no request is sent.
        if(isBackUP2 && _state == BackUpState)
        {
            isBackUP2 = false;

            // With bDivideReserve set, the stack is left alone and IsPop keeps the value given by
            // the caller.
            if(bDivideReserve == false)
            {
                if (IsPop == false)
                {
                    PreState.Push(State);
                }
                else
                {
                    // IsPop is cleared after a pop so that the next forward call pushes again.
                    IsPop = false;
                }
            }
                  
            State = _state;

            // StartCoroutine runs DestroyObj up to its first yield before the clone below is made,
            // so that first part always runs ahead of the new screen object.
            StartCoroutine(DestroyObj());
            // Instantiate adds "(Clone)" to the source name. Stripping it from the saved object
            // first stops the suffix from piling up: "Lobby(Clone)" becomes "Lobby", and the copy
            // is named "Lobby(Clone)" rather than "Lobby(Clone)(Clone)".
            BackUPObject.name = BackUPObject.name.Replace("(Clone)", string.Empty);
            // The copy becomes the current screen, and TopUIObject must be non-null because the
            // next lines move it.
            CurStateObject = Instantiate(BackUPObject) as GameObject;
            CurStateObject.SetActive(true);
            TopUIObject.transform.localPosition = new Vector3(0f, -32f, 0f);
            Destroy(BackUPObject);
            return;
        }

        // This is the first step of the restore hand-off. An armed isBackUP is turned into
        // isBackUP2 on this call, and the switch below still runs normally for this target.
        if (isBackUP)
        {
            isBackUP = false;
            isBackUP2 = true;
        }


        // Each case either sends a request whose callback stores the reply, or switches at once
        // through ChangeUI when cached data exists. States with no case go straight to ChangeUI.
        switch (_state)
        {
            case UIState.WorldMap:
                // WorldMap and AdventureDirect send the same request with the same single
                // argument, true. They differ only in the callback that receives the reply.
                obj.Add(true);
                NetworkCS.instance.Connect(PacketType.EnterAdventureModeRequestParameter, obj, EnterAdventrueDlg);
                break;
            case UIState.AdventureDirect:
                obj.Add(true);
                NetworkCS.instance.Connect(PacketType.EnterAdventureModeRequestParameter, obj, EnterAdventrueDlg2);
                break;
            case UIState.FriendManagement:
                NetworkCS.instance.Connect(PacketType.EnterFriendManagerRequestParameter, null, EnterFriendManagerDlg);
                break;
            case UIState.MainLobby:
                // Going to the main lobby resets IsPop and wipes the history. If the lobby object
                // still exists, the screen switches locally. Otherwise a full lobby-entry request
                // is sent through NetworkConnection.NetCommand rather than NetworkCS.Connect.
                IsPop = false;
                PreState.Clear();

                if (MainLobbyObj != null)
                {
                    ChangeUI(UIState.MainLobby);
                }
                else
                {
                    obj.Add(true);
                    NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, obj, GetPlayerFinaceDlg);
                }
                break;
            case UIState.Dictionary:
                obj.Add(false);
                // The single argument is false. The fourth argument is true only when the lobby
                // data reports newHCBookCnt as 0.
                NetworkCS.instance.Connect(PacketType.GetHeroCollectionsRequestParameter, obj, GetCollectionsDlg, GetEnterLobby.newHCBookCnt == 0 ? true : false);
                break;
            case UIState.Adventure:
                NetworkCS.instance.Connect(PacketType.GetHelperListRequestParameter, null, GetHelperListDlg);
                break;
            // DefenseLobby and DefenseWorld share one request and differ only in their callback.
            case UIState.DefenseLobby:
                NetworkCS.instance.Connect(PacketType.EnterDefenseWorldRequestParameter, null, EnterDefenseWorldDlg);
                break;
            case UIState.DefenseWorld:
                NetworkCS.instance.Connect(PacketType.EnterDefenseWorldRequestParameter, null, EnterDefenseWorldDlg2);
                break;
            case UIState.DICE:
                NetworkCS.instance.Connect(PacketType.GetAttendanceInfoRequestParameter, null, DiceDlg);
                break;
            case UIState.GuildLobby:
                NetworkCS.instance.Connect(PacketType.GetMyGuildInfoRequestParameter, null, GetMyGuildInfoDlg);
                break;
            case UIState.GuildWarLobby:
                NetworkCS.instance.Connect(PacketType.WGW_EnterGuildWarLobbyRequestParameter, null, EnterGuildWarLobbyDlg);
                break;
            case UIState.GuildTreasureHunter:
                NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_EnterModeRequestParameter, null, EnterGuildTreasureHunterDlg);
                break;
            case UIState.CostumeStore:
                NetworkCS.instance.Connect(PacketType.Costume_EnterShopRequestParameter, null, Costume_EnterShopDlg);
                break;
            case UIState.AwakeningEquipShop:
                NetworkCS.instance.Connect(PacketType.AwakeningEquip_EnterShopRequestParameter, null, AwakeningEquip_EnterShopDlg);
                break;
            case UIState.BossRaidMenu:
                NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, null, BossRaid_GetBossRaidSeasonInfoDlg);
                break;
            case UIState.BossRaidReady:
                NetworkCS.instance.Connect(PacketType.BossRaid_EnterBossRaidRequestParameter, null, BossRaid_EnterBossRaidDlg);
                break;
            case UIState.BossRaidStore:
                NetworkCS.instance.Connect(PacketType.BossRaid_EnterBossRaidShopRequestParameter, null, BossRaid_EnterBossRaidShopDlg);
                break;
            case UIState.BossRaidParty:
                NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidFinanceRequestParameter, null, BossRaid_GetBossRaidFinanceDlg);
                break;
            case UIState.ArenaMenu:
                NetworkCS.instance.Connect(PacketType.WorldArena_EnterRequestParameter, null, EnterWorldArenaDlg);
                break;
            case UIState.HeroMix:
                NetworkCS.instance.Connect(PacketType.HeroAscension_GetPlanListRequestParameter, null, ListDlg);
                break;
            case UIState.HeroPopularity:
                // Hero popularity is fetched once. After ManagerCS marks its data as initialized,
                // later visits switch without a request.
                if(ManagerCS.instance.bInitHeroPopularityData == false)
                {
                    NetworkCS.instance.Connect(PacketType.GetHeroEvaluationListRequestParameter, null, GetHeroEvaluationDlg);
                }
                else
                {
                    ChangeUI(UIState.HeroPopularity);
                }
                break;
            case UIState.MissionDaily:
                NetworkCS.instance.Connect(PacketType.GetMissionListRequestParameter, null, GetMissionDailyListDlg);
                break;
            case UIState.MissionAchieve:
                // The achievement list is requested by category, with
                // MissionJournalCategory.Achievement as the only argument.
                obj.Add(MissionJournalCategory.Achievement);
                NetworkCS.instance.Connect(PacketType.GetMissionListByCategoryRequestParameter, obj, GetMissionAchieveListDlg);
                break;
            case UIState.GuildShop:
                NetworkCS.instance.Connect(PacketType.GetGuildCoinShopRequestParameter, null, GetGuildCoinShopDlg);
                break;
            case UIState.ArenaTournament:
                NetworkCS.instance.Connect(PacketType.ArenaTournamentEnterRequestParameter, null, GetEnterArenaTournamentDlg);
                break;
            case UIState.Tower:
                // A cached tower reply is reused. Because Tower and TowerFortress check the same
                // field, visiting either one fills it for both.
                if (EnterTowerRushWorldV2Result == null)
                {
                    NetworkCS.instance.Connect(PacketType.EnterTowerRushWorldV2RequestParameter, null, EnterTowerDlg);
                }
                else
                {
                    ChangeUI(UIState.Tower);
                }
                break;
            case UIState.TowerFortress:
                if(EnterTowerRushWorldV2Result == null)
                {
                    NetworkCS.instance.Connect(PacketType.EnterTowerRushWorldV2RequestParameter, null, EnterTowerFortressDlg);
                }
                else
                {
                    ChangeUI(UIState.TowerFortress);
                }
                break;
            case UIState.SpecialDungeon:
                NetworkCS.instance.Connect(PacketType.EnterSpecialDungeonModeRequestParameter, null, EnterSpecialDungeonModeDlg);
                break;
            case UIState.AwakenSpecialDungeonAdventure:
                // This state always sends a request. Without dungeon mode data it asks for that
                // first; with it, it asks for the helper list. This differs from the
                // super-awakened case below, which switches at once when the data is cached.
                if (EnterSpecialDungeonModeResult == null)
                {
                    NetworkCS.instance.Connect(PacketType.EnterSpecialDungeonModeRequestParameter, null, EnterAwakenSpecialDungeonModeAdventureDlg);
                }
                else
                {
                    NetworkCS.instance.Connect(PacketType.GetHelperListRequestParameter, null, GetHelperListAwakenSpecialDungeonDlg);
                }
                break;
            case UIState.SuperAwakenSpecialDungeonAdventure:
                if (EnterSpecialDungeonModeResult == null)
                {
                    NetworkCS.instance.Connect(PacketType.EnterSpecialDungeonModeRequestParameter, null, EnterSuperAwakenSpecialDungeonModeAdventureDlg);
                }
                else
                {
                    ChangeUI(UIState.SuperAwakenSpecialDungeonAdventure);
                }
                break;
            case UIState.GuildTower:
                // Both guild tower requests send the current guild index from NetworkCS.iGuildIdx
                // as their only argument.
                obj.Add(NetworkCS.iGuildIdx);
                NetworkCS.instance.Connect(PacketType.EnterGuildRaidWorldRequestParameter, obj, EnterGuildRaidWorldDlg);
                break;
            case UIState.GuildTowerBattle:
                obj.Add(NetworkCS.iGuildIdx);
                NetworkCS.instance.Connect(PacketType.ReadyGuildRaidCombatRequestParameter, obj, ReadyGuildRaidCombatDlg);
                break;
            case UIState.GrowthRoom:
                NetworkCS.instance.Connect(PacketType.GrowthRoom_EnterRequestParameter, null, GrowthRoom_EnterRequestDlg);
                break;
            case UIState.VortexDungeonLobby:
                NetworkCS.instance.Connect(PacketType.VortexDungeon_GetRemainEnterCountRequestParameter, null, VortexDungeon_GetRemainEnterCountRequestDlg);
                break;
            case UIState.Shop:
                // The shop uses a ManagerCS flag as its cache. On the first visit the market type
                // is sent as an int through NetCommand.
                if(ManagerCS.instance.bInitShopCashProductResult)
                {
                    ChangeUI(UIState.Shop);
                }
                else
                {
                    obj.Add((int)ApplicationData.MarketType);

                    NetworkConnection.instance.NetCommand(PacketType.GetShopCashProductRequest, obj, GetShopCashProductDlg);
                }
                break;
            case UIState.RealTimeArena:
                NetworkCS.instance.Connect(PacketType.RealTimeArena_EnterModeRequestParameter, null, RealTimeArenaEnterDlg);
                break;
            case UIState.RealTimeArenaStore:
                NetworkCS.instance.Connect(PacketType.RealTimeArena_EnterShopRequestParameter, null, RealTimeArenaEnterStoreDlg);
                break;
            default:
                ChangeUI(_state);
                break;
        }
    }

    /// <summary>
    /// This callback only stores the reply and raises the flag. The screen change is left to
    /// UpdateEnterArenaTournament.
    /// </summary>
    void GetEnterArenaTournamentDlg(ref string p)
    {
        EnterArenaTournamentInfo = JsonConvert.DeserializeObject<ArenaTournament.ArenaTournamentEnterResultParameter>(p);
        bEnterArenaTournament = true;
    }

    /// <summary>
    /// Unlike the other receive methods, this one also needs a non-null result. A reply whose JSON
    /// is the literal null deserializes to null and leaves the screen unchanged, though the flag is
    /// still cleared.
    /// </summary>
    void UpdateEnterArenaTournament()
    {
        if (bEnterArenaTournament)
        {
            bEnterArenaTournament = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                if (EnterArenaTournamentInfo != null)
                {
                    ChangeUI(UIState.ArenaTournament);
                }
            }
        }
    }

    /// <summary>
    /// This is the receiver for ListDlg. It opens HeroMix only when the stored plan-list reply came
    /// back without a network error.
    /// </summary>
    void Receive_EnterHeroAscension()
    {
        if (bEnterHeroMixMode)
        {
            bEnterHeroMixMode = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                ChangeUI(UIState.HeroMix);
            }
        }
    }

    /// <summary>
    /// The plan list is stored in heroMixListSettingResult before the flag is raised, so the
    /// receiver never sees the flag without data.
    /// </summary>
    void ListDlg(ref string p)
    {
        heroMixListSettingResult = JsonConvert.DeserializeObject<HeroAscension_GetPlanListResultParameter>(p);
        bEnterHeroMixMode = true;    
    }

    /// <summary>
    /// This callback pairs with BossRaid_EnterBossRaidShopReceive through
    /// bBossRaid_EnterBossRaidShopResult.
    /// </summary>
    void BossRaid_EnterBossRaidShopDlg(ref string obj)
    {
        BossRaid_EnterBossRaidShopResult = JsonConvert.DeserializeObject<BossRaid.BossRaid_EnterBossRaidShopResultParameter>(obj);
        bBossRaid_EnterBossRaidShopResult = true;
    }

    /// <summary>
    /// The flag is cleared before the error check, so a failed reply is dropped and not retried.
    /// </summary>
    void BossRaid_EnterBossRaidShopReceive()
    {
        if (bBossRaid_EnterBossRaidShopResult)
        {
            bBossRaid_EnterBossRaidShopResult = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                ChangeUI(UIState.BossRaidStore);
            }
        }
    }

    /// <summary>
    /// This callback pairs with BossRaid_EnterBossRaidReceive through
    /// bBossRaid_EnterBossRaidResult.
    /// </summary>
    void BossRaid_EnterBossRaidDlg(ref string obj)
    {
        BossRaid_EnterBossRaidResult = JsonConvert.DeserializeObject<BossRaid.BossRaid_EnterBossRaidResultParameter>(obj);
        bBossRaid_EnterBossRaidResult = true;
    }

    /// <summary>
    /// On success this fills the player's own raid entry, then either opens the ready screen or
    /// first asks for the missing season info.
    /// </summary>
    void BossRaid_EnterBossRaidReceive()
    {
        if (bBossRaid_EnterBossRaidResult)
        {
            bBossRaid_EnterBossRaidResult = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                // The player's own room entry (BossRaidParty) is looked up by the account index and shows
                // the player's nickname and level.
                BossRaidUIUserData.accidx = NetworkCS.UserAccount.pid;
                BossRaidUIUserData.nickname = GetEnterLobby.primeInfo.nickname;
                BossRaidUIUserData.level = GetEnterLobby.curPlayerLevelInfo.curLv;
                // When no season info is stored yet, the ready screen is not opened here.
                // bBossRaidReadyUI marks that the coming season reply answers this path, not the
                // raid menu.
                if(BossRaid_GetBossRaidSeasonInfoResult == null)
                {
                    bBossRaidReadyUI = true;
                    NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, null, BossRaid_GetBossRaidSeasonInfoDlg);
                }
                else
                    ChangeUI(UIState.BossRaidReady);
            }
        }
    }

    /// <summary>
    /// This callback pairs with BossRaid_GetBossRaidFinanceReceive, which opens the BossRaidParty
    /// screen.
    /// </summary>
    void BossRaid_GetBossRaidFinanceDlg(ref string obj)
    {
        BossRaid_GetBossRaidFinanceResult = JsonConvert.DeserializeObject<BossRaid.BossRaid_GetBossRaidFinanceResultParameter>(obj);
        bBossRaid_GetBossRaidFinanceResult = true;
    }

    /// <summary>
    /// The party screen opens only after a finance reply with no network error, and the flag is
    /// cleared first either way.
    /// </summary>
    void BossRaid_GetBossRaidFinanceReceive()
    {
        if (bBossRaid_GetBossRaidFinanceResult)
        {
            bBossRaid_GetBossRaidFinanceResult = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                ChangeUI(UIState.BossRaidParty);
            }
        }
    }

    /// <summary>
    /// Season info is stored whether it was asked for from the raid menu or from the ready screen.
    /// The caller is told apart only by bBossRaidReadyUI. The season's boss is the raid room's.
    /// </summary>
    void BossRaid_GetBossRaidSeasonInfoDlg(ref string obj)
    {
        BossRaid_GetBossRaidSeasonInfoResult = JsonConvert.DeserializeObject<BossRaid.BossRaid_GetBossRaidSeasonInfoResultParameter>(obj);
        // The shared raid room from ManagerCS is updated before the flag is raised.
        ManagerCS.instance.GetBossRaidRoom().nBossType = BossRaid_GetBossRaidSeasonInfoResult.bossType;
        // The flag is set last, so whichever receiver reacts to it sees both the stored result and
        // the updated room.
        bBossRaid_GetBossRaidSeasonInfoResult = true;
    }
}
