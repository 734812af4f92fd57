using UnityEngine;
using ServerCommon.Pets;

/// <summary>
/// The pet fusion screen: opened by UIController with the selected pet; its back button returns to the main lobby.
/// </summary>
public class PetFusionUI : MonoBehaviour
{
	public GameObject FusionIcon;
	public PetCompanion SelectedPet;

	public void Init(PetCompanion _pet)
	{
		SelectedPet = _pet;
	}

	public void FusionIconBtn()
	{
		if (FusionIcon != null)
			FusionIcon.SetActive(!FusionIcon.activeSelf);
	}

	public void SelectBackBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}
}
