using UnityEngine;

/// <summary>
/// The guild lobby screen: its popups close one at a time on the back key (UIController), and friend visits.
/// </summary>
public class GuildUILobby : MonoBehaviour
{
	public GameObject GuildVisitPopup;
	public GameObject GuildFlagSelectPopup;
	public GameObject GuildWarRewardPopup;
	public GameObject GuildSmallPopup;
	public GameObject GuildPopup;

	public bool bGuildFlagSelectPopupOpen = false;
	public bool bGuildWarRewardPopupOpen = false;
	public bool bGuildSmallPopupOpen = false;
	public bool bGuildPopupOpen = false;

	static void Show(GameObject _obj, bool _b)
	{
		if (_obj != null)
			_obj.SetActive(_b);
	}

	public void VisitFriend()
	{
		Show(GuildVisitPopup, true);
	}

	public void CloseGuildVisitPopup()
	{
		Show(GuildVisitPopup, false);
	}

	public void HideFlagBtn()
	{
		bGuildFlagSelectPopupOpen = false;
		Show(GuildFlagSelectPopup, false);
	}

	public void CloseGuildWarRewardPopup()
	{
		bGuildWarRewardPopupOpen = false;
		Show(GuildWarRewardPopup, false);
	}

	public void CloseGuildSmallPopup()
	{
		bGuildSmallPopupOpen = false;
		Show(GuildSmallPopup, false);
	}

	public void CloseGuildPopup()
	{
		bGuildPopupOpen = false;
		Show(GuildPopup, false);
	}
}
