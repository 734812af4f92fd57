using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

/// <summary>
/// The achievement screen (UIState.MissionAchieve): the achievements UIController fetched
/// (GetMissionAchieveList), each in the tab of its row's tabCategory (eMissionAchieveTab) in the
/// mission table's achievements, opened on MissionAchieveChangeState. A done achievement's reward
/// is taken from its row. Rows are the daily mission screen's list items, named by
/// MissionDailyUI.eMissionObjNameRule so the grid sorts the rewards to take first.
/// </summary>
public class MissionAchieveUI : MonoBehaviour
{
	public GameObject[] OnTabObjs;
	public GameObject[] OffTabObjs;
	public GameObject[] NewMarkObjs;
	public UIScrollView[] ScrollViews;
	public UIGrid[] Grids;

	private UIController _uiController;
	private eMissionAchieveTab _MissionAchieveTab;

	TakeMissionRewardResultParameter TakeMissionRewardResult;
	bool bTakeMissionRewardResult;

	/// <summary>
	/// Builds every tab's rows and recounts the achievements done but not taken into the lobby's
	/// newAcheiveReward, which each reward taken then lowers.
	/// </summary>
	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		GameObject tMissionList = Resmanager.Load("UI/ListItem/MissionList", "prefab") as GameObject;

		_uiController.GetEnterLobby.newAcheiveReward = 0;
		foreach (PerformMissionTask task in _uiController.GetMissionAchieveList.list)
		{
			MissionTaskDesc desc = TableManagerCS.instance.MissionTable.achievements.Find(row => row.idx == task.uidx);
			if (desc == null)
				continue;
			setMissionObj(NGUITools.AddChild(Grids[desc.tabCategory - 1].gameObject, tMissionList).transform, task, desc);
			if (task.bdone == 1 && task.btaking == 0)
				_uiController.GetEnterLobby.newAcheiveReward++;
		}

