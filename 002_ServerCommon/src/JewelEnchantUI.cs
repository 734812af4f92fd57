/*
 * A Unity NGUI screen that lets the player enchant, compose or evolve jewels by picking one main
 * jewel and then up to a capped number of material jewels from a filtered, sorted icon list.
 * Picking and dropping icons fills or frees numbered slots under the active tab's grid, and
 * SlotSettingArr marks which slots are in use. The action buttons open confirmation popups whose
 * callbacks send a network request. The response callbacks only store the parsed result and raise
 * a flag. Update polls those flags and then drives a frame-stepped animation, shared through
 * iAniStep and bSlotEffectFinish, that writes the result into the lobby controller's jewel data
 * and rebuilds the list. LockBackButton holds back, top and input from each request until the
 * result is applied or the network check fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ServerCommon.DataTables;
using UnityEngine;
using ServerCommon;
using ServerCommon.Jewels;

public class JewelEnchantUI : MonoBehaviour
{
	/// <summary>
	/// Found in Awake; supplies the handed-over jewel, the jewel list, the back button and the add,
	/// remove and update calls that keep lobby jewel data in step with this screen.
	/// </summary>
	private UIController _uiController;

	/// <summary>
	/// The three panels; the active value picks the grid, list filter, slot reset and button
	/// routine used by every switch in this class.
	/// </summary>
	public enum eTabType
	{
		Enchant,
		Composition,
		Evolution
	}

	/// <summary>
	/// Set from the lobby in Awake and then by the tab toggle handlers, which change it only after
	/// SelectMainJewel has cleared the previous tab.
	/// </summary>
	private eTabType CurrentTabType;
	private SortKind CurrentSortType;
	/// <summary>
	/// Source data for InitJewelList; one icon is built per entry each time Init runs.
	/// </summary>
	private List<JewelPrime> JewelList = new List<JewelPrime>();
	/// <summary>
	/// One icon per jewel; JewelSort reorders it in place and consumed materials are removed from
	/// it after a successful request.
	/// </summary>
	private List<IconManage> JewelIconList = new List<IconManage>();
	private List<object> packet = new List<object>();
	/// <summary>
	/// Flipped by the direction button; SortJewelList uses it to choose how icons are renamed
	/// before the grid's alphabetic sort.
	/// </summary>
	private bool bIsAscending;
	/// <summary>
	/// Tracks whether the sort dropdown is open so CheckChatMode can return at once in the common
	/// case.
	/// </summary>
	private bool bSortListActiveNow;
	/// <summary>
	/// Target of the operation; while null, the next clicked icon becomes the main jewel instead of
	/// a material.
	/// </summary>
	private JewelPrime MainJewel;
	/// <summary>
	/// Materials in the order they were picked; the main jewel's icon is highlighted but never
	/// added here, so Count is the material count used for cost and button checks.
	/// </summary>
	private List<IconManage> SelectedJewelList = new List<IconManage>();
	/// <summary>
	/// Each result and flag pair is written by a network callback and read once by the matching
	/// ...ReceiveUpdate in Update, which clears the flag first.
	/// </summary>
	private Jewel_EnchantResultParameter EnchantResult;
	private bool bEnchantReceiveUpdate;
	private Jewel_CompositionResultParameter CompositionResult;
	private bool bCompositionReceiveUpdate;
	private Jewel_EvolutionResultParameter EvolutionResult;
	private bool bEvolutionReceiveUpdate;

	//Object
	public UIToggle EnchantTabBtn;
	public UIToggle CompositionTabBtn;
	public UIToggle EvolutionTabBtn;
	public UIGrid JewelListGrid;
	public GameObject SortListObj;
	public GameObject SortArrow;
	public UILabel SortBtnText;
	public IconManage EnchantMainJewel;
	public GameObject EnchantEmptySlot;
	public Transform EnchantGrid;
	public GameObject EnchantOptionGroup;
	public UILabel[] EnchantMainJewelOption;
	public UISlider EnchantProgressBar;
	public UILabel EnchantGaugeValue;
	public UILabel EnchantGrade;
	public UILabel EnchantCost;
	public UISprite EnchantCostType;
	public GameObject EnchantBtnMask;
	public GameObject[] EnchantSlotEffect;
	public JewelEnchantResult JewelEnchantResult;

	public IconManage CompositionMainJewel;
	public GameObject CompositionEmptySlot;
	public Transform CompositionGrid;
	public IconManage EvolutionMainJewel;
	public GameObject EvolutionEmptySlot;
	public Transform EvolutionGrid;

	public GameObject CompositionBtnMask;
	public GameObject EvolutionBtnMask;
	public UISprite EvolutionCostType;
	public UILabel EvoloutionCostValue;
	public GameObject[] CompositionSlotEffect;
	public GameObject[] EvolutionSlotEffect;

	private enum eUpgradeType
	{
		None,
		Composition,
		Evolution
	}

	/// <summary>
	/// Tells step 2 of UpgradeAnimationUpdate which stored result to apply; reset to None when that
	/// step finishes.
	/// </summary>
	private eUpgradeType UpgradeType;
	/// <summary>
	/// Step counter shared by the enchant and upgrade animations; each one sets it back to 0 when
	/// its last step runs.
	/// </summary>
	private int iAniStep = 0;
	/// <summary>
	/// Set by the slot effect coroutines once their waits end, and polled at animation step 1.
	/// </summary>
	private bool bSlotEffectFinish = false;
	private bool bEnchantAnimationUpdate;
	private bool bUpgradeAnimationUpdate;

	/// <summary>
	/// Active only while a request is outstanding, between LockBackButton(true) and
	/// LockBackButton(false).
	/// </summary>
	public GameObject HoldCollider;

	/// <summary>
	/// Caches the jewel and tab handed over by the lobby controller and turns that tab's toggle on.
	/// Init is not called here; the first tab toggle that reports on triggers it.
	/// </summary>
	public void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		MainJewel = _uiController.SelectedJewel;
		JewelList = _uiController.GetEnterLobby.jewellist;
		CurrentTabType = _uiController.JewelEnchantTabType;
		EnchantTabBtn.value = CurrentTabType == eTabType.Enchant;
		CompositionTabBtn.value = CurrentTabType == eTabType.Composition;
		EvolutionTabBtn.value = CurrentTabType == eTabType.Evolution;
		_uiController.EquipExStartingTab = EquipMenu.JEWEL;
	}

	/// <summary>
	/// setBackBtn waits one frame, then removes every onClick handler on the shared back button and
	/// installs SelectBackBtn. Back then closes small popups and pops this UI.
	/// </summary>
	public void Start()
	{
		StartCoroutine(setBackBtn());
		ManagerCS.instance.MissionNoticePopup();
	}

	IEnumerator setBackBtn()
	{
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		_uiController.PopUI();
	}

	/// <summary>
	/// Order matters: a receive routine that accepts a response sets its animation flag, so the
	/// matching animation runs step 0 in the same frame.
	/// </summary>
	public void Update()
	{
		CheckChatMode();
		EnchantReceiveUpdate();
		CompositionReceiveUpdate();
		EvolutionReceiveUpdate();
		EnchantAnimationUpdate();
		UpgradeAnimationUpdate();
	}

	/// <summary>
	/// Rebuilds the list and then the active tab's panel. On the enchant tab, a main jewel already
	/// at Jewel_MaxEnchantStep is dropped before the panel is built, because it cannot take more
	/// steps.
	/// </summary>
	private void Init()
	{
		InitJewelList();
		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				if (MainJewel != null && MainJewel.ent_st >= GameConstraints.Jewel_MaxEnchantStep)
				{
					MainJewel = null;
				}
				InitEnchantTab();
				break;
			case eTabType.Composition:
				InitCompositionTab();
				break;
			case eTabType.Evolution:
				InitEvolutionTab();
				break;

		}

		// Clearing this lets later tab switches run SelectMainJewel. As a result, the jewel handed
		// in by the lobby survives only the first Init, which comes from the first toggle that
		// reports on.
		bInitMainJewel = false;
	}

	/// <summary>
	/// Destroys the old icons and creates one per jewel from the shared IconItem prefab. It ends
	/// with an amethyst sort, so each Init resets the sort kind to amethyst.
	/// </summary>
	private void InitJewelList()
	{
		NGUITools.DestroyChildren(JewelListGrid.transform);
		JewelIconList.Clear();
		for (int i = 0; i < JewelList.Count; i++)
		{
			JewelPrime jeweldata = JewelList[i];
			GameObject tempItem = NGUITools.AddChild(JewelListGrid.gameObject, ManagerCS.instance.IconItem);
			IconManage Icon = tempItem.GetComponent<IconManage>();

			// Temporary name only; SortJewelList renames every icon to a number before the grid
			// repositions.
			tempItem.name = string.Format("{0}:0000", jeweldata.manidx);
			Icon.SetJewelIcon(jeweldata);
			Icon.SetLock(jeweldata.tlock);

			// Icon and jeweldata are declared inside the loop, so each click handler captures its
			// own pair. A click toggles between selecting and deselecting that icon.
			EventDelegate.Set(tempItem.GetComponent<UIEventTrigger>().onClick, () =>
			{
				if (!Icon.IsSelected)
					SelectIcon(Icon, jeweldata);
				else
					DeselectIcon(Icon);
			});

			JewelIconList.Add(Icon);
		}

		SortJewelList(SortKind.AMETHYST);
	}

	/// <summary>
	/// Routes a list click by tab. With no main jewel, the click sets the main jewel. Otherwise the
	/// icon joins SelectedJewelList and takes the first free numbered slot in the tab's grid. Each
	/// slot child is named "1", "2", … and holds an "Icon" and a "no_slot" placeholder.
	/// </summary>
	private void SelectIcon(IconManage _icon, JewelPrime _jewel)
	{
		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				// On the enchant tab, nothing can be picked once the material cap is hit or the
				// preview already reaches the maximum step. This also blocks picking a new main
				// jewel while materials are at the cap.
				if (SelectedJewelList.Count >= GameConstraints.JewelEnchantMaxCount || bMaxEnchant)
					return;

				if (MainJewel == null)
				{
					if (_jewel.ent_st >= GameConstraints.Jewel_MaxEnchantStep)
					{
						PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("heroEquip", 335));
						return;
					}
					_icon.SetSelectIcon(true);

					MainJewel = _jewel;
					// InitEnchantTab ends in ResetSlot, so choosing the main jewel clears any
					// earlier materials and recomputes the gauge.
					InitEnchantTab();
				}
				else
				{
					// Locked jewels (tlock of 1) cannot be consumed as enchant material; a popup
					// explains this and nothing changes.
					if(_jewel.tlock.Equals((short)1))
					{
						PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("heroEquip", 337));
						return;
					}
					_icon.SetSelectIcon(true);

					SelectedJewelList.Add(_icon);

					// Fills the lowest free slot index. Clicking the slot icon hides it, shows the
					// placeholder again and deselects the source list icon, so both views stay in
					// step.
					for (int j = 0; j < EnchantGrid.childCount; j++)
					{
						if (!SlotSettingArr[j])
						{
							SlotSettingArr[j] = true;
							IconManage GridIcon = EnchantGrid.FindChild(string.Format("{0}/Icon", j + 1)).GetComponent<IconManage>();
							GridIcon.gameObject.SetActive(true);
							GridIcon.SetJewelIcon(_jewel);
							GameObject SlotIcon = EnchantGrid.FindChild(string.Format("{0}/no_slot", j + 1)).gameObject;
							EventDelegate.Set(GridIcon.GetComponent<UIEventTrigger>().onClick, () =>
							{
								GridIcon.gameObject.SetActive(false);
								SlotIcon.SetActive(true);
								DeselectIcon(_icon);
							});
							SlotIcon.gameObject.SetActive(false);
							break;
						}
					}

					// Recomputes the experience, step and cost preview with the new material
					// included.
					SetExpGauge();
				}
				break;
			case eTabType.Composition:
				// Sets up the main slot directly rather than through InitCompositionTab, so the
				// slots are not reset. SortJewelList then narrows the list to jewels of the main
				// jewel's grade.
				if (MainJewel == null)
				{
					_icon.SetSelectIcon(true);

					MainJewel = _jewel;
					CompositionEmptySlot.SetActive(false);
					CompositionMainJewel.gameObject.SetActive(true);
					CompositionMainJewel.SetJewelIcon(MainJewel);
					JewelGradeInfo gradeInfo = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx);
					EvolutionCostType.spriteName = TableManagerCS.instance.FindIconName(((RewardType)gradeInfo.evolution_rtype));
					EvoloutionCostValue.text = string.Format("{0} {1}", gradeInfo.evolution_v1, SSLocalization.Get("heroEquip", 162));
					SortJewelList(CurrentSortType);
					CheckUpgradeBtn();
				}
				else
				{
					// The cap applies only to materials; there is no lock check here because
					// SortJewelList already hides locked icons on this tab.
					if (SelectedJewelList.Count >= GameConstraints.JewelUpgradeMaxCount)
						return;

					_icon.SetSelectIcon(true);

					SelectedJewelList.Add(_icon);

					for (int j = 0; j < CompositionGrid.childCount; j++)
					{
						if (!SlotSettingArr[j])
						{
							SlotSettingArr[j] = true;
							IconManage GridIcon = CompositionGrid.FindChild(string.Format("{0}/Icon", j + 1)).GetComponent<IconManage>();
							GridIcon.gameObject.SetActive(true);
							GridIcon.SetJewelIcon(_jewel);
							GameObject SlotIcon = CompositionGrid.FindChild(string.Format("{0}/no_slot", j + 1)).gameObject;
							EventDelegate.Set(GridIcon.GetComponent<UIEventTrigger>().onClick, () =>
							{
								GridIcon.gameObject.SetActive(false);
								SlotIcon.SetActive(true);
								DeselectIcon(_icon);
							});
							SlotIcon.gameObject.SetActive(false);
							break;
						}
					}

					CheckUpgradeBtn();
				}
				break;
			case eTabType.Evolution:
				// Unlike the other tabs, the cap is checked before the main-jewel branch as well.
				if (SelectedJewelList.Count >= GameConstraints.JewelUpgradeMaxCount)
					return;

				if (MainJewel == null)
				{
					_icon.SetSelectIcon(true);

					MainJewel = _jewel;
					// InitEvolutionTab clears the slots; the following sort limits the list to the
					// main jewel's group and grade.
					InitEvolutionTab();
					SortJewelList(CurrentSortType);
				}
				else
				{
					_icon.SetSelectIcon(true);

					SelectedJewelList.Add(_icon);

					for (int j = 0; j < EvolutionGrid.childCount; j++)
					{
						if (!SlotSettingArr[j])
						{
							SlotSettingArr[j] = true;
							IconManage GridIcon = EvolutionGrid.FindChild(string.Format("{0}/Icon", j + 1)).GetComponent<IconManage>();
							GridIcon.gameObject.SetActive(true);
							GridIcon.SetJewelIcon(_jewel);
							GameObject SlotIcon = EvolutionGrid.FindChild(string.Format("{0}/no_slot", j + 1)).gameObject;
							EventDelegate.Set(GridIcon.GetComponent<UIEventTrigger>().onClick, () =>
							{
								GridIcon.gameObject.SetActive(false);
								SlotIcon.SetActive(true);
								DeselectIcon(_icon);
							});
							SlotIcon.gameObject.SetActive(false);
							break;
						}
					}

					CheckUpgradeBtn();
				}
				break;
		}
	}

	/// <summary>
	/// Un-highlights the icon and removes it from the materials. The tab's main slot icon is then
	/// compared by uidx to tell a main jewel from a material. A matching material slot has its flag
	/// freed and its placeholder shown.
	/// </summary>
	private void DeselectIcon(IconManage _icon)
	{
		_icon.SetSelectIcon(false);
		SelectedJewelList.Remove(_icon);
		
		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				if (EnchantMainJewel.uidx.Equals(_icon.uidx))
				{
					// Dropping the enchant main jewel resets the whole panel, which also deselects
					// every material through ResetSlot.
					MainJewel = null;
					InitEnchantTab();
					SortJewelList(CurrentSortType);
				}
				else
				{
					IconManage GridIcon;
					for (int i = 0; i < EnchantGrid.childCount; i++)
					{
						GridIcon = EnchantGrid.FindChild(string.Format("{0}/Icon", i + 1)).GetComponent<IconManage>();
						if (GridIcon.uidx == _icon.uidx)
						{
							GridIcon.gameObject.SetActive(false);
							EnchantGrid.FindChild(string.Format("{0}/no_slot", i + 1)).gameObject.SetActive(true);
							SlotSettingArr[i] = false;
						}
					}
					SetExpGauge();
				}
				break;
			case eTabType.Composition:
				if (CompositionMainJewel.uidx.Equals(_icon.uidx))
				{
					// On this tab, removing the main jewel only empties the main slot; chosen
					// materials stay in their slots and the button mask is rechecked.
					MainJewel = null;
					CompositionEmptySlot.SetActive(true);
					CompositionMainJewel.gameObject.SetActive(false);
					SortJewelList(CurrentSortType);
					CheckUpgradeBtn();
				}
				else
				{
					IconManage GridIcon;
					for (int i = 0; i < CompositionGrid.childCount; i++)
					{
						GridIcon = CompositionGrid.FindChild(string.Format("{0}/Icon", i + 1)).GetComponent<IconManage>();
						if (GridIcon.uidx == _icon.uidx)
						{
							GridIcon.gameObject.SetActive(false);
							CompositionGrid.FindChild(string.Format("{0}/no_slot", i + 1)).gameObject.SetActive(true);
							SlotSettingArr[i] = false;
						}
					}
					// Resorting re-applies the grade filter, which on this tab may follow the last
					// remaining material.
					SortJewelList(CurrentSortType);
					CheckUpgradeBtn();
				}
				break;
			case eTabType.Evolution:
				if (EvolutionMainJewel.uidx.Equals(_icon.uidx))
				{
					MainJewel = null;
					InitEvolutionTab();
					SortJewelList(CurrentSortType);
				}
				else
				{
					IconManage GridIcon;
					for (int i = 0; i < EvolutionGrid.childCount; i++)
					{
						GridIcon = EvolutionGrid.FindChild(string.Format("{0}/Icon", i + 1)).GetComponent<IconManage>();
						if (GridIcon.uidx == _icon.uidx)
						{
							GridIcon.gameObject.SetActive(false);
							EvolutionGrid.FindChild(string.Format("{0}/no_slot", i + 1)).gameObject.SetActive(true);
							SlotSettingArr[i] = false;
						}
					}
					CheckUpgradeBtn();
				}
				break;
		}
	}

	/// <summary>
	/// One in-use flag per slot index, read and written in step with the grid children's Icon and
	/// no_slot visibility.
	/// </summary>
	private bool[] SlotSettingArr = new bool[5];

	/// <summary>
	/// Returns the current tab to a state with no materials: highlights off, list and flags
	/// cleared, every slot showing its placeholder. It then refreshes the gauge or the upgrade
	/// button mask.
	/// </summary>
	private void ResetSlot()
	{
		for (int i = 0; i < SelectedJewelList.Count; i++)
		{
			SelectedJewelList[i].SetSelectIcon(false);
		}
		SelectedJewelList.Clear();

		for (int i = 0; i < SlotSettingArr.Length; i++)
		{
			SlotSettingArr[i] = false;
		}

		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				for (int i = 0; i < EnchantGrid.childCount; i++)
				{
					EnchantGrid.GetChild(i).FindChild("Icon").gameObject.SetActive(false);
					EnchantGrid.GetChild(i).FindChild("no_slot").gameObject.SetActive(true);
				}
				SetExpGauge();
				break;
			case eTabType.Composition:
				for (int i = 0; i < CompositionGrid.childCount; i++)
				{
					CompositionGrid.GetChild(i).FindChild("Icon").gameObject.SetActive(false);
					CompositionGrid.GetChild(i).FindChild("no_slot").gameObject.SetActive(true);
				}
				CheckUpgradeBtn();
				break;
			case eTabType.Evolution:
				for (int i = 0; i < EvolutionGrid.childCount; i++)
				{
					EvolutionGrid.GetChild(i).FindChild("Icon").gameObject.SetActive(false);
					EvolutionGrid.GetChild(i).FindChild("no_slot").gameObject.SetActive(true);
				}
				CheckUpgradeBtn();
				break;
		}
	}

	/// <summary>
	/// Opens or closes the sort dropdown and keeps bSortListActiveNow in step with it.
	/// </summary>
	public void SelectWhatKindOfSort()
	{
		if (SortListObj.activeSelf)
		{
			SortListObj.SetActive(false);
			bSortListActiveNow = false;
		}
		else
		{
			SortListObj.gameObject.SetActive(true);
			bSortListActiveNow = true;
		}
	}

	/// <summary>
	/// Passing NONE keeps the current sort kind and only reverses the displayed order.
	/// </summary>
	public void SelectSortUpToDownBtn()
	{
		SortListHide();
		bIsAscending = !bIsAscending;

		SortArrow.transform.localRotation = new Quaternion(bIsAscending ? 180 : 0, 0, 0, 0);

		SortJewelList(SortKind.NONE);
	}

	private void SortListHide()
	{
		SortListObj.SetActive(false);
		bSortListActiveNow = false;
	}

	/// <summary>
	/// Sorts JewelIconList, applies the tab's visibility filter, then renames icons so the grid's
	/// alphabetic sort shows them in list order. The list can be shown forward or reversed.
	/// </summary>
	private void SortJewelList(SortKind _sortType)
	{
		if (_sortType != SortKind.NONE)
			CurrentSortType = _sortType;

		SortStateSetting(CurrentSortType);
		JewelSort();

		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				for (int i = 0; i < JewelIconList.Count; i++)
				{
					JewelIconList[i].gameObject.SetActive(true);
				}
				break;
			case eTabType.Composition:
				// The reference jewel is the main jewel, unless materials are picked; then the
				// last non-null material's jewel is used.
				JewelPrime temp = MainJewel;
				for (int i = 0; i < SelectedJewelList.Count; i++)
				{
					if(SelectedJewelList[i] != null)
						temp = SelectedJewelList[i].JewelItemInfo;
				}

				// With no reference jewel, only unlocked icons whose power is at least
				// Jewel_MaxEnchantStep are shown; with one, the grade must also match its base
				// info.
				if (temp == null)
				{
					for (int i = 0; i < JewelIconList.Count; i++)
					{
						JewelIconList[i].gameObject.SetActive(
							(!JewelIconList[i].JewelItemInfo.tlock.Equals((short)1)
							&& !(JewelIconList[i].power < GameConstraints.Jewel_MaxEnchantStep)) ? true : false);
					}
				}
				else
				{
					JewelBaseInfo temp2 = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(temp.jidx);
					for (int i = 0; i < JewelIconList.Count; i++)
					{
						JewelIconList[i].gameObject.SetActive(
							(!JewelIconList[i].JewelItemInfo.tlock.Equals((short)1)
							&& JewelIconList[i].grade == temp2.grade
							&& !(JewelIconList[i].power < GameConstraints.Jewel_MaxEnchantStep))
							? true : false);
					}
				}
				break;
			case eTabType.Evolution:
				// Evolution additionally requires the same group as the main jewel, besides
				// matching grade, being unlocked and having enough power.
				if (MainJewel == null)
				{
					for (int i = 0; i < JewelIconList.Count; i++)
					{
						JewelIconList[i].gameObject.SetActive(
							(!JewelIconList[i].JewelItemInfo.tlock.Equals((short)1)
							&& !(JewelIconList[i].power < GameConstraints.Jewel_MaxEnchantStep))
							? true : false);
					}
				}
				else
				{
					JewelBaseInfo temp2 = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(MainJewel.jidx);
					for (int i = 0; i < JewelIconList.Count; i++)
					{
						JewelIconList[i].gameObject.SetActive(
							(!JewelIconList[i].JewelItemInfo.tlock.Equals((short)1)
							&& JewelIconList[i].groupNo == temp2.group_idx
							&& JewelIconList[i].grade == temp2.grade
							&& !(JewelIconList[i].power < GameConstraints.Jewel_MaxEnchantStep))
							? true : false);
					}
				}
				break;
		}
		// Ascending gives the first sorted icon the largest name, so the grid shows it last. For
		// example, three icons become 999, 998, 997 and appear reversed. Descending names them
		// 1000, 1001, 1002 and keeps list order.
		if (bIsAscending)
		{
			for (int i = 0; i < JewelIconList.Count; i++)
			{
				JewelIconList[i].name = (1000 - (i + 1)).ToString();
			}
		}
		else
		{
			for (int i = 0; i < JewelIconList.Count; i++)
			{
				JewelIconList[i].name = (1000 + i).ToString();
			}
		}
		JewelListGrid.sorting = UIGrid.Sorting.Alphabetic;
		JewelListGrid.Reposition();
	}

	/// <summary>
	/// Each comparer returns a negative value when a should come first. The final uidx comparison
	/// breaks every remaining tie, so the unstable List.Sort still gives a repeatable order.
	/// </summary>
	private void JewelSort()
	{
		switch (CurrentSortType)
		{
			case SortKind.GRADE:
				// Grade sort: higher grade first. Within a grade the order is amethyst, emerald,
				// topaz, then any other type, then smaller idx. For example, a grade 5 topaz
				// precedes a grade 4 amethyst.
				JewelIconList.Sort(delegate(IconManage a, IconManage b)
				{
					if (a.grade < b.grade)
						return 1;
					if (a.grade > b.grade)
						return -1;
					if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
						return 1;
					if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
						return -1;
					if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
						return 1;
					if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
						return -1;
					if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
						return 1;
					if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
						return -1;
					if (a.idx > b.idx)
						return 1;
					if (a.idx < b.idx)
						return -1;
					return a.uidx.CompareTo(b.uidx);
				});
				break;
			case SortKind.AMETHYST:
				// Type sorts put the chosen type first, then the other two named types in a fixed
				// order and then the rest. Within a type, higher grade comes first, then smaller
				// idx.
				JewelIconList.Sort(delegate(IconManage a, IconManage b)
				{
					if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
						return 1;
					if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
						return -1;
					if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
						return 1;
					if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
						return -1;
					if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
						return 1;
					if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
						return -1;
					if (a.grade < b.grade)
						return 1;
					if (a.grade > b.grade)
						return -1;
					if (a.idx > b.idx)
						return 1;
					if (a.idx < b.idx)
						return -1;
					return a.uidx.CompareTo(b.uidx);
				});
				break;
			case SortKind.EMERALD:
				JewelIconList.Sort(delegate(IconManage a, IconManage b)
				{
					if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
						return 1;
					if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
						return -1;
					if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
						return 1;
					if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
						return -1;
					if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
						return 1;
					if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
						return -1;
					if (a.grade < b.grade)
						return 1;
					if (a.grade > b.grade)
						return -1;
					if (a.idx > b.idx)
						return 1;
					if (a.idx < b.idx)
						return -1;
					return a.uidx.CompareTo(b.uidx);
				});
				break;
			case SortKind.TOPAZ:
				JewelIconList.Sort(delegate(IconManage a, IconManage b)
				{
					if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
						return 1;
					if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
						return -1;
					if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
						return 1;
					if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
						return -1;
					if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
						return 1;
					if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
						return -1;
					if (a.grade < b.grade)
						return 1;
					if (a.grade > b.grade)
						return -1;
					if (a.idx > b.idx)
						return 1;
					if (a.idx < b.idx)
						return -1;
					return a.uidx.CompareTo(b.uidx);
				});
				break;
		}
	}

	public void SortGrade()
	{
		SortJewelList(SortKind.GRADE);
	}

	public void SortAmethyst()
	{
		SortJewelList(SortKind.AMETHYST);
	}

	public void SortEmerald()
	{
		SortJewelList(SortKind.EMERALD);
	}

	public void SortTopaz()
	{
		SortJewelList(SortKind.TOPAZ);
	}

	/// <summary>
	/// Closes the dropdown and shows the chosen kind on the sort button; kinds without a case leave
	/// the label unchanged.
	/// </summary>
	private void SortStateSetting(SortKind _SortKind)
	{
		SortListObj.SetActive(false);
		bSortListActiveNow = false;
		switch (_SortKind)
		{
			case SortKind.GRADE:
				SortBtnText.text = SSLocalization.Get("heroEquip", 10);		//정렬: 등급
				break;
			case SortKind.AMETHYST:
				SortBtnText.text = SSLocalization.Get("heroEquip", 190);		//정렬: 자수정
				break;
			case SortKind.EMERALD:
				SortBtnText.text = SSLocalization.Get("heroEquip", 191);		//정렬: 에메랄드
				break;
			case SortKind.TOPAZ:
				SortBtnText.text = SSLocalization.Get("heroEquip", 192);		//정렬: 토파즈
				break;
		}
	}

	/// <summary>
	/// Runs every frame. While the sort dropdown is open and the chat module's main panel becomes
	/// active in the hierarchy, it closes the dropdown.
	/// </summary>
	public void CheckChatMode()
	{
		if (!bSortListActiveNow)
			return;

		if (_uiController == null)
			return;

		ChatUI chatModule = _uiController.ChatModule.GetComponent<ChatUI>();

		if (chatModule == null)
			return;

		if (chatModule.MainModule.activeInHierarchy)
		{
			SortListHide();
		}
	}

	/// <summary>
	/// UIToggle.current is the toggle that fired; the value check ignores the off events a toggle
	/// group sends. SelectMainJewel runs before CurrentTabType changes, so it clears the tab being
	/// left.
	/// </summary>
	public void SelectEnchantTab()
	{
		if (UIToggle.current.value == true)
		{
			SelectMainJewel();
			CurrentTabType = eTabType.Enchant;
			Init();
		}
	}

	public void SelectCompositionTab()
	{
		if (UIToggle.current.value == true)
		{
			SelectMainJewel();
			CurrentTabType = eTabType.Composition;
			Init();
		}
	}

	public void SelectEvolutionTab()
	{
		if (UIToggle.current.value == true)
		{
			SelectMainJewel();
			CurrentTabType = eTabType.Evolution;
			Init();
		}
	}

	/// <summary>
	/// True until the first Init finishes, which keeps the lobby's handed-over main jewel through
	/// the first tab activation.
	/// </summary>
	private bool bInitMainJewel = true;

	/// <summary>
	/// Clears, rather than sets, the main jewel. It deselects the list icon whose uidx equals the
	/// main jewel's manidx, which resets the current tab through DeselectIcon. It then nulls
	/// MainJewel and empties that tab's main slot.
	/// </summary>
	public void SelectMainJewel()
	{
		if (bInitMainJewel)
			return;

		if (MainJewel != null)
		{
			for (int i = 0; i < JewelIconList.Count; i++)
			{
				if (JewelIconList[i].uidx.Equals(MainJewel.manidx))
				{
					DeselectIcon(JewelIconList[i]);
					break;
				}
			}
			MainJewel = null;
		}

		switch (CurrentTabType)
		{
			case eTabType.Enchant:
				InitEnchantTab();
				break;
			case eTabType.Composition:
				// The composition panel is only toggled back to its empty slot here; its materials
				// are left as they are.
				CompositionEmptySlot.SetActive(true);
				CompositionMainJewel.gameObject.SetActive(false);
				break;
			case eTabType.Evolution:
				InitEvolutionTab();
				break;
		}
	}

	/// <summary>
	/// With a main jewel, shows its icon and the weapon, armor and accessory option texts at its
	/// current step. Either way it ends in ResetSlot, which clears materials and recomputes the
	/// gauge.
	/// </summary>
	private void InitEnchantTab()
	{
		if (MainJewel == null)
		{
			EnchantEmptySlot.SetActive(true);
			EnchantMainJewel.gameObject.SetActive(false);
			EnchantOptionGroup.SetActive(false);
		}
		else
		{
			// Cleared so that the preview computed by ResetSlot's SetExpGauge call decides whether
			// the cap is reached.
			bMaxEnchant = false;
			EnchantEmptySlot.SetActive(false);
			EnchantMainJewel.gameObject.SetActive(true);
			EnchantMainJewel.SetJewelIcon(MainJewel);

			EnchantOptionGroup.SetActive(true);

			JewelOptionDesc jewelOpt;
			jewelOpt = MainJewel.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.WEAPON);
			EnchantMainJewelOption[0].text = TableManagerCS.instance.JewelTable.GetOptionExplain(jewelOpt.idx, MainJewel.ent_st);
			jewelOpt = MainJewel.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.ARMOR);
			EnchantMainJewelOption[1].text = TableManagerCS.instance.JewelTable.GetOptionExplain(jewelOpt.idx, MainJewel.ent_st);
			jewelOpt = MainJewel.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.ACCESSORY);
			EnchantMainJewelOption[2].text = TableManagerCS.instance.JewelTable.GetOptionExplain(jewelOpt.idx, MainJewel.ent_st);
		}

		ResetSlot();
	}

	/// <summary>
	/// Computes the enchant preview: final step, leftover experience, total experience spent and
	/// cost. These are stored in nEnchantExp, nEnchantStep, bMaxEnchant and nEnchantCost for
	/// SelectEnchantBtn. With bDefault true, materials are ignored and the gauge shows the jewel's
	/// current state.
	/// </summary>
	private void SetExpGauge(bool bDefault = false)
	{
		int nowExp = 0;
		int nowEnchant = 0;
		nEnchantExp = 0;
		nEnchantStep = 0;
		bMaxEnchant = false;

		// Starting at 1 keeps the ratio below finite when no main jewel is set; that branch does
		// not use it.
		int nextExp = 1;

		if (MainJewel == null)
		{
			EnchantProgressBar.value = 0f;
			EnchantGaugeValue.text = string.Empty;
			EnchantGrade.text = string.Format("{0}/{1}", nowEnchant, GameConstraints.Jewel_MaxEnchantStep);
			EnchantCostType.gameObject.SetActive(false);
			EnchantCost.text = SSLocalization.Format("heroEquip", 179, string.Empty);
			EnchantBtnMask.SetActive(SelectedJewelList.Count.Equals(0));
		}
		else
		{
			nowExp = MainJewel.exp;
			nowEnchant = MainJewel.ent_st;
			nextExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(MainJewel.jidx, nowEnchant + 1);

			if (!bDefault)
			{
				int getExp = 0;
				for (int i = 0; i < SelectedJewelList.Count; i++)
				{
					int expValue = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(SelectedJewelList[i].idx).enchant_exp;
					// Each material gives its grade's enchant_exp plus a rounded bonus scaled by
					// its power and Jewel_AddExpRate percent. For example, 100 exp, power 2 and
					// rate 10 give round(100*2*10*0.01) = 20, or 120 in all.
					int extraExp = (int)System.Math.Round((float)expValue * SelectedJewelList[i].power * GameConstraints.Jewel_AddExpRate * 0.01f);
					getExp = (expValue + extraExp);
					nowExp += getExp;
					nEnchantExp += getExp;

					// Carries experience through steps, fetching each next requirement. For
					// example, 170 exp against a need of 100 raises the step once and leaves 70
					// toward the next requirement.
					while (nowExp >= nextExp)
					{
						nowEnchant++;
						nEnchantStep++;
						if (nowEnchant < GameConstraints.Jewel_MaxEnchantStep)
						{
							nowExp -= nextExp;
							nextExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(MainJewel.jidx, nowEnchant + 1);
						}
						else
						{
							// At the maximum step the surplus is taken back out of the spent
							// total. For example, 50 of 100 plus a 120-exp material gives 170; the
							// total drops by 70 to 50, the amount actually needed.
							nEnchantExp -= nowExp - nextExp;
							bMaxEnchant = true;
							break;
						}
					}
				}
			}

			EnchantProgressBar.value = bMaxEnchant ? 1.0f : (float)nowExp / (float)nextExp;
			EnchantGaugeValue.text = (bMaxEnchant ? SSLocalization.Format("heroInfo", 4) : string.Format("{0}/{1}", nowExp, nextExp));
			EnchantGrade.text = string.Format("{0}/{1}", nowEnchant, GameConstraints.Jewel_MaxEnchantStep);

			// Cost is the main jewel's grade enchant_v1 times the material count. For example, 500
			// with 3 materials is 1500.
			nEnchantCost = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx).enchant_v1 * SelectedJewelList.Count;
			EnchantCostType.gameObject.SetActive(true);
			EnchantCostType.spriteName = TableManagerCS.instance.FindIconName((RewardType)TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx).enchant_rtype);
			EnchantCost.text = SSLocalization.Format("heroEquip", 179, nEnchantCost);
			// The mask covers the enchant button while no material is picked.
			EnchantBtnMask.SetActive(SelectedJewelList.Count.Equals(0));
		}
	}

	/// <summary>
	/// Outputs of SetExpGauge, read by SelectEnchantBtn for the currency check and the confirmation
	/// popup.
	/// </summary>
	private bool bMaxEnchant = false;
	private int nEnchantExp = 0;
	private int nEnchantStep = 0;
	private int nEnchantCost = 0;

	/// <summary>
	/// Stops if the player lacks nEnchantCost of the grade's currency. Otherwise it shows the
	/// preview popup, whose confirmation calls Enchant.
	/// </summary>
	public void SelectEnchantBtn()
	{
		if (!ManagerCS.instance.CheckEnoughCost(TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx).enchant_rtype, nEnchantCost))
			return;

		PopupManager.instance.MakeJewelEnchantReadyPopup(MainJewel, nEnchantExp, nEnchantStep, Enchant);
	}

	/// <summary>
	/// Locks input, then sends the main jewel's manidx followed by a list of the materials' uidx
	/// values; the response goes to EnchantReceiveDel.
	/// </summary>
	void Enchant()
	{
		LockBackButton(true);
		List<object> packet = new List<object>();
		packet.Add(MainJewel.manidx);
		List<long> materials = new List<long>();
		for (int i = 0; i < SelectedJewelList.Count; i++)
		{
			materials.Add(SelectedJewelList[i].uidx);
		}
		packet.Add(materials);
		NetworkCS.instance.Connect(PacketType.Jewel_EnchantRequestParameter, packet, EnchantReceiveDel);
	}

	/// <summary>
	/// Only parses the reply and raises the flag; the UI work is done later from Update through
	/// EnchantReceiveUpdate.
	/// </summary>
	void EnchantReceiveDel(ref string obj)
	{
		EnchantResult = JsonConvert.DeserializeObject<Jewel_EnchantResultParameter>(obj);
        bEnchantReceiveUpdate = true;
    }

	/// <summary>
	/// A true result from CheckNetworkError starts the animation, which unlocks input when it
	/// finishes; a false result unlocks input at once.
	/// </summary>
	void EnchantReceiveUpdate()
	{
		if (bEnchantReceiveUpdate)
		{
			bEnchantReceiveUpdate = false;
			if (NetworkCS.CheckNetworkError())
			{
				bEnchantAnimationUpdate = true;
				
			}
			else
			{
				LockBackButton(false);
			}
		}
	}

	/// <summary>
	/// Frame-stepped sequence. It resets the gauge and plays the slot effect, waits for the effect,
	/// then shows the result panel and waits for it to finish. Last, it applies the new jewel,
	/// removes consumed materials and rebuilds the panel.
	/// </summary>
	void EnchantAnimationUpdate()
	{
		if (bEnchantAnimationUpdate)
		{
			switch (iAniStep)
			{
				case 0:
					SetExpGauge(true);
					StartCoroutine(EnchantSlotCardEffect());
					iAniStep++;
					break;
				case 1:
					if (bSlotEffectFinish)
					{
						iAniStep++;
					}
					break;
				case 2:
					JewelEnchantResult.enabled = true;
					// MainJewel still holds the pre-enchant values here, so the panel gets old and
					// new step and exp side by side.
					JewelEnchantResult.SetData(MainJewel.jidx, MainJewel.ent_st, MainJewel.exp, EnchantResult.jewel.ent_st, EnchantResult.jewel.exp);
					iAniStep++;
					break;

				case 3:
					if (JewelEnchantResult.CompleteAnimaition())
					{
						JewelEnchantResult.Init();
						JewelEnchantResult.enabled = false;
						iAniStep++;
					}
					break;

				case 4:
					// Compared before MainJewel is replaced; the sound and result popup play only
					// when the step actually rose.
					if (MainJewel.ent_st < EnchantResult.jewel.ent_st)
					{
						SoundPlay.instance.Play(95, SOUND_TYPE.EFFECT_TYPE);
						PopupManager.instance.MakeJewelResultPopup(PopupType.JewelEnchantResult, EnchantResult.jewel, SSLocalization.Get("heroEquip", 208));
					}
					_uiController.UpdateJewel(EnchantResult.jewel);
					MainJewel = (JewelPrime)EnchantResult.jewel;
					for (int i = 0; i < JewelIconList.Count; i++)
					{
						if (MainJewel.manidx.Equals(JewelIconList[i].uidx))
						{
							JewelIconList[i].SetJewelIcon(MainJewel);
							break;
						}
					}
					// Consumed materials leave the icon list and the lobby data, and their objects
					// are destroyed, before the list is resorted.
					for (int i = 0; i < SelectedJewelList.Count; i++)
					{
						JewelIconList.Remove(SelectedJewelList[i]);
						_uiController.RemoveJewel(SelectedJewelList[i].uidx);
						NGUITools.Destroy(SelectedJewelList[i].gameObject);
					}
					SortJewelList(CurrentSortType);

					// At the maximum step, this invokes whatever handlers are attached to the main
					// slot's click trigger.
					if(MainJewel.ent_st >= GameConstraints.Jewel_MaxEnchantStep)
					{
						UIEventTrigger Trigger = EnchantMainJewel.GetComponent<UIEventTrigger>();
						EventDelegate.Execute(Trigger.onClick);
					}

					// Rebuilding the panel restores slot placeholders hidden by the effect. The
					// counter goes back to 0 before input is unlocked.
					InitEnchantTab();
					bEnchantAnimationUpdate = false;
					iAniStep = 0;
					LockBackButton(false);
					break;
			}
		}
	}

	/// <summary>
	/// Turns on the effect of each occupied slot, hides the slot icons after 0.5 s, then after 1.1
	/// s more marks the effect finished and turns off every effect object.
	/// </summary>
	IEnumerator EnchantSlotCardEffect()
	{
		bSlotEffectFinish = false;
		for (int i = 0; i <= EnchantGrid.childCount - 1; i++)
		{
			if (EnchantGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
			{
				EnchantSlotEffect[i].SetActive(true);
			}
		}
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i <= EnchantGrid.childCount - 1; i++)
		{
			if (EnchantGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
			{
				EnchantGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.SetActive(false);
			}
		}
		yield return new WaitForSeconds(1.1f);
		bSlotEffectFinish = true;
		for (int i = 0; i < EnchantSlotEffect.Length; i++)
		{
			EnchantSlotEffect[i].SetActive(false);
		}
	}

	/// <summary>
	/// Fills the main slot and shows the grade's evolution cost through EvolutionCostType and
	/// EvoloutionCostValue. It then clears the materials through ResetSlot.
	/// </summary>
	private void InitCompositionTab()
	{
		if (MainJewel == null)
		{
			CompositionEmptySlot.SetActive(true);
			CompositionMainJewel.gameObject.SetActive(false);
		}
		else
		{
			CompositionEmptySlot.SetActive(false);
			CompositionMainJewel.gameObject.SetActive(true);
			CompositionMainJewel.SetJewelIcon(MainJewel);
			JewelGradeInfo gradeInfo = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx);
			EvolutionCostType.spriteName = TableManagerCS.instance.FindIconName(((RewardType)gradeInfo.evolution_rtype));
			EvoloutionCostValue.text = string.Format("{0} {1}", gradeInfo.evolution_v1, SSLocalization.Get("heroEquip", 162));
		}

		ResetSlot();
	}

	private void InitEvolutionTab()
	{
		if (MainJewel == null)
		{
			EvolutionEmptySlot.SetActive(true);
			EvolutionMainJewel.gameObject.SetActive(false);
			// With no main jewel, only the currency word remains in the cost label.
			EvoloutionCostValue.text = string.Format("{0} {1}", string.Empty, SSLocalization.Get("heroEquip", 162));
		}
		else
		{
			EvolutionEmptySlot.SetActive(false);
			EvolutionMainJewel.gameObject.SetActive(true);
			EvolutionMainJewel.SetJewelIcon(MainJewel);
			JewelGradeInfo gradeInfo = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx);
			EvolutionCostType.spriteName = TableManagerCS.instance.FindIconName(((RewardType)gradeInfo.evolution_rtype));
			EvoloutionCostValue.text = string.Format("{0} {1}", gradeInfo.evolution_v1, SSLocalization.Get("heroEquip", 162));
		}

		ResetSlot();
	}

	/// <summary>
	/// Both upgrade buttons stay masked until a main jewel is set and JewelUpgradeMaxCount
	/// materials are chosen. For example, with a cap of 3, zero to two materials keep the mask on.
	/// </summary>
	private void CheckUpgradeBtn()
	{
		if(MainJewel == null)
		{
			CompositionBtnMask.SetActive(true);
			EvolutionBtnMask.SetActive(true);
		}
		else
		{
			CompositionBtnMask.SetActive(SelectedJewelList.Count < GameConstraints.JewelUpgradeMaxCount);
			EvolutionBtnMask.SetActive(SelectedJewelList.Count < GameConstraints.JewelUpgradeMaxCount);
		}
	}

	/// <summary>
	/// No currency check is done here; confirming the popup calls Composition.
	/// </summary>
	public void SelectCompositionBtn()
	{
		PopupManager.instance.MakeCheckCostPopup(SSLocalization.Get("heroEquip", 199), Composition, string.Empty);
	}

	/// <summary>
	/// The packet is a single list holding the main jewel first and then every material, each
	/// wrapped in Numeric64.
	/// </summary>
	void Composition()
	{
		LockBackButton(true);

		List<Numeric64> materials = new List<Numeric64>();
		materials.Add(new Numeric64(MainJewel.manidx));
		for (int i = 0; i < SelectedJewelList.Count; i++)
		{
			materials.Add(new Numeric64(SelectedJewelList[i].uidx));
		}
		List<object> packet = new List<object>();
		packet.Add(materials);
		NetworkCS.instance.Connect(PacketType.Jewel_CompositionRequestParameter, packet, CompositionReceiveDel);
	}

	void CompositionReceiveDel(ref string obj)
	{
		CompositionResult = JsonConvert.DeserializeObject<Jewel_CompositionResultParameter>(obj);
        bCompositionReceiveUpdate = true;
    }

	void CompositionReceiveUpdate()
	{
		if (bCompositionReceiveUpdate)
		{
			bCompositionReceiveUpdate = false;
			if (NetworkCS.CheckNetworkError())
			{
				UpgradeType = eUpgradeType.Composition;
				bUpgradeAnimationUpdate = true;
				
			}
			else
			{
				LockBackButton(false);
			}
		}
	}

	/// <summary>
	/// Re-checks every material against the main jewel's type and grade and the
	/// Jewel_MaxEnchantStep power floor; any mismatch shows a popup and sends nothing.
	/// </summary>
	public void SelectEvolutionBtn()
	{
		JewelType TargetType = TableManagerCS.instance.JewelTable.GetJewelType(MainJewel.jidx);
		JewelGradeInfo gradeInfo = TableManagerCS.instance.JewelTable.FindJewelGradeInfo(MainJewel.jidx);

		for (int i = 0; i < SelectedJewelList.Count; i++)
		{
			if (SelectedJewelList[i].GetJewelType() != TargetType
				|| SelectedJewelList[i].grade != gradeInfo.grade
				|| SelectedJewelList[i].power < GameConstraints.Jewel_MaxEnchantStep)
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 201));
				return;
			}
		}

		string popTitle = SSLocalization.Get("heroEquip", 200);
		ProtocolDailyActiveLimitContext limitContext = ManagerCS.instance.GetActiveLimitInfo(PacketType.Jewel_EvolutionRequestParameter);
		// When a daily limit applies, the current and maximum counts are added as a second line of
		// the popup title.
		if (limitContext != null)
		{
			popTitle += "\n" + SSLocalization.Format("mainlobby", 638, limitContext.cur, limitContext.max);
		}

		PopupManager.instance.MakeCheckCostPopup(popTitle, Evolution, (RewardType)gradeInfo.evolution_rtype, gradeInfo.evolution_v1);
	}

	/// <summary>
	/// Unlike Composition, the main jewel's manidx is sent as its own first element and the
	/// material list holds only materials.
	/// </summary>
	void Evolution()
	{
		LockBackButton(true);

		List<Numeric64> materials = new List<Numeric64>();
		for (int i = 0; i < SelectedJewelList.Count; i++)
		{
			materials.Add(new Numeric64(SelectedJewelList[i].uidx));
		}
		List<object> packet = new List<object>();
		packet.Add(MainJewel.manidx);
		packet.Add(materials);
		NetworkCS.instance.Connect(PacketType.Jewel_EvolutionRequestParameter, packet, EvolutionReceiveDel);
	}

	void EvolutionReceiveDel(ref string obj)
	{
		EvolutionResult = JsonConvert.DeserializeObject<Jewel_EvolutionResultParameter>(obj);
        bEvolutionReceiveUpdate = true;
    }

	void EvolutionReceiveUpdate()
	{
		if (bEvolutionReceiveUpdate)
		{
			bEvolutionReceiveUpdate = false;
			if (NetworkCS.CheckNetworkError())
			{
				// Stores the daily limit returned with the result before the animation starts.
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.Jewel_EvolutionRequestParameter, EvolutionResult.limit);
				UpgradeType = eUpgradeType.Evolution;
				bUpgradeAnimationUpdate = true;
				
			}
			else
			{
				LockBackButton(false);
			}
		}
	}

	/// <summary>
	/// Frame-stepped like the enchant sequence but without a result panel. After the slot effect,
	/// the main jewel and materials are removed from lobby data, the returned jewel is added, and
	/// the screen is rebuilt.
	/// </summary>
	void UpgradeAnimationUpdate()
	{
		if (bUpgradeAnimationUpdate)
		{
			switch (iAniStep)
			{
				case 0:
					StartCoroutine(UpgradeSlotCardEffect());
					iAniStep++;
					break;
				case 1:
					if (bSlotEffectFinish)
					{
						iAniStep++;
					}
					break;
				case 2:
					switch (UpgradeType)
					{
						case eUpgradeType.Composition:
							SoundPlay.instance.Play(95, SOUND_TYPE.EFFECT_TYPE);
							PopupManager.instance.MakeJewelResultPopup(PopupType.JewelEnchantResult, CompositionResult.jewel, SSLocalization.Get("heroEquip", 209));
							_uiController.RemoveJewel(MainJewel.manidx);
							for (int i = 0; i < SelectedJewelList.Count; i++)
							{
								JewelIconList.Remove(SelectedJewelList[i]);
								_uiController.RemoveJewel(SelectedJewelList[i].uidx);
								NGUITools.Destroy(SelectedJewelList[i].gameObject);
							}
							_uiController.GetJewel(CompositionResult.jewel);
							// SelectMainJewel then nulls MainJewel again, so Init rebuilds the
							// list with an empty main slot. Init also resets the sort kind to
							// amethyst, so the sort that follows uses that kind.
							MainJewel = (JewelPrime)CompositionResult.jewel;
							SelectMainJewel();
							Init();
							SortJewelList(CurrentSortType);
							LockBackButton(false);
							break;
						case eUpgradeType.Evolution:
							SoundPlay.instance.Play(95, SOUND_TYPE.EFFECT_TYPE);
							PopupManager.instance.MakeJewelResultPopup(PopupType.JewelEnchantResult, EvolutionResult.jewel, SSLocalization.Get("heroEquip", 210));
							_uiController.RemoveJewel(MainJewel.manidx);
							for (int i = 0; i < SelectedJewelList.Count; i++)
							{
								JewelIconList.Remove(SelectedJewelList[i]);
								_uiController.RemoveJewel(SelectedJewelList[i].uidx);
								NGUITools.Destroy(SelectedJewelList[i].gameObject);
							}
							_uiController.GetJewel(EvolutionResult.jewel);
							MainJewel = (JewelPrime)EvolutionResult.jewel;
							SelectMainJewel();
							Init();
							SortJewelList(CurrentSortType);
							LockBackButton(false);
							break;
					}
					bUpgradeAnimationUpdate = false;
					iAniStep = 0;
					UpgradeType = eUpgradeType.None;
					break;
			}
		}
	}

	/// <summary>
	/// Same timing pattern as the enchant effect, with a 0.9 s second wait. It picks the
	/// composition or evolution grid and effect array from the current tab.
	/// </summary>
	IEnumerator UpgradeSlotCardEffect()
	{
		bSlotEffectFinish = false;
		GameObject[] UpgradeSlotEffect = null;
		if (CurrentTabType.Equals(eTabType.Composition))
		{
			UpgradeSlotEffect = CompositionSlotEffect;
			for (int i = 0; i <= CompositionGrid.childCount - 1; i++)
			{
				if (CompositionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
				{
					UpgradeSlotEffect[i].SetActive(true);
				}
			}
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i <= CompositionGrid.childCount - 1; i++)
			{
				if (CompositionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
				{
					CompositionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.9f);
			bSlotEffectFinish = true;
			for (int i = 0; i < UpgradeSlotEffect.Length; i++)
			{
				UpgradeSlotEffect[i].SetActive(false);
			}
		}
		else
		{
			UpgradeSlotEffect = EvolutionSlotEffect;
			for (int i = 0; i <= EvolutionGrid.childCount - 1; i++)
			{
				if (EvolutionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
				{
					UpgradeSlotEffect[i].SetActive(true);
				}
			}
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i <= EvolutionGrid.childCount - 1; i++)
			{
				if (EvolutionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.activeInHierarchy)
				{
					EvolutionGrid.FindChild(string.Format("{0}/Icon", i + 1)).gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.9f);
			bSlotEffectFinish = true;
			for (int i = 0; i < UpgradeSlotEffect.Length; i++)
			{
				UpgradeSlotEffect[i].SetActive(false);
			}
		}
	}


	/// <summary>
	/// Sets the controller's back and top button holds, the blocking collider and the manager's
	/// lock flag together, so all four change as one.
	/// </summary>
	void LockBackButton(bool _bLock)
	{
		_uiController.BackBtnHold = _bLock;
		_uiController.TopUIBtnHold = _bLock;
		HoldCollider.SetActive(_bLock);
		ManagerCS.instance.IsLock = _bLock;
	}
}
