/*
 * Drives the real-time arena lobby: shows rank, points and records from the enter-mode result,
 * fills the ranking list and runs matchmaking. StartMatching asks to buy a ticket when none is
 * left; otherwise the start reply either connects to the room server at once or opens a waiting
 * popup. While that popup is open, a check request goes out each second until a match is found or
 * the time limit passes, which sends a cancel. Once connected, EnterRoom shows a loading popup and
 * enters the room, and the room server's EnterRoomNotification switches to hero selection. As on
 * the store screen, callbacks only store the reply and raise a flag for Update to handle.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ServerCommon.RealTimeArena;

public class RealTimeArenaUI : MonoBehaviour
{
    private UIController _uiController;

    public UILabel Ranking;
    public UILabel RankPoint;
    public UILabel SeasonRecord;
    public UILabel DailyRecord;

    public UILabel JoinCount;

    public UIScrollView RankListScrollView;
    public UIGrid RankListGrid;
    /// <summary>
    /// Shown instead of the grid when the ranking list is empty.
    /// </summary>
    public GameObject RankListNullLabel;

    private GameObject RankListItemPrefab;

    public GameObject MatchingPopup;
    public UILabel MatchingCountLabel;
    /// <summary>
    /// True while the waiting popup is open; UpdateCheckMatching polls only then.
    /// </summary>
    bool bMatching;
    /// <summary>
    /// Whole seconds spent waiting; shown on the popup and compared with the server time limit.
    /// </summary>
    int nMatchingCount;
    /// <summary>
    /// Frame time since the last poll, reset each time it reaches one second.
    /// </summary>
    float timer;

    /// <summary>
    /// Shown while entering a room; hidden by an enter-room response without error or by the
    /// enter-room notification.
    /// </summary>
    public GameObject LoadingPopup;

    private ServerCommon.RealTimeArena.RealTimeArena_EnterModeResultParameter RealTimeArenaEnterData;
    private List<object> ProtocolParameter = new List<object>();
    /// <summary>
    /// All four reply callbacks write this one string; each Receive method deserializes whatever it
    /// holds when its own flag is seen.
    /// </summary>
    private string ProtocolReceiveString = string.Empty;

    /// <summary>
    /// Raised by the reply callbacks and cleared in Update, so each reply is handled once.
    /// </summary>
    bool bRealTimeArena_BuyTicketRequest;
    bool bRealTimeArena_StartMatchingRequest;
    bool bRealTimeArena_CheckMatchingRequest;
    bool bRealTimeArena_CancelMatchingRequest;

    /// <summary>
    /// Last notification buffer taken from the room server; it is reset every frame before
    /// fetching.
    /// </summary>
    private RealTimeArenaProtocolData protocol;

    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        RankListItemPrefab = Resmanager.Load("UI/ListItem/New_RealTimeArenaRankList", "prefab") as GameObject;

        Initailize();
    }

    void Start()
    {
        StartCoroutine(SetBackBtn());

        TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.RealTimeArenaTutorial, null);
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame, then replaces every handler on the shared back button with
        // SelectBackBtn.
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        // Coming from Battle_Pvp changes to Battle_Pvp again instead of popping the UI stack.
        if (_uiController.PreState.Peek() == UIState.Battle_Pvp)
        {
            _uiController.ChangeUI2(UIState.Battle_Pvp, true);
        }
        else
            _uiController.PopUI();
    }

    void Update()
    {
        // Order per frame: matching poll, room server notifications, enter-room response, then the
        // four lobby replies.
        UpdateCheckMatching();
        RTAServerNotifyUpdate();

        // The flag is cleared before the error check, so each response is handled once even when
        // it carries an error.
        if (NetworkCS.RTAStorage.Values.bEnterRoomResponse)
        {
            NetworkCS.RTAStorage.Values.bEnterRoomResponse = false;

            if (RealTimeArenaConnection.CheckRTAConnectionNetworkError(null) == false)
            {
                LoadingPopup.SetActive(false);
            }
        }

        Receive_BuyTicket();
        Receive_RealTimeArenaStartMatching();
        Receive_RealTimeArenaCheckMatching();
        Receive_RealTimeArenaCancelMatching();
    }

    private void UpdateCheckMatching()
    {
        if (bMatching)
        {
            // If the limit is N, a check goes out at counts 1 to N; at count N+1, about N+1
            // seconds in, polling stops and a cancel is sent.
            timer += Time.deltaTime;

            if (timer >= 1)
            {
                timer = 0;
                nMatchingCount++;

                if (nMatchingCount > ServerCommon.GameConstraints.RealTimeArena_ManagerServerMaxConnectTimeSec)
                {
                    bMatching = false;
                    // The cancel reply closes the popup through CloseMatchingPopup.
                    CancelMatching();
                    return;
                }

                MatchingCountLabel.text = nMatchingCount.ToString();
                CheckMatching();
            }
        }
    }

    #region RealTimeArena_Init

    private void Initailize()
    {
        RealTimeArenaEnterData = _uiController.RealTimeArena_EnterModeResult;

        // With no games joined, rank and points show a placeholder text and both records show all
        // zeros.
        if (RealTimeArenaEnterData.status.joinCount == 0)
        {
            Ranking.text = SSLocalization.Get("Arena", 456);
            RankPoint.text = SSLocalization.Get("Arena", 456);

            SeasonRecord.text = SSLocalization.Format("Arena", 413, 0, 0, 0, 0);
            DailyRecord.text = SSLocalization.Format("Arena", 413, 0, 0, 0, 0);
        }
        else
        {
            // The percentile is shown with one decimal, so 12.345 becomes 12.3.
            Ranking.text = SSLocalization.Format("Arena", 411, RealTimeArenaEnterData.status.rank,
                                                                RealTimeArenaEnterData.status.percent.ToString("0.0"));
            RankPoint.text = SSLocalization.Format("Arena", 412, RealTimeArenaEnterData.status.rankPoint);

            SeasonRecord.text = SSLocalization.Format("Arena", 413, RealTimeArenaEnterData.season_record.totalCount, RealTimeArenaEnterData.season_record.winCount, RealTimeArenaEnterData.season_record.loseCount, RealTimeArenaEnterData.season_record.drawCount);
            DailyRecord.text = SSLocalization.Format("Arena", 413, RealTimeArenaEnterData.daily_record.totalCount, RealTimeArenaEnterData.daily_record.winCount, RealTimeArenaEnterData.daily_record.loseCount, RealTimeArenaEnterData.daily_record.drawCount);
        }

        JoinCount.text = SSLocalization.Format("Arena", 414, RealTimeArenaEnterData.status.joinCount);

        SetRankList();

        // A season reward present in the enter data opens the rank reward popup each time this
        // screen initializes.
        if (RealTimeArenaEnterData.season_reward != null)
        {
            PopupManager.instance.MakeRealTimeArenaRankRewardPopup(RealTimeArenaEnterData.season_reward.rank, RealTimeArenaEnterData.season_reward.rate, RealTimeArenaEnterData.season_reward.reward.v1);
        }
    }

    private void SetRankList()
    {
        List<RealTimeArenaRankUserInfo> ranklist = RealTimeArenaEnterData.ranklist;

        if (ranklist.Count == 0)
        {
            RankListNullLabel.SetActive(true);
            return;
        }
        else
        {
            RankListNullLabel.SetActive(false);

            // Sorts by rankno ascending in place, then adds one grid item per entry.
            ranklist.Sort(delegate(RealTimeArenaRankUserInfo a, RealTimeArenaRankUserInfo b)
            {
                if (a.rankno > b.rankno) return 1;
                if (a.rankno < b.rankno) return -1;
                return 0;
            });

            GameObject go = null;

            for (int i = 0; i < ranklist.Count; i++)
            {
                go = NGUITools.AddChild(RankListGrid.gameObject, RankListItemPrefab);
                go.GetComponent<RealTimeArenaRankList>().SetRankListItem(ranklist[i]);
            }
        }
    }

    #endregion

    public void OpenRankRewardInfo()
    {
        // The reward info popup receives the current join count.
        PopupManager.instance.MakeRealTimeArenaRewardInfoPopup(RealTimeArenaEnterData.status.joinCount);
    }

    public void OpenSkillInfo()
    {
        PopupManager.instance.MakeRealTimeArenaSkillInfoPopup();
    }

    public void OpenHelpPopup()
    {
        PopupManager.instance.MakeRealTimeArenaHelpPopup();
    }

    public void EnterRealTimeArenaStore()
    {
        _uiController.ChangeUI2(UIState.RealTimeArenaStore, false);
    }

    #region Matching

    public void StartMatching()
    {
        // Without a ticket, no request is sent; the popup offers a purchase whose OK runs
        // BuyRealTimeArenaTicket.
        if (NetworkCS.RealTimeArenaFinanceData.curMatchTicket < 1)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 425, ServerCommon.GameConstraints.RealTimeArena_BuyTicketDia, ServerCommon.GameConstraints.RealTimeArena_BuyTicketCnt), delegate() { BuyRealTimeArenaTicket(); }, null, Vector3.zero, 3, -1);
            return;
        }

        NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_StartMatchingRequestParameter, null, RealTimeArenaStartMatchingDlg, false);
    }

    public void CheckMatching()
    {
        NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_CheckMatchingRequestParameter, null, RealTimeArenaCheckMatchingDlg, false);
    }

    public void CancelMatching()
    {
        NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_CancelMatchingRequestParameter, null, RealTimeArenaCancelMatchingDlg, false);
    }

    private void OpenMatchingPopup()
    {
        // Starts polling from zero seconds; Update sends the first check about one second later.
        bMatching = true;
        nMatchingCount = 0;
        MatchingCountLabel.text = nMatchingCount.ToString();
        MatchingPopup.SetActive(true);
    }

    private void CloseMatchingPopup()
    {
        // Stops polling; a check reply still in flight can still connect through its own handler.
        bMatching = false;
        nMatchingCount = 0;
        MatchingPopup.SetActive(false);
    }

    private void BuyRealTimeArenaTicket()
    {
        // The ticket request is sent only when CheckEnoughCost passes for the ticket price.
        if (ManagerCS.instance.CheckEnoughCost(5, ServerCommon.GameConstraints.RealTimeArena_BuyTicketDia))
        {
            NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_BuyTicketRequestParameter, null, BuyTicketDlg, false);
        }
    }

    private void EnterRoom()
    {
        StartCoroutine(EnterRoomCoroutine());
    }
    IEnumerator EnterRoomCoroutine()
    {
        // The loading popup appears first, then one second passes before the room is entered.
        LoadingPopup.SetActive(true);
        yield return new WaitForSeconds(1);
        NetworkCS.RTAServer.EnterRealTimeArenaRoom();
    }

    private void LoginFailPopup()
    {
        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Arena", 429), null, null, Vector3.zero, 3, -1);
    }

    #endregion

    #region SendReceive

    private void BuyTicketDlg(ref string data)
    {
        ProtocolReceiveString = data;
        bRealTimeArena_BuyTicketRequest = true;
    }

    private void Receive_BuyTicket()
    {
        if (bRealTimeArena_BuyTicketRequest)
        {
            bRealTimeArena_BuyTicketRequest = false;

            // On success only a confirmation popup is shown; this handler does not touch the
            // ticket count.
            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Arena", 426), null, null, Vector3.zero, 3, -1);
            }
        }
    }


    private void RealTimeArenaStartMatchingDlg(ref string data)
    {
        ProtocolReceiveString = data;
        bRealTimeArena_StartMatchingRequest = true;
    }

    private void Receive_RealTimeArenaStartMatching()
    {
        if(bRealTimeArena_StartMatchingRequest)
        {
            bRealTimeArena_StartMatchingRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                RealTimeArena_StartMatchingResultParameter result = JsonConvert.DeserializeObject<RealTimeArena_StartMatchingResultParameter>(ProtocolReceiveString);

                // An immediate match skips the waiting popup and connects with EnterRoom and
                // LoginFailPopup passed as callbacks; otherwise polling begins.
                if (result.bMatching)
                {
                    ManagerCS.instance.SetRealTimeArenaRoomDesc(result.room);
                    StartCoroutine(RealTimeArenaConnection.instance.ConnectRTAServer(result.room, EnterRoom, LoginFailPopup));
                }
                else
                {
                    OpenMatchingPopup();
                }
            }
        }
    }

    private void RealTimeArenaCheckMatchingDlg(ref string data)
    {
        ProtocolReceiveString = data;
        bRealTimeArena_CheckMatchingRequest = true;
    }

    private void Receive_RealTimeArenaCheckMatching()
    {
        if(bRealTimeArena_CheckMatchingRequest)
        {
            bRealTimeArena_CheckMatchingRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                RealTimeArena_CheckMatchingResultParameter result = JsonConvert.DeserializeObject<RealTimeArena_CheckMatchingResultParameter>(ProtocolReceiveString);

                // Polling stops before connecting, so no further check requests go out for this
                // match.
                if (result.bMatching)
                {
                    CloseMatchingPopup();
                    ManagerCS.instance.SetRealTimeArenaRoomDesc(result.room);
                    StartCoroutine(RealTimeArenaConnection.instance.ConnectRTAServer(result.room, EnterRoom, LoginFailPopup));
                }
            }
            else
            {
                CloseMatchingPopup();
            }
        }
    }

    private void RealTimeArenaCancelMatchingDlg(ref string data)
    {
        ProtocolReceiveString = data;
        bRealTimeArena_CancelMatchingRequest = true;
    }

    private void Receive_RealTimeArenaCancelMatching()
    {
        if(bRealTimeArena_CancelMatchingRequest)
        {
            bRealTimeArena_CancelMatchingRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                CloseMatchingPopup();
            }
        }
    }

    #endregion

    #region RTAServerNotify

    private void RTAServerNotifyUpdate()
    {
        // Nothing is read until a room server connection object exists.
        if (NetworkCS.RTAServer == null)
            return;

        protocol = null;

        // At most one notification buffer is handled per frame; a null result means none is
        // waiting.
        protocol = NetworkCS.RTAServer.GetUseUINotificationBuf();
        if (protocol == null)
            return;

        EnterRoomNotification _EnterRoomNotification;

        switch (protocol.type)
        {
            // Only EnterRoomNotification is handled; other packet types are taken from the buffer
            // and ignored.
            case RTArenaPacketType.EnterRoomNotification:
                {
                    _EnterRoomNotification = new EnterRoomNotification();
                    _EnterRoomNotification.DeserializeFromBytes(protocol.GetData(), 0, protocol.GetLength());

                    // Stored in shared storage so screens opened after this one can read it.
                    NetworkCS.RTAStorage.Values.EnterRoomNotification = _EnterRoomNotification;

                    // Pinging starts only once the room is actually entered.
                    NetworkCS.RTAServer.StartCheckPing();

                    LoadingPopup.SetActive(false);
                    _uiController.ChangeUI(UIState.RealTimeArenaHeroSelect, null, false);
                }
                break;
        }
    }

    #endregion
}
