/*
 * Shows another guild's public profile and member list, and lets the viewer open a member's lobby.
 * Awake caches the UIController. Init must come after it, because Init writes the guild index and
 * an "open" flag into GuildTowerUIMoveData, and SelectCloseBtn clears that flag. Each member row
 * is named "grade_accidx". The grid's alphabetic sort therefore groups rows by grade, and the
 * click handler recovers the account index by splitting the name. Flag downloads and lobby
 * responses are not handled at once: boolean flags mark them, and Update picks them up on a later
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;

public class PopupGuildInfo : MonoBehaviour
{
	public UILabel GuildJoinPeopleLabel;
	public UIScrollView GuildMemberScrollView;
	public UIGrid GuildMemberGrid;

	public UISprite GuildEmblemImg;
	public UILabel GuildLevelLabel;
	public UILabel GuildNameLabel;
	public UILabel GuildMasterNameLabel;
	public UILabel GuildIntroLabel;
	public UILabel GuildTypeLabel;
	public UILabel GuildTypeExplainLabel;

	/// <summary>
	/// The member row prefab is loaded once and reused on later calls.
	/// </summary>
	private GameObject tNew_GuildVisitMemberInfo = null;

	private Popup popup;
	private UIController _uiController;

	private GetGuildVisibleInfoResultParameter GetGuildVisibleInfoResult;
	/// <summary>
	/// Grade comes first so sorting by name keeps rows of the same grade together. Changing this
	/// order requires changing GuildMemberNameRule to match.
	/// </summary>
	private string strGuildMemeberNameRuleFormat = "{0}_{1}";
	
	/// <summary>
	/// The values are indexes into the parts of a split row name.
	/// </summary>
	private enum GuildMemberNameRule
	{
		GuildGrade = 0,
		Accidx,
	};

	private string[] getGuildMemberName(string _name)
	{
		return _name.Split('_');
	}

	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	private void Update()
	{
		if(bCountryFlag)
		{
			bCountryFlag = false;
			setCountryFlag();
		}

		GetPlayerLobbyInfoUpdate();
	}

	public void Init(Popup _popup, GetGuildVisibleInfoResultParameter _res)
	{
		popup = _popup;
		GetGuildVisibleInfoResult = _res;
    
		// Records which guild is open so the guild tower UI can refer to it. SelectCloseBtn resets
		// the boolean.
		_uiController.GuildTowerUIMoveData.nOpenRankGuildIdxInGuildTowerUI = GetGuildVisibleInfoResult.guildPrimeInfo.guildIdx;
		_uiController.GuildTowerUIMoveData.bOpenRankGuildMemberHomeInGuildTowerUI = true;
		setUI();
	}
	
	public void SelectCloseBtn()
	{
		_uiController.GuildTowerUIMoveData.bOpenRankGuildMemberHomeInGuildTowerUI = false;
		popup.PressCloseBtn();
	}

	private void setUI()
	{
		// The member count comes from memberList, while the rows below are built from
		// memberListEx.
		GuildJoinPeopleLabel.text = string.Format("{0} / {1}", GetGuildVisibleInfoResult.memberList.Count, GetGuildVisibleInfoResult.guildPrimeInfo.maxMembers);
		setGuildMemberList();
    
		GuildEmblemImg.spriteName = string.Format("guild_emblem{0}", GetGuildVisibleInfoResult.guildPrimeInfo.emblem);
		// MakePixelPerfect resets the sprite to its native size, so the 0.38 scale is applied
		// afterwards.
		GuildEmblemImg.MakePixelPerfect();
		GuildEmblemImg.transform.localScale = new Vector3(0.38f, 0.38f, 1f);
		GuildLevelLabel.text = SSLocalization.Format("GuildRaidUI", 33, GetGuildVisibleInfoResult.guildPrimeInfo.curlv);
		GuildNameLabel.text = GetGuildVisibleInfoResult.guildPrimeInfo.name;
		GuildMasterNameLabel.text = GetGuildVisibleInfoResult.guildPrimeInfo.gm_nickname;
		GuildIntroLabel.text = GetGuildVisibleInfoResult.guildPrimeInfo.introstr;
		// Only Free and Ask set these labels; any other join type leaves them unchanged.
		switch(GetGuildVisibleInfoResult.guildPrimeInfo.jointype)
		{
		case GuildJoinType.Free:
			GuildTypeLabel.text = SSLocalization.Format("GuildUI", 25);
			GuildTypeExplainLabel.text = SSLocalization.Format("GuildUI", 110);
			break;
		case GuildJoinType.Ask:
			GuildTypeLabel.text = SSLocalization.Format("GuildUI", 26);
			GuildTypeExplainLabel.text = SSLocalization.Format("GuildUI", 111);
			break;
		}
	}

	private void setGuildMemberList()
	{
		if(tNew_GuildVisitMemberInfo == null)
		{
			tNew_GuildVisitMemberInfo = Resmanager.Load("UI/ListItem/New_GuildVisitMemberInfo", "prefab") as GameObject;
		}

		string strIcon = null;
		Transform tMemberInfo = null;
		GameObject goMaster = null;
		GameObject goElder = null;

		for(int i=0; i<GetGuildVisibleInfoResult.memberListEx.Count; i++)
		{
			tMemberInfo = NGUITools.AddChild(GuildMemberGrid.gameObject, tNew_GuildVisitMemberInfo).transform;
			tMemberInfo.name = string.Format(strGuildMemeberNameRuleFormat, GetGuildVisibleInfoResult.memberListEx[i].mgrade, GetGuildVisibleInfoResult.memberListEx[i].accidx);
			tMemberInfo.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 33, GetGuildVisibleInfoResult.memberListEx[i].userLv);
			tMemberInfo.FindChild("Name").GetComponent<UILabel>().text = GetGuildVisibleInfoResult.memberListEx[i].nickname;
			// Only the largest unit is shown. For example, 1 day 5 hours shows the day count 1, 3
			// hours 20 minutes shows 3 hours, and 45 minutes shows 45.
			TimeSpan ts = DateTime.Now.Subtract(GetGuildVisibleInfoResult.memberListEx[i].recentPlayTime);
			string strLastTime = string.Empty;
			if (ts.Days > 0)
			{
				strLastTime = SSLocalization.Format("GuildUI", 116, ts.Days); // ~일전
			}
			else if (ts.Hours > 0)
			{
				strLastTime = SSLocalization.Format("GuildUI", 117, ts.Hours); // ~시간전
			}
			else
			{
				strLastTime = SSLocalization.Format("GuildUI", 118, ts.Minutes); // ~분전
			}
			tMemberInfo.FindChild("Time").GetComponent<UILabel>().text = strLastTime;

			strIcon = ManagerCS.instance.GetHeroCostumeIcon(GetGuildVisibleInfoResult.memberListEx[i].leaderHeroIdx, GetGuildVisibleInfoResult.memberListEx[i].leaderHero_cosidx, 0);
			tMemberInfo.FindChild("Sprite/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, strIcon);

			goMaster = tMemberInfo.FindChild("master").gameObject;
			goElder = tMemberInfo.FindChild("elder").gameObject;

			switch(GetGuildVisibleInfoResult.memberListEx[i].mgrade)
			{
			case GuildMemberGrade.Master:
				goMaster.SetActive(true);
				goElder.SetActive(false);
				break;
			case GuildMemberGrade.Elder:
				goMaster.SetActive(false);
				goElder.SetActive(true);
				break;
			case GuildMemberGrade.Member:
				goMaster.SetActive(false);
				goElder.SetActive(false);
				break;
			}

			// Flags are only collected here. They are fetched on the next Update, after all rows
			// exist.
			CountryFlagInfo countyflaginfo = new CountryFlagInfo();
			countyflaginfo.texture = tMemberInfo.FindChild("flag").GetComponent<UITexture>();
			countyflaginfo.countryCode = GetGuildVisibleInfoResult.memberListEx[i].contrycode;
			CountryFlagImgList.Add(countyflaginfo);

			// The viewer's own row has its visit button hidden, so a player cannot open their own
			// lobby from this list.
			if(NetworkCS.UserAccount.pid == GetGuildVisibleInfoResult.memberListEx[i].accidx)
			{
				tMemberInfo.FindChild("button").gameObject.SetActive(false);
			}
			else
			{
				tMemberInfo.FindChild("button").GetComponent<UIButton>().onClick.Clear();
				EventDelegate.Set(tMemberInfo.FindChild("button").GetComponent<UIButton>().onClick, selectVisitFriendBtn);
				
				tMemberInfo.FindChild("button").gameObject.SetActive(true);
			}
		}
    
		// Makes the next Update call setCountryFlag once.
		bCountryFlag = true;

		// Rows sort by the grade_accidx name string, so account indexes within a grade compare as
		// text, not as numbers.
		GuildMemberGrid.sorting = UIGrid.Sorting.Alphabetic;
		GuildMemberGrid.Reposition();
		GuildMemberScrollView.ResetPosition();
	}

	private class CountryFlagInfo
	{
		public UITexture texture;
		public string countryCode = string.Empty;
	}
	private List<CountryFlagInfo> CountryFlagImgList = new List<CountryFlagInfo>();
	private bool bCountryFlag;
	
	private void setCountryFlag()
	{
		for (int i = 0;i < CountryFlagImgList.Count;i++) 
		{
			// Each flag downloads in its own coroutine on this component, so the downloads stop if
			// this object is destroyed or deactivated.
			StartCoroutine(ManagerCS.instance.GetCountryFlag(CountryFlagImgList[i].countryCode, CountryFlagImgList[i].texture));
		}
	}

	private void selectVisitFriendBtn()
	{
		// UIButton.current is the button being clicked, and its parent is the member row whose
		// name holds the account index.
		Transform tParent = UIButton.current.transform.parent;
		if(tParent == null)
		{
			return;
		}

		string[] strMemberInfo = getGuildMemberName(tParent.name);
		// For a row named "Master_12345", splitting gives ["Master", "12345"], and the value at
		// index 1 parses to 12345. A name that is not numeric would make long.Parse throw.
		long accidx = long.Parse(strMemberInfo[(int)GuildMemberNameRule.Accidx]);

		List<object> lstSendObj = new List<object>();
		lstSendObj.Add(accidx);
		lstSendObj.Add((bool)false);
		// The request carries the account index followed by false. The response arrives through
		// GetPlayerLobbyInfoDlg.
		NetworkCS.instance.Connect(PacketType.GetPlayerLobbyInfoRequestParameter, lstSendObj, GetPlayerLobbyInfoDlg);
	}

	/// <summary>
	/// 방문 할 플레이어의 lobby 정보 얻어온다.
	/// </summary>
	private GetPlayerLobbyInfoResultParameter GetPlayerLobbyInfoResult;
	/// <summary>
	/// Set by the network callback and consumed by Update, so UI changes happen in the Update loop
	/// rather than inside the callback.
	/// </summary>
	private bool bGetPlayerLobbyInfoResult;
	
	private void GetPlayerLobbyInfoDlg(ref string obj)
	{
		GetPlayerLobbyInfoResult = JsonConvert.DeserializeObject<GetPlayerLobbyInfoResultParameter>(obj);
		bGetPlayerLobbyInfoResult = true;
	}

	private void GetPlayerLobbyInfoUpdate()
	{
		if(bGetPlayerLobbyInfoResult)
		{
			bGetPlayerLobbyInfoResult = false;
			// The response is applied only when CheckNetworkError returns true; otherwise it is
			// dropped.
			if(NetworkCS.CheckNetworkError())
			{
				_uiController.GetPlayerLobbyInfo = GetPlayerLobbyInfoResult;
				ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);
				// The costumes are registered before the switch to the friend lobby, so they are
				// in place when that UI opens.
				_uiController.ChangeUI2(UIState.FriendLobby);
			}
		}
	}
}
