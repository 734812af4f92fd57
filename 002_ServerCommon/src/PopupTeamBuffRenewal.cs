/*
 * Runs a four-tab popup for hero team buffs: saved hero combinations, a register tab for placing
 * heroes into slots, achievement buffs with rewards, and synastry explanations. The saved list,
 * the claimed achievement uidx values and the list capacity are read and written through
 * properties backed by the lobby data. Each server request (expand, delete, take reward, save) has
 * a callback that stores the deserialized result and raises a flag, and Update applies it on a
 * later frame. Init must run after Awake: it builds every tab, then opens one. Registering goes
 * through CalcTeamBuffStatus, CheckRegisterOrGetReward, an optional reward claim, a capacity check
 * and finally Register.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.HeroTeamBuff;
using ServerCommon.DataTables;

public class PopupTeamBuffRenewal : MonoBehaviour {
	/// <summary>
	/// Values are used as indexes into aTabButton and aTabGrid, so both arrays must follow this
	/// order.
	/// </summary>
	enum TeamBuffTabState
	{
		TeamBuffList		=	0,
		TeamBuffRegister	=	1,
		AchieveTeamBuff		=	2,
		Synastry			=	3,
	}

	enum SortType {
		Grade			=	0,
		Level			=	1
	}

	private const string SELECTED_ICON_OBJ_NAME = "SelectedHeroIcon";

	private UIController		_uiController;
	private NewTeamManagement	_TeamManagement;
	private TeamBuffHeroAutoSettingDlg AutoEquipTeamBuff_InitDlg;

	/// <summary>
	/// Request parameter list shared by the delete, reward and save requests; each of them clears
	/// it before adding its own values.
	/// </summary>
	private List<object>		Param									=	new List<object>();
	private List<long>			CurrentHeroList;
	private bool				bTeamManagement;

	/// <summary>
	/// Each result field is paired with a flag. The network callback fills the result and sets the
	/// flag, and the matching *Update method clears the flag before applying the result.
	/// </summary>
	private HeroTeamBuff_ExpandListResultParameter	HeroTeamBuff_ExpandListResult;
	private bool									bHeroTeamBuff_ExpandListResult;

	private HeroTeamBuff_TakeRewardResultParameter	HeroTeamBuff_TakeRewardResult;
	private bool									bHeroTeamBuff_TakeRewardResult;

	private HeroTeamBuff_SaveResultParameter		HeroTeamBuff_SaveResult;
	private bool									bHeroTeamBuff_SaveResult;

	private HeroTeamBuff_DeleteResultParameter		HeroTeamBuff_DeleteResult;
	private bool									bHeroTeamBuff_DeleteResult;

	/// <summary>
	/// Backed by the lobby data rather than by this popup, so replacing the list here also replaces
	/// it for other users of GetEnterLobby.
	/// </summary>
	private List<HeroTeamBuffDesc> HeroTeamBuffRegisterList {
		get { return _uiController.GetEnterLobby.TB_reglist; }
		set { _uiController.GetEnterLobby.TB_reglist = value; }
	}

	/// <summary>
	/// Uidx values of achievement buffs whose reward CheckGetReward treats as already taken; it is
	/// replaced from the take-reward result.
	/// </summary>
	private List<long> AchieveTeamBuffUidx {
		get { return _uiController.GetEnterLobby.TB_achievementuidx; }
		set { _uiController.GetEnterLobby.TB_achievementuidx = value; }
	}

	private int RegListMaxCount {
		get { return _uiController.GetEnterLobby.TB_maxCount; }
		set { _uiController.GetEnterLobby.TB_maxCount = value; }
	}



	private TeamBuffTabState	CurrentTab;
	public GameObject[]			aTabButton;
	public GameObject[]			aTabGrid;

	private GameObject pTeamBuffListItem;
	private GameObject pSynastryListItem;



	public UIGrid				RegisterTeamBuffList_Grid;
	public UIScrollView			RegisterTeamBuffList_ScrollView;
	public UILabel				RegisterTeamBuffCabinetCnt;
	public GameObject			EmptyTextObj;
	private List<TeamBuffRenewalListItem> RegisterTeamBuffItemList	=	new List<TeamBuffRenewalListItem>();
	


	public UIGrid				TeamBuffRegisterHeroList_Grid;
	public UIScrollView			TeamBuffRegisterHeroList_ScrollView;
	public UILabel				SortTypeText;
	public GameObject			SortTypeListObj;
	public GameObject			OrderArrowObj;
	private SortType			CurrentSortType;
	private List<NewIconManage> HeroIconList						=	new List<NewIconManage>();
	/// <summary>
	/// Hero idx per register slot, with -1 for an empty slot; CalcTeamBuffStatus treats any value
	/// of 0 or below as unfilled.
	/// </summary>
	private List<int> SelectedHeroList								=	new List<int>();
	public GameObject[]			HeroSlotList;
	private List<int>			tmpGetRewardHeroList				=	new List<int>();

	public UILabel				IncAtkRate;
	public UILabel				IncDefRate;
	public UILabel				IncMaxHPRate;
	public UILabel				AddEffect;
	public GameObject			AddEffectObj;
	public GameObject			NoAddEffectObj;
	public UILabel				RegisterBtnText;
	public GameObject			RegisterBtnMask;

	private bool				bIsDecending						=	true;
	/// <summary>
	/// Uidx of the achievement buff that the current slot selection forms, as returned by the
	/// table; 0 when none.
	/// </summary>
	private long				SelectedHeroList_AchieveTeamBuffUidx;
	private NewIconManage		SelectedHeroIcon;
	private ServerCommon.HeroCompanion SelectedHeroInfo;
	private bool				bSelectMode;
	private bool[]				bIsSelect;
	/// <summary>
	/// Manidx of the saved entry that the current selection matches (set by
	/// CheckRegisterOrGetReward); Register sends it so a nonzero value overwrites that entry.
	/// </summary>
	private long				SelectedHeroList_Manidx;
	/// <summary>
	/// Manidx of the saved entry being edited; 0 means a new registration and the button reads as
	/// register instead of save.
	/// </summary>
	private long				SelectedTeamBuffEdit_Manidx;
	/// <summary>
	/// Set by the SettingHeroes overloads so the next switch to the register tab keeps the
	/// prefilled slots instead of clearing them.
	/// </summary>
	private bool				bTeamBuffEdit;

	public UIGrid				AchieveTeamBuffList_Grid;
	public UIScrollView			AchieveTeamBuffList_ScrollView;
	private List<TeamBuffRenewalListItem> AchieveTeamBuffItemList			=	new List<TeamBuffRenewalListItem>();
	private bool				bGetReward_Setting;


	public UIGrid				SynastryList_Grid;



	/// <summary>
	/// Looks up the shared UIController and loads both list item prefabs once; the Init* methods
	/// instantiate them later.
	/// </summary>
	void Awake () {
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_TeamManagement = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>();

		pTeamBuffListItem = Resmanager.Load("UI/ListItem/New_TeamBuffRenewalListItem", "prefab") as GameObject;
		pSynastryListItem = Resmanager.Load("UI/ListItem/New_SynastryListItem", "prefab") as GameObject;
	}
	
	/// <summary>
	/// Polls the four result flags each frame so that server results are applied inside Update
	/// rather than inside the network callbacks.
	/// </summary>
	void Update () {
		TeamBuffListExpandUpdate();
		TeamBuffDeleteUpdate();
		GetRewardUpdate();
		RegisterUpdate();
	}

	/// <summary>
	/// Tabs are built before SetTabState runs because entering a tab sorts and resets those lists.
	/// The init flag is required: CurrentTab starts at its default value TeamBuffList, so without
	/// the flag opening the list tab would return early.
	/// </summary>
	public void Init(List<long> _curHeroList, TeamBuffHeroAutoSettingDlg _autoEquipDlg, bool _bTeamManagement) {
		AutoEquipTeamBuff_InitDlg = _autoEquipDlg;
		CurrentHeroList = _curHeroList;
		bTeamManagement = _bTeamManagement;

		InitTeamBuffListTab();
		InitTeamBuffRegisterTab();
		InitAchieveTeamBuffTab();
		InitSynastryTab();

		SetTabState(HeroTeamBuffRegisterList.Count == 0 // 보유 목록이 없으면 등록 탭으로 진입.
			? TeamBuffTabState.TeamBuffRegister
			: TeamBuffTabState.TeamBuffList, true);
	}

//=============================================================================Team Buff List Tab

	private void InitTeamBuffListTab () {
		// Only a full team of exactly 5 current heroes is checked for a matching saved entry.
		// Otherwise checkUidx stays 0, the same value CheckRegisterTeamBuff returns when nothing
		// matches.
		long checkUidx = 0;
		if(CurrentHeroList.Count == 5) {
			checkUidx = CheckEquipedTeamBuffHeroList(HeroTeamBuffRegisterList);
		}

		for(int i = 0; i < HeroTeamBuffRegisterList.Count; i++) {
			var obj				= NGUITools.AddChild(RegisterTeamBuffList_Grid.gameObject, pTeamBuffListItem);
			var component		= obj.GetComponent<TeamBuffRenewalListItem>();
			component.SetTeamBuffInfo(
				HeroTeamBuffRegisterList[i],
				TeamBuffAutoEquipPopup,
				TeamBuffDeletePopup,
				SettingHeroes,
				HeroTeamBuffRegisterList[i].manidx == checkUidx
			);

			RegisterTeamBuffItemList.Add(component);
		}

		SortRegisterTeamBuffList();
		SetTeamBuffListCount();
	}

	private void SortRegisterTeamBuffList () {

		// Complete entries come first, then PossibleAutoEquip, then larger manidx. For example,
		// two plain entries with manidx 5 and 9 end up ordered 9, 5.
		RegisterTeamBuffItemList.Sort((a, b) => {		// 큰게 앞에 있다.

			// Complete가 우선한다.
			if(a.State != TeamBuffState.Complete && b.State == TeamBuffState.Complete)
				return 1;
			else if(a.State == TeamBuffState.Complete && b.State != TeamBuffState.Complete)
				return -1;

			// 적용 가능한 버프가 우선한다.
			if(a.State != TeamBuffState.PossibleAutoEquip && b.State == TeamBuffState.PossibleAutoEquip)
				return 1;
			else if(a.State == TeamBuffState.PossibleAutoEquip && b.State != TeamBuffState.PossibleAutoEquip)
				return -1;

			// 이때 큰 매니덱스가 앞에...
			if(a.HeroTeamBuffDesc.manidx < b.HeroTeamBuffDesc.manidx) {
				return 1;
			} else if(a.HeroTeamBuffDesc.manidx > b.HeroTeamBuffDesc.manidx) {
				return -1;
			} else {
				return 0;
			}
		});

		// Zero-padded names such as "0000" and "0001" make the grid's alphabetic sort reproduce
		// the list order. Four digits keep this correct for up to 10000 items.
		for(int i = 0; i < RegisterTeamBuffItemList.Count; i++) {
			RegisterTeamBuffItemList[i].name				=	i.ToString("0000");
		}
		RegisterTeamBuffList_Grid.sorting		=	UIGrid.Sorting.Alphabetic;
		RegisterTeamBuffList_Grid.Reposition();
		RegisterTeamBuffList_ScrollView.ResetPosition();
	}
	
	private void SetTeamBuffListCount () {
		// The label shows the saved count against the current capacity, for example 3/10.
		EmptyTextObj.SetActive(HeroTeamBuffRegisterList.Count == 0);
		RegisterTeamBuffCabinetCnt.text			=	string.Format("{0} {1}/{2}", SSLocalization.Get("TeamBuff", 1), HeroTeamBuffRegisterList.Count, RegListMaxCount);	// 보유 목록	
	}

//=============================================================================Team Buff Register Tab
	private void InitTeamBuffRegisterTab () {
		// One flag and one -1 entry per slot. SelectedHeroList is appended to here, so it lines up
		// with HeroSlotList only after a single call.
		bIsSelect				=	new bool[HeroSlotList.Length];
		for(int i = 0; i < HeroSlotList.Length; i++) {
			bIsSelect[i]			=	false;
			SelectedHeroList.Add(-1);
		}

		List<ServerCommon.HeroCompanion> heroList = _uiController.GetHeroList.heroes;
		for(int i = 0; i < heroList.Count; i++) {
			// Heroes below the required grade get no icon and cannot be chosen.
			if(heroList[i].c_grade < GameConstraints.HeroTeamBuffHeroGrade) {
				continue;
			}

			GameObject icon				=	NGUITools.AddChild(TeamBuffRegisterHeroList_Grid.gameObject, ManagerCS.instance.IconHero);
			icon.AddComponent <UIDragScrollView>();
			NewIconManage _icon			=	icon.GetComponent <NewIconManage>();		
			_icon.SetHero(heroList[i], 0.7f, false, true, true);

			// Copied per iteration so each click handler receives its own hero.
			ServerCommon.HeroCompanion _info =	heroList[i];
			EventDelegate.Set(_icon.ManageBtn.onClick, delegate{
				SelectHeroIcon(_icon, _info);
			});
			
			HeroIconList.Add(_icon);
		}
		SortHeroList();

		for(int i = 0; i < HeroSlotList.Length; i++) {
			// The for variable i is shared by all iterations, so this copy gives each slot's
			// handler its own index.
			int idx = i;
			EventDelegate.Set(HeroSlotList[i].GetComponent<UIButton>().onClick, delegate {
				SelectSlotIcon(idx);
			});	
		}

		RegisterBtnMask.SetActive(true);
		// Starts with every rate computed for an empty selection, and with the register button
		// masked.
		CalcTeamBuffStatus(new List<int>());
	}

	private void SortHeroList () {
		switch(CurrentSortType) {
			case SortType.Grade :
				// Higher grade first, then higher level, then smaller uidx.
				HeroIconList.Sort(delegate(NewIconManage a, NewIconManage b) {
					if(a.heroBaseData.grade < b.heroBaseData.grade) {
						return 1;
					} else if(a.heroBaseData.grade > b.heroBaseData.grade) {
						return -1;
					} else if(a.m_heroCompanionData.lv < b.m_heroCompanionData.lv) {
						return 1;
					} else if(a.m_heroCompanionData.lv > b.m_heroCompanionData.lv) {
						return -1;
					} else if(a.heroBaseData.uidx > b.heroBaseData.uidx) {
						return 1;
					} else if(a.heroBaseData.uidx < b.heroBaseData.uidx) {
						return -1;
					}  else {
						return 0;
					}
				});

				break;
			case SortType.Level : 
				// Higher level first, then higher grade, then smaller uidx.
				HeroIconList.Sort(delegate(NewIconManage a, NewIconManage b) {
					if(a.m_heroCompanionData.lv < b.m_heroCompanionData.lv) {
						return 1;
					} else if(a.m_heroCompanionData.lv > b.m_heroCompanionData.lv) {
						return -1;
					} else if(a.heroBaseData.grade < b.heroBaseData.grade) {
						return 1;
					} else if(a.heroBaseData.grade > b.heroBaseData.grade) {
						return -1;
					} else if(a.heroBaseData.uidx > b.heroBaseData.uidx) {
						return 1;
					} else if(a.heroBaseData.uidx < b.heroBaseData.uidx) {
						return -1;
					} else {
						return 0;
					}
				});
				break;
		}

		for(int i = 0; i < HeroIconList.Count; i++) {
			// Ascending order is made by reversing the names rather than the list. With three
			// icons, the names become 999, 998 and 997, so the alphabetic grid shows the last
			// sorted icon first. This holds for up to 1000 icons.
			if(bIsDecending) {
				HeroIconList[i].name			=	i.ToString("000");
			} else {
				HeroIconList[i].name			=	(999 - i).ToString("000");
			}
		}

		TeamBuffRegisterHeroList_Grid.sorting	=	UIGrid.Sorting.Alphabetic;
		TeamBuffRegisterHeroList_Grid.Reposition();
		TeamBuffRegisterHeroList_ScrollView.ResetPosition();
	}

	public void SelectSortTypeListBtn () {
		SetSelectMode(false);
		SortTypeListObj.SetActive(!SortTypeListObj.activeInHierarchy);
	}

	public void OpenSortTypeList () {
		SetSelectMode(false);
		SortTypeListObj.SetActive(true);
	}

	public void CloseSortTypeList () {
		SortTypeListObj.SetActive(false);
	}

	public void SelectGradeBtn () {
		CloseSortTypeList();
		CurrentSortType			=	SortType.Grade;
		SortTypeText.text		=	SSLocalization.Get("TeamBuff", 74);		// 등급 순
		SortHeroList();
	}

	public void SelectLevelBtn () {
		CloseSortTypeList();
		CurrentSortType			=	SortType.Level;
		SortTypeText.text		=	SSLocalization.Get("TeamBuff", 75);			// 레벨 순
		SortHeroList();
	}

	public void SelectOrderBtn () {
		SetSelectMode(false);
		CloseSortTypeList();
		bIsDecending	=	!bIsDecending;
		// The arrow flips between the two orders; SetTabState puts it back to descending whenever
		// the register tab is entered.
		OrderArrowObj.transform.localRotation = new Quaternion(bIsDecending ? 0f : 180f, 0f, 0f, 0f);
		SortHeroList();
	}

	private void SelectHeroIcon (NewIconManage _icon, ServerCommon.HeroCompanion _heroinfo) {
		CloseSortTypeList();
		
		// Outside select mode, clicking an icon already placed in a slot (TeamBuff state) does
		// nothing. In select mode, any icon click cancels the selection.
		if(!bSelectMode) {
			if(_icon._State == IconState.TeamBuff) {
				return ;
			}
			SelectedHeroIcon				=	_icon;
			SelectedHeroInfo				=	_heroinfo;
			SetSelectMode(true);
		} else {	// 셀렉트 캔슬
			SetSelectMode(false);
		}
	}

	private void SelectSlotIcon (int _idx) {
		NewIconManage hero;
		if(bSelectMode) {
			// Only slots whose arrow is visible accept the chosen hero; SetSelectMode decides
			// which arrows are shown.
			if(!HeroSlotList[_idx].transform.FindChild("Arrow").gameObject.activeInHierarchy) {
				return ;
			}
			// Replacing an occupied slot returns the icon of the hero being replaced to None, so
			// it can be picked again.
			if(bIsSelect[_idx]) {
				hero					=	HeroIconList.Find(row => row.heroManidx == HeroSlotList[_idx].GetComponent<NewIconManage>().heroManidx);
				if(hero	!= null) {
					hero.SetState(IconState.None);
				}
			}
			SelectedHeroIcon.SetState(IconState.TeamBuff);
			HeroSlotList[_idx].GetComponent <NewIconManage>().SetHero(SelectedHeroInfo, 0.7f, false, true, true);
			HeroSlotList[_idx].transform.FindChild("card").gameObject.SetActive(false);
			SelectedHeroList[_idx]	=	SelectedHeroInfo.idx;
			SetSelectMode(false);

			bIsSelect[_idx]			=	true;
		} else {		// 슬롯에 영웅이 있으면 해제
			if(bIsSelect[_idx]) {
				hero					=	HeroIconList.Find(row => row.heroManidx == HeroSlotList[_idx].GetComponent<NewIconManage>().heroManidx);
				if(hero	!= null) {
					hero.SetState(IconState.None);
				}
				SelectedHeroList[_idx]	=	-1;
				HeroSlotList[_idx].GetComponent <NewIconManage>().InitData();
				HeroSlotList[_idx].transform.FindChild("card").gameObject.SetActive(true);

				bIsSelect[_idx]			=	false;
			}
		}

		CalcTeamBuffStatus(SelectedHeroList);
	}

	/// <summary>
	/// Resets the whole register selection: icon states, slot contents, selection flags, select
	/// mode, and the status shown for an empty team.
	/// </summary>
	public void ClearSelectSlot() {
		for(int i = 0; i < HeroIconList.Count; i++) {
			HeroIconList[i].SetState(IconState.None);
		}
		SelectedHeroList_AchieveTeamBuffUidx	=	0;
		SelectedHeroIcon						=	null;
		SelectedHeroInfo						=	null;
		
		for(int i = 0; i < SelectedHeroList.Count; i++) {
			SelectedHeroList[i]					=	-1;
		}

		for(int i = 0; i < HeroSlotList.Length; i++) {
			HeroSlotList[i].GetComponent <NewIconManage>().InitData();
			HeroSlotList[i].transform.FindChild("card").gameObject.SetActive(true);
		}

		for(int i = 0; i < bIsSelect.Length; i++) {
			bIsSelect[i]						=	false;
		}

		SetSelectMode(false);
		CalcTeamBuffStatus(new List<int>());
	}

	/// <summary>
	/// The three SettingHeroes overloads are handed out as callbacks by parameter type. The
	/// HeroTeamBuffDesc one serves saved list items and starts an edit of that entry. The
	/// TeamBuffInfo one serves achievement items. The (long, List&lt;int&gt;) one serves the
	/// post-reward popup.
	/// </summary>
	private void SettingHeroes(HeroTeamBuffDesc _buffInfo) {
		SettingHeroList(_buffInfo.heroidxlist, _buffInfo.manidx);
		bTeamBuffEdit					=	true;
		SetTabState(TeamBuffTabState.TeamBuffRegister);
	}

	private void SettingHeroes(TeamBuffInfo _buffInfo) {
		SettingHeroList(_buffInfo.clist);
		bTeamBuffEdit					=	true;
		SetTabState(TeamBuffTabState.TeamBuffRegister);
	}

	private void SettingHeroes(long _uidx, List<int> _heroList) {
		SettingHeroList(_heroList);
		bTeamBuffEdit					=	true;
		SetTabState(TeamBuffTabState.TeamBuffRegister);
	}

	/// <summary>
	/// Fills the slots from a list of hero idx values. Position i of the list fills slot i, so the
	/// list must not be longer than HeroSlotList. An idx the player does not own leaves its slot
	/// empty.
	/// </summary>
	public void SettingHeroList(List<int> _heroList, long _manidx = 0) {
		ClearSelectSlot();
		SelectedTeamBuffEdit_Manidx	=	_manidx;

		if(SelectedTeamBuffEdit_Manidx == 0) {
			SelectedTeamBuffEdit_Manidx		=	0;
			RegisterBtnText.text				=	SSLocalization.Get("TeamBuff", 76);		// 등록
		} else {
			RegisterBtnText.text				=	SSLocalization.Get("TeamBuff", 102);		// 저장
		}

		List<ServerCommon.HeroCompanion> tmpHeroList = new List<ServerCommon.HeroCompanion>();
		for(int i = 0; i < _heroList.Count; i++) {
			// The player may own several heroes with the same idx; this keeps all of them so the
			// best copy can be chosen.
			tmpHeroList			=	_uiController.GetEnterLobby.heroes.FindAll(row => row.idx == _heroList[i]);

			if(tmpHeroList.Count == 0) {
				continue;
			}
			
			// 정렬 레벨/승급 큰거 부터, 매니덱스 작은거 부터.
			tmpHeroList.Sort(delegate (ServerCommon.HeroCompanion a, ServerCommon.HeroCompanion b) {
				if(a.lv < b.lv) {
					return 1;
				} else if(a.lv > b.lv) {
					return -1;
				} else if(a.entStep < b.entStep) {
					return 1;
				} else if(a.entStep > b.entStep) {
					return -1;
				} else if(a.manidx > b.manidx) {
					return 1;
				} else if(a.manidx < b.manidx) {
					return -1;
				} else {
					return 0;
				}
			});

			NewIconManage findHero	=	HeroIconList.Find(row => row.heroManidx == tmpHeroList[0].manidx);
			if(findHero != null) {
				findHero.SetState(IconState.TeamBuff);
			}
				
			HeroSlotList[i].GetComponent<NewIconManage>().SetHero(tmpHeroList[0], 0.7f, false, true, true);
			HeroSlotList[i].transform.FindChild("card").gameObject.SetActive(false);
			SelectedHeroList[i]					=	tmpHeroList[0].idx;
			bIsSelect[i]						=	true;
		}

		CalcTeamBuffStatus(SelectedHeroList);
	}

	private void SetSelectMode (bool _bSelectMode) {
		bSelectMode				=	_bSelectMode;

		// If the chosen hero's idx already sits in a slot, only that slot's arrow is shown and the
		// method returns, so the hero can only be moved within that one slot. Otherwise every
		// arrow follows the requested mode. Resetting the tweens restarts the arrow animation.
		if(_bSelectMode) {
			for(int i = 0; i < HeroSlotList.Length; i++) {
				NewIconManage hero	=	HeroSlotList[i].GetComponent <NewIconManage>();
				if(hero.heroBaseData != null && hero.heroBaseData.uidx == SelectedHeroInfo.idx) {
					DefineClass.UITweener_ResetToBeginning(HeroSlotList[i].transform.FindChild("Arrow").GetComponent <TweenPosition>());
					HeroSlotList[i].transform.FindChild("Arrow").gameObject.SetActive(true);
					return;
				}
			}
		} 
		
		for(int i = 0; i < HeroSlotList.Length; i++) {
			DefineClass.UITweener_ResetToBeginning(HeroSlotList[i].transform.FindChild("Arrow").GetComponent <TweenPosition>());
			HeroSlotList[i].transform.FindChild("Arrow").gameObject.SetActive(_bSelectMode);
		}
	}

	// 선택한 영웅의 팀버프의 상황을 계산한다.
	private void CalcTeamBuffStatus (List<int> _heroidxList) {

		// The table fills the rate fields through the ref argument and returns the achievement
		// buff uidx that the list forms, or 0 when it forms none.
		TeamBuffInfo TeambuffInfo			=	new TeamBuffInfo();
		TeambuffInfo.clist					=	_heroidxList;
		SelectedHeroList_AchieveTeamBuffUidx = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffStatus(ref TeambuffInfo);
		// Rates under 100 are padded to two digits, so 5 shows as "05" and 120 as "120".
		IncAtkRate.text						=	SSLocalization.Format("TeamBuff", 46, TeambuffInfo.IncRateAtkPow < 100 ? TeambuffInfo.IncRateAtkPow.ToString("00") : TeambuffInfo.IncRateAtkPow.ToString("000"));		// {0}%
		IncDefRate.text						=	SSLocalization.Format("TeamBuff", 46, TeambuffInfo.IncRateDefPow < 100 ? TeambuffInfo.IncRateDefPow.ToString("00") : TeambuffInfo.IncRateDefPow.ToString("000"));		// {0}%
		IncMaxHPRate.text					=	SSLocalization.Format("TeamBuff", 46, TeambuffInfo.IncRateMaxHP < 100 ? TeambuffInfo.IncRateMaxHP.ToString("00") : TeambuffInfo.IncRateMaxHP.ToString("000"));		// {0}%
		
		if(SelectedHeroList_AchieveTeamBuffUidx != 0) {
			AddEffectObj.SetActive(true);
			NoAddEffectObj.SetActive(false);
			AddEffect.text				=	SelectedHeroList_AchieveTeamBuffUidx != 0 ? TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(SelectedHeroList_AchieveTeamBuffUidx) : SSLocalization.Get("TeamBuff", 85);
		} else {
			AddEffectObj.SetActive(false);
			NoAddEffectObj.SetActive(true);
		}
		
		bool bIsAllNotSelect = false;		// 영웅이 하나라도 선택되지 않았으면 등록버튼을 비활성화. 
		// Reads the field rather than the parameter, so the mask always reflects the slots. A
		// single -1 slot keeps the button masked.
		for(int i = 0; i < SelectedHeroList.Count; i++) {
			if(SelectedHeroList[i] <= 0) {
				bIsAllNotSelect = true;
			}
		}
		RegisterBtnMask.SetActive(bIsAllNotSelect);
	} 

	/// <summary>
	/// When editing, a selection that matches a different saved entry is refused; otherwise the
	/// save targets the edited entry. For a new combination, a match with an existing entry asks to
	/// overwrite it, without checking for a reward. With no match, an unclaimed achievement reward
	/// is claimed first: GetRewardUpdate then opens a popup whose confirm calls Register. Every
	/// other case goes to RegisterPopup.
	/// </summary>
	public void CheckRegisterOrGetReward() {							// 보상을 받지 않은 팀버프면 보상 받기, 아니면 등록.
		SetSelectMode(false);

		SelectedHeroList_Manidx			=	CheckRegisterTeamBuff(HeroTeamBuffRegisterList, SelectedHeroList);

		if(SelectedTeamBuffEdit_Manidx != 0) {
			if(SelectedHeroList_Manidx != 0 && SelectedHeroList_Manidx != SelectedTeamBuffEdit_Manidx) {	// 수정 하려고 했던거랑 ...
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("TeamBuff", 101));			// 중복 조건의 팀버프는 등록할 수 없습니다.	
				return ;
			} else {
				SelectedHeroList_Manidx	=	SelectedTeamBuffEdit_Manidx;
				if(SelectedHeroList_AchieveTeamBuffUidx != 0 && !CheckGetReward(SelectedHeroList_AchieveTeamBuffUidx)) {	// 보상을 아직 받지 않았으면
					tmpGetRewardHeroList		=	SelectedHeroList;
					GetReward(SelectedHeroList_AchieveTeamBuffUidx);
				} else {
					RegisterPopup();
				}
			}
		} else {
			// 팀버프 목록에 셀렉트된 영웅 조합이 있는지 확인
			// 등록되었던 버프에 추가되면 걍 등록 가능하다. 없다면 갯수 체크...
			if(SelectedHeroList_Manidx != 0) {
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("TeamBuff", 84), RegisterPopup);	// 중복 조건의 팀버프가 저장되어 있습니다. + \n덮어씌우시겠습니까?	
			} else {
				if(SelectedHeroList_AchieveTeamBuffUidx != 0 && !CheckGetReward(SelectedHeroList_AchieveTeamBuffUidx)) {	// 보상을 아직 받지 않았으면
					tmpGetRewardHeroList	=	SelectedHeroList;
					GetReward(SelectedHeroList_AchieveTeamBuffUidx);
				} else {
					RegisterPopup();
				}
			} 
		}
	}

//=============================================================================Achieve Team Buff Tab
	
	private void InitAchieveTeamBuffTab () {
		// Creates one item per unique buff in the table. Each item is told whether its reward is
		// already taken and whether a saved entry covers its hero list.
		List<TeamBuffInfo> AchieveTeamBuffList	=	TableManagerCS.instance.TeamBuffTable.uniqueBuffList;
		bool achieveUidx			=	false;
		bool registerTeambuff		=	false;

		for(int i = 0; i < AchieveTeamBuffList.Count; i++) {
			GameObject obj				=	NGUITools.AddChild(AchieveTeamBuffList_Grid.gameObject, pTeamBuffListItem);
			TeamBuffRenewalListItem component = obj.GetComponent<TeamBuffRenewalListItem>();
			achieveUidx					=	CheckGetReward(AchieveTeamBuffList[i].uidx);
			registerTeambuff			=	CheckRegisterTeamBuff(AchieveTeamBuffList[i].clist);

			component.SetTeamBuffInfo(
				AchieveTeamBuffList[i],
				GetReward,
				SettingHeroes,
				achieveUidx,
				registerTeambuff
			);

			AchieveTeamBuffItemList.Add(component);
		}

		SortAchieveTeamBuffList();
	}

	private void SortAchieveTeamBuffList () {
		// The order is: reward available, can register, registered, reward unavailable, cannot
		// register. Items in the same state, or in any other state, fall back to smaller order
		// first.
		AchieveTeamBuffItemList.Sort(delegate (TeamBuffRenewalListItem a, TeamBuffRenewalListItem b) {
			// 정렬 - 보상받기 -> 등록 가능 -> 등록된 팀버프 -> 보상받기 불가 -> 등록 불가
			if(a.State != TeamBuffState.PossibleGetReward && b.State == TeamBuffState.PossibleGetReward) {
				return 1;
			} else if(a.State == TeamBuffState.PossibleGetReward && b.State != TeamBuffState.PossibleGetReward) {
				return -1;
			}  else if(a.State != TeamBuffState.PossibleRegister && b.State == TeamBuffState.PossibleRegister) {
				return 1;
			} else if(a.State == TeamBuffState.PossibleRegister && b.State != TeamBuffState.PossibleRegister) {
				return -1;
			} else if(a.State != TeamBuffState.Register && b.State == TeamBuffState.Register) {
				return 1;
			} else if(a.State == TeamBuffState.Register && b.State != TeamBuffState.Register) {
				return -1;
			} else if(a.State != TeamBuffState.ImpossibleGetReward && b.State == TeamBuffState.ImpossibleGetReward) {
				return 1;
			} else if(a.State == TeamBuffState.ImpossibleGetReward && b.State != TeamBuffState.ImpossibleGetReward) {
				return -1;
			}  else if(a.State != TeamBuffState.ImpossibleRegister && b.State == TeamBuffState.ImpossibleRegister) {
				return 1;
			} else if(a.State == TeamBuffState.ImpossibleRegister && b.State != TeamBuffState.ImpossibleRegister) {
				return -1;
			}

			// 이때 작은 order가 앞에...
			if(a.TeamBuffInfo.order > b.TeamBuffInfo.order) {
				return 1;
			} else if(a.TeamBuffInfo.order < b.TeamBuffInfo.order) {
				return -1;
			} else {
				return 0;
			}
		});

		for(int i = 0; i < AchieveTeamBuffItemList.Count; i++) {
			AchieveTeamBuffItemList[i].name				=	i.ToString("0000");
		}
		AchieveTeamBuffList_Grid.sorting		=	UIGrid.Sorting.Alphabetic;
		AchieveTeamBuffList_Grid.Reposition();
		AchieveTeamBuffList_ScrollView.ResetPosition();
	}

	/// <summary>
	/// Only buffs whose reward is taken are updated, to Register when a saved entry covers their
	/// heroes and to ImpossibleRegister otherwise. Other items keep their state.
	/// </summary>
	private void RefreshAchieveTeamBuff() { 
		bool registerTeambuff	=	false;
		TeamBuffRenewalListItem item;
		for(int i = 0; i < AchieveTeamBuffUidx.Count; i++) {
			item				=	AchieveTeamBuffItemList.Find(row => row.BuffUidx == AchieveTeamBuffUidx[i]);
			if(item	!= null) {
				registerTeambuff = CheckRegisterTeamBuff(item.TeamBuffInfo.clist);
				item.SetButtonState(registerTeambuff ? TeamBuffState.Register : TeamBuffState.ImpossibleRegister);
			}
		}

		SortAchieveTeamBuffList();
	}

//=============================================================================Team Buff List Expand
	public void SelectTeamBuffListExpandBtn () {
		// At the hard limit, a message is shown instead of an offer. Otherwise a cost confirmation
		// calls TeamBuffListExpand.
		if(RegListMaxCount >= GameConstraints.MaxHeroTeamBuffList) {
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("TeamBuff", 97));
			return ;
		}

		string msg							=	SSLocalization.Format("TeamBuff", 82, GameConstraints.ExpandHeroTeamBuffList, GameConstraints.MaxHeroTeamBuffList);
		TeamBuffExpandCost costInfo			=	TableManagerCS.instance.TeamBuffTable.GetTeamBuffListExpandCost();
		PopupManager.instance.MakeCheckCostPopup(msg, TeamBuffListExpand, (RewardType)costInfo.RewardType, costInfo.v1);
	}

	private bool CheckTeamBuffListExpand () {		// 팀버프 목록이 가득 찼으면 확장 팝업을 띄운다.
		// A nonzero manidx means the save overwrites an existing entry, which does not raise the
		// count, so no capacity check is needed.
		if(SelectedHeroList_Manidx != 0) {
			return true;
		}

		if(HeroTeamBuffRegisterList.Count >= RegListMaxCount) {
			if(RegListMaxCount >= GameConstraints.MaxHeroTeamBuffList) {
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("TeamBuff", 98));
				return false;
			}

			string msg							=	SSLocalization.Format("TeamBuff", 92, GameConstraints.ExpandHeroTeamBuffList, GameConstraints.MaxHeroTeamBuffList);
			TeamBuffExpandCost costInfo			=	TableManagerCS.instance.TeamBuffTable.GetTeamBuffListExpandCost();
			PopupManager.instance.MakeCheckCostPopup(msg, TeamBuffListExpand, (RewardType)costInfo.RewardType, costInfo.v1);
			// Returns false even after offering the expansion, so the registration stops. The
			// player has to press register again once the list has grown.
			return false;
		}
		return true;
	}

	private void TeamBuffListExpand () {
		TeamBuffExpandCost costInfo			=	TableManagerCS.instance.TeamBuffTable.GetTeamBuffListExpandCost();
		
		// The cost is checked locally before sending the request; the expand request carries no
		// parameters.
		if(!ManagerCS.instance.CheckEnoughCost(costInfo.RewardType, costInfo.v1)) {
			return ;
		}

		NetworkCS.instance.Connect(PacketType.HeroTeamBuff_ExpandListRequestParameter, null, TeamBuffListExpandDlg); 
	}

	private void TeamBuffListExpandDlg (ref string _data) {
		HeroTeamBuff_ExpandListResult			=	Newtonsoft.Json.JsonConvert.DeserializeObject<HeroTeamBuff_ExpandListResultParameter>(_data);
		bHeroTeamBuff_ExpandListResult			=	true;
	}

	private void TeamBuffListExpandUpdate () {
		if(bHeroTeamBuff_ExpandListResult) {
			bHeroTeamBuff_ExpandListResult		=	false;
			// The new capacity is applied, and the count label refreshed, only when
			// NetworkCS.CheckNetworkError() returns true.
			if(NetworkCS.CheckNetworkError()) {
				RegListMaxCount					=	HeroTeamBuff_ExpandListResult.curMaxCapacity;
				SetTeamBuffListCount();
			}
		}
	}

//=============================================================================Team Buff Delete

	private void TeamBuffAutoEquipPopup (HeroTeamBuffDesc _teambuff) {
		PopupManager.instance.MakeTeamBuffRenewalCheckPopup(_teambuff, TeamBuffCheckPopupState.AutoEquip, TeamBuffAutoEquip);
	}

	private void TeamBuffAutoEquip (HeroTeamBuffDesc _teambuff) {
		// Hands the entry's hero idx list to the dialog delegate supplied to Init, then closes
		// this popup.
		AutoEquipTeamBuff_InitDlg(_teambuff.heroidxlist);
		GetComponent<Popup>().PressCloseBtn();
	}

	private void TeamBuffDeletePopup (HeroTeamBuffDesc _teambuff) {
		PopupManager.instance.MakeTeamBuffRenewalCheckPopup(_teambuff, TeamBuffCheckPopupState.Delete, TeamBuffDelete);
	}

	private void TeamBuffDelete (HeroTeamBuffDesc _teambuff) {
		Param.Clear();
		Param.Add(_teambuff.manidx);

		NetworkCS.instance.Connect(PacketType.HeroTeamBuff_DeleteRequestParameter, Param, TeamBuffDeleteDlg); 
	}
	private void TeamBuffDeleteDlg (ref string _data) {
		HeroTeamBuff_DeleteResult			=	Newtonsoft.Json.JsonConvert.DeserializeObject<HeroTeamBuff_DeleteResultParameter>(_data);
		bHeroTeamBuff_DeleteResult			=	true;
	}

	private void TeamBuffDeleteUpdate () {
		if(bHeroTeamBuff_DeleteResult) {
			bHeroTeamBuff_DeleteResult		=	false;
			if(NetworkCS.CheckNetworkError()) {
				// 결과 목록에 없는 팀버프의 아이템을 삭제한다.
				for(int i = HeroTeamBuffRegisterList.Count - 1; i >= 0; i--) {
					// The result holds the full remaining list. Each old entry missing from it has
					// its list item removed and destroyed; the stored list itself is replaced
					// afterwards.
					HeroTeamBuffDesc findBuff			=	HeroTeamBuff_DeleteResult.reglist.Find(row => row.manidx == HeroTeamBuffRegisterList[i].manidx);
					
					if(findBuff == null) {
						TeamBuffRenewalListItem item		=	RegisterTeamBuffItemList.Find(row => row.HeroTeamBuffDesc.manidx == HeroTeamBuffRegisterList[i].manidx);
						if(item != null) {
							RegisterTeamBuffItemList.Remove(item);
							NGUITools.Destroy(item.gameObject);
						}
					}
				}

				HeroTeamBuffRegisterList				=	HeroTeamBuff_DeleteResult.reglist;
				SortRegisterTeamBuffList();
				RefreshAchieveTeamBuff();
				SetTeamBuffListCount();
				// Team ability is recalculated only when the popup was opened from team
				// management, since the saved buffs may affect it.
				if(bTeamManagement) {
					_TeamManagement.CalcAbility();
				}
			}
		}
	}
	
//=============================================================================Team Buff GetReward
	
	private void GetReward(TeamBuffInfo _buffInfo) { 
		tmpGetRewardHeroList					=	_buffInfo.clist;
		bGetReward_Setting						=	true;
		GetReward(_buffInfo.uidx);
	}
					
	private void GetReward(long _uidx) { 
		Param.Clear();
		Param.Add(_uidx);
		NetworkCS.instance.Connect(PacketType.HeroTeamBuff_TakeRewardRequestParameter, Param, GetRewardDlg); 
	}

	private void GetRewardDlg (ref string _data) {
		HeroTeamBuff_TakeRewardResult			=	Newtonsoft.Json.JsonConvert.DeserializeObject<HeroTeamBuff_TakeRewardResultParameter>(_data);
		bHeroTeamBuff_TakeRewardResult			=	true;
	}

	private void GetRewardUpdate () {
		if(bHeroTeamBuff_TakeRewardResult) {
			bHeroTeamBuff_TakeRewardResult		=	false;
			if(NetworkCS.CheckNetworkError()) {
				// The claimed list is replaced before the refresh, so the just-claimed buff moves
				// into the Register or ImpossibleRegister state.
				AchieveTeamBuffUidx				=	HeroTeamBuff_TakeRewardResult.achievementuidx;
				RefreshAchieveTeamBuff();
				
				if(bGetReward_Setting) {
					PopupManager.instance.MakeTeamBuffRenewalCheckPopup(tmpGetRewardHeroList, TeamBuffCheckPopupState.GetReward, SettingHeroes);
				} else {
					PopupManager.instance.MakeTeamBuffRenewalCheckPopup(tmpGetRewardHeroList, TeamBuffCheckPopupState.GetReward, Register);
				}
				// Reset after each successful reward, so a later claim from the register tab leads
				// to Register by default.
				bGetReward_Setting	=	false;
			}
		}
	}

//=============================================================================Register Check Popup

	private void RegisterPopup () {
		// May stop here with a capacity message or an expansion offer; only when there is room
		// does the confirmation popup call Register.
		if(!CheckTeamBuffListExpand()) {
			return ;
		}

		PopupManager.instance.MakeTeamBuffRenewalCheckPopup(SelectedHeroList, TeamBuffCheckPopupState.Register, Register);
	}

//=============================================================================Team Buff Register

	private void Register (long _uidx, List<int> _heroList) {
		// The parameter order is: manidx to overwrite (0 for a new entry), buff uidx, hero idx
		// list.
		Param.Clear();
		Param.Add(SelectedHeroList_Manidx);
		Param.Add(_uidx);
		Param.Add(_heroList);
		NetworkCS.instance.Connect(PacketType.HeroTeamBuff_SaveRequestParameter, Param, RegisterDlg); 
	}
	private void RegisterDlg (ref string _data) {
		HeroTeamBuff_SaveResult				=	Newtonsoft.Json.JsonConvert.DeserializeObject<HeroTeamBuff_SaveResultParameter>(_data);
		bHeroTeamBuff_SaveResult			=	true;
	}

	private void RegisterUpdate () {
		if(bHeroTeamBuff_SaveResult) {
			bHeroTeamBuff_SaveResult		=	false;
			if(NetworkCS.CheckNetworkError()) {
				// 받아온 팀버프가 목록에 있으면 갱신, 없으면 새로 만든다.
				long checkUidx		= CheckEquipedTeamBuffHeroList(HeroTeamBuff_SaveResult.reglist);

				// Each returned entry updates its existing item or gets a new one. Ordering is
				// applied when the list tab is next entered, because SetTabState sorts it then.
				for(int i = 0; i < HeroTeamBuff_SaveResult.reglist.Count; i++) {
					HeroTeamBuffDesc teambuff		=	HeroTeamBuffRegisterList.Find(row => row.manidx == HeroTeamBuff_SaveResult.reglist[i].manidx);
					TeamBuffRenewalListItem item;
					if(teambuff != null) {
						item						=	RegisterTeamBuffItemList.Find(row => row.HeroTeamBuffDesc.manidx == teambuff.manidx);
					} else {
						GameObject obj				=	NGUITools.AddChild(RegisterTeamBuffList_Grid.gameObject, pTeamBuffListItem);
						item						=	obj.GetComponent<TeamBuffRenewalListItem>();
						RegisterTeamBuffItemList.Add(item);
					}
					item.SetTeamBuffInfo(
						HeroTeamBuff_SaveResult.reglist[i],
						TeamBuffAutoEquipPopup,
						TeamBuffDeletePopup,
						SettingHeroes,
						HeroTeamBuff_SaveResult.reglist[i].manidx == checkUidx
					);
				}

				HeroTeamBuffRegisterList			=	HeroTeamBuff_SaveResult.reglist;
				SetTeamBuffListCount();
				RefreshAchieveTeamBuff();
				// After a successful save, the register tab goes back to an empty selection in
				// register mode, not edit mode.
				ClearSelectSlot();
				SelectedTeamBuffEdit_Manidx			=	0;
				RegisterBtnText.text				=	SSLocalization.Get("TeamBuff", 76);			// 등록
				if(bTeamManagement) {
					_TeamManagement.CalcAbility();
				}
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			}
		}
	}

//=============================================================================Synastry Tab
	
	private void InitSynastryTab () {
		// One item per explanation row, in table order; this tab is never re-sorted.
		List<HeroSynastryTable.SynastryData>	tmpList		=	TableManagerCS.instance.HeroSynastryTable.synastry_explain;
		for(int i = 0; i < tmpList.Count; i++) {
			GameObject obj				=	NGUITools.AddChild(SynastryList_Grid.gameObject, pSynastryListItem);
			SynastryListItem item		=	obj.GetComponent<SynastryListItem>();
			item.SetSynastryData(tmpList[i]);
		}
	}
					

//=============================================================================Util

	// 장착중인 영웅으로 팀버프 체크
	private long CheckEquipedTeamBuffHeroList (List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc> _regList) {
		// Turns the manidx of each current hero into its hero idx. Heroes not found in the lobby
		// data are skipped.
		List<int> heroIdxlist		=	new List<int>();
		for(int i = 0; i < CurrentHeroList.Count; i++) {
			ServerCommon.HeroCompanion heroInfo = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == CurrentHeroList[i]);
			if(heroInfo != null) {
				heroIdxlist.Add(heroInfo.idx);
			}
		}

		return CheckRegisterTeamBuff(_regList, heroIdxlist);
	}

	// 선택한 영웅으로 팀버프 체크
	private bool CheckRegisterTeamBuff (List<int> _heroList) {
		return CheckRegisterTeamBuff(HeroTeamBuffRegisterList, _heroList) != 0;
	}

	/// <summary>
	/// First, if the heroes form an achievement buff, the saved entry with that uidx wins.
	/// Otherwise, the first saved entry whose positive idx values all appear in _heroList matches.
	/// For example, [3,7,0,0,0] matches [7,3,9,1,2]. An entry with no positive idx matches any
	/// list. Returns 0 when nothing matches.
	/// </summary>
	private long CheckRegisterTeamBuff (List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc> _regList, List<int> _heroList) {
		// 그랜드마스터 체크
		long teamBuffUidx	=	TableManagerCS.instance.TeamBuffTable.FindAchieveTeamBuffUidx(_heroList);
		if(teamBuffUidx > 0) {
			HeroTeamBuffDesc findedGandSM	=	_regList.Find(row => row.uidx == teamBuffUidx);
			if(findedGandSM != null) {
				return findedGandSM.manidx;
			}
		}

		bool isSameList				=	false;
		List<int> setList			=	new List<int>();
		for(int i = 0; i < _regList.Count; i++) {
			isSameList				=	true;
			setList.Clear();
			for(int j = 0; j < _regList[i].heroidxlist.Count; j++) {
				if(_regList[i].heroidxlist[j] > 0) {
					setList.Add(_regList[i].heroidxlist[j]);
				}
			}
			
			for(int j = 0; j < setList.Count; j++) {		// 설정된 영웅이 모두 존재하면 같은 팀버프.
				if(!_heroList.Contains(setList[j])) {
					isSameList		=	false;
					break;
				}
			}

			if(isSameList) {
				return _regList[i].manidx;
			}
		}

		return 0;
	}

	/// <summary>
	/// True when the uidx is in the claimed list, which callers read as the reward already having
	/// been taken.
	/// </summary>
	private bool CheckGetReward (long _uidx) {
		return AchieveTeamBuffUidx.Contains(_uidx);
	}

//=============================================================================Local Tab
	
	private void SetTabState (TeamBuffTabState _tab, bool _bInit = false) {
		// Re-selecting the current tab does nothing unless called from Init.
		if(CurrentTab == _tab && !_bInit) {
			return;
		}
					
		CurrentTab								=	_tab;
		for(int i = 0; i < aTabButton.Length; i++) {
			// Highlights the active tab's border and shows only its grid; both arrays are indexed
			// by the enum value.
			aTabButton[i].GetComponent<UISprite>().color = (TeamBuffTabState)i == CurrentTab ? DefineClass.getColor(184, 137, 77, 255) : DefineClass.getColor(114, 89, 58, 255);		// 테두리 컬러...
			aTabGrid[i].gameObject.SetActive((TeamBuffTabState)i == CurrentTab);
		}
		switch(_tab) {
			case TeamBuffTabState.TeamBuffList :
				SortRegisterTeamBuffList();
				break;
			case TeamBuffTabState.TeamBuffRegister :
				// The edit flag is consumed once, so prefilled slots survive only the switch that
				// SettingHeroes triggers.
				if(bTeamBuffEdit) {
					bTeamBuffEdit				=	false;
				} else {
					ClearSelectSlot();
					SelectedTeamBuffEdit_Manidx	=	0;
					RegisterBtnText.text		=	SSLocalization.Get("TeamBuff", 76);			// 등록
				}

				bIsDecending				=	true;
				OrderArrowObj.transform.localRotation = new Quaternion(bIsDecending ? 0f : 180f, 0f, 0f, 0f);
				// Also re-sorts the hero icons, because SelectGradeBtn calls SortHeroList.
				SelectGradeBtn();
				TeamBuffRegisterHeroList_ScrollView.ResetPosition();
				break;
			case TeamBuffTabState.AchieveTeamBuff : 
				SortAchieveTeamBuffList();
				break;
		}

		// Any selection-to-entry match is dropped on every tab change; CheckRegisterOrGetReward
		// recomputes it.
		SelectedHeroList_Manidx			=	0;
		CloseSortTypeList();
		SetSelectMode(false);
	}

	public void SelectBuffListTabBtn() {
		SetTabState(TeamBuffTabState.TeamBuffList);
	}

	public void SelectBuffRegisterTabBtn() {
		SetTabState(TeamBuffTabState.TeamBuffRegister);
	}

	public void SelectAchieveBuffTabBtn() {
		SetTabState(TeamBuffTabState.AchieveTeamBuff);
	}

	public void SelectSynastryTabBtn() {
		SetTabState(TeamBuffTabState.Synastry);
	}
}
