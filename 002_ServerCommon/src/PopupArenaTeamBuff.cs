/*
 * Builds the team-buff popup list. After Init receives the popup, the current five-slot lineup and
 * a callback, it adds one grid row for the buff that lineup already triggers, then one row for
 * each buff table entry whose listed heroes the player owns. Each buff lists up to five slots (c1
 * to c5), and each slot is shown as a hero icon, a grade-coloured background and a Synastry icon.
 * Ownership comes from the UI controller's hero list, which Awake must find before Init runs.
 * Pressing a row's auto-equip button fills the controller's companion array with the strongest
 * owned copy of each listed hero, fires the callback and closes the popup.
 */
using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;
using System.Collections.Generic;


public class PopupArenaTeamBuff : MonoBehaviour 
{

	/// <summary>
	/// Found by scene object name in Awake. The ownership checks read its hero list, and the
	/// auto-equip handler both matches heroes against it and writes into its companion array.
	/// </summary>
	private UIController _uiController;

    public UIScrollView TeamBuffScrollView;
    public UIGrid TeamBuffGrid;

	/// <summary>
	/// Row prefab loaded once in Awake and cloned for the current-buff row and for every listed
	/// buff row.
	/// </summary>
	private GameObject tTeamBuffListItem;

    private Popup Popup;
    private delegatePopupMessage TeamBuffSetupMethod;

    /// <summary>
    /// Holds the buff the current lineup triggers, with uidx -1 meaning none matched.
    /// InitTeamBuffList compares each row's uidx with it to mark the equipped row.
    /// </summary>
    private TeamBuffInfo CurrentBuffInfo = new TeamBuffInfo();
    /// <summary>
    /// Replaced by the array passed to Init. Entries may be null or carry idx 0, and the lineup
    /// check skips both.
    /// </summary>
    private HeroCompanion[] CurrentHeroList = new HeroCompanion[5];

	void Awake()
	{
		// A missing "UIObject" or component is caught and ignored, so Awake still goes on to load
		// the row prefab.
		try
		{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(System.Exception)
		{
			
		}
		tTeamBuffListItem = Resmanager.Load("UI/ListItem/New_HeroTeamBuffListItem", "prefab") as GameObject;
	}

    /// <summary>
    /// Must run after Awake. The current-buff step comes first because the list step reads
    /// CurrentBuffInfo to choose each row's button state.
    /// </summary>
    public void Init(Popup _popup, HeroCompanion[] _currentHeroList, delegatePopupMessage _setupMethod)
    {
        Popup = _popup;

        CurrentHeroList = _currentHeroList;

        TeamBuffSetupMethod = _setupMethod;

        InitCurrentTeamBuff();
        InitTeamBuffList();   
    }
    /// <summary>
    /// Adds the first grid row. It is named "0_CurrentBuff" so that alphabetic grid sorting keeps
    /// it above the table rows, whose names start with 1 or 2.
    /// </summary>
    void InitCurrentTeamBuff()
    {
        Transform ItemObject = NGUITools.AddChild(TeamBuffGrid.gameObject, tTeamBuffListItem).transform;

        CurrentBuffInfo.uidx = -1;

        // Takes the first table entry, in table order, whose positive hero ids all sit in the
        // current lineup; any later matches are ignored.
        for (int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++)
        {
            if (SearchForHeroTeamBuff(TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i]))
            {
                CurrentBuffInfo = TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i];
                break;
            }
        }

        // Every optional part is switched off here, and only the parts for the matched or
        // unmatched case are switched back on below.
        ItemObject.FindChild("buffName").gameObject.SetActive(false);
        ItemObject.FindChild("buffName_no").gameObject.SetActive(false);
        ItemObject.FindChild("hero").gameObject.SetActive(false);
        ItemObject.FindChild("Label").gameObject.SetActive(false);

        ItemObject.name = "0_CurrentBuff";
        ItemObject.FindChild("Sprite/select_line").gameObject.SetActive(true);

