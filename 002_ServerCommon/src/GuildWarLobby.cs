/*
 * Runs the guild war lobby screen. Start pulls the lobby result and guild info from the
 * UIController, resets popup and team state, and builds the panel. Init chains LoadGuildWarData,
 * CloseAllPopups, SetLeagueState, SetGuildWarMap and InitGuildWarUI, which lays out the UI for
 * preparation day, participation or non-participation. Each frame Update first handles Escape,
 * then polls several update routines, including a local war point regeneration countdown that
 * writes into the shared lobby result. Countdown coroutines tick seconds from Time.deltaTime and
 * then run a callback, usually RestartGuildWarUI, which resuming the app also triggers after one
 * second.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Tutorials;
using ServerCommon.Guild;
using ServerCommon.GuildConquest.GuildWar;
using System;
using ServerCommon.WorldGuildWar;
using Pets = ServerCommon.Pets;

public partial class GuildWarLobby : MonoBehaviour
{
    private UIController _uiController;
    /// <summary>
    /// Taken from _uiController.EnterGuildWarLobbyResult in Start; UpdateWarPointTimer changes
    /// warPoint and warPointRemaining on this object directly, so the displayed count drifts from
    /// the server value until the lobby is reloaded.
    /// </summary>
    private WGW_EnterGuildWarLobbyResultParameter guildWarLobby;
    private GuildDesc guildInfo;
    /// <summary>
    /// While false, Update's first Escape branch runs; the condition applies only to that branch.
    /// </summary>
    public bool bOpenPopup;
    public GameObject[] PopupPrefabs;
    public List<GuildWarPopupDesc> PopupList;
    private int leagueType;
    private GuildWarTable.LeagueInfo leagueInfo;
    private List<GuildMembershipInfo> guildMemberList;
    private List<MemberNode> guildWarMemberList;
    private DefenderOverviewDesc myDefenceTeamInfo;
    private DefenderOverviewDesc enemyDefenceTeamInfo;
    /// <summary>
    /// Holds the running lobby countdown so InitGuildWarUI can stop it before starting another; two
    /// live timers would each call RestartGuildWarUI when they expire.
    /// </summary>
    private IEnumerator guildWarTimer;
    private IEnumerator warPointTimer;
    private IEnumerator duringTheWarTimer;
    private IEnumerator surrenderTimer;
    /// <summary>
    /// Set by InitGuildWarUI only for participants outside preparation day, and cleared by
    /// UpdateWarPointTimer once warPoint reaches warPointMax.
    /// </summary>
    private bool bStartWarPointTimer;
    /// <summary>
    /// Accumulates frame time for the war point countdown; each full second takes one from
    /// warPointRemaining and keeps the fractional remainder.
    /// </summary>
    private float oneSecond;
    private IEnumerator recordRefreshTimer;
    private IEnumerator recordRefreshBtn;
    private GuildWarSaveData saveData;
    private bool bShowFog;
    private bool bDoNotOpenPopup;
    private List<object> packet;
    private string revParam;
    private List<object> packetR;
    private string revParamR;
    private Transform _transform;
    eWarRecord currentWarRecord;
    private bool bGuildWarAlarm;
    public GameObject AlarmPop;
    private eTabState _DefTabState;
    private eTabState _AtkTabState;

    private Transform SetDefenderPopup;
    private Transform SetAttackerPopup;

    private UISprite FirstDefTeamPetSprite;
    private UISprite SecondDefTeamPetSprite;
    private UISprite FirstAtkTeamPetSprite;
    private UISprite SecondAtkTeamPetSprite;
    private int TmpCurrentSelectedLeague;
    private int CurrentSelectedLeague;
    private int CurrentSelectedRanking;

    private WGW_GetGuildWarSeasonSubLeagueRankingsResultParameter GetGuildWarSeasonSubLeagueRankings;
    private bool bGetGuildWarSeasonSubLeagueRankings;
    private WGW_GetGuildWarSeasonRewardInfoResultParameter GetGuildWarSeasonRewardInfo;
    private bool bGetGuildWarSeasonRewardInfo;
    private WGW_GetGuildWarMemberRankingsResultParameter GetGuildWarMemberRankings;
    private bool bGetGuildWarMemberRankings;
    private bool bRefreshHold;
    private float RefreshTime;

    private GetGuildVisibleInfoResultParameter GetGuildVisibleInfo;
    private bool bGetGuildVisibleInfo;
    /// <summary>
    /// While true, Update's second Escape branch handles the key by closing popups or the visit
    /// popup.
    /// </summary>
    public bool bVisitPoupOpen;

    private List<UnderActiveUser> underActiveUser = new List<UnderActiveUser>();
    private bool bVisit;
    private WGW_CheckTakableRewardsResultParameter checkRewardData;
    private Transform checkRewardPopup;

    private bool bIsDefTeamBuff = true;
    /// <summary>
    /// Team slot arrays hold five heroes and one pet each, and Start reallocates all of them empty.
    /// </summary>
    private HeroCompanion[] firstDefTeam = new HeroCompanion[5];
    private Pets.PetCompanion[] firstPetDefTeam = new Pets.PetCompanion[1];
    private HeroCompanion[] secondDefTeam = new HeroCompanion[5];
    private Pets.PetCompanion[] secondPetDefTeam = new Pets.PetCompanion[1];
    private HeroCompanion[] firstAtkTeam = new HeroCompanion[5];
    private Pets.PetCompanion[] firstPetAtkTeam = new Pets.PetCompanion[1];
    private HeroCompanion[] secondAtkTeam = new HeroCompanion[5];
    private Pets.PetCompanion[] secondPetAtkTeam = new Pets.PetCompanion[1];
    /// <summary>
    /// Four result slots for war records.
    /// </summary>
    private object[] recordResultList = new object[4];
    private bool bRecordRefresh = true;

    /// <summary>
    /// The lobby result and guild info must be assigned before Init, because the UI setup reads
    /// both.
    /// </summary>
    void Start()
    {
        _transform = this.gameObject.transform;
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        guildWarLobby = _uiController.EnterGuildWarLobbyResult;
        guildInfo = _uiController.GetEnterLobby.guildInfo;
        PopupList = new List<GuildWarPopupDesc>();
        guildMemberList = new List<GuildMembershipInfo>();
        guildWarMemberList = new List<MemberNode>();

        packet = new List<object>();
        revParam = null;
        packetR = new List<object>();
        revParamR = null;

        myDefenceTeamInfo = new DefenderOverviewDesc();
        enemyDefenceTeamInfo = new DefenderOverviewDesc();

        firstDefTeam = new HeroCompanion[5];
        firstPetDefTeam = new Pets.PetCompanion[1];
        secondDefTeam = new HeroCompanion[5];
        secondPetDefTeam = new Pets.PetCompanion[1];
        firstAtkTeam = new HeroCompanion[5];
        firstPetAtkTeam = new Pets.PetCompanion[1];
        secondAtkTeam = new HeroCompanion[5];
        secondPetAtkTeam = new Pets.PetCompanion[1];

        saveData = new GuildWarSaveData();
        bShowFog = false;
        bDoNotOpenPopup = false;

        bStartWarPointTimer = false;
        oneSecond = 0;

        // Replaces any inspector-assigned array with twelve empty entries.
        PopupPrefabs = new GameObject[12];

        Init();

        // The guild war tutorial starts only when the lobby reports more than one hero and no war
        // is running; popups are closed first so none sit over it.
        if (_uiController.GetEnterLobby.heroes.Count > 1 && !guildWarLobby.bDuringTheWar)
        {
            CloseAllPopups();
            TutorialManager.instance.StartTutorial(TutorialID.StartGuildWarTutorial, null);
        }

        InitGuildWarAlarm();
    }

    void Update()
    {
        // Escape is ignored during a tutorial or when the guide quest forbids it, then a pending
        // chat escape flag is consumed, then the newest popup is closed, and only with no popups
        // left does PopUI leave the screen.
        if(!bOpenPopup)
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
                return;

            if (ManagerCS.instance.bGuideQuestEscapePossible() == false)
                return;

            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
            {
                _uiController.SetChatUIEscapeFlag(false);
                return;
            }

            if (PopupManager.CurrentPops.Count > 0)
            {
                // Scans the popup list for the largest MakeTime, starting from a fresh Popup; for
                // MakeTimes 3, 7 and 5 the entry with 7 is removed, and on ties the earliest
                // listed entry wins.
                Popup TargetPop = new Popup();
                // 제일 최근에 생성된 Pop을 삭제한다.
                for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
                {
                    if (TargetPop.MakeTime < PopupManager.CurrentPops[i].MakeTime)
                    {
                        TargetPop = PopupManager.CurrentPops[i];
                    }
                }
                TargetPop.RemovePop();
                return;
            }

            _uiController.PopUI();
        }

        if(bVisitPoupOpen)
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {

                // Same guard order as the branch above, except that with no popups left it closes
                // the visit popup instead of leaving the screen.
                if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
                    return;

                if (ManagerCS.instance.bGuideQuestEscapePossible() == false)
                    return;

                if (_uiController != null && _uiController.GetChatUIEscapeFlag())
                {
                    _uiController.SetChatUIEscapeFlag(false);
                    return;
                }

                if (PopupManager.CurrentPops.Count > 0)
                {
                    Popup TargetPop = new Popup();
                    // 제일 최근에 생성된 Pop을 삭제한다.
                    for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
                    {
                        if (TargetPop.MakeTime < PopupManager.CurrentPops[i].MakeTime)
                        {
                            TargetPop = PopupManager.CurrentPops[i];
                        } 
                    }
                    TargetPop.RemovePop();
                    return;
                }

                CloseVisitPopup();
                // Clears input state so other scripts do not react to the same Escape press this
                // frame.
                Input.ResetInputAxes();
                return;
            }

        // These per-frame updates are skipped on any frame where an Escape branch returned early.
        UpdateSeasonReward();
        UpdateSeasonRankings();
        UpdateMemberRankings();
        UpdateWarPointTimer();
        GetGuildVisibleInfoUpdate();
        VisitUpdate();

        GuildWarAlarmUpdate();
        ScrollViewDraggingCheck();
    }

    /// <summary>
    /// Looks up the first member-select popup's "Scroll View" every frame, and while it is being
    /// dragged removes small popups so they do not stay over moving list entries.
    /// </summary>
    void ScrollViewDraggingCheck()
    {
        UIScrollView _scrollview = null;

        if (_scrollview == null)
        {
            for (int i = 0; i < PopupList.Count; i++)
            {
                if (PopupList[i].type == ePopup.MEMBERSELECT)
                {
                    _scrollview = PopupList[i].popup.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
                    break;
                }
            }
        }

        if (_scrollview != null)
        {
            if (_scrollview.isDragging)
            {
                PopupManager.instance.RemoveSmallPops();
            }
        }
    }

    /// <summary>
    /// Shows the war point count and time to the next point. Times under a minute read "00:SS" (45
    /// seconds gives "00:45"), and longer times read "HH:MM" (125 seconds gives "00:02").
    /// </summary>
    void UpdateWarPointTimer()
    {
        if (bStartWarPointTimer)
        {
            Transform _warpoint_trans = _transform.FindChild("MainPanel/bottom/bottomleft/warpoint");
            UILabel timeLeb = _warpoint_trans.FindChild("time").GetComponent<UILabel>();
            _warpoint_trans.gameObject.SetActive(true);
            _warpoint_trans.FindChild("point").GetComponent<UILabel>().text = guildWarLobby.warPoint + "/" + guildWarLobby.warPointMax;

            System.TimeSpan _time = new System.TimeSpan(0, 0, guildWarLobby.warPointRemaining);

            if (timeLeb != null)
            {
                if (_time.TotalSeconds <= 0)
                {
                    timeLeb.text = "00:00";
                }
                else
                    if (_time.TotalMinutes < 1)
                    {
                        timeLeb.text = "00" + ":" + _time.Seconds.ToString("00");
                    }
                    else
                        timeLeb.text = _time.Hours.ToString("00") + ":" + _time.Minutes.ToString("00");
            }

            // Counts down one second of warPointRemaining per accumulated second of frame time.
            oneSecond += Time.deltaTime;

            if (oneSecond >= 1f)
            {
                oneSecond -= 1f;
                guildWarLobby.warPointRemaining -= 1;
            }

            // When the countdown ends, one point is granted; with warPoint 2 of 3 it becomes 3, is
            // clamped and the timer stops, while with 1 of 3 it becomes 2 and the countdown
            // restarts at the regeneration time.
            if (guildWarLobby.warPointRemaining <= 0)
            {
                guildWarLobby.warPointRemaining = 0;

                timeLeb.text = "00:00";
                guildWarLobby.warPoint += 1;

                if (guildWarLobby.warPoint >= guildWarLobby.warPointMax)
                {
                    guildWarLobby.warPoint = guildWarLobby.warPointMax;
                    bStartWarPointTimer = false;
                }

                _warpoint_trans.FindChild("point").GetComponent<UILabel>().text = guildWarLobby.warPoint + "/" + guildWarLobby.warPointMax;

                if (guildWarLobby.warPoint < guildWarLobby.warPointMax)
                {
                    guildWarLobby.warPointRemaining = GameConstraints.GuildWarDecTicketRegenTimeSecs;
                }            
            }
        }
    }

    /// <summary>
    /// On resume, the lobby UI is rebuilt after a one-second delay so the countdowns are
    /// recomputed; this is skipped while a tutorial runs.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused == false
            && TutorialManager.instance.CurrentTutorial == TutorialID.None)
        {
            StartCoroutine(Invoker(RestartGuildWarUI,1));          
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale is below one.
    /// </summary>
    IEnumerator Invoker(VoidDelegate d, float time)
    {
        yield return new WaitForSeconds(time);
        d();
    }

    /// <summary>
    /// The league state uses 10 on preparation day and WarType otherwise; the map uses WarType only
    /// during a war and 0 otherwise.
    /// </summary>
    void Init()
    {
        LoadGuildWarData();
        CloseAllPopups();
        SetLeagueState(guildWarLobby.bPreparationsDay ? 10 : guildWarLobby.WarType );
        SetGuildWarMap(guildWarLobby.bDuringTheWar ? guildWarLobby.WarType : 0 );
        InitGuildWarUI();
    }

    /// <summary>
    /// Hides every optional element first, then enables elements for one of three cases:
    /// preparation day, participating in a war or waiting to declare, or not participating.
    /// </summary>
    void InitGuildWarUI()
    {
        Transform userTrans = _transform.FindChild("MainPanel/top/user");
        Transform otherTrans = _transform.FindChild("MainPanel/top/other");
        Transform gaugeTrans = _transform.FindChild("MainPanel/top/gauge");
        Transform noticeTrans = _transform.FindChild("MainPanel/top/notice");
        Transform warpointTrans = _transform.FindChild("MainPanel/bottom/bottomleft/warpoint");
        Transform joinwarbtnTrans = _transform.FindChild("MainPanel/bottom/joinwarbtn");
        Transform declarebtnTrans = _transform.FindChild("MainPanel/bottom/declarebtn");
        Transform victorybtnTrans = _transform.FindChild("MainPanel/bottom/bottomright/victorybtn");
        Transform surrenderbtnTrans = _transform.FindChild("MainPanel/bottom/bottomright/surrenderbtn");
        Transform defenecebtnTrans = _transform.FindChild("MainPanel/bottom/bottomright/defencebtn");

        otherTrans.gameObject.SetActive(false);
        gaugeTrans.gameObject.SetActive(false);
        noticeTrans.gameObject.SetActive(false);
        warpointTrans.gameObject.SetActive(false);
        joinwarbtnTrans.gameObject.SetActive(false);
        declarebtnTrans.gameObject.SetActive(false);
        victorybtnTrans.gameObject.SetActive(false);
        surrenderbtnTrans.gameObject.SetActive(false);
        defenecebtnTrans.gameObject.SetActive(true);

        bStartWarPointTimer = false;
        userTrans.FindChild("name").GetComponent<UILabel>().text = guildInfo.name;
        userTrans.FindChild("point").GetComponent<UILabel>().text = guildWarLobby.guildScore.ToString();
        userTrans.FindChild("point").gameObject.SetActive(false);
        userTrans.FindChild("Sprite").gameObject.SetActive(false);
        userTrans.FindChild("win").gameObject.SetActive(false);
        otherTrans.FindChild("win").gameObject.SetActive(false);
        _transform.FindChild("MainPanel/left/joinbtn/Sprite").gameObject.SetActive(guildWarLobby.bMyWarJoin);

        OpenGuildWarResultPopup();

        // The disjoin notice appears once per season, because the season number is saved right
        // after it is shown and later entries then match.
        if (guildWarLobby.bDisjoinFromLeague && saveData.seasonno != guildWarLobby.seasonno)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 119));
            saveData.seasonno = guildWarLobby.seasonno;
            SaveGuildWarData();
        }
        
        if (guildWarLobby.bPreparationsDay)
        {
            noticeTrans.gameObject.SetActive(true);
            noticeTrans.FindChild("topright/info").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 54);

            // Stops the previous countdown before replacing the reference; losing the reference
            // would leave the old coroutine running.
            if (guildWarTimer != null)
                StopCoroutine(guildWarTimer);

            // The label text uses localization entry 29; when the time runs out, the whole lobby
            // UI is rebuilt.
            guildWarTimer = SetGuildWarTimer(noticeTrans.FindChild("topright/time").GetComponent<UILabel>(), 29, guildWarLobby.curRemainTimeSecs, 0 ,() =>
            {
                RestartGuildWarUI();
            });
            StartCoroutine(guildWarTimer);

            _transform.FindChild("MainPanel/MistEffect").gameObject.SetActive(true);
            // Only a Master or Elder gets the join-war button on preparation day.
            if (guildWarLobby.memberGrade == GuildMemberGrade.Master || guildWarLobby.memberGrade == GuildMemberGrade.Elder)
            {
                joinwarbtnTrans.gameObject.SetActive(true);
            }
        }
        else
        {
            if (guildWarLobby.bParticipation)
            {
                // bShowFog keeps the fog clearing tween to its first run for this component, so
                // later rebuilds do not replay it.
                if (bShowFog == false)
                {
                    _transform.FindChild("MainPanel/MistEffect").gameObject.SetActive(true);
                    _transform.FindChild("MainPanel/MistEffect").GetComponent<UIPlayTween>().Play(true);
                    _transform.FindChild("MainPanel/MistEffect").GetComponent<UIPlayTween>().disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
                    bShowFog = true;
                }

                // War point regeneration runs for participants both during a war and before one is
                // declared.
                bStartWarPointTimer = true;

                if (guildWarLobby.bDuringTheWar)
                {
                    OpenMatchingInfoPopup();
                    UpdateGuildWarProgress();
                    StartCoroutine(StarPointEffect());
                }
                else
                {
                    noticeTrans.gameObject.SetActive(true);
                    noticeTrans.FindChild("topright/time").gameObject.SetActive(false);
                    noticeTrans.FindChild("topright/info").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 14);

                    // Only a Master or Elder can declare when the guild is participating but no
                    // war is running.
                    if (guildWarLobby.memberGrade == GuildMemberGrade.Master || guildWarLobby.memberGrade == GuildMemberGrade.Elder)
                    {
                        declarebtnTrans.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                noticeTrans.gameObject.SetActive(true);
                noticeTrans.FindChild("topright/info").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 28);

                if (guildWarTimer != null)
                    StopCoroutine(guildWarTimer);

                // Non-participants see a countdown with localization entry 120, and the lobby is
                // rebuilt when it expires.
                guildWarTimer = SetGuildWarTimer(noticeTrans.FindChild("topright/time").GetComponent<UILabel>(), 120, guildWarLobby.curRemainTimeSecs, 0 ,() =>
                    {
                        RestartGuildWarUI();
                    });
                StartCoroutine(guildWarTimer);
            }
        }
    }

    /// <summary>
    /// Updates the label every frame with days, hours and minutes passed into localization entry
    /// idx; 3700 seconds gives 0, 1 and 1. The do-while writes the label at least once even when
    /// remaining starts at zero or below. The loop ends once remaining plus waiting is zero or
    /// less, so waiting keeps it running past the label reaching zero, and then the callback runs
    /// once.
    /// </summary>
    IEnumerator SetGuildWarTimer(UILabel label, int idx, int remaining, int waiting, VoidDelegate callback)
    {
        float second = 0;

        do
        {
            System.TimeSpan span = new System.TimeSpan(0, 0, remaining);

            if (label != null)
            {
                label.text = SSLocalization.Format("GuildPvp", idx, span.Days, span.Hours, span.Minutes);
            }

            second += Time.deltaTime;

            // Only one second is subtracted per frame; a long frame leaves the surplus in second,
            // and later frames catch up.
            if (second >= 1f)
            {
                second -= 1f;
                remaining -= 1;
            }

            yield return null;

        } while (remaining + waiting > 0);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Same countdown loop as SetGuildWarTimer, with the label formatted like the war point timer
    /// ("00:SS" under a minute, otherwise "HH:MM") instead of through localization.
    /// </summary>
    IEnumerator SetCountTimer(UILabel label , int remaining , int waiting, VoidDelegate callback)
    {
        float second = 0;

        do
        {
            System.TimeSpan span = new System.TimeSpan(0, 0, remaining);

            if (label != null)
            {
                // Zero or negative time reads "00:00", which covers the frames spent in the
                // waiting period after remaining has run out.
                if (span.TotalSeconds <= 0)
                {
                    label.text = "00:00";
                }
                else
                if (span.TotalMinutes < 1)
                {
                    label.text = "00" + ":" + span.Seconds.ToString("00");
                }
                else
                    label.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00");
            }

            second += Time.deltaTime;

            if (second >= 1f)
            {
                second -= 1f;
                remaining -= 1;
            }

            yield return null;

        } while (remaining + waiting > 0);

        if (callback != null)
        {
            callback();
        }
    }
}
