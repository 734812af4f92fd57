using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;

/// <summary>
/// The guild lobby screen: its popups close one at a time on the back key (UIController), friend visits, and
/// the worship panel (where the guide quest's Worship navigation leads); with no guild, the guilds to join, the
/// search and the create panel.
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

	// The no-guild part (GetMyGuildInfo answered no guild): a row of GuildListItem in GuildGrid per guild (name,
	// master, level, members, its join or, asked already, its cancel), the search box, the create panel (GuildCreate).
	public GameObject NoGuildObj;
	public UIGrid GuildGrid;
	public GameObject GuildListItem;
	public UIInput SearchInput;
	public GameObject GuildCreateObj;

	UIController _uiController;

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
		StartCoroutine(Request<GuildAdmiration_GetJournalListResultParameter>(PacketType.GuildAdmiration_GetJournalListRequestParameter, null, delegate (GuildAdmiration_GetJournalListResultParameter res)
		{
			Show(GuildWorship.gameObject, true);
			GuildWorship.Init(res);
		}));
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

	/// <summary>
	/// With no guild: the guilds asked already and the recommended ones the guild lobby's entry fetched.
	/// </summary>
	void Start()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		bool bNoGuild = _uiController.GetMyGuildInfoResult.subcode != ErrorCode.Success;
		Show(NoGuildObj, bNoGuild);
		if (bNoGuild)
		{
			List<GuildShortDesc> guilds = new List<GuildShortDesc>(_uiController.GetRecommenderGuildResult.joinrequestList);
			guilds.AddRange(_uiController.GetRecommenderGuildResult.recommList);
			ShowGuilds(guilds);
		}
	}

	void ShowGuilds(List<GuildShortDesc> _guilds)
	{
		NGUITools.DestroyChildren(GuildGrid.transform);
		foreach (GuildShortDesc guild in _guilds)
		{
			Transform row = NGUITools.AddChild(GuildGrid.gameObject, GuildListItem).transform;
			row.name = guild.guildidx.ToString();
			row.FindChild("name").GetComponent<UILabel>().text = guild.guildname;
			row.FindChild("master").GetComponent<UILabel>().text = guild.guildmastername;
			row.FindChild("level").GetComponent<UILabel>().text = "Lv" + guild.guildlv;
			row.FindChild("member").GetComponent<UILabel>().text = guild.curmember + "/" + guild.maxmember;
			EventDelegate.Add(row.FindChild("join").GetComponent<UIButton>().onClick, () => JoinGuild(guild));
			EventDelegate.Add(row.FindChild("cancel").GetComponent<UIButton>().onClick, () => CancelJoinGuild(guild.guildidx));
			ShowAsked(row, _uiController.GetRecommenderGuildResult.joinrequestList.Exists(asked => asked.guildidx == guild.guildidx));
		}
		GuildGrid.Reposition();
	}

	// A guild asked already shows its cancel in place of its join.
	void ShowAsked(Transform _row, bool _bAsked)
	{
		_row.FindChild("join").gameObject.SetActive(!_bAsked);
		_row.FindChild("cancel").gameObject.SetActive(_bAsked);
	}

	/// <summary>
	/// Accepted at once, the player is in the guild and the guild lobby opens as for a member; else the guild is
	/// asked.
	/// </summary>
	void JoinGuild(GuildShortDesc _guild)
	{
		StartCoroutine(Request<JoinGuildResultParameter>(PacketType.JoinGuildRequestParameter, new List<object> { _guild.guildidx }, delegate (JoinGuildResultParameter res)
		{
			if (res.bNowAccepted)
			{
				NetworkCS.bGuildJoin = true;
				_uiController.GetEnterLobby.bJoinGuild = true;
				_uiController.ChangeUI2(UIState.GuildLobby);
				return;
			}
			_uiController.GetRecommenderGuildResult.joinrequestList.Add(_guild);
			ShowAsked(GuildGrid.transform.FindChild(_guild.guildidx.ToString()), true);
		}));
	}

	void CancelJoinGuild(int _guildidx)
	{
		StartCoroutine(Request<CancelJoinGuildRequestResultParameter>(PacketType.CancelJoinGuildRequestRequestParameter, new List<object> { _guildidx }, delegate (CancelJoinGuildRequestResultParameter res)
		{
			_uiController.GetRecommenderGuildResult.joinrequestList.RemoveAll(asked => asked.guildidx == _guildidx);
			ShowAsked(GuildGrid.transform.FindChild(_guildidx.ToString()), false);
		}));
	}

	/// <summary>
	/// The guilds of the name in the search box; an empty name asks nothing.
	/// </summary>
	public void SelectSearchBtn()
	{
		if (string.IsNullOrEmpty(SearchInput.value))
			return;
		StartCoroutine(Request<SearchGuildResultParameter>(PacketType.SearchGuildRequestParameter, new List<object> { SearchInput.value }, res => ShowGuilds(res.searchList)));
	}

	public void SelectGuildCreateBtn()
	{
		Show(GuildCreateObj, true);
	}

	// A request of this screen with its parameters; its reply, when it is no error, is acted on in a frame after the
	// network's receive.
	IEnumerator Request<T>(PacketType _type, List<object> _params, System.Action<T> _onReply)
	{
		string reply = null;
		NetworkCS.instance.Connect(_type, _params, delegate (ref string p) { reply = p; });
		while (reply == null)
			yield return null;
		if (NetworkCS.CheckNetworkError())
			_onReply(JsonConvert.DeserializeObject<T>(reply));
	}
}
