/*
 * Drives a guild tower screen. On Awake it reads lobby and raid-entry results from the scene's
 * UIController, fills the guild fields and initializes two helper objects, one for tower
 * information and one for rankings, before they draw their UI. Button handlers mostly forward to
 * those helpers or to the controller. Update polls a flag set by the notice-board network
 * callback, so the popup is opened from Update, and then ticks both helpers every frame. The back
 * button is rewired one frame after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using Guild = ServerCommon.Guild;
using GuildConquest = ServerCommon.GuildConquest;

public class GuildTowerUI : MonoBehaviour
{
	public UISprite[] TowerGuildEmblemImgs;
	public UILabel[] TowerGuildNameLabels;
	public UILabel CurrRankDifficultLabel;
	public GameObject RankDifficultObj;
	public UIGrid RankDifficultGrid;
	public UIScrollView RankScrollView;
	public UIGrid RankGrid;

	public UILabel RankGuildLevelLabel;
	public UILabel RankGuildNameLabel;
	public UISprite RankGuildEmblemImg;
	public UILabel RankGuildMasterNameLabel;
	public UILabel RankGuildCurrRankLabel;
	public UILabel RankGuildScoreLabel;
	public UILabel RankGuildJoinPeopleLabel;
	public UILabel RankMyScoreLabel;
	public UILabel NextSeasonDifficult;
	public GameObject NoticeNewMarkObj;

	private UIController _uiController;

	private GuildTowerInformation _GuildTowerInformation = new GuildTowerInformation();
	[HideInInspector]
	public ServerCommon.Guild.GuildMemberGrade MyGuildGrade = Guild.GuildMemberGrade.None;

	private GuildTowerRank _GuildTowerRank = new GuildTowerRank();

	//battle rank
	public GameObject TowerDifficultBtnObj;
	public UIGrid TowerDifficultBtnGrid;
	public UILabel TowerDifficultBtnLabel;
	[HideInInspector]
	public UILabel TimeLabel;

	[HideInInspector]
	public GameObject SelectObj;

	[HideInInspector]
	public int nMyGuildIdx = 0;
	[HideInInspector]
	public int nTowerMaxDifficult = 0;
	[HideInInspector]
	public int nTowerDifficult = 0;

	/// <summary>
	/// Hand-off between the network callback and Update: the callback stores the parsed result and
	/// sets the flag, and Update consumes both.
	/// </summary>
	GuildConquest.GetGuildNoticeBoardResultParameter GetGuildNoticeBoardResult;
	bool bGetGuildNoticeBoardResult = false;

	void Awake()
	{
		// Requires a scene object named "UIObject" with a UIController; if it is missing,
		// GetComponent is called on null and the following initialization throws.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		initGuildTowerUI();
	}

	void Start()
	{
		ManagerCS.instance.MissionNoticePopup();
		StartCoroutine(SetBackBtn());
	}

	void Update()
	{
		GetGuildNoticeBoardUpdate();

		_GuildTowerInformation.Update();
		_GuildTowerRank.Update();
	}

	IEnumerator SetBackBtn()
	{
		// Runs a frame after Start; Clear drops every existing click handler, so the back button
		// then only calls SelectBackBtn.
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	//엔터로비로 복귀
	public void SelectBackBtn()
	{
		_uiController.PopUI();
	}

	//길드요청사항보기
	public void SelectNoticeBtn()
	{
		// The request carries only the guild index; the reply arrives in GetGuildNoticeBoardDlg.
		List<object> guildAgrs = new List<object>();
		guildAgrs.Add(nMyGuildIdx);
		NetworkCS.instance.Connect(PacketType.GetGuildNoticeBoardRequestParameter, guildAgrs, GetGuildNoticeBoardDlg, false);
	}

	// 오른쪽 길드정보
	public void SelectActiveRankDifficultBtn()
	{
		_GuildTowerRank.SetActiveDifficultListBtn();
	}

	public void SelectDeActiveRankDifficultBtn()
	{
		_GuildTowerRank.SetDeActiveDifficultListBtn();
	}

	void initGuildData()
	{
		MyGuildGrade = (Guild.GuildMemberGrade)_uiController.EnterGuildRaidWorldResult.myGrade;

		// Prefers the guild index from the lobby entry and falls back to the guild info result
		// when it is zero or negative.
		if (_uiController.GetEnterLobby.guildInfo.guildIdx > 0)
		{
			nMyGuildIdx = _uiController.GetEnterLobby.guildInfo.guildIdx;
		}
		else
		{
			nMyGuildIdx = _uiController.GetMyGuildInfoResult.guildPrimeInfo.guildIdx;
		}

		// The maximum is the number of difficulty rows, so a table of 5 rows gives 5.
		nTowerMaxDifficult = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Count;

		nTowerDifficult = _uiController.EnterGuildRaidWorldResult.nextDifficulty;
		// Find returns null when no row has the next difficulty, and the next-season label then
		// keeps its previous text.
		GuildRaidTable.GuildRaidDifficult _GuildRaidDifficult = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == nTowerDifficult);

		if (_GuildRaidDifficult != null)
		{
			// The row's desc_csv is localized first and then inserted into the format of entry
			// 166.
			NextSeasonDifficult.text = SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, 166, SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, _GuildRaidDifficult.desc_csv));

		}


		// The helpers are initialized only after MyGuildGrade, nMyGuildIdx and the difficulty
		// fields are set; initGuildTowerUI later calls their SetUI methods.
		_GuildTowerRank.Init();
		_GuildTowerInformation.Init();
	}

	void setTowerNoticeUI(bool _newMark)
	{
		if (_newMark)
		{
			NoticeNewMarkObj.SetActive(true);
		}
		else
		{
			NoticeNewMarkObj.SetActive(false);
		}
	}

	void initGuildTowerUI()
	{
		initGuildData();

		setTowerNoticeUI(_uiController.EnterGuildRaidWorldResult.bNewNotice);

		_GuildTowerInformation.SetUIInformation();
		_GuildTowerRank.SetUIRank();
	}

	public string GetGuildTowerName(int _type)
	{
		string str = string.Empty;
		// Maps each tower type to GuildRaidUI entries 1 to 4; any other value returns an empty
		// string.
		switch ((GuildTowerType)_type)
		{
			case GuildTowerType.Tower1:
				{
					str = SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, 1);
				}
				break;
			case GuildTowerType.Tower2:
				{
					str = SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, 2);
				}
				break;
			case GuildTowerType.Tower3:
				{
					str = SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, 3);
				}
				break;
			case GuildTowerType.Tower4:
				{
					str = SSLocalization.Format(LocalizationTable.Alias.GuildRaidUI, 4);
				}
				break;
		}

		return str;
	}

	/// <summary>
	/// 길드 요청사항(Notice) 게시
	/// </summary>
	private void GetGuildNoticeBoardDlg(ref string obj)
	{
		// Only parses and raises the flag; the popup is built later in GetGuildNoticeBoardUpdate.
		GetGuildNoticeBoardResult = Newtonsoft.Json.JsonConvert.DeserializeObject<GuildConquest.GetGuildNoticeBoardResultParameter>(obj);
		bGetGuildNoticeBoardResult = true;
	}

	private void GetGuildNoticeBoardUpdate()
	{
		if (bGetGuildNoticeBoardResult)
		{
			// The flag is cleared before the error check, so each response is handled once even
			// when it reports an error.
			bGetGuildNoticeBoardResult = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				// The popup receives the stored grade and guild index along with the result.
				PopupManager.instance.MakeGuildTowerNoticePopup(GetGuildNoticeBoardResult, MyGuildGrade, nMyGuildIdx);
			}
		}
	}

	///////////////길드원 정보
	public void SelectTowerInfoLeftBtn()
	{
		_GuildTowerInformation.SetDifficultLeftBtn();
	}

	public void SelectTowerInfoRightBtn()
	{
		_GuildTowerInformation.SetDifficultRightBtn();
	}

	public void SelectActiveTowerDifficultBtn()
	{
		_GuildTowerInformation.SetActiveDifficultListBtn();
	}

	public void SelectDeActiveTowerDifficultBtn()
	{
		_GuildTowerInformation.SetDeActiveDifficultListBtn();
	}

	public void SelectRewardInfoBtn()
	{
		_GuildTowerInformation.SetRewardInfoBtn();
	}

	public void SelectTowerBattleUIBtn()
	{
		_GuildTowerInformation.SetTowerBattleUIBtn();
	}
}