        //효과 없을 때
        if (CurrentBuffInfo.uidx == -1)
        {
            ItemObject.FindChild("buffName_no").gameObject.SetActive(true);  //조합 효과 없음

            // With no buff, the add label is blanked and each stat label shows format 46 with the
            // value 0.
            ItemObject.FindChild("Label").gameObject.SetActive(true);
            ItemObject.FindChild("notice").gameObject.SetActive(false);
            ItemObject.FindChild("add/Label").GetComponent<UILabel>().text = string.Empty;
            ItemObject.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            ItemObject.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            ItemObject.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
        }
		//효과 있을 때 
        else
        {
            ItemObject.FindChild("buffName").GetComponent<UILabel>().text = CurrentBuffInfo.setname;
            ItemObject.FindChild("buffName").gameObject.SetActive(true);
            ItemObject.FindChild("hero").gameObject.SetActive(true);
            ItemObject.FindChild("notice").gameObject.SetActive(true);
            ItemObject.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 4);//조합 효과 발동 중 
            ItemObject.FindChild("add/Label").GetComponent<UILabel>().text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(CurrentBuffInfo.uidx);
            ItemObject.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, CurrentBuffInfo.IncRateAtkPow);
            ItemObject.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, CurrentBuffInfo.IncRateDefPow);
            ItemObject.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, CurrentBuffInfo.IncRateMaxHP);          

            // Slot values have three cases. A positive value is a hero id looked up in the hero
            // table, 0 shows the "00_none" icon with label 48, and -1 hides the slot object; index
            // counts the positive and 0 slots.
            List<int> HeroList = new List<int>();
            HeroList.Add(CurrentBuffInfo.c1);
            HeroList.Add(CurrentBuffInfo.c2);
            HeroList.Add(CurrentBuffInfo.c3);
            HeroList.Add(CurrentBuffInfo.c4);
            HeroList.Add(CurrentBuffInfo.c5);

            int index = 0;
            HeroBases HeroBase = null;

            Transform HeroObject = null;
            for(int i = 0; i < HeroList.Count; i++)
            {
                HeroObject = ItemObject.FindChild(string.Format("hero/{0}", i + 1));

                // Every slot's "hide" overlay is cleared, so this row never marks heroes as
                // unowned.
                HeroObject.FindChild("hide").gameObject.SetActive(false);
                //영웅
                if(HeroList[i] > 0)
                {
                    HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(HeroList[i]);
                    HeroObject.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, HeroBase.g_index);
                    HeroObject.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 47, HeroBase.grade, HeroBase.heroname);
                    HeroObject.GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, HeroBase.grade);
                    HeroObject.FindChild("Synastry").gameObject.SetActive(false);
                    // The Synastry icon appears only for a nonzero hero_synastry, and its sprite
                    // name comes from the synastry table.
                    if(HeroBase.hero_synastry != 0)
                    {
                        HeroObject.FindChild("Synastry").gameObject.SetActive(true);
                        HeroObject.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBase.hero_synastry);
                    }
                    index++;
                }
                //인간족 타입
                else if(HeroList[i] == 0)
                {
                    HeroObject.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "00_none");
                    HeroObject.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 48);
                    HeroObject.GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
                     HeroObject.FindChild("Synastry").gameObject.SetActive(false);
                    index++;
                }
                //없을 때
                else if(HeroList[i] == -1)
                {
                    HeroObject.gameObject.SetActive(false);
                }
            }
        }

        // The current-buff row never offers auto-equip, so its button is hidden.
        TeamBuffInfoList _teamBuffListInfo = ItemObject.GetComponent<TeamBuffInfoList>();
        _teamBuffListInfo.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.Hide);
    }

    /// <summary>
    /// Walks the whole buff table and adds a row for each entry that SearchForAllHeroTeamBuff
    /// accepts. An entry with any unowned positive hero id gets no row.
    /// </summary>
    void InitTeamBuffList()
    {
        TeamBuffInfo _info = null;

        Transform ItemObject = null;
        for (int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++)
        {
            _info = TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i];

            if(SearchForAllHeroTeamBuff(_info))
            {
                ItemObject = NGUITools.AddChild(TeamBuffGrid.gameObject, tTeamBuffListItem).transform;               
                // Rows are named "<group>_<uidx>", where group is 2 when uidx is below 2000000 and
                // 1 otherwise. For example, uidx 2000005 gives "1_2000005" and uidx 1000003 gives
                // "2_1000003", so alphabetic sorting puts group-1 rows first. The auto-equip
                // handler strips these prefixes to recover uidx.
                ItemObject.name = string.Format("{0}_{1}", _info.uidx < 2000000 ? 2 : 1, _info.uidx);
                ItemObject.FindChild("buffName").GetComponent<UILabel>().text = _info.setname;
                ItemObject.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _info.IncRateAtkPow);
                ItemObject.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _info.IncRateDefPow);
                ItemObject.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, _info.IncRateMaxHP);
                ItemObject.FindChild("add/Label").GetComponent<UILabel>().text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(_info.uidx);


                List<int> HeroList = new List<int>();
                HeroList.Add(_info.c1);
                HeroList.Add(_info.c2);
                HeroList.Add(_info.c3);
                HeroList.Add(_info.c4);
                HeroList.Add(_info.c5);

                int index = 0;
                HeroBases HeroBase = null;

                Transform HeroObject = null;
                // Uses the same slot handling as the current-buff row; index ends as the count of
                // positive and 0 slots.
                for (int j = 0; j < HeroList.Count; j++)
                {
                    HeroObject = ItemObject.FindChild(string.Format("hero/{0}", j + 1));

                    HeroObject.FindChild("hide").gameObject.SetActive(false);
                    //영웅
                    if (HeroList[j] > 0)
                    {
                        HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(HeroList[j]);
                        HeroObject.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, HeroBase.g_index);
                        HeroObject.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 47, HeroBase.grade, HeroBase.heroname);
                        HeroObject.GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, HeroBase.grade);
                        HeroObject.FindChild("Synastry").gameObject.SetActive(false);
                        if (HeroBase.hero_synastry != 0)
                        {
                            HeroObject.FindChild("Synastry").gameObject.SetActive(true);
                            HeroObject.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBase.hero_synastry);
                        }
                        index++;
                    }
                    //인간족 타입
                    else if (HeroList[j] == 0)
                    {
                        HeroObject.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "00_none");
                        HeroObject.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 48);
                        HeroObject.GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
                        HeroObject.FindChild("Synastry").gameObject.SetActive(false);
                        index++;
                    }
                    //없을 때
                    else if (HeroList[j] == -1)
                    {
                        HeroObject.gameObject.SetActive(false);
                    }
                }

                //가지고 있는 영웅만 보이게 처리
                for(int y = 0; y < _uiController.GetHeroList.heroes.Count; y++)
                {
                    // For each owned hero, the first slot among slots 1 to index with the same id
                    // gets its overlay turned off. Only those leading slots are checked, so this
                    // relies on -1 slots coming after the others.
                    for(int z = 0; z < index; z++)
                    {
                        if(_uiController.GetHeroList.heroes[y].idx == HeroList[z])
                        {
                            ItemObject.FindChild(string.Format("hero/{0}/hide", z + 1)).gameObject.SetActive(false);
                            break;
                        }                        
                    }
                }

                //자동장착
                TeamBuffInfoList _teamBuffListInfo = ItemObject.GetComponent<TeamBuffInfoList>();

                // The row for the current buff shows the equipped state, and a row with any
                // missing hero gets a disabled button. Only the remaining rows get the click
                // handler.
                if(_info.uidx == CurrentBuffInfo.uidx)
                {
                    _teamBuffListInfo.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.CurrentEquip);
                }
                else if(CheckDontHaveHero(_info))
                {
                    _teamBuffListInfo.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.AutoEquipOff);
                }
                else
                {
                    _teamBuffListInfo.SetAutoEquipBtn(TeamBuffInfoList.AutoEquipBtnType.AutoEquipOn);
                    // The handler finds its row through UIButton.current, so it needs no per-row
                    // argument.
                    EventDelegate.Add(_teamBuffListInfo.AutoEquipBtn.onClick, selectAutoTeamBuffHeroSettingBtn);         
                }
            }
        }

        // Alphabetic sorting on the row names orders the rows, and the scroll view is then reset
        // to its start.
        TeamBuffGrid.sorting = UIGrid.Sorting.Alphabetic;
        TeamBuffGrid.Reposition();

        TeamBuffScrollView.ResetPosition();
    }
    /// <summary>
    /// Returns true when some slot value is not found among the owned heroes' idx. Only -1 slots
    /// are dropped, so unlike the search methods a 0 slot counts as missing unless an owned hero
    /// has idx 0. Example: {101, 102, -1, -1, -1} with only 101 owned returns true at 102.
    /// </summary>
    bool CheckDontHaveHero(TeamBuffInfo _data)
    {
        bool AllMatched = true;

        List<int> HeroList = new List<int>();

        if (_data.c1 != -1)
        {
            HeroList.Add(_data.c1);
        }
        if (_data.c2 != -1)
        {
            HeroList.Add(_data.c2);
        }
        if (_data.c3 != -1)
        {
            HeroList.Add(_data.c3);
        }
        if (_data.c4 != -1)
        {
            HeroList.Add(_data.c4);
        }
        if (_data.c5 != -1)
        {
            HeroList.Add(_data.c5);
        }


        for (int i = 0; i < HeroList.Count; i++)
        {
            // Reset for each slot, and set back to true by any owned hero with the same idx. The
            // first slot left unmatched ends the method with true.
            AllMatched = false;

            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (HeroList[i] == _uiController.GetHeroList.heroes[j].idx)
                {
                    AllMatched = true;
                }
            }

            if (AllMatched == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Called from a row's auto-equip button. It clears the controller's companion array, finds the
    /// table entry from the clicked row's name, and fills slot i with the owned hero matching the
    /// i-th listed id whose stats sum highest.
    /// </summary>
    public void selectAutoTeamBuffHeroSettingBtn()
    {
        for (int i = 0; i < _uiController.TeamBuffSetHeroCompanions.Length; i++)
        {
            _uiController.TeamBuffSetHeroCompanions[i] = new HeroCompanion();
        }
        // The button's parent is the row, named "1_<uidx>" or "2_<uidx>" by InitTeamBuffList.
        // Removing both prefixes leaves the uidx text, so "1_2000005" parses to 2000005.
        string nameStr = UIButton.current.transform.parent.name;
        string numStr = nameStr.Replace("1_", string.Empty).Replace("2_", string.Empty);
        int idx = int.Parse(numStr);
        TeamBuffInfo _info = TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Find(row => row.uidx == idx);

        List<int> HeroList = new List<int>();

        HeroList.Add(_info.c1);
        HeroList.Add(_info.c2);
        HeroList.Add(_info.c3);
        HeroList.Add(_info.c4);
        HeroList.Add(_info.c5);

        // Only the first mainLoopCount slots are filled, so positive ids are expected before the 0
        // and -1 slots. The remaining companions stay as the fresh empty ones.
        int mainLoopCount = 0;
        for (int i = 0; i < HeroList.Count; i++)
        {
            if (HeroList[i] > 0)
            {
                mainLoopCount++;
            }
        }


        int strongestPower = 0;
        int sum = 0;

        CombatUnitAbilities _heroAbility1 = new CombatUnitAbilities();
        CombatUnitAbilities _heroAbility2 = new CombatUnitAbilities();
        CombatUnitAbilities _ImprintAbility = new CombatUnitAbilities();
        CombatUnitAbilities _runeAbility = new CombatUnitAbilities();

        SupportPassiveBuff buffSkill = new SupportPassiveBuff();
        CombatUnitAbilities _DefaultAbility = new CombatUnitAbilities();

        for (int i = 0; i < mainLoopCount; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (_uiController.GetHeroList.heroes[j].idx == HeroList[i])
                {
                    // These ability objects are reset from a default instance before GetAbility
                    // fills them, so one hero's values don't leak into the next sum.
                    _heroAbility1.CopyFrom(_DefaultAbility);
                    _heroAbility2.CopyFrom(_DefaultAbility);
                    _runeAbility.CopyFrom(_DefaultAbility);

                    TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _heroAbility1, _heroAbility2, _ImprintAbility, _uiController.GetEnterLobby.runes, _runeAbility, buffSkill, 0);

                    // Power is attack plus defence plus max HP from both ability results. When
                    // several owned heroes share the idx, the largest sum wins: sums of 500 and
                    // 800 pick the 800 hero. A sum of 0 or less never beats the starting 0 and
                    // leaves the slot empty.
                    sum = _heroAbility1.atkPW + _heroAbility1.defPW + _heroAbility1.maxHp + _heroAbility2.atkPW + _heroAbility2.defPW + _heroAbility2.maxHp;
                    if(strongestPower < sum)
                    {
                        strongestPower = sum;
                        _uiController.TeamBuffSetHeroCompanions[i] = _uiController.GetHeroList.heroes[j];
                    }
                }
            }

            // Reset so that each slot's comparison starts fresh.
            strongestPower = 0;
            sum = 0;
        }

        // 이벤트발생(아레나, 지하감옥ㅡ팀세팅창에서 이벤트 발생)
        TeamBuffSetupMethod();

        // The setup callback runs before the popup is closed.
        SelectCloseBtn();
    }
    /// <summary>
    /// True when every positive id among c1 to c5 is among the player's owned heroes. Only the
    /// first uidxCount entries are checked, so positive ids must come first: {101, 102, 0, -1, -1}
    /// counts 2 and checks 101 and 102. An entry with no positive ids gives 0 == 0 and is accepted.
    /// </summary>
    bool SearchForAllHeroTeamBuff(TeamBuffInfo _info)
    {
        int Count = 0;
        List<int> Heros = new List<int>();

        Heros.Add(_info.c1);
        Heros.Add(_info.c2);
        Heros.Add(_info.c3);
        Heros.Add(_info.c4);
        Heros.Add(_info.c5);

        int uidxCount = 0;
        for (int i = 0; i < Heros.Count; i++)
        {
            if (Heros[i] > 0)
            {
                uidxCount++;
            }
        }

        for (int i = 0; i < uidxCount; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (Heros[i] == _uiController.GetHeroList.heroes[j].idx)
                {
                    Count++;
                    // The break counts each slot once even when several owned heroes share its
                    // idx, so Count never exceeds uidxCount.
                    break;
                }
            }
        }

        if(Count == uidxCount)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Runs the same test as SearchForAllHeroTeamBuff, but against the lineup passed to Init rather
    /// than the owned heroes. Null lineup entries and entries with idx 0 are skipped.
    /// </summary>
    bool SearchForHeroTeamBuff(TeamBuffInfo _info)
    {
        int Count = 0;
        List<int> Heros = new List<int>();

        Heros.Add(_info.c1);
        Heros.Add(_info.c2);
        Heros.Add(_info.c3);
        Heros.Add(_info.c4);
        Heros.Add(_info.c5);

        int uidxCount = 0;
        for (int i = 0; i < Heros.Count; i++)
        {
            if (Heros[i] > 0)
            {
                uidxCount++;
            }
        }

        for (int i = 0; i < uidxCount; i++)
        {
            for (int j = 0; j < CurrentHeroList.Length; j++)
            {
                if(CurrentHeroList[j] != null)
                {
                    if (CurrentHeroList[j].idx != 0)
                    {
                        if (Heros[i] == CurrentHeroList[j].idx)
                        {
                            Count++;
                            break;
                        }
                    }
                }				
            }
        }

        if (Count == uidxCount)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Closes through the Popup given to Init, so Init must have run first.
    /// </summary>
    public void SelectCloseBtn()
    {
        Popup.PressCloseBtn();
    }
}
