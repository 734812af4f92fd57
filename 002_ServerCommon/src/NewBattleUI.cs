using UnityEngine;

/// <summary>
/// The battle menu screen: adventure or arena mode, with the tower entry (TowerObj).
/// </summary>
public class NewBattleUI : MonoBehaviour
{
	public enum BattleModeState
	{
		Adventure,
		Pvp,
	}

	public enum AdventureState
	{
		None,
		DevilTower,
	}

	public GameObject TowerObj;
	public BattleModeState BattleMode = BattleModeState.Adventure;

	public void InitBattleMode(BattleModeState _state)
	{
		BattleMode = _state;
		if (TowerObj != null)
			TowerObj.SetActive(false);
	}

	public void SelectTowerBtn()
	{
		if (TowerObj != null)
			TowerObj.SetActive(true);
	}

	public void SelectBackBtn()
	{
		if (TowerObj != null && TowerObj.activeSelf)
		{
			TowerObj.SetActive(false);
			return;
		}
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}
}
