/*
 * Drives the guild treasure hunter screen, which shows three tabbed lists of dungeon entries built
 * from one entry-mode result held on the UI controller: dungeons found for registering, dungeons
 * the player registered, and dungeons registered by the guild. Every list item is spawned from one
 * shared prefab and given callbacks back into this component for register, advertise, reward, help
 * and removal actions. Each action sends a request through NetworkCS whose callback only
 * deserializes the reply and raises a flag; Update polls those flags every frame and applies the
 * result to TreasureHuntData before rebuilding or re-sorting the affected list. Once a second
 * Update also refreshes the countdown labels, the items on the visible tab and the done marker.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Guild;
using Newtonsoft.Json;

public class GuildTreasureHunterUI : MonoBehaviour
{
    #region Constant
    #endregion

    #region Variable
    /// <summary>
    /// NGUI bold markup around a "current / maximum" counter; for example regcnt 3 with a daily
    /// maximum of 5 renders "[b]3 / 5[/b]". Used for both the registration counter and the help
    /// counter.
    /// </summary>
    private const string CountFormat = "[b]{0} / {1}[/b]";

    private UIController _uiController;

    /// <summary>
    /// Shared snapshot of the mode state (find list, own and guild registrations, counters,
    /// free-use dates). It is the same reference stored on the UI controller, so the handlers below
    /// update it in place, and a full sync replaces it.
    /// </summary>
    private GuildTreasureHunter_EnterModeResultParameter TreasureHuntData;
    /// <summary>
    /// Prefab loaded once in Init and instantiated for every row of all three lists.
    /// </summary>
    private GameObject TreasureHuntListItem;

    private TabType CurrentTab;

    private FilterType CurrentFilter;
    /// <summary>
    /// Each reply object below is written by its network callback and read in Update only while its
    /// matching flag further down is true.
    /// </summary>
    private GuildTreasureHunter_FindResultParameter ReceiveFindResultParameter;
    private GuildTreasureHunter_RegResultParameter ReceiveRegResultParameter;
    private GuildTreasureHunter_UesGuildChatResultParameter ReceiveAdvertiseResultParameter;
    private GuildTreasureHunter_TakeRewardResultParameter ReceiveTakeRewardResultParameter;
    private GuildTreasureHunter_HelpResultParameter ReceiveHelpResultParameter;

    /// <summary>
    /// Each flag is raised by a network callback and cleared by the matching receive method before
    /// it applies the reply, so every reply is handled at most once.
    /// </summary>
    private bool bReceiveFindResultParameter = false;
    private bool bReceiveRegResultParameter = false;
    private bool bReceiveAdvertiseResultParameter = false;
    private bool bReceiveTakeRewardResultParameter = false;
    private bool bReceiveHelpResultParameter = false;
    #endregion

    #region Find Dungeon Variable
    private List<GuildTreasureHunterListItem> FindDungeonList;
    public UIScrollView FindDungeonListScrollView;
    public UIGrid FindDungeonListGrid;
    public UILabel FindDungeonCountText;
    public UILabel FreRegTimeText;
    public UILabel FreFindTimeText;

    /// <summary>
    /// Recomputed from the server time each tick; true once the free registration date has passed,
    /// which lets registration skip the cost check.
    /// </summary>
    private bool bIsFreeReg;
    /// <summary>
    /// True once the free find date has passed, which lets a find request skip the cost popup and
    /// the money check.
    /// </summary>
    private bool bIsFreeFind;
    #endregion

    #region MyRegDungeon Variable
    private List<GuildTreasureHunterListItem> MyRegDungeonList;
    public UIScrollView MyRegDungeonListScrollView;
    public UIGrid MyRegDungeonListGrid;
    public GameObject NewMark;

    #endregion

    #region GuildRegDungeon Variable
    private List<GuildTreasureHunterListItem> GuildRegDungeonList;
    public UIScrollView GuildRegDungeonListScrollView;
    public UIGrid GuildRegDungeonListGrid;
    public UILabel RegDungeonCountText;
    public UILabel FilterBtnText;
    #endregion

    #region time
    TimeSpan timeSpan;
    #endregion

    /// <summary>
    /// Starts at 1 so the first Update runs the once-a-second refresh at once instead of waiting a
    /// full second.
    /// </summary>
    float UpdateTimer = 1.0f;

    /// <summary>
    /// Remember the row chosen in RegDungeonBtnDlg, because the popup confirm callback RegDungeon
    /// takes no arguments and the reply handler needs RegDungeon_idx to remove the row.
    /// </summary>
    private int RegDungeon_tidx = 0;
    private long RegDungeon_idx = 0;
    private bool bReceiveSyncData = false;


    #region Enum
    /// <summary>
    /// The integer values matter: ChangeTab converts a button's name straight to this enum, so a
    /// button named "2" selects MyRegDungeon.
    /// </summary>
    public enum TabType
    {
        None,
        FindDungeon,
        MyRegDungeon,
        GuildRegDungeon,
    }

    /// <summary>
    /// The integer value is added to a base localization key in SetFilter, so the order of members
    /// must match the order of the filter label strings.
    /// </summary>
    public enum FilterType
    {
        All,
        S_Grade,
        A_Grade,
        B_Grade,
        Wait,
        Progress,
        Done
    }
    #endregion

    /// <summary>
    /// Looks up the controller on the scene object named "UIObject"; Init reads data from it, so
    /// that object must exist before this component wakes.
    /// </summary>
    public void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        Init();
    }

    /// <summary>
    /// TreasureHuntData must be taken from the controller before the three Set calls, since every
    /// one of them reads it to build its rows.
    /// </summary>
    private void Init()
    {
        TreasureHuntData = _uiController.EnterGuildTreasureHunterResult;
        TreasureHuntListItem = Resmanager.Load("UI/ListItem/New_GuildTreasureHunterList", "prefab") as GameObject;

        FindDungeonList = new List<GuildTreasureHunterListItem>();
        MyRegDungeonList = new List<GuildTreasureHunterListItem>();
        GuildRegDungeonList = new List<GuildTreasureHunterListItem>();

        SetFindDungeonList();
        SetMyRegDungeonList();
        SetGuildRegDungeonList();

        CurrentTab = TabType.FindDungeon;

        // Rebinds the shared back button one frame later; see SetBackBtn.
        StartCoroutine(SetBackBtn());
    }


    /// <summary>
    /// Countdown and list refreshes are throttled to once per second, while reply flags are checked
    /// every frame so server results are applied on the next frame after they arrive.
    /// </summary>
    public void Update()
    {
        UpdateTimer += Time.deltaTime;
        if (UpdateTimer >= 1.0f)
        {
            UpdateTimer = 0.0f;

            Update_ListItem();
            CheckDoneMyReg();
        }

        receiveFindDungeon();

        receiveRegDungeon();

        receiveAdvertise();

        receiveTakeReward();

        receiveHelp();

        receiveSyncData();
    }

    /// <summary>
    /// Only the visible tab is refreshed. On the find tab both countdowns pick a format by size:
    /// 1h30m5s left has TotalHours 1.5 and uses the hours-and-minutes text with 1 and 30; 5m10s
    /// uses minutes and seconds; 45s uses seconds only; zero or less shows the free text and sets
    /// the free flag.
    /// </summary>
    private void Update_ListItem()
    {
        switch (CurrentTab)
        {
            case TabType.FindDungeon:                
                // The same timeSpan field is reused for the find countdown below, so the
                // registration text must be built before it is overwritten.
                timeSpan = TreasureHuntData.remainfreeregDate - ManagerCS.instance.ServerTime;
                bIsFreeReg = (timeSpan.TotalSeconds <= 0);
                if (timeSpan.TotalHours >= 1)
                {
                    FreRegTimeText.text = SSLocalization.Format("GuildUI", 304, SSLocalization.Format("GuildUI", 295, timeSpan.Hours, timeSpan.Minutes));
                }
                else if (timeSpan.TotalMinutes >= 1)
                {
                    FreRegTimeText.text = SSLocalization.Format("GuildUI", 304, SSLocalization.Format("GuildUI", 296, timeSpan.Minutes, timeSpan.Seconds));
                }
                else if (timeSpan.TotalSeconds > 0)
                {
                    FreRegTimeText.text = SSLocalization.Format("GuildUI", 304, SSLocalization.Format("GuildUI", 298, timeSpan.Seconds));
                }
                else
                {
                    FreRegTimeText.text = SSLocalization.Get("GuildUI", 305);

                }

                timeSpan = TreasureHuntData.remainfreefindDate - ManagerCS.instance.ServerTime;
                bIsFreeFind = (timeSpan.TotalSeconds <= 0);
                if (timeSpan.TotalHours >= 1)
                {
                    FreFindTimeText.text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 295, timeSpan.Hours, timeSpan.Minutes));
                }
                else if (timeSpan.TotalMinutes >= 1)
                {
                    FreFindTimeText.text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 296, timeSpan.Minutes, timeSpan.Seconds));
                }
                else if (timeSpan.TotalSeconds > 0)
                {
                    FreFindTimeText.text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 298, timeSpan.Seconds));
                }
                else
                {
                    FreFindTimeText.text = SSLocalization.Get("GuildUI", 262);
                }

                refreshFindDungeonList();
                break;

            case TabType.MyRegDungeon:
                refreshMyRegDungeonList();
                break;

            case TabType.GuildRegDungeon:
                refreshGuildRegDungeonList();
                break;
        }
    }

    /// <summary>
    /// Stops at the first registration in the Done state. The lobby counter is set to 1 rather than
    /// to the number of done entries, and to 0 when none is done, keeping the marker and the
    /// counter in step.
    /// </summary>
    private void CheckDoneMyReg()
    {
        for (int i = 0; i < MyRegDungeonList.Count; i++)
        {
            if (MyRegDungeonList[i].regDesc.state == GuildTreasureRegState.Done)
            {
                NewMark.SetActive(true);
                _uiController.GetEnterLobby.GuildTreasureHunter_DoneCnt = 1;
                return;
            }
        }
        NewMark.SetActive(false);
        _uiController.GetEnterLobby.GuildTreasureHunter_DoneCnt = 0;
    }


    /// <summary>
    /// Relies on the clicked button's name being a numeric string matching a TabType value.
    /// </summary>
    public void ChangeTab()
    {
        CurrentTab = (TabType)Convert.ToInt32(UIButton.current.name);
        SetTab(CurrentTab);
    }

    /// <summary>
    /// Resetting UpdateTimer to 1 makes the next Update refresh the newly shown tab at once instead
    /// of up to a second later.
    /// </summary>
    private void SetTab(TabType _tab)
    {
        switch (_tab)
        {
            case TabType.FindDungeon:
                FindDungeonListGrid.Reposition();
                FindDungeonListScrollView.ResetPosition();
                break;

            case TabType.MyRegDungeon:
                sortingMyRegDungeonList();
                break;

            case TabType.GuildRegDungeon:
                sortingGuildRegDungeonList();
                break;
        }
        UpdateTimer = 1;
        
    }

    #region Find Dungeon
    /// <summary>
    /// Find Dungeon 보드 리스트 화면 설정
    /// </summary>
    private void SetFindDungeonList()
    {
        // Builds one row per found dungeon id; ids that the table cannot resolve are skipped, and
        // the row keeps its position in findlist as its index.
        List<Numeric32> findList = TreasureHuntData.findlist;

        bIsFreeReg = ((TreasureHuntData.remainfreeregDate - ManagerCS.instance.ServerTime).TotalSeconds <= 0);

        for (int i = 0; i < findList.Count; i++)
        {
            GuildTreasureHunterTable.DungeonInfo _data = TableManagerCS.instance.GuildTreasureHunterTable.GetDungeonInfo(findList[i].value);
            if (_data == null) continue;
            addFindDungeonList(_data, i);
        }

        // Rows are named in addFindDungeonList so that Alphabetic grid sorting orders them by
        // grade and then by table id.
        FindDungeonListGrid.sorting = UIGrid.Sorting.Alphabetic;
        FindDungeonListGrid.Reposition();
        FindDungeonListScrollView.ResetPosition();

        FindDungeonCountText.text = string.Format(CountFormat, TreasureHuntData.regcnt, GameConstraints.GuildTreasureHunter_MaxRegPerDay);
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 추가
    /// </summary>
    /// <param name="_data">아이템 정보</param>
    /// <param name="_idx">아이템 인덱스</param>
    private void addFindDungeonList(GuildTreasureHunterTable.DungeonInfo _data, int _idx)
    {
        GameObject obj = NGUITools.AddChild(FindDungeonListGrid.gameObject, TreasureHuntListItem);
        GuildTreasureHunterListItem item = obj.GetComponent<GuildTreasureHunterListItem>();
        // The row gets the free flag and registration count at creation; refreshFindDungeonList
        // pushes newer values every tick.
        item.Init_FindDungeon(_data, _idx, bIsFreeReg, TreasureHuntData.regcnt, new GuildTreasureHunterListItem.RegistDelegate(RegDungeonBtnDlg));
        // The name drives grid order: grade 1 with table id 42 becomes "1_0042", which sorts
        // before "2_0007".
        item.name = string.Format("{0}_{1:0000}", _data.gradeNum, _data.tidx);

        FindDungeonList.Add(item);
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 삭제
    /// </summary>
    /// <param name="_idx">삭제할 아이템 인덱스</param>
    private void removeFindDungeonList(long _idx)
    {
        // Looks the row up by the idx reported to RegDungeonBtnDlg; when nothing matches, only the
        // grid re-layout runs.
        GuildTreasureHunterListItem item = FindDungeonList.Find(row => row.idx == _idx);
        if (item != null)
        {
            NGUITools.Destroy(item.gameObject);
            FindDungeonList.Remove(item);
        }

        FindDungeonListGrid.sorting = UIGrid.Sorting.Alphabetic;
        FindDungeonListGrid.Reposition();
        FindDungeonListScrollView.ResetPosition();
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 전체 갱신
    /// </summary>
    private void refreshFindDungeonList()
    {
        for (int i = 0; i < FindDungeonList.Count; i++)
        {
            FindDungeonList[i].bIsFreeReg = bIsFreeReg;
            FindDungeonList[i].regcnt = TreasureHuntData.regcnt;
            FindDungeonList[i].UpdateTime();
        }
    }

    /// <summary>
    /// Destroys every row from the end of the list backwards, then rebuilds from the current
    /// TreasureHuntData and pushes the latest free flag and counts into the new rows.
    /// </summary>
    private void resetFindDungeonList()
    {
        for (int i = FindDungeonList.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(FindDungeonList[i].gameObject);
            FindDungeonList.Remove(FindDungeonList[i]);            
        }
        FindDungeonList.Clear();
        
        SetFindDungeonList();
        refreshFindDungeonList();
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 새로고침
    /// </summary>
    public void FindDungeonBtn()
    {
        // A free find sends the request at once; otherwise a cost popup is shown whose confirm
        // calls FindDungeon.
        if (bIsFreeFind)
            FindDungeon();
        else
        {
            PopupManager.instance.MakeCheckCostPopup(SSLocalization.Get("GuildUI", 301), new delegatePopupMessage(FindDungeon), (RewardType)GameConstraints.GuildTreasureHunter_FindCostType, GameConstraints.GuildTreasureHunter_FindCostV1);
        }
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 새로고침
    /// </summary>
    public void FindDungeon()
    {
        // Money is checked only for paid finds; when it is short, CheckEnoughMoney shows its own
        // popup and no request is sent.
        if (!bIsFreeFind && !CheckEnoughMoney((RewardType)GameConstraints.GuildTreasureHunter_FindCostType, GameConstraints.GuildTreasureHunter_FindCostV1))
            return;

        List<object> paramList = new List<object>();
        paramList.Add(bIsFreeFind);
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_FindRequestParameter, paramList, receiveFindDungeonDlg);
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 새로고침 에코서버에서 응답
    /// </summary>
    private void receiveFindDungeonDlg(ref string _data)
    {
        // Only stores the reply and raises the flag; the list is rebuilt in receiveFindDungeon on
        // the next Update.
        ReceiveFindResultParameter = JsonConvert.DeserializeObject<GuildTreasureHunter_FindResultParameter>(_data);
        bReceiveFindResultParameter = true;
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 새로고침 실제 처리
    /// </summary>
    private void receiveFindDungeon()
    {
        if (bReceiveFindResultParameter)
        {
            bReceiveFindResultParameter = false;

            // On success the new find list and next free find date replace the old ones before the
            // rows are rebuilt from them.
            if (NetworkCS.CheckNetworkError(null))
            {
                TreasureHuntData.findlist = ReceiveFindResultParameter.findlist;
                TreasureHuntData.remainfreefindDate = ReceiveFindResultParameter.remainfreefindDate;

                resetFindDungeonList();
            }
        }
    }
    #endregion

    #region Reg Dungeon
    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 개별 던전 목록으로 추가 버튼
    /// </summary>
    public void RegDungeonBtnDlg(int _tidx, long _idx)
    {
        // Stored in fields for RegDungeon and for removing the row when the reply arrives.
        RegDungeon_tidx = _tidx;
        RegDungeon_idx = _idx;

        // The dungeon name is read from the table for the popup text; a free registration uses a
        // no-cost confirm label, a paid one shows the configured cost.
        GuildTreasureHunterTable.DungeonInfo _data = TableManagerCS.instance.GuildTreasureHunterTable.GetDungeonInfo(RegDungeon_tidx);
        
        if (bIsFreeReg)
            PopupManager.instance.MakeCheckCostPopup(SSLocalization.Format("GuildUI", 302, _data.name), new delegatePopupMessage(RegDungeon), SSLocalization.Get("GuildUI", 300));
        else
            PopupManager.instance.MakeCheckCostPopup(SSLocalization.Format("GuildUI", 303, _data.name), new delegatePopupMessage(RegDungeon), (RewardType)GameConstraints.GuildTreasureHunter_RegCostType, GameConstraints.GuildTreasureHunter_RegCostV1);

    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 개별 던전 목록으로 추가 버튼
    /// </summary>
    public void RegDungeon()
    {
        // The per-player limit of held registrations is checked before money, so a full list never
        // reaches the currency check.
        if (TreasureHuntData.myreglist.Count >= GameConstraints.GuildTreasureHunter_MaxReg)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("GuildUI", 314));
            return;
        }
        if (!bIsFreeReg && !CheckEnoughMoney((RewardType)GameConstraints.GuildTreasureHunter_RegCostType, GameConstraints.GuildTreasureHunter_RegCostV1))
            return;
        
        // Parameter order is table id, then the free flag.
        List<object> paramList = new List<object>();
        paramList.Add(RegDungeon_tidx);
        paramList.Add(bIsFreeReg);
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_RegRequestParameter, paramList, receiveRegDungeonDlg);    
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 개별 던전 목록으로 추가 에코서버에서 응답
    /// </summary>
    private void receiveRegDungeonDlg(ref string _data)
    {
        ReceiveRegResultParameter = JsonConvert.DeserializeObject<GuildTreasureHunter_RegResultParameter>(_data);
        bReceiveRegResultParameter = true;
    }

    /// <summary>
    /// Find Dungeon 보드 리스트 아이템 개별 던전 목록으로 추가 실제 처리
    /// </summary>
    private void receiveRegDungeon()
    {
        if (bReceiveRegResultParameter)
        {
            bReceiveRegResultParameter = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                // The reply's next free date is stored into remainfreeregDate, which
                // Update_ListItem and the free flag below both read.
                TreasureHuntData.regcnt = ReceiveRegResultParameter.regcnt;
                TreasureHuntData.myreglist = ReceiveRegResultParameter.myreglist;
                TreasureHuntData.remainfreeregDate = ReceiveRegResultParameter.nextfreeregDate;

                // Refreshes countdown text and rows with the new counts before the registered row
                // is removed and the own-registration list is rebuilt from the new myreglist.
                Update_ListItem();
                FindDungeonCountText.text = string.Format(CountFormat, TreasureHuntData.regcnt, GameConstraints.GuildTreasureHunter_MaxRegPerDay);
                bIsFreeReg = ((TreasureHuntData.remainfreeregDate - ManagerCS.instance.ServerTime).TotalSeconds <= 0);

                removeFindDungeonList(RegDungeon_idx);
                refreshFindDungeonList();
                resetMyRegDungeonList();
				ManagerCS.instance.RenewalGuideQuestUpdate();
            }
        }

    }

    /// <summary>
    /// Gold and gem shortages offer a popup whose confirm opens the shop on the matching tab; a
    /// ruby shortage shows a plain OK popup. Any other reward type passes without a check.
    /// </summary>
    private bool CheckEnoughMoney(RewardType _type, int _v1)
    {
        switch(_type)
        {
            case RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < _v1)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildUI", 311), () => ShopDlg(_type));
                    return false;
                }
                break;

            case RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < _v1)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildUI", 312), () => ShopDlg(_type));
                    return false;
                }
                break;

            case RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < _v1)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 313));
                    return false;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// While the gem hero-pick tutorial is not yet done (CheckTutorial returns false) and the hero
    /// list has free capacity, that tutorial is started instead of opening the shop. Only gold and
    /// gems preselect a shop tab.
    /// </summary>
    private void ShopDlg(RewardType _type)
    {
        if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem))
        {
            if (_uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
            {
                TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem, null);
                return;
            }
        }

        switch (_type)
        {
            case RewardType.Gold:
                _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
                break;
            case RewardType.Gems:
                _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
                break;
        }

        _uiController.ChangeUI2(UIState.Shop, false);
    }
    #endregion

    #region My Reg Dungeon
    /// <summary>
    /// Builds rows from myreglist, skipping unknown table ids, then sorts them and updates the done
    /// marker.
    /// </summary>
    private void SetMyRegDungeonList()
    {
        List<GuildTreasureRegDesc> list = TreasureHuntData.myreglist;

        for (int i = 0; i < list.Count; i++)
        {
            GuildTreasureHunterTable.DungeonInfo _data = TableManagerCS.instance.GuildTreasureHunterTable.GetDungeonInfo(list[i].tidx);
            if (_data == null) continue;

            addMyRegDungeonList(_data, list[i]);
        }

        sortingMyRegDungeonList();
        CheckDoneMyReg();
    }

    private void addMyRegDungeonList(GuildTreasureHunterTable.DungeonInfo _data, GuildTreasureRegDesc _regDesc)
    {
        GameObject obj = NGUITools.AddChild(MyRegDungeonListGrid.gameObject, TreasureHuntListItem);
        GuildTreasureHunterListItem item = obj.GetComponent<GuildTreasureHunterListItem>();
        // Passes callbacks so the row can advertise, take its reward, or remove itself through
        // removeMyRegDungeonList.
        item.Init_MyRegDungeon(_data, _regDesc, 2, new GuildTreasureHunterListItem.AdvertiseDelegate(Advertise), new GuildTreasureHunterListItem.TakeRewardDelegate(TakeRewardDlg), new GuildTreasureHunterListItem.RemoveDelegate(removeMyRegDungeonList));
        MyRegDungeonList.Add(item);
    }

    /// <summary>
    /// Called back by a row; matches on the row's idx and re-sorts the remaining rows whether or
    /// not one was found.
    /// </summary>
    private void removeMyRegDungeonList(long _manidx)
    {
        GuildTreasureHunterListItem item = MyRegDungeonList.Find(row => row.idx == _manidx);
        if (item != null)
        {
            NGUITools.Destroy(item.gameObject);
            MyRegDungeonList.Remove(item);
        }
        
        sortingMyRegDungeonList();
    }

    private void refreshMyRegDungeonList()
    {
        for (int i = 0; i < MyRegDungeonList.Count; i++)
        {
            MyRegDungeonList[i].UpdateTime();
        }
    }

    /// <summary>
    /// Full rebuild from TreasureHuntData.myreglist; used after a registration or reward reply
    /// changes that list.
    /// </summary>
    private void resetMyRegDungeonList()
    {
        
        for (int i = MyRegDungeonList.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(MyRegDungeonList[i].gameObject);
            MyRegDungeonList.Remove(MyRegDungeonList[i]);
        }
        MyRegDungeonList.Clear();
        SetMyRegDungeonList();
        refreshMyRegDungeonList();
    }

    /// <summary>
    /// Orders by state rank (Done, then Wait, then Progress), then by ascending grade number.
    /// Within Wait the earlier expiry comes first and within Progress the earlier done date;
    /// remaining ties fall to ascending manidx.
    /// </summary>
    private void sortingMyRegDungeonList()
    {
        MyRegDungeonList.Sort(delegate(GuildTreasureHunterListItem a, GuildTreasureHunterListItem b)
        {
            if (getMyRegStateSortingIndex(a.regDesc.state) > getMyRegStateSortingIndex(b.regDesc.state)) return 1;
            if (getMyRegStateSortingIndex(a.regDesc.state) < getMyRegStateSortingIndex(b.regDesc.state)) return -1;

            if (a.tableData.gradeNum > b.tableData.gradeNum) return 1;
            if (a.tableData.gradeNum < b.tableData.gradeNum) return -1;

            if (a.regDesc.state == b.regDesc.state)
            {
                switch (a.regDesc.state)
                {
                    case GuildTreasureRegState.Wait:
                        if (a.regDesc.expiredate > b.regDesc.expiredate) return 1;
                        if (a.regDesc.expiredate < b.regDesc.expiredate) return -1;
						break;

                    case GuildTreasureRegState.Progress:
                        if (a.regDesc.donedate > b.regDesc.donedate) return 1;
                        if (a.regDesc.donedate < b.regDesc.donedate) return -1;
						break;

					case GuildTreasureRegState.Done:
						break;
                }
            }

            if (a.regDesc.manidx > b.regDesc.manidx) return 1;
            if (a.regDesc.manidx < b.regDesc.manidx) return -1;

            return 0;
        });

        // Renaming rows to "0000", "0001" and so on makes Alphabetic grid sorting follow the list
        // order just computed.
        for (int i = 0; i < MyRegDungeonList.Count; i++)
        {
            MyRegDungeonList[i].name = i.ToString("0000");
        }

        MyRegDungeonListGrid.sorting = UIGrid.Sorting.Alphabetic;
        MyRegDungeonListGrid.Reposition();
        MyRegDungeonListScrollView.ResetPosition();
    }

    /// <summary>
    /// A state outside the three listed ones ranks 0 and therefore sorts ahead of all others.
    /// </summary>
    private int getMyRegStateSortingIndex(GuildTreasureRegState _state)
    {
        switch (_state)
        {
            case GuildTreasureRegState.Done: return 1;
            case GuildTreasureRegState.Wait: return 2;
            case GuildTreasureRegState.Progress: return 3;
        }
        return 0;
    }
    #endregion

    #region Advertise
    /// <summary>
    /// Sends the registration id and message; the reply handler updates only that row's next chat
    /// date.
    /// </summary>
    public void Advertise(long _manidx, string _msg)
    {
        List<object> paramList = new List<object>();
        paramList.Add(_manidx);
        paramList.Add(_msg);
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_UesGuildChatRequestParameter, paramList, AdvertiseDlg);    
    }

    /// <summary>
    /// 광고하기 결과 처리
    /// </summary>
    private void AdvertiseDlg(ref string _data)
    {
        ReceiveAdvertiseResultParameter = JsonConvert.DeserializeObject<GuildTreasureHunter_UesGuildChatResultParameter>(_data);
        bReceiveAdvertiseResultParameter = true;
    }

    private void receiveAdvertise()
    {
        if (bReceiveAdvertiseResultParameter)
        {
            bReceiveAdvertiseResultParameter = false;

            // For the three result codes in CheckSyncProtocol, the error popup's OK starts a full
            // data sync instead of applying the reply.
            if (CheckSyncProtocol(NetworkCS.ResultValue))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), () => { SyncData(); });
                return;
            }

            if (NetworkCS.CheckNetworkError(null))
            {
                // Finds the row by manidx and pushes the new next chat date into its registration
                // data so its timer shows the new wait.
                GuildTreasureHunterListItem item = MyRegDungeonList.Find(row => row.regDesc.manidx == ReceiveAdvertiseResultParameter.manidx);
                item.regDesc.nextchatdate = ReceiveAdvertiseResultParameter.nextchatDate;
                item.UpdateTime();
            }
        }
    }
    #endregion

    #region TakeReward
    /// <summary>
    /// Requests the reward for one registration; the reply carries the updated myreglist.
    /// </summary>
    private void TakeRewardDlg(long _idx)
    {
        List<object> paramList = new List<object>();
        paramList.Add(_idx);
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_TakeRewardRequestParameter, paramList, receiveTakeRewardDlg);
    }

    private void receiveTakeRewardDlg(ref string _data)
    {
        ReceiveTakeRewardResultParameter = JsonConvert.DeserializeObject<GuildTreasureHunter_TakeRewardResultParameter>(_data);
        bReceiveTakeRewardResultParameter = true;
    }

    private void receiveTakeReward()
    {
        if (bReceiveTakeRewardResultParameter)
        {
            bReceiveTakeRewardResultParameter = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                // The row is looked up before myreglist is replaced so its dungeon name can be
                // shown in the reward popup.
                GuildTreasureHunterListItem item = MyRegDungeonList.Find(row => row.regDesc.manidx == ReceiveTakeRewardResultParameter.manidx);

				string _name = TableManagerCS.instance.GuildTreasureHunterTable.GetDungeonInfo(item.regDesc.tidx).name;

                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 316, _name));
                // Raises the lobby's new message counter, then rebuilds the own list from the
                // reply and updates the done marker.
                _uiController.GetEnterLobby.newMsgCnt++;

                TreasureHuntData.myreglist = ReceiveTakeRewardResultParameter.myreglist;

                resetMyRegDungeonList();
                CheckDoneMyReg();
            }
        }
    }
    #endregion

    #region Guild Reg Dungeon
    /// <summary>
    /// Builds guild rows from guildreglist, skipping unknown table ids, and shows the help counter
    /// against the daily maximum.
    /// </summary>
    private void SetGuildRegDungeonList()
    {
        List<GuildTreasureRegDesc> list = TreasureHuntData.guildreglist;

        for (int i = 0; i < list.Count; i++)
        {
            GuildTreasureHunterTable.DungeonInfo _data = TableManagerCS.instance.GuildTreasureHunterTable.GetDungeonInfo(list[i].tidx);
            if (_data == null) continue;

            addGuildRegDungeonList(_data, list[i]);
        }

        sortingGuildRegDungeonList();

        RegDungeonCountText.text = string.Format(CountFormat, TreasureHuntData.helpcnt, GameConstraints.GuildTreasureHunter_MaxHelpPerDay);
    }

    private void addGuildRegDungeonList(GuildTreasureHunterTable.DungeonInfo _data, GuildTreasureRegDesc _regDesc)
    {
        GameObject obj = NGUITools.AddChild(GuildRegDungeonListGrid.gameObject, TreasureHuntListItem);
        GuildTreasureHunterListItem item = obj.GetComponent<GuildTreasureHunterListItem>();
        // Each row also receives the current help count so it can reflect the daily help state.
        item.Init_GuildRegDungeon(_data, _regDesc, 3, TreasureHuntData.helpcnt, new GuildTreasureHunterListItem.HelpDelegate(HelpDlg), new GuildTreasureHunterListItem.RemoveDelegate(removeGuildRegDungeonList));
        GuildRegDungeonList.Add(item);
    }

    private void removeGuildRegDungeonList(long _manidx)
    {
        GuildTreasureHunterListItem item = GuildRegDungeonList.Find(row => row.idx == _manidx);
        if (item != null)
        {
            NGUITools.Destroy(item.gameObject);
            GuildRegDungeonList.Remove(item);
        }

        sortingGuildRegDungeonList();
    }

    private void refreshGuildRegDungeonList()
    {
        for (int i = 0; i < GuildRegDungeonList.Count; i++)
        {
            GuildRegDungeonList[i].UpdateTime();
        }
    }

    /// <summary>
    /// After rebuilding, the current filter is applied again so hidden states stay hidden on the
    /// new rows.
    /// </summary>
    private void resetGuildRegDungeonList()
    {
        for (int i = GuildRegDungeonList.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(GuildRegDungeonList[i].gameObject);
            GuildRegDungeonList.Remove(GuildRegDungeonList[i]);
        }
        GuildRegDungeonList.Clear();
        SetGuildRegDungeonList();
        refreshGuildRegDungeonList();
        SetFilter(CurrentFilter);
    }

    /// <summary>
    /// Guild rows rank Wait, then Progress, then Done, then by ascending grade number and manidx.
    /// The filter is reapplied before the grid is repositioned, so the layout only counts visible
    /// rows.
    /// </summary>
    private void sortingGuildRegDungeonList()
    {
        GuildRegDungeonList.Sort(delegate(GuildTreasureHunterListItem a, GuildTreasureHunterListItem b)
        {
            if (getGuildRegStateSortingIndex(a.regDesc.state) > getGuildRegStateSortingIndex(b.regDesc.state)) return 1;
            if (getGuildRegStateSortingIndex(a.regDesc.state) < getGuildRegStateSortingIndex(b.regDesc.state)) return -1;

            if (a.tableData.gradeNum > b.tableData.gradeNum) return 1;
            if (a.tableData.gradeNum < b.tableData.gradeNum) return -1;

            if (a.regDesc.manidx > b.regDesc.manidx) return 1;
            if (a.regDesc.manidx < b.regDesc.manidx) return -1;

            return 0;
        });

        for (int i = 0; i < GuildRegDungeonList.Count; i++)
        {
            GuildRegDungeonList[i].name = i.ToString("0000");
        }

        SetFilter(CurrentFilter);

        GuildRegDungeonListGrid.sorting = UIGrid.Sorting.Alphabetic;
        GuildRegDungeonListGrid.Reposition();
        GuildRegDungeonListScrollView.ResetPosition();
    }

    /// <summary>
    /// Unlike the own list, Done ranks last here; unknown states rank 0 and sort first.
    /// </summary>
    private int getGuildRegStateSortingIndex(GuildTreasureRegState _state)
    {
        switch (_state)
        {
            case GuildTreasureRegState.Wait: return 1;
            case GuildTreasureRegState.Progress: return 2;
            case GuildTreasureRegState.Done: return 3;
        }
        return 0;
    }
    #endregion

    #region Help
    /// <summary>
    /// Sends the registration id to help; the reply returns the new help count and the full guild
    /// list.
    /// </summary>
    private void HelpDlg(long _manidx)
    {
        List<object> paramList = new List<object>();
        paramList.Add(_manidx);
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_HelpRequestParameter, paramList, receiveHelpDlg);
    }

    private void receiveHelpDlg(ref string _data)
    {
        ReceiveHelpResultParameter = JsonConvert.DeserializeObject<GuildTreasureHunter_HelpResultParameter>(_data);
        bReceiveHelpResultParameter = true;
    }

    private void receiveHelp()
    {
        if (bReceiveHelpResultParameter)
        {
            bReceiveHelpResultParameter = false;

            // The same three result codes trigger a popup followed by a full sync instead of
            // applying the reply.
            if (CheckSyncProtocol(NetworkCS.ResultValue))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), () => { SyncData(); });
                return;
            }

            if (NetworkCS.CheckNetworkError(null))
            {
                // Both the counter and the list are replaced from the reply before the guild rows
                // are rebuilt.
                TreasureHuntData.helpcnt = ReceiveHelpResultParameter.helpcnt;
                TreasureHuntData.guildreglist = ReceiveHelpResultParameter.guildreglist;
                RegDungeonCountText.text = string.Format(CountFormat, TreasureHuntData.helpcnt, GameConstraints.GuildTreasureHunter_MaxHelpPerDay);

                resetGuildRegDungeonList();
                ManagerCS.instance.RenewalGuideQuestUpdate();
            }
        }

    }
    #endregion

    #region Filter
    /// <summary>
    /// The popup calls SetFilter with the chosen value and receives the current filter for its
    /// initial selection.
    /// </summary>
    public void FilterBtn()
    {
        PopupManager.instance.MakeGuildTreasureHunterFilterPopup(new PopupGuildTreasureHunterFilter.SetFilterDelegate(SetFilter), CurrentFilter);
    }

    /// <summary>
    /// The label key is 511 plus the filter value, so Wait (4) reads key 515. For any filter but
    /// All every row is hidden first and only matches are shown again; S, A and B grades match
    /// gradeNum 1, 2 and 3.
    /// </summary>
    private void SetFilter(FilterType _type)
    {
        FilterBtnText.text = SSLocalization.Get("mainlobby", 511 + (int)_type);
        CurrentFilter = _type;

        if (_type == FilterType.All)
        {
            for (int i = 0; i < GuildRegDungeonList.Count; i++)
            {
                GuildRegDungeonList[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < GuildRegDungeonList.Count; i++)
            {
                GuildRegDungeonList[i].gameObject.SetActive(false);
            }
				
            switch (_type)
            {
                case FilterType.S_Grade:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].tableData.gradeNum == 1)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
                case FilterType.A_Grade:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].tableData.gradeNum == 2)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
                case FilterType.B_Grade:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].tableData.gradeNum == 3)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
                case FilterType.Wait:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].regDesc.state == GuildTreasureRegState.Wait)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
                case FilterType.Progress:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].regDesc.state == GuildTreasureRegState.Progress)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
                case FilterType.Done:
                    for (int i = 0; i < GuildRegDungeonList.Count; i++)
                    {
                        if (GuildRegDungeonList[i].regDesc.state == GuildTreasureRegState.Done)
                            GuildRegDungeonList[i].gameObject.SetActive(true);
                    }
                    break;
            }
        }
        // Repositions after visibility changes so hidden rows leave no gaps in the grid.
        GuildRegDungeonListGrid.Reposition();
        GuildRegDungeonListScrollView.ResetPosition();
    }
    #endregion

    #region DataSync
    /// <summary>
    /// Requests the whole mode state again with no parameters; the reply replaces the controller's
    /// stored result.
    /// </summary>
    private void SyncData()
    {
        NetworkCS.instance.Connect(PacketType.GuildTreasureHunter_EnterModeRequestParameter, null, receiveSyncDataDlg);
    }

    private void receiveSyncDataDlg(ref string _data)
    {
        _uiController.EnterGuildTreasureHunterResult = JsonConvert.DeserializeObject<GuildTreasureHunter_EnterModeResultParameter>(_data);
        bReceiveSyncData = true;
    }

    /// <summary>
    /// On success TreasureHuntData is pointed at the new controller result and all three lists are
    /// rebuilt from it.
    /// </summary>
    private void receiveSyncData()
    {
        if (bReceiveSyncData)
        {
            bReceiveSyncData = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                TreasureHuntData = _uiController.EnterGuildTreasureHunterResult;

                resetFindDungeonList();
                resetMyRegDungeonList();
                resetGuildRegDungeonList();
            }
        }
    }

    /// <summary>
    /// True only for the three listed server result codes, which the advertise and help handlers
    /// answer with a full data sync.
    /// </summary>
    private bool CheckSyncProtocol(int _result)
    {
        if (_result == 31403 ||
            _result == 31405 ||
            _result == 31410)
        {
            return true;
        }
        
        return false;
    }
    #endregion

    /// <summary>
    /// Waits one frame, then clears every click handler on the shared back button and installs
    /// SelectBackBtn, so back pops this UI.
    /// </summary>
    private IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Removes this screen through the controller's UI stack.
    /// </summary>
    public void SelectBackBtn()
    {
        _uiController.PopUI();
    }
}
