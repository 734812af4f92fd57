/*
 * Drives the arena tournament bracket screen. InitEnterArenaInfo takes the server's tournament
 * state, fills the bracket container of each round with prefab pages and starts the countdown to
 * the next round change. Every network request goes through NetworkCS.instance.Connect with a
 * callback that only deserializes the JSON reply into a field and raises a matching bool. Update
 * polls those bools each frame, clears each one, checks NetworkCS.CheckNetworkError and then opens
 * popups or changes the UI. Round toggles call SelectTournamentRoundToggle, which finds the local
 * user's match and scrolls to its page, and the arrow buttons page through a round. Update calls
 * NextRoundTimer.CounterUpdate every frame, and NextRoundTimer is only assigned in
 * InitEnterArenaInfo; when the countdown runs out the screen asks for the tournament state again
 * and rebuilds itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.ArenaTournament;

public class ArenaChampionship : MonoBehaviour
{
    /// <summary>
    /// Found in Awake on the scene object named UIObject; used to pop this screen, to switch to the
    /// team setting screens and to reach the lobby's new message counter.
    /// </summary>
    private UIController m_uiController = null;

    #region Variable Define
    /// <summary>
    /// Its child named check mirrors the alarm setting: Awake shows it from PlayerPrefs, and
    /// SelectAlarmBtn flips it and writes the new value back.
    /// </summary>
    public UIButton LocalPushButton;		// 로컬푸쉬 버튼

    /// <summary>
    /// Page of a round's bracket: TEAM_A to TEAM_D are pages 0 to 3, built four matches apart in
    /// the early rounds. Values are cast from a page number and multiplied by SpringWidth to
    /// scroll. NONE (4) is the start value of MyListOfMatchNum and marks no page.
    /// </summary>
    private enum ListOfMatch
    {
        TEAM_A,
        TEAM_B,
        TEAM_C,
        TEAM_D,
        NONE,
    }

    /// <summary>
    /// 참가 UI
    /// </summary>
    private GameObject Match_08_MemberUIObj = null;
    /// <summary>
    /// The Match_08 prefab is used for pages of Round32, Round16 and Round8, this one for Round4,
    /// and Match_02 for Semifinal and Final; all three are loaded in InitEnterArenaInfo.
    /// </summary>
    private GameObject Match_04_MemberUIObj = null;
    private GameObject Match_02_MemberUIObj = null;

    /// <summary>
    /// 32강 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_32_UserInfos;
    /// <summary>
    /// 16강 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_16_UserInfos;
    /// <summary>
    /// 8강 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_08_UserInfos;
    /// <summary>
    /// 4강 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_04_UserInfos;
    /// <summary>
    /// 준결승 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_Semi_Final_UserInfos;
    /// <summary>
    /// 결승 참가자 리스트
    /// </summary>
    private List<ArenaChampionshipUserInfo> Match_Final_UserInfos;
    /// <summary>
    /// 게임오브젝트로 만들 한 판
    /// </summary>
    public List<GameObject> MatchListUI;

    /// <summary>
    /// 현재 진행중인 라운드
    /// </summary>
    private ArenaTournamentRound CurTournamentRound;

    /// <summary>
    /// 내가 선택한 펼쳐볼 라운드
    /// </summary>
    private ArenaTournamentRound SelectTournamentRound;

    /// <summary>
    /// 내 매치가 어느 팀인지
    /// </summary>
    private ListOfMatch MyListOfMatchNum = ListOfMatch.NONE;

    /// <summary>
    /// 선택한 매치가 어느 팀인지
    /// </summary>
    private ListOfMatch SelectListOfMatch;

    /// <summary>
    /// 내 유저 어카운트 인덱스
    /// </summary>
    private long UserAccidx;

    /// <summary>
    /// 내 서버 인덱스
    /// </summary>
    private int SeverIdx;

    /// <summary>
    /// 라운드 토글
    /// </summary>
    public List<UIToggle> RoundToggle;

    /// <summary>
    /// 내 팀의 Spring위치
    /// </summary>
    private int SpringPanelVelocity = 10;
    /// <summary>
    /// Width of the background texture, read in InitTournamentMatchInfo before the bracket is
    /// built. Page n of a round is placed at x = n * SpringWidth, and scrolling to page n moves the
    /// container to x = -n * SpringWidth; with a width of 800, page 1 sits at 800 and scrolling to
    /// it sets -800.
    /// </summary>
    private int SpringWidth = 0;

    /// <summary>
    /// 선택한 라운드에 대한 설명 (예. 32강)
    /// </summary>
    public UILabel TournamentMatchLabel;
    /// <summary>
    /// 선택한 라운드에 대한 설명 (예.32강전 참가자를 정해 주세요.)
    /// </summary>
    public UILabel NotCompositionLabel;
    /// <summary>
    /// 대회에 대한 설명 (예.32강전 진행중입니다.)
    /// </summary>
    public UILabel TournamentExplainLabel;
    /// <summary>
    /// 대회 시간
    /// </summary>
    public UILabel TournamentTimeLabel;

    /// <summary>
    /// 대회 참가 유무 확인
    /// </summary>
    private ArenaTournamentEnterResultParameter EnterArenaTournament;
    /// <summary>
    /// True when SelectTournamentRoundToggle found the local user in the selected round;
    /// InitListOfMatchPos then scrolls to MyListOfMatchNum instead of page 0.
    /// </summary>
    private bool bJoinPlayer = false;

    /// <summary>
    /// 방어팀 셋팅
    /// </summary>
    public UIButton DefTeamSettingBtn;
    /// <summary>
    /// 공격팀 셋팅
    /// </summary>
    public UIButton AtkTeamSettingBtn;
    /// <summary>
    /// Group id of the local user's match in the current round, with the user's leader values below
    /// it; set only when the current round is toggled and the user is in it. GroupIdx goes into the
    /// attack request, and all three are handed to the attack setting screen.
    /// </summary>
    private int GroupIdx;
    private int LeaderIdx;
    private int LeaderCosIdx;
    /// <summary>
    /// Reply to the defender info request and its flag; the callback sets both and
    /// UpdateEnterAttackTeamSetting consumes them on a later Update.
    /// </summary>
    private ArenaTournamentGetMatchDefenderInfoResultParameter EnterAttackTeamSettingParam;
    private bool bEnterAttackTeam = false;

    /// <summary>
    /// Shared request argument list, cleared and refilled by SelectUserResultBtn and
    /// SelectTournmentAttackBtn right before each Connect, each adding its values in a fixed order.
    /// </summary>
    private List<object> Packet = new List<object>();
    /// <summary>
    /// Group of the match whose result was asked for, parsed from the clicked button's name and
    /// kept so the result popup opened later in Update gets the same group.
    /// </summary>
    private int ResultGroupIdx = -1;
    #endregion

    #region Enter Packet및 전역함수
    #region Timer
    /// <summary>
    /// Countdown to the next round state change, recreated by every InitEnterArenaInfo.
    /// bTimerUpdate gates SetNetRoundTime and is cleared once the count reaches zero, so the
    /// refresh it starts is sent once per countdown.
    /// </summary>
    private CountRef NextRoundTimer;
    private int NextRoundRemainTimeSec;
    private bool bTimerUpdate = false;
    #endregion

    #region 대회 재진입시
    /// <summary>
    /// Each field pair from here on follows one pattern: the network callback stores the
    /// deserialized reply and raises the bool, and the matching Update method clears the bool and
    /// acts on the reply, so UI work runs inside Update rather than inside the callback.
    /// </summary>
    private ArenaTournamentEnterResultParameter EnterArenaTournamentRefresh;
    private bool bEnterArenaTournament = false;
    #endregion

    #region 매칙 결과 보기
    private ArenaTournamentEndCombatInfoResultParameter EnterUserEndCombatResultPram;
    private bool bEnterUserEndCombatResult = false;
    #endregion

    #region 보상 수령
    private ArenaTournamentGetRewardResultParameter ArenatournamentRewardInfo;
    private bool bSelectGiveReward = false;
    #endregion

    #region 참가 보상 수령
    private ArenaTournamentTakeJoinRewardResultParameter ArenaTournamentJoinRewardPram;
    private bool bTakeJoinReward = false;
    #endregion

    #region 응원(우승자) 보상 수령
    private ArenaTournamentTakeCheerRewardResultParameter ArenaTournamentCheerRewardPram;
    private bool bTakeCheerReward = false;
    #endregion

    #region 응원(랭킹) 보상 수령
    /// <summary>
    /// Reply to the cheer rank reward claim; its flag is consumed by
    /// UpdateCheckCheerRankRewardRightInfo.
    /// </summary>
    private ArenaTournament_TakeCheerRankRewardRequestParameter ArenaTournamentCheerRankRewardPram;
    private bool bTakeCheerRankReward = false;
    #endregion

    private ArenaTournamentRoundState RoundState;
    /// <summary>
    /// Set when the season has ended, or the Final is past its play stage with no time left; passed
    /// to the cheer popup.
    /// </summary>
    private bool bSeasonEnd = false;
    /// <summary>
    /// Passed to the cheer popup; InitEnterArenaInfo sets it from the Round32 state.
    /// </summary>
    private bool bCheerPossible = false;
    #endregion

    /// <summary>
    /// Entry point with the server's enter reply, also used by UpdateRefreshArenaTournament after a
    /// refresh. A null argument returns before any state changes; otherwise the per-round lists,
    /// prefabs, countdown and bracket UI are all rebuilt from this reply.
    /// </summary>
    public void InitEnterArenaInfo(ArenaTournamentEnterResultParameter _Info)
    {
        if (null == _Info)
            return;
        EnterArenaTournament = _Info;

        // The flag is recomputed only while the server round is Round32, true in Wait and false in
        // any other state; in later rounds it keeps its previous value, which is false on a new
        // object.
        if (EnterArenaTournament.arenaState.round_category == ArenaTournamentRound.Round32)
        {
            if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Wait)
                bCheerPossible = true;
            else
                bCheerPossible = false;
        }

        // New lists on every call, so a refresh drops entries that point at bracket objects
        // InitArenaTournamentUserInfo is about to destroy.
        Match_32_UserInfos = new List<ArenaChampionshipUserInfo>();
        Match_16_UserInfos = new List<ArenaChampionshipUserInfo>();
        Match_08_UserInfos = new List<ArenaChampionshipUserInfo>();
        Match_04_UserInfos = new List<ArenaChampionshipUserInfo>();
        Match_Semi_Final_UserInfos = new List<ArenaChampionshipUserInfo>();
        Match_Final_UserInfos = new List<ArenaChampionshipUserInfo>();

        // Page selection restarts at the first page; InitListOfMatchPos overwrites it once a round
        // is toggled.
        SelectListOfMatch = ListOfMatch.TEAM_A;

        Match_08_MemberUIObj = Resmanager.Load("UI/Lobby/New_ArenaTournament_Match08", "prefab") as GameObject;
        Match_04_MemberUIObj = Resmanager.Load("UI/Lobby/New_ArenaTournament_Match04", "prefab") as GameObject;
        Match_02_MemberUIObj = Resmanager.Load("UI/Lobby/New_ArenaTournament_Match02", "prefab") as GameObject;

        UserAccidx = 0;
        // Reset to -1 here and set again from the reply in InitTournamentMatchInfo, which this
        // method always reaches.
        ManagerCS.instance.ArenaTournamentSeasonNum = -1;
        ManagerCS.instance.ArenaTournamentRound = -1;

        // A new counter replaces the old one on each call, so a refresh restarts the countdown
        // from the server's remaining seconds.
        NextRoundTimer = new CountRef();
        NextRoundRemainTimeSec = EnterArenaTournament.arenaState.remaintimesec;
        // One of three cases sets the time state: remaining seconds above zero start the live
        // countdown; otherwise an ended season, or a Final already in WaitNextRound, StartReport
        // or Close, shows Arena 309 and marks the season ended. In any other case bTimerUpdate
        // keeps its previous value and the label is left as it was.
        if (NextRoundRemainTimeSec > 0)
        {
            bTimerUpdate = true;
            bSeasonEnd = false;
        }
        else if (EnterArenaTournament.arenaState.season_state == ArenaTournamentSeasonState.EndAsWaitNewSeason)
        {
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 309);
            bSeasonEnd = true;
        }
        else if (EnterArenaTournament.arenaState.round_category == ArenaTournamentRound.Final)
        {
            if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.WaitNextRound ||
                EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.StartReport ||
                EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Close)
            {
                TournamentTimeLabel.text = SSLocalization.Format("Arena", 309);
                bSeasonEnd = true;
            }
        }

        // Started even when the remaining time is zero or less; Update reads TotalSeconds from it
        // every frame, and SetNetRoundTime ignores it unless bTimerUpdate is set.
        NextRoundTimer.Init(System.DateTime.Now, NextRoundRemainTimeSec, 0, 1, 0);

        RoundState = EnterArenaTournament.arenaState.round_state;
        // Must follow the reply and timer setup above, because it reads EnterArenaTournament and
        // builds the bracket.
        InitTournamentMatchInfo();
    }

    #region Awake, Start 기본 세팅
    /// <summary>
    /// Resolves the UI controller, moves the shared top UI and shows the stored alarm setting on
    /// the alarm button.
    /// </summary>
    void Awake()
    {
        try
        {
            m_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }
        catch (System.Exception e)
        {
            Debug.LogError(string.Format("ArenaChampoionship Error! {0}", e));
        }

        // Shifts the shared top UI object 10000 units up on y, keeping its x and z.
        m_uiController.TopUIObject.gameObject.transform.position = new Vector3(m_uiController.TopUIObject.gameObject.transform.position.x,
                                                                             m_uiController.TopUIObject.gameObject.transform.position.y + 10000,
                                                                             m_uiController.TopUIObject.gameObject.transform.position.z);

        bool bAlarmFlag = true;
        // A missing key reads as "True", so the alarm check shows on first use. SelectAlarmBtn
        // stores bool.ToString(), which is "True" or "False", so the exact comparison here matches
        // what it writes.
        if (PlayerPrefs.GetString("ArenaTournamentEnter_Time", "True").Equals("True"))
        {
            bAlarmFlag = true;
        }
        else
        {
            bAlarmFlag = false;
        }

        UnityEngine.GameObject Sub_onoff_Check_Btn = LocalPushButton.transform.FindChild("check").gameObject;
        Sub_onoff_Check_Btn.SetActive(bAlarmFlag);
    }

    /// <summary>
    /// Waits one frame, then removes every listener from the back button and adds SelectBackBtn, so
    /// pressing back calls PopUI on the UI controller and nothing else.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        transform.FindChild("Camera/Anchor_Top/Panel/back_btn").GetComponent<UIButton>().onClick.Clear();
        transform.FindChild("Camera/Anchor_Top/Panel/back_btn").GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SetBackBtn());
    }

    public void SelectBackBtn()
    {
        // Leaves this screen through the UI controller; Start wires the back button to this
        // method.
        m_uiController.PopUI();
    }
    #endregion

    #region 맨 처음 한번만 보여주는 전역함수
    /// <summary>
    /// 처음에만 확인해 주는 전역함수
    /// </summary>
    private void InitTournamentMatchInfo()
    {
        // Account index and login server index are compared together in every lookup of the local
        // user in match player lists.
        UserAccidx = ManagerCS.instance.UserData.accidx;
        SeverIdx = ApplicationData.loginIndex;

        // Current and selected round both start at the server's round, so the screen opens on it.
        CurTournamentRound = EnterArenaTournament.arenaState.round_category;
        SelectTournamentRound = EnterArenaTournament.arenaState.round_category;

        ManagerCS.instance.ArenaTournamentSeasonNum = EnterArenaTournament.arenaState.seasonno;
        ManagerCS.instance.ArenaTournamentRound = (int)CurTournamentRound;
        // Read before InitArenaTournamentUserInfo, which places bracket pages at multiples of this
        // width.
        SpringWidth = transform.FindChild("Camera/Anchor/BG/Texture").GetComponent<UIWidget>().width;
        InitArenaTournamentUserInfo();

        // All round containers are hidden and all toggles reset first, and only then is the toggle
        // of the selected round turned on. RoundToggle and MatchListUI are both indexed by the
        // round's enum value, so their order must follow that enum.
        AllMatchListUIHide();
        RoundToggle[(int)SelectTournamentRound].value = true;
    }

    /// <summary>
    /// Rebuilds every round's bracket from EnterArenaTournament.tournamentlist and fills the
    /// per-round user lists with the ArenaChampionshipUserInfo component of each player slot.
    /// </summary>
    private void InitArenaTournamentUserInfo()
    {
        if (EnterArenaTournament == null)
            return;

        GameObject m_MatchObj = null;
        int MatchPosGroup = 0;
        ArenaChampionshipUserInfo UserInfo = null;
        bool Playing = false;
        int cnt = -1;

        //기존에 ui를 모두 삭제함.
        for (int i = 0; i < MatchListUI.Count; i++)
        {
            // Clears pages from a previous build, walking from the last child to the first so
            // GetChild(j - 1) always names an existing index.
            if (MatchListUI[i].transform.childCount > 0)
            {
                for (int j = MatchListUI[i].transform.childCount; j > 0; j--)
                {
                    NGUITools.Destroy(MatchListUI[i].transform.GetChild(j - 1).gameObject);
                }
            }
        }

        // Holds the list entry last read; after the match loop it gives the round whose result
        // buttons get wired.
        TournamentMatchList tournamentMatchList = new TournamentMatchList();

        for (int i = 0; i < EnterArenaTournament.tournamentlist.Count; i++)
        {
            if (i > 0)
            {
                // cnt counts matches across consecutive entries of one round and restarts, with
                // the page counter, when the round changes, so the first match of each round opens
                // a new bracket at x = 0.
                if (EnterArenaTournament.tournamentlist[i].round_category != EnterArenaTournament.tournamentlist[i - 1].round_category)
                {
                    cnt = -1;
                    MatchPosGroup = 0;
                }
            }
            for (int j = 0; j < EnterArenaTournament.tournamentlist[i].matchlist.Count; j++)
            {
                cnt++;

                switch (EnterArenaTournament.tournamentlist[i].round_category)
                {
                    #region 32강전
                    // Round32 and Round16 start a new Match_08 page every fourth match: 16 matches
                    // give cnt 0, 4, 8 and 12, so four pages at x = 0, W, 2W and 3W where W is
                    // SpringWidth.
                    case (int)ArenaTournamentRound.Round32:
                        if (cnt % 4 == 0)
                        {
                            // Pages are parented to the round's container, MatchListUI indexed by
                            // the round's enum value, and shifted only on x.
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_08_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                    #endregion

                    #region 16강전
                    case (int)ArenaTournamentRound.Round16:
                        if (cnt % 4 == 0)
                        {
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_08_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                    #endregion

                    #region 8강전
                    // From Round8 on, a single page is made at the first match and holds every
                    // match of the round.
                    case (int)ArenaTournamentRound.Round8:
                        if (cnt == 0)
                        {
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_08_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                    #endregion

                    #region 4강전
                    case (int)ArenaTournamentRound.Round4:
                        if (cnt == 0)
                        {
                            // Round4 uses the Match_04 prefab; Semifinal and Final below use
                            // Match_02.
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_04_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                    #endregion

                    #region 준결승
                    case (int)ArenaTournamentRound.Semifinal:
                        if (cnt == 0)
                        {
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_02_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                    #endregion

                    #region 결승
                    case (int)ArenaTournamentRound.Final:
                        if (cnt == 0)
                        {
                            m_MatchObj = NGUITools.AddChild(MatchListUI[(int)EnterArenaTournament.tournamentlist[i].round_category], Match_02_MemberUIObj);
                            m_MatchObj.transform.localPosition = new Vector3(MatchPosGroup * SpringWidth, m_MatchObj.transform.localPosition.y, m_MatchObj.transform.localPosition.z);
                            MatchPosGroup++;
                        }
                        break;
                        #endregion
                }

                // de is cnt reduced to 0..3, and CntTmp is the slot within the page, 1 to 4: cnt 9
                // gives de 1 and slot 2, so that match's players go to children 2/user0 and
                // 2/user1.
                int de = cnt;
                while (de >= 4)
                {
                    de = de - 4;
                }
                int CntTmp = de % 4 + 1;

                // m_MatchObj is null only before the first page exists; afterwards it keeps
                // pointing at the latest page made.
                if (m_MatchObj != null)
                {
                    for (int k = 0; k < EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers.Count; k++)
                    {
                        tournamentMatchList = EnterArenaTournament.tournamentlist[i];
                        // Slots are marked playing only for entries of the server's current round
                        // while its state is Play.
                        if (EnterArenaTournament.tournamentlist[i].round_category == (int)EnterArenaTournament.arenaState.round_category)
                        {
                            if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Play)
                                Playing = true;
                            else
                                Playing = false;
                        }
                        else
                            Playing = false;

                        // Each prefab page must have children named by slot number, with user0,
                        // user1 and so on below them carrying ArenaChampionshipUserInfo, or this
                        // lookup fails.
                        UserInfo = m_MatchObj.transform.FindChild(string.Format("{0}/user{1}", CntTmp, k)).GetComponent<ArenaChampionshipUserInfo>();
                        bool bMyUserData = false;
                        // A player is the local user only when both account index and server id
                        // match.
                        if (tournamentMatchList.matchlist[j].matchplayers[k].accidx == UserAccidx && tournamentMatchList.matchlist[j].matchplayers[k].serverid == SeverIdx)
                            bMyUserData = true;

                        // Init receives the playing flag, the player data, the page, slot and
                        // player index, whether the round ended, the match group id and whether
                        // this is the local user.
                        UserInfo.Init(Playing, tournamentMatchList.matchlist[j].matchplayers[k], m_MatchObj, CntTmp, k, tournamentMatchList.bRoundEnd, tournamentMatchList.matchlist[j].groupid, bMyUserData);

                        // Entries are appended in match order and in player order within each
                        // match, so with two players per match the first player of each match sits
                        // at an even index.
                        switch (tournamentMatchList.round_category)
                        {
                            case (int)ArenaTournamentRound.Round32:
                                Match_32_UserInfos.Add(UserInfo);
                                break;
                            case (int)ArenaTournamentRound.Round16:
                                Match_16_UserInfos.Add(UserInfo);
                                break;
                            case (int)ArenaTournamentRound.Round8:
                                Match_08_UserInfos.Add(UserInfo);
                                break;
                            case (int)ArenaTournamentRound.Round4:
                                Match_04_UserInfos.Add(UserInfo);
                                break;
                            case (int)ArenaTournamentRound.Semifinal:
                                Match_Semi_Final_UserInfos.Add(UserInfo);
                                break;
                            case (int)ArenaTournamentRound.Final:
                                Match_Final_UserInfos.Add(UserInfo);
                                break;
                        }
                    }
                }
            }
            
            // Runs once per tournamentlist entry and adds SelectUserResultBtn to the result button
            // of every even-indexed entry of that round, which is one per match when every match
            // has two players.
            List<ArenaChampionshipUserInfo> UserInfoList = GetUserInfoList((ArenaTournamentRound)tournamentMatchList.round_category);
            for (int j = 0; j < UserInfoList.Count; j++)
            {
                if (j % 2 == 0)
                    EventDelegate.Add(UserInfoList[j].ResultBtn.onClick, SelectUserResultBtn);
            }
        }
    }

    /// <summary>
    ///  결과 보기 버튼 클릭
    /// </summary>
    private void SelectUserResultBtn()
    {
        // Asks the server for a finished match's result. The button's un child marks it disabled,
        // and its name must be the match group id as an integer, since Int32.Parse throws on
        // anything else.
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));

        if (UIButton.current.transform.FindChild("un").gameObject.activeSelf)
            return;

        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        ResultGroupIdx = System.Int32.Parse(UIButton.current.name);

        Packet.Clear();
        // Arguments in order: season number, selected round and group id.
        Packet.Add(EnterArenaTournament.arenaState.seasonno);
        Packet.Add((int)SelectTournamentRound);
        Packet.Add(ResultGroupIdx);
        NetworkCS.instance.Connect(PacketType.ArenaTournamentEndCombatInfoRequestParameter, Packet, EnterUserEndCombatResult);
    }
    /// <summary>
    /// Network callback: only stores the reply and raises the flag; UpdateEnterUserEndCombatResult
    /// does the UI work.
    /// </summary>
    private void EnterUserEndCombatResult(ref string p)
    {
        EnterUserEndCombatResultPram = JsonConvert.DeserializeObject<ArenaTournamentEndCombatInfoResultParameter>(p);
        bEnterUserEndCombatResult = true;
    }
    private void UpdateEnterUserEndCombatResult()
    {
        if (bEnterUserEndCombatResult)
        {
            bEnterUserEndCombatResult = false;
            // CheckNetworkError(null) gates every reply handler; each handler goes on only when it
            // returns true.
            if (NetworkCS.CheckNetworkError(null))
            {
                if (EnterUserEndCombatResultPram != null)
                {
                    // When both players lost, or both gave up, Arena 290 is shown instead of a
                    // result; player_list must hold at least two entries here.
                    if (EnterUserEndCombatResultPram.player_list[0].rstate == ArenaTournamentRoundResult.Lose &&
                        EnterUserEndCombatResultPram.player_list[1].rstate == ArenaTournamentRoundResult.Lose)
                    {
                        string content = SSLocalization.Format("Arena", 290);
                        PopupManager.instance.MakeBasicOKPopup(content);
                        return;
                    }
                    else if (EnterUserEndCombatResultPram.player_list[0].rstate == ArenaTournamentRoundResult.GiveUp &&
                        EnterUserEndCombatResultPram.player_list[1].rstate == ArenaTournamentRoundResult.GiveUp)
                    {
                        string content = SSLocalization.Format("Arena", 290);
                        PopupManager.instance.MakeBasicOKPopup(content);
                        return;
                    }
                    // Otherwise the result popup gets both players, the selected round and the
                    // group that was asked for.
                    PopupManager.instance.MakeArenaTourmentEnterUserResultPopup(EnterUserEndCombatResultPram.player_list, SelectTournamentRound, ResultGroupIdx);
                }
            }
        }
    }

    public void SelectTournamentRoundToggle()
    {
        // UIToggle.current fires for toggles turning off as well; only the one turning on is
        // handled.
        if (!UIToggle.current.value)
            return;

        // AllMatchListUIHide disables UIToggledObjects on every toggle; it is enabled again here
        // for the toggle being selected.
        if (!UIToggle.current.GetComponent<UIToggledObjects>().enabled)
            UIToggle.current.GetComponent<UIToggledObjects>().enabled = true;

        // The toggle's GameObject name must be the round's enum value as an integer.
        SelectTournamentRound = (ArenaTournamentRound)System.Int32.Parse(UIToggle.current.name);

        // Reset so that a round without the local user scrolls to page 0.
        bJoinPlayer = false;
        int DataPosGroup = 0;
        int ListNum = -1;
        int TogglePos = System.Int32.Parse(UIToggle.current.name);
        for (int i = 0; i < EnterArenaTournament.tournamentlist.Count; i++)
        {
            if (TogglePos == EnterArenaTournament.tournamentlist[i].round_category)
            {
                for (int j = 0; j < EnterArenaTournament.tournamentlist[i].matchlist.Count; j++)
                {
                    ListNum++;
                    // DataPosGroup follows the page layout and rises every fourth match, so a user
                    // in the tenth match (ListNum 9) is on page 2, TEAM_C.
                    if (ListNum > 0 && ListNum % 4 == 0)
                        DataPosGroup++;
                    for (int k = 0; k < EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers.Count; k++)
                    {
                        if (EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers[k].accidx == UserAccidx && EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers[k].serverid == SeverIdx)
                        {
                            bJoinPlayer = true;
                            // Page of the user's match in the selected round, read by
                            // InitListOfMatchPos while bJoinPlayer is true.
                            MyListOfMatchNum = (ListOfMatch)DataPosGroup;
                            // The team buttons are enabled, and the match they use is taken, only
                            // when the selected round is the current one. Nothing in this method
                            // disables them again on other rounds.
                            if (EnterArenaTournament.arenaState.round_category == SelectTournamentRound)
                            {
                                GroupIdx = EnterArenaTournament.tournamentlist[i].matchlist[j].groupid;
                                LeaderIdx = EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers[k].leaderhidx;
                                LeaderCosIdx = EnterArenaTournament.tournamentlist[i].matchlist[j].matchplayers[k].leadercostidx;
                                // 질수 있으므로 기존 방어팀을 항상 셋팅할수 있도록!!
                                DefTeamSettingBtn.transform.FindChild("un").gameObject.SetActive(false);
                                AtkTeamSettingBtn.transform.FindChild("un").gameObject.SetActive(false);
                            }
                            break;
                        }
                    }
                    if (bJoinPlayer)
                        break;
                }
                // Both breaks stop the search at the first match holding the local user, so in the
                // current round GroupIdx, LeaderIdx and LeaderCosIdx describe that match.
                if (bJoinPlayer)
                    break;
            }
        }

        // 대회 진행 상태에 따라 문구 변경
        if (EnterArenaTournament.arenaState.round_category == SelectTournamentRound)
        {
            // Current round: the match label is shown and the explain text follows the round
            // state; Round32 uses 284 for Wait where other rounds use 285, and a state not listed
            // keeps the previous text.
            NotCompositionLabel.gameObject.SetActive(false);
            TournamentMatchLabel.gameObject.SetActive(true);

            if (SelectTournamentRound == ArenaTournamentRound.Round32)
            {
                if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Wait)
                    TournamentExplainLabel.text = SSLocalization.Format("Arena", 284);
                else if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Play)
                    TournamentExplainLabel.text = SSLocalization.Format("Arena", 286);
            }
            else
            {
                if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Wait)
                    TournamentExplainLabel.text = SSLocalization.Format("Arena", 285);
                else if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Play)
                    TournamentExplainLabel.text = SSLocalization.Format("Arena", 286);
                else if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.WaitNextRound)
                    TournamentExplainLabel.text = SSLocalization.Format("Arena", 287);
            }
        }
        else if (SelectTournamentRound < EnterArenaTournament.arenaState.round_category)
        {
            // A round with a lower enum value than the current one gets the not-composed label,
            // whose text ChangeExplainText builds from that round's name, and explain text 289.
            NotCompositionLabel.gameObject.SetActive(true);
            TournamentMatchLabel.gameObject.SetActive(false);
            ChangeExplainText();
            TournamentExplainLabel.text = SSLocalization.Format("Arena", 289);
        }
        else if (SelectTournamentRound > EnterArenaTournament.arenaState.round_category)
        {
            // A round with a higher enum value shows the match label and explain text 287.
            NotCompositionLabel.gameObject.SetActive(false);
            TournamentMatchLabel.gameObject.SetActive(true);
            TournamentExplainLabel.text = SSLocalization.Format("Arena", 287);
        }

        // Scrolling reads bJoinPlayer and MyListOfMatchNum set above, so it must come after the
        // search.
        InitListOfMatchPos();
    }

    /// <summary>
    /// 아레나 대회 정보 버튼 클릭시
    /// </summary>
    public void SelectArenaTournamentHelpBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        PopupManager.instance.MakeArenaTourmentHelpPopup();
    }

    /// <summary>
    /// 대회 방어팀 설정 버튼 클릭시
    /// </summary>
    public void SelectTournamentDefenderBtn()
    {
        // The un child marks the button disabled; SelectTournamentRoundToggle clears it only when
        // the local user is in the current round.
        if (UIButton.current.transform.FindChild("un").gameObject.activeSelf)
            return;

        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        //대결 전에만 가능합니다.
        if (EnterArenaTournament.arenaState.round_state != ArenaTournamentRoundState.Wait)
        {
            string content = SSLocalization.Format("Arena", 308);
            PopupManager.instance.MakeBasicOKPopup(content);
            return;
        }

        List<object> PushPack = new List<object>();
        // The ban list is the only value handed to the defence setting screen.
        PushPack.Add(EnterArenaTournament.banlist);
        m_uiController.ChangeUI(UIState.ArenaTournamentDefSetting, PushPack);
    }

    /// <summary>
    /// 대회 공격팀 설정 버튼 클릭시
    /// </summary>
    public void SelectTournmentAttackBtn()
    {
        // Same disabled check as the defence button, made before the touch guard and click sound.
        if (UIButton.current.transform.FindChild("un").gameObject.activeSelf)
            return;

        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        // The attack team is sent the current round and the group of the user's match in it, found
        // when the current round was toggled.
        if (EnterArenaTournament.arenaState.round_state == ArenaTournamentRoundState.Play)
        {
            Packet.Clear();

            Packet.Add((int)CurTournamentRound);
            Packet.Add(GroupIdx);

            // The reply is handled by UpdateEnterAttackTeamSetting on a later frame.
            NetworkCS.instance.Connect(PacketType.ArenaTournamentGetMatchDefenderInfoRequestParameter, Packet, EnterAttackTeamSetting);
        }
        else
        {
            // Outside Play, Arena 298 is shown and no request is sent.
            string content = SSLocalization.Format("Arena", 298);
            PopupManager.instance.MakeBasicOKPopup(content);
        }
    }
    private void EnterAttackTeamSetting(ref string p)
    {
        EnterAttackTeamSettingParam = JsonConvert.DeserializeObject<ArenaTournamentGetMatchDefenderInfoResultParameter>(p);
        bEnterAttackTeam = true;
    }
    private void UpdateEnterAttackTeamSetting()
    {
        if (bEnterAttackTeam)
        {
            bEnterAttackTeam = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                if (EnterAttackTeamSettingParam != null)
                {
                    // Values are added by position: ban list, defender reply, group id, leader
                    // index and leader cost index, and ChangeUI hands them over in this order.
                    List<object> PushPack = new List<object>();
                    PushPack.Add(EnterArenaTournament.banlist);
                    PushPack.Add(EnterAttackTeamSettingParam);
                    PushPack.Add(GroupIdx);
                    PushPack.Add(LeaderIdx);
                    PushPack.Add(LeaderCosIdx);
                    m_uiController.ChangeUI(UIState.ArenaTournamentAtkSetting, PushPack);
                }
            }
        }
    }

    /// <summary>
    /// 최종 결과 보기 버튼 클릭시
    /// </summary>
    public void SelectFinalResultBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        // Previous and current season history and the season number go to the final result popup.
        PopupManager.instance.MakeArenaTourmentFinalResultPopup(EnterArenaTournament.prevhistory, EnterArenaTournament.curhistory, EnterArenaTournament.arenaState.seasonno);
    }

    /// <summary>
    /// 응원 버튼 클릭시
    /// </summary>
    public void SelectCheerBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        // With no cheer candidates the popup is not opened and only an error is logged.
        if (EnterArenaTournament.cheerlist.Count == 0)
        {
            Debug.LogError("응원 가능한 리스트가 없습니다");
            return;
        }
        // bSeasonEnd and bCheerPossible, both set in InitEnterArenaInfo, go with the cached cheer
        // state to the popup.
        PopupManager.instance.MakeArenaTourmentEnterCheerPopup(EnterArenaTournament.bCheer, EnterArenaTournament.cheercnttot, EnterArenaTournament.cheerlist, EnterArenaTournament.cheer_manidx, bSeasonEnd, bCheerPossible);
    }

    /// <summary>
    /// 대회 보상 버튼 클릭시
    /// </summary>
    public void SelectGiveRewardBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);
        // The reward query carries no arguments; its reply is shown by UpdateGiveRewardItem.
        NetworkCS.instance.Connect(PacketType.ArenaTournamentGetRewardRequestParameter, null, CheckArenaTournamentGetReward);
    }
    private void CheckArenaTournamentGetReward(ref string p)
    {
        ArenatournamentRewardInfo = JsonConvert.DeserializeObject<ArenaTournamentGetRewardResultParameter>(p);
        bSelectGiveReward = true;
    }
    private void UpdateGiveRewardItem()
    {
        if (bSelectGiveReward)
        {
            bSelectGiveReward = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                // The popup gets three callbacks, one per reward claim (join, cheer winner and
                // cheer rank); each sends its own request and is finished by its own Update
                // method.
                PopupManager.instance.MakeArenaTourmentGiveRewardPopup(ArenatournamentRewardInfo, JoinRewardDlg, CheerRewardLeftDlg, CheerRankRewardRightDlg);
            }
        }
    }

    /// <summary>
    /// 대회 보상중 참가 버튼 클릭시
    /// </summary>
    private void JoinRewardDlg()
    {
        NetworkCS.instance.Connect(PacketType.ArenaTournamentTakeJoinRewardRequestParameter, null, CheckJoinReward);
    }
    private void CheckJoinReward(ref string p)
    {
        ArenaTournamentJoinRewardPram = JsonConvert.DeserializeObject<ArenaTournamentTakeJoinRewardResultParameter>(p);
        bTakeJoinReward = true;
    }
    private void UpdateCheckJoinRewardInfo()
    {
        if (bTakeJoinReward)
        {
            bTakeJoinReward = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                // The last entry of PopupManager.CurrentPops is taken as the reward popup. Its
                // edits are made before MakeBasicOKPopup, so they target the popup that was last
                // when the reply was handled.
                int lastPopupIDx = -1;
                if (PopupManager.CurrentPops.Count > 0)
                {
                    lastPopupIDx = PopupManager.CurrentPops.Count - 1;
                }

                if (lastPopupIDx > -1)
                {
                    Popup Tmp_popup = PopupManager.CurrentPops[lastPopupIDx].GetComponent<Popup>();
                    if (Tmp_popup != null)
                    {
                        // Paths are relative to the popup's SetInfo object: the un child greys the
                        // claim button, and Sprite1 and Label1 give way to no_reward.
                        Tmp_popup.SetInfo.transform.FindChild("Right_top/btn/un").gameObject.SetActive(true);

                        Tmp_popup.SetInfo.transform.FindChild("Right_top/Sprite1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_top/Label1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_top/no_reward").gameObject.SetActive(true);
                    }
                }
                string content = SSLocalization.Format("Arena", 293);
                PopupManager.instance.MakeBasicOKPopup(content);
                // The lobby's new message counter goes up by one after a successful claim.
                m_uiController.GetEnterLobby.newMsgCnt++;
            }
        }
    }

    /// <summary>
    /// 대회 보상중 우승 버튼 클릭시
    /// </summary>
    private void CheerRewardLeftDlg()
    {
        NetworkCS.instance.Connect(PacketType.ArenaTournamentTakeCheerRewardRequestParameter, null, CheckCheerRewardLeft);
    }
    private void CheckCheerRewardLeft(ref string p)
    {
        ArenaTournamentCheerRewardPram = JsonConvert.DeserializeObject<ArenaTournamentTakeCheerRewardResultParameter>(p);
        bTakeCheerReward = true;
    }
    private void UpdateCheckCheerRewardLeftInfo()
    {
        if (bTakeCheerReward)
        {
            bTakeCheerReward = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                int lastPopupIDx = -1;
                if (PopupManager.CurrentPops.Count > 0)
                {
                    lastPopupIDx = PopupManager.CurrentPops.Count - 1;
                }

                if (lastPopupIDx > -1)
                {
                    Popup Tmp_popup = PopupManager.CurrentPops[lastPopupIDx].GetComponent<Popup>();
                    if (Tmp_popup != null)
                    {
                        // Same steps as the join reward, on the Right_bottom/1 section, followed
                        // by Arena 322.
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/1/btn/un").gameObject.SetActive(true);

                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/1/Sprite1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/1/Label1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/1/no_reward").gameObject.SetActive(true);
                    }
                }

                m_uiController.GetEnterLobby.newMsgCnt++;
                string content = SSLocalization.Format("Arena", 322);
                PopupManager.instance.MakeBasicOKPopup(content);
            }
        }
    }

    /// <summary>
    /// 대회 보상중 응원 랭킹 버튼 클릭시
    /// </summary>
    private void CheerRankRewardRightDlg()
    {
        NetworkCS.instance.Connect(PacketType.ArenaTournament_TakeCheerRankRewardRequestParameter, null, CheckCheerRankRewardRight);
    }
    private void CheckCheerRankRewardRight(ref string p)
    {
        ArenaTournamentCheerRankRewardPram = JsonConvert.DeserializeObject<ArenaTournament_TakeCheerRankRewardRequestParameter>(p);
        bTakeCheerRankReward = true;
    }
    private void UpdateCheckCheerRankRewardRightInfo()
    {
        if (bTakeCheerRankReward)
        {
            bTakeCheerRankReward = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                int lastPopupIDx = -1;
                if (PopupManager.CurrentPops.Count > 0)
                {
                    lastPopupIDx = PopupManager.CurrentPops.Count - 1;
                }

                if (lastPopupIDx > -1)
                {
                    Popup Tmp_popup = PopupManager.CurrentPops[lastPopupIDx].GetComponent<Popup>();
                    if (Tmp_popup != null)
                    {
                        // Same steps on the Right_bottom/2 section, followed by Arena 323.
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/2/btn/un").gameObject.SetActive(true);

                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/2/Sprite1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/2/Label1").gameObject.SetActive(false);
                        Tmp_popup.SetInfo.transform.FindChild("Right_bottom/2/no_reward").gameObject.SetActive(true);
                    }
                }

                m_uiController.GetEnterLobby.newMsgCnt++;
                string content = SSLocalization.Format("Arena", 323);
                PopupManager.instance.MakeBasicOKPopup(content);
            }
        }
    }


    /// <summary>
    /// 대회 재진입시
    /// </summary>
    public void SelectTournamentRefreshBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        // Asks for the whole tournament state again; SetNetRoundTime also calls this when the
        // countdown ends.
        NetworkCS.instance.Connect(PacketType.ArenaTournamentEnterRequestParameter, null, GetRefreshArenaTournamentDlg);
    }
    private void GetRefreshArenaTournamentDlg(ref string p)
    {
        EnterArenaTournamentRefresh = JsonConvert.DeserializeObject<ArenaTournamentEnterResultParameter>(p);
        bEnterArenaTournament = true;
    }
    private void UpdateRefreshArenaTournament()
    {
        if (bEnterArenaTournament)
        {
            bEnterArenaTournament = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                if (EnterArenaTournamentRefresh != null)
                {
                    // Rebuilds the whole screen from the new reply, including a new countdown.
                    InitEnterArenaInfo(EnterArenaTournamentRefresh);
                }
            }
        }
    }

    /// <summary>
    /// 알람(로컬 푸쉬) 버튼 클릭시
    /// </summary>
    public void SelectAlarmBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
        SoundPlay.instance.Play(SoundList.CLICK_BUTTON, SOUND_TYPE.EFFECT_TYPE);

        // The check child's visibility is the current setting; it is flipped and saved as "True"
        // or "False", the form Awake reads.
        bool bCheckFlag = UIButton.current.transform.FindChild("check").gameObject.activeSelf;

        UIButton.current.transform.FindChild("check").gameObject.SetActive(!bCheckFlag);
        PlayerPrefs.SetString("ArenaTournamentEnter_Time", (!bCheckFlag).ToString());
    }

    /// <summary>
    /// 참가필요 라운드 텍스트 변경
    /// </summary>
    private void ChangeExplainText()
    {
        // Maps the selected round to 0..5, the offset from Arena 205 of that round's name string,
        // so Round8 gives 207; any other value keeps 0.
        int Tmp = 0;
        switch (SelectTournamentRound)
        {
            case ArenaTournamentRound.Round32: Tmp = 0; break;
            case ArenaTournamentRound.Round16: Tmp = 1; break;
            case ArenaTournamentRound.Round8: Tmp = 2; break;
            case ArenaTournamentRound.Round4: Tmp = 3; break;
            case ArenaTournamentRound.Semifinal: Tmp = 4; break;
            case ArenaTournamentRound.Final: Tmp = 5; break;
        }
        // The round name is passed twice, as both format arguments of Arena 216.
        NotCompositionLabel.text = SSLocalization.Format("Arena", 216, SSLocalization.Format("Arena", 205 + Tmp), SSLocalization.Format("Arena", 205 + Tmp));
    }

    #region 사용하지 않는 함수
    /// <summary>
    /// 대회-16강 정보를 층별로 나누어 줌
    /// </summary>
    /// <param name="SelectTournament"></param>
    private void InitSelectRoundInfo(ArenaTournamentRound SelectTournament)
    {
        if (RoundToggle == null)
            return;
        if (MatchListUI == null)
            return;
        switch (SelectTournament)
        {
            case ArenaTournamentRound.Round32:
                break;
            case ArenaTournamentRound.Round16:
                break;
            case ArenaTournamentRound.Round8:
                break;
            case ArenaTournamentRound.Round4:
                break;
            case ArenaTournamentRound.Semifinal:
                break;
            case ArenaTournamentRound.Final:
                break;
        }
    }
    #endregion

    #region 라운드별 참가 정보 불러오기 및 숨기기
    /// <summary>
    /// 모든 라운드별 참가정보를 숨김
    /// </summary>
    private void AllMatchListUIHide()
    {
        // Deactivates every round container and turns every toggle off with its UIToggledObjects
        // disabled, so no round shows until a toggle is turned on again.
        for (int i = 0; i < MatchListUI.Count; i++)
		{
            MatchListUI[i].gameObject.SetActive(false);
		}

        for (int i = 0; i < RoundToggle.Count; i++)
		{
            RoundToggle[i].startsActive = false;
            RoundToggle[i].GetComponent<UIToggledObjects>().enabled = false;
            RoundToggle[i].value = false;
            RoundToggle[i].Set(false, true);
		}
    }

    /// <summary>
    /// 라운드별 참가 정보 숨김
    /// </summary>
    /// <param name="_TournamentRound"></param>
    private void MatchListUIHide(ArenaTournamentRound _TournamentRound)
    {
        // Returns for a round value past the end of MatchListUI or an empty slot.
        if (MatchListUI.Count <= (int)_TournamentRound)
            return;
        if (MatchListUI[(int)_TournamentRound] == null)
            return;

        MatchListUI[(int)_TournamentRound].SetActive(false);
    }

    /// <summary>
    /// 라운드별 참가 정보 보여줌추가한거
    /// </summary>
    /// <param name="_TournamentRound"></param>
    private void MatchListUIActive(ArenaTournamentRound _TournamentRound)
    {
        if (MatchListUI.Count <= (int)_TournamentRound)
            return;
        if (MatchListUI[(int)_TournamentRound] == null)
            return;
        MatchListUI[(int)_TournamentRound].SetActive(true);
    }

    /// <summary>
    /// 라운드별 참가자 리스트 가져움
    /// </summary>
    /// <param name="_SelectTournamentRound"></param>
    /// <returns></returns>
    private List<ArenaChampionshipUserInfo> GetUserInfoList(ArenaTournamentRound _SelectTournamentRound)
    {
        // Returns the per-round list for the six rounds, and null for any other value.
        switch (_SelectTournamentRound)
        {
            case ArenaTournamentRound.Round32: return Match_32_UserInfos;
            case ArenaTournamentRound.Round16: return Match_16_UserInfos;
            case ArenaTournamentRound.Round8: return Match_08_UserInfos;
            case ArenaTournamentRound.Round4: return Match_04_UserInfos;
            case ArenaTournamentRound.Semifinal: return Match_Semi_Final_UserInfos;
            case ArenaTournamentRound.Final: return Match_Final_UserInfos;
        }
        return null;
    }
    #endregion

    #region 스크롤 위치 잡아주기
    /// <summary>
    /// 스크롤 할수 있도록 위치 조정
    /// </summary>
    public void InitListOfMatchPos()
    {
        // Picks the selected round's user list and its name offset from Arena 205 (0 for Round32
        // through 5 for Final), then scrolls to the local user's page or to page 0.
        List<ArenaChampionshipUserInfo> MatchUserInfos = new List<ArenaChampionshipUserInfo>();
        int ListOfMatchNum = 0;
        switch (SelectTournamentRound)
        {
            case ArenaTournamentRound.Round32:
                MatchUserInfos = Match_32_UserInfos;
                ListOfMatchNum = 0;
                break;
            case ArenaTournamentRound.Round16:
                MatchUserInfos = Match_16_UserInfos;
                ListOfMatchNum = 1;
                break;
            case ArenaTournamentRound.Round8:
                MatchUserInfos = Match_08_UserInfos;
                ListOfMatchNum = 2;
                break;
            case ArenaTournamentRound.Round4:
                MatchUserInfos = Match_04_UserInfos;
                ListOfMatchNum = 3;
                break;
            case ArenaTournamentRound.Semifinal:
                MatchUserInfos = Match_Semi_Final_UserInfos;
                ListOfMatchNum = 4;
                break;
            case ArenaTournamentRound.Final:
                MatchUserInfos = Match_Final_UserInfos;
                ListOfMatchNum = 5;
                break;
        }
        Vector3 TmpPos = new Vector3();
        ListOfMatch SelectList = ListOfMatch.NONE;

        if (bJoinPlayer)
        {
            // A joined user on TEAM_C with SpringWidth 720 gives x = -1440.
            TmpPos = new Vector3(-SpringWidth * (int)MyListOfMatchNum, 0, 0);
            SelectList = MyListOfMatchNum;
        }
        else
        {
            TmpPos = new Vector3(0, 0, 0);
            SelectList = ListOfMatch.TEAM_A;
        }

        SelectListOfMatch = SelectList;

        // The offset goes to the parent of the first entry's RootObject; a round with no entries
        // is left unscrolled.
        if (MatchUserInfos.Count > 0)
        {
            MatchUserInfos[0].RootObject.transform.parent.transform.localPosition = TmpPos;
        }

        #region 4강 이상 
        // Rounds with an enum value above 3 show the round name plus the page letter (Arena 335 to
        // 338, inside Arena 270) and show both arrows; the others show only the round name and
        // hide the arrows.
        if ((int)SelectTournamentRound > 3)
        {
            switch (SelectList)
            {
                case ListOfMatch.TEAM_A:
                    TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + ListOfMatchNum), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 335)));
                    break;
                case ListOfMatch.TEAM_B:
                    TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + ListOfMatchNum), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 336)));
                    break;
                case ListOfMatch.TEAM_C:
                    TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + ListOfMatchNum), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 337)));
                    break;
                case ListOfMatch.TEAM_D:
                    TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + ListOfMatchNum), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 338)));
                    break;
            }

            if (!TournamentMatchLabel.transform.FindChild("arrow1").gameObject.activeSelf)
            {
                TournamentMatchLabel.transform.FindChild("arrow1").gameObject.SetActive(true);
                TournamentMatchLabel.transform.FindChild("arrow2").gameObject.SetActive(true);
            }
        }
        #endregion
        #region 4강 이하 
        else
        {
            TournamentMatchLabel.text = SSLocalization.Format("Arena", 205 + ListOfMatchNum);

            if (TournamentMatchLabel.transform.FindChild("arrow1").gameObject.activeSelf)
            {
                TournamentMatchLabel.transform.FindChild("arrow1").gameObject.SetActive(false);
                TournamentMatchLabel.transform.FindChild("arrow2").gameObject.SetActive(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Waits frame by frame until both arrows' TweenAlpha values reach zero or less, then hides
    /// both and ends.
    /// </summary>
    IEnumerator TweenEffect()
    {
        while (true)
        {
            if (TournamentMatchLabel.transform.FindChild("arrow1").GetComponent<TweenAlpha>().value > 0.0f || 
                TournamentMatchLabel.transform.FindChild("arrow2").GetComponent<TweenAlpha>().value > 0.0f)
            {
                yield return null;
            }
            else
            {
                TournamentMatchLabel.transform.FindChild("arrow1").gameObject.SetActive(false);
                TournamentMatchLabel.transform.FindChild("arrow2").gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// 오른쪽 왼쪽 화살표 클릭시
    /// </summary>
    public void SelectMatchMoveBtn()
    {
        // Pages through the selected round. arrow2 steps back and the other arrow steps forward,
        // both wrapping: with four pages, arrow2 on TEAM_A goes to TEAM_D at x = -3 * SpringWidth,
        // and forward on TEAM_D returns to TEAM_A at 0. The page count is the child count of the
        // round's container.
        int DataPos = 0;
        List<ArenaChampionshipUserInfo> SelectUserInfos = new List<ArenaChampionshipUserInfo>();
        Vector3 TmpPos = new Vector3();
        switch (SelectTournamentRound)
        {
            case ArenaTournamentRound.Round32:
            case ArenaTournamentRound.Round16:
            case ArenaTournamentRound.Round8:

                if(UIButton.current.name == "arrow2")
				{
                    if ((int)SelectListOfMatch == 0)
                    {
                        SelectListOfMatch = (ListOfMatch)(MatchListUI[(int)SelectTournamentRound].transform.childCount - 1);
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
                    else
                    {
                        SelectListOfMatch = SelectListOfMatch - 1;
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
				}
                else
				{
                    if ((int)SelectListOfMatch == MatchListUI[(int)SelectTournamentRound].transform.childCount - 1)
                    {
                        SelectListOfMatch = ListOfMatch.TEAM_A;
                        TmpPos = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        SelectListOfMatch = SelectListOfMatch + 1;
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
				}
                if (SelectTournamentRound == ArenaTournamentRound.Round32)
                {
                    DataPos = 0;
                    SelectUserInfos = Match_32_UserInfos;
                }
                if (SelectTournamentRound == ArenaTournamentRound.Round16)
                {
                    DataPos = 1;
                    SelectUserInfos = Match_16_UserInfos;
                }
                if (SelectTournamentRound == ArenaTournamentRound.Round8)
                {
                    DataPos = 2;
                    SelectUserInfos = Match_08_UserInfos;
                }
                break;
            case ArenaTournamentRound.Round4:
                if (UIButton.current.name == "arrow2")
                {
                    if ((int)SelectListOfMatch == 0)
                    {
                        SelectListOfMatch = (ListOfMatch)(MatchListUI[(int)SelectTournamentRound].transform.childCount - 1);
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
                    else
                    {
                        SelectListOfMatch = SelectListOfMatch - 1;
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
                }
                else
                {
                    if ((int)SelectListOfMatch == MatchListUI[(int)SelectTournamentRound].transform.childCount - 1)
                    {
                        SelectListOfMatch = ListOfMatch.TEAM_A;
                        TmpPos = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        SelectListOfMatch = SelectListOfMatch + 1;
                        TmpPos = new Vector3(-SpringWidth * (int)SelectListOfMatch, 0, 0);
                    }
                }
                SelectUserInfos = Match_04_UserInfos;
                DataPos = 3;
                break;
            // Semifinal and Final have no paging: TmpPos stays at zero, so the container is put
            // back at x = 0 and the page stays as it was.
            case ArenaTournamentRound.Semifinal:
                DataPos = 4;
                SelectUserInfos = Match_Semi_Final_UserInfos;
                break;
            case ArenaTournamentRound.Final:
                DataPos = 5;
                SelectUserInfos = Match_Final_UserInfos;
                break;
        }
        // Moves the parent of the first entry's RootObject, as InitListOfMatchPos does, then
        // rewrites the label with the round name and page letter.
        SelectUserInfos[0].RootObject.transform.parent.transform.localPosition = TmpPos;
        switch (SelectListOfMatch)
        {
            case ListOfMatch.TEAM_A:
                TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + DataPos), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 335)));
                break;
            case ListOfMatch.TEAM_B:
                TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + DataPos), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 336)));
                break;
            case ListOfMatch.TEAM_C:
                TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + DataPos), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 337)));
                break;
            case ListOfMatch.TEAM_D:
                TournamentMatchLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("Arena", 205 + DataPos), SSLocalization.Format("Arena", 270, SSLocalization.Format("Arena", 338)));
                break;
        }
    }
	#endregion
	#endregion

	#region Update
	/// <summary>
	/// Each frame first handles every pending network reply, then advances the countdown and
	/// redraws its label.
	/// </summary>
	void Update()
    {
        UpdateEnterAttackTeamSetting();

        UpdateRefreshArenaTournament();

        UpdateEnterUserEndCombatResult();
        UpdateGiveRewardItem();
        UpdateCheckJoinRewardInfo();
        UpdateCheckCheerRewardLeftInfo();
        UpdateCheckCheerRankRewardRightInfo();

        // Advances the counter and passes its TotalSeconds on to the label code.
        NextRoundTimer.CounterUpdate();
        SetNetRoundTime(NextRoundTimer.TotalSeconds);
    }
    #endregion

    #region Timer
    /// <summary>
    /// Formats the countdown label from the remaining seconds, with the current round's name (Arena
    /// 205 + Tmp, same mapping as ChangeExplainText) and a state word (Arena 299 + Tmp2); does
    /// nothing while bTimerUpdate is false.
    /// </summary>
    public void SetNetRoundTime(int remainTimeSec)
    {
        if (!bTimerUpdate)
            return;

        // The largest non-zero unit picks the format: 93784 seconds is 1 day 2 hours and uses
        // Arena 278; 3725 is 1 hour 2 minutes (279); 125 is 2 minutes 5 seconds (280); 45 uses 281
        // with seconds only.
        System.TimeSpan remainTimeSpan = new System.TimeSpan(
        0, 0, 0,
        remainTimeSec);

        int Tmp = 0;
        switch(CurTournamentRound)
		{
		case ArenaTournamentRound.Round32: 			Tmp = 0; 		break;
		case ArenaTournamentRound.Round16: 			Tmp = 1; 		break;
		case ArenaTournamentRound.Round8: 			Tmp = 2; 		break;
		case ArenaTournamentRound.Round4: 			Tmp = 3; 		break;
		case ArenaTournamentRound.Semifinal: 		Tmp = 4; 		break;
		case ArenaTournamentRound.Final: 			Tmp = 5; 		break;
		}

        // Wait gives 0, Play 1, StartReport and WaitNextRound 2; any other state keeps 0.
        int Tmp2 = 0;
        switch(EnterArenaTournament.arenaState.round_state)
		{
		case ArenaTournamentRoundState.Wait: 	Tmp2 = 0;		break;
		case ArenaTournamentRoundState.Play: 	Tmp2 = 1;		break;
		case ArenaTournamentRoundState.StartReport:
		case ArenaTournamentRoundState.WaitNextRound: Tmp2 = 2;		break;
		}

        // 일, 시, 분, 초단위
        if (remainTimeSpan.Days >= 1)
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 278,
                SSLocalization.Format("Arena", 205 + Tmp),
                SSLocalization.Format("Arena", 299 + Tmp2),
                remainTimeSpan.Days,
                remainTimeSpan.Hours);
        else if (remainTimeSpan.Days < 1 && remainTimeSpan.Hours >= 1)
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 279,
                SSLocalization.Format("Arena", 205 + Tmp),
                SSLocalization.Format("Arena", 299 + Tmp2),
                remainTimeSpan.Hours,
                remainTimeSpan.Minutes);
        else if (remainTimeSpan.Hours < 1 && remainTimeSpan.Minutes >= 1)
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 280,
                SSLocalization.Format("Arena", 205 + Tmp),
                SSLocalization.Format("Arena", 299 + Tmp2),
                remainTimeSpan.Minutes,
                remainTimeSpan.Seconds);
        else if (remainTimeSpan.TotalSeconds < 60 && remainTimeSpan.TotalSeconds > 0)
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 281,
                SSLocalization.Format("Arena", 205 + Tmp),
                SSLocalization.Format("Arena", 299 + Tmp2),
                remainTimeSpan.Seconds);
        else if (remainTimeSpan.TotalSeconds < 1)
        {
            // Zero or negative time ends the countdown: the label shows Arena 282, the timer
            // stops, and a refresh is requested whose reply rebuilds the screen through
            // InitEnterArenaInfo.
            TournamentTimeLabel.text = SSLocalization.Format("Arena", 282);
            bTimerUpdate = false;

            SelectTournamentRefreshBtn();
            Debug.LogError("시간끝");
        }
    }
	#endregion

	#region 응원 해준사용자정보 전역함수
	/// <summary>
	/// 응원해준 사용자를 셋팅해주는 전역함수
	/// </summary>
	/// <param name="CheerManIdx">받아온 응원해준 사용자의 manidx</param>
	/// <param name="CheerName">일단 뛰톡으로 들어오는 형식으로 보냄 manidx_nitckname</param>
	public void SetEnterArenaTournamentCheerInfo(long CheerManIdx = -1, string CheerName = "")
	{
        // Updates the cached cheer state locally; a non-negative CheerManIdx becomes cheer_manidx.
        if (CheerManIdx > -1)
            EnterArenaTournament.cheer_manidx = CheerManIdx;

        // CheerName is split on '_' and its first part parsed as the manidx, so "1024_name" gives
        // 1024 and later parts are ignored. A match in cheerlist gets one more cheer, the total
        // rises by one and bCheer is set to false; a failed parse or an unknown manidx changes
        // nothing.
        if (CheerName != string.Empty)
        {
            string[] TmpCheerInfos = CheerName.Split('_');
            if (TmpCheerInfos.Length > 1)
            {
                int ParseManIdx = 0;
                bool IsSuccess = int.TryParse(TmpCheerInfos[0], out ParseManIdx);
                if (IsSuccess)
                {
                    if (EnterArenaTournament.cheerlist.Find(row => row.manidx == ParseManIdx) != null)
                    {
                        int Tmp = EnterArenaTournament.cheerlist.FindIndex(row => row.manidx == ParseManIdx);

                        if (Tmp >= EnterArenaTournament.cheerlist.Count)
                            return;
                        EnterArenaTournament.cheerlist[Tmp].cheercnt = EnterArenaTournament.cheerlist[Tmp].cheercnt + 1;
                        EnterArenaTournament.cheercnttot = EnterArenaTournament.cheercnttot + 1;
                        EnterArenaTournament.bCheer = false;
                    }
                }
            }
	    }
    }
    #endregion
}
