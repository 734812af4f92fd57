/*
 * Sets up the battle scene for this in-game combat MonoBehaviour. Awake resets per-battle state
 * and loads shared resources, then branches on the game type: the MO dungeon gets its data, camera
 * and UI setup, and other modes load the map, leader, friend, supporters and pets. Shared UI,
 * camera, ready, event-mode, BGM and tutorial setup follow in both cases. Start seeds fresh crypto
 * keys for the anti-cheat obscured types and keeps rotating them every 2.5 seconds, and in test
 * mode it also launches a coroutine that loads a data-table bundle and spawns test units. The
 * effect-text helpers share one list of spawned text objects, so callers can cap how many copies
 * of one effect text exist at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Timers;
using System.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using Soccer;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;



public partial class BattleManager : MonoBehaviour
{

#region TEST
    /// <summary>
    /// Test switches set in the Inspector. On the commercial and QA servers Awake clears TestMode,
    /// TestBossSkill, TestMiddleBoss, IsDPSTest, TestBossRaidSkill and TestBossRaidSkillNumber. On
    /// other servers it turns TestMode on whenever the boss, middle boss or boss raid skill test
    /// flag is set.
    /// </summary>
    public bool TestMode = false;
    public bool TestBossSkill = false;
    public bool TestMiddleBoss = false;
    public bool TestBossRaidSkill = false;
    public int TestBossRaidSkillNumber = 0;
    public bool IsDPSTest = false;
    /// <summary>
    /// When assigned, CorutineTestData loads a test leader from this prefab before it handles
    /// TestObjectPrefab.
    /// </summary>
    public GameObject TestObjectPetLeaderPrefab;
    public GameObject TestObjectPrefab;
    public GameObject TestObjectCustom;
    public GameObject TestMonster;
    public int TestMonsterNumber = 1;
    public MONSTER_TYPE TestMonsterType;
    public GameObject TestSupportPrefab;
    public GameObject TestPetPrefab;
#endregion
    public GameObject InGameUI;
    public GameObject GamePauseUI;
    public GameObject ContinueUI;
    public GameObject FadeInOutObject;
    public IconLoad[] SkillIcon;
    public IconLoad[] AwakenPrimarySkillIcon;
    public UISprite[] Primary1TimeSprite;//무쌍스킬 차지 타임바
    public UISprite[] Primary2TimeSprite;//무쌍스킬 차지 타임바
    public UISprite[] SkillTimerImage;
    public UISprite[] SkillPrimary2TimerImage;
    public UILabel[] SkillTimerText;
    public UILabel[] SkillPrimary2TimerText;
    public GameObject[] SkillEff1;

    public GameObject[] AwakenPrimary2SkillBtnEff;
    public GameObject[] SkillEff3;

    public GameObject HeroInfo_UI;
    public GameObject BossInfo_UI;
    public GameObject TowerBossInfo_UI;
    public Transform GuildTowerBossInfo_UI;
    public GameObject StageNumber;
    public GameObject WaveNumber;
    public GameObject GoldNumber;
    public GameObject TimeNumber;
    public GameObject ChatBox;
    public GameObject TakeInfo;
    public GameObject TakeDimensionInfo;
    public GameObject BlockButton;
    private GameObject[] DefenseInfo_UI;
    [HideInInspector]
    public bool IsTotalCoolTime = false;
    [HideInInspector]
    public bool IsNextSceneStart = false;

    /// <summary>
    /// True while CorutineTestData is loading its bundle and spawning test units, and false again
    /// once it finishes; Awake resets it to false.
    /// </summary>
    bool IsManagerEnd = false;
    [HideInInspector]
    public PortalManager PortalObjectManager;
    [HideInInspector]
    public Camera pMainCamera;
    [HideInInspector]
    public GameObject GoblinObject;
    [HideInInspector]
    public List<GameObject> TresureBoxList;
    [HideInInspector]
    public List<sItemReward> GetItemList;
    [HideInInspector]
    public GameObject SpawnResource;
    [HideInInspector]
    public GameObject BillboardResource;
    [HideInInspector]
    public GameObject BillboardResourceNumber;
    [HideInInspector]
    public GameObject DamageNumberResource;
    [HideInInspector]
    public GameObject NormalDamageResource;
    [HideInInspector]
    public GameObject NormalDamagePetAwakenWeaponChangelingResource;
    [HideInInspector]
    public GameObject CriticalDamagePetAwakenWeaponChangelingResource;
    [HideInInspector]
    public GameObject CriticalDamageResource;
    [HideInInspector]
    public GameObject CriticalTextResource;
    [HideInInspector]
    public GameObject NormalBigDamageResource;
    [HideInInspector]
    public GameObject CriticalBigDamageResource;


    MobPatternManager pMobPatternManager;
    TrapPatternManager TrapObjectManager;

    /// <summary>
    /// Recreated empty in Awake, with MonsterIDCount reset to 0 at the same time.
    /// </summary>
    public List<MonsterResourceData> MonsterResources;
    CameraAction pCameraAction;
    /// <summary>
    /// LeaderList, SupportList and PetList are all recreated empty in Awake before the leader,
    /// supporter and pet load calls run.
    /// </summary>
    List<GameObject> LeaderList;
    public List<GameObject> SupportList;
    public List<GameObject> PetList;

    private ContinueAdventureCombatResultParameter ContinueAdventureCombatResult;

    private AreaInfo curAreaInfo;

    private GameObject LeaderCameraTarget;
    private GameObject ChatModule;
    
    private GameObject MonsterNaviObject;
    private ResultUI ResultObject;
    private GameObject TutorialResultObject;

    private GameObject FriendButtonObject;
    private UILabel FriendTimerText;

    private bool IsGameReady;
    private bool IsGameEnd;
    private bool IsGameClear;
    private bool IsGameEndDataSet;
    private bool IsGameContinue;
    private bool IsBossDie;
    private string ResultParameterString = string.Empty;
    private bool bEndDungeon = false;
    private bool bEndTowerDungeon = false;
    private bool bEndDefense = false;
    private bool bEndGuildTowerDungeon = false;
    private bool bEndVortexDungeon = false;
    private bool bEndAwakenSpecialDungeon = false;
    private bool bEndSuperAwakenSpecialDungeon = false;
    private bool bEndTwistDungeon = false;

    [HideInInspector]
    public int TestMapPositionNum;

    private bool bRebornRes = false;
    private bool bOneMoreAdventureReward = false;
    private bool IsClearMonster = false;
    private bool IsTowerRushBoss = false;
    private bool IsGuildTowerRushBoss = false;
    private bool bShowGetItemInfo = false;
    private bool IsGainGoldEnd = false;

    #region 길드타워 필드보스 연출
    private bool TurnGuildTowerBossEx = false;
    #endregion

    private bool IsAccelGainGold;

    #region 결과 연출
    private int UIWidth;
    private int UIHeight;
    /// <summary>
    /// -1 means no collected item is being shown; Awake restores it along with clearing GetItemList
    /// and bShowGetItemInfo.
    /// </summary>
    private int ShowItemIndex = -1;
    private int MonsterIDCount = 0;
    private int SeedGainGold = 0;

    private float GameReadyTimer = 0f;
    private float continue_Start_Time = 10f;

    #region 어뷰징 정보
    private float TotalCoolStartTime = 0f;
    private float StartTimeSpan = 0f;
    private TimeSpan remain_time;
    #endregion
    #endregion

    private Transform AttackButton;
    private Transform AttackSprite;
    /// <summary>
    /// Awake allocates five skill button slots here, while SkillOffSprites gets four slots normally
    /// and eight in the MO dungeon game type.
    /// </summary>
    private Transform[] SkillButtons;
    private Transform[] SkillOffSprites;
    private Inzaghi GainGold = 0;
    private TweenAlpha TweenAlphaComponent;
    private bool IsGameContinueWait;
    private float GameContinueWaitStartTime;
    
    #region MO게임 관련
    [HideInInspector]
    public MO_STATE Mostate;
    public GameObject MoBossObject;
    private List<MoUserData> MoUserDataList;
    private List<MoSaveData> MoSaveDataList;
    private List<MoSaveData> MoLeaderDataList;
    private List<CombatUnitData> MoCombatUnitDataList;
    private long Accidx;
    private int Idx;
    public int HealTarget = -1;

    public int RaidSkillCnt = 0;
    public int cu_id = 0;
    UILabel tmpLogLabel;
    List<MoEffectData> MoEffectObjectList;
    UIProgressBar[] BossHPBar;
    UILabel BossHPLabel;
    UILabel BossHPLayer;
    UIProgressBar BossCastingBar;
    UILabel BossCastingLabel;
    UILabel BossDefCrash;
    List<MoBossEffect> MoBossEffectList = new List<MoBossEffect>();
    private GameObject MoObjectUnitResource;
    private DirectBuyTable.BuyBossRaidTicketDesc BuyBossRaidTicketDesc = new DirectBuyTable.BuyBossRaidTicketDesc();
    private List<BossRaidBaseTable.ConsumeItemInfo> CurrentUsedItemlist;
    public List<GameObject> RaidItemBtn;
    public List<float> RaidItemMaxCoolTime;
    public List<float> RaidItemCoolTime;
    public List<bool> bRaidItemCoolTime;
    public List<int> RaidItemRemain;
    public List<float> RaidSkillCoolTime; 
    public List<float> RaidSkillStartTime;
    public List<float> RaidSkillTime;
    public List<bool> bRaidSkill;
    public List<int> RaidSkillMakeIdx1;
    public List<int> RaidSkillMakeIdx2;
    public List<BossRaidSkillAnimationTable.BaseInfo> RaidSkillInfo;
    public List<GameObject> RaidUserInfo;
    public List<int> RaidUserInfoIdx;
    
    ResultUI_MO MOResultObject;
    private int SupportCount = 0;
    private int MORemainTime;
    private DateTime MOEndTime;
    private UILabel MORemainLabel;
    private bool bBossRaidLoad = false;
    private List<CombatCharacterData> MoDataList;
    private bool bProgressCombatNotification = false;
    private bool bStartInGameCombatNotification = false;
    private MO_IntroState MO_IntroState;
    private float MORefreshTimer = 0f;
    public UISprite wifiState;
    public GameObject ExitBtn;
    private bool bLowPing = false;
    private bool IsPhantom = false;
    
    private int nAtkPow = 0;
    private int nDefPow = 0;
    private int nHpPow = 0;
    private bool bBuyMoTicketBtn = false;
    
    public bool bShieldOn = false;
    private bool MOIsStart = false;
    int tmpDefenseScore = 0;
    private GameObject SnowEffectObject;

    #endregion 
    
    private string EventTextPath;
    private GameObject DevilGateObject;
    private DevilGate DevilGateComponent;
    private bool bDevilGateSelectDoor;
    private bool bDevilGateDoorOpen;
    private bool bInstantiateDevilGateDoor;
    private Inzaghi nGuildTowerSelectDoorNumber = 0;
    private bool bGuildTowerAutoBattleMode = false;
    private bool bGuildTowerAutoSkillMode = false;
    
    private List<object> packet = new List<object>();
    private string RevParam;
    

    public GameObject EventSkipBtn;

    #region CutScene Ex
    private GameObject BossMonsterCameraObject;  
    private GameObject CameraReturnObject;

    private bool bCameraCloseUp = false;
    private bool bCameraReturn = false;

    private bool bGoblinTarget = false;
    private bool bGoLobby = false;
    private bool bChatLogin = false;
    #endregion

    #region 내던전(뒤틀림의 던전)
    public GameObject TwistDungeonRoundUI;
    public GameObject[] TakeTwistInfo;

    private bool bTwistTimeAttack = false;
    private float TwistTimeLimit = 0f;
    private float tmpTwistTime = 0f;
    private sItemReward[] TakeTwistInfoCache;
    private float[] TakeTwistInfoTime;
    private int[] TakeTwistInfoTmpCnt;

    /// <summary>
    /// Spawned text objects counted by BoolEffectTextList; entries whose objects have been
    /// destroyed are removed during that count.
    /// </summary>
    private List<GameObject> EffectTextList = new List<GameObject>();
    #endregion

    #region 아이템 추가호출
    private GameObject DropItemObject;
    #endregion
    #region global timer
    bool IsReviewOpen;
    #endregion


    public bool IsEventMode = false;
    private float EventModeTime = 0f;
    private float EventModeEndTime = 0f;
    
    private Joypad pJoyPad;

    private bool bDestroyMonster;

    #region 음악볼륨
    [HideInInspector]
    public float FaidInTime;
    [HideInInspector]
    public float FaidOutTime;
    #endregion
    #region 이벤트 연출
    GameObject StartEffectObject = null;
    GameObject EventCameraObject = null;
    GameObject EventTextObjet = null;

    GameObject MainUI = null;
    #endregion

    #region 콤보
    private bool IsCombo = false;
    private Inzaghi ComboCnt = 0;
    private Inzaghi ComboCntBefore = 0;
    private float ComboTime = 0;
    private float ComboMaintainTime = 3.0f;

    #endregion

    #region 쿨타임 시작시간
    private float LeaderPrimaryTimeScale = 0;
    /// <summary>
    /// One entry per supporter slot; each of these arrays starts as four zeros.
    /// </summary>
    private float[] SupporterPrimaryTimeScale = new float[4] {0, 0, 0, 0};
    private int[] SupporterGenTime = new int[4] {0, 0, 0, 0};
    private int LeaderPrimary2TimeScale = 0;
    private int[] SupporterPrimary2TimeScale = new int[4] {0, 0, 0, 0};
    #endregion

    #region 옴니포스 어웨이크닝 스킬 스왑
    public GameObject AwakenSkillSwapBtnObj;
    #endregion

    #region 길드 타워 필드보스 스킬 임팩트 연출 색상
    /// <summary>
    /// Set in Awake through DefineClass.getColor, orange from RGBA (255, 127, 0, 255) and brown
    /// from (81, 60, 33, 255).
    /// </summary>
    private Color ColorOrange;
    private Color ColorBrown;
    private UILabel GuildTowerBossScoreLabel;
    private Inzaghi nGuildTowerBossScore = 0;
    private bool bGuildTowerBossExChange = false;
    private int BossCameraEffectSoundNum = -1;
    private bool IsMoWaitCoolTime = false;
    #endregion

    public GameObject EnterInGame;
    public GameObject ReadyInGameColliderBox;

    public GameObject BossRaidMessageObj;

    public BattleManager()
    {
    }

    void Awake()
    {
        #region 테스트
        // Every test flag is cleared here before the check below, so on these two servers TestMode
        // stays false and no test path runs.
        if (SceneStarter.sGameServer == SceneStarter.SelectServer.Commercial_Server || SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
        {
            TestMode = false;
            TestBossSkill = false;
            TestMiddleBoss = false;
            IsDPSTest = false;
            TestBossRaidSkill = false;
            TestBossRaidSkillNumber = 0;
        }

        // Any boss, middle boss or boss raid skill test implies full test mode, which skips the
        // normal UI button setup later in Awake and makes Start launch CorutineTestData.
        if (TestBossRaidSkill || TestBossSkill || TestMiddleBoss)
            TestMode = true;
        #endregion





        pJoyPad = null;
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen on for the whole
        // battle.
        Screen.sleepTimeout = (-1);
        // Needs a scene object named ToonLightTextureData that carries a ToonLightSetCS component;
        // its texture is handed to ManagerCS for toon lighting.
        Texture _ToonRimTexture = GameObject.Find("ToonLightTextureData").GetComponent<ToonLightSetCS>().ToonLightTexture;
        ManagerCS.instance.setToonLightTexture(_ToonRimTexture);
        LeaderCameraTarget = null;
        TresureBoxList = new List<GameObject>();
        MonsterResources = new List<MonsterResourceData>();
        MonsterIDCount = 0;
        SupportList = new List<GameObject>();
        LeaderList = new List<GameObject>();
        PetList = new List<GameObject>();
        SkillButtons = new Transform[5];

        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            SkillOffSprites = new Transform[4];
        }
        else
        {
            SkillOffSprites = new Transform[8];
        }
        
        GetItemList = new List<sItemReward>();
        ShowItemIndex = -1;
        bShowGetItemInfo = false;

        // Clears enemies left from a previous battle; the list is only cleared when ManagerCS
        // already holds one.
        if (null != ManagerCS.instance.EnemyList)
        {
            ManagerCS.instance.EnemyList.Clear();
        }
        
        // Every per-battle state flag returns to its starting value before any of the loading
        // below runs.
        BossMonsterCameraObject = null;
        CameraReturnObject = null;
        IsGameEnd = false;
        IsGameClear = false;
        IsGameEndDataSet = false;
        IsBossDie = false;
        IsGameContinue = false;
        IsTotalCoolTime = false;
        IsNextSceneStart = false;
        IsClearMonster = false;
        IsGainGoldEnd = false;
        IsManagerEnd = false;
        bCameraCloseUp = false;
        bCameraReturn = false;
        IsMoWaitCoolTime = false;

        GainGold = 0;

        FaidInTime = 0.05f;
        FaidOutTime = 0.1f;

        // Shared in-game resources load before any mode-specific setup, and the MO dungeon also
        // loads its boss effect resources.
        LoadInGameResources();

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            LoadMoBossEffectResources();
        }
        

        // The FPS display is active only on the QA server with video mode off and hidden in every
        // other case; an object named FPS must exist in the scene.
        if (SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
        {
            if (true == SceneStarter.bVideoMode)
            {
                #region FPS
                GameObject.Find("FPS").SetActive(false);
                #endregion FPS
            }
            else
                GameObject.Find("FPS").SetActive(true);
        }
        else
        {
            GameObject.Find("FPS").SetActive(false);
        }
        
        // Before the stage has started, clear time, total damage and stage max time in ManagerCS
        // are zeroed; once it has started, the running values carry over.
        if (ManagerCS.instance.IsStageStart == false)
        {
            ManagerCS.instance.clrtimesecs = 0f;
            ManagerCS.instance.TotalDamage = 0;
            ManagerCS.instance.StageMaxTime = 0;
            
        }
        
        // In test mode the fade-in is deferred to CorutineTestData, after its data has loaded, and
        // an AudioListener is added to this object instead.
        if(!TestMode)
        {
            StartCoroutine(CorutineFadeIn());
        }
        else 
        {
            gameObject.AddComponent<AudioListener>();
        }
    
            
        // Both branches set up the main camera and event mode. The MO dungeon enters READY_STATE
        // and builds MO data, camera and buttons, while other modes load map info and then leader,
        // friend, supporters and pets in that order.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            Mostate = MO_STATE.READY_STATE;
            InitMainCamera();
            GetIsEventMode();
            InitMoData();
            InitMoCamera();
            SetMoUIButton();
        }
        else
        {
            LoadMapInfo();
            InitMainCamera();
            GetIsEventMode();
            InitLeaderLoad();
            InitFriendLoad();
            InitSupporterLoad();
            InitPetLoad(); 
        }

        ActiveGoblinBtn(false);
        
        SetDefenseInfoUI();
        
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            InitUI_Image();
        }
        else
        {
            LoadResultUI_MO();
            InitMoUI_Image();
        }
        
        
        // The button layout follows the auto-move and joypad settings held in ManagerCS; in test
        // mode SetUIButton and SetUIButtonPosition run from CorutineTestData instead.
        if (TestMode == false)
        {
            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
            {
                SetUIButton();
                SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode,ManagerCS.instance.IsJoypadMode);
            }
            else
            {
                SetMOUIButtonPosition(ManagerCS.instance.IsMO_AutoMoveMode, ManagerCS.instance.IsJoypadMode, false, false);
            }
            
        }
        
        SetCameraPosition();
        SetUIFriendButton();
        
        // When the macro system is running, its in-game routine runs as a coroutine owned by this
        // object.
        if (ManagerCS.instance.MacroSystem.isRunning == true)
        {
            StartCoroutine(ManagerCS.instance.SetMacroInGame());
        }

        

        SetGameReady();
        SetEventMode();
        InitBGM();

        if ( false == TutorialManager.instance.CheckTutorial(TutorialID.ScenarioMode) )
        {
            TutorialManager.instance.CheckBattleTutorial(this);
        }

        TutorialManager.instance.CheckBattleTutorial(this);

        // For the basic-play tutorial, a scene number of 0 or below activates the tutorial
        // directly. Later scenes release the tutorial hold and start the tutorial result story.
        // Either way, a hidden tutorial result UI is created under UI Root (2D) and linked back to
        // this manager.
        if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
        {
            if (ManagerCS.instance.CurrentSceneNumber <= 0)
            {

                TutorialManager.instance.ActiveTutorial(TutorialID.InGameBasicPlay);
            }
            else
            {
                TutorialManager.instance.bHold = false;
                TutorialManager.instance.CheckBattleTutorial(this);

                StoryBoard.instance.StartStory((int)StoryBoard.Stroy_ID.TUTORIAL_RESULT_STORY, "tutorial", null, true);
            }

            GameObject _ResultObject = null;

            // 기본 ui 생성

            _ResultObject = Resmanager.Load("UI/InGame/New_TutorialResultUI", "prefab") as GameObject;
            _ResultObject = Instantiate(_ResultObject) as GameObject;
            _ResultObject.transform.parent = GameObject.Find("UI Root (2D)").transform;
            _ResultObject.transform.localPosition = Vector3.zero;
            _ResultObject.transform.localScale = Vector3.one;
            _ResultObject.GetComponent<TutorialResultUI>()._BattleManager = this;
            TutorialResultObject = _ResultObject;
            TutorialResultObject.SetActive(false);
        }
        
        // Effect-text tracking starts empty for this battle.
        EffectTextList = new List<GameObject>();
        ColorOrange = DefineClass.getColor(255, 127, 0, 255);
        ColorBrown = DefineClass.getColor(81, 60, 33, 255);

        // The flag is inverted before AwakenSkillSwapBtn is called, so that call runs with the
        // opposite of the value ManagerCS held on entry.
        ManagerCS.instance.bSwapAwakenSkill = !ManagerCS.instance.bSwapAwakenSkill;
        AwakenSkillSwapBtn();

        // Second-primary timer labels start hidden; the null check covers an Inspector array that
        // was never assigned.
        if (SkillPrimary2TimerText != null)
        {
            for(int i = 0; i < SkillPrimary2TimerText.Length; i++)
            {
                SkillPrimary2TimerText[i].gameObject.SetActive(false);
            }
        }
        

    }

    /// <summary>
    /// Returns false when five or more live tracked text objects match _name, and true otherwise,
    /// letting callers skip spawning another copy.
    /// </summary>
    public bool BoolEffectTextList(string _name)
    {
        int _deleteCnt = 0;
        // The loop walks from the end, so removing a destroyed entry, which Unity compares equal
        // to null, does not shift the indexes still to be visited.
        for (int i = EffectTextList.Count; i > 0; i -- )
        {
            if (EffectTextList[i -1] == null)
            {
                EffectTextList.Remove(EffectTextList[i - 1]);
                continue;
            }
            // The name is cut at the "(Clone)" suffix Unity adds to instantiated copies, and an
            // entry counts as a match when _name contains the base name that remains.
            int index = EffectTextList[i - 1].name.IndexOf("(Clone)");
            string result = EffectTextList[i - 1].name.Substring(0, index); 
            
            if (_name.Contains(result))
            {
                _deleteCnt++;
            }

        }
        // Example: with three live Heal(Clone) objects, BoolEffectTextList("Heal") counts 3 and
        // returns true; with five, it returns false.
        if (_deleteCnt >= 5)
        {
            return false;
        }

        return true;

    }

    /// <summary>
    /// Registers a spawned text object so BoolEffectTextList can count it; the entry is dropped
    /// there once its object is destroyed.
    /// </summary>
    public void SetEffectTextList(GameObject _TextObject)
    {
        EffectTextList.Add(_TextObject);
    }

    /// <summary>
    /// Test-mode loader started from Start. It raises IsManagerEnd, reads the Android data-table
    /// bundle from the project's StreamingAssets_android folder, then fades in and spawns test
    /// units and UI before lowering IsManagerEnd again.
    /// </summary>
    IEnumerator CorutineTestData()
    {
        IsManagerEnd = true;
        int _Random = UnityEngine.Random.Range(200, 10000);
        string _AssetName = "file://" + Application.dataPath + "/StreamingAssets_android/DataTables_android.unity3d";
		// Replaces ManagerCS's bundle array with 131 empty slots, and only the single slot
		// assigned below is filled here.
		ManagerCS.instance.Asset_Datas = new AssetBundle[131];
        
		WWW _tempWWW = new WWW(_AssetName);
		// Yielding the WWW suspends the coroutine until the file read completes, so the bundle is
		// in place before any test unit is created.
		yield return _tempWWW;
        
		ManagerCS.instance.Asset_Datas[88] = _tempWWW.assetBundle;
   

		// 인게임 시작

		StartCoroutine(CorutineFadeIn());
        // The pet-leader prefab is handled before the plain leader prefab, and each step runs only
        // when its prefab is assigned.
        if (TestObjectPetLeaderPrefab != null)
        {
            SetTestLeaderPetLoad();
        }

        if (TestObjectPrefab != null)
        {
            SetTestLeaderLoad();
        }
        
 
        SetTestMonsterLoad();
        SetTestSupporterLoad();
        SetTestPetLoad();
        SetUIButton();
        SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode,ManagerCS.instance.IsJoypadMode);
        

        // Boss and middle-boss tests copy the boss attack and skill data from the MonsterAction on
        // the leader object into its LeaderAction, then rescale it for that test type;
        // TestBossSkill takes precedence when both flags are set.
        if (TestBossSkill)
        {
            LeaderAction _temLeader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            MonsterAction _temMonster = ManagerCS.instance.LeaderObject.GetComponent<MonsterAction>();
            _temLeader.ATTACK_DATA = _temMonster.BOSS_ATTACK_DATA;
            _temLeader.SKILL_DATA = _temMonster.BOSS_SKILL_DATA;
            _temLeader.SetScaleTestVersion(TEST_MONSTERTYPE.BOSS);
        }
        else if (TestMiddleBoss == true)
        {
            LeaderAction _temLeader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            MonsterAction _temMonster = ManagerCS.instance.LeaderObject.GetComponent<MonsterAction>();
            _temLeader.ATTACK_DATA = _temMonster.BOSS_ATTACK_DATA;
            _temLeader.SKILL_DATA = _temMonster.BOSS_SKILL_DATA;
             _temLeader.SetScaleTestVersion(TEST_MONSTERTYPE.MIDDLE_BOSS);
        }

        // Boss raid skill test data is set up only after every test unit and the UI buttons exist.
        SetTestBossRaidSkillData();
        
        IsManagerEnd = false;



    }
    
    /// <summary>
    /// Gives every obscured type a fresh random crypto key as the battle starts, then hands ongoing
    /// rotation to UpdateCryptoKey; in test mode it also starts CorutineTestData.
    /// </summary>
    void Start()
    {
        ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredByte.SetNewCryptoKey((Byte)UnityEngine.Random.Range(1000, 9999999));
        ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredBool.SetNewCryptoKey((Byte)UnityEngine.Random.Range(1000, 9999999));
        ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString() );

        StartCoroutine(UpdateCryptoKey());

        if (TestMode == true)
        {
            StartCoroutine(CorutineTestData());
        }



        
    }

    /// <summary>
    /// 암호화 키를 2.5초마다 갱신하는 코루틴.
    /// </summary>
    IEnumerator UpdateCryptoKey()
    {
        // The loop has no exit condition, so it runs until Unity stops this object's coroutines,
        // for example when the object is deactivated or destroyed.
        while (true)
        {
            ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredByte.SetNewCryptoKey((Byte)UnityEngine.Random.Range(1000, 9999999));
            ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredBool.SetNewCryptoKey((Byte)UnityEngine.Random.Range(1000, 9999999));
            ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString());
            yield return new WaitForSeconds(2.5f);
        }
    }
}
