/*
 * Shows the floor list for tower category 1, lets the player pick a floor, and asks the server to
 * start combat on it. Awake reads the player's record and the table data, works out which floors
 * are cleared, open or locked, and adds one extra "coming soon" floor above the top. It then
 * builds one list item per floor and shows the next open floor; Start scrolls the list to that
 * floor. A click on an item turns the item's three-digit name back into a floor number and redraws
 * the detail panel. Entering sends a request whose callback only stores the parsed reply and sets
 * a flag, and Update handles the reply on a later frame. holdbtn blocks repeated entry requests
 * until a reply or a failure path clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ServerCommon;
using ServerCommon.TowerRush;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;

public class TowerRenewalUI : MonoBehaviour {
    /// <summary>
    /// Pairs a floor number with its table row and its list item. Every entry added to
    /// FloorInfoList has a non-null floorInfo, because floors without a row are skipped and the
    /// coming-soon floor gets a new row.
    /// </summary>
    class FloorDesc
    {
        public int nFloor;
        public TowerRushTable.FloorInfo floorInfo;
        public Transform floorTrans;
    }

    /// <summary>
    /// Sentinel values stored in a floor row's monster fields. COMING_SOON shows the "un"
    /// placeholder, NONE hides the slot, and any other value is used as a hero id for the icon.
    /// </summary>
    private enum TowerMonsterIconType
    {
        COMING_SOON = -1,
        NONE = 0,
    }

    public UIScrollView TowerListScrollView;
    public UIGrid       TowerListGrid;
    public UILabel      TowerNameLabel;
    public Transform[]  TowerMonsterIcons;
    public UILabel      TowerRewardLabel;
    public UISprite     TowerRewardImg;
    public UILabel      TowerNeedKeyLabel;
    public GameObject   TowerEnterLockObj;
    public GameObject   TowerResultObj;
    public UILabel      TowerResultLabel;

    /// <summary>
    /// Prefab for one floor list item, loaded the first time createTowerFloorList runs and reused
    /// after that.
    /// </summary>
    private GameObject tTowerFloorList = null;
    private UIController _uiController = null;

    /// <summary>
    /// Set by the network callback and read by Update once bReadyTowerRushCombatV2Result is true.
    /// </summary>
    private ReadyTowerRushCombatV2ResultParameter ReadyTowerRushCombatV2Result;
    private bool bReadyTowerRushCombatV2Result = false;

    private TowerRushRecord     RecordInfo  = new TowerRushRecord();
    private TowerRushTable.CateInfo   CateInfo    = new TowerRushTable.CateInfo();
    private List<TowerRushTable.FloorInfo> FloorList = new List<TowerRushTable.FloorInfo>();

    private List<FloorDesc> FloorInfoList = new List<FloorDesc>();

    /// <summary>
    /// The next floor to challenge, which is the recorded level plus one. Every floor below it
    /// counts as cleared.
    /// </summary>
    private int nPossibleFloor;
    /// <summary>
    /// The first locked floor, always one above nPossibleFloor.
    /// </summary>
    private int nLockFloor;
    /// <summary>
    /// The top playable floor: the category's maxfloor, reduced to the number of floor table rows
    /// if the table has fewer.
    /// </summary>
    private int nMaxFloor;
    /// <summary>
    /// Always nMaxFloor + 1. It is the placeholder floor, which can be selected but is shown
    /// locked, and it is the highest floor that can be selected at all.
    /// </summary>
    private int nComingSoonPossibleClickFloor;  // 현재 선택가능한 층
    private int nSelectFloor;
    /// <summary>
    /// True while an entry request is pending or in flight, so SelectEnterTowerBtn ignores further
    /// presses. Each failure path sets it back to false.
    /// </summary>
    private bool holdbtn = false;
    /// <summary>
    /// UIGrid comparer that sorts items by name in reverse. Names are zero-padded to three digits,
    /// so string order matches number order: "010" is placed before "009", and the highest floor
    /// ends up first.
    /// </summary>
    private int sortByDesc(Transform a, Transform b) {
        return -a.name.CompareTo(b.name);
    }

    void Awake()
    {
        // Must run before initTower, which reads EnterTowerRushWorldV2Result from this controller.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        initTower();
    }

    void Start()
    {
        StartCoroutine( setBackBtn() );
        // Scrolls to the first floor that has not been cleared, which initTower has already
        // selected.
        StartCoroutine(CoroutineMoveScroll(nPossibleFloor));

        // Starts the entry tutorial only when CheckTutorial reports it as not yet done.
        if (!TutorialManager.instance.CheckTutorial(TutorialID.TowerRushRenwal_Enter))
        {
            TutorialManager.instance.StartTutorial(TutorialID.TowerRushRenwal_Enter);
        }

        ManagerCS.instance.RenewalGuideQuestUpdate();
        ManagerCS.instance.MissionNoticePopup();
    }

    IEnumerator setBackBtn() {
        // Waits one frame, then Clear followed by Add makes SelectBackBtn the only handler on the
        // shared back button.
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add( new EventDelegate( SelectBackBtn ) );
    }

    void Update()
    {
        // Polls every frame for a stored combat-entry reply.
        ReadyTowerRushCombatV2Update();
    }

    /// <summary>
    /// Clears the entry result and the tower selection, and removes a Tower or TowerFortress entry
    /// from the top of PreState. It then goes to the adventure battle screen if that entry is now
    /// on top, and otherwise pops the UI.
    /// </summary>
    public void SelectBackBtn()
    {
        PopupManager.instance.RemoveSmallPops();

        _uiController.EnterTowerRushWorldV2Result = null;

        ManagerCS.instance.initTowerValue();
        _uiController.TowerFortressCategory = TowerCategory.TOWER_NONE;
        _uiController.TowerFortressLevel = 0;

        if (_uiController.PreState.Peek() == UIState.Tower || _uiController.PreState.Peek() == UIState.TowerFortress) {
            _uiController.PreState.Pop();
        }

        if (_uiController.PreState.Peek() == UIState.Battle_Adventure) {
            _uiController.ChangeUI2(UIState.Battle_Adventure, true);
        }
        else {
            _uiController.PopUI();
        }
    }


    void initTower()
    {
        // Only category 1 is used, both for the player's record and for the table lookups.
        RecordInfo = _uiController.EnterTowerRushWorldV2Result.towerrecords.Find (row => row.tcate == 1);
        CateInfo   = TableManagerCS.instance.TowerRushTable.towercatelist.Find (row => row.cateid  == 1);
        FloorList  = TableManagerCS.instance.TowerRushTable.GetFloorList (1);

        // If any lookup fails, the method returns before any list is built. FloorInfoList then
        // stays empty, so the detail panel, scrolling and entry all find nothing.
        if (RecordInfo == null || CateInfo == null || FloorList == null) {
            return;
        }

        //도전를 해금시키다
        nPossibleFloor	= RecordInfo.lv + 1;
        // Example: a recorded lv of 4 gives nPossibleFloor 5 and nLockFloor 6.
        nLockFloor		= RecordInfo.lv + 2;
        nMaxFloor       = CateInfo.maxfloor;

        // Example: maxfloor 50 with 40 table rows gives nMaxFloor 40 and a coming-soon floor of
        // 41.
        if (FloorList.Count < nMaxFloor) {
            nMaxFloor = FloorList.Count;
        }
        
        nComingSoonPossibleClickFloor = nMaxFloor + 1;

        createTowerFloorList();
        showTowerFloorInfo(nPossibleFloor);
    }

    private void createTowerFloorList()
    {
        if (tTowerFloorList == null)
        {
            tTowerFloorList = Resmanager.Load("UI/ListItem/TowerFloorList", "prefab") as GameObject;
        }

        FloorInfoList.Clear();

        // Builds items up to the coming-soon floor plus TowerFloorAddFixCount more. Items above
        // the coming-soon floor are only dimmed and can't be selected.
        for (int i = 0; i < nComingSoonPossibleClickFloor + GameConstraints.TowerFloorAddFixCount; i++)
        {
            Transform curfloorinfo = NGUITools.AddChild(TowerListGrid.gameObject, tTowerFloorList).transform;

            // The name is the floor number padded to three digits (i = 6 gives "007"). sortByDesc
            // uses it for ordering and selectTowerFloorBtn parses it back into a floor.
            curfloorinfo.name = string.Format("{0}", (i + 1).ToString ("000"));
            curfloorinfo.FindChild("Left").gameObject.SetActive(false);
            curfloorinfo.FindChild("Right").gameObject.SetActive(false);
            
            // Every third floor shows the Left piece and every fifth shows the Right piece, so
            // floor 15 shows both.
            if ((i + 1) % 3 == 0) {
                // 길쭉이 나타내다
                curfloorinfo.FindChild("Left").gameObject.SetActive(true);
            }
            
            if ((i + 1) % 5 == 0) {
                // 넙대대 나타내다
                curfloorinfo.FindChild("Right").gameObject.SetActive(true);
            }
            
            curfloorinfo.FindChild("UnLock").gameObject.SetActive(false);
            curfloorinfo.FindChild("Lock").gameObject.SetActive(false);
            curfloorinfo.FindChild("obj").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
            curfloorinfo.FindChild("UnLock/FloorLabel").GetComponent<UILabel>().text = SSLocalization.Format("towerReady", 6, (i + 1));
            
            // 열쇠 표시하다
            if (i + 1 > nComingSoonPossibleClickFloor) {
                // Floors above the coming-soon floor show neither the lock nor the label.
                curfloorinfo.FindChild("obj").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else if (i + 1 >= nLockFloor || i + 1 == nComingSoonPossibleClickFloor){
                // With nPossibleFloor 5, nLockFloor 6 and coming soon 41, floors 1 to 5 show the
                // unlocked label and floors 6 to 41 are dimmed and show the lock.
                curfloorinfo.FindChild("UnLock").gameObject.SetActive(false);
                curfloorinfo.FindChild("Lock").gameObject.SetActive(true);
                curfloorinfo.FindChild("obj").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                curfloorinfo.FindChild("UnLock").gameObject.SetActive(true);
            }
            
            // 층 이미지 바꾸다
            if (i + 1 == 1){
                // Only the first floor shows the Deco piece.
                curfloorinfo.FindChild("Deco").gameObject.SetActive(true);
            }
            else {
                curfloorinfo.FindChild("Deco").gameObject.SetActive(false);
            }
            
            curfloorinfo.FindChild("Select").gameObject.SetActive(false);
            // Resets the trigger so that a click on the item calls selectTowerFloorBtn only.
            curfloorinfo.GetComponent<UIEventTrigger>().onClick.Clear();
            EventDelegate.Set( curfloorinfo.GetComponent<UIEventTrigger>().onClick, selectTowerFloorBtn );

            TowerRushTable.FloorInfo floorData = FloorList.Find (row => row.twfloor == i + 1);

            // A floor without a table row gets no FloorDesc and can never be shown. The
            // coming-soon floor is the exception and gets an empty row.
            if (floorData == null) {
                if (i + 1 == nComingSoonPossibleClickFloor) {
                    floorData = new TowerRushTable.FloorInfo();
                }
                else {
                    continue;
                }
            }

            // The coming-soon row is overwritten: no reward, all six monster slots set to
            // COMING_SOON, and a ticket cost of 1.
            if (i + 1 == nComingSoonPossibleClickFloor) {
                floorData.cr_type      = RewardType.None.ToString();
                floorData.monster1     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.monster2     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.monster3     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.monster4     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.monster5     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.monster6     = (int)TowerMonsterIconType.COMING_SOON;
                floorData.ticket = 1;
            }

            FloorDesc floorDesc = new FloorDesc();
            floorDesc.nFloor = i + 1;
            floorDesc.floorInfo = floorData;
            floorDesc.floorTrans = curfloorinfo;
            FloorInfoList.Add(floorDesc);
        }

        // With the reverse sort, the highest floor sits at the top of the grid.
        TowerListGrid.sorting = UIGrid.Sorting.Custom;
        TowerListGrid.onCustomSort = sortByDesc;
        TowerListGrid.Reposition();
    }

    /// <summary>
    /// Fills the detail panel for one floor and moves the Select marker to its item. It does
    /// nothing for floors above the coming-soon floor or for floors that have no FloorDesc.
    /// </summary>
    private void showTowerFloorInfo(int _floor)
    {
        if (_floor > nComingSoonPossibleClickFloor) {
            return;
        }

        FloorDesc floordesc = FloorInfoList.Find(row => row.nFloor == _floor);
        if (floordesc == null)
            return;

        if (floordesc.floorInfo == null) {
            return;
        }

        TowerNameLabel.text = SSLocalization.Format("towerReady", 113, SSLocalization.Get("towerReady", CateInfo.towerName_csv), _floor);

        //유닛 없을경우 대비
        int[] hero = new int[TowerMonsterIcons.Length];
        // Writes six fixed slots, so TowerMonsterIcons needs at least six entries. Any extra slots
        // keep 0 and are hidden as NONE.
        hero[0] = floordesc.floorInfo.monster1;
        hero[1] = floordesc.floorInfo.monster2;
        hero[2] = floordesc.floorInfo.monster3;
        hero[3] = floordesc.floorInfo.monster4;
        hero[4] = floordesc.floorInfo.monster5;
        hero[5] = floordesc.floorInfo.monster6;

        for (int i = 0; i < TowerMonsterIcons.Length; i++)
        {
            TowerMonsterIcons[i].gameObject.SetActive(true);
            TowerMonsterIcons[i].FindChild("un").gameObject.SetActive(false);

            if (hero[i] == (int)TowerMonsterIconType.COMING_SOON) {
                TowerMonsterIcons[i].FindChild("un").gameObject.SetActive(true);
            }
            else if (hero[i] == (int)TowerMonsterIconType.NONE) {
                TowerMonsterIcons[i].gameObject.SetActive(false);
            }
            else {
                // Loads the hero's 128 icon by the resource name found in HeroTable.
                TowerMonsterIcons[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(hero[i]));
                TowerMonsterIcons[i].FindChild("Back").GetComponent<UISprite>().color = DefineClass.getTowerMonsterBackColor();
            }
        }
        
        // 리워드 표시하다
        if (floordesc.floorInfo.CR_Type == RewardType.None) {
            // A None reward hides both the reward image and the label.
            TowerRewardImg.gameObject.SetActive(false);
            TowerRewardLabel.gameObject.SetActive(false);
        }
        else {
            TowerRewardImg.spriteName   = TableManagerCS.instance.FindIconName(floordesc.floorInfo.CR_Type, floordesc.floorInfo.cr_v1, floordesc.floorInfo.cr_v2, 0, false);
            TowerRewardImg.gameObject.SetActive(true);
            TowerRewardLabel.text       = ManagerCS.instance.GetRewardExplain(floordesc.floorInfo.CR_Type, floordesc.floorInfo.cr_v1, floordesc.floorInfo.cr_v2, 0, false);
            TowerRewardLabel.gameObject.SetActive(true);
        }

        // 잠금 표시하다
        TowerResultObj.SetActive(false);
        // Both overlays start hidden so that nothing from the previously shown floor carries over.
        TowerEnterLockObj.SetActive(false);

        // Only the coming-soon floor can be above nMaxFloor here. It shows the result text and
        // blocks entry.
        if (_floor > nMaxFloor) {
            TowerResultLabel.text = SSLocalization.Get("towerReady", 59);
            TowerResultObj.SetActive(true);
            TowerEnterLockObj.SetActive(true);		// 못들어간다
        }
        else if (_floor == nPossibleFloor) {
            // 파괴표시 미표시
        }
        else if (_floor >= nLockFloor) {
            // Floors from nLockFloor up, other than the coming-soon floor, block entry without
            // showing any result text.
            TowerEnterLockObj.SetActive(true);		// 못들어간다
        }
        else {
            // Cleared floors show the result text but keep entry open, so they can be played
            // again.
            if (_floor < nPossibleFloor) {
                TowerResultLabel.text = SSLocalization.Get("towerReady", 114);
                TowerResultObj.SetActive(true);
            }
        }

        // Shows how many tickets this floor costs.
        TowerNeedKeyLabel.text = SSLocalization.Format("towerReady", 135, floordesc.floorInfo.ticket);

        for (int i = 0; i < FloorInfoList.Count; i++)
        {
            if(FloorInfoList[i] != null)
                FloorInfoList[i].floorTrans.FindChild("Select").gameObject.SetActive(false);
        }
        
        floordesc.floorTrans.FindChild("Select").gameObject.SetActive(true);

        // Set here as well as in the click handler, so the floor that initTower shows also counts
        // as selected.
        nSelectFloor = _floor;
    }

    /// <summary>
    /// Runs when a floor item is clicked. It ignores a click on the floor already selected and on
    /// floors above the coming-soon floor; otherwise it plays a sound effect and shows the floor.
    /// </summary>
    private void selectTowerFloorBtn()
    {
        Transform _floormes = UIEventTrigger.current.transform;

        // The name is zero-padded, so "007" parses to 7.
        int nFloor = int.Parse(_floormes.name);

        if (nSelectFloor == nFloor) {
            // 같은 구역를 누룰 경우
            return;
        }

        if (nFloor > nComingSoonPossibleClickFloor) {
            // 클릭 못하는 층
            return;
        }

        nSelectFloor = nFloor;

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        showTowerFloorInfo(nSelectFloor);
    }

    /// <summary>
    /// Waits one frame before reading the item positions. It clamps the target to the coming-soon
    /// floor and scrolls only when the item sits at least half the view height up.
    /// </summary>
    private IEnumerator CoroutineMoveScroll(int _floor)
    {
        yield return null;

        if (_floor >= nComingSoonPossibleClickFloor) {
            _floor = nComingSoonPossibleClickFloor;
        }

        FloorDesc floordesc = FloorInfoList.Find(row => row.nFloor == _floor);
        if (floordesc != null )
        {
            Vector3			vecProgressY = Vector3.zero;
            Vector2			panelSize    = TowerListScrollView.panel.GetViewSize();
            Vector3			bosSize		= floordesc.floorTrans.GetComponent<BoxCollider>().size;
            float			fCheckHeight = panelSize.y * 0.5f;

            if (floordesc.floorTrans.localPosition.y >= fCheckHeight)
            {
                // Example: with a 600-high view, an item at y = 1000 and a collider 100 high, move
                // = -1000 + 300 - 50 = -750.
                float move = floordesc.floorTrans.localPosition.y * -1 + fCheckHeight - (bosSize.y * 0.5f);
                vecProgressY.y +=  move;
                TowerListScrollView.MoveRelative(vecProgressY);
                // Keeps the content inside the scroll view's bounds after the move.
                TowerListScrollView.RestrictWithinBounds(false);
            }
        }
    }

    /// <summary>
    /// Entry is refused below FortressOfDevilsLimit. If the fortress screen is the previous state,
    /// the UI pops back to it instead of pushing a new one.
    /// </summary>
    public void SelectBossFortressBtn()
    {
        if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.FortressOfDevilsLimit)
        {
            string unlockmessage = SSLocalization.Format("battlemode", 41, GameConstraints.FortressOfDevilsLimit);
            PopupManager.instance.MakeBasicOKPopup(unlockmessage, null);
            return;
        }

        if (_uiController.PreState.Peek() == UIState.TowerFortress) {
            _uiController.PopUI();
        }
        else {
            _uiController.ChangeUI2(UIState.TowerFortress, false);
        }
    }

    #region Button Event
    /// <summary>
    /// 영웅설정창으로 들어간다(출전명단 설정 창)
    /// </summary>
    public void SelectTeamManagementBtn() { _uiController.ChangeUI2(UIState.TeamManagement, false); }
    /// <summary>
    /// 장비창으로 이동한다
    /// </summary>
    public void SelectEquipEXBtn() {
        // Resets the equip screen's selected index and detail flag before opening it.
        _uiController.CurrentSelectUIdx = 0;
        _uiController.bDetailEntryEquip = false;
        _uiController.ChangeUI2(UIState.EquipEX, false);
    }

    public void SelectEnterTowerBtn()
    {
        // Uses the floor selected last. If no FloorDesc matches, it releases the hold and returns.
        FloorDesc floordesc = FloorInfoList.Find(row => row.nFloor == nSelectFloor);
        if (floordesc == null)
        {
            holdbtn = false;
            return;
        }

        if (holdbtn == true)
            return;
        holdbtn = true;

        // With fewer tickets than the floor needs, it releases the hold and offers paid entry at
        // the floor's gem price, adding the daily limit line when that information exists. OK then
        // checks gems and enters with _bCash set to true.
        if (_uiController._FinaceObject.TowerTimer.CurrentPlay < floordesc.floorInfo.ticket)
        {
            holdbtn = false;
            string cashMessage = SSLocalization.Format("towerReady", 39, floordesc.floorInfo.gem);

            ProtocolDailyActiveLimitContext p = ManagerCS.instance.GetActiveLimitInfo(PacketType.ReadyTowerRushCombatV2RequestParameter);
            if (p != null)
            {
                cashMessage += "\n" + SSLocalization.Format("mainlobby", 638, p.cur, p.max);
            }

            PopupManager.instance.MakePopup(PopupType.OKCLR, cashMessage, () =>
            {
                if (checkEnterTowerDlg(floordesc))
                {
                    enterTowerDlg(floordesc, true);
                }
            });
            return;
        }
        // With enough tickets, entry is free and holdbtn stays set until the reply has been
        // handled.
        enterTowerDlg(floordesc, false);
    }

    /// <summary>
    /// Client-side gem check. On a shortage it releases the hold, offers the store and returns
    /// false.
    /// </summary>
    private bool checkEnterTowerDlg(FloorDesc _desc)
    {
        if (_uiController._FinaceObject._Finance.cash < _desc.floorInfo.gem)
        {
            holdbtn = false;
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
            return false;
        }

        return true;
    }

    #region TowerFloorData

    /// <summary>
    /// Resets the tower state, stores the floor row in ManagerCS, and sends the entry request. The
    /// values are passed by position: category, paid flag, category id 1, floor and team index.
    /// </summary>
    private void enterTowerDlg(FloorDesc _desc, bool _bCash)
    {

        //예외 로직
        ManagerCS.instance.initTowerValue();
        _uiController.TowerFortressCategory = TowerCategory.TOWER_NONE;
        _uiController.TowerFortressLevel = 0;

        // 캐시
        ManagerCS.instance.TowerNormalFloorInfo = _desc.floorInfo;
        List<object> param = new List<object>();

        param.Add((int)TowerCategory.TOWER_NORMAL);
        param.Add(_bCash);
        param.Add(1);
        param.Add(_desc.nFloor);
        param.Add(_uiController.GetEnterLobby.usingTeamIdx);

        NetworkCS.instance.Connect(PacketType.ReadyTowerRushCombatV2RequestParameter, param, ReadyTowerRushCombatV2Dlg);
    }

    /// <summary>
    /// Only parses the reply and raises the flag; all further handling happens in
    /// ReadyTowerRushCombatV2Update.
    /// </summary>
    private void ReadyTowerRushCombatV2Dlg(ref string obj)
    {
        ReadyTowerRushCombatV2Result = JsonConvert.DeserializeObject<ReadyTowerRushCombatV2ResultParameter>(obj);
        bReadyTowerRushCombatV2Result = true;
    }

    /// <summary>
    /// Handles each stored reply once. A ticket shortage repeats the paid-entry offer and a gem
    /// shortage offers the store; both release the hold. Success loads the tower data and the map.
    /// Any other result just releases the hold.
    /// </summary>
    void ReadyTowerRushCombatV2Update() {
        if (bReadyTowerRushCombatV2Result) {
            bReadyTowerRushCombatV2Result = false;
            if (NetworkCS.ResultValue == (short)ServerCommon.ErrorCode.NotEnoughTowerTicket) {
                FloorDesc floordesc = FloorInfoList.Find(row => row.nFloor == nSelectFloor);
                if (floordesc == null) {
                    holdbtn = false;
                    return;
                }
                string cashMessage = SSLocalization.Format("towerReady", 39, floordesc.floorInfo.gem);
                ProtocolDailyActiveLimitContext p = ManagerCS.instance.GetActiveLimitInfo(PacketType.ReadyTowerRushCombatV2RequestParameter);
                if (p != null) {
                    cashMessage += "\n" + SSLocalization.Format("mainlobby", 638, p.cur, p.max);
                }

                PopupManager.instance.MakePopup(PopupType.OKCLR, cashMessage, () => {
                    if (checkEnterTowerDlg(floordesc)) {
                        enterTowerDlg(floordesc, true);
                    }
                });
                holdbtn = false;
            }
            else if (NetworkCS.ResultValue == (short)ServerCommon.ErrorCode.NotEnoughGem) {
                string cashMessage = SSLocalization.Get("arenaReady", 13);
                PopupManager.instance.MakePopup(PopupType.OKCLR, cashMessage, _uiController._FinaceObject.GoStoreDia);
                holdbtn = false;
            }
            else if (NetworkCS.CheckNetworkError()) {
                // 일일활동력 갱신
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.ReadyTowerRushCombatV2RequestParameter, ReadyTowerRushCombatV2Result.limit);

                // The dungeon, player and pet data are applied before InitInGameSetting and the
                // level load that follow. On this path holdbtn stays set.
                ManagerCS.instance.Recv_TowerRushDungeonInfo(ReadyTowerRushCombatV2Result);
                ManagerCS.instance.Recv_TowerRushPlayerDataInfo(ReadyTowerRushCombatV2Result);
                ManagerCS.instance.Recv_TowerRushPetDataInfo(ReadyTowerRushCombatV2Result);

                ManagerCS.instance.InitInGameSetting(GAME_TYPE.TOWERRUSH_GAME_TYPE);
                StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ReadyTowerRushCombatV2Result.mapresname));
            }
            else {
                holdbtn = false;
            }
        }
    }
    #endregion
    #endregion
}
