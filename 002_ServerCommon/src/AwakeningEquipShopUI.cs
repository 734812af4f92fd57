using UnityEngine;

/// <summary>
/// A lobby screen that UIController opens by state; its back button returns to the main lobby.
/// </summary>
public class AwakeningEquipShopUI : MonoBehaviour
{
	public void SelectEscapeBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}
}
