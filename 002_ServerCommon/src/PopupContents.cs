/*
 * Menu popup that opens the daily mission, achievement, dictionary, hero popularity and growth
 * room screens, and marks the entries that have something new. Awake reads the pending counts
 * once, so the marks show the state at the time the popup is created.
 */
using UnityEngine;
using ServerCommon;

public class PopupContents : MonoBehaviour
{
	private enum eNewIconType
	{
		DailyMission,
		AchieveMission,
		Dictionary,
		GrowthRoom
	}

	public GameObject[] NewIcons;

	private UIController _uiController;

	public void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		// Icon index follows eNewIconType order; icons past index 3 keep their prefab state.
		for (int i = 0; i < NewIcons.Length; i++)
		{
			switch (i)
			{
			case 0:
				checkNewMark((eNewIconType)i, _uiController.GetEnterLobby.newMissionReward);
				break;
			case 1:
				checkNewMark((eNewIconType)i, _uiController.GetEnterLobby.newAcheiveReward);
				break;
			case 2:
				checkNewMark((eNewIconType)i, _uiController.GetEnterLobby.newHCBookCnt);
				break;
			case 3:
				// The growth room check gives a yes or no, so it is turned into 1 or 0 to fit
				// checkNewMark.
				checkNewMark((eNewIconType)i, ManagerCS.instance.CheckGrowthRoomNewMark() ? 1 : 0);
				break;
			}
		}
	}

	public void DailyMissionBtn()
	{
		// The tab is set before the switch so the mission screen opens on it.
		_uiController.MissionDailyChangeState = eMissionDailyTab.Daily;
		_uiController.ChangeUI2(UIState.MissionDaily, false);
	}

	public void AchieveMissionBtn()
	{
		// Sets the tab before switching, as in DailyMissionBtn, so the achievement screen opens on
		// the battle tab.
		_uiController.MissionAchieveChangeState = eMissionAchieveTab.Battle;
		_uiController.ChangeUI2(UIState.MissionAchieve, false);
	}

	public void DictionaryBtn()
	{
		_uiController.ChangeUI2(UIState.Dictionary, false);
	}

	public void HeroPopularityBtn()
	{
		_uiController.ChangeUI2(UIState.HeroPopularity, false);
	}

	public void GrowthRoomBtn()
	{
		_uiController.ChangeUI2(UIState.GrowthRoom, false);
	}

	private void checkNewMark(eNewIconType _type, int _count)
	{
		// Any count above zero shows the mark; zero or a negative count hides it.
		if (_count > 0)
		{
			NewIcons[(int)_type].SetActive(true);
		}
		else
		{
			NewIcons[(int)_type].SetActive(false);
		}
	}
}
