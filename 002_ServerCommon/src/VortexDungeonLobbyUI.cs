/*
 * Builds a lobby screen for a dungeon mode from VortexDungeonTable. It shows a toggle list of
 * dungeon groups, and for the chosen group it rebuilds the level buttons, hero icons, monster
 * icons and reward buttons. The chosen group, and separately the chosen level of each group, are
 * kept in PlayerPrefs under keys built from the login index and account index, so reopening the
 * screen restores them. Nothing here calls SetDungeonInfo directly; it runs from a group toggle's
 * onChange, then passes through SelectLevelListBtn to SetDungeonRightInfo. The shared fields
 * SelectDungeonInfo, SelectLevelInfo and SelectedDungeonLIdx must be set in that order before the
 * right-hand panel is filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon;

public class VortexDungeonLobbyUI : MonoBehaviour
{
	public GameObject DungeonListObj;
	public GameObject MonsterListObj;
	public GameObject LevelListObj;

	public UIScrollView DungeonListScrollView;
	public UIGrid DungeonListGrid;
	public UIGrid HeroListGrid;
	public UIGrid MonsterListGrid;
	public UIGrid LevelListGrid;
	public UIButton ClearReward1Btn;
	public UIButton ClearReward2Btn;
	public UIButton GoblinReward1Btn;
	public UIButton GoblinReward2Btn;
	public UILabel EnterCountLabel;
	public UILabel LevelLabel;
	public GameObject BtnGroup1;
	public GameObject BtnGroup2;
	public GameObject ToolTip;

	UIController _uiController;
	IEnumerator ToolTipTimer;

	VortexDungeonTable.GroupInfo SelectDungeonInfo;
	List<VortexDungeonTable.LevelInfo> LevelList;
	VortexDungeonTable.LevelInfo SelectLevelInfo;
	/// <summary>
	/// Holds a group gIdx, where 0 means none was saved; SelectedDungeonLIdx holds a level lIdx
	/// with the same convention.
	/// </summary>
	int SelectedDungeonIdx;
	int SelectedDungeonLIdx;

	void Start()
	{
		// StartCoroutine runs setBackBtn only up to its first yield, so it resumes the next frame,
		// after InitUI below has assigned _uiController.
		StartCoroutine(setBackBtn());

		if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.VortexDungeon_Enter))
		{
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.VortexDungeon_Enter);
		}

		InitUI();
	}

	void Update()
	{
		// Any touch on the screen hides the tooltip.
		if (Input.touchCount > 0)
			OffToolTip();
	}

	void InitUI()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		InitDungeonList();

		// Shows the remaining entry count against the fixed limit from GameConstraints.
		EnterCountLabel.text = SSLocalization.Format("specialdungeon", 268, ManagerCS.instance.VortexRemainEnterCount, GameConstraints.VortexDungeonEnterLimit);
	}

	void InitDungeonList()
	{
		LoadSelectedDungeun();

		List<VortexDungeonTable.GroupInfo> groupList = TableManagerCS.instance.VortexDungeonTable.groupList;
		// For example, a saved gIdx of 7 with no group 7 in the table falls back to 0, which
		// preselects the first group.
		if (!groupList.Exists(row => row.gIdx.Equals(SelectedDungeonIdx)))
			SelectedDungeonIdx = 0;

		GameObject selectedobj = null;

		for (int i = 0; i < groupList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(DungeonListGrid.gameObject, DungeonListObj);

			UIToggle toggle = SetDungeonListIcon(obj.transform, groupList[i]);

			obj.transform.FindChild("bg").GetComponent<UISprite>().spriteName = groupList[i].bg_index;

			// A stored index of 0 means nothing was saved yet, so the first group is preselected.
			// A saved gIdx that matches no group was reset to 0 above.
			if (SelectedDungeonIdx.Equals(0))
			{
				if (i.Equals(0))
				{
					selectedobj = obj;
					toggle.startsActive = true;
				}
			}
			else if (groupList[i].gIdx.Equals(SelectedDungeonIdx))
			{
				selectedobj = obj;
				toggle.startsActive = true;
			}
		}

		DungeonListGrid.Reposition();

		// Moving by the negated local position brings the preselected item to the scroll view's
		// origin; RestrictWithinBounds then pulls it back if that overshoots the content edges.
		DungeonListScrollView.MoveRelative(-selectedobj.transform.localPosition);
		DungeonListScrollView.RestrictWithinBounds(true);
	}

	UIToggle SetDungeonListIcon(Transform trans, VortexDungeonTable.GroupInfo info)
	{
		// The object name carries gIdx so SelectDungeonListIcon can parse it back from
		// UIToggle.current.name.
		trans.name = info.gIdx.ToString();

		UISprite icon = trans.FindChild("icon").GetComponent<UISprite>();
		icon.spriteName = info.g_index;
		
		UILabel name = trans.FindChild("name").GetComponent<UILabel>();
		name.text = SSLocalization.Format("specialDungeon", info.titleCSV);

		UIToggle toggle = trans.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, SelectDungeonListIcon);

		return toggle;
	}

	void SelectDungeonListIcon()
	{
		// onChange fires for the toggle being switched off as well, so only the newly checked one
		// rebuilds the panel.
		if (UIToggle.current.value)
		{
			PopupManager.instance.RemoveSmallPops();

			int idx = 0;
			if (int.TryParse(UIToggle.current.name, out idx))
			{
				SetDungeonInfo(idx);
			}
		}
	}

	void SetDungeonInfo(int idx)
	{
		VortexDungeonTable.GroupInfo dungeon = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx.Equals(idx));
		SelectDungeonInfo = dungeon;

		// bCraft 0 shows the first button group and 1 the second; any other value hides both.
		BtnGroup1.SetActive(dungeon.bCraft.Equals(0));
		BtnGroup2.SetActive(dungeon.bCraft.Equals(1));

		// LoadDungeunLevel builds its key from SelectDungeonInfo.gIdx, so the assignment above
		// must come first.
		LoadDungeunLevel();

		LevelList = TableManagerCS.instance.VortexDungeonTable.GetLevelList(idx);
		// A saved level of 0 means none was stored for this group, so the first level in the list
		// is used.
		if (SelectedDungeonLIdx.Equals(0) || !LevelList.Exists(row => row.lIdx.Equals(SelectedDungeonLIdx)))
		{
			SelectedDungeonLIdx = LevelList[0].lIdx;
		}


		// Old level buttons are destroyed because this runs again on every group change.
		NGUITools.DestroyChildren(LevelListGrid.transform);

		for (int i = 0; i < LevelList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(LevelListGrid.gameObject, LevelListObj);
			SetLevelListBtn(obj.transform, LevelList[i]);
		}

		LevelListGrid.Reposition();

		// A saved lIdx not among this dungeon's levels was replaced by the first level above.
		SelectLevelListBtn(LevelList.Find(row => row.lIdx.Equals(SelectedDungeonLIdx)));

		List<VortexDungeonTable.HeroReqInfo> availableHeroList = TableManagerCS.instance.VortexDungeonTable.GetAvailableHeroList(idx);
		// Heroes whose coverhero is 0 are left out of the visible list; SelectViewAllHeroBtn still
		// passes the full list to its popup.
		availableHeroList = availableHeroList.FindAll(row => !row.coverhero.Equals(0));


		NGUITools.DestroyChildren(HeroListGrid.transform);

		for (int i = 0; i < availableHeroList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(HeroListGrid.gameObject, MonsterListObj);

			int heroidx = availableHeroList[i].heroIdx;
			SetHeroIcon(obj, heroidx, false, false);
		}

		HeroListGrid.Reposition();

		SetDungeonRightInfo();
	}

	void SetDungeonRightInfo()
	{
		// Reads SelectedDungeonLIdx, so callers must update it before calling; monsters are then
		// ordered by ascending orderid.
		List<VortexDungeonTable.MonsterInfo> monsterList = TableManagerCS.instance.VortexDungeonTable.GetMonsterList(SelectedDungeonLIdx);
		monsterList.Sort((a, b) => a.orderid.CompareTo(b.orderid));

		NGUITools.DestroyChildren(MonsterListGrid.transform);

		for (int i = 0; i < monsterList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(MonsterListGrid.gameObject, MonsterListObj);
			
			int heroidx = monsterList[i].heroidx;
			SetHeroIcon(obj, heroidx, true, monsterList[i].bBoss.Equals(1));
		}
		
		MonsterListGrid.Reposition();

		// Rewards depend on the group and on SelectLevelInfo.difficult, so SelectLevelInfo must
		// already be set.
		List<VortexDungeonTable.RewardInfo> rewardList = TableManagerCS.instance.VortexDungeonTable.GetRewardInfoList(SelectDungeonInfo.gIdx, SelectLevelInfo.difficult);
		
		// Rewards of type 0 fill the two ClearReward buttons and type 1 the two GoblinReward
		// buttons; each type needs at least two rows, since indexes 0 and 1 are read.
		List<VortexDungeonTable.RewardInfo> dayReward = rewardList.FindAll(row => row.type.Equals(0));
		ClearReward1Btn.normalSprite = dayReward[0].g_index;
		GameObject obj1 = ClearReward1Btn.transform.FindChild("tooltip").GetChild(0).gameObject;
		// The tooltip text, with its color markup, is stored as the child object's name;
		// OpenRewardToolTip reads it back from there.
		obj1.name = string.Format("[ffa42f]{0}", dayReward[0].explain);
		ClearReward2Btn.normalSprite = dayReward[1].g_index;
		obj1 = ClearReward2Btn.transform.FindChild("tooltip").GetChild(0).gameObject;
		obj1.name = string.Format("[ffa42f]{0}", dayReward[1].explain);
		
		List<VortexDungeonTable.RewardInfo> firstReward = rewardList.FindAll(row => row.type.Equals(1));
		GoblinReward1Btn.normalSprite = firstReward[0].g_index;
		obj1 = GoblinReward1Btn.transform.FindChild("tooltip").GetChild(0).gameObject;
		obj1.name =string.Format("[ffa42f]{0}", firstReward[0].explain);
		GoblinReward2Btn.normalSprite = firstReward[1].g_index;
		obj1 = GoblinReward2Btn.transform.FindChild("tooltip").GetChild(0).gameObject;
		obj1.name = string.Format("[ffa42f]{0}", firstReward[1].explain);
	}

	public void OpenRewardToolTip()
	{
		GameObject tooltipInfo = UIButton.current.transform.FindChild("tooltip").GetChild(0).gameObject;
		// The popup is placed at the pressed button's world position, nudged left and up.
		PopupManager.instance.MakePopup(PopupType.SMALLPOP2, tooltipInfo.name, null, null, UIButton.current.transform.position + new Vector3(-0.25f, 0.07f, 0));
	}

	void SetHeroIcon(GameObject obj, int idx, bool appear, bool bBoss)
	{
		// appear is true for monsters: their bar and star are hidden and the background keeps the
		// default color, while heroes get a grade-based star and background color.
		UISprite BackIcon = obj.GetComponent<UISprite>();
		BackIcon.color = DefineClass.DEFAULT_BGCOLOR;

		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite barIcon = obj.transform.FindChild("bar").GetComponent<UISprite>();

		UISprite starIcon = obj.transform.FindChild("star").GetComponent<UISprite>();
		
		GameObject bossicon = obj.transform.FindChild("boss").gameObject;

		GameObject tooltipInfo = obj.transform.FindChild("tooltip").GetChild(0).gameObject;

		photo.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));

		int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);

		if (appear)
		{
			barIcon.gameObject.SetActive(false);
			starIcon.gameObject.SetActive(false);
		}
		else
		{
			starIcon.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
			starIcon.MakePixelPerfect();
			starIcon.transform.localScale = DefineClass.VECTOR_06;
			
			BackIcon.color = DefineClass.getHeroBackColor(grade);
		}
		
		bossicon.SetActive(bBoss);
		
		// The star grade and hero name are stored in the tooltip child's name for OnToolTip to
		// show. Add appends a handler, which only gives one per icon because this is called on
		// freshly created objects.
		tooltipInfo.name = string.Format("[f8ff2f]★{0} [ffa42f]{1}", grade, TableManagerCS.instance.HeroTable.GetHeroName(idx));
		EventDelegate.Add(obj.GetComponent<UIEventTrigger>().onClick,
		                  () => { OnToolTip(tooltipInfo); });
	}

	void OnToolTip(GameObject tooltipInfo)
	{
		OffToolTip();

		// UIEventTrigger.current is only valid while a trigger's onClick is running, which is the
		// only way this method is reached.
		PopupManager.instance.MakePopup(PopupType.SMALLPOP2, tooltipInfo.name, null, null, UIEventTrigger.current.transform.position + new Vector3(-0.25f, 0.07f, 0));
	}

    void OffToolTip()
    {
        ToolTip.SetActive(false);

        if (ToolTipTimer != null)
            StopCoroutine(ToolTipTimer);
    }

    IEnumerator SetToolTip(GameObject obj)
    {
        // The label stays fully transparent for one frame after its text and position change, then
        // becomes visible; it turns itself off after three seconds unless OffToolTip stops it
        // first.
        ToolTip.SetActive(true);
        ToolTip.GetComponent<UILabel>().text = obj.name;
        ToolTip.GetComponent<UILabel>().alpha = 0;

        Camera cam = UICamera.currentCamera;
        ToolTip.transform.position = cam.ViewportToWorldPoint(cam.WorldToViewportPoint(obj.transform.position));
        ToolTip.transform.localPosition += new Vector3(10f, 10f, 0f);

        yield return null;

        ToolTip.GetComponent<UILabel>().alpha = 1;

        yield return new WaitForSeconds(3f);

        ToolTip.SetActive(false);
    }

	public void SelectLevelBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		
		// Toggles the level dropdown, then refreshes every button so the "un" marker follows the
		// current selection.
		LevelListGrid.gameObject.SetActive(!LevelListGrid.gameObject.activeSelf);

		for (int i = 0; i < LevelListGrid.transform.childCount; ++i)
		{
			Transform trans = LevelListGrid.GetChild(i);
			// Button names hold the difficulty value set by SetLevelListBtn; int.Parse throws if a
			// child has any other name.
			int difficult = int.Parse(trans.name);
			SetLevelListBtn(trans, LevelList.Find(row => row.difficult.Equals(difficult)));
		}
	}

	void SetLevelListBtn(Transform trans, VortexDungeonTable.LevelInfo levelInfo)
	{
		// The lookup in SelectLevelBtn maps a name back to a level by difficulty, so that value
		// must be unique within a group's level list.
		trans.name = levelInfo.difficult.ToString();

		UILabel levelExplain = trans.FindChild("explain").GetComponent<UILabel>();
		levelExplain.text = SSLocalization.Format("specialDungeon", levelInfo.difficult_CSV);
		Transform unTrans = trans.FindChild("un");
		// Every level except the selected one shows the "un" marker.
		unTrans.gameObject.SetActive(!levelInfo.lIdx.Equals(SelectedDungeonLIdx));

		UIEventTrigger trigger = trans.GetComponent<UIEventTrigger>();
		// Set replaces the existing handler, so refreshing the buttons repeatedly does not stack
		// callbacks.
		EventDelegate.Set(trigger.onClick, delegate() {	SelectLevelListBtn(levelInfo);});
	}

	void SelectLevelListBtn(VortexDungeonTable.LevelInfo levelInfo)
	{
		LevelLabel.text = SSLocalization.Format("specialDungeon", levelInfo.difficult_CSV);
		SelectLevelInfo = levelInfo;
		// SelectedDungeonLIdx must change before SetDungeonRightInfo, which reads it; saving comes
		// last, once the selection is settled.
		SelectedDungeonLIdx = SelectLevelInfo.lIdx;

		LevelListGrid.gameObject.SetActive(false);

		SetDungeonRightInfo();

		SaveDungeunLevel();
	}

	public void SelectViewAllHeroBtn()
	{
		List<VortexDungeonTable.HeroReqInfo> availableHeroList = TableManagerCS.instance.VortexDungeonTable.GetAvailableHeroList(SelectDungeonInfo.gIdx);

		PopupManager.instance.MakeVortexDungeonHeroListPopup(availableHeroList);
	}

	public void SelectReadyBtn()
	{
		// The chosen group and level are handed to ManagerCS, where later UI states can read them.
		ManagerCS.instance.SelectVortexgIdx = SelectDungeonInfo.gIdx;
		ManagerCS.instance.SelectVortexlIdx = SelectLevelInfo.lIdx;
		
		ManagerCS.instance.WorldMap_State = WorldMapState.DIMENSION;

		SaveSelectedDungeun();
		
		_uiController.ChangeUI(UIState.DimensionStageReady);
	}

	public void SelectOpenMakeSetItemPopupBtn()
	{
		PopupManager.instance.MakeVortexDungeonSetItemCreaftPopup();
	}

	void SaveSelectedDungeun()
	{
		// The key is unique per login index and account, so different accounts on one device keep
		// separate choices.
		string stringKey = "_SelectedVortexDungeonInfo_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx;
		PlayerPrefs.SetInt(stringKey, SelectDungeonInfo.gIdx);
	}

	void LoadSelectedDungeun()
	{
		string stringKey = "_SelectedVortexDungeonInfo_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx;
		// 0 is returned when nothing was saved, which InitDungeonList treats as "select the first
		// group".
		SelectedDungeonIdx = PlayerPrefs.GetInt(stringKey, 0);
	}

	void SaveDungeunLevel()
	{
		// The group's gIdx is added to the key, so each group remembers its own level.
		string stringKey = "_SelectedVortexDungeonLevelInfo_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx + "_" + SelectDungeonInfo.gIdx;
		PlayerPrefs.SetInt(stringKey, SelectLevelInfo.lIdx);
	}

	void LoadDungeunLevel()
	{
		string stringKey = "_SelectedVortexDungeonLevelInfo_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx + "_" + SelectDungeonInfo.gIdx;
		SelectedDungeonLIdx = PlayerPrefs.GetInt(stringKey, 0);
	}

	IEnumerator setBackBtn()
	{
		yield return null;
		// Clearing before adding leaves this screen's SelectBackBtn as the only back-button
		// handler.
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Clear ();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Add (new EventDelegate (new EventDelegate.Callback (this.SelectBackBtn)));
	}

	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		// Checks the top of the previous-state stack. When it is Adventure, the flag decides
		// between the world map and the battle adventure screen and is reset; otherwise the
		// previous UI is popped.
		if ((UIState)_uiController.PreState.Peek() == UIState.Adventure)
		{
			if (ManagerCS.instance.bWorldMapEnterHeroDungeon)
			{
				ManagerCS.instance.bWorldMapEnterHeroDungeon = false;
				_uiController.ChangeUI2(UIState.WorldMap, true);
			}
			else
			{
				_uiController.ChangeUI2(UIState.Battle_Adventure, true);
			}
		}
		else
		{
			_uiController.PopUI();
		}
	}
}
