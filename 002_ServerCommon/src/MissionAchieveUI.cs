using UnityEngine;

/// <summary>
/// A lobby screen that UIController opens by state; its back button returns to the main lobby.
/// </summary>
public class MissionAchieveUI : MonoBehaviour
{
	public void SelectBackBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}
}
