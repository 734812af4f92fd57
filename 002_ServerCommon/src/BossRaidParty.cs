/*
 * Drives the boss raid party room screen: it lays out the member slots, tracks host and ready
 * state, AI fill-ins, the cinema toggle, promotion shouts and a pre-raid consumable shop, then
 * counts down into the raid map. Awake and Start build the screen from the enter-room or retry
 * response held by ManagerCS. After that, Update handles one server notification per frame through
 * MOServerNotifyUpdate and consumes one-shot response flags in NetworkCS.MOStorage. Button
 * handlers mostly send requests and show short busy overlays; the room user list in ManagerCS and
 * the four-entry bAIBtn array change mainly when responses and notifications arrive. Slot objects
 * double as lookup keys through their names, which showUser and removeUser rewrite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using Tutorial = ServerCommon.Tutorials.TutorialID;

public class BossRaidParty : MonoBehaviour
{
    /// <summary>
    /// Indexes the Popups array; Max counts the entries before it.
    /// </summary>
    public enum ePopupState
    {
        ConsumeItem,

        Max
    }

    public UIAnchor Anchor;
    public UILabel Title;
    public UILabel Difficult;

    public GameObject EnterPanel;
    public GameObject EnterReadyObj;
    public GameObject EnterStartObj;
    public UILabel EnterInGameTimeLabel;

    public GameObject StartBtn;
    public GameObject StartTouchUnable;
    public UILabel StartLabel;

    public GameObject PromoBtn;
    public GameObject PromoTouchUnable;
    public UILabel PromoLabel;

    public GameObject ExitTouchUnable;
    public UILabel ExitLabel;

    /// <summary>
    /// Party slot roots, indexed by room slot minus one. Each slot's name serves as a lookup key:
    /// showUser renames a human member's slot to that member's accidx, and removeUser renames a
    /// freed slot back to its slot number.
    /// </summary>
    public GameObject[] UserObject;

    public TweenPosition CinemaPos;
    public TweenAlpha CinemaOn;
    public TweenAlpha CinemaOff;

    public GameObject CinemaTouchUnable;
    public GameObject CinemaTouchIng;

    /// <summary>
    /// Chat prefab instance created in Awake and parented under Anchor.
    /// </summary>
    GameObject ChatModule;

    //ai btn
    public TweenPosition[] AIBtnPos;
    /// <summary>
    /// Per-slot tweens and overlays for the AI toggle, indexed like bAIBtn. The parent of each
    /// AIBtnPos entry is the toggle object that showUser hides while a human holds that slot and
    /// removeUser shows again.
    /// </summary>
    public TweenAlpha[] AIBtnOn;
    public TweenAlpha[] AIBtnOff;
    public GameObject[] AIBtnTouchUnable;
    public GameObject[] AIBtnTouchIng;

    List<string> chatmessage = new List<string>();



    UIController _uiController;

    /// <summary>
    /// The host enters the raid only after both of these are set; CoroutineMOStartCombat polls them
    /// every frame.
    /// </summary>
    bool bMasterStartNofity = false;
    bool bMasterStartResponse = false;
    bool bPromotion = false;
    /// <summary>
    /// Current cinema state, seeded in Awake from the enter or retry response and later replaced
    /// only by server responses and notifications.
    /// </summary>
    bool bCinema = true;
    /// <summary>
    /// One flag per room slot, at index memberNo - 1, telling whether the slot holds an AI member;
    /// showUser, initUISetup and UpdateAIData all branch on it.
    /// </summary>
    bool[] bAIBtn = new bool[4];

    /// <summary>
    /// Pending-request guards: they block repeated start or ready presses and also block leaving
    /// until cleared.
    /// </summary>
    bool bStartBtn = false;
    bool bReadyBtn = false;

    bool bGameStart = false;

    //대항해 팝업
    public UIScrollView ConsumeItemScrollView;
    public UIGrid ConsumeItemGrid;
    public GameObject ConsumeItemTouchObj;
    public GameObject ConsumeItemNoneLabel;
    public GameObject ConsumeItemBtnTouchUnable;

    public GameObject[] Popups;
    /// <summary>
    /// Row prefab loaded in Awake and cloned once per table consumable by createConsumeItem.
    /// </summary>
    GameObject tRaidConsumeItemList = null;
    /// <summary>
    /// True while the consumable popup is open; Update ignores Escape during that time.
    /// </summary>
    bool bSmallPopup = false;
    /// <summary>
    /// Per-currency totals of the list last passed to updateConsumeItemFinance.
    /// selectConsumeItemBtn adds a candidate's price to these to test whether it is affordable.
    /// </summary>
    long sumGold = 0;
    long sumDia = 0;
    long sumRuby = 0;
    /// <summary>
    /// Working selection inside the popup. ManagerCS.BossRaidPlayerConsumeItemList holds the list
    /// confirmed by a successful purchase.
    /// </summary>
    List<ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo> ConsumeItemList = new List<ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo>();

    BossRaidChatUI BossRaidChatUIScript;

    /// <summary>
    /// The room state is reset to WAIT first, because every Select handler, activeCinema and
    /// ActiveAIBtn return early once it is START.
    /// </summary>
    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        tRaidConsumeItemList = Resmanager.Load("UI/BossRaid/ListItem/New_RaidConsumeItemList", "prefab") as GameObject;

        ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.WAIT;

        // NORMAL takes the cinema flag from the enter-room response. RESTART first rebuilds the
        // player's camp setting from the retry response's attack, defence and HP, then reads the
        // cinema flag from that response.
        switch (ManagerCS.instance._BossRaidEnterRoomResponseType)
        {
            case ManagerCS.BossRaidEnterRoomResponseType.NORMAL:
                bCinema = NetworkCS.MOStorage.Values.EnterRoomResponse.bMovieOnOff;
                break;
            case ManagerCS.BossRaidEnterRoomResponseType.RESTART:
                ManagerCS.instance.SetBossRaidPlayerRaidCampSettingData(NetworkCS.UserNickName, ApplicationData.ClientLanguage, ManagerCS.instance.TryAgainPlay_Response.atkPW, ManagerCS.instance.TryAgainPlay_Response.defPW, ManagerCS.instance.TryAgainPlay_Response.maxHP);
                bCinema = ManagerCS.instance.TryAgainPlay_Response.bMovieOnOff;
                break;
        }

        ChatModule = Instantiate(Resmanager.Load("UI/Lobby/New_BossRaidChat", "prefab")) as GameObject;
        // Unity appends "(Clone)" to instantiated objects; removing it keeps the prefab's own
        // name.
        ChatModule.name = ChatModule.name.Replace("(Clone)", string.Empty);
        ChatModule.transform.parent = Anchor.transform;
        ChatModule.transform.localPosition = Vector3.zero;
        ChatModule.transform.localScale = Vector3.one;
        BossRaidChatUIScript = ChatModule.GetComponent<BossRaidChatUI>();

        // The cinema preference is stored as bool.ToString text ("True" or "False"). It is written
        // here only when nothing is stored yet, so an earlier choice survives and initUISetup can
        // later push it to the server for a host.
        string saveData = PlayerPrefs.GetString("BossRaidCinema");
        if (string.IsNullOrEmpty(saveData))
        {
            PlayerPrefs.SetString("BossRaidCinema", bCinema.ToString());
        }

        // Plays the toggle tweens to match bCinema and mirrors the flag into ManagerCS.
        changeCinemaOnOff();
    }
    /// <summary>
    /// init runs before CheckAIUnit, so the player's own slot and any restart members are drawn
    /// first. SetBackBtn rebinds the back button one frame later.
    /// </summary>
    void Start()
    {
        init();
        CheckAIUnit();

        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// For NORMAL entry, each AI player in the enter response marks its slot, and UpdateAIData
    /// builds a slot user for it from the AI tables. For RESTART, AI users already in the room list
    /// only mark their slot and replay the toggle tween.
    /// </summary>
    public void CheckAIUnit()
    {
        switch (ManagerCS.instance._BossRaidEnterRoomResponseType)
        {
            case ManagerCS.BossRaidEnterRoomResponseType.NORMAL:
                if (NetworkCS.MOStorage.Values.EnterRoomResponse != null)
                {
                    for (int idx = 0; idx < NetworkCS.MOStorage.Values.EnterRoomResponse.aIPlayers.Count; idx++)
                    {
                        bAIBtn[NetworkCS.MOStorage.Values.EnterRoomResponse.aIPlayers[idx].memberNo - 1] = true;
                        UpdateAIData(NetworkCS.MOStorage.Values.EnterRoomResponse.aIPlayers[idx].memberNo, NetworkCS.MOStorage.Values.EnterRoomResponse.aIPlayers[idx].ai_teamidx);
                    }
                }
                break;
            case ManagerCS.BossRaidEnterRoomResponseType.RESTART:
                for (int idx = 0; idx < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; idx++)
                {
                    if (ManagerCS.instance.GetBossRaidRoom().UserDataList[idx].bAIUnit)
                    {
                        bAIBtn[ManagerCS.instance.GetBossRaidRoom().UserDataList[idx].roomslot - 1] = true;
                        // Passes the zero-based slot. Slot 0 takes changeAIBtnOnOff's all-slots
                        // branch, so an AI in the first slot refreshes every toggle.
                        changeAIBtnOnOff(ManagerCS.instance.GetBossRaidRoom().UserDataList[idx].roomslot - 1);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Quitting attempts a leave request, subject to the same guards as the exit button.
    /// </summary>
    void OnApplicationQuit()
    {
        SelectExitLeavePartyBtn();
    }

    /// <summary>
    /// One button serves both roles. The host sends StartInLobby only when every member is ready
    /// and no start is pending. A member sends ReadyInLobby and locks the button for the ready
    /// cooldown. Nothing happens once the room is in START.
    /// </summary>
    public void SelectGameStartBtn()
    {
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;

        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (user.bMaster == true)
        {
            if (bStartBtn == true)
                return;
            // Example: if one member is not ready, the host gets a popup and bStartBtn stays
            // false, so the button can be pressed again.
            if(ManagerCS.instance.CheckBossRaidUserAllReady() == true)
            {
                bStartBtn = true;
                NetworkCS.MOServer.StartInLobby();
            }
            else
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 174), null, null, new Vector3(), 3f);
                return;
            }
        }
        else
        {
            if (bReadyBtn == true)
                return;
            // The coroutine runs synchronously up to its first yield, so bReadyBtn and the start
            // blocker are already set when ReadyInLobby is sent.
            StartCoroutine(CoroutineReadyInLobby(user.accidx, (float)ServerCommon.GameConstraints.BossRaid_PartyRoomReadyActiveSec));
            NetworkCS.MOServer.ReadyInLobby();
        }
    }

    /// <summary>
    /// Leaving is refused while a start or ready request is pending, once the raid is starting,
    /// when the player has no room entry, or while the player is marked ready. When the UI
    /// controller reports the chat escape flag, this call only clears that flag and does not leave.
    /// </summary>
    public void SelectExitLeavePartyBtn()
    {
        if (bStartBtn == true || bReadyBtn == true)
            return;
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;
        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (user == null)
            return;
        if (user.bReady == true)
            return;

        if (_uiController != null && _uiController.GetChatUIEscapeFlag())
        {
            _uiController.SetChatUIEscapeFlag(false);
            return;
        }
        NetworkCS.MOServer.LeaveRoom();
    }

    /// <summary>
    /// The target's accidx is the name of the slot two levels above the pressed button (slot, join,
    /// kickout), which showUser sets to the member's accidx. The kick is sent only from the
    /// confirmation popup's OK callback.
    /// </summary>
    public void SelectKickPlayerBtn()
    {
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;
        string strAccidx = UIButton.current.transform.parent.parent.name;
        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(long.Parse(strAccidx));

        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 163, user.nickname) ,()=>
        {
            NetworkCS.MOServer.KickPlayerInParty(strAccidx);
        }, null, new Vector3(), 3f);
    }

    /// <summary>
    /// Shows the slot's join/ing marker and blocks the start button for _waittime seconds.
    /// bReadyBtn stays set during that time, so further presses and leaving are ignored. A failed
    /// ready response clears bReadyBtn sooner, but the marker and blocker stay until the wait ends.
    /// </summary>
    IEnumerator CoroutineReadyInLobby(long _accidx, float _waittime)
    {
        GameObject obj = GetUserObject(_accidx);
        bReadyBtn = true;
        obj.transform.FindChild("join/ing").gameObject.SetActive(true);
        StartTouchUnable.SetActive(true);

        yield return new WaitForSeconds(_waittime);
        bReadyBtn = false;
        obj.transform.FindChild("join/ing").gameObject.SetActive(false);
        StartTouchUnable.SetActive(false);
    }

    /// <summary>
    /// Requests the opposite of the current state. The local flag changes only when the server
    /// replies.
    /// </summary>
    public void SelectCinemaOnOffBtn()
    {
        activeCinema(!bCinema);
    }

    /// <summary>
    /// Host-only. It sends the requested state and shows the busy overlay for
    /// BossRaid_PartyRoomCinemaActiveSec seconds. Asking for the current state, or acting after
    /// START, does nothing. bCinema is not changed here; the response or notification sets it.
    /// </summary>
    void activeCinema(bool _bCinema)
    {
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;
        if (_bCinema == bCinema)
            return;

        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (user == null)
            return;
        if (user.bMaster == false)
            return;

        MOConnection.instance.CenemaMovieOnOff(user.accidx, _bCinema);
        StartCoroutine(CoroutineCinemaBtn(user.accidx, (float)ServerCommon.GameConstraints.BossRaid_PartyRoomCinemaActiveSec));
    }

    public void SelectAIOnOffBtn()
    {
        // The trigger's parent is named with a 1-based slot number, so bAIBtn is read at memberNo
        // - 1.
        int memberNo = int.Parse(UIEventTrigger.current.transform.parent.name);
        ActiveAIBtn(memberNo, !bAIBtn[memberNo - 1]);
    }

    /// <summary>
    /// Follows the same host-only and no-op-on-same-state rules as activeCinema. The server gets
    /// the 1-based slot, while the busy overlay uses the 0-based index. The cooldown length is the
    /// cinema constant.
    /// </summary>
    void ActiveAIBtn(int _SelectIdx, bool _bAIBtn)
    {
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;
        if (_bAIBtn == bAIBtn[_SelectIdx - 1])
            return;

        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (user == null)
            return;
        if (user.bMaster == false)
            return;

        MOConnection.instance.SetAIOnOff(user.accidx, _SelectIdx, _bAIBtn);
        StartCoroutine(CoroutineAIBtn(_SelectIdx - 1, (float)ServerCommon.GameConstraints.BossRaid_PartyRoomCinemaActiveSec));
    }

    /// <summary>
    /// Shows one AI toggle's busy overlay for the given wait, indexed from zero.
    /// </summary>
    IEnumerator CoroutineAIBtn(int _SelectIdx, float _waittime)
    {
        AIBtnTouchIng[_SelectIdx].SetActive(true);
        yield return new WaitForSeconds(_waittime);
        AIBtnTouchIng[_SelectIdx].SetActive(false);
    }

    /// <summary>
    /// Shows the cinema busy overlay for the given wait.
    /// </summary>
    IEnumerator CoroutineCinemaBtn(long _accidx, float _waittime)
    {
        CinemaTouchIng.SetActive(true);
        yield return new WaitForSeconds(_waittime);
        CinemaTouchIng.SetActive(false);
    }

    /// <summary>
    /// Forward tweens show the on state and reverse tweens the off state. This runs from Awake and
    /// whenever bCinema changes, and it always mirrors the flag into ManagerCS.
    /// </summary>
    void changeCinemaOnOff()
    {
        
        if (bCinema == true)
        {
            CinemaPos.PlayForward();
            CinemaOn.PlayForward();
            CinemaOff.PlayForward();
        }
        else
        {
            CinemaPos.PlayReverse();
            CinemaOn.PlayReverse();
            CinemaOff.PlayReverse();
        }
        ManagerCS.instance.SetBossRaidRoomCinema(bCinema);
    }

    /// <summary>
    /// 레이드 파티 에이아이 on off UI변경
    /// if (_SelctIdx <= 0 ) : 전체 UI변경
    /// else : 선택된 캐릭터만 UI 변경
    /// </summary>
    /// <param name="_SelectIdx"></param>
    void changeAIBtnOnOff(int _SelectIdx)
    {
        // Index 0 is both the first slot and the all-slots trigger, so a caller passing slot 0
        // refreshes every toggle. An index from 1 to 3 animates only that slot.
        if (_SelectIdx <= 0)
        {
            for (int idx = 0; idx < bAIBtn.Length; idx++)
            {
                if (bAIBtn[idx])
                {
                    AIBtnPos[idx].PlayForward();
                    AIBtnOn[idx].PlayForward();
                    AIBtnOff[idx].PlayForward();
                }
                else
                {
                    AIBtnPos[idx].PlayReverse();
                    AIBtnOn[idx].PlayReverse();
                    AIBtnOff[idx].PlayReverse();
                }
                // ManagerCS gets one call per slot in slot order, so its final call carries the
                // last slot's flag.
                ManagerCS.instance.SetBossRaidAI(bAIBtn[idx]);
            }
        }
        else
        {
            if (bAIBtn[_SelectIdx])
            {
                AIBtnPos[_SelectIdx].PlayForward();
                AIBtnOn[_SelectIdx].PlayForward();
                AIBtnOff[_SelectIdx].PlayForward();
            }
            else
            {
                AIBtnPos[_SelectIdx].PlayReverse();
                AIBtnOn[_SelectIdx].PlayReverse();
                AIBtnOff[_SelectIdx].PlayReverse();
            }
            ManagerCS.instance.SetBossRaidAI(bAIBtn[_SelectIdx]);
        }
    }


    /// <summary>
    /// 대항해 아이템 선택 튜토리얼용 팝업창 표시 버튼
    /// </summary>
    public void SelectOpenConsumeItemPopupBtn()
    {
        bSmallPopup = true;
        Popups[(int)ePopupState.ConsumeItem].SetActive(true);
        // Rows are rebuilt from the table on every open and destroyed on close by
        // deleteConsumeItem.
        createConsumeItem();
    }

    /// <summary>
    /// 대항해 아이템 선택 튜토리얼용 팝업창 닫기 버튼
    /// </summary>
    public void SelectCloseConsumeItemPopupBtn()
    {
        bSmallPopup = false;
        // deleteConsumeItem resets the spend preview to the confirmed list, so selections that
        // were not bought drop out of the shown totals.
        deleteConsumeItem();
        Popups[(int)ePopupState.ConsumeItem].SetActive(false);
    }

    /// <summary>
    /// 대항해 아이템 선택 튜토리얼용 팝업창 구매 버튼
    /// </summary>
    public void SelectBuyConsumeItemBtn()
    {
        // Sends every item in the working selection, including ones already confirmed, since that
        // list was seeded from the confirmed list. The result arrives in Update as
        // bBuySelectedItemResponse, which either commits the selection or rolls it back.
        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (user == null)
            return;
        List<int> itemList = new List<int>();
        for (int idx = 0; idx < ConsumeItemList.Count; idx++)
        {
            itemList.Add(ConsumeItemList[idx].itemidx);
        }
        MOConnection.instance.BuySelectedItemRequest(user.accidx, itemList);
    }

    #region consumeItem

    /// <summary>
    /// Seeds the working selection from the confirmed list, then adds one row per table consumable.
    /// Each row is named by its itemidx so selectConsumeItemBtn can parse it back. Confirmed rows
    /// get their select marker, and the detail panel ends up showing the last confirmed row in
    /// table order.
    /// </summary>
    void createConsumeItem()
    {
        //유저가 예전에 선택한 아이템 셋팅
        ConsumeItemList.Clear();
        for (int idx = 0; idx < ManagerCS.instance.BossRaidPlayerConsumeItemList.Count; idx++)
        {
            ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _data = ManagerCS.instance.BossRaidPlayerConsumeItemList[idx];
            ConsumeItemList.Add(_data);
        }

        GameObject refList = null;

        ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _info = null;
        ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _sInfo = null;
        string smallName = string.Empty;
        for (int idx = 0; idx < TableManagerCS.instance.BossRaidBaseTable.consumeItems.Count; idx++)
        {
            _info = TableManagerCS.instance.BossRaidBaseTable.consumeItems[idx];
            //리스트 아이템 생성
            refList = NGUITools.AddChild(ConsumeItemGrid.gameObject, tRaidConsumeItemList);
            refList.name = _info.itemidx.ToString();
            refList.transform.FindChild("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _info.g_index);
            refList.transform.FindChild("name").GetComponent<UILabel>().text = _info.name;
            // Clearing first means the row's click list ends up holding only selectConsumeItemBtn.
            refList.transform.GetComponent<UIEventTrigger>().onClick.Clear();
            EventDelegate.Set(refList.transform.GetComponent<UIEventTrigger>().onClick, selectConsumeItemBtn);

            //유저아이템이 있는지 확인
            _sInfo = ManagerCS.instance.BossRaidPlayerConsumeItemList.Find(row => row.itemidx == _info.itemidx);
            //아이템설정
            if (_sInfo != null)
            {
                ConsumeItemTouchObj.transform.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.BossRaidBaseTable.GetComsumeItemExplain(_sInfo.itemidx);
                ConsumeItemTouchObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_sInfo.SpendType);
                ConsumeItemTouchObj.transform.FindChild("gold").GetComponent<UILabel>().text = ((long)_sInfo.v1).ToString("#,##0");
                refList.transform.FindChild("select").gameObject.SetActive(true);
            }
        }
        // With no confirmed items, the detail panel is moved out of view and the empty label is
        // shown.
        if (ManagerCS.instance.BossRaidPlayerConsumeItemList.Count <= 0)
        {
            setActive(ConsumeItemTouchObj, false);
            setActive(ConsumeItemNoneLabel, true);
        }
        else
        {
            setActive(ConsumeItemTouchObj, true);
            setActive(ConsumeItemNoneLabel, false);
        }
        // The grid and scroll view are reset only after all rows exist, so the layout covers the
        // full list.
        ConsumeItemGrid.Reposition();
        ConsumeItemScrollView.ResetPosition();
    }

    /// <summary>
    /// Counting down from childCount keeps each GetChild index in range, whether or not a destroyed
    /// child leaves the hierarchy at once.
    /// </summary>
    void deleteConsumeItem()
    {
        //팝업창 닫을때 현재 선택되어 있는 대항해 아이템 갯수와 재화가 차감되어야 하므로 해당 재화 갯수를 뺀다.
        updateConsumeItemFinance(ManagerCS.instance.BossRaidPlayerConsumeItemList);

        for (int idx = ConsumeItemGrid.transform.childCount; idx > 0; idx--)
        {
            NGUITools.Destroy(ConsumeItemGrid.transform.GetChild(idx - 1).gameObject);
        }
    }

    /// <summary>
    /// The row name is the item's itemidx. A selected row is deselected and removed from the
    /// working list. Otherwise the item is added only if the BossRaid_MaxTakeConsumItem cap is not
    /// reached and the player can afford it on top of what is already picked. The totals are
    /// recomputed at the end.
    /// </summary>
    void selectConsumeItemBtn()
    {
        Transform transBtn = UIEventTrigger.current.transform;
        int idx = int.Parse(transBtn.name);

        if (transBtn.FindChild("select").gameObject.activeInHierarchy)
        {
            // Deselecting always shows the empty label, even when other items remain selected.
            setActive(ConsumeItemTouchObj, false);
            setActive(ConsumeItemNoneLabel, true);
            transBtn.FindChild("select").gameObject.SetActive(false);

            ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _removedata = ConsumeItemList.Find(row => row.itemidx == idx);
            ConsumeItemList.Remove(_removedata);
        }
        else
        {
            //최대치를 넘으면 선택하지 않음
            if (ConsumeItemList.Count >= ServerCommon.GameConstraints.BossRaid_MaxTakeConsumItem)
                return;

            // The table row is looked up by the parsed itemidx, and its SpendType picks which
            // balance to check.
            ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _data = TableManagerCS.instance.BossRaidBaseTable.consumeItems.Find(row => row.itemidx == idx);
            //재화 모자랄경우 구입 안되도록 팝업처리
            string strMsg = string.Empty;
            switch (_data.SpendType)
            {
                case RewardType.Gold:
                    // Example: with 1,000 gold, 700 already counted in sumGold and an item costing
                    // 400, 700 + 400 = 1,100 exceeds the balance, so a popup appears and nothing
                    // is selected. SpendType values other than these three cases skip the check.
                    if (_uiController._FinaceObject._Finance.gold < (sumGold + _data.v1))
                    {
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 279), null, null, new Vector3(), 3f);
                        return;
                    }
                    break;
                case RewardType.Gems:
                    if (_uiController._FinaceObject._Finance.cash < (sumDia + _data.v1))
                    {
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 280), null, null, new Vector3(), 3f);
                        return;
                    }
                    break;
                case RewardType.Ruby:
                    if (_uiController._FinaceObject._Finance.ruby < (sumRuby + _data.v1))
                    {
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 95), null, null, new Vector3(), 3f);
                        return;
                    }
                    break;
            }
            setActive(ConsumeItemNoneLabel, false);
            setActive(ConsumeItemTouchObj, true);
            ConsumeItemTouchObj.transform.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.BossRaidBaseTable.GetComsumeItemExplain(idx);
            ConsumeItemTouchObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_data.SpendType);
            // The "#,##0" format groups thousands with the current culture's separator; for
            // example, 12500 becomes 12,500 where that separator is a comma.
            ConsumeItemTouchObj.transform.FindChild("gold").GetComponent<UILabel>().text = ((long)_data.v1).ToString("#,##0");
            transBtn.FindChild("select").gameObject.SetActive(true);

            ConsumeItemList.Add(_data);
        }

        //선택될때마다 선택되어 있는 대항해 아이템 갯수와 재화가 차감되어야 하므로 해당 재화 갯수를 뺀다.
        updateConsumeItemFinance(ConsumeItemList);
    }

    #endregion

    /// <summary>
    /// Order matters. Titles and default slot role icons are set first. Then setMyUserData, and for
    /// RESTART the other members, draw over those defaults. The confirmed consumable list and the
    /// cash preview are cleared last.
    /// </summary>
    void init()
    {
        // 방 타이틀
        string titleStr = string.Empty;
        // A private room's title includes its number and password, and its promotion button stays
        // disabled with a 00:00 label. A public room enables promotion immediately.
        if (ManagerCS.instance.GetBossRaidRoom().RoomDesc.bPrivateRoom == true)
        {
            titleStr = SSLocalization.Format("BossRaidUI", 164, ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx, SSLocalization.Format("BossRaidUI", 178), ManagerCS.instance.GetBossRaidRoom().RoomDesc.password);
            bPromotion = false;
            PromoTouchUnable.SetActive(true);
            PromoLabel.text = SSLocalization.Format("BossRaidUI", 60) + "\n" + SSLocalization.Format("BossRaidUI", 160, "00","00");
        }
        else
        {
            titleStr = SSLocalization.Format("BossRaidUI", 1, ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx, SSLocalization.Format("BossRaidUI", 177)); ;
            bPromotion = true;
            setPromotionEnable();
        }
        Title.text = titleStr;

        // 난이도
        string diffName = string.Empty;
        // A difficulty outside Easy, Normal and Hard leaves the name empty.
        switch ((ServerCommon.Enums.BossRaidDifficult)ManagerCS.instance.GetBossRaidRoom().RoomDesc.difficult)
        {
            case ServerCommon.Enums.BossRaidDifficult.Easy: diffName = SSLocalization.Format("BossRaidUI", 5); break;
            case ServerCommon.Enums.BossRaidDifficult.Normal: diffName = SSLocalization.Format("BossRaidUI", 6); break;
            case ServerCommon.Enums.BossRaidDifficult.Hard: diffName = SSLocalization.Format("BossRaidUI", 7); break;
        }
        Difficult.text = SSLocalization.Format("BossRaidUI", 4, diffName);

        #region UserObject 셋팅

        // 방 slot에 대한 정보
        switch ((ServerCommon.Enums.BossRaidRoomType)ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomType)
        {
            // Free-role rooms show a neutral role icon in every slot. Recommended-role rooms show
            // the table role whose memberno equals idx + 1.
            case ServerCommon.Enums.BossRaidRoomType.FreeRoleType:
                {
                    for (int idx = 0; idx < UserObject.Length; idx++)
                    {
                        UserObject[idx].transform.FindChild("role").GetComponent<UISprite>().spriteName = "default"; // free
                        UserObject[idx].transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 149);
                    }
                }
                break;
            case ServerCommon.Enums.BossRaidRoomType.RecommandRoleType:
                {
                    for (int idx = 0; idx < UserObject.Length; idx++)
                    {
                        UserObject[idx].transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 149);

                        ServerCommon.DataTables.BossRaidBaseTable.RoomInfo roleData = TableManagerCS.instance.BossRaidBaseTable.roominroles.Find(row => row.memberno == idx + 1);
                        switch (roleData.RoleType)
                        {
                            case ServerCommon.Enums.BossRaidRoleType.Tanker: UserObject[idx].transform.FindChild("role").GetComponent<UISprite>().spriteName = "tanker"; break;
                            case ServerCommon.Enums.BossRaidRoleType.Healer: UserObject[idx].transform.FindChild("role").GetComponent<UISprite>().spriteName = "healer"; break;
                            case ServerCommon.Enums.BossRaidRoleType.Dealer: UserObject[idx].transform.FindChild("role").GetComponent<UISprite>().spriteName = "dealer"; break;
                        }
                    }
                }
                break;
        }
        #endregion

        setMyUserData();

        if (ManagerCS.instance._BossRaidEnterRoomResponseType == ManagerCS.BossRaidEnterRoomResponseType.RESTART)
        {
            setPartyUserInRestartData();
        }
        //대항해 아이템 관련 셋팅
        ManagerCS.instance.BossRaidPlayerConsumeItemList.Clear();
        clearConsumeItemFinance();
    }

    /// <summary>
    /// Escape is handled first and ends the frame, so notifications and responses wait for the next
    /// one. It is ignored while the consumable popup is open, a tutorial is running, or the chat
    /// panel is enlarged.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && bSmallPopup == false)
        {
            if (TutorialManager.instance.CurrentTutorial != Tutorial.None)
                return;

            if (BossRaidChatUIScript != null && BossRaidChatUIScript._BossRaidChatState == BossRaidChatUI.BossRaidChatState.Big)
                return;

            SelectExitLeavePartyBtn();
            return;
        }

        // Handles at most one queued server notification per frame, before the responses are
        // checked.
        MOServerNotifyUpdate();

        // Each response flag is cleared before handling, so every response is processed once. A
        // good start response arms the host's entry coroutine. Otherwise bStartBtn is released so
        // start can be pressed again.
        if (NetworkCS.MOStorage.Values.bStartCombatResponse)
        {
            NetworkCS.MOStorage.Values.bStartCombatResponse = false;
            if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                bMasterStartResponse = true;
                StartCoroutine(CoroutineMOStartCombat());
            }
            else
            {
                bStartBtn = false;
            }
            // Returning here skips every other response and the start-button check for this frame.
            return;
        }

        if (NetworkCS.MOStorage.Values.bLeaveRoomResponse)
        {
            NetworkCS.MOStorage.Values.bLeaveRoomResponse = false;
            if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                SelectBackBtn();
            }
        }

        if (NetworkCS.MOStorage.Values.bReadyCombatResponse)
        {
            NetworkCS.MOStorage.Values.bReadyCombatResponse = false;
            // A result other than NONE means the ready request failed, so only the pending flag is
            // cleared. Otherwise the server's bReady is applied to the player's own slot.
            if (MOConnection.MoConnectionResultValue != (int)Result.NONE)
            {
                bReadyBtn = false;

                if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
                    return;
            }
            else if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                readyUser(NetworkCS.UserAccount.pid, NetworkCS.MOStorage.Values.ReadyCombatResponse.bReady);
            }
        }

        if (NetworkCS.MOStorage.Values.bCenemaMovieOnOffResponse)
        {
            NetworkCS.MOStorage.Values.bCenemaMovieOnOffResponse = false;
            if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                // A response that matches the current state is skipped. Otherwise the new state is
                // saved to PlayerPrefs and the tweens replay. This return also skips the AI,
                // purchase and start-button checks for the frame.
                if (bCinema == NetworkCS.MOStorage.Values.CenemaMovieOnOffResponse.bMovieOn)
                    return;
                bCinema = NetworkCS.MOStorage.Values.CenemaMovieOnOffResponse.bMovieOn;
                
                PlayerPrefs.SetString("BossRaidCinema", bCinema.ToString());

                changeCinemaOnOff();
            }
        }
        
        // AI 세트
        if (NetworkCS.MOStorage.Values.bAIPlayerCombatResponse)
        {
            NetworkCS.MOStorage.Values.bAIPlayerCombatResponse = false;
            if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                // AI 켜지고 꺼지는 데이터 관리
                bAIBtn[NetworkCS.MOStorage.Values.AIPlayerResponse.memberNo - 1] = NetworkCS.MOStorage.Values.AIPlayerResponse.bSet;
                // The slot flag is written before UpdateAIData, which uses it to decide whether to
                // add or remove the AI member.
                UpdateAIData(NetworkCS.MOStorage.Values.AIPlayerResponse.memberNo, NetworkCS.MOStorage.Values.AIPlayerResponse.ai_teamidx);
            }
        }

        //소모성 아이템 구매
        if (NetworkCS.MOStorage.Values.bBuySelectedItemResponse)
        {
            NetworkCS.MOStorage.Values.bBuySelectedItemResponse = false;
            // A failure result discards the working selection, restores the preview totals from
            // the confirmed list, closes the popup and shows the server's error text.
            if (MOConnection.MoConnectionResultValue != (int)Result.NONE)
            {
                ConsumeItemList.Clear();
                updateConsumeItemFinance(ManagerCS.instance.BossRaidPlayerConsumeItemList);

                SelectCloseConsumeItemPopupBtn();
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(MOConnection.MoConnectionResultValue), null, null, new Vector3(), 3f);
            }
            else if (MOConnection.CheckMoConnectionNetworkError() == true)
            {
                // On success, the working selection replaces the confirmed list in ManagerCS item
                // by item before the preview totals are recomputed.
                ManagerCS.instance.BossRaidPlayerConsumeItemList.Clear();
                for (int idx = 0; idx < ConsumeItemList.Count; idx++)
                {
                    ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo _data = ConsumeItemList[idx];
                    ManagerCS.instance.BossRaidPlayerConsumeItemList.Add(_data);
                }
                updateConsumeItemFinance(ManagerCS.instance.BossRaidPlayerConsumeItemList);
                SelectCloseConsumeItemPopupBtn();
            }
        }
        
        // 시작 버튼 체크 (준비 상태)
        // 마스터는 준비 상태가 될 때마다 시작 가능한지 체크
        BossRaidUser user  = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        // For the host, the start button blocker follows CheckBossRaidUserAllReady every frame.
        // SetActive is called only when the state actually differs.
        if (user!= null && user.bMaster == true)
        {
            // 다른 유저들 체크
            if (ManagerCS.instance.CheckBossRaidUserAllReady() == false)
            {
                if (StartTouchUnable.activeInHierarchy == false)
                {
                    StartTouchUnable.SetActive(true);
                }
            }
            else
            {
                if (StartTouchUnable.activeInHierarchy == true)
                {
                    StartTouchUnable.SetActive(false);
                }
            }
        }
    }
    
    #region Finance
    
    /// <summary>
    /// 대항해 입장하기전 소모품 구입을 위한 재화 초기화 셋팅
    /// </summary>
    void clearConsumeItemFinance()
    {
        _uiController._FinaceObject.ResetCashText();
    }

    /// <summary>
    /// 대항해 입장하기전 소모품 구입을 위한 재화 사용량 셋팅
    /// </summary>
    /// <param name="_list"></param>
    void updateConsumeItemFinance(List<ServerCommon.DataTables.BossRaidBaseTable.ConsumeItemInfo> _list)
    {
        // The sums restart from zero, so they describe exactly _list; v1 is the item's price, cast
        // to long. Example: two gold items at 300 and 500 plus a ruby item at 20 give sumGold 800,
        // sumDia 0 and sumRuby 20, which SetTempSpendGold then shows.
        sumGold  = 0;
        sumDia   = 0;
        sumRuby  = 0;
        for (int idx = 0; idx < _list.Count; idx++)
        {
            switch (_list[idx].SpendType)
            {
                case RewardType.Gold:
                    sumGold += (long)_list[idx].v1;
                    break;
                case RewardType.Gems:
                    sumDia += (long)_list[idx].v1;
                    break;
                case RewardType.Ruby:
                    sumRuby += (long)_list[idx].v1;
                    break;
            }
        }
        _uiController._FinaceObject.SetTempSpendGold(sumGold, sumDia, sumRuby); 
    }
    #endregion

    // 난입 버튼 클릭
    public void SelectPromotionBtn()
    {
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
            return;
        if (bPromotion == false)
            return;

        // Broadcasts the room number, privacy and difficulty through the chat server, then
        // disables the button for the promotion cooldown.
        NetworkCS.ChatServer.BroadCastBossRaidRoomShout(ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx, 0, ManagerCS.instance.GetBossRaidRoom().RoomDesc.bPrivateRoom, (BossRaidDifficult)ManagerCS.instance.GetBossRaidRoom().RoomDesc.difficult);
        bPromotion = false;
        setPromotionEnable();
    }


    // 난입 버튼 클릭 후 체크 타임
    void setPromotionEnable()
    {
        // The enabled state shows a 00:00 label. The disabled state starts a countdown that
        // re-enables the button.
        if (bPromotion == true)
        {
            PromoTouchUnable.SetActive(false);
            PromoLabel.text = SSLocalization.Format("BossRaidUI", 60) + "\n" + SSLocalization.Format("BossRaidUI", 160, "00", "00");
        }
        else
        {
            PromoTouchUnable.SetActive(true);
            StartCoroutine(CoroutinePromotionTime((float)ServerCommon.GameConstraints.BossRaid_PartyRoomPromoTimeSec));
        }
    }

    /// <summary>
    /// nTime adds one second and truncates. A 30-second wait therefore shows 00:30 on the first
    /// frame and reaches 0 only after more than 30 seconds have passed. TimeSpan splits the value
    /// into minutes and seconds, so 90 becomes 01:30. When the countdown ends, bPromotion is set
    /// and setPromotionEnable re-enables the button.
    /// </summary>
    IEnumerator CoroutinePromotionTime(float _waittime)
    {
        float fTickTime = 0;
        bool bStart = false;
        while (!bStart)
        {
            fTickTime += Time.deltaTime;
            int nTime = (int)(_waittime + 1 - fTickTime);
            System.TimeSpan time = new System.TimeSpan(0, 0, nTime);
            PromoLabel.text = SSLocalization.Format("BossRaidUI", 60) + "\n" + SSLocalization.Format("BossRaidUI", 160, time.Minutes.ToString("00"), time.Seconds.ToString("00"));                       
            if (nTime <= 0)
            {
                bStart = true;
                break;
            }
            yield return null;
        }
        bPromotion = true;
        setPromotionEnable();
    }

    /// <summary>
    /// Closes chat and the consumable popup, shows the entry panel and switches the room to START,
    /// which makes every button handler return early. All members are set to WaitLoading before the
    /// countdown starts.
    /// </summary>
    void enterBossRaidInGame()
    {
        _uiController.ChatModule.GetComponent<ChatUI>().CloseBtn();
        closeSmallPopup();

        EnterPanel.SetActive(true);
        setActive(EnterReadyObj, true);
        setActive(EnterStartObj, false);
        ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.START;
        for (int i = 0; i < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; ++i)
        {
            ManagerCS.instance.GetBossRaidRoom().UserDataList[i].playerState = ServerCommon.Enums.PlayerState.WaitLoading;
        }

        StartCoroutine(CoroutineEnterBossRaidInGame((float)ServerCommon.GameConstraints.BossRaid_EnterInGameWaitTimeSec));
    }
    /// <summary>
    /// The label shows (int)(_waittime + 1 - elapsed). With 3 seconds it reads 3, 2, 1 and then 0
    /// during the last second, when the ready object gives way to the start object. The loop ends
    /// once the value drops to zero or below.
    /// </summary>
    IEnumerator CoroutineEnterBossRaidInGame(float _waittime)
    {
        float fTickTime = 0;
        bool bStart = false;
        while (!bStart)
        {
            fTickTime += Time.deltaTime;
            float fTime = _waittime + 1 - fTickTime;

            if (fTime <= 0)
            {
                bStart = true;
                break;
            }else
            {
                if(fTime < 1)
                {
                    setActive(EnterReadyObj, false);
                    setActive(EnterStartObj, true);
                    yield return null;
                }
            }
            EnterInGameTimeLabel.text = SSLocalization.Format("BossRaidUI", 67, (int)fTime);
            yield return null;
            
        }

        // After the countdown, in-game state is initialised and the character list is read from
        // the JSON stored with the StartCombatNotification. The map is then chosen by boss type
        // and room difficulty and loaded.
        ManagerCS.instance.InitInGameSetting(GAME_TYPE.MODUNGEON_GAME_TYPE);

        var sc = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.RoomContents.BossRaid.DataClass.StartCombatNotificationData>(NetworkCS.MOStorage.Values.StartCombatNotification.gameDatasJSON); // 게임 시작 패킷
        ManagerCS.instance.Recv_MoDungeonInfo(sc.characterList);

        string mapName = TableManagerCS.instance.BossRaidSeasonTable.FindMapInfo(ManagerCS.instance.GetBossRaidBossType(), (BossRaidDifficult)ManagerCS.instance.GetBossRaidRoom().RoomDesc.difficult);
        StartCoroutine(ManagerCS.instance.CorutineLoadLevel(mapName));
    }

    /// <summary>
    /// 파티에서 쫓겨났을 때.
    /// </summary>
    void exitKickParty()
    {
        // Drops the party-room connection state before leaving the screen.
        NetworkCS.MOServer.DisconnectState();
        SelectBackBtn();
    }

    /// <summary>
    /// NORMAL builds the player's own entry only when ManagerCS has none, combining cached profile
    /// data from the UI controller with the enter-room response. RESTART expects an existing entry
    /// and refreshes it from the retry response. Both paths end by drawing the slot.
    /// </summary>
    void setMyUserData()
    {
        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        switch (ManagerCS.instance._BossRaidEnterRoomResponseType)
        {
            case ManagerCS.BossRaidEnterRoomResponseType.NORMAL:
                if (user == null)
                {
                    user = new BossRaidUser();
                    user.playerState = PlayerState.WaitCamp;
                    user.accidx = _uiController.BossRaidUIUserData.accidx;
                    user.roomslot = NetworkCS.MOStorage.Values.EnterRoomResponse.memberNo;
                    user.bMaster = NetworkCS.MOStorage.Values.EnterRoomResponse.bMaster;
                    user.bReady = false;
                    user.nickname = _uiController.BossRaidUIUserData.nickname;
                    user.level = _uiController.BossRaidUIUserData.level;
                    user.roleType = (BossRaidRoleType)NetworkCS.MOStorage.Values.EnterRoomResponse.roleType;
                    user.roleLevel = _uiController.BossRaidUIUserData.roleLevel;
                    user.roleExp = _uiController.BossRaidUIUserData.roleExp;
                    user.heroIdx = NetworkCS.MOStorage.Values.EnterRoomResponse.leaderidx;
                    user.costidx = NetworkCS.MOStorage.Values.EnterRoomResponse.costidx;
                    user.atkPW = NetworkCS.MOStorage.Values.EnterRoomResponse.atkPW;
                    user.defPW = NetworkCS.MOStorage.Values.EnterRoomResponse.defPW;
                    user.maxHP = NetworkCS.MOStorage.Values.EnterRoomResponse.maxHP;
                    user.raidActiveSkillList = _uiController.BossRaidUIUserData.raidActiveSkillList;
                    user.raidPassiveSkillList = _uiController.BossRaidUIUserData.raidPassiveSkillList;
                    addUser(user);
                }
                break;
            case ManagerCS.BossRaidEnterRoomResponseType.RESTART:
                user.roomslot = ManagerCS.instance.TryAgainPlay_Response.memberNo;
                user.playerState = PlayerState.WaitCamp;
                user.bMaster = ManagerCS.instance.TryAgainPlay_Response.bMaster;
                user.bReady = false;
                user.roleType = (BossRaidRoleType)ManagerCS.instance.TryAgainPlay_Response.roleType;
                user.roleLevel = ManagerCS.instance.TryAgainPlay_Response.rolelv;
                user.heroIdx = ManagerCS.instance.TryAgainPlay_Response.leaderidx;
                user.costidx = ManagerCS.instance.TryAgainPlay_Response.costidx;
                user.atkPW = ManagerCS.instance.TryAgainPlay_Response.atkPW;
                user.defPW = ManagerCS.instance.TryAgainPlay_Response.defPW;
                user.maxHP = ManagerCS.instance.TryAgainPlay_Response.maxHP;
                showUser(user);
                break;
        }
    }

    void setPartyUserInRestartData()
    {
        // Draws every other member from the room list after a retry. Each member's AI flag is
        // copied into bAIBtn first, because showUser branches on it.
        BossRaidUser user  = null;
        // 초대 유저 리스트
        for (int idx = 0; idx < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; idx++)
        {
            user = ManagerCS.instance.GetBossRaidRoom().UserDataList[idx];
            if (user.accidx == NetworkCS.UserAccount.pid)
                continue;
            if (user != null)
            {
                bAIBtn[user.roomslot - 1] = user.bAIUnit;
                showUser(user);
            }
        }
    }

    /// <summary>
    /// 유저 데이터의 accidx를 받아서 해당 파티 슬롯을 반환
    /// </summary>
    GameObject GetUserObject(long _accidx)
    {
        // Slot names are parsed as numbers. showUser leaves AI slots unrenamed, and AI users take
        // their slot number as accidx, so the same lookup finds both humans and AI members.
        // Returns null when no slot matches.
        for (int i = 0; i < UserObject.Length; i++)
        {
            if (UserObject[i] != null && long.Parse(UserObject[i].name) == _accidx)
                return UserObject[i];
        }

        return null;
    }

    /// <summary>
    /// Fills slot roomslot - 1 from the user: photo, grade-coloured frame, role icon, level, ready
    /// and leader markers, and a wait marker for humans at WaitLoading or later. It ends with
    /// initUISetup so the kick, start and exit controls follow the new state.
    /// </summary>
    void showUser(BossRaidUser _user)
    {
        GameObject objUser = UserObject[_user.roomslot - 1];

        objUser.transform.FindChild("empty").gameObject.SetActive(false);
        objUser.transform.FindChild("join").gameObject.SetActive(true);

        string heroIcon = ManagerCS.instance.GetHeroCostumeIcon(_user.heroIdx, _user.costidx, 0);
        objUser.transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, heroIcon);
        objUser.transform.FindChild("photo/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(_user.heroIdx));

        objUser.transform.FindChild("join/name").GetComponent<UILabel>().text = _user.nickname;

        switch (_user.roleType)
        {
            case BossRaidRoleType.Tanker: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "tanker"; break;
            case BossRaidRoleType.Healer: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "healer"; break;
            case BossRaidRoleType.Dealer: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "dealer"; break;
        }
        objUser.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 107, _user.roleLevel);

        if (_user.bReady == true)
            objUser.transform.FindChild("join/ready").gameObject.SetActive(true);
        else
            objUser.transform.FindChild("join/ready").gameObject.SetActive(false);

        if (_user.bMaster == true)
            objUser.transform.FindChild("join/leader").gameObject.SetActive(true);
        else
            objUser.transform.FindChild("join/leader").gameObject.SetActive(false);

        //유저상태 설정
        if (_user.bAIUnit == false)
        {
            if (_user.playerState >= PlayerState.WaitLoading)
                objUser.transform.FindChild("wait").gameObject.SetActive(true);
            else
                objUser.transform.FindChild("wait").gameObject.SetActive(false);
        }

        //AIbtn setting
        if (bAIBtn[_user.roomslot - 1] == false)
        {
            // A human slot hides its AI toggle and takes the member's accidx as its name, for
            // kicking and lookup. It also shows a level-prefixed name, the stats and a kick
            // handler.
            AIBtnPos[_user.roomslot - 1].transform.parent.gameObject.SetActive(false);
            objUser.name = _user.accidx.ToString();
            objUser.transform.FindChild("join/name").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 151, _user.level, _user.nickname);
            objUser.transform.FindChild("join/setting").gameObject.SetActive(true);
            objUser.transform.FindChild("join/setting/atk_value").GetComponent<UILabel>().text = _user.atkPW.ToString();
            objUser.transform.FindChild("join/setting/def_value").GetComponent<UILabel>().text = _user.defPW.ToString();
            objUser.transform.FindChild("join/setting/str_value").GetComponent<UILabel>().text = _user.maxHP.ToString();

            objUser.transform.FindChild("join/kickout").GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(objUser.transform.FindChild("join/kickout").GetComponent<UIButton>().onClick, SelectKickPlayerBtn);
        }
        else
        {
            // An AI slot shows a fixed AI label instead of a nickname and has no stats or kick
            // handler.
            objUser.transform.FindChild("join/name").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 291, SSLocalization.Format("BossRaidUI", 290));
            objUser.transform.FindChild("join/setting").gameObject.SetActive(false);
            objUser.transform.FindChild("join/kickout").GetComponent<UIButton>().onClick.Clear();
        }
        initUISetup();
    }

    /// <summary>
    /// Registers the user only when no entry exists for its accidx, so repeated calls do not
    /// duplicate it. The slot is drawn either way.
    /// </summary>
    void addUser(BossRaidUser _user)
    {
        if ( ManagerCS.instance.GetBossRaidUserData(_user.accidx) == null)
        {
            ManagerCS.instance.AddBossRaidUserData(_user);
        }

        showUser(_user);
    }

    /// <summary>
    /// For the player's own accidx, only a kick matters: it sets the kick flag on the UI controller
    /// and leaves, while a normal self-leave changes nothing here. For other members, the slot
    /// returns to its empty look before the entry is removed. Its name is reset to the slot number
    /// and its AI toggle is shown again.
    /// </summary>
    void removeUser(long _accidx, bool _bKick)// bool _bKick : 추방버튼으로 추방했는지 체크
    {
        if (_accidx == NetworkCS.UserAccount.pid)
        {
            if (_bKick == true)
            {
                //내가 추방 당했을때
                _uiController.bBossRaidKicked = true;
                exitKickParty();
            }

            return;
        }
        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(_accidx);
        if (user == null)
        {
            return;
        }

        GameObject objUser = GetUserObject(_accidx); // 슬롯 게임오브젝트
        if (objUser == null)
            return;

        objUser.name = user.roomslot.ToString();
        AIBtnPos[user.roomslot - 1].transform.parent.gameObject.SetActive(true);
        objUser.transform.FindChild("empty").gameObject.SetActive(true);
        objUser.transform.FindChild("join").gameObject.SetActive(false);
        objUser.transform.FindChild("join/leader").gameObject.SetActive(false);
        objUser.transform.FindChild("join/kickout").gameObject.SetActive(false);
        objUser.transform.FindChild("wait").gameObject.SetActive(false);
        // Slot role icons are restored with the same room-type rule that init uses.
        objUser.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 149);

        // 방 slot에 대한 정보
        switch ((ServerCommon.Enums.BossRaidRoomType)ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomType)
        {
            case ServerCommon.Enums.BossRaidRoomType.FreeRoleType:
                {
                    objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "default"; // free
                }
                break;
            case ServerCommon.Enums.BossRaidRoomType.RecommandRoleType:
                {
                    ServerCommon.DataTables.BossRaidBaseTable.RoomInfo roleData = TableManagerCS.instance.BossRaidBaseTable.roominroles.Find(row => row.memberno == user.roomslot);
                    switch (roleData.RoleType)
                    {
                        case ServerCommon.Enums.BossRaidRoleType.Tanker: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "tanker"; break;
                        case ServerCommon.Enums.BossRaidRoleType.Healer: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "healer"; break;
                        case ServerCommon.Enums.BossRaidRoleType.Dealer: objUser.transform.FindChild("role").GetComponent<UISprite>().spriteName = "dealer"; break;
                    }
                }
                break;
        }

        objUser.transform.FindChild("photo").GetComponent<IconLoad>().ReleaseTexture();
        objUser.transform.FindChild("photo/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

        ManagerCS.instance.RemoveBossRaidUserData(_accidx);
    }

    /// <summary>
    /// Ignored when the accidx has no slot or no entry. Otherwise it stores the flag, toggles the
    /// ready marker and refreshes the controls.
    /// </summary>
    void readyUser(long _accidx, bool _ready)
    {
        GameObject objUser = GetUserObject(_accidx);
        if (objUser == null)
            return;

        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(_accidx);
        if (user == null)
            return;

        user.bReady = _ready;
        if (user.bReady == true)
            objUser.transform.FindChild("join/ready").gameObject.SetActive(true);
        else
            objUser.transform.FindChild("join/ready").gameObject.SetActive(false);

        initUISetup();
    }

    /// <summary>
    /// A new host loses its ready state. The local start and ready guards are cleared so the start
    /// button works for whoever holds it now.
    /// </summary>
    void masterUser(long _accidx)
    {
        GameObject objUser = GetUserObject(_accidx);
        if (objUser == null)
            return;

        objUser.transform.FindChild("join/leader").gameObject.SetActive(true);

        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(_accidx);
        if (user == null)
            return;

        user.bMaster = true;
        if (user.bReady == true)
        {
            user.bReady = false;
            readyUser(user.accidx, user.bReady);
        }

        bStartBtn = false;
        bReadyBtn = false;
        initUISetup();
    }

    /// <summary>
    /// Recomputes the controls from the player's own role. The host gets kick buttons on human
    /// slots, the host start and exit labels, and working consumable and cinema buttons. A member
    /// gets no kick buttons and a locked cinema toggle, and while ready can neither leave nor open
    /// the shop.
    /// </summary>
    void initUISetup()
    {
        BossRaidUser myUser = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid);
        if (myUser == null)
            return;

        GameObject refUser = GetUserObject(NetworkCS.UserAccount.pid);


        ExitTouchUnable.SetActive(false);
        if (myUser.bMaster == true)
        {
            BossRaidUser refObjUser = null;
            for (int idx = 0; idx < UserObject.Length; idx++)
            {
                // Kick stays hidden for AI slots and for members whose state is past WaitCamp.
                if (bAIBtn[idx] == false)
                {
                    UserObject[idx].transform.FindChild("join/kickout").gameObject.SetActive(true);
                    
                    refObjUser = ManagerCS.instance.GetBossRaidRoom().UserDataList.Find(row => row.accidx == long.Parse(UserObject[idx].name));
                    if (refObjUser != null && refObjUser.playerState > PlayerState.WaitCamp)
                    {
                        UserObject[idx].transform.FindChild("join/kickout").gameObject.SetActive(false);
                    }
                }
                else
                {
                    UserObject[idx].transform.FindChild("join/kickout").gameObject.SetActive(false);
                }
            }
          

            // The host's own slot never offers a kick.
            refUser.transform.FindChild("join/kickout").gameObject.SetActive(false);

            StartLabel.text = SSLocalization.Format("BossRaidUI", 150);
            ExitLabel.text = SSLocalization.Format("BossRaidUI", 61);

            ConsumeItemBtnTouchUnable.SetActive(false);
            CinemaTouchUnable.SetActive(false);

            // The host re-applies the saved cinema preference. Text other than True or False
            // counts as off, and a difference from bCinema sends a change request through
            // activeCinema.
            string saveData = PlayerPrefs.GetString("BossRaidCinema");
            bool bSave= false;
            if (string.IsNullOrEmpty(saveData) == false)
            {
                if (saveData.Equals(true.ToString())==true)
                {
                    bSave = true;
                }else if (saveData.Equals(false.ToString() )== true)
                {
                    bSave = false;
                }

                if( bCinema != bSave)
                {
                    activeCinema(bSave);
                }
            }
            
        }
        else
        {
            for (int idx = 0; idx < UserObject.Length; idx++)
            {
                UserObject[idx].transform.FindChild("join/kickout").gameObject.SetActive(false);
            }

            if (myUser.bReady == true)
            {
                ExitTouchUnable.SetActive(true);
                ConsumeItemBtnTouchUnable.SetActive(true);
                StartLabel.text = SSLocalization.Format("BossRaidUI", 161);
            }
            else
            {
                ConsumeItemBtnTouchUnable.SetActive(false);
                StartLabel.text = SSLocalization.Format("BossRaidUI", 146); 
            }
            ExitLabel.text = SSLocalization.Format("BossRaidUI", 62);
            CinemaTouchUnable.SetActive(true);
            CinemaTouchIng.SetActive(false);
        }
    }

//-------------------------------- Corountine 부분--------------------------------▼

    IEnumerator CoroutineMOStartCombat()
    {
        // The master needs both the StartCombat response and the start notification. This loop
        // ends once both flags are set, and then the game is entered once.
        while (bMasterStartResponse == false || bMasterStartNofity == false)
        {
            yield return null;
        }
        enterBossRaidInGame();
    }

//-------------------------------- Corountine 부분--------------------------------▲

//----------------------- Network Mo Server 패킷 ----------------------▼
    void MOServerNotifyUpdate() // mo 서버 패킷 매니저 
    {
        // Takes one buffered packet per call and dispatches on its type. Each case deserializes
        // the payload into its notification class before acting.
        MOProtocolData _MOpack = NetworkCS.MOServer.GetUseUINotificationBuf(); // mo 서버 에서 온 패킷 버퍼를 반환
        if (_MOpack == null) return;

     
        switch (_MOpack.type)
        {
            case RCPacketType.StartCombatNotification:
                {
                    StartCombatNotification _startRecv = new StartCombatNotification();
                    _startRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    // Members enter the raid directly when bInit is set and try to leave
                    // otherwise. The host only sets its notification flag, and
                    // CoroutineMOStartCombat enters once the start response has also arrived. The
                    // notification is stored in both cases for the JSON read after the countdown.
                    if (ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid).bMaster == false)
                    {
                        bMasterStartNofity = false;
                        if (_startRecv.bInit == true)// 들어갈 수 있는 조건들이 충족되었을 경우
                        {
                            enterBossRaidInGame();
                        }
                        else
                        {
                            SelectExitLeavePartyBtn();
                        }
                    }
                    else
                    {
                        bMasterStartNofity = true;
                    }
                    NetworkCS.MOStorage.Values.StartCombatNotification = _startRecv;

                }
                break;
            case RCPacketType.PlayerEntranceNotification:
                {
                    PlayerEntranceNotification _entranceRecv = new PlayerEntranceNotification();
                    _entranceRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    BossRaidUser _user = ManagerCS.instance.GetBossRaidUserData(_entranceRecv.who.accidx); ;

                    // An unknown accidx gets a new entry through addUser. A known one is
                    // overwritten field by field and redrawn.
                    if (_user == null)
                    {
                        _user = new BossRaidUser();
                        _user.playerState = (PlayerState)_entranceRecv.exinfo.statecode;
                        _user.accidx = _entranceRecv.who.accidx;
                        _user.roomslot = _entranceRecv.exinfo.memberNo;
                        _user.bMaster = _entranceRecv.exinfo.bMaster;
                        _user.bReady = _entranceRecv.exinfo.bReady;
                        _user.nickname = _entranceRecv.who.nickname;
                        _user.level = _entranceRecv.exinfo.userlv;
                        _user.roleType = (BossRaidRoleType)_entranceRecv.exinfo.roleType;
                        _user.roleLevel = _entranceRecv.exinfo.rolelv;
                        _user.roleExp = _entranceRecv.exinfo.roleExp;
                        _user.heroIdx = _entranceRecv.exinfo.leaderhidx;
                        _user.costidx = _entranceRecv.exinfo.costidx;
                        _user.atkPW = _entranceRecv.exinfo.atkPW;
                        _user.defPW = _entranceRecv.exinfo.defPW;
                        _user.maxHP = _entranceRecv.exinfo.maxHP;

                        addUser(_user);
                    }
                    else
                    {
                        _user.playerState = (PlayerState)_entranceRecv.exinfo.statecode;
                        _user.accidx = _entranceRecv.who.accidx;
                        _user.roomslot = _entranceRecv.exinfo.memberNo;
                        _user.bMaster = _entranceRecv.exinfo.bMaster;
                        _user.bReady = _entranceRecv.exinfo.bReady;
                        _user.nickname = _entranceRecv.who.nickname;
                        _user.level = _entranceRecv.exinfo.userlv;
                        _user.roleType = (BossRaidRoleType)_entranceRecv.exinfo.roleType;
                        _user.roleLevel = _entranceRecv.exinfo.rolelv;
                        _user.roleExp = _entranceRecv.exinfo.roleExp;
                        _user.heroIdx = _entranceRecv.exinfo.leaderhidx;
                        _user.costidx = _entranceRecv.exinfo.costidx;
                        _user.atkPW = _entranceRecv.exinfo.atkPW;
                        _user.defPW = _entranceRecv.exinfo.defPW;
                        _user.maxHP = _entranceRecv.exinfo.maxHP;

                        showUser(_user);
                    }
                }
                break;
            case RCPacketType.PlayerReadyCombatNotification:
                {
                    PlayerReadyCombatNotification _ReadyRecv = new PlayerReadyCombatNotification();
                    _ReadyRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    readyUser(_ReadyRecv.accidx, _ReadyRecv.bReady);
                }
                break;
            case RCPacketType.PlayerLeaveNotification:
                {
                    PlayerLeaveRoomNotification _entranceRecv = new PlayerLeaveRoomNotification();
                    _entranceRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    // Both branches remove the leaver; only a voluntary leave can hand the host
                    // role to entrust_accidx.
                    if (_entranceRecv.bKickPlayer == true)
                    {
                        removeUser(_entranceRecv.leave_accidx, _entranceRecv.bKickPlayer); 
                    }
                    else
                    {
                        removeUser(_entranceRecv.leave_accidx, _entranceRecv.bKickPlayer);
                        if(_entranceRecv.bChangeMaster == true)
                        {
                            masterUser(_entranceRecv.entrust_accidx);
                        }
                    }
                }
                break;
            case RCPacketType.CenemaMovieOnOffNotification:
                {
                    CenemaMovieOnOffNotification _cinemaRecv = new CenemaMovieOnOffNotification();
                    _cinemaRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    // Notifications set bCinema directly, without saving the preference.
                    bCinema = _cinemaRecv.bMovieOn;
                    changeCinemaOnOff();
                }
                break;
            case RCPacketType.SetAIPlayerNotification:
                {
                    SetAIPlayerNotification _AIRecv = new SetAIPlayerNotification();
                    _AIRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());
                    // A teamidx of zero or less turns the slot's AI off, and any positive value
                    // turns it on; for example, teamidx 5 with memberNo 2 sets bAIBtn[1].
                    if (_AIRecv.teamidx <= 0)
                        bAIBtn[_AIRecv.memberNo - 1] = false;
                    else
                        bAIBtn[_AIRecv.memberNo - 1] = true;

                    UpdateAIData(_AIRecv.memberNo, _AIRecv.teamidx);
                }
                break;

            case RCPacketType.ChangePlayerStateNotification:
                {
                    ChangePlayerStateNotification _changeRecv = new ChangePlayerStateNotification();
                    _changeRecv.DeserializeFromBytes(_MOpack.GetData(), 0, _MOpack.GetLength());

                    BossRaidUser _user = ManagerCS.instance.GetBossRaidUserData(_changeRecv.accidx);
                    if (_user != null)
                    {
                        // A state change redraws the slot, which updates the wait marker and the
                        // kick availability.
                        _user.playerState = (PlayerState)_changeRecv.statecode;
                        showUser(_user);
                    }
                }
                break;

            case RCPacketType.PossibleTryAgainPlayNotification:
                {
                    // 죽어서 다시 시작한다는 신호 처리
                    Debug.LogError("UI PossibleTryAgainPlayNotification");
                }
                break;
            
        }
    }
//----------------------- Network Mo Server 패킷 ---------------------------▲


    /// <summary>
    /// 뒤로 가기 버튼 객체 설정
    /// </summary>
    /// <returns></returns>
    IEnumerator SetBackBtn()
    {

        // Waits one frame, then replaces the shared back button's handlers with
        // SelectExitLeavePartyBtn, so the back button follows the same leave rules as Escape.
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear(); 
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectExitLeavePartyBtn)));
    }

    public void SelectBackBtn()
    {
        // Switches to the BossRaidReady screen when the previous state on the stack is
        // BossRaidWeedFarm; otherwise pops one UI state.
        if (_uiController.PreState.Peek() == UIState.BossRaidWeedFarm)
        {
            _uiController.ChangeUI2(UIState.BossRaidReady, true);
        }
        else
        {
            _uiController.PopUI();
        }
    }

    void closeSmallPopup()
    {
        SelectCloseConsumeItemPopupBtn();
    }

    /// <summary>
    /// Hides an object by moving it 10000 units back on z instead of deactivating it, and shows it
    /// by moving it forward again. The bounds make repeated calls harmless: hiding at z 0 gives
    /// -10000, a second hide is skipped because z is negative, and showing from -10000 returns to
    /// 0.
    /// </summary>
    void setActive(GameObject _obj, bool _bActive)
    {
        if(_bActive)
        {
            if (_obj.transform.localPosition.z <= -10000)
                _obj.transform.localPosition += new Vector3(0, 0, 10000);
        }
        else
        {
            if (_obj.transform.localPosition.z >= 0)
                _obj.transform.localPosition += new Vector3(0, 0, -10000);
        }
    }

    /// <summary>
    /// With the slot's AI flag on, the team matching _TeamIdx and its leader's hero row supply the
    /// AI member's role, level, hero and stats, and an existing entry is only redrawn. With the
    /// flag off, the member whose accidx equals the slot number is removed. The toggle animates in
    /// either case.
    /// </summary>
    void UpdateAIData(int _MemberNo, int _TeamIdx)
    {
        if(bAIBtn[_MemberNo - 1])
        {
            ServerCommon.DataTables.BossRaidAIHero.Teams _Raid_AI_Team = TableManagerCS.instance.BossRaidAITable.teams.Find(row => row.teamidx == _TeamIdx);
            ServerCommon.DataTables.BossRaidAIHero.Heroinfo _Raid_HeroInfo = TableManagerCS.instance.BossRaidAITable.heroinfo.Find(row => row.leader_idx == _Raid_AI_Team.leader_idx);
                
            if (_Raid_AI_Team != null && _Raid_HeroInfo != null)
            {
                // AI entries use the slot number as accidx, which is also the key for this lookup.
                // New AI members are created ready, never host.
                BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(_MemberNo);

                if (user == null)
                {
                    user = new BossRaidUser();
                    user.accidx = _MemberNo;
                    user.roomslot = _MemberNo;
                    user.playerState = PlayerState.WaitCamp;
                    user.bMaster = false;
                    user.bReady = true;
                    user.roleType = (ServerCommon.Enums.BossRaidRoleType)_Raid_AI_Team.BossRaidRoleType;
                    user.roleLevel = _Raid_AI_Team.roletypelv;
                    user.heroIdx = _Raid_HeroInfo.heroidx;

                    // 현재 캐릭터가 가진 닉네임 데이터 대신 다음 코드로 대체
                    user.nickname = SSLocalization.Format("BossRaidUI", 290);
                    user.bAIUnit = true;
                    ServerCommon.DataTables.BossRaidAIHero.Heroinfo _Raid_HeroInfo2 = TableManagerCS.instance.BossRaidAITable.heroinfo.Find(row => row.heroidx == _Raid_HeroInfo.heroidx);
                    if(_Raid_HeroInfo2 != null)
                    {
                        user.costidx = _Raid_HeroInfo2.cosidx;
                        user.atkPW = _Raid_HeroInfo2.atk;
                        user.defPW  = _Raid_HeroInfo2.def;
                        user.maxHP = _Raid_HeroInfo2.hp;
                    }
                    
                    addUser(user);
                }
                else
                {
                    showUser(user);
                }
            }
        }
        else if (bAIBtn[_MemberNo - 1] == false)
        {
            removeUser(_MemberNo, false);
        }
        // Passes the zero-based slot, so memberNo 1 gives 0 and refreshes every toggle.
        changeAIBtnOnOff(_MemberNo - 1);
    }
}
