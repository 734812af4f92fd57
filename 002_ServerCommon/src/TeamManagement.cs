/*
 * Runs the team screen. It builds icon grids for the hero roster, crafting plans and materials,
 * and lets the player fill and swap the five slots of the selected team. It also shows the
 * leader's stats, skills and team buffs. Team data lives in _uiController.GetHeroList and
 * GetEnterLobby; this class edits those objects in place and then sends the whole team list to the
 * server. Most network callbacks only store the reply and raise a flag, and Update polls the flags
 * each frame to apply the result to the UI. aInit must run before Init, SetIcons and the other UI
 * methods, because it sets _uiController, loads the icon prefabs and creates the squad slot icons
 * that later code indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;
using Enums = ServerCommon.Enums;
using Tutorials = ServerCommon.Tutorials;

public class TeamManagement : MonoBehaviour
{
	/// <summary>
	/// Copy of the hero list and teams, taken through a JSON round trip after each confirmed save.
	/// If a later save reply reports a network error, SaveTeamSquadUpdate replaces GetHeroList with
	/// a fresh copy of this snapshot, which undoes the unsaved edit.
	/// </summary>
	public GetHeroListResultParameter ServerHeroList;
	/// <summary>
	/// One IconManage per roster hero in ManagementGrid, created by SetIcons. Lookups match on
	/// IconManage.uidx, which holds the hero's manidx. The list shrinks when SellHeroUpdate removes
	/// sold heroes.
	/// </summary>
	public List<IconManage> HeroIconList = new List<IconManage>();
	/// <summary>
	/// Parents of the squad slot icons. aInit creates one icon under each and wires a click handler
	/// by position: 0 calls PickLeader and 1 to 4 call PickSupport1 to PickSupport4.
	/// </summary>
	public GameObject[] TeamSquadPos;
	/// <summary>
	/// Filled by aInit in the same order as TeamSquadPos, so it must be at least as long as
	/// TeamSquadPos. SetSquadIcon hides or shows all of them together.
	/// </summary>
	public IconLoad[] TeamSquad;
	/// <summary>
	/// IconManage of each TeamSquad entry at the same index. It is built in aInit and is how
	/// SetSquadIcon and SetHeroBox change slot labels, locks and uidx.
	/// </summary>
	IconManage[] TeamSquadIconManage;
	/// <summary>
	/// Decoded material sale reply. SellMaterialNetDlg stores it and MaterialSellReceive reads it
	/// on the next frame.
	/// </summary>
	SellMaterialItemResultParameter SellMaterialItemResult;
	public GameObject[] GridObject;
	public UIGrid ManagementGrid;
	public UIGrid MakePlanGrid;
	public UIGrid MaterialListGrid;
	public UIGrid HeroMaterialListGrid;
	public List<GameObject> SelectArrow;
	/// <summary>
	/// SelectedTeam is the zero-based index into GetHeroList.teams of the team being edited. It
	/// changes only when SetCurrentTeamUpdate applies a confirmed switch from TmpTeam. The server
	/// and teamidx use the 1-based number, so SaveTeamSquad and SetIcons add 1.
	/// </summary>
	[HideInInspector]
	public int SelectedTeam;
	public UILabel DebugMessage;
	/// <summary>
	/// Raised by SaveTeamSquadReceive and consumed by SaveTeamSquadUpdate on the next Update.
	/// </summary>
	bool bSaveTeamSquadReceive;
	[HideInInspector]
	public UIController _uiController;
	/// <summary>
	/// manidx of the roster hero chosen through SetTeam, waiting to be placed while _PickState is
	/// SelectDefault. It is -1 when nothing is chosen.
	/// </summary>
	long SelectedUIdx;
	/// <summary>
	/// Slot-editing state read by the Pick methods. SelectDefault places SelectedUIdx into the
	/// tapped slot. SelectLeader or SelectSupportN means that slot's detail view was opened, so the
	/// next slot tap swaps with it. NONE means idle, and a tap opens the detail view.
	/// </summary>
	public PickState _PickState;
	public GameObject _BlackBox;
	public UILabel SquadListLabel;
	/// <summary>
	/// Raised by AddTeamDlg after it appends the new team. AddTeamUpdate clears it and redraws the
	/// squad.
	/// </summary>
	bool bAddTeamReceive;
	public UISprite SortGradeArrow;
	public UISprite SortGradeArrow2;
	public GameObject[] GradeBlock;
	/// <summary>
	/// Raised by SetCurrentTeamDlg. It stays set until a frame where NetworkCS.CheckNetworkError
	/// returns true.
	/// </summary>
	bool bSetCurrentTeam;
	public UILabel AttackText;
	public UILabel DefenceText;
	public UILabel HPText;
	public GameObject UseSkill;
	public GameObject AddSkill;
	public GameObject Team1Btn;
	public GameObject Team2Btn;
	public GameObject Team3Btn;
	/// <summary>
	/// Current tab. It is NONE until the first SetTeamState call, and that is why the first call
	/// plays no sound and skips the repeat check.
	/// </summary>
	[HideInInspector]
	public TeamManagementState _State;
	public GameObject ManagementBtn;
    public GameObject EquipBtn;
    public GameObject MakeBtn;
    public GameObject MaterialBtn;
    public GameObject CountTextObj;
	public UILabel SortTextSpr;
	public GameObject LeftBack;
	public GameObject RightBack;
	public GameObject BtnGroup1;
	public GameObject BtnGroup2;
	/// <summary>
	/// The item, make and material sale flags follow the same pattern: a network callback sets one
	/// and the matching Update handler clears it.
	/// </summary>
	bool bItemSellReceive;
	bool bItemMakeReceive;
	bool bMaterialSellReceive;
	/// <summary>
	/// Expand flags are set by ExpandHeroDlg and ExpandEquipDlg and consumed by ExpandHeroUpdate
	/// and ExpandEquipUpdate. Both callbacks carry their value through the shared MaxCount.
	/// </summary>
	bool bExpandHero;
	bool bExpandEquip;
    bool bHeroMaterialSellReceive;
    /// <summary>
    /// Capacity from the last expand reply. The hero and equipment callbacks both write it, and the
    /// flag that is raised decides which capacity receives it.
    /// </summary>
    int MaxCount;
	/// <summary>
	/// Team index requested from the server but not yet confirmed. It is -1 before the first switch
	/// request, and ChangeTeam uses that value to tell whether any request was made yet.
	/// </summary>
	int TmpTeam = -1;
	/// <summary>
	/// Number of support slots unlocked at the player's level, read from the table in Init. It
	/// hides arrows beyond that count.
	/// </summary>
	int SupportCount;
	/// <summary>
	/// Lock overlays for support slots. Init shows index 0 when fewer than three supports are
	/// unlocked and index 1 when fewer than four. SelectAutoTeamBuffHeroSetting refuses to run
	/// while any overlay is active.
	/// </summary>
	public List<GameObject> SupportBlock = new List<GameObject>();
	/// <summary>
	/// Decoded crafting reply. MakeSuccess reads it two seconds after ItemMakeReceive starts the
	/// coroutine, so it must not be overwritten in between.
	/// </summary>
	CommitEquipCraftingResultParameter CommitEquipCraftingResult;
    public List<UILabel> LeaderBuffText = new List<UILabel>();
    public GameObject LeadefBuffEffect;
    public bool bDestroy;
    public UILabel HelpMessage;
    private GameObject tIcon;
    private GameObject tIconC;
    private GameObject tIconD;
    private GameObject tIconMake;
    private GameObject tHeroBuffInfo;
    private GameObject tGradeBuffInfo;
    [HideInInspector]
    public TeamBuffInfo cCurHeroBuffInfo = new TeamBuffInfo();
    [HideInInspector]
    public RoleTypeBuffInfo cCurGradeBuffInfo = new RoleTypeBuffInfo();
    [HideInInspector]
    public List<HeroBases> list_CurTeamHeroBases = new List<HeroBases>();
    public GameObject TeamBuffPopup;
    public GameObject HeroGrid;
    public GameObject GradeGrid;
    public GameObject HeroBtn;
    public GameObject GradeBtn;
    public GameObject HeroTouchAble;
    public GameObject GradeTouchAble;
    [HideInInspector]
    public bool b_showLuckyInfo;
    [HideInInspector]
    public bool b_showTeamBuffInfo;
    /// <summary>
    /// Set once the rows of each buff tab exist, so later visits refresh or reuse the rows instead
    /// of adding duplicates.
    /// </summary>
    bool bHeroTeamBuffCreate;
    bool bGradeTeamBuffCreate;
    /// <summary>
    /// Tab shown in the buff popup. SetTeamBuffState returns early when asked for the tab already
    /// shown, so SelectTeamBuffInfo resets it to NONE before opening.
    /// </summary>
    TeamBuffUI.TeamBuffState _TeamBuffState;
    public long Arenamanidx;
    /// <summary>
    /// Decoded hero material sale reply, stored by SellHeroMaterialNetDlg for
    /// HeroMaterialSellReceive.
    /// </summary>
    SellHeroMaterialResultParameter SellHeroMaterialResult;
    public GameObject NormalSkill;
    public GameObject AwakenSkill;

    public GameObject LuckyInfo;
    /// <summary>
    /// Local positions of the star and name label in the icon prefab. aInit captures them so every
    /// redraw can restore the default layout before the hero-of-month shift of 2 units is applied
    /// again.
    /// </summary>
    Vector3 vecIconStar = new Vector3();
    Vector3 vecIconName = new Vector3();
    /// <summary>
    /// True while the screen is in bulk-sell mode. Most slot and menu actions call SellModeBtn
    /// first to leave it, which also empties SellList.
    /// </summary>
    public bool bSellMode;
    public GameObject AllSellObj;
    public GameObject AllSellObj2;
    /// <summary>
    /// manidx values of heroes picked for bulk sale. AllSellBtn prices them and AllSellBtnDlg sends
    /// the list as it is.
    /// </summary>
    public List<long> SellList = new List<long>();
    /// <summary>
    /// Decoded bulk sale reply, stored by SellHeroDlg and applied by SellHeroUpdate.
    /// </summary>
    SellHeroResultParameter SellHeroResult;
    bool bSellHero;
    /// <summary>
    /// Set once the Make or Material grid has been built, so SetTeamState builds each grid only on
    /// first entry. MakeSuccess rebuilds both grids and sets the flags again.
    /// </summary>
    bool openMakeIcon;
    bool openMaterialIcon;
    /// <summary>
    /// Leader bonus from supports that SetLeaderBuff last showed. SetCurrentTeamUpdate sets it to
    /// null, so the first value for a newly switched team is stored without playing the change
    /// effect.
    /// </summary>
    CombatUnitAbilities supportbuff;
    /// <summary>
    /// Sort direction SortGrade and SortGrade2 use when they build icon names. SortGrade flips it
    /// on every call, and SortGrade2 only reads it.
    /// </summary>
    public bool bSortGradeUptoDown;
    public bool bSortGradeUptoDown2 = false;
    /// <summary>
    /// Icon whose popup is open, set by OpenRightPop or OpenLeftPop. The confirm, network and
    /// receive handlers all read it, so it must keep pointing at the tapped icon until the reply
    /// has been handled.
    /// </summary>
    GameObject OpenedIcon;
    /// <summary>
    /// manidx sent in the last sell request. The receive handlers use it to find the inventory
    /// entry to shrink or remove.
    /// </summary>
    long lastSelectedItem;
    /// <summary>
    /// Crafting effect objects created by MakeBtnDlg. ItemMakeReceive destroys them on a failed
    /// reply, and MakeSuccess destroys them after the success delay.
    /// </summary>
    GameObject BlackSmithEffect;
    GameObject BlackSmithEffectBack;
    
    void Awake()
	{
		
	}
	/// <summary>
	/// One-time setup: it finds the UI controller, loads the icon and buff row prefabs, and creates
	/// and wires one squad icon per slot position. It then builds TeamSquadIconManage and rewires
	/// the back button a frame later.
	/// </summary>
	public void aInit()
	{
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // While bDivideReserve is set, the loading indicator shows. Update hides it and shows the
        // divide result popup on the first frame in which bDestroy is false.
        if (_uiController.bDivideReserve)
        {
            NetworkCS.instance.LoadProgress.SetActive(true);
        }
        tIcon = Resmanager.Load("UI/Icon/Icon", "prefab") as GameObject;
        tIconC = Resmanager.Load("UI/Icon/IconC", "prefab") as GameObject;
        tIconD = Resmanager.Load("UI/Icon/IconD", "prefab") as GameObject;
        tIconMake = Resmanager.Load("UI/ListItem/MakeIcon", "prefab") as GameObject;
        tHeroBuffInfo = Resmanager.Load("UI/ListItem/New_TeamBuffInfo1", "prefab") as GameObject;
        tGradeBuffInfo = Resmanager.Load("UI/ListItem/New_TeamBuffInfo2", "prefab") as GameObject;

        // SetIcons and SetSquadIcon reset icons to these cached positions before they add the
        // hero-of-month offset, so the offset never piles up over repeated redraws.
        vecIconStar = tIcon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition;
        vecIconName = tIcon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition;
        string[] EvenName = new string[]
            {
                "PickLeader",
                "PickSupport1",
                "PickSupport2",
                "PickSupport3",
                "PickSupport4"
            };
        int cnt = 0;
        // Each position gets its own icon, and the handler depends only on the position. Position
        // 0 becomes the leader slot and positions 1 to 4 the supports; any extra position gets an
        // icon with no click handler.
        foreach (GameObject squadpos in TeamSquadPos)
        {
            GameObject getIcon = NGUITools.AddChild(squadpos, tIcon);
            getIcon.GetComponent<IconManage>().Init();
            TeamSquad[cnt] = getIcon.GetComponent<IconLoad>();
            if (cnt == 0)
            {
                getIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(PickLeader));
            }
            else if (cnt == 1)
            {
                getIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(PickSupport1));
            }
            else if (cnt == 2)
            {
                getIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(PickSupport2));
            }
            else if (cnt == 3)
            {
                getIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(PickSupport3));
            }
            else if (cnt == 4)
            {
                getIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(PickSupport4));
            }

            cnt++;
        }

        // Help text is the client message row with idx 1.
        HelpMessage.text = TableManagerCS.instance.ClientMessageTable.clientmessage.Find(row => row.idx == 1).text;


        // TeamSquadIconManage is built parallel to TeamSquad. iter advances even when a slot has
        // no IconManage, so indices stay aligned and that entry stays null.
        IconManage im = null;
        int imSize = TeamSquad.Length;
        TeamSquadIconManage = new IconManage[imSize];
        int iter = 0;
        for (int i = 0; i < imSize; i++)
        {
            im = TeamSquad[i].GetComponent<IconManage>();
            if (im != null) TeamSquadIconManage[iter] = im;
            iter += 1;
        }
        StartCoroutine(SetBackBtn());
    }
	void Start()
	{
	}
	
    /// <summary>
    /// Waits one frame, then clears the shared back button's onClick list before adding
    /// SelectBackBtn, so only this screen's handler runs on a back press.
    /// </summary>
    public IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));

    }

    /// <summary>
    /// Back handler: it switches the top finance bar from ruby to clover display, then pops this UI
    /// from the controller's stack.
    /// </summary>
    public void SelectBackBtn()
    {
        base.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
        _uiController.PopUI();
    }
        

	/// <summary>
	/// Runs each time the screen is prepared. It marks the second and third team buttons active and
	/// picks the starting tab. It hides arrows and shows lock overlays for support slots the
	/// player's level has not unlocked, then applies the tab and names the roster icons for
	/// sorting.
	/// </summary>
	public void Init()
	{
        Team2Btn.transform.FindChild("Active").gameObject.SetActive(true);
        Team2Btn.transform.FindChild("Inactive").gameObject.SetActive(false);
        Team3Btn.transform.FindChild("Active").gameObject.SetActive(true);
        Team3Btn.transform.FindChild("Inactive").gameObject.SetActive(false);

		// TeamMenu remembers the tab across visits. NONE means there is no remembered tab, so
		// Management opens.
		if (_uiController.TeamMenu == TeamManagementState.NONE)
		{
			_uiController.TeamMenu = TeamManagementState.Management;
		}

		SupportCount = TableManagerCS.instance.GetSupportCnt(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
		// An arrow is hidden when its index is above SupportCount; index 0 is the leader. Example:
		// with SupportCount 2, arrows 3 and 4 are hidden and arrows 0 to 2 stay.
		for (int i = 0; i < SelectArrow.Count; i++)
		{
			if (SupportCount < i)
			{
				SelectArrow[i].GetComponent<UISprite>().enabled = false;
			}
		}

		// The team setup tutorial hides every arrow, whatever the support count.
		if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.SetupTeam)
		{
			for (int i = 0; i < SelectArrow.Count; i++)
			{
				SelectArrow[i].GetComponent<UISprite>().enabled = false;
			}
		}

		// Overlay 0 gives the level needed for three supports and overlay 1 the level for four.
		// With SupportCount 2 both show; with 3 only overlay 1 shows.
		if (SupportCount < 3)
		{
			SupportBlock[0].SetActive(true);
			SupportBlock[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 120, TableManagerCS.instance.GetMinLvOfSupport(3));
		}
		if (SupportCount < 4)
		{
			SupportBlock[1].SetActive(true);
			SupportBlock[1].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 120, TableManagerCS.instance.GetMinLvOfSupport(4));
		}
        // SetTeamState runs before SortGrade2 so _State is set when RepositionIcon, called inside
        // SortGrade2, checks for Management.
        SetTeamState(_uiController.TeamMenu);
        SortGrade2();
    }
    /// <summary>
    /// Refreshes one hero after its data changed. It updates the roster icon and any squad slot
    /// showing the same manidx with the new labels and lock state, then redraws the whole squad.
    /// </summary>
    public void SetHeroBox(long uidx, HeroCompanion heroInfo)
    {

        HeroIconList.Find(o => o.uidx == uidx).SetLabel(heroInfo.idx, heroInfo.lv, heroInfo.entStep, heroInfo.costidx, heroInfo.cosmanidx, false);
        bool _bLocked = false;
        for (int i = 0; i < TeamSquadIconManage.Length; i++)
        {
            if (TeamSquadIconManage[i].uidx == uidx)
            {
                TeamSquadIconManage[i].SetLabel(heroInfo.idx, heroInfo.lv, heroInfo.entStep, heroInfo.costidx, heroInfo.cosmanidx, false);
                // A hero is locked when its manidx appears as a value in lockedHeromanidxList.
                if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == uidx) != null)
                {
                    _bLocked = true;
                }
                TeamSquadIconManage[i].SetLock(_bLocked);

            }

        }
        _bLocked = false;
        // The roster icon's lock is computed again from the start, so it does not depend on
        // whether the hero sits in a squad slot.
        if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == uidx) != null)
        {
            _bLocked = true;
        }
        HeroIconList.Find(o => o.uidx == uidx).SetLock(_bLocked);

        SetSquadIcon();
    }
/// <summary>
/// Returns the squad slot IconManage array, or null before aInit has built it.
/// </summary>
public IconManage[] GetTeamSquadIconManager()
{
    if (TeamSquadIconManage != null)
    {
        return TeamSquadIconManage;
    }
   return null;
}
    /// <summary>
    /// The tab buttons all go through SetTeamState, which ignores a repeated press on the Make,
    /// Management or Material tab.
    /// </summary>
    public void ManageBtnPush()
    {
        SetTeamState(TeamManagementState.Management);
    }
    public void EquipBtnPush()
    {
        SetTeamState(TeamManagementState.Equip);
    }
    /// <summary>
    /// Crafting is gated. With curStep 0 or below, or when the step after curStep exists and its
    /// difficult is 1 or less, only a notice shows. If the crafting tutorial is not done yet, it
    /// starts instead and the tab stays closed.
    /// </summary>
    public void MakeBtnPush()
    {
        if (_uiController.GetEnterLobby.curStep <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Hero_Equip", 60), null, null, new Vector3(), 3);
            return;
        }
        // When the next step has no row in the world map table, this check is skipped and crafting
        // may open.
        if (TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(_uiController.GetEnterLobby.curStep + 1) != null)
        {
            if (TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(_uiController.GetEnterLobby.curStep + 1).difficult <= 1)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Hero_Equip", 60), null, null, new Vector3(), 3);
                return;
            }
        }
        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.EquipCrafting) == false)
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.EquipCrafting);
            return;
        }

        SetTeamState(TeamManagementState.Make);
    }
    public void MaterialBtnPush()
    {
        SetTeamState(TeamManagementState.Material);
    }
    /// <summary>
    /// Switches the tab. It closes all popups and both side panels, lowers both button groups, then
    /// raises the panel and buttons the new tab needs. The Make and Material grids are built lazily
    /// on first entry.
    /// </summary>
    public void SetTeamState(TeamManagementState _st)
	{
		// The repeat filter and sound apply only after a first tab is set, and only to Make,
		// Management and Material. Equip is always fully reapplied.
		if (_State != TeamManagementState.NONE)
		{
			if (_st == TeamManagementState.Make || _st == TeamManagementState.Management || _st == TeamManagementState.Material)
			{
				if (_st == _State)
				{
					return;
				}
				SoundPlay.instance.BtnSoundPlay();
			}
		}
		_State = _st;
		// Depth -1 puts both groups behind, and each case below raises only the group its tab
		// uses; Material raises neither.
		BtnGroup1.GetComponent<UIPanel>().depth = -1;
		BtnGroup2.GetComponent<UIPanel>().depth = -1;
		PopupManager.instance.RemoveAllPops();
		CloseLeftPop();
		CloseRightPop();
		switch (_st)
		{
			case TeamManagementState.Management:
				GridObject[0].GetComponent<UIPanel>().depth = 3;
                CountTextObj.transform.FindChild("Text").GetComponent<UILabel>().text = SSLocalization.Get("Hero_Equip", 18);
				BtnGroup1.GetComponent<UIPanel>().depth = 3;
				// Shows heroes owned against capacity, for example 35/50.
				SquadListLabel.text = _uiController.GetHeroList.heroes.Count + "/" + _uiController.GetHeroList.heroMaxCapacity;
				break;
			case TeamManagementState.Make:
				if (openMakeIcon == false)
				{
					SetMakeIcons();
					openMakeIcon = true;
				}
				// The left half is white and the right gray, which marks the left sub-tab as
				// active.
				BtnGroup2.transform.FindChild("left").GetComponent<UISprite>().color = Color.white;
				BtnGroup2.transform.FindChild("right").GetComponent<UISprite>().color = Color.gray;
				GridObject[1].GetComponent<UIPanel>().depth = 3;
				BtnGroup2.GetComponent<UIPanel>().depth = 3;
				break;
			case TeamManagementState.Material:
				if (openMaterialIcon == false)
				{
					SetMaterialIcons();
					openMaterialIcon = true;
				}
				CountTextObj.transform.FindChild("Text").GetComponent<UILabel>().text = SSLocalization.Get("Hero_Equip", 56);
				MaterialListGrid.Reposition();
				break;
		}
	}
    /// <summary>
    /// Collects the table rows of the selected team's heroes. It walks the roster and, for each
    /// hero, all five slots, so the list follows roster order, not slot order.
    /// </summary>
    private void SetCurrTeamHeroBase()
    {
        list_CurTeamHeroBases.Clear();
        for (int cnt_hero = 0; cnt_hero < _uiController.GetHeroList.heroes.Count; cnt_hero++)
        {
            for (int cnt_team = 0; cnt_team < 5; cnt_team++)
            {
                if (_uiController.GetHeroList.heroes[cnt_hero].manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist[cnt_team].hsidx)
                {
                    list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[cnt_hero].idx));
                }
            }
        }
    }
    /// <summary>
    /// Tests whether the current team holds every hero id listed in c1 to c5. Only positive ids
    /// count as requirements; size counts them, and the first size entries are compared with each
    /// member's uidx, so positive ids are expected at the front. Example: c1=12, c2=40 and the rest
    /// 0 give size 2, and a team holding both gives cnt_in 2 and true.
    /// </summary>
    private bool SearchForHeroTeam(TeamBuffInfo obj)
    {
        int cnt_in = 0;
        List<int> _listBuffHeroType = new List<int>();
        _listBuffHeroType.Add(obj.c1);
        _listBuffHeroType.Add(obj.c2);
        _listBuffHeroType.Add(obj.c3);
        _listBuffHeroType.Add(obj.c4);
        _listBuffHeroType.Add(obj.c5);

        int size = 0;
        for (int i = 0; i < _listBuffHeroType.Count; ++i)
        {
            if (_listBuffHeroType[i] > 0) ++size;
        }

        // cnt_in counts each id found in the team once, however many members share it. With an
        // empty requirement (size 0) the result is true, so an all-empty row matches any team.
        for (int i = 0; i < size; ++i)
        {
            for (int j = 0; j < list_CurTeamHeroBases.Count; ++j)
            {
                if (_listBuffHeroType[i] == list_CurTeamHeroBases[j].uidx)
                {
                    ++cnt_in;
                    break;
                }
            }
        }

        // 모든 조건을 만족한다.
        if (cnt_in == size)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts team members whose grade equals needGrade and whose role equals roletype, and matches
    /// only on an exact count. Example: needGrade 5, roletype atk, rolecnt 2 matches a team with
    /// two grade-5 attackers. It does not match three of them, or grade-6 attackers.
    /// </summary>
    private bool SearchForGradeTeam(RoleTypeBuffInfo obj)
    {
        int cnt_in = 0;
        for (int i = 0; i < list_CurTeamHeroBases.Count; ++i)
        {
            if (list_CurTeamHeroBases[i].grade == obj.needGrade && list_CurTeamHeroBases[i].HEROTYPE == obj.roletype)
            {
                ++cnt_in;
            }
        }

        if (cnt_in == obj.rolecnt)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Fills one hero-set buff row with its name, percentage bonuses and up to five hero portraits.
    /// Each c entry is drawn by value: positive shows that hero, 0 shows a placeholder, -1 hides
    /// the slot. Portraits start covered by hide and are uncovered for heroes the player owns.
    /// Auto-equip is enabled only when no portrait stays covered.
    /// </summary>
    private void ContentTeamBuffHero(GameObject listitem, TeamBuffInfo obj)
    {
        // Rows with uidx -1 keep their prefab layout at this point; only real rows switch to the
        // named layout with portraits and tooltip.
        if (obj.uidx != -1)
        {
            listitem.transform.FindChild("buffName").gameObject.SetActive(true);
            listitem.transform.FindChild("buffName_no").gameObject.SetActive(false);
            listitem.transform.FindChild("hero").gameObject.SetActive(true);
            listitem.transform.FindChild("Label").gameObject.SetActive(false);
            listitem.transform.FindChild("notice").gameObject.SetActive(false);
            listitem.transform.FindChild("add").FindChild("Label").GetComponent<UILabel>().text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(obj.uidx);
        }
        listitem.transform.FindChild("buffName").GetComponent<UILabel>().text = obj.setname;
        listitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateAtkPow);
        listitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateDefPow);
        listitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateMaxHP);
        // Reparented under Grid with unit scale, so the grid lays the row out like its siblings.
        listitem.transform.parent = HeroGrid.transform.FindChild("Grid").transform;
        listitem.transform.localScale = new Vector3(1, 1, 1);

        List<int> _listBuffHeroType = new List<int>();
        _listBuffHeroType.Add(obj.c1);
        _listBuffHeroType.Add(obj.c2);
        _listBuffHeroType.Add(obj.c3);
        _listBuffHeroType.Add(obj.c4);
        _listBuffHeroType.Add(obj.c5);

        // cnt_exist counts entries that are 0 or positive. The ownership check below scans only
        // that many slots from the front.
        int cnt_exist = 0;

        for (int i = 0; i < _listBuffHeroType.Count; ++i)
        {
            if (_listBuffHeroType[i] > 0)
            {
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], TableManagerCS.instance.HeroTable.GetResName(_listBuffHeroType[i]));

                HeroBases obj_heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_listBuffHeroType[i]);

                listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 47, obj_heroBase.grade, obj_heroBase.heroname);
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/hide").gameObject.SetActive(true);
                ++cnt_exist;
            }
            else if (_listBuffHeroType[i] == 0)
            {
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], "00_none");

                HeroBases obj_heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_listBuffHeroType[i]);

                listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 48);
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/hide").gameObject.SetActive(true);
                ++cnt_exist;
            }
            else if (_listBuffHeroType[i] == -1)
            {
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).gameObject.SetActive(false);
            }
        }

        // For each owned hero, the first listed slot whose id equals the hero's idx is uncovered.
        // Owning one copy of a listed hero is enough.
        for (int a = 0; a < _uiController.GetHeroList.heroes.Count; ++a)
        {
            for (int b = 0; b < cnt_exist; ++b)
            {
                if (_uiController.GetHeroList.heroes[a].idx == _listBuffHeroType[b])
                {
                    listitem.transform.FindChild("hero").FindChild((b + 1).ToString() + "/hide").gameObject.SetActive(false);
                    break;
                }
            }
        }

        // A portrait still covered means a listed hero is not owned, so auto-equip stays disabled
        // and the hide cover is shown over its button.
        bool _Active = false;
        // hero check
        for (int i = 0; i < cnt_exist; ++i)
        {
            if (listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/hide").gameObject.activeInHierarchy == true)
            {
                _Active = true;
                break;
            }
        }
        if (_Active == false)
        {
            listitem.transform.FindChild("autoBtnHide").gameObject.SetActive(false);
            listitem.transform.FindChild("Autoequip").GetComponent<UIButton>().isEnabled = true;
            // The handler finds its buff again through the row's name, as set in
            // AddTeamBuffHeroList.
            EventDelegate.Add(listitem.transform.FindChild("Autoequip").GetComponent<UIButton>().onClick, new EventDelegate.Callback(SelectAutoTeamBuffHeroSetting));
        }
        else
        {
            listitem.transform.FindChild("autoBtnHide").gameObject.SetActive(true);
            listitem.transform.FindChild("Autoequip").GetComponent<UIButton>().isEnabled = false;
        }
    }
    /// <summary>
    /// Fills one role-and-grade buff row: requirement text, percentage bonuses and rolecnt
    /// silhouette slots, each marked with the needed grade and role icon. Slots above rolecnt are
    /// hidden. Example: rolecnt 3 shows slots 1 to 3 and hides 4 and 5.
    /// </summary>
    private void ContentTeamBuffGrade(GameObject listitem, RoleTypeBuffInfo obj)
    {
        listitem.transform.FindChild("notice").gameObject.SetActive(true);
        if (obj.uidx != -1)
        {
            listitem.transform.FindChild("buffName").gameObject.SetActive(true);
            listitem.transform.FindChild("buffName_no").gameObject.SetActive(false);
            listitem.transform.FindChild("hero").gameObject.SetActive(true);
            listitem.transform.FindChild("Label").gameObject.SetActive(false);

            // The role name is picked by roletype; an unknown role leaves it empty.
            string _roleType = string.Empty;
            switch (obj.roletype)
            {
                case HeroCombatRoleType.atk:
                    _roleType = SSLocalization.Format("TeamBuff", 38);
                    break;
                case HeroCombatRoleType.def:
                    _roleType = SSLocalization.Format("TeamBuff", 39);
                    break;
                case HeroCombatRoleType.sup:
                    _roleType = SSLocalization.Format("TeamBuff", 40);
                    break;
                case HeroCombatRoleType.all:
                    _roleType = SSLocalization.Format("TeamBuff", 41);
                    break;
                default:
                    break;
            }
            listitem.transform.FindChild("notice").gameObject.SetActive(true);
            // Localized format 42 is filled with the needed grade, the role name and the count.
            listitem.transform.FindChild("notice").GetComponent<UILabel>().text = string.Format(SSLocalization.Format("TeamBuff", 42), obj.needGrade, _roleType, obj.rolecnt);
        }
        
        listitem.transform.FindChild("buffName").GetComponent<UILabel>().text = obj.setname;
        listitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateAtkPow);
        listitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateDefPow);
        listitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, obj.IncRateMaxHP);
        listitem.transform.parent = GradeGrid.transform.FindChild("Grid").transform;
        listitem.transform.localScale = new Vector3(1, 1, 1);

        for (int i = 0; i < 5; ++i )
        {
            if (obj.rolecnt >= i + 1)
            {
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).gameObject.SetActive(true);
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], "silhouette");

                // Grade 7 and above show the awaken star instead of a numbered normal star.
                if (obj.needGrade >= 7)
                {
                    listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Star/normal").gameObject.SetActive(false);
                    listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Star/awaken").gameObject.SetActive(true);
                }
                else
                {
                    listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Star/normal").gameObject.SetActive(true);
                    listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Star/awaken").gameObject.SetActive(false);
                    listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/Star/normal/Label").GetComponent<UILabel>().text = obj.needGrade.ToString();
                }

                // The role icon sprite is chosen by roletype; an unknown role keeps the prefab's
                // sprite.
                switch (obj.roletype)
                {
                    case HeroCombatRoleType.atk:
                        listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/RoleType/Sprite").GetComponent<UISprite>().spriteName = "attack_i";
                        break;
                    case HeroCombatRoleType.def:
                        listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/RoleType/Sprite").GetComponent<UISprite>().spriteName = "shield_i";
                        break;
                    case HeroCombatRoleType.sup:
                        listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/RoleType/Sprite").GetComponent<UISprite>().spriteName = "heal_i";
                        break;
                    case HeroCombatRoleType.all:
                        listitem.transform.FindChild("hero").FindChild((i + 1).ToString() + "/RoleType/Sprite").GetComponent<UISprite>().spriteName = "all_i";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                listitem.transform.FindChild("hero").FindChild((i + 1).ToString()).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Creates a hero buff row named 0_Empty for the placeholder (uidx -1) or 1_&lt;uidx&gt; for a
    /// table row, for example 1_7. The 0 prefix puts the placeholder first under alphabetic
    /// sorting, and later code finds rows by these names.
    /// </summary>
    private void AddTeamBuffHeroList(TeamBuffInfo obj)
    {
        GameObject _heroitem = NGUITools.AddChild(HeroGrid.transform.FindChild("Grid").gameObject, tHeroBuffInfo);

        if (obj.uidx == -1)
        {
            _heroitem.name = "0" + "_" + "Empty";
        }
        else
        {
            _heroitem.name = "1" + "_" + obj.uidx;
        }
        ContentTeamBuffHero(_heroitem, obj);
    }
    /// <summary>
    /// Grade rows use the same naming, so 0_Empty sorts first and later holds the team's current
    /// grade buff.
    /// </summary>
    private void AddTeamBuffGradeList(RoleTypeBuffInfo obj)
    {
        GameObject _gradeitem = NGUITools.AddChild(GradeGrid.transform.FindChild("Grid").gameObject, tGradeBuffInfo);

        if (obj.uidx == -1)
        {
            _gradeitem.name = "0" + "_" + "Empty";
        }
        else
        {
            _gradeitem.name = "1" + "_" + obj.uidx;
        }
        ContentTeamBuffGrade(_gradeitem, obj);
    }
    /// <summary>
    /// Turns the 0_Empty row into the team's current hero-set buff. With no active buff it shows a
    /// no-buff message and zero bonuses; otherwise it redraws the row from the active buff.
    /// Auto-equip is always hidden on this row, and the row must already exist.
    /// </summary>
    private void PlayerTeamBuffHeroList(TeamBuffInfo obj)
    {
        GameObject _heroitem = HeroGrid.transform.FindChild("Grid").transform.FindChild("0" + "_" + "Empty").gameObject;
        _heroitem.transform.FindChild("Autoequip").gameObject.SetActive(false);
        _heroitem.transform.FindChild("autoBtnHide").gameObject.SetActive(false);
        if (obj.uidx == -1)
        {
            _heroitem.transform.FindChild("buffName").gameObject.SetActive(false);
            _heroitem.transform.FindChild("buffName_no").gameObject.SetActive(true);
            _heroitem.transform.FindChild("hero").gameObject.SetActive(false);
            _heroitem.transform.FindChild("Label").gameObject.SetActive(true);
            _heroitem.transform.FindChild("notice").gameObject.SetActive(true);
            _heroitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 9);
            _heroitem.transform.FindChild("add/Label").GetComponent<UILabel>().text = string.Empty;
            _heroitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _heroitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _heroitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
        }
        else
        {
            ContentTeamBuffHero(_heroitem, obj);
            _heroitem.transform.FindChild("notice").gameObject.SetActive(true);
            _heroitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 4);
        }
    }
    /// <summary>
    /// Grade version of the row above. It fills 0_Empty with the team's active role-and-grade buff
    /// or with a no-buff message and zero bonuses.
    /// </summary>
    private void PlayerTeamBuffGradeList(RoleTypeBuffInfo obj)
    {
        GameObject _gradeitem = GradeGrid.transform.FindChild("Grid").transform.FindChild("0" + "_" + "Empty").gameObject;
        if (obj.uidx == -1)
        {
            _gradeitem.transform.FindChild("buffName").gameObject.SetActive(false);
            _gradeitem.transform.FindChild("buffName_no").gameObject.SetActive(true);
            _gradeitem.transform.FindChild("hero").gameObject.SetActive(false);
            _gradeitem.transform.FindChild("Label").gameObject.SetActive(true);
            _gradeitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 12);
            _gradeitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _gradeitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
            _gradeitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 46, 0);
        }
        else
        {
            ContentTeamBuffGrade(_gradeitem, obj);
            _gradeitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 11);
        }
    }
    
    /// <summary>
    /// Shows the hero or grade tab of the buff popup. Rows are created on the first visit to each
    /// tab: one per table entry plus the placeholder. Later hero-tab visits refresh existing rows
    /// by name, since owned heroes may have changed; grade rows are only created once. The
    /// placeholder is then refilled with the current buff.
    /// </summary>
    private void SetTeamBuffState(TeamBuffUI.TeamBuffState _st)
    {
        if (_TeamBuffState == _st) return;

        _TeamBuffState = _st;
        HeroTouchAble.SetActive(false);
        GradeTouchAble.SetActive(false);

        HeroBtn.GetComponent<UISprite>().spriteName = "btn_popup_2";
        GradeBtn.GetComponent<UISprite>().spriteName = "btn_popup_2";
        switch (_TeamBuffState)
        {
            case TeamBuffUI.TeamBuffState.Hero:
                 HeroTouchAble.SetActive(true);
                HeroBtn.GetComponent<UISprite>().spriteName = "btn_popup_1";
                HeroGrid.transform.GetComponent<UIScrollView>().ResetPosition();
                if (bHeroTeamBuffCreate == false)
                {
                    // Rows are added in table order, and the placeholder is added last; its 0_
                    // name still puts it first once the grid sorts.
                    foreach (TeamBuffInfo obj in TableManagerCS.instance.TeamBuffTable.uniqueBuffList)
                    {
                        AddTeamBuffHeroList(obj);
                    }

                    TeamBuffInfo obj_none = new TeamBuffInfo();
                    obj_none.uidx = -1;
                    AddTeamBuffHeroList(obj_none);
                    bHeroTeamBuffCreate = true;
                }
                else
                {
                    string _objName = string.Empty;
                    GameObject _heroitem = null;
                    for (int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++)
                    {
                        // Rows are found by the same 1_<uidx> name AddTeamBuffHeroList gave them.
                        _objName = "1" + "_" + TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i].uidx;
                        _heroitem = HeroGrid.transform.FindChild("Grid").transform.FindChild(_objName).gameObject;
                        ContentTeamBuffHero(_heroitem, TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i]);
                    }
                }
                PlayerTeamBuffHeroList(cCurHeroBuffInfo);
                // Sorting is set to Alphabetic for one layout pass, and CoroutineGridSortingNone
                // sets it back to None a frame later.
                HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
                HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>().repositionNow = true;
                StartCoroutine(CoroutineGridSortingNone(HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>()));
                break;
            case TeamBuffUI.TeamBuffState.Grade:
                GradeTouchAble.SetActive(true);
                GradeBtn.GetComponent<UISprite>().spriteName = "btn_popup_1";
                GradeGrid.transform.GetComponent<UIScrollView>().ResetPosition();
                if (bGradeTeamBuffCreate == false)
                {
                    foreach (RoleTypeBuffInfo obj in TableManagerCS.instance.TeamBuffTable.roletypeBuffList)
                    {
                        AddTeamBuffGradeList(obj);
                    }

                    RoleTypeBuffInfo obj_none = new RoleTypeBuffInfo();
                    obj_none.uidx = -1;
                    AddTeamBuffGradeList(obj_none);

                    bGradeTeamBuffCreate = true;
                }
                PlayerTeamBuffGradeList(cCurGradeBuffInfo);
                GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
                GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
                StartCoroutine(CoroutineGridSortingNone(GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>()));
                break;
        }
    }
    public void HeroTeamBuffBtn()
    {
        SetTeamBuffState(TeamBuffUI.TeamBuffState.Hero);
    }
    public void GradeTeamBuffBtn()
    {
        SetTeamBuffState(TeamBuffUI.TeamBuffState.Grade);
    }
    /// <summary>
    /// Auto-equip handler of a hero-set row. It fills slot i of the selected team with the
    /// strongest owned copy of the i-th listed hero, then closes the popup and saves. Slot 0 is the
    /// leader, so the first listed hero becomes leader.
    /// </summary>
    void SelectAutoTeamBuffHeroSetting()
    {
        
        #region invalid check
		// While any support slot is still locked, the request is refused with a notice.
		for (int i = 0; i < SupportBlock.Count; i++)
		{
            if (SupportBlock[i].activeInHierarchy == true)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("TeamBuff", 45), null, null, new Vector3(), 3);
                return;
            }
		}
       
        #endregion

        // The button's parent is the row, named 1_<uidx>. Stripping 1_ from 1_7 leaves 7, which is
        // matched against uniqueBuffList.
        string objname = UIButton.current.transform.parent.name;
        string exists = objname.Replace("1_", string.Empty);
        int _id = int.Parse(exists);

        TeamBuffInfo obj = TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Find(row => row.uidx == _id);

        List<int> _listBuffHeroType = new List<int>();
        _listBuffHeroType.Add(obj.c1);
        _listBuffHeroType.Add(obj.c2);
        _listBuffHeroType.Add(obj.c3);
        _listBuffHeroType.Add(obj.c4);
        _listBuffHeroType.Add(obj.c5);

        int _size = 0;
        for (int i = 0; i < _listBuffHeroType.Count; ++i)
        {
            if (_listBuffHeroType[i] > 0) ++_size;
        }

        int _bestAbil = 0;
        int _ability = 0;
        CombatUnitAbilities _CompleteAbility = new CombatUnitAbilities();
        CombatUnitAbilities _HeroAbility = new CombatUnitAbilities();
        CombatUnitAbilities _ArenaAbility = new CombatUnitAbilities();
        CombatUnitAbilities _GuildAbility = new CombatUnitAbilities();
        SupportPassiveBuff _SprPassBuff = new SupportPassiveBuff();
        CombatUnitAbilities tmp = new CombatUnitAbilities();
        // For requirement i, every owned hero with that idx is scored by attack, defence and HP
        // summed over both ability results. Only a strictly higher score replaces the slot, so
        // ties keep the first in roster order. Example: copies scoring 5000 then 6200 leave the
        // 6200 copy.
        for (int i = 0; i < _size; ++i)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
            {
                if (_uiController.GetHeroList.heroes[j].idx == _listBuffHeroType[i])
                {
                    //sum init
                    _CompleteAbility.CopyFrom(tmp);
                    // The accumulators are reset from the empty tmp before each GetAbility call,
                    // so one hero's totals do not carry into the next.
                    _HeroAbility.CopyFrom(tmp);
                    _GuildAbility.CopyFrom(tmp);
                    TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, _CompleteAbility, _HeroAbility, _ArenaAbility, _uiController.GetEnterLobby.runes, _GuildAbility, _SprPassBuff, 0); // HERO LIST
                    _ability = _CompleteAbility.atkPW + _CompleteAbility.defPW + _CompleteAbility.maxHp + _HeroAbility.atkPW + _HeroAbility.defPW + _HeroAbility.maxHp;
                    if (_bestAbil < _ability)
                    {
                        _bestAbil = _ability;
                        _uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx = _uiController.GetHeroList.heroes[j].manidx; // TEAM LIST
                    }
                }
            }
            // The best score resets for each requirement, so every listed hero gets its own slot.
            _bestAbil = 0;
            _ability = 0;
        }

        TeamBuffPopup.SetActive(false);
        SaveTeamSquad();
    }
    /// <summary>
    /// Recomputes both active buffs. The first uniqueBuffList row the team satisfies becomes
    /// cCurHeroBuffInfo, and the first matching roletypeBuffList row becomes cCurGradeBuffInfo, so
    /// table order decides when several match. No match leaves a new row with uidx -1.
    /// list_CurTeamHeroBases must be filled first.
    /// </summary>
    private void CheckTeamBuff()
    {
        cCurHeroBuffInfo = new TeamBuffInfo();
        cCurHeroBuffInfo.uidx = -1;

        foreach (TeamBuffInfo row in TableManagerCS.instance.TeamBuffTable.uniqueBuffList)
        {
            if (SearchForHeroTeam(row))
            {
                cCurHeroBuffInfo = row;
                break;
            }
        }

        cCurGradeBuffInfo = new RoleTypeBuffInfo();
        cCurGradeBuffInfo.uidx = -1;

        foreach (RoleTypeBuffInfo row in TableManagerCS.instance.TeamBuffTable.roletypeBuffList)
        {
            if (SearchForGradeTeam(row))
            {
                cCurGradeBuffInfo = row;
                break;
            }
        }
    }
    /// <summary>
    /// Polls each pending network result once per frame, then finishes a pending divide result.
    /// Each handler with a body clears its flag before acting, so each reply is applied once.
    /// </summary>
    private void Update()
    {
        SaveTeamSquadUpdate();
        AddTeamUpdate();
        SetCurrentTeamUpdate();
        ItemSellReceive();
        ItemMakeReceive();
        MaterialSellReceive();
        ExpandHeroUpdate();
        ExpandEquipUpdate();
        HeroMaterialSellReceive();
        SellHeroUpdate();
        // bDivideReserve is handled on the first frame where bDestroy is false. It is cleared
        // first so the result popup shows only once, and the loading indicator shown in aInit is
        // hidden.
        if (_uiController.bDivideReserve)
        {
            if (bDestroy == false)
            {
                _uiController.bDivideReserve = false;
                PopupManager.instance.MakeDivideFinishPopup(PopupType.OKCLR, _uiController.DivideIdx1, _uiController.DivideIdx2);
                NetworkCS.instance.LoadProgress.SetActive(false);
            }
        }
    }
	/// <summary>
	/// Applies a confirmed team switch. TmpTeam becomes SelectedTeam and the lobby's usingTeamIdx,
	/// then the squad, roster states and order are redrawn. supportbuff is cleared so the new
	/// team's leader bonus is stored without the change effect. A pending roster pick is cancelled.
	/// </summary>
	void SetCurrentTeamUpdate()
	{
		if (bSetCurrentTeam && NetworkCS.CheckNetworkError())
		{
            supportbuff = null;
            bSetCurrentTeam = false;
			SelectedTeam = TmpTeam;
			_uiController.GetEnterLobby.usingTeamIdx = SelectedTeam;
		    
            SetSquadIcon();
			CheckSetHero();
			RepositionIcon(); 
			if (_PickState == PickState.SelectDefault)
			{
				ResetPickState();
			}

		}
	}
	/// <summary>
	/// Handles a save reply. Roster icons hidden by the wrap content are reactivated first. On
	/// success GetHeroList becomes the new snapshot; on error GetHeroList is replaced by a copy of
	/// the last snapshot, which undoes the unsaved edit. Either way the lobby's teams point at the
	/// kept version and the squad, roster states and order are redrawn.
	/// </summary>
	void SaveTeamSquadUpdate()
	{
		if (bSaveTeamSquadReceive)
		{
			bSaveTeamSquadReceive = false;
			Transform t = ManagementGrid.transform;
			for (int i = 0; i < t.childCount; i++)
			{
                t.GetChild(i).gameObject.SetActive(true);
			}
			_uiController.GetEnterLobby.usingTeamIdx = SelectedTeam;
            if (NetworkCS.CheckNetworkError() == true)
            {
                // The JSON round trip makes a deep copy, so later edits to GetHeroList do not
                // reach the snapshot.
                string temp = JsonConvert.SerializeObject(_uiController.GetHeroList);
                ServerHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter>(temp);
                _uiController.GetEnterLobby.teams = ServerHeroList.teams;
            }
            else
            {
                // The snapshot is copied again instead of shared, so the restored GetHeroList and
                // ServerHeroList stay separate objects.
                string temp = JsonConvert.SerializeObject(ServerHeroList);
                _uiController.GetHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter>(temp);
                _uiController.GetEnterLobby.teams = _uiController.GetHeroList.teams;
            }
            SetSquadIcon();
			CheckSetHero();
            GradeCheck();
            // SortGrade flips the direction itself, so flipping here first keeps the current
            // direction: true becomes false here and true again inside.
            bSortGradeUptoDown = !bSortGradeUptoDown;
            SortGrade();
            PopupManager.instance.RemoveSmallPops();
            
            RepositionIcon();
		}
	}
	/// <summary>
	/// AddTeamDlg already appended the new team to GetHeroList.teams, so this only redraws the
	/// squad.
	/// </summary>
	void AddTeamUpdate()
	{
		if (bAddTeamReceive)
		{
			bAddTeamReceive = false;
			SetSquadIcon();
		}
	}
	/// <summary>
	/// Creates one roster icon per owned hero. It sets labels, lock state and hero-of-month
	/// marking, wires taps to IconManage.TeamManagementBtn and tags tutorial targets. It ends by
	/// marking team members, building the hero material grid, drawing the squad and laying out the
	/// grid.
	/// </summary>
	public void SetIcons()
	{
		foreach (HeroCompanion hero in _uiController.GetHeroList.heroes)
		{
			GameObject _allHeroIcon = NGUITools.AddChild(ManagementGrid.gameObject, tIcon);
            _allHeroIcon.GetComponent<IconManage>().Init();

            HeroIconList.Add(_allHeroIcon.GetComponent<IconManage>());
            _allHeroIcon.GetComponent<IconManage>()._teamManagement = this;
            _allHeroIcon.GetComponent<IconManage>().uidx = hero.manidx;
            _allHeroIcon.GetComponent<IconManage>().idx = hero.idx;
            _allHeroIcon.GetComponent<IconManage>().SetLabel(hero.idx, hero.lv, hero.entStep, hero.costidx, hero.cosmanidx,false);
            
            bool _bLocked = false;
            if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == hero.manidx) != null)
            {
                _bLocked = true;
            }
            _allHeroIcon.GetComponent<IconManage>().SetLock(_bLocked);

            // The icon is reset to the prefab layout before the hero-of-month check. A match lifts
            // name and star by 2 units and shows the marker line.
            _allHeroIcon.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
            _allHeroIcon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
            _allHeroIcon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;
            if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
            {
                for (int x = 0; x < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; x++)
                {
                    if (hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[x].value)
                    {
                        _allHeroIcon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition += new Vector3(0, 2, 0);
                        _allHeroIcon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition += new Vector3(0, 2, 0);
                        _allHeroIcon.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(true);
                        break;
                    }
                }

            }
            _allHeroIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(_allHeroIcon.GetComponent<IconManage>().TeamManagementBtn));
            // In the team setup tutorial, heroes with idx 87 and 10 become its targets. In the
            // hero management tutorial, the current team's leader becomes the target; teamidx is
            // 1-based, hence SelectedTeam + 1.
            if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.SetupTeam)
			{
				if (hero.idx == 87)
				{
					_allHeroIcon.tag = "TUTORIAL";
					_allHeroIcon.AddComponent<TutorialObject>();
					_allHeroIcon.GetComponent<TutorialObject>().idx = "teamjoin1";
				}
				else if (hero.idx == 10)
				{
					_allHeroIcon.tag = "TUTORIAL";
					_allHeroIcon.AddComponent<TutorialObject>();
					_allHeroIcon.GetComponent<TutorialObject>().idx = "teamjoin3";
				}
			}
			else if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.ManageHero)
			{
				if (hero.manidx == _uiController.GetHeroList.teams.Find(row => row.teamidx == SelectedTeam + 1).herolist.Find(row => row.slotidx == 1).hsidx)
				{
					_allHeroIcon.tag = "TUTORIAL";
					_allHeroIcon.AddComponent<TutorialObject>();
					_allHeroIcon.GetComponent<TutorialObject>().idx = "enchanthero1";
				}
			}
		}
        CheckSetHero();
        SetHeroMaterialIcons();
        SetSquadIcon();
        RepositionIcon();
	}
	/// <summary>
	/// Builds the crafting grid: one MakeIcon per plan tree, with child slots named 1, 2 and so on
	/// for each plan in the tree. A plan with a next plan shows the arrow ar&lt;n&gt;, and a plan
	/// with too few materials gets the hide overlay. GetPlanDetail reads the current items and
	/// materials, so MakeSuccess rebuilds the grid after crafting.
	/// </summary>
	public void SetMakeIcons()
	{
        
        List<object> listObj = new List<object>();
        for (int i = 0; i < 4; ++i)
        {
            listObj.Add(TableManagerCS.instance.EquipCraftingPlanTable.GetListByRarity(2 + i));
        }
        List<EquipCraftingPlanTree> _listTree = TableManagerCS.instance.EquipCraftingPlanTable.GetTreeList();

        foreach(EquipCraftingPlanTree _node in _listTree)
        {
            GameObject _makeitem = (GameObject)NGUITools.AddChild(MakePlanGrid.gameObject, tIconMake);

            for (int j = 0; j < _node.planlist.Count; ++j)
            {
                _makeitem.transform.FindChild((j + 1).ToString()).gameObject.SetActive(true);
                EquipCraftingPlanDetailDesc _planDetail = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, _uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, _node.planlist[j].planNo);
                _makeitem.transform.FindChild((j + 1).ToString()).GetComponent<IconManage>().SetIconCraftLabel(_planDetail);
                if(_node.planlist[j].nextplanNo != 0)
                {
                    _makeitem.transform.FindChild("ar" + (j + 1)).gameObject.SetActive(true);
                }
                if (_planDetail.IsHaveEnoughMaterials() == false)
                {
                    _makeitem.transform.FindChild((j + 1).ToString()).FindChild("hide").gameObject.SetActive(true);
                }

                _makeitem.transform.FindChild((j + 1).ToString()).GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectMakeIcon));
            }
        }
        MakePlanGrid.Reposition();
	}
    /// <summary>
    /// Marks the first plan icon with idx 13 as the crafting tutorial trigger. It stores that
    /// icon's PlanData as JSON in sBuffer, which SelectMakeIcon reads while the tutorial runs, and
    /// returns after the first match.
    /// </summary>
    public void CheckMakeTutorial()
    {
        List<Transform> child = MakePlanGrid.GetChildList();
        foreach (Transform group in child)
        {
            for (int i = 0; i < group.childCount; i++)
            {
                if (group.GetChild(i).GetComponent<IconManage>().idx == 13)
                {
                    group.GetChild(i).tag = "TUTORIAL";
                    group.GetChild(i).gameObject.AddComponent<TutorialObject>();
                    group.GetChild(i).GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Trigger;
                    group.GetChild(i).GetComponent<TutorialObject>().idx = "makeicon";
                    group.GetChild(i).GetComponent<TutorialObject>().sBuffer = JsonConvert.SerializeObject(group.GetChild(i).GetComponent<IconManage>().PlanData);
                    return;
                }
            }
        }
    }
	/// <summary>
	/// Creates one icon per craft material. The object name and uidx are the material's manidx,
	/// which the popup and sell handlers use to find the entry again.
	/// </summary>
	public void SetMaterialIcons()
	{
		for (int i = 0; i < _uiController.GetEnterLobby.CraftMaterialList.Count; i++)
		{
			GameObject _materialitem = NGUITools.AddChild(MaterialListGrid.gameObject, tIconD);
            _materialitem.GetComponent<IconManage>().SetIconMaterialLabel(_uiController.GetEnterLobby.CraftMaterialList[i]);
            _materialitem.GetComponent<IconManage>().uidx = _uiController.GetEnterLobby.CraftMaterialList[i].manidx;
            _materialitem.name = _uiController.GetEnterLobby.CraftMaterialList[i].manidx.ToString(); 
            _materialitem.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectMaterialIcon));
		}
        MaterialListGrid.Reposition();
	}
    /// <summary>
    /// Hero material version of SetMaterialIcons. Each icon's name and uidx are the material's
    /// manidx, and taps open the hero material popup.
    /// </summary>
    public void SetHeroMaterialIcons()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.heroMaterialList.Count; i++)
        {
            GameObject _materialitem = NGUITools.AddChild(HeroMaterialListGrid.gameObject, tIconD);
            _materialitem.GetComponent<IconManage>().SetIconMaterialLabel(_uiController.GetEnterLobby.heroMaterialList[i]);
            _materialitem.GetComponent<IconManage>().uidx = _uiController.GetEnterLobby.heroMaterialList[i].manidx;
            _materialitem.name = _uiController.GetEnterLobby.heroMaterialList[i].manidx.ToString();
            _materialitem.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectHeroMaterialIcon));
        }
        HeroMaterialListGrid.Reposition();
    }
	/// <summary>
	/// Both overloads find a roster hero by manidx and return null when it is not owned. The string
	/// form parses first, and long.Parse throws on text that is not a number.
	/// </summary>
	public HeroCompanion SearchHSIdx(string hsidx)
	{
		return _uiController.GetHeroList.heroes.Find(row => row.manidx == long.Parse(hsidx));
	}
	public HeroCompanion SearchHSIdx(long hsidx)
	{
		return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
	}
    public void CheckSetHero2()
    {
        RepositionIcon();
    }
	/// <summary>
	/// Resets every roster icon to IconState.None, then marks each member of every team with its
	/// slotidx cast to IconState; arena team members get true as the second argument. Teams are
	/// visited in list order, so a hero in several teams ends with the last team's state. When
	/// SelectedTeam is out of range, the method returns after the reset.
	/// </summary>
	public void CheckSetHero()
	{
        foreach(IconManage icon in HeroIconList)
        {
            icon.SetState(IconState.None, false);
        }

		if (_uiController.GetHeroList.teams.Count <= SelectedTeam)
		{
			return;
		}
		foreach (TeamSquadParameter obj in _uiController.GetHeroList.teams)
		{
			if (obj.teamType != Enums.TeamType.Arena)
			{
				foreach (TeamSquadParameter.TeamNode node in obj.herolist)
				{
                    // hsidx 0 is an empty slot and marks nothing.
                    if (node.hsidx != 0)
                    {
                        HeroIconList.Find(row => row.uidx == node.hsidx).SetState((IconState)node.slotidx, false);
                    }
				}
			}
			else
			{
				foreach (TeamSquadParameter.TeamNode node in obj.herolist)
				{
                    if (node.hsidx != 0)
                    {
					    HeroIconList.Find(row => row.uidx == node.hsidx).SetState((IconState)node.slotidx, true);
                    }
				}
			}
		}
        
        ManagementGrid.Reposition();
	}
	/// <summary>
	/// Leader slot tap, driven by _PickState. SelectDefault places the chosen roster hero as leader
	/// and saves. SelectSupportN swaps the leader with that support, and SelectLeader does nothing.
	/// NONE opens the leader's detail view and hides this screen. Every path except NONE ends in
	/// ResetPickState.
	/// </summary>
	public void PickLeader()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
        Debug.Log("_PickState : " + _PickState);
		if (_PickState == PickState.SelectDefault)
		{
			SetSlot(SelectedUIdx, true, 0);
			_PickState = PickState.NONE;
			SelectedUIdx = -1;
			foreach (GameObject arrow in SelectArrow)
			{
				arrow.SetActive(false);
			}

		}
		else
		{
			if (_PickState == PickState.SelectLeader)
			{
			}
			else if (_PickState == PickState.SelectSupport1)
			{
				// Swap example: leader A, support 1 B. tempidx keeps B, A goes to slot 1 without a
				// save, then B goes to slot 0 with a save, so one request carries both changes.
				long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx;
				SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx, false, 1);
				SetSlot(tempidx, true, 0);
			}
			else if (_PickState == PickState.SelectSupport2)
			{
				long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx;
				SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx, false, 2);
				SetSlot(tempidx, true, 0);
			}
			else if (_PickState == PickState.SelectSupport3)
			{
				long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx;
				SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx, false, 3);
				SetSlot(tempidx, true, 0);
			}
			else if (_PickState == PickState.SelectSupport4)
			{
				long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx;
				SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx, false, 4);
				SetSlot(tempidx, true, 0);
			}
			else if (_PickState == PickState.NONE)
			{
				_PickState = PickState.SelectLeader;
                PopupManager.instance.RemoveAllPops();
                CloseRightPop();

                // The detail view gets this screen, the hero's manidx and idx, and leader mode.
                // _PickState stays SelectLeader, so the next slot tap after returning performs a
                // swap.
                CharactorDetail _ch = ((UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/CharactorDetail", "prefab") as GameObject)) as GameObject).GetComponent<CharactorDetail>();
                _ch._TeamManagement = this;
                _ch.uidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx;
                _uiController.LastSelectedIconUidx = _ch.uidx;
                _ch.idx = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx).idx;
                _ch.SetDetailMode(DetailMode.SetLeader);

                HeroCompanion HeroData = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx);
                // The 3D model uses the hero's costume fields, so a costumed leader shows in
                // costume.
                _ch._ModelView.MakeModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);


                _ch.SetDetailHero(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx));
                _ch.SetRuneBtnActiveFromHeroGrade();
                _ch.IsCostumeReEnter();

                SoundPlay.instance.Stop();
                // voicesnd is a numeric string in the hero table and is parsed into the sound id.
                SoundPlay.instance.Play(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx).idx).voicesnd), SOUND_TYPE.EFFECT_TYPE);

                // The leader bonus effect is switched off before this screen hides, so it does not
                // keep playing behind the detail view.
                LeadefBuffEffect.SetActive(false);
                gameObject.SetActive(false);
				return;
			}
		}
		ResetPickState();
	}
	/// <summary>
	/// Same state machine for support slot 1. Swapping with the leader, or opening the detail view,
	/// is refused when slot 1 is empty, so an empty slot never becomes leader and no detail view
	/// opens for it.
	/// </summary>
	public void PickSupport1()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (_PickState == PickState.SelectDefault)
		{
			SetSlot(SelectedUIdx, true, 1);
			_PickState = PickState.NONE;
			SelectedUIdx = -1;
			foreach (GameObject arrow in SelectArrow)
			{
				arrow.SetActive(false);
			}

		}
		else if (_PickState == PickState.SelectLeader)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx == 0)
			{
				return;
			}
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx, false, 0);
			SetSlot(tempidx, true, 1);
		}
		else if (_PickState == PickState.SelectSupport1)
		{
		}
		else if (_PickState == PickState.SelectSupport2)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx, false, 2);
			SetSlot(tempidx, true, 1);
		}
		else if (_PickState == PickState.SelectSupport3)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx, false, 3);
			SetSlot(tempidx, true, 1);
		}
		else if (_PickState == PickState.SelectSupport4)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx, false, 4);
			SetSlot(tempidx, true, 1);
		}
		else if (_PickState == PickState.NONE)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx == 0)
			{
				return;
			}
			_PickState = PickState.SelectSupport1;
            PopupManager.instance.RemoveAllPops();
            CloseRightPop();

            CharactorDetail _ch = ((UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/CharactorDetail", "prefab") as GameObject)) as GameObject).GetComponent<CharactorDetail>();
            _ch._TeamManagement = this;
            _ch.uidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx;
            _uiController.LastSelectedIconUidx = _ch.uidx;
            _ch.idx = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx).idx;
            _ch.SetDetailMode(DetailMode.SetSupporter);

            HeroCompanion HeroData = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx);
            _ch._ModelView.MakeModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);


            _ch.SetDetailHero(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx));
            _ch.SetRuneBtnActiveFromHeroGrade();
            _ch.IsCostumeReEnter();

            SoundPlay.instance.Stop();
            SoundPlay.instance.Play(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx).idx).voicesnd), SOUND_TYPE.EFFECT_TYPE);

            LeadefBuffEffect.SetActive(false);
            gameObject.SetActive(false);
			return;
		}
		ResetPickState();
	}
	/// <summary>
	/// Support slot 2 version of the slot state machine. In SelectDefault the hero is placed and
	/// saved, and the final ResetPickState clears the selection and arrows.
	/// </summary>
	public void PickSupport2()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (_PickState == PickState.SelectDefault)
		{
			SetSlot(SelectedUIdx, true, 2);
		}
		else if (_PickState == PickState.SelectLeader)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx == 0)
			{
				return;
			}
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx, false, 0);
			SetSlot(tempidx, true, 2);
		}
		else if (_PickState == PickState.SelectSupport1)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx, false, 1);
			SetSlot(tempidx, true, 2);
		}
		else if (_PickState == PickState.SelectSupport2)
		{
		}
		else if (_PickState == PickState.SelectSupport3)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx, false, 3);
			SetSlot(tempidx, true, 2);
		}
		else if (_PickState == PickState.SelectSupport4)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx, false, 4);
			SetSlot(tempidx, true, 2);
		}
		else if (_PickState == PickState.NONE)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx == 0)
			{
				return;
			}
			_PickState = PickState.SelectSupport2;
            PopupManager.instance.RemoveAllPops();
            CloseRightPop();

            CharactorDetail _ch = ((UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/CharactorDetail", "prefab") as GameObject)) as GameObject).GetComponent<CharactorDetail>();
            _ch._TeamManagement = this;
            _ch.uidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx;
            _uiController.LastSelectedIconUidx = _ch.uidx;
            _ch.idx = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx).idx;
            _ch.SetDetailMode(DetailMode.SetSupporter);

            HeroCompanion HeroData = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx);
            _ch._ModelView.MakeModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);


            _ch.SetDetailHero(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx));
            _ch.SetRuneBtnActiveFromHeroGrade();
            _ch.IsCostumeReEnter();

            SoundPlay.instance.Stop();
            SoundPlay.instance.Play(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx).idx).voicesnd), SOUND_TYPE.EFFECT_TYPE);

            LeadefBuffEffect.SetActive(false);
            gameObject.SetActive(false);
			return;
		}
		ResetPickState();
	}
	/// <summary>
	/// Support slot 3 version of the slot state machine. A swap writes the other slot first without
	/// saving, then this slot with a save.
	/// </summary>
	public void PickSupport3()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (_PickState == PickState.SelectDefault)
		{
			SetSlot(SelectedUIdx, true, 3);
		}
		else if (_PickState == PickState.SelectLeader)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx == 0)
			{
				return;
			}
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx, false, 0);
			SetSlot(tempidx, true, 3);
		}
		else if (_PickState == PickState.SelectSupport1)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx, false, 1);
			SetSlot(tempidx, true, 3);
		}
		else if (_PickState == PickState.SelectSupport2)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx, false, 2);
			SetSlot(tempidx, true, 3);
		}
		else if (_PickState == PickState.SelectSupport3)
		{
		}
		else if (_PickState == PickState.SelectSupport4)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx, false, 4);
			SetSlot(tempidx, true, 3);
		}
		else if (_PickState == PickState.NONE)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx == 0)
			{
				return;
			}
			_PickState = PickState.SelectSupport3;
            PopupManager.instance.RemoveAllPops();
            CloseRightPop();

            CharactorDetail _ch = ((UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/CharactorDetail", "prefab") as GameObject)) as GameObject).GetComponent<CharactorDetail>();
            _ch._TeamManagement = this;
            _ch.uidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx;
            _uiController.LastSelectedIconUidx = _ch.uidx;
            _ch.idx = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx).idx;
            _ch.SetDetailMode(DetailMode.SetSupporter);

            HeroCompanion HeroData = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx);
            _ch._ModelView.MakeModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);


            _ch.SetDetailHero(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx));
            _ch.SetRuneBtnActiveFromHeroGrade();
            _ch.IsCostumeReEnter();

            SoundPlay.instance.Stop();
            SoundPlay.instance.Play(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx).idx).voicesnd), SOUND_TYPE.EFFECT_TYPE);

            LeadefBuffEffect.SetActive(false);
            gameObject.SetActive(false);
			return;
		}
		ResetPickState();
	}
	/// <summary>
	/// Support slot 4 version of the slot state machine. Swaps and detail view behave as in the
	/// other support slots.
	/// </summary>
	public void PickSupport4()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (_PickState == PickState.SelectDefault)
		{
			SetSlot(SelectedUIdx, true, 4);
		}
		else if (_PickState == PickState.SelectLeader)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx == 0)
			{
				return;
			}
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx, false, 0);
			SetSlot(tempidx, true, 4);
		}
		else if (_PickState == PickState.SelectSupport1)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx, false, 1);
			SetSlot(tempidx, true, 4);
		}
		else if (_PickState == PickState.SelectSupport2)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx, false, 2);
			SetSlot(tempidx, true, 4);
		}
		else if (_PickState == PickState.SelectSupport3)
		{
			long tempidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx;
			SetSlot(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx, false, 3);
			SetSlot(tempidx, true, 4);
		}
		else if (_PickState == PickState.SelectSupport4)
		{
		}
		else if (_PickState == PickState.NONE)
		{
			if (_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx == 0)
			{
				return;
			}
			_PickState = PickState.SelectSupport4;
            PopupManager.instance.RemoveAllPops();
            CloseRightPop();

            CharactorDetail _ch = ((UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/CharactorDetail", "prefab") as GameObject)) as GameObject).GetComponent<CharactorDetail>();
            _ch._TeamManagement = this;
            _ch.uidx = _uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx;
            _uiController.LastSelectedIconUidx = _ch.uidx;
            _ch.idx = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx).idx;
            _ch.SetDetailMode(DetailMode.SetSupporter);

            HeroCompanion HeroData = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx);
            _ch._ModelView.MakeModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);


            _ch.SetDetailHero(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx));
            _ch.SetRuneBtnActiveFromHeroGrade();
            _ch.IsCostumeReEnter();

            SoundPlay.instance.Stop();
            SoundPlay.instance.Play(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx).idx).voicesnd), SOUND_TYPE.EFFECT_TYPE);

            LeadefBuffEffect.SetActive(false);
            gameObject.SetActive(false);
			return;
		}
		ResetPickState();
	}
	/// <summary>
	/// Maps a manidx to the hero's table idx, or -1 when the hero is not owned.
	/// </summary>
	private int FindHeroIdx(long idx)
	{
		for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			if (_uiController.GetHeroList.heroes[i].manidx == idx)
			{
				return _uiController.GetHeroList.heroes[i].idx;
			}
		}
		return -1;
	}
	/// <summary>
	/// Writes a hero into a slot of the selected team. idx 0 clears the slot, and a manidx not in
	/// the roster leaves it unchanged. When tf is true the whole team list is saved; swaps pass
	/// false on the first write so only one request goes out.
	/// </summary>
	public void SetSlot(long idx, bool tf, int slot)
	{
		if (idx == 0)
		{
			_uiController.GetHeroList.teams[SelectedTeam].herolist[slot].hsidx = 0;
		}
		else
		{
			for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
			{
				if (_uiController.GetHeroList.heroes[i].manidx == idx)
				{
					_uiController.GetHeroList.teams[SelectedTeam].herolist[slot].hsidx = _uiController.GetHeroList.heroes[i].manidx;
				}
			}
		}
		if (tf)
		{
			SaveTeamSquad();
		}
	}
	/// <summary>
	/// Redraws the squad slots of the selected team and everything derived from the leader: active
	/// team buffs, skill icons, team button colors, leader bonus from supports, and the attack,
	/// defence and HP labels. When SelectedTeam has no team, every slot icon is hidden and nothing
	/// else runs.
	/// </summary>
	public void SetSquadIcon()
	{
        if (_uiController.GetHeroList.teams.Count <= SelectedTeam)
		{
			for (int j = 0; j < TeamSquad.Length; j++)
			{
				TeamSquad[j].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < TeamSquad.Length; i++)
			{
				TeamSquad[i].gameObject.SetActive(true);
			}
			
				int cnt = 0;
				// cnt is the node's position. A filled node is drawn only if its slotidx equals
				// position + 1, so herolist must be in slot order. An empty node shows the
				// numbered placeholder for its position.
				foreach (TeamSquadParameter.TeamNode node in _uiController.GetHeroList.teams[SelectedTeam].herolist)
				{
					if (node.hsidx != 0)
					{
						if (node.slotidx == 1 + cnt)
						{
							TeamSquadIconManage[cnt].SetLabel(SearchHSIdx(node.hsidx).idx, SearchHSIdx(node.hsidx).lv, SearchHSIdx(node.hsidx).entStep, SearchHSIdx(node.hsidx).costidx, SearchHSIdx(node.hsidx).cosmanidx, false);
							
                            bool _bLocked = false;
                            if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == node.hsidx) != null)
                            {
                                _bLocked = true;
                            }
                            TeamSquadIconManage[cnt].GetComponent<IconManage>().SetLock(_bLocked);

                            TeamSquadIconManage[cnt].uidx = node.hsidx;

                            TeamSquad[cnt].transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
                            TeamSquad[cnt].transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
                            TeamSquad[cnt].transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;
                            if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
                            {
                                for (int x = 0; x < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; x++)
                                {
                                    if (SearchHSIdx(node.hsidx).idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[x].value)
                                    {
                                        TeamSquad[cnt].transform.FindChild("Sprite (name-frame)/NameLabel").localPosition += new Vector3(0, 2, 0);
                                        TeamSquad[cnt].transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition += new Vector3(0, 2, 0);
                                        TeamSquad[cnt].transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(true);
                                        break;
                                    }
                                }

                            }

						}
					}
					else
					{
						if (cnt < 5)
						{
							TeamSquadIconManage[cnt].SetLabel(0, 0, 0, 0, 0, false);
							TeamSquadIconManage[cnt].SetLock(false);
							TeamSquadIconManage[cnt].SetNoImgNum(cnt);
                            TeamSquadIconManage[cnt].uidx = 0;
						}
					}
					cnt++;
				}
				
		// Buffs are recomputed before the stats because GetAbilityEx and GetLeaderStatBySupportsEx
		// take them as input.
		SetCurrTeamHeroBase();
        CheckTeamBuff();
        CombatUnitAbilities _CompleteAbility = new CombatUnitAbilities();
        CombatUnitAbilities _HeroAbility = new CombatUnitAbilities();
        // _hero is the leader, found through the node with slotidx 1.
        HeroCompanion _hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find(row2 => row2.slotidx == 1).hsidx);
        bool _heromonth = false;
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
            {
                if (_hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    _heromonth = true;
                    break;
                }
            }
        }

		CombatUnitAbilityMods _monthmodInfo = new CombatUnitAbilityMods();
        CombatUnitAbilities _monthcua = new CombatUnitAbilities();
        // Hero-of-month bonuses apply only when the leader's idx is in heroIdList; a null part
        // keeps its empty default.
        if (_heromonth)
        {
            if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
            {
                _monthmodInfo = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
            }
            if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
            {
                _monthcua = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
            }
        }
		bool _guildbuf = false;
        CombatUnitAbilities _guildcua = new CombatUnitAbilities();
        CombatUnitAbilityMods _guildmod = new CombatUnitAbilityMods();
        HeroCombatRoleType _rtype = TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).HEROTYPE;
        GuildBuffProcessor _cp = null;
        // Every activated guild buff whose processor matches the leader's role is summed into
        // _guildcua and _guildmod.
        foreach (ServerCommon.Guild.GuildBuffPrimeDesc row in _uiController.GetEnterLobby.activatedguildbuffList)
        {
            _cp = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(row.buffidx, row.bufflv).processor;
            if (_cp != null)
            {
                if (_cp.IsMatch(_rtype))
                {
                    if (_cp.cua != null)
                    {
                        _guildcua.Add(_cp.cua);
                    }
                    if (_cp.mod != null)
                    {
                        _guildmod.Add(_cp.mod);
                    }
                    _guildbuf = true;
                }
            }
        }

        CombatUnitAbilities _leaderCompleteAbility = new CombatUnitAbilities();
        SupportPassiveBuff _tmpSprPassBuff = new SupportPassiveBuff();
        TeamBuffInfo _tmpTeamBuffInfo = new TeamBuffInfo();
        // The hero-set buff is passed on only when its ApplyType is ALL; otherwise an empty buff
        // goes in.
        if (cCurHeroBuffInfo.ApplyType == Enums.TeamBuffApplyType.ALL)
        {
            TableManagerCS.instance.TeamBuffTable.CopyFrom(_tmpTeamBuffInfo, cCurHeroBuffInfo);
        }
        CombatUnitAbilities _leaderHeroAbility = new CombatUnitAbilities();
        TableManagerCS.instance.HeroTable.GetAbilityEx(_hero, _CompleteAbility, _HeroAbility, _tmpTeamBuffInfo, cCurGradeBuffInfo,
            _monthmodInfo, _monthcua, _guildcua, _guildmod, _leaderHeroAbility,
            TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, _uiController.GetEnterLobby.runes,
            _leaderCompleteAbility, _tmpSprPassBuff, _uiController.GetEnterLobby.costumeList, null, null, null, null, 0); // HERO LIST

        // Grade 6 or below shows the two normal skill icons. Grade 7 shows the awaken set and adds
        // the passive skill in slot 3. Any other grade leaves both skill groups unchanged.
        if (TableManagerCS.instance.HeroTable.GetGrade(_hero.idx) <= 6)
        {
            NormalSkill.SetActive(true);
            AwakenSkill.SetActive(false);
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillprimary != 0)
            {
                SkillDesc _skill = null;
                SkillOptionDesc _skillOption = null;

                TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillprimary, ref _skill, ref _skillOption);

                NormalSkill.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], _skillOption.g_index);
            }
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillsecondary != 0)
            {
                SkillDesc _skill = null;
                SkillOptionDesc _skillOption = null;

                Debug.Log("HeroData.idx : " + _hero.idx);
                TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillsecondary, ref _skill, ref _skillOption);

                NormalSkill.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], _skillOption.g_index);
            }
        }
        else if (TableManagerCS.instance.HeroTable.GetGrade(_hero.idx) == 7)
        {
            NormalSkill.SetActive(false);
            AwakenSkill.SetActive(true);
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillprimary != 0 )
            {
                SkillDesc _skill = null;
                SkillOptionDesc _skillOption = null;
                TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillprimary, ref _skill, ref _skillOption);

                AwakenSkill.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], _skillOption.g_index);
            }
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillsecondary != 0)
            {
                SkillDesc _skill = null;
                SkillOptionDesc _skillOption = null;
                TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero.idx).skillsecondary, ref _skill, ref _skillOption);

                AwakenSkill.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], _skillOption.g_index);
            }
            if (_hero.PassiveSkillID != 0)
            {
                SkillThirdDesc _skill = null;
                SkillThirdExplainDesc _explainSkill = null;

                TableManagerCS.instance.SkillThirdTable.Find(_hero.PassiveSkillID, ref _skill, ref _explainSkill);

                AwakenSkill.transform.FindChild("3").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], _skill.g_idx);
            }
        }
        
        // Only the lobby's team in use (usingTeamIdx 0, 1 or 2) is drawn white; the others stay
        // gray.
        Team1Btn.GetComponent<UISprite>().color = Color.grey;
		Team2Btn.GetComponent<UISprite>().color = Color.grey;
		Team3Btn.GetComponent<UISprite>().color = Color.grey;
		if (_uiController.GetEnterLobby.usingTeamIdx == 0)
		{
			Team1Btn.GetComponent<UISprite>().color = Color.white;
		}
		else if (_uiController.GetEnterLobby.usingTeamIdx == 1)
		{
			Team2Btn.GetComponent<UISprite>().color = Color.white;
		}
		else if (_uiController.GetEnterLobby.usingTeamIdx == 2)
		{
			Team3Btn.GetComponent<UISprite>().color = Color.white;
		}
        // _listHero holds the team members that are still owned, in slot order, as
        // GetLeaderStatBySupportsEx expects.
        List<HeroCompanion> _listHero = new List<HeroCompanion>();
        foreach (TeamSquadParameter.TeamNode teamnode in _uiController.GetHeroList.teams[SelectedTeam].herolist)
        {
            if (SearchHSIdx(teamnode.hsidx) != null)
            {
                _listHero.Add(SearchHSIdx(teamnode.hsidx));
            }
            
        }
        SetLeaderBuff();

        CostumeStatDesc _costumeStat = TableManagerCS.instance.HeroTable.GetCostumeAbility(_hero, _uiController.GetEnterLobby.costumeList);

        // These sums only decide the label color, so only their sign matters. Positive uses the
        // first color tag and negative the second; zero uses no tag.
        float _heroAtk = _monthmodInfo.atkPWRate + _monthcua.atkPW + _guildmod.atkPWRate + _guildcua.atkPW + _tmpTeamBuffInfo.AddAtkPow + _tmpTeamBuffInfo.IncRateAtkPow + cCurGradeBuffInfo.AddAtkPow + cCurGradeBuffInfo.IncRateAtkPow + _leaderHeroAbility.atkPW + _costumeStat.atkRate;
		float _heroDef = _monthmodInfo.defPWRate + _monthcua.defPW + _guildmod.defPWRate + _guildcua.defPW + _tmpTeamBuffInfo.AddDefPow + _tmpTeamBuffInfo.IncRateDefPow + cCurGradeBuffInfo.AddDefPow + cCurGradeBuffInfo.IncRateDefPow + _leaderHeroAbility.defPW + _costumeStat.defRate;
		float _heroHp = _monthmodInfo.maxHPRate + _monthcua.maxHp + _guildmod.maxHPRate + _guildcua.maxHp + _tmpTeamBuffInfo.AddMaxLife + _tmpTeamBuffInfo.IncRateMaxHP + cCurGradeBuffInfo.AddMaxLife + cCurGradeBuffInfo.IncRateMaxHP + _leaderHeroAbility.maxHp + _costumeStat.hpRate;
        CombatUnitAbilities _supportabilFixed = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(
            _listHero,
            _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,
            _uiController.GetEnterLobby.activatedguildbuffList,
            TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,
            TableManagerCS.instance.EquipItemTable,
            TableManagerCS.instance.SetItemTable,
            _tmpTeamBuffInfo,
            cCurGradeBuffInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.modInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.cua,
            _uiController.GetEnterLobby.runes,
            _uiController.GetEnterLobby.costumeList,
            null, null, null, null,
            false
            );

        // The support bonus also enters the sums above, so a nonzero bonus alone is enough to
        // color the labels.
        int _bonusAtk = _supportabilFixed.atkPW;
        int _bonusDef = _supportabilFixed.defPW;
        int _bonusMaxHp = _supportabilFixed.maxHp;

        _heroAtk += _bonusAtk;
        _heroDef += _bonusDef;
        _heroHp += _bonusMaxHp;
		if (_heroAtk > 0)
		{
			// The shown value is the complete ability plus the support bonus, with the hero's own
			// part in parentheses. Example: complete 900, bonus 60 and own 300 show 960(+300). In
			// the zero case the bonus is not added.
			AttackText.text = "[A0FF30]" + (_CompleteAbility.atkPW + _bonusAtk) + "[-](+" + _HeroAbility.atkPW + ")";
		}
		else if (_heroAtk < 0)
		{
			AttackText.text = "[BF1915]" + (_CompleteAbility.atkPW + _bonusAtk) + "[-](+" + _HeroAbility.atkPW + ")";
		}
		else if (_heroAtk == 0)
		{
			AttackText.text = _CompleteAbility.atkPW + "(+" + _HeroAbility.atkPW + ")";
		}

		if (_heroDef > 0)
		{
			DefenceText.text = "[A0FF30]" + (_CompleteAbility.defPW + _bonusDef) + "[-](+" + _HeroAbility.defPW + ")";
		}
		else if (_heroDef < 0)
		{
			DefenceText.text = "[BF1915]" + (_CompleteAbility.defPW + _bonusDef) + "[-](+" + _HeroAbility.defPW + ")";
		}
		else if (_heroDef == 0)
		{
			DefenceText.text = _CompleteAbility.defPW + "(+" + _HeroAbility.defPW + ")";
		}

		if (_heroHp > 0)
		{
			HPText.text = "[A0FF30]" + (_CompleteAbility.maxHp + _bonusMaxHp) + "[-](+" + _HeroAbility.maxHp + ")";
		}
		else if (_heroHp < 0)
		{
			HPText.text = "[BF1915]" + (_CompleteAbility.maxHp + _bonusMaxHp) + "[-](+" + _HeroAbility.maxHp + ")";
		}
		else if (_heroHp == 0)
		{
			HPText.text = _CompleteAbility.maxHp + "(+" + _HeroAbility.maxHp + ")";
		}
		}
	}
    /// <summary>
    /// Recomputes the leader's bonus from the current supports and writes attack, defence and HP to
    /// the three LeaderBuffText labels. The change effect restarts when any of the three differs
    /// from the last shown value; the first value after a team switch is only stored.
    /// </summary>
    public void SetLeaderBuff()
    {
        List<HeroCompanion> _listHero = new List<HeroCompanion>();
        foreach (TeamSquadParameter.TeamNode teamnode in _uiController.GetHeroList.teams[SelectedTeam].herolist)
        {
            if (SearchHSIdx(teamnode.hsidx) != null)
            {
                _listHero.Add(SearchHSIdx(teamnode.hsidx));
            }
        }

        TeamBuffInfo _tmpTeamBuffInfo = new TeamBuffInfo();
        if (cCurHeroBuffInfo.ApplyType == Enums.TeamBuffApplyType.ALL)
        {
            TableManagerCS.instance.TeamBuffTable.CopyFrom(_tmpTeamBuffInfo, cCurHeroBuffInfo);
        }

        CombatUnitAbilities _supportabilFixed = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(
            _listHero,
            _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,
            _uiController.GetEnterLobby.activatedguildbuffList,
            TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,
            TableManagerCS.instance.EquipItemTable,
            TableManagerCS.instance.SetItemTable,
            _tmpTeamBuffInfo,
            cCurGradeBuffInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.modInfo,
            _uiController.GetEnterLobby.monthOfHeroInfo.cua,
            _uiController.GetEnterLobby.runes,
            _uiController.GetEnterLobby.costumeList,
            null, null, null, null,
            false
            );
        LeaderBuffText[0].text = "+" + _supportabilFixed.atkPW;
        LeaderBuffText[1].text = "+" + _supportabilFixed.defPW;
        LeaderBuffText[2].text = "+" + _supportabilFixed.maxHp;

        Debug.Log(JsonConvert.SerializeObject(_supportabilFixed));
        if (supportbuff == null)
        {
            supportbuff = _supportabilFixed;
        }
        else
        {
            if (_supportabilFixed.atkPW != supportbuff.atkPW || _supportabilFixed.defPW != supportbuff.defPW || _supportabilFixed.maxHp != supportbuff.maxHp)
            {
                LeadefBuffEffect.SetActive(false);
                // Deactivating and then activating restarts the effect object from its start.
                LeadefBuffEffect.SetActive(true);
                supportbuff = _supportabilFixed;
            }

        }

    }
    void HideLeaderBuffEffect()
    {
        LeadefBuffEffect.SetActive(false);
    }
    /// <summary>
    /// Leaves for the main lobby without sending anything; slot changes were already saved as they
    /// happened.
    /// </summary>
    void SaveTeamSquadBtn()
	{
        
        _uiController.ChangeUI(UIState.MainLobby);
	}
	/// <summary>
	/// Sends every team in one request: the 1-based team number, the full teams list and a trailing
	/// 1. The reply only sets a flag, and SaveTeamSquadUpdate applies it.
	/// </summary>
	private void SaveTeamSquad()
	{
		List<object> listObj = new List<object>();
		listObj.Add(SelectedTeam + 1);
		listObj.Add(_uiController.GetHeroList.teams);
		listObj.Add(1);
		NetworkCS.instance.Connect(PacketType.SaveTeamSquadRequestParameter, listObj, SaveTeamSquadReceive);
	}
	void SaveTeamSquadReceive(ref string obj)
	{
		bSaveTeamSquadReceive = true;
	}
	public void BackBtn()
	{
		_uiController.PopUI();
	}
	/// <summary>
	/// Stores the roster hero to be placed and shows all slot arrows, but only when the selected
	/// team exists.
	/// </summary>
	public void SetTeam(long _uidx)
	{
		SelectedUIdx = _uidx;
        if (_uiController.GetHeroList.teams.Count > SelectedTeam)
        {
            foreach (GameObject arrow in SelectArrow)
            {
                arrow.SetActive(true);
            }
        }
	}
	/// <summary>
	/// Shows arrows for a swap. When moving the leader, only filled slots are targets, matching the
	/// Pick methods, which refuse empty slots in SelectLeader. Otherwise every arrow shows.
	/// </summary>
	public void SetChangePosition(bool isLeader)
	{
		for (int i = 0; i < SelectArrow.Count; i++)
		{
			if (isLeader)
			{
				if (_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx != 0)
				{
					SelectArrow[i].SetActive(true);
				}
				else
				{
					SelectArrow[i].SetActive(false);
				}
			}
			else
			{
				SelectArrow[i].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Empties the support slot whose detail view is open, then resets and saves. There is no
	/// leader branch, so the leader slot is never cleared here; with no support state only the
	/// reset and save run.
	/// </summary>
	public void SetClear()
	{
		if (_PickState == PickState.SelectSupport1)
		{
			_uiController.GetHeroList.teams[SelectedTeam].herolist[1].hsidx = 0;
		}
		else if (_PickState == PickState.SelectSupport2)
		{
			_uiController.GetHeroList.teams[SelectedTeam].herolist[2].hsidx = 0;
		}
		else if (_PickState == PickState.SelectSupport3)
		{
			_uiController.GetHeroList.teams[SelectedTeam].herolist[3].hsidx = 0;
		}
		else if (_PickState == PickState.SelectSupport4)
		{
			_uiController.GetHeroList.teams[SelectedTeam].herolist[4].hsidx = 0;
		}
		ResetPickState();
		SaveTeamSquad();
	}
	public void ArenaTeamDetach()
	{
	}
	public void ResetPickState()
	{
		_PickState = PickState.NONE;
		SelectedUIdx = -1;
		foreach (GameObject arrow in SelectArrow)
		{
			arrow.SetActive(false);
		}
	}
	/// <summary>
	/// Asks the server to switch to the previous team, wrapping from the first to the last: with 3
	/// teams, index 0 goes to 2. It is ignored while a slot pick is in progress. SelectedTeam
	/// changes only when SetCurrentTeamUpdate applies the reply.
	/// </summary>
	public void SetTeamPre()
	{
		if (_PickState != PickState.NONE)
		{
			return;
		}
		List<object> listObj = new List<object>();
		if (SelectedTeam > 0)
		{
			listObj.Add(SelectedTeam - 1);
			TmpTeam = SelectedTeam - 1;
		}
		else
		{
			listObj.Add(_uiController.GetHeroList.teams.Count - 1);
			TmpTeam = _uiController.GetHeroList.teams.Count - 1;
		}
		NetworkCS.instance.Connect(PacketType.SetCurrentTeamRequestParameter, listObj, SetCurrentTeamDlg);
	}
	private void SetCurrentTeamDlg(ref string p)
	{
		bSetCurrentTeam = true;
	}
	/// <summary>
	/// Asks the server to switch to the next team, wrapping from the last to the first: with 3
	/// teams, index 2 goes to 0. It is ignored while a slot pick is in progress.
	/// </summary>
	public void SetTeamNext()
	{
		if (_PickState != PickState.NONE)
		{
			return;
		}
		List<object> listObj = new List<object>();
        if (SelectedTeam < _uiController.GetHeroList.teams.Count - 1)
        {
            listObj.Add(SelectedTeam + 1);
            TmpTeam = SelectedTeam + 1;
        }
        else
        {
            listObj.Add(0);
            TmpTeam = 0;
        }
		NetworkCS.instance.Connect(PacketType.SetCurrentTeamRequestParameter, listObj, SetCurrentTeamDlg);
	}
	/// <summary>
	/// Team button handler; the button's name is the zero-based team index. It sends no request for
	/// the team already requested, or, before any request (TmpTeam -1), for the team already in
	/// use.
	/// </summary>
	public void ChangeTeam()
	{
        if (bSellMode)
        {
            SellModeBtn();
        }
		if (_PickState != PickState.NONE)
		{
			return;
		}
		int targetTeam = int.Parse(UIEventTrigger.current.name);
		if (TmpTeam == targetTeam )
		{
			return;
		}
        if (TmpTeam == -1 && targetTeam == _uiController.GetEnterLobby.usingTeamIdx)
        {
            return;
        }
        SoundPlay.instance.BtnSoundPlay();
        PopupManager.instance.RemoveSmallPops();

		List<object> listObj = new List<object>();
		listObj.Add(targetTeam);
		TmpTeam = targetTeam;
		NetworkCS.instance.Connect(PacketType.SetCurrentTeamRequestParameter, listObj, SetCurrentTeamDlg);
	}
	public void ChangedTeamName()
	{
	}
	/// <summary>
	/// Lays out the roster grid only on the Management tab. It runs one alphabetic pass by icon
	/// name, refreshes the wrap content, and turns sorting off a frame later.
	/// </summary>
	void RepositionIcon()
	{
		if (_State == TeamManagementState.Management)
		{
            ManagementGrid.sorting = UIGrid.Sorting.Alphabetic;
            ManagementGrid.Reposition();
			ManagementGrid.GetComponent<WrapContentCustom>().WrapContent();
            StartCoroutine(CoroutineGridSortingNone(ManagementGrid));
		}
	}
	/// <summary>
	/// Reactivates every roster icon so icons the wrap content hid take part in a sort.
	/// </summary>
	public void PreSort()
	{
        Transform t = ManagementGrid.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(true);
        }
	}
	/// <summary>
	/// Lets the wrap content hide icons outside the view again after a sort.
	/// </summary>
	public void PostSort()
	{
        ManagementGrid.GetComponent<WrapContentCustom>().WrapContent();
	}
	/// <summary>
	/// Flips the direction, then renames every roster icon so alphabetic order gives the wanted
	/// sort: team members first, then grade, level, idx and manidx. It runs only on the Management
	/// tab, and the closing RepositionIcon does the layout.
	/// </summary>
	public void SortGrade()
	{
        if (_State == TeamManagementState.Management)
        {
            bSortGradeUptoDown = !bSortGradeUptoDown;
            Transform t = ManagementGrid.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                t.GetChild(i).gameObject.SetActive(true);
            }

            IconManage[] icons = ManagementGrid.gameObject.GetComponentsInChildren<IconManage>();

            string level = string.Empty;
            string grade = string.Empty;
            string state = string.Empty;
            for (int i = 0; i < icons.Length; i++)
            {
                // Example with direction true: a team member with grade 5, level 7, idx 12 and
                // manidx 3456 is named 00__5_07_12_3456. With false, grade and level are stored as
                // 100 minus the value, giving 00__95_93_12_3456, so higher values sort first.
                if (bSortGradeUptoDown)
                {
                    level = "_" + string.Format("{0:00}", icons[i].level);
                }
                else
                {
                    level = "_" + (100 - icons[i].level).ToString();
                }
                if (bSortGradeUptoDown)
                {
                    grade = "_" + icons[i].grade;
                }
                else
                {
                    grade = "_" + (100 - icons[i].grade).ToString();
                }
                // Any state other than None means the hero is in a team; prefix 00_ sorts it ahead
                // of the 01_ heroes.
                if (icons[i]._State != IconState.None)
                {
                    state = "00_";
                }
                else
                {
                    state = "01_";
                }
                icons[i].gameObject.name = state + grade + level + "_" + icons[i].idx + "_" + icons[i].uidx;
            }
            ManagementGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            ManagementGrid.transform.parent.GetComponent<UIScrollView>().DisableSpring();
            ManagementGrid.GetComponent<WrapContentCustom>().WrapContent();

            if (bSortGradeUptoDown)
            {
                // The arrow is rotated to show the direction.
                SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
            }
            else
            {
                SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
            }
        }
        RepositionIcon();
	}
    /// <summary>
    /// Same naming as SortGrade, but it neither flips the direction nor checks the tab. Init uses
    /// it to apply the stored direction.
    /// </summary>
    public void SortGrade2()
    {
        Transform t = ManagementGrid.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(true);
        }

        IconManage[] icons = ManagementGrid.gameObject.GetComponentsInChildren<IconManage>();

        string level = string.Empty;
        string grade = string.Empty;
        string state = string.Empty;
        for (int i = 0; i < icons.Length; i++)
        {
            if (bSortGradeUptoDown)
            {
                level = "_" + string.Format("{0:00}", icons[i].level);
            }
            else
            {
                level = "_" + (100 - icons[i].level).ToString();
            }
            if (bSortGradeUptoDown)
            {
                grade = "_" + icons[i].grade;
            }
            else
            {
                grade = "_" + (100 - icons[i].grade).ToString();
            }
            if (icons[i]._State != IconState.None)
            {
                state = "00_";
            }
            else
            {
                state = "01_";
            }
            icons[i].gameObject.name = state + grade + level + "_" + icons[i].idx + "_" + icons[i].uidx;
        }

        if (bSortGradeUptoDown)
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
        else
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
        RepositionIcon();
        GradeCheck();
    }
	/// <summary>
	/// Requests an extra team. AddTeamDlg appends the returned team to the local list, and
	/// AddTeamUpdate redraws the squad.
	/// </summary>
	private void LockOpenBtn()
	{
		NetworkCS.instance.Connect(PacketType.AddTeamRequestParameter, null, AddTeamDlg);
	}
	private void AddTeamDlg(ref string obj)
	{
		AddTeamResultParameter data = JsonConvert.DeserializeObject<AddTeamResultParameter>(obj);
		_uiController.GetHeroList.teams.Add(data.addteam);
		bAddTeamReceive = true;
	}
	/// <summary>
	/// True when the whole string consists of characters from the pattern's class: digits,
	/// underscore, Hangul syllables and the range from A to z. An empty string fails because of the
	/// + quantifier.
	/// </summary>
	private bool CheckString(string data)
	{
		Regex regex = new Regex("^(([0-9_가-힣A-z])+)$", RegexOptions.IgnoreCase);
		Match match = regex.Match(data);
		return match.Success;
	}
    /// <summary>
    /// Opens the team buff popup. It leaves sell mode, closes item and material popups through
    /// their own close buttons, clears small popups and opens the hero tab. _TeamBuffState is set
    /// to NONE first so SetTeamBuffState does not skip the hero tab as already shown.
    /// </summary>
    public void SelectTeamBuffInfo()
    {
        if (bSellMode)
        {
            SellModeBtn();
        }
        b_showTeamBuffInfo = true;
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i] != null)
            {
                if (PopupManager.CurrentPops[i]._PType == PopupType.MAKEITEM || PopupManager.CurrentPops[i]._PType == PopupType.ITEM || PopupManager.CurrentPops[i]._PType == PopupType.ITEM2
                    || PopupManager.CurrentPops[i]._PType == PopupType.ITEMSELL || PopupManager.CurrentPops[i]._PType == PopupType.MATERIALITEM || PopupManager.CurrentPops[i]._PType == PopupType.HEROMATERIALITEM)
                {
                    PopupManager.CurrentPops[i].PressCloseBtn();
                }
            }
        }
        PopupManager.instance.RemoveSmallPops();
        TeamBuffPopup.SetActive(true);
        _TeamBuffState = TeamBuffUI.TeamBuffState.NONE;
        HeroTeamBuffBtn();
    }
    /// <summary>
    /// Closes the buff popup. Its rows stay built for the next open.
    /// </summary>
    public void SelectCloseTeamBuffInfo()
    {
        b_showTeamBuffInfo = false;
        TeamBuffPopup.SetActive(false);
    }

    public void GradeCheck()
    {
    }




    /// <summary>
    /// Opens the sell popup of the tapped equipment. If the item's manidx is no longer in items,
    /// the right panel closes instead.
    /// </summary>
    public void SelectEquipIcon()
    {
        OpenRightPop();

        if (_uiController.GetEnterLobby.items.Find(row => row.manidx == OpenedIcon.GetComponent<IconManage>().uidx) == null)
        {
            CloseRightPop();
            return;
        }
        PopupManager.instance.MakeItemPopup(PopupType.ITEMSELL, "aa", null, SellItemPopDlg, CloseRightPop, OpenedIcon.GetComponent<IconManage>().idx);
    }
    /// <summary>
    /// Opens the material popup for the entry that matches the tapped icon's manidx; its sell
    /// button leads to SellMaterialPopDlg.
    /// </summary>
    public void SelectMaterialIcon()
    {
        OpenRightPop();
        PopupManager.instance.MakeMaterialPopup(PopupType.MATERIALITEM, "aa", null, SellMaterialPopDlg, CloseRightPop, _uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx == OpenedIcon.GetComponent<IconManage>().uidx));
    }
    /// <summary>
    /// Opens the hero material popup for the entry that matches the tapped icon's manidx; its sell
    /// button leads to SellHeroMaterialPopDlg.
    /// </summary>
    public void SelectHeroMaterialIcon()
    {
        OpenRightPop();
        PopupManager.instance.MakeHeroMaterialPopup(PopupType.HEROMATERIALITEM, "aa", null, SellHeroMaterialPopDlg, CloseRightPop, _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == OpenedIcon.GetComponent<IconManage>().uidx));
    }

    /// <summary>
    /// Opens the crafting popup of the tapped plan. During the crafting tutorial the plan is read
    /// from the tutorial object's JSON and refreshed by planNo against the current inventory;
    /// otherwise the icon's PlanData is used.
    /// </summary>
    public void SelectMakeIcon()
    {
        PopupManager.instance.RemoveAllPops();
        OpenLeftPop();

        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.EquipCrafting)
        {
            EquipCraftingPlanDetailDesc obj = JsonConvert.DeserializeObject<EquipCraftingPlanDetailDesc>(OpenedIcon.GetComponent<TutorialObject>().sBuffer);
            obj = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, _uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, obj.basicinfo.planNo);
            PopupManager.instance.MakeMakePopup(PopupType.MAKEITEM, "aa", MakeItemPopDlg, null, CloseLeftPop, obj);
        }
        else
        {
            PopupManager.instance.MakeMakePopup(PopupType.MAKEITEM, "aa", MakeItemPopDlg, null, CloseLeftPop, OpenedIcon.GetComponent<IconManage>().PlanData);
        }
    }


    /// <summary>
    /// Stores the tapped icon as OpenedIcon, hides grid 3 on the Material tab, shows the right
    /// backdrop and resets PopupManager.SellCount to 1.
    /// </summary>
    public void OpenRightPop()
    {
        if (UIEventTrigger.current != null)
        {
            OpenedIcon = UIEventTrigger.current.gameObject;
        }
        if (_State == TeamManagementState.Material)
        {
            GridObject[3].SetActive(false);
        }
        RightBack.SetActive(true);
        PopupManager.SellCount = 1;
    }
    /// <summary>
    /// Undoes OpenRightPop and resets SellCount to 1 again, so the next sell starts from one.
    /// </summary>
    public void CloseRightPop()
    {
        if (_State == TeamManagementState.Material)
        {
            GridObject[3].SetActive(true);
        }
        RightBack.SetActive(false);
        PopupManager.SellCount = 1;
    }
    /// <summary>
    /// During the crafting tutorial the first plan of the first tree is used, whatever was tapped.
    /// </summary>
    void OpenLeftPop()
    {
        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.EquipCrafting)
        {
           OpenedIcon = MakePlanGrid.GetChild(0).GetChild(0).gameObject;
        }
        else
        {
           OpenedIcon = UIEventTrigger.current.gameObject;
        }
        LeftBack.SetActive(true);
    }
    /// <summary>
    /// Closes every popup along with the left backdrop.
    /// </summary>
    public void CloseLeftPop()
    {
        PopupManager.instance.RemoveAllPops();
        LeftBack.SetActive(false);
    }

    /// <summary>
    /// The confirm text fills localized format 38 with the equipment's name and sell price.
    /// </summary>
    void SellItemPopDlg()
    {
        string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 38), TableManagerCS.instance.EquipItemTable.FindAbility(OpenedIcon.GetComponent<IconManage>().idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(OpenedIcon.GetComponent<IconManage>().idx).sellprice);
        PopupManager.instance.MakePopup(PopupType.OKCLR, _tempString, SellBtnDlg, null, new Vector3(), 3);
    }
    /// <summary>
    /// Checks materials, then gold against needGold, before asking for confirmation. Too little
    /// gold offers the gold store. The crafting tutorial skips every check and crafts at once.
    /// </summary>
    void MakeItemPopDlg()
    {
        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.EquipCrafting)
        {
            MakeBtnDlg();
        }
        else
        {
            if (OpenedIcon.GetComponent<IconManage>().PlanData.IsHaveEnoughMaterials() == false)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Hero_Equip", 49), CloseLeftPop, null, new Vector3(), 3);
                return;
            }
            if (OpenedIcon.GetComponent<IconManage>().PlanData.basicinfo.needGold > _uiController._FinaceObject._Finance.gold)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), _uiController._FinaceObject.GoStoreGold, CloseLeftPop, new Vector3(), 3);
                return;
            }
            string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 50), OpenedIcon.GetComponent<IconManage>().PlanData.productinfo.names, OpenedIcon.GetComponent<IconManage>().PlanData.basicinfo.needGold);
            PopupManager.instance.MakePopup(PopupType.OKCLR, _tempString, MakeBtnDlg, CloseLeftPop, new Vector3(), 3);
        }
    }
	/// <summary>
	/// The price shown is sellprice times SellCount; for example 15 times 4 gives 60.
	/// </summary>
	void SellMaterialPopDlg()
	{
        string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 38), TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).itmnames, TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).sellprice * PopupManager.SellCount);
        PopupManager.instance.MakePopup(PopupType.OKCLR, _tempString, SellMaterialBtnDlg, null, new Vector3(), 3);
	}
    /// <summary>
    /// Same confirm text as for craft materials, priced from the item table times SellCount; its OK
    /// leads to SellHeroMaterialBtnDlg.
    /// </summary>
    void SellHeroMaterialPopDlg()
    {
        string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 38), TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).itmnames, TableManagerCS.instance.ItemTable.Find(OpenedIcon.GetComponent<IconManage>().idx).sellprice * PopupManager.SellCount);
        PopupManager.instance.MakePopup(PopupType.OKCLR, _tempString, SellHeroMaterialBtnDlg, null, new Vector3(), 3);
    }
    /// <summary>
    /// Sends the equipment's manidx and keeps it in lastSelectedItem; the reply only sets
    /// bItemSellReceive.
    /// </summary>
    void SellBtnDlg()
    {
        List<object> listObj = new List<object>();
        lastSelectedItem = OpenedIcon.GetComponent<IconManage>().uidx;
        listObj.Add(lastSelectedItem);
        NetworkCS.instance.Connect(PacketType.SellItemRequestParameter, listObj, SellItemNetDlg);
    }

    /// <summary>
    /// Rebuilds the plan detail from the current inventory by planNo, then sends planNo and one
    /// node per material with its category and ialink. The smithing effects and sound start at
    /// once. ItemMakeReceive removes the effects on error, and MakeSuccess removes them after the
    /// success delay.
    /// </summary>
    void MakeBtnDlg()
    {

        EquipCraftingPlanDetailDesc obj = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, _uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, OpenedIcon.GetComponent<IconManage>().PlanData.basicinfo.planNo);
        List<object> listObj = new List<object>();
        listObj.Add(obj.basicinfo.planNo);

        List<CommitEquipCraftingRequestParameter.UseNode> iaList = new List<CommitEquipCraftingRequestParameter.UseNode>();
        for (int i = 0; i < obj.materiallist.Count; ++i)
        {
            CommitEquipCraftingRequestParameter.UseNode node = new CommitEquipCraftingRequestParameter.UseNode();
            node.category = obj.materiallist[i].category;
            node.iainfo = obj.materiallist[i].ialink;
            iaList.Add(node);
        }
        listObj.Add(iaList);

        NetworkCS.instance.Connect(PacketType.CommitEquipCraftingRequestParameter, listObj, MakeItemNetDlg);
        BlackSmithEffectBack = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("RE_effect/event/BlacksmithBack")) as GameObject;
        BlackSmithEffect = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("RE_effect/event/Blacksmith")) as GameObject;

        SoundPlay.instance.Play(115, SOUND_TYPE.EFFECT_TYPE);
    }
    /// <summary>
    /// Sends the material's manidx and the count chosen in the popup.
    /// </summary>
    void SellMaterialBtnDlg()
    {
        List<object> listObj = new List<object>();
        lastSelectedItem = OpenedIcon.GetComponent<IconManage>().uidx;
        listObj.Add(lastSelectedItem);
        listObj.Add(PopupManager.SellCount);
        NetworkCS.instance.Connect(PacketType.SellMaterialItemRequestParameter, listObj, SellMaterialNetDlg);
    }
    /// <summary>
    /// Sends the hero material's manidx and the count chosen in the popup.
    /// </summary>
    void SellHeroMaterialBtnDlg()
    {
        List<object> listObj = new List<object>();
        lastSelectedItem = OpenedIcon.GetComponent<IconManage>().uidx;
        listObj.Add(lastSelectedItem);
        listObj.Add(PopupManager.SellCount);
        NetworkCS.instance.Connect(PacketType.SellHeroMaterialRequestParameter, listObj, SellHeroMaterialNetDlg);
    }


    void SellItemNetDlg(ref string obj)
    {
        bItemSellReceive = true;
    }

    /// <summary>
    /// Stores the decoded reply for ItemMakeReceive and MakeSuccess.
    /// </summary>
    void MakeItemNetDlg(ref string obj)
    {
        CommitEquipCraftingResult = JsonConvert.DeserializeObject<CommitEquipCraftingResultParameter>(obj);
        bItemMakeReceive = true;
    }
    void SellMaterialNetDlg(ref string obj)
    {
        SellMaterialItemResult = JsonConvert.DeserializeObject<SellMaterialItemResultParameter>(obj);
        bMaterialSellReceive = true;
    }
    void SellHeroMaterialNetDlg(ref string obj)
    {
        SellHeroMaterialResult = JsonConvert.DeserializeObject<SellHeroMaterialResultParameter>(obj);
        bHeroMaterialSellReceive = true;
    }


    void ItemSellReceive()
    {
    }

    /// <summary>
    /// Handles a crafting reply. The left panel always closes. On success MakeSuccess waits 2
    /// seconds before the effects are destroyed and the grids are rebuilt; on error the effects are
    /// destroyed at once.
    /// </summary>
    void ItemMakeReceive()
    {
        if (bItemMakeReceive)
        {
            bItemMakeReceive = false;
            CloseLeftPop();
            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.RemoveAllPops();
                StartCoroutine(MakeSuccess(2));

            }
            else
            {
                UnityEngine.Object.Destroy(BlackSmithEffect);
                UnityEngine.Object.Destroy(BlackSmithEffectBack);
            }
        }
    }
    /// <summary>
    /// Children are destroyed from the last index down. Items and craft materials are replaced by
    /// the server's updated lists, and the hero material grid is rebuilt from its current list. The
    /// open flags are set so a later tab switch does not build a second copy. Then the result popup
    /// opens, the crafted item is announced on chat, and mission notices show.
    /// </summary>
    IEnumerator MakeSuccess(float sec)
    {
        yield return new WaitForSeconds(sec);
        UnityEngine.Object.Destroy(BlackSmithEffect);
        UnityEngine.Object.Destroy(BlackSmithEffectBack);
        for (int i = MakePlanGrid.transform.childCount; i > 0; i--)
        {
            NGUITools.Destroy(MakePlanGrid.transform.GetChild(i - 1).gameObject);
        }
        for (int i = MaterialListGrid.transform.childCount; i > 0; i--)
        {
            NGUITools.Destroy(MaterialListGrid.transform.GetChild(i - 1).gameObject);
        }
        for (int i = HeroMaterialListGrid.transform.childCount; i > 0; i--)
        {
            NGUITools.Destroy(HeroMaterialListGrid.transform.GetChild(i - 1).gameObject);
        }
        _uiController.GetEnterLobby.items = CommitEquipCraftingResult.updateEquipList;
        _uiController.GetEnterLobby.CraftMaterialList = CommitEquipCraftingResult.updateMaterialList;
        SetMakeIcons();
        openMakeIcon = true;
        SetMaterialIcons();
        openMaterialIcon = true;
        SetHeroMaterialIcons();

        OpenRightPop();
        PopupManager.instance.MakeItemPopup(PopupType.MAKEITEMSUCCESS, "aa", null, CloseRightPop, CloseRightPop, CommitEquipCraftingResult.resultEquipIdx);

        NetworkCS.ChatServer.BroadCastGetEquipByCrafting(CommitEquipCraftingResult.resultEquipIdx);

        ManagerCS.instance.MissionNoticePopup();

    }
    /// <summary>
    /// Applies a material sale. A remaining count of 0 removes the entry and its icon; otherwise
    /// the entry's count and the icon label are updated. The label shows entries against a fixed
    /// 99, and the grid repositions on its next update. Replies with an error leave everything
    /// unchanged.
    /// </summary>
    void MaterialSellReceive()
	{
		if (bMaterialSellReceive)
		{
			bMaterialSellReceive = false;
            if (NetworkCS.CheckNetworkError())
            {
                CloseRightPop();
                PopupManager.instance.RemoveAllPops();
                // The data entry is matched by lastSelectedItem and the icon by OpenedIcon's uidx;
                // both are the sold material's manidx.
                if (SellMaterialItemResult.updated.cnt == 0)
                {
                    _uiController.GetEnterLobby.CraftMaterialList.Remove(_uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx == lastSelectedItem));
                    for (int i = 0; i < MaterialListGrid.transform.childCount; i++)
                    {
                        if (MaterialListGrid.transform.GetChild(i).GetComponent<IconManage>().uidx == OpenedIcon.GetComponent<IconManage>().uidx)
                        {
                            NGUITools.Destroy(MaterialListGrid.transform.GetChild(i).gameObject);
                            break;
                        }
                    }
                }
                else
                {
                    _uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx == lastSelectedItem).cnt = SellMaterialItemResult.updated.cnt;
                    OpenedIcon.GetComponent<IconManage>().ItemCount.text = SellMaterialItemResult.updated.cnt.ToString();
                }

                SquadListLabel.text = _uiController.GetEnterLobby.CraftMaterialList.Count + "/99";
                MaterialListGrid.repositionNow = true;
            }
		}
	}
    /// <summary>
    /// Hero material version of MaterialSellReceive: a count of 0 removes the entry and icon,
    /// anything else updates the count, and the label shows entries against 99.
    /// </summary>
    void HeroMaterialSellReceive()
    {
        if (bHeroMaterialSellReceive)
        {
            bHeroMaterialSellReceive = false;
            if (NetworkCS.CheckNetworkError())
            {
                CloseRightPop();
                PopupManager.instance.RemoveAllPops();
                if (SellHeroMaterialResult.updated.cnt == 0)
                {
                    _uiController.GetEnterLobby.heroMaterialList.Remove(_uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == lastSelectedItem));
                    for (int i = 0; i < HeroMaterialListGrid.transform.childCount; i++)
                    {
                        if (HeroMaterialListGrid.transform.GetChild(i).GetComponent<IconManage>().uidx == OpenedIcon.GetComponent<IconManage>().uidx)
                        {
                            NGUITools.Destroy(HeroMaterialListGrid.transform.GetChild(i).gameObject);
                            break;
                        }
                    }
                }
                else
                {
                    _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == lastSelectedItem).cnt = SellHeroMaterialResult.updated.cnt;
                    OpenedIcon.GetComponent<IconManage>().ItemCount.text = SellHeroMaterialResult.updated.cnt.ToString();
                }
                SquadListLabel.text = _uiController.GetEnterLobby.heroMaterialList.Count + "/99";
                HeroMaterialListGrid.repositionNow = true;
            }
        }
    }


    /// <summary>
    /// Skill icon tap for the leader (slotidx 1). The icon's name is 1 for primary, 2 for secondary
    /// and 3 for the passive, and a skill id of 0 shows nothing. For 1 and 2 the popup shows name,
    /// description and cooldown. The cooldown text is blank for the secondary skill or when the
    /// cooldown is 0.
    /// </summary>
    public void SkillBtn()
    {
        int _id = int.Parse(UIEventTrigger.current.name);

        int _hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find(row2 => row2.slotidx == 1).hsidx).idx;

        if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillprimary == 0 && _id == 1)
        {
            return;
        }
        else if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillsecondary == 0 && _id == 2)
        {
            return;
        }
        else if (_id == 3)
        {
            SkillThirdDesc _skillDesc = null;
            SkillThirdExplainDesc _skillOption = null;
            // The passive is looked up from the matching hero in GetEnterLobby.heroes; the popup
            // shows only when the table finds it.
            if (TableManagerCS.instance.SkillThirdTable.Find(_uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find(row2 => row2.slotidx == 1).hsidx).PassiveSkillID, ref _skillDesc, ref _skillOption))
            {
                string s_skilloption = _skillOption.explain;
                string s_skilldesc = _skillDesc.explain;

                PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, s_skilldesc, string.Empty, s_skilloption, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f, 0));
            }
        }
        else
        {

            SkillDesc _skillDesc = null;
            SkillOptionDesc _skillOption = null;
            if (_id == 1)
            {
                TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillprimary, ref _skillDesc, ref _skillOption);
            }
            else if (_id == 2)
            {
                TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillsecondary, ref _skillDesc, ref _skillOption);
            }

            string s_skilloption = _skillDesc.explain;
            string s_skilldesc = _skillDesc.skillname;
            string _skillcool = string.Format(SSLocalization.Get("Hero_Equip", 45), TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillcool);
            if (TableManagerCS.instance.HeroTable.FindHeroBase(_hero).skillcool == 0)
            {
                _skillcool = " ";
            }
            if (_id == 2)
            {
                _skillcool = " ";
            }

            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, s_skilldesc, _skillcool, s_skilloption, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f, 0));
        }
    }

    /// <summary>
    /// Expands hero storage on the Management tab or item storage on the Equip tab. It checks gems
    /// against the expand price first, then the cap, then opens the confirm popup whose OK sends
    /// the request. Other tabs do nothing.
    /// </summary>
    public void ExtandBtn()
    {
        if (bSellMode)
        {
            SellModeBtn();
        }
        if (_State == TeamManagementState.Management)
        {
            if (_uiController._FinaceObject._Finance.cash < GameConstraints.ExpandHeroCabinetGem)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia, null, new Vector3(), 3);
                return;
            }
            if (_uiController.GetHeroList.heroMaxCapacity >= GameConstraints.MaxHeroCabinets)
            {
                string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 46), GameConstraints.MaxHeroCabinets);
                PopupManager.instance.MakePopup(PopupType.OK, _tempString, null, null, new Vector3(), 3);
                return;
            }
            PopupManager.instance.MakeExtendHeroPopup(_uiController.GetHeroList.heroMaxCapacity, ExpandHero);
            return;
        }

        if (_State == TeamManagementState.Equip)
        {
            if (_uiController._FinaceObject._Finance.cash < GameConstraints.ExpandEquipCabinetGem)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia, null, new Vector3(), 3);
                return;
            }
            if (_uiController.GetEnterLobby.itemMaxCapacity >= GameConstraints.MaxEquipCabinets)
            {
                string _tempString = string.Format(SSLocalization.Get("Hero_Equip", 47), GameConstraints.MaxEquipCabinets);
                PopupManager.instance.MakePopup(PopupType.OK, _tempString, null, null, new Vector3(), 3);
                return;
            }
            PopupManager.instance.MakeExtendEquipPopup(_uiController.GetEnterLobby.itemMaxCapacity, ExpandEquip);
            return;
        }
    }

    void ExpandHero()
    {
        NetworkCS.instance.Connect(PacketType.ExpandHeroCabinetRequestParameter, null, ExpandHeroDlg);
    }
    void ExpandEquip()
    {
        NetworkCS.instance.Connect(PacketType.ExpandEquipCabinetRequestParameter, null, ExpandEquipDlg);
    }
    /// <summary>
    /// The reply's new capacity goes into MaxCount. The hero or equipment flag decides which
    /// capacity ExpandHeroUpdate or ExpandEquipUpdate sets.
    /// </summary>
    void ExpandHeroDlg(ref string p)
    {
        ExpandHeroCabinetResultParameter data = JsonConvert.DeserializeObject<ExpandHeroCabinetResultParameter>(p);
        MaxCount = data.curMaxCapacity;
        bExpandHero = true;
    }
    void ExpandEquipDlg(ref string p)
    {
        ExpandEquipCabinetResultParameter data = JsonConvert.DeserializeObject<ExpandEquipCabinetResultParameter>(p);
        MaxCount = data.curMaxCapacity;
        bExpandEquip = true;
    }

    void ExpandHeroUpdate()
    {
        if (bExpandHero)
        {
            bExpandHero = false;
            if (NetworkCS.CheckNetworkError())
            {
                _uiController.GetHeroList.heroMaxCapacity = MaxCount;
                SquadListLabel.text = _uiController.GetHeroList.heroes.Count + "/" + _uiController.GetHeroList.heroMaxCapacity;
            }
        }
    }
    void ExpandEquipUpdate()
    {
        if (bExpandEquip)
        {
            bExpandEquip = false;
            if (NetworkCS.CheckNetworkError())
            {
                _uiController.GetEnterLobby.itemMaxCapacity = MaxCount;
                SquadListLabel.text = _uiController.GetEnterLobby.items.Count + "/" + _uiController.GetEnterLobby.itemMaxCapacity;
            }
        }
        
    }
    /// <summary>
    /// Lock overlay tap: the overlay named 1 shows the level needed for three supports, and any
    /// other shows the level for four.
    /// </summary>
    public void SlotBlockBtn()
    {
        if (UIButton.current.name == "1")
        {
            PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("Hero_Equip", 26), TableManagerCS.instance.GetMinLvOfSupport(3)), null, null, new Vector3(), 3);
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("Hero_Equip", 26), TableManagerCS.instance.GetMinLvOfSupport(4)), null, null, new Vector3(), 3);
        }
    }
    /// <summary>
    /// Destroys every roster icon, going from the last child down so indices stay valid while the
    /// loop runs.
    /// </summary>
    public void InitHeroList()
    {
        for (int i = ManagementGrid.transform.childCount; i > 0; i--)
        {
            NGUITools.Destroy(ManagementGrid.transform.GetChild(i - 1).gameObject);
        }
    }
    /// <summary>
    /// Opens the lucky info panel after closing item and material popups, and replays its two slide
    /// tweens from the start.
    /// </summary>
    public void SelectLuckyInfo()
    {
        b_showLuckyInfo = true;
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i] != null)
            {
                if (PopupManager.CurrentPops[i]._PType == PopupType.MAKEITEM || PopupManager.CurrentPops[i]._PType == PopupType.ITEM || PopupManager.CurrentPops[i]._PType == PopupType.ITEM2
                    || PopupManager.CurrentPops[i]._PType == PopupType.ITEMSELL || PopupManager.CurrentPops[i]._PType == PopupType.MATERIALITEM || PopupManager.CurrentPops[i]._PType == PopupType.HEROMATERIALITEM)
                {
                    PopupManager.CurrentPops[i].PressCloseBtn();
                }
            }
        }
        PopupManager.instance.RemoveSmallPops();
        LuckyInfo.SetActive(true);
        LuckyInfo.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        LuckyInfo.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();
        LuckyInfo.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().PlayForward();
        LuckyInfo.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().PlayForward();
    }
    public void SelectCloseLuckyInfo()
    {
        b_showLuckyInfo = false;
        LuckyInfo.SetActive(false);
    }
    /// <summary>
    /// Fills the support slots automatically around the current leader, who is never moved. The
    /// best support-type hero goes to the last unlocked slot, and the remaining unlocked slots get
    /// the best of the other heroes by score. The team is then saved.
    /// </summary>
    public void AutoTeamSetting()
    {
        if (bSellMode)
        {
            SellModeBtn();
        }
        #region Check Condition
        // At least two heroes are needed; with one there is nothing to place.
        if (_uiController.GetHeroList.heroes.Count <= 1)
        {
            return;
        }
        #endregion
        List<HeroCompanion> ALLHeroList = new List<HeroCompanion>();
        List<HeroCompanion> SuuportHeroList = new List<HeroCompanion>();
        List<tempCalc> tempCalcList = new List<tempCalc>();
        int supportCount = TableManagerCS.instance.GetSupportCnt(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
        int leaderIndex = 0;
        int leaderIdx = 0;

        // Score weights: attack divided by 7, defence by 1 and HP by 30, each multiplied by the
        // hero's support passive rate. Example: attack 700, defence 100 and HP 3000, with every
        // rate 0.1, give 10 + 10 + 10 = 30.
        float atkDivide = 7;
        float defDivide = 1;
        float hpDivide = 30;

        // Heroes sharing the leader's idx are skipped. Support-type heroes of at least the
        // leader's grade are the candidates for the last unlocked slot.
        int _Grade = TableManagerCS.instance.HeroTable.GetGrade(_uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx).idx);
        foreach (HeroCompanion hero in _uiController.GetHeroList.heroes)
        {
            if (hero.idx == _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx).idx)
            {
                continue;
            }
            if (TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx).HEROTYPE == HeroCombatRoleType.sup && TableManagerCS.instance.HeroTable.GetGrade(hero.idx) >= _Grade)
            {
                SuuportHeroList.Add(hero);
            }
        }
        foreach (HeroCompanion hero in SuuportHeroList)
        {
            CombatUnitAbilities _CompleteAbility = new CombatUnitAbilities();
            CombatUnitAbilities _HeroAbility = new CombatUnitAbilities();
            CombatUnitAbilities _ArenaAbility = new CombatUnitAbilities();
            CombatUnitAbilities _GuildAbility = new CombatUnitAbilities();
            SupportPassiveBuff _SprPassBuff = new SupportPassiveBuff();
            TableManagerCS.instance.HeroTable.GetAbility(hero, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, _CompleteAbility, _HeroAbility, _ArenaAbility, _uiController.GetEnterLobby.runes, _GuildAbility, _SprPassBuff, 0); // HERO LIST
            SupportPassiveBuff _tempSprBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(hero.idx);
            float _sumOfCalc = (_CompleteAbility.atkPW + _HeroAbility.atkPW) / atkDivide * _tempSprBuff.IncRateAtkPow +
                         (_CompleteAbility.defPW + _HeroAbility.defPW) / defDivide * _tempSprBuff.IncRateDefPow +
                         (_CompleteAbility.maxHp + _HeroAbility.maxHp) / hpDivide * _tempSprBuff.IncRateMaxHP;

            tempCalc _temp = new tempCalc();
            _temp.calclong = hero.manidx;
            _temp.calcsum = _sumOfCalc;
            _temp.calcint = hero.idx;

            tempCalcList.Add(_temp);
        }

        // Sorted by score, highest first; equal scores compare as equal.
        tempCalcList.Sort(delegate(tempCalc x, tempCalc y) { return x.calcsum == y.calcsum ? 0 : x.calcsum < y.calcsum ? 1 : -1; });
        // The best support goes into slot supportCount, the last unlocked one: with 4 supports,
        // slot 4. leaderIndex 1 then keeps that slot out of the fill below, and leaderIdx keeps
        // that hero type out of the second list.
        if (tempCalcList.Count > 0)
        {
            leaderIndex = 1;
            leaderIdx = tempCalcList[0].calcint;
            _uiController.GetHeroList.teams[SelectedTeam].herolist[supportCount].hsidx = tempCalcList[0].calclong;
        }
        tempCalcList.Clear();
      
        // SuuportHeroList is not cleared, so this pass scores the earlier support candidates again
        // together with every non-support hero, apart from the leader's idx. The placed support's
        // idx is left out below when one was placed.
        foreach (HeroCompanion hero in _uiController.GetHeroList.heroes)
        {
            #region Check Condition
            if (hero.idx == _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist[0].hsidx).idx)
            {
                continue;
            }
            #endregion
            if (TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx).HEROTYPE != HeroCombatRoleType.sup)
            {
                SuuportHeroList.Add(hero);
            }
        }
        foreach (HeroCompanion hero in SuuportHeroList)
        {
            CombatUnitAbilities _CompleteAbility = new CombatUnitAbilities();
            CombatUnitAbilities _HeroAbility = new CombatUnitAbilities();
            CombatUnitAbilities _ArenaAbility = new CombatUnitAbilities();
            CombatUnitAbilities _GuildAbility = new CombatUnitAbilities();
            SupportPassiveBuff _SprPassBuff = new SupportPassiveBuff();
            TableManagerCS.instance.HeroTable.GetAbility(hero, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, _CompleteAbility, _HeroAbility, _ArenaAbility, _uiController.GetEnterLobby.runes, _GuildAbility, _SprPassBuff, 0);
            SupportPassiveBuff _tempSprBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(hero.idx);
            float _sumOfCalc = (_CompleteAbility.atkPW + _HeroAbility.atkPW) / atkDivide * _tempSprBuff.IncRateAtkPow +
                         (_CompleteAbility.defPW + _HeroAbility.defPW) / defDivide * _tempSprBuff.IncRateDefPow +
                         (_CompleteAbility.maxHp + _HeroAbility.maxHp) / hpDivide * _tempSprBuff.IncRateMaxHP;

            tempCalc _temp = new tempCalc();
            _temp.calclong = hero.manidx;
            _temp.calcsum = _sumOfCalc;
            _temp.calcint = hero.idx;
            if (leaderIndex == 1)
            {
                if (hero.idx != leaderIdx)
                {
                    tempCalcList.Add(_temp);
                }
            }
            else
            {
                tempCalcList.Add(_temp);
            }

            
        }

        tempCalcList.Sort(delegate(tempCalc x, tempCalc y) { return x.calcsum == y.calcsum ? 0 : x.calcsum < y.calcsum ? 1 : -1; });

        // Later entries sharing an idx are removed, so each hero type appears once with its best
        // score.
        for (int j = 0; j < tempCalcList.Count; j++)
        {
            for (int i = tempCalcList.Count - 1; i > j; i--)
            {
                if (tempCalcList[j].calcint == tempCalcList[i].calcint)
                {
                    tempCalcList.RemoveAt(i);
                }
            }
        }

        // Fills slots 1 to supportCount - leaderIndex in score order and stops early when the
        // candidates run out. Example: 4 supports with one placed fills slots 1 to 3.
        for (int i = 0; i < supportCount - leaderIndex; i++)
        {
            if (tempCalcList.Count <= i)
            {
                break;
            }
            _uiController.GetHeroList.teams[SelectedTeam].herolist[i + 1].hsidx = tempCalcList[i].calclong;
        }
        SaveTeamSquad();
    }
    /// <summary>
    /// Sets the grid's sorting back to None one frame after a caller set it to Alphabetic.
    /// </summary>
    IEnumerator CoroutineGridSortingNone(UIGrid grid)
    {
        yield return null;
        grid.sorting = UIGrid.Sorting.None;
    }
    public void ResetSellMode()
    {
        if (bSellMode)
        {
            SellModeBtn();
        }
    }
    /// <summary>
    /// Toggles bulk-sell mode, and both ways empty SellList. Leaving hides the select and deselect
    /// marks on every roster icon; entering shows the deselect mark on each. The two sell button
    /// groups swap visibility.
    /// </summary>
    public void SellModeBtn()
    {
        if (bSellMode)
        {
            SellList.Clear();
            SellList = new List<long>();
            bSellMode = false;
            AllSellObj.SetActive(true);
            AllSellObj2.SetActive(false);
            for (int i = 0; i < HeroIconList.Count; i++)
            {
                HeroIconList[i].temp.transform.FindChild("select").gameObject.SetActive(false);
                HeroIconList[i].temp.transform.FindChild("Deselect").gameObject.SetActive(false);
            }
        }
        else
        {
            SellList.Clear();
            SellList = new List<long>();
            bSellMode = true;
            AllSellObj.SetActive(false);
            AllSellObj2.SetActive(true);
            for (int i = 0; i < HeroIconList.Count; i++)
            {
                HeroIconList[i].temp.transform.FindChild("Deselect").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Totals the sale: each hero's sell price plus the sell price of each nonzero wpn, amr and
    /// asr1 item. Example: a hero worth 500 with a wpn worth 200 adds 700. A different confirm text
    /// is used when gear is included, and an empty list only shows a notice.
    /// </summary>
    public void AllSellBtn()
    {
        if (SellList.Count == 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Hero_Equip", 84), null, null, new Vector3(), 3);
            return;
        }
        int _sellgold = 0;
        bool _isOverprice = false;
        for (int i = 0; i < SellList.Count; i++)
        {
            HeroCompanion _hero = SearchHSIdx(SellList[i]);
            if (_hero.amr != 0 || _hero.wpn != 0 || _hero.asr1 != 0)
            {
                _isOverprice = true;
                if (_hero.wpn != 0)
                {
                    _sellgold += TableManagerCS.instance.EquipItemTable.FindAbility(_hero.wpn).sellprice;
                }
                if (_hero.amr != 0)
                {
                    _sellgold += TableManagerCS.instance.EquipItemTable.FindAbility(_hero.amr).sellprice;
                }
                if (_hero.asr1 != 0)
                {
                    _sellgold += TableManagerCS.instance.EquipItemTable.FindAbility(_hero.asr1).sellprice;
                }
            }
            _sellgold += TableManagerCS.instance.HeroTable.GetSellPrice(_hero.idx);
        }
        string _tempString = string.Empty;
        if (_isOverprice)
        {
            _tempString = string.Format(SSLocalization.Get("Hero_Equip", 82), _sellgold);
        }
        else
        {
            _tempString = string.Format(SSLocalization.Get("Hero_Equip", 80), SellList.Count, _sellgold);
        }
        
        PopupManager.instance.MakePopup(PopupType.OKCLR, _tempString, AllSellBtnDlg, null, new Vector3(), 3);
    }
    void AllSellBtnDlg()
    {
        List<object> listObj = new List<object>();
        listObj.Add(SellList);
        NetworkCS.instance.Connect(PacketType.SellHeroRequestParameter, listObj, SellHeroDlg);
    }
    void SellHeroDlg(ref string p)
    {
        SellHeroResult = JsonConvert.DeserializeObject<SellHeroResultParameter>(p);
        bSellHero = true;
    }
    /// <summary>
    /// For each erased manidx, removes the matching roster icons, scanning backwards so removals do
    /// not skip entries, and removes the hero from the controller. It then updates the count label,
    /// empties SellList and shows the gold earned; that popup's OK leaves sell mode.
    /// </summary>
    void SellHeroUpdate()
    {
        if (bSellHero)
        {
            bSellHero = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                for (int i = 0; i < SellHeroResult.erasedheromanidxlist.Count; i++)
                {
                    long num = SellHeroResult.erasedheromanidxlist[i].value;
                    for (int j = HeroIconList.Count - 1; j >= 0; j--)
                    {
                        if (HeroIconList[j].uidx == num)
                        {
                            ManagementGrid.GetComponent<WrapContentCustom>().DestoryChild(HeroIconList[j].gameObject);
                            HeroIconList.Remove(HeroIconList[j]);
                        }
                    }
                    _uiController.RemoveHeros(num);
                }
                SquadListLabel.text = _uiController.GetHeroList.heroes.Count + "/" + _uiController.GetHeroList.heroMaxCapacity;
                SellList.Clear();
                SellList = new List<long>();
                PopupManager.instance.RemoveAllPops();
                PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("Hero_Equip", 81), SellHeroResult.incomeGold), SellModeBtn, null, new Vector3(), 3);
            }
        }
    }
    /// <summary>
    /// Sets the tab without the popup and panel reset that SetTeamState does; Management also lays
    /// out the roster.
    /// </summary>
    public void SetStateManage()
    {
        _State = TeamManagementState.Management;
        RepositionIcon();
    }
    /// <summary>
    /// Sets the Material tab directly, without building its grid or closing popups.
    /// </summary>
    public void SetStateMaterial()
    {
        _State = TeamManagementState.Material;
    }

    /// <summary>
    /// Score record for AutoTeamSetting: calcsum is the score, calclong the hero's manidx and
    /// calcint its table idx, used for the duplicate check.
    /// </summary>
    public class tempCalc
    {
        public float calcsum;
        public long calclong;
        public int calcint;
    }
 }