		for (int i = 0; i < NewMarkObjs.Length; i++)
			checkNewMark((eMissionAchieveTab)(i + 1));
		setTab(_uiController.MissionAchieveChangeState);
	}

	private void Update()
	{
		updateTakeMissionReward();
	}

	public void SelectBackBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}

	public void SelectBattleTabBtn() { setTab(eMissionAchieveTab.Battle); }
	public void SelectHeroTabBtn() { setTab(eMissionAchieveTab.Hero); }
	public void SelectEquipTabBtn() { setTab(eMissionAchieveTab.Equip); }
	public void SelectSocialTabBtn() { setTab(eMissionAchieveTab.Social); }

	/// <summary>
	/// Shows one tab's list (tab i of the arrays is the value i + 1) and keeps it as the tab the
	/// screen reopens on.
	/// </summary>
	private void setTab(eMissionAchieveTab _type)
	{
		_MissionAchieveTab = _type;
		for (int i = 0; i < Grids.Length; i++)
		{
			bool on = i + 1 == (int)_type;
			OnTabObjs[i].SetActive(on);
			OffTabObjs[i].SetActive(!on);
			ScrollViews[i].gameObject.SetActive(on);
		}

		Grids[(int)_type - 1].sorting = UIGrid.Sorting.Alphabetic;
		Grids[(int)_type - 1].Reposition();
		ScrollViews[(int)_type - 1].ResetPosition();
		_uiController.MissionAchieveChangeState = _type;
	}

	/// <summary>
	/// A row shows the achievement's title, explanation and reward icon, then by its state the
	/// receive button (done, not taken), the trophy (taken) or the progress toward the target
	/// (task_v2 when set, else task_v1).
	/// </summary>
	private void setMissionObj(Transform _item, PerformMissionTask _task, MissionTaskDesc _desc)
	{
		_item.FindChild("title").GetComponent<UILabel>().text = _desc.title;
		_item.FindChild("explain").GetComponent<UILabel>().text = _desc.explain;
		_item.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_desc.reward_type, _desc.reward_v1);

		bool toTake = _task.bdone == 1 && _task.btaking == 0;
		int target = _desc.task_v2 > 0 ? _desc.task_v2 : _desc.task_v1;
		_item.FindChild("receive").gameObject.SetActive(toTake);
		_item.FindChild("trophy").gameObject.SetActive(_task.btaking == 1);
		_item.FindChild("rate").gameObject.SetActive(!toTake);
		_item.FindChild("rate").GetComponent<UILabel>().text = _task.btaking == 1 ? SSLocalization.Get("Mission", 14) : string.Format("{0}/{1}", _task.progress, target);
		_item.FindChild("gauge").GetComponent<UIProgressBar>().value = (float)_task.progress / target;
		EventDelegate.Set(_item.FindChild("receive").GetComponent<UIButton>().onClick, selectReceiveBtn);

		// State: 0 to take, 1 under way, 2 not begun, 3 taken.
		int state = toTake ? 0 : _task.btaking == 1 ? 3 : _task.progress > 0 ? 1 : 2;
		_item.name = string.Format("{0}_{1}_{2:000}_{3:000}_{4:000}", state, (int)_desc.category, _desc.groupid, _desc.orderid, _task.uidx);
	}

	private void checkNewMark(eMissionAchieveTab _type)
	{
		NewMarkObjs[(int)_type - 1].SetActive(_uiController.GetMissionAchieveList.list.Exists(task => task.bdone == 1 && task.btaking == 0 &&
			TableManagerCS.instance.MissionTable.achievements.Exists(row => row.idx == task.uidx && row.tabCategory == (int)_type)));
	}

	/// <summary>
	/// Takes the reward of the achievement whose row holds the pressed button.
	/// </summary>
	private void selectReceiveBtn()
	{
		string[] _name = UIButton.current.transform.parent.name.Split('_');
		List<object> value = new List<object>();
		value.Add(MissionJournalCategory.Achievement);
		value.Add(new List<int> { int.Parse(_name[(int)MissionDailyUI.eMissionObjNameRule.Idx]) });

		NetworkCS.instance.Connect(PacketType.TakeMissionRewardRequestParameter, value, receiveTakeMissionReward, false);
	}

	private void receiveTakeMissionReward(ref string p)
	{
		TakeMissionRewardResult = JsonConvert.DeserializeObject<TakeMissionRewardResultParameter>(p);
		bTakeMissionRewardResult = true;
	}

	/// <summary>
	/// Each achievement the server confirms is marked taken, its row redrawn and the lobby's count
	/// lowered; then the rewards are shown.
	/// </summary>
	private void updateTakeMissionReward()
	{
		if (bTakeMissionRewardResult == false)
			return;
		bTakeMissionRewardResult = false;
		if (NetworkCS.CheckNetworkError(null) == false)
			return;

		foreach (Numeric32 taken in TakeMissionRewardResult.successlisit)
		{
			PerformMissionTask task = _uiController.GetMissionAchieveList.list.Find(row => row.uidx == taken.value);
			MissionTaskDesc desc = TableManagerCS.instance.MissionTable.achievements.Find(row => row.idx == taken.value);
			if (task == null || desc == null)
				continue;
			Transform item = findMissionObj(desc.tabCategory, task.uidx);
			task.btaking = 1;
			_uiController.GetEnterLobby.newAcheiveReward--;
			setMissionObj(item, task, desc);
			checkNewMark((eMissionAchieveTab)desc.tabCategory);
		}

		setTab(_MissionAchieveTab);
		PopupManager.instance.MakeMissionRewardPopup(TakeMissionRewardResult.rlist);
	}

	private Transform findMissionObj(int _tabCategory, int _uidx)
	{
		foreach (Transform item in Grids[_tabCategory - 1].transform)
		{
			if (int.Parse(item.name.Split('_')[(int)MissionDailyUI.eMissionObjNameRule.Idx]) == _uidx)
				return item;
		}
		return null;
	}
}
