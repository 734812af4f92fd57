/*
 * Screen for choosing a tower type, a difficulty level and a boss outpost, showing the chosen
 * boss's details, and asking the server to start that battle. Start reads the last boss category
 * and level from the entry result, then InitUI sets off a chain: building the type list selects a
 * type, which rebuilds the level list and selects a level, which rebuilds the boss list and
 * selects a boss, which fills the panel through SetInfoUI. The Selected* fields hold the current
 * choice, and the recent* values steer the first automatic picks before they are cleared. Pressing
 * start sends a request whose callback only stores the parsed result and raises a flag, and Update
 * acts on it on a later frame. holdbtn blocks repeated start presses while that runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.TowerRush;
using TowerTypeInfo = ServerCommon.DataTables.TowerRushTable.TowerTypeInfo;
using CateInfo = ServerCommon.DataTables.TowerRushTable.CateInfo;
using LevelInfo = ServerCommon.DataTables.TowerRushTable.LevelInfo;
using FloorInfo = ServerCommon.DataTables.TowerRushTable.FloorInfo;
using BuffInfo = ServerCommon.DataTables.TowerRushTable.BuffInfo;

public class TowerFortressUI : MonoBehaviour {

	public GameObject BossListIconObj;
	public GameObject TowerTypeListIconObj;
	public GameObject TowerLevelListIconObj;

	public UILabel TowerTypeLabel;
	public UIGrid TowerTypeGrid;

	public UILabel TowerLevelLabel;
	public UIGrid TowerLevelGrid;

	public UIGrid BossGrid;
	public UILabel BossNameLabel;
	public CharModelViewUI BossCharTarget;
	public Transform BossBGTarget;
	public List<IconLoad> BossBuffIconList;
	public List<UILabel> BossBuffLabelList;
	public UISprite ClearRewardSprite;
	public UILabel ClearRewardLabel;
	public UILabel EnterTicketCountLabel;

	public GameObject UnlockBossObj;
	public UILabel UnlockBossLabel;

	public GameObject LockBtnObj;

	UIController _uiController;
	/// <summary>
	/// Icon whose "un" child is currently hidden; when another boss is picked, that child is shown
	/// again on this icon.
	/// </summary>
	Transform SelectedBossIcon;
	TowerTypeInfo SelectedTypeInfo;
	CateInfo SelectedBossInfo;
	LevelInfo SelectedLevelInfo;
	/// <summary>
	/// Row matching the selected boss category and level; it supplies the ticket and gem costs, the
	/// reward and the request parameters.
	/// </summary>
	FloorInfo SelectedFloorInfo;

	/// <summary>
	/// Written by the network callback and read by Update once the flag below is set; Update clears
	/// the flag before it handles the result.
	/// </summary>
	private ReadyTowerRushCombatV2ResultParameter ReadyTowerRushCombatV2Result;
	bool bReadyTowerRushCombatV2Result;
	/// <summary>
	/// Set when start is pressed so that later presses are ignored; cleared on the shortage, error
	/// and cancel paths, but left set once the battle level starts loading.
	/// </summary>
	bool holdbtn;

	// 예전 선택했던 정보
	CateInfo recentInfo;
	/// <summary>
	/// Zero means no remembered choice, so each list auto-selects its first entry.
	/// </summary>
	int recentBossType;
	int recentBossLevel;

	public List<GameObject> BossEffects;

	/// <summary>
	/// When the shared boss-detail state has its open flag set, the detail popup is rebuilt for the
	/// stored boss index as soon as the screen wakes.
	/// </summary>
	void Awake()
	{
		if ( ManagerCS.instance.TowerBossDetail != null && ManagerCS.instance.TowerBossDetail.bOpenPopup == true )
		{
			PopupManager.instance.MakeTowerBossCharacterDetailPopup( ManagerCS.instance.TowerBossDetail.LastBossIdx );
		}
	}

	void Start ()
	{
		// Every later method reads the controller, so this lookup must succeed before InitUI runs.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		StartCoroutine(setBackBtn());

		if ( TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.TowerRushRenwal_Boss) == false )
		{
			TutorialManager.instance.StartTutorial( ServerCommon.Tutorials.TutorialID.TowerRushRenwal_Boss, null );
		}

		recentBossType = _uiController.EnterTowerRushWorldV2Result.recentBossType;
		// While the detail popup is being restored, its category overrides the server's remembered
		// one, so the boss that was being viewed is preselected.
		if ( ManagerCS.instance.TowerBossDetail != null && ManagerCS.instance.TowerBossDetail.bOpenPopup == true )
		{
			recentBossType = ManagerCS.instance.TowerBossDetail.CateIdx;
		}
		recentBossLevel = _uiController.EnterTowerRushWorldV2Result.recentBossLevel;

		// Stays null when no category row matches, and then InitTowerTypeList can auto-select only
		// through the zero rule.
		recentInfo = TableManagerCS.instance.TowerRushTable.towercatelist.Find(
			(CateInfo row) =>
		{
			return row.cateid.Equals(recentBossType);
		} );

		InitUI();

		ManagerCS.instance.RenewalGuideQuestUpdate();
		ManagerCS.instance.MissionNoticePopup();
	}

	/// <summary>
	/// Waits one frame, then clears every handler on the shared back button and installs
	/// SelectBackBtn, so that back runs this screen's cleanup.
	/// </summary>
	IEnumerator setBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	/// <summary>
	/// Drops the entry result and the tower values, pops at most one Tower or TowerFortress entry
	/// from the state stack, then returns to Battle_Adventure if that lies beneath, else to the
	/// previous UI.
	/// </summary>
	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		_uiController.EnterTowerRushWorldV2Result = null;
		ManagerCS.instance.initTowerValue();

		_uiController.TowerFortressCategory = TowerCategory.TOWER_NONE;
		_uiController.TowerFortressLevel = 0;

		if ( _uiController.PreState.Peek() == UIState.Tower || _uiController.PreState.Peek() == UIState.TowerFortress )
		{
			_uiController.PreState.Pop();
		}

		if ( _uiController.PreState.Peek() == UIState.Battle_Adventure )
		{
			_uiController.ChangeUI2( UIState.Battle_Adventure, true );
		}
		else
		{
			_uiController.PopUI();
		}
	}

	void Update ()
	{
		ReadyTowerRushCombatV2Update();
	}

	void InitUI()
	{
		InitTowerTypeList();
	}

	/// <summary>
	/// Selecting an entry inside the loop sets off the whole chain down to the boss panel. Example:
	/// recentBossType 0 selects row 0; otherwise the row whose type equals the remembered
	/// category's type is selected.
	/// </summary>
	void InitTowerTypeList()
	{
		SelectedTypeInfo = null;

		List<TowerTypeInfo> totalInfo = TableManagerCS.instance.TowerRushTable.towertypelist;

		NGUITools.DestroyChildren(TowerTypeGrid.transform);

		for ( int i = 0; i < totalInfo.Count; i++ )
		{
			GameObject iconobj = NGUITools.AddChild(TowerTypeGrid.gameObject, TowerTypeListIconObj);
			SetTowerTypeListIcon(iconobj.transform, totalInfo[i]);

			if ( recentBossType.Equals(0) && i.Equals(0) )
			{
				SelectTowerTypeListIcon(totalInfo[i]);
			}
			else if ( recentInfo != null && recentInfo.type.Equals(totalInfo[i].type) )
			{
				SelectTowerTypeListIcon(totalInfo[i]);
			}
		}

		TowerTypeGrid.Reposition();

		// Each selection toggles this grid, so it is forced closed here however many toggles ran.
		TowerTypeGrid.gameObject.SetActive(false);
	}

	void SetTowerTypeListIcon(Transform trans, TowerTypeInfo info)
	{
		UILabel typeLabel = trans.FindChild("explain").GetComponent<UILabel>();
		typeLabel.text = SSLocalization.Format("towerReady" , info.csv);

		UIEventTrigger uiEventTrigger = trans.GetComponent<UIEventTrigger>();
		EventDelegate.Set(uiEventTrigger.onClick, () =>
		{
			SelectTowerTypeListIcon(info);
		});
	}

	/// <summary>
	/// The toggle closes an open dropdown when an item is clicked; the levels are rebuilt only when
	/// a different type is chosen.
	/// </summary>
	void SelectTowerTypeListIcon(TowerTypeInfo info)
	{
		SelectTowerTypeListBtn();

		if ( SelectedTypeInfo == null || SelectedTypeInfo.Equals(info) == false )
		{
			TowerTypeLabel.text = SSLocalization.Format("towerReady", info.csv);
			SelectedTypeInfo = info;
			InitTowerLevelList(info);
		}
	}

	/// <summary>
	/// Keeps levels up to the type's maxlevel, e.g. maxlevel 3 keeps levels 1 to 3. If the
	/// remembered level is above that, no row matches, SelectedLevelInfo stays null and the boss
	/// list is not rebuilt.
	/// </summary>
	void InitTowerLevelList(TowerTypeInfo info)
	{
		SelectedLevelInfo = null;

		List<LevelInfo> totalInfo = TableManagerCS.instance.TowerRushTable.towerlevellist.FindAll(
			(LevelInfo row) =>
		{
			return row.level <= info.maxlevel;
		} );

		NGUITools.DestroyChildren(TowerLevelGrid.transform);

		for ( int i = 0; i < totalInfo.Count; i++ )
		{
			GameObject iconobj = NGUITools.AddChild(TowerLevelGrid.gameObject, TowerLevelListIconObj);
			SetTowerLevelListIcon(iconobj.transform, totalInfo[i]);

			if ( recentBossLevel.Equals(0) && i.Equals(0) )
			{
				SelectTowerLevelListIcon(totalInfo[i]);
			}
			else if ( totalInfo[i].level.Equals(recentBossLevel) )
			{
				SelectTowerLevelListIcon(totalInfo[i]);
			}
		}

		TowerLevelGrid.Reposition();

		TowerLevelGrid.gameObject.SetActive(false);
	}

	void SetTowerLevelListIcon(Transform trans, LevelInfo info)
	{
		UILabel typeLabel = trans.FindChild("explain").GetComponent<UILabel>();
		typeLabel.text = SSLocalization.Format("towerReady" , info.explain_csv);

		UIEventTrigger uiEventTrigger = trans.GetComponent<UIEventTrigger>();
		EventDelegate.Set(uiEventTrigger.onClick, () =>
		{
			SelectTowerLevelListIcon(info);
		});
	}

	/// <summary>
	/// Toggles the level dropdown and closes the type dropdown, then rebuilds the bosses only when
	/// the level changes.
	/// </summary>
	void SelectTowerLevelListIcon(LevelInfo info)
	{
		SelectTowerLevelListBtn();

		TowerTypeGrid.gameObject.SetActive(false);

		if ( SelectedLevelInfo == null || SelectedLevelInfo.Equals(info) == false )
		{
			TowerLevelLabel.text = SSLocalization.Format("towerReady", info.explain_csv);
			SelectedLevelInfo = info;
			InitBossList();
		}
	}

	/// <summary>
	/// Categories with cateid 1 or lower are left out, and the rest of the selected type are listed
	/// in ascending cateid order; recentBossType 0 picks the first, otherwise the matching cateid
	/// is picked.
	/// </summary>
	void InitBossList()
	{
		SelectedBossInfo = null;

		List<CateInfo> totalInfo = TableManagerCS.instance.TowerRushTable.towercatelist.FindAll(
			(CateInfo row) =>
		{
			return row.cateid > 1 && row.type.Equals(SelectedTypeInfo.type);
		} );

		// 보스 전초기지 순서
		totalInfo.Sort(
			(CateInfo a, CateInfo b) =>
		{
			return a.cateid.CompareTo( b.cateid );
		} );

		NGUITools.DestroyChildren(BossGrid.transform);

		for ( int i = 0; i < totalInfo.Count; i++ )
		{
			GameObject iconobj = NGUITools.AddChild(BossGrid.gameObject, BossListIconObj);
			SetBossIcon(iconobj.transform, totalInfo[i]);

			if ( recentBossType.Equals(0) && i.Equals(0) )
			{
				SelectBossIcon(iconobj.transform, totalInfo[i]);
			}
			else if ( totalInfo[i].cateid.Equals(recentBossType) )
			{
				SelectBossIcon(iconobj.transform, totalInfo[i]);
			}
		}

		BossGrid.Reposition();
	}

	void SetBossIcon(Transform trans, CateInfo info)
	{
		IconLoad bossicon = trans.GetComponent<IconLoad>();
		bossicon.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, info.bossIcon);

		UIButton button = trans.GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, () =>
		{
			SelectBossIcon(trans, info);
		});
	}

	/// <summary>
	/// Closes both dropdowns; clicking the boss already selected returns before anything is
	/// redrawn.
	/// </summary>
	void SelectBossIcon(Transform trans, CateInfo info)
	{
		TowerTypeGrid.gameObject.SetActive(false);
		TowerLevelGrid.gameObject.SetActive(false);

		if ( SelectedBossInfo != null && SelectedBossInfo.Equals(info) )
		{
			return;
		}

		if ( SelectedBossIcon != null )
		{
			SelectedBossIcon.FindChild("un").gameObject.SetActive(true);
		}
		trans.FindChild("un").gameObject.SetActive(false);
		SelectedBossIcon = trans;
		SelectedBossInfo = info;

		SetInfoUI();

		// Clearing these after the first pick makes every later rebuild caused by a click fall
		// back to the first entry of each list.
		recentInfo = null;
		recentBossType = 0;
		recentBossLevel = 0;
	}

	void HideBossEffects()
	{
		for ( int i = 0; i < BossEffects.Count; i++ )
		{
			BossEffects[i].SetActive(false);
		}
	}

	/// <summary>
	/// Needs SelectedBossInfo and SelectedLevelInfo both set; the boss's colour text is "r|g|b"
	/// with each part 0 to 255, e.g. "255|128|0" gives an orange gradient at the bottom of the
	/// name.
	/// </summary>
	void SetInfoUI()
	{
		int bossCateId = SelectedBossInfo.cateid;
		int level = SelectedLevelInfo.level;
		string[] textRGB = SelectedBossInfo.textRGB.Split('|');
		byte r = byte.Parse(textRGB[0]);
		byte g = byte.Parse(textRGB[1]);
		byte b = byte.Parse(textRGB[2]);

		BossNameLabel.gradientBottom = new Color32(r, g, b, 255);
		BossNameLabel.text = "[b]" + string.Format("{0}", SSLocalization.Get("towerReady", SelectedBossInfo.bossName_csv));

		HideBossEffects();
		// linksummonboss is one-based here: a value of 1 enables BossEffects[0].
		int effectIdx = SelectedBossInfo.linksummonboss - 1;
		BossEffects[effectIdx].SetActive(true);

		BossCharTarget.DestroyModel();
		
		BossCharTarget.MakeSimpleModel(SelectedBossInfo.g_idx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		// buff
		List<BuffInfo> buffinfolist = TableManagerCS.instance.TowerRushTable.GetBossLinkeBuffList(bossCateId, level);
		// Buffs fill the icon and label slots by position, so their count must not exceed the slot
		// lists; any slots past the count keep their earlier content.
		for ( int i = 0; i < buffinfolist.Count; i++ )
		{
			BossBuffIconList[i].LoadImageToAsset( ASSET_TYPE.ASSET_ICON_SKILL, buffinfolist[i].g_index );
			BossBuffLabelList[i].text = TableManagerCS.instance.TowerRushTable.GetBuffExplain(buffinfolist[i].buffidx);
		}

		// Found by category and level; the reward, ticket and lock checks below all read this row.
		SelectedFloorInfo = TableManagerCS.instance.TowerRushTable.towerlist.Find(
			(FloorInfo row) =>
		{
			return row.twcate.Equals(bossCateId) && row.twfloor.Equals(level);
		} );
		ClearRewardSprite.spriteName = TableManagerCS.instance.FindIconName(SelectedFloorInfo.CR_Type, SelectedFloorInfo.cr_v1, SelectedFloorInfo.cr_v2);
		ClearRewardLabel.text = ManagerCS.instance.GetRewardExplain(SelectedFloorInfo.CR_Type, SelectedFloorInfo.cr_v1, SelectedFloorInfo.cr_v2);
		EnterTicketCountLabel.text = SSLocalization.Format("towerReady", 135, SelectedFloorInfo.ticket);

		// 잠금UI 확인
		if ( SelectedBossInfo.type.Equals(1) == false && SelectedLevelInfo.level.Equals(1) )
		{
			bool bUnlock = true;
			List<CateInfo> lostCateInfo = TableManagerCS.instance.TowerRushTable.towercatelist.FindAll(
				(CateInfo row) =>
			{
				return row.cateid > 1 && row.type < SelectedBossInfo.type;
			} );

			for ( int i = 0; i < lostCateInfo.Count; i++ )
			{
				// Expects the entry result to hold a record for each category checked.
				TowerRushRecord record = _uiController.EnterTowerRushWorldV2Result.towerrecords.Find(
					(TowerRushRecord row) =>
				{
					return row.tcate.Equals(lostCateInfo[i].cateid);
				} );

				if ( record.lv < lostCateInfo[i].maxfloor )
				{
					bUnlock = false;
					break;
				}
			}

			if ( bUnlock == true )
			{
				UnlockBossObj.SetActive(false);
				LockBtnObj.SetActive(false);
			}
			else
			{
				UnlockBossObj.SetActive(true);
				LockBtnObj.SetActive(true);

				LevelInfo unlockLevelInfo = TableManagerCS.instance.TowerRushTable.towerlevellist.Find(
					(LevelInfo row) =>
				{
					// The lock message names the level given by the shared join-level constant.
					return row.level == ServerCommon.GameConstraints.TowerRush_JoinLevel;
				} );
				UnlockBossLabel.text = SSLocalization.Format("towerReady", 115
					, SSLocalization.Get("towerReady", 121)
					, SSLocalization.Get("towerReady", unlockLevelInfo.explain_csv));
			}
		}
		else
		{
			// Otherwise the boss is locked when any category of the same type has lv + 1 below the
			// floor; e.g. floor 5 with lv 3 gives 4 < 5 and locks it, while lv 4 unlocks it.
			bool bUnlock = true;
			List<CateInfo> lostCateInfo = TableManagerCS.instance.TowerRushTable.towercatelist.FindAll(
				(CateInfo row) =>
			{
				return row.cateid > 1 && row.type.Equals(SelectedBossInfo.type);
			} );
			
			for ( int i = 0; i < lostCateInfo.Count; i++ )
			{
				TowerRushRecord record = _uiController.EnterTowerRushWorldV2Result.towerrecords.Find(
					(TowerRushRecord row) =>
				{
					return row.tcate.Equals(lostCateInfo[i].cateid);
				} );

				if ( record.lv + 1 < SelectedFloorInfo.twfloor )
				{
					bUnlock = false;
				}
			}

			if ( bUnlock == true )
			{
				UnlockBossObj.SetActive(false);
				LockBtnObj.SetActive(false);
			}
			else
			{
				UnlockBossObj.SetActive(true);
				LockBtnObj.SetActive(true);

				LevelInfo unlockLevelInfo = TableManagerCS.instance.TowerRushTable.towerlevellist.Find(
					(LevelInfo row) =>
				{
					// The message here names the level one below the selected one.
					return row.level == level - 1;
				} );
				UnlockBossLabel.text = SSLocalization.Format("towerReady", 115
					, SSLocalization.Get("towerReady", 121)
					, SSLocalization.Get("towerReady", unlockLevelInfo.explain_csv));
			}
		}
	}

	public void SelectTowerTypeListBtn()
	{
		TowerTypeGrid.gameObject.SetActive(!TowerTypeGrid.gameObject.activeSelf);
	}

	public void SelectTowerLevelListBtn()
	{
		TowerLevelGrid.gameObject.SetActive(!TowerLevelGrid.gameObject.activeSelf);
	}

	public void SelectTowerBossCharacterDetailBtn()
	{
		// Stores the boss and category so that Awake and Start can restore the popup and the
		// selection when this screen is entered again.
		ManagerCS.instance.TowerBossDetail.SetTowerState( true, SelectedBossInfo.linksummonboss, SelectedBossInfo.cateid );
		PopupManager.instance.MakeTowerBossCharacterDetailPopup( SelectedBossInfo.linksummonboss );
	}

	public void SelectTeamManagementBtn()
	{
		_uiController.ChangeUI2(UIState.TeamManagement);
	}

	public void SelectTowerBtn()
	{
		// Going back through the stack when Tower was the previous screen avoids pushing a second
		// Tower state.
		if ( _uiController.PreState.Peek() == UIState.Tower )
		{
			_uiController.PopUI();
		}
		else
		{
			_uiController.ChangeUI2(UIState.Tower);
		}
	}

	public void SelectHelpBtn()
	{
		PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("towerReady", 142));
	}

	public void SelectTowerMaterialPopupBtn()
	{
		PopupManager.instance.MakeTowerMaterialInfoPopup((TowerCategory)SelectedBossInfo.cateid);
	}

	public void SelectBossTowerStartBtn()
	{
		if ( holdbtn )
			return;

		holdbtn = true;
		// With fewer plays left than the floor's ticket cost, the player is offered entry for gems
		// instead, with the daily limit appended when one exists; holdbtn is released first
		// because the popup may be dismissed.
		if (_uiController._FinaceObject.TowerTimer.CurrentPlay < SelectedFloorInfo.ticket)
		{
			holdbtn = false;
			string message = SSLocalization.Format("towerReady", 39, SelectedFloorInfo.gem);
			ServerCommon.ProtocolDailyActiveLimitContext dailyInfo = ManagerCS.instance.GetActiveLimitInfo(ServerCommon.PacketType.ReadyTowerRushCombatV2RequestParameter);
			if (dailyInfo != null)
				message += "\n" + SSLocalization.Format("mainlobby", 638, dailyInfo.cur, dailyInfo.max);

			PopupManager.instance.MakePopup(PopupType.OKCLR,
				message,
				delegate ()
				{
					if (checkEnterTowerFortressDlg())
						enterTowerFortressDlg(true);
				});
		}
		else
		{
			enterTowerFortressDlg(false);
		}
	}

	/// <summary>
	/// Shows the shop prompt and releases holdbtn when cash is below the floor's gem cost.
	/// </summary>
	bool checkEnterTowerFortressDlg()
	{
		if (_uiController._FinaceObject._Finance.cash < SelectedFloorInfo.gem)
		{
			holdbtn = false;
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
			return false;
		}
		return true;
	}

	void enterTowerFortressDlg(bool _bCash)
	{
		// Clears the controller's tower choice and puts the buffs, category and floor into the
		// manager for the battle.
		ManagerCS.instance.initTowerValue();
		_uiController.TowerFortressCategory = TowerCategory.TOWER_NONE;
		_uiController.TowerFortressLevel = 0;

		ManagerCS.instance.TowerFortressBuffList = TableManagerCS.instance.TowerRushTable.GetBossLinkeBuffList(SelectedFloorInfo.twcate, SelectedFloorInfo.twfloor);
		ManagerCS.instance.TowerFortressCategory = (TowerCategory)SelectedFloorInfo.twcate;
		ManagerCS.instance.TowerFortressLevel = SelectedFloorInfo.twfloor;

		// The request takes its values by position: 0, the pay-with-gems flag, category, floor and
		// team index.
		List<object> inputValue = new List<object>();
		inputValue.Add(0);
		inputValue.Add(_bCash);
		inputValue.Add(SelectedFloorInfo.twcate);
		inputValue.Add(SelectedFloorInfo.twfloor);
		inputValue.Add(_uiController.GetEnterLobby.usingTeamIdx);

		NetworkCS.instance.Connect(ServerCommon.PacketType.ReadyTowerRushCombatV2RequestParameter, inputValue, ReadyTowerRushCombatV2Dlg);
	}

	/// <summary>
	/// Only parses and flags the result; all handling happens in Update.
	/// </summary>
	void ReadyTowerRushCombatV2Dlg(ref string obj)
	{
		ReadyTowerRushCombatV2Result = Newtonsoft.Json.JsonConvert.DeserializeObject<ReadyTowerRushCombatV2ResultParameter>(obj);
		bReadyTowerRushCombatV2Result = true;
	}

	void ReadyTowerRushCombatV2Update()
	{
		if (bReadyTowerRushCombatV2Result == true)
		{
			bReadyTowerRushCombatV2Result = false;
			// Result 57 brings up the same gem-entry prompt as a ticket shortage, and result 52
			// brings up the same shop prompt as a cash shortage.
			if (NetworkCS.ResultValue == 57)
			{
				string message = SSLocalization.Format("towerReady", 39, SelectedFloorInfo.gem);
				ServerCommon.ProtocolDailyActiveLimitContext dailyInfo = ManagerCS.instance.GetActiveLimitInfo(ServerCommon.PacketType.ReadyTowerRushCombatV2RequestParameter);
				if (dailyInfo != null)
					message += "\n"+ SSLocalization.Format("mainlobby", 638, dailyInfo.cur, dailyInfo.max);

				PopupManager.instance.MakePopup(PopupType.OKCLR,
					message,
					delegate ()
					{
						if (checkEnterTowerFortressDlg())
							enterTowerFortressDlg(true);
					});
				holdbtn = false;
			}
			else if (NetworkCS.ResultValue == 52)
			{
				string message = SSLocalization.Get("arenaReady", 13);
				PopupManager.instance.MakePopup(PopupType.OKCLR, message, _uiController._FinaceObject.GoStoreDia);
				holdbtn = false;
			}
			else if(NetworkCS.CheckNetworkError() == true)
			{
				// On success the daily limit, dungeon, player and pet data are stored before the
				// in-game setup and the map load; holdbtn stays set.
				ManagerCS.instance.UpdateActiveLimitInfo(ServerCommon.PacketType.ReadyTowerRushCombatV2RequestParameter, ReadyTowerRushCombatV2Result.limit);

				ManagerCS.instance.Recv_TowerRushDungeonInfo(ReadyTowerRushCombatV2Result);
				ManagerCS.instance.Recv_TowerRushPlayerDataInfo(ReadyTowerRushCombatV2Result);
				ManagerCS.instance.Recv_TowerRushPetDataInfo(ReadyTowerRushCombatV2Result);
				ManagerCS.instance.InitInGameSetting(GAME_TYPE.TOWERRUSH_GAME_TYPE);
				StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ReadyTowerRushCombatV2Result.mapresname) );
			}
			else
			{
				holdbtn = false;
			}
		}
	}
}
