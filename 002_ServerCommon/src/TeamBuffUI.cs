/*
 * Builds an NGUI panel that lists team buffs and lets the player auto-fill the active team for a
 * hero buff. Awake runs Init, which does four things in order. It reads the currently applied hero
 * and grade buffs from the team management component and loads three row prefabs. It fills the
 * hero and awaken grids from the unique buff table, the grade grid from the role type buff table,
 * and the synastry slots from synastry group 1. It then rebinds the back button. An auto-equip
 * click stores the chosen buff in selectTeamBuffInfo and confirms with a popup; the confirm
 * callback reassigns team slots, recomputes every lobby hero's in-use state and pops this UI. A
 * name box opened by synastry items is hidden by Update once its timer passes DestoryTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public class TeamBuffUI : MonoBehaviour
{
    [HideInInspector]
    public UIController _uiController = null;

    /// <summary>
    /// Chooses which grid a hero buff row goes into; within this class only Hero and Awaken are
    /// used.
    /// </summary>
    public enum TeamBuffState
    {
        NONE,
        Hero,
        Grade,
        Awaken,
        Synastry,
    }

    #region data

    /// <summary>
    /// Captured once in Awake and not refreshed afterwards. Rows compare their uidx against it to
    /// decide the Current Equip button state.
    /// </summary>
    private TeamBuffInfo CurrentHeroBuffInfo;
    private RoleTypeBuffInfo CurrentGradeBuffInfo;
    private TeamBuffInfo selectTeamBuffInfo;        // 복사본 소켓을 막기 위함
    #endregion

    #region resource
    private GameObject pHeroBuffListItem;
    private GameObject pGradeBuffListItem;
    private GameObject pSynastryInfoListItem;
    #endregion

    #region object
    public UIGrid HeroBuffGrid;
    public UIGrid GradeBuffGrid;
    public UIGrid AwakenBuffGrid;
    public GameObject[] SynastryGrid;
    public UILabel MaterialNameBox;

    #endregion

    /// <summary>
    /// Seconds the material name box has been shown. It advances only while bActive is true and is
    /// reset to 0 by HideMaterialNameBox.
    /// </summary>
    private float fTimerForHide = 0f;
    private bool bActive = false;
    private float DestoryTime = 3f;         // popup 시간만큼 파괴 및 숨기기
    public static bool bTeamBuffUI = true;

    private void Update()
    {
        if (bActive)
        {
            // Example: with DestoryTime 3, the box hides on the first frame where the accumulated
            // delta time exceeds 3 seconds.
            fTimerForHide += Time.deltaTime;
            if (fTimerForHide > DestoryTime)
            {
                HideMaterialNameBox();
            }
        }
    }

    private void Awake()
    {
        // The scene must contain an object named "UIObject" carrying a UIController before this
        // panel wakes, because every later step reads through _uiController.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        Init();
    }
    
    private void Init()
    {
        // The current buff data must be read before the grids are built, since the rows compare
        // their buff against CurrentHeroBuffInfo. The prefabs must also be loaded before any
        // AddChild call uses them.
        GetCurrentBuffData();
        pHeroBuffListItem = Resmanager.Load("UI/ListItem/New_HeroTeamBuffListItem", "prefab") as GameObject;
        pGradeBuffListItem = Resmanager.Load("UI/ListItem/New_GradeTeamBuffListItem", "prefab") as GameObject;
        pSynastryInfoListItem = Resmanager.Load("UI/ListItem/New_SynastryListItem", "prefab") as GameObject;

        SetHeroBuffGrid();
        SetGradeBuffGrid();
        SetAwakenSynastryGrid();

        StartCoroutine(SetBackBtn());
    }

    private void GetCurrentBuffData()
    {
        // 현재 적용중인 버프를 보여줌
        CurrentHeroBuffInfo = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().cCurHeroBuffInfo;
        CurrentGradeBuffInfo = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().cCurGradeBuffInfo;
    }

    //==========================================================================
    // 타입1 : Hero Team Buff (고유버프, 각성버프, 시냐스타)
    //==========================================================================
    private void SetHeroBuffGrid()
    {

        List<TeamBuffInfo> uniqueBuffList = TableManagerCS.instance.TeamBuffTable.uniqueBuffList;

        // The current buff is added to both the hero grid and the awaken grid as "0_CurrentBuff".
        // Each copy then shows either the buff or the default state, depending on whether its uidx
        // belongs to that grid.
        AddHeroBuffListItem(CurrentHeroBuffInfo, TeamBuffState.Hero, true);
        AddHeroBuffListItem(CurrentHeroBuffInfo, TeamBuffState.Awaken, true);
        for (int i = 0; i < uniqueBuffList.Count; i++)
        {
            // Example: uidx 1000005 goes to the Hero grid, and uidx 2000003 goes to the Awaken
            // grid; 2000000 is the boundary that is also used for bDiffType.
            TeamBuffState state = (uniqueBuffList[i].uidx < 2000000) ? TeamBuffState.Hero : TeamBuffState.Awaken;

            AddHeroBuffListItem(uniqueBuffList[i], state);
        }

        // Alphabetic sorting orders rows by their object names, so "0_CurrentBuff" comes first,
        // then "1_" rows with every hero owned, then "2_" rows with a hero missing. Within a
        // prefix the uidx part is compared as text, not as a number.
        HeroBuffGrid.sorting = UIGrid.Sorting.Alphabetic;
        HeroBuffGrid.repositionNow = true;

        AwakenBuffGrid.sorting = UIGrid.Sorting.Alphabetic;
        AwakenBuffGrid.repositionNow = true;
    }

    /// <summary>
    /// Creates one hero buff row under the grid picked by _state and names it so that grid sorting
    /// and the auto-equip click handler can work from the name.
    /// </summary>
    private void AddHeroBuffListItem(TeamBuffInfo _data, TeamBuffState _state, bool _bCurrBuff = false)
    {
        GameObject parent = (_state == TeamBuffState.Hero) ? HeroBuffGrid.gameObject : AwakenBuffGrid.gameObject;
        GameObject listObj = NGUITools.AddChild(parent, pHeroBuffListItem);
            
        bool bDiffType = false;
        if (_bCurrBuff)
        {
            listObj.name = "0_CurrentBuff";
            listObj.transform.FindChild("Sprite/select_line").gameObject.SetActive(true);
            // True when the current buff belongs to the other grid. Example: current uidx 2000001
            // gives true in the Hero grid, so that copy renders as the default no-buff row, while
            // the Awaken copy shows the real buff.
            bDiffType = ((_state == TeamBuffState.Hero && _data.uidx >= 2000000) || (_state == TeamBuffState.Awaken && _data.uidx < 2000000)) ? true : false;
        }
        else
        {
            // The prefix is 2 when CheckDontHaveHero finds a required hero the player lacks, and 1
            // otherwise. AutoTeamBuffHeroSettingPopup later strips the "1_" prefix from this name
            // to recover the uidx.
            listObj.name = string.Format("{0}_{1}", CheckDontHaveHero(_data) ? 2 : 1, _data.uidx);
        }

        SetHeroBuffListItem(listObj, _data, _bCurrBuff, bDiffType);
    }

    private void SetHeroBuffListItem(GameObject _listItem, TeamBuffInfo _data, bool _bCurrBuff, bool _bDiffType)
    {
        // A uidx of -1, or a current buff from the other category, is drawn as an empty buff: the
        // hero slots are hidden, every stat shows 0 and the auto-equip controls are turned off.
        if (_data.uidx == -1 || _bDiffType)     // default 버프
        {
            _listItem.transform.FindChild("buffName").gameObject.SetActive(false);
            _listItem.transform.FindChild("buffName_no").gameObject.SetActive(true);
            _listItem.transform.FindChild("hero").gameObject.SetActive(false);
            _listItem.transform.FindChild("Label").gameObject.SetActive(true);

            if (_bCurrBuff)
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(true);
                _listItem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 9);
            }
            else
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(false);
                // Rows that are not current had select_line left inactive by AddHeroBuffListItem,
                // so this keeps the non-current default row unhighlighted.
                _listItem.transform.FindChild("Sprite/select_line").gameObject.SetActive(false);
            }
            _listItem.transform.FindChild("add/Label").GetComponent<UILabel>().text = string.Empty;
            _listItem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _listItem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _listItem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);

            _listItem.transform.FindChild("autoBtnHide").gameObject.SetActive(false);
            _listItem.transform.FindChild("Autoequip").gameObject.SetActive(false);
        }
        else
        {
            _listItem.transform.FindChild("buffName").gameObject.SetActive(true);
            _listItem.transform.FindChild("buffName_no").gameObject.SetActive(false);
            _listItem.transform.FindChild("hero").gameObject.SetActive(true);
            _listItem.transform.FindChild("Label").gameObject.SetActive(false);

            if (_bCurrBuff)
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(true);
                _listItem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 4);
            }
            else
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(false);
            }

            // For a real buff, the row shows the table tooltip lines, the set name and the attack,
            // defense and HP increase rates.
            _listItem.transform.FindChild("add/Label").GetComponent<UILabel>().text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(_data.uidx);
            _listItem.transform.FindChild("buffName").GetComponent<UILabel>().text = _data.setname;
            _listItem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateAtkPow);
            _listItem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateDefPow);
            _listItem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateMaxHP);

            // The five hero slots c1..c5 are gathered in order so that list index i maps to the
            // child object "hero/{i+1}".
            List<int> buffHeroDic = new List<int>();
            buffHeroDic.Add(_data.c1);
            buffHeroDic.Add(_data.c2);
            buffHeroDic.Add(_data.c3);
            buffHeroDic.Add(_data.c4);
            buffHeroDic.Add(_data.c5);

            // Counts slots holding either a hero id or 0. The ownership check below only scans the
            // first curDataCount entries, which depends on every -1 entry coming after all the
            // others.
            int curDataCount = 0;
            for (int i = 0; i < buffHeroDic.Count; i++)
            {
                if (buffHeroDic[i] > 0)
                {
                    // A positive value is a hero id. Its icon, grade-based background color and
                    // grade/name label are loaded, and the "hide" overlay starts on until
                    // ownership is confirmed.
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(buffHeroDic[i]));
                    _listItem.transform.FindChild(string.Format("hero/{0}/Sprite", (i + 1))).GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, TableManagerCS.instance.HeroTable.GetGrade(buffHeroDic[i]));
                    HeroBases heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(buffHeroDic[i]);
                    _listItem.transform.FindChild(string.Format("hero/{0}/Label", (i + 1))).GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 47, heroInfo.grade, heroInfo.heroname);
                    _listItem.transform.FindChild(string.Format("hero/{0}/hide", (i + 1))).gameObject.SetActive(true);
                    curDataCount++;
                }
                else if (buffHeroDic[i] == 0)
                {
                    // A value of 0 is an open slot: it shows the "00_none" icon and placeholder
                    // text 48, and it is still counted in curDataCount.
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "00_none");
                    HeroBases heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(buffHeroDic[i]);
                    _listItem.transform.FindChild(string.Format("hero/{0}/Label", (i + 1))).GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 48);
                    _listItem.transform.FindChild(string.Format("hero/{0}/hide", (i + 1))).gameObject.SetActive(true);
                    curDataCount++;
                }
                else if (buffHeroDic[i] == -1)  // 테이블 형식상 0번 이후에 데이터가 있으면 안 됨
                {
                    // A value of -1 hides the slot entirely.
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).gameObject.SetActive(false);
                }
            }

            // 보유 영웅 체크
            for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
            {
                // For each owned hero, this finds the first slot with the same idx and clears its
                // "hide" overlay. A hero id that appears in two slots only uncovers the first of
                // them per owned copy.
                for (int j = 0; j < curDataCount; j++)
                {
                    if (_uiController.GetHeroList.heroes[i].idx == buffHeroDic[j])
                    {
                        _listItem.transform.FindChild(string.Format("hero/{0}/hide", (j + 1))).gameObject.SetActive(false);
                        break;
                    }
                }
            }

            // get TeamBuffInfoList
            TeamBuffInfoList teamBuffInfoList = _listItem.GetComponent<TeamBuffInfoList>();
            // The current-buff row never shows an auto-equip button. Other rows show Current Equip
            // when they match the applied hero buff, Off when a hero is missing, and On otherwise.
            // Only the On state gets a click handler.
            if (_bCurrBuff)
            {
                teamBuffInfoList.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.Hide);
            }
            else
            {
                if (CurrentHeroBuffInfo.uidx == _data.uidx)
                {
                    teamBuffInfoList.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.CurrentEquip);
                }
                else if (CheckDontHaveHero(_data))
                {
                    teamBuffInfoList.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.AutoEquipOff);
                }
                else
                {
                    teamBuffInfoList.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.AutoEquipOn);
                    // The handler finds its buff through the row's name. This is reached only when
                    // CheckDontHaveHero is false, which is exactly when the row was named with the
                    // "1_" prefix.
                    EventDelegate.Add(teamBuffInfoList.AutoEquipBtn.onClick, AutoTeamBuffHeroSettingPopup);
                }
            }

            // The synastry marker is turned off in all five hero slots of every real hero buff
            // row.
            for (int i = 1; i <= 5; i++)
            {
                _listItem.transform.FindChild(string.Format("hero/{0}/Synastry", i)).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one listed hero id is absent from the owned heroes, and false if all
    /// are owned or all five slots are -1. Entries of 0 are kept and compared against owned hero
    /// idx values like any other id.
    /// </summary>
    private bool CheckDontHaveHero(TeamBuffInfo _data)
    {
        bool haveHero = true;
        List<int> curHeroList = new List<int>();
        // 보유 영웅 체크
        if (_data.c1 != -1) { curHeroList.Add(_data.c1); }
        if (_data.c2 != -1) { curHeroList.Add(_data.c2); }
        if (_data.c3 != -1) { curHeroList.Add(_data.c3); }
        if (_data.c4 != -1) { curHeroList.Add(_data.c4); }
        if (_data.c5 != -1) { curHeroList.Add(_data.c5); }

        for (int i = 0; i < curHeroList.Count; i++)
        {
            haveHero = false;
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (curHeroList[i] == _uiController.GetHeroList.heroes[j].idx)
                {
                    haveHero = true;
                }
            }

            if (haveHero == false)
            {
                return true;
            }
        }

        return false;
    }

    private void AutoTeamBuffHeroSettingPopup()
    {
        // Reads the name of the clicked button's parent object, which is the row named "1_{uidx}"
        // in AddHeroBuffListItem. Example: "1_1000005" becomes 1000005.
        string _name = UIButton.current.transform.parent.name;
        string cutStr = _name.Replace("1_", string.Empty);
        int buffIdx = int.Parse(cutStr);
        // 팝업 생성
        selectTeamBuffInfo = TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Find(row => row.uidx == buffIdx);

        string _msg = selectTeamBuffInfo.setname;
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("TeamBuff", 17, _msg), AutoTeamBuffHeroSetting);
    }

    private void AutoTeamBuffHeroSetting()
    {
        // Looks up the table row for the player's current level. If its sprtCnt is below 4, the
        // player gets message 45 and no team change is made.
        if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt < 4)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("TeamBuff", 45));
            return;
        }

        List<int> curHeroList = new List<int>();
        curHeroList.Add(selectTeamBuffInfo.c1);
        curHeroList.Add(selectTeamBuffInfo.c2);
        curHeroList.Add(selectTeamBuffInfo.c3);
        curHeroList.Add(selectTeamBuffInfo.c4);
        curHeroList.Add(selectTeamBuffInfo.c5);
        int curCount = 0;
        for (int i = 0; i < curHeroList.Count; i++)
        {
            if (curHeroList[i] > 0)
            {
                curCount++;
            }
        }

        int atkSum = 0;
        int maxAtkSum = 0;

        CombatUnitAbilities hsComAbi01 = new CombatUnitAbilities();
        CombatUnitAbilities hsComAbi02 = new CombatUnitAbilities();

        CombatUnitAbilities bfComAbi = new CombatUnitAbilities();
        CombatUnitAbilities crComAbi = new CombatUnitAbilities();
        SupportPassiveBuff buffPara = new SupportPassiveBuff();

        CombatUnitAbilities curComAbi = new CombatUnitAbilities();
        // Slot i of the using team corresponds to c(i+1), so herolist must have at least five
        // entries. A -1 slot clears that team slot to hsidx 0.
        for (int i = 0; i < curHeroList.Count; i++)
        {
            if (curHeroList[i] == -1)
            {
                _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i].hsidx = 0;
            }

            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                // Every owned copy of the required hero is scored. curComAbi is never modified, so
                // each copy starts from the same default abilities before GetAbility fills them.
                if (_uiController.GetHeroList.heroes[j].idx == curHeroList[i])
                {
                    hsComAbi01.CopyFrom(curComAbi);
                    hsComAbi02.CopyFrom(curComAbi);

                    bfComAbi.CopyFrom(curComAbi);

                    TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j],
                                                 TableManagerCS.instance.EquipItemTable,
                                                 TableManagerCS.instance.SetItemTable,
                                                 TableManagerCS.instance.JewelTable,
                                                 hsComAbi01,
                                                 hsComAbi02,
                                                 crComAbi,
                                                 _uiController.GetEnterLobby.runes,
                                                 bfComAbi, buffPara, 0);

                    // The score is attack + defense + max HP from both ability outputs. Example:
                    // copies with manidx 55 scoring 1200 and manidx 77 scoring 1500 leave slot i
                    // set to 77. A copy is picked only if its score is above 0.
                    atkSum = hsComAbi01.atkPW + hsComAbi01.defPW + hsComAbi01.maxHp + hsComAbi02.atkPW + hsComAbi02.defPW + hsComAbi02.maxHp;
                    if (maxAtkSum < atkSum)
                    {
                        maxAtkSum = atkSum;
                        _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i].hsidx = _uiController.GetHeroList.heroes[j].manidx;
                    }
                }
            }
            // Both totals are reset per slot so that scores are never compared across different
            // slots. A slot whose id matches no owned hero keeps its previous hsidx.
            maxAtkSum = 0;
            atkSum = 0;
        }

        // Collects the manidx of every assigned hero across all teams, not only the team that was
        // just edited.
        List<long> usinglist = new List<long>();
        // 리스트 순회하며 넣어주기
        for (int i = 0; i < _uiController.GetHeroList.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetHeroList.teams[i].herolist[j].hsidx != 0)
                {
                    usinglist.Add(_uiController.GetHeroList.teams[i].herolist[j].hsidx);
                }
            }
        }

        // All lobby heroes are first marked unused and then re-marked as in use from usinglist, so
        // the state reflects every team after the reassignment.
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            _uiController.GetEnterLobby.heroes[i].c_state = 0; //0:미사용 , 1: 사용중
        }

        for (int i = 0; i < usinglist.Count; i++)
        {
            _uiController.GetEnterLobby.heroes.Find(row => row.manidx == usinglist[i]).c_state = 1; //0:미사용 , 1: 사용중
        }


        // Closes this panel through the same path as the back button once the team data has been
        // updated.
        SelectBackBtn();
    }

    //==========================================================================
    // 타입 2 : Grade Team Buff
    //==========================================================================
    private void SetGradeBuffGrid()
    {
        List<RoleTypeBuffInfo> roleTypeBuffList = TableManagerCS.instance.TeamBuffTable.roletypeBuffList;

        // The current grade buff row is named "0_CurrentBuff" so that it sorts ahead of the
        // "1_{uidx}" rows from the role type table.
        AddGradeBuffListItem(CurrentGradeBuffInfo, true);
        for (int i = 0; i < roleTypeBuffList.Count; i++)
        {
            AddGradeBuffListItem(roleTypeBuffList[i]);
        }

        GradeBuffGrid.sorting = UIGrid.Sorting.Alphabetic;
        GradeBuffGrid.repositionNow = true;
    }

    private void AddGradeBuffListItem(RoleTypeBuffInfo _data, bool _bCurrBuff = false)
    {
        bool b = true;
        GameObject listObj = NGUITools.AddChild(this.GradeBuffGrid.gameObject, pGradeBuffListItem);
        listObj.name = (_bCurrBuff) ? "0_CurrentBuff" : string.Format("1_{0}", _data.uidx);
        // b is always true, so only the current-buff row gets the select line.
        listObj.transform.FindChild("Sprite/select_line").gameObject.SetActive(_bCurrBuff == b);

        SetGradeBuffListItem(listObj, _data, _bCurrBuff);
    }

    private void SetGradeBuffListItem(GameObject _listItem, RoleTypeBuffInfo _data, bool _bCurrBuff = false)
    {
        // A uidx of -1 is the empty grade buff: the hero slots are hidden and every stat shows 0.
        if (_data.uidx == -1)
        {
            _listItem.transform.FindChild("buffName").gameObject.SetActive(false);
            _listItem.transform.FindChild("buffName_no").gameObject.SetActive(true);
            _listItem.transform.FindChild("hero").gameObject.SetActive(false);
            _listItem.transform.FindChild("Label").gameObject.SetActive(true);

            if (_bCurrBuff)
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(true);
                _listItem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 12);
            }
            else
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(false);
            }
            _listItem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _listItem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _listItem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
        }
        else
        {
            _listItem.transform.FindChild("buffName").gameObject.SetActive(true);
            _listItem.transform.FindChild("buffName_no").gameObject.SetActive(false);
            _listItem.transform.FindChild("hero").gameObject.SetActive(true);
            _listItem.transform.FindChild("Label").gameObject.SetActive(false);

            string _heroRole = string.Empty;

            // Maps the role type to its localized label. Any other value leaves the label empty,
            // and that empty label is still passed to the requirement text.
            switch (_data.roletype)
            {
                case HeroCombatRoleType.atk:
                    _heroRole = SSLocalization.Format("TeamBuff", 38);
                    break;
                case HeroCombatRoleType.def:
                    _heroRole = SSLocalization.Format("TeamBuff", 39);
                    break;
                case HeroCombatRoleType.sup:
                    _heroRole = SSLocalization.Format("TeamBuff", 40);
                    break;
                case HeroCombatRoleType.all:
                    _heroRole = SSLocalization.Format("TeamBuff", 41);
                    break;
                default:
                    break;
            }

            if (_bCurrBuff)
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(true);
                _listItem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 11);
            }
            else
            {
                _listItem.transform.FindChild("notice").gameObject.SetActive(true);
                // Non-current rows show the requirement built from text 42 using needGrade, the
                // role label and rolecnt.
                _listItem.transform.FindChild("notice").GetComponent<UILabel>().text = string.Format(SSLocalization.Format("TeamBuff", 42), _data.needGrade, _heroRole, _data.rolecnt);
            }

            _listItem.transform.FindChild("buffName").GetComponent<UILabel>().text = _data.setname;
            _listItem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateAtkPow);
            _listItem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateDefPow);
            _listItem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _data.IncRateMaxHP);

            _listItem.transform.parent = GradeBuffGrid.transform;
            _listItem.transform.localScale = Vector3.one;
            // hero setting
            for (int i = 0; i < 5; i++)
            {
                // The first rolecnt of the five slots are shown as silhouettes tinted by
                // needGrade, and the rest are hidden. Example: rolecnt 3 shows slots 1 to 3 and
                // hides slots 4 and 5.
                if (_data.rolecnt >= i + 1)
                {
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).gameObject.SetActive(true);
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "silhouette");
                    _listItem.transform.FindChild(string.Format("hero/{0}/Sprite", (i + 1))).GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, _data.needGrade);
                    // Grade 7 and above switches the slot to the awaken star. Lower grades show
                    // the normal star with the grade number on it.
                    if (_data.needGrade >= 7)
                    {
                        _listItem.transform.FindChild(string.Format("hero/{0}/Star/normal", (i + 1))).gameObject.SetActive(false);
                        _listItem.transform.FindChild(string.Format("hero/{0}/Star/awaken", (i + 1))).gameObject.SetActive(true);
                    }
                    else
                    {
                        _listItem.transform.FindChild(string.Format("hero/{0}/Star/normal", (i + 1))).gameObject.SetActive(true);
                        _listItem.transform.FindChild(string.Format("hero/{0}/Star/awaken", (i + 1))).gameObject.SetActive(false);
                        _listItem.transform.FindChild(string.Format("hero/{0}/Star/normal/Label", (i + 1))).GetComponent<UILabel>().text = _data.needGrade.ToString();
                    }

                    _listItem.transform.FindChild(string.Format("hero/{0}/RoleType/Sprite", (i + 1))).GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(_data.roletype);
                }
                else
                {
                    _listItem.transform.FindChild(string.Format("hero/{0}", (i + 1))).gameObject.SetActive(false);
                }
            }
        }
    }

    //==========================================================================
    // 타입 3 : Synastry Team Buff
    //==========================================================================

    private void SetAwakenSynastryGrid()
    {
        // Entry i goes into SynastryGrid[i], so the inspector array needs at least as many slots
        // as group 1 returns. Each item gets OpenMaterialNameBox as its callback along with its
        // own index.
        List<HeroSynastryTable.SynastryData> synastryData = TableManagerCS.instance.HeroSynastryTable.GetSynastryGroupList(1);
        
        for (int i = 0; i < synastryData.Count; i++)
        {
            GameObject listObj = NGUITools.AddChild(SynastryGrid[i], pSynastryInfoListItem);
            listObj.transform.localPosition = Vector3.zero;

            SynastryListItem synastryListItem = listObj.GetComponent<SynastryListItem>();
            synastryListItem.SetSynastryData(synastryData[i], OpenMaterialNameBox, i);
        }
    }

    /// <summary>
    /// Shows _name just above _pos and starts the auto-hide timer. _idx 0, 1 and 2 pick left,
    /// center and right pivots. Any other index keeps whatever pivot was set last.
    /// </summary>
    private void OpenMaterialNameBox(string _name, Vector3 _pos, int _idx)
    {
        MaterialNameBox.text = _name;

        // 좌우로 붙여야 하므로 3개일 때는 UIWidget.Pivot로 결정
        if (_idx == 0)
        {
            MaterialNameBox.pivot = UIWidget.Pivot.Left;
        }
        else if (_idx == 1)
        {
            MaterialNameBox.pivot = UIWidget.Pivot.Center;
        }
        else if (_idx == 2)
        {
            MaterialNameBox.pivot = UIWidget.Pivot.Right;
        }

        // 클릭된 임시버튼 위치로 이동
        MaterialNameBox.transform.position = _pos + new Vector3(0f, 0.15f, 0f);

        // 문자가 보이게하고 3초 경과 후 숨기기
        MaterialNameBox.gameObject.SetActive(true);
        // fTimerForHide is not reset here. Opening the box again while it is still visible keeps
        // the earlier timer, so it hides DestoryTime seconds after the first opening.
        bActive = true;
    }

    /// <summary>
    /// Resets the timer and the active flag together, so the next opening counts from zero. Update
    /// calls this once the timer passes DestoryTime.
    /// </summary>
    public void HideMaterialNameBox()
    {
        fTimerForHide = 0;
        MaterialNameBox.gameObject.SetActive(false);
        bActive = false;
    }



    public void ToggleChange()
    {
        PopupManager.instance.RemoveSmallPops();    // 툴팁을 제외한 모든 팝업 제거 
    }


    IEnumerator SetBackBtn()
    {
        yield return null;

        // Clearing onClick drops every earlier back button listener, so the button only pops this
        // UI. This runs one frame after Init because of the yield above.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    // 뒤로가기 버튼을 누르면
    public void SelectBackBtn()
    {
        _uiController.PopUI();
    }
}
