/*
 * Runs the two-player pick-and-ban screen of the real-time arena, from entering the room to
 * loading the battle level. Awake builds the local hero roster and resets both slot rows, then
 * sets the Wait state and tells the server it is ready. From then on, each frame Update advances a
 * timer-driven state machine, handles at most one server notification and polls response flags in
 * RTAStorage. Pick and ban notifications go to SetSelectHero and SetBanHero, which fill slots,
 * raise per-row counters and pick the next state through SetState. Local taps and timeouts go out
 * through RTAServer and are held by bButtonLock until the matching notification clears it; the A
 * row always shows the side whose role matches bMaster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.RealTimeArena;
using static NetworkCS;
using UserAccount = NetworkCS.UserAccount;

/// <summary>
/// 실시간 비동기 아레나 - 영웅 선택 화면
/// </summary>
public class RealTimeArenaHeroSelect : MonoBehaviour
{
    
	/// <summary>
	/// Found by object name in Awake; supplies the shared back button, the lobby hero roster and
	/// PopUI when leaving the screen.
	/// </summary>
	private UIController _uiController;
    /// <summary>
    /// Flow is Wait, Pick_Ready, Pick_A and Pick_B in turn, Ban_Ready, Ban_A and Ban_B in turn,
    /// Ready, StartCombat, then None from StartCombat. The A states are the local player's turn and
    /// the B states are the opponent's turn.
    /// </summary>
    enum HeroSelectState
    {
        None,               // None
        Wait,               // 입장 대기
        Pick_Ready,         // 상대방 선택 대기
        Pick_A,             // 영웅 선택_A
        Pick_B,             // 영웅 선택_B
        Ban_Ready,          // 상대방 밴 대기
        Ban_A,              // 영웅 밴_A
        Ban_B,              // 영웅 밴_B
        Ready,              // 영웅 선택 종료
        StartCombat,        // 전투 시작 대기
    }
    public UIGrid                   HeroListGrid;
    public UIScrollView             HeroListScrollView;
    private GameObject              HeroListIconPrefab;
    private long                    MyAccIdx;
    /// <summary>
    /// Taken from the room description in Initialize. It decides which EnterRoomNotification player
    /// fills the A row, which turn follows each ready popup, which row a pick or ban notification
    /// updates, and which level StartCombat loads.
    /// </summary>
    private bool                    bMaster;
    /// <summary>
    /// Icons for the local roster, in SortHeroList order. They are searched by managed index to
    /// mark a confirmed pick and by hero index to disable duplicate copies.
    /// </summary>
    private List<RealTimeArenaHeroIcon> MyHeroList = new List<RealTimeArenaHeroIcon>();

    /// <summary>
    /// Pick and ban tallies for each row. A pick count is also the list index of that row's next
    /// free slot icon. CheckPickState and CheckBanState compare these counters with the
    /// GameConstraints maximums to decide when a phase ends.
    /// </summary>
    private int                     ATeam_PickCount;
    private int                     ATeam_BanCount;
    /// <summary>
    /// Starts true and is recomputed by CheckBanHero on each entry to a ban turn. While it is true,
    /// BanHero refuses any real slot and only the skip (-1) gets through.
    /// </summary>
    private bool                    ATeam_BanImpossible = true;
    private int                     BTeam_PickCount;
    private int                     BTeam_BanCount;
    private bool                    BTeam_BanImpossible = true;

    public UITexture                ATeam_Flag;
    public UILabel                  ATeam_NickName;
    public UILabel                  ATeam_StateText;
    /// <summary>
    /// Scene-wired widgets for one row. The touch-block collider stops taps on that row outside its
    /// turn, and its label says whose turn it is. SetState switches all of these per state.
    /// </summary>
    public GameObject               ATeam_BanImpossibleObj;
    public GameObject               ATeam_TouchBlockCollider;
    public UILabel                  ATeam_TouchBlockColliderText;
    public GameObject               ATeam_SkipBtnMask;
    public List<RealTimeArenaHeroIcon> ATeam_HeroList = new List<RealTimeArenaHeroIcon>();

    public UITexture                BTeam_Flag;
    public UILabel                  BTeam_NickName;
    public UILabel                  BTeam_StateText;
    public GameObject               BTeam_BanImpossibleObj;
    public GameObject               BTeam_TouchBlockCollider;
    public UILabel                  BTeam_TouchBlockColliderText;
    public GameObject               BTeam_SkipBtnMask;
    public List<RealTimeArenaHeroIcon> BTeam_HeroList = new List<RealTimeArenaHeroIcon>();

    /// <summary>
    /// Popup shown during Wait, naming the first picker.
    /// </summary>
    public GameObject               HeroSelectReadyObj;
    public UITexture                FirstPickPlayer_Flag;
    public UILabel                  FirstPickPlayer_NickName;

    /// <summary>
    /// Popup shown during Ban_Ready, naming the first banner.
    /// </summary>
    public GameObject               HeroBanReadyObj;
    public UITexture                FirstBanPlayer_Flag;
    public UILabel                  FirstBanPlayer_NickName;

    public GameObject               StartCombatCountObj;
    public UILabel                  StartCombatCountText;

    /// <summary>
    /// Overlay shown when the server reports a disconnected user. It is hidden again on reconnect
    /// or when the game ends.
    /// </summary>
    public GameObject               ConnectingWaitObj;

    private HeroSelectState         CurrentState;
    /// <summary>
    /// Managed index of the hero last sent to the server. The pick notification carries only the
    /// hero index, so SetSelectHero uses this value to find which roster icon to mark.
    /// </summary>
    private long                    SelectedHeroManidx;
    /// <summary>
    /// Set when a pick or ban request is sent, and cleared only at the end of SetSelectHero or
    /// SetBanHero. This blocks a second request while one is waiting.
    /// </summary>
    private bool                    bButtonLock;
    /// <summary>
    /// Gates UpdateState. SetState turns it on, and a timeout turns it off so the timeout action
    /// runs only once.
    /// </summary>
    private bool                    bStateUpdate;
    /// <summary>
    /// Seconds since the last SetState, added from Time.deltaTime. TimeCount is the whole seconds
    /// left on the current countdown.
    /// </summary>
    private float                   Timer;
    private int                     TimeCount;

    /// <summary>
    /// Last notification buffer taken from RTAServer; it is null when nothing is queued.
    /// </summary>
    RealTimeArenaProtocolData protocol;


    void Awake()
    {
		// Initialize needs both the controller and the prefab, so both are fetched before it runs.
		_uiController = GameObject.Find ("UIObject").GetComponent<UIController>();
        HeroListIconPrefab = Resmanager.Load("UI/Icon/New_IconArena", "prefab") as GameObject;

        Initialize();
    }

    #region Start

    void Start()
    {
		// The back button is rebound one frame later, through the coroutine below, and not
		// directly in Start.
		StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Waits one frame, then clears every listener on the shared back button so that only the exit
    /// confirmation below runs when it is pressed.
    /// </summary>
    IEnumerator SetBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}
	
    /// <summary>
    /// 뒤로가기 버튼
    /// </summary>
    public void SelectBackBtn()
    {
        // Leaving needs confirmation; ExitRoom runs only from the popup's confirm callback.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Arena", 430), ExitRoom, null, Vector3.zero, 3, -1);
    }

    /// <summary>
    /// 방 나가기
    /// </summary>
    public void ExitRoom()
    {
		// Tells the server the player is leaving and drops the connection state before closing
		// this UI.
		RTAServer.ExitRealTimeArenaRoom();
        RTAServer.DisconnectState();
        Exit();
    }
    
    /// <summary>
    /// 영웅선택 나가기
    /// </summary>
	private void Exit()
	{
		_uiController.PopUI();
	}

    #endregion
    void Update()
    {
        // State timers run first. Then at most one queued notification is handled, and then the
        // response flags are checked.
        UpdateState();

        RTAServerNotifyUpdate();
        if (RTAStorage.Values.bReadyHeroSelectResponse)
        {
            // Each response flag is cleared before it is handled, so each response is processed
            // once. For most responses, only the network-error check runs.
            RTAStorage.Values.bReadyHeroSelectResponse = false;
            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null))
            { }
        }
        if (RTAStorage.Values.bHeroSelectResponse)
        {
            RTAStorage.Values.bHeroSelectResponse = false;
            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null))
            { }
        }
        if (RTAStorage.Values.bHeroBanResponse)
        {
            RTAStorage.Values.bHeroBanResponse = false;
            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null))
            { }
        }
        // Answer to the sync request sent on ReConnectNotification. The one pick or ban it carries
        // is rebuilt as a notification and run through the normal handlers; CheckSetSlot stops an
        // already filled slot from being counted twice.
        if (RTAStorage.Values.bSyncSelectBanDataResponse)
        {
            RTAStorage.Values.bSyncSelectBanDataResponse = false;
            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null))
            {
                SyncSelectBanDataResponse _response = RTAStorage.Values.SyncSelectBanDataResponse;
                // bSelect chooses between replaying a pick and replaying a ban.
                if (_response.bSelect)
                {
                    HeroSelectNotification _notiResult = new HeroSelectNotification();
                    _notiResult.bMaster = _response.bMaster;
                    _notiResult.slot = _response.slot;
                    _notiResult.heroidx = _response.heroidx;
                    _notiResult.costidx = _response.costidx;
                    _notiResult.lv = _response.lv;
                    _notiResult.entstep = _response.entstep;
                    _notiResult.maxlv = _response.maxlv;
                    SetSelectHero(_notiResult);
                }
                else
                {
                    HeroBanNotification _notiResult = new HeroBanNotification();
                    _notiResult.bMaster = _response.bMaster;
                    _notiResult.slot = _response.slot;
                    SetBanHero(_notiResult);
                }
            }
        }
        if (RTAStorage.Values.bReadyCombatResponse)
        {
            RTAStorage.Values.bReadyCombatResponse = false;
            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null))
            { }
        }
        if (RTAStorage.Values.bReconnectResponse)
        {
            RTAStorage.Values.bReconnectResponse = false;
            // For a reconnect response, Exit is handed to the network-error check as its callback.
            RealTimeArenaConnection.CheckRTAConnectionNetworkError(Exit);
        }
    }

    /// <summary>
    /// Does nothing unless bStateUpdate is set. Countdowns are the maximum minus the truncated
    /// Timer. For example, with MaxPickTimeSec 30 and Timer 12.7, the label shows 30 - 12 = 18. A
    /// timeout fires when TimeCount drops below zero, that is, once Timer reaches 31 seconds.
    /// </summary>
    private void UpdateState()
    {
        if (!bStateUpdate)
            return;

        switch (CurrentState)
        {
            // 상대방 선택 대기
            case HeroSelectState.Pick_Ready:
                Timer += Time.deltaTime;
                // When the ready popup's time is up, the master takes Pick_A and so picks first;
                // the follower waits in Pick_B.
                if (Timer >= GameConstraints.RealTimeArena_HeroSelectWaitSec)
                {
                    OpenHeroSelectReady(false);
                    if (bMaster)
                        SetState(HeroSelectState.Pick_A);
                    else
                        SetState(HeroSelectState.Pick_B);
                }
                break;

            // 영웅 선택_A
            case HeroSelectState.Pick_A:
                Timer += Time.deltaTime;
                TimeCount = GameConstraints.RealTimeArena_MaxPickTimeSec - (int)Timer;
                if (TimeCount < 0)
                {
                    // On a local timeout, the screen picks automatically. UpdateState then stops
                    // until the pick notification calls SetState again.
                    SelectHero_Auto();
                    bStateUpdate = false;
                    break;
                }
                ATeam_StateText.text = SSLocalization.Format("Arena", 435, TimeCount);
                break;

            // 영웅 선택_B
            case HeroSelectState.Pick_B:
                Timer += Time.deltaTime;
                TimeCount = GameConstraints.RealTimeArena_MaxPickTimeSec - (int)Timer;
                // The opponent's countdown only updates the display. On expiry, nothing is sent;
                // the screen waits for the server's notification.
                if (TimeCount < 0)
                {
                    bStateUpdate = false;
                    break;
                }
                BTeam_StateText.text = SSLocalization.Format("Arena", 435, TimeCount);
                break;

            // 상대방 밴 대기
            case HeroSelectState.Ban_Ready:
                Timer += Time.deltaTime;
                if (Timer >= GameConstraints.RealTimeArena_HeroBanWaitSec)
                {
                    OpenHeroBanReady(false);
                    // When the ban popup's time is up, the master bans first in Ban_A, the same
                    // order as picking.
                    if (bMaster)
                        SetState(HeroSelectState.Ban_A);
                    else
                        SetState(HeroSelectState.Ban_B);
                }
                break;

            // 영웅 밴_A
            case HeroSelectState.Ban_A:
                Timer += Time.deltaTime;
                TimeCount = GameConstraints.RealTimeArena_MaxBanTimeSec - (int)Timer;
                if (TimeCount < 0)
                {
                    // On a local ban timeout, a skip is sent instead of a ban.
                    BanHero_Skip();
                    bStateUpdate = false;
                    break;
                }
                // During the local ban turn, the countdown is shown on the B row, the row being
                // banned. It shows ban number ATeam_BanCount + 1 out of the maximum.
                BTeam_StateText.text = SSLocalization.Format("Arena", 436, ATeam_BanCount + 1, GameConstraints.RealTimeArena_MaxHeroBanCount, TimeCount);
                break;

            // 영웅 밴_B
            case HeroSelectState.Ban_B:
                Timer += Time.deltaTime;
                TimeCount = GameConstraints.RealTimeArena_MaxBanTimeSec - (int)Timer;
                if (TimeCount < 0)
                {
                    bStateUpdate = false;
                    break;
                }
                ATeam_StateText.text = SSLocalization.Format("Arena", 436, BTeam_BanCount + 1, GameConstraints.RealTimeArena_MaxHeroBanCount, TimeCount);
                break;

            // 영웅 선택 종료
            case HeroSelectState.Ready:
                break;

            // 전투 시작 대기
            case HeroSelectState.StartCombat:
                Timer += Time.deltaTime;
                // When the pre-battle countdown passes zero, StartCombat loads the level;
                // bStateUpdate is cleared so it is called once.
                TimeCount = GameConstraints.RealTimeArena_StartCombatWaitSec - (int)Timer;
                if (TimeCount < 0)
                {
                    StartCombat();
                    bStateUpdate = false;
                    break;
                }
                StartCombatCountText.text = SSLocalization.Format("Arena", 437, TimeCount);
                break;
        }
    }

    void Initialize()
    {
        MyAccIdx = UserAccount.pid;

        
        // 마스터 판단
        bMaster = ManagerCS.instance.GetRealTimeArenaRoomDesc().bMaster;

        #region 상단 UI

        // The master puts playerA on the A row and the follower puts playerB there, so the A row
        // always shows the local side.
        if (bMaster)
        {   // 마스터롤인 경우 
            StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerA.countryCode, ATeam_Flag));
            ATeam_NickName.text = RTAStorage.Values.EnterRoomNotification.playerA.nickname;

            StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerB.countryCode, BTeam_Flag));
            BTeam_NickName.text = RTAStorage.Values.EnterRoomNotification.playerB.nickname;
        }
        else
        {   // 팔로워롤인 경우
            StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerB.countryCode, ATeam_Flag));
            ATeam_NickName.text = RTAStorage.Values.EnterRoomNotification.playerB.nickname;

            StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerA.countryCode, BTeam_Flag));
            BTeam_NickName.text = RTAStorage.Values.EnterRoomNotification.playerA.nickname;
        }

        #endregion


        #region 하단 UI (내가 선택하기 위한 UI)

        List<HeroCompanion> slist = _uiController.GetEnterLobby.heroes;
        // Sorted before the icons are created, so the roster order and the auto-pick order follow
        // SortHeroList.
        SortHeroList(ref slist);

        GameObject obj = null;
        for ( int i = 0; i < slist.Count; i++ )
        {
            // One icon per owned hero, with SelectHero as its tap callback.
            obj = NGUITools.AddChild(HeroListGrid.gameObject, HeroListIconPrefab);
            RealTimeArenaHeroIcon hIcon = obj.AddComponent<RealTimeArenaHeroIcon>();
            hIcon.SetHeroListIcon(slist[i], SelectHero);
            MyHeroList.Add(hIcon);
        }

        #endregion

        #region 서버가 선택/밴 한 영웅을 보여주기 위한 UI

        // Resets the scene-wired slot icons of both rows before any notification fills them.
        for ( int i = 0; i < ATeam_HeroList.Count; i++ )
        {
            ATeam_HeroList[i].Init();
        }

        for ( int i = 0; i < BTeam_HeroList.Count; i++ )
        {
            BTeam_HeroList[i].Init();
        }

        #endregion

        // The server answers ReadyHeroSelect with ReadyHeroSelectNotification, which moves the
        // screen to Pick_Ready.
        SetState(HeroSelectState.Wait);
        RTAServer.ReadyHeroSelect();
    }

    /// <summary>
    /// 인벤토리 정렬
    /// </summary>
    /// <param name="_list"></param>
    private void SortHeroList(ref List<HeroCompanion> _list)
    {
        // Orders the list by grade (high first), then level (high first), evolution step (high
        // first), hero index (low first) and managed index (high first). For example, equal grades
        // with levels 50 and 40 put the level-50 hero first. The result is 0 only when all five
        // keys are equal.
        _list.Sort(delegate(HeroCompanion a, HeroCompanion b)
        {
            // 1. 성급
            int aStarCount = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
            int bStarCount = TableManagerCS.instance.HeroTable.GetGrade(b.idx);
            if (aStarCount < bStarCount) return 1;
            else if (aStarCount > bStarCount) return -1;

            // 2. 레벨
            if (a.lv < b.lv) return 1;
            else if (a.lv > b.lv) return -1;

            // 3. 진화 단계
            if (a.entStep < b.entStep) return 1;
            else if (a.entStep > b.entStep) return -1;

            // 4. 인덱스
            if (a.idx > b.idx) return 1;
            else if (a.idx < b.idx) return -1;

            // 5. 매니지드 인덱스
            if (a.manidx < b.manidx) return 1;
            else if (a.manidx > b.manidx) return -1;

            return 0;
        });
    }

    /// <summary>
    /// 상태 세팅
    /// </summary>
    /// <param name="_state"></param>
    private void SetState(HeroSelectState _state)
    {
        // Applies the entered state's row locks, labels and popups. It always sets bStateUpdate
        // again and resets Timer afterwards, so each state's countdown starts at zero, and a
        // timeout that cleared the flag is re-armed by the next state. None and Pick_Ready change
        // no UI.
        CurrentState = _state;
        switch (CurrentState)
        {
            case HeroSelectState.Wait:
                ATeam_TouchBlockCollider.SetActive(true);
                ATeam_TouchBlockColliderText.gameObject.SetActive(false);
                ATeam_SkipBtnMask.SetActive(false);
                ATeam_StateText.text = SSLocalization.Get("Arena", 438);

                BTeam_TouchBlockCollider.SetActive(true);
                BTeam_TouchBlockColliderText.gameObject.SetActive(false);
                BTeam_SkipBtnMask.SetActive(false);
                BTeam_StateText.text = SSLocalization.Get("Arena", 438);

                OpenHeroSelectReady(true);
                break;

            case HeroSelectState.Pick_Ready:
                break;

            case HeroSelectState.Pick_A:
                ATeam_TouchBlockCollider.SetActive(false);
                // The skip mask is shown only while the local row has no pick yet.
                ATeam_SkipBtnMask.SetActive(ATeam_PickCount <= 0);
                ATeam_StateText.text = SSLocalization.Format("Arena", 439, GameConstraints.RealTimeArena_MaxPickTimeSec);

                BTeam_TouchBlockCollider.SetActive(true);
                BTeam_TouchBlockColliderText.gameObject.SetActive(true);
                BTeam_TouchBlockColliderText.text = SSLocalization.Get("Arena", 460);
                BTeam_SkipBtnMask.SetActive(false);
                BTeam_StateText.text = SSLocalization.Get("Arena", 438);
                break;

            case HeroSelectState.Pick_B:
                ATeam_TouchBlockCollider.SetActive(true);
                ATeam_TouchBlockColliderText.gameObject.SetActive(true);
                ATeam_TouchBlockColliderText.text = SSLocalization.Get("Arena", 461);
                ATeam_SkipBtnMask.SetActive(false);
                ATeam_StateText.text = SSLocalization.Get("Arena", 438);

                BTeam_TouchBlockCollider.SetActive(false);
                BTeam_SkipBtnMask.SetActive(true);
                BTeam_StateText.text = SSLocalization.Format("Arena", 439, GameConstraints.RealTimeArena_MaxPickTimeSec);
                break;

            case HeroSelectState.Ban_Ready:
                ATeam_TouchBlockCollider.SetActive(true);
                ATeam_TouchBlockColliderText.gameObject.SetActive(false);
                ATeam_SkipBtnMask.SetActive(false);
                ATeam_StateText.text = SSLocalization.Get("Arena", 452);

                BTeam_TouchBlockCollider.SetActive(true);
                BTeam_TouchBlockColliderText.gameObject.SetActive(false);
                BTeam_SkipBtnMask.SetActive(false);
                BTeam_StateText.text = SSLocalization.Get("Arena", 452);
                
                OpenHeroBanReady(true);
                break;
                
            case HeroSelectState.Ban_A:
                // Runs first so that the ban-impossible flag is current when the marker below is
                // set; it reads CurrentState, which is already set.
                CheckBanHero();

                ATeam_TouchBlockCollider.SetActive(true);
                ATeam_TouchBlockColliderText.gameObject.SetActive(true);
                ATeam_TouchBlockColliderText.text = SSLocalization.Get("Arena", 462);
                ATeam_SkipBtnMask.SetActive(false);
                ATeam_StateText.text = SSLocalization.Get("Arena", 440);
                ATeam_BanImpossibleObj.SetActive(false);

                BTeam_TouchBlockCollider.SetActive(false);
                BTeam_StateText.text = SSLocalization.Format("Arena", 441, ATeam_BanCount + 1, GameConstraints.RealTimeArena_MaxHeroBanCount, GameConstraints.RealTimeArena_MaxBanTimeSec);
                BTeam_SkipBtnMask.SetActive(false);
                // The marker appears on the row being banned when the local side may not ban.
                BTeam_BanImpossibleObj.SetActive(ATeam_BanImpossible);
                break;

            case HeroSelectState.Ban_B:
                CheckBanHero();

                ATeam_TouchBlockCollider.SetActive(false);
                ATeam_StateText.text = SSLocalization.Format("Arena", 441, BTeam_BanCount + 1, GameConstraints.RealTimeArena_MaxHeroBanCount, GameConstraints.RealTimeArena_MaxBanTimeSec);
                ATeam_SkipBtnMask.SetActive(true);
                ATeam_BanImpossibleObj.SetActive(BTeam_BanImpossible);

                BTeam_TouchBlockCollider.SetActive(true);
                BTeam_TouchBlockColliderText.gameObject.SetActive(true);
                BTeam_TouchBlockColliderText.text = SSLocalization.Get("Arena", 463);
                BTeam_SkipBtnMask.SetActive(false);
                BTeam_StateText.text = SSLocalization.Get("Arena", 440);
                BTeam_BanImpossibleObj.SetActive(false);
                break;

            case HeroSelectState.Ready:
                ATeam_TouchBlockCollider.SetActive(true);
                BTeam_TouchBlockCollider.SetActive(true);
                ATeam_TouchBlockColliderText.gameObject.SetActive(false);
                BTeam_TouchBlockColliderText.gameObject.SetActive(false);

                ATeam_SkipBtnMask.SetActive(true);
                BTeam_SkipBtnMask.SetActive(true);
                ATeam_StateText.text = SSLocalization.Get("Arena", 442);
                BTeam_StateText.text = SSLocalization.Get("Arena", 442);
                ATeam_BanImpossibleObj.SetActive(false);
                BTeam_BanImpossibleObj.SetActive(false);

                // Entering Ready sends ReadyCombat at once. The server's StartCombatNotification
                // then moves the screen to StartCombat.
                RTAServer.ReadyCombat();
                break;

            case HeroSelectState.StartCombat:
                OpenStartCombatCount(true);
                break;
        }
        bStateUpdate = true;
        Timer = 0;
    }

    /// <summary>
    /// 영웅선택 준비 팝업 오픈
    /// </summary>
    /// <param name="_bOpen"></param>
    private void OpenHeroSelectReady(bool _bOpen)
    {
        // The first-picker panel always shows playerA, the master, matching the master taking the
        // first turn. The flag is loaded on close as well as on open.
        HeroSelectReadyObj.SetActive(_bOpen);
        StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerA.countryCode, FirstPickPlayer_Flag));
        FirstPickPlayer_NickName.text = RTAStorage.Values.EnterRoomNotification.playerA.nickname;
    }

    /// <summary>
    /// 영웅밴 준비 팝업 오픈
    /// </summary>
    /// <param name="_bOpen"></param>
    private void OpenHeroBanReady(bool _bOpen)
    {
        HeroBanReadyObj.SetActive(_bOpen);
        // The first-banner panel also always shows playerA.
        StartCoroutine(ManagerCS.instance.GetCountryFlag(RTAStorage.Values.EnterRoomNotification.playerA.countryCode, FirstBanPlayer_Flag));
        FirstBanPlayer_NickName.text = RTAStorage.Values.EnterRoomNotification.playerA.nickname;
    }

    /// <summary>
    /// 전투시작 카운트 팝업 오픈
    /// </summary>
    /// <param name="_bOpen"></param>
    private void OpenStartCombatCount(bool _bOpen)
    {
        StartCombatCountObj.SetActive(_bOpen);
    }
     
    /// <summary>
    /// 상태 체크
    /// </summary>
    /// <param name="_state"></param>
    private bool CheckState(HeroSelectState _state)
    {
        // Used as a turn guard by SelectHero and BanHero.
        return CurrentState == _state;
    }

    /// <summary>
    /// 해당 슬롯에 설정 가능한지
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_slot"></param>
    /// <returns></returns>
    private bool CheckSetSlot(HeroSelectState _state, int _slot)
    {
        // Returns false when the row's icon for that slot is already set (pick states) or already
        // banned (ban states). Pick states check their own row; ban states check the opposite row.
        // An unknown slot or any other state returns true.
        switch (_state)
        {
            case HeroSelectState.Pick_A:
                {
                    RealTimeArenaHeroIcon heroIcon = ATeam_HeroList.Find(row => row.Slot == _slot);
                    if (heroIcon != null && heroIcon.bSet)
                        return false;
                }
                break;
            case HeroSelectState.Pick_B:
                {
                    RealTimeArenaHeroIcon heroIcon = BTeam_HeroList.Find(row => row.Slot == _slot);
                    if (heroIcon != null && heroIcon.bSet)
                        return false;
                }
                break;
            case HeroSelectState.Ban_A:
                {
                    RealTimeArenaHeroIcon heroIcon = BTeam_HeroList.Find(row => row.Slot == _slot);
                    if (heroIcon != null && heroIcon.bBan)
                        return false;
                }
                break;
            case HeroSelectState.Ban_B:
                {
                    RealTimeArenaHeroIcon heroIcon = ATeam_HeroList.Find(row => row.Slot == _slot);
                    if (heroIcon != null && heroIcon.bBan)
                        return false;
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// 영웅 선택 단계인지 검사
    /// </summary>
    /// <returns></returns>
    private bool CheckPickState()
    {
        // The pick phase goes on while either row is below the maximum. For example, with a
        // maximum of 3 and counts A = 3 and B = 2, this is still true.
        return ATeam_PickCount < GameConstraints.RealTimeArena_MaxHeroSelectCount || BTeam_PickCount < GameConstraints.RealTimeArena_MaxHeroSelectCount;
    }

    /// <summary>
    /// 영웅 밴 단계인지 검사
    /// </summary>
    /// <returns></returns>
    private bool CheckBanState()
    {
        // Same rule for bans, with the maximum ban count.
        return ATeam_BanCount < GameConstraints.RealTimeArena_MaxHeroBanCount || BTeam_BanCount < GameConstraints.RealTimeArena_MaxHeroBanCount;
    }

    /// <summary>
    /// 영웅 밴 가능 유무 체크
    /// </summary>
    private void CheckBanHero()
    {
        // Counts the picked, unbanned heroes on the row to be banned. If that count is below
        // BanHeroMinCount, banning is impossible. For example, with a minimum of 2 and 3 picked
        // heroes of which 2 are banned, the count is 1, so banning is impossible.
        int iCount = 0;
        switch (CurrentState)
        {
            case HeroSelectState.Ban_A:
                for ( int i = 0; i < BTeam_HeroList.Count; i++ )
                {
                    if (BTeam_HeroList[i].bSet && !BTeam_HeroList[i].bBan)
                        ++iCount;
                }
                ATeam_BanImpossible = iCount < GameConstraints.RealTimeArena_BanHeroMinCount;
                break;

            case HeroSelectState.Ban_B:
                for ( int i = 0; i < ATeam_HeroList.Count; i++)
                {
                    if (ATeam_HeroList[i].bSet && !ATeam_HeroList[i].bBan)
                        ++iCount;
                }
                BTeam_BanImpossible = iCount < GameConstraints.RealTimeArena_BanHeroMinCount;
                break;
        }
    }

    /// <summary>
    /// 영웅 선택
    /// </summary>
    /// <param name="_idx"></param>
    private void SelectHero(long _manidx, int _idx)
    {
        // Accepted only on the local pick turn and when no request is waiting.
        if (!CheckState(HeroSelectState.Pick_A))
            return;

        if (bButtonLock)
            return;

        // A managed index of -1 is a skip and bypasses the check below. A real pick is refused if
        // a hero with the same hero index is already on the A row.
        if (_manidx != -1)
        {
            bool bTry = false;
            for ( int i = 0; i < ATeam_HeroList.Count; i++ )
            {
                if (ATeam_HeroList[i].HeroIdx == _idx)
                {
                    bTry = true;
                    break;
                }
            }

            if (bTry)
                return;
        }

        // Remembered so that SetSelectHero can mark this exact roster icon when the server
        // confirms.
        SelectedHeroManidx = _manidx;
        bButtonLock = true;
        RTAServer.SelectHero(_manidx);
    }

    /// <summary>
    /// 영웅 선택 자동
    /// </summary>
    private void SelectHero_Auto()
    {
        // Picks the first roster icon, in sorted order, that is not already selected and whose
        // hero index is not on the A row. If none is left, it skips. It goes through SelectHero,
        // so the turn and lock checks still apply.
        bool bTry = false;
        for ( int i = 0; i < MyHeroList.Count; i++ )
        {
            if (!MyHeroList[i].bSelect)
            {
                bTry = false;
                for ( int j = 0; j < ATeam_HeroList.Count; j++ )
                {
                    if (ATeam_HeroList[j].HeroIdx == MyHeroList[i].HeroIdx)
                    {
                        bTry = true;
                        break;
                    }
                }

                if (bTry)
                    continue;

                SelectHero(MyHeroList[i].HeroManIdx, MyHeroList[i].HeroIdx);
                return;
            }
        }
        SelectHero_Skip();
    }

    /// <summary>
    /// 영웅 선택 스킵
    /// </summary>
    public void SelectHero_Skip()
    {
        // -1 is the skip value; the hero index 0 is not used on this path.
        SelectHero(-1, 0);
    }

    /// <summary>
    /// 영웅 선택
    /// </summary>
    /// <param name="_result"></param>
    private void SetSelectHero(HeroSelectNotification _result)
    {
        // A notification whose role matches bMaster updates the A row. The icon at index
        // ATeam_PickCount is filled and keeps the server's slot number. A heroidx of -1 is a
        // skipped pick: it fills nothing but still counts.
        if (bMaster == _result.bMaster)
        {
            if (CheckSetSlot(HeroSelectState.Pick_A, _result.slot))
            {
                if (_result.heroidx != -1)
                {
                    ATeam_HeroList[ATeam_PickCount].SetHeroListIcon(_result.heroidx, _result.lv, _result.maxlv, _result.entstep, _result.specialstep, _result.costidx, _result.slot);
                    
                    // Marks the icon sent in SelectHero and disables the other owned copies of the
                    // same hero.
                    MyHeroList.Find(row => row.HeroManIdx == SelectedHeroManidx).SetSelectMark();
                    List<RealTimeArenaHeroIcon> list = MyHeroList.FindAll(row => row.HeroManIdx != SelectedHeroManidx && row.HeroIdx == _result.heroidx);
                    for (int i = 0; i < list.Count; i++)
                        list[i].SetDisable();
                }
                ++ATeam_PickCount;
            }

            // Passes the turn to the other side. Once both rows reach the maximum, the screen
            // moves to Ban_Ready.
            if (CheckPickState())
                SetState(HeroSelectState.Pick_B);
            else
                SetState(HeroSelectState.Ban_Ready);
        }
        else
        {
            if (CheckSetSlot(HeroSelectState.Pick_B, _result.slot))
            {
                if (_result.heroidx != -1)
                {
                    // Opponent picks get BanHero as their tap callback, so during the ban phase a
                    // tap on them sends that slot as a ban.
                    BTeam_HeroList[BTeam_PickCount].SetHeroListIcon(_result.heroidx, _result.lv, _result.maxlv, _result.entstep, _result.specialstep, _result.costidx, _result.slot, BanHero);
                }
                ++BTeam_PickCount;
            }

            if (CheckPickState())
                SetState(HeroSelectState.Pick_A);
            else
                SetState(HeroSelectState.Ban_Ready);
        }
        // Releases the lock set when the request was sent.
        bButtonLock = false;
    }

    /// <summary>
    /// 영웅 밴
    /// </summary>
    /// <param name="_idx"></param>
    private void BanHero(int _slot)
    {
        // A real slot is refused when the current ban side is marked impossible. The skip (-1) is
        // not checked here.
        if (_slot != -1)
        {
            if ((CurrentState == HeroSelectState.Ban_A && ATeam_BanImpossible)
                || (CurrentState == HeroSelectState.Ban_B && BTeam_BanImpossible))
                return;
        }

        // After that, the request goes out only in Ban_A and only when no request is waiting.
        if (!CheckState(HeroSelectState.Ban_A))
            return;

        if (bButtonLock)
            return;

        bButtonLock = true;
        RTAServer.BanHero(_slot);
    }
    
    /// <summary>
    /// 영웅 밴 스킵
    /// </summary>
    public void BanHero_Skip()
    {
        BanHero(-1);
    }

    /// <summary>
    /// 영웅 밴
    /// </summary>
    /// <param name="_result"></param>
    private void SetBanHero(HeroBanNotification _result)
    {
        // When the notification's role matches bMaster, the A-row icon at that slot gets the ban
        // mark and BTeam_BanCount goes up; otherwise the B-row icon gets the mark and
        // ATeam_BanCount goes up. A slot of -1 is a skip: it marks nothing but still counts.
        if (bMaster == _result.bMaster)
        {
            if (CheckSetSlot(HeroSelectState.Ban_B, _result.slot))
            {
                if (_result.slot != -1)
                {
                    ATeam_HeroList[_result.slot].SetBanMark();
                }
                ++BTeam_BanCount;
            }
            
            // The turn alternates until both counts reach the maximum, then the screen moves to
            // Ready.
            if (CheckBanState())
                SetState(HeroSelectState.Ban_A);
            else
                SetState(HeroSelectState.Ready);
        }
        else
        {
            if (CheckSetSlot(HeroSelectState.Ban_A, _result.slot))
            {
                if (_result.slot != -1)
                {
                    BTeam_HeroList[_result.slot].SetBanMark();
                }
                ++ATeam_BanCount;
            }
            
            if (CheckBanState())
                SetState(HeroSelectState.Ban_B);
            else
                SetState(HeroSelectState.Ready);
        }
        bButtonLock = false;
    }

    /// <summary>
    /// 전투 시작
    /// </summary>
    private void StartCombat()
    {
        // None has no case in UpdateState, so its timers stop. The level name depends on the role.
        SetState(HeroSelectState.None);
        ManagerCS.instance.InitInGameSetting(GAME_TYPE.REALTIME_ARENA_GAME_TYPE);
        string levelString = (bMaster ? "Bigboss_tower_F_01" : "Bigboss_tower_F_01a");
        NetworkCS._TopPresubtype = TopUI.TopSubType.ETC;
        StartCoroutine(ManagerCS.instance.CorutineLoadLevel(levelString));
    }

    /// <summary>
    /// 실시간 아레나 노티피케이션
    /// </summary>
    private void RTAServerNotifyUpdate()
    {
        // Takes one queued notification per call and returns when there is none.
        protocol = RTAServer.GetUseUINotificationBuf();
        
        if ( protocol == null )
        {
            return;
        }

        switch ( protocol.type )
        {
            case RTArenaPacketType.ReadyHeroSelectNotification:
                {
                    ReadyHeroSelectNotification _result = new ReadyHeroSelectNotification();
                    // The payload is read, but only the state change is used.
                    _result.DeserializeFromBytes(protocol.GetData(), 0, protocol.GetLength());
                    SetState(HeroSelectState.Pick_Ready);
                }
                break;

            case RTArenaPacketType.HeroSelectNotification:
                {
                    HeroSelectNotification _result = new HeroSelectNotification();
                    _result.DeserializeFromBytes(protocol.GetData(), 0, protocol.GetLength());
                    SetSelectHero(_result);
                }
                break;

            case RTArenaPacketType.HeroBanNotification:
                {
                    HeroBanNotification _result = new HeroBanNotification();
                    _result.DeserializeFromBytes(protocol.GetData(), 0, protocol.GetLength());
                    SetBanHero(_result);
                }
                break;

            case RTArenaPacketType.StartCombatNotification:
                {
                    StartCombatNotification _result = new StartCombatNotification();
                    _result.DeserializeFromBytes(protocol.GetData(), 0, protocol.GetLength());
                    // Stored in RTAStorage, then the pre-battle countdown starts.
                    RTAStorage.Values.StartCombatNotification = _result;

                    SetState(HeroSelectState.StartCombat);
                }
                break;

            case RTArenaPacketType.ReConnectNotification:
                {
                    ConnectingWaitObj.SetActive(false);
                    // After a reconnect, the pick and ban data is requested again. Its answer
                    // comes back through bSyncSelectBanDataResponse in Update.
                    RTAServer.SyncSelectBanData();
                }
                break;

            case RTArenaPacketType.DisconnectUserNotification:
                {
                    ConnectingWaitObj.SetActive(true);
                }
                break;

            case RTArenaPacketType.NoGameNotification:
                {
                    ConnectingWaitObj.SetActive(false);
                    // The game is over: the connection state is dropped, and the popup's confirm
                    // closes this screen.
                    RTAServer.DisconnectState();
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Arena",443), Exit, null, Vector3.zero, 3, -1);
                }
                break;
        }
    }
}
