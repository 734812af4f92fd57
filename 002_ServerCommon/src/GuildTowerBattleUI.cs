/*
 * Builds the guild tower battle screen from the ready-combat data already stored on the
 * UIController, and starts a tower battle. Awake resolves the leader hero and the table rows for
 * difficulty, tower category, current floor, score tiers and buffs into TowerTableInfo. It then
 * fills a scrollable bar of floor panels plus an end-boss panel, the boss special-buff list, and
 * the left and right panels for either a normal floor or the boss floor. Tapping a floor panel
 * parses the floor from the panel's name and refreshes the right panel and highlight. The start
 * button sends a request whose callback only stores the result and raises a flag, and Update
 * consumes that flag to enter the game or handle the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;

public class GuildTowerBattleUI : MonoBehaviour
{
	#region variables

	#region GuildTower Leader Info

	/// <summary>
	/// Hero found from the first squad slot of the team whose teamidx equals usingTeamIdx. InitData
	/// sets it and InitBattleProgressInfo reads it for the "me" icon, so InitData must run first.
	/// </summary>
	private HeroCompanion LeaderHeroCompanion;

	#endregion

	#region Guilda Info
	/// <summary>
	/// Copied from NetworkCS.iGuildIdx in InitData, then sent in the start request and passed to
	/// EnterInGameGuildTower.
	/// </summary>
	private int nGuildIdx;
	#endregion

	#region GuildTower TableInfo Set RU
	private enum FloorOrderState
	{
		Ing,
		End,
	}
	/// <summary>
	/// bTowerExBossMode is set from curBossSeqID before InitTableData runs, because the category
	/// and special-buff lookups there take it as an argument.
	/// </summary>
	private void InitData()
	{
		TeamSquadParameter Team = _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx);
		TeamSquadParameter.TeamNode LeaderHeroSquad = Team.herolist[0];
		LeaderHeroCompanion = _uiController.GetHeroList.heroes.Find(row => row.manidx == LeaderHeroSquad.hsidx);
		nGuildIdx = NetworkCS.iGuildIdx;
		bTowerExBossMode = false;

		if (_uiController.ReadyGuildRaidCombatResult.curBossSeqID > 0)
			bTowerExBossMode = true;

		InitTableData();
	}

	/// <summary>
	/// Each lookup is stored before its null check, so a failed lookup leaves that field null and
	/// stops the chain. Later fields keep the empty instances created by GuildTowerTableInfo.
	/// </summary>
	private void InitTableData()
	{
		TowerTableInfo.difficultInfo = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == _uiController.ReadyGuildRaidCombatResult.difficulty);
		if (TowerTableInfo.difficultInfo == null)
			return;

		TowerTableInfo.cateInfo = TableManagerCS.instance.GuildRaidTable.GetTowerCateInfo(_uiController.ReadyGuildRaidCombatResult.seasonInfo.towerType, bTowerExBossMode);
		if (TowerTableInfo.cateInfo == null)
			return;

		TowerTableInfo.TowerInfo = TableManagerCS.instance.GuildRaidTable.GetTowerInfo(_uiController.ReadyGuildRaidCombatResult.difficulty, _uiController.ReadyGuildRaidCombatResult.seasonInfo.towerType, _uiController.ReadyGuildRaidCombatResult.floor);
		if (TowerTableInfo.TowerInfo == null)
			return;

		TowerTableInfo.scoreInfoList = TableManagerCS.instance.GuildRaidTable.GetTowerFloorScoreList(_uiController.ReadyGuildRaidCombatResult.difficulty, _uiController.ReadyGuildRaidCombatResult.seasonInfo.towerType, _uiController.ReadyGuildRaidCombatResult.floor);
		if (TowerTableInfo.scoreInfoList == null)
			return;

		//시즌 BossBuff
		for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.raidBuff.Count; i++)
		{
			// The first raidBuff row, in table order, whose buffIdx appears as a value in
			// actGuildRaidBuffList wins. If none match, bossBuffInfo stays the empty default
			// instance that the buff popup and EnterInGameGuildTower then receive.
			Numeric32 bossBuff = _uiController.ReadyGuildRaidCombatResult.actGuildRaidBuffList.Find(row => row.value == TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx);
			if (bossBuff != null)
			{
				TowerTableInfo.bossBuffInfo = TableManagerCS.instance.GuildRaidTable.raidBuff[i];
				break;
			}
		}

		TowerTableInfo.bossSpecialBuffList = ManagerCS.instance.GetGuildTowerBossSpecialBuffList(_uiController.ReadyGuildRaidCombatResult.difficulty, _uiController.ReadyGuildRaidCombatResult.seasonInfo.towerType, bTowerExBossMode);
	}
	/// <summary>
	/// Holder for every table row this screen reads. Each field starts as an empty instance, so
	/// readers only see null when an InitTableData lookup returned null.
	/// </summary>
	private class GuildTowerTableInfo
	{
		public GuildRaidTable.GuildRaidDifficult difficultInfo = new GuildRaidTable.GuildRaidDifficult();
		public GuildRaidTable.GuildTowerCateList cateInfo = new GuildRaidTable.GuildTowerCateList();
		public GuildRaidTable.GuildTowerList TowerInfo = new GuildRaidTable.GuildTowerList();
		public List<GuildRaidTable.GuildFloorScore> scoreInfoList = new List<GuildRaidTable.GuildFloorScore>();
		public GuildRaidTable.GuildRaidBuff bossBuffInfo = new GuildRaidTable.GuildRaidBuff();
		public List<GuildRaidTable.GuildTowerBossSpecialBuffInfo> bossSpecialBuffList = new List<GuildRaidTable.GuildTowerBossSpecialBuffInfo>();
	}
	#endregion

	#region GuildTowerBattleUI Info RU

	/// <summary>
	/// Indexed by state minus one: element 0 is shown for Normal and element 1 for Boss, as chosen
	/// in InitGuildTowerBattleState.
	/// </summary>
	[Header("Left Info")]
	public GameObject[] LeftInfo;

	public UILabel TowerDifficultLabel;
	public UILabel TowerNameLabel;
	public UILabel TowerTimeLabel;
	public UIGrid TowerMonsterGrid;//몬스터 아이콘 Grid
	/// <summary>
	/// setMonsterInfo addresses indexes 0 to 5 directly, so the array needs at least six entries.
	/// </summary>
	public IconLoad[] TowerMonsterIcons;//max = 6
	/// <summary>
	/// Paired by index with TowerScoreValueLabels, so the value array must be at least as long as
	/// this one.
	/// </summary>
	public UILabel[] TowerScoreTitleLabels;
	public UILabel[] TowerScoreValueLabels;
	public UISprite BossImg;
	public UILabel BossDifficultLabel;
	public UILabel BossNameLabel;
	public UILabel BossRankLabel;
	public UILabel BossGuildScoreLabel;
	public UILabel BossFloorScoreLabel;
	public UILabel BossMyScoreLabel;
	public UILabel BossJoinCountLabel;
	public UILabel BossTimeLabel;

	/// <summary>
	/// Same index rule as LeftInfo: element 0 for Normal, element 1 for Boss, switched in
	/// setGuildFloorRightInfo.
	/// </summary>
	[Header("Right Info")]
	public GameObject[] RightInfo;
	public UIScrollView TowerBattleBarScrollView;//층수 Grid ScrollView
	public UIGrid TowerBattleBarGrid;
	public UILabel TowerBattleRecordTitleLabel;
	public UILabel TowerBattleRecordScoreLabel;
	public UILabel TowerBattleRecordMemberCountLabel;

	#region Boss Special Buff(길드 보스 특수 버프)

	public UIScrollView BossSpecialBuffScrollView;
	public UIGrid BossSpecialBuffGrid;

	#endregion

	#endregion

	#region Set Prefab

	/// <summary>
	/// Panel names are "order_floor", both padded to two digits. Floor panels use order "00" and
	/// the end-boss panel uses "01", so the alphabetic grid sort puts floors first and the boss
	/// last. For example, with maxfloor 10 the names are "00_01".."00_10" and "01_11".
	/// </summary>
	private const string strGuildTowerBattleFloorNameRule = "{0}_{1}";
	/// <summary>
	/// Positions of the parts after getGuildTowerBattleFloorName splits a panel name.
	/// </summary>
	private enum GuildTowerBattleFloorNameRule
	{
		OrderId = 0,
		Floor,//층 수
	}

	#region Set Thumbnail Sprite Name
	/// <summary>
	/// Floor background sprites: the player's current floor, floors above it that are not yet
	/// cleared, and floors below it that are cleared.
	/// </summary>
	private const string CurrentFloorSpriteName = "guild_bar_me";
	private const string NotClearFloorSpriteName = "guild_bar";
	private const string ClearFloorSpriteName = "guild_bar_clear";
	#endregion

	#region Load Prefab
	/// <summary>
	/// Prefabs are loaded on first use and kept for reuse within this instance.
	/// </summary>
	private GameObject tGuildTowerEndFloorList;
	private GameObject tGuildTowerFloorList;
	private GameObject tIconGuildTowerFloorMember;
	private GameObject tGuildTowerBossSpecialBuffList;
	#endregion

	#endregion

	#region Tower Floor State

	private bool bTowerExBossMode;
	private GuildTowerTableInfo TowerTableInfo = new GuildTowerTableInfo();

	/// <summary>
	/// Max aliases Boss (2), so the panel loops run i = 0 and 1 and compare i + 1 to the state.
	/// NONE is 0 and matches no panel.
	/// </summary>
	private enum GuildTowerBattleUIState
	{
		NONE,
		Normal,
		Boss,

		Max = Boss,
	}

	#endregion

	#region GuildFloorPrefabInfo

	/// <summary>
	/// Pairs a floor number with its panel so setBattleProgressInfo can find the panel to
	/// highlight.
	/// </summary>
	private class FloorPrefabInfo
	{
		public int floorNumber;
		public Transform prefab;
	}

	private List<FloorPrefabInfo> floorPrefabInfoList = new List<FloorPrefabInfo>();

	#endregion

	#region protocol

	/// <summary>
	/// Written by StartGuildRaidCombatDlg and read by ProtocolUpdate once
	/// bStartGuildRaidCombatResult is raised.
	/// </summary>
	private StartGuildRaidCombatResultParameter StartGuildRaidCombatResult;
	private bool bStartGuildRaidCombatResult;

	/// <summary>
	/// Blocks repeat sends. It is cleared only on a failed response, so after a successful start it
	/// stays set.
	/// </summary>
	private bool bStartBtn;
	#endregion
	#endregion

	#region functions

	#region GuildTower basic Settings
	/// <summary>
	/// Splits a panel name on '_', e.g. "00_07" gives ["00", "07"].
	/// </summary>
	private string[] getGuildTowerBattleFloorName(string _name)
	{ return _name.Split('_'); }
	#endregion

	#region GuildTower UIController Info
	private UIController _uiController;
	#endregion

	#region Awake

	/// <summary>
	/// All building happens here, so TowerTableInfo and the floor panels already exist when Start
	/// scrolls the bar.
	/// </summary>
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		initGuildTowerBattleUI();
	}

	#endregion

	#region Start

	/// <summary>
	/// The back-button rewire runs as a coroutine that waits one frame. The scroll targets the
	/// player's current floor.
	/// </summary>
	void Start()
	{
		ManagerCS.instance.RenewalGuideQuestUpdate();
		ManagerCS.instance.MissionNoticePopup();

		StartCoroutine(SetBackBtn());
		moveTowerBattleBarScroll(TowerTableInfo.TowerInfo.twfloor);
	}
	#endregion

	#region Update

	/// <summary>
	/// Polls for a finished start-combat response every frame.
	/// </summary>
	void Update()
	{
		ProtocolUpdate();
	}

	#endregion
	#endregion

	#region UI CaliBack Function
    private IEnumerator SetBackBtn()
    {
        yield return null;
        // Clearing first leaves SelectBackBtn as the only click handler on the shared back button.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SelectBackBtn)));
    }

	/// <summary>
	/// If the top of the PreState stack is the guild tower screen, the move data is reset and that
	/// screen is shown again; otherwise the previous UI is popped.
	/// </summary>
	public void SelectBackBtn()
	{
		if (_uiController.PreState.Peek() == UIState.GuildTower)
		{
			_uiController.GuildTowerUIMoveData.Init();
			_uiController.ChangeUI2(UIState.GuildTower, true);
		}
		else
		{
			_uiController.PopUI();
		}
	}

	public void SelectHelpBtn()
	{
		PopupManager.instance.MakeGuildTowerHelpPopup();
	}

	public void SelectFloorInfoBtn()
	{
		PopupManager.instance.MakeGuildTowerFloorInfoPopup(_uiController.ReadyGuildRaidCombatResult.memberList);
	}

	public void SelectTeamManagermentBtn()
	{
		//팀 관리
		_uiController.ChangeUI2(UIState.TeamManagement, false);
	}

	public void SelectEquipBtn()
	{
		//장비
		_uiController.ChangeUI2(UIState.EquipEX, false);
	}

	public void SelectBossBuffInfoBtn()
	{
		PopupManager.instance.MakeGuildTowerBossBuffInfoPopup(TowerTableInfo.bossBuffInfo);
	}

	/// <summary>
	/// The ticket count is checked before the remaining season time, and the request is sent only
	/// when both are positive.
	/// </summary>
	public void SelectGuildTowerBattleStartBtn()
	{
		//start Btn
		if (_uiController.ReadyGuildRaidCombatResult.grFinance.curTicket <= 0)
		{
			//출전 횟수가 부족합니다. 출전 횟수는 길드원 레벨이 되면 자동으로 회복됩니다
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 108));
		}
		else if (_uiController.ReadyGuildRaidCombatResult.seasonInfo.remainTimes <= 0)
		{
			//입장 가능 시간이 초과됐습니다
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104));
		}
		else
		{
			ReceiveStartGuildRaidCombat();
		}
	}

	#endregion

	#region GuildTower Battle UI

	/// <summary>
	/// Order matters: InitData fills the tables, InitBattleProgressInfo fills floorPrefabInfoList,
	/// and InitGuildTowerBattleState then highlights a floor through that list.
	/// </summary>
	private void initGuildTowerBattleUI()
	{
		InitData();
		InitBattleProgressInfo();
		InitBossSpecialBuffInfo();
		InitGuildTowerBattleState();
	}

	/// <summary>
	/// The player is treated as on the boss floor when twfloor reaches maxfloor. For example, with
	/// maxfloor 10 and twfloor 10, only the boss panel is filled, and the normal floor, monster and
	/// score labels are left untouched.
	/// </summary>
	private void InitGuildTowerBattleState()
	{
		GuildTowerBattleUIState state = GuildTowerBattleUIState.Normal;
		if (TowerTableInfo.TowerInfo.twfloor >= TowerTableInfo.cateInfo.maxfloor)
		{
			state = GuildTowerBattleUIState.Boss;
		}

		switch (state)
		{
			case GuildTowerBattleUIState.Normal:
				setFloorInfo();
				setMonsterInfo();
				setScoreInfo();
				break;
			case GuildTowerBattleUIState.Boss:
				setBossFloorInfo();
				break;
		}

		setGuildFloorRightInfo(TowerTableInfo.TowerInfo.twfloor);

		for (int i = 0; i < (int)GuildTowerBattleUIState.Max; i++)
		{
			if (i + 1 == (int)state)
			{
				LeftInfo[i].SetActive(true);
			}
			else
			{
				LeftInfo[i].SetActive(false);
			}
		}
	}

	//하단 층 전투 정보
	private void setFloorInfo()
	{
		// Only called for the Normal state, so TowerNameLabel always receives a floor number below
		// maxfloor.
		TowerDifficultLabel.text = string.Format("[b]{0}",
			SSLocalization.Get("GuildRaidUI", TowerTableInfo.difficultInfo.desc_csv));
		TowerNameLabel.text = SSLocalization.Format("GuildRaidUI", 50,
			TableManagerCS.instance.GuildRaidTable.GetTowerCateCSV(TowerTableInfo.cateInfo.name_csv),
			TowerTableInfo.TowerInfo.twfloor);

		#region 타워 도전 가능 시간
		// remainTimes is read as seconds. For example, 90000 s is 1 day 1 hour and uses the
		// day/hour text, while 7200 s has 0 days and shows 2 hours 0 minutes.
		TimeSpan time = new TimeSpan(0, 0, _uiController.ReadyGuildRaidCombatResult.seasonInfo.remainTimes);
		if (time.Days <= 0)
		{
			//{0} 시간 {1} 분
			TowerTimeLabel.text = SSLocalization.Format("GuildRaidUI", 49, time.Hours, time.Minutes);
		}
		else
		{
			//{0} 일 {1} 시간
			TowerTimeLabel.text = SSLocalization.Format("GuildRaidUI", 48, time.Days, time.Hours);
		}
		#endregion
	}

	//해당 층 몬스터 아이콘
	private void setMonsterInfo()
	{
		// Each table monster slot maps to the icon with the same position; Reposition runs once
		// after all six are set.
		setMonsterIcon(TowerMonsterIcons[0], TowerTableInfo.TowerInfo.monster1);
		setMonsterIcon(TowerMonsterIcons[1], TowerTableInfo.TowerInfo.monster2);
		setMonsterIcon(TowerMonsterIcons[2], TowerTableInfo.TowerInfo.monster3);
		setMonsterIcon(TowerMonsterIcons[3], TowerTableInfo.TowerInfo.monster4);
		setMonsterIcon(TowerMonsterIcons[4], TowerTableInfo.TowerInfo.monster5);
		setMonsterIcon(TowerMonsterIcons[5], TowerTableInfo.TowerInfo.monster6);//적 아이콘은 6개

		TowerMonsterGrid.Reposition();
	}

	/// <summary>
	/// A monster index with no HeroTable entry hides its icon instead of loading an image.
	/// </summary>
	private void setMonsterIcon(IconLoad _icon, int _monsterIdx)
	{
		HeroBases HeroTable = TableManagerCS.instance.HeroTable.FindHeroBase(_monsterIdx);
		if (HeroTable == null)
		{
			_icon.gameObject.SetActive(false);
			return;
		}

		_icon.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, HeroTable.g_index);
		_icon.gameObject.SetActive(true);
	}

	//해당 층 점수 보상
	private void setScoreInfo()
	{
		// Labels beyond the tier count are hidden. The first and last tiers show a single member
		// count, and middle tiers show a range. With three tiers, 0 and 2 use the single form and
		// 1 uses the range; with one tier, index 0 is also the last.
		for (int i = 0; i < TowerScoreTitleLabels.Length; i++)
		{
			if (i >= TowerTableInfo.scoreInfoList.Count)
			{
				TowerScoreTitleLabels[i].gameObject.SetActive(false);
				continue;
			}

			if (i == 0 || i == TowerTableInfo.scoreInfoList.Count - 1)
			{
				//{0} 명 공략 시
				TowerScoreTitleLabels[i].text = SSLocalization.Format("GuildRaidUI", 56,
				TowerTableInfo.scoreInfoList[i].needMembers);
			}
			else
			{
				//{0} ~ {1} 명
				TowerScoreTitleLabels[i].text = SSLocalization.Format("GuildRaidUI", 57,
				TowerTableInfo.scoreInfoList[i].needMembers, TowerTableInfo.scoreInfoList[i].maxMembers);
			}

			//{0} 점
			TowerScoreValueLabels[i].text = SSLocalization.Format("GuildRaidUI", 58,
				TowerTableInfo.scoreInfoList[i].scores.ToString("#,##0"));

			TowerScoreTitleLabels[i].gameObject.SetActive(true);
		}
	}

	//상단 길드타워 층수 바
	private void InitBattleProgressInfo()
	{
		//엔드 보스 아이콘
		if (tGuildTowerEndFloorList == null)
		{
			tGuildTowerEndFloorList = Resmanager.Load("UI/ListItem/GuildTowerEndFloorList", "prefab") as GameObject;
		}

		// The end-boss panel is added before the floor panels, but the alphabetic sort at the end
		// places it last. Its sprite name uses the category id, matching BossImg in
		// setBossFloorInfo.
		Transform endFloorList = null;
		endFloorList = NGUITools.AddChild(TowerBattleBarGrid.gameObject, tGuildTowerEndFloorList).transform;

		endFloorList.FindChild("bossImg").GetComponent<UISprite>().spriteName = string.Format("g_boss_{0}", TowerTableInfo.cateInfo.cateid);
		endFloorList.name = string.Format(strGuildTowerBattleFloorNameRule, 1.ToString("00"), (TowerTableInfo.cateInfo.maxfloor + 1).ToString("00"));

		//층수 아이콘
		if (tGuildTowerFloorList == null)
		{
			tGuildTowerFloorList = Resmanager.Load("UI/ListItem/GuildTowerFloorList", "prefab") as GameObject;
		}

		//길드원 아이콘
		if (tIconGuildTowerFloorMember == null)
		{
			tIconGuildTowerFloorMember = Resmanager.Load("UI/Icon/IconGuildTowerFloorMember", "prefab") as GameObject;
		}

		Transform leaderList = null;
		Transform memberList = null;
		UIGrid GuildGrid = null;
		UIGrid MyGrid = null;
		// One panel per floor, numbered i + 1 from 1 to maxfloor.
		for (int i = 0; i < TowerTableInfo.cateInfo.maxfloor; i++)
		{
			Transform panel = NGUITools.AddChild(TowerBattleBarGrid.gameObject, tGuildTowerFloorList).transform;

			GuildGrid = panel.FindChild("guildGrid").GetComponent<UIGrid>();
			MyGrid = panel.FindChild("myGrid").GetComponent<UIGrid>();

			panel.name = string.Format(strGuildTowerBattleFloorNameRule, 0.ToString("00"), (i + 1).ToString("00"));//층수 배경

			#region Floor Background
			// The current floor gets the "me" sprite and the leader's costume icon in myGrid.
			// Floors above it get the not-cleared sprite and floors below it get the cleared
			// sprite.
			if (TowerTableInfo.TowerInfo.twfloor == i + 1)
			{
				panel.GetComponent<UISprite>().spriteName = CurrentFloorSpriteName;

				//자신의 길드원 아이콘 미리 노출하기
				leaderList = NGUITools.AddChild(MyGrid.gameObject, tIconGuildTowerFloorMember).transform;
				leaderList.name = string.Format("{0}", TowerTableInfo.TowerInfo.twfloor);

				leaderList.FindChild("default").gameObject.SetActive(false);
				leaderList.FindChild("me").gameObject.SetActive(true);

				//Image
				string iconLeader = ManagerCS.instance.GetHeroCostumeIcon(LeaderHeroCompanion.idx,
																		  0,
																		  LeaderHeroCompanion.cosmanidx);
				leaderList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconLeader);

				// When the player stands on the last floor, the earlier cleared-floor iterations
				// set the end panel to the not-cleared sprite. This last iteration then overrides
				// it with the current sprite. With maxfloor 10 and twfloor 10, floors 1–9 write
				// guild_bar and floor 10 leaves guild_bar_me.
				if (TowerTableInfo.TowerInfo.twfloor == TowerTableInfo.cateInfo.maxfloor)
				{
					endFloorList.GetComponent<UISprite>().spriteName = CurrentFloorSpriteName;
				}
			}
			else if (TowerTableInfo.TowerInfo.twfloor < i + 1)
			{
				panel.GetComponent<UISprite>().spriteName = NotClearFloorSpriteName;
			}
			else if (TowerTableInfo.TowerInfo.twfloor > i + 1)
			{
				panel.GetComponent<UISprite>().spriteName = ClearFloorSpriteName;

				if (TowerTableInfo.TowerInfo.twfloor == TowerTableInfo.cateInfo.maxfloor)
				{
					endFloorList.GetComponent<UISprite>().spriteName = NotClearFloorSpriteName;
				}
			}
			#endregion

			#region Floor Number
			panel.FindChild("floor").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 79, i + 1);
			#endregion

			#region UIEventTrigger Btn
			// The handler carries no floor; selectFloorInfoBtn recovers it from the panel name at
			// click time.
			panel.GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(panel.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(this.selectFloorInfoBtn));
			#endregion

			#region GuildMember Icon
			// Each member icon gets a depth one higher than the previous one, starting from the
			// prefab's panel depth, so later icons draw above earlier ones.
			int depth = tIconGuildTowerFloorMember.GetComponent<UIPanel>().depth;
			int memberCount = 0;

			for (int index = 0; index < _uiController.ReadyGuildRaidCombatResult.memberList.Count; index++)
			{
				// The entry whose name equals the player's own nickname is skipped, since the
				// player's icon is already placed in myGrid on the current floor.
				if (_uiController.ReadyGuildRaidCombatResult.memberList[index].name.Equals(_uiController.GetEnterLobby.primeInfo.nickname))
					continue;

				//자신이 멈춰 있는 층
				if (_uiController.ReadyGuildRaidCombatResult.memberList[index].floor == i + 1)
				{
					memberList = NGUITools.AddChild(GuildGrid.gameObject, tIconGuildTowerFloorMember).transform;
					memberList.name = string.Format("{0}", index + 1);

					memberList.FindChild("default").gameObject.SetActive(true);
					memberList.FindChild("me").gameObject.SetActive(false);

					memberList.GetComponent<UIPanel>().depth = depth;
					depth++;

					//Image
					string iconName = ManagerCS.instance.GetHeroCostumeIcon(
						_uiController.ReadyGuildRaidCombatResult.memberList[index].avatarIdx,
						_uiController.ReadyGuildRaidCombatResult.memberList[index].leaderHero_cosidx,
						0L);
					memberList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
					memberCount++;
				}

				// Checked after every member, so a floor shows at most five other members, taken
				// in memberList order.
				if (memberCount >= 5)
					break;
			}
			#endregion

			FloorPrefabInfo prefabInfo = new FloorPrefabInfo();
			prefabInfo.floorNumber = i + 1;
			prefabInfo.prefab = panel;
			floorPrefabInfoList.Add(prefabInfo);
		}

		// Alphabetic sorting uses the zero-padded names, giving floor order followed by the boss
		// panel.
		TowerBattleBarGrid.sorting = UIGrid.Sorting.Alphabetic;
		TowerBattleBarGrid.Reposition();
	}

	#region Boss SpecialBuffInfo

	/// <summary>
	/// Each buff item is named by its buffidx padded to two digits, e.g. 7 becomes "07", so the
	/// alphabetic sort lists buffs by index.
	/// </summary>
	private void InitBossSpecialBuffInfo()
	{
		if (tGuildTowerBossSpecialBuffList == null)
		{
			tGuildTowerBossSpecialBuffList = Resmanager.Load("UI/ListItem/GuildTowerBossSpecialBuffList", "prefab") as GameObject;
		}

		Transform buffInfo = null;
		for (int i = 0; i < TowerTableInfo.bossSpecialBuffList.Count; i++)
		{
			buffInfo = NGUITools.AddChild(BossSpecialBuffGrid.gameObject, tGuildTowerBossSpecialBuffList).transform;
			buffInfo.name = string.Format("{0}", TowerTableInfo.bossSpecialBuffList[i].buffidx.ToString("00"));/*버프 인덱스 이름으로 처리*/

			buffInfo.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TowerTableInfo.bossSpecialBuffList[i].g_index);
			buffInfo.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.GuildRaidTable.GetTowerBossSpecialBuffExplain(TowerTableInfo.bossSpecialBuffList[i].buffidx);
		}

		BossSpecialBuffGrid.sorting = UIGrid.Sorting.Alphabetic;
		BossSpecialBuffGrid.Reposition();
	}

	#endregion

	#region Set Battle Progress Info

	/// <summary>
	/// The chosen floor gets its scale and color tweens and its effect enabled. Every other floor
	/// has its tweens disabled and its scale and color reset to the tween's start, because
	/// disabling a tween leaves the label at its last animated values. A floor number not in the
	/// list resets all floors.
	/// </summary>
	private void setBattleProgressInfo(int _floor)
	{
		for (int i = 0; i < floorPrefabInfoList.Count; i++)
		{
			if (_floor == floorPrefabInfoList[i].floorNumber)
			{//현재 선택한 층
				floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<TweenScale>().enabled = true;
				floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<TweenColor>().enabled = true;
				floorPrefabInfoList[i].prefab.FindChild("effect").gameObject.SetActive(true);
			}
			else
			{
				floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<TweenScale>().enabled = false;
				floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<TweenColor>().enabled = false;

				floorPrefabInfoList[i].prefab.FindChild("floor").localScale = Vector3.one;
				floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<UILabel>().color = floorPrefabInfoList[i].prefab.FindChild("floor").GetComponent<TweenColor>().from;
				floorPrefabInfoList[i].prefab.FindChild("effect").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds a horizontal offset for the floor the player is on. With cellWidth 100: floor 1 gives
	/// 0, floor 2 gives -60, floor 5 gives -60 + -100*3 = -360, and the last floor of 10 gives -140
	/// + -100*8 = -940. A floor outside 1..maxfloor leaves pos at zero.
	/// </summary>
	private void moveTowerBattleBarScroll(int _floor)
	{
		Vector3 pos = Vector3.zero;
		int standardX = -60;//11 - 12층 모습이 적당한 수치
		int standardPlusX = -140;//from final 10 floor
		int minusX = (int)TowerBattleBarGrid.cellWidth * -1;
		for (int i = 0; i < TowerTableInfo.cateInfo.maxfloor; i++)
		{
			if (_floor == i + 1)
			{
				if (_floor == 1)
				{
					pos.x = pos.x;//아무 연산X
				}
				else if (_floor == 2)
				{
					pos.x += standardX * i;
				}
				else if (_floor == TowerTableInfo.cateInfo.maxfloor)
				{
					pos.x += standardPlusX + minusX * (i - 1);
				}
				else
				{
					pos.x += standardX + minusX * (i - 1);
				}
			}
		}

		TowerBattleBarScrollView.MoveRelative(pos);
	}

	#endregion

	#region Left Infomation Set

	/// <summary>
	/// Reads the floor from the clicked panel's name, e.g. "00_07" gives floor 7. int.Parse throws
	/// if that part is not numeric.
	/// </summary>
	private void selectFloorInfoBtn()
	{
		Transform curSelect = UIEventTrigger.current.transform;
		if (curSelect == null)
			return;

		//각 버튼에 해당 층수를 받아 와야합니다!!
		string[] guildTowerBattleFloorName = getGuildTowerBattleFloorName(curSelect.name);
		int floor = int.Parse(guildTowerBattleFloorName[(int)GuildTowerBattleFloorNameRule.Floor]);

		setGuildFloorRightInfo(floor);
	}

	/// <summary>
	/// Uses floor - 1 as the list index, so guildRaidFloorInfoList needs an entry for every normal
	/// floor; floor 3 reads index 2.
	/// </summary>
	private void setGuildBattleRecordInfo(int _floor)
	{

		//{0} 층 공략 기록
		TowerBattleRecordTitleLabel.text = SSLocalization.Format("GuildRaidUI", 127, _floor);
		//{0} 점
		TowerBattleRecordScoreLabel.text = SSLocalization.Format("GuildRaidUI", 58, _uiController.ReadyGuildRaidCombatResult.guildRaidFloorInfoList[_floor - 1].scores.ToString("#,##0"));
		//{0} 인 격파
		TowerBattleRecordMemberCountLabel.text = SSLocalization.Format("GuildRaidUI", 59, _uiController.ReadyGuildRaidCombatResult.guildRaidFloorInfoList[_floor - 1].clrMembers);
	}

	#endregion

	#region Right Infomation Set

	/// <summary>
	/// A floor at or beyond maxfloor selects the boss right panel and only updates the highlight.
	/// Lower floors also fill the record labels. The matching RightInfo element is then activated.
	/// </summary>
	private void setGuildFloorRightInfo(int _floor)
	{
		GuildTowerBattleUIState state = GuildTowerBattleUIState.NONE;
		if (_floor >= TowerTableInfo.cateInfo.maxfloor)
		{
			state = GuildTowerBattleUIState.Boss;
		}
		else
		{
			state = GuildTowerBattleUIState.Normal;
		}

		setBattleProgressInfo(_floor);

		switch (state)
		{
			case GuildTowerBattleUIState.Normal:
				setGuildBattleRecordInfo(_floor);
				break;
			case GuildTowerBattleUIState.Boss:
				break;
		}


		for (int i = 0; i < (int)GuildTowerBattleUIState.Max; i++)
		{
			if (i + 1 == (int)state)
			{
				RightInfo[i].SetActive(true);
			}
			else
			{
				RightInfo[i].SetActive(false);
			}
		}
	}
	#endregion

	#region Left Boss Infomation Set

	private enum FinalBossBGState
	{
		One,
	}

	/// <summary>
	/// Fills the boss-floor left panel: boss art and name from the category, the guild's best
	/// reward grade, guild, floor and personal scores, attempt count and remaining season time.
	/// </summary>
	private void setBossFloorInfo()
	{
		BossImg.spriteName = string.Format("g_boss_{0}", TowerTableInfo.cateInfo.cateid);
		BossDifficultLabel.text = string.Format("[b]{0}",
			SSLocalization.Get("GuildRaidUI", TowerTableInfo.difficultInfo.desc_csv));
		BossNameLabel.text = TableManagerCS.instance.GuildRaidTable.GetTowerCateCSV(TowerTableInfo.cateInfo.bossName_csv);
		BossNameLabel.gradientBottom = TableManagerCS.instance.GuildRaidTable.GetBossNameGradientColor(TowerTableInfo.cateInfo.cateid);//그라데이션 색 변경
		string grade = string.Empty;
		// guildRewardMaxIdx is cast to the grade enum; any value outside the listed grades falls
		// to the default text.
		switch ((GuildTowerRewardGrade)_uiController.ReadyGuildRaidCombatResult.guildRewardMaxIdx)
		{
			case GuildTowerRewardGrade.Master:
				grade = SSLocalization.Format("GuildRaidUI", 139);
				break;
			case GuildTowerRewardGrade.SSS:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 91);
				break;
			case GuildTowerRewardGrade.SS:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 92);
				break;
			case GuildTowerRewardGrade.S:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 93);
				break;
			case GuildTowerRewardGrade.A:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 94);
				break;
			case GuildTowerRewardGrade.B:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 95);
				break;
			case GuildTowerRewardGrade.C:
				//{0}등급
				grade = SSLocalization.Format("GuildRaidUI", 96);
				break;
			default:
				//미등록
				grade = SSLocalization.Format("GuildRaidUI", 128);
				break;
		}
		BossRankLabel.text = grade;
		BossGuildScoreLabel.text = SSLocalization.Format("GuildRaidUI", 58, _uiController.ReadyGuildRaidCombatResult.guildScore.ToString("#,##0"));
		//층 점수
		long dTempScore = 0;
		// The floor score is the sum over every floor entry, e.g. 1000 + 2500 + 4000 shows 7,500,
		// accumulated in a long.
		for (int i = 0; i < _uiController.ReadyGuildRaidCombatResult.guildRaidFloorInfoList.Count; i++)
		{
			dTempScore += _uiController.ReadyGuildRaidCombatResult.guildRaidFloorInfoList[i].scores;
		}
		BossFloorScoreLabel.text = SSLocalization.Format("GuildRaidUI", 58, dTempScore.ToString("#,##0"));
		#region 내 점수
		BossMyScoreLabel.text = SSLocalization.Format("GuildRaidUI", 58, _uiController.ReadyGuildRaidCombatResult.myBossScore.ToString("#,##0"));
		#endregion

		#region 내 도전수
		BossJoinCountLabel.text = SSLocalization.Format("GuildRaidUI", 78, _uiController.ReadyGuildRaidCombatResult.myBossCombatCnt);
		#endregion

		#region 타워 도전 가능 시간
		// Same seconds-to-text rule as setFloorInfo, written to the boss time label.
		TimeSpan time = new TimeSpan(0, 0, _uiController.ReadyGuildRaidCombatResult.seasonInfo.remainTimes);
		if (time.Days <= 0)
		{
			//{0} 시간 {1} 분
			BossTimeLabel.text = SSLocalization.Format("GuildRaidUI", 49, time.Hours, time.Minutes);
		}
		else
		{
			//{0} 일 {1} 시간
			BossTimeLabel.text = SSLocalization.Format("GuildRaidUI", 48, time.Days, time.Hours);
		}
		#endregion
	}
	#endregion

	#endregion

	#region Protocol Send & Receive

	/// <summary>
	/// Sends the start-combat request, despite the name.
	/// </summary>
	private void ReceiveStartGuildRaidCombat()
	{
		if (bStartBtn)
			return;

		// Set before sending, so taps made while the response is pending return at the check
		// above.
		bStartBtn = true;
		
		// 데이터 세팅
		List<object> param = new List<object>();
		// Request parameters in order: a leading 0, guild index, current floor, team index.
		param.Add(0);
		param.Add(nGuildIdx);
		param.Add(TowerTableInfo.TowerInfo.twfloor);
		param.Add(_uiController.GetEnterLobby.usingTeamIdx);

		// 전송
		NetworkCS.instance.Connect(PacketType.StartGuildRaidCombatRequestParameter, param, StartGuildRaidCombatDlg, false);
	}

	/// <summary>
	/// The result code is not read here; ProtocolUpdate reads it from NetworkCS.ResultValue when it
	/// sees the flag.
	/// </summary>
	private void StartGuildRaidCombatDlg(ref string obj)
	{
		StartGuildRaidCombatResult = JsonConvert.DeserializeObject<StartGuildRaidCombatResultParameter>(obj);

		bStartGuildRaidCombatResult = true;
	}

	/// <summary>
	/// The flag is cleared before anything else, so each response is handled once. Success enters
	/// the tower battle with the stored tables and result. Failure re-enables the start button and
	/// either returns to the guild lobby with an error popup or falls back to the generic network
	/// error check.
	/// </summary>
	private void ProtocolUpdate()
	{
		if (bStartGuildRaidCombatResult)
		{
			bStartGuildRaidCombatResult = false;
			if (0 == NetworkCS.ResultValue)
			{
				ManagerCS.instance.EnterInGameGuildTower(nGuildIdx, TowerTableInfo.difficultInfo.difficult, TowerTableInfo.bossBuffInfo, StartGuildRaidCombatResult, _uiController.GetEnterLobby.usingTeamIdx);
			}
			else
			{
				bStartBtn = false;
				// Only these two codes force the move to the guild lobby and queue MakeErrorPopup
				// through changedlg.
				if (NetworkCS.ResultValue == 195 || //입장 가능 시간이 초과됐습니다
					NetworkCS.ResultValue == 1001)//길드에 가입되어있지 않습니다
				{
					_uiController.ChangeUI2(UIState.GuildLobby, false);//길드 로비 중 일 수도 있지만 강제 이동을 해줌
					_uiController.changedlg = NetworkCS.MakeErrorPopup;
				}
				else
				{
					NetworkCS.CheckNetworkError(null);
				}
			}
		}
	}

	#endregion
}
