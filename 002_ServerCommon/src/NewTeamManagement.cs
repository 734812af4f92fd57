/*
 * Drives a team-management screen where the player fills the active team's leader, supporter and
 * pet slots, sorts and sells heroes and pets, sells hero material items and expands storage
 * capacity. Init snapshots the lobby's teams into beforeTeamSquad, then SetTeamState redraws
 * slots, stats and skills. Slot clicks edit the team lists held by _uiController in place, and
 * leaving compares them with the snapshot to choose between restoring it and sending a save
 * request. Network callbacks only store a result and raise a flag, and Update polls those flags
 * each frame to apply the reply. CurMode and PetCurMode, with SelectedHero and SelectedPet, carry
 * a two-click interaction in which the player first chooses a unit and then a slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

public class NewTeamManagement : MonoBehaviour
{
    public ServerCommon.DataTables.RoleTypeBuffInfo cCurGradeBuffInfo = new ServerCommon.DataTables.RoleTypeBuffInfo();
    [HideInInspector]
    public UIController _uiController;

    public MatchToPetGrid PetGridData;

    public UIGrid[] ListGrids; // state별 스킬 리스트, 재료 리스트

    public GameObject[] StateObjs;

    public GameObject[] OnGridTabBtns; // 휴먼,펫 그리드 탭 버튼
    public GameObject[] OffGridTabBtns; // 휴먼,펫 그리드 탭 버튼
    public GameObject[] AllSellObjs; // 모두판매 버튼
    public GameObject[] AllSellObjs2; // 모두판매 버튼

    public GameObject[] TeamIcon; // 내가 넣은 캐릭터
    public GameObject[] TeamSlot; // 슬롯
    public GameObject[] TeamBtn; // 팀 선택 버튼
    public GameObject[] PetIcon; // 내가 넣은 펫
    public GameObject[] PetSlot;   // 펫슬롯

    public UILabel AttLabel; // 처음 공격력
    public UILabel DefLabel; // 처음 방어력
    public UILabel HPLabel; // 처음 생명력
    public UILabel AttSpLabel; // 서포터 공격력
    public UILabel DefSpLabel; // 서포터 방어력
    public UILabel HPSpLabel; // 서포터 생명력

    public GameObject SkillObj; // 스킬 아이콘들의 부모
    public GameObject SkillLockObj; // 3번째 스킬 잠금 아이콘
    public UILabel[] SquadListLabels;

    /// <summary>
    /// Points at the herolist of the team whose teamidx equals usingTeamIdx and is reassigned by
    /// RefreshHeroTeam; a node with hsidx 0 is an empty slot.
    /// </summary>
    public List<ServerCommon.TeamSquadParameter.TeamNode> setTeamlist = null; // 팀으로 사용할 리스트
    public List<ServerCommon.TeamSquadParameter.TeamNode> setPetlist = null; // 팀으로 사용할 펫 리스트
    public List<GameObject> SelectArrows; // 팀 슬롯에 표시해야하는 애로우 모음
    public List<GameObject> SelectPetArrows; // 팀 펫 슬롯에 표시할 애로우 모음
    public List<GameObject> UserLevelObject;

    /// <summary>
    /// Holds the left-hand tab that is open. SetGridState returns early when asked for the tab
    /// already shown, and InitGridState sets None so that the first SetGridState call always
    /// applies.
    /// </summary>
    private TeamGridMenu _TeamGridMenuState;

    [HideInInspector]
    public List<NewIconManage> IconList = new List<NewIconManage>();
    [HideInInspector]
    public ServerCommon.DataTables.TeamBuffInfo cCurHeroBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();
    [HideInInspector]
    public List<ServerCommon.DataTables.HeroBases> list_CurTeamHeroBases = new List<ServerCommon.DataTables.HeroBases>();
    [HideInInspector]
    public List<ServerCommon.HeroCompanion> list_CurTeamHeroCompanion = new List<ServerCommon.HeroCompanion>();
    [HideInInspector]
    public List<ServerCommon.DataTables.Pets.PetPrime> list_CurTeamPetBases = new List<ServerCommon.DataTables.Pets.PetPrime>();
    [HideInInspector]
    public List<ServerCommon.Pets.PetCompanion> list_CurTeamPetCompanion = new List<ServerCommon.Pets.PetCompanion>();
    /// <summary>
    /// Holds the manidx values of heroes marked for sale while bSellMode is on. SelectIcon adds and
    /// removes entries, and the list is emptied whenever sell mode toggles and after a successful
    /// sale.
    /// </summary>
    [HideInInspector]
    public List<long> SellList = new List<long>();
    [HideInInspector]
    public List<long> PetSellList = new List<long>();
    [HideInInspector]
    public bool bSellMode = false;

    [HideInInspector]
    public bool bPetSellMode = false;

    /// <summary>
    /// Tracks the current step of the two-click hero slot interaction. NONE opens details on a slot
    /// click, TEAMJOIN places SelectedHero into the clicked slot, and CHANGEPOSITION swaps
    /// SelectedHero with the occupant of the clicked slot.
    /// </summary>
    private SettingMode CurMode;
    private SettingMode PetCurMode;
    /// <summary>
    /// Hold the last hero and pet counts shown in the squad labels. Update compares them with the
    /// live lists and rewrites a label only when its count changes.
    /// </summary>
    private int tmpSquadListCount;
    private int tmpPetSquadListCount;
    /// <summary>
    /// Holds the manidx chosen before a placement mode was entered; it is 0 when nothing is
    /// selected, which is SetSettingMode's default.
    /// </summary>
    private long SelectedHero;
    private long SelectedPet;
    /// <summary>
    /// Holds the capacity returned by the hero expand request until ExpandHeroUpdate applies it on
    /// a later frame, together with bExpandHero.
    /// </summary>
    private int MaxCount;
    private bool bExpandHero;
    private int PetMaxCount;
    private bool bExpandPet;
    /// <summary>
    /// Raised by SaveTeamSquadReceive and consumed by SaveTeamUpdate from Update.
    /// </summary>
    private bool bSaveTeamSquadReceive;

    /// <summary>
    /// Recycling grids that list every owned hero and pet; each cell's data wraps a companion
    /// object from the lobby lists.
    /// </summary>
    public UIReuseGrid HeroGrid;
    public UIReuseGrid PetGrid;
    public GameObject HeroSortObj;
    public GameObject[] HeroSortUnObj;
    public UIButton HeroSortBtn;
    /// <summary>
    /// Holds the material icon last clicked. OpenRightPop records it, and the sell steps read its
    /// idx and uidx.
    /// </summary>
    private GameObject OpenedIcon;
    public GameObject RightBack;

    /// <summary>
    /// Holds the snapshot of the lobby teams taken on entry and after each save request.
    /// TeamManageMentSaveTeam compares it slot by slot, and it is also handed to _uiController so
    /// that sell requests compare against the same snapshot.
    /// </summary>
    private List<ServerCommon.TeamSquadParameter> beforeTeamSquad = new List<ServerCommon.TeamSquadParameter>();
    /// <summary>
    /// Stays -1 until Init records the active team index. While it is -1, a change of the active
    /// team alone does not count as a change.
    /// </summary>
    private int beforeUsingTeamIdx = -1;

    #region 정렬
    /// <summary>
    /// Comparer for UIGrid custom sorting that orders children by their names parsed as integers,
    /// so icon 10 follows icon 9 rather than icon 1 as a string sort would place it. A child whose
    /// name is not a number makes int.Parse throw.
    /// </summary>
    private int SortAscMemberByNumber(Transform a, Transform b)
    {
        int aidx = int.Parse(a.name);
        int bidx = int.Parse(b.name);

        if (aidx > bidx)
        {
            return 1;
        }
        else if (aidx < bidx)
        {
            return -1;
        }
        return 0;
    }
    #endregion 정렬

    /// <summary>
    /// SelectSortHero sets this arrow's Y scale to -1 when bSortDirection is true and to 1
    /// otherwise, mirroring it; sortPetBtn does the same with SortPetArrow and bSortPetDirection.
    /// </summary>
    public Transform SortArrow; // 히어로 정렬 시 화살표
    public Transform SortPetArrow; // 펫 정렬 시 화살표

    #region 캐릭터 선택창 (Left)
    #region 초기화
    /// <summary>
    /// Looks up the shared UIController on the object named UIObject. Every other method goes
    /// through _uiController, so this must run before Init.
    /// </summary>
    private void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }
    /// <summary>
    /// Performs entry setup in a fixed order. SetTeamState draws into the TeamIcon entries that
    /// InitTeamIcon replaces, so InitTeamIcon must run first. SetBeforeHeroData then records the
    /// snapshot and the index of the team active on entry.
    /// </summary>
    public void Init()
    {
        // Adds and configures a TopUI only when the object has none, so repeated Init calls reuse
        // the existing one.
        if (GetComponent<TopUI>() == null)
        {
            var topui = gameObject.AddComponent<TopUI>();
            topui._type = TopUI.TopType.ETC;
            topui._subtype = TopUI.TopSubType.ETC;
            topui.TextIdx = 2;
        }
        InitTeamIcon();
        // Takes the snapshot only when the lobby has teams; with none, beforeTeamSquad keeps
        // whatever it held before.
        if (_uiController.GetEnterLobby.teams.Count != 0)
        {
            beforeTeamSquad.Clear();
            ServerCommon.TeamSquadParameter copyteam = null;
            for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
            {
                copyteam = null;
                // Stores each team through CopyTo's output rather than the live object, so that
                // later slot edits can be compared against the values at entry.
                _uiController.GetEnterLobby.teams[i].CopyTo(out copyteam);
                beforeTeamSquad.Add(copyteam);
            }
            _uiController.teamManagementBeforeTeamSquad = beforeTeamSquad;
        }
        beforeUsingTeamIdx = _uiController.GetEnterLobby.usingTeamIdx;
        _uiController.teamManagementBeforeUsingTeamIdx = beforeUsingTeamIdx;
        SetTeamState(_uiController.GetEnterLobby.usingTeamIdx);
        SetBeforeHeroData();
        StartCoroutine(SetBackBtn());
        // Only TeamBuff needs work on entry, where it opens the team buff popup; the other states
        // fall through with nothing to do.
        switch (_uiController.TeamMenu)
        {
            case TeamManagementState.Management:
                break;
            case TeamManagementState.Equip:
                break;
            case TeamManagementState.Make:
                break;
            case TeamManagementState.Material:
                break;
            case TeamManagementState.TeamBuff:
                {
                    TeamBuffBtn();
                }
                break;
            default:
                break;
        }
        // Cleared so that the requested sub-menu is acted on once and not again on the next Init
        // or InitTeamManagement.
        _uiController.TeamMenu = TeamManagementState.NONE;
    }
    /// <summary>
    /// Rebuilds the hero cell data from the freshly sorted lobby hero list and pushes it into the
    /// grid. It then attaches tutorial markers to fixed cells while a team tutorial runs. Those
    /// cell indices must exist, so the grid needs at least three cells during SetupTeam and at
    /// least one during ManageHero.
    /// </summary>
    void ReCalcGrid()
    {
        _uiController.SortHero();
        List<IReuseCellData> list_CellData = new List<IReuseCellData>();
        ItemCellData cCellData = null;
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            cCellData = new ItemCellData();
            cCellData.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
            list_CellData.Add(cCellData);
        }
        HeroGrid.ChangeItem(list_CellData);
        // Tags cells 1 and 2 with the ids teamjoin1 and teamjoin3 so the tutorial can find them;
        // the ManageHero branch tags cell 0 instead.
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.SetupTeam)
        {
            HeroGrid.CellListData[1].tag = "TUTORIAL";
            HeroGrid.CellListData[1].gameObject.AddComponent<TutorialObject>();
            HeroGrid.CellListData[1].GetComponent<TutorialObject>().idx = "teamjoin1";
            HeroGrid.CellListData[2].tag = "TUTORIAL";
            HeroGrid.CellListData[2].gameObject.AddComponent<TutorialObject>();
            HeroGrid.CellListData[2].GetComponent<TutorialObject>().idx = "teamjoin3";
        }
        else if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.ManageHero)
        {
            HeroGrid.CellListData[0].tag = "TUTORIAL";
            HeroGrid.CellListData[0].gameObject.AddComponent<TutorialObject>();
            HeroGrid.CellListData[0].GetComponent<TutorialObject>().idx = "enchanthero1";
        }
        HeroGrid.UpdateAllCellData();
    }
    /// <summary>
    /// Performs the same rebuild as ReCalcGrid for pets, without any tutorial tagging.
    /// </summary>
    void ReCalcPetGrid()
    {
        _uiController.SortPet();
        List<IReuseCellData> list_CellData = new List<IReuseCellData>();
        ItemCellData cCellData = null;
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            cCellData = new ItemCellData();
            cCellData.petCompanionData = _uiController.GetEnterLobby.petList[i];
            list_CellData.Add(cCellData);
        }
        PetGrid.ChangeItem(list_CellData);
        PetGrid.UpdateAllCellData();
    }
    /// <summary>
    /// Opens the grade filter panel and marks the currently selected grade entry.
    /// </summary>
    public void SelectSortGradeKindBtn()
    {
        HeroSortObj.SetActive(true);
        SortHeroUnObjActive(_uiController.SelectSortHeroGrade);
    }
    public void CloseSortGradeKindBtn()
    {
        HeroSortObj.SetActive(false);
    }
    /// <summary>
    /// Handles both the grade buttons and the direction button. A button whose name is an integer
    /// sets that grade filter and resets the direction to false; any other name toggles the
    /// direction. For example, the button named 3 sets SelectSortHeroGrade to 3, shows the star
    /// sprite for 3 and hides the text label, while the button named 0 shows the label instead.
    /// </summary>
    public void SelectSortHero()
    {
        int value = 0;
        UISprite sortSprite = HeroSortBtn.transform.FindChild("SortSprite").GetComponent<UISprite>();
        UILabel sortLabel = HeroSortBtn.transform.FindChild("Label").GetComponent<UILabel>();

        if (int.TryParse(UIButton.current.name, out value))
        {
            // An active marker means this grade is already selected, so the method returns without
            // resorting.
            if (HeroSortUnObj[value].activeSelf == true)
            {
                return;
            }
            _uiController.SelectSortHeroGrade = value;
            _uiController.bSortDirection = false;
            if (value > 0)
            {
                sortSprite.gameObject.SetActive(true);
                sortSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, value);
                sortSprite.MakePixelPerfect();
                sortSprite.transform.localScale = DefineClass.VECTOR_065;
                sortLabel.gameObject.SetActive(false);
            }
            else
            {
                sortSprite.gameObject.SetActive(false);
                sortLabel.gameObject.SetActive(true);
            }
        }
        else
        {
            _uiController.bSortDirection = (_uiController.bSortDirection == true) ? false : true;
        }
        // Resorts before the arrow update so the arrow reflects the direction just used.
        ReCalcGrid();
        if (SortArrow != null)
        {
            if (_uiController.bSortDirection == true)
            {
                SortArrow.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                SortArrow.localScale = new Vector3(1, 1, 1);
            }
        }

        // Parses the name again because the earlier result was not kept past the branch; only
        // grade buttons close the panel.
        if (int.TryParse(UIButton.current.name, out value))
        {
            CloseSortGradeKindBtn();
        }
    }
    /// <summary>
    /// Activates exactly the marker at _Idx and deactivates the rest; _Idx must be a valid index
    /// into HeroSortUnObj.
    /// </summary>
    private void SortHeroUnObjActive(int _Idx)
    {
        for (int i = 0; i < HeroSortUnObj.Length; i++)
        {
            if (i == _Idx)
            {
                HeroSortUnObj[_Idx].SetActive(true);
            }
            else
            {
                HeroSortUnObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pets have no grade filter, so each press toggles the direction, resorts the grid and flips
    /// the pet arrow.
    /// </summary>
    public void sortPetBtn()
    {
        _uiController.bSortPetDirection = (_uiController.bSortPetDirection == true) ? false : true;
        ReCalcPetGrid();
        if (SortPetArrow != null)
        {
            if (_uiController.bSortPetDirection == true)
            {
                SortPetArrow.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                SortPetArrow.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Refreshes usage state and rebuilds both grids from scratch. It binds SelectIcon and
    /// SelectPetIcon to every button found in the grids, including inactive ones. The tutorial
    /// check is delayed by one frame through the coroutine.
    /// </summary>
    public void InitTeamManagement()
    {
        _uiController.ReCalcUseHero();
        _uiController.ReCalcUsePet();
        StartCoroutine(CheckTutorialWaintForFrame());
        InitMaterialGrid();
        GetComponent<TopUI>().InitTopTitle();
        InitGridState();
        HeroGrid.ClearItem(false);
        _uiController.SortHero();
        ItemCellData cCellData = null;
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            cCellData = new ItemCellData();
            cCellData.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
            HeroGrid.AddItem(cCellData, false);
        }
        HeroGrid.UpdateAllCellData();
        // Binds the buttons after the cells are filled so each cell's onClick points at
        // SelectIcon. EventDelegate.Set replaces a handler rather than appending one, so
        // rebuilding does not stack handlers.
        UIButton[] cButtons = HeroGrid.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < cButtons.Length; ++i)
            EventDelegate.Set(cButtons[i].onClick, SelectIcon);
        PetGrid.ClearItem(false);
        _uiController.SortPet();
        ItemCellData cCellPetData = null;
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            cCellPetData = new ItemCellData();
            cCellPetData.petCompanionData = _uiController.GetEnterLobby.petList[i];
            PetGrid.AddItem(cCellPetData, false);
        }
        PetGrid.UpdateAllCellData();
        cButtons = PetGrid.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < cButtons.Length; ++i)
            EventDelegate.Set(cButtons[i].onClick, SelectPetIcon);
        switch (_uiController.TeamMenu)
        {
            case TeamManagementState.TeamBuff:
                {
                    TeamBuffBtn();
                }
                break;
            default:
                break;
        }
        _uiController.TeamMenu = TeamManagementState.NONE;
    }
    /// <summary>
    /// Coroutine started from Init. It resets the hero setting mode, waits one frame, then clears
    /// the back button's handlers and adds SelectBackBtn as the only action.
    /// </summary>
    public IEnumerator SetBackBtn()
    {
        SetSettingMode(SettingMode.NONE);
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }
    /// <summary>
    /// Restores the hero sort to grade 0 with the direction false and shows the label instead of
    /// the star sprite. It runs on leaving, so the next visit starts from that state.
    /// </summary>
    void ResetSort()
    {
        UISprite sortSprite = HeroSortBtn.transform.FindChild("SortSprite").GetComponent<UISprite>();
        UILabel sortLabel = HeroSortBtn.transform.FindChild("Label").GetComponent<UILabel>();
        _uiController.SelectSortHeroGrade = 0;
        _uiController.bSortDirection = false;
        sortSprite.gameObject.SetActive(false);
        sortLabel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Back button handler. It leaves any placement or sell mode and closes small popups before
    /// deciding whether to save, so no half-finished selection remains.
    /// </summary>
    public void SelectBackBtn()
    {
        ResetAllSettingMode();
        ResetAllSellMode();

        PopupManager.instance.RemoveSmallPops();

        TeamManageMentSaveTeam();
        
    }
    
    /// <summary>
    /// Decides between discarding and saving. It sets bTeamManagementBackKeyNetworkCheck if any
    /// hero or pet slot differs from the snapshot or if the active team changed. When nothing
    /// changed, the live teams are rebuilt from the snapshot and the screen is popped at once;
    /// otherwise SaveTeamSquad sends the teams, and the pop waits for SaveTeamUpdate. The indexing
    /// assumes the snapshot has the same team count and per-team slot counts as the live lists.
    /// </summary>
    public void TeamManageMentSaveTeam()
    {
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != beforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    // Break leaves only the slot loop; the outer loop keeps running but cannot
                    // clear the flag.
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            // Compares pets only when no hero slot differed.
            if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != beforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // Switching the active team with unchanged slots still counts as a change, unless no index
        // was recorded and the field still holds -1.
        if ((!beforeUsingTeamIdx.Equals(-1)) && (_uiController.bTeamManagementBackKeyNetworkCheck == false) && (_uiController.GetEnterLobby.usingTeamIdx != beforeUsingTeamIdx))
        {
            _uiController.bTeamManagementBackKeyNetworkCheck = true;
        }
        if (_uiController.bTeamManagementBackKeyNetworkCheck == false)
        {
            // Resets the live lists and the active index to the snapshot before popping the
            // screen.
            _uiController.GetEnterLobby.teams.Clear();
            ServerCommon.TeamSquadParameter copyteam = null;
            for (int i = 0; i < beforeTeamSquad.Count; ++i)
            {
                copyteam = null;
                beforeTeamSquad[i].CopyTo(out copyteam);
                _uiController.GetEnterLobby.teams.Add(copyteam);
            }
            _uiController.GetEnterLobby.usingTeamIdx = beforeUsingTeamIdx;
            GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
            _uiController.PopUI();
        }
        else
        {
            SaveTeamSquad();
        }

        ResetSort();
        
    }
    #endregion 초기화

    #region 캐릭터 조각(마스터리)
    // 캐릭터 조각 아이콘 세팅
    public void SetHeroMaterialIcons()
    {
        // Rebuilds the material grid. Children are destroyed backwards so that removing one does
        // not shift the indices still to be visited, and DestroyImmediate removes them before the
        // new children are added.
        for (int i = ListGrids[2].transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.DestroyImmediate(ListGrids[2].transform.GetChild(i).gameObject);
        }
        List<ServerCommon.ItemArticle> heroes = _uiController.GetEnterLobby.heroMaterialList;
        // Sorts the lobby's material list in place, by higher grade first, then lower groupno,
        // then lower idx. For example, grade 5 sorts before grade 3, and at equal grade and
        // groupno, idx 101 comes before idx 205.
        heroes.Sort((a, b) =>
        {
            var itemA = TableManagerCS.instance.ItemTable.Find(a.idx);
            var itemB = TableManagerCS.instance.ItemTable.Find(b.idx);

            // 등급이 높은걸 위로 보낸다
            if (itemA.grade < itemB.grade)
                return 1;
            if (itemA.grade > itemB.grade)
                return -1;

            // 그룹 번호가 낮은걸 위로 보낸다
            if (itemA.groupno > itemB.groupno)
                return 1;
            if (itemA.groupno < itemB.groupno)
                return -1;

            // 아이템 idx가 낮은걸 위로 보낸다
            if (a.idx > b.idx)
                return 1;
            if (a.idx < b.idx)
                return -1;
            return 0;
        });

        GameObject tempObj = null;

        for (int i = 0; i < heroes.Count; i++)
        {
            // Names each child by its position in the sorted list so that SortAscMemberByNumber
            // keeps that order when the grid repositions.
            tempObj = NGUITools.AddChild(ListGrids[2].gameObject, ManagerCS.instance.IconItem);
            tempObj.GetComponent<IconManage>().SetIconMaterialLabel(heroes[i]);
            tempObj.GetComponent<IconManage>().uidx = heroes[i].manidx;
            tempObj.name = i.ToString();
            tempObj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectHeroMaterialIcon));
        }

        // Sets custom sorting after the children exist; repositionNow defers the layout to the
        // grid's next update.
        ListGrids[2].sorting = UIGrid.Sorting.Custom;
        ListGrids[2].onCustomSort = SortAscMemberByNumber;
        ListGrids[2].repositionNow = true;
    }

    // 캐릭터 조각 사용하면 설명하는 팝업
    public void SelectHeroMaterialIcon()
    {
        // Records the clicked icon first, because the popup lookup reads OpenedIcon's uidx to find
        // the material whose manidx matches it.
        OpenRightPop();

        PopupManager.instance.MakeHeroMaterialPopup(PopupType.HEROMATERIALITEM, "aa", null, SellHeroMaterialPopDlg, CloseRightPop
            , _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == OpenedIcon.GetComponent<IconManage>().uidx)
            , PopupItemSubType.NORMAL);
    }

    /// <summary>
    /// 아이템 판매 팝업창 보여주기, 확인 누르면 판매 서버 통신
    /// </summary>
    private void SellHeroMaterialPopDlg()
    {
        // Builds the confirmation text from the item's name and its sell price multiplied by the
        // chosen count; for example, a sellprice of 50 with SellCount 3 shows 150.
        string param_Item = string.Format(
            SSLocalization.Get("Hero_Equip", 38),
            TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).itmnames,
            TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).sellprice * PopupManager.SellCount
            );
        PopupManager.instance.MakePopup(PopupType.OKCLR
                 , param_Item
                 , SellHeroMaterialBtnDlg, null);
    }

    /// <summary>
    /// 히어로 조각 판매 아이콘 오픈 될 경우 아이템 정보 보여주는 팝업창 뒤에 배경 추가
    /// </summary>
    public void OpenRightPop()
    {
        // Keeps the previous OpenedIcon when no event trigger is current. Resetting SellCount to 1
        // starts every popup at a count of one.
        if (UIEventTrigger.current != null)
        {
            OpenedIcon = UIEventTrigger.current.gameObject;
        }
        RightBack.SetActive(true);
        PopupManager.SellCount = 1;
    }
    /// <summary>
    /// 히어로 조각 판매 팝업 닫힐 시 뒤 배경 비활성화
    /// </summary>
    public void CloseRightPop()
    {
        // Resets SellCount on close as well, so a later popup does not inherit the count.
        RightBack.SetActive(false);
        PopupManager.SellCount = 1;
    }

    /// <summary>
    /// Holds the manidx of the material sent in the last sell request; the result handler looks it
    /// up again in the lobby list.
    /// </summary>
    long lastSelectedItem = 0;

    /// <summary>
    /// Passes positional request parameters: the manidx first, then the count to sell.
    /// </summary>
    private void SellHeroMaterialBtnDlg()
    {
        List<object> param = new List<object>();
        lastSelectedItem = OpenedIcon.GetComponent<IconManage>().uidx;
        param.Add(lastSelectedItem);
        param.Add(PopupManager.SellCount);

        NetworkCS.instance.Connect(ServerCommon.PacketType.SellHeroMaterialRequestParameter, param, SellHeroMaterialNetDlg);
    }

    ServerCommon.SellHeroMaterialResultParameter SellHeroMaterialResult = null;
    bool bHeroMaterialSellReceive = false;

    /// <summary>
    /// Network callback that only stores the parsed result and raises the flag;
    /// HeroMaterialSellReceive applies it from Update.
    /// </summary>
    void SellHeroMaterialNetDlg(ref string obj)
    {
        SellHeroMaterialResult = JsonConvert.DeserializeObject<ServerCommon.SellHeroMaterialResultParameter>(obj);
        bHeroMaterialSellReceive = true;
    }

    /// <summary>
    /// Applies a material sale once the flag is raised and no network error is reported. A
    /// remaining count of 0 removes the entry from the lobby list and destroys the grid child whose
    /// uidx matches OpenedIcon. Any other count is written to the stored entry and to the icon
    /// label, so selling 3 of 5 leaves updated.cnt at 2 and the label shows 2.
    /// </summary>
    void HeroMaterialSellReceive()
    {
        if (bHeroMaterialSellReceive == true)
        {
            // Clears the flag before the error check so that a failed reply is processed only
            // once.
            bHeroMaterialSellReceive = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                CloseRightPop();
                PopupManager.instance.RemoveAllPops();

                if (SellHeroMaterialResult.updated.cnt == 0)
                {
                    _uiController.GetEnterLobby.heroMaterialList.Remove(
                        _uiController.GetEnterLobby.heroMaterialList.Find(
                        row => row.manidx == lastSelectedItem));

                    for (int i = 0; i < ListGrids[2].transform.childCount; ++i)
                    {
                        if (ListGrids[2].transform.GetChild(i).GetComponent<IconManage>().uidx == OpenedIcon.GetComponent<IconManage>().uidx)
                        {
                            NGUITools.Destroy(ListGrids[2].transform.GetChild(i).gameObject);
                            break;
                        }
                    }
                }
                else
                {
                    _uiController.GetEnterLobby.heroMaterialList.Find(
                        row => row.manidx == lastSelectedItem).cnt = SellHeroMaterialResult.updated.cnt;
                    OpenedIcon.GetComponent<IconManage>().ItemCount.text = SellHeroMaterialResult.updated.cnt.ToString();
                }
                // Repositions the grid in both cases so that a destroyed child leaves no gap.
                ListGrids[2].repositionNow = true;
            }
        }
    }

    #endregion 캐릭터 조각(마스터리)


    /// <summary>
    /// Per-frame driver. It applies expand results, refreshes the count labels when list sizes
    /// change, then processes pending save, hero sale, pet sale and material sale replies. Hero
    /// counts come from GetHeroList, while pet counts come from GetEnterLobby.
    /// </summary>
    void Update()
    {
        ExpandHeroUpdate();
        ExpandPetUpdate();
        if (_uiController.GetHeroList.heroes.Count != tmpSquadListCount)
        {
            tmpSquadListCount = _uiController.GetHeroList.heroes.Count;
            SetSquadListCount(TeamGridMenu.Hero, tmpSquadListCount, _uiController.GetHeroList.heroMaxCapacity);
        }
        if (_uiController.GetEnterLobby.petList.Count != tmpPetSquadListCount)
        {
            tmpPetSquadListCount = _uiController.GetEnterLobby.petList.Count;
            SetSquadListCount(TeamGridMenu.Pet, tmpPetSquadListCount, _uiController.GetEnterLobby.petMaxCapacity);
        }
        SaveTeamUpdate();
        SellHeroUpdate();
        SellPetUpdate();
        HeroMaterialSellReceive();
    }
    /// <summary>
    /// TopUI exists only after Init adds it, so an enable that happens before Init skips the title
    /// refresh.
    /// </summary>
    void OnEnable()
    {
        if(GetComponent<TopUI>() != null)
            GetComponent<TopUI>().InitTopTitle();
    }
    /// <summary>
    /// Shows the help popup using the text of the client message whose idx is 1.
    /// </summary>
    public void HelpBtn()
    {
        PopupManager.instance.MakeRefina_HelpPopup(
            
            TableManagerCS.instance.ClientMessageTable.clientmessage.Find(row => row.idx == 1).text
            );
    }
    // 초기 캐릭터 조각 세팅
    public void InitMaterialGrid()
    {
        SetHeroMaterialIcons();
    }

    #region 그리드 세팅

    public void InitGridState()
    {
        _TeamGridMenuState = TeamGridMenu.None;
    }

    /// <summary>
    /// Switches the left tab. It hides all three tab sets, shows the set at the enum value minus
    /// one, clears setting and sell modes, then refreshes either the count label or the material
    /// layout; a state whose value is 1 shows element 0. Passing the tab that is already open
    /// returns before the click sound plays.
    /// </summary>
    public void SetGridState(TeamGridMenu _state)
    {
        if (_TeamGridMenuState == _state)
            return;
        
        _TeamGridMenuState = _state;
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        // The loop assumes three entries in each of OnGridTabBtns, OffGridTabBtns and StateObjs.
        for (int i = 0; i < 3; ++i)
        {
            OnGridTabBtns[i].SetActive(false);
            OffGridTabBtns[i].SetActive(true);
            StateObjs[i].gameObject.SetActive(false);
        }
        OnGridTabBtns[(int)_TeamGridMenuState - 1].SetActive(true);
        OffGridTabBtns[(int)_TeamGridMenuState - 1].SetActive(false); 
        StateObjs[(int)_TeamGridMenuState - 1].gameObject.SetActive(true);

        ResetAllSettingMode();
        ResetAllSellMode();

        PopupManager.instance.RemoveSmallPops();

        switch (_TeamGridMenuState)
        {
            case TeamGridMenu.Hero:
                SetSquadListCount(TeamGridMenu.Hero, _uiController.GetHeroList.heroes.Count, _uiController.GetHeroList.heroMaxCapacity);
                if (_uiController.bChangeHeroSquad == true)
                { 
                    _uiController.bChangeHeroSquad = false;
                }
                break;
            case TeamGridMenu.Pet:
                SetSquadListCount(TeamGridMenu.Pet, _uiController.GetEnterLobby.petList.Count, _uiController.GetEnterLobby.petMaxCapacity);
                if (_uiController.bChangePetSquad == true)
                {
                    _uiController.bChangePetSquad = false;
                }
                break;
            case TeamGridMenu.Material:
                SimpleSort(TeamGridMenu.Material);
                break;
        }
    }
    
    public void SelectHeroGridTabBtn()
    {
        SetGridState(TeamGridMenu.Hero);
    }

    public void SelectPetGridTabBtn()
    {
        SetGridState(TeamGridMenu.Pet);
    }

    /// <summary>
    /// Waits one frame, then sets the pet scroll view's movement to vertical.
    /// </summary>
    IEnumerator verticalPet()
    {
        yield return null;
        PetGridData.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
    }

    public void SelectMaterialGridTabBtn()
    {
        SetGridState(TeamGridMenu.Material);
    }
   
    #endregion 그리드 세팅

    #region 팀세팅
    /// <summary>
    /// Instantiates a hero icon as a child of each placeholder in TeamIcon and PetIcon and stores
    /// the new icon in place of the placeholder. Afterwards each entry's parent is the original
    /// slot object. SelectLeftIcon and SelectLeftPetIcon parse that parent's name, and its select
    /// child marks valid targets. Init runs this once.
    /// </summary>
    void InitTeamIcon()
    {
        for (int i = 0; i < TeamIcon.Length; i++)
        {
            TeamIcon[i] = NGUITools.AddChild(TeamIcon[i].gameObject, ManagerCS.instance.IconHero);
            EventDelegate.Set(TeamIcon[i].GetComponent<UIButton>().onClick, SelectLeftIcon);
        }
        for (int i = 0; i < PetIcon.Length; ++i)
        {
            PetIcon[i] = NGUITools.AddChild(PetIcon[i].gameObject, ManagerCS.instance.IconHero);
            EventDelegate.Set(PetIcon[i].GetComponent<UIButton>().onClick, SelectLeftPetIcon);
        }
    }

    /// <summary>
    /// Locks the supporter slots that the player's level does not yet allow. A count below 4 hides
    /// SelectArrows[4] and shows UserLevelObject[1] with the level required for 4 supports; a count
    /// below 3 does the same for SelectArrows[3] and UserLevelObject[0]. With a count of 2, both
    /// lock labels show their required levels.
    /// </summary>
    public void CalcSupportSlot()
    {
        int cnt = TableManagerCS.instance.GetSupportCnt(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
        if (cnt < 4)
        {
            UserLevelObject[1].SetActive(true);
            SelectArrows[4].GetComponent<UISprite>().enabled = false;
            UserLevelObject[1].transform.FindChild("lv").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 1, TableManagerCS.instance.GetMinLvOfSupport(4));
        }
        else
        {
            UserLevelObject[1].SetActive(false);
            SelectArrows[4].GetComponent<UISprite>().enabled = true;
        }
        if (cnt < 3)
        {
            UserLevelObject[0].SetActive(true);
            SelectArrows[3].GetComponent<UISprite>().enabled = false;
            UserLevelObject[0].transform.FindChild("lv").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 1, TableManagerCS.instance.GetMinLvOfSupport(3));
        }
        else
        {
            UserLevelObject[0].SetActive(false);
            SelectArrows[3].GetComponent<UISprite>().enabled = true;
        }
    }

    /// <summary>
    /// Team tab click handler. The trigger is named team followed by a number, so team2 selects
    /// team 2.
    /// </summary>
    public void SetTeamStateBtn()
    {
        ResetAllSettingMode();
        ResetAllSellMode();
        PopupManager.instance.RemoveSmallPops();
        int teamidx = int.Parse(UIEventTrigger.current.name.Replace("team", string.Empty));

        SetTeamState(teamidx);
    }

    public void SetTeamStateDlg()
    {
        SetTeamState();
    }

    /// <summary>
    /// Makes teamidx the active team, or redraws the current team when called with -1, then lights
    /// only TeamBtn[teamidx - 1] before redrawing slots, stats and skills; teamidx 2, for example,
    /// turns on TeamBtn[1] and turns off the rest. Any pending placement mode is cancelled.
    /// </summary>
    public void SetTeamState(int teamidx = -1)
    {
        if (teamidx != -1)
        {
            _uiController.GetEnterLobby.usingTeamIdx = teamidx;
        }
        else
        {
            teamidx = _uiController.GetEnterLobby.usingTeamIdx;
        }
        bool tf = false; //on/off tf값
        for (int i = 0; i < TeamBtn.Length; i++)
        {
            tf = false;
            if (i == teamidx - 1)
                tf = true;
            TeamBtn[i].transform.FindChild("off").gameObject.SetActive(!tf);
            TeamBtn[i].transform.FindChild("on").gameObject.SetActive(tf);
        }
        RefreshHeroTeam();
        RefreshPetTeam();
        CalcAbility();
        SetSkillIcon();
        if (CurMode != SettingMode.NONE)
            SetSettingMode(SettingMode.NONE);
        if (PetCurMode != SettingMode.NONE)
            SetPetSettingMode(SettingMode.NONE);
        ReCalcGrid();
    }

    //팀상태 변경 시 갱신
    public void RefreshHeroTeam()
    {
        // Finds the active team in GetHeroList and draws slots 1 to 5 from its nodes. Each of
        // those slot numbers must exist in herolist, because the result of Find is dereferenced.
        setTeamlist = _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist;
        
        long uidx = 0;
        for (int i = 1; i <= 5; i++)
        {
            uidx = setTeamlist.Find(row => row.slotidx == i).hsidx;
            SetSlot(uidx, (ServerCommon.TeamSquadSlot)i);
        }
        ReCalcGrid();
    }

    //팀상태 변경 시 갱신 펫
    public void RefreshPetTeam()
    {
        // Draws only pet slot 1; a missing node is shown as an empty slot rather than being
        // dereferenced.
        setPetlist = _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).petList;
        ServerCommon.TeamSquadParameter.TeamNode cSlotNode = null;
        long uidx = 0;
        for (int i = 0; i < 1; i++)
        {
            cSlotNode = setPetlist.Find(row => row.slotidx == i + 1);
            uidx = 0;
            if (cSlotNode != null)
                  uidx = setPetlist.Find(row => row.slotidx == i + 1).hsidx;
            SetPetSlot(uidx, (ServerCommon.Pets.PetSlotInTeam)(i + 1) );

        }
        ReCalcPetGrid();
    }

    /// <summary>
    /// The order matters: SetSupporterAbility rebuilds the team lists and the team buff that
    /// SetAbility and SetSkillIcon then read.
    /// </summary>
    public void CalcAbility()
    {
        SetSupporterAbility();
        SetAbility();
        SetSkillIcon();
    }
    #endregion 팀세팅

    #region 캐릭터 선택창 (Left) 팀 아이콘
    /// Left 팀 아이콘 관련 함수
    private void SetSlot(long uidx, ServerCommon.TeamSquadSlot slot)
    {
        // A uidx of 0 empties a slot, but the leader slot is never drawn empty. TeamSlot holds
        // placeholders only for the non-leader slots, so it is indexed by slot minus two while
        // TeamIcon is indexed by slot minus one; slot 3, for example, uses TeamIcon[2] and
        // TeamSlot[1].
        if (uidx == 0)
        {
            if (slot == ServerCommon.TeamSquadSlot.Leader)
                return;

            TeamIcon[(int)slot-1].GetComponent<NewIconManage>().InitData();
            TeamSlot[(int)slot-2].SetActive(true);

            TeamIcon[(int)slot-1].SetActive(false);
        }
        else
        {
            TeamIcon[(int)slot-1].SetActive(true);
            // Looks the hero up by manidx in GetHeroList.
            TeamIcon[(int)slot-1].GetComponent<NewIconManage>().SetHero(_uiController.GetHeroList.heroes.Find(row => row.manidx == uidx), 0f, false, true);
            if (slot != ServerCommon.TeamSquadSlot.Leader)
            {
                TeamSlot[(int)slot-2].SetActive(false);
            }
        }
    }

    private void SetPetSlot(long uidx, ServerCommon.Pets.PetSlotInTeam slot)
    {
        // Works like SetSlot for pets, except that every pet slot has a placeholder, so both
        // arrays are indexed by slot minus one.
        if (uidx == 0)
        {
            PetSlot[(int)slot - 1].SetActive(true);
            PetIcon[(int)slot - 1].SetActive(false);
            PetIcon[(int)slot - 1].GetComponent<NewIconManage>().InitData();
        }
        else
        {
            PetSlot[(int)slot - 1].SetActive(false);
            PetIcon[(int)slot - 1].SetActive(true);
            PetIcon[(int)slot - 1].GetComponent<NewIconManage>().SetPet(_uiController.GetEnterLobby.petList.Find(row => row.manidx == uidx), 0f, false, true) ;
        }
    }

    /// <summary>
    /// Shows the displayed hero's attack, defense and HP. It collects each bonus source, namely
    /// monthly hero mods, guild buffs matching the hero's role type, the team buff and the costume.
    /// GetAbilityEx then fills abilityPart and cuaFromEquipment, and supporter stats are added. The
    /// summed bonus values only choose the color tag and whether supporter stats are shown.
    /// </summary>
    void SetAbility()
    {
        // Takes the first filled slot of the active team as built by SetCurrTeamHeroBase, so
        // SetSupporterAbility must have run first.
        ServerCommon.HeroCompanion hero = list_CurTeamHeroCompanion[0];

        ServerCommon.CombatUnitAbilityMods tModPerLevel = new ServerCommon.CombatUnitAbilityMods();
        ServerCommon.CombatUnitAbilities tCuaPerLevel = new ServerCommon.CombatUnitAbilities();
        bool bEntered = false;
        // Applies monthly bonuses only if the hero's idx appears in heroIdList; otherwise the
        // empty mods and abilities created above are passed on.
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; ++i)
            {
                if (hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    bEntered = true;
                    break;
                }
            }
        }
        if (bEntered == true)
        {
            //리더히어로이고 해금정보에 포함할 경우만 적용된다.
            if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
                tModPerLevel = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
            if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
                tCuaPerLevel = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
        }
        //맨션길드버프
        ServerCommon.CombatUnitAbilities cuaFromMansion = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilityMods modFromMansion = new ServerCommon.CombatUnitAbilityMods();
        ServerCommon.HeroCombatRoleType chRoleType = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx).HEROTYPE;
        ServerCommon.DataTables.GuildBuffProcessor processor = null;
         
        // Skips guild buffs that have no processor or whose processor does not match the hero's
        // role type; matching buffs accumulate into the mansion totals.
        for (int i = 0; i < _uiController.GetEnterLobby.activatedguildbuffList.Count; ++i)
        {
            processor = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_uiController.GetEnterLobby.activatedguildbuffList[i].buffidx,
                _uiController.GetEnterLobby.activatedguildbuffList[i].bufflv).processor;
            if (processor == null)
                continue;
            
            if (processor.IsMatch(chRoleType) == false)
                continue;

            if (processor.cua != null)
                cuaFromMansion.Add(processor.cua);
            if (processor.mod != null)
                modFromMansion.Add(processor.mod);
        }

        //추가능력
        ServerCommon.CombatUnitAbilities cuaFromTeamBuff = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilityMods modFromTeamBuff = new ServerCommon.CombatUnitAbilityMods();

        ServerCommon.DataTables.TeamBuffInfo cCurTeamBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();
        // Fills a fresh TeamBuffInfo from cCurHeroBuffInfo through CopyFrom and passes that
        // record, not the field itself.
        TableManagerCS.instance.TeamBuffTable.CopyFrom(cCurTeamBuffInfo, cCurHeroBuffInfo);

        //장비능력
        ServerCommon.CombatUnitAbilities cuaFromEquipment = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilities abilityRuneSoulSlot = new ServerCommon.CombatUnitAbilities();
        ServerCommon.DataTables.SupportPassiveBuff supportBuffValue = new ServerCommon.DataTables.SupportPassiveBuff();

        ServerCommon.DataTables.CostumeStatDesc curCostumeDesc = TableManagerCS.instance.HeroTable.GetCostumeAbility(hero, _uiController.GetEnterLobby.costumeList);
        ServerCommon.CombatUnitAbilities cuaFromCostume = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilities abilityPart = new ServerCommon.CombatUnitAbilities();
        TableManagerCS.instance.HeroTable.GetAbilityEx(hero, abilityPart, cuaFromEquipment,
            cCurTeamBuffInfo, tModPerLevel, tCuaPerLevel, cuaFromMansion, modFromMansion,
            cuaFromTeamBuff, modFromTeamBuff, cuaFromCostume, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, 
            _uiController.GetEnterLobby.runes, abilityRuneSoulSlot, supportBuffValue, _uiController.GetEnterLobby.costumeList);

        #region 능력치 계산(velocity제외)
        // Sums every bonus term for each stat; only the sign of each sum is used. If every term is
        // 0, fAtkPW stays 0 unless a supporter adds attack.
        float fAtkPW = tModPerLevel.atkPWRate + tCuaPerLevel.atkPW + modFromMansion.atkPWRate + cuaFromMansion.atkPW + modFromTeamBuff.atkPWRate + cuaFromTeamBuff.atkPW +
            cCurTeamBuffInfo.AddAtkPow + cCurTeamBuffInfo.IncRateAtkPow + cuaFromCostume.atkPW + curCostumeDesc.atkRate;
        float fDefPW = tModPerLevel.defPWRate + tCuaPerLevel.defPW + modFromMansion.defPWRate + cuaFromMansion.defPW + modFromTeamBuff.defPWRate + cuaFromTeamBuff.defPW +
            cCurTeamBuffInfo.AddDefPow + cCurTeamBuffInfo.IncRateDefPow + cuaFromCostume.defPW + curCostumeDesc.defRate;
        float fMaxHp = tModPerLevel.maxHPRate + tCuaPerLevel.maxHp + modFromMansion.maxHPRate + cuaFromMansion.maxHp + modFromTeamBuff.maxHPRate + cuaFromTeamBuff.maxHp +
            cCurTeamBuffInfo.AddMaxLife + cCurTeamBuffInfo.IncRateMaxHP + cuaFromCostume.maxHp + curCostumeDesc.hpRate;
        #endregion
        #region 서포터능력
        ServerCommon.CombatUnitAbilities tLeader = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(list_CurTeamHeroCompanion,
            _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,
            _uiController.GetEnterLobby.activatedguildbuffList,
            TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,
            TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,
            
            cCurTeamBuffInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.modInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.cua,
            _uiController.GetEnterLobby.runes,
            _uiController.GetEnterLobby.costumeList);
        int iSprtAtkPW = tLeader.atkPW;
        int iSprtDefPW = tLeader.defPW;
        int iSprtMaxHP = tLeader.maxHp;
        // Adds supporter stats into the sign test, so a nonzero supporter value alone can make a
        // sum nonzero.
        fAtkPW += iSprtAtkPW;
        fDefPW += iSprtDefPW;
        fMaxHp += iSprtMaxHP;
        #endregion

        // Gives positive and negative sums different NGUI color tags, and both include supporter
        // attack; a zero sum shows base plus equipment only. For example, base 1200, supporter 150
        // and equipment 300 with a positive sum shows [A0FF30]1650.
        if (fAtkPW > 0)
            AttLabel.text = string.Format("[A0FF30]{0}", abilityPart.atkPW + iSprtAtkPW + cuaFromEquipment.atkPW);
        else if(fAtkPW < 0)
            AttLabel.text = string.Format("[BF1915]{0}", abilityPart.atkPW + iSprtAtkPW + cuaFromEquipment.atkPW);
        else
            AttLabel.text = string.Format("{0}", abilityPart.atkPW + cuaFromEquipment.atkPW);

        if (fDefPW > 0)
            DefLabel.text = string.Format("[A0FF30]{0}", abilityPart.defPW + iSprtDefPW + cuaFromEquipment.defPW);
        else if (fDefPW < 0)
            DefLabel.text = string.Format("[BF1915]{0}", abilityPart.defPW + iSprtDefPW + cuaFromEquipment.defPW);
        else
            DefLabel.text = string.Format("{0}", abilityPart.defPW + cuaFromEquipment.defPW);

        if (fMaxHp > 0)
            HPLabel.text = string.Format("[A0FF30]{0}", abilityPart.maxHp + iSprtMaxHP + cuaFromEquipment.maxHp);
        else if (fMaxHp < 0)
            HPLabel.text = string.Format("[BF1915]{0}", abilityPart.maxHp + iSprtMaxHP + cuaFromEquipment.maxHp);
        else
            HPLabel.text = string.Format("{0}", abilityPart.maxHp + cuaFromEquipment.maxHp);
    }

    /// <summary>
    /// Binds the displayed hero's three skill slots from its table row. A skill id above 0 loads
    /// the icon and binds a click that opens the explanation, and only the first skill gets
    /// cooldown text. A missing third skill releases its texture and shows the lock icon, whose
    /// click opens a small popup.
    /// </summary>
    void SetSkillIcon()
    {
        // 히어로 정보 받아오기
        ServerCommon.HeroCompanion hero = list_CurTeamHeroCompanion[0];
        ServerCommon.DataTables.HeroBases temp = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx);

        // 스킬 아이콘 설정
        UIEventTrigger SkillObject1 = SkillObj.transform.FindChild("1").GetComponent<UIEventTrigger>();
        // Clears the handler first so that a hero without this skill leaves no handler from the
        // previously shown hero.
        SkillObject1.onClick.Clear();
        if (temp.skillprimary > 0)
        {
            ServerCommon.DataTables.SkillDesc skillParam1 = null;
            ServerCommon.DataTables.SkillOptionDesc skillOption1 = null;
            TableManagerCS.instance.SkillPrimaryHeroTable.Find(temp.skillprimary, ref skillParam1, ref skillOption1);
            SkillObj.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption1.g_index);
            
            // 스킬 이름, 설명, 쿨타임
            string skillName1 = skillParam1.skillname;
            string skillExplain1 = skillParam1.explain;
            string coolTime1 = string.Empty;
            // Adds cooldown text only when skillcool is positive.
            if (temp.skillcool > 0)
            {
                coolTime1 = SSLocalization.Format("Hero_Equip", 45, temp.skillcool);
            }

            // The lambda captures the strings computed just above, so each click shows the skill
            // of the hero that was bound.
            EventDelegate.Set(SkillObject1.onClick, () => selectSkillExplainBtn(skillName1, coolTime1, skillExplain1));
        }
        UIEventTrigger SkillObject2 = SkillObj.transform.FindChild("2").GetComponent<UIEventTrigger>();
        SkillObject2.onClick.Clear();
        if (temp.skillsecondary > 0)
        {
            ServerCommon.DataTables.SkillDesc skillParam2 = null;
            ServerCommon.DataTables.SkillOptionDesc skillOption2 = null;
            TableManagerCS.instance.SkillSecondaryHeroTable.Find(temp.skillsecondary, ref skillParam2, ref skillOption2);
            SkillObj.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption2.g_index);
            // 스킬 이름, 설명, 쿨타임
            string skillName2 = skillParam2.skillname;
            string skillExplain2 = skillParam2.explain;
            EventDelegate.Set(SkillObject2.onClick, () => selectSkillExplainBtn(skillName2, string.Empty, skillExplain2));
        }
        UIEventTrigger SkillObject3 = SkillObj.transform.FindChild("3").GetComponent<UIEventTrigger>();
        SkillObject3.onClick.Clear();
        if (temp.skillprimary2 > 0)
        {
            ServerCommon.DataTables.SkillDesc skillParam3 = null;
            ServerCommon.DataTables.SkillOptionDesc skillOption3 = null;
            TableManagerCS.instance.SkillPrimaryHeroTable2.Find(temp.skillprimary2, ref skillParam3, ref skillOption3);
            SkillObj.transform.FindChild("3").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption3.g_index);
            // 스킬 이름, 설명, 쿨타임
            string skillName3 = skillParam3.skillname;
            string skillExplain3 = skillParam3.explain;
            string coolTime3 = string.Empty;
            EventDelegate.Set(SkillObject3.onClick, () => selectSkillExplainBtn(skillName3, coolTime3, skillExplain3));
            SkillLockObj.SetActive(false);
        }
        else
        {
            SkillObj.transform.FindChild("3").GetComponent<IconLoad>().ReleaseTexture();
            SkillLockObj.gameObject.SetActive(true);

            UIEventTrigger thirdObject= SkillLockObj.GetComponent<UIEventTrigger>();
            thirdObject.onClick.Clear();
            // Places the lock popup at the clicked trigger's position, offset to the right and
            // slightly down.
            EventDelegate.Set(thirdObject.onClick, () => PopupManager.instance.MakePopup(PopupType.SMALLPOP2
                 , SSLocalization.Format("Hero_Equip", 102)
                 , null ,null, UIEventTrigger.current.transform.position + new Vector3(0.7f, -0.05f, 0), 1f));
        }
    }

    /// <summary>
    /// Rebuilds the team hero lists and the active team buff, then shows the stats that supporters
    /// add to the leader as plus values. SetAbility relies on its side effects on
    /// list_CurTeamHeroCompanion and cCurHeroBuffInfo.
    /// </summary>
    void SetSupporterAbility()
    {
        SetCurrTeamHeroBase();
        CheckTeamBuff();
        ServerCommon.DataTables.TeamBuffInfo cCurTeamBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();
        TableManagerCS.instance.TeamBuffTable.CopyFrom(cCurTeamBuffInfo, cCurHeroBuffInfo);
            
        #region 서포터능력
        // Passes as the supporter count the sprtCnt of the level row that matches the player's
        // current level.
        ServerCommon.CombatUnitAbilities tLeader = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(list_CurTeamHeroCompanion,
                    _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,
                    _uiController.GetEnterLobby.activatedguildbuffList,
                    TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,
                    TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,
                    cCurTeamBuffInfo,
                    _uiController.GetEnterLobby.monthOfHeroInfo.modInfo,
                    _uiController.GetEnterLobby.monthOfHeroInfo.cua,
                    _uiController.GetEnterLobby.runes,
                    _uiController.GetEnterLobby.costumeList);
        #endregion

        AttSpLabel.text = string.Format("+{0}", tLeader.atkPW);
        DefSpLabel.text = string.Format("+{0}", tLeader.defPW);
        HPSpLabel.text = string.Format("+{0}", tLeader.maxHp);
    }

    /// <summary>
    /// Walks the active team's nodes in list order, skipping hsidx 0, and appends the matching
    /// owned hero and its table row to the two parallel lists.
    /// </summary>
    void SetCurrTeamHeroBase()
    {
        list_CurTeamHeroBases.Clear();
        list_CurTeamHeroCompanion.Clear();
        ServerCommon.HeroCompanion cHero = null;
        for (int i = 0; i < setTeamlist.Count; ++i)
        {
            if (setTeamlist[i].hsidx == 0)
                continue;
              cHero = _uiController.GetHeroList.heroes.Find(row => row.manidx == setTeamlist[i].hsidx);
            list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(cHero.idx));
            list_CurTeamHeroCompanion.Add(cHero); 
        }
    }
    /// <summary>
    /// Pet counterpart of SetCurrTeamHeroBase, reading from GetEnterLobby.petList.
    /// </summary>
    void SetCurrTeamPetBase()
    {
        list_CurTeamPetBases.Clear();
        list_CurTeamPetCompanion.Clear();
        ServerCommon.Pets.PetCompanion cPet = null;
        for (int i = 0; i < setPetlist.Count; ++i)
        {
            if (setPetlist[i].hsidx == 0)
                continue;
            cPet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == setPetlist[i].hsidx);
            list_CurTeamPetCompanion.Add(cPet);
            list_CurTeamPetBases.Add(TableManagerCS.instance.PetTable.FindPetBase(cPet.idx));
        }
    }
    /// <summary>
    /// Resets the active buff to an empty record with uidx -1, then takes the first registered buff
    /// whose hero list is fully present in the team; later matches are ignored.
    /// </summary>
    void CheckTeamBuff()
    {
        ServerCommon.DataTables.TeamBuffInfo cEmptyTeamBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();
        cEmptyTeamBuffInfo.uidx = -1;
        cCurHeroBuffInfo = cEmptyTeamBuffInfo;
        List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc> _at = _uiController.GetEnterLobby.TB_reglist;
        for (int i = 0; i < _at.Count; ++i)
        {
            if (SearchForHeroTeam(_at[i].heroidxlist))
            {
                cCurHeroBuffInfo = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffInfo(_at[i].heroidxlist);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true only when each id in _heroList equals the uidx of some hero row in the team,
    /// and an empty list returns true. For example, ids 3 and 7 against team rows 3, 5 and 7 return
    /// true, while ids 3 and 9 return false at 9.
    /// </summary>
    bool SearchForHeroTeam(List<int> _heroList)
    {
        bool tf = false;

        for (int i = 0; i < _heroList.Count; ++i)
        {
            tf = false;

            for (int j = 0; j < list_CurTeamHeroBases.Count; ++j)
            {
                if (_heroList[i] == list_CurTeamHeroBases[j].uidx)
                {
                    tf = true;
                    break;
                }
            }

            if (false == tf)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Handles only the material grid; other states do nothing.
    /// </summary>
    public void SimpleSort(TeamGridMenu _state)
    {
        switch (_state)
        {
            case TeamGridMenu.Material:
                ListGrids[2].GetComponent<UIGrid>().Reposition();
                break;
        }
    }

    /// <summary>
    /// Left hero slot click handler. The slot object's name gives the slot: Leader is slot 1 and
    /// supporterN is slot N + 1, so supporter2 is slot 3. The action depends on CurMode: NONE opens
    /// details, CHANGEPOSITION swaps heroes and TEAMJOIN places SelectedHero. Sell mode is turned
    /// off first.
    /// </summary>
    public void SelectLeftIcon()
    {
        ResetAllSellMode();
        PopupManager.instance.RemoveSmallPops();
        string sortString = UIButton.current.transform.parent.name;
        int targetidx = 0;
        if (sortString != "Leader")
        {
            targetidx = int.Parse(sortString.Replace("supporter", string.Empty));
        }

        if (CurMode == SettingMode.NONE)
        {

            long hsidx = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == (targetidx + 1)).hsidx;

            if (hsidx == 0)
            {
                return;
            }
            else
            {
                ActiveCharacterDetail(hsidx);
            }
        }
        else if (CurMode == SettingMode.CHANGEPOSITION)
        {
            #region CHANGEPOSITION
            // Treats a slot as a valid target only while its select child is active in the
            // hierarchy, as SetSettingMode leaves it.
            if (UIButton.current.transform.parent.FindChild("select").gameObject.activeInHierarchy)
            {
                long pre_selecthero = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == (targetidx + 1)).hsidx;
                if (pre_selecthero != SelectedHero)
                {
                    // The selected hero must already be in the active team here, because its node
                    // is dereferenced.
                    int pre_selectedslot = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == SelectedHero).slotidx;

                    // 눌린 아이콘 표시 원상복귀
                    SetSlot(pre_selecthero, (ServerCommon.TeamSquadSlot)pre_selectedslot);
                    // Performs the swap: the selected hero's node receives the target's occupant,
                    // which may be 0, and the target node receives the selected hero. The
                    // displaced hero is drawn in the selected hero's old slot first.
                    _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == SelectedHero).hsidx = pre_selecthero;
                    _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == (targetidx + 1)).hsidx = SelectedHero;

                    SetSlot(SelectedHero, (ServerCommon.TeamSquadSlot)(targetidx + 1));
                }
            }
            // Refreshes stats and skills and ends the mode even when the click was not on a valid
            // target, so the mode always finishes here.
            SetSupporterAbility();
            SetAbility();
            SetSkillIcon();
            SetSettingMode(SettingMode.NONE);
            #endregion
        }
        else if (CurMode == SettingMode.TEAMJOIN)
        {
            // Bypasses the select check during a tutorial, so the scripted slot always accepts the
            // hero.
            if (UIButton.current.transform.parent.FindChild("select").gameObject.activeInHierarchy || TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
            {
                long pre_selecthero = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == (targetidx + 1)).hsidx;
                if (pre_selecthero != SelectedHero)
                {
                    _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == (targetidx + 1)).hsidx = SelectedHero;
                    // Writes c_state 1 for the hero that now occupies the slot.
                    _uiController.GetEnterLobby.heroes.Find(row => row.manidx == SelectedHero).c_state = 1;

                    SetSlot(SelectedHero, (ServerCommon.TeamSquadSlot)(targetidx + 1));

                    // Resets the replaced hero's state only if it is not also in an Arena-type
                    // team; CheckGrowingHero then decides between 26 and 0.
                    if (pre_selecthero != 0)
                    {
                        bool inTeam = false;

                        for (int j = 0; j < _uiController.GetHeroList.teams.Count; j++)
                        {
                            if (_uiController.GetHeroList.teams[j].teamType == ServerCommon.Enums.TeamType.Arena)
                            {
                                for (int k = 0; k < _uiController.GetHeroList.teams[j].herolist.Count; k++)
                                {
                                    if (_uiController.GetHeroList.teams[j].herolist[k].hsidx == 0)
                                        continue;

                                    if (_uiController.GetHeroList.teams[j].herolist[k].hsidx == pre_selecthero)
                                    {
                                        inTeam = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (inTeam == false)
                        {
                            if (ManagerCS.instance.CheckGrowingHero(pre_selecthero))
                                _uiController.GetHeroList.heroes.Find(row => row.manidx == pre_selecthero).c_state = 26; // 지원
                            else
                                _uiController.GetHeroList.heroes.Find(row => row.manidx == pre_selecthero).c_state = 0;
                        }
                    }
                    ReCalcGrid();
                }
            }
            SetSupporterAbility();
            SetAbility();
            SetSkillIcon();
            SetSettingMode(SettingMode.NONE);
        }
    }

    /// <summary>
    /// Pet slot click handler, in which the slot object's name is the slot number itself. A slot
    /// with no node cancels pet mode. Otherwise it follows the same NONE, CHANGEPOSITION and
    /// TEAMJOIN steps as the hero version, working on the active team's petList.
    /// </summary>
    public void SelectLeftPetIcon()
    {
        ResetAllSellMode();
        PopupManager.instance.RemoveSmallPops();
        string sortString = UIButton.current.transform.parent.name;
        // The parent name must be an integer, or int.Parse throws.
        int targetidx = int.Parse(sortString);
        var petlist = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).petList;

        if (petlist.Find(row => row.slotidx == targetidx) == null)
        {
            SetPetSettingMode(SettingMode.NONE);
            return;
        }

        switch (PetCurMode)
        {
            case SettingMode.NONE:
                {
                   
                    long hsidx = petlist.Find(row => row.slotidx == targetidx ).hsidx;
                    if (hsidx == 0)
                    {
                        return;
                    }
                    else
                    {
                        ActivePetDetail(hsidx);
                    }
                }
                break;
            case SettingMode.CHANGEPOSITION:
                {
                    if (UIButton.current.transform.parent.FindChild("select").gameObject.activeInHierarchy)
                    {

                        long pre_selecthero = petlist.Find(row => row.slotidx == targetidx).hsidx;
                        
                        if (pre_selecthero != SelectedPet)
                        {
                            int pre_selectedslot = petlist.Find(row => row.hsidx == SelectedPet).slotidx;

                            // 눌린 아이콘 표시 원상복귀
                            SetPetSlot(pre_selecthero, (ServerCommon.Pets.PetSlotInTeam)pre_selectedslot);

                            petlist.Find(row => row.hsidx == SelectedPet).hsidx = pre_selecthero;
                            petlist.Find(row => row.slotidx == targetidx).hsidx = SelectedPet;

                            SetPetSlot(SelectedPet, (ServerCommon.Pets.PetSlotInTeam)(targetidx ));
                        }
                    }
                    SetAbility();
                    SetPetSettingMode(SettingMode.NONE);
                }
                break;
            case SettingMode.TEAMJOIN:
                {
                    if (UIButton.current.transform.parent.FindChild("select").gameObject.activeInHierarchy)
                    {
                          long pre_selecthero = petlist.Find(row =>row.slotidx == targetidx).hsidx;
                        if (pre_selecthero != SelectedPet)
                        {
                            petlist.Find(row => row.slotidx == targetidx).hsidx = SelectedPet;
                            _uiController.GetEnterLobby.petList.Find(row => row.manidx == SelectedPet).c_state = 1;

                            SetPetSlot(SelectedPet, (ServerCommon.Pets.PetSlotInTeam)(targetidx ));

                            if (pre_selecthero != 0)
                            {
                                bool inTeam = false;

                                for (int j = 0; j < _uiController.GetHeroList.teams.Count; j++)
                                {
                                    if (_uiController.GetHeroList.teams[j].teamType == ServerCommon.Enums.TeamType.Arena)
                                    {
                                        for (int k = 0; k < _uiController.GetHeroList.teams[j].petList.Count; k++)
                                        {
                                            if (_uiController.GetHeroList.teams[j].petList[k].hsidx == 0)
                                                continue;

                                            if (_uiController.GetHeroList.teams[j].petList[k].hsidx == pre_selecthero)
                                            {
                                                inTeam = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (inTeam == false)                               
                                    _uiController.GetEnterLobby.petList.Find(row => row.manidx == pre_selecthero).c_state = 0;
                            }
                            ReCalcPetGrid();
                        }
                    }

                    SetAbility();
                    SetPetSettingMode(SettingMode.NONE);
                }
                break;
        }
    }

    #endregion

    #region 캐릭터 선택창 (Left) 그리드 아이콘
    // 캐릭터 선택 버튼
    public void SelectIcon()
    {
        // Grid hero click handler. Any placement mode is cancelled first. In sell mode the click
        // toggles the hero's sale mark instead of opening details, and heroes with a visible state
        // sprite, locked heroes and heroes that CheckGrowingHero reports are skipped.
        if (CurMode != SettingMode.NONE)
            SetSettingMode(SettingMode.NONE);

        NewIconManage tempIcon = UIButton.current.GetComponent<NewIconManage>();

        if (tempIcon == null)
            return;

        if (bSellMode == true)
        {
            if (tempIcon.StateSprite.gameObject.activeInHierarchy)
            {
                return;
            }
            else if (tempIcon.bLocked) //잠금상태아이콘눌러도아무동작없게
                return;
            else
            {
                if (ManagerCS.instance.CheckGrowingHero(tempIcon.heroManidx)) //지원중인 히어로면 패스
                    return;

                if (!tempIcon.bSellSelected)
                {
                    // Keeps the mark on the data object in sprt2; SellModeBtn clears it for every
                    // hero in the grid.
                    SellList.Add(tempIcon.heroCompanionData.manidx);
                    tempIcon.heroCompanionData.sprt2 = 1;
                    tempIcon.SetSellSelect(true);
                }
                else
                {
                    if (SellList.Count > 0)
                        SellList.Remove(tempIcon.heroCompanionData.manidx);
                    tempIcon.heroCompanionData.sprt2 = 0;
                    tempIcon.SetSellSelect(false);
                }
                return;
            }
        }

        ActiveCharacterDetail(tempIcon.heroCompanionData.manidx);
    }

    // 팀에 포함된 캐릭터 팀에서 해제
    public void DetachTeam(long selectedmanidx)
    {

        // Removes a hero from the active team by finding its node by hsidx, setting it to 0 and
        // drawing the slot empty, so the hero must be in the active team. Its state is reset
        // unless it also sits in an Arena-type team, and then stats and the grid are refreshed.
        int pre_selectedslot = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == selectedmanidx).slotidx;
        _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == selectedmanidx).hsidx = 0;
        SetSlot(0, (ServerCommon.TeamSquadSlot)pre_selectedslot);

        bool inTeam = false;

        for (int j = 0; j < _uiController.GetHeroList.teams.Count; j++)
        {
            if (_uiController.GetHeroList.teams[j].teamType == ServerCommon.Enums.TeamType.Arena)
            {
                for (int k = 0; k < _uiController.GetHeroList.teams[j].herolist.Count; k++)
                {
                    if (_uiController.GetHeroList.teams[j].herolist[k].hsidx == 0)
                        continue;

                    if (_uiController.GetHeroList.teams[j].herolist[k].hsidx == selectedmanidx)
                    {
                        inTeam = true;
                        break;
                    }
                }
            }
        }

        if (inTeam == false)
        {
            if (ManagerCS.instance.CheckGrowingHero(selectedmanidx))
                _uiController.GetHeroList.heroes.Find(row => row.manidx == selectedmanidx).c_state = 26; // 지원
            else
                _uiController.GetHeroList.heroes.Find(row => row.manidx == selectedmanidx).c_state = 0;
        }

        SetSupporterAbility();
        SetAbility();
        ReCalcGrid();
    }
    #endregion
    #region 캐릭터 선택창 (Left) 캐릭터 설정상태
    /// <summary>
    /// Enters a placement mode for selectedmanidx and shows where the hero may go. For TEAMJOIN, if
    /// a slot already holds a hero with the same idx, only that slot is marked and the arrows are
    /// hidden; otherwise all arrows show. For CHANGEPOSITION, slots holding that idx are marked,
    /// plus empty slots when the hero is the leader, and then the arrows are flipped. NONE hides
    /// the arrows.
    /// </summary>
    public void SetSettingMode(SettingMode mode, long selectedmanidx = 0)
    {
        CurMode = mode;
        SelectedHero = selectedmanidx;

        if (CurMode == SettingMode.TEAMJOIN)
        {
            // selectedmanidx must be an owned hero, because the result of Find is dereferenced.
            int selecthero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == selectedmanidx).idx;
            for (int i = 0; i < TeamIcon.Length; ++i)
            {
                if (TeamIcon[i].GetComponent<NewIconManage>().heroCompanionData != null
                    && TeamIcon[i].GetComponent<NewIconManage>().heroCompanionData.idx==selecthero)
                {
                    ActiveArrowSprite(false);
                    TeamIcon[i].transform.parent.FindChild("select").gameObject.SetActive(true);
                    return;
                }
            }
            ActiveArrowSprite(true);
        }
        else if (CurMode == SettingMode.CHANGEPOSITION)
        {
            int selecthero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == selectedmanidx).idx;
            bool lead = false;
            // Treats slot number 1 as the leader slot.
            if (_uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == selectedmanidx).slotidx == 1)
                lead = true;
            ActiveArrowSprite(false);
            for (int i = 0; i < TeamIcon.Length; ++i)
            {
                if (TeamIcon[i].GetComponent<NewIconManage>().heroCompanionData != null)
                {

                    if (TeamIcon[i].GetComponent<NewIconManage>().heroCompanionData.idx == selecthero)
                    {
                        TeamIcon[i].transform.parent.FindChild("select").gameObject.SetActive(true);
                    }
                }
                else
                {
                    // A leader cannot be moved into an empty slot, so empty slots are marked
                    // when the selected hero is the leader; the flip below then hides them.
                    if (lead)
                        TeamIcon[i].transform.parent.FindChild("select").gameObject.SetActive(true);
                }
            }
            ActiveArrowSprite(true, true);
        }
        else if (CurMode == SettingMode.NONE)
        {
            ActiveArrowSprite(false);
        }
    }
    /// <summary>
    /// Sets every slot arrow to tf, or with bChange inverts each arrow's current state, and
    /// restarts each arrow's tween from the beginning. It does nothing while a tutorial runs.
    /// </summary>
    public void ActiveArrowSprite(bool tf, bool bChange = false)
    {
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None)
        {
            for (int i = 0; i < SelectArrows.Count; ++i)
            {
                SelectArrows[i].GetComponent<TweenPosition>().ResetToBeginning();
                if (bChange)
                    SelectArrows[i].SetActive(!SelectArrows[i].activeInHierarchy);
                else
                    SelectArrows[i].SetActive(tf);
            }
        }
    }
    public void ResetSetSettingMode()
    {
        SetSettingMode(SettingMode.NONE);
    }
    #endregion
    #region 펫 선택 (Left)
    /// <summary>
    /// Pet grid click handler, the same as SelectIcon without the growing-hero check; c_allsel2
    /// holds the pet's sale mark.
    /// </summary>
    public void SelectPetIcon()
    {
        if (PetCurMode != SettingMode.NONE)
            SetPetSettingMode(SettingMode.NONE);

        NewIconManage tempIcon = UIButton.current.GetComponent<NewIconManage>();
        if (tempIcon == null)
            return;
        //판매모드일경우
        if (bPetSellMode == true)
        {
            if (tempIcon.StateSprite.gameObject.activeInHierarchy)
            {
                return;
            }
            else if (tempIcon.bLocked) //잠금상태는아무반응없게
            {
                return;
            }
            else
            {
                if (!tempIcon.bSellSelected)
                {
                    PetSellList.Add(tempIcon.petCompanionData.manidx);
                    tempIcon.petCompanionData.c_allsel2 = 1;
                    tempIcon.SetSellSelect(true);
                }
                else
                {
                    if (PetSellList.Count > 0)
                        PetSellList.Remove(tempIcon.petCompanionData.manidx);
                    tempIcon.petCompanionData.c_allsel2 = 0;
                    tempIcon.SetSellSelect(false);
                }
            }
            return;
        }
        //일반모드일경우 디테일로 이동
        ActivePetDetail(tempIcon.petCompanionData.manidx);
    }

    /// <summary>
    /// Pet counterpart of DetachTeam, working on the active team's petList and resetting the pet's
    /// state to 0 unless it is in an Arena-type team.
    /// </summary>
    public void DetachPetTeam(long _selectedmanidx)
    {
        int pre_selectedslot = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).petList.Find(row => row.hsidx == _selectedmanidx).slotidx;
        _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).petList.Find(row => row.hsidx == _selectedmanidx).hsidx = 0;
        SetPetSlot(0, (ServerCommon.Pets.PetSlotInTeam)(pre_selectedslot));


        bool inTeam = false;

        for (int j = 0; j < _uiController.GetHeroList.teams.Count; j++)
        {
            if (_uiController.GetHeroList.teams[j].teamType == ServerCommon.Enums.TeamType.Arena)
            {
                for (int k = 0; k < _uiController.GetHeroList.teams[j].petList.Count; k++)
                {
                    if (_uiController.GetHeroList.teams[j].petList[k].hsidx == 0)
                        continue;

                    if (_uiController.GetHeroList.teams[j].petList[k].hsidx == _selectedmanidx)
                    {
                        inTeam = true;
                        break;
                    }
                }
            }
        }

        if (inTeam == false)
        {
            _uiController.GetEnterLobby.petList.Find(row => row.manidx == _selectedmanidx).c_state = 0;
        }



        ReCalcPetGrid();
    }
    /// <summary>
    /// Pet placement mode, which has no duplicate check. TEAMJOIN shows all pet arrows;
    /// CHANGEPOSITION hides them and then inverts each one, so all end up active; NONE hides them.
    /// </summary>
    public void SetPetSettingMode(SettingMode _mode, long _selectedmanidx = 0)
    {
        PetCurMode = _mode;
        SelectedPet = _selectedmanidx;

        if (PetCurMode == SettingMode.TEAMJOIN)
        {
            int selecthero = _uiController.GetEnterLobby.petList.Find(row => row.manidx == _selectedmanidx).idx;
            ActivePetArrowSprite(true);
        }
        else if (PetCurMode == SettingMode.CHANGEPOSITION)
        {
            int selecthero = _uiController.GetEnterLobby.petList.Find(row => row.manidx == _selectedmanidx).idx;
            ActivePetArrowSprite(false);
            ActivePetArrowSprite(true, true);
        }
        else if (PetCurMode == SettingMode.NONE)
        {
            ActivePetArrowSprite(false);
        }
    }
    /// <summary>
    /// Unlike the hero version, acts regardless of tutorial state.
    /// </summary>
    public void ActivePetArrowSprite(bool tf, bool bChange = false)
    {
        for (int i = 0; i < SelectPetArrows.Count; ++i)
        {
            SelectPetArrows[i].GetComponent<TweenPosition>().ResetToBeginning();
            if (bChange)
                SelectPetArrows[i].SetActive(!SelectPetArrows[i].activeInHierarchy);
            else
                SelectPetArrows[i].SetActive(tf);
        }
    }
    public void ResetSetPetSettingMode()
    {
        SetPetSettingMode(SettingMode.NONE);
    }

    /// <summary>
    /// Closes small popups, opens the character detail panel for _manidx and hides the guide quest
    /// object.
    /// </summary>
    public void ActiveCharacterDetail(long _manidx)
    {
        PopupManager.instance.RemoveSmallPops();
        NewCharactorDetail tmpObj = _uiController.UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>();
        tmpObj.gameObject.SetActive(true);
        tmpObj.InitCharactor(_manidx, false);
        RenewalGuideQuestUpdated.instance.DeActiveObject();
    }
    //펫 정보 디테일
    public void ActivePetDetail(long _manidx)
    {
        PopupManager.instance.RemoveSmallPops();
        PetDetail tmpObj = _uiController.UIStorageObject.PetDetail.GetComponent<PetDetail>();
        tmpObj.gameObject.SetActive(true);
        tmpObj.InitPet(_manidx, false);
        RenewalGuideQuestUpdated.instance.DeActiveObject();
    }
    #endregion 
    #region 자동팀설정
    /// <summary>
    /// Fills supporter slots automatically around the current leader. Each candidate gets a score
    /// from its ability plus costume values, weighted by its supporter passive rates. The best
    /// support-type hero goes to herolist[maxslot], and positions from 1 up to maxslot minus that
    /// pick are filled from the other candidates by score, one hero per idx. It needs more than one
    /// hero and a leader in slot 1.
    /// </summary>
    public void AutoTeamSettingBtn()
    {
    
        ResetAllSettingMode();
        ResetAllSellMode();
        PopupManager.instance.RemoveSmallPops();

        if (_uiController.GetHeroList.heroes.Count <= 1)
            return;
        // 팀은 리더 1명, 서포터 최대 4명
        List<ServerCommon.HeroCompanion> supporterList = new List<ServerCommon.HeroCompanion>();
        List<tempCalc> calc = new List<tempCalc>();
        // Reads the number of supporter slots the player's level allows; this is both the position
        // of the support-type pick and the bound for the other picks.
        int maxslot = TableManagerCS.instance.GetSupportCnt(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
        
        // 기존 data에서 리더 찾기
        long leadermanidx = _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx==1).hsidx; 
        ServerCommon.HeroCompanion LeaderCompanion = _uiController.GetHeroList.heroes.Find(row => row.manidx == leadermanidx);
        ServerCommon.DataTables.HeroBases LeaderBase = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == LeaderCompanion.idx);
        ServerCommon.DataTables.HeroBases tmpHero = null;


        //리더제외 서포터 뽑기
        for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
        {
            // Excludes every hero that shares the leader's idx, not only the leader itself.
            if (_uiController.GetHeroList.heroes[j].idx == LeaderBase.uidx) continue;
            tmpHero = TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[j].idx);
            if (tmpHero.HEROTYPE == ServerCommon.HeroCombatRoleType.sup)
            {
                supporterList.Add(_uiController.GetHeroList.heroes[j]);
            }
        }

        //서포터항목계산
        ServerCommon.CombatUnitAbilities ability = null;
        ServerCommon.CombatUnitAbilities abilityCostume = null;
        ServerCommon.CombatUnitAbilities abilityRune = null;
        ServerCommon.CombatUnitAbilities abilityRuneSoulSlot = null;
        ServerCommon.DataTables.SupportPassiveBuff SupportBuffValue = null;
        ServerCommon.DataTables.SupportPassiveBuff tmpSupportPassiveBuff = null;
        float num = 0;
        //서포터항목 뽑아서 계산
        for (int j = 0; j < supporterList.Count; j++)
        {
            ability = new ServerCommon.CombatUnitAbilities();
            abilityCostume = new ServerCommon.CombatUnitAbilities();
            abilityRune = new ServerCommon.CombatUnitAbilities();
            abilityRuneSoulSlot = new ServerCommon.CombatUnitAbilities();
            SupportBuffValue = new ServerCommon.DataTables.SupportPassiveBuff();
            TableManagerCS.instance.HeroTable.GetAbility(supporterList[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, ability, abilityCostume, abilityRune, _uiController.GetEnterLobby.runes, abilityRuneSoulSlot, SupportBuffValue);
            tmpSupportPassiveBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(supporterList[j].idx);
            // Computes the score as (atk / 7) * atkRate + def * defRate + (hp / 30) * hpRate,
            // using ability plus costume values. With atk 700, def 50, hp 3000 and all rates 1,
            // the score is 100 + 50 + 100 = 250.
            num = ((ability.atkPW + abilityCostume.atkPW) / 7f) * tmpSupportPassiveBuff.IncRateAtkPow +
                 ((ability.defPW + abilityCostume.defPW) / 1f) * tmpSupportPassiveBuff.IncRateDefPow +
                 ((ability.maxHp + abilityCostume.maxHp) / 30f) * tmpSupportPassiveBuff.IncRateMaxHP;
            tempCalc tmpbit = new tempCalc();
            tmpbit.calclong = supporterList[j].manidx;
            tmpbit.calcsum = num;
            tmpbit.calcint = supporterList[j].idx;
            calc.Add(tmpbit);
        }
        // Sorts by score, highest first.
        calc.Sort((x, y) =>
        {
            if (x.calcsum == y.calcsum)
                return 0; //랭크 수치 같을때,
            else if (x.calcsum < y.calcsum)
                return 1; //랭크 수치가 큰놈이 앞으로 가는 조건.
            else return -1;
        });
        int tmpIdx = 0;
        int tmpScore = 0;
        // With no support-type candidate, tmpIdx stays 0 and the later loop may fill positions up
        // to maxslot.
        if (calc.Count > 0)
        {
            tmpIdx = 1; //서포터1명 이상 
            tmpScore = calc[0].calcint;
            // Indexes herolist by position, not by slotidx, so with maxslot 4 the pick lands at
            // herolist[4].
            _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[maxslot].hsidx = calc[0].calclong;
        }

        // The second pass reuses supporterList, which still holds the support-type heroes, and
        // appends the other non-leader heroes, so all of them are scored.
        calc.Clear();

        // 리더제외한 유저 히어로 다시 분류
        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
        {
            if (_uiController.GetHeroList.heroes[i].idx == LeaderBase.uidx)
                continue;
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[i].idx).HEROTYPE != ServerCommon.HeroCombatRoleType.sup)
            {
                supporterList.Add(_uiController.GetHeroList.heroes[i]);
            }
        }
        for (int i = 0; i < supporterList.Count; ++i)
        {
            ability = new ServerCommon.CombatUnitAbilities();
            abilityCostume = new ServerCommon.CombatUnitAbilities();
            abilityRune = new ServerCommon.CombatUnitAbilities();
            abilityRuneSoulSlot = new ServerCommon.CombatUnitAbilities();
            SupportBuffValue = new ServerCommon.DataTables.SupportPassiveBuff();
            TableManagerCS.instance.HeroTable.GetAbility(supporterList[i], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,ability, abilityCostume, abilityRune, _uiController.GetEnterLobby.runes, abilityRuneSoulSlot, SupportBuffValue);
            tmpSupportPassiveBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(supporterList[i].idx);
            num = ((ability.atkPW + abilityCostume.atkPW) / 7f) * tmpSupportPassiveBuff.IncRateAtkPow +
                 ((ability.defPW + abilityCostume.defPW) / 1f) * tmpSupportPassiveBuff.IncRateDefPow +
                 ((ability.maxHp + abilityCostume.maxHp) / 30f) * tmpSupportPassiveBuff.IncRateMaxHP;

            tempCalc tmpbit = new tempCalc();
            tmpbit.calclong = supporterList[i].manidx;
            tmpbit.calcsum = num;
            tmpbit.calcint = supporterList[i].idx;
            // Skips candidates that share the first pick's idx; the check runs after tmpbit has
            // been built.
            if (tmpIdx == 1 && supporterList[i].idx == tmpScore)
                continue;
            calc.Add(tmpbit);
        }
        calc.Sort((x, y) =>
        {
            if (x.calcsum == y.calcsum)
                return 0; //랭크 수치 같을때,
            else if (x.calcsum < y.calcsum)
                return 1; //랭크 수치가 큰놈이 앞으로 가는 조건.
            else return -1;
        });
        // Removes later entries that share an idx with an earlier one; because the list is sorted,
        // the highest-scoring entry of each idx stays. Scores 300 (idx 5), 250 (idx 8) and 200
        // (idx 5) become 300 (idx 5) and 250 (idx 8).
        for (int i = 0; i < calc.Count; i++)
        {
            for (int j = calc.Count - 1; j > i; j--)
            {
                if (calc[i].calcint == calc[j].calcint)
                    calc.RemoveAt(j);
            }
        }

        // Fills positions from 1 upward until maxslot - tmpIdx picks are made or the candidates
        // run out. With maxslot 4 and a support pick, herolist[1] to herolist[3] are filled; with
        // only 2 candidates, only herolist[1] and herolist[2] change.
        for (int i = 0; i < (maxslot - tmpIdx); i++)
        {
            if (calc.Count <= i)
                break;
            _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i + 1].hsidx = calc[i].calclong;
            
        }
        
        // Recomputes hero usage and redraws the active team with the new slots.
        _uiController.ReCalcUseHero();
        SetTeamState();
    }
    #endregion

    #region 히어로 포함 그리드 페이지
    /// <summary>
    /// Handles storage expansion for the open tab. Too few gems opens a popup that links to the
    /// store, and a capacity already at the limit shows that limit. Otherwise the expand popup
    /// opens with ExpandHero or ExpandPet as its action.
    /// </summary>
    public void ExpandBtn()
    {
        ResetAllSettingMode();
        ResetAllSellMode();
        PopupManager.instance.RemoveSmallPops();
        switch (_TeamGridMenuState)
        {
            case TeamGridMenu.Hero:
                if (_uiController._FinaceObject._Finance.cash <  ServerCommon.GameConstraints.ExpandHeroCabinetGem)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR
                        ,  SSLocalization.Get("arenaReady", 13) // 보석이 부족합니다.\n보석 구매 페이지로 이동하시겠습니까?
                        , _uiController._FinaceObject.GoStoreDia, null);
                    return;
                }
                else if (_uiController.GetHeroList.heroMaxCapacity >= ServerCommon.GameConstraints.MaxHeroCabinets)
                {
                    //확장실패
                    string _tmpstring = string.Format(SSLocalization.Get("Hero_Equip", 46), ServerCommon.GameConstraints.MaxHeroCabinets);
                    PopupManager.instance.MakePopup(PopupType.OK, _tmpstring);
                }
                else
                {

                    PopupManager.instance.MakeExpandHeroPopup(_uiController.GetHeroList.heroMaxCapacity, ExpandHero);
                }
                break;
            case TeamGridMenu.Pet:
                if (_uiController._FinaceObject._Finance.cash < ServerCommon.GameConstraints.Pet_ExpandCabinetGem)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR
                        , SSLocalization.Get("arenaReady", 13) // 보석이 부족합니다.\n보석 구매 페이지로 이동하시겠습니까?
                        , _uiController._FinaceObject.GoStoreDia, null);
                    return;
                }

                else if (_uiController.GetEnterLobby.petMaxCapacity >= ServerCommon.GameConstraints.Pet_PetCabinetMax)
                {
                    //확장실패
                    string _tmpstring = string.Format(SSLocalization.Get("Hero_Equip", 94),ServerCommon.GameConstraints.Pet_PetCabinetMax);
                    PopupManager.instance.MakePopup(PopupType.OK, _tmpstring);
                }
                else
                {

                    PopupManager.instance.MakeExpandPetPopup(_uiController.GetEnterLobby.petMaxCapacity, ExpandPet);
                }
                break;
        }
    }
    /// <summary>
    /// Sends the expand request with no parameters; ExpandHeroDlg stores the new capacity.
    /// </summary>
    void ExpandHero()
    {
        //히어로서버통신
        NetworkCS.instance.Connect(ServerCommon.PacketType.ExpandHeroCabinetRequestParameter, null, ExpandHeroDlg);

    }
    /// <summary>
    /// Network callback that stores curMaxCapacity and raises bExpandHero for ExpandHeroUpdate.
    /// </summary>
    void ExpandHeroDlg(ref string p)
    {
        MaxCount = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.ExpandHeroCabinetResultParameter>(p).curMaxCapacity;
        bExpandHero = true;
    }
    /// <summary>
    /// Applies the stored capacity and refreshes the hero count label when the reply carries no
    /// network error.
    /// </summary>
    void ExpandHeroUpdate()
    {
        if (bExpandHero == true)
        {
            bExpandHero = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                _uiController.GetHeroList.heroMaxCapacity = MaxCount;
                SetSquadListCount(TeamGridMenu.Hero, _uiController.GetHeroList.heroes.Count, _uiController.GetHeroList.heroMaxCapacity);
            }
        }
    }


    void ExpandPet()
    {
        //펫서버통신
        NetworkCS.instance.Connect(ServerCommon.PacketType.Pet_ExpandCabinet_Request, null, ExpandPetDlg);

    }
    /// <summary>
    /// Pet counterpart of ExpandHeroDlg, storing the new pet capacity for ExpandPetUpdate.
    /// </summary>
    void ExpandPetDlg(ref string p)
    {
        PetMaxCount = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_ExpandCabinet_Result>(p).curMaxCapacity;
        bExpandPet = true;
    }
    /// <summary>
    /// Writes the new pet capacity into the lobby data and refreshes the pet count label after a
    /// successful reply.
    /// </summary>
    void ExpandPetUpdate()
    {
        if (bExpandPet == true)
        {
            bExpandPet = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                _uiController.GetEnterLobby.petMaxCapacity = PetMaxCount;
                SetSquadListCount(TeamGridMenu.Pet, _uiController.GetEnterLobby.petList.Count, _uiController.GetEnterLobby.petMaxCapacity);
            }
        }
    }
    /// <summary>
    /// Sends the active team index, GetHeroList.teams and the value 1 as positional parameters. The
    /// snapshot is retaken first so that it matches what is being saved. The screen is popped only
    /// when SaveTeamUpdate sees a successful reply.
    /// </summary>
    void SaveTeamSquad()
    {
        List<object> param = new List<object>();
        param.Add(_uiController.GetEnterLobby.usingTeamIdx);
        param.Add(_uiController.GetHeroList.teams);
        param.Add(1);
        if (!_uiController.GetEnterLobby.teams.Count.Equals(0))
        {
            beforeTeamSquad.Clear();
            ServerCommon.TeamSquadParameter copyteam = null;
            for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
            {
                copyteam = null;
                _uiController.GetEnterLobby.teams[i].CopyTo(out copyteam);
                beforeTeamSquad.Add(copyteam);
            }
            _uiController.teamManagementBeforeTeamSquad = beforeTeamSquad;
        }
        beforeUsingTeamIdx = _uiController.GetEnterLobby.usingTeamIdx;
        _uiController.teamManagementBeforeUsingTeamIdx = beforeUsingTeamIdx;
        NetworkCS.instance.Connect(ServerCommon.PacketType.SaveTeamSquadRequestParameter, param, SaveTeamSquadReceive);
    }

    /// <summary>
    /// Ignores the reply body and only raises the flag.
    /// </summary>
    void SaveTeamSquadReceive(ref string obj)
    {
        bSaveTeamSquadReceive = true;
    }

    /// <summary>
    /// On success it re-snapshots, switches the top bar display and pops this UI; on a network
    /// error nothing is popped and the screen stays open.
    /// </summary>
    void SaveTeamUpdate()
    {
        if (bSaveTeamSquadReceive)
        {
            bSaveTeamSquadReceive = false;
            if (NetworkCS.CheckNetworkError())
            {
                SetBeforeHeroData();
                GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
                _uiController.PopUI();
            }
        }
    }

    /// <summary>
    /// Snapshots the lobby teams and the active index into beforeTeamSquad and into _uiController;
    /// with no teams, only the index is updated.
    /// </summary>
    void SetBeforeHeroData()
    {
        if (!_uiController.GetEnterLobby.teams.Count.Equals(0))
        {
            beforeTeamSquad.Clear();
            ServerCommon.TeamSquadParameter copyteam = null;
            for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
            {
                copyteam = null;
                _uiController.GetEnterLobby.teams[i].CopyTo(out copyteam);
                beforeTeamSquad.Add(copyteam);
            }
            _uiController.teamManagementBeforeTeamSquad = beforeTeamSquad;
        }
        beforeUsingTeamIdx = _uiController.GetEnterLobby.usingTeamIdx;
        _uiController.teamManagementBeforeUsingTeamIdx = beforeUsingTeamIdx;
    }
    #endregion 히어로 포함 그리드 페이지

    #region 팀 버프
    /// <summary>
    /// Runs only outside tutorials. It clears modes, collects the manidx of each filled hero slot
    /// in the active team and opens the team buff popup, which calls back with hero idx values for
    /// automatic setup.
    /// </summary>
    public void TeamBuffBtn()
    {
        if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None)
        {
            ResetAllSettingMode();
            ResetAllSellMode();
            PopupManager.instance.RemoveSmallPops();

            List<ServerCommon.TeamSquadParameter.TeamNode> nodes = _uiController.GetHeroList.teams.Find(
                row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist;
            List<long> heroManidxList = new List<long>();
            for (int i = 0; i < nodes.Count; ++i)
            {
                if (nodes[i].hsidx > 0)
                    heroManidxList.Add(nodes[i].hsidx);
            }
            PopupManager.instance.MakeTeamBuffRenewalPopup(heroManidxList, TeamBuffHeroList_AutoSettingDlg, true);
        }
    }

    /// <summary>
    /// 팀 버프 자동 셋팅
    /// </summary>
    void TeamBuffHeroList_AutoSettingDlg(List<int> _heroList)    // 자동 설정
    {
        // Receives hero idx values, one per slot. The list passed in is padded in place with -1 up
        // to five entries, and positive original entries are counted as filled, so the list 12,
        // 40, 7 becomes 12, 40, 7, -1, -1 with passValue 3.
        List<int> tmp_list = _heroList;

        int passValue = 0;
        for (int i = 0; i < 5; ++i)
        {
            if (i >= tmp_list.Count)
            {
                tmp_list.Add(-1);
            }
            else
            {
                if (tmp_list[i] > 0)
                    passValue++;
            }
        }

        // The filled count minus one, for the leader, must fit within the level's supporter count;
        // for example, 4 filled entries with sprtCnt 2 show the error because 2 < 3.
        if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt < passValue - 1)
        {
            // msg : 팀버프 시전에 필요한 서포터 슬롯이 부족합니다...
            PopupManager.instance.MakePopup(PopupType.OK , SSLocalization.Format("TeamBuff", 45));
            return;
        }

        int combatValue = 0;
        int tmpValue = 0;
        ServerCommon.CombatUnitAbilities ability = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilities abilityCostume = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilities abilityRunes = new ServerCommon.CombatUnitAbilities();
        ServerCommon.CombatUnitAbilities abilityRuneSoulSlot = new ServerCommon.CombatUnitAbilities();
        ServerCommon.DataTables.SupportPassiveBuff abilityBuff = new ServerCommon.DataTables.SupportPassiveBuff();
        ServerCommon.CombatUnitAbilities abilityEquip = new ServerCommon.CombatUnitAbilities();
        // For each position, -1 clears the slot. Otherwise every owned hero with that idx is
        // scored by its ability plus costume attack, defense and HP, and the highest score takes
        // the slot. A position where no match scores above 0 keeps its previous hsidx.
        for (int i = 0; i < tmp_list.Count; ++i)
        {
            if (tmp_list[i].Equals(-1))
            {
                _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i].hsidx = 0;
                continue;
            }

            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
            {
                if (_uiController.GetHeroList.heroes[j].idx == tmp_list[i])
                {
                    //Calc Combat GetAbility
                    ability.CopyFrom(abilityEquip);
                    abilityCostume.CopyFrom(abilityEquip);
                    abilityRuneSoulSlot.CopyFrom(abilityEquip);

                    TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, ability, abilityCostume, abilityRunes, _uiController.GetEnterLobby.runes, abilityRuneSoulSlot, abilityBuff);
                    tmpValue = ability.atkPW + ability.defPW + ability.maxHp + abilityCostume.atkPW + abilityCostume.defPW + abilityCostume.maxHp;

                    if (combatValue < tmpValue)
                    {
                        combatValue = tmpValue;
                        _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i].hsidx = _uiController.GetHeroList.heroes[j].manidx;
                    }
                }
            }

            combatValue = 0;
            tmpValue = 0;
        }

        // Collects every nonzero hsidx across all teams, resets every lobby hero to 26 or 0
        // according to CheckGrowingHero, then sets c_state 1 for each collected hero.
        List<long> usinglist = new List<long>();
        for (int i = 0; i < _uiController.GetHeroList.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetHeroList.teams[i].herolist.Count; ++j)
            {
                if (_uiController.GetHeroList.teams[i].herolist[j].hsidx != 0)
                    usinglist.Add(_uiController.GetHeroList.teams[i].herolist[j].hsidx);
            }
        }

        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            if (ManagerCS.instance.CheckGrowingHero(_uiController.GetEnterLobby.heroes[i].manidx))
                _uiController.GetEnterLobby.heroes[i].c_state = 26; // 지원
            else
                _uiController.GetEnterLobby.heroes[i].c_state = 0;
        }

        for (int i = 0; i < usinglist.Count; ++i)
        {
            _uiController.GetEnterLobby.heroes.Find(row => row.manidx == usinglist[i]).c_state = 1;
        }

        // Redraws the current team without changing the active index.
        SetTeamStateDlg();
    }
    #endregion

    #region 히어로 판매

    /// <summary>
    /// Toggles hero sell mode. Both directions empty SellList and swap the first pair of all-sell
    /// buttons. Entering sets sprt1 to 1 and sprt2 to 0 on every grid hero, leaving sets both to 0,
    /// and the grid is redrawn either way. Entering also cancels placement modes.
    /// </summary>
    public void SellModeBtn()
    {
        if (bSellMode)
        {
            bSellMode = false;

            SellList.Clear();
            SellList = new List<long>();

            AllSellObjs[0].SetActive(true);
            AllSellObjs2[0].SetActive(false);

            for(int i = 0; i < HeroGrid.DataList.Count; ++i)
            {
                HeroGrid.DataList[i].heroCompanionData.sprt1 = 0;
                HeroGrid.DataList[i].heroCompanionData.sprt2 = 0;
            }
            HeroGrid.UpdateAllCellData();
        }
        else
        {
            bSellMode = true;

            SellList.Clear();
            SellList = new List<long>();

            AllSellObjs[0].SetActive(false);
            AllSellObjs2[0].SetActive(true);
            for (int i = 0; i < HeroGrid.DataList.Count; ++i)
            {
                HeroGrid.DataList[i].heroCompanionData.sprt1 = 1;
                HeroGrid.DataList[i].heroCompanionData.sprt2 = 0;
            }
            HeroGrid.UpdateAllCellData();

            ResetAllSettingMode();
        }
    }

    /// <summary>
    /// Pet counterpart of SellModeBtn, using c_allsel1, c_allsel2, PetSellList and the second pair
    /// of buttons.
    /// </summary>
    public void PetSellModeBtn()
    {
        if (bPetSellMode)
        {
            bPetSellMode = false;

            PetSellList.Clear();
            PetSellList = new List<long>();

            AllSellObjs[1].SetActive(true);
            AllSellObjs2[1].SetActive(false);

            for (int i = 0; i < PetGrid.DataList.Count; ++i)
            {
                PetGrid.DataList[i].petCompanionData.c_allsel1 = 0;
                PetGrid.DataList[i].petCompanionData.c_allsel2 = 0;
            }
            PetGrid.UpdateAllCellData();
        }
        else
        {
            bPetSellMode = true;

            PetSellList.Clear();
            PetSellList = new List<long>();
            
            AllSellObjs[1].SetActive(false);
            AllSellObjs2[1].SetActive(true);
            for (int i = 0; i < PetGrid.DataList.Count; ++i)
            {
                PetGrid.DataList[i].petCompanionData.c_allsel1 = 1;
                PetGrid.DataList[i].petCompanionData.c_allsel2 = 0;
            }
            PetGrid.UpdateAllCellData();
            ResetAllSettingMode();
        }
    }

    /// <summary>
    /// Asks for confirmation showing the count and the total gold, which sums GetSellPrice over
    /// each marked hero; an empty list shows a prompt instead.
    /// </summary>
    public void AllSellBtn()
    {
        if (SellList.Count == 0)
        {
     
            PopupManager.instance.MakePopup(PopupType.OK
                , SSLocalization.Get("Hero_Equip", 84)//판매 할 히어로를 선택해 주 세요
                 , null, null);
            return;
        }

        int totalgold = 0;
        ServerCommon.HeroCompanion sell = null;
        for (int i = 0; i < SellList.Count; ++i)
        {
            sell = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == SellList[i]);
            totalgold += TableManagerCS.instance.HeroTable.GetSellPrice(sell.idx);
        }
     
        string _str = string.Empty;
        _str = string.Format(SSLocalization.Get("Hero_Equip", 80), SellList.Count, totalgold);
       
        // 네트워크 태우자..
        PopupManager.instance.MakePopup(PopupType.OKCLR,
                _str,
                AllSellBtnDlg);
    }

    /// <summary>
    /// Builds the sale parameters in order: the manidx list, a flag for whether teams changed
    /// against _uiController's snapshot, the teams or null, and the active index. The change test
    /// matches the one in TeamManageMentSaveTeam, so unsaved team edits are sent along with the
    /// sale.
    /// </summary>
    void AllSellBtnDlg()
    {
        List<object> param = new List<object>();
        param.Add(SellList);
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        if ((!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1)) && (_uiController.bTeamManagementBackKeyNetworkCheck == false) && (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx))
        {
            _uiController.bTeamManagementBackKeyNetworkCheck = true;
        }
        if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
        {
            param.Add(true);
            param.Add(_uiController.GetEnterLobby.teams);
            param.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            param.Add(false);
            param.Add(null);
            param.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }


        //서버통신
        NetworkCS.instance.Connect(ServerCommon.PacketType.SellHeroRequestParameter, param, SellHeroDlg);
    }
    ServerCommon.SellHeroResultParameter SellHeroResult = null;
    bool bSellHero = false;

    /// <summary>
    /// Network callback that stores the parsed sale result for SellHeroUpdate and raises bSellHero.
    /// </summary>
    void SellHeroDlg(ref string p)
    {
        SellHeroResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.SellHeroResultParameter>(p);
        bSellHero = true;
    }

    /// <summary>
    /// After a successful reply, it removes each erased hero from the grid and from the controller,
    /// updates the count label, empties SellList and shows the income. The popup's action is
    /// SellModeBtn, which toggles sell mode.
    /// </summary>
    void SellHeroUpdate()
    {
        if (bSellHero == true)
        {
            bSellHero = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                long tempidx = 0;
                for (int i = 0; i < SellHeroResult.erasedheromanidxlist.Count; ++i)
                {
                    tempidx = SellHeroResult.erasedheromanidxlist[i].value;
                    HeroGrid.RemoveItem(HeroGrid.DataList.Find(row => row.heroCompanionData.manidx == tempidx), false);
                    _uiController.RemoveHeros(tempidx);
                }
                SetSquadListCount(TeamGridMenu.Hero, _uiController.GetHeroList.heroes.Count, _uiController.GetHeroList.heroMaxCapacity);
                HeroGrid.UpdateAllCellData();

                SellList.Clear();
                SellList = new List<long>();

                PopupManager.instance.RemoveAllPops();
                // 소지하고 있던 히어로를 판매 했습니다
                // 판매 대금 : x
                // popup call
                PopupManager.instance.MakePopup(PopupType.OK
                    , string.Format(SSLocalization.Get("Hero_Equip", 81), SellHeroResult.incomeGold)
                     , SellModeBtn, null);
            }
        }
    }

    /// <summary>
    /// Pet counterpart of AllSellBtn, summing the table sellprice of each marked pet.
    /// </summary>
    public void AllPetSellBtn()
    {
        if (PetSellList.Count == 0)
        {

            PopupManager.instance.MakePopup(PopupType.OK
                , SSLocalization.Get("Hero_Equip", 95)//판매 할 펫을 선택해 주 세요
                 , null, null);
            return;
        }

        int totalgold = 0;
        ServerCommon.Pets.PetCompanion sell = null;
        for (int i = 0; i < PetSellList.Count; ++i)
        {
            sell = _uiController.GetEnterLobby.petList.Find(row => row.manidx == PetSellList[i]);
            totalgold += TableManagerCS.instance.PetTable.FindPetBase(sell.idx).sellprice;
        }

        string _str = string.Empty;
        _str = string.Format(SSLocalization.Get("Hero_Equip", 96), PetSellList.Count, totalgold);

        // 네트워크 태우자..
        PopupManager.instance.MakePopup(PopupType.OKCLR,
                _str,
                AllSellPetBtnDlg);
    }

    /// <summary>
    /// 서버 통신
    /// </summary>
    void AllSellPetBtnDlg()
    {
        // Uses the same parameter layout as AllSellBtnDlg but sends a pet sale request.
        List<object> param = new List<object>();
        param.Add(PetSellList);
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        if ((!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1)) && (_uiController.bTeamManagementBackKeyNetworkCheck == false) && (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx))
        {
            _uiController.bTeamManagementBackKeyNetworkCheck = true;
        }
        if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
        {
            param.Add(true);
            param.Add(_uiController.GetEnterLobby.teams);
            param.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            param.Add(false);
            param.Add(null);
            param.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        //서버통신
        NetworkCS.instance.Connect(ServerCommon.PacketType.Pet_Sell_Request, param, SellPetDlg);
    }
    ServerCommon.Pets.Pet_Sell_Result SellPetResult = null;
    bool bSellPet = false;

    /// <summary>
    /// Network callback that stores the pet sale result for SellPetUpdate and raises bSellPet.
    /// </summary>
    void SellPetDlg(ref string p)
    {
        SellPetResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_Sell_Result>(p);
        bSellPet = true;
    }

    /// <summary>
    /// After a successful reply, it removes each erased pet from the grid and from the controller's
    /// usage data, updates the pet count label, empties PetSellList and shows the income, with
    /// PetSellModeBtn as the popup's action.
    /// </summary>
    void SellPetUpdate()
    {
        if (bSellPet == true)
        {
            bSellPet = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                long tempidx = 0;
                for (int i = 0; i < SellPetResult.erasedPetManidxList.Count; ++i)
                {
                    tempidx = SellPetResult.erasedPetManidxList[i].value;
                    PetGrid.RemoveItem(PetGrid.DataList.Find(row=>row.petCompanionData.manidx == tempidx), false);
                    _uiController.RemoveUseManidxPet(tempidx);
                }
                PetGrid.UpdateAllCellData();
                SetSquadListCount(TeamGridMenu.Pet, _uiController.GetEnterLobby.petList.Count, _uiController.GetEnterLobby.petMaxCapacity);

                PetSellList.Clear();
                PetSellList = new List<long>();

                PopupManager.instance.RemoveAllPops();
                // 소지하고 있던 펫을 판매 했습니다
                // 판매 대금 : x
                // popup call
                PopupManager.instance.MakePopup(PopupType.OK
                    , string.Format(SSLocalization.Get("Hero_Equip", 92), SellPetResult.incomeGold)
                     , PetSellModeBtn, null);
            }
        }
    }

    #endregion

    #region 스킬 설명
    /// <summary>
    /// Cancels modes, then shows the skill popup next to the clicked skill icon, offset up and to
    /// the left.
    /// </summary>
    void selectSkillExplainBtn(string _skillName, string _coolTime, string _explain)
    {
        ResetAllSettingMode();
        ResetAllSellMode();
        PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _skillName, _coolTime, _explain, transform.position, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f), 1f);
    }
    #endregion

    /// <summary>
    /// Writes cur/max in bold to the label at the menu's enum value minus one, so 37 of 50 becomes
    /// [b]37/50.
    /// </summary>
    public void SetSquadListCount(TeamGridMenu _menu, int _cur, int _max)
    {
        SquadListLabels[(int)_menu - 1].text = string.Format("[b]{0}/{1}", _cur, _max);
    }

    /// <summary>
    /// Waits one frame before calling CheckTutorial.
    /// </summary>
    private IEnumerator CheckTutorialWaintForFrame()
    {
        yield return null;
        CheckTutorial();
    }

    /// <summary>
    /// Starts the ManageHero tutorial when none is running, then rebuilds the grid so that
    /// ReCalcGrid tags cell 0 for that tutorial.
    /// </summary>
    public void CheckTutorial()
    {
        if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None)
        {
            TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.ManageHero);
            ReCalcGrid();
        }
    }
    #endregion

    #region 기타 함수
    /// <summary>
    /// Cancels both the hero and the pet placement modes.
    /// </summary>
    public void ResetAllSettingMode()
    {
        ResetSetSettingMode();
        ResetSetPetSettingMode();
    }

    /// <summary>
    /// Each toggle runs only when its mode is on, so calling this always leaves both sell modes
    /// off.
    /// </summary>
    public void ResetAllSellMode()
    {
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (bPetSellMode)
        {
            PetSellModeBtn();
        }
    }
    #endregion 기타 함수

    /// <summary>
    /// Candidate record for automatic setup: calcsum is the score, calclong the hero's manidx, and
    /// calcint the hero idx used for duplicate checks.
    /// </summary>
    public class tempCalc
    {
        public float calcsum;
        public long calclong;
        public int calcint;
    }

    /// <summary>
    /// Step of the two-click slot interaction shared by CurMode and PetCurMode.
    /// </summary>
    public enum SettingMode
    {
        NONE = 0,
        TEAMJOIN = 1,
        CHANGEPOSITION = 2,
    }
}
