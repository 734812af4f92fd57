/*
 * Drives the arena lobby screen. It reads the arena entry result held on the shared UIController,
 * fills the season, rank, defense team, win-streak buff and opponent list widgets, and ticks three
 * countdowns every frame: season end, match-list refresh and buff. Button handlers open small
 * popups that share the Popups array and the bSmallPopup flag. Most of them first send a request
 * through NetworkCS with RevDelegate as callback, and the networkRev coroutine waits for the
 * stored reply before updating the entry result and the widgets. Challenge and revenge handlers
 * reset the attack set on UIController, fill ArenaReadyBattleEnemyData and switch to the
 * ArenaReady state. Awake must run before Update, since it builds every widget through initMenuUI
 * and caches the chat component that Update polls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.DataTables.Pets;
using ServerCommon.WorldArena;
using ServerCommon.Pets;
using Newtonsoft.Json;
using Tutorials = ServerCommon.Tutorials;
using BuffInfo = ServerCommon.DataTables.WorldArenaInfoTable.BuffInfo;
using ShopProductInfo = ServerCommon.DataTables.WorldArenaInfoTable.ShopProductInfo;
using GradeInfo = ServerCommon.DataTables.WorldArenaRankTable.GradeInfo;
using RankInfo = ServerCommon.DataTables.WorldArenaRankTable.RankInfo;
using RewardInfo = ServerCommon.DataTables.WorldArenaRankTable.RewardInfo;
using JoinRewardInfo = ServerCommon.DataTables.WorldArenaRankTable.JoinRewardInfo;

public class ArenaMenuUI : MonoBehaviour
{
	/// <summary>
	/// Used by the team info handlers to turn the current touch position into world space before
	/// the simple team info popup is placed.
	/// </summary>
	public Camera Camera;

	//MenuInfo
	public UISprite RankInfoIcon;
	public UILabel  RankInfoLabel;
	public UILabel  ScoreInfoLabel;
	public UILabel	SeasonAlarmTimeLabel;
	/// <summary>
	/// Holds one icon transform per defense slot; setTeamIcons maps index i to team slot i + 1 and
	/// finds the child objects "photo", "Lv", "Strong", "specialpowerLv", "star/Star", "back",
	/// "Synastry" and "off" by name.
	/// </summary>
	public Transform[]	TeamIconObjs;
	public Transform[] PetIconObjs;

	//Streak
	public UILabel StreakBuffBtnLabel;

	//Match
	public GameObject[] MatchListRefreshBtnObjs;
	public UILabel MatchListRefreshTimeLabel;
	public UIScrollView MatchListScrollView;
	public UIGrid MatchListGrid;
	GameObject tArenaUserMatchList;

	//Popups
	public GameObject[] Popups;

	//Popup - Streak Buff

	public Transform[] StreakBuffInfoObjs;

	public GameObject StreakBuffCloseBtn;
	public UILabel StreakBuffApplyTimeLabel;
	public UILabel StreakBuffApplyMaxTimeLabel;

	//Popup - MatchList Refresh
	public GameObject RefreshBtnRemainObj;
	public GameObject RefreshBtnFullObj;
	public UISprite RefreshUseCashIconSprite;
	public UILabel RefreshTitleBtnLabel;
	public UILabel RefreshTitleBtnLabel_Limit;
	public UILabel RefreshTitleBtnLabel_LimitCount;
	public UILabel RefreshCashLabel;
	public UILabel RefreshTimeLabel;
	public GameObject RefreshBlackObj;
	public GameObject RefreshUseCashBlackObj;
	
	//Popup - HonorPoint
	public UILabel HonorGetPointLabel;

	//Popup - Record
	public GameObject[] RecordBtnOnObjs;
	public GameObject[] RecordBtnOffObjs;
	/// <summary>
	/// Tabs of the record popup. ALL, ATK_TEAM and DEF_TEAM are 1, 2 and 3, and setPopupRecordState
	/// subtracts one from them to index RecordBtnOnObjs. MAX is also 3 and serves as the tab count
	/// in that loop, while NONE marks a closed popup.
	/// </summary>
	public enum eArenaRecordInfo
	{
		NONE = 0,
		ALL,
		ATK_TEAM,
		DEF_TEAM,
		MAX = 3
	}
	/// <summary>
	/// Starts as NONE and is set back to NONE by closePopupRecord, so the All tab chosen on the
	/// next open is not skipped by the same-state check in setPopupRecordState.
	/// </summary>
	eArenaRecordInfo ArenaRecordInfoState;
	public UIScrollView RecordScrollView;
	public UIGrid RecordGrid;

	public GameObject RecordListEmptyLabel;
		
	GameObject tArenaRecordList;

	//Popup - Ranking
	public UILabel LeagueName;
	public UISprite RankIcon;
	public UILabel	RankPoint;
	public UILabel	RankNo;
	public UILabel  AttPoint;
	public UILabel  DefPoint;
	public UILabel  WinningRate;
	public UILabel  BattleCount;
	
	GameObject tArenaRankList;
	
	public UIScrollView RankScrollView;
	/// <summary>
	/// openPopupRanking indexes these 0, 1 and 2 for the LEGEND, MASTER and CHALLENGER leagues, and
	/// RankTabBtn uses the same order.
	/// </summary>
	public UIGrid[] RankGrid;
	public UIToggle[] RankTabBtn;
	/// <summary>
	/// Set once the ranking rows are built; later openings of the ranking popup keep the existing
	/// rows and only reselect the tab and league name.
	/// </summary>
	bool bRankInit = false;

	//Popup - Reward Store
	public GameObject RewardBtnMask;
	public UILabel RewardHonorPointLabel;
	public UIScrollView RewardStoreScrollView;
	public UIGrid RewardStoreGrid;

	GameObject tArenaRewardStoreList;


	//Popup - Ranking Reward
	GameObject tArenaRewardRankList;
	GameObject tArenaRewardInfoList;

	public UIScrollView RankingRewardInfoScrollView;
	/// <summary>
	/// Entries 0 to 2 hold the grade rows of the LEGEND, MASTER and CHALLENGER leagues, and entry 3
	/// holds the participation reward rows. All of them are filled once, behind
	/// bRankingRewardInfoInit.
	/// </summary>
	public UIGrid[] RankingRewardInfoGrid;
	public UIToggle[] RankingRewardTabBtn;
	bool bRankingRewardInfoInit = false;

	/// <summary>
	/// Shared by every small popup: each open sets it and each close clears it. The refresh success
	/// branch of networkRev reads it to decide whether to close the refresh popup.
	/// </summary>
	[HideInInspector]public bool bSmallPopup = false;

	UIController _uiController;

	/// <summary>
	/// Collects fractional seconds from Time.deltaTime for the season countdown; the tick methods
	/// subtract whole seconds once a collector reaches one.
	/// </summary>
	float fRemainTickTime;
	float fMatchRefreshRemainTickTime;
	float fBuffRemainTickTime;
	/// <summary>
	/// Local copy of the streak buff's remaining seconds. It is counted down in
	/// UpdateBuffRefreshTime and copied back into the buff object held on UIController.
	/// </summary>
	int BuffRemainTimeSec;

	/// <summary>
	/// Wall-clock time taken when the app goes to the background; on resume the elapsed seconds are
	/// subtracted from all three countdowns.
	/// </summary>
	DateTime PauseStartTime;

	ChatUI chatUI;

	/// <summary>
	/// Five defense slots, rebuilt from the defense team overview by setTeamIcons and read by
	/// isEmptyHeroes to tell whether any defense hero is set.
	/// </summary>
	HeroCompanion[] TeamHeroCompanions = new HeroCompanion[5];

	/// <summary>
	/// Holds a single pet entry, filled in setTeamIcons from the pet slots of the defense overview.
	/// </summary>
	PetCompanion[] PetCompanions = new PetCompanion[1];

	/// <summary>
	/// Argument list reused by every request; each sender clears it first and then adds its own
	/// parameters in the order its packet type expects.
	/// </summary>
	List<object> packet = new List<object>();

	#region Popup - MATCH_LIST_REFRESH

	/// <summary>
	/// Index into MatchListRefreshBtnObjs: DEACTIVE picks the object shown while the refresh timer
	/// runs, and ACTIVE picks the one shown when a refresh is available.
	/// </summary>
	public enum eArenaMatchListInfo
	{
		DEACTIVE = 0,
		ACTIVE
	}

	#endregion

	#region Popup - STREAK_BUFF

	/// <summary>
	/// Index into StreakBuffInfoObjs: EMPTY is the no-buff panel, APPLY is the panel for a buff
	/// that has a next level, and APPLY_MAX_LEVEL is the panel for a buff at the last table level.
	/// </summary>
	public enum eArenaStreakInfo
	{
		EMPTY = 0,
		APPLY,
		APPLY_MAX_LEVEL,
		MAX
	}

	#endregion
	
	#region Popup - INFO

	/// <summary>
	/// Index into Popups; each open and close method uses its own value to show or hide its panel.
	/// </summary>
	public enum eArenaMenuPopups
	{
		STREAK_BUFF = 0,
		MATCHLIST_REFRESH,
		HONOR_POINT,
		RECORD,
		RANK,
		REWARD_STORE,
		RANK_INFO
	}

	#endregion
	#region initial funcdion

	/// <summary>
	/// Loads the six list-row prefabs before initMenuUI needs the match row prefab. Only after that
	/// does it cache chatUI, which Update reads every frame.
	/// </summary>
	void Awake()
	{
		_uiController = GameObject.Find ("UIObject").GetComponent<UIController> ();

		tArenaUserMatchList = Resmanager.Load("UI/ListItem/New_ArenaUserMatchList", "prefab") as GameObject;
		tArenaRecordList = Resmanager.Load("UI/ListItem/New_ArenaRecordList", "prefab") as GameObject;
		tArenaRankList = Resmanager.Load("UI/ListItem/New_ArenaRankList", "prefab") as GameObject;
		tArenaRewardStoreList = Resmanager.Load("UI/ListItem/New_ArenaRewardStoreList", "prefab") as GameObject;
		tArenaRewardRankList = Resmanager.Load("UI/ListItem/New_ArenaRewardRankList", "prefab") as GameObject;
		tArenaRewardInfoList = Resmanager.Load("UI/ListItem/New_ArenaRewardInfoList", "prefab") as GameObject;
		initMenuUI ();
		chatUI = _uiController.ChatModule.GetComponent<ChatUI> ();
	}
	void Start ()
	{
		StartCoroutine (SetBackBtn ());

		// Runs the menu tutorial first. Once that is reported done, the match list tutorial starts
		// only while season time remains; when both are done, the guide quest and mission notice
		// are refreshed instead.
		if (!TutorialManager.instance.CheckTutorial (Tutorials.TutorialID.Arena_Menu))
		{
			TutorialManager.instance.StartTutorial (Tutorials.TutorialID.Arena_Menu);
		}
		else
		{
			if(!TutorialManager.instance.CheckTutorial (Tutorials.TutorialID.Arena_MatchList))
			{
				if(_uiController.WorldArena_EnterResult.remainTimeSec > 0)
				{
					TutorialManager.instance.StartTutorial (Tutorials.TutorialID.Arena_MatchList);
				}
			}
			else
			{
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			}
		}
	}

	#endregion
	#region UPDATE FUNCTION

	/// <summary>
	/// Ticks the three countdowns each frame and closes the hovering team info popup whenever
	/// either list is being dragged or the chat module is open. It also consumes a pending revenge
	/// reply here, on the main loop.
	/// </summary>
	void Update ()
	{		
		UpdateRemainTime ();
		UpdateMatchListRefreshTime ();
		UpdateBuffRefreshTime ();

		if (MatchListScrollView.isDragging || RankScrollView.isDragging || chatUI.MainModule.activeInHierarchy)
		{
			selectCloseMatchListTeamInfoBtn();
		}

		WorldArena_GetRecentDefenseTeamInfoUpdate();
	}
	
	/// <summary>
	/// Update does not run while the app is paused, so on resume the elapsed wall-clock seconds are
	/// taken off the season, match refresh and buff countdowns, each clamped at zero. Example: 100
	/// seconds left and a pause of 30.4 seconds give (int)69.6 = 69.
	/// </summary>
	void OnApplicationPause (bool _IsPause)
	{
		if (_IsPause)
		{
			PauseStartTime = DateTime.Now;
		}
		else
		{
			DateTime endTime = DateTime.Now;

			TimeSpan calcTime =  endTime - PauseStartTime;

			int calcRemainSec = (int)(_uiController.WorldArena_EnterResult.remainTimeSec - calcTime.TotalSeconds);
			if(calcRemainSec <= 0)
			{
				_uiController.WorldArena_EnterResult.remainTimeSec = 0;
			}
			else
			{
				_uiController.WorldArena_EnterResult.remainTimeSec = calcRemainSec;
			}

			int calcRemainMatchListSec = (int)(_uiController.WorldArena_EnterResult.matchRemainTimeSec - calcTime.TotalSeconds);
			if(calcRemainMatchListSec <= 0)
			{
				_uiController.WorldArena_EnterResult.matchRemainTimeSec = 0;
			}
			else
			{
				_uiController.WorldArena_EnterResult.matchRemainTimeSec = calcRemainMatchListSec;
			}

			int calcBuffSec = (int)(BuffRemainTimeSec - calcTime.TotalSeconds);
			if(calcBuffSec <= 0)
			{
				BuffRemainTimeSec = 0;
			}
			else
			{
				BuffRemainTimeSec = calcBuffSec;
			}
		}
	}

	#endregion
	#region Menu Info

	/// <summary>
	/// Resets the local and shared companion arrays, the defense auto-skill data and the challenge
	/// and revenge flags. It then builds the player's own ready data, fills every widget group from
	/// the entry result, stores the refresh daily limit, and finally shows a promotion or demotion
	/// popup.
	/// </summary>
	void initMenuUI ()
	{
		for(int index = 0; index < TeamHeroCompanions.Length; index++)
		{
			TeamHeroCompanions[index] = new HeroCompanion();
		}

		for(int index = 0; index < _uiController.ArenaDefenseSetHeroCompanions.Length; index++)
		{
			_uiController.ArenaDefenseSetHeroCompanions[index] = new HeroCompanion();
		}
		for(int index = 0; index < _uiController.ArenaDefenseSetPetCompanions.Length; index++)
		{
			_uiController.ArenaDefenseSetPetCompanions[index] = new PetCompanion();
		}

		_uiController.ArenaDefenseSetAutoSkillCompanionList.Clear();
		_uiController.bArenaDefenseSetAutoSkill = false;

		_uiController.bArenaChallengeBattle = false;
		_uiController.bArenaRevengeBattle = false;

		_uiController.ArenaReadyBattleMyData = new WorldArenaReadyData();
		// The player's own ready data passes 0 where the enemy data passes the opponent's manidx,
		// and passes no team overview; the other values come from the lobby level, login data and
		// current rank point.
		_uiController.ArenaReadyBattleMyData.CopyFromData(0,
		                                                  _uiController.GetEnterLobby.curPlayerLevelInfo.curLv,
		                                                  ApplicationData.HiveCountryFlag,
		                                                  ApplicationData.loginIndex,
		                                                  NetworkCS.UserNickName,
		                                                  _uiController.WorldArena_EnterResult.status.rankPoint,
		                                                  null);

		setSeasonInfo ();
		setRemainTimeInfo ();
		setTeamIcons ();
		
		setStreakInfo (_uiController.WorldArena_EnterResult.myBuff);
		
		setMatchRefreshBtnInfo ();
		
		setMatchUserList ();

		ManagerCS.instance.UpdateActiveLimitInfo(PacketType.WorldArena_RefreshMatchListRequestParameter, _uiController.WorldArena_EnterResult.plimit);

		// promo compares league numbers: a now_league above before_league shows the rank-up popup,
		// a lower one shows the rank-down popup, and equal values show nothing.
		if(_uiController.WorldArena_EnterResult.promo != null)
		{
			int beforeLeague = _uiController.WorldArena_EnterResult.promo.before_league;
			int nowLeague = _uiController.WorldArena_EnterResult.promo.now_league;

			if(beforeLeague < nowLeague)
			{
				PopupManager.instance.MakeArenaRankUpPopup(beforeLeague, nowLeague);
			}
			else if(beforeLeague > nowLeague)
			{
				PopupManager.instance.MakeArenaRankDownPopup(beforeLeague, nowLeague);
			}
		}
	}

	/// <summary>
	/// Shows the grade icon for the player's arena grade, hidden when the grade table has no
	/// matching row. It also shows the rank text, using a separate text for a rank of zero or
	/// below, and the score.
	/// </summary>
	void setSeasonInfo ()
	{
		bool bIsReceivedOrSelection = true;

		GradeInfo gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find (row => row.grade == _uiController.WorldArena_EnterResult.status.arenagrade);

		if (gradeInfo != null)
		{
			RankInfoIcon.gameObject.SetActive(true);
			RankInfoIcon.spriteName = gradeInfo.g_index;
		}
		else
		{
			RankInfoIcon.gameObject.SetActive(false);
		}

		if(_uiController.WorldArena_EnterResult.status.rank <= 0)
		{
			RankInfoLabel.text = SSLocalization.Format("Arena", 154);
		}
		else
		{
			RankInfoLabel.text =  SSLocalization.Format("Arena", 146, _uiController.WorldArena_EnterResult.status.rank);
		}

		ScoreInfoLabel.text = _uiController.WorldArena_EnterResult.status.rankPoint.ToString();

		// The comparison is against a constant true, so the reward button mask is hidden when
		// bRankReward is true and shown when it is false.
		if(bIsReceivedOrSelection == _uiController.WorldArena_EnterResult.bRankReward)
		{
			RewardBtnMask.SetActive(false);
		}
		else
		{
			RewardBtnMask.SetActive(true);
		}
	}

	void setRemainTimeInfo ()
	{
		setRemainTime (_uiController.WorldArena_EnterResult.remainTimeSec);
	}

	/// <summary>
	/// Fills the defense team widgets from the JSON team overview in the entry result. A null
	/// overview marks every hero and pet slot off and returns. Otherwise the overview's slot
	/// numbers are one-based, so icon i shows the node with slot i + 1. Missing nodes and nodes
	/// with heroidx 0 are marked off and keep the companion entry set by initMenuUI.
	/// </summary>
	void setTeamIcons ()
	{
		if (_uiController.WorldArena_EnterResult.defenseteam_overview == null)
		{
			for (int i = 0; i < TeamIconObjs.Length; i++)
			{
				TeamIconObjs [i].FindChild ("off").gameObject.SetActive (true);
			}

			for (int i = 0; i < PetIconObjs.Length; i++)
			{
				PetIconObjs [i].FindChild ("off").gameObject.SetActive (true);
			}

			return;
		}

		WorldArenaTeamOverview arenaTeamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview> (_uiController.WorldArena_EnterResult.defenseteam_overview);

		HeroBases tHeroBases = null;
		PetPrime tPetPrime = null;
		WorldArenaTeamOverviewNode node = null;
		string iconPath = null;

		for (int i = 0; i < TeamIconObjs.Length; i++)
		{
			node = arenaTeamOverview.list.Find (row => row.slot == i + 1);
			if (node != null)
			{
				if (node.heroidx != 0)
				{
					tHeroBases = searchHeroBases (node.heroidx);
					iconPath = ManagerCS.instance.GetHeroCostumeIcon (node.heroidx, node.costidx, node.cosManidx);

					TeamIconObjs[i].FindChild ("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, iconPath);
					TeamIconObjs[i].FindChild ("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, node.lv);

					// With a special step, Strong is hidden and specialpowerLv shows the sum of
					// both steps; for example, entstep 3 and specialstep 2 give "5". Without one,
					// Strong shows entstep only when it is above zero.
					if (node.specialstep > 0)
					{
						TeamIconObjs[i].FindChild ("Strong").gameObject.SetActive (false);
						TeamIconObjs[i].FindChild ("specialpowerLv").gameObject.SetActive (true);
						UILabel specialpowerLabel = TeamIconObjs[i].FindChild ("specialpowerLv").GetComponent<UILabel>();

						int intNumber = node.entstep + node.specialstep;
						specialpowerLabel.text = intNumber.ToString();
					}
					else
					{
						TeamIconObjs[i].FindChild ("specialpowerLv").gameObject.SetActive (false);						

						if (node.entstep <= 0)
						{
							TeamIconObjs[i].FindChild ("Strong").gameObject.SetActive (false);
						}
						else
						{
							TeamIconObjs[i].FindChild ("Strong").gameObject.SetActive (true);
							TeamIconObjs[i].FindChild ("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, node.entstep);
						}
					}

					UISprite starSprite = TeamIconObjs[i].FindChild ("star/Star").GetComponent<UISprite>();
					// The star sprite starts from the table grade. It is replaced by the
					// transcendence variant only when the hero is found in the player's own hero
					// list by manidx, because only that entry supplies maxlv here.
					HeroCompanion heroComp = _uiController.GetHeroList.heroes.Find (row => row.manidx == node.heromanidx);
					starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero,tHeroBases.grade);
					if(heroComp != null)
					{
						starSprite.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, heroComp.maxlv, tHeroBases.grade);
					}
					starSprite.MakePixelPerfect();

					TeamIconObjs[i].FindChild ("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(tHeroBases.grade);

					TeamIconObjs[i].FindChild ("Synastry").gameObject.SetActive (false);
					if(tHeroBases.hero_synastry != 0)
					{
						TeamIconObjs[i].FindChild ("Synastry").gameObject.SetActive (true);
						TeamIconObjs[i].FindChild ("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(tHeroBases.hero_synastry);
					}
					
					TeamIconObjs[i].FindChild ("off").gameObject.SetActive (false);

					// A companion built from the overview node is stored so isEmptyHeroes can
					// later tell that this slot is filled.
					HeroCompanion lsHeroComp = new HeroCompanion();
					lsHeroComp.idx = node.heroidx;
					lsHeroComp.manidx = node.heromanidx;
					lsHeroComp.lv = node.lv;
					lsHeroComp.maxlv = node.maxlv;
					lsHeroComp.costidx = node.costidx;
					lsHeroComp.cosmanidx = node.cosManidx;
					lsHeroComp.entStep = node.entstep;
					lsHeroComp.specialStep = node.specialstep;
					
					TeamHeroCompanions[i] = lsHeroComp;
				}
				else
				{
					TeamIconObjs [i].FindChild ("off").gameObject.SetActive (true);
				}
			}
			else
			{
				TeamIconObjs [i].FindChild ("off").gameObject.SetActive (true);
			}
		}

		// Pets follow the same one-based slot rule using petlist. PetCompanions has one entry, so
		// this loop relies on PetIconObjs holding at most one element.
		for (int i = 0; i < PetIconObjs.Length; i++)
		{
			node = arenaTeamOverview.petlist.Find (row => row.slot == i + 1);
			if (node != null)
			{
				if (node.heroidx != 0)
				{
					tPetPrime = searchPetBases (node.heroidx);
					
					PetIconObjs[i].FindChild ("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, tPetPrime.g_index);
					PetIconObjs[i].FindChild ("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, node.lv);
					
					if (node.entstep <= 0)
					{
						PetIconObjs[i].FindChild ("Strong").gameObject.SetActive (false);
					}
					else
					{
						PetIconObjs[i].FindChild ("Strong").gameObject.SetActive (true);
						PetIconObjs[i].FindChild ("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, node.entstep);
					}

					UISprite starSprite = PetIconObjs[i].FindChild ("star/Star").GetComponent<UISprite>();
					starSprite.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, node.maxlv, tPetPrime.grade);
					starSprite.MakePixelPerfect();

					PetIconObjs[i].FindChild ("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(tPetPrime.grade);										
					
					PetIconObjs [i].FindChild ("off").gameObject.SetActive (false);

					PetCompanion petComp = new PetCompanion();
					petComp.idx = node.heroidx;
					petComp.manidx = node.heromanidx;
					petComp.maxlv = node.maxlv;
					petComp.lv = node.lv;
					petComp.entStep = node.entstep;
					
					PetCompanions[i] = petComp;
				}
				else
				{
					PetIconObjs [i].FindChild ("off").gameObject.SetActive (true);
				}
			}
			else
			{
				PetIconObjs [i].FindChild ("off").gameObject.SetActive (true);
			}
		}
	}

	#endregion
	#region STREAK INFO

	/// <summary>
	/// Sets the streak button label. It uses the no-buff text when there is no buff or its buffidx
	/// has no table row, and otherwise the text with that row's combo count. It then refreshes the
	/// popup panels for the same buff.
	/// </summary>
	void setStreakInfo (WorldArenaWinComboBuff _buff)
	{
		if (_buff == null)
		{
			StreakBuffBtnLabel.text = SSLocalization.Format("Arena", 65);
		}
		else
		{
			BuffInfo _bufInfo = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist.Find (row => row.buffidx == _buff.buffidx);
			if (_bufInfo != null)
			{
				StreakBuffBtnLabel.text = SSLocalization.Format("Arena", 66, _bufInfo.combocnt);
			}
			else
			{
				StreakBuffBtnLabel.text = SSLocalization.Format("Arena", 65);
			}
		}

		setPopupStreakInfo (_buff);
	}

	/// <summary>
	/// Fills the streak popup panels. With no buff, the EMPTY panel previews the first table row
	/// and the countdown is zeroed. With a buff, the row with buffidx + 1 picks the panel: if that
	/// row exists, the APPLY panel shows it as a preview; if not, the max-level panel is used. The
	/// chosen panel gets the current row's attack, defense and health rates, and the countdown
	/// takes the buff's remaining seconds. The current row is looked up without a null check.
	/// </summary>
	void setPopupStreakInfo (WorldArenaWinComboBuff _buff)
	{
		if (_buff == null)
		{
			BuffInfo _bufInfo = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist [0];
			StreakBuffInfoObjs [0].FindChild ("nextbuff").GetComponent<UILabel> ().text = SSLocalization.Format ("Arena", 77, _bufInfo.combocnt, _bufInfo.atkRate, _bufInfo.defRate, _bufInfo.hpRate);

			BuffRemainTimeSec = 0;
		}
		else
		{
			BuffInfo _bufInfo = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist.Find (row => row.buffidx == _buff.buffidx);
			BuffInfo _nextBufInfo = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist.Find (row => row.buffidx == _buff.buffidx + 1);
			Transform buffObj = null;
			if (_nextBufInfo != null)
			{
				buffObj = StreakBuffInfoObjs[1];
				StreakBuffInfoObjs [1].FindChild ("nextbuff").GetComponent<UILabel> ().text = SSLocalization.Format ("Arena", 77, _nextBufInfo.combocnt, _nextBufInfo.atkRate, _nextBufInfo.defRate, _nextBufInfo.hpRate);
			}
			else
			{
				buffObj = StreakBuffInfoObjs[2];
			}

			buffObj.FindChild ("atk/percent").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 160, _bufInfo.atkRate);
			buffObj.FindChild ("def/percent").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 160, _bufInfo.defRate);
			buffObj.FindChild ("str/percent").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 160, _bufInfo.hpRate);

			BuffRemainTimeSec = _buff.remaintimesec;
		}
	}

	/// <summary>
	/// Hides every streak panel, then shows exactly one, chosen by the same rule as
	/// setPopupStreakInfo, which has already filled the panels.
	/// </summary>
	void openPopupStreak ()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.STREAK_BUFF].SetActive (true);

		for (int i = 0; i < StreakBuffInfoObjs.Length; i++)
		{
			StreakBuffInfoObjs [i].gameObject.SetActive (false);
		}

		if (_uiController.WorldArena_EnterResult.myBuff == null)
		{
			StreakBuffInfoObjs [(int)eArenaStreakInfo.EMPTY].gameObject.SetActive (true);
		}
		else
		{
			BuffInfo _nextBufInfo = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist.Find (row => row.buffidx == _uiController.WorldArena_EnterResult.myBuff.buffidx + 1);
			if (_nextBufInfo != null)
			{
				StreakBuffInfoObjs [(int)eArenaStreakInfo.APPLY].gameObject.SetActive (true);
			}
			else
			{
				StreakBuffInfoObjs [(int)eArenaStreakInfo.APPLY_MAX_LEVEL].gameObject.SetActive (true);
			}
		}

		StreakBuffCloseBtn.SetActive (true);
	}

	void closePopupStreak ()
	{
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.STREAK_BUFF].SetActive (false);
		StreakBuffCloseBtn.SetActive (false);
	}

	/// <summary>
	/// Returns straight to the PvP battle state when the previous UI state is Battle_Pvp; otherwise
	/// it pops this screen off the UI stack.
	/// </summary>
	public void SelectBackBtn ()
	{
		if ((int)_uiController.PreState.Peek() == (int)UIState.Battle_Pvp)
		{
			_uiController.ChangeUI2(UIState.Battle_Pvp, true);
		}
		else
		{
			_uiController.PopUI();
		}
	}

	/// <summary>
	/// The back button lives on the shared finance object. Waiting one frame lets this handler
	/// replace whatever else was attached to its click list during the same frame.
	/// </summary>
	IEnumerator SetBackBtn ()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Clear ();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Add (new EventDelegate (SelectBackBtn));
	}

	/// <summary>
	/// Clears the excluded hero list before switching, so the defense setting screen starts without
	/// entries left by another arena screen.
	/// </summary>
	public void SelectDefenseSettingUIBtn ()
	{
		_uiController.ArenaEquipExHeroList.Clear();

		_uiController.ChangeUI2 (UIState.ArenaDefenseSetting, false);
	}

	public void SelectOpenPopupStreakBtn ()
	{
		openPopupStreak ();
	}
	
	public void SelectClosePopupStreakBtn ()
	{
		closePopupStreak ();
	}

	#endregion
	#region MatchList Info

	/// <summary>
	/// Destroys any existing rows before building new ones, then repositions the grid and resets
	/// the scroll view so the new list starts at the top.
	/// </summary>
	void createMatchUserList (List<WorldArenaMatchNodeDesc> _matchlist)
	{
		if (MatchListGrid.transform.childCount > 0)
		{
			deleteMatchUserList ();
		}

		makeUserList (_matchlist);

		MatchListGrid.Reposition ();
		MatchListScrollView.ResetPosition ();
	}

	/// <summary>
	/// Builds one row per non-null opponent and names it by orderid. The first hero with heroidx
	/// above zero in the opponent's team overview supplies the portrait and frame color. Each row
	/// stores its descriptor in WorldArenaMatchNodeLoad, and the challenge and team info handlers
	/// read it back through the clicked row.
	/// </summary>
	void makeUserList (List<WorldArenaMatchNodeDesc> _matchlist)
	{
		Transform tObj = null;
		string tHeroCotumeIconImgStr = null;
		int tHeroGrade = 0;
		
		for (int i = 0; i < _matchlist.Count; i++)
		{
			if (_matchlist [i] != null)
			{
				tObj = NGUITools.AddChild (MatchListGrid.gameObject, tArenaUserMatchList).transform;
				tObj.name = _matchlist [i].orderid.ToString ();

				tObj.FindChild ("namebox/Label").GetComponent<UILabel> ().text = _matchlist [i].nickname;
				
				tObj.FindChild ("point").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 153, _matchlist [i].takeableWinPoint);
				tObj.FindChild ("UserInfoButton/level").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 151, _matchlist [i].userlv);

				WorldArenaTeamOverview arenaTeamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview> (_matchlist [i].teamoverview_Json);

				for (int h = 0; h < arenaTeamOverview.list.Count; h++)
				{
					if (arenaTeamOverview.list [h].heroidx > 0)
					{
						tHeroCotumeIconImgStr = ManagerCS.instance.GetHeroCostumeIcon (
							arenaTeamOverview.list [h].heroidx,
							arenaTeamOverview.list [h].costidx,
							arenaTeamOverview.list [h].cosManidx);

						tHeroGrade = TableManagerCS.instance.HeroTable.GetGrade(arenaTeamOverview.list [h].heroidx);

						break;
					}
				}
				
				if (!string.IsNullOrEmpty (tHeroCotumeIconImgStr))
				{
					tObj.FindChild ("UserInfoButton/backframe/charicon").GetComponent<UITexture> ().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, tHeroCotumeIconImgStr);
					tObj.FindChild ("UserInfoButton/backframe").GetComponent<UISprite> ().color = DefineClass.getHeroBackColor(tHeroGrade);
				}

				UITexture flagSprite = tObj.FindChild ("UserInfoButton/flag").GetComponent<UITexture> ();
				StartCoroutine(ManagerCS.instance.GetCountryFlag(_matchlist[i].contryCode, flagSprite));

				// Server ids 1 to 6 each select a pair of localized initials and server name; any
				// other id keeps the prefab's text.
				switch (_matchlist[i].target_serverid)
				{
				case 1:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 163);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 181);
					break;
				case 2:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 164);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 182);
					break;
				case 3:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 165);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 183);
					break;
				case 4:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 166);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 184);
					break;
				case 5:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 324);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 325);
					break;
				case 6:
					tObj.FindChild ("UserInfoButton/server/initials").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 458);
					tObj.FindChild ("UserInfoButton/server/server_name").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 459);
					break;
				}

				// Clearing before Set leaves exactly one handler per event: tapping the user
				// button opens the team info popup, and losing selection closes it.
				tObj.FindChild ("UserInfoButton").GetComponent<UIEventTrigger>().onClick.Clear();
				EventDelegate.Set(tObj.FindChild ("UserInfoButton").GetComponent<UIEventTrigger>().onClick, selectOpenMatchListTeamInfoBtn);

				tObj.FindChild ("UserInfoButton").GetComponent<UIEventTrigger>().onDeselect.Clear();
				EventDelegate.Set(tObj.FindChild ("UserInfoButton").GetComponent<UIEventTrigger>().onDeselect, selectCloseMatchListTeamInfoBtn);

				// Every state-dependent part is hidden first, so each branch below only turns on
				// what its state needs.
				tObj.FindChild("point").gameObject.SetActive(false);
				tObj.FindChild("challengebutton").gameObject.SetActive(false);
				tObj.FindChild("victorybutton").gameObject.SetActive(false);
				tObj.FindChild("losebutton").gameObject.SetActive(false);
				
				tObj.FindChild("challengebutton").GetComponent<UIButton>().onClick.Clear();

				tObj.FindChild ("pointicon").gameObject.SetActive (false);
				tObj.FindChild ("pointicon_middle").gameObject.SetActive (false);

				// Won and lost opponents show a result button and the point value in the middle
				// icon. Opponents still in the None state show the point icon, the takeable-point
				// label and a challenge button wired to selectMatchListChallengeBtn.
				if (_matchlist[i].statecode == WorldArenaMatchState.Win)
				{
					tObj.FindChild ("victorybutton").gameObject.SetActive (true);

					tObj.FindChild ("pointicon_middle/Label").GetComponent<UILabel>().text = _matchlist [i].rankpoint.ToString();
					tObj.FindChild ("pointicon_middle").gameObject.SetActive (true);
				}
				else if (_matchlist[i].statecode == WorldArenaMatchState.Lose)
				{
					tObj.FindChild ("losebutton").gameObject.SetActive (true);

					tObj.FindChild ("pointicon_middle/Label").GetComponent<UILabel>().text = _matchlist [i].rankpoint.ToString();
					tObj.FindChild ("pointicon_middle").gameObject.SetActive (true);
				}
				else
				{
					tObj.FindChild ("pointicon/Label").GetComponent<UILabel> ().text = _matchlist [i].rankpoint.ToString ();
					tObj.FindChild ("pointicon").gameObject.SetActive (true);

					tObj.FindChild ("point").gameObject.SetActive (true);
					tObj.FindChild ("challengebutton").gameObject.SetActive (true);
					EventDelegate.Set(tObj.FindChild("challengebutton").GetComponent<UIButton>().onClick, selectMatchListChallengeBtn);
				}
				
				tObj.GetComponent<WorldArenaMatchNodeLoad>().SetWorldArenaMatchNodeDesc(_matchlist[i]);
			}
		}
	}

	/// <summary>
	/// Counts opponents whose state is still None and returns true when at least one is left to
	/// fight.
	/// </summary>
	bool isCanBattleMatchUserList()
	{
		int tTotalCnt = _uiController.WorldArena_EnterResult.matchList.Count;
		int tWinCnt = 0;
		for(int i = 0; i < tTotalCnt; i++)
		{
			if(_uiController.WorldArena_EnterResult.matchList[i].statecode == WorldArenaMatchState.None)
			{
				tWinCnt = tWinCnt + 1;
			}
		}
		
		if(tWinCnt <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs every frame from UpdateMatchListRefreshTime. When no opponent is left to fight, the
	/// refresh timer is forced to zero so a refresh is available at once. A timer at or below zero
	/// shows the ACTIVE refresh object and a running timer shows the DEACTIVE one; both time labels
	/// are updated either way.
	/// </summary>
	void setMatchRefreshBtnInfo ()
	{
		if(!isCanBattleMatchUserList())
		{
			_uiController.WorldArena_EnterResult.matchRemainTimeSec = 0;
		}
		
		bool tResult = false;

		if (_uiController.WorldArena_EnterResult.matchRemainTimeSec <= 0)
		{
			_uiController.WorldArena_EnterResult.matchRemainTimeSec = 0;
			tResult = true;
		}

		if (tResult == true)
		{
			MatchListRefreshBtnObjs [(int)eArenaMatchListInfo.DEACTIVE].SetActive (false);
			MatchListRefreshBtnObjs [(int)eArenaMatchListInfo.ACTIVE].SetActive (true);
		}
		else
		{
			MatchListRefreshBtnObjs [(int)eArenaMatchListInfo.DEACTIVE].SetActive (true);
			MatchListRefreshBtnObjs [(int)eArenaMatchListInfo.ACTIVE].SetActive (false);
		}		

		setMatchListRefreshTime (_uiController.WorldArena_EnterResult.matchRemainTimeSec);
	}

	void setMatchUserList ()
	{
		createMatchUserList (_uiController.WorldArena_EnterResult.matchList);
	}

	/// <summary>
	/// Picks the coarsest format that fits. Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1
	/// second, so the day format shows days, hours and minutes; 59 seconds falls through to the
	/// seconds-only format. Zero or less shows the season-ended text.
	/// </summary>
	void setRemainTime (int _second)
	{
		if (_second <= 0)
		{
			SeasonAlarmTimeLabel.text = SSLocalization.Format ("Arena", 150);
		}
		else
		{
			TimeSpan timeSpan = new TimeSpan (0, 0, _second);

			if (timeSpan.Days > 0)
			{
				SeasonAlarmTimeLabel.text = SSLocalization.Format ("Arena", 142, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
			}
			else if (timeSpan.Hours > 0)
			{
				SeasonAlarmTimeLabel.text = SSLocalization.Format ("Arena", 143, timeSpan.Hours, timeSpan.Minutes);
			}
			else if (timeSpan.Minutes > 0)
			{
				SeasonAlarmTimeLabel.text = SSLocalization.Format ("Arena", 144, timeSpan.Minutes, timeSpan.Seconds);
			}
			else
			{
				SeasonAlarmTimeLabel.text = SSLocalization.Format ("Arena", 145, timeSpan.Seconds);
			}
		}
	}

	/// <summary>
	/// Writes the refresh countdown as minutes and seconds into both the menu label and the popup
	/// label. TotalMinutes is used, so hours fold into minutes: 3725 seconds shows "62" and "05".
	/// At zero, the remaining-time object and the black cover are hidden and the full object is
	/// shown.
	/// </summary>
	void setMatchListRefreshTime (int _second)
	{
		if (_second <= 0)
		{
			MatchListRefreshTimeLabel.text = SSLocalization.Format ("Arena", 147, "00", "00");
			RefreshTimeLabel.text = SSLocalization.Format ("Arena", 147, "00", "00");

			RefreshBtnRemainObj.SetActive(false);
			RefreshBtnFullObj.SetActive(true);

			RefreshBlackObj.SetActive(false);
		}
		else
		{
			TimeSpan timeSpan = new TimeSpan (0, 0, _second);
			MatchListRefreshTimeLabel.text = SSLocalization.Format ("Arena", 147, ((int)timeSpan.TotalMinutes).ToString ("00"), timeSpan.Seconds.ToString ("00"));
			RefreshTimeLabel.text = SSLocalization.Format ("Arena", 147, ((int)timeSpan.TotalMinutes).ToString ("00"), timeSpan.Seconds.ToString ("00"));

			RefreshBtnRemainObj.SetActive(true);
			RefreshBtnFullObj.SetActive(false);

			RefreshBlackObj.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the buff's remaining time in both streak popup panels, in the same minutes-and-seconds
	/// format as the refresh timer. A null buff zeroes the countdown and shows "00" for both parts.
	/// </summary>
	void setBuffRefreshTime (WorldArenaWinComboBuff _buff)
	{
		if (_buff == null)
		{
			BuffRemainTimeSec = 0;
			fBuffRemainTickTime = 0.0f;

			StreakBuffApplyTimeLabel.text = SSLocalization.Format ("Arena", 147, "00", "00");
			StreakBuffApplyMaxTimeLabel.text = SSLocalization.Format ("Arena", 147, "00", "00");
		}
		else
		{
			BuffRemainTimeSec = _buff.remaintimesec;

			TimeSpan timeSpan = new TimeSpan (0, 0, BuffRemainTimeSec);
			StreakBuffApplyTimeLabel.text = SSLocalization.Format ("Arena", 147, ((int)timeSpan.TotalMinutes).ToString ("00"), timeSpan.Seconds.ToString ("00"));
			StreakBuffApplyMaxTimeLabel.text = SSLocalization.Format ("Arena", 147, ((int)timeSpan.TotalMinutes).ToString ("00"), timeSpan.Seconds.ToString ("00"));
		}
	}

	/// <summary>
	/// Adds frame time and removes whole seconds once a full second has passed; any fraction above
	/// the whole seconds is dropped when the collector resets. Example: a collector at 1.02 removes
	/// one second and restarts at zero.
	/// </summary>
	void UpdateRemainTime ()
	{
		if (_uiController.WorldArena_EnterResult.remainTimeSec > 0)
		{
			fRemainTickTime += Time.deltaTime;
			if (fRemainTickTime >= 1)
			{
				_uiController.WorldArena_EnterResult.remainTimeSec -= (int)fRemainTickTime;

				fRemainTickTime = 0.0f;
			}
		}
		else
		{
			_uiController.WorldArena_EnterResult.remainTimeSec = 0;
			fRemainTickTime = 0.0f;
		}

		setRemainTime (_uiController.WorldArena_EnterResult.remainTimeSec);
	}

	void UpdateMatchListRefreshTime ()
	{
		if (_uiController.WorldArena_EnterResult.matchRemainTimeSec > 0)
		{
			fMatchRefreshRemainTickTime += Time.deltaTime;
			if (fMatchRefreshRemainTickTime >= 1)
			{
				_uiController.WorldArena_EnterResult.matchRemainTimeSec -= (int)fMatchRefreshRemainTickTime;

				fMatchRefreshRemainTickTime = 0.0f;
			}
		}
		else
		{
			_uiController.WorldArena_EnterResult.matchRemainTimeSec = 0;
			fMatchRefreshRemainTickTime = 0.0f;
		}

		setMatchRefreshBtnInfo ();
	}

	/// <summary>
	/// Counts the buff down like the other timers. While time remains, the value is written back
	/// into the shared buff, so setBuffRefreshTime, which reads the buff, shows the current count.
	/// When time runs out, the EMPTY panel is shown, the shared buff is set to null, and
	/// setStreakInfo refreshes the button and popup.
	/// </summary>
	void UpdateBuffRefreshTime ()
	{
		if (_uiController.WorldArena_EnterResult.myBuff == null)
		{
			BuffRemainTimeSec = 0;
			fBuffRemainTickTime = 0.0f;

			setBuffRefreshTime (_uiController.WorldArena_EnterResult.myBuff);
			return;
		}

		if (BuffRemainTimeSec > 0)
		{
			fBuffRemainTickTime += Time.deltaTime;
			if (fBuffRemainTickTime >= 1)
			{
				BuffRemainTimeSec -= (int)fBuffRemainTickTime;

				fBuffRemainTickTime = 0.0f;
			}

			_uiController.WorldArena_EnterResult.myBuff.remaintimesec = BuffRemainTimeSec;
		}
		else
		{
			BuffRemainTimeSec = 0;
			fBuffRemainTickTime = 0.0f;

			for (int i = 0; i < StreakBuffInfoObjs.Length; i++)
			{
				StreakBuffInfoObjs [i].gameObject.SetActive (false);
			}
			StreakBuffInfoObjs [(int)eArenaStreakInfo.EMPTY].gameObject.SetActive (true);

			_uiController.WorldArena_EnterResult.myBuff = null;
			setStreakInfo(_uiController.WorldArena_EnterResult.myBuff);
		}

		setBuffRefreshTime (_uiController.WorldArena_EnterResult.myBuff);
	}

	/// <summary>
	/// Destroys rows from the last child to the first, so the indices still to be visited are not
	/// shifted by earlier removals.
	/// </summary>
	void deleteMatchUserList ()
	{
		for (int i=MatchListGrid.transform.childCount; i>0; --i)
		{
			NGUITools.Destroy (MatchListGrid.transform.GetChild (i-1).gameObject);
		}
	}

	#endregion
	#region MatchList Refresh

	/// <summary>
	/// Decides the paid action before the popup shows. With an active buff, the cash button
	/// protects the buff; without one, it refreshes instantly. buyUseCashRefresh reads these two
	/// flags.
	/// </summary>
	void openPopupMatchListRefresh ()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.MATCHLIST_REFRESH].SetActive (true);

		bProtectBuff = false;
		bInstantRefresh = false;
		if(_uiController.WorldArena_EnterResult.myBuff != null)
		{
			bProtectBuff = true;
		}
		else
		{
			bInstantRefresh = true;
		}

		setPopupMatchListRefresh(_uiController.WorldArena_EnterResult.myBuff);
	}

	void closePopupMatchListRefresh ()
	{
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.MATCHLIST_REFRESH].SetActive (false);
	}

	/// <summary>
	/// Fills the refresh popup for the chosen action: no buff selects the instant refresh title and
	/// price, and a buff selects the protect title and price. When a daily limit with cur at or
	/// above zero is known, the title moves to the limit label and the count label shows cur and
	/// max. Without a buff, the cash button is covered while the timer is at zero.
	/// </summary>
	void setPopupMatchListRefresh (WorldArenaWinComboBuff _mybuff)
	{
		if(_mybuff == null)
		{
			if(_uiController.WorldArena_EnterResult.matchRemainTimeSec <= 0)
			{
				RefreshUseCashBlackObj.SetActive(true);
			}
			else
			{
				RefreshUseCashBlackObj.SetActive(false);
			}
			
			ProtocolDailyActiveLimitContext limitContext = ManagerCS.instance.GetActiveLimitInfo(PacketType.WorldArena_RefreshMatchListRequestParameter);
			if(limitContext != null && limitContext.cur >= 0)
			{
				RefreshTitleBtnLabel.gameObject.SetActive(false);
				RefreshTitleBtnLabel_Limit.gameObject.SetActive(true);
				RefreshTitleBtnLabel_Limit.text = SSLocalization.Get("Arena",162);
				RefreshTitleBtnLabel_LimitCount.text = SSLocalization.Format("mainlobby", 642, limitContext.cur, limitContext.max);
			}
			else
			{
				RefreshTitleBtnLabel.gameObject.SetActive(true);
				RefreshTitleBtnLabel_Limit.gameObject.SetActive(false);
				RefreshTitleBtnLabel.text = SSLocalization.Get("Arena",162);
			}

			RefreshCashLabel.text = GameConstraints.WorldArena_bInstantRefreshDia.ToString();
		}
		else
		{
			RefreshUseCashBlackObj.SetActive(false);

			ProtocolDailyActiveLimitContext limitContext = ManagerCS.instance.GetActiveLimitInfo(PacketType.WorldArena_RefreshMatchListRequestParameter);
			if(limitContext != null && limitContext.cur >= 0)
			{
				RefreshTitleBtnLabel.gameObject.SetActive(false);
				RefreshTitleBtnLabel_Limit.gameObject.SetActive(true);
				RefreshTitleBtnLabel_Limit.text = SSLocalization.Get("Arena",161);
				RefreshTitleBtnLabel_LimitCount.text = SSLocalization.Format("mainlobby", 642, limitContext.cur, limitContext.max);
			}
			else
			{
				RefreshTitleBtnLabel.gameObject.SetActive(true);
				RefreshTitleBtnLabel_Limit.gameObject.SetActive(false);
				RefreshTitleBtnLabel.text = SSLocalization.Get("Arena",161);
			}

			RefreshCashLabel.text = GameConstraints.WorldArena_ProtectWinComboBuffDia.ToString();
		}
	}

	/// <summary>
	/// Chooses between a free refresh and the popup. While opponents remain to fight, an expired
	/// timer with no buff requests the free refresh at once, and any other combination opens the
	/// popup. When no opponent is left, the free refresh is requested directly.
	/// </summary>
	public void SelectOpenPopupRefreshBtn ()
	{
		bool tIsRefreshTime = false;
		bool tIsMyBuff = false;
		if(_uiController.WorldArena_EnterResult.matchRemainTimeSec <= 0)
		{
			tIsRefreshTime = true;
		}
		if(_uiController.WorldArena_EnterResult.myBuff != null)
		{
			tIsMyBuff = true;
		}

		if(isCanBattleMatchUserList())
		{
			if(tIsRefreshTime && !tIsMyBuff)
			{
				SelectRefreshBtn();
			}
			else
			{
				openPopupMatchListRefresh();
			}
		}
		else
		{
			SelectRefreshBtn();
		}
	}
	
	public void SelectClosePopupRefreshBtn ()
	{
		closePopupMatchListRefresh ();
	}

	#endregion
	#region MatchList Operation

	/// <summary>
	/// Refuses to start when no defense hero is set and offers the defense setting screen instead.
	/// Otherwise it reads the opponent from the clicked row, resets the attack hero and pet slots
	/// and the auto-skill data, marks a challenge battle, copies the opponent into the enemy ready
	/// data and switches to the ready screen.
	/// </summary>
	void selectMatchListChallengeBtn ()
	{
		if (isEmptyHeroes ())
		{
			PopupManager.instance.MakePopup (PopupType.OKCLR,
			                                 SSLocalization.Format ("Arena", 82),
			                                 SelectDefenseSettingUIBtn);
			return;
		}

		// UIButton.current is the button being clicked; its parent is the opponent row that
		// carries WorldArenaMatchNodeLoad.
		Transform tObj = UIButton.current.transform.parent;
		if (tObj == null)
		{
			return;
		}

		WorldArenaMatchNodeDesc matchNodeInfo = tObj.GetComponent<WorldArenaMatchNodeLoad>().GetWorldArenaMatchNodeDesc();
		if (matchNodeInfo == null)
		{
			return;
		}
		_uiController.bArenaEquip = false;
		for(int i=0; i<_uiController.ArenaAttackSetHeroCompanions.Length; ++i)
		{
			_uiController.ArenaAttackSetHeroCompanions[i] = new HeroCompanion();
		}
		for(int i=0; i<_uiController.ArenaAttackSetPetCompanions.Length; ++i)
		{
			_uiController.ArenaAttackSetPetCompanions[i] = new PetCompanion();
		}
		_uiController.ArenaAttackSetAutoSkillInfos = new WorldArenaTeamExtInfo ();

		_uiController.bArenaChallengeBattle = true;
		_uiController.ArenaReadyBattleEnemyData = new WorldArenaReadyData();
		_uiController.ArenaReadyBattleEnemyData.CopyFromData(
			matchNodeInfo.manidx, matchNodeInfo.userlv, matchNodeInfo.contryCode, matchNodeInfo.target_serverid, matchNodeInfo.nickname, matchNodeInfo.rankpoint, matchNodeInfo.teamoverview_Json);

		_uiController.ArenaEquipExHeroList.Clear();
		_uiController.ChangeUI2 (UIState.ArenaReady, false);
	}
	
	/// <summary>
	/// Starts a revenge in two steps. The clicked record is kept in RevengeHistoryNode and the
	/// opponent's recent defense team is requested; the reply arrives in
	/// WorldArena_GetRecentDefenseTeamInfoDlg and is acted on from Update.
	/// </summary>
	void selectRecordRevengeBtn ()
	{
		if (isEmptyHeroes ())
		{
			PopupManager.instance.MakePopup (PopupType.OKCLR,
			                                 SSLocalization.Format ("Arena", 82),
			                                 SelectDefenseSettingUIBtn);
			return;
		}
		
		Transform tObj = UIButton.current.transform.parent;
		if (tObj == null)
		{
			return;
		}
		
		RevengeHistoryNode = tObj.GetComponent<WorldArenaRecordLoad>().GetWorldArenaCombatHistoryNode();
		if (RevengeHistoryNode == null)
		{
			return;
		}
		
		packet.Clear ();
		packet.Add (RevengeHistoryNode.manidx);
		NetworkCS.instance.Connect (PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter, packet, WorldArena_GetRecentDefenseTeamInfoDlg, false);
	}

	/// <summary>
	/// The record row chosen for revenge. It is read again when the defense team reply is handled,
	/// so it must still refer to that row's node at that point.
	/// </summary>
	WorldArenaCombatHistoryNode RevengeHistoryNode;

	/// <summary>
	/// Set only by openPopupMatchListRefresh, which never sets both to true; buyUseCashRefresh
	/// sends them as the two request flags.
	/// </summary>
	bool bProtectBuff = false;
	bool bInstantRefresh = false;

	/***********************************************
	*** PopupMatchListTeamInfo
	***********************************************/
	void selectOpenMatchListTeamInfoBtn ()
	{
		// The trigger sits on a child of the row, so its parent carries the
		// WorldArenaMatchNodeLoad with the opponent data.
		Transform tObj = UIEventTrigger.current.transform.parent;
		if (tObj == null)
		{
			return;
		}
		
		WorldArenaMatchNodeDesc matchNodeInfo = tObj.GetComponent<WorldArenaMatchNodeLoad>().GetWorldArenaMatchNodeDesc();
		if (matchNodeInfo == null)
		{
			return;
		}

		// Places the popup beside the touch, toward the opposite half of the x axis, in world
		// units. A touch at x -0.3 gets offset 0.254, so the popup lands at -0.046. At x -0.8 the
		// sum stays negative, the offset becomes 1.18 and the popup lands at 0.38. Touches on the
		// right mirror this, and y is raised by 0.2.
		Vector3 tSupportPos = Camera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		Vector3 offset = Vector3.zero;
		if(tSupportPos.x < -0.01f)
		{
			float tmp = tSupportPos.x + 0.554f;
			if(tmp < 0.0f)
			{
				tmp = 1.18f;
			}
			offset = new Vector3(tmp, 0.2f, 0.0f);
		}
		else
		{
			float tmp = tSupportPos.x + -0.554f;
			if(tmp >= 0.0f)
			{
				tmp = -1.18f;
			}
			offset = new Vector3(tmp, 0.2f, 0.0f);
		}

		PopupManager.instance.MakeArenaSimpleTeamInfoPopup(matchNodeInfo.contryCode, matchNodeInfo.target_serverid, matchNodeInfo.userlv, matchNodeInfo.nickname, matchNodeInfo.teamoverview_Json, tSupportPos + offset);
	}

	/// <summary>
	/// Closes the simple team info popup with a sound if it is open; Update also calls this every
	/// frame while a list is dragged or the chat is open.
	/// </summary>
	void selectCloseMatchListTeamInfoBtn ()
	{
		Popup popupSimpleInfo = PopupManager.instance.GetPopup(PopupType.ARENASIMPLETEAMINFO);
		if (popupSimpleInfo != null)
		{
			SoundPlay.instance.Play (2024, SOUND_TYPE.EFFECT_TYPE, 0 );
			popupSimpleInfo.RemovePop ();
		}
	}

	/***********************************************
	*** PopupRankTeamInfo
	***********************************************/
	void selectOpenRankTeamInfoBtn()
	{
		// The trigger is on the rank row itself, so the row transform carries the player data.
		Transform tObj = UIEventTrigger.current.transform;
		if (tObj == null)
		{
			return;
		}
		
		WorldArenaPlayerInfoOverview _rankInfo = tObj.GetComponent<WorldArenaPlayerInfoOverviewLoad>().GetWorldArenaPlayerInfoOverview();
		if (_rankInfo == null)
		{
			return;
		}
		
		// x is the row's world x plus 0.5. y is nudged 0.1 away from the touch, replaced by 0.2 or
		// -0.2 when the nudge crosses zero, and then the touch y is added again. The resulting
		// vector is passed as the popup position. Example: touch y -0.3 gives -0.2, then 0.2, then
		// -0.1.
		Vector3 tSupportPos = Camera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		Vector3 offset = Vector3.zero;
		float tPosX = 0.0f;
		float tPosY = 0.0f;
		
		tPosX = UIEventTrigger.current.transform.position.x + 0.5f;
		
		if(tSupportPos.y < -0.01f)
		{
			tPosY = tSupportPos.y + 0.1f;
			if(tPosY < 0.0f)
			{
				tPosY = 0.2f;
			}
		}
		else
		{
			tPosY = tSupportPos.y + -0.1f;
			if(tPosY >= 0.0f)
			{
				tPosY = -0.2f;
			}
		}
		
		tPosY += tSupportPos.y;
		
		offset = new Vector3 (tPosX, tPosY, 0.0f);
		
		PopupManager.instance.MakeArenaSimpleTeamInfoPopup(_rankInfo.contryCode, _rankInfo.serverid, _rankInfo.userlv, _rankInfo.nickname, _rankInfo.team_overview, offset);
	}

	void selectCloseRankTeamInfoBtn()
	{
		Popup popupSimpleInfo = PopupManager.instance.GetPopup(PopupType.ARENASIMPLETEAMINFO);
		if (popupSimpleInfo != null)
		{
			SoundPlay.instance.Play (2024, SOUND_TYPE.EFFECT_TYPE, 0 );
			popupSimpleInfo.RemovePop ();
		}
	}

	#endregion
	#region Popup - HonorPoint

	/// <summary>
	/// Claims the season rank reward; the honor point popup opens only after networkRev receives a
	/// successful reply.
	/// </summary>
	public void SelectOpenPopupHonorPointBtn ()
	{
		packet.Clear();
		NetworkCS.instance.Connect (PacketType.WorldArena_TakeRankRewardsRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_TakeRankRewardsRequestParameter));
	}
	
	public void SelectClosePopupHonorPointBtn ()
	{
		closePopupHonorPoint ();
	}

	void openPopupHonorPoint ()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.HONOR_POINT].SetActive (true);
		RewardBtnMask.SetActive (true);
	}

	/// <summary>
	/// Shows the value of the first honor point reward in the list; when there is none, the label
	/// keeps its previous text.
	/// </summary>
	void setPopupHonorPoint (List<RewardValueDesc> _rewards)
	{
		for (int i = 0; i < _rewards.Count; i++)
		{
			if(_rewards[i].type == RewardType.WorldArenaHonorPoint)
			{
				HonorGetPointLabel.text = string.Format ("[b]{0}", _rewards [i].v1);
				break;
			}
		}		
	}

	void closePopupHonorPoint ()
	{
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.HONOR_POINT].SetActive (false);
	}

	#endregion
	#region Popup - RecordInfo

	/// <summary>
	/// Requests the combat history; networkRev builds the rows and then opens the popup on the All
	/// tab.
	/// </summary>
	public void SelectOpenPopupRecordBtn ()
	{
		packet.Clear();
		NetworkCS.instance.Connect (PacketType.WorldArena_GetCombatHistoryRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_GetCombatHistoryRequestParameter));
	}

	public void SelectRecordAllTabBtn ()
	{
		setPopupRecordState (eArenaRecordInfo.ALL);
	}
	public void SelectRecordAtkTabBtn ()
	{
		setPopupRecordState (eArenaRecordInfo.ATK_TEAM);
	}
	
	public void SelectRecordDefTabBtn ()
	{
		setPopupRecordState (eArenaRecordInfo.DEF_TEAM);
	}
	
	public void SelectClosePopupRecordBtn ()
	{
		closePopupRecord ();
	}
	void openPopupRecord ()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.RECORD].SetActive (true);
		SelectRecordAllTabBtn ();
	}

	/// <summary>
	/// Ignores a repeat of the current tab. It plays the tab sound only when switching from an open
	/// tab, not on the first selection after opening, then highlights the tab and filters the rows.
	/// The state must not be NONE, because the highlight index is the state minus one.
	/// </summary>
	void setPopupRecordState (eArenaRecordInfo _state)
	{
		if (_state == ArenaRecordInfoState)
		{
			return;
		}

		if (ArenaRecordInfoState != eArenaRecordInfo.NONE)
		{
			SoundPlay.instance.Play (2024, SOUND_TYPE.EFFECT_TYPE, 0 );
		}

		ArenaRecordInfoState = _state;

		for (int i = 0; i < (int)eArenaRecordInfo.MAX; i++)
		{
			RecordBtnOnObjs [i].SetActive (false);
			RecordBtnOffObjs [i].SetActive (true);
		}
		RecordBtnOnObjs [(int)ArenaRecordInfoState-1].SetActive (true);

		sortPopupRecordList (ArenaRecordInfoState);
	}

	/// <summary>
	/// Creates one row per history entry, named by lasttimesec so the custom grid sort can order
	/// them by number. Each row's grid holds up to six icons: indices 0 to 4 show hero slots 1 to
	/// 5, and index 5 shows pet slot 1 (5 + 1 - 5).
	/// </summary>
	void setPopupRecordList (List<WorldArenaCombatHistoryNode> _totallist)
	{
		Transform tObj = null;
		// Sized for five heroes and one pet; the copy loop below relies on the row prefab's grid
		// having no more than six children.
		Transform[] tTeamObj = new Transform[6];
		int maxhero = 5;
		UIGrid tTeamGrid = null;

		for (int i = 0; i < _totallist.Count; i++)
		{
			tObj = NGUITools.AddChild (RecordGrid.gameObject, tArenaRecordList).transform;
			tObj.name = _totallist [i].lasttimesec.ToString ();

			UITexture flagSprite = tObj.FindChild ("flag").GetComponent<UITexture>();
			StartCoroutine(ManagerCS.instance.GetCountryFlag(_totallist[i].matchuserifo.contryCode, flagSprite));
			tObj.FindChild ("server/initials").GetComponent<UILabel> ().text = ManagerCS.instance.FindServerType_Alphabet (_totallist [i].matchuserifo.serverid);

			tTeamGrid = tObj.FindChild ("Grid").GetComponent<UIGrid>();
			for (int k = 0; k < tTeamGrid.transform.childCount; k++)
			{
				tTeamObj [k] = tTeamGrid.transform.GetChild (k);
			}

			WorldArenaTeamOverview tWorldArenaTeamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview> (_totallist [i].team_overviewJSON);

			HeroBases tHeroBases = null;
			PetPrime tPetPrime = null;
			WorldArenaTeamOverviewNode node = null;
			string iconPath = null;

			for (int h = 0; h < tTeamObj.Length; h++)
			{
				if(h >= maxhero)
				{
					node = tWorldArenaTeamOverview.petlist.Find (row => row.slot == h + 1 - maxhero);
					if (node != null)
					{
						if (node.heroidx != 0)
						{
							tPetPrime = searchPetBases (node.heroidx);
							
							tTeamObj [h].FindChild ("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, tPetPrime.g_index);
							tTeamObj [h].FindChild ("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor (tPetPrime.grade);
							tTeamObj [h].FindChild ("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, node.lv);
							
							if (node.entstep <= 0)
							{
								tTeamObj [h].FindChild ("Strong").gameObject.SetActive (false);
							}
							else
							{
								tTeamObj [h].FindChild ("Strong").gameObject.SetActive (true);
								tTeamObj [h].FindChild ("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, node.entstep);
							}
							
							tTeamObj [h].FindChild ("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, node.maxlv, tPetPrime.grade);
							tTeamObj [h].FindChild ("star/Star").GetComponent<UISprite> ().MakePixelPerfect ();
							
							tTeamObj [h].FindChild ("off").gameObject.SetActive (false);
						}
						else
						{
							tTeamObj [h].FindChild ("off").gameObject.SetActive (true);
						}
					}
					else
					{
						tTeamObj [h].FindChild ("off").gameObject.SetActive (true);
					}
				}
				else
				{
					node = tWorldArenaTeamOverview.list.Find (row => row.slot == h + 1);
					if (node != null)
					{
						if (node.heroidx != 0)
						{
							tHeroBases = searchHeroBases (node.heroidx);
							iconPath = ManagerCS.instance.GetHeroCostumeIcon (node.heroidx, node.costidx, node.cosManidx);

							tTeamObj [h].FindChild ("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, iconPath);
							tTeamObj [h].FindChild ("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor (tHeroBases.grade);
							tTeamObj [h].FindChild ("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, node.lv);

							if (node.specialstep > 0)
							{
								tTeamObj [h].FindChild ("Strong").gameObject.SetActive (false);
								tTeamObj [h].FindChild ("specialpowerLv").gameObject.SetActive (true);
								UILabel specialpowerLabel = tTeamObj [h].FindChild ("specialpowerLv").GetComponent<UILabel>();

								int intNumber = node.entstep + node.specialstep;
								specialpowerLabel.text = intNumber.ToString();
							}
							else
							{
								tTeamObj [h].FindChild ("specialpowerLv").gameObject.SetActive (false);			
								if (node.entstep <= 0)
								{
									tTeamObj [h].FindChild ("Strong").gameObject.SetActive (false);
								}
								else
								{
									tTeamObj [h].FindChild ("Strong").gameObject.SetActive (true);
									tTeamObj [h].FindChild ("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, node.entstep);
								}
							}

							HeroCompanion heroComp = _uiController.GetHeroList.heroes.Find (row => row.manidx == node.heromanidx);
							tTeamObj [h].FindChild ("star/Star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero,tHeroBases.grade);
							if(heroComp != null)
							{
								tTeamObj [h].FindChild ("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, heroComp.maxlv, tHeroBases.grade);
							}
							tTeamObj [h].FindChild ("star/Star").GetComponent<UISprite> ().MakePixelPerfect ();

							tTeamObj [h].FindChild ("Synastry").gameObject.SetActive (false);
							if(tHeroBases.hero_synastry != 0)
							{
								tTeamObj [h].FindChild ("Synastry").gameObject.SetActive (true);
								tTeamObj [h].FindChild ("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(tHeroBases.hero_synastry);
							}
									
							tTeamObj [h].FindChild ("off").gameObject.SetActive (false);
						}
						else
						{
							tTeamObj [h].FindChild ("off").gameObject.SetActive (true);
						}
					}
					else
					{
						tTeamObj [h].FindChild ("off").gameObject.SetActive (true);
					}
				}
			}
			
			tObj.FindChild ("nickname").GetComponent<UILabel>().text = _totallist[i].matchuserifo.nickname;
			tObj.FindChild ("arenapoint").GetComponent<UILabel>().text = _totallist[i].matchuserifo.rankpoint.ToString();

			tObj.FindChild ("status/point_plus").gameObject.SetActive (false);
			tObj.FindChild ("status/point_minus").gameObject.SetActive (false);

			// The revenge button starts with no handler, the default label and its black cover.
			// Attack records hide it; only a lost defense in the Possible_Revenge state uncovers
			// it and wires selectRecordRevengeBtn.
			tObj.FindChild ("Revenge_button").GetComponent<UIButton>().onClick.Clear();
			
			tObj.FindChild ("Revenge_button/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 122);
			tObj.FindChild ("Revenge_button/black").gameObject.SetActive (true);

			switch (_totallist [i].ctype)
			{
			case WorldArenaCombatHistoryType.Attack:

				tObj.FindChild ("Revenge_button").gameObject.SetActive (false);

				if (_totallist [i].bWin == 1)
				{
					tObj.FindChild ("status/matchState").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 167);
					tObj.FindChild ("status/point_plus").GetComponent<UILabel> ().text = string.Format ("[b]+{0}", _totallist[i].changpoint);
					tObj.FindChild ("status/point_plus").gameObject.SetActive (true);
				}
				else
				{
					tObj.FindChild ("status/matchState").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 168);
					tObj.FindChild ("status/point_minus").GetComponent<UILabel> ().text = string.Format ("[b]-{0}", _totallist[i].changpoint);
					tObj.FindChild ("status/point_minus").gameObject.SetActive (true);
				}		

				break;
			case WorldArenaCombatHistoryType.Defense:

				if (_totallist [i].bWin == 1)
				{
					tObj.FindChild ("status/matchState").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 169);
					tObj.FindChild ("status/point_plus").GetComponent<UILabel> ().text = string.Format ("[b]+{0}", _totallist[i].changpoint);
					tObj.FindChild ("status/point_plus").gameObject.SetActive (true);

					tObj.FindChild ("Revenge_button/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 122);
					tObj.FindChild ("Revenge_button/black").gameObject.SetActive (true);
				}
				else
				{
					tObj.FindChild ("status/matchState").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 170);
					tObj.FindChild ("status/point_minus").GetComponent<UILabel> ().text = string.Format ("[b]-{0}", _totallist[i].changpoint);
					tObj.FindChild ("status/point_minus").gameObject.SetActive (true);

					// Revenge states other than the three listed keep the default label and cover
					// set above.
					switch ((WorldArenaRevengeState)_totallist [i].brevenge)
					{
					case WorldArenaRevengeState.Possible_Revenge:

						tObj.FindChild ("Revenge_button/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 120);
						tObj.FindChild ("Revenge_button/black").gameObject.SetActive (false);						
						EventDelegate.Set(tObj.FindChild ("Revenge_button").GetComponent<UIButton>().onClick, selectRecordRevengeBtn);

						break;
					case WorldArenaRevengeState.Revenge_Win:

						tObj.FindChild ("Revenge_button/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 173);
						tObj.FindChild ("Revenge_button/black").gameObject.SetActive (true);	
						break;
					case WorldArenaRevengeState.Revenge_Lose:

						tObj.FindChild ("Revenge_button/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 121);
						tObj.FindChild ("Revenge_button/black").gameObject.SetActive (true);	
						break;
					}
				}

				break;
			}

			// lasttimesec is shown as a span in the coarsest unit that fits: days and hours, hours
			// and minutes, minutes, or seconds.
			TimeSpan timeSpan = new TimeSpan (0, 0, _totallist[i].lasttimesec);
			if (timeSpan.Days > 0)
			{
				tObj.FindChild ("time").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 195, timeSpan.Days, timeSpan.Hours);
			}
			else if (timeSpan.Hours > 0)
			{
				tObj.FindChild ("time").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 196, timeSpan.Hours, timeSpan.Minutes);
			}
			else if (timeSpan.Minutes > 0)
			{
				tObj.FindChild ("time").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 197, timeSpan.Minutes);
			}
			else
			{
				tObj.FindChild ("time").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 198, timeSpan.Seconds);
			}

			// Stores the history node on the row so the tab filters and the revenge handler can
			// read it back.
			tObj.GetComponent<WorldArenaRecordLoad>().SetWorldArenaCombatHistoryNode(_totallist[i]);
		}
	}

	/// <summary>
	/// Shows rows by tab: All shows every row, and the attack and defense tabs show only rows of
	/// the matching ctype. The empty label appears when no row ended up visible. The grid is then
	/// sorted by row name in ascending numeric order before repositioning.
	/// </summary>
	void sortPopupRecordList (eArenaRecordInfo _state)
	{
		bool tResult = true;

		switch (_state)
		{
		case eArenaRecordInfo.ALL:
				
			for (int i = 0; i < RecordGrid.transform.childCount; i++)
			{
				RecordGrid.transform.GetChild(i).gameObject.SetActive(true);
				tResult = false;
			}
				
			break;
		case eArenaRecordInfo.ATK_TEAM:
				
			WorldArenaCombatHistoryNode _atkRecordInfo = null;
				
			for (int i = 0; i < RecordGrid.transform.childCount; i++)
			{
				_atkRecordInfo = RecordGrid.transform.GetChild(i).GetComponent<WorldArenaRecordLoad>().GetWorldArenaCombatHistoryNode();
				if (_atkRecordInfo.ctype == WorldArenaCombatHistoryType.Attack)
				{
					RecordGrid.transform.GetChild(i).gameObject.SetActive(true);
					tResult = false;
				}
				else
				{
					RecordGrid.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
				
			break;
		case eArenaRecordInfo.DEF_TEAM:
				
			WorldArenaCombatHistoryNode _defRecordInfo = null;
				
			for (int i = 0; i < RecordGrid.transform.childCount; i++)
			{
				_defRecordInfo = RecordGrid.transform.GetChild(i).GetComponent<WorldArenaRecordLoad>().GetWorldArenaCombatHistoryNode();
				if (_defRecordInfo.ctype == WorldArenaCombatHistoryType.Defense)
				{
					RecordGrid.transform.GetChild(i).gameObject.SetActive(true);
					tResult = false;
				}
				else
				{
					RecordGrid.transform.GetChild(i).gameObject.SetActive(false);		
				}
			}

			break;
		}

		RecordListEmptyLabel.SetActive (tResult);
		
		RecordGrid.sorting = UIGrid.Sorting.Custom;
		RecordGrid.onCustomSort = SortAscMemberByNumber;
		RecordGrid.Reposition();
		RecordScrollView.ResetPosition();
	}

	/// <summary>
	/// Removes rows from the last child backwards, like deleteMatchUserList.
	/// </summary>
	void deletePopupRecordListItem ()
	{
		for (int i=RecordGrid.transform.childCount; i>0; --i)
		{
			NGUITools.Destroy (RecordGrid.transform.GetChild (i-1).gameObject);
		}
	}

	/// <summary>
	/// Destroys the rows, so every open rebuilds them from a fresh history request.
	/// </summary>
	void closePopupRecord ()
	{
		deletePopupRecordListItem();

		ArenaRecordInfoState = eArenaRecordInfo.NONE;
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.RECORD].SetActive (false);
	}
	#endregion
	#region Popup - RewardInfo

	public void SelectOpenPopupRankingRewardBtn ()
	{
		openPopupRankingReward();
	}

	public void SelectClosePopupRankingRewardBtn ()
	{
		closePopupRankingReward();
	}

	public void SelectRankingRewardHelpBtn()
	{
		PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("Arena", 345));
	}

	/// <summary>
	/// Acts only when the firing toggle turns off, so the scroll view is reset once per tab change.
	/// </summary>
	public void ChangeRankingRewardTab()
	{
		if(!UIToggle.current.value)
		{
			RankingRewardInfoScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Built once per screen. It sorts the grade check list by grade, highest first, in place on
	/// the shared table, skips rows with a zero limit or no grade row, and puts each row into its
	/// league's grid. Each row shows the grade mark and name, the entry condition and the reward
	/// amount. Participation rewards go into grid 3 with an acquired marker. On every open, the tab
	/// for the player's league is selected, with LEGEND as the default.
	/// </summary>
	void openPopupRankingReward()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.RANK_INFO].SetActive (true);

		if (!bRankingRewardInfoInit)
		{
			Transform tObj = null;

			GradeInfo _gradeInfo = null;
			RankInfo _rankInfo = null;
			RewardInfo _rewardInfo = null;

			string scoreStr = string.Empty;
			string rankStr = string.Empty;

			TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Sort (delegate(RankInfo a, RankInfo b)
			                                                                       {
				if (a.grade < b.grade)
				{
					return 1;
				}
				else if (a.grade > b.grade)
				{
					return -1;
				}
				return 0;
			}
			);
				
				
			for (int i = 0; i < TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Count; i++)
			{
				_rankInfo = TableManagerCS.instance.WorldArenaRankTable.gradechecklist [i];
				if ((int)_rankInfo.Limit == 0)
				{
					continue;
				}

				_gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find (row => row.grade == _rankInfo.grade);
				if (_gradeInfo == null)
				{
					continue;
				}

				int _grid = 0;
				switch (_rankInfo.League)
				{
				case WorldArenaLeague.LEGEND:
					_grid = 0;
					break;
				case WorldArenaLeague.MASTER:
					_grid = 1;
					break;
				case WorldArenaLeague.CHALLENGER:
					_grid = 2;
					break;
				}
					
				tObj = NGUITools.AddChild (RankingRewardInfoGrid[_grid].gameObject, tArenaRewardRankList).transform;
				tObj.name = _gradeInfo.grade.ToString();

				tObj.FindChild ("mark").GetComponent<UISprite>().spriteName = _gradeInfo.g_index;
				
				// A LeagueChange of 0 shows the grade name alone; Up and Down each add a localized
				// second line under it.
				if ((int)_rankInfo.LeagueChange == 0)
				{
					tObj.FindChild ("title").GetComponent<UILabel>().text = string.Format("[b]{0}", _gradeInfo.name);
				}
				else if (_rankInfo.LeagueChange == eLeagueChange.Up)
				{
					tObj.FindChild ("title").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", _gradeInfo.name, SSLocalization.Get("Arena", 346));
				}
				else if (_rankInfo.LeagueChange == eLeagueChange.Down)
				{
					tObj.FindChild ("title").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", _gradeInfo.name, SSLocalization.Get("Arena", 347));
				}

				
				tObj.FindChild ("rank").gameObject.SetActive (false);
				tObj.FindChild ("score").gameObject.SetActive (false);
				tObj.FindChild ("limitscore").gameObject.SetActive (false);
				

				switch (_rankInfo.Limit)
				{
				case eWorldArenaGradeLimit.Unrank:
					
					tObj.FindChild ("limitscore").gameObject.SetActive (true);
					tObj.FindChild ("limitscore").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 344);

					break;
				case eWorldArenaGradeLimit.PointAndPercent:

					// Equal bounds show a single-value text, and different bounds show a range.
					// When a minimum score exists, the condition goes into the rank label and the
					// score into its own label; without one, the condition alone goes into
					// limitscore.
					if(_rankInfo.rankpercent_min == _rankInfo.rankpercent_max)
					{
						scoreStr = SSLocalization.Format("Arena", 349, _rankInfo.rankpercent_min);
					}
					else
					{
						scoreStr = SSLocalization.Format("Arena", 350, _rankInfo.RankPer_Min, _rankInfo.RankPer_Max);
					}

					if(_rankInfo.rankpoint > 0)
					{
						tObj.FindChild ("rank").gameObject.SetActive (true);
						tObj.FindChild ("rank").GetComponent<UILabel>().text = scoreStr;

						tObj.FindChild ("score").gameObject.SetActive (true);
						tObj.FindChild ("score").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 115, _rankInfo.rankpoint);
					}
					else
					{
						tObj.FindChild ("limitscore").gameObject.SetActive (true);
						tObj.FindChild ("limitscore").GetComponent<UILabel>().text = scoreStr;
					}

					break;
				case eWorldArenaGradeLimit.PointAndRanking:

					if(_rankInfo.rankmin == _rankInfo.rankmax)
					{
						scoreStr = SSLocalization.Format("Arena", 113, _rankInfo.rankmin);
					}
					else
					{
						scoreStr = SSLocalization.Format("Arena", 114, _rankInfo.rankmin, _rankInfo.rankmax);
					}

					if(_rankInfo.rankpoint > 0)
					{
						tObj.FindChild ("rank").gameObject.SetActive (true);
						tObj.FindChild ("rank").GetComponent<UILabel>().text = scoreStr;

						tObj.FindChild ("score").gameObject.SetActive (true);
						tObj.FindChild ("score").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 115, _rankInfo.rankpoint);
					}
					else
					{
						tObj.FindChild ("limitscore").gameObject.SetActive (true);
						tObj.FindChild ("limitscore").GetComponent<UILabel>().text = scoreStr;
					}
					break;
				}

				_rewardInfo = TableManagerCS.instance.WorldArenaRankTable.graderewards.Find (row => row.grade == _gradeInfo.grade);
				if (_rewardInfo != null)
				{
					tObj.FindChild ("number").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 98, _rewardInfo.v1);
				}
			}

			JoinRewardInfo _joinRewardInfo = null;
			Numeric32 _joinCountInfo;
			string _joinResult = string.Empty;

			for (int i = 0; i < TableManagerCS.instance.WorldArenaRankTable.joinrewards.Count; i++)
			{
				// Participation reward rows are named by idx. The icon follows the reward type for
				// gold, gems, clover and ruby, and other types keep the prefab icon.
				tObj = NGUITools.AddChild (RankingRewardInfoGrid[3].gameObject, tArenaRewardInfoList).transform;
				_joinRewardInfo = TableManagerCS.instance.WorldArenaRankTable.joinrewards[i];
				tObj.name = _joinRewardInfo.idx.ToString();
				
				tObj.FindChild ("title").GetComponent<UILabel>().text = SSLocalization.Format("Arena",97, _joinRewardInfo.joincnt);
				tObj.FindChild ("text").GetComponent<UILabel>().text = SSLocalization.Format("Arena",35, _joinRewardInfo.joincnt);

				switch (_joinRewardInfo.Rewardtype)
				{
				case RewardType.Gold:
					_joinResult = SSLocalization.Format("popupCS", 21, _joinRewardInfo.v1);
					tObj.FindChild ("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
					break;
				case RewardType.Gems:
					_joinResult = SSLocalization.Format("popupCS", 23, _joinRewardInfo.v1);
					tObj.FindChild ("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
					break;
				case RewardType.Clover:
					_joinResult = SSLocalization.Format("popupCS", 36, _joinRewardInfo.v1);
					tObj.FindChild ("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "clover_e_i");
					break;
				case RewardType.Ruby:
					_joinResult = SSLocalization.Format("popupCS", 39, _joinRewardInfo.v1);
					tObj.FindChild ("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "ruby_e_i");
					break;
				}

				tObj.FindChild ("number").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 98,  _joinRewardInfo.v1);

				// A reward counts as acquired when the entry result's joinrewardslist holds a
				// value equal to its idx.
				_joinCountInfo = _uiController.WorldArena_EnterResult.joinrewardslist.Find(row => row.value == _joinRewardInfo.idx);
				if (_joinCountInfo != null)
				{
					tObj.FindChild ("acquire").gameObject.SetActive (true);
				}
				else
				{
					tObj.FindChild ("acquire").gameObject.SetActive (false);
				}
			}

			bRankingRewardInfoInit = true;
		}

		switch ((WorldArenaLeague)_uiController.WorldArena_EnterResult.status.arenaleague)
		{
		case WorldArenaLeague.LEGEND:
			RankingRewardTabBtn [0].value = true;
			break;
		case WorldArenaLeague.MASTER:
			RankingRewardTabBtn [1].value = true;
			break;
		case WorldArenaLeague.CHALLENGER:
			RankingRewardTabBtn [2].value = true;
			break;
		default:
			RankingRewardTabBtn [0].value = true;
			break;
		}
	}

	void closePopupRankingReward()
	{
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.RANK_INFO].SetActive (false);
	}

	#endregion
	#region Popup - RewardStore

	public void SelectOpenPopupRewardStoreBtn ()
	{
		openPopupRewardStore ();
	}

	public void SelectClosePopupRewardStoreBtn ()
	{
		closePopupRewardStore ();
	}

	/// <summary>
	/// Reads the product idx from the row name set in openPopupRewardStore. It stops when the
	/// product is missing or honor points are below its cost; otherwise it asks for confirmation
	/// and sends the purchase from the confirm callback.
	/// </summary>
	void selectRewardStoreBuyBtn()
	{
		Transform tObj = UIButton.current.transform.parent;
		
		if(tObj == null)
			return;
		
		int idx = int.Parse(tObj.name);
		
		if(idx <= 0)
			return;

		ShopProductInfo _rewardStore = TableManagerCS.instance.WorldArenaInfoTable.shopproducts.Find(row3 => row3.idx == idx);
		if(_rewardStore == null)
		{
			return;
		}

		if(NetworkCS.SpecialFinaceData.HonorPoint < _rewardStore.cost)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 44));
			return;
		}
		
		PopupManager.instance.MakePopup(PopupType.OKCLR,
		                                SSLocalization.Format("Arena", 41, _rewardStore.cost, ManagerCS.instance.GetRewardExplain( _rewardStore.Rewardtype, _rewardStore.v1, _rewardStore.v2, _rewardStore.v3,false)),()=>
		                                {
			buyRewardStoreProduct (_rewardStore);
		}
		);
	}

	/// <summary>
	/// Creates one row per shop product on each open, named by product idx and wired to
	/// selectRewardStoreBuyBtn. closePopupRewardStore destroys them, so open and close must stay
	/// paired or rows would be added twice.
	/// </summary>
	void openPopupRewardStore()
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.REWARD_STORE].SetActive (true);

		Transform tObj = null;
		string iconImgStr = null;
		string buildingNameStr = null;
		ShopProductInfo _rewardStore = null;

		for(int i = 0; i < TableManagerCS.instance.WorldArenaInfoTable.shopproducts.Count; i++)
		{
			tObj = NGUITools.AddChild (RewardStoreGrid.gameObject, tArenaRewardStoreList).transform;
			_rewardStore = TableManagerCS.instance.WorldArenaInfoTable.shopproducts[i];
			
			tObj.name = _rewardStore.idx.ToString();

			ManagerCS.instance.SetRewardIcon(tObj, ref iconImgStr, ref buildingNameStr, _rewardStore.Rewardtype, _rewardStore.v1, _rewardStore.v2, _rewardStore.v3);
			
			tObj.FindChild("title").GetComponent<UILabel>().text = buildingNameStr;
			tObj.FindChild("button/point").GetComponent<UILabel>().text = string.Format("[b]{0}", TableManagerCS.instance.WorldArenaInfoTable.shopproducts[i].cost);

			tObj.FindChild("button").GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set (tObj.FindChild ("button").GetComponent<UIButton> ().onClick, selectRewardStoreBuyBtn);
		}
		
		RewardStoreGrid.Reposition ();

		setPopupRewardStoreHonorPoint(NetworkCS.SpecialFinaceData.HonorPoint);
	}

	void setPopupRewardStoreHonorPoint (int _point)
	{
		RewardHonorPointLabel.text = string.Format ("[b]{0}", _point);
	}

	void deletePopupRewardStoreListItem ()
	{
		for (int i=RewardStoreGrid.transform.childCount-1; i>=0; i--)
		{
			NGUITools.Destroy (RewardStoreGrid.transform.GetChild (i).gameObject);
		}
	}
	void closePopupRewardStore ()
	{
		deletePopupRewardStoreListItem ();
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.REWARD_STORE].SetActive (false);
	}
	
	#endregion
	#region Popup - Rank

	/// <summary>
	/// Requests the total ranking; the ranking popup opens from networkRev with the reply.
	/// </summary>
	public void SelectOpenPopupRankingBtn ()
	{
		packet.Clear();
		NetworkCS.instance.Connect (PacketType.WorldArena_GetTotalRankingRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_GetTotalRankingRequestParameter));
	}

	public void SelectClosePopupRankingBtn ()
	{
		closePopupRanking ();
	}

	public void ChangeTabRankingBtn ()
	{
		if(!UIToggle.current.value)
		{
			RankScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Built once per screen behind bRankInit. It fills the player's own grade, rank and stats;
	/// zero values show "-" and percentages use one decimal, so 12.34 becomes "12.3%". Each
	/// league's players become rows in that league's grid, named by rank number, with the team's
	/// first hero as portrait and separate formats for ranks 1 to 3. If the player's grade has no
	/// table row, it returns before building rows or selecting a tab.
	/// </summary>
	void openPopupRanking (WorldArenaMyRankInfo _info, Dictionary<WorldArenaLeague, List<WorldArenaPlayerInfoOverview>> _list)
	{
		bSmallPopup = true;
		Popups [(int)eArenaMenuPopups.RANK].SetActive (true);

		if (!bRankInit)
		{
			Transform tObj = null;
			GradeInfo _gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find (row => row.grade == _info.grade);
			if (_gradeInfo == null)
			{
				return;
			}
			
			RankIcon.spriteName = _gradeInfo.g_index;

			if(_info.rankno == 0)
			{
				RankNo.text = "-";
			}
			else
			{
				string rankStr = SSLocalization.Format("Arena", 113, _info.rankno);
				string percentStr = string.Format("{0}%",_info.rankpercent.ToString("0.0"));
				RankNo.text = string.Format("{0}({1})", rankStr, percentStr);
			}
			RankPoint.text = _info.rankpoint == 0 ? "-" : SSLocalization.Format("Arena", 46, _info.rankpoint);
			AttPoint.text = _info.attackPoint == 0 ? "-" : SSLocalization.Format("Arena", 46, _info.attackPoint);
			DefPoint.text = _info.defensePoint == 0 ? "-" : SSLocalization.Format("Arena", 46, _info.defensePoint);
			WinningRate.text = _info.attackRate == 0 ? "-" : string.Format("{0}%",_info.attackRate.ToString("0.0"));
			BattleCount.text = _info.joinCount == 0 ? "-" : SSLocalization.Format("Arena", 135, _info.joinCount);

			WorldArenaTeamOverview tWorldArenaTeamOverview;

			string iconPath = null;
			HeroBases tHeroBases = null;

			foreach (var item in _list)
			{
				int leagueGrid = 0;
				switch (item.Key)
				{
				case WorldArenaLeague.LEGEND:
					leagueGrid = 0;
					break;
				case WorldArenaLeague.MASTER:
					leagueGrid = 1;
					break;
				case WorldArenaLeague.CHALLENGER:
					leagueGrid = 2;
					break;
				}

				for (int i = 0; i < item.Value.Count; i++)
				{
					tObj = NGUITools.AddChild (RankGrid [leagueGrid].gameObject, tArenaRankList).transform;
					_gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find (row => row.grade == item.Value[i].arenagrade);
					tObj.name = item.Value [i].rankno.ToString ();

					tWorldArenaTeamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview> (item.Value [i].team_overview);

					for (int h = 0; h < tWorldArenaTeamOverview.list.Count; h++)
					{
						if (tWorldArenaTeamOverview.list [h].heroidx > 0)
						{
							iconPath = ManagerCS.instance.GetHeroCostumeIcon (
								tWorldArenaTeamOverview.list [h].heroidx,
								tWorldArenaTeamOverview.list [h].costidx,
								tWorldArenaTeamOverview.list [h].cosManidx);

							tHeroBases = searchHeroBases (tWorldArenaTeamOverview.list [h].heroidx);

							break;
						}
					}
					
					if (!string.IsNullOrEmpty (iconPath))
					{
						tObj.FindChild ("character/Texture").GetComponent<UITexture> ().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, iconPath);
						tObj.FindChild ("character").GetComponent<UISprite> ().color = DefineClass.getHeroBackColor (tHeroBases.grade);
					}
					
					UITexture flagSprite = tObj.FindChild ("flag").GetComponent<UITexture> ();
					StartCoroutine (ManagerCS.instance.GetCountryFlag (item.Value [i].contryCode, flagSprite));
					
					tObj.FindChild ("server/initials").GetComponent<UILabel> ().text = ManagerCS.instance.FindServerType_Alphabet (item.Value [i].serverid);
					tObj.FindChild ("nickname").GetComponent<UILabel> ().text = item.Value [i].nickname;
					tObj.FindChild ("arenapoint").GetComponent<UILabel> ().text = item.Value [i].rankpoint.ToString ();

					tObj.FindChild ("gradeicon").GetComponent<UISprite> ().spriteName = _gradeInfo.g_index;
					if (item.Value [i].rankno == 1)
					{
						tObj.FindChild ("grade").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 329, item.Value [i].rankno);
					}
					else if (item.Value [i].rankno == 2)
					{
						tObj.FindChild ("grade").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 330, item.Value [i].rankno);
					}
					else if (item.Value [i].rankno == 3)
					{
						tObj.FindChild ("grade").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 331, item.Value [i].rankno);
					}
					else
					{
						tObj.FindChild ("grade").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 332, item.Value [i].rankno);
					}

					tObj.GetComponent<UIEventTrigger>().onClick.Clear();
					EventDelegate.Set(tObj.GetComponent<UIEventTrigger>().onClick, selectOpenRankTeamInfoBtn);
					
					tObj.GetComponent<UIEventTrigger>().onDeselect.Clear();
					EventDelegate.Set(tObj.GetComponent<UIEventTrigger>().onDeselect, selectCloseRankTeamInfoBtn);

					tObj.GetComponent<WorldArenaPlayerInfoOverviewLoad>().SetWorldArenaMatchNodeDesc(item.Value [i]);
				}
			}

			bRankInit = true;
		}

		// Selects the tab and league name for the player's current league; unknown values fall
		// back to LEGEND.
		switch ((WorldArenaLeague)_uiController.WorldArena_EnterResult.status.arenaleague)
		{
		case WorldArenaLeague.LEGEND:
			LeagueName.text = SSLocalization.Get ("Arena", 339);
			RankTabBtn [0].value = true;
			break;
		case WorldArenaLeague.MASTER:
			LeagueName.text = SSLocalization.Get ("Arena", 340);
			RankTabBtn [1].value = true;
			break;
		case WorldArenaLeague.CHALLENGER:
			LeagueName.text = SSLocalization.Get ("Arena", 341);
			RankTabBtn [2].value = true;
			break;
		default:
			LeagueName.text = SSLocalization.Get ("Arena", 339);
			RankTabBtn [0].value = true;
			break;
		}
	}

	void closePopupRanking ()
	{
		bSmallPopup = false;
		Popups [(int)eArenaMenuPopups.RANK].SetActive (false);
	}
	#endregion
	#region common function

	HeroCompanion searchHSIdx (long hsidx)
	{
		return _uiController.GetHeroList.heroes.Find (row => row.manidx == hsidx);
	}

	HeroBases searchHeroBases (int _idx)
	{
		return TableManagerCS.instance.HeroTable.FindHeroBase (_idx);
	}

	PetPrime searchPetBases (int _idx)
	{
		return TableManagerCS.instance.PetTable.FindPetBase (_idx);
	}

	/// <summary>
	/// Compares object names numerically in ascending order for custom grid sorting. Names must
	/// parse as integers or int.Parse throws. Example: "9" sorts before "10", the reverse of a
	/// string comparison.
	/// </summary>
	int SortAscMemberByNumber (Transform a, Transform b)
	{
		int aNumber = int.Parse (a.name);
		int bNumber = int.Parse (b.name);
		if (aNumber > bNumber)
		{
			return 1;
		}
		if (aNumber < bNumber)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Parses names like SortAscMemberByNumber but inverts the result, giving descending numeric
	/// order.
	/// </summary>
	int SortDesMemberByNumber (Transform a, Transform b)
	{
		int aNumber = int.Parse (a.name);
		int bNumber = int.Parse (b.name);
		if (aNumber > bNumber)
		{
			return -1;
		}
		if (aNumber < bNumber)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Negates a culture-sensitive string comparison of the names, giving descending text order.
	/// </summary>
	int SortByDesc (Transform a, Transform b)
	{
		return string.Compare (a.name, b.name) * -1;
	}

	/// <summary>
	/// Hides or shows an object by moving it 10000 units along local z instead of deactivating it.
	/// Hiding applies only when z is at or above 0, and showing only when z is at or below -10000,
	/// so repeated calls do not stack: z 0 becomes -10000 and then 0 again.
	/// </summary>
	void setActive (GameObject _obj, bool _bActive)
	{
		if (_bActive)
		{
			if (_obj.transform.localPosition.z <= -10000f)
			{
				_obj.transform.localPosition += new Vector3 (0f, 0f, 10000f);
			}
		}
		else if (_obj.transform.localPosition.z >= 0f)
		{
			_obj.transform.localPosition += new Vector3 (0f, 0f, -10000f);
		}
	}

	/************** BUTTON - MENU **************/

	public void SelectRefreshBtn ()
	{
		buyRefresh ();
	}

	public void SelectUseCashRefreshBtn ()
	{
		buyUseCashRefresh ();
	}

	/// <summary>
	/// Closes every small popup in turn, whichever is open. Closing the record and store popups
	/// also destroys their rows, and bSmallPopup ends up false.
	/// </summary>
	public void SelectCloseAllSmallPopup ()
	{
		SelectClosePopupStreakBtn ();
		SelectClosePopupRefreshBtn ();
		SelectClosePopupHonorPointBtn ();
		SelectClosePopupRewardStoreBtn ();
		SelectClosePopupRankingRewardBtn ();
		SelectClosePopupRecordBtn ();
		SelectClosePopupRankingBtn ();
	}
						
	/************** NETWORK **************/

	private bool isEmptyHeroes ()
	{
		// Returns true only when every slot in TeamHeroCompanions has idx 0, meaning setTeamIcons
		// stored no defense hero.
		bool tResult = false;
		int tCount = 0;

		for (int i = 0; i < TeamHeroCompanions.Length; i++)
		{
			if (TeamHeroCompanions [i].idx == 0)
			{
				tCount++;
			}
		}

		if (tCount >= TeamHeroCompanions.Length)
		{
			tResult = true;
		}

		return tResult;
	}
	/// <summary>
	/// Sends the product idx as the only parameter; the reply updates the honor point label and
	/// shows the reward received.
	/// </summary>
	private void buyRewardStoreProduct (ShopProductInfo _info)
	{
		packet.Clear();
		packet.Add(_info.idx);
		NetworkCS.instance.Connect (PacketType.WorldArena_BuyShopProductRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_BuyShopProductRequestParameter));
	}

	/// <summary>
	/// A free refresh sends false for both the protect-buff flag and the instant-refresh flag.
	/// </summary>
	private void buyRefresh ()
	{
		packet.Clear();
		packet.Add(false);
		packet.Add(false);
		NetworkCS.instance.Connect (PacketType.WorldArena_RefreshMatchListRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_RefreshMatchListRequestParameter));
	}

	/// <summary>
	/// Pays with cash for the action chosen in openPopupMatchListRefresh. The price follows the
	/// flags, and too little cash offers the store instead. A protect request whose buff has
	/// already expired, or an instant refresh when the timer has already reached zero, shows a
	/// message and reopens the popup so the action is chosen again.
	/// </summary>
	private void buyUseCashRefresh()
	{
		int cash = GameConstraints.WorldArena_bInstantRefreshDia;

		if(bProtectBuff)
		{
			cash = GameConstraints.WorldArena_ProtectWinComboBuffDia;
		}
		else if(bInstantRefresh)
		{
			cash = GameConstraints.WorldArena_bInstantRefreshDia;
		}
		//각각의 조건에 맞춰서 보내줘야함.

		if(_uiController._FinaceObject._Finance.cash < cash)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR,
			                                SSLocalization.Format("arenaReady", 13),
			                                _uiController._FinaceObject.GoStoreDia);
			return;
		}

		if(bProtectBuff && BuffRemainTimeSec <= 0)
		{
			PopupManager.instance.MakePopup(PopupType.OK,
			                                SSLocalization.Format ("Arena", 85),
			                                openPopupMatchListRefresh);
			return;
		}
		if(bInstantRefresh && _uiController.WorldArena_EnterResult.matchRemainTimeSec <= 0)
		{
			PopupManager.instance.MakePopup(PopupType.OK,
			                                SSLocalization.Format ("Arena", 87),
			                                openPopupMatchListRefresh);
			return;
		}

		packet.Clear();
		packet.Add(bProtectBuff);
		packet.Add(bInstantRefresh);
		NetworkCS.instance.Connect (PacketType.WorldArena_RefreshMatchListRequestParameter, packet, RevDelegate);
		StartCoroutine (networkRev (PacketType.WorldArena_RefreshMatchListRequestParameter));
	}

	/// <summary>
	/// Reply text written by RevDelegate and consumed by networkRev; null means no reply is
	/// waiting.
	/// </summary>
	private string RevParam;
	private void RevDelegate (ref string param)
	{ 
		RevParam = param;
	}

	/// <summary>
	/// Polls once per frame until RevDelegate stores a reply, then branches on
	/// NetworkCS.ResultValue and the request type. A result of zero runs the success handling;
	/// other values show request-specific messages or fall back to CheckNetworkError.
	/// </summary>
	private IEnumerator networkRev (PacketType _pType)
	{
		do
		{
			yield return null;
		} while (RevParam == null);

		if (NetworkCS.ResultValue == 0)
		{
			switch (_pType)
			{
			case PacketType.WorldArena_RefreshMatchListRequestParameter:
			{
				// A successful refresh replaces the buff, opponent list and timer in the shared
				// entry result. It then rebuilds the list and every widget that shows them, stores
				// the new daily limit, and closes the refresh popup if a small popup is open.
				WorldArena_RefreshMatchListResultParameter res = JsonConvert.DeserializeObject<WorldArena_RefreshMatchListResultParameter>(RevParam);
				_uiController.WorldArena_EnterResult.myBuff = res.myBuff;
				_uiController.WorldArena_EnterResult.matchList = res.matchList;
				_uiController.WorldArena_EnterResult.matchRemainTimeSec = res.matchRemainTimeSec;

				createMatchUserList(_uiController.WorldArena_EnterResult.matchList);
				setStreakInfo(_uiController.WorldArena_EnterResult.myBuff);
				setPopupMatchListRefresh(_uiController.WorldArena_EnterResult.myBuff);
				setBuffRefreshTime(_uiController.WorldArena_EnterResult.myBuff);
				setMatchListRefreshTime(_uiController.WorldArena_EnterResult.matchRemainTimeSec);

				//act limit
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.WorldArena_RefreshMatchListRequestParameter, res.limit);
			}
				if(bSmallPopup)
				{
					SelectClosePopupRefreshBtn();
				}
				break;
			case PacketType.WorldArena_TakeRankRewardsRequestParameter:
				{
					WorldArena_TakeRankRewardsResultParameter res = JsonConvert.DeserializeObject<WorldArena_TakeRankRewardsResultParameter>(RevParam);
					setPopupHonorPoint(res.rewards);
				}
				openPopupHonorPoint();
				break;
			case PacketType.WorldArena_GetCombatHistoryRequestParameter:
				{
					WorldArena_GetCombatHistoryResultParameter res = JsonConvert.DeserializeObject<WorldArena_GetCombatHistoryResultParameter>(RevParam);
					setPopupRecordList(res.totallist);
				}
				openPopupRecord ();
				break;
			case PacketType.WorldArena_BuyShopProductRequestParameter:
				WorldArena_BuyShopProductResultParameter res2 = JsonConvert.DeserializeObject<WorldArena_BuyShopProductResultParameter>(RevParam);
				setPopupRewardStoreHonorPoint(NetworkCS.SpecialFinaceData.HonorPoint);

				// The confirmation popup describes only the first product in the reply.
				string tRewardList = string.Format("{0}", ManagerCS.instance.GetRewardExplain(res2.products[0].type, res2.products[0].v1, res2.products[0].v2, res2.products[0].v3,false));
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 43, tRewardList));
				break;
			case PacketType.WorldArena_GetTotalRankingRequestParameter:
				WorldArena_GetTotalRankingResultPrameter res3 = JsonConvert.DeserializeObject<WorldArena_GetTotalRankingResultPrameter>(RevParam);
				openPopupRanking(res3.myinfo, res3.totalrank);
				break;
			}
		}
		else
		{
			switch (_pType)
			{
			case PacketType.WorldArena_RefreshMatchListRequestParameter:
				// Result codes are handled by value: 20306 also ends the match list tutorial if it
				// is running, 20302 reopens the refresh popup after its message, and any other
				// code goes to CheckNetworkError.
				if(NetworkCS.ResultValue == 20306)
				{
					if(TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.Arena_MatchList)
					{
						TutorialManager.instance.EndTutorial(Tutorials.TutorialID.Arena_MatchList);
					}
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 83));
				}
				else if(NetworkCS.ResultValue == 20302)
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 87),openPopupMatchListRefresh);
				}
				else
				{
					NetworkCS.CheckNetworkError();
				}
				break;			
			case PacketType.WorldArena_TakeRankRewardsRequestParameter:
				// Both codes show the same message and mask the reward button.
				if(NetworkCS.ResultValue == 20314)
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 90));
					RewardBtnMask.SetActive(true);
				}
				else if(NetworkCS.ResultValue == 20315)
					{
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 90));
						RewardBtnMask.SetActive(true);
					}
				else
				{
					NetworkCS.CheckNetworkError();
				}
				break;
			default:
				NetworkCS.CheckNetworkError();
				break;
			}
		}
		// Clearing the reply makes the next request's coroutine wait for its own reply instead of
		// reading this one.
		RevParam = null;
	}
	#endregion
	#region WorldArena_GetRecentDefenseTeamInfoDlg

	/// <summary>
	/// Filled by the callback and read on the next Update; bWorldArena_GetRecentDefenseTeamInfo
	/// marks that a reply is waiting.
	/// </summary>
	WorldArena_GetRecentDefenseTeamInfoResultParameter WorldArena_GetRecentDefenseTeamInfoResult;
	bool bWorldArena_GetRecentDefenseTeamInfo = false;
	/// <summary>
	/// Only stores the reply and raises the flag. The screen change happens in
	/// WorldArena_GetRecentDefenseTeamInfoUpdate, which Update calls.
	/// </summary>
	void WorldArena_GetRecentDefenseTeamInfoDlg(ref string p)
	{
		WorldArena_GetRecentDefenseTeamInfoResult = JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_GetRecentDefenseTeamInfoResultParameter>(p);
		bWorldArena_GetRecentDefenseTeamInfo = true;
	}

	/// <summary>
	/// Consumes the flag once. Only when CheckNetworkError returns true does it set up the revenge
	/// like a challenge: it resets the attack slots and auto-skill data, marks a revenge battle,
	/// builds the enemy data from RevengeHistoryNode with the team overview from the reply, and
	/// switches to the ready screen.
	/// </summary>
	void WorldArena_GetRecentDefenseTeamInfoUpdate()
	{
		if (bWorldArena_GetRecentDefenseTeamInfo)
		{
			bWorldArena_GetRecentDefenseTeamInfo = false;
			
			if (NetworkCS.CheckNetworkError())
			{
				_uiController.bArenaEquip = false;
				for(int i=0; i<_uiController.ArenaAttackSetHeroCompanions.Length; ++i)
				{
					_uiController.ArenaAttackSetHeroCompanions[i] = new HeroCompanion();
				}
				for(int i=0; i<_uiController.ArenaAttackSetPetCompanions.Length; ++i)
				{
					_uiController.ArenaAttackSetPetCompanions[i] = new PetCompanion();
				}
				_uiController.ArenaAttackSetAutoSkillInfos = new WorldArenaTeamExtInfo ();

				_uiController.bArenaRevengeBattle = true;

				_uiController.ArenaReadyBattleEnemyData = new WorldArenaReadyData();
				_uiController.ArenaReadyBattleEnemyData.CopyFromData(
					RevengeHistoryNode.manidx, RevengeHistoryNode.matchuserifo.userlv, RevengeHistoryNode.matchuserifo.contryCode, RevengeHistoryNode.matchuserifo.serverid, RevengeHistoryNode.matchuserifo.nickname, RevengeHistoryNode.matchuserifo.rankpoint, WorldArena_GetRecentDefenseTeamInfoResult.teaminfo_overview);

				_uiController.ArenaEquipExHeroList.Clear();
				_uiController.ChangeUI2 (UIState.ArenaReady, false);
			}

		}
	}

	#endregion
}
