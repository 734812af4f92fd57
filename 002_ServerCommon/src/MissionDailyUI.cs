/*
 * Drives the daily, weekly and monthly mission window: it builds one scrolling list of mission
 * cells per tab from the mission lists held by UIController, counts down each tab's reset timer
 * and reacts to the player's taps. Each cell's object name encodes its state, category, group,
 * order and mission index, so sorting the grid by name orders the cells, and the tap handlers
 * parse the name to find which mission was pressed. Server calls go through NetworkCS; each reply
 * callback only stores the parsed result and raises a flag, and Update then applies the result to
 * the shared lists and refreshes cells, gauge and buttons. When the open tab's timer reaches zero,
 * a fresh list for that tab is requested and the tab is rebuilt.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using Newtonsoft.Json;
using ServerCommon;

public class MissionDailyUI : MonoBehaviour
{
	/// <summary>
	/// Positions of the underscore-separated fields in a mission cell's object name, as written by
	/// setMissionObj, e.g. "0_1_002_005_017" gives State 0, TabType 1, GroupID 2, OrderID 5, Idx
	/// 17.
	/// </summary>
	public enum eMissionObjNameRule
	{
		State = 0,
		TabType = 1,	// eMissionDailyTab
		GroupID = 2,
		OrderID = 3,
		Idx = 4,
	}

	/// <summary>
	/// The tab arrays below are indexed by the tab value minus one, so each array needs at least
	/// three entries, one per tab.
	/// </summary>
	public GameObject[] OnTabObjs;
	public GameObject[] OffTabObjs;
	public GameObject[] NewMarkObjs;
	public UIScrollView[] ScrollViews;
	public UIGrid[] Grids;

	public UILabel GaugeTitleLabel;
	public UISprite GaugeRewardImg;
	public UILabel GaugeRewardExplainLabel;
	public UILabel GaugeRateLabel;
	public UIProgressBar GaugeProgressBar;
	public GameObject GaugeUnReceiveBtnObj;

	public UILabel RemainTimeLabel;

	public GameObject ReceiveBtnObj;

	/// <summary>
	/// Mission cell prefab, loaded on first use by createMission and kept for later rebuilds.
	/// </summary>
	private GameObject tMissionList;
	
	private UIController _uiController;
	private eMissionDailyTab _MissionDailyTab;
	/// <summary>
	/// One flag per tab, set once that tab's grid has been filled, so switching back to a tab does
	/// not rebuild its cells.
	/// </summary>
	private bool[] initialize;

	/// <summary>
	/// Seconds left before each tab's missions reset: slot 0 daily, 1 weekly, 2 monthly, seeded
	/// from UIController in Awake and replaced after each list refresh.
	/// </summary>
	private int[] missionRemainTimeSeconds;
	/// <summary>
	/// Per-tab accumulator of frame time, so the integer countdown drops by whole seconds only.
	/// </summary>
	private float[] fTickTime;

	ServerCommon.TakeMissionRewardResultParameter TakeMissionRewardResult;
	/// <summary>
	/// Each result field is paired with a flag: the network callback stores the parsed reply and
	/// sets the flag, and the matching update method in Update clears it and applies the result.
	/// </summary>
	bool bTakeMissionRewardResult;

	ServerCommon.TakeMissionPerfectRewardResultParameter TakeMissionPerfectRewardResult;
	bool bTakeMissionPerfectRewardResult;

	ServerCommon.GetMissionListByCategoryResultParameter GetMissionListByCategoryResult;
	bool bGetMissionListByCategoryResult;

	/// <summary>
	/// Set while a list refresh for an expired tab is pending, so checkMissionRemainTime sends only
	/// one request; cleared only after a successful reply.
	/// </summary>
	bool bChangeMission;

	/// <summary>
	/// Wall-clock time the app was paused at, used on resume to take the paused span off every
	/// countdown.
	/// </summary>
	DateTime pauseStartTime = new DateTime();

	/// <summary>
	/// Splits a cell name into the fields listed in eMissionObjNameRule.
	/// </summary>
	private string[] getMissionObjName( string _name )
	{
		return _name.Split ( '_' );
	}

	private void Awake()
	{
		// Requires an object named "UIObject" carrying a UIController; every mission list and the
		// remembered tab come from it.
		_uiController = GameObject.Find ( "UIObject" ).GetComponent<UIController>();

		initialize = new bool[ 3 ];
		for ( int i = 0 ; i < initialize.Length ; i++ )
		{
			initialize[ i ] = false;
		}

		// Countdowns must be filled before init runs, because selecting the first tab and
		// setRemainTimeLabel both read the slot of the active tab.
		missionRemainTimeSeconds = new int[ 3 ];
		missionRemainTimeSeconds[ 0 ] = _uiController.GetMissionDailyList.DailyRemainTimeSec;
		missionRemainTimeSeconds[ 1 ] = _uiController.GetMissionDailyList.WeeklyRemainTimeSec;
		missionRemainTimeSeconds[ 2 ] = _uiController.GetMissionDailyList.monthlyRemainTimeSec;

		// Counts missions that are done but whose reward is not yet taken, over all three lists;
		// updateTakeMissionReward lowers this shared count by one per reward taken.
		int nDoneReward = 0;
		for ( int i = 0; i < _uiController.GetMissionDailyList.dailyMissions.Count; ++i)
		{
			if ( _uiController.GetMissionDailyList.dailyMissions[i].bdone == 1 && 
			     _uiController.GetMissionDailyList.dailyMissions[i].btaking == 0)
			{
				++nDoneReward;
			}
		}
		
		for ( int i = 0; i < _uiController.GetMissionDailyList.weeklyMissions.Count; ++i)
		{
			if ( _uiController.GetMissionDailyList.weeklyMissions[i].bdone == 1 && 
			    _uiController.GetMissionDailyList.weeklyMissions[i].btaking == 0)
			{
				++nDoneReward;
			}
		}
		
		for ( int i = 0; i < _uiController.GetMissionDailyList.monthlyMissions.Count; ++i)
		{
			if ( _uiController.GetMissionDailyList.monthlyMissions[i].bdone == 1 && 
			    _uiController.GetMissionDailyList.monthlyMissions[i].btaking == 0)
			{
				++nDoneReward;
			}
		}

		_uiController.GetEnterLobby.newMissionReward = nDoneReward;
		Debug.Log(String.Format("완료 미션 총합 {0}", _uiController.GetEnterLobby.newMissionReward));
	
		fTickTime = new float[ 3 ];
		for ( int i = 0 ; i < fTickTime.Length ; i++ )
		{
			fTickTime[ i ] = 0.0f;
		}

		// init selects the tab stored in UIController, which builds that tab's cells and gauge
		// before the first remaining-time label is drawn.
		init();
		setRemainTimeLabel();
	}

	private void Start()
	{
		// Started here rather than in Awake so the back button is rebound after a one-frame wait.
		StartCoroutine ( setBackBtn () );
	}

	private void Update()
	{
		// Order per frame: advance the countdowns, request new missions if the open tab expired,
		// then apply any server replies that arrived.
		updateRemainTime ();
		checkMissionRemainTime ();
		updateGetMissionListByCategory ();
		updateTakeMissionReward ();
		updateTakeMissionPerfectReward ();

		// Dragging the open tab's list closes any small info popups that were anchored to its
		// cells.
		if ( ScrollViews[(int)_MissionDailyTab - 1].isDragging == true )
		{
			PopupManager.instance.RemoveSmallPops();
		}
	}

	#region < UPDATE REMAIN TIME BEGIN >
	/// <summary>
	/// Every tab with time left counts down, not just the open one. Each second is removed in whole
	/// steps and the fraction is dropped: a frame that brings the accumulator to 1.03 takes 1
	/// second off and resets it to 0.
	/// </summary>
	private void updateRemainTime ()
	{
		for ( int i = 0 ; i < missionRemainTimeSeconds.Length ; i++ )
		{
			if( missionRemainTimeSeconds[ i ] > 0 )
			{
				fTickTime[ i ] += Time.deltaTime;
				
				if( fTickTime[ i ] >= 1.0f )
				{
					missionRemainTimeSeconds[ i ] -= (int)fTickTime[ i ];
					fTickTime[ i ] = 0.0f;
				}
			}
		}
		
		setRemainTimeLabel ();
	}

	/// <summary>
	/// Checks only the open tab; a weekly or monthly timer reaching zero is acted on when that tab
	/// is shown.
	/// </summary>
	private void checkMissionRemainTime ()
	{
		if ( bChangeMission == true )
		{
			return;
		}

		// The request asks for the category matching the open tab, and the reply handler writes
		// into that same tab.
		if ( missionRemainTimeSeconds[ (int)_MissionDailyTab - 1 ] <= 0 )
		{
			bChangeMission = true;

			MissionJournalCategory _category = MissionJournalCategory.None;
			switch ( _MissionDailyTab )
			{
			case eMissionDailyTab.Daily:

				_category = MissionJournalCategory.Daily;

				break;

			case eMissionDailyTab.Weekly:

				_category = MissionJournalCategory.Weekly;

				break;

			case eMissionDailyTab.Monthly:

				_category = MissionJournalCategory.Monthly;

				break;
			}
			
			List<object> value = new List<object>();
			value.Add(_category);
			
			NetworkCS.instance.Connect(PacketType.GetMissionListByCategoryRequestParameter, value, receiveGetMissionListByCategory, false);
		}
	}

	/// <summary>
	/// The frame clock does not advance during a pause, so on resume the wall-clock gap is
	/// subtracted from all three countdowns and clamped at zero. Example: 100 seconds left and a
	/// 130-second pause gives 0, which makes checkMissionRemainTime request a refresh on the next
	/// frame.
	/// </summary>
	private void OnApplicationPause ( bool _IsPause )
	{
		if ( _IsPause == true )
		{
			pauseStartTime = System.DateTime.Now;
		}
		else
		{
			TimeSpan _diff = System.DateTime.Now - pauseStartTime;
			for ( int i = 0 ; i < missionRemainTimeSeconds.Length ; i++ )
			{
				int _tempRemainTime = (int)( missionRemainTimeSeconds[ i ] - _diff.TotalSeconds );
				if ( _tempRemainTime <= 0 )
				{
					missionRemainTimeSeconds[ i ] = 0;
				}
				else
				{
					missionRemainTimeSeconds[ i ] = _tempRemainTime;
				}
			}
		}
	}

	/// <summary>
	/// Picks the format by the largest non-zero unit: 90061 seconds is 1 day 1 hour 1 minute and
	/// uses format 49 with days, hours and minutes; 3725 seconds is 1 hour 2 minutes 5 seconds and
	/// uses format 50; under a minute only seconds are shown.
	/// </summary>
	private void setRemainTimeLabel ()
	{
		TimeSpan _remainTime = new TimeSpan ( 0, 0, missionRemainTimeSeconds[ (int)_MissionDailyTab - 1 ] );
		string _dateString = string.Empty;
		
		if ( _remainTime.Days > 0 )
		{
			RemainTimeLabel.text = SSLocalization.Format("Mission", 49, _remainTime.Days, _remainTime.Hours, _remainTime.Minutes);
		}
		else if ( _remainTime.Hours > 0 )
		{
			RemainTimeLabel.text = SSLocalization.Format("Mission", 50, _remainTime.Hours, _remainTime.Minutes, _remainTime.Seconds);
		}
		else if ( _remainTime.Minutes > 0 )
		{
			RemainTimeLabel.text = SSLocalization.Format("Mission", 51, _remainTime.Minutes, _remainTime.Seconds);
		}
		else
		{
			RemainTimeLabel.text = SSLocalization.Format("Mission", 52, _remainTime.Seconds);
		}
	}
	#endregion < UPDATE REMAIN TIME END >
	
	/// <summary>
	/// Waits one frame, then replaces every handler on the shared back button with SelectBackBtn,
	/// so back presses come to this window.
	/// </summary>
	private IEnumerator setBackBtn ()
	{
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}
	
	/// <summary>
	/// With popups open, back closes them all and nothing else. With none open and no tutorial
	/// running, a set chat escape flag is cleared instead of leaving; otherwise the window is
	/// popped from the UI stack.
	/// </summary>
	public void SelectBackBtn()
	{
		
		if (PopupManager.CurrentPops.Count == 0)
		{
			if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None)
			{
				if((_uiController != null) && _uiController.GetChatUIEscapeFlag())
				{
					_uiController.SetChatUIEscapeFlag(false);
					
					return;
				}
				else
				{
					// The contents-popup flag is raised before PopUI so it is already set when the
					// previous screen is restored.
					ManagerCS.instance.bOpenContentsPopup = true;	
					_uiController.PopUI();
				}
			}
		}
		else
		{
			PopupManager.instance.RemoveAllPops();
		}
	}

	#region < INIT BEGIN >
	/// <summary>
	/// New marks are computed for all three tabs up front, since a tab's cells are only built when
	/// it is first selected.
	/// </summary>
	private void init ()
	{
		checkNewMark ( eMissionDailyTab.Daily, _uiController.GetMissionDailyList.dailyMissions );
		checkNewMark ( eMissionDailyTab.Weekly, _uiController.GetMissionDailyList.weeklyMissions );
		checkNewMark ( eMissionDailyTab.Monthly, _uiController.GetMissionDailyList.monthlyMissions );

		setMissionDailyTabState ( _uiController.MissionDailyChangeState );

		StartCoroutine( CoroutinePlayVoice ( 0.3f ) );
	}

	/// <summary>
	/// Random.Range with integer arguments excludes the upper bound, so one of the five ids 3705 to
	/// 3709 is played after the delay.
	/// </summary>
	IEnumerator CoroutinePlayVoice( float _sec )
	{
		yield return new WaitForSeconds ( _sec );

		int voice = UnityEngine.Random.Range ( 3705, 3710 );
		SoundPlay.instance.Play ( voice , SOUND_TYPE.EFFECT_TYPE,  0.0f );
	}
	
	/// <summary>
	/// Does nothing when the tab is already selected. The switch sound is skipped on the very first
	/// selection, when the current tab is still None.
	/// </summary>
	private void setMissionDailyTabState ( eMissionDailyTab _type )
	{
		if ( _type == _MissionDailyTab )
		{
			return;
		}
		
		if ( _MissionDailyTab != eMissionDailyTab.None )
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}
		
		_MissionDailyTab = _type;
		
		// Tabs are numbered 1 to 3 here, so loop index i shows tab i+1 and hides the other two.
		for ( int i = 0 ; i < 3 ; i++ )
		{
			if ( i + 1 == (int)_MissionDailyTab )
			{
				OnTabObjs[ i ].SetActive ( true );
				OffTabObjs[ i ].SetActive ( false );
				
				ScrollViews[ i ].gameObject.SetActive ( true );
			}
			else
			{
				OnTabObjs[ i ].SetActive ( false );
				OffTabObjs[ i ].SetActive ( true );
				
				ScrollViews[ i ].gameObject.SetActive ( false );
			}
		}
		
		PopupManager.instance.RemoveSmallPops();
		
		// Builds the tab's cells only on its first visit, then refreshes the gauge and the
		// receive-all button from the shared lists.
		initMissionTab(_MissionDailyTab);
		setMissionGauge(_MissionDailyTab);
		
		switch ( _MissionDailyTab )
		{
			case eMissionDailyTab.Daily:
				
				checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.dailyMissions );
				
				break;
				
			case eMissionDailyTab.Weekly:
				
				checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.weeklyMissions );
				
				break;
				
			case eMissionDailyTab.Monthly:
				
				checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.monthlyMissions );
				
				break;
		}
		
		// Alphabetic sorting by object name puts cells in state order: 0 ready to claim, 1 in
		// progress, 2 not started, 3 claimed; ties fall back to category, group, order and index.
		Grids[ (int)_MissionDailyTab - 1 ].sorting = UIGrid.Sorting.Alphabetic;
		Grids[ (int)_MissionDailyTab - 1 ].Reposition();
		
		ScrollViews[ (int)_MissionDailyTab - 1 ].ResetPosition();
		
		// Storing the tab in UIController lets the window reopen on the same tab.
		_uiController.MissionDailyChangeState = _MissionDailyTab;
	}
	
	/// <summary>
	/// Marks the tab as built before filling it; later changes to an already built tab go through
	/// createMission or setMissionObjList.
	/// </summary>
	private void initMissionTab(eMissionDailyTab _type)
	{
		if ( initialize[ (int)_type - 1 ] == true )
		{
			return;
		}
		
		initialize [ (int)_type - 1 ] = true;
		
		switch ( _type )
		{
		case eMissionDailyTab.Daily:
			
			createMission ( eMissionDailyTab.Daily, _uiController.GetMissionDailyList.dailyMissions );
			
			break;
			
		case eMissionDailyTab.Weekly:
			
			createMission ( eMissionDailyTab.Weekly, _uiController.GetMissionDailyList.weeklyMissions );
			
			break;
			
		case eMissionDailyTab.Monthly:
			
			createMission ( eMissionDailyTab.Monthly, _uiController.GetMissionDailyList.monthlyMissions );
			
			break;
		}
	}

	//=------------------------------------------------------------------------
	private void createMission( eMissionDailyTab _type, List<ServerCommon.PerformMissionTask> _missionList )
	{
		if ( tMissionList == null )
		{
			tMissionList = Resmanager.Load( "UI/ListItem/MissionList", "prefab" ) as GameObject;
		}

		// Destroys children from the last index down so removal does not shift the indices still
		// to be visited.
		for( int i = Grids[ (int)_type - 1 ].transform.childCount - 1 ; i >= 0 ; i-- )
		{
			NGUITools.Destroy( Grids[ (int)_type - 1 ].transform.GetChild( i ).gameObject );
		}
		
		ServerCommon.DataTables.MissionTaskDesc _desc;
		GameObject _missionItem;
		for( int i = 0 ; i < _missionList.Count ; i++ )
		{
			_desc = TableManagerCS.instance.MissionTable.list.Find( row => row.idx == _missionList[ i ].uidx );
			if ( _desc == null )
			{
				continue;
			}
			
			_missionItem = NGUITools.AddChild( Grids[ (int)_type - 1 ].gameObject, tMissionList );
			setMissionObj( _missionItem.transform, _missionList[ i ], _desc );
		}
		
		Grids[ (int)_type - 1 ].Reposition();
		ScrollViews[ (int)_type - 1 ].ResetPosition();
	}
	#endregion < INIT END >

	#region < TAB BTN SELECT AREA BEGIN >
	public void SelectDailyTabBtn()
	{
		setMissionDailyTabState ( eMissionDailyTab.Daily );
	}
	
	public void SelectWeeklyTabBtn()
	{
		setMissionDailyTabState ( eMissionDailyTab.Weekly );
	}
	
	public void SelectMonthlyTabBtn()
	{
		setMissionDailyTabState ( eMissionDailyTab.Monthly );
	}
	#endregion < TAB BTN SELECT AREA END >
	
	#region < DETAIL INFO BTN BEGIN >
	/// <summary>
	/// Shows an info popup for the tab's full-clear reward. Only the first entry of the reward list
	/// is explained, so the list must hold at least one entry.
	/// </summary>
	public void SelectTotalMissionRewardDetailInfoBtn ()
	{
		List<RewardValueDesc> _list = new List<RewardValueDesc> ();
		switch ( _MissionDailyTab )
		{
		case eMissionDailyTab.Daily:
			
			_list = _uiController.GetMissionDailyList.d_all_rlist;
			
			break;
			
		case eMissionDailyTab.Weekly:
			
			_list = _uiController.GetMissionDailyList.w_all_rlist;
			
			break;
			
		case eMissionDailyTab.Monthly:
			
			_list = _uiController.GetMissionDailyList.m_all_rlist;
			
			break;
		}
		
		string s = ManagerCS.instance.GetRewardExplain ( _list[ 0 ] );
		PopupManager.instance.MakeSmallPopupMission2 ( PopupType.SMALLPOP, s, this.transform.position, UIEventTrigger.current.transform.position + new Vector3( -0.1f, -0.1f, 0 ) );
	}
	#endregion < DETAIL INFO BTN END >
	
	#region < SET CELL BEGIN >
	/// <summary>
	/// Fills one cell from a task and its table row and then renames the cell, which sets both its
	/// sort position and the data the tap handlers parse back. Used for new cells and for
	/// refreshing existing ones.
	/// </summary>
	private void setMissionObj ( Transform _item, ServerCommon.PerformMissionTask _task, ServerCommon.DataTables.MissionTaskDesc _desc )
	{
		_item.FindChild( "title" ).GetComponent<UILabel>().text = _desc.title;
		_item.FindChild( "explain" ).GetComponent<UILabel>().text = _desc.explain;
		
		_item.FindChild( "icon" ).GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName( (ServerCommon.RewardType)_desc.reward_type, _desc.reward_v1 );
		// For the reward-type codes listed here the value label shows a reward count; every other
		// type shows a fixed text instead.
		if ( _desc.reward_type == 6 || _desc.reward_type == 3 || _desc.reward_type == 5 || _desc.reward_type == 4 || _desc.reward_type == 22 )
		{
			_item.FindChild( "value" ).GetComponent<UILabel>().text = SSLocalization.Format("Mission", 13, ManagerCS.instance.GetRewardCount( (ServerCommon.RewardType)_desc.reward_type, _desc.reward_v1, 0, 0));
		}
		else
		{
			_item.FindChild( "value" ).GetComponent<UILabel>().text = SSLocalization.Format("Mission", 60);// 영웅 이나 영웅 가루는 갯수 배제
		}

		// Defaults before the state branches: receive and rate shown, trophy and navigation
		// hidden; each branch then changes only what differs.
		_item.FindChild( "receive" ).gameObject.SetActive( true );
		_item.FindChild( "rate" ).gameObject.SetActive( true );
		_item.FindChild( "trophy" ).gameObject.SetActive( false );
		_item.FindChild( "navi" ).gameObject.SetActive( false );

		EventDelegate.Add( _item.FindChild( "navi" ).GetComponent<UIButton>().onClick, delegate { selectNaviBtn (); } );
		// The navigation type is kept as text in the button's "pos" label; selectNaviBtn parses it
		// back into a GuideQuestNavigationType.
		_item.FindChild( "navi/pos" ).GetComponent<UILabel>().text = string.Format ( "{0}", _desc.navi );
		
		UIEventTrigger _infoBtnTrigger = _item.FindChild ( "infoBtn" ).GetComponent<UIEventTrigger> ();
		// Cleared before setting, so refreshing the same cell leaves a single info handler.
		_infoBtnTrigger.onClick.Clear ();
		EventDelegate.Set ( _infoBtnTrigger.onClick, selectMissionObjDetailInfoBtn );
		
		string _name = string.Empty;
		// A done task whose reward was taken gets state 3 and a trophy; a done task still to be
		// claimed gets state 0 and a live receive button.
		if ( _task.bdone == 1 )
		{
			if ( _task.btaking == 1 )
			{
				_item.FindChild( "receive" ).gameObject.SetActive( false );
				_item.FindChild( "rate" ).GetComponent<UILabel>().text = SSLocalization.Get ( "Mission", 14 );
				_item.FindChild( "trophy" ).gameObject.SetActive( true );
				_item.FindChild( "navi" ).gameObject.SetActive( true );
				
				// The format writes the tab category and pads group, order and mission index to
				// three digits so they compare correctly as text: group 2, order 5, index 17 in
				// category 1 gives "3_1_002_005_017".
				_name = string.Format( "{0}_{1}_{2}_{3}_{4}", 3, (int)_desc.category, _desc.groupid.ToString( "000" ), _desc.orderid.ToString( "000" ), _task.uidx.ToString( "000" ) );
			}
			else
			{
				_item.FindChild( "rate" ).gameObject.SetActive( false );
				EventDelegate.Add( _item.FindChild( "receive" ).GetComponent<UIButton>().onClick, selectReceiveBtn );
				
				_name = string.Format( "{0}_{1}_{2}_{3}_{4}", 0, (int)_desc.category, _desc.groupid.ToString( "000" ), _desc.orderid.ToString( "000" ), _task.uidx.ToString( "000" ) );
			}
		}
		else
		{
			// Unfinished tasks show progress and the navigation button; state 1 if progress is
			// above zero, otherwise state 2.
			_item.FindChild( "receive" ).gameObject.SetActive( false );
			_item.FindChild( "navi" ).gameObject.SetActive( true );
			
			// task_v2 is the target when it is positive, otherwise task_v1. Example: progress 3,
			// task_v2 0, task_v1 5 shows "3/5" and a gauge of 0.6.
			if ( 0 < _desc.task_v2 )
			{
				_item.FindChild( "rate" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}", _task.progress, _desc.task_v2 );
				_item.FindChild( "gauge" ).GetComponent<UIProgressBar>().value = (float)_task.progress / (float)_desc.task_v2;
			}
			else
			{
				_item.FindChild( "rate" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}", _task.progress, _desc.task_v1 );
				_item.FindChild( "gauge" ).GetComponent<UIProgressBar>().value = (float)_task.progress / (float)_desc.task_v1;
			}
			
			if ( _task.progress > 0 )
			{
				_name = _name = string.Format( "{0}_{1}_{2}_{3}_{4}", 1, (int)_desc.category, _desc.groupid.ToString( "000" ), _desc.orderid.ToString( "000" ), _task.uidx.ToString( "000" ) );
			}
			else
			{
				_name = _name = string.Format( "{0}_{1}_{2}_{3}_{4}", 2, (int)_desc.category, _desc.groupid.ToString( "000" ), _desc.orderid.ToString( "000" ), _task.uidx.ToString( "000" ) );
			}
		}
		
		_item.name = _name;
	}
	#endregion < SET CELL END >
	
	#region < CELL BTN SELECT AREA BEGIN >
	/// <summary>
	/// The info button is a direct child of the cell, so its parent's name holds the mission index
	/// to look up in the mission table; an index with no table row shows nothing.
	/// </summary>
	private void selectMissionObjDetailInfoBtn ()
	{
		Transform _btnObj = UIEventTrigger.current.transform;
		
		Transform _missionObj = _btnObj.parent;
		string[] _missionData = getMissionObjName ( _missionObj.name );
		int _idx = int.Parse ( _missionData[ (int)eMissionObjNameRule.Idx ] );
		ServerCommon.DataTables.MissionTaskDesc _desc = TableManagerCS.instance.MissionTable.list.Find( row => row.idx == _idx );
		if ( _desc == null )
		{
			return;
		}
		
		string s = ManagerCS.instance.GetRewardExplain ( (ServerCommon.RewardType)_desc.reward_type, _desc.reward_v1, 0, 0 );
		PopupManager.instance.MakeSmallPopupMission ( PopupType.SMALLPOP, s, this.transform.position, _btnObj.position + new Vector3( -0.3f, -0.1f, 0 ) );
	}
	
	/// <summary>
	/// UIButton.current is the tapped navigation button, whose "pos" child holds the navigation
	/// type. Most destinations check the player's level first and show a notice popup instead of
	/// moving when it is too low.
	/// </summary>
	private void selectNaviBtn ()
	{
		PopupManager.instance.RemoveSmallPops();
		
		string _navi = UIButton.current.transform.FindChild( "pos" ).GetComponent<UILabel>().text;

		switch ( (GuideQuestNavigationType)( int.Parse( _navi ) ) )
		{
		case GuideQuestNavigationType.Arena:
			
			if ( _uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.Arena_MinULv)
			{
				string s = SSLocalization.Format("battlemode", 41, GameConstraints.Arena_MinULv);							
				PopupManager.instance.MakeBasicOKPopup(s, null);							
			}
			else
			{
				_uiController.ChangeUI2 ( UIState.ArenaMenu, false );
			}

			break;
			
		case GuideQuestNavigationType.Scenario:
			
			_uiController.GoScenarioWorldMapUI ();
			
			break;
			
		// Goes to the main lobby, closes the icon cabinet if it is open, then presses the dice
		// button there; skipped if the lobby object or its LobbyUI is missing.
		case GuideQuestNavigationType.LuckyDice:

			_uiController.ChangeUI2 ( UIState.MainLobby, false );
			if(_uiController.MainLobbyObj != null)
			{
				LobbyUI lobbyUI = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
				if(lobbyUI != null)
				{	
					if(_uiController.MainLobbyObj.GetComponent<LobbyUI>().bIconCabinet)
					{
						_uiController.MainLobbyObj.GetComponent<LobbyUI>().SelectIconCabinetBtn();	
					}

					_uiController.MainLobbyObj.GetComponent<LobbyUI>().DiceBtn();
				}
			}
			break;
			
		case GuideQuestNavigationType.HeroUpgrade:
			_uiController.ChangeUI2 ( UIState.TeamManagement, false );			
			break;
			
		case GuideQuestNavigationType.Tower:
			
			if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv >= GameConstraints.TowerBlock)
			{
				_uiController.ChangeUI2 ( UIState.Tower, false );
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null);
			}
			
			break;
			
		case GuideQuestNavigationType.GuildJoin:
			
			_uiController.ChangeUI2 ( UIState.GuildLobby, false );
			
			break;
			
		case GuideQuestNavigationType.Worship:
			
			_uiController.ChangeUI2 ( UIState.GuildLobby, false );
			
			break;
			
		// Players in a guild go to the guild tower with its move data reset first; others go to
		// the guild lobby.
		case GuideQuestNavigationType.GuildRaid:
			if ( _uiController.GetEnterLobby.bJoinGuild == true )
			{
				_uiController.GuildTowerUIMoveData.Init();
				_uiController.ChangeUI2 ( UIState.GuildTower, false );
			}
			else
			{
				_uiController.ChangeUI2 ( UIState.GuildLobby, false );
			}
			
			break;
			
		case GuideQuestNavigationType.Friend:
			
			// When the stored "bC2sGuestLogin" preference is the text "True", the main lobby's
			// friend button is used instead of the friend management screen.
			if(PlayerPrefs.GetString("bC2sGuestLogin", "False").Equals("True") == true)
			{
				_uiController.ChangeUI2 ( UIState.MainLobby, false );
				if(_uiController.MainLobbyObj != null)
				{
					LobbyUI lobbyUI = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
					if(lobbyUI != null)
					{						
						lobbyUI.FriendBtn();
					}
				}
			}
			else
			{
				_uiController.ChangeUI2 ( UIState.FriendManagement, false );
			}
			
			break;
			
		case GuideQuestNavigationType.Store:
			
			_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
			_uiController.ChangeUI2 ( UIState.Shop, false );
			
			break;
			
		case GuideQuestNavigationType.Heromix:
			_uiController.HeroMix_MainHeroInfo = null;
			_uiController.ChangeUI2 ( UIState.HeroMix, false );
			
			break;
			
		case GuideQuestNavigationType.DirectTowerBoss:
			if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv >= GameConstraints.TowerBlock)
			{
				_uiController.ChangeUI2 ( UIState.TowerFortress, false );
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null);
			}
			break;
			
		// Here a low level does not block: below the threshold the player is sent to the adventure
		// screen rather than the boss raid menu.
		case GuideQuestNavigationType.BossRaid:
			
			if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.BossRaid_EnterEnoughUserLv)
			{
				_uiController.ChangeUI2 ( UIState.Battle_Adventure, false );
			}
			else
			{
				_uiController.ChangeUI2(UIState.BossRaidMenu, false);
			}
			
			break;
		// Uses the same Awaken dungeon type as AwakenDungeon, but is gated by
		// SpecialDungeonEnterUserLevel.
		case GuideQuestNavigationType.SpecialDungeon:
			if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map",54), null);
			}
			else
			{
				_uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
				_uiController.ChangeUI2 ( UIState.SpecialDungeon, false );
			}
			break;			
		case GuideQuestNavigationType.VortexDungeon:
			if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.VortexDungeon_MinULv)
			{
				string s = SSLocalization.Format("battlemode", 41, GameConstraints.VortexDungeon_MinULv);
				PopupManager.instance.MakeBasicOKPopup(s, null);
			}
			else
			{				
				_uiController.ChangeUI(UIState.VortexDungeonLobby, null, false);				
			}
			break;
			
		case GuideQuestNavigationType.AwakenDungeon:
			if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.AwakenDungeon_MinULv)
			{
				string s = SSLocalization.Format("battlemode", 41, GameConstraints.AwakenDungeon_MinULv);
				PopupManager.instance.MakeBasicOKPopup(s, null);
			}
			else
			{
				_uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
				_uiController.ChangeUI2 ( UIState.SpecialDungeon, false );
			}
			
			break;
			
		case GuideQuestNavigationType.SuperAwakenDungeon:
			if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SuperAwakenDungeon_MinULv)
			{
				string s = SSLocalization.Format("battlemode", 41, GameConstraints.SuperAwakenDungeon_MinULv);
				PopupManager.instance.MakeBasicOKPopup(s, null);
			}
			else
			{
				_uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.SuperAwaken;
				_uiController.ChangeUI2 ( UIState.SpecialDungeon, false );
			}	
			
			break;
		case GuideQuestNavigationType.TwistDungeon:
			if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.TwistDungeon_MinULv)
			{
				string s = SSLocalization.Format("battlemode", 41, GameConstraints.TwistDungeon_MinULv);
				PopupManager.instance.MakeBasicOKPopup(s, null);
			}
			else
			{
				_uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Skewed;
				_uiController.ChangeUI2 ( UIState.SpecialDungeon, false );
			}			
			break;
		// The adventure screen is told to open on the DevilTower state before the switch.
		case GuideQuestNavigationType.TowerLobby:
			if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv >= GameConstraints.TowerBlock)
			{
				ManagerCS.instance.eDirectAdventureBattleState = NewBattleUI.AdventureState.DevilTower;
				
				_uiController.ChangeUI2 ( UIState.Battle_Adventure, false );
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null);
			}	
			break;
		}
	}
	#endregion < CELL BTN SELECT AREA END >
	
	#region < REQUEST RECEIVE REWARD BEGIN >
	/// <summary>
	/// Claims one mission: the tapped button's parent cell name supplies the category (TabType
	/// field) and the mission index. The request payload is the category followed by a one-item
	/// index list.
	/// </summary>
	private void selectReceiveBtn ()
	{
		PopupManager.instance.RemoveSmallPops();
		
		Transform _missionObj = UIButton.current.transform.parent;
		string _missionIdx = _missionObj.name;
		string[] _missionData = getMissionObjName ( _missionIdx );
		
		List<object> value = new List<object>();
		int _category = int.Parse ( _missionData[ (int)eMissionObjNameRule.TabType ] );
		List<int> _missionIdx2 = new List<int>();
		_missionIdx2.Add ( int.Parse( _missionData[ (int)eMissionObjNameRule.Idx ] ) );
		value.Add ( _category );
		value.Add ( _missionIdx2 );	
		
		NetworkCS.instance.Connect(PacketType.TakeMissionRewardRequestParameter, value, receiveTakeMissionReward, false);		
	}
	
	/// <summary>
	/// Claims every done but unclaimed mission in the open tab in one request. The receive-all
	/// button is hidden when there are none, so the list is normally non-empty.
	/// </summary>
	public void SelectAllReceiveBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		
		List<object> value = new List<object>();
		
		MissionJournalCategory _category = MissionJournalCategory.None;
		List<PerformMissionTask> _performList = new List<PerformMissionTask> ();
		switch ( _MissionDailyTab )
		{
		case eMissionDailyTab.Daily:
			_performList = _uiController.GetMissionDailyList.dailyMissions;
			_category = MissionJournalCategory.Daily;
			
			break;
			
		case eMissionDailyTab.Weekly:
			_performList = _uiController.GetMissionDailyList.weeklyMissions;
			_category = MissionJournalCategory.Weekly;
			
			break;
			
		case eMissionDailyTab.Monthly:
			_performList = _uiController.GetMissionDailyList.monthlyMissions;
			_category = MissionJournalCategory.Monthly;
			
			break;
		}
		
		List<int> _missionIdxList = new List<int>();
		for ( int i = 0 ; i < _performList.Count ; i++ )
		{
			if ( _performList[ i ].bdone == 1 && _performList[ i ].btaking == 0 )
			{
				_missionIdxList.Add( _performList[ i ].uidx );
			}
		}
		
		value.Add(_category);
		value.Add(_missionIdxList);
		
		NetworkCS.instance.Connect(PacketType.TakeMissionRewardRequestParameter, value, receiveTakeMissionReward, false);
	}
	
	/// <summary>
	/// Claims the open tab's full-clear reward; the payload holds only the category.
	/// </summary>
	public void SelectCompleteMissionReceiveBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		
		List<object> value = new List<object>();
		
		MissionJournalCategory _category = MissionJournalCategory.None;
		switch ( _MissionDailyTab )
		{
		case eMissionDailyTab.Daily:
			
			_category = MissionJournalCategory.Daily;
			
			break;
			
		case eMissionDailyTab.Weekly:
			
			_category = MissionJournalCategory.Weekly;
			
			break;
			
		case eMissionDailyTab.Monthly:
			
			_category = MissionJournalCategory.Monthly;
			
			break;
		}
		
		value.Add ( _category );
		
		NetworkCS.instance.Connect(PacketType.TakeMissionPerfectRewardRequestParameter, value, receiveTakeMissionPerfectReward, false);
	}
	#endregion < REQUEST RECEIVE REWARD BEGIN >
	
	#region < GAUGE BEGIN >
	/// <summary>
	/// Shows the open tab's full-clear progress: title, reward icon and text, done count over
	/// mission count, and whether the blocking button is shown.
	/// </summary>
	private void setMissionGauge ( eMissionDailyTab _type )
	{
		int _take = 0, _doneCount = 0, _missionCount = 0;
		
		switch ( _type )
		{
		case eMissionDailyTab.Daily:
			
			GaugeTitleLabel.text = SSLocalization.Format("Mission", 42);// 전 미션 달성
			setGaugeReward ( _uiController.GetMissionDailyList.d_all_rlist );
			_take = _uiController.GetMissionDailyList.bDoneDailyAll;
			_doneCount = _uiController.GetMissionDailyList.DailyAll_donecnt;
			_missionCount = _uiController.GetMissionDailyList.dailyMissions.Count;
			
			break;
			
		case eMissionDailyTab.Weekly:
			
			GaugeTitleLabel.text = SSLocalization.Format("Mission", 43);// 주간 미션 달성
			setGaugeReward ( _uiController.GetMissionDailyList.w_all_rlist );
			_take = _uiController.GetMissionDailyList.bDoneWeeklyAll;
			_doneCount = _uiController.GetMissionDailyList.WeeklyAll_donecnt;
			_missionCount = _uiController.GetMissionDailyList.weeklyMissions.Count;
			
			break;
			
		case eMissionDailyTab.Monthly:
			
			GaugeTitleLabel.text = SSLocalization.Format("Mission", 44); // 월간 미션 달성
			setGaugeReward ( _uiController.GetMissionDailyList.m_all_rlist );
			_take = _uiController.GetMissionDailyList.bDoneMonthlyAll;
			_doneCount = _uiController.GetMissionDailyList.MonthlyAll_donecnt;
			_missionCount = _uiController.GetMissionDailyList.monthlyMissions.Count;
			
			break;
		}
		
		checkCompleteMissionBtn ( _take, _doneCount, _missionCount );
		
		GaugeProgressBar.value = getGaugeRate ( _doneCount, _missionCount );
		GaugeRateLabel.text = SSLocalization.Format("Mission", 61, _doneCount, _missionCount);
	}

	/// <summary>
	/// Does nothing for an empty list or a null first entry, leaving the previous icon and text in
	/// place. Only the first reward is shown.
	/// </summary>
	private void setGaugeReward ( List<RewardValueDesc> _rewardList )
	{
		int count = 0;
		if ( _rewardList.Count <= 0 )
		{
			return;
		}
		
		if ( _rewardList[ 0 ] == null )
		{
			return;
		}
		
		GaugeRewardImg.spriteName = TableManagerCS.instance.FindIconName ( _rewardList[ 0 ].type, _rewardList[ 0 ].v1, _rewardList[ 0 ].v2, _rewardList[ 0 ].v3 );
		
		// For these currency-like types the amount is shown with thousands separators, e.g. 12500
		// as "12,500"; other types use the reward's full explanation text.
		if ( _rewardList[ 0 ].type == RewardType.Gold || _rewardList[ 0 ].type == RewardType.Gems || _rewardList[ 0 ].type == RewardType.DPlayPoint ||
		     _rewardList[ 0 ].type == RewardType.Ruby || _rewardList[ 0 ].type == RewardType.Clover)
		{
			count = ManagerCS.instance.GetRewardCount ( _rewardList[ 0 ].type, _rewardList[ 0 ].v1, _rewardList[ 0 ].v2, _rewardList[ 0 ].v3 );
			GaugeRewardExplainLabel.text = SSLocalization.Format("Mission", 13, count.ToString("#,##0"));
		}
		else
		{
			GaugeRewardExplainLabel.text = ManagerCS.instance.GetRewardExplain ( _rewardList[ 0 ].type, _rewardList[ 0 ].v1, _rewardList[ 0 ].v2, _rewardList[ 0 ].v3 );
		}
	}
	
	/// <summary>
	/// A zero maximum gives 0 rather than dividing by zero; otherwise e.g. 3 of 4 gives 0.75.
	/// </summary>
	private float getGaugeRate ( int _cur, int _max )
	{
		float _rate = 0.0f;
		
		if ( _max > 0 )
		{
			_rate = (float)_cur / (float)_max;
		}
		
		return _rate;
	}

	/// <summary>
	/// The button is hidden only when every mission is done and the take flag is not 1: 5 of 5 with
	/// flag 0 hides it, while 4 of 5, or 5 of 5 with flag 1, shows it.
	/// </summary>
	private void checkCompleteMissionBtn ( int _take, int _doneCount, int _missionCount )
	{
		if ( _doneCount >= _missionCount )
		{
			if ( _take != 1 )
			{
				GaugeUnReceiveBtnObj.SetActive ( false );
			}
			else
			{
				GaugeUnReceiveBtnObj.SetActive ( true );
			}
		}
		else
		{
			GaugeUnReceiveBtnObj.SetActive ( true );
		}
	}
	#endregion < GAUGE END >
	
	#region < CHECK NEW MARK BEGIN >
	/// <summary>
	/// The tab's new mark shows if at least one mission is done with its reward not yet taken; the
	/// loop stops at the first such mission.
	/// </summary>
	private void checkNewMark ( eMissionDailyTab _type, List<ServerCommon.PerformMissionTask> _list )
	{
		NewMarkObjs[ (int)_type - 1 ].SetActive ( false );
		
		for ( int i = 0 ; i < _list.Count ; i++ )
		{
			if ( _list[ i ].bdone == 1 && _list[ i ].btaking == 0 )
			{
				NewMarkObjs[ (int)_type - 1 ].SetActive ( true );
				break;
			}
		}
	}
	#endregion < CHECK NEW MARK BEGIN >
	
	#region < CHECK VISIBLE ALL RECEIVE BTN BEGIN >
	/// <summary>
	/// The receive-all button is shown when the list holds at least one done mission with its
	/// reward not taken.
	/// </summary>
	private void checkVisibleAllReceiveBtn ( List<ServerCommon.PerformMissionTask> _task )
	{
		int _visibleCount = 0;
		for ( int i = 0 ; i < _task.Count ; i++ )
		{
			if ( _task[ i ].bdone == 1 && _task[ i ].btaking == 0 )
			{
				_visibleCount++;
			}
		}
		
		if ( _visibleCount == 0 )
		{
			ReceiveBtnObj.SetActive ( false );
		}
		else
		{
			ReceiveBtnObj.SetActive ( true );
		}
	}
	#endregion < CHECK VISIBLE ALL RECEIVE BTN BEGIN >
	
	#region < CELL DATA UPDATE BEGIN >
	/// <summary>
	/// Refreshes the existing cells of a tab in place, without destroying them: each cell's name
	/// gives its mission index, which is matched against the task list and the mission table. Cells
	/// with no match are left unchanged. Renaming then re-sorting moves claimed cells below the
	/// rest.
	/// </summary>
	private void setMissionObjList ( eMissionDailyTab _type, List<ServerCommon.PerformMissionTask> _taskList )
	{
		ServerCommon.PerformMissionTask _task;
		ServerCommon.DataTables.MissionTaskDesc _desc;
		Transform _item;
		for ( int i = 0 ; i < Grids[ (int)_type - 1 ].transform.childCount ; i++ )
		{
			_item = Grids[ (int)_type - 1 ].transform.GetChild ( i );
			if ( _item == null )
			{
				continue;
			}
			
			string[] _missionData = getMissionObjName ( _item.name );
			
			int _idx = int.Parse ( _missionData[ (int)eMissionObjNameRule.Idx ] );
			_task = _taskList.Find( row => row.uidx == _idx );
			if ( _task == null )
			{
				continue;
			}
			
			_desc = TableManagerCS.instance.MissionTable.list.Find( row => row.idx == _task.uidx );
			if ( _desc == null )
			{
				continue;
			}
			
			setMissionObj ( _item, _task, _desc );
		}
		
		Grids[ (int)_type - 1 ].sorting = UIGrid.Sorting.Alphabetic;
		Grids[ (int)_type - 1 ].Reposition ();
	}
	#endregion < CELL DATA UPDATE BEGIN >
	

	#region < MISSION LIST BY CATEGORY BEGIN >
	
	/// <summary>
	/// Reply callback: only parses and flags the result, leaving all UI and data changes to
	/// updateGetMissionListByCategory in Update.
	/// </summary>
	private void receiveGetMissionListByCategory ( ref string p )
	{
		GetMissionListByCategoryResult = JsonConvert.DeserializeObject<ServerCommon.GetMissionListByCategoryResultParameter> ( p );
		bGetMissionListByCategoryResult = true;
	}
	
	/// <summary>
	/// Applies a refreshed mission list to whichever tab is open now: the shared lists, counts,
	/// rewards and reset time are replaced, the tab's cells are rebuilt and its countdown restarts.
	/// bChangeMission is cleared only on success, so after an error no new request is sent for that
	/// tab.
	/// </summary>
	private void updateGetMissionListByCategory ()
	{
		if ( bGetMissionListByCategoryResult == true )
		{
			bGetMissionListByCategoryResult = false;
			
			if ( NetworkCS.CheckNetworkError ( null ) == true )
			{
				// update data
				switch ( _MissionDailyTab )
				{
				case eMissionDailyTab.Daily:
					_uiController.GetMissionDailyList.dailyMissions = GetMissionListByCategoryResult.list;
					_uiController.GetMissionDailyList.DailyAll_donecnt = GetMissionListByCategoryResult.all_donecnt;
					_uiController.GetMissionDailyList.d_all_rlist = GetMissionListByCategoryResult.all_rlist;
					_uiController.GetMissionDailyList.bDoneDailyAll = GetMissionListByCategoryResult.bDoneAll;
					_uiController.GetMissionDailyList.DailyRemainTimeSec = GetMissionListByCategoryResult.remainTimeSec;
					
					missionRemainTimeSeconds[ (int)_MissionDailyTab - 1 ] = _uiController.GetMissionDailyList.DailyRemainTimeSec;
					
					createMission ( _MissionDailyTab, _uiController.GetMissionDailyList.dailyMissions );
					setMissionGauge ( _MissionDailyTab );
					checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.dailyMissions );
					
					break;
				
				case eMissionDailyTab.Weekly:
					_uiController.GetMissionDailyList.weeklyMissions = GetMissionListByCategoryResult.list;
					_uiController.GetMissionDailyList.WeeklyAll_donecnt = GetMissionListByCategoryResult.all_donecnt;
					_uiController.GetMissionDailyList.w_all_rlist = GetMissionListByCategoryResult.all_rlist;
					_uiController.GetMissionDailyList.bDoneWeeklyAll = GetMissionListByCategoryResult.bDoneAll;
					_uiController.GetMissionDailyList.WeeklyRemainTimeSec = GetMissionListByCategoryResult.remainTimeSec;
					
					missionRemainTimeSeconds[ (int)_MissionDailyTab - 1 ] = _uiController.GetMissionDailyList.WeeklyRemainTimeSec;

					createMission ( _MissionDailyTab, _uiController.GetMissionDailyList.weeklyMissions );
					setMissionGauge ( _MissionDailyTab );
					checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.weeklyMissions );
					
					break;
				
				case eMissionDailyTab.Monthly:
					_uiController.GetMissionDailyList.monthlyMissions = GetMissionListByCategoryResult.list;
					_uiController.GetMissionDailyList.MonthlyAll_donecnt = GetMissionListByCategoryResult.all_donecnt;
					_uiController.GetMissionDailyList.m_all_rlist = GetMissionListByCategoryResult.all_rlist;
					_uiController.GetMissionDailyList.bDoneMonthlyAll = GetMissionListByCategoryResult.bDoneAll;
					_uiController.GetMissionDailyList.monthlyRemainTimeSec = GetMissionListByCategoryResult.remainTimeSec;
					
					missionRemainTimeSeconds[ (int)_MissionDailyTab - 1 ] = _uiController.GetMissionDailyList.monthlyRemainTimeSec;

					createMission ( _MissionDailyTab, _uiController.GetMissionDailyList.monthlyMissions );
					setMissionGauge ( _MissionDailyTab );
					checkVisibleAllReceiveBtn ( _uiController.GetMissionDailyList.monthlyMissions );
					
					break;
				}
				
				bChangeMission = false;
			}
		}
	}
	
	#endregion < MISSION LIST BY CATEGORY BEGIN >
	
	#region < TAKE MISSION REWARD BEGIN >
	
	/// <summary>
	/// Reply callback for single and bulk claims; the result is applied by updateTakeMissionReward
	/// on the next Update.
	/// </summary>
	private void receiveTakeMissionReward ( ref string p )
	{
		TakeMissionRewardResult = JsonConvert.DeserializeObject<ServerCommon.TakeMissionRewardResultParameter> ( p );
		bTakeMissionRewardResult = true;
	}
	
	/// <summary>
	/// Picks the local list by the category in the reply and marks each returned mission index as
	/// taken. Each match also lowers the shared unclaimed count by one, e.g. claiming 3 missions
	/// from 5 leaves 2.
	/// </summary>
	private void updateTakeMissionReward ()
	{
		if ( bTakeMissionRewardResult == true )
		{
			bTakeMissionRewardResult = false;
			
			if ( NetworkCS.CheckNetworkError ( null ) == true )
			{
				List<PerformMissionTask> _taskList = new List<PerformMissionTask> ();
				switch ( TakeMissionRewardResult.category )
				{
					case MissionJournalCategory.Daily:
						_taskList = _uiController.GetMissionDailyList.dailyMissions;
						break;
					case MissionJournalCategory.Weekly:
						_taskList = _uiController.GetMissionDailyList.weeklyMissions;
						break;
					case MissionJournalCategory.Monthly:
						_taskList = _uiController.GetMissionDailyList.monthlyMissions;
						break;
				}
				
				// successlisit holds the claimed mission indices in each entry's value; only the
				// first task with a matching index is updated.
				for ( int i = 0 ; i < TakeMissionRewardResult.successlisit.Count ; i++ )
				{
					for ( int j = 0 ; j < _taskList.Count ; j++ )
					{
						if ( _taskList[ j ].uidx == TakeMissionRewardResult.successlisit[ i ].value )
						{
							_taskList[ j ].btaking = 1;
							_uiController.GetEnterLobby.newMissionReward--;
							break;
						}
					}
				}
				
				// The cells are refreshed in place, then the new mark and receive-all button are
				// recomputed, and finally the popup lists the rewards received.
				setMissionObjList ( _MissionDailyTab, _taskList );
				checkNewMark ( _MissionDailyTab, _taskList );
				checkVisibleAllReceiveBtn ( _taskList );
				PopupManager.instance.MakeMissionRewardPopup ( TakeMissionRewardResult.rlist ); 
			}
		}
	}
	
	#endregion < TAKE MISSION REWARD BEGIN >
	
	#region < TAKE MISSION PERFECT REWARD BEGIN >
	
	/// <summary>
	/// Reply callback for the full-clear reward; applied by updateTakeMissionPerfectReward on the
	/// next Update.
	/// </summary>
	private void receiveTakeMissionPerfectReward ( ref string p )
	{
		TakeMissionPerfectRewardResult = JsonConvert.DeserializeObject<ServerCommon.TakeMissionPerfectRewardResultParameter> ( p );
		bTakeMissionPerfectRewardResult = true;
	}
	
	/// <summary>
	/// Stores the new take flag and done count for the category in the reply, names that category
	/// in a confirmation popup, then redraws the open tab's gauge so the blocking button reflects
	/// the claim.
	/// </summary>
	private void updateTakeMissionPerfectReward ()
	{
		if ( bTakeMissionPerfectRewardResult == true )
		{
			bTakeMissionPerfectRewardResult = false;
			
			if ( NetworkCS.CheckNetworkError ( null ) == true )
			{
				string _category = string.Empty;
				switch ( TakeMissionPerfectRewardResult.category )
				{
				case MissionJournalCategory.Daily:
					
					_category = SSLocalization.Format("Mission", 42);
					_uiController.GetMissionDailyList.bDoneDailyAll = TakeMissionPerfectRewardResult.bDoneAll;
					_uiController.GetMissionDailyList.DailyAll_donecnt = TakeMissionPerfectRewardResult.all_donecnt;
					
					break;
				case MissionJournalCategory.Weekly:
					
					_category = SSLocalization.Format("Mission", 43);
					_uiController.GetMissionDailyList.bDoneWeeklyAll = TakeMissionPerfectRewardResult.bDoneAll;
					_uiController.GetMissionDailyList.WeeklyAll_donecnt = TakeMissionPerfectRewardResult.all_donecnt;
					
					break;
				case MissionJournalCategory.Monthly:
					
					_category = SSLocalization.Format("Mission", 44);
					_uiController.GetMissionDailyList.bDoneMonthlyAll = TakeMissionPerfectRewardResult.bDoneAll;
					_uiController.GetMissionDailyList.MonthlyAll_donecnt = TakeMissionPerfectRewardResult.all_donecnt;
					
					break;
				}
				
				PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format("Mission", 48, _category) );
				setMissionGauge ( _MissionDailyTab );
			}
		}
	}
	
	#endregion < TAKE MISSION PERFECT REWARD BEGIN >
}
