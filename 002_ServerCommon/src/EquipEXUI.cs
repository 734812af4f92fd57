/*
 * Runs the hero equipment screen: it builds the equipped-slot and rune-slot icons, fills three
 * inventory grids from lobby data (equipment in EquipGrid[0], unslotted runes in EquipGrid[1],
 * jewels in EquipGrid[2]) and opens item popups when a filled slot is tapped. Awake must run first
 * because it allocates EquipItem and finds the UIController that every later step reads. Start
 * calls InitItemList, which picks the hero through SelectHero; only after that does Start build
 * the hero model from SelectedHero. SelectHero loads the hero's items and runes and then rebuilds
 * the rune grid from runes not sitting in any rune slot. The team-buff state comes from matching
 * the active team's hero bases against the registered buff hero lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using UnityEngine;

public partial class EquipEXUI : MonoBehaviour
{
	/// <summary>
	/// Slot icons in EquipIconPos order, so index 0 is the weapon, 1 the armor and 2 the accessory;
	/// OpenSaveEquipmentPopup searches it by uidx.
	/// </summary>
	private List<IconManage> EquipIcon = new List<IconManage>();
	/// <summary>
	/// Holds both the equipment icons and the jewel icons created in InitItemList, in that order.
	/// </summary>
	public List<IconManage> InvenIconList = new List<IconManage>();

	private List<IconManage> SelectedItem = new List<IconManage>();

	[HideInInspector]
	public UIController _uiController;

	public CharModelViewUI ModelView;

	public long SelectedHero;

	public List<UIGrid> EquipGrid;

	public GameObject[] EquipIconPos;

	public UIToggle[] TabToggleBtn;

	public EquipMenu SelectedTab;

	private EquipSlot SelectedSlot = EquipSlot.Weapon;

	private bool BatchMode;

	public Transform RightPanel;

	public Transform RightTab;

	public GameObject LeftBack;

	public GameObject RightBack;

	public List<UISprite> IconBlock;

	private EquipResultParameter EquipResultdata;

	private SellItemResultParameter SellItemResultData;

	private bool bItemSellReceive;

	private bool bBatchSellReceive;

	private bool bEquipItemReceive;

	public UILabel EquipTypeLabel;

	public UILabel EquipListLabel;

	public HeroCompanion HeroData;

	/// <summary>
	/// Three entries indexed like the slot buttons (0 weapon, 1 armor, 2 accessory); a null entry
	/// or idx 0 is treated as an empty slot.
	/// </summary>
	public EquipItemContext[] EquipItem;

	private UnEquipResultParameter UnEquipData;

	private bool bUnEquipResultReceive;

	private AwakeningEquip_UnEquipResultParameter AwakeningEquip_UnEquip;

	private bool bAwakeningEquip_UnEquipReceive;

	private SellEquippedItemResultParameter SellEquippedData;

	private bool bSellEquippedItemReceive;

	public GameObject SortArrow;

	public Transform LeftBtnTrans;

	public Transform RightBtnTrans;

	private bool bExpandEquip;

	private int MaxCount;

	public GameObject[] RuneIconPos;

	private bool bExpandRune;

	private bool bRuneList;

	private bool bRuneSlotSelectMode;

	private bool bEquipRune;

	private bool bUnEquipRune;

	private bool bChangeRune;

	private bool bRuneSellReceive;

	private string[] EquipRuneMainOpt = new string[3];

	/// <summary>
	/// Fixed at three entries and filled by index from RuneIconPos, so RuneIconPos must not have
	/// more than three positions.
	/// </summary>
	private IconManage[] EquipRuneIcon = new IconManage[3];

	private ServerCommon.Runes.RuneSlotDesc tmpRuneSlot = new ServerCommon.Runes.RuneSlotDesc();

	public GameObject[] RuneSlotArrow = new GameObject[3];

	private bool[] bRuneSlotArrow = new bool[3];

	private int SelectedRuneSlot;

	private ServerCommon.Runes.EquipRuneResultParameter EquipRuneResultData;

	private ServerCommon.Runes.UnEquipRuneResultParameter UnEquipRuneResultData;

	private ServerCommon.Runes.RuneArticle RightRuneArticle = new ServerCommon.Runes.RuneArticle();

	private ServerCommon.Runes.RuneArticle LeftRuneArticle = new ServerCommon.Runes.RuneArticle();

	private ServerCommon.Runes.SellRuneResultParameter SellRuneResultData;

	private ServerCommon.Runes.ExpandRuneCabinetResultParameter ExpandRuneCabinetResultData;

	private bool bMaterialSellReceive;

	private SellMaterialItemResultParameter SellMaterialItemResult;

	private CommitEquipCraftingResultParameter CommitEquipCraftingResult;

	private bool bItemMakeReceive;

	private GameObject BlackSmithEffect;

	private GameObject BlackSmithEffectBack;

	public GameObject TabObject;

	public GameObject AbilityTarget;

	public UIButton DetailBtn;

	public List<GameObject> SortListObj;

	public UIButton SortKindBtn;

	/// <summary>
	/// Seeded in InitItemList with three sort kinds, in the order WEAPON, GRADE, AMETHYST.
	/// </summary>
	private List<SortKind> TabSortState;

	private List<bool> bSortUpToDownState;

	public UILabel SortBtnText;

	private int BaseAtkPow;

	private int BaseDefPow;

	private int BaseMaxHp;

	private bool bSortListActiveNow;

	private ServerCommon.Jewels.Jewel_SellResultParameter Jewel_SellResult;

	private bool bSelectJewelSellReceive;

	private bool bBatchJewelSellReceive;

	private int JewelMaxCapacity;

	private bool bExpandJewelUpdate;

	private bool bTutosw;

	/// <summary>
	/// Prefab for the equipped-slot and rune-slot icons; the inventory grids use
	/// ManagerCS.instance.IconItem instead.
	/// </summary>
	private GameObject _IconE;

	/// <summary>
	/// OpenSaveEquipmentPopup presses this popup's center button one frame after clicking the
	/// inventory icon that opens it.
	/// </summary>
	private Popup SaveEquipmentInfoPopup_Inventory;

	/// <summary>
	/// Set by the slot buttons only for grade 7 and above; OpenSaveEquipmentPopup presses its
	/// center button.
	/// </summary>
	private Popup SaveEquipmentInfoPopup_Equipment;

	[HideInInspector]
	public GameObject InventoryIcon;

	/// <summary>
	/// The icon object of the tapped equipped slot, or null when the tap found the slot empty or
	/// batch mode on.
	/// </summary>
	[HideInInspector]
	public GameObject EquipmentIcon;

	private AwakeningEquip_ChangeEffectResultParameter EquipItemChangeResult;

	private bool bEquipItemChange;

	public long BeforeEquipItemManIdx;

	private int BeforeEquipItemIdx;

	private int NewEquipItemIdx;

	private AwakeningEquip_ChangeEffectConfirmResultParameter EquipItemChangeConfirmResult;

	private bool bEquipItemChangeConfirm;

	private Popup AwakenEquipItemPopup;

	/// <summary>
	/// Rebuilt by SetCurrTeamHeroBase with one hero base per match between a hero and an
	/// active-team slot.
	/// </summary>
	public List<ServerCommon.DataTables.HeroBases> list_CurTeamHeroBases = new List<ServerCommon.DataTables.HeroBases>();

	/// <summary>
	/// A uidx of -1 means that no registered team buff matched the current team.
	/// </summary>
	public ServerCommon.DataTables.TeamBuffInfo cCurHeroBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();

	private void Awake()
	{
		// Allocated here so the slot buttons can index 0 to 2 safely before any hero is selected.
		EquipItem = new EquipItemContext[3];
		// Requires a scene object named "UIObject" that carries a UIController.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_IconE = Resmanager.Load("UI/Icon/IconE", "prefab") as GameObject;
	}

	private void Start()
	{
		InitItemList();
		// SelectedHero is only valid here because InitItemList has already run SelectHero.
		HeroCompanion heroCompanion = _uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == SelectedHero);
		ModelView.MakeSimpleModel(heroCompanion.idx, heroCompanion.costidx, heroCompanion.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
		for (int i = 0; i < TabToggleBtn.Length; i++)
		{
			TabToggleBtn[i].onChange.Add(new EventDelegate(SelectTabBtn));
		}
		SetDisplay();
		// Without a saved equipment selection the remembered starting tab opens; otherwise the
		// coroutine picks the tab itself.
		if (!_uiController.bSaveEquipment)
		{
			TabToggleBtn[(int)_uiController.EquipExStartingTab].value = true;
		}
		else
		{
			StartCoroutine(OpenSaveEquipmentPopup());
		}
		// Resets the starting tab after use, so the next opening defaults to the equip tab unless
		// something sets it again.
		_uiController.EquipExStartingTab = EquipMenu.EQUIP;
		// Runs as a coroutine because SetBackBtn waits one frame before rewiring the back button.
		StartCoroutine(SetBackBtn());
	}

	private void InitItemList()
	{
		TabSortState = new List<SortKind>();
		TabSortState.Add(SortKind.WEAPON);
		TabSortState.Add(SortKind.GRADE);
		TabSortState.Add(SortKind.AMETHYST);
		GameObject gameObject = null;
		for (int i = 0; i < EquipIconPos.Length; i++)
		{
			gameObject = NGUITools.AddChild(EquipIconPos[i], _IconE);
			gameObject.name = "icon";
			gameObject.GetComponent<IconManage>()._Equip = this;
			// Only the first three positions get click handlers; any extra position gets an icon
			// that does nothing when tapped.
			switch (i)
			{
			case 0:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(WeaponBtn));
				break;
			case 1:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(ArmorBtn));
				break;
			case 2:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(Acc1Btn));
				break;
			}
			EquipIcon.Add(gameObject.GetComponent<IconManage>());
		}
		for (int j = 0; j < RuneIconPos.Length; j++)
		{
			gameObject = NGUITools.AddChild(RuneIconPos[j], _IconE);
			EquipRuneIcon[j] = gameObject.GetComponent<IconManage>();
			switch (j)
			{
			case 0:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(RuneSlot1Btn));
				break;
			case 1:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(RuneSlot2Btn));
				break;
			case 2:
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(RuneSlot3Btn));
				break;
			}
		}
		InitListGridSort();
		// A detail entry with CurrentSelectUIdx 0 falls back to the same hero as a normal entry:
		// the one in slot 1 of the active team.
		if (_uiController.bDetailEntryEquip)
		{
			if (_uiController.CurrentSelectUIdx == 0)
			{
				// Assumes that the active team exists and has a slot with slotidx 1; both Find
				// calls return null otherwise.
				long hsIdx = _uiController.GetHeroList.teams.Find((TeamSquadParameter row) => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find((TeamSquadParameter.TeamNode row) => row.slotidx == 1).hsidx;
				SelectHero(hsIdx);
			}
			else
			{
				SelectHero(_uiController.CurrentSelectUIdx);
			}
		}
		else
		{
			long hsIdx2 = _uiController.GetHeroList.teams.Find((TeamSquadParameter row) => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find((TeamSquadParameter.TeamNode row) => row.slotidx == 1).hsidx;
			SelectHero(hsIdx2);
			// LastSelectedIconUidx is only updated on a normal entry, not on a detail entry.
			_uiController.LastSelectedIconUidx = hsIdx2;
		}
		EquipItemContext equipItemContext = null;
		IconManage iconManage = null;
		for (int k = 0; k < _uiController.GetEnterLobby.items.Count; k++)
		{
			gameObject = NGUITools.AddChild(EquipGrid[0].gameObject, ManagerCS.instance.IconItem);
			equipItemContext = _uiController.GetEnterLobby.items[k];
			iconManage = gameObject.GetComponent<IconManage>();
			InvenIconList.Add(iconManage);
			// Each icon records the hero that was selected when it was created.
			iconManage.SelectHerouidx = SelectedHero;
			iconManage.uidx = equipItemContext.manidx;
			iconManage.uidxstring = equipItemContext.manidx.ToString();
			iconManage.SetEquipIcon(equipItemContext, 0.55f);
			iconManage.SetLock(equipItemContext.tlock);
			gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectEquipIcon));
			// Only the first lobby item listed in the tutorial's addEquipItemList is tagged, and
			// only while the Equip tutorial is active. Example: if items 4 and 7 both match, item
			// 4 is tagged, bTutosw turns true and item 7 is skipped.
			if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.Equip || bTutosw || TutorialManager.instance.StartEquipTutorial.addEquipItemList.Find((EquipItemContext row) => row.manidx == _uiController.GetEnterLobby.items[k].manidx) == null)
			{
				continue;
			}
			gameObject.tag = "TUTORIAL";
			gameObject.AddComponent<TutorialObject>();
			gameObject.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Trigger;
			gameObject.GetComponent<TutorialObject>().idx = "itembtn";
			gameObject.GetComponent<TutorialObject>().isAnchor = true;
			bTutosw = true;
		}
		ServerCommon.Jewels.JewelPrime jewelPrime = null;
		// Jewel icons go to EquipGrid[2] and are routed to SelectJewelIcon instead of
		// SelectEquipIcon.
		for (int l = 0; l < _uiController.GetEnterLobby.jewellist.Count; l++)
		{
			gameObject = NGUITools.AddChild(EquipGrid[2].gameObject, ManagerCS.instance.IconItem);
			jewelPrime = _uiController.GetEnterLobby.jewellist[l];
			iconManage = gameObject.GetComponent<IconManage>();
			InvenIconList.Add(iconManage);
			iconManage.SelectHerouidx = SelectedHero;
			iconManage.uidx = jewelPrime.manidx;
			iconManage.uidxstring = jewelPrime.manidx.ToString();
			iconManage.SetJewelIcon(jewelPrime, 0.55f);
			iconManage.SetLock(jewelPrime.tlock);
			gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectJewelIcon));
		}
		// Order matters: CheckTeamBuff reads list_CurTeamHeroBases, which SetCurrTeamHeroBase
		// fills just before.
		SetCurrTeamHeroBase();
		CheckTeamBuff();
		SetHeroAbility();
	}

	private void InitRuneGrid()
	{
		// Walks the children from the last to the first so that removing one never shifts the
		// index of a child still to visit.
		for (int num = EquipGrid[1].transform.childCount - 1; num >= 0; num--)
		{
			NGUITools.Destroy(EquipGrid[1].transform.GetChild(num).gameObject);
		}
		GameObject gameObject = null;
		ServerCommon.Runes.RuneArticle wardrobeRune = null;
		ServerCommon.Runes.RunePrimeDesc runePrimeDesc = null;
		IconManage iconManage = null;
		for (int i = 0; i < _uiController.GetEnterLobby.runes.Count; i++)
		{
			wardrobeRune = _uiController.GetEnterLobby.runes[i];
			runePrimeDesc = wardrobeRune.primeInfo;
			// A nonzero equip_runeslot_manidx means the rune sits in a slot, so it gets no icon in
			// the inventory grid.
			if (runePrimeDesc.equip_runeslot_manidx != 0L)
			{
				continue;
			}
			gameObject = NGUITools.AddChild(EquipGrid[1].gameObject, ManagerCS.instance.IconItem);
			gameObject.transform.localScale = Vector3.one;
			iconManage = gameObject.GetComponent<IconManage>();
			// Uses HeroData.idx, so HeroData must already point to the selected hero, as
			// SelectHero ensures.
			iconManage.SetRuneIconInfo(wardrobeRune, HeroData.idx, true);
			iconManage.SetLock(runePrimeDesc.tlock);
			gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectRuneIcon));
			// Shows the "new" marker for runes whose uidx is listed in nRuneList.
			if (_uiController.nRuneList.Count > 0 && _uiController.nRuneList.Contains(gameObject.GetComponent<IconManage>().uidx))
			{
				gameObject.transform.Find("back/newicon").gameObject.SetActive(true);
			}
		}
		// Rebuilding the rune grid always leaves batch mode, showing the batchsell button and
		// hiding the basic one.
		BatchMode = false;
		RightBtnTrans.FindChild("batchsell").gameObject.SetActive(!BatchMode);
		RightBtnTrans.FindChild("basic").gameObject.SetActive(BatchMode);
	}

	/// <summary>
	/// Hides both side panels, clears every popup and refreshes the squad list count.
	/// </summary>
	private void SetDisplay()
	{
		LeftBack.SetActive(false);
		RightBackHandle(false);
		PopupManager.instance.RemoveAllPops();
		SetSquadListCount();
	}

	private bool CheckRuneCount()
	{
		// Fails when the rune count has reached capacity. Example: with runeMaxCapacity 100, 99
		// runes pass and 100 runes show the message and return false.
		if (ManagerCS.instance.GetRuneInventoryCount() >= _uiController.GetEnterLobby.runeMaxCapacity)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 332), null, null, default(Vector3));
			return false;
		}
		return true;
	}

	private IEnumerator OpenSaveEquipmentPopup()
	{
		SaveEquipmentInfo save = _uiController.SaveEquipment;
		// An EquipManidx of 0 means no selection was saved, so only the remembered tab is opened.
		if (save.EquipManidx == 0L)
		{
			TabToggleBtn[(int)_uiController.EquipExStartingTab].value = true;
		}
		else
		{
			// Switches to the first tab before replaying the saved click.
			TabToggleBtn[0].value = true;
			if (save.bIsEquip)
			{
				for (int i = 0; i < EquipIcon.Count; i++)
				{
					if (EquipIcon[i].uidx == save.EquipManidx)
					{
						// Replays a tap on the matching slot icon, waits a frame for the popup to
						// appear, then presses its center button.
						EventDelegate.Execute(EquipIcon[i].GetComponent<UIEventTrigger>().onClick);
						yield return null;
						EventDelegate.Execute(SaveEquipmentInfoPopup_Equipment.CenterBtn.GetComponent<UIButton>().onClick);
						break;
					}
				}
			}
			else
			{
				List<Transform> equiplist = EquipGrid[0].GetChildList();
				for (int i = 0; i < equiplist.Count; i++)
				{
					if (equiplist[i].GetComponent<IconManage>().uidx == save.EquipManidx)
					{
						// UIEventTrigger.current is set around the call so that handlers which
						// read the current trigger see this icon, and it is cleared afterwards.
						UIEventTrigger.current = equiplist[i].GetComponent<UIEventTrigger>();
						EventDelegate.Execute(equiplist[i].GetComponent<UIEventTrigger>().onClick);
						UIEventTrigger.current = null;
						yield return null;
						EventDelegate.Execute(SaveEquipmentInfoPopup_Inventory.CenterBtn.GetComponent<UIButton>().onClick);
						break;
					}
				}
			}
		}
		// The saved selection is cleared whether or not a matching icon was found, so it is
		// replayed at most once.
		_uiController.SaveEquipment.bIsEquip = false;
		_uiController.SaveEquipment.EquipManidx = 0L;
	}

	private IEnumerator SetBackBtn()
	{
		// Waits one frame before replacing the top bar's back-button handlers.
		yield return null;
		// Clears every existing handler so that only SelectBackBtn runs.
		_uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		_uiController.bDetailEntryEquip = false;
		// Returning to team management keeps this hero selected there; any other previous screen
		// clears the selection.
		if (_uiController.PreState.Peek() != UIState.TeamManagement)
		{
			_uiController.LastSelectedIconUidx = 0L;
		}
		else
		{
			_uiController.LastSelectedIconUidx = SelectedHero;
			_uiController.DetailmanIdx = SelectedHero;
		}
		GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover2();
		// Restores the finance display before popping this UI.
		_uiController.PopUI();
	}

	private void SetCurrTeamHeroBase()
	{
		list_CurTeamHeroBases.Clear();
		for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			// Checks the first five team slots, so each team's herolist must have at least five
			// entries.
			for (int j = 0; j < 5; j++)
			{
				if (_uiController.GetHeroList.heroes[i].manidx == _uiController.GetHeroList.teams.Find((TeamSquadParameter row) => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[j].hsidx)
				{
					list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[i].idx));
				}
			}
		}
	}

	private void CheckTeamBuff()
	{
		// Starts from the -1 sentinel so that a team matching no registration reports no buff.
		ServerCommon.DataTables.TeamBuffInfo cCurHeroBuffInfo2 = new ServerCommon.DataTables.TeamBuffInfo();
		cCurHeroBuffInfo2.uidx = -1L;
		cCurHeroBuffInfo = cCurHeroBuffInfo2;
		List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc> tB_reglist = _uiController.GetEnterLobby.TB_reglist;
		for (int i = 0; i < tB_reglist.Count; i++)
		{
			// The first registration whose heroes are all in the team wins, and the rest are not
			// checked.
			if (SearchForHeroTeam(tB_reglist[i].heroidxlist))
			{
				cCurHeroBuffInfo = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffInfo(tB_reglist[i].heroidxlist);
				break;
			}
		}
	}

	private bool SearchForHeroTeam(List<int> _heroList)
	{
		// num2 counts the required ids, which are the positive entries, and num counts those found
		// among the team's bases.
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < _heroList.Count; i++)
		{
			if (_heroList[i] > 0)
			{
				num2++;
			}
		}
		// Only the first num2 entries are compared, so the positive ids are expected to come
		// before any zeros.
		for (int j = 0; j < num2; j++)
		{
			for (int k = 0; k < list_CurTeamHeroBases.Count; k++)
			{
				if (_heroList[j] == list_CurTeamHeroBases[k].uidx)
				{
					num++;
					break;
				}
			}
		}
		// Each required id is counted at most once, however many team members share its base.
		// Example: ids {3, 5, 0} give num2 = 2, and a team holding bases 3 and 5 gives num = 2,
		// which returns true.
		if (num == num2)
		{
			return true;
		}
		return false;
	}

	public void SelectHero(long manidx)
	{
		// The order matters: items and runes come first, and the rune grid is rebuilt last because
		// it reads HeroData.idx.
		SelectedHero = manidx;
		HeroData = _uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == SelectedHero);
		SetHeroItems(HeroData.wpn, HeroData.amr, HeroData.asr1, HeroData.sprt1, HeroData.sprt2);
		SetHeroRunes(HeroData.runeslots);
		InitRuneGrid();
	}

	public void WeaponBtn()
	{
		SortListHide();
		// An empty slot (null or idx 0) or batch mode opens nothing and clears EquipmentIcon.
		if (EquipItem[0] != null && EquipItem[0].idx != 0 && !BatchMode)
		{
			int awOptidx = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).awOptidx;
			// A positive awakening option index refreshes the discount info for the awakening
			// effect-change request.
			if (awOptidx > 0)
			{
				ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter, false);
			}
			SelectedSlot = EquipSlot.Weapon;
			EquipmentIcon = EquipIconPos[0].transform.FindChild("icon").gameObject;
			int grade = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).grade;
			// Grade 7 and above gets the awakening popup, which is kept for the saved-selection
			// replay; lower grades get the plain item popup, which unequips through UnEquipBtnDlg.
			if (grade >= 7)
			{
				SaveEquipmentInfoPopup_Equipment = PopupManager.instance.MakeItemAwakenPopup(PopupType.ITEM2, string.Empty, EquipItem[0], UpEquipAwakenBtnDlg, delegate
				{
					// The sell action closes both side panels and all popups, then asks for
					// confirmation using the item's name and sell price; confirming calls
					// SellMaterialBtnDlg.
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, JewelEquipRefreshDlg, PopupJewelEquip.EquipItemState.Equiped);
			}
			else
			{
				PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, UnEquipBtnDlg, delegate
				{
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					SortListHide();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[0].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, EquipItem[0], PopupItemSubType.EQUIPED);
			}
			// The left panel opens after either popup has been created.
			OpenLeftPop();
		}
		else
		{
			EquipmentIcon = null;
		}
	}

	/// <summary>
	/// Follows the same flow as WeaponBtn, using EquipItem[1], EquipIconPos[1] and the armor slot.
	/// </summary>
	public void ArmorBtn()
	{
		SortListHide();
		if (EquipItem[1] != null && EquipItem[1].idx != 0 && !BatchMode)
		{
			int awOptidx = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).awOptidx;
			if (awOptidx > 0)
			{
				ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter, false);
			}
			SelectedSlot = EquipSlot.Armor;
			EquipmentIcon = EquipIconPos[1].transform.FindChild("icon").gameObject;
			int grade = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).grade;
			if (grade >= 7)
			{
				SaveEquipmentInfoPopup_Equipment = PopupManager.instance.MakeItemAwakenPopup(PopupType.ITEM2, string.Empty, EquipItem[1], UpEquipAwakenBtnDlg, delegate
				{
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, JewelEquipRefreshDlg, PopupJewelEquip.EquipItemState.Equiped);
			}
			else
			{
				PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, UnEquipBtnDlg, delegate
				{
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					// Only the lower-grade popup's sell action hides the sort list again; the
					// awakening popup's sell action does not.
					SortListHide();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[1].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, EquipItem[1], PopupItemSubType.EQUIPED);
			}
			OpenLeftPop();
		}
		else
		{
			EquipmentIcon = null;
		}
	}

	/// <summary>
	/// Follows the same flow as WeaponBtn, using EquipItem[2], EquipIconPos[2] and the accessory
	/// slot.
	/// </summary>
	public void Acc1Btn()
	{
		SortListHide();
		if (EquipItem[2] != null && EquipItem[2].idx != 0 && !BatchMode)
		{
			int awOptidx = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).awOptidx;
			if (awOptidx > 0)
			{
				ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter, false);
			}
			SelectedSlot = EquipSlot.Accessary;
			EquipmentIcon = EquipIconPos[2].transform.FindChild("icon").gameObject;
			int grade = TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).grade;
			if (grade >= 7)
			{
				SaveEquipmentInfoPopup_Equipment = PopupManager.instance.MakeItemAwakenPopup(PopupType.ITEM2, string.Empty, EquipItem[2], UpEquipAwakenBtnDlg, delegate
				{
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, JewelEquipRefreshDlg, PopupJewelEquip.EquipItemState.Equiped);
			}
			else
			{
				PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, UnEquipBtnDlg, delegate
				{
					CloseRightPop();
					CloseLeftPop();
					PopupManager.instance.RemoveAllPops();
					SortListHide();
					string text = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[2].idx).sellprice);
					PopupManager.instance.MakePopup(PopupType.OKCLR, text, SellMaterialBtnDlg, CloseLeftPop, default(Vector3));
				}, CloseLeftPop, EquipItem[2], PopupItemSubType.EQUIPED);
			}
			OpenLeftPop();
		}
		else
		{
			EquipmentIcon = null;
		}
	}
}
