/*
 * Runs one real-time arena match on this client. It builds both sides' five-hero fields and their
 * benches from the stored start-of-combat data, drives per-frame timers, skill casting, healing
 * and the win checks, and applies the opponent's actions, which arrive as notification packets.
 * Start calls MasterCheck to decide the role. The room master (player A, Receiver false) simulates
 * and sends results, time sync and snapshots. Player B (Receiver true) mostly replays what
 * arrives. MasterCheck must run before the camera and team set-up, because both read bMyTeamIsA,
 * and InitPvp ends by reporting that loading is done, after which StartInGameCombatNotification
 * starts the intro. The Enter and Wait arrays of each team are the state nearly every method
 * walks: a tag swaps entries between them, and the nested RTAHeroChangeInfo entries mirror my
 * team's slots in the picker UI.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Soccer;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RealTimeArena;
using ServerCommon.RoomContents.BossRaid.DataClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sits in the arena scene with an AreaInfo on the same object. Unity calls Awake, Start and
/// Update, and UI buttons call the public Select, Cancel and SpecialSkillBtn handlers, which read
/// UIButton.current's name as a slot index or a skill id, so those button names must stay numeric.
/// </summary>
public class RealTimeArenaManager : MonoBehaviour
{
    /// <summary>
    /// Sum of CurrentHP over my entered heroes (at most five), rebuilt from zero in InitMyTeam;
    /// bench heroes are not added, so five entered heroes of 3000 HP each end at 15000.
    /// </summary>
    private Inzaghi MyTeam_Hp = 0;
    /// <summary>
    /// Copied from MyTeam_Hp once InitMyTeam has finished summing, so it holds the entered team's
    /// starting total.
    /// </summary>
    private Inzaghi MyTeam_MaxHp = 0;
    /// <summary>
    /// Same sum as MyTeam_Hp for the opponent's entered heroes, rebuilt in InitEnemyTeam.
    /// </summary>
    private Inzaghi EnemyTeam_Hp = 0;
    /// <summary>
    /// Copied from EnemyTeam_Hp after InitEnemyTeam has placed every entered enemy hero.
    /// </summary>
    private Inzaghi EnemyTeam_MaxHp = 0;
    /// <summary>
    /// Offset added to a formation slot's x before the side sign is applied: with a slot x of 2, my
    /// hero stands at x = 17 as player A and at x = -17 as player B.
    /// </summary>
    private float posSpace = 15.0f;
    /// <summary>
    /// Own account id read in Awake; MasterCheck compares it, together with
    /// ApplicationData.loginIndex, with the room master's ids.
    /// </summary>
    private Int64 Accidx;
    /// <summary>
    /// Opponent's account id, taken in MasterCheck from whichever of playerA or playerB is not this
    /// client.
    /// </summary>
    private Int64 EnemyAccidx;
    /// <summary>
    /// Set by each CombatPause packet; compared with my ids to pick the tag-wait message and, on
    /// the master, to decide which side loses when the tag wait runs out.
    /// </summary>
    private ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo PauseUserInfo;
    /// <summary>
    /// Set by a DisconnectUserNotification; when the drop countdown reaches zero, the player it
    /// names is the one reported as losing.
    /// </summary>
    private ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo DisconnectUserInfo;

    /// <summary>
    /// Heroes on the field, one per entered slot and at most five. Index i stays tied to
    /// A_TeamLeftTopGrid child i and EnterHeroList[i], and a tag replaces the object at that index
    /// rather than reordering.
    /// </summary>
    [HideInInspector] public GameObject[] EnterMy_Team;
    /// <summary>
    /// Benched heroes, inactive and parented to Wait_Station; index k matches WaitHeroList[k] and
    /// WaitHeroGrid child k.
    /// </summary>
    [HideInInspector] public GameObject[] WaitMy_Team;
    /// <summary>
    /// Opponent's field heroes; index j drives B_TeamRightTopGrid child j. Receive_HeroTag and
    /// HeroSyncUpdate rewrite entries here.
    /// </summary>
    [HideInInspector] public GameObject[] EnterEnemy_Team;
    /// <summary>
    /// Opponent's bench, which has no picker UI; entries swap with EnterEnemy_Team when the
    /// opponent tags.
    /// </summary>
    [HideInInspector] public GameObject[] WaitEnemy_Team;
    /// <summary>
    /// Ten slots allocated in Awake and refilled by SetRTAHeroData, indexed by the hero's position
    /// in the combat unit list, so 0-4 hold entered heroes and 5-9 the bench.
    /// </summary>
    [HideInInspector] public PlayersData[] MyTeamPlayerData;
    [HideInInspector] public PlayersData[] EnemyTeamPlayerData;
    /// <summary>
    /// True when this client is room master. It selects player A's unit list for my team, sets the
    /// sign of x placement and the facing, and leaves the area camera's H value untouched.
    /// </summary>
    private bool bMyTeamIsA;
    /// <summary>
    /// Empty holder for benched heroes, placed at z = -100 in Awake; tagged-out heroes are parented
    /// here and switched off.
    /// </summary>
    private GameObject Wait_Station;

    /// <summary>
    /// Radius handed to InitLeaderAction for every hero on both sides.
    /// </summary>
    private float NavRadius = 0.4f;
    /// <summary>
    /// Bench picker grid. Child k is bound to WaitHeroList[k], and each button's name must parse as
    /// that index for SelectChangeHero.
    /// </summary>
    public UIGrid WaitHeroGrid;
    /// <summary>
    /// Field picker grid, shown after a bench hero is chosen. Child i is bound to EnterHeroList[i],
    /// and its button name is parsed by SelectSwapHero.
    /// </summary>
    public UIGrid EnterHeroGrid;

    /// <summary>
    /// Picker entries for my bench in WaitMy_Team order; a tag copies character data between the
    /// two lists instead of reordering them.
    /// </summary>
    private List<RTAHeroChangeInfo> WaitHeroList;
    /// <summary>
    /// Picker entries for my entered heroes in EnterMy_Team order.
    /// </summary>
    private List<RTAHeroChangeInfo> EnterHeroList;

    /// <summary>
    /// Panel holding the match clock label at anchor/Timer.
    /// </summary>
    public GameObject InGamePanel;
    /// <summary>
    /// HUD grid for my side; each child has photo, synastry, hp, hp/hp_num, hp/Sprite and death
    /// children, looked up by name.
    /// </summary>
    public UIGrid A_TeamLeftTopGrid;
    /// <summary>
    /// HUD grid for the opponent, laid out like A_TeamLeftTopGrid.
    /// </summary>
    public UIGrid B_TeamRightTopGrid;

    /// <summary>
    /// Opponent heroes whose eye-catching passive is active, added once per hero Index by
    /// Passive_EyeCatchingCheck; after sorting, entry 0 is the hero my team is drawn to.
    /// </summary>
    List<RealTimeArenaAction> EnemyEyeCatchingSkillType_List = new List<RealTimeArenaAction>();
    /// <summary>
    /// Mirror of EnemyEyeCatchingSkillType_List for my heroes, which the opponent's entered heroes
    /// are drawn to.
    /// </summary>
    List<RealTimeArenaAction> MyEyeCatchingSkillType_List = new List<RealTimeArenaAction>();

    /// <summary>
    /// Camera on the Main Camera object; it stays off during the intro and is switched on 4.6
    /// seconds after both sides have loaded.
    /// </summary>
    [HideInInspector] public Camera pMainCamera;
    /// <summary>
    /// Child camera named SubCamera under the main camera; switched off when the intro camera is
    /// created and back on with the main camera.
    /// </summary>
    private Camera pSubCamera;
    /// <summary>
    /// CameraAction on the main camera, fetched in CorutineResetCameraTarget before that
    /// coroutine's first wait.
    /// </summary>
    private CameraAction pCameraAction;
    /// <summary>
    /// Intro camera spawned from Re_Effect/event/PVP_Camera; its animation plays when the match
    /// starts, and the object is destroyed when the main camera takes over.
    /// </summary>
    private GameObject EventCameraObject;
    /// <summary>
    /// Area settings read from this object's AreaInfo; its distance, H and V values feed every
    /// SetNextCameraInfo call.
    /// </summary>
    [HideInInspector] public AreaInfo curAreaInfo;
    /// <summary>
    /// Divided by four and subtracted from the area distance for the pre-start camera target in
    /// InitCameraObject.
    /// </summary>
    private float StartCameraDistance;
    private float StartCameraV;
    /// <summary>
    /// Zoom speed passed to that pre-start SetNextCameraInfo call.
    /// </summary>
    private float StartCameraZoomSpeed = 0.4f;

    /// <summary>
    /// Remaining match seconds. Set to RTA_PlayLimitTime when both clients have loaded, lowered by
    /// deltaTime on the master, and overwritten by every TimeSync packet.
    /// </summary>
    private Soccer.Figo RTAStartTime = 0.0f;
    /// <summary>
    /// Holds the limit value that RTAStartTime starts from.
    /// </summary>
    private Soccer.Figo RTAPlayTime = 0.0f;
    /// <summary>
    /// Gate at the top of Update: true once Start has finished set-up, and false again when leaving
    /// for the lobby.
    /// </summary>
    private bool IsManagerStart = false;
    /// <summary>
    /// False until 1.9 seconds after both sides have loaded. Until then tag buttons, special skill
    /// buttons, natural BP charge and the match clock do nothing.
    /// </summary>
    private bool IsStart = false;

    //팀전 스킬 쿨타임
    [HideInInspector] public bool IsMyTeamTotalCoolTime = false;
    /// <summary>
    /// Seconds since my team's shared skill cooldown began. SetTotalCoolTime resets it to zero, and
    /// MyTeamTotalCoolTimeCheck ends the cooldown at 3 seconds.
    /// </summary>
    private float MyTeamTotalCoolStartTime = 0;
    /// <summary>
    /// While true, UpdateEnemyTeamSkill_Action asks no enemy hero to cast; SetTotalCoolTime sets
    /// it, and the 3-second check clears it.
    /// </summary>
    [HideInInspector] public bool IsEnemyTeamTotalCoolTime = false;
    /// <summary>
    /// Seconds since the enemy's shared skill cooldown began, reset by SetTotalCoolTime.
    /// </summary>
    private float EnemyTeamTotalCoolStartTime = 0;

    [HideInInspector] public bool ReturnMove = false;

	/// <summary>
	/// Set once by EndGameFlagSetting. After that the clock, tag timer, result check and disconnect
	/// countdown all return early, so a result is sent from those paths only once.
	/// </summary>
	bool bEndGame = false;

    //히어로 태그시 
    private int WaitHeroTagTimeSec = 10;
    /// <summary>
    /// Countdown created on CombatPause. Its TotalSeconds goes out with every TimeSync, and on the
    /// master the paused side loses when it reaches zero.
    /// </summary>
    private CountRef WaitHeroTagTimer;





    /// <summary>
    /// False when this client is room master (player A), true otherwise; read through Receiver to
    /// skip the master-only simulation.
    /// </summary>
    private bool bMust_Receiver = false;
    #region 서버통신 관련

    /// <summary>
    /// Waiting indicator shown until CorutineGameReady hides it, 1.9 seconds after the
    /// load-complete packet.
    /// </summary>
    public GameObject InGameStart_WaitConnectObj;
    /// <summary>
    /// Result popup; SetInfo fills it from ResultNotification and PlayerBasicInfo.
    /// </summary>
    public RealTimeArenaResult ResultData;
    
    /// <summary>
    /// Countdown of RealTimeArena_ForceOutMaxTimeSec, started by a DisconnectUserNotification. A
    /// ReConnectNotification clears it, and reaching zero ends the match.
    /// </summary>
    private CountRef DisconnectUser_DropTimer;

    //자연회복 관련
    private float TagRecoveryMaxHP = 0.1f;      //최대로 차는 양
    /// <summary>
    /// UpdateTagHeroRecovery_HP runs once RecoveryCurTicTime has reached this many seconds.
    /// </summary>
    private float RecoveryMaxTicTime = 1f;      //초단위
    /// <summary>
    /// Adds Time.deltaTime on every Update and is reset to zero on the master each time a recovery
    /// tick runs.
    /// </summary>
    private float RecoveryCurTicTime = 0.0f;
    /// <summary>
    /// Tag-wait label, shown while a side must tag in a hero. Its text shows the remaining seconds,
    /// and its active state also gates the paused branch of UpdateHeroTagTime.
    /// </summary>
    public GameObject WaitTagObj;
    /// <summary>
    /// Disconnect overlay with a time child. While it is active, Check_Connect returns false and
    /// Update runs only the drop countdown.
    /// </summary>
    public GameObject WaitConnectObj;

    /// <summary>
    /// True from the moment a tag pause is requested or received until both sides again have a
    /// living entered hero.
    /// </summary>
    private bool IsIngamePause = false;


    /// <summary>
    /// Countdown for the synastry reinforce special skill; on expiry the heroes in
    /// Synastry_Reinforce_Objs are reset.
    /// </summary>
    private CountRef Synastry_ReinforceTimer;
    /// <summary>
    /// Countdown for the synastry weakening special skill; on expiry the heroes in
    /// Synastry_Weakening_Objs are reset.
    /// </summary>
    private CountRef Synastry_WeakeningTimer;
    /// <summary>
    /// The team array the reinforce was applied to. It is the same array instance as EnterMy_Team
    /// or EnterEnemy_Team, so heroes swapped into it before expiry are the ones reset.
    /// </summary>
    private GameObject[] Synastry_Reinforce_Objs;
    /// <summary>
    /// The team array the weakening was applied to; it is shared with the team field array in the
    /// same way.
    /// </summary>
    private GameObject[] Synastry_Weakening_Objs;

    /// <summary>
    /// Ten-second countdown started when the opponent casts tag ban; its expiry clears the ban
    /// marks.
    /// </summary>
    private CountRef TagBanTimer;

    /// <summary>
    /// Special skill buttons in the order of this player's skill list; SpecialSkillSetting renames
    /// each one to its skill midx.
    /// </summary>
    public List<GameObject> SpecialSkillBtns;
    /// <summary>
    /// Explosion particle per casting side, recorded only on the master. When its playback time
    /// reaches startLifetime, UpdateMeteorParticleSystem damages the other side and removes the
    /// key.
    /// </summary>
    private Dictionary<CREATURE_TYPE, ParticleSystem> MeteorParticle = new Dictionary<CREATURE_TYPE, ParticleSystem>();
    /// <summary>
    /// One entry per equipped special skill, false until a packet confirms its use.
    /// Check_SpecialSkillNotification turns these flags into the buttons' used overlay.
    /// </summary>
    private Dictionary<RTA_SpecialSkill, bool> dRTA_SpecialSkillActive = new Dictionary<RTA_SpecialSkill, bool>();

    /// <summary>
    /// Banner naming who cast a special skill; RTA_SpecialSkillAlarm_TimerUpdate hides it again.
    /// </summary>
    public GameObject SpecialSkill_AlarmObj;
    /// <summary>
    /// Two-second countdown for that banner, recreated by each SpecialSkillNotification.
    /// </summary>
    private CountRef SpecialSkillAlarmTimer;
    #endregion
    /// <summary>
    /// Meteor effect prefab, loaded in SpecialSkillSetting when skill 10005 is equipped, otherwise
    /// on first use in Set_Meteor.
    /// </summary>
    private GameObject MeteorObj;

    public UIButton TestSpeedPlusBtn;
    public UIButton TestSpeedMinusBtn;
    public UILabel TestSpeedScaleLabel;

    private bool bNetworkActive = true;

    /// <summary>
    /// Names, country codes, user ids and first-hero icons of both sides. MasterCheck and the Init
    /// methods fill it, and the result popup receives it.
    /// </summary>
    private RTA_PlayerBasicInfo PlayerBasicInfo = new RTA_PlayerBasicInfo();
    /// <summary>
    /// Last CombatResultNotification, stored before the popup opens so both popup paths can read
    /// it.
    /// </summary>
    private ServerCommon.RealTimeArena.CombatResultNotification ResultNotification;

    /// <summary>
    /// Used for a normal match end: waits two seconds of scaled time, then shows the result popup,
    /// asks the game server for the mission parameter and hides the load progress.
    /// </summary>
    private IEnumerator WaitFor2SecOpenResultPopup()
    {
        yield return new WaitForSeconds(2);
        ResultData.gameObject.SetActive(true);
        ResultData.SetInfo(ResultNotification, PlayerBasicInfo);

        NetworkConnection.instance.NetCommand(PacketType.RealTimeArena_MissionRequestParameter, null, null, false);

        ProgressSetActive(false);
    }
    /// <summary>
    /// Same steps as WaitFor2SecOpenResultPopup without the delay; passed as the OK callback of the
    /// loading-timeout popup.
    /// </summary>
    private void OpenResultPopup()
    {
        ResultData.gameObject.SetActive(true);
        ResultData.SetInfo(ResultNotification, PlayerBasicInfo);

        NetworkConnection.instance.NetCommand(PacketType.RealTimeArena_MissionRequestParameter, null, null, false);

        ProgressSetActive(false);
    }
    /// <summary>
    /// True on player B. Update returns before the simulation block for it, so player B mostly
    /// applies what arrives in packets.
    /// </summary>
    public bool Receiver 
    {
        get { return bMust_Receiver; }
    }
    /// <summary>
    /// Runs before Start. Both PlayersData arrays get ten entries because SetRTAHeroData indexes
    /// them by unit-list position, so a unit list must hold at most ten heroes.
    /// </summary>
    private void Awake()
    {
        // Restores normal speed in case an earlier scene left the time scale changed.
        Time.timeScale = 1.0f;
        Accidx = NetworkCS.UserAccount.pid;
        MyTeamPlayerData = new PlayersData[10];
        EnemyTeamPlayerData = new PlayersData[10];
        for (int i = 0; i < 10; i++)
        {
            MyTeamPlayerData[i] = new PlayersData();
            EnemyTeamPlayerData[i] = new PlayersData();
        }

        // Holder for benched heroes: TransformInitialize zeroes it, then it is moved to z = -100.
        Wait_Station = new GameObject();
        TransformInitialize(Wait_Station);
        Wait_Station.transform.position = new Vector3(0,0,-100);
    }

    /// <summary>
    /// Resets position to the origin, scale to one and rotation to identity.
    /// </summary>
    private void TransformInitialize(GameObject _Obj)
    {
        _Obj.transform.position = Vector3.zero;
        _Obj.transform.localScale = Vector3.one;
        _Obj.transform.rotation = Quaternion.identity;
    }


    /// <summary>
    /// Set-up order matters. MasterCheck sets bMyTeamIsA, which InitCameraObject and InitPvp both
    /// read, and InitPvp ends by telling the server this client has loaded.
    /// </summary>
    private void Start()
    {
        // Keeps the screen on during the match; the lobby buttons restore the setting from the
        // GameScreenSaver preference.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ManagerCS.instance.ResetHeroAssetData();
        // Starts background track 1, which EndGameFlagSetting stops when the match ends.
        ManagerCS.instance.PlayBgmNumber = 1;
        SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);

        bEndGame = false;



        MasterCheck();
        InitCameraObject();
        InitPvp();
        PlayPvp();
        // Only from here on does Update run its body.
        IsManagerStart = true;


        #region 카운트 레퍼런스 업데이트
        // Gives the Obscured types fresh random keys at once. The byte casts keep only the low
        // eight bits of a value in 1000-9999999, so those two keys fall in 0-255.
        ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredByte.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
        ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
        ObscuredBool.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
        ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString());

        // Repeats the re-keying every 2.5 seconds for as long as this component runs.
        StartCoroutine(UpdateCryptoKey());
        #endregion
    }

    /// <summary>
    /// Endless loop that Unity stops only when this GameObject is deactivated or the behaviour
    /// destroyed. WaitForSeconds uses scaled time, so a time scale of zero would also pause the
    /// re-keying.
    /// </summary>
    private IEnumerator UpdateCryptoKey()
    {
        while (true)
        {
            ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredByte.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
            ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
            ObscuredBool.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
            ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString());

            yield return new WaitForSeconds(2.5f);
        }
    }


    /// <summary>
    /// Sets up the cameras before the intro: finds or spawns the main camera, aims it at the shared
    /// target, reads AreaInfo and prepares the intro camera, and leaves the main camera switched
    /// off.
    /// </summary>
    private void InitCameraObject()
    {
        GameObject mainCameraObject = GameObject.Find("Main Camera");

        // With no Main Camera in the scene, the prefab is spawned and its (Clone) suffix removed,
        // so later GameObject.Find calls by name still match it.
        if (mainCameraObject == null)
        {
            GameObject camera = (GameObject)Resources.Load("Prefab/Etc/Main Camera") as GameObject;
            mainCameraObject = Instantiate(camera) as GameObject;
            mainCameraObject.name = mainCameraObject.name.Replace("(Clone)", string.Empty);
            mainCameraObject.name = mainCameraObject.name.Trim();
            mainCameraObject.transform.position = new Vector3(27.0f, 47f, 0f);
        }

        if (mainCameraObject != null)
        {
            pMainCamera = mainCameraObject.GetComponent<Camera>();
            // The camera prefab must have a child named SubCamera with a Camera component.
            pSubCamera = mainCameraObject.transform.FindChild("SubCamera").GetComponent<Camera>();
            // StartCoroutine runs the coroutine synchronously up to its first yield, so
            // pCameraAction is already assigned when the SetNextCameraInfo call below uses it.
            StartCoroutine(CorutineResetCameraTarget(0.0f));
        }

        // Runs only when no AreaInfo was assigned. Player B zeroes Camera_H on the shared
        // AreaInfo, and every later SetNextCameraInfo call reads that value.
        if(curAreaInfo == null)
        {
            curAreaInfo = transform.GetComponent<AreaInfo>();
            if (bMyTeamIsA == false)
                curAreaInfo.Camera_H = 0;

            // Before the intro the camera aims at the area view pulled in by a quarter of
            // StartCameraDistance, moving at StartCameraZoomSpeed.
            pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance - StartCameraDistance / 4.0f, curAreaInfo.Camera_H, curAreaInfo.Camera_V, 0.001f, StartCameraZoomSpeed);
        }

        // The intro camera takes over: the sub camera is switched off here, and CorutineGameReady
        // switches it back on.
        if (EventCameraObject == null)
        {
            EventCameraObject = (GameObject)Resources.Load("Re_Effect/event/PVP_Camera") as GameObject;
            pSubCamera.enabled = false;
            EventCameraObject = Instantiate(EventCameraObject) as GameObject;
            if (bMyTeamIsA == false)
            {
                Quaternion rotConv = EventCameraObject.transform.rotation;
                rotConv.y = 180.0f;
                EventCameraObject.transform.rotation = rotConv;
            }
        }

        // The intro animation is held at its start until CorutineGameReady plays it, and the main
        // camera stays off until the intro ends.
        EventCameraObject.GetComponentInChildren<Animation>().Stop();
        pMainCamera.enabled = false;
    }

    /// <summary>
    /// Waits _WaitTime seconds, then reuses the scene object named PVPCamera_Target or creates it
    /// at (0, 1, 0), and makes the camera follow and look at it.
    /// </summary>
    public IEnumerator CorutineResetCameraTarget(float _WaitTime)
    {
        // Fetched before the wait so callers can use pCameraAction as soon as StartCoroutine
        // returns.
        if(pCameraAction == null)
        { 
            pCameraAction = pMainCamera.GetComponent<CameraAction>();
        }

        yield return new WaitForSeconds(_WaitTime);

        GameObject _pObject = null;
        if (GameObject.Find("PVPCamera_Target") == null)
        {
            _pObject = new GameObject();
            _pObject.name = "PVPCamera_Target";
            _pObject.transform.position = new Vector3(0f, 1f, 0f);
        }
        else
        {
            _pObject = GameObject.Find("PVPCamera_Target");
        }

        pCameraAction.SetCamera_OneTarget(_pObject);
        pCameraAction.SetLeaderLookTransform(_pObject);
    }

    /// <summary>
    /// The lists must exist before InitMyTeam fills them. Every hero must be spawned before
    /// NeedNotActionDataDestroy strips its extra components, and SetGameReady then marks the
    /// entered heroes as ready.
    /// </summary>
    private void InitPvp() 
    {
        IsStart = false;
        EnterHeroList = new List<RTAHeroChangeInfo>();
        WaitHeroList = new List<RTAHeroChangeInfo>();
        InitMyTeam();
        InitEnemyTeam();


        NeedNotActionDataDestroy();
        SetGameReady();

        // Reports this client as loaded. Once both clients have, a StartInGameCombatNotification
        // arrives and Ingame_NotificationUpdate calls InGameLoadFinish_Effect.
        RealTimeArenaConnection.instance.InGameLoadComplete(PlayerBasicInfo.MyUserIdxInfo);
    }

#region Load완료 통신후 Effect
    /// <summary>
    /// Called once both clients have loaded: starts the intro timeline and sets the clock to the
    /// full limit.
    /// </summary>
    private void InGameLoadFinish_Effect()
    {
        StartCoroutine(CorutineGameReady());

        RTAPlayTime = GameConstraints.RTA_PlayLimitTime;
        RTAStartTime = RTAPlayTime;
    }
    /// <summary>
    /// Intro timeline. After 1.9 s the match starts and the start effect and intro camera play; 0.5
    /// s later the heroes leave the ready state; 2.2 s after that the main and sub cameras come on
    /// at the play view and the intro camera is destroyed, 4.6 s in total.
    /// </summary>
    private IEnumerator CorutineGameReady()
    {
        yield return new WaitForSeconds(1.9f);

        IsStart = true;
        InGameStart_WaitConnectObj.SetActive(false);
        PvpStartEffect();
        EventCameraObject.GetComponentInChildren<Animation>().Play();
        yield return new WaitForSeconds(0.50f);
        ResetGameReady();
        yield return new WaitForSeconds(2.2f);
        pMainCamera.enabled = true;
        pSubCamera.enabled = true;
        // Same view that UpdateCamera requests every frame afterwards: area distance plus 4 and V
        // minus 7.
        pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance + 4.0f, curAreaInfo.Camera_H, curAreaInfo.Camera_V - 7.0f, 0.1f, 0.3f, true);
        Destroy(EventCameraObject);
    }

    /// <summary>
    /// Clears IsGameReady on the entered heroes of both sides; null slots are skipped and benched
    /// heroes are left as they are.
    /// </summary>
    private void ResetGameReady()
    {
        RealTimeArenaAction _Action = null;

        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            if (EnterMy_Team[i] == null)
                continue;

            _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            _Action.IsGameReady = false;
        }

        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] == null)
                continue;

            _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            _Action.IsGameReady = false;
        }
    }
#endregion

    //PVP시작시
    public void PlayPvp()
    {
    }

    
    /// <summary>
    /// Spawns the start banner under WarningCamera. The prefab's own position and scale are read
    /// first and reapplied as local values, because assigning a parent keeps the world transform
    /// and would shift them.
    /// </summary>
    private void PvpStartEffect()
    {
        GameObject gameStartEffect = (GameObject)Resources.Load("Prefab/Etc/e_arena_combat_start") as GameObject;

        Vector3 vec = gameStartEffect.transform.position;
        Vector3 vec1 = gameStartEffect.transform.localScale;

        GameObject effectInst = Instantiate(gameStartEffect) as GameObject;
        effectInst.transform.parent = GameObject.Find("WarningCamera").transform;
        effectInst.transform.localPosition = vec;
        effectInst.transform.localScale = vec1;
    }

    /// <summary>
    /// Sets IsGameReady on every entered hero of both sides; it runs during set-up and again from
    /// EndGameFlagSetting when the match ends.
    /// </summary>
    private void SetGameReady()
    {
        RealTimeArenaAction _Action = null;

        for(int i = 0; i < EnterMy_Team.Length;i++)
        {
            if (EnterMy_Team[i] == null)
                continue;

            _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            _Action.IsGameReady = true;
        }

        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] == null)
                continue;

            _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            _Action.IsGameReady = true;
        }
    }

    /// <summary>
    /// Decides the role. This client is player A and master only when both the master's accidx and
    /// serverID match its own account id and login index; anything else makes it player B and a
    /// receiver.
    /// </summary>
    private void MasterCheck()
    {
        if(NetworkCS.RTAStorage.Values.EnterRoomNotification.Master.accidx == Accidx &&
            NetworkCS.RTAStorage.Values.EnterRoomNotification.Master.serverID == ApplicationData.loginIndex)
        {
            bMyTeamIsA = true;
            bMust_Receiver = false;

            PlayerBasicInfo.MyNickName = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.nickname;
            PlayerBasicInfo.EnemyNickName = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.nickname;

            PlayerBasicInfo.MyUserIdxInfo = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.userInfo;
            PlayerBasicInfo.EnemyUserIdxInfo = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.userInfo;
            EnemyAccidx = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.userInfo.accidx;

            PlayerBasicInfo.MyContryCode = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.countryCode;
            PlayerBasicInfo.EnemyContryCode = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.countryCode;

            // Only this player's own special skill list is bound to the buttons.
            SpecialSkillSetting(NetworkCS.RTAStorage.Values.StartCombatNotification.playerA_SpecialSkillList);
        }
        else
        {
            bMyTeamIsA = false;
            bMust_Receiver = true;

            PlayerBasicInfo.MyNickName = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.nickname;
            PlayerBasicInfo.EnemyNickName = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.nickname;

            PlayerBasicInfo.MyUserIdxInfo = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.userInfo;
            PlayerBasicInfo.EnemyUserIdxInfo = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.userInfo;
            EnemyAccidx = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.userInfo.accidx;

            PlayerBasicInfo.MyContryCode = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerB.countryCode;
            PlayerBasicInfo.EnemyContryCode = NetworkCS.RTAStorage.Values.EnterRoomNotification.playerA.countryCode;

            SpecialSkillSetting(NetworkCS.RTAStorage.Values.StartCombatNotification.playerB_SpecialSkillList);
        }
        Debug.LogError("방장 Accidx " + NetworkCS.RTAStorage.Values.EnterRoomNotification.Master.accidx + " 내 Accidx " + Accidx);
    }

    /// <summary>
    /// Binds skill i of the list to SpecialSkillBtns[i], so there must be at least as many buttons
    /// as skills. An id missing from RealTimeArenaSkillTable leaves its button unchanged and adds
    /// no entry to dRTA_SpecialSkillActive.
    /// </summary>
    private void SpecialSkillSetting(List<int> _SkillList)
    {
        for (int i = 0; i < _SkillList.Count; i++)
        {
            Debug.LogError("SkillMIdx : " + _SkillList[i]);
            RealTimeArenaSkillTable.SkillInfo _info = TableManagerCS.instance.RealTimeArenaSkillTable.skill_info.Find(row => (int)(row.midx) == (int)_SkillList[i]);
            if(_info != null)
            {
                SpecialSkillBtns[i].transform.FindChild("icon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _info.icon);
                // The button's name becomes the midx, so SpecialSkillBtn and
                // Check_SpecialSkillNotification can parse it back.
                SpecialSkillBtns[i].name = _info.midx.ToString();
                // Skill 10005 is the one Set_Meteor plays, so its effect prefab is loaded ahead of
                // time.
                if(_info.midx == 10005)
                {
                    MeteorObj = ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_pvp_meteo_001") as GameObject;
                }

                // The flag starts false and becomes true when a packet shows the skill was used.
                dRTA_SpecialSkillActive.Add((RTA_SpecialSkill)_info.midx,false);
            }
        }
    }

	//동기화 문제 지적받음 빠른 수혈
    private void NeedNotActionDataDestroy()
    {
        // Removes LeaderAction, MonsterAction and SupporterAction from every spawned hero on both
        // fields and benches, so only the RealTimeArenaAction added during set-up drives it.
        // DestroyImmediate removes them in this frame, before SetGameReady runs.
        for(int i = 0; i < EnterMy_Team.Length; i++)
        {
            DestroyImmediate(EnterMy_Team[i].GetComponent<LeaderAction>());
            DestroyImmediate(EnterMy_Team[i].GetComponent<MonsterAction>());
            DestroyImmediate(EnterMy_Team[i].GetComponent<SupporterAction>());
        }

        for (int i = 0; i < WaitMy_Team.Length; i++)
        {
            DestroyImmediate(WaitMy_Team[i].GetComponent<LeaderAction>());
            DestroyImmediate(WaitMy_Team[i].GetComponent<MonsterAction>());
            DestroyImmediate(WaitMy_Team[i].GetComponent<SupporterAction>());
        }

        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            DestroyImmediate(EnterEnemy_Team[i].GetComponent<LeaderAction>());
            DestroyImmediate(EnterEnemy_Team[i].GetComponent<MonsterAction>());
            DestroyImmediate(EnterEnemy_Team[i].GetComponent<SupporterAction>());
        }

        for (int i = 0; i < WaitEnemy_Team.Length; i++)
        {
            DestroyImmediate(WaitEnemy_Team[i].GetComponent<LeaderAction>());
            DestroyImmediate(WaitEnemy_Team[i].GetComponent<MonsterAction>());
            DestroyImmediate(WaitEnemy_Team[i].GetComponent<SupporterAction>());
        }
    }

    /// <summary>
    /// Builds my side from my player letter's unit list. The first five heroes go onto the field at
    /// formation slots, the rest become a bench under Wait_Station with picker entries, and the HUD
    /// and HP totals are filled along the way.
    /// </summary>
    private void InitMyTeam()
    {
        //가지고 있는 모든 캐릭터 정보 List Combat
        List<CombatCharacterData> _CombatCharacterList = null;

        // Player A's list when this client is master, player B's otherwise.
        if(bMyTeamIsA)
            _CombatCharacterList = NetworkCS.RTAStorage.Values.StartCombatNotification.PlayerA_UnitList;
        else
            _CombatCharacterList = NetworkCS.RTAStorage.Values.StartCombatNotification.PlayerB_UnitList;

        // With no list nothing is built, and the team arrays stay unassigned.
        if (_CombatCharacterList == null)
        {
            Debug.LogError("MyTeamInfo Is Null (Not Find Accidx");
            return;
        }


        // Fresh copy of formation1's slot positions; entries are overwritten in place below.
        Vector3[] PvpFormation = GetPvpFormation(1);
        RealTimeArenaAction _Action = null;




        MyTeam_Hp = 0;
        // At most five heroes go onto the field: a list of 8 gives 5 entered and 3 benched.
        int AccidxCount = _CombatCharacterList.Count;
        if(AccidxCount > 5)
            AccidxCount = 5;
        EnterMy_Team = new GameObject[AccidxCount];
        for (int i = 0; i < AccidxCount; i++)
        {
            // Fills MyTeamPlayerData[i], whose PrefabData the next line instantiates.
            SetRTAHeroData(_CombatCharacterList[i],i, false,true);
            EnterMy_Team[i] = Instantiate(MyTeamPlayerData[i].PrefabData) as GameObject;

            // Position comes from the hero's slotidx, not its list index. With posSpace 15 and a
            // slot x of 2 the hero stands at x = 17 for player A and x = -17 for player B, keeping
            // the slot's y and z.
            int slotidx = _CombatCharacterList[i].slotidx;
            float SpaceLength = posSpace + PvpFormation[slotidx].x;
            SpaceLength = bMyTeamIsA ? SpaceLength : -SpaceLength; //2팀일때는 플러스 1팀일때는 마이너스
            PvpFormation[slotidx].x = SpaceLength;
            EnterMy_Team[i].transform.position = PvpFormation[slotidx];

            // Player A's heroes turn -90 degrees about y and player B's +90; InitEnemyTeam uses
            // the opposite signs, so the two teams face each other.
            float rotdegree = bMyTeamIsA ? -90 : 90;
            EnterMy_Team[i].transform.rotation = Quaternion.Euler(new Vector3(0, rotdegree, 0));
            // RealTimeArenaAction is added at runtime and set up from the filled PlayersData and
            // its resource and costume data.
            _Action = EnterMy_Team[i].AddComponent<RealTimeArenaAction>();
            _Action.InitPvpMode((i == 0), CREATURE_TYPE.RTA_MYTEAM);	//리더만 피격 여부 판단 하도록
            // Entered heroes of mine get ids 1000 + i; entered enemies get 2000 + i.
            _Action.InitLeaderAction(MyTeamPlayerData[i],(1000 + i),true,NavRadius, MyTeamPlayerData[i].ResourceData, MyTeamPlayerData[i].CostumeData);
            // cu_id ties this object to packets; Find_CuId_EnterHero and Find_CuId_AllHero match
            // on it.
            _Action.Set_Cu_Id(_CombatCharacterList[i].cu_id,_CombatCharacterList[i].accidx);
            _Action.CostumeIdx = _CombatCharacterList[i].cosidx;
            //전체 HP
            MyTeam_Hp += _Action.pLeaderData.CurrentHP;

            // EnterHeroList[i] is bound to EnterHeroGrid child i, matching EnterMy_Team[i].
            RTAHeroChangeInfo _RTAHeroChangeInfo = new RTAHeroChangeInfo(EnterHeroGrid.GetChild(i).gameObject,_CombatCharacterList[i]);
            EnterHeroList.Add(_RTAHeroChangeInfo);

            #region Enter Hero Top HeroUI

            // HUD slot i is switched on and given the same photo and synastry icon as the picker
            // entry.
            A_TeamLeftTopGrid.transform.GetChild(i).gameObject.SetActive(true); 

            A_TeamLeftTopGrid.GetChild(i).FindChild("photo").GetComponent<UITexture>().mainTexture = _RTAHeroChangeInfo.GetMainTexture();
            // The first hero's texture name goes to the result popup.
            if (i == 0)
                PlayerBasicInfo.MyHeroG_Idx = _RTAHeroChangeInfo.GetMainTexture().name;

            string SynastrySprite = _RTAHeroChangeInfo.GetSynastrySpriteName();
            A_TeamLeftTopGrid.GetChild(i).transform.FindChild("synastry").GetComponent<UISprite>().spriteName = SynastrySprite;
            A_TeamLeftTopGrid.GetChild(i).transform.FindChild("synastry").gameObject.SetActive(SynastrySprite != string.Empty); //상성 아이콘 없으면 오브젝트 숨기는용
            // Tints my side's HP bar; the enemy HUD uses a different tint.
            A_TeamLeftTopGrid.GetChild(i).transform.FindChild("hp/Sprite").GetComponent<UISprite>().color = DefineClass.getColor((byte)122, (byte)234, (byte)40, (byte)255);
            #endregion
        }


        // A bench exists only when the list has more than five heroes; otherwise the no_hero label
        // is shown.
        if (AccidxCount < _CombatCharacterList.Count)
        {
            int waitTeamCount = _CombatCharacterList.Count - AccidxCount;
            WaitMy_Team = new GameObject[waitTeamCount];
            for (int i = AccidxCount; i < _CombatCharacterList.Count; i++)
            {
                SetRTAHeroData(_CombatCharacterList[i], i, false, true);
                // Bench index is list index minus five: list entry 6 lands in WaitMy_Team[1].
                WaitMy_Team[i - AccidxCount] = Instantiate(MyTeamPlayerData[i].PrefabData) as GameObject;

                //대기에있는팀 슬롯 위치 가지고 와서 대기석에있을떄 사용하려고 변수 남겨둠
                int slotidx = _CombatCharacterList[i].slotidx;

                // Parented to Wait_Station and placed at the world origin; since it is switched
                // off below, it is not seen there.
                WaitMy_Team[i - AccidxCount].transform.parent = Wait_Station.transform;
                WaitMy_Team[i - AccidxCount].transform.position = new Vector3(0, 0, 0);
                WaitMy_Team[i - AccidxCount].transform.rotation = Quaternion.identity;

                _Action = WaitMy_Team[i - AccidxCount].AddComponent<RealTimeArenaAction>();
                _Action.InitPvpMode(false, CREATURE_TYPE.RTA_MYTEAM);	//PvpType 설정
                // Bench heroes continue the 1000 + i numbering, so list entry 5 gets 1005.
                _Action.InitLeaderAction(MyTeamPlayerData[i], (1000 + i), true, NavRadius, MyTeamPlayerData[i].ResourceData, MyTeamPlayerData[i].CostumeData);
                
                _Action.Set_Cu_Id(_CombatCharacterList[i].cu_id, _CombatCharacterList[i].accidx);
                _Action.CostumeIdx = _CombatCharacterList[i].cosidx;
                // Benched heroes start inactive and are switched on only when tagged in.
                WaitMy_Team[i - AccidxCount].gameObject.SetActive(false);
                int WaitGridIndex = i - AccidxCount;
                

                // WaitHeroList[k] is bound to WaitHeroGrid child k and matches WaitMy_Team[k].
                RTAHeroChangeInfo _RTAHeroChangeInfo = new RTAHeroChangeInfo(WaitHeroGrid.GetChild(WaitGridIndex).gameObject, _CombatCharacterList[i]);
                WaitHeroList.Add(_RTAHeroChangeInfo);
            }

            // Hides bench picker slots that have no hero. Grid child j stands for list entry j +
            // 5, so with 7 heroes children 2, 3 and 4 are hidden.
            if (_CombatCharacterList.Count < 10)
            {
                for (int i = _CombatCharacterList.Count; i < 10; i++)
                {
                    int j = i - 5;
                    WaitHeroGrid.transform.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
        else 
        {
            // No bench: the grid is hidden and the parent's no_hero label shown.
            WaitHeroGrid.gameObject.SetActive(false);
            WaitHeroGrid.transform.parent.FindChild("no_hero").gameObject.SetActive(true);

        }
        // The field picker stays hidden until SelectChangeHero opens it.
        EnterHeroGrid.transform.parent.gameObject.SetActive(false);

		// The starting total becomes my team's maximum.
		MyTeam_MaxHp = MyTeam_Hp;


        Transform ATeamLeftTopHeroInfo = A_TeamLeftTopGrid.transform.parent;
        // The name comes from the local user data, and the count is the full list size, field plus
        // bench; WaitTeamCountUpdate later replaces it with the living count.
        ATeamLeftTopHeroInfo.FindChild("name").GetComponent<UILabel>().text = ManagerCS.instance.UserData.nickname;
        ATeamLeftTopHeroInfo.FindChild("hero_number").GetComponent<UILabel>().text = _CombatCharacterList.Count.ToString();
        UITexture FlagObj = ATeamLeftTopHeroInfo.FindChild("flag").GetComponent<UITexture>();
        // The flag texture is loaded into the HUD by a coroutine.
        StartCoroutine(ManagerCS.instance.GetCountryFlag(ApplicationData.country, FlagObj));
}

    /// <summary>
    /// First step of a tag. The pressed bench button's name is its WaitHeroList index; a hero still
    /// on its 15-second cooldown is ignored, otherwise it is marked and the field picker opens.
    /// </summary>
    public void SelectChangeHero()
    {
        if (IsStart == false)
            return;

        int select = int.Parse(UIButton.current.name);
        if (WaitHeroList[select].IsCoolTime())
            return;

        WaitHeroSelectObjHide(select);
        EnterHeroGrid.transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// Closes the field picker and clears every bench mark, ending the tag without a swap.
    /// </summary>
    public void CancelEnterHero()
    {
        EnterHeroGrid.transform.parent.gameObject.SetActive(false);
        WaitHeroSelectObjHide();
    }

    /// <summary>
    /// Second step of a tag. The pressed field button's name is the entered slot; a slot carrying
    /// the tag ban mark is refused. The bench hero is the first entry whose select mark is active,
    /// as set by SelectChangeHero.
    /// </summary>
    public void SelectSwapHero()
    {
        if (IsStart == false)
            return;

        int select = int.Parse(UIButton.current.name);
        if (EnterHeroList[select].GetTagBanObjActive())
            return;

        int WaitSelect = WaitHeroList.FindIndex(row => (bool)row.SelectObj.activeSelf == true);
        // No marked bench hero means no tag.
        if (WaitSelect < 0)
            return;

        //현재 인게임에서 플레이 중인 Hero 대기석으로 인게임엔 시작한 케릭터 옴겨서 포지션에서 단순 SetActive켜줌
        WaitMy_Team[WaitSelect].transform.parent = null;
        // The incoming hero takes the outgoing hero's exact world position.
        WaitMy_Team[WaitSelect].transform.position = EnterMy_Team[select].transform.position;
        WaitMy_Team[WaitSelect].SetActive(true);
        // The outgoing hero goes to the bench holder and is switched off.
        EnterMy_Team[select].transform.parent = Wait_Station.transform;
        EnterMy_Team[select].SetActive(false);

        //리스트도 위치 바꿔줌
        GameObject Temp = WaitMy_Team[WaitSelect];
        WaitMy_Team[WaitSelect] = EnterMy_Team[select];
        EnterMy_Team[select] = Temp;





        // From here EnterMy_Team[select] holds the incoming hero and WaitMy_Team[WaitSelect] the
        // outgoing one.
        RealTimeArenaAction EnterAction = EnterMy_Team[select].GetComponent<RealTimeArenaAction>();
        EnterAction.GetAiModule().SetFirstTargeting(true);            //태그할때 Ai조건 초기화

        //스타트 이펙트 ㄱㄱ
        EnterAction.SetStartEffect(true);

        // Both heroes start with their primary and awaken primary2 cooldown flags cleared.
        EnterAction.pLeaderData.IsSkillCoolTime = false;
        EnterAction.pLeaderData.IsAwakenPrimary2SkillCoolTime = false;

        // Only the master grants the post-tag invincibility here.
        if (Receiver == false)
        {
            EnterAction.SetInvensible(GameConstraints.RealTimeArena_InvensibleTime);
        }

        RealTimeArenaAction WaitAction = WaitMy_Team[WaitSelect].GetComponent<RealTimeArenaAction>();
        WaitAction.GetAiModule().SetFirstTargeting(true);            //태그할때 Ai조건 초기화
        WaitAction.pLeaderData.IsSkillCoolTime = false;
        WaitAction.pLeaderData.IsAwakenPrimary2SkillCoolTime = false;

        // Prepares the outgoing hero's recovery data as it goes to the bench.
        WaitAction.RecoveryDataSetting();
        // Tells the server which cu_id enters and which leaves; on the other client that tag is
        // handled by Receive_HeroTag.
        RealTimeArenaConnection.instance.Send_HeroTag(EnterAction.cu_id, WaitAction.cu_id);


        // The picker entries swap data. The field entry takes the incoming hero's data, and the
        // bench entry takes the outgoing hero's data and starts its 15-second cooldown.
        CombatCharacterData ChangerCharData = new CombatCharacterData();
        ChangerCharData = EnterHeroList[select].CharData;

        EnterHeroList[select].CopyTo(WaitHeroList[WaitSelect].CharData, false);
        WaitHeroList[WaitSelect].CopyTo(ChangerCharData,true);

        // HUD slot select is redrawn from the updated field entry, so it must follow the CopyTo
        // calls.
        TopHeroUIChangeTexture_MyTeam(select);
        HeroHPGaugeUpdate();

        // A dead outgoing hero's bench entry is hidden so it cannot be picked again.
        if(WaitAction.IsHeroDeath)
        {
            WaitHeroList[WaitSelect].DeActiveObj();
        }
        // When the bench grid lists no children, the no_hero label is shown.
        if (WaitHeroGrid.GetChildList().Count <= 0)
        {
            WaitHeroGrid.transform.parent.FindChild("no_hero").gameObject.SetActive(true);
        }

        // Both grids re-lay out their visible children after the changes.
        EnterHeroGrid.Reposition();
        WaitHeroGrid.Reposition();

        // Closes the picker and clears the bench marks.
        CancelEnterHero();
    }
    /// <summary>
    /// Applies the opponent's tag. The entering hero is found in WaitEnemy_Team and the leaving one
    /// in EnterEnemy_Team by component reference; their activity, position and array slots are
    /// swapped, and HUD slot j is updated.
    /// </summary>
    private void Receive_HeroTag(RealTimeArenaAction _LeaveHeroAction, RealTimeArenaAction _EnterHeroAction)
    {


        //들어가는 놈 나가는놈 포지션 바꿔줌
        if (IsStart == false) 
            return;

        RealTimeArenaAction _MyWaitAction = null;
        RealTimeArenaAction _MyEnterAction = null;
        bool bTagSuccess = false;
        for (int i = 0; i < WaitEnemy_Team.Length; i++)
        {
            _MyWaitAction = null;
            _MyWaitAction = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (_MyWaitAction != null && _MyWaitAction == _EnterHeroAction)
            {
                for(int j = 0; j < EnterEnemy_Team.Length;j++)
                {
                    _MyEnterAction = null;
                    _MyEnterAction = EnterEnemy_Team[j].GetComponent<RealTimeArenaAction>();
                    if (_MyEnterAction != null && _MyEnterAction == _LeaveHeroAction)
                    {                        
                        WaitEnemy_Team[i].transform.parent = null;
                        WaitEnemy_Team[i].transform.position = EnterEnemy_Team[j].transform.position;
                        WaitEnemy_Team[i].SetActive(true);

 
                        // Both heroes' AI targeting is reset so they pick targets afresh.
                        _MyWaitAction.GetAiModule().SetFirstTargeting(true);

                        //스타트 이펙트 ㄱㄱ
                        _MyWaitAction.SetStartEffect(true);

                        EnterEnemy_Team[j].transform.parent = Wait_Station.transform;
                        EnterEnemy_Team[j].SetActive(false);

                        _MyEnterAction.GetAiModule().SetFirstTargeting(true);

                        // Only the master grants invincibility to the incoming hero and resets the
                        // outgoing hero's recovery, buffs and troubles; the receiver only removes
                        // the outgoing hero's effects.
                        if(Receiver == false)
                        {
                            _MyWaitAction.SetInvensible(GameConstraints.RealTimeArena_InvensibleTime);

                            _MyEnterAction.RecoveryDataSetting();
                            _MyEnterAction.ResetAll_BuffAndTroubleData();
                        }
			else
			{
			    _MyEnterAction.AllDestroyEffect();
			}

                        // After the swap EnterEnemy_Team[j] is the incoming hero, so HUD slot j
                        // shows it.
                        GameObject Temp = WaitEnemy_Team[i];
                        WaitEnemy_Team[i] = EnterEnemy_Team[j];
                        EnterEnemy_Team[j] = Temp;
                        TopHeroUIChangeTexture_EnemyTeam(j, _MyWaitAction);
                        bTagSuccess = true;
                        // Leaves the inner loop only. The outer loop keeps going, but the bench
                        // slot now holds the leaving hero, which cannot match the entering action
                        // again.
                        break;
                    }
                }
            }
        }

        // A tag with no match in the arrays is only logged.
        if(bTagSuccess == false)
        {
            Debug.LogError("Swap Fail! ");
        }
        // Gauges are refreshed whether or not a swap happened.
        HeroHPGaugeUpdate();
    }



    /// <summary>
    /// With the default -1 every bench mark is hidden; with an index only that entry's mark is
    /// shown. SelectSwapHero reads the marks back to find the chosen bench hero.
    /// </summary>
    private void WaitHeroSelectObjHide(int _WaitHeroIdx = -1)
    {
        for(int i = 0; i< WaitHeroList.Count; i++)
        {
            if(_WaitHeroIdx < 0)
            {//ALL Item Hide
                WaitHeroList[i].SelectObj.SetActive(false);
            }
            else
            {//Except Other Item Hide
                if (i == _WaitHeroIdx)
                    WaitHeroList[i].SelectObj.SetActive(true);
                else
                    WaitHeroList[i].SelectObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Advances each bench entry's cooldown display once per frame.
    /// </summary>
    private void SwapHeroCoolTimeUpdate()
    {
        for (int i = 0; i < WaitHeroList.Count; i++)
        {
            WaitHeroList[i].UpdateTimer();
        }
    }

    /// <summary>
    /// Redraws my HUD slot from EnterHeroList, so the list entry must be updated first.
    /// </summary>
    private void TopHeroUIChangeTexture_MyTeam(int LeaveHeroIdx)
    {
        A_TeamLeftTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("photo").GetComponent<UITexture>().mainTexture = EnterHeroList[LeaveHeroIdx].GetMainTexture();
        string SynastrySprite = EnterHeroList[LeaveHeroIdx].GetSynastrySpriteName();
        A_TeamLeftTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("synastry").GetComponent<UISprite>().spriteName = SynastrySprite;
        A_TeamLeftTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("synastry").gameObject.SetActive(SynastrySprite != string.Empty); //상성 아이콘 없으면 오브젝트 숨기는용
    }
    /// <summary>
    /// Rebuilds the enemy HUD icon from the hero's table index and costume, with cosmanidx 0, and
    /// clears the slot's death mark because the hero has just entered.
    /// </summary>
    private void TopHeroUIChangeTexture_EnemyTeam(int LeaveHeroIdx,RealTimeArenaAction EnterHeroAction)
    {
        string HeroIconName = ManagerCS.instance.GetHeroCostumeIcon(EnterHeroAction.pLeaderData.Index, EnterHeroAction.CostumeIdx, 0L);
        B_TeamRightTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconName);

        HeroBases _HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(EnterHeroAction.pLeaderData.Index);
        string SynastrySprite = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_HeroBase.hero_synastry);
        B_TeamRightTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("synastry").GetComponent<UISprite>().spriteName = SynastrySprite;
        B_TeamRightTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("synastry").gameObject.SetActive(SynastrySprite != string.Empty); //상성 아이콘 없으면 오브젝트 숨기는용
        B_TeamRightTopGrid.GetChild(LeaveHeroIdx).transform.FindChild("death").gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes HP displays. My entered heroes feed both the picker and the HUD, my bench heroes
    /// only the picker, and enemy entered heroes only the HUD.
    /// </summary>
    private void HeroHPGaugeUpdate()
    {
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            // The field value is read from the hero's own HP gauge.
            float gaugeValue = TempAction.GetHPGauge().value;
            EnterHeroList[i].SetGaugeValue(gaugeValue);


            Transform TempTrans = A_TeamLeftTopGrid.GetChild(i);
            TempTrans.FindChild("hp").GetComponent<UIProgressBar>().value = EnterHeroList[i].GetGaugeValue();
            // Shown as a truncated percentage: 0.456 becomes 45%.
            float gaugeValue100f = (gaugeValue * 100.0f);
            TempTrans.FindChild("hp/hp_num").GetComponent<UILabel>().text = string.Format("{0}%", (int)gaugeValue100f);

            GameObject DeadObj = TempTrans.FindChild("death").gameObject;
            // The death mark is switched only when its state differs, and the picker entry's mark
            // follows it.
            if (TempAction.IsHeroDeath)
            {
                if (DeadObj.activeSelf == false)
                {
                    TempTrans.FindChild("death").gameObject.SetActive(true);
                    EnterHeroList[i].SetDeathObj(true);
                }
            }
            else
            {
                //빈도 적음
                if (DeadObj.activeSelf == true)
                {
                    TempTrans.FindChild("death").gameObject.SetActive(false);
                    EnterHeroList[i].SetDeathObj(false);
                }
            }
        }
        // Benched heroes are inactive, so their gauge is set here from CurrentHP / maxHp before it
        // is copied: 750 HP of 3000 gives 0.25.
        for (int i = 0; i < WaitMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                //HP Slider 속에 Text가 index 0 이라 index 1번으로 할때 gauge값 갱신
                TempAction.GetHPGauge().value = ((int)TempAction.pLeaderData.CurrentHP * 1.0f / (int)TempAction.pLeaderData.Datas.maxHp);
                float gaugeValue = WaitMy_Team[i].GetComponent<RealTimeArenaAction>().GetHPGauge().value;
                WaitHeroList[i].SetGaugeValue(gaugeValue); 
            }
        }
        // Enemy entered heroes only update the HUD, since there is no picker for them.
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            float gaugeValue = TempAction.GetHPGauge().value;
            Transform TempTrans = B_TeamRightTopGrid.GetChild(i);
            TempTrans.FindChild("hp").GetComponent<UIProgressBar>().value = gaugeValue;
            float gaugeValue100f = (gaugeValue * 100.0f);
            TempTrans.FindChild("hp/hp_num").GetComponent<UILabel>().text = string.Format("{0}%", (int)gaugeValue100f);

            GameObject DeadObj = TempTrans.FindChild("death").gameObject;
            if (TempAction.IsHeroDeath)
            {
                if (DeadObj.activeSelf == false)
                {
                    TempTrans.FindChild("death").gameObject.SetActive(true);
                }
            }
            else
            {
                //빈도 적음
                if (DeadObj.activeSelf == true)
                {
                    TempTrans.FindChild("death").gameObject.SetActive(false);
                }
            }
        }
    }

    //상대팀
    private void InitEnemyTeam()
    {
        // Mirrors InitMyTeam for the opponent with opposite placement and facing, ids 2000 + i for
        // entered heroes, the costume from owninfo and a HUD icon built from the hero table; no
        // picker entries are made for the enemy bench.
        Vector3[] BattlePosition = GetPvpFormation(1);
        RealTimeArenaAction _Action = null;


        List<CombatCharacterData> _CombatCharacterList = null;
        // For the master the enemy is player B's list; for the receiver it is player A's.
        if(bMyTeamIsA)
            _CombatCharacterList = NetworkCS.RTAStorage.Values.StartCombatNotification.PlayerB_UnitList;
        else
            _CombatCharacterList = NetworkCS.RTAStorage.Values.StartCombatNotification.PlayerA_UnitList;

        if (_CombatCharacterList == null)
        {
            Debug.LogError("EnemyTeamInfo Is Null (Accidx 2 Exist)");
            return;
        }


        // Restarts the enemy total from zero before the entered heroes are summed.
        EnemyTeam_Hp = 0;
        int AccidxCount = _CombatCharacterList.Count;
        if (AccidxCount > 5)
            AccidxCount = 5;
        EnterEnemy_Team = new GameObject[AccidxCount];
        for (int i = 0; i < AccidxCount; i++)
        {
            SetRTAHeroData(_CombatCharacterList[i], i, false, false);
            EnterEnemy_Team[i] = Instantiate(EnemyTeamPlayerData[i].PrefabData) as GameObject;

            int slotidx = _CombatCharacterList[i].slotidx;
            float SpaceLength = posSpace + BattlePosition[slotidx].x;
            SpaceLength = bMyTeamIsA ? -SpaceLength : SpaceLength; //2팀일때는 마이너스 1팀일때는 플러스
            BattlePosition[slotidx].x = SpaceLength;
            EnterEnemy_Team[i].transform.position = BattlePosition[slotidx];

            float rotdegree = bMyTeamIsA ? 90 : -90;
            EnterEnemy_Team[i].transform.rotation = Quaternion.Euler(new Vector3(0, rotdegree, 0));
            _Action = EnterEnemy_Team[i].AddComponent<RealTimeArenaAction>();   	//리더 액션을 붙임.  서버의 저장정보에서 리더 정보를 Get하게됨.
            _Action.InitPvpMode(false, CREATURE_TYPE.RTA_ENEMYTEAM);	//PvpType 설정
            _Action.InitLeaderAction(EnemyTeamPlayerData[i], (2000 + i), true, NavRadius, EnemyTeamPlayerData[i].ResourceData, EnemyTeamPlayerData[i].CostumeData);
            _Action.Set_Cu_Id(_CombatCharacterList[i].cu_id, _CombatCharacterList[i].accidx);
            // Entered enemies take their costume from owninfo.costidx; bench enemies below use
            // cosidx.
            _Action.CostumeIdx = _CombatCharacterList[i].owninfo.costidx;

            //전체 HP
            EnemyTeam_Hp += _Action.pLeaderData.CurrentHP;


            #region Leader Top HeroUI
                 
            string HeroIconName = ManagerCS.instance.GetHeroCostumeIcon(_CombatCharacterList[i].owninfo.idx, _CombatCharacterList[i].owninfo.costidx, _CombatCharacterList[i].owninfo.cosmanidx);
            B_TeamRightTopGrid.transform.GetChild(i).gameObject.SetActive(true);            
            
            B_TeamRightTopGrid.GetChild(i).FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconName);
            // The first enemy's icon name goes to the result popup.
            if (i == 0)
                PlayerBasicInfo.EnemyHeroG_Idx = HeroIconName;

            HeroBases _HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_CombatCharacterList[i].owninfo.idx);
            string SynastrySprite = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_HeroBase.hero_synastry);
            B_TeamRightTopGrid.GetChild(i).transform.FindChild("synastry").GetComponent<UISprite>().spriteName = SynastrySprite;
            B_TeamRightTopGrid.GetChild(i).transform.FindChild("synastry").gameObject.SetActive(SynastrySprite != string.Empty); //상성 아이콘 없으면 오브젝트 숨기는용
            // Tints the enemy HP bar.
            B_TeamRightTopGrid.GetChild(i).transform.FindChild("hp/Sprite").GetComponent<UISprite>().color = DefineClass.getColor((byte)214, (byte)36, (byte)36, (byte)255);


            #endregion
        }

        
        // Enemy bench heroes are spawned inactive under Wait_Station like mine, but without picker
        // entries.
        if (AccidxCount < _CombatCharacterList.Count)
        {
            int waitTeamCount = _CombatCharacterList.Count - AccidxCount;
            WaitEnemy_Team = new GameObject[waitTeamCount];

            for (int i = AccidxCount; i < _CombatCharacterList.Count; i++)
            {
                SetRTAHeroData(_CombatCharacterList[i], i, false, false);
                WaitEnemy_Team[i - AccidxCount] = Instantiate(EnemyTeamPlayerData[i].PrefabData) as GameObject;

                //대기에있는팀 슬롯 위치 가지고 와서 대기석에있을떄 사용하려고 변수 남겨둠
                int slotidx = _CombatCharacterList[i].slotidx;

                WaitEnemy_Team[i - AccidxCount].transform.parent = Wait_Station.transform;
                WaitEnemy_Team[i - AccidxCount].transform.position = new Vector3(0, 0, 0);
                WaitEnemy_Team[i - AccidxCount].transform.rotation = Quaternion.identity;

                _Action = WaitEnemy_Team[i - AccidxCount].AddComponent<RealTimeArenaAction>();   	//리더 액션을 붙임.  서버의 저장정보에서 리더 정보를 Get하게됨.
                _Action.InitPvpMode(false, CREATURE_TYPE.RTA_ENEMYTEAM);	//PvpType 설정
                // Enemy bench heroes are numbered 1000 + i.
                _Action.InitLeaderAction(EnemyTeamPlayerData[i], (1000 + i), true, NavRadius, EnemyTeamPlayerData[i].ResourceData, EnemyTeamPlayerData[i].CostumeData);

                _Action.Set_Cu_Id(_CombatCharacterList[i].cu_id, _CombatCharacterList[i].accidx);
                _Action.CostumeIdx = _CombatCharacterList[i].cosidx;
                WaitEnemy_Team[i - AccidxCount].gameObject.SetActive(false);
                int WaitGridIndex = i - AccidxCount;
            }
        }


        EnemyTeam_MaxHp = EnemyTeam_Hp;



        Transform BTeamRightTopHeroInfo = B_TeamRightTopGrid.transform.parent;
        // The name comes from the enemy nickname and the count from the full unit list.
        BTeamRightTopHeroInfo.FindChild("name").GetComponent<UILabel>().text = PlayerBasicInfo.EnemyNickName;
        BTeamRightTopHeroInfo.FindChild("hero_number").GetComponent<UILabel>().text = _CombatCharacterList.Count.ToString();
        UITexture FlagObj = BTeamRightTopHeroInfo.FindChild("flag").GetComponent<UITexture>();
        StartCoroutine(ManagerCS.instance.GetCountryFlag(PlayerBasicInfo.EnemyContryCode, FlagObj));
    }
    
    /// <summary>
    /// Recounts living heroes, field plus bench, for the side named by _Tag and writes the number
    /// to that side's HUD hero_number label; any other tag does nothing.
    /// </summary>
    public void WaitTeamCountUpdate(string _Tag)
    {
        switch (_Tag)
        {
            case "PVP_MYTEAM":
                {
                    int Count = 0;
                    for (int i = 0; i < WaitMy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == true)
                                continue;

                            Count ++;
                        }
                    }
                    for (int i = 0; i < EnterMy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == true)
                                continue;

                            Count ++;
                        }
                    }

                    Transform ATeamLeftTopHeroInfo = A_TeamLeftTopGrid.transform.parent;
                    ATeamLeftTopHeroInfo.transform.FindChild("hero_number").GetComponent<UILabel>().text = Count.ToString();
                }
                break;
            case "PVP_ENEMYTEAM":
                {
                    int Count = 0;
                    for (int i = 0; i < WaitEnemy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == true)
                                continue;

                            Count ++;
                        }
                    }
                    for (int i = 0; i < EnterEnemy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == true)
                                continue;

                            Count ++;
                        }
                    }

                    Transform BTeamRightTopHeroInfo = B_TeamRightTopGrid.transform.parent;
                    BTeamRightTopHeroInfo.transform.FindChild("hero_number").GetComponent<UILabel>().text = Count.ToString();
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// Loads Prefab/PvpFormation and copies the local positions of the children of
    /// formation&lt;idx&gt;, treating idx below 1 as 1. Each call returns a new array, so callers'
    /// in-place edits do not carry over; the board may have at most six children.
    /// </summary>
    private Vector3[] GetPvpFormation(int idx)
    {
        Vector3[] Matrix = new Vector3[6];
        GameObject BaseBoardObj = (GameObject)Resources.Load("Prefab/PvpFormation");
        String BoardName = string.Empty;

        if (idx <= 0) 
            idx =1;
        BoardName = "formation" + idx;
        
        //for문으로 Vector3 값 끝까지 모두 삽입
        for (int i = 0; i < BaseBoardObj.transform.FindChild(BoardName).childCount ; i++)
        {
            Matrix[i] = BaseBoardObj.transform.FindChild(BoardName).GetChild(i).transform.localPosition;
        }
        
        return Matrix;
    }

    /// <summary>
    /// Resets the PlayersData slot _Number for the chosen side, then fills it only when
    /// owninfo.manidx is above zero; otherwise the slot stays as InitData left it.
    /// </summary>
    private void SetRTAHeroData(CombatCharacterData PInfo, int _Number, bool _IsFriend, bool bMyTeam = false)
    {
        PlayersData PlayerData = null;

        if (bMyTeam)
        {
            MyTeamPlayerData[_Number].InitData();
            PlayerData = MyTeamPlayerData[_Number];
        }
        else
        {
            EnemyTeamPlayerData[_Number].InitData();
            PlayerData = EnemyTeamPlayerData[_Number];
        }


        HeroBases _HeroBase = null;

        if (PInfo.owninfo.manidx > 0)
        {
            PlayerData.Index = PInfo.owninfo.idx;
            PlayerData.Level = (Soccer.Inzaghi)PInfo.owninfo.lv;

            // Grade and attack revision are set only when the hero table has the index.
            _HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(PlayerData.Index);
            if (_HeroBase != null)
            {
                PlayerData.Grade = _HeroBase.grade;
                PlayerData.SetRevisionAtk(_HeroBase);
            }

            // My heroes' costume index also passes through CheckCoustumeVisible; enemy heroes keep
            // the value from GetHeroCosIdx.
            int CostumeIdx = ManagerCS.instance.GetHeroCosIdx(PInfo.owninfo.idx, PInfo.cosidx, 0L);
            if (bMyTeam == true)
            {
                CostumeIdx = ManagerCS.instance.CheckCoustumeVisible(PlayerData.Index, CostumeIdx);
            }



            // Prefab, resource and skin all come from the same index and costume pair.
            PlayerData.PrefabData = ManagerCS.instance.GetHeroPrefab(PlayerData.Index, CostumeIdx);
            PlayerData.ResourceData = ManagerCS.instance.GetHeroResource(PlayerData.Index, CostumeIdx);
            PlayerData.CostumeData = ManagerCS.instance.GetHeroSkin(PlayerData.Index, CostumeIdx);

            PlayerData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(PInfo.abilities);
            // Heroes start at full HP, taken from the abilities.
            PlayerData.CurrentHP = (Inzaghi)PInfo.abilities.maxHp;
            // Skill data is filled from the ability ids: primary and primary2, then secondary,
            // then both passives.
            SetPrimaryAndPrimary2Data(PInfo.abilities, ref PlayerData);
            SetSecondaryData(PInfo.abilities, ref PlayerData);
            SetPassive1AndPassive2Data(PInfo.abilities, ref PlayerData);
            // Marks the slot as filled.
            PlayerData.IsSetOn = true;
        }
    }

    /// <summary>
    /// An id of 0 clears the passive; a found id clears it and stores the description when one came
    /// back; an id not found leaves the passive as it was. Both passives are then appended to
    /// PassiveSkillList, the first before the second, and IsCorrectPassive's out index is used to
    /// look them up there.
    /// </summary>
    private void SetPassive1AndPassive2Data(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
    {
        SkillThirdDesc _SkillThirdDesc = null;
        SkillThirdExplainDesc _SkillThirdExplainDesc = null;
        if (_Abilities.PassiveSkillID == 0)
        {
            _PlayersData.PassiveSkillData.Init();
        }
        else
        {

            bool bPassiveSkillData = TableManagerCS.instance.SkillThirdTable.Find(_Abilities.PassiveSkillID, ref _SkillThirdDesc, ref _SkillThirdExplainDesc);
            if (bPassiveSkillData)
            {
                _PlayersData.PassiveSkillData.Init();
                if (_SkillThirdDesc != null)
                {
                    _PlayersData.PassiveSkillData.SetSkillThirdDesc(_SkillThirdDesc);
                }
            }
        }

        _SkillThirdDesc = null;
        _SkillThirdExplainDesc = null;
        if (_Abilities.PassiveSkillID2 == 0)
        {
            _PlayersData.PassiveSkillData2.Init();
        }
        else
        {
            bool bPassiveSkillData2 = TableManagerCS.instance.SkillThirdTable.Find(_Abilities.PassiveSkillID2, ref _SkillThirdDesc, ref _SkillThirdExplainDesc);
            if (bPassiveSkillData2)
            {
                _PlayersData.PassiveSkillData2.Init();
                if (_SkillThirdDesc != null)
                {
                    _PlayersData.PassiveSkillData2.SetSkillThirdDesc(_SkillThirdDesc);
                }
            }
        }

        // The list is created on first use and appended to afterwards.
        if (_PlayersData.PassiveSkillList == null)
        {
            _PlayersData.PassiveSkillList = new List<PassiveData>();
        }

        if (_PlayersData.PassiveSkillData != null)
        {
            _PlayersData.PassiveSkillList.Add(_PlayersData.PassiveSkillData);
        }
        if (_PlayersData.PassiveSkillData2 != null)
        {
            _PlayersData.PassiveSkillList.Add(_PlayersData.PassiveSkillData2);
        }
    }
    /// <summary>
    /// A secondary id of 0, or one missing from the table, resets the secondary data. Otherwise
    /// each buff type is NONE_TYPE offset by the option's idx, and BuffIndex is NONE_TYPE offset by
    /// the skill's Skillidx.
    /// </summary>
    private void SetSecondaryData(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
    {
        SkillDesc _SkillSecondarySkillDesc = null;
        SkillOptionDesc _SkillSecondarySkillOptionDesc1 = null;
        SkillOptionDesc _SkillSecondarySkillOptionDesc2 = null;
        if (_Abilities.skillsecondary == 0)
        {
            _PlayersData.SecondarySkillData.ResetSecondaryData();
        }
        else
        {
            bool bSkillSecondaryData = TableManagerCS.instance.SkillSecondaryHeroTable.Find(_Abilities.skillsecondary, ref _SkillSecondarySkillDesc, ref _SkillSecondarySkillOptionDesc1, ref _SkillSecondarySkillOptionDesc2);
            if (bSkillSecondaryData)
            {
                // Both buff types start at NONE_TYPE, so a missing option row leaves that type at
                // NONE_TYPE.
                _PlayersData.SecondarySkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                _PlayersData.SecondarySkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                if (_SkillSecondarySkillOptionDesc1 != null)
                {
                    // Offset arithmetic: an option idx of 3 gives the enum value three above
                    // NONE_TYPE.
                    _PlayersData.SecondarySkillData.BuffType1 = (BUFF_TYPE)((int)BUFF_TYPE.NONE_TYPE + _SkillSecondarySkillOptionDesc1.idx);
                    Debug.Log("SecondarySkillData Number 1 =" + _SkillSecondarySkillOptionDesc1.idx);
                }
                if (_SkillSecondarySkillOptionDesc2 != null)
                {
                    _PlayersData.SecondarySkillData.BuffType2 = (BUFF_TYPE)((int)BUFF_TYPE.NONE_TYPE + _SkillSecondarySkillOptionDesc2.idx);
                    Debug.Log("SecondarySkillData Number 2 =" + _SkillSecondarySkillOptionDesc2.idx);
                }
                if (_SkillSecondarySkillDesc != null)
                {
                    _PlayersData.SecondarySkillData.BuffIndex = (BUFF_TYPE)((int)BUFF_TYPE.NONE_TYPE + _SkillSecondarySkillDesc.Skillidx);
                    _PlayersData.SecondarySkillData.SetSkillDesc(_SkillSecondarySkillDesc);
                }
            }
            else
            {
                _PlayersData.SecondarySkillData.ResetSecondaryData();
            }
        }
    }

    /// <summary>
    /// Option idx 40 makes the primary an instant heal, 41 a tick heal, and any other idx an
    /// attack; without an option row SkillType is left unchanged. The same steps run for primary2
    /// from SkillPrimaryHeroTable2, reusing the descriptor variables.
    /// </summary>
    private void SetPrimaryAndPrimary2Data(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
    {
        SkillDesc _SkillPrimarySkillDesc = null;
        SkillOptionDesc _SkillPrimarySkillOptionDesc1 = null;
        if (_Abilities.skillprimary == 0)
        {
            _PlayersData.PrimarySkillData.ResetPrimarySkillData();
        }
        else
        {
            bool bSkillPrimaryData = TableManagerCS.instance.SkillPrimaryHeroTable.Find(_Abilities.skillprimary, ref _SkillPrimarySkillDesc,
                   ref _SkillPrimarySkillOptionDesc1);
            if (bSkillPrimaryData)
            {
                if (_SkillPrimarySkillOptionDesc1 != null)
                {
                    if (_SkillPrimarySkillOptionDesc1.idx == 40)
                    {
                        _PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
                    }
                    else if (_SkillPrimarySkillOptionDesc1.idx == 41)
                    {
                        _PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
                    }
                    else
                    {
                        _PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
                    }
                }
                if (_SkillPrimarySkillDesc != null)
                {
                    _PlayersData.PrimarySkillData.SetSkillDesc(_SkillPrimarySkillDesc);
                }
            }
            else
            {
                _PlayersData.PrimarySkillData.ResetPrimarySkillData();
            }
        }

        // A primary2 id of 0 resets it; otherwise the same option mapping applies.
        if (_Abilities.skillprimary2 == 0)
        {
            _PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
        }
        else
        {
            bool bSkillPrimaryData2 = TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_Abilities.skillprimary2, ref _SkillPrimarySkillDesc,
                   ref _SkillPrimarySkillOptionDesc1);
            if (bSkillPrimaryData2)
            {
                if (_SkillPrimarySkillOptionDesc1 != null)
                {
                    if (_SkillPrimarySkillOptionDesc1.idx == 40)
                    {
                        _PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
                    }
                    else if (_SkillPrimarySkillOptionDesc1.idx == 41)
                    {
                        _PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
                    }
                    else
                    {
                        _PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
                    }
                }
                if (_SkillPrimarySkillDesc != null)
                {
                    _PlayersData.PrimarySkillData2.SetSkillDesc(_SkillPrimarySkillDesc);
                }
            }
            else
            {
                _PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
            }
        }
    }




    /// <summary>
    /// Per-frame driver. Both sides drain responses and packets; while disconnected only the drop
    /// countdown runs; both sides then update the HUD, cooldowns and camera; only the master goes
    /// on to the simulation block.
    /// </summary>
    private void Update()
    {
        if (IsManagerStart == false)
        {
            return;
        }

        // Runs before the connection gate, so the special skill banner still hides during a
        // disconnect.
        RTA_SpecialSkillAlarm_TimerUpdate();


        RecoveryCurTicTime += Time.deltaTime;
        Ingame_ResponseUpdate();
        Ingame_NotificationUpdate();

        // When the disconnect overlay or the load progress is up, only the drop countdown runs
        // this frame.
        if(Check_Connect() == false)
        {    
            Check_DisconnectResult();
            return;
        }

        HeroHPGaugeUpdate();
        SwapHeroCoolTimeUpdate();
        UpdateCoolTime();
        UpdateCamera();
        RTA_SpecialSkill_TagBanTimerUpdate();

        // Everything below is the master's simulation: synastry expiry, meteor damage, tag pause,
        // clock and time sync, AI skill casting, BP charge, eye-catching end, the win check and
        // recovery.
        if(Receiver == true)
        {
            return;
        }

        RTA_SpecialSkill_SynastryTimerUpdate();
        UpdateMeteorParticleSystem();
        UpdateHeroTagTime();
        UpdatePvpTime();
        UpdateSkillOrder();
        CheckNaturalRecoveryChargeBP();
        UpdateEyeCatchingSkillEnd();
        UpdateCheckResult();

        // Recovery runs at most once per RecoveryMaxTicTime seconds; any time beyond that is
        // dropped when the counter goes back to zero.
        if (RecoveryCurTicTime >= RecoveryMaxTicTime)
        {
            RecoveryCurTicTime = 0.0f;
            UpdateTagHeroRecovery_HP();
        }

        // Escape handling, on the master only. A loading scene swallows the key, a recording error
        // popup is confirmed, and otherwise open popups are closed and the time scale restored.
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            if (GameObject.Find("LoadScene") != null)
            {
                //esc키 버튼 연속 클릭시 로드씬 두번 호출되는 오류로 인해 esc입력 초기화
                Input.ResetInputAxes();
                return;
            }

            if(ManagerCS.instance.GetPlayRECObj() != null)
            {
                PlayRECFunction NaviPlay = ManagerCS.instance.GetPlayRECObj().GetComponent<PlayRECFunction>();
                if(NaviPlay != null && NaviPlay.ErrorPopup != null)
                {
                    NaviPlay.OkBtn();
                    return;
                }
            }

            if (PopupManager.CurrentPops.Count > 0)
            {
                Input.ResetInputAxes();
                PopupManager.instance.RemoveAllPops();

                RestoreScale();
            }
        }
    }

    /// <summary>
    /// Consumes one-shot response flags set by the network layer; each flag is cleared before it is
    /// handled, so a response is handled once.
    /// </summary>
    private void Ingame_ResponseUpdate()
    {
        if(NetworkCS.RTAStorage.Values.bReconnectResponse == true)
        {
            NetworkCS.RTAStorage.Values.bReconnectResponse = false;
            // SelectLobbyBtn is handed to the error check as its callback.
            if(RealTimeArenaConnection.CheckRTAConnectionNetworkError(SelectLobbyBtn))
            {
                // A reconnect response with data hides the progress and the disconnect overlay,
                // which lets Check_Connect pass again.
                if(NetworkCS.RTAStorage.Values.InGameReconnectResponse != null)
                {
                    ProgressSetActive(false);
                    Debug.LogError("Connect Success Response");
                    WaitConnectObj.SetActive(false);
                }
            }
        }

        // The special skill response only goes through the error check.
        if(NetworkCS.RTAStorage.Values.bSpecialSkillResponse == true)
        {
            NetworkCS.RTAStorage.Values.bSpecialSkillResponse = false;
            if(RealTimeArenaConnection.CheckRTAConnectionNetworkError(null) == true)
            {
            }
        }
    }

    /// <summary>
    /// Drop countdown while a player is disconnected; Update calls it only while Check_Connect
    /// fails. The label shows RealTimeArena_ForceOutMaxTimeSec minus TotalSeconds: if the limit
    /// were 30 and 12 remained, it would read 18.
    /// </summary>
    private void Check_DisconnectResult()
    {
        if (bEndGame)
        {
            return;
        }

        if (DisconnectUser_DropTimer != null)
        {
            DisconnectUser_DropTimer.CounterUpdate();
            // Clamped at zero, so the label never shows more than the limit.
            if (DisconnectUser_DropTimer.TotalSeconds <= 0)
            {
                DisconnectUser_DropTimer.TotalSeconds = 0;
            }
            WaitConnectObj.transform.FindChild("time").GetComponent<UILabel>().text = (GameConstraints.RealTimeArena_ForceOutMaxTimeSec - DisconnectUser_DropTimer.TotalSeconds).ToString();

            if (DisconnectUser_DropTimer.TotalSeconds <= 0)
            {
                if(PlayerBasicInfo.MyUserEqual(DisconnectUserInfo))
                {//내가 끊김
                    RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.EnemyUserIdxInfo);

                }
                else
                {//상대방이 끊김
                    RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.MyUserIdxInfo);
                }
                DisconnectUser_DropTimer = null;
                EndGameFlagSetting();

                Debug.LogError("연결끊김에 대한 결과");
            }
        }
    }

    /// <summary>
    /// While shown, LoadProgress also makes Check_Connect fail.
    /// </summary>
    private void ProgressSetActive(bool _Active)
    {
        NetworkCS.instance.LoadProgress.SetActive(_Active);
    }
    /// <summary>
    /// Ends the match locally. Heroes go back into the ready state, bEndGame stops the timers and
    /// result checks, and the music stops.
    /// </summary>
    private void EndGameFlagSetting() 
    {
        SetGameReady();
        bEndGame = true;
        SoundBGM.instance.Stop();
    }
    private void ExitGame() 
    {
        ManagerCS.ExitGame();
    }


    private void RestoreScale()
    {
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Dead entered heroes lose their super-awaken battle points, and living ones charge naturally.
    /// Runs on the master only after the match has started.
    /// </summary>
    private void CheckNaturalRecoveryChargeBP() 
    {
        if (!IsStart)
            return;

        RealTimeArenaAction _Action = null;
        
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            if (EnterMy_Team[i] == null)
                continue;

            _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if(_Action.IsHeroDeath)
            {
                if (_Action.pLeaderData.PrimarySkillData2 != null)
                {
                    _Action.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
                }
            }
            else if (_Action != null)
            {
                _Action.UpdateNaturalRecoveryChargeBP();
            }
        }

        _Action = null;
        
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] == null)
                continue;

            _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (_Action.IsHeroDeath)
            {
                if (_Action.pLeaderData.PrimarySkillData2 != null)
                {
                    _Action.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
                }
            }
            else if (_Action != null)
            {
                _Action.UpdateNaturalRecoveryChargeBP();
            }
        }
    }


    /// <summary>
    /// While a team's 3-second shared cooldown runs, its check method advances only primary
    /// cooldowns; primary2 cooldowns advance only outside that window. On the frame the window ends
    /// the normal update runs.
    /// </summary>
    private void UpdateCoolTime()
    {

        if (!EnemyTeamTotalCoolTimeCheck())
        {
            EnemySkillCoolTimeUpdate();
            EnemyTeamPrimary2CoollTimeCheck();
        }

        if (!MyTeamTotalCoolTimeCheck())
        {
            MyTeamSkillCoolTimeUpdate();
            MyTeamPrimary2CoollTimeCheck();
        }
    }
    /// <summary>
    /// Advances the shared-cooldown clock. At 3 seconds it ends and false is returned, so
    /// UpdateCoolTime runs the normal update that frame; until then the entered heroes' primary
    /// cooldowns are still advanced here.
    /// </summary>
    private bool MyTeamTotalCoolTimeCheck()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        bool bPrimarySkillCoolSuccess = false;
        if (IsMyTeamTotalCoolTime == true)
        {
            MyTeamTotalCoolStartTime += Time.deltaTime;

            if (MyTeamTotalCoolStartTime >= 3.0f)
            {
                IsMyTeamTotalCoolTime = false;
            }
            else
            {
                for (int i = 0; i < EnterMy_Team.Length; i++)
                {
                    if (EnterMy_Team[i] == null)
                        continue;

                    _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    bPrimarySkillCoolSuccess = _Action.UpdatePrimarySkillCoolTimeNumber(false, out TempInt, out TempBP);
                }
            }
        }

        return IsMyTeamTotalCoolTime;
    }
    /// <summary>
    /// Enemy version of MyTeamTotalCoolTimeCheck, with the same 3-second window.
    /// </summary>
    private bool EnemyTeamTotalCoolTimeCheck()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        if (IsEnemyTeamTotalCoolTime == true)
        {
            EnemyTeamTotalCoolStartTime += Time.deltaTime;
            if (EnemyTeamTotalCoolStartTime >= 3.0f)
            {
                IsEnemyTeamTotalCoolTime = false;
            }
            else
            {
                for (int i = 0; i < EnterEnemy_Team.Length; i++)
                {
                    if (EnterEnemy_Team[i] == null)
                        continue;

                    _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    _Action.UpdatePrimarySkillCoolTimeNumber(false, out TempInt, out TempBP);
                }
            }
        }
        return IsEnemyTeamTotalCoolTime;
    }
    /// <summary>
    /// Advances the primary skill cooldown of every enemy entered hero; the out values are
    /// discarded.
    /// </summary>
    private void EnemySkillCoolTimeUpdate()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] == null)
                continue;

            _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            _Action.UpdatePrimarySkillCoolTimeNumber(false, out TempInt, out TempBP);
        }
    }
    /// <summary>
    /// Advances the primary skill cooldown of every entered hero of mine.
    /// </summary>
    private void MyTeamSkillCoolTimeUpdate()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        bool bPrimarySkillCoolSuccess = false;
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            if (EnterMy_Team[i] == null)
                continue;

            _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            bPrimarySkillCoolSuccess = _Action.UpdatePrimarySkillCoolTimeNumber(false, out TempInt, out TempBP);
        }
    }
    /// <summary>
    /// Advances the primary2 cooldowns of enemy entered heroes.
    /// </summary>
    private void EnemyTeamPrimary2CoollTimeCheck()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] != null)
            {
                _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                _Action.UpdatePrimary2SkillCoolTimeNumber(false, out TempInt, out TempBP);
            }
        }
    }
    /// <summary>
    /// Advances the primary2 cooldowns of my entered heroes, dead ones included.
    /// </summary>
    private void MyTeamPrimary2CoollTimeCheck()
    {
        int TempInt = 0;
        float TempBP = 0;
        RealTimeArenaAction _Action = null;
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            if (EnterMy_Team[i] != null)
            {
                _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                _Action.UpdatePrimary2SkillCoolTimeNumber(false, out TempInt, out TempBP);

                if (_Action.IsHeroDeath)
                {
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// Master clock: sends the remaining time every frame, redraws the label and, at zero, decides
    /// the match by HP.
    /// </summary>
    private void UpdatePvpTime()
    {
        if(bEndGame)
        {
            return;
        }

        if (IsStart == false)
            return;

        // Remaining time is truncated to whole seconds, so 125.7 shows as 2:05; once it falls
        // below 1.0 the value is 0 and the time-over check fires.
        TimeSpan PlayTime = new TimeSpan(0, 0, (int)RTAStartTime);
        UILabel InGameTimeLabel = InGamePanel.transform.FindChild("anchor/Timer").GetComponent<UILabel>();

        // Sent every frame with whole seconds and the tag wait's remaining seconds, or 0 when
        // there is no tag wait.
        RealTimeArenaConnection.instance.Send_TimeSync((int)PlayTime.TotalSeconds, WaitHeroTagTimer == null ? 0 : WaitHeroTagTimer.TotalSeconds);

        if (IsStart == false)
        {
            InGameTimeLabel.color = Color.white;
            if (PlayTime.Minutes > 0)
            {
                InGameTimeLabel.text = string.Format("{0}{1} : {2}", SSLocalization.Get("InArena", 27), PlayTime.Minutes.ToString().PadLeft(2, '0'), PlayTime.Seconds.ToString().PadLeft(2, '0'));
            }
            else
            {
                InGameTimeLabel.text = string.Format("{0}{1}", SSLocalization.Get("InArena", 27), PlayTime.Seconds.ToString().PadLeft(2, '0'));
            }
            return;
        }

        // Lowered after PlayTime was built, so the label shows the value from the start of this
        // frame.
        RTAStartTime -= Time.deltaTime;


        // Minutes are shown only when at least one minute is left, and both parts are padded to
        // two digits, as in 01 : 05 or 09.
        if (PlayTime.Minutes > 0)
        {
            InGameTimeLabel.text = string.Format("{0}{1} : {2}",SSLocalization.Get("InArena", 27), PlayTime.Minutes.ToString().PadLeft(2, '0'), PlayTime.Seconds.ToString().PadLeft(2, '0'));
        }
        else
        {
            InGameTimeLabel.text = string.Format("{0}{1}", SSLocalization.Get("InArena", 27), PlayTime.Seconds.ToString().PadLeft(2, '0'));
        }

		InGameTimeLabel.color = Color.white;
		// The label turns red under ten seconds.
		if(PlayTime.TotalSeconds < 10)
		{
			InGameTimeLabel.color = Color.red;
		}

        if (PlayTime.TotalSeconds <= 0) // 타임 오버로 세팅 해주야합니다.
        {
            // RTATimeOver_Result_Check ends with EndGameFlagSetting, so the early return above
            // keeps this from repeating.
            RTATimeOver_Result_Check();
        }
    }

    /// <summary>
    /// Receiver's clock display after a TimeSync: same formatting and red threshold as
    /// UpdatePvpTime, without counting down or sending.
    /// </summary>
    private void Receive_PvpTime() 
    {
        TimeSpan PlayTime = new TimeSpan(0, 0, (int)RTAStartTime);
        UILabel InGameTimeLabel = InGamePanel.transform.FindChild("anchor/Timer").GetComponent<UILabel>();

        if (IsStart == false)
        {
            InGameTimeLabel.color = Color.white;
            if (PlayTime.Minutes > 0)
            {
                InGameTimeLabel.text = string.Format("{0}{1} : {2}", SSLocalization.Get("InArena", 27), PlayTime.Minutes.ToString().PadLeft(2, '0'), PlayTime.Seconds.ToString().PadLeft(2, '0'));
            }
            else
            {
                InGameTimeLabel.text = string.Format("{0}{1}", SSLocalization.Get("InArena", 27), PlayTime.Seconds.ToString().PadLeft(2, '0'));
            }
            return;
        }
        

        if (PlayTime.Minutes > 0)
        {
            InGameTimeLabel.text = string.Format("{0}{1} : {2}", SSLocalization.Get("InArena", 27), PlayTime.Minutes.ToString().PadLeft(2, '0'), PlayTime.Seconds.ToString().PadLeft(2, '0'));
        }
        else
        {
            InGameTimeLabel.text = string.Format("{0}{1}", SSLocalization.Get("InArena", 27), PlayTime.Seconds.ToString().PadLeft(2, '0'));
        }
        
        InGameTimeLabel.color = Color.white;
        if (PlayTime.TotalSeconds < 10)
        {
            InGameTimeLabel.color = Color.red;
        }
    }

    /// <summary>
    /// Once the intro has switched the main camera on, the play view is requested again every
    /// frame.
    /// </summary>
    private void UpdateCamera()
    {
        if (pMainCamera.enabled == false)
        {
            return;
        }
        else
        {
            pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance + 4.0f, curAreaInfo.Camera_H, curAreaInfo.Camera_V - 7.0f, 0.1f, 0.3f, true);
        }
    }

    

    /// <summary>
    /// Ends a finished eye-catching effect. When entry 0 of the enemy list reports its effect
    /// ended, every living entered hero of mine has the eye-catching effect removed, and the list's
    /// end flags are reset and the list cleared; the same then runs for my list against the enemy's
    /// entered heroes.
    /// </summary>
    public void UpdateEyeCatchingSkillEnd()
    {
        if (EnterMy_Team != null)
        {
            RealTimeArenaAction My_Action = null;
            for (int i = 0; i < EnterMy_Team.Length; i++)
            {
                if (EnterMy_Team[i] == null)
                    continue;

                My_Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();

                // Nothing to end when the list is empty.
                if (EnemyEyeCatchingSkillType_List == null || EnemyEyeCatchingSkillType_List.Count == 0)
                    break;
                //끝났으면 반복문 종료해서 그만하기
                if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
                    break;

                if (My_Action == null)
                    continue;

                if (My_Action.IsHeroDeath == true)
                    continue;

                // A dead caster takes the same path as an ended effect.
                if (EnemyEyeCatchingSkillType_List[0].IsHeroDeath)
                {
                    EndEyeCatching(My_Action);
                    // Clearing happens when the loop reaches the last slot. If the last slot is
                    // skipped because it is null or dead, the check after the loop clears the list.
                    if (i == EnterMy_Team.Length - 1)
                    {
                        for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
                        {
                            // End flags are reset before clearing, so those heroes can start
                            // eye-catching again.
                            EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
                        }
                        EnemyEyeCatchingSkillType_List.Clear();
                    }
                }
                else if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == true)
                {
                    EndEyeCatching(My_Action);
                    if (i == EnterMy_Team.Length - 1)
                    {
                        for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
                        {
                            EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
                        }
                        EnemyEyeCatchingSkillType_List.Clear();
                    }
                }
            }
        }
        if (EnemyEyeCatchingSkillType_List.Count > 0 && EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == true)
        {
            for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
            {
                EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
            }
            EnemyEyeCatchingSkillType_List.Clear();
        }
        // Same procedure for my list against the enemy's entered heroes.
        if (EnterEnemy_Team != null)
        {
            RealTimeArenaAction Enemy_Action = null;
            for (int i = 0; i < EnterEnemy_Team.Length; i++)
            {
                if (EnterEnemy_Team[i] == null)
                    continue;

                Enemy_Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();


                if (MyEyeCatchingSkillType_List == null || MyEyeCatchingSkillType_List.Count == 0)
                    break;
                //끝났으면 반복문 종료해서 그만하기
                if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
                    break;

                if (Enemy_Action == null)
                    continue;

                if (Enemy_Action.IsHeroDeath == true)
                    continue;
                
                if (MyEyeCatchingSkillType_List[0].IsHeroDeath)
                {
                    EndEyeCatching(Enemy_Action);
                    if (i == EnterEnemy_Team.Length - 1)
                    {
                        for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
                        {
                            MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
                        }
                        MyEyeCatchingSkillType_List.Clear();
                    }
                }
                else if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == true)
                {
                    EndEyeCatching(Enemy_Action);
                    if (i == EnterEnemy_Team.Length - 1)
                    {
                        for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
                        {
                            MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
                        }
                        MyEyeCatchingSkillType_List.Clear();
                    }
                }
            }
        }
        // Clears my list when the loop above never reached its last slot.
        if (MyEyeCatchingSkillType_List.Count > 0 && MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == true)
        {
            for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
            {
                MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
            }
            MyEyeCatchingSkillType_List.Clear();
        }
    }

    /// <summary>
    /// Removes the eye-catching passive effect from one hero; null is ignored.
    /// </summary>
    private void EndEyeCatching(RealTimeArenaAction _TargetAction)
    {
        if (_TargetAction == null)
            return;

        _TargetAction.RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE);
    }

    /// <summary>
    /// Assigns gravity-area targets for the casters on TeamType's side. Each caster holds at most
    /// four opponent indices in GravityAreaTarget; targets are released when they leave the range
    /// or die, or when the caster dies, and an opponent held by one caster is not taken by another.
    /// </summary>
    public void Passive_GravityAreaCheck(CREATURE_TYPE TeamType)
    {
        // Cap on targets per caster.
        int SkillTargetNumber = 4;

        GameObject[] OtherTeam = null;
        GameObject[] ThisTeam = null;
        if (TeamType == CREATURE_TYPE.RTA_MYTEAM)
        {
            OtherTeam = EnterEnemy_Team;
            ThisTeam = EnterMy_Team;
        }
        else if (TeamType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            OtherTeam = EnterMy_Team;
            ThisTeam = EnterEnemy_Team;
        }
        else
        {
            return;
        }

        // Casters are this team's entered heroes whose gravity area is active.
        List<RealTimeArenaAction> TempActionList = new List<RealTimeArenaAction>();
        if (ThisTeam != null)
        {
            for (int i = 0; i < ThisTeam.Length; i++)
            {
                if (ThisTeam[i] == null)
                    continue;

                RealTimeArenaAction TempAction = ThisTeam[i].GetComponent<RealTimeArenaAction>();
                if (TempAction != null)
                {
                    if(TempAction.GetBGravityAreaActive())
                    {
                        TempActionList.Add(TempAction);
                    }
                }
            }
        }

        for (int i = 0; i < TempActionList.Count; i++)
        {
            // A dead caster frees all its targets and switches its area off. A dead caster with
            // no targets only switches its area off and is dropped from this call.
            if(TempActionList[i].IsHeroDeath == true)
            {
                if (TempActionList[i].GravityAreaTarget.Count == 0)
                {
                    TempActionList[i].SetBGravityAreaActive(false);
                    TempActionList.RemoveAt(i--);
                    continue;
                }

                // Each living opponent still held by the dead caster loses the gravity buff and
                // has its effect coroutine stopped.
                for (int j = 0; j < OtherTeam.Length; j++)
                {
                    if (OtherTeam[j] == null)
                        continue;

                    RealTimeArenaAction TempAction = OtherTeam[j].GetComponent<RealTimeArenaAction>();
                    if (TempAction != null)
                    {
                        if (TempAction.IsHeroDeath == true)
                            continue;

                        int PassiveNum;
                        if(TempActionList[i].GravityAreaTarget.Contains(j) && TempActionList[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
                        {
                            TempAction.StopEffectCoroutine();
                            TempAction.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, TempActionList[i].pLeaderData.PassiveSkillList[PassiveNum]);
                        }
                    }
                }
                TempActionList[i].SetBGravityAreaActive(false);
                TempActionList[i].GravityAreaTarget.Clear();
            }
        }

        // No living caster left to place targets for.
        if (TempActionList.Count == 0)
            return;

        // Range is the SphereCollider radius on the caster's e_gravity_zone effect. A radius of 0,
        // or no such collider, ends the whole call, so casters after this one are skipped too.
        for (int i = 0; i < TempActionList.Count; i++)
        {
            RealTimeArenaAction _ActionPassive = TempActionList[i].GetComponent<RealTimeArenaAction>();
            float GravityAreaRange = 0.0f;
            if (_ActionPassive != null)
            {
                for (int j = 0; j < _ActionPassive.pLeaderData.PassiveSkillList.Count; j++)
                {
                    if (_ActionPassive.pLeaderData.PassiveSkillList[j].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
                    {
                        if (_ActionPassive.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList != null)
                        {
                            if (_ActionPassive.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList.Find(x => x.name.Contains("e_gravity_zone")) != null)
                            {
                                GameObject TempEffect = _ActionPassive.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList.Find(x => x.name.Contains("e_gravity_zone"));
                                SphereCollider SC = TempEffect.GetComponent<SphereCollider>();
                                if (SC != null)
                                {
                                    GravityAreaRange = SC.radius;
                                }
                            }
                        }
                    }
                }

                if (GravityAreaRange == 0.0f)
                    return;

                // Candidates are living opponents that are not reserved, invincible or
                // eye-catching and stand closer than the range. Held targets that are now farther
                // away are released in the same pass.
                List<int> TempList = new List<int>();
                for (int j = 0; j < OtherTeam.Length; j++)
                {
                    if (OtherTeam[j] == null)
                        continue;

                    RealTimeArenaAction _ActionOtherTeam = OtherTeam[j].GetComponent<RealTimeArenaAction>();
                    if (_ActionOtherTeam != null)
                    {
                        if (_ActionOtherTeam.IsHeroDeath == true)
                        {
                            if (TempActionList[i].GravityAreaTarget.Contains(j))
                            {
                                TempActionList[i].GravityAreaTarget.Remove(j);
                            }
                            continue;
                        }

                        //예약석에 있으면 Pass
                        if (_ActionOtherTeam.GetReservationActive())
                            continue;

                        //무적이면 Pass
                        if (_ActionOtherTeam.GetIsInvensible())
                            continue;

                        //눈치기중일때는 넣지 안씀
                        if (_ActionOtherTeam.GetBEyeCatchingActive())
                            continue;
                        
                        // Distance between caster and opponent against the collider radius;
                        // exactly at the radius an opponent is neither added nor released.
                        float Length = Vector3.Distance(_ActionPassive.transform.position, _ActionOtherTeam.transform.position);
                        if (Length < GravityAreaRange)
                        {
                            TempList.Add(j);
                        }
                        
                        for (int k = 0; k < TempActionList[i].GravityAreaTarget.Count; k++)
                        {
                            int PassiveNum;
                            if (TempActionList[i].GravityAreaTarget[k] == j && Length > GravityAreaRange &&
                                TempActionList[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
                            {
                                TempActionList[i].GravityAreaTarget.Remove(j);
                                _ActionOtherTeam.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, TempActionList[i].pLeaderData.PassiveSkillList[PassiveNum]);

                                _ActionOtherTeam.StopEffectCoroutine();
                            }
                        }
                    }
                }

                // Opponents already held by another caster are dropped from the candidates.
                for (int j = 0; j < TempActionList.Count; j++)
                {
                    if (i == j)
                        continue;

                    for (int w = 0; w < TempActionList[j].GravityAreaTarget.Count; w++)
                    {
                        for (int k = 0; k < TempList.Count; k++)
                        {
                            if (TempActionList[j].GravityAreaTarget[w] == TempList[k])
                            {
                                TempList.Remove(TempList[k]);
                            }
                        }
                    }
                }

                // With four or fewer candidates, every one not yet held is added. With five or
                // more, random picks continue until the caster holds four. A caster already
                // holding four moves on to the next caster and skips the second pass. A caster
                // holding {1} with candidates {0, 1, 3} ends with {1, 0, 3}.
                if (TempList.Count < SkillTargetNumber + 1)
                {
                    int TempCount = TempActionList[i].GravityAreaTarget.Count;
                    if (TempCount >= SkillTargetNumber)
                        continue;

                    for (int j = 0; j < TempList.Count; j++)
                    {
                        RealTimeArenaAction _ActionOtherTeam = OtherTeam[TempList[j]].GetComponent<RealTimeArenaAction>();
                        if (_ActionOtherTeam != null)
                        {
                            //TempActionList에 TempList[j]에 들어있는 숫자와 같은 숫자가 있으면 제외시키기
                            if (TempActionList[i].GravityAreaTarget.Contains(TempList[j]))
                                continue;

                            TempActionList[i].GravityAreaTarget.Add(TempList[j]);
                            // Applies the caster's buff data and shows the gravity effect on the
                            // newly held opponent.
                            _ActionOtherTeam.SetSkillThirdBuffData(TempActionList[i].pLeaderData);
                            _ActionOtherTeam.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
                        }
                    }
                    TempCount = TempActionList[i].GravityAreaTarget.Count;
                }
                else if (TempList.Count >= SkillTargetNumber + 1)
                {
                    int TempCount = TempActionList[i].GravityAreaTarget.Count;
                    if (TempCount >= SkillTargetNumber)
                        continue;

                    int TempRnd = 0;
                    while (TempCount < SkillTargetNumber)
                    {
                        // Draws candidate indices at random; already held ones are skipped without
                        // counting, so the loop ends once four are held.
                        TempRnd = TempList[UnityEngine.Random.Range(0, TempList.Count)];
                        RealTimeArenaAction _ActionOtherTeam = OtherTeam[TempRnd].GetComponent<RealTimeArenaAction>();
                        if (_ActionOtherTeam != null)
                        {
                            //TempActionList에 TempList[j]에 들어있는 숫자와 같은 숫자가 있으면 제외시키기
                            if (TempActionList[i].GravityAreaTarget.Contains(TempRnd))
                                continue;

                            TempActionList[i].GravityAreaTarget.Add(TempRnd);
                            _ActionOtherTeam.SetSkillThirdBuffData(TempActionList[i].pLeaderData);
                            _ActionOtherTeam.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
                        }
                        TempCount = TempActionList[i].GravityAreaTarget.Count;
                    }
                }

                //한번 더 대상 갱신 (예약석 여부는 보지 않음)
                TempList = new List<int>();
                // Second pass: candidates are rebuilt and the release, exclusion and assignment
                // steps repeat with the rules of the first pass.
                for (int j = 0; j < OtherTeam.Length; j++)
                {
                    if (OtherTeam[j] == null)
                        continue;

                    RealTimeArenaAction _ActionOtherTeam = OtherTeam[j].GetComponent<RealTimeArenaAction>();
                    if (_ActionOtherTeam != null)
                    {
                        if (_ActionOtherTeam.IsHeroDeath == true)
                        {
                            if (TempActionList[i].GravityAreaTarget.Contains(j))
                            {
                                TempActionList[i].GravityAreaTarget.Remove(j);
                            }
                            continue;
                        }

                        //무적이면 Pass
                        if (_ActionOtherTeam.GetIsInvensible())
                            continue;

                        //눈치기중일때는 넣지 안씀
                        if (_ActionOtherTeam.GetBEyeCatchingActive())
                            continue;

                        float Length = Vector3.Distance(_ActionPassive.transform.position, _ActionOtherTeam.transform.position);
                        if (Length < GravityAreaRange)
                        {
                            TempList.Add(j);
                        }

                        for (int k = 0; k < TempActionList[i].GravityAreaTarget.Count; k++)
                        {
                            int PassiveNum;
                            if (TempActionList[i].GravityAreaTarget[k] == j && Length > GravityAreaRange &&
                                TempActionList[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
                            {
                                TempActionList[i].GravityAreaTarget.Remove(j);
                                _ActionOtherTeam.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, TempActionList[i].pLeaderData.PassiveSkillList[PassiveNum]);

                                _ActionOtherTeam.StopEffectCoroutine();
                            }
                        }
                    }
                }

                for (int j = 0; j < TempActionList.Count; j++)
                {
                    if (i == j)
                        continue;

                    for (int w = 0; w < TempActionList[j].GravityAreaTarget.Count; w++)
                    {
                        for (int k = 0; k < TempList.Count; k++)
                        {
                            if (TempActionList[j].GravityAreaTarget[w] == TempList[k])
                            {
                                TempList.Remove(TempList[k]);
                            }
                        }
                    }
                }

                // Same assignment rule as the first pass.
                if (TempList.Count < SkillTargetNumber + 1)
                {
                    int TempCount = TempActionList[i].GravityAreaTarget.Count;
                    if (TempCount >= SkillTargetNumber)
                        continue;

                    for (int j = 0; j < TempList.Count; j++)
                    {
                        RealTimeArenaAction _ActionOtherTeam = OtherTeam[TempList[j]].GetComponent<RealTimeArenaAction>();
                        if (_ActionOtherTeam != null)
                        {
                            if (TempActionList[i].GravityAreaTarget.Contains(TempList[j]))
                                continue;

                            TempActionList[i].GravityAreaTarget.Add(TempList[j]);
                            _ActionOtherTeam.SetSkillThirdBuffData(TempActionList[i].pLeaderData);
                            _ActionOtherTeam.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
                        }
                    }
                    TempCount = TempActionList[i].GravityAreaTarget.Count;
                }
                else if (TempList.Count >= SkillTargetNumber + 1)
                {
                    int TempCount = TempActionList[i].GravityAreaTarget.Count;
                    if (TempCount >= SkillTargetNumber)
                        continue;

                    int TempRnd = 0;
                    while (TempCount < SkillTargetNumber)
                    {
                        TempRnd = TempList[UnityEngine.Random.Range(0, TempList.Count)];
                        RealTimeArenaAction _ActionOtherTeam = OtherTeam[TempRnd].GetComponent<RealTimeArenaAction>();
                        if (_ActionOtherTeam != null)
                        {
                            if (TempActionList[i].GravityAreaTarget.Contains(TempRnd))
                                continue;

                            TempActionList[i].GravityAreaTarget.Add(TempRnd);
                            _ActionOtherTeam.SetSkillThirdBuffData(TempActionList[i].pLeaderData);
                            _ActionOtherTeam.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
                        }
                        TempCount = TempActionList[i].GravityAreaTarget.Count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers PvpAction's eye-catching state and applies the pull. For TeamType RTA_MYTEAM the
    /// enemy list is sorted and my living entered heroes are drawn to its first entry; the
    /// enemy-side branch is chosen by PvpAction's pvpType, and it applies my list to the enemy's
    /// entered heroes.
    /// </summary>
    public void Passive_EyeCatchingCheck(CREATURE_TYPE TeamType, RealTimeArenaAction PvpAction)
    {
        RealTimeArenaAction TeamAction = PvpAction;
        if(TeamAction == null)
        {
            return;
        }

        if (TeamAction.pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            // A hero is registered once per hero Index, and only while its effect is active.
            if (MyEyeCatchingSkillType_List.Find(x => x.pLeaderData.Index == TeamAction.pLeaderData.Index) == null)
            {
                if (TeamAction.GetBEyeCatchingActive())
                    MyEyeCatchingSkillType_List.Add(TeamAction);
            }
        }
        else if (TeamAction.pvpType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            if (EnemyEyeCatchingSkillType_List.Find(x => x.pLeaderData.Index == TeamAction.pLeaderData.Index) == null)
            {
                if(TeamAction != null)
                {
                    if (TeamAction.GetBEyeCatchingActive())
                        EnemyEyeCatchingSkillType_List.Add(TeamAction);
                }
            }
        }


        if (TeamType == CREATURE_TYPE.RTA_MYTEAM)
        {
            if (EnemyEyeCatchingSkillType_List.Count == 0) //리스트에 아무것도 없을때에는 스킵
                return;

            //리스트에 2개이상 들어왔을때에는 ST 작은것 우선으로 배치
            if (EnemyEyeCatchingSkillType_List.Count >= 2)
            {
                // Earliest PassiveStartTime first; ties, and pairs where either hero lacks the
                // passive, are ordered by cu_id. Start times 2.0 and 1.5 put the 1.5 hero first.
                EnemyEyeCatchingSkillType_List.Sort(
                delegate (RealTimeArenaAction a, RealTimeArenaAction b)
                {
                    int NumberA;
                    int NumberB;
                    if (a.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out NumberA) && b.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out NumberB))
                    {
                        if (a.pLeaderData.PassiveSkillList[NumberA].PassiveStartTime < b.pLeaderData.PassiveSkillList[NumberB].PassiveStartTime)
                        {
                            return -1;
                        }
                        else if (a.pLeaderData.PassiveSkillList[NumberA].PassiveStartTime > b.pLeaderData.PassiveSkillList[NumberB].PassiveStartTime)
                        {
                            return 1;
                        }
                        else
                        {
                            return a.cu_id.CompareTo(b.cu_id);
                        }
                    }
                    else
                    {
                        return a.cu_id.CompareTo(b.cu_id);
                    }
                });
            }

            if (EnemyEyeCatchingSkillType_List.Count >= 1)
            {
                for (int j = 0; j < EnterMy_Team.Length; j++)
                {
                    RealTimeArenaAction TempAction = EnterMy_Team[j].GetComponent<RealTimeArenaAction>();
                    if (TempAction != null)
                    {
                        if (TempAction.IsHeroDeath)
                            continue;

                        // Each living field hero receives entry 0's active flag and game object.
                        TempAction.GetAiModule().ProvocationObject(EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(),EnemyEyeCatchingSkillType_List[0].gameObject);

                        //이펙트 스타트를 알림
                        if (EnemyEyeCatchingSkillType_List[0].GetBPassiveEffectStart())
                            TempAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE,false,null);
                    }
                }
                // The start flag is cleared after one pass, so the other side's effect is created
                // once per activation.
                EnemyEyeCatchingSkillType_List[0].SetBPassiveEffect(false);
            }
        }
        else if (TeamAction.pvpType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            if (MyEyeCatchingSkillType_List.Count == 0) //리스트에 아무것도 없을때에는 스킵
                return;

            //리스트에 2개이상 들어왔을때에는 ST 작은것 우선으로 배치
            if (MyEyeCatchingSkillType_List.Count >= 2)
            {
                // Same ordering rule as for the enemy list.
                MyEyeCatchingSkillType_List.Sort(
                delegate (RealTimeArenaAction a, RealTimeArenaAction b)
                {
                    int NumberA;
                    int NumberB;
                    if (a.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out NumberA) && b.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out NumberB))
                    {
                        if (a.pLeaderData.PassiveSkillList[NumberA].PassiveStartTime < b.pLeaderData.PassiveSkillList[NumberB].PassiveStartTime)
                        {
                            return -1;
                        }
                        else if (a.pLeaderData.PassiveSkillList[NumberA].PassiveStartTime > b.pLeaderData.PassiveSkillList[NumberB].PassiveStartTime)
                        {
                            return 1;
                        }
                        else
                        {
                            return a.cu_id.CompareTo(b.cu_id);
                        }
                    }
                    else
                    {
                        return a.cu_id.CompareTo(b.cu_id);
                    }
                });
            }
            if (MyEyeCatchingSkillType_List.Count >= 1)
            {
                for (int j = 0; j < EnterEnemy_Team.Length; j++)
                {
                    RealTimeArenaAction TempAction = EnterEnemy_Team[j].GetComponent<RealTimeArenaAction>();
                    if (TempAction != null)
                    {
                        if (TempAction.IsHeroDeath)
                            continue;

                        TempAction.GetAiModule().ProvocationObject(MyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(), MyEyeCatchingSkillType_List[0].gameObject);
                        
                        //이펙트 스타트를 알림
                        if (MyEyeCatchingSkillType_List[0].GetBPassiveEffectStart())
                            TempAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE,false,null);
                    }
                }
                // Cleared after one pass, as on the other side.
                MyEyeCatchingSkillType_List[0].SetBPassiveEffect(false);
            }
        }
    }

    //부활
    public void DeathListRevival(CREATURE_TYPE TeamType, PlayersData playerData, int PassiveNum)
    {
        // Revives up to SkillPower dead, non-reserved entered heroes on TeamType's side. With more
        // dead than that, random ones are drawn until SkillPower have been revived; otherwise all
        // of them are. With 3 dead and SkillPower 2, two random heroes revive; with 2 dead, both
        // do.
        List<RealTimeArenaAction> TempActionList = new List<RealTimeArenaAction>();
        float ReviveNumber = playerData.PassiveSkillList[PassiveNum].SkillPower;

        GameObject[] TempTeam;
        if (TeamType == CREATURE_TYPE.RTA_MYTEAM)
        {
            TempTeam = EnterMy_Team;
        }
        else if (TeamType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            TempTeam = EnterEnemy_Team;
        }
        else
        {
            return;
        }

        if (TempTeam != null)
        {
            for (int i = 0; i < TempTeam.Length; i++)
            {
                RealTimeArenaAction TempAction = TempTeam[i].GetComponent<RealTimeArenaAction>();
                if (TempAction != null)
                {
                    //예약석에 있으면 Pass
                    if (TempAction.GetReservationActive())
                        continue;

                    if (TempAction.IsHeroDeath == true)
                    {
                        TempActionList.Add(TempAction);
                    }
                }
            }
        }

        // Strictly greater: equal counts take the revive-all branch.
        if (TempActionList.Count > ReviveNumber)
        {
            int i = 0;
            while (i < ReviveNumber)
            {
                if (TempActionList.Count == 0)
                {
                    //에초에 부활 최대인원이 설정된 죽은 캐릭 - 예약 캐릭 보다 많게 들어왔을때도 i를 증가 시켜야해서 이렇게 체크함
                    break;
                }
                int TempNumber = UnityEngine.Random.Range(0, TempActionList.Count);
                if (TempActionList[TempNumber].IsHeroDeath == true)
                {
                    TempActionList[TempNumber].HelpingHandActive(playerData);
                    for (int j = 0; j < TempTeam.Length; j++)
                    {
                        RealTimeArenaAction TempAction = TempTeam[j].GetComponent<RealTimeArenaAction>();
                        if (TempActionList[TempNumber].accidx == TempAction.accidx)
                        {
                            if (TeamType == CREATURE_TYPE.RTA_MYTEAM)
                            {
                            }
                            else if (TeamType == CREATURE_TYPE.RTA_ENEMYTEAM)
                            {

                            }
                        }
                    }
                    // The revived hero is removed from the list so it cannot be drawn again.
                    TempActionList.Remove(TempActionList[TempNumber]);
                    i++;
                    continue;
                }
                else
                {
                    continue;
                }
            }

        }
        else
        {
            for (int i = 0; i < TempActionList.Count; i++)
            {
                TempActionList[i].HelpingHandActive(playerData);
                for (int j = 0; j < TempTeam.Length; j++)
                {
                    RealTimeArenaAction TempAction = TempTeam[j].GetComponent<RealTimeArenaAction>();
                    if (TempActionList[i].accidx == TempAction.accidx)
                    {
                        if (TeamType == CREATURE_TYPE.RTA_MYTEAM)
                        {

                        }
                        else if (TeamType == CREATURE_TYPE.RTA_ENEMYTEAM)
                        {

                        }
                    }
                }
            }

            TempActionList.Clear();
        }
    }
    /// <summary>
    /// Lets other components stop acting once the match is decided.
    /// </summary>
    public bool IsGameEndState()
    {
        return bEndGame;
    }
    /// <summary>
    /// Leaves for the lobby: restores the time scale, destroys the entered heroes of both sides,
    /// stops Update, restores the sleep setting from the GameScreenSaver preference and loads
    /// Lobby.
    /// </summary>
    public void SelectLobbyBtn()
    {
        Time.timeScale = 1.0f;

        DestroyAllTeams();
        IsManagerStart = false;
        // A stored "True" hands the choice back to the system setting; anything else keeps the
        // screen on.
        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
    }

    /// <summary>
    /// Same as SelectLobbyBtn, but first sets bDirectNavi_RTA on ManagerCS.
    /// </summary>
    public void SelectRTALobbyBtn()
    {
        ManagerCS.instance.bDirectNavi_RTA = true;
        Time.timeScale = 1.0f;

        DestroyAllTeams();
        IsManagerStart = false;
        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
    }

    /// <summary>
    /// Ends each entered hero's navmesh use before destroying its object; bench heroes are not
    /// destroyed here.
    /// </summary>
    private void DestroyAllTeams()
    {
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            if (EnterMy_Team[i] == null)
                continue;

            if(EnterMy_Team[i].GetComponent<RealTimeArenaAction>() != null)
            {
                EnterMy_Team[i].GetComponent<RealTimeArenaAction>().EndNavMesh();
            }            
            Destroy(EnterMy_Team[i]);
        }
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            if (EnterEnemy_Team[i] == null)
                continue;
            if (EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>() != null)
            {
                EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>().EndNavMesh();
            }
            Destroy(EnterEnemy_Team[i]);
        }
    }

    //다른사람
    private void Ingame_NotificationUpdate()
    {
        // Drains the in-game notification queue each frame and dispatches on packet type; each
        // case deserializes its payload into the matching ServerCommon type. A return inside any
        // case ends this frame's draining, and anything still queued is read on a later frame.
        if (NetworkCS.RTAServer == null)
        {
            return;
        }

        while (NetworkCS.RTAServer.GetNotificationBufCount() != 0)
        {
            RealTimeArenaProtocolData RTAProtocol = NetworkCS.RTAServer.GetUseInGameNotificationBuf();
            if (RTAProtocol == null)
                return;

            if (ResultData.gameObject.activeSelf)
            {
                //건들면 안됨 서버 끊은 후 넘어온 패킷 컷
                return;
            }

            switch(RTAProtocol.type)
            {
                case RTArenaPacketType.StartInGameCombatNotification:		//둘다 세팅이 완료 되어서 로드까지 끝났음
                    Debug.LogError("둘다 세팅이 완료되었다.");
                    // Starts the intro and sets the clock.
                    InGameLoadFinish_Effect();
                    break;
                // Movement packets are applied only to entered heroes; an unknown cu_id ends this
                // frame's draining.
                case RTArenaPacketType.MoveForward:
                    ServerCommon.RealTimeArena.MoveForward MoveForwardInfo = new ServerCommon.RealTimeArena.MoveForward();
		            MoveForwardInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction MoveForwardTargetAction = Find_CuId_EnterHero(MoveForwardInfo.cu_id);
                    if (MoveForwardTargetAction != null)
                    {
                        // Packet vectors are copied field by field into Unity Vector3 values.
                        Vector3 VectorCurPos = new Vector3(MoveForwardInfo.curPos.x, MoveForwardInfo.curPos.y, MoveForwardInfo.curPos.z);
                        Vector3 VectorDestPos = new Vector3(MoveForwardInfo.destPos.x, MoveForwardInfo.destPos.y, MoveForwardInfo.destPos.z);
                        MoveForwardTargetAction.ReceiveRTA_Move(VectorCurPos, VectorDestPos, MoveForwardInfo.speedScalar);
                    }
                    else
                    {
                        Debug.LogError("MoveForward _Action NULL");
                        return;
                    }
                    break;
                case RTArenaPacketType.MoveStop:
                    ServerCommon.RealTimeArena.MoveStop MoveStopInfo = new ServerCommon.RealTimeArena.MoveStop();
		            MoveStopInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction MoveStopTargetAction = Find_CuId_EnterHero(MoveStopInfo.cu_id);
                    if (MoveStopTargetAction != null)
                    {
                        Vector3 VectorCurPos = new Vector3(MoveStopInfo.curPos.x, MoveStopInfo.curPos.y, MoveStopInfo.curPos.z);
                        Vector3 VectorDirPos = new Vector3(MoveStopInfo.dirPos.x, MoveStopInfo.dirPos.y, MoveStopInfo.dirPos.z);
                        MoveStopTargetAction.ReceiveRTA_Stop(VectorCurPos, VectorDirPos);
                    }
                    else
                    {
                        Debug.LogError("MoveStop _Action NULL");
                        return;
                    }
                    break;
                case RTArenaPacketType.UpdatePosition:
                    ServerCommon.RealTimeArena.UpdatePosition UpdatePositionInfo= new ServerCommon.RealTimeArena.UpdatePosition();
		            UpdatePositionInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction UpdatePositionTargetAction = Find_CuId_EnterHero(UpdatePositionInfo.cu_id);
                    if (UpdatePositionTargetAction != null)
                    {
                        Vector3 VectorCurPos = new Vector3(UpdatePositionInfo.curPos.x, UpdatePositionInfo.curPos.y, UpdatePositionInfo.curPos.z);
                        Vector3 VectorDestPos = new Vector3(UpdatePositionInfo.destPos.x, UpdatePositionInfo.destPos.y, UpdatePositionInfo.destPos.z);
                        UpdatePositionTargetAction.ReceiveRTA_UpdatePosition(VectorCurPos, VectorDestPos, UpdatePositionInfo.speedScalar);
                    }
                    else
                    {
                        Debug.LogError("UpdatePosition _Action NULL");
                        return;
                    }
                    break;
                // actType picks the handler: 0 basic attack, 1 and 2 primary and secondary, 3 and
                // 4 awaken, 5 and 6 special. Only special skills may go on without a caster found
                // among the heroes.
                case RTArenaPacketType.UsingSkill:
                    ServerCommon.RealTimeArena.UsingSkill UsingSkillInfo= new ServerCommon.RealTimeArena.UsingSkill();
		            UsingSkillInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    
                    Vector3 _VectorCurPos = new Vector3(UsingSkillInfo.curPos.x, UsingSkillInfo.curPos.y, UsingSkillInfo.curPos.z);
                    Vector3 _VectorDirPos = new Vector3(UsingSkillInfo.dirPos.x, UsingSkillInfo.dirPos.y, UsingSkillInfo.dirPos.z);
                    RealTimeArenaAction UsingSkillTargetAction = Find_CuId_AllHero(UsingSkillInfo.cu_id);
                    if (UsingSkillTargetAction == null && UsingSkillInfo.actType != 5 && UsingSkillInfo.actType != 6)
                    {
                        Debug.LogError("RTArenaPacketType.UsingSkill null");
                        return;
                    }

                    switch (UsingSkillInfo.actType)
                    {
                        case 0:	//기본공격
                            UsingSkillTargetAction.ReceiveRTA_Attack(UsingSkillInfo.skillNo, _VectorCurPos, _VectorDirPos);
                            break;
                        case 1:	//주력기
                        case 2:	//보조기
                            UsingSkillTargetAction.ReceiveRTA_Skill_Motion((ServerCommon.RealTimeArena.ActType)UsingSkillInfo.actType);
                            //힐스킬은회복스킬
                            //2,3,10003 or 2,2,10011
                            if (UsingSkillInfo.skillNo == 3 || UsingSkillInfo.skillNo == 2)
                            { //힐용

                                // For skillNo 3 or 2 the heal lands on target_cuid with the caster
                                // passed along; no attack skill follows, and the return ends this
                                // frame's draining.
                                RealTimeArenaAction _TargetAction = Find_CuId_EnterHero(UsingSkillInfo.target_cuid);
                                if (_TargetAction == null)
                                {
                                    Debug.LogError("_TargetAction null!");
                                    return;
                                }
                                _TargetAction.ReceiveRTA_Heal_Skill(UsingSkillTargetAction);
                                return;
                            }
                            else
                            {
                                // Other primary and secondary skills play as attack skills at the
                                // sent position and direction.
                                UsingSkillTargetAction.ReceiveRTA_Atk_Skill(_VectorCurPos, _VectorDirPos);
                            }
                            break;
                        case 3:	//개별각성
                        case 4:	//예약이행
                            // This awaken type is applied to the target hero with the caster
                            // passed in; other awaken types run on the caster.
                            if (UsingSkillInfo.skillNo == (int)AWAKENING_SKILL_TYPE.TARGET_HERO_SKILL_TYPE4)
                            {
                                RealTimeArenaAction _TargetAction = Find_CuId_EnterHero(UsingSkillInfo.target_cuid);
                                if (_TargetAction != null)
                                    _TargetAction.ReceiveRTA_Awaken_Skill((AWAKENING_SKILL_TYPE)UsingSkillInfo.skillNo,UsingSkillTargetAction);
                            }
                            else
                            {
                                UsingSkillTargetAction.ReceiveRTA_Awaken_Skill((AWAKENING_SKILL_TYPE)UsingSkillInfo.skillNo);
                            }
                            break;
                        case 5:	//특수기
                        case 6:	//초기 특수기
                            // On a successful roll, 10006 bans tags, 10005 drops a meteor and
                            // other ids act on target_cuid.
                            if (UsingSkillInfo.bRateSuccess)
                            {
                                if (UsingSkillInfo.skillNo == 10006)
                                    Set_TagBan(UsingSkillInfo.user);
                                else if (UsingSkillInfo.skillNo == 10005)
                                    Set_Meteor(UsingSkillInfo.user);
                                else
                                {
                                    RealTimeArenaAction _TargetAction = Find_CuId_AllHero(UsingSkillInfo.target_cuid);
                                    if (_TargetAction != null)
                                        _TargetAction.ReceiveRTA_Special_Skill((RTA_SpecialSkill)UsingSkillInfo.skillNo);
                                }


                            }

                            // Whether or not the roll succeeded, the skill is marked as used for
                            // the 5-second button check.
                            if (dRTA_SpecialSkillActive.ContainsKey((RTA_SpecialSkill)UsingSkillInfo.skillNo))
                            {
                                Debug.LogError("스킬 처리됐다");
                                dRTA_SpecialSkillActive[(RTA_SpecialSkill)UsingSkillInfo.skillNo] = true;
                            }
                            break;
                    }
                    break;
                case RTArenaPacketType.Damage:
                    ServerCommon.RealTimeArena.Damage DamageInfo = new ServerCommon.RealTimeArena.Damage();
		            DamageInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction DamageTargetAction = Find_CuId_AllHero(DamageInfo.target_cu_id);
                    if (DamageTargetAction == null)
                    {
                        Debug.LogError("RTArenaPacketType.UsingSkill null");
                        return;
                    }
                    // Zero or negative damage is ignored.
                    if(DamageInfo.damage > 0)
                        DamageTargetAction.ReceiveRTA_DamageCount(DamageInfo.damage, DamageInfo.damageType);
                    break;
                case RTArenaPacketType.DamageEffect:
                    ServerCommon.RealTimeArena.DamageEffect DamageEffectInfo = new ServerCommon.RealTimeArena.DamageEffect();
		            DamageEffectInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction DamageEffectTargetAction = Find_CuId_AllHero(DamageEffectInfo.target_cu_id);
                    if (DamageEffectTargetAction == null)
                    {
                        Debug.LogError("RTArenaPacketType.DamageEffect null");
                        return;
                    }

                    // A created effect takes the giver's position, or the origin when the giver is
                    // not found; otherwise the named effect is removed.
                    if (DamageEffectInfo.bCreate)
                    {
                        Vector3 TargetPos = Vector3.zero;
                        RealTimeArenaAction DamageEffectActionGiver = Find_CuId_AllHero(DamageEffectInfo.giver_cu_id);
                        if(DamageEffectActionGiver != null)
                        {
                            TargetPos = DamageEffectActionGiver.transform.position;
                        }                        
                        DamageEffectTargetAction.Receive_CreateEffect(DamageEffectInfo.loadedPrefabName, (EFFECT_ROOT_TYPE)DamageEffectInfo.effectPositionType, (AWAKENING_SKILL_TYPE)DamageEffectInfo.AwakenigSkillType, DamageEffectInfo.PassiveCount, (BUFF_TYPE)DamageEffectInfo.BuffType, TargetPos);
                    }
                    else
                    {
                        DamageEffectTargetAction.Receive_DestroyEffect(DamageEffectInfo.loadedPrefabName, (EFFECT_ROOT_TYPE)DamageEffectInfo.effectPositionType, (BUFF_TYPE)DamageEffectInfo.BuffType);
                    }
                    break;
                case RTArenaPacketType.HeroTag:
                    ServerCommon.RealTimeArena.HeroTag HeroTagInfo = new ServerCommon.RealTimeArena.HeroTag();
		            HeroTagInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    // in_cuid is the entering hero and out_cuid the leaving one, searched on
                    // fields and benches.
                    RealTimeArenaAction HeroTagActionA = Find_CuId_AllHero(HeroTagInfo.in_cuid);
                    RealTimeArenaAction HeroTagActionB = Find_CuId_AllHero(HeroTagInfo.out_cuid);
                    if (HeroTagActionA == null || HeroTagActionB == null)
                    {
                        Debug.LogError("RTArenaPacketType.HeroTag null");
                        return;
                    }
                    Receive_HeroTag(HeroTagActionB, HeroTagActionA); //_AccidxA is 들어가는 사람  _AccidxB is 나가는 사람
                    break;
                case RTArenaPacketType.CombatResultNotification:
                    ServerCommon.RealTimeArena.CombatResultNotification CombatResultInfo = new ServerCommon.RealTimeArena.CombatResultNotification();
		            CombatResultInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());

   
                    // Stored before either popup path reads it.
                    ResultNotification = CombatResultInfo;

                    EndGameFlagSetting();
                    Debug.LogError("결과 도착 ");
                    // Switches the arena connection to its disconnect state once the result is in.
                    RealTimeArenaConnection.instance.DisconnectState();

                    // The tag-wait label is hidden once the result is in.
                    if (WaitTagObj.activeSelf)
                        WaitTagObj.SetActive(false);

                    // A normal result opens the popup after 2 seconds; a loading timeout first
                    // shows an OK popup whose callback opens it; other result types open nothing.
                    switch (CombatResultInfo.matchResult)
                    {
                        case RealTimeArenaMatchResultType.GeneralMatchResult:
                            StartCoroutine(WaitFor2SecOpenResultPopup());
                            break;
                        case RealTimeArenaMatchResultType.LoadingTimeOutResult:
                            PopupManager.instance.MakeBasicOKPopup(SSLocalization.Get("InArena", 43), OpenResultPopup); //타임아웃으로 경기가 종료됨
                            break;
                        default:
                            break;
                    }
                   


                    break;
                case RTArenaPacketType.HeroAniState:
                    ServerCommon.RealTimeArena.HeroAniState HeroAniStateInfo = new ServerCommon.RealTimeArena.HeroAniState();
		            HeroAniStateInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    RealTimeArenaAction HeroAniStateTargetAction = Find_CuId_AllHero(HeroAniStateInfo.target_cu_id);
                    if (HeroAniStateTargetAction == null)
                    {
                        Debug.LogError("RTArenaPacketType.HeroAniState null");
                        return;
                    }
                    // The animation state arrives as an int and is cast to
                    // RealTimeArenaAction.RTA_Animation_State.
                    HeroAniStateTargetAction.Receive_SetAnimation((RealTimeArenaAction.RTA_Animation_State)HeroAniStateInfo.animationState);
                    break;
                case RTArenaPacketType.TimeScale:
                    ServerCommon.RealTimeArena.TimeScale TimeScaleInfo = new ServerCommon.RealTimeArena.TimeScale();
		            TimeScaleInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    break;
                case RTArenaPacketType.TimeSync:
                    ServerCommon.RealTimeArena.TimeSync TimeSyncInfo = new ServerCommon.RealTimeArena.TimeSync();
		            TimeSyncInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());

                    // The server's remaining time replaces the local clock, then the label and the
                    // receiver's tag-wait text are refreshed.
                    RTAStartTime = TimeSyncInfo.InGameRemainTime;
                    Receive_PvpTime();

                    CheckWaitHeroTag_Receive(TimeSyncInfo.TagWaitRemainTime);

                    break;
                case RTArenaPacketType.CombatPause:
                    ServerCommon.RealTimeArena.CombatPause _CombatPause = new ServerCommon.RealTimeArena.CombatPause();
		            _CombatPause.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    // Both sides show the tag wait, with its length taken from the packet.
                    WaitHeroTagTimeSec = _CombatPause.maxPauseTimeSec;
                    PauseUserInfo = _CombatPause.pauseUser;

                    // IsIngamePause with WaitTagObj shown puts UpdateHeroTagTime into its paused
                    // branch.
                    IsIngamePause = true;
                    WaitTagObj.SetActive(true);


                    //시간 타이머 내가끊엇을 경우에만 돔
                    WaitHeroTagTimer = new CountRef();
                    WaitHeroTagTimer.Init(System.DateTime.Now, WaitHeroTagTimeSec, 0, 1, 0);
                    WaitHeroTagTimer.CounterUpdate();
                    // The message depends on who paused: text 34 when it was me, 35 when it was
                    // the opponent. The first text shows 10 until the timed updates replace it
                    // with the live count.
                    if (PlayerBasicInfo.MyUserEqual(PauseUserInfo))
                    {
                        WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 34, 10);
                    }
                    else
                    {//백그라운드에 갔다왔을때 leftDuringCombat을 받아 와도 이 시점에는 TagWaitTimer가 wait으로 상태가 변경이 되지않음
                        WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 35, 10);
                    }

                    break;
                case RTArenaPacketType.CheckPing:
                    ServerCommon.RealTimeArena.CheckPing _CheckPing = new ServerCommon.RealTimeArena.CheckPing();
		            _CheckPing.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());

                    Debug.Log("Check Ping Success");
                    //Check 핑은 안옴 핑이 보통 패킷 안옴
                    break;
                case RTArenaPacketType.DisconnectUserNotification:
                    ServerCommon.RealTimeArena.DisconnectUserNotification _DisconnectUserNotification = new ServerCommon.RealTimeArena.DisconnectUserNotification();
		            _DisconnectUserNotification.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    Debug.LogError("Connect Fail.. Wait");
                    // Starts the forced-out countdown and shows the overlay; from the next frame
                    // Update runs only Check_DisconnectResult until a reconnect.
                    DisconnectUser_DropTimer = new CountRef();
                    DisconnectUser_DropTimer.Init(System.DateTime.Now, GameConstraints.RealTimeArena_ForceOutMaxTimeSec, 0, 1, 0);
                    DisconnectUser_DropTimer.CounterUpdate();
                    DisconnectUserInfo = _DisconnectUserNotification.disconnetedUser;

                    UILabel WaitConnectTime_Label = WaitConnectObj.transform.FindChild("time").GetComponent<UILabel>();
                    WaitConnectTime_Label.text = (GameConstraints.RealTimeArena_ForceOutMaxTimeSec - DisconnectUser_DropTimer.TotalSeconds).ToString();

                    WaitConnectObj.SetActive(true);

                    break;
                case RTArenaPacketType.ReConnectNotification:
                    ServerCommon.RealTimeArena.ReConnectNotification ReConnectNotificationInfo = new ServerCommon.RealTimeArena.ReConnectNotification();
		            ReConnectNotificationInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());

                    // Hides both overlays and drops the countdown, so Update resumes fully.
                    WaitConnectObj.SetActive(false);
                    ProgressSetActive(false);
                    DisconnectUser_DropTimer = null;
                    Debug.LogError("Connect Success");

                    // The master restarts the tag wait from now with the seconds that were left,
                    // then sends a snapshot of every hero so the receiver can resync.
                    if (Receiver == false)
                    {
                        if (WaitHeroTagTimer != null)
                        {
                            int Temp = WaitHeroTagTimer.TotalSeconds;
                            if (Temp > 0)
                            {
                                WaitHeroTagTimer = new CountRef();
                                WaitHeroTagTimer.Init(System.DateTime.Now, Temp, 0, 1, 0);
                                WaitHeroTagTimer.CounterUpdate();
                            }
                        }

                        List<RealTimeArenaCombatSyncInfo> combatHeroList = GetSyncArenaInfo();
                        RealTimeArenaConnection.instance.Send_SyncCombatData(combatHeroList);
                    }

                    break;
                case RTArenaPacketType.SyncCombatDataNotification:
                    ServerCommon.RealTimeArena.SyncCombatDataNotification SyncCombatDataNotificationInfo = new ServerCommon.RealTimeArena.SyncCombatDataNotification();
		            SyncCombatDataNotificationInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    
                    Debug.LogError("Hero Sync Update");
                    // Only the receiver applies snapshots.
                    if(Receiver == true)
                    {
                        HeroSyncUpdate(SyncCombatDataNotificationInfo.combatHeroList);
                    }

                    break;
                case RTArenaPacketType.SpecialSkillNotification:
                    ServerCommon.RealTimeArena.SpecialSkillNotification SpecialSkillNotificationInfo = new ServerCommon.RealTimeArena.SpecialSkillNotification();
		            SpecialSkillNotificationInfo.DeserializeFromBytes(RTAProtocol.GetData(), 0, RTAProtocol.GetLength());
                    Debug.LogError("SpecialSkillNotification");

                    // Only the master marks the skill and plays its effects; both sides show the
                    // banner naming the caster for 2 seconds.
                    if(Receiver == true)
                    {

                    }
                    else
                    {
                        if (dRTA_SpecialSkillActive.ContainsKey((RTA_SpecialSkill)SpecialSkillNotificationInfo.specialSkillIdx))
                        {
                            Debug.LogError("스킬 처리됐다");
                            dRTA_SpecialSkillActive[(RTA_SpecialSkill)SpecialSkillNotificationInfo.specialSkillIdx] = true;
                        }
                        CheckSpecialSkill(SpecialSkillNotificationInfo.specialSkillIdx, SpecialSkillNotificationInfo.usingUser);
                    }
                    if(PlayerBasicInfo.MyUserEqual(SpecialSkillNotificationInfo.usingUser))
                    {
                        SpecialSkillAlarmSetting(SpecialSkillNotificationInfo.specialSkillIdx, true);
                    }
                    else
                    {
                        SpecialSkillAlarmSetting(SpecialSkillNotificationInfo.specialSkillIdx, false);
                    }
                    SpecialSkillAlarmTimer = new CountRef();
                    SpecialSkillAlarmTimer.Init(System.DateTime.Now, 2, 0, 1, 0);
                    SpecialSkillAlarmTimer.CounterUpdate();
                    SpecialSkill_AlarmObj.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Counts the banner's 2 seconds down and hides it when they run out.
    /// </summary>
    private void RTA_SpecialSkillAlarm_TimerUpdate()
    {
        if (SpecialSkillAlarmTimer != null)
        {
            if (SpecialSkillAlarmTimer.TotalSeconds <= 0)
            {
                SpecialSkillAlarmTimer = null;
                Debug.LogError("알림 끝!");
                SpecialSkill_AlarmObj.SetActive(false);
            }
            else
            {
                SpecialSkillAlarmTimer.CounterUpdate();
            }
        }
    }

    /// <summary>
    /// Fills the banner with the caster's flag and nickname and the skill's description, looked up
    /// in ArenaSkill text through the table row's explaincsv; the skill must exist in the table.
    /// </summary>
    private void SpecialSkillAlarmSetting(int _SkillIdx, bool bMyTeam)
    {
        if (bMyTeam == true)
        {
            UITexture flag = SpecialSkill_AlarmObj.transform.FindChild("flag").GetComponent<UITexture>();
            StartCoroutine(ManagerCS.instance.GetCountryFlag(PlayerBasicInfo.MyContryCode, flag));
            UILabel name = SpecialSkill_AlarmObj.transform.FindChild("name").GetComponent<UILabel>();
            name.text = PlayerBasicInfo.MyNickName;
        }
        else
        {
            UITexture flag = SpecialSkill_AlarmObj.transform.FindChild("flag").GetComponent<UITexture>();
            StartCoroutine(ManagerCS.instance.GetCountryFlag(PlayerBasicInfo.EnemyContryCode, flag));
            UILabel name = SpecialSkill_AlarmObj.transform.FindChild("name").GetComponent<UILabel>();
            name.text = PlayerBasicInfo.EnemyNickName;
        }

        UILabel info = SpecialSkill_AlarmObj.transform.FindChild("info").GetComponent<UILabel>();
        //스킬 이름과 인자값을 파싱해서 정보만 출력
        int TableNumber = TableManagerCS.instance.RealTimeArenaSkillTable.skill_info.Find(row => row.midx == _SkillIdx).explaincsv;
        info.text = SSLocalization.Get("ArenaSkill", TableNumber);
    }

    /// <summary>
    /// Searches my entered heroes, then the enemy's, and returns the first cu_id match or null;
    /// benched heroes are not searched.
    /// </summary>
    private RealTimeArenaAction Find_CuId_EnterHero(int _cuId)
    {
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Searches my field, my bench, the enemy field and the enemy bench in that order; the first
    /// match wins, and null means not found.
    /// </summary>
    private RealTimeArenaAction Find_CuId_AllHero(int _cuId)
    {
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }

        for (int i = 0; i < WaitMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }
        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }
        for (int i = 0; i < WaitEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.cu_id == _cuId)
                {
                    return TempAction;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Master-side AI casting: each team may start at most one skill per frame, and only outside
    /// its shared cooldown.
    /// </summary>
    private void UpdateSkillOrder() //AI단
    {
        UpdateMyTeamSkill_Action();
        UpdateEnemyTeamSkill_Action();
    }
    /// <summary>
    /// Builds a cast order for my entered heroes: first those whose ready primary2 heals, then
    /// those whose primary heals, then any others with a ready primary2, then the rest. Heroes A
    /// (primary heals), B (ready primary2 heals) and C (attacker) are tried as B, A, C.
    /// </summary>
    private void UpdateMyTeamSkill_Action()
    {
        if (IsMyTeamTotalCoolTime == false)
        {
            RealTimeArenaAction TempAction = null;
            List<RealTimeArenaAction> SetOrderList = new List<RealTimeArenaAction>();


            for (int i = 0; i < EnterMy_Team.Length; i++)
            {
                if (EnterMy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (_Action.pLeaderData.PrimarySkillData2.optionidx > 0 && _Action.GetPrimary2SkillActivePossible())
                        {
                            if (_Action.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE || _Action.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                //리스트에 순차적 삽입식으로 컨텐츠 발동 우선순위를 짜면서 리스트에 삽입시켜줌
                                SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterMy_Team.Length; i++)
            {
                if (EnterMy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false)
                        {
                            if (_Action.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE || _Action.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterMy_Team.Length; i++)
            {
                if (EnterMy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false)
                        {
                            if (_Action.pLeaderData.PrimarySkillData2.optionidx > 0 && _Action.GetPrimary2SkillActivePossible())
                            {
                                if (SetOrderList.Contains(_Action) == false)
                                    SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterMy_Team.Length; i++)
            {
                if (EnterMy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false && _Action.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.INSTANTLY_HEAL_TYPE && _Action.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.TICK_HEAL_TYPE)
                        {
                            SetOrderList.Add(_Action);
                        }
                    }
                }
            }

            // Primary2 is tried down the whole order before any primary1. The first hero that
            // casts starts the team's 3-second shared cooldown and ends the search.
            bool Primary2Success = false;
            for (int i = 0; i < SetOrderList.Count; i++)
            {
                if (SetOrderList[i] == null)
                    continue;

                TempAction = SetOrderList[i].GetComponent<RealTimeArenaAction>();
                if (TempAction.pLeaderData.PrimarySkillData2.optionidx > 0 && TempAction.SetPvpSkill_AI(SKILL_KIND.PRIMARY2))
                {
                    SetTotalCoolTime(CREATURE_TYPE.RTA_MYTEAM);
                    Primary2Success = true;
                    break;
                }
            }
            if (!Primary2Success)
            {
                for (int i = 0; i < SetOrderList.Count; i++)
                {
                    if (SetOrderList[i] == null)
                        continue;

                    TempAction = SetOrderList[i].GetComponent<RealTimeArenaAction>();
                    if (TempAction.SetPvpSkill_AI(SKILL_KIND.PRIMARY1))
                    {
                        SetTotalCoolTime(CREATURE_TYPE.RTA_MYTEAM);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same ordering and casting rules as UpdateMyTeamSkill_Action, for the enemy's entered heroes.
    /// </summary>
    private void UpdateEnemyTeamSkill_Action()
    {
        if (IsEnemyTeamTotalCoolTime == false)
        {
            RealTimeArenaAction TempAction = null;
            List<RealTimeArenaAction> SetOrderList = new List<RealTimeArenaAction>();
            for (int i = 0; i < EnterEnemy_Team.Length; i++)
            {
                if (EnterEnemy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (_Action.pLeaderData.PrimarySkillData2.optionidx > 0 && _Action.GetPrimary2SkillActivePossible())
                        {
                            if (_Action.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE || _Action.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterEnemy_Team.Length; i++)
            {
                if (EnterEnemy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false)
                        {
                            if (_Action.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE || _Action.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterEnemy_Team.Length; i++)
            {
                if (EnterEnemy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false)
                        {
                            if (_Action.pLeaderData.PrimarySkillData2.optionidx > 0 && _Action.GetPrimary2SkillActivePossible())
                            {
                                SetOrderList.Add(_Action);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < EnterEnemy_Team.Length; i++)
            {
                if (EnterEnemy_Team[i] != null)
                {
                    RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (_Action != null)
                    {
                        if (SetOrderList.Contains(_Action) == false && _Action.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.INSTANTLY_HEAL_TYPE && _Action.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.TICK_HEAL_TYPE)
                        {
                            SetOrderList.Add(_Action);
                        }
                    }
                }
            }

            bool Primary2Success = false;
            for (int i = 0; i < SetOrderList.Count; i++)
            {
                if (SetOrderList[i] == null)
                    continue;

                TempAction = SetOrderList[i].GetComponent<RealTimeArenaAction>();
                if (TempAction.pLeaderData.PrimarySkillData2.optionidx > 0 && TempAction.SetPvpSkill_AI(SKILL_KIND.PRIMARY2))
                {
                    SetTotalCoolTime(CREATURE_TYPE.RTA_ENEMYTEAM);
                    Primary2Success = true;
                    break;
                }
            }
            if (!Primary2Success)
            {
                for (int i = 0; i < SetOrderList.Count; i++)
                {
                    if (SetOrderList[i] == null)
                        continue;

                    TempAction = SetOrderList[i].GetComponent<RealTimeArenaAction>();
                    if (TempAction.SetPvpSkill_AI(SKILL_KIND.PRIMARY1))
                    {
                        SetTotalCoolTime(CREATURE_TYPE.RTA_ENEMYTEAM);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts a team's 3-second shared cooldown; any type other than RTA_MYTEAM counts as the
    /// enemy.
    /// </summary>
    public void SetTotalCoolTime(CREATURE_TYPE _RTA_Type)
    {
        if (_RTA_Type == CREATURE_TYPE.RTA_MYTEAM)
        {
            IsMyTeamTotalCoolTime = true;
            MyTeamTotalCoolStartTime = 0;
        }
        else
        {
            IsEnemyTeamTotalCoolTime = true;
            EnemyTeamTotalCoolStartTime = 0;
        }
    }

    private void UpdateCheckResult()
    {
		if( bEndGame )
		{
			return;
		}
		
        bool _My_Check = Check_Live(CREATURE_TYPE.RTA_MYTEAM);
        bool _Enemy_Check = Check_Live(CREATURE_TYPE.RTA_ENEMYTEAM);

        //내가 살때
        if(_My_Check)
        {
            //적이 죽었을때
            if(_Enemy_Check == false)
            {
                RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.MyUserIdxInfo);
                EndGameFlagSetting();
                Debug.LogError("모든 케릭터가죽음 ");
            }
        }
        else//내가 다 죽었을때
        {
            RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.EnemyUserIdxInfo);
            EndGameFlagSetting();
            Debug.LogError("모든 케릭터가죽음 ");
        }
    }

    /// <summary>
    /// A side is alive while any field or bench hero is not dead or has an active reservation
    /// passive; entered heroes are checked first, and unknown types give false.
    /// </summary>
    private bool Check_Live(CREATURE_TYPE _Type)
    {
        RealTimeArenaAction _Action = null;

        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                for (int i = 0; i < EnterMy_Team.Length; i++)
                {
                    _Action = null;
                    if (EnterMy_Team[i] == null)
                        continue;

                    _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    // A hero whose reservation passive is active counts as alive even when dead.
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                for (int i = 0; i < WaitMy_Team.Length; i++)
                {
                    _Action = null;

                    if (WaitMy_Team[i] == null)
                        continue;

                    _Action = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
            case CREATURE_TYPE.RTA_ENEMYTEAM:
                for (int i = 0; i < EnterEnemy_Team.Length; i++)
                {
                    _Action = null;
                    if (EnterEnemy_Team[i] == null)
                        continue;

                    _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                for (int i = 0; i < WaitEnemy_Team.Length; i++)
                {
                    _Action = null;
                    if (WaitEnemy_Team[i] == null)
                        continue;

                    _Action = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Same rule as Check_Live, for entered heroes only; the tag-pause logic uses it to see whether
    /// a side has to tag.
    /// </summary>
    private bool Check_EnterHero_Live(CREATURE_TYPE _Type)
    {
        RealTimeArenaAction _Action = null;
        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                for (int i = 0; i < EnterMy_Team.Length; i++)
                {
                    _Action = null;
                    if (EnterMy_Team[i] == null)
                        continue;

                    _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
            case CREATURE_TYPE.RTA_ENEMYTEAM:
                for (int i = 0; i < EnterEnemy_Team.Length; i++)
                {
                    _Action = null;
                    if (EnterEnemy_Team[i] == null)
                        continue;

                    _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// True when any entered hero of the side is dead, which resurrection requires.
    /// </summary>
    private bool Check_EnterHero_Death(CREATURE_TYPE _Type)
    {
        RealTimeArenaAction _Action = null;
        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                {
                    for (int i = 0; i < EnterMy_Team.Length; i++)
                    {
                        _Action = null;
                        if (EnterMy_Team[i] == null)
                            continue;

                        _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action.IsHeroDeath == true)
                        {
                            return true;
                        }
                    }
                    break;
                }
            case CREATURE_TYPE.RTA_ENEMYTEAM:
                {
                    for (int i = 0; i < EnterEnemy_Team.Length; i++)
                    {
                        _Action = null;
                        if (EnterEnemy_Team[i] == null)
                            continue;

                        _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                        {
                            if (_Action.IsHeroDeath == true)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                }
        }

        return false;
    }

    /// <summary>
    /// Same rule as Check_Live, for bench heroes only; a pause is requested only when the bench has
    /// someone to tag in.
    /// </summary>
    private bool Check_WaitHero_Live(CREATURE_TYPE _Type)
    {
        RealTimeArenaAction _Action = null;
        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                for (int i = 0; i < WaitMy_Team.Length; i++)
                {
                    _Action = null;

                    if (WaitMy_Team[i] == null)
                        continue;

                    _Action = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
            case CREATURE_TYPE.RTA_ENEMYTEAM:
                for (int i = 0; i < WaitEnemy_Team.Length; i++)
                {
                    _Action = null;
                    if (WaitEnemy_Team[i] == null)
                        continue;

                    _Action = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        return true;
                    }
                    if (_Action.IsHeroDeath == false)
                    {
                        return true;
                    }
                }
                break;
        }

        return false;
    }
    /// <summary>
    /// At time over, the side with more summed HP wins; a tie sends the enemy as winner.
    /// </summary>
    private void RTATimeOver_Result_Check()
    {
        int MyTeam_Point = Check_HP(CREATURE_TYPE.RTA_MYTEAM);
        int EnemyTeam_Point = Check_HP(CREATURE_TYPE.RTA_ENEMYTEAM);

        if (MyTeam_Point > EnemyTeam_Point)
        {
            RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.MyUserIdxInfo);
        }
        else
        {
            RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.EnemyUserIdxInfo);
        }
        EndGameFlagSetting();
        Debug.LogError("타임 아웃으로 인한 승패");
    }
    /// <summary>
    /// Sums the truncated CurrentHP of living heroes with HP above zero, field and bench, skipping
    /// heroes whose reservation passive is active; 1200.7 and 800 give 2000.
    /// </summary>
    private int Check_HP(CREATURE_TYPE _Type)
    {
        RealTimeArenaAction _Action = null;
        int TotalPoint = 0;

        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                for (int i = 0; i < EnterMy_Team.Length; i++)
                {
                    if (EnterMy_Team[i] == null)
                        continue;

                    _Action = null;
                    _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        continue;
                    }
                    if (_Action.IsHeroDeath == false && _Action.pLeaderData.CurrentHP > 0)
                    {
                        TotalPoint += (int)_Action.pLeaderData.CurrentHP;
                    }
                }
                for (int i = 0; i < WaitMy_Team.Length; i++)
                {
                    if (WaitMy_Team[i] == null)
                        continue;

                    _Action = null;
                    _Action = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        continue;
                    }
                    if (_Action.IsHeroDeath == false && _Action.pLeaderData.CurrentHP > 0)
                    {
                        TotalPoint += (int)_Action.pLeaderData.CurrentHP;
                    }
                }
                break;
            case CREATURE_TYPE.RTA_ENEMYTEAM:

                for (int i = 0; i < EnterEnemy_Team.Length; i++)
                {
                    if (EnterEnemy_Team[i] == null)
                        continue;

                    _Action = null;
                    _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        continue;
                    }
                    if (_Action.IsHeroDeath == false && _Action.pLeaderData.CurrentHP > 0)
                    {
                        TotalPoint += (int)_Action.pLeaderData.CurrentHP;
                    }
                }
                for (int i = 0; i < WaitEnemy_Team.Length; i++)
                {
                    if (WaitEnemy_Team[i] == null)
                        continue;

                    _Action = null;
                    _Action = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();

                    int PassiveNum = 0;
                    if (_Action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveNum) && _Action.pLeaderData.PassiveSkillList[PassiveNum].IsPassiveActive)
                    {
                        continue;
                    }
                    if (_Action.IsHeroDeath == false && _Action.pLeaderData.CurrentHP > 0)
                    {
                        TotalPoint += (int)_Action.pLeaderData.CurrentHP;
                    }
                }



                break;
        }

        return TotalPoint;
    }

    /// <summary>
    /// Master tag-pause logic. While paused with the wait label up, the pause ends once both sides
    /// have a living entered hero, and when the countdown reaches zero the paused side loses. When
    /// not paused, a side with no living entered hero but a living bench gets a pause request, my
    /// side checked first.
    /// </summary>
    private void UpdateHeroTagTime()
    {
        if(bEndGame)
        {
            return;
        }

        if (WaitHeroTagTimer != null)
        {
            // Clamped at zero.
            WaitHeroTagTimer.CounterUpdate();
            if (WaitHeroTagTimer.TotalSeconds <= 0)
            {
                WaitHeroTagTimer.TotalSeconds = 0;
            }
        }

        if(IsIngamePause == true && WaitTagObj.activeSelf)
        {
            //대기중에 추가 했을 경우를 체크
            if (Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM) && Check_EnterHero_Live(CREATURE_TYPE.RTA_ENEMYTEAM))
            {
                IsIngamePause = false;
                WaitTagObj.SetActive(false);
                return;
            }

            if (WaitHeroTagTimer != null)
            {
                if (WaitHeroTagTimer.TotalSeconds <= 0)
                {
                    if (Receiver == false)
                    {
                        if (PlayerBasicInfo.MyUserEqual(PauseUserInfo))
                        {
                            // The player who had to tag loses.
                            RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.EnemyUserIdxInfo);
                            EndGameFlagSetting();
                        }
                        else
                        {
                            RealTimeArenaConnection.instance.Send_EndResult(PlayerBasicInfo.MyUserIdxInfo);
                            EndGameFlagSetting();
                        }
                        Debug.LogError("태그 안해서 게임 끝 ");
                    }
                    WaitHeroTagTimer.TotalSeconds = 0;
                }     


                //시간 타이머 내가끊엇을 경우에만 돔
                if (PlayerBasicInfo.MyUserEqual(PauseUserInfo))
                {
                    WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 34, WaitHeroTagTimer.TotalSeconds);
                }
                else
                {//백그라운드에 갔다왔을때 leftDuringCombat을 받아 와도 이 시점에는 TagWaitTimer가 wait으로 상태가 변경이 되지않음
                    WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 35, WaitHeroTagTimer.TotalSeconds);
                }
            }
        }
        else
        {            
            if (Receiver == false)
            {
                //내 팀에 주력 2기가 종료 되었으면 두명중에
                if (Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM) == false)
                {

                    if (Check_WaitHero_Live(CREATURE_TYPE.RTA_MYTEAM))
                    { //살아있으면
                        RealTimeArenaConnection.instance.Send_HeroTagPause(PlayerBasicInfo.MyUserIdxInfo);
                        IsIngamePause = true;
                    }
                }
                else if (Check_EnterHero_Live(CREATURE_TYPE.RTA_ENEMYTEAM) == false)
                {
                    if (Check_WaitHero_Live(CREATURE_TYPE.RTA_ENEMYTEAM)) //살아있으면
                    {
                        RealTimeArenaConnection.instance.Send_HeroTagPause(PlayerBasicInfo.EnemyUserIdxInfo);
                        IsIngamePause = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Receiver's tag-wait display, driven by TimeSync's TagWaitRemainTime instead of a local
    /// countdown; the pause also ends here once both sides have a living entered hero.
    /// </summary>
    private void CheckWaitHeroTag_Receive(float _RemainTime)
    {
        if (bEndGame)
        {
            return;
        }

        if(Receiver == false)
        {
            return;
        }
        
        if(IsIngamePause == true)
        {
            if (WaitTagObj.activeSelf)
            {
                if (Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM) && Check_EnterHero_Live(CREATURE_TYPE.RTA_ENEMYTEAM))
                {
                    IsIngamePause = false;
                    WaitTagObj.SetActive(false);
                    return;
                }

                if (PlayerBasicInfo.MyUserEqual(PauseUserInfo))
                {
                    WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 34, _RemainTime);
                }
                else
                {//백그라운드에 갔다왔을때 leftDuringCombat을 받아 와도 이 시점에는 TagWaitTimer가 wait으로 상태가 변경이 되지않음
                    WaitTagObj.GetComponent<UILabel>().text = SSLocalization.Format("InArena", 35, _RemainTime);
                }
            }
        }
    }

    /// <summary>
    /// Receiver applies the master's snapshot, where bMasterHero marks the master's own heroes,
    /// which are the enemy here. Each found hero gets its active state, position and HP. The enemy
    /// and my arrays are then refilled in list order, active heroes onto the field and inactive
    /// ones onto the bench, and heroes at zero HP are put into death.
    /// </summary>
    private void HeroSyncUpdate(List<ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo> _CombatHeroInfoList)
    {
        List<GameObject> EnterTeam = new List<GameObject>();
        List<GameObject> WaitTeam = new List<GameObject>();


        for (int i = 0; i < _CombatHeroInfoList.Count; i++)
        {
            RealTimeArenaAction _Action = Find_CuId_AllHero(_CombatHeroInfoList[i].cu_id);
            if (_Action != null)
            {
                _Action.gameObject.SetActive(_CombatHeroInfoList[i].bActive);
                _Action.gameObject.transform.position = new Vector3(_CombatHeroInfoList[i].pos.x, _CombatHeroInfoList[i].pos.y, _CombatHeroInfoList[i].pos.z);
                _Action.pLeaderData.CurrentHP = _CombatHeroInfoList[i].curHp;

                if(_CombatHeroInfoList[i].bActive == true && _Action.pLeaderData.CurrentHP > 0)
                {
                    // Sets the destination to where the hero already stands, so its agent has
                    // nowhere to move.
                    _Action.pNavMesh.SetDestination(_Action.gameObject.transform.position);
                }

                if (_CombatHeroInfoList[i].bMasterHero == true)
                {
                    EnterTeam.Add(_Action.gameObject);
                }
                else
                {
                    WaitTeam.Add(_Action.gameObject);
                }
            }
        }

        // Slots are filled from zero in snapshot order, so each side must have no more active
        // heroes than field slots and no more inactive ones than bench slots.
        int EnterCount = 0;
        int WaitCount = 0;
        for (int i = 0; i < EnterTeam.Count; i++)
        {
            RealTimeArenaAction _Action = EnterTeam[i].GetComponent<RealTimeArenaAction>();
            if (_Action != null)
            {
                if (EnterTeam[i].activeSelf)
                {
                    EnterEnemy_Team[EnterCount++] = EnterTeam[i];
                    TopHeroUIChangeTexture_EnemyTeam(i, _Action);
                    _Action.AllDestroyEffect();
                }
                else
                {
                    WaitEnemy_Team[WaitCount++] = EnterTeam[i];
                }

                if (_Action.pLeaderData.CurrentHP <= 0)
                {
                    _Action.Receive_Death();
                }
            }
        }


        int EnterCount2 = 0;
        int WaitCount2 = 0;
        for (int i = 0; i < WaitTeam.Count; i++)
        {
            RealTimeArenaAction _Action = WaitTeam[i].GetComponent<RealTimeArenaAction>();
            if (_Action != null)
            {
                if (WaitTeam[i].activeSelf)
                {
                    EnterMy_Team[EnterCount2++] = WaitTeam[i];
                    TopHeroUIChangeTexture_MyTeam(i);
                    _Action.AllDestroyEffect();
                }
                else
                {
                    WaitMy_Team[WaitCount2++] = WaitTeam[i];
                }

                if (_Action.pLeaderData.CurrentHP <= 0)
                {
                    _Action.Receive_Death();
                }
            }
        }
    }

    /// <summary>
    /// Master snapshot of every hero. My heroes are sent with bMasterHero = true, since on the
    /// receiver they are the enemy team. bActive carries each hero's active state.
    /// </summary>
    private List<ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo> GetSyncArenaInfo()
    {
        // Heroes carrying the component are listed field first, then bench, for my side and then
        // the enemy's.
        List<ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo> SyncArenaInfo = new List<RealTimeArenaCombatSyncInfo>();

        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo TempAction_SyncInfo = new RealTimeArenaCombatSyncInfo();
                TempAction_SyncInfo.bActive = TempAction.gameObject.activeSelf;
                TempAction_SyncInfo.bMasterHero = true;
                TempAction_SyncInfo.cu_id = TempAction.cu_id;
                TempAction_SyncInfo.curHp = (int)TempAction.pLeaderData.CurrentHP;
                TempAction_SyncInfo.pos.Set(TempAction.transform.position.x, TempAction.transform.position.y, TempAction.transform.position.z);

                SyncArenaInfo.Add(TempAction_SyncInfo);
            }
        }

        for (int i = 0; i < WaitMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo TempAction_SyncInfo = new RealTimeArenaCombatSyncInfo();
                TempAction_SyncInfo.bActive = TempAction.gameObject.activeSelf;
                TempAction_SyncInfo.bMasterHero = true;
                TempAction_SyncInfo.cu_id = TempAction.cu_id;
                TempAction_SyncInfo.curHp = (int)TempAction.pLeaderData.CurrentHP;
                TempAction_SyncInfo.pos.Set(TempAction.transform.position.x, TempAction.transform.position.y, TempAction.transform.position.z);

                SyncArenaInfo.Add(TempAction_SyncInfo);
            }
        }


        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo TempAction_SyncInfo = new RealTimeArenaCombatSyncInfo();
                TempAction_SyncInfo.bActive = TempAction.gameObject.activeSelf;
                TempAction_SyncInfo.bMasterHero = false;
                TempAction_SyncInfo.cu_id = TempAction.cu_id;
                TempAction_SyncInfo.curHp = (int)TempAction.pLeaderData.CurrentHP;
                TempAction_SyncInfo.pos.Set(TempAction.transform.position.x, TempAction.transform.position.y, TempAction.transform.position.z);

                SyncArenaInfo.Add(TempAction_SyncInfo);
            }
        }

        for (int i = 0; i < WaitEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                ServerCommon.RealTimeArena.RealTimeArenaCombatSyncInfo TempAction_SyncInfo = new RealTimeArenaCombatSyncInfo();
                TempAction_SyncInfo.bActive = TempAction.gameObject.activeSelf;
                TempAction_SyncInfo.bMasterHero = false;
                TempAction_SyncInfo.cu_id = TempAction.cu_id;
                TempAction_SyncInfo.curHp = (int)TempAction.pLeaderData.CurrentHP;
                TempAction_SyncInfo.pos.Set(TempAction.transform.position.x, TempAction.transform.position.y, TempAction.transform.position.z);

                SyncArenaInfo.Add(TempAction_SyncInfo);
            }
        }

        return SyncArenaInfo;
    }



    #region ConnectionCheck
    /// <summary>
    /// False while the disconnect overlay or the load progress is shown.
    /// </summary>
    public bool Check_Connect()
    {
        //끊김 progress
        if (WaitConnectObj.activeSelf || NetworkCS.instance.LoadProgress.activeSelf)
        {
            return false;
        }
        else//연결 됨 progress
        {
            return true;
        }
    }
    #endregion ConnectionCheck



    /// <summary>
    /// Plain holder for both players' display data and ids; a user is identified by accidx and
    /// serverID together.
    /// </summary>
    public class RTA_PlayerBasicInfo
    {
        public string MyNickName;
        public string EnemyNickName;
        public string MyContryCode;
        public string EnemyContryCode;
        public string MyHeroG_Idx;
        public string EnemyHeroG_Idx;       

        public ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo MyUserIdxInfo = new RealTimeArenaUserIdxInfo();
        public ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo EnemyUserIdxInfo = new RealTimeArenaUserIdxInfo();

        /// <summary>
        /// Equal only when both accidx and serverID match mine, so the same accidx on another
        /// server is not me.
        /// </summary>
        public bool MyUserEqual(ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo _Info)
        {
            if(MyUserIdxInfo.accidx == _Info.accidx && MyUserIdxInfo.serverID == _Info.serverID)
            {
                return true;
            }
            return false;
        }
        public bool EnemyUserEqual(ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo _Info)
        {
            if (EnemyUserIdxInfo.accidx == _Info.accidx && EnemyUserIdxInfo.serverID == _Info.serverID)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Clears the tag cooldowns on all my picker entries; only RTA_MYTEAM does anything.
    /// </summary>
    public void ResetHeroTagTimer(CREATURE_TYPE _Type)
    {
        switch (_Type)
        {
            case CREATURE_TYPE.RTA_MYTEAM:
                for (int i = 0; i < WaitHeroList.Count; i++)
                {
                    WaitHeroList[i].ResetTimer();
                }
                for (int i = 0; i < EnterHeroList.Count; i++)
                {
                    EnterHeroList[i].ResetTimer();
                }
                break;
        }
    }


    /// <summary>
    /// 자연회복 부분
    /// </summary>
    private void UpdateTagHeroRecovery_HP()
    {
        // Heroes whose recovery has started and whose recovered amount is still below maxHp times
        // TagRecoveryMaxHP gain maxHp times 0.2 and show a heal number. With maxHp 4000 the target
        // is 400 and each tick adds 800.
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.IsHeroDeath == true)
                {
                    continue;
                }

                if (TempAction.GetStartRecovery())
                {
                    int TargetHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * TagRecoveryMaxHP);
                    // My entered heroes only skip once the target is reached; bench and enemy
                    // heroes also have RecoveryEnd called.
                    if (TempAction.GetRecoveryCurHp() >= TargetHP)
                    {
                        continue;
                    }

                    int AddHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * 0.2f);
                    TempAction.AddRecoverCurHp(AddHP);
                    TempAction.Send_RealTimeArenaDamageText(AddHP, ServerCommon.RealTimeArena.DamageType.Heal);
                    Debug.LogError(TempAction.pLeaderData.Index + " 자연회복중 " + AddHP);
                }
            }
        }

        for (int i = 0; i < WaitMy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.IsHeroDeath == true)
                {
                    continue;
                }
                if (TempAction.GetStartRecovery())
                {
                    int TargetHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * TagRecoveryMaxHP);
                    if (TempAction.GetRecoveryCurHp() >= TargetHP)
                    {
                        // Ends recovery for a hero that has reached the target.
                        TempAction.RecoveryEnd();
                        continue;
                    }

                    int AddHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * 0.2f);
                    TempAction.AddRecoverCurHp(AddHP);
                    TempAction.Send_RealTimeArenaDamageText(AddHP, ServerCommon.RealTimeArena.DamageType.Heal);
                    Debug.LogError(TempAction.pLeaderData.Index + " 자연회복중 " + AddHP);
                }
            }
        }



        for (int i = 0; i < EnterEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.IsHeroDeath == true)
                {
                    continue;
                }
                if (TempAction.GetStartRecovery())
                {
                    int TargetHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * TagRecoveryMaxHP);
                    if (TempAction.GetRecoveryCurHp() >= TargetHP)
                    {
                        TempAction.RecoveryEnd();
                        continue;
                    }

                    int AddHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * 0.2f);
                    TempAction.AddRecoverCurHp(AddHP);
                    TempAction.Send_RealTimeArenaDamageText(AddHP, ServerCommon.RealTimeArena.DamageType.Heal);
                }
            }
        }

        for (int i = 0; i < WaitEnemy_Team.Length; i++)
        {
            RealTimeArenaAction TempAction = WaitEnemy_Team[i].GetComponent<RealTimeArenaAction>();
            if (TempAction != null)
            {
                if (TempAction.IsHeroDeath == true)
                {
                    continue;
                }
                if (TempAction.GetStartRecovery())
                {
                    int TargetHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * TagRecoveryMaxHP);
                    if (TempAction.GetRecoveryCurHp() >= TargetHP)
                    {
                        TempAction.RecoveryEnd();
                        continue;
                    }

                    int AddHP = (int)((int)TempAction.pLeaderData.Datas.maxHp * 0.2f);
                    TempAction.AddRecoverCurHp(AddHP);
                    TempAction.Send_RealTimeArenaDamageText(AddHP, ServerCommon.RealTimeArena.DamageType.Heal);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the tag ban mark on the field picker entry whose hero has this cu_id.
    /// </summary>
    public void TagBanSpriteActive(int _cuId, bool _canNotChange)
    {
        for(int i = 0; i < EnterHeroList.Count;i++)
        {
            if (EnterHeroList[i].CharData.cu_id == _cuId)
            {
                EnterHeroList[i].SetTagBanObjActive(_canNotChange);
            }
            
        }
    }


    /// <summary>
    /// Special skill press. It is ignored before the start, after the end, or while the button's un
    /// overlay is up, and refused when the skill cannot apply now. Otherwise the overlay is shown,
    /// the skill sent and a 5-second check started.
    /// </summary>
    public void SpecialSkillBtn()
    {
        if (IsStart == false)
            return;

        if (bEndGame)
            return;


        if (UIButton.current.transform.FindChild("un").gameObject.activeSelf)
            return;

        int _MIdx = int.Parse(UIButton.current.name);
        if (Is_PlayPossible_SpecialSkill(_MIdx) == false)
        {
            Debug.LogError((RTA_SpecialSkill)_MIdx + " Play imPossible!");
            return;
        }

        

        UIButton.current.transform.FindChild("un").gameObject.SetActive(true);
        Debug.LogError((RTA_SpecialSkill)_MIdx + " 스킬 사용");

        RealTimeArenaConnection.instance.Send_SpecialSkill(_MIdx);
        StartCoroutine(Check_SpecialSkillNotification());
    }

    /// <summary>
    /// After 5 seconds each button's overlay follows its confirmation flag: confirmed skills stay
    /// greyed and unconfirmed ones become pressable again.
    /// </summary>
    private IEnumerator Check_SpecialSkillNotification()
    {
        yield return new WaitForSeconds(5);
        for(int i =0; i<SpecialSkillBtns.Count; i++)
        {
            int SkillIdx = int.Parse(SpecialSkillBtns[i].name);
            if (dRTA_SpecialSkillActive.ContainsKey((RTA_SpecialSkill)SkillIdx))
            {
                Debug.LogError("5초뒤에 액티브 했니 " + dRTA_SpecialSkillActive[(RTA_SpecialSkill)SkillIdx]);
                SpecialSkillBtns[i].transform.FindChild("un").gameObject.SetActive(dRTA_SpecialSkillActive[(RTA_SpecialSkill)SkillIdx]);
            }
        }
    } //5초 이내 도착안하면 지워보내기


    /// <summary>
    /// Master only: runs every option row with this midx in make_skill through
    /// RTA_SpecialSkill_Start.
    /// </summary>
    void CheckSpecialSkill(int SkillIdx, ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo UserInfo)
    {
        List<ServerCommon.DataTables.RealTimeArenaSkillTable.SkillOpt> SkillOptList = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.FindAll(row => row.midx == SkillIdx);
        if (SkillOptList == null)
        {
            Debug.LogError(string.Format("Not Find {0} Skill mIdx", SkillIdx));
            return;
        }

        for (int i = 0; i < SkillOptList.Count; i++)
        {
            RTA_SpecialSkill_Start(SkillOptList[i], UserInfo);
        }
    }


    /// <summary>
    /// 실시간아레나 특수기 처리
    /// 정화 10001
    /// 무적 10002
    /// 부활 10003
    /// 상성 강화 10004
    /// 상성 저하 10009
    /// 유성우 10005
    /// 태그 밴 10006
    /// </summary>
    /// <param name="_SkillOpt"></param>
    void RTA_SpecialSkill_Start(ServerCommon.DataTables.RealTimeArenaSkillTable.SkillOpt _SkillOpt, ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo _UserInfo)
    {
        // The row's chance is rolled first; a failed roll is reported through UsingSkill with act
        // type 5 and a false last argument, and nothing else happens.
        if (Is_RTASpecialSkill_Chance(_SkillOpt.chance) == false)
        {
            RealTimeArenaConnection.instance.UsingSkill(0, Vector3.zero, Vector3.zero, 5, _SkillOpt.midx, null, 0, _UserInfo,false);
            return;
        }



        // The caster's own field team becomes TeamObjs and the other field team SubTeamObjs.
        bool bMyTeam = false;
        if (PlayerBasicInfo.MyUserEqual(_UserInfo))
        {
            bMyTeam = true;
        }
        else
        {
            bMyTeam = false;
        }

        GameObject[] TeamObjs = bMyTeam ? EnterMy_Team : EnterEnemy_Team;
        GameObject[] SubTeamObjs = bMyTeam ? EnterEnemy_Team : EnterMy_Team;
        // Every option except INSTANT_REVIVAL reports its use through UsingSkill before its
        // effect.
        if (_SkillOpt.opt != (int)RTA_SpecialSkillOpt.INSTANT_REVIVAL)
        {
            RealTimeArenaConnection.instance.UsingSkill(0, Vector3.zero, Vector3.zero, 5, _SkillOpt.midx, null, 0, _UserInfo);
        }
        // Reinforce goes on the team opposite the caster and weakening on the caster's own team;
        // purification, invincibility and resurrection act on the caster's team, and meteor and
        // tag ban take the caster's ids.
        switch ((RTA_SpecialSkillOpt)_SkillOpt.opt)
        {
            case RTA_SpecialSkillOpt.PURIFICATION:
                SetTeam_RemoveTroubleData(TeamObjs);
                break;
            case RTA_SpecialSkillOpt.INVENSIBLE:
                SetTeam_Invensible(TeamObjs, _SkillOpt.time);
                break;
            case RTA_SpecialSkillOpt.RESURRECTION:
                SetRnd_Resurrection(TeamObjs, _SkillOpt.v1, _SkillOpt.v2, _SkillOpt.midx);
                break;
            case RTA_SpecialSkillOpt.SYNASTRY_REINFORCE:
                Set_Synastry_Reinforce(SubTeamObjs, _SkillOpt.v1, _SkillOpt.time);
                break;
            case RTA_SpecialSkillOpt.SYNASTRY_WEAKENING:
                Set_Synastry_Weakening(TeamObjs, _SkillOpt.v1, _SkillOpt.time);
                break;
            case RTA_SpecialSkillOpt.METEOR:
                Set_Meteor(_UserInfo);
                break;
            case RTA_SpecialSkillOpt.TAG_BAN:
                Set_TagBan(_UserInfo);
                break;
        }
        Debug.LogError((RTA_SpecialSkillOpt)_SkillOpt.opt + " 처리됨");
    }

    /// <summary>
    /// 확률 체크
    /// </summary>
    bool Is_RTASpecialSkill_Chance(int _chance)
    {
        // Random.Range with int bounds excludes the top, so the roll is 1 to 100: chance 30
        // succeeds on 30 of the 100 values, 0 never succeeds and 100 always does.
        return UnityEngine.Random.Range(1, 101) <= _chance;
    }

    /// <summary>
    /// 파라미터로 게임 오브젝트 배열, 지속시간 전달
    /// 게임 오브젝트 배열 : 파라미터 어느 팀인지 구별 용도
    /// 지속시간 : N초동안 무적
    /// </summary>
    void SetTeam_Invensible(GameObject[] _TeamObjs, float _BuffTime)
    {
        // Only living heroes become invincible, for the given time.
        for (int i = 0; i < _TeamObjs.Length; i++)
        {
            RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
            if (_action != null && !_action.IsHeroDeath)
            {
                _action.SetInvensible(_BuffTime);
            }
        }
    }
    /// <summary>
    /// Removes only trouble data from every hero in the array, dead or alive.
    /// </summary>
    void SetTeam_RemoveTroubleData(GameObject[] _TeamObjs)
    {
        for (int i = 0; i < _TeamObjs.Length; i++)
        {
            RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
            if (_action != null)
            {
                _action.RestOnlyTroubleData();
            }
        }
    }
    /// <summary>
    /// Records the array index of each dead hero in DeathHeroList. In the random branch BRtaRule
    /// holds distinct positions in that list, so with dead heroes at {0, 2, 3, 4} and drawn
    /// positions 1 and 3, heroes 2 and 4 revive. _ResurrectionNum must not exceed the dead count
    /// for the drawing loop to finish.
    /// </summary>
    void SetRnd_Resurrection(GameObject[] _TeamObjs, int _ResurrectionNum, int _HealPercent, int _SkillIdx)
    {
        //죽은 인원이 3명 이하면 전부 부활, 그보다 많으면 랜덤으로 부활
        List<int> DeathHeroList = new List<int>();

        for (int i = 0; i < _TeamObjs.Length; i++)
        {
            RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
            if (_action != null)
            {
                if (_action.IsHeroDeath)
                {
                    DeathHeroList.Add(i);
                }
            }
        }

        if (DeathHeroList.Count <= 3)
        {
            for (int i = 0; i < _TeamObjs.Length; i++)
            {
                RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
                if (_action != null)
                {
                    if (_action.IsHeroDeath)
                    {
                        _action.SetResurrection(_HealPercent, _SkillIdx);
                    }
                }
            }
        }
        else
        {
            List<int> BRtaRule = new List<int>();
            while (BRtaRule.Count < _ResurrectionNum)
            {
                int RndNum = UnityEngine.Random.Range(0, DeathHeroList.Count);
                if (BRtaRule.Contains(RndNum))
                {
                    continue;
                }
                BRtaRule.Add(RndNum);
            }
            for (int i = 0; i < BRtaRule.Count; i++)
            {
                RealTimeArenaAction _action = _TeamObjs[DeathHeroList[BRtaRule[i]]].GetComponent<RealTimeArenaAction>();
                if (_action != null)
                {
                    if (_action.IsHeroDeath)
                    {
                        _action.SetResurrection(_HealPercent, _SkillIdx);
                    }
                }
            }
        }
    }

    //상성 강화
    void Set_Synastry_Reinforce(GameObject[] _TeamObjs, int _DamagePercent, int _TimeSec)
    {
        // Starts the countdown, applies the damage percent to living heroes in the given array,
        // and shows the effect on my living entered heroes.
        Synastry_ReinforceTimer = new CountRef();
        Synastry_ReinforceTimer.Init(System.DateTime.Now, _TimeSec, 0, 1, 0);
        Synastry_ReinforceTimer.CounterUpdate();

        Synastry_Reinforce_Objs = _TeamObjs;
        for (int i = 0; i < _TeamObjs.Length; i++)
        {
            RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
            if (_action != null && !_action.IsHeroDeath)
            {
                _action.SetSynastryReinforce(_DamagePercent);
            }
        }
        for (int i = 0; i < EnterMy_Team.Length; i++)
        {
            RealTimeArenaAction _action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
            if (_action != null && !_action.IsHeroDeath)
            {
                _action.SetSynastryReinforceEffect();
            }
        }
    }
    //상성 약화
    void Set_Synastry_Weakening(GameObject[] _TeamObjs, int _DamagePercent, int _TimeSec)
    {
        // Starts the countdown, then applies the percent and the effect to each living hero in the
        // given array.
        Synastry_WeakeningTimer = new CountRef();
        Synastry_WeakeningTimer.Init(System.DateTime.Now, _TimeSec, 0, 1, 0);
        Synastry_WeakeningTimer.CounterUpdate();

        Synastry_Weakening_Objs = _TeamObjs;
        for (int i = 0; i < _TeamObjs.Length; i++)
        {
            RealTimeArenaAction _action = _TeamObjs[i].GetComponent<RealTimeArenaAction>();
            if (_action != null && !_action.IsHeroDeath)
            {
                _action.SetSynastryWeakening(_DamagePercent);
                _action.SetSynastryWeakeningEffect();
            }
        }
    }
    /// <summary>
    /// When a countdown ends, every hero in the stored array is reset and the reference dropped;
    /// until then the countdown advances.
    /// </summary>
    private void RTA_SpecialSkill_SynastryTimerUpdate()
    {
        if (Synastry_ReinforceTimer != null)
        {
            if (Synastry_ReinforceTimer.TotalSeconds <= 0)
            {
                Synastry_ReinforceTimer = null;
                Debug.LogError("상성 강화 해제");
                for (int i = 0; i < Synastry_Reinforce_Objs.Length; i++)
                {
                    RealTimeArenaAction _action = Synastry_Reinforce_Objs[i].GetComponent<RealTimeArenaAction>();
                    if (_action != null)
                    {
                        _action.ResetSynastryReinforce();
                    }
                }
                Synastry_Reinforce_Objs = null;
            }
            else
            {
                Synastry_ReinforceTimer.CounterUpdate();
            }
        }
        if (Synastry_WeakeningTimer != null)
        {
            if (Synastry_WeakeningTimer.TotalSeconds <= 0)
            {
                Synastry_WeakeningTimer = null;
                Debug.LogError("상성 약화 해제");
                for (int i = 0; i < Synastry_Weakening_Objs.Length; i++)
                {
                    RealTimeArenaAction _action = Synastry_Weakening_Objs[i].GetComponent<RealTimeArenaAction>();
                    if (_action != null)
                    {
                        _action.ResetSynastryWeakening();
                    }
                }
                Synastry_Weakening_Objs = null;
            }
            else
            {
                Synastry_WeakeningTimer.CounterUpdate();
            }
        }
    }
    //태그 밴
    void Set_TagBan(ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo _UserInfo)
    {
        // Opponent's cast: my living entered heroes get the ban mark for 10 seconds, which
        // SelectSwapHero refuses, and the master also shows the ban effect. My cast: the master
        // shows the effect on the enemy's living entered heroes.
        if(PlayerBasicInfo.MyUserEqual(_UserInfo) == false)
        {
            Debug.LogError("상대편이썼어");
            TagBanTimer = new CountRef();
            TagBanTimer.Init(System.DateTime.Now, 10, 0, 1, 0);
            TagBanTimer.CounterUpdate();
            for (int i = 0; i < EnterHeroList.Count; i++)
            {
                if (i < EnterMy_Team.Length)
                {
                    RealTimeArenaAction TempAction = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                    if(TempAction != null)
                    {
                        if (TempAction.IsHeroDeath == false)
                        {
                            EnterHeroList[i].SetTagBanObjActive(true);
                            if(Receiver == false)
                                TempAction.SetTagBanEffect();
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("우리편이 썼어");
            if (Receiver == false)
            {
                for (int i = 0; i < EnterEnemy_Team.Length; i++)
                {
                    RealTimeArenaAction TempAction = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                    if (TempAction != null)
                    {
                        if (TempAction.IsHeroDeath == false)
                        {
                            TempAction.SetTagBanEffect();
                        }
                    }
                }
            }
        }
    }

    //유성우
    void Set_Meteor(ServerCommon.RealTimeArena.RealTimeArenaUserIdxInfo _UserInfo)
    {
        // Spawns the meteor at the origin; on the master its explosion particle is recorded under
        // the caster's side.
        if (MeteorObj == null)
        {
            MeteorObj = ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_pvp_meteo_001") as GameObject;
        }

        GameObject Temp = Instantiate(MeteorObj) as GameObject;
        Temp.transform.localScale = Vector3.one;
        Temp.transform.position = Vector3.zero;
        Temp.transform.localEulerAngles = Vector3.zero;
        GameObject _Obj = Temp;


        if (Receiver == false)
        {
            if (PlayerBasicInfo.MyUserEqual(_UserInfo))
            {
                MeteorParticle.Add(CREATURE_TYPE.RTA_MYTEAM, _Obj.transform.FindChild("e_explosion_01").GetComponent<ParticleSystem>());
            }
            else
            {
                MeteorParticle.Add(CREATURE_TYPE.RTA_ENEMYTEAM, _Obj.transform.FindChild("e_explosion_01").GetComponent<ParticleSystem>());
            }
        }
    }

    //태그 밴 해제
    private void RTA_SpecialSkill_TagBanTimerUpdate()
    {
        // On expiry every ban mark is cleared on field and bench entries; until then the countdown
        // advances.
        if (TagBanTimer != null)
        {
            if (TagBanTimer.TotalSeconds <= 0)
            {
                TagBanTimer = null;
                for (int i = 0; i < EnterHeroList.Count; i++)
                {
                    if (i < EnterMy_Team.Length)
                    {
                        EnterHeroList[i].SetTagBanObjActive(false);
                    }
                }
                for (int i = 0; i < WaitHeroList.Count; i++)
                {
                    if (i < WaitMy_Team.Length)
                    {
                        WaitHeroList[i].SetTagBanObjActive(false);
                    }
                }
            }
            else
            {
                TagBanTimer.CounterUpdate();
            }
        }
    }

    /// <summary>
    /// Meteor damage lands when the recorded explosion's playback time reaches its startLifetime.
    /// Each living entered hero on the side opposite the caster takes a random amount from v1 to v2
    /// of the 10005 option row, for example 100 to 200.
    /// </summary>
    private void UpdateMeteorParticleSystem()
    {
        //유성우 파티클
        ServerCommon.DataTables.RealTimeArenaSkillTable.SkillOpt _SkillOpt = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.Find(row => row.midx == 10005);
        if (MeteorParticle.ContainsKey(CREATURE_TYPE.RTA_MYTEAM))
        {
            if (MeteorParticle[CREATURE_TYPE.RTA_MYTEAM] != null)
            {
                if (MeteorParticle[CREATURE_TYPE.RTA_MYTEAM].startLifetime <= MeteorParticle[CREATURE_TYPE.RTA_MYTEAM].time)
                {
                    MeteorParticle.Remove(CREATURE_TYPE.RTA_MYTEAM);
                    for (int i = 0; i < EnterEnemy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = EnterEnemy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == false)
                            {
                                // The +1 is needed because the int form of Random.Range excludes
                                // its upper bound.
                                int _RndNum = UnityEngine.Random.Range(_SkillOpt.v1, _SkillOpt.v2 + 1);
                                Debug.LogError("적팀 " + TableManagerCS.instance.HeroTable.FindHeroBase(_Action.pLeaderData.Index).heroname + " Damage: " + _RndNum);
                                _Action.SetMeteorDamage(_RndNum);
                            }
                        }
                    }
                }
            }
        }

        if (MeteorParticle.ContainsKey(CREATURE_TYPE.RTA_ENEMYTEAM))
        {
            if (MeteorParticle[CREATURE_TYPE.RTA_ENEMYTEAM] != null)
            {
                if (MeteorParticle[CREATURE_TYPE.RTA_ENEMYTEAM].startLifetime <= MeteorParticle[CREATURE_TYPE.RTA_ENEMYTEAM].time)
                {
                    MeteorParticle.Remove(CREATURE_TYPE.RTA_ENEMYTEAM);
                    for (int i = 0; i < EnterMy_Team.Length; i++)
                    {
                        RealTimeArenaAction _Action = EnterMy_Team[i].GetComponent<RealTimeArenaAction>();
                        if (_Action != null)
                        {
                            if (_Action.IsHeroDeath == false)
                            {
                                int _RndNum = UnityEngine.Random.Range(_SkillOpt.v1, _SkillOpt.v2 + 1);
                                Debug.LogError("내팀 " + TableManagerCS.instance.HeroTable.FindHeroBase(_Action.pLeaderData.Index).heroname + " Damage: " + _RndNum);
                                _Action.SetMeteorDamage(_RndNum);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only the first option row decides. Purification, invincibility and both synastry options
    /// need a living entered hero of mine, resurrection a dead one, and tag ban a living enemy
    /// entered hero; meteor always passes, and no rows or other options also pass.
    /// </summary>
    private bool Is_PlayPossible_SpecialSkill(int _MIdx)
    {
        List<ServerCommon.DataTables.RealTimeArenaSkillTable.SkillOpt> SkillOptList = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.FindAll(row => row.midx == _MIdx);
        if (SkillOptList == null)
        {
            Debug.LogError(string.Format("Not Find {0} Skill mIdx", _MIdx));
            return false;
        }
        for (int i = 0; i < SkillOptList.Count; i++)
        {
            switch ((RTA_SpecialSkillOpt)SkillOptList[i].opt)
            {
                case RTA_SpecialSkillOpt.PURIFICATION:
                    return Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM);
                case RTA_SpecialSkillOpt.INVENSIBLE:
                    return Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM);
                case RTA_SpecialSkillOpt.RESURRECTION:
                    return Check_EnterHero_Death(CREATURE_TYPE.RTA_MYTEAM);
                case RTA_SpecialSkillOpt.SYNASTRY_REINFORCE:
                    return Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM);
                case RTA_SpecialSkillOpt.SYNASTRY_WEAKENING:
                    return Check_EnterHero_Live(CREATURE_TYPE.RTA_MYTEAM);
                case RTA_SpecialSkillOpt.METEOR:
                    return true;
                case RTA_SpecialSkillOpt.TAG_BAN:
                    return Check_EnterHero_Live(CREATURE_TYPE.RTA_ENEMYTEAM);
                default:
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Wrapper for one picker entry: binds a grid child's named children to a CombatCharacterData
    /// and tracks its 15-second tag cooldown, HP gauge and ban mark.
    /// </summary>
    private class RTAHeroChangeInfo
    {
        public CombatCharacterData CharData;
        private UITexture CharTexture;
        public GameObject SelectObj;
        private GameObject DeathObj;
        private UISprite SynastryIcon;
        private UILabel TimeLabel;
        private UISprite TimeFillSprite;
        private GameObject MainObject;

        private HeroBases HeroBases;

        private CountRef TimeCount = new CountRef();
        /// <summary>
        /// Tag cooldown length in seconds, started by CopyTo.
        /// </summary>
        private int MaxCoolTime = 15;
        private float HPGaugeValue;
        private GameObject TagBanObj;

        private UIProgressBar Progress;
        /// <summary>
        /// The grid child must have photo, select, death, synastry, timer (with a Sprite child),
        /// canNotChange and hp children; the cooldown label starts hidden.
        /// </summary>
        public RTAHeroChangeInfo(GameObject _Obj, CombatCharacterData _CharData)
        {
            CharData = _CharData;
            MainObject = _Obj;
            CharTexture = MainObject.transform.FindChild("photo").GetComponent<UITexture>();
            SelectObj = MainObject.transform.FindChild("select").gameObject;
            DeathObj = MainObject.transform.FindChild("death").gameObject;
            SynastryIcon = MainObject.transform.FindChild("synastry").GetComponent<UISprite>();
            HeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(CharData.owninfo.idx);
            TimeLabel = MainObject.transform.FindChild("timer").GetComponent<UILabel>();
            TimeFillSprite = TimeLabel.transform.FindChild("Sprite").GetComponent<UISprite>();
            TagBanObj = MainObject.transform.FindChild("canNotChange").gameObject;
            Progress = MainObject.transform.FindChild("hp").GetComponent<UIProgressBar>();

            string HeroIconName = ManagerCS.instance.GetHeroCostumeIcon(CharData.owninfo.idx, CharData.owninfo.costidx, CharData.owninfo.cosmanidx);
            CharTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconName);
            string SynastrySprite = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBases.hero_synastry);
            // A hero without a synastry icon name has the icon hidden.
            if (SynastrySprite == string.Empty)
            {
                SynastryIcon.gameObject.SetActive(false);
            }
            else
            {
                SynastryIcon.gameObject.SetActive(true);
                SynastryIcon.spriteName = SynastrySprite;
            }

            TimeLabel.gameObject.SetActive(false);
        }
        /// <summary>
        /// Rebinds the entry to other character data and redraws its icons; with bStartCoolTime the
        /// cooldown starts at 15 seconds and the label shows.
        /// </summary>
        public void CopyTo(CombatCharacterData _Copy, bool bStartCoolTime = false)
        {
            CharData = _Copy;
            HeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(CharData.owninfo.idx);
            string HeroIconName = ManagerCS.instance.GetHeroCostumeIcon(CharData.owninfo.idx, CharData.owninfo.costidx, CharData.owninfo.cosmanidx);
            CharTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconName);
            string SynastrySprite = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBases.hero_synastry);
            if (SynastrySprite == string.Empty)
            {
                SynastryIcon.gameObject.SetActive(false);
            }
            else
            {
                SynastryIcon.gameObject.SetActive(true);
                SynastryIcon.spriteName = SynastrySprite;
            }
            if (bStartCoolTime)
            {
                TimeLabel.gameObject.SetActive(true);
                TimeCount.Init(System.DateTime.Now, MaxCoolTime, 0, 1, 0);
                TimeCount.CounterUpdate();
            }
        }
        /// <summary>
        /// Hides the label once time has run out; otherwise updates the count and the fill. With 6
        /// of 15 seconds left the fill is 0.4.
        /// </summary>
        public void UpdateTimer()
        {
            if (TimeCount.GetTotalSecondToFloat() <= 0)
            {
                if (TimeLabel.gameObject.activeSelf)
                {
                    TimeLabel.gameObject.SetActive(false);
                }
                return;
            }
            TimeCount.CounterUpdate();
            float FillAmountVal = TimeCount.GetTotalSecondToFloat() / (float)MaxCoolTime;
            TimeLabel.text = TimeCount.TotalSeconds.ToString();
            if (FillAmountVal >= 0)
            {
                TimeFillSprite.fillAmount = FillAmountVal;
            }
        }
        void selectBtn()
        {
            SelectObj.SetActive(true);
        }

        public void DeSelect()
        {
            SelectObj.SetActive(false);
        }

        /// <summary>
        /// The entry counts as cooling while its timer label is visible.
        /// </summary>
        public bool IsCoolTime()
        {
            return TimeLabel.gameObject.activeSelf;
        }

        /// <summary>
        /// Caches the value and moves the hp bar when there is one.
        /// </summary>
        public void SetGaugeValue(float _Value)
        {
            HPGaugeValue = _Value;
            if (Progress != null)
            {
                Progress.value = _Value;
            }

        }


        public float GetGaugeValue()
        {
            return HPGaugeValue;
        }

        public void DeActiveObj()
        {
            MainObject.SetActive(false);
        }

        public void ActiveObj()
        {
            MainObject.SetActive(true);
        }

        public Texture GetMainTexture()
        {
            return CharTexture.mainTexture;
        }

        public string GetSynastrySpriteName()
        {
            return SynastryIcon.spriteName;
        }

        public void SetDeathObj(bool _bDeath)
        {
            DeathObj.SetActive(_bDeath);
        }

        /// <summary>
        /// Restarts the countdown at zero, so the next UpdateTimer hides the label.
        /// </summary>
        public void ResetTimer()
        {
            TimeCount.Init(System.DateTime.Now, 0, 0, 1, 0);
            TimeCount.CounterUpdate();
        }
        public void SetTagBanObjActive(bool _bActive)
        {
            TagBanObj.SetActive(_bActive);
        }
        public bool GetTagBanObjActive()
        {
            return TagBanObj.activeSelf;
        }
    }
}
