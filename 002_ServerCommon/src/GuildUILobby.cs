using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;

/// <summary>
/// The guild lobby screen: its popups close one at a time on the back key (UIController), friend visits, and
/// the worship panel (where the guide quest's Worship navigation leads).
/// </summary>
public class GuildUILobby : MonoBehaviour
{
	public GameObject GuildVisitPopup;
	public GameObject GuildFlagSelectPopup;
	public GameObject GuildWarRewardPopup;
	public GameObject GuildSmallPopup;
	public GameObject GuildPopup;
	public GuildWorshipUI GuildWorship;

	public bool bGuildFlagSelectPopupOpen = false;
	public bool bGuildWarRewardPopupOpen = false;
	public bool bGuildSmallPopupOpen = false;
	public bool bGuildPopupOpen = false;

	// The reply to the worship journal request, kept until OpenWorship reads it.
	string worshipJournal = null;

	static void Show(GameObject _obj, bool _b)
	{
		if (_obj != null)
			_obj.SetActive(_b);
	}

	public void VisitFriend()
	{
		Show(GuildVisitPopup, true);
	}

	/// <summary>
	/// The worship panel, over the journal of the guildmates worshipped already.
	/// </summary>
	public void SelectWorshipBtn()
	{
		worshipJournal = null;
		NetworkCS.instance.Connect(PacketType.GuildAdmiration_GetJournalListRequestParameter, null, delegate (ref string p) { worshipJournal = p; });
		StartCoroutine(OpenWorship());
	}

	IEnumerator OpenWorship()
	{
		while (worshipJournal == null)
			yield return null;
		if (NetworkCS.CheckNetworkError())
		{
			Show(GuildWorship.gameObject, true);
			GuildWorship.Init(JsonConvert.DeserializeObject<GuildAdmiration_GetJournalListResultParameter>(worshipJournal));
		}
	}

	/// <summary>
	/// The guild tower: ChangeUI2 fetches the guild's tower season, then opens it.
	/// </summary>
	public void SelectGuildTowerBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI2(UIState.GuildTower);
	}

	/// <summary>
	/// The guild war: ChangeUI2 fetches the war's lobby state, then opens its map.
	/// </summary>
	public void SelectGuildWarBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI2(UIState.GuildWarLobby);
	}

	/// <summary>
	/// The guild treasure hunter: ChangeUI2 fetches the finds and the registrations, then opens it.
	/// </summary>
	public void SelectGuildTreasureHunterBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI2(UIState.GuildTreasureHunter);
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
