/*
 * Shows a selectable list of heroes for a growth room. Awake caches the UI controller and the icon
 * prefab. SetGrowthRoomHeroSelectPopup builds one icon per hero of grade 6 or higher, makes heroes
 * already in a growth room slot unclickable, sorts the list and preselects a hero by running its
 * icon's click handlers. SelectHeroIcon keeps the current choice in SelectedHeroIcon and
 * SelectedHeroInfo and refreshes the model and the per-option levels. SelectEnterBtn then closes
 * the popup, calls the caller's delegate, or switches to the hero info UI.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;

public class PopupGrowthRoomHeroSelect : MonoBehaviour
{
	/// <summary>
	/// Heroes whose c_grade is below this value get no icon at all.
	/// </summary>
	private const int GROWTH_MIN_GRADE = 6;

	public CharModelViewUI CharacterModelView;
	public GameObject[] GrowthOptionPoint;
	public UIGrid HeroListGrid;
	public UIScrollView HeroListScrollView;

	private UIController _uiController;
	private List<NewIconManage> HeroIconList = new List<NewIconManage>();

	private NewIconManage SelectedHeroIcon;
	private HeroCompanion SelectedHeroInfo;

	/// <summary>
	/// manidx of the hero chosen when the popup opened; 0 means none. Confirming this same hero
	/// only closes the popup.
	/// </summary>
	private long SelectedHeroIdx;
	private delegatePopupMessage SelectHeroDlg;

	private GameObject pHeroIconObj;

	// Use this for initialization
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		pHeroIconObj = Resmanager.Load("UI/Icon/IconGrowup", "prefab") as GameObject;
	}

	public void SetGrowthRoomHeroSelectPopup(int _roomidx, long _selectidx, delegatePopupMessage _selectdlg)
	{
		// The room index is stored on the shared ManagerCS instance, not in this popup.
		ManagerCS.instance.GrowthRoom_SelectedRoomIdx = _roomidx;
		SelectedHeroIdx = _selectidx;
		SelectHeroDlg = _selectdlg;

		List<HeroCompanion> herolist = _uiController.GetHeroList.heroes;
		for (int i = 0; i < herolist.Count; i++)
		{
			// 일정 등급 이상의 성장형영웅만 노출
			if (herolist[i].c_grade < GROWTH_MIN_GRADE)
				continue;

			GameObject obj = NGUITools.AddChild(HeroListGrid.gameObject, pHeroIconObj);
			NewIconManage icon = obj.GetComponent<NewIconManage>();
			icon.SetHero(herolist[i], 0.65f, false, true, true);

			// Shows total growth levels against the grade's maximum. For example, option levels 3,
			// 2 and 0 with a grade maximum of 30 show "5/30".
			int totalpoint = CalcTotalGrowthPoint(herolist[i].GetHeroGrowth());
			int maxpoint = TableManagerCS.instance.GrowthRoomTable.GetGradeTotalMaxLv(herolist[i].c_grade);
			UILabel pointlabel = icon.transform.FindChild("growthpoint").GetComponent<UILabel>();
			pointlabel.text = string.Format("{0}/{1}", totalpoint, maxpoint);

			icon.SetState(IconState.None);
			// Heroes already in a growth room slot get the growing state and have their click
			// handlers cleared. They cannot be selected, and the preselection loops below run
			// nothing for them.
			if (CheckGrowingHero(herolist[i].manidx))
			{
				icon.SetState(IconState.GrowthRoom_Growing, false, true);
				icon.ManageBtn.onClick.Clear();
			}
			else
			{
				// Copied into a local so that each closure keeps its own hero.
				HeroCompanion heroInfo = herolist[i];
				EventDelegate.Set(icon.ManageBtn.onClick, delegate () { this.SelectHeroIcon(icon, heroInfo); });
			}

			HeroIconList.Add(icon);
		}
		SortHeroList();

		// 기본 선택 대상 설정
		if (0 != _selectidx)
		{
			// Preselection runs the icon's own onClick delegates instead of calling SelectHeroIcon
			// directly, so an icon whose handlers were cleared selects nothing.
			NewIconManage selectHeroIcon = HeroIconList.Find(row => row.heroManidx == _selectidx);
			if (null != selectHeroIcon)
			{
				for (int i = 0; i < selectHeroIcon.ManageBtn.onClick.Count; i++)
					selectHeroIcon.ManageBtn.onClick[i].Execute();
			}
		}
		else if (0 < HeroIconList.Count)
		{
			// With no requested hero, the first icon after sorting is chosen. Growing heroes sort
			// last, so this icon is unclickable only when every listed hero is growing.
			if (null != HeroIconList[0])
			{
				for (int i = 0; i < HeroIconList[0].ManageBtn.onClick.Count; i++)
					HeroIconList[0].ManageBtn.onClick[i].Execute();
			}
		}
	}

	//-----------------------------------------------------------------------
	// 정렬
	//-----------------------------------------------------------------------
	private void SortHeroList()
	{
		// Sort order is non-growing heroes first, then higher grade, higher level, higher entStep,
		// higher uidx and higher total growth, with lower manidx as the final tie-break. A return
		// of 1 puts a after b.
		HeroIconList.Sort(delegate (NewIconManage a, NewIconManage b)
		{
			if (CheckGrowingHero(a.heroManidx) && !CheckGrowingHero(b.heroManidx)) return 1;
			else if (!CheckGrowingHero(a.heroManidx) && CheckGrowingHero(b.heroManidx)) return -1;

			if (a.heroBaseData.grade < b.heroBaseData.grade) return 1;
			else if (a.heroBaseData.grade > b.heroBaseData.grade) return -1;

			if (a.m_heroCompanionData.lv < b.m_heroCompanionData.lv) return 1;
			else if (a.m_heroCompanionData.lv > b.m_heroCompanionData.lv) return -1;

			if (a.m_heroCompanionData.entStep < b.m_heroCompanionData.entStep) return 1;
			else if (a.m_heroCompanionData.entStep > b.m_heroCompanionData.entStep) return -1;

			if (a.heroBaseData.uidx < b.heroBaseData.uidx) return 1;
			else if (a.heroBaseData.uidx > b.heroBaseData.uidx) return -1;

			int aGrowth = CalcTotalGrowthPoint(a.m_heroCompanionData.GetHeroGrowth());
			int bGrowth = CalcTotalGrowthPoint(b.m_heroCompanionData.GetHeroGrowth());
			if (aGrowth < bGrowth) return 1;
			else if (aGrowth > bGrowth) return -1;

			if (a.heroManidx > b.heroManidx) return 1;
			else if (a.heroManidx < b.heroManidx) return -1;

			return 0;
		});

		// With Alphabetic sorting the grid orders children by name, so the names 000, 001 and so
		// on make it follow the sorted list.
		for (int i = 0; i < HeroIconList.Count; i++) HeroIconList[i].name = i.ToString("000");
		HeroListGrid.sorting = UIGrid.Sorting.Alphabetic;
		HeroListGrid.Reposition();
		HeroListScrollView.ResetPosition();
	}

	//-----------------------------------------------------------------------
	// Etc...
	//-----------------------------------------------------------------------
	private void SelectHeroIcon(NewIconManage _icon, HeroCompanion _hero)
	{
		// Clicking the hero that is already selected does nothing, which avoids rebuilding the
		// model.
		if (null != SelectedHeroInfo && SelectedHeroInfo.manidx == _hero.manidx)
			return;

		if (null != SelectedHeroIcon)
			SelectedHeroIcon.SetState(IconState.None);

		CharacterModelView.DestroyModel();

		SelectedHeroIcon = _icon;
		SelectedHeroInfo = _hero;

		SelectedHeroIcon.SetState(IconState.GrowthRoom_Select);
		CharacterModelView.MakeSimpleModel(_hero.idx, _hero.costidx, _hero.cosmanidx);

		HeroGrowth growthInfo = _hero.GetHeroGrowth();
		if (null != growthInfo)
		{
			int findidx = 0;
			for (int i = 0; i < GrowthOptionPoint.Length; i++)
			{
				// Each point object's name is parsed as the growth option idx it displays; a
				// non-numeric name makes Convert.ToInt32 throw.
				findidx = System.Convert.ToInt32(GrowthOptionPoint[i].name);
				HeroGrowthContext grow = growthInfo.list.Find(row => row.idx == findidx);
				if (null != grow)
					GrowthOptionPoint[i].transform.FindChild("Label").GetComponent<UILabel>().text = grow.lv.ToString();
				else
					GrowthOptionPoint[i].transform.FindChild("Label").GetComponent<UILabel>().text = "0";
			}
		}
		else
		{
			for (int i = 0; i < GrowthOptionPoint.Length; i++)
				GrowthOptionPoint[i].transform.FindChild("Label").GetComponent<UILabel>().text = "0";
		}
	}

	//-----------------------------------------------------------------------
	// Button
	//-----------------------------------------------------------------------
	public void SelectEnterBtn()
	{
		if (null == SelectedHeroInfo)
			return;

		// Confirming the hero that was already chosen when the popup opened changes nothing, so
		// the popup just closes.
		if (SelectedHeroInfo.manidx == SelectedHeroIdx)
		{
			GetComponent<Popup>().PressCloseBtn();
			return;
		}

		// The choice is handed over through ManagerCS. With a delegate, the popup closes first and
		// then the delegate runs; without one, the UI switches to the hero info state.
		ManagerCS.instance.GrowthRoom_SelectedHeroData = SelectedHeroInfo;
		if (null != SelectHeroDlg)
		{
			GetComponent<Popup>().PressCloseBtn();
			SelectHeroDlg();
		}
		else
		{
			_uiController.ChangeUI(UIState.GrowthRoomHeroInfo);
		}
	}

	//-----------------------------------------------------------------------
	// Calc...
	//-----------------------------------------------------------------------
	private int CalcTotalGrowthPoint(HeroGrowth _growth)
	{
		// Sums lv over every non-null entry; a null growth counts as 0.
		if (null == _growth)
			return 0;

		int total = 0;
		for (int i = 0; i < _growth.list.Count; i++)
			if(null != _growth.list[i])
				total += _growth.list[i].lv;

		return total;
	}

	//-----------------------------------------------------------------------
	// Check...
	//-----------------------------------------------------------------------
	private bool CheckGrowingHero(long _manidx)
	{
		// A hero counts as growing when any slot in the stored growth room enter result holds its
		// manidx.
		GrowthRoomSlotContext heroSlot = _uiController.GrowthRoom_EnterResult.slots.Find(row => row.hero_manidx == _manidx);
		return (null != heroSlot);
	}
}
