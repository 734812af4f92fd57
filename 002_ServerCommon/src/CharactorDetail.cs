/*
 * Drives one hero detail screen: it draws stats, equipment, skills, rune slots and buttons from
 * the controller's cached hero and lobby data and the TableManagerCS tables, and runs the hero
 * actions offered there. Server actions go through NetworkCS.instance.Connect with callbacks that
 * only store the parsed JSON reply and raise a bool. Update polls those bools every frame and in
 * most cases applies a reply only when CheckNetworkError returns true. uidx, idx and
 * _TeamManagement must be set before SetDetailHero or SetDetailMode run. Leaving usually
 * reactivates _TeamManagement, changes the controller's UI state, clears popups and destroys this
 * object through DestroyCharatorDetail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.AwakeningTable;
using ServerCommon.Guild;
using ServerCommon.Runes;
using Tutorials = ServerCommon.Tutorials;

/// <summary>
/// Leaving the view destroys this GameObject instead of hiding it, so state kept in these fields is
/// lost when the view closes. Anything that must survive is written to
/// _TeamManagement._uiController.
/// </summary>
public class CharactorDetail : MonoBehaviour
{
	public CharModelViewUI _ModelView = null;
	public TeamManagement _TeamManagement = null;
	/// <summary>
	/// uidx identifies the hero instance. It is matched against team slots' hsidx, heroes' manidx
	/// and icons' uidx, and it is sent in the sell, divide, random level-up and lock requests. idx
	/// is the hero's table key for grade, name and fusion lookups. SetDetailHero assigns neither
	/// field, so both must be set before it runs.
	/// </summary>
	public long uidx = 0;
	public int idx = 0;

	/// <summary>
	/// Set only through SetDetailMode. It chooses which side buttons and hint labels appear and
	/// what LeftBtnActive and RightBtnActive do. For any mode other than Default, CheckSellBtn
	/// hides the sell button and SetDetailHero hides DBtn.
	/// </summary>
	public DetailMode _Mode = DetailMode.Default;
	public GameObject ChangeBtnLeft = null;
	public GameObject ChangeBtnRight = null;
	public GameObject[] LeftText = null;
	public GameObject[] RightText = null;
	public GameObject SellBtn = null;
	public HeroCompanion HeroData;
	/// <summary>
	/// Reply holder and ready flag for the sell request. SellHeroDlg fills both, and SellHeroUpdate
	/// consumes the flag on the next Update.
	/// </summary>
	SellHeroResultParameter SellHeroResult;
	bool bSellHero = false;

	public GameObject EventHeroMonth = null;
	public UILabel HeroName = null;
	public UILabel HeroLevel = null;
	public UISlider HeroExpGauge = null;
	public UILabel HeroExpValue = null;
	public UILabel Attack = null;
	public UILabel Defence = null;
	public UILabel HP = null;
	public UILabel PowerLevel = null;
	public UILabel CriChance = null;
	public UILabel MoveSpeed = null;
	public UILabel AttackSpeed = null;

	public UISprite[] Stars = null;
	public IconManage[] Items = null;
	public GameObject[] IconArray = null;

	public UISprite TypeIcon = null;
	public UILabel TypeLabel = null;
	public UISprite ModeIcon = null;
	public UILabel ModeLabel = null;

	public GameObject SynastryBtn = null;
	public UILabel SupportText = null;
	public GameObject DBtn = null;

	/// <summary>
	/// Same reply-and-flag pair for hero division, consumed by DivideUpdate.
	/// </summary>
	bool bDivide = false;
	HeroDivisionResultParameter HeroDivisionResultParameter;

	/// <summary>
	/// Reply-and-flag pair for random level-up, consumed by RandomLevelUpdate, which reads
	/// updateHeroInfo, upLv and bFirstFullLv from the stored reply.
	/// </summary>
	bool bRandomLevel = false;
	HeroRandomLevelupResultParameter HeroRandomLevelupResultParameter;

	public GameObject RandomLevelBtn = null;
	public GameObject fBtn = null;
	/// <summary>
	/// FusionBtn raises bFusionBtn with no checks, and SuperPowerupBtn raises bSuperPowerupBtn
	/// after its own checks. Update lowers each flag before acting, so one click leads to one
	/// screen change.
	/// </summary>
	private bool bFusionBtn = false;
	private bool bSuperPowerupBtn = false;
	public GameObject cBtn = null;
	public GameObject SpBtn = null;
	public GameObject SuperEffect = null;
	public GameObject PowerPanel = null;

	public GameObject AwakenEffect = null;

	public GameObject ArenaBtn = null;

	public GameObject SevenStarBtn = null;
	public GameObject NormalSkill = null;
	public GameObject AwakenSkill = null;
	public GameObject ScBtn = null;
	/// <summary>
	/// AwakenSkillPops is used by position. Element 0 is the skill-change popup, 1 is the
	/// before/after comparison popup and 2 is the awakened skill list. The methods below open and
	/// close them by these indices.
	/// </summary>
	public GameObject[] AwakenSkillPops = null;
	
	// UI save. get hero list receive check need
	bool bSaveTeamSquadReceive = false;
	bool bExpPotionReceive = false;

	public GameObject BasicBtn = null;
	public GameObject RuneBtn = null;
	public GameObject BasicIcon = null;
	public GameObject RuneIcon = null;
	public GameObject CostumeIcon = null;

	/// <summary>
	/// bEquipToRuneActive asks EquipToRuneUpdate to flip the view once. bIsBasic records which pair
	/// is shown: true for the basic button and icons, false for the rune ones.
	/// </summary>
	bool bEquipToRuneActive = false;
	bool bIsBasic = true;

	/// <summary>
	/// SelectLuckyInfo sets this public field to true when it opens the lucky info popup, and
	/// SelectCloseLuckyInfo sets it back to false when it hides the popup.
	/// </summary>
	public bool b_showLuckyInfo = false;

	/// <summary>
	/// The passive skill row prefab is loaded here because AwakenSkillListOpenBtn clones it into
	/// the skill list grid; Init then caches the transform.
	/// </summary>
	private void Awake()
	{
		tPassiveDic = Resmanager.Load("UI/Listitem/PassiveSkillList") as GameObject;
		Init();
	}

    HeroExpPotion_UseResultParameter HeroExpPotion_UesResult;
	/// <summary>
	/// Each poller resets its own flag before acting, so a reply is applied once even though Update
	/// runs every frame. Most pollers do nothing when CheckNetworkError fails, but
	/// SaveTeamSquadUpdate restores the cached hero list instead.
	/// </summary>
	void Update()
	{
		SellHeroUpdate();
		DivideUpdate ();
		RandomLevelUpdate ();
		SaveTeamSquadUpdate ();
		EquipToRuneUpdate ();
		AwakeChangeUpdate ();
		AwakenChangeConfirmUpdate ();

		Costume_EnterShopReceive ();
		Hero_LockSwitchReceive ();

		// Super power-up was already checked in SuperPowerupBtn; here idx and uidx are handed to
		// the SuperPowerUP state. DestroyCharatorDetail(true) keeps LastSelectedIconUidx. Unity
		// defers Destroy to the end of the frame, so ChangeUI and RemoveAllPops below still run.
		if (bSuperPowerupBtn)
		{
			bSuperPowerupBtn = false;
			List<object> tSendMessage = new List<object>();
			tSendMessage.Add(idx);
			tSendMessage.Add(uidx);
			
			_TeamManagement.gameObject.SetActive(true);

			DestroyCharatorDetail (true);
			_TeamManagement._uiController.ChangeUI(UIState.SuperPowerUP, tSendMessage, false);
			PopupManager.instance.RemoveAllPops();
		}

		if (bFusionBtn)
		{
			bFusionBtn = false;
			// Until the CompositionHero tutorial is done, a fusion click only stores the selected
			// hero on the controller and starts that tutorial; none of the fusion checks run.
			if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.CompositionHero) == false)
			{
				_TeamManagement._uiController.CurrentSelectIdx = idx;
				_TeamManagement._uiController.CurrentSelectUIdx = uidx;
				TutorialManager.instance.StartTutorial(Tutorials.TutorialID.CompositionHero);
				return;
			}
			// CheckFusionAbleInTeam returns true when the hero sits in any team slot, and that
			// blocks fusion with a popup.
			if (CheckFusionAbleInTeam())
			{
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126));
				return;
			}
			// evolution
			if (TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == this.HeroData.idx) != null)
			{
				// Heroes with an Evolution row and heroes without one must both be at the base
				// table's maxlevel and at GetMaxEnchantStep; the two branches differ only in the
				// error message. With a maxlevel of 30, a level 29 hero stops at the first check,
				// and a level 30 hero still needs its enchant step at the maximum.
				if (this.HeroData.lv < TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).maxlevel)
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(601));
					return;
				}
				if (this.HeroData.entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(this.idx))
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(601));
					return;
				}
			}
				// normal fusion
			else
			{
				if (this.HeroData.lv < TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).maxlevel)
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(121));
					return;
				}
				if (this.HeroData.entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(this.idx))
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(121));
					return;
				}
			}
			// All checks have passed. The same idx/uidx message used for super power-up goes to
			// the Fusion state, and the last selected icon is kept.
			List<object> tSendMessage = new List<object>();
			tSendMessage.Add(idx);
			tSendMessage.Add(uidx);
			
			_TeamManagement.gameObject.SetActive(true);

			DestroyCharatorDetail (true);
			
			_TeamManagement._uiController.ChangeUI(UIState.Fusion, tSendMessage, false);
			PopupManager.instance.RemoveAllPops();
		}
	}

	Transform tThis = null;
	/// <summary>
	/// Caches the transform only the first time, so repeated calls leave tThis unchanged.
	/// </summary>
	void Init()
	{
		if (tThis == null)
		{
			tThis = transform;
		}
	}

	/// <summary>
	/// Applies a sell reply. On success, every list icon with this uidx is destroyed through the
	/// grid's WrapContentCustom and dropped from HeroIconList, the controller removes the hero, and
	/// the count label is rebuilt. The view then closes with the selection cleared. On failure the
	/// detail view stays open.
	/// </summary>
	void SellHeroUpdate()
	{
		if (bSellHero)
		{
			bSellHero = false;
			if (NetworkCS.CheckNetworkError() == true)
			{
				_TeamManagement.gameObject.SetActive(true);
				
				// Walks backwards so that removing an entry does not shift the icons not yet
				// checked.
				for (int i = (_TeamManagement.HeroIconList.Count - 1); i >= 0; --i)
				{
					if (_TeamManagement.HeroIconList[i].uidx == uidx)
					{
						_TeamManagement.ManagementGrid.GetComponent<WrapContentCustom>().DestoryChild(
							_TeamManagement.HeroIconList[i].gameObject);
						_TeamManagement.HeroIconList.Remove(_TeamManagement.HeroIconList[i]);
					}
				}
				
				_TeamManagement._uiController.RemoveHeros(uidx);
				// RemoveHeros runs first, so the label counts the remaining heroes; 48 heroes left
				// of a capacity of 50 shows "48/50".
				_TeamManagement.SquadListLabel.text = _TeamManagement._uiController.GetHeroList.heroes.Count + "/" + _TeamManagement._uiController.GetHeroList.heroMaxCapacity;
				_TeamManagement._PickState = PickState.NONE;
				DestroyCharatorDetail (false);
				PopupManager.instance.RemoveAllPops();
			}
		}
	}

	/// <summary>
	/// BackBtn is also the confirm action of the full-roster popup in DivideBtnDlg. The top bar
	/// back button's click list is cleared before SelectBackBtn is added, so SelectBackBtn is its
	/// only handler afterwards.
	/// </summary>
	public void BackBtn()
	{
		_TeamManagement._PickState = PickState.NONE;
		PopupManager.instance.RemoveAllPops();
		_TeamManagement.gameObject.SetActive(true);
		_TeamManagement.CheckSetHero();
		_TeamManagement.SortGrade2();
		
		_TeamManagement._uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_TeamManagement._uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add
			(new EventDelegate(_TeamManagement.SelectBackBtn));
		DestroyCharatorDetail (false);
	}

	/// <summary>
	/// Recomputes which of the sell, lock, fusion and D buttons show. The sell button hides if the
	/// hero is in any lobby team, is locked, or the mode is SetLeader, SetSupporter or Change.
	/// bCurrentLock is refreshed here from lockedHeromanidxList, and HeroLockBtn and
	/// Hero_LockSwitchReceive depend on it being current.
	/// </summary>
	public void CheckSellBtn()
	{
		bool bSell = false;
		// There is no early exit: any matching slot in any lobby team marks the hero as
		// unsellable.
		for (int i = 0; i < _TeamManagement._uiController.GetEnterLobby.teams.Count; i++)
		{
			for (int j = 0; j < _TeamManagement._uiController.GetEnterLobby.teams[i].herolist.Count; j++)
			{
				if (_TeamManagement._uiController.GetEnterLobby.teams[i].herolist[j].hsidx == uidx)
				{
					bSell = true;
				}
			}
		}
		if (bSell == true)
		{
			SellBtn.SetActive(false);
		}
		else
		{
			SellBtn.SetActive(true);
		}

		// A hero missing from the lock list is treated as unlocked; the toggle, bCurrentLock and
		// the label text all follow that.
		if (_TeamManagement._uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == uidx) == null)
		{
			LockBtn.GetComponent<UIToggle>().value = false;
			bCurrentLock = false;
			LockBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = SSLocalization.Format("heroInfo", 84);
		}
		else
		{
			LockBtn.GetComponent<UIToggle>().value = true;
			bCurrentLock = true;
			LockBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = SSLocalization.Format("heroInfo", 85);
		}

		if (bCurrentLock)
		{
			SellBtn.SetActive(false);
		}

		// A locked hero shows the fusion button only when an Evolution row exists for idx, so in
		// that branch the label always ends up as heroInfo 52. An unlocked hero has it hidden at
		// grade 6 or above; otherwise it shows with text 52 or 18, depending on that row.
		if (bCurrentLock)
		{
			// evolution
			if (TableManagerCS.instance.HeroFusionTable.Evolution.Find
				(row => row.heroidx == this.idx) == null)
			{
				fBtn.SetActive(false);
			}
			else
			{
				fBtn.SetActive(true);
				if (TableManagerCS.instance.HeroFusionTable.Evolution.Find
					(row => row.heroidx == this.idx) != null)
				{
					fBtn.transform.FindChild("label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 52);
				}
				else
				{
					fBtn.transform.FindChild("label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 18);
				}
			}
		}
		else
		{
			if (TableManagerCS.instance.HeroTable.GetGrade(this.idx) >= 6)
			{
				fBtn.SetActive(false);
			}
			else
			{
				fBtn.SetActive(true);
				// evolution
				if (TableManagerCS.instance.HeroFusionTable.Evolution.Find
					(row => row.heroidx == this.idx) != null)
				{
					fBtn.transform.FindChild("label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 52);
				}
				else
				{
					fBtn.transform.FindChild("label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 18);
				}
			}
		}

		if (_Mode == DetailMode.SetLeader ||
		    _Mode == DetailMode.SetSupporter ||
		    _Mode == DetailMode.Change)
		{
			SellBtn.SetActive(false);
		}

		// For grade 6, DBtn copies the sell button's activeInHierarchy. That value is also false
		// when a parent of SellBtn is inactive, not only when SetActive(false) was called above.
		if (TableManagerCS.instance.HeroTable.GetGrade(this.idx) == 6)
		{
			DBtn.SetActive(SellBtn.activeInHierarchy);
		}
	}

	/// <summary>
	/// _Mode is assigned before CheckSellBtn because CheckSellBtn reads it. Both change buttons are
	/// switched on first, and each mode then hides what it does not use and turns on one
	/// LeftText/RightText hint; no hint is switched off here.
	/// </summary>
	public void SetDetailMode(DetailMode m)
	{
		_Mode = m;
		ChangeBtnLeft.SetActive (true);
		ChangeBtnRight.SetActive (true);
		CheckSellBtn();
		switch (_Mode)
		{
		case DetailMode.Default:
		{
			// In Default mode the right button stays only while SelectedTeam indexes an existing
			// team. With 3 teams and SelectedTeam 2 it shows along with RightText[0]; with
			// SelectedTeam 3 both buttons are hidden.
			if (_TeamManagement._uiController.GetHeroList.teams.Count > _TeamManagement.SelectedTeam)
			{
				ChangeBtnLeft.SetActive (false);
				RightText [0].gameObject.SetActive (true);
			}
			else
			{
				ChangeBtnLeft.SetActive (false);
				ChangeBtnRight.SetActive (false);
			}
		}
			break;
		case DetailMode.SetLeader:
		{
			ChangeBtnLeft.SetActive (false);
			DBtn.SetActive(false);
			RightText [1].gameObject.SetActive (true);
		}
			break;
		case DetailMode.SetSupporter:
		{
			DBtn.SetActive(false);
			LeftText [0].gameObject.SetActive (true);
			RightText [1].gameObject.SetActive (true);
		}
			break;
		case DetailMode.Change:
		{
			ChangeBtnLeft.SetActive (false);
			RightText [2].gameObject.SetActive (true);
		}
			break;
		}
	}

	/// <summary>
	/// Only SetLeader and SetSupporter react. SetSupporter calls SetClear on the team manager
	/// before returning to it; SetLeader returns without changing anything.
	/// </summary>
	public void LeftBtnActive()
	{
		switch (_Mode)
		{
		case DetailMode.Default:
		{
		}
			break;
		case DetailMode.SetLeader:
		{
			_TeamManagement.gameObject.SetActive(true);

			DestroyCharatorDetail (false);
			PopupManager.instance.RemoveAllPops();
		}
			break;
		case DetailMode.SetSupporter:
		{
			_TeamManagement.SetClear();
			_TeamManagement.gameObject.SetActive(true);

			DestroyCharatorDetail (false);
			PopupManager.instance.RemoveAllPops();
		}
			break;
		case DetailMode.Change:
		{
		}
			break;
		}
	}

	/// <summary>
	/// Default puts uidx into the team with SetTeam, while SetLeader and SetSupporter call
	/// SetChangePosition with true and false respectively; Change does nothing. Every handled case
	/// clears LastSelectedIconUidx when it closes the view.
	/// </summary>
	public void RightBtnActive()
	{
		switch (_Mode)
		{
		case DetailMode.Default:
		{
			_TeamManagement.SetTeam(uidx);
			_TeamManagement.gameObject.SetActive(true);
			
			DestroyCharatorDetail (false);
			PopupManager.instance.RemoveAllPops();
		}
			break;
		case DetailMode.SetLeader:
		{
			_TeamManagement.SetChangePosition(true);
			_TeamManagement.gameObject.SetActive(true);

			DestroyCharatorDetail (false);
			PopupManager.instance.RemoveAllPops();
		}
			break;
		case DetailMode.SetSupporter:
		{

			_TeamManagement.SetChangePosition(false);
			_TeamManagement.gameObject.SetActive(true);
			
			DestroyCharatorDetail (false);
			PopupManager.instance.RemoveAllPops();
		}
			break;
		case DetailMode.Change:
		{
		}
			break;
		}
	}

	/// <summary>
	/// Builds the sell confirmation. When any equipment slot is filled, the text uses the equipment
	/// variant and the price adds each filled item's sellprice to the hero's own. A hero worth 1000
	/// with a weapon at 200 and an accessory at 50 shows 1250. A slot value of 0 means empty and is
	/// skipped.
	/// </summary>
	public void SellHero()
	{
		string SellText = string.Empty;
		int price = 0;

		if (HeroData.amr != 0 || HeroData.wpn != 0 || HeroData.asr1 != 0)
		{
			if (HeroData.wpn != 0)
				price += TableManagerCS.instance.EquipItemTable.FindAbility(HeroData.wpn).sellprice;
			if (HeroData.amr != 0)
				price += TableManagerCS.instance.EquipItemTable.FindAbility(HeroData.amr).sellprice;
			if (HeroData.asr1 != 0)
				price += TableManagerCS.instance.EquipItemTable.FindAbility(HeroData.asr1).sellprice;

			SellText = string.Format(SSLocalization.Get("Hero_Equip", 83),
			                         TableManagerCS.instance.HeroTable.GetHeroName(idx),
			                         TableManagerCS.instance.HeroTable.GetSellPrice(HeroData.idx) + price);
		}
		else
		{
			SellText = string.Format(SSLocalization.Get("heroInfo", 22),
			                         TableManagerCS.instance.HeroTable.GetHeroName(idx),
			                         TableManagerCS.instance.HeroTable.GetSellPrice(HeroData.idx));
		}


		// SellBtnDlg is the confirm callback, so nothing is sent until the player accepts.
		PopupManager.instance.MakePopup(PopupType.OKCLR, SellText, SellBtnDlg);
	}

	/// <summary>
	/// The request carries one list of hero ids, which here holds only this hero's uidx.
	/// </summary>
	void SellBtnDlg()
	{
		List<object> tSendMessage = new List<object>();
		
		List<long> hsidxList = new List<long>();
		hsidxList.Add(uidx);

		tSendMessage.Add(hsidxList);

		NetworkCS.instance.Connect(PacketType.SellHeroRequestParameter, tSendMessage, SellHeroDlg);
	}

	/// <summary>
	/// Runs as the network callback: it only stores the parsed reply and raises bSellHero for
	/// SellHeroUpdate.
	/// </summary>
	void SellHeroDlg(ref string p)
	{
		SellHeroResult = JsonConvert.DeserializeObject<SellHeroResultParameter>(p);
		bSellHero = true;
	}

	/// <summary>
	/// Hands idx, uidx and the whole lobby reply to the EquipEX state. bDetailEntryEquip is marked
	/// on the controller before the switch, and the selection is kept.
	/// </summary>
	public void EquipBtn()
	{
		List<object> tSendMessage = new List<object>();
		tSendMessage.Add(idx);
		tSendMessage.Add(uidx);
		tSendMessage.Add(_TeamManagement._uiController.GetEnterLobby);

		_TeamManagement._uiController.bDetailEntryEquip = true;
		_TeamManagement.gameObject.SetActive(true);

		DestroyCharatorDetail (true);
		
		_TeamManagement._uiController.ChangeUI(UIState.EquipEX, tSendMessage, false);

		PopupManager.instance.RemoveAllPops();
	}

	/// <summary>
	/// The EnchatingHero tutorial takes precedence: until it is done, the click stores the
	/// selection, sets EnchatIdx and starts the tutorial instead. Otherwise CheckPowerUPAbleCount
	/// must be above zero to open the PowerUP state.
	/// </summary>
	public void PowerupBtn()
	{
		if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.EnchatingHero) == false)
		{
			_TeamManagement._uiController.CurrentSelectIdx = idx;
			_TeamManagement._uiController.CurrentSelectUIdx = uidx;
            TutorialManager.instance.EnchatIdx = idx;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.EnchatingHero);
            return;
		}
		if (CheckPowerUPAbleCount() <= 0)
		{
			PopupManager.instance.MakePopup(PopupType.OK, 
			                                SSLocalization.Get("heroInfo", 42));
			return;
		}
		List<object> tSendMessage = new List<object>();
		tSendMessage.Add(idx);
		tSendMessage.Add(uidx);
		
		_TeamManagement.gameObject.SetActive(true);

		DestroyCharatorDetail (true);
		
		_TeamManagement._uiController.ChangeUI(UIState.PowerUP, tSendMessage, false);
		PopupManager.instance.RemoveAllPops();
	}

	/// <summary>
	/// Requires the hero to be at its base maxlevel and at least one material counted by
	/// CheckSuperPowerUPAbleCount. The screen change itself happens in Update.
	/// </summary>
	public void SuperPowerupBtn()
	{
		if (HeroData.lv < TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).maxlevel)
		{
			string err = SSLocalization.Format("heroInfo", 55);
			PopupManager.instance.MakePopup(PopupType.OK, err);
			return;
		}
		
		if (CheckSuperPowerUPAbleCount() <= 0)
		{
			PopupManager.instance.MakePopup(PopupType.OK, 
			                                SSLocalization.Get("heroInfo", 56));
			return;
		}

		bSuperPowerupBtn = true;
	}

	/// <summary>
	/// Only opens the EXP potion popup; nothing on this component changes.
	/// </summary>
	public void EXPPotionBtn()
	{
        Transform t = PopupManager.instance.MakeEXPPotionPopup().transform;
	}

	/// <summary>
	/// No checks run here; Update runs the tutorial, team and level checks on the next frame.
	/// </summary>
	public void FusionBtn()
	{
		bFusionBtn = true;
	}

	/// <summary>
	/// Redraws the whole view for _data and stores it in HeroData. Each stat label shows a base
	/// value and an added value, tinted by the sign of the summed month, guild, team, grade,
	/// equipment and costume bonuses. The method returns early when it starts an awakening
	/// tutorial, which leaves the arena button, synastry button, rune slots and costume icon as
	/// they were. It runs again after random level-up and after an awakened skill change.
	/// </summary>
	public void SetDetailHero(HeroCompanion _data)
	{
		HeroData = _data;

		CombatUnitAbilities BaseAbilitys = new CombatUnitAbilities();
		CombatUnitAbilities ModAbilitys = new CombatUnitAbilities();

		bool bCurHeroInTeam = false;
		// The hero counts as in the current team only if uidx is in one of slots 0 to 4 of the
		// selected team and idx equals some list_CurTeamHeroBases uidx. The slot list must
		// therefore hold at least five entries.
		for (int i = 0; i < 5; i++)
		{
			if (uidx == _TeamManagement._uiController.GetHeroList.teams[_TeamManagement.SelectedTeam].herolist[i].hsidx)
			{
				for (int j = 0; j < _TeamManagement.list_CurTeamHeroBases.Count; j++)
				{
					if (idx == _TeamManagement.list_CurTeamHeroBases[j].uidx)
					{
						bCurHeroInTeam = true;
					}
				}
			}
		}

		bool bSkillTest = false;
		// The month badge starts hidden. A match of HeroData.idx in heroIdList shows it and
		// enables the month bonuses; a null list leaves both off.
		EventHeroMonth.SetActive(false);
		if (_TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for (int i = 0; i < _TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if (HeroData.idx == _TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					bSkillTest = true;
					EventHeroMonth.SetActive(true);
					break;
				}
			}
		}

		// These empty objects are kept when the hero is not a month hero or when the server left
		// modInfo or cua null, so the sums below can read their fields without null checks.
		CombatUnitAbilityMods Monthmod = new CombatUnitAbilityMods();
		CombatUnitAbilities Monthcua = new CombatUnitAbilities();
		if (bSkillTest)
		{
			if (_TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
			{
				Monthmod = _TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
			}
			if (_TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
			{
				Monthcua = _TeamManagement._uiController.GetEnterLobby.monthOfHeroInfo.cua;
			}
		}

		// 길드 버프 관련 (버프 활성화 체크)
		CombatUnitAbilities GuildBuffCUA = new CombatUnitAbilities();
		CombatUnitAbilityMods GuildBuffMod = new CombatUnitAbilityMods();

		// Each activated guild buff adds its processor's cua and mod only when IsMatch accepts
		// this hero's combat role type. A buff row with no processor adds nothing.
		HeroCombatRoleType heroCombatRoleType = TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).HEROTYPE;
		GuildBuffProcessor processor = null;
		// 슬롯인덱스 6이 팀에 없을수도(미모브) 있으므로.
		int slotIdx = 6;
		// The lookup uses the lobby's usingTeamIdx team, not SelectedTeam. A found slotidx is
		// converted to zero-based, so slot 1 becomes 0; otherwise the default of 6 is passed on.
		var teamNode = _TeamManagement._uiController.GetEnterLobby.teams[_TeamManagement._uiController.GetEnterLobby.usingTeamIdx].herolist.Find(row => row.hsidx == HeroData.manidx);
		if (teamNode != null)
		{
			slotIdx = teamNode.slotidx - 1;
		}
		foreach (var item in _TeamManagement._uiController.GetEnterLobby.activatedguildbuffList)
		{
			processor = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(item.buffidx, item.bufflv).processor;
			if (processor != null && processor.IsMatch(heroCombatRoleType))
			{
				if (processor.cua != null)
					GuildBuffCUA.Add(processor.cua);
				if (processor.mod != null)
					GuildBuffMod.Add(processor.mod);
			}
		}

		CombatUnitAbilities tEquipsAbility = new CombatUnitAbilities();
		SupportPassiveBuff TempBuff = new SupportPassiveBuff();
		CombatUnitAbilities tCostumeAbility = new CombatUnitAbilities();

		// These sums only decide the tint of each stat label. Rate and flat values are added
		// together, so only the sign of the total matters. A month atkPWRate of 0.1 and a guild
		// atkPW of -20 sum to -19.9, so attack is drawn with the negative tag.
		float AtkPowerDif = Monthmod.atkPWRate + Monthcua.atkPW + GuildBuffMod.atkPWRate + GuildBuffCUA.atkPW;
		float DefPowerDif = Monthmod.defPWRate + Monthcua.defPW + GuildBuffMod.defPWRate + GuildBuffCUA.defPW;
		float MaxHpDif = Monthmod.maxHPRate + Monthcua.maxHp + GuildBuffMod.maxHPRate + GuildBuffCUA.maxHp;
		int AtkSpeedDif = Monthcua.atkSPD + GuildBuffCUA.atkSPD;
		int MovSpeedDif = Monthcua.movSPD + GuildBuffCUA.movSPD;
		int CriChanceDif = Monthcua.criC + GuildBuffCUA.criC;

		if (bCurHeroInTeam)
		{
			// The team buff is copied from cCurHeroBuffInfo only when its ApplyType is 0;
			// otherwise the empty TempTeamBuff is summed and passed. The grade buff
			// cCurGradeBuffInfo is always added.
			TeamBuffInfo TempTeamBuff = new TeamBuffInfo();
			// Apply type = None
			if (_TeamManagement.cCurHeroBuffInfo.ApplyType == 0)
			{
				TableManagerCS.instance.TeamBuffTable.CopyFrom(TempTeamBuff, _TeamManagement.cCurHeroBuffInfo);
			}
			AtkPowerDif += TempTeamBuff.IncRateAtkPow + TempTeamBuff.AddAtkPow
				+ _TeamManagement.cCurGradeBuffInfo.IncRateAtkPow + _TeamManagement.cCurGradeBuffInfo.AddAtkPow;
			DefPowerDif += TempTeamBuff.IncRateDefPow + TempTeamBuff.AddDefPow
				+ _TeamManagement.cCurGradeBuffInfo.IncRateDefPow + _TeamManagement.cCurGradeBuffInfo.AddDefPow;
			MaxHpDif += TempTeamBuff.IncRateMaxHP + TempTeamBuff.AddMaxLife
				+ _TeamManagement.cCurGradeBuffInfo.IncRateMaxHP + _TeamManagement.cCurGradeBuffInfo.AddMaxLife;
			AtkSpeedDif += TempTeamBuff.AddAtkSpd + _TeamManagement.cCurGradeBuffInfo.AddAtkSpd;
			MovSpeedDif += TempTeamBuff.AddMovSpd + _TeamManagement.cCurGradeBuffInfo.AddMovSpd;
			CriChanceDif += TempTeamBuff.AddCriChance + _TeamManagement.cCurGradeBuffInfo.AddCriChance;

			// idx, total status, add status(result), Team(1), Grade(1), Month, Guild, result, costume
			TableManagerCS.instance.HeroTable.GetAbilityEx(
				HeroData,
				BaseAbilitys,
				ModAbilitys,
				TempTeamBuff,
				_TeamManagement.cCurGradeBuffInfo,
				Monthmod,
				Monthcua,
				GuildBuffCUA,
				GuildBuffMod,
				tEquipsAbility,
				TableManagerCS.instance.EquipItemTable,
				TableManagerCS.instance.SetItemTable,
				_TeamManagement._uiController.GetEnterLobby.runes,
				tCostumeAbility,
                TempBuff,
				_TeamManagement._uiController.GetEnterLobby.costumeList,
				null,
				null,
				null,
				null, slotIdx);
			// BaseAbilitys, ModAbilitys and tEquipsAbility start empty and are read after
			// GetAbilityEx, so that call is where their values come from. The buffs actually used
			// are then stored on the controller, which outlives this object.
			_TeamManagement._uiController.CharacterDetailsToHeroTeamBuff = TempTeamBuff;
			_TeamManagement._uiController.CharacterDetailsToGradeTeamBuff = _TeamManagement.cCurGradeBuffInfo;
		}
		else
		{
			// Outside the current team, both buffs are new objects with uidx -1, and those go to
			// GetAbilityEx and to the controller.
			TeamBuffInfo TempTeamBuff = new TeamBuffInfo();
			TempTeamBuff.uidx = -1;
			RoleTypeBuffInfo TempRoleTypeBuff = new RoleTypeBuffInfo();
			TempRoleTypeBuff.uidx = -1;
			
			TableManagerCS.instance.HeroTable.GetAbilityEx(
				HeroData,
				BaseAbilitys,
				ModAbilitys,
				TempTeamBuff,
				TempRoleTypeBuff,
				Monthmod,
				Monthcua,
				GuildBuffCUA,
				GuildBuffMod,
				tEquipsAbility,
				TableManagerCS.instance.EquipItemTable,
				TableManagerCS.instance.SetItemTable,
				_TeamManagement._uiController.GetEnterLobby.runes,
				tCostumeAbility,
                TempBuff,
				_TeamManagement._uiController.GetEnterLobby.costumeList,
				null,
				null,
				null,
				null, slotIdx);
			_TeamManagement._uiController.CharacterDetailsToHeroTeamBuff = TempTeamBuff;
			_TeamManagement._uiController.CharacterDetailsToGradeTeamBuff = TempRoleTypeBuff;
		}

		// cosutme add
		CostumeStatDesc TempCostume = TableManagerCS.instance.HeroTable.GetCostumeAbility(HeroData, _TeamManagement._uiController.GetEnterLobby.costumeList);
		AtkPowerDif += tEquipsAbility.atkPW + TempCostume.atkRate;
		DefPowerDif += tEquipsAbility.defPW + TempCostume.defRate;
		MaxHpDif += tEquipsAbility.maxHp + TempCostume.hpRate;
		AtkSpeedDif += tEquipsAbility.atkSPD + TempCostume.atkSPD;
		MovSpeedDif += tEquipsAbility.movSPD + TempCostume.movSPD;
		CriChanceDif += tEquipsAbility.criC;


		HeroName.text = TableManagerCS.instance.HeroTable.GetHeroName(HeroData.idx);
		HeroLevel.text = SSLocalization.Format("heroInfo", 83, HeroData.lv);

		// Hidden at max level; nothing here shows it again for lower levels.
		if (HeroData.lv >= TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).maxlevel)
		{
			RandomLevelBtn.SetActive(false);
		}
		
		int curlevelup = 0;
		// GetNeedExp writes the required exp into curlevelup. On success the gauge is exp divided
		// by that value, so 450 of 1000 gives 0.45 and the label "45%". On failure the gauge is
		// full. A requirement of 0 shows the heroInfo 4 text, so no percentage is computed from a
		// zero divisor.
		if (TableManagerCS.instance.HeroTable.GetNeedExp(this.HeroData.idx, this.HeroData.lv, out curlevelup))
		{
			HeroExpGauge.value = ((float)HeroData.exp / (float)curlevelup);
		}
		else
		{
			HeroExpGauge.value = 1;
		}
		Debug.Log("needexp : " + curlevelup);

		if (curlevelup == 0)
		{
			HeroExpValue.text = SSLocalization.Format("heroInfo", 4);
		}
		else
			HeroExpValue.text = (int)((float)(float)HeroData.exp / (float)curlevelup * 100) + "%";

		PowerLevel.text = String.Format(SSLocalization.Get("heroInfo", 2), 
		                                _data.entStep);

		// The same three-way pattern repeats for all six stats. A positive sum wraps the base
		// value in one NGUI color tag closed by [-], a negative sum uses another tag, and zero
		// leaves it plain. The added value always follows as "(+n)".
		if (AtkPowerDif > 0)
		{
			Attack.text = "[A0FF30]" + BaseAbilitys.atkPW + "[-]" + "(+" + ModAbilitys.atkPW + ")";
		}
		else if (AtkPowerDif < 0)
		{
			Attack.text = "[BF1915]" + BaseAbilitys.atkPW + "[-]" + "(+" + ModAbilitys.atkPW + ")";
		}
		else
		{
			Attack.text = BaseAbilitys.atkPW + "(+" + ModAbilitys.atkPW + ")";
		}

		if (DefPowerDif > 0)
		{
			Defence.text = "[A0FF30]" + BaseAbilitys.defPW + "[-]" + "(+" + ModAbilitys.defPW + ")";
		}
		else if (DefPowerDif < 0)
		{
			Defence.text = "[BF1915]" + BaseAbilitys.defPW + "[-]" + "(+" + ModAbilitys.defPW + ")";
		}
		else
		{
			Defence.text = BaseAbilitys.defPW + "(+" + ModAbilitys.defPW + ")";
		}

		if (MaxHpDif > 0)
		{
			HP.text = "[A0FF30]" + BaseAbilitys.maxHp + "[-]" + "(+" + ModAbilitys.maxHp + ")";
		}
		else if (MaxHpDif < 0)
		{
			HP.text = "[BF1915]" + BaseAbilitys.maxHp + "[-]" + "(+" + ModAbilitys.maxHp + ")";
		}
		else
		{
			HP.text = BaseAbilitys.maxHp + "(+" + ModAbilitys.maxHp + ")";
        }

		if (AtkSpeedDif > 0)
		{
			AttackSpeed.text = "[A0FF30]" + BaseAbilitys.atkSPD + "[-]" + "(+" + ModAbilitys.atkSPD + ")";
		}
		else if (AtkSpeedDif < 0)
		{
			AttackSpeed.text = "[BF1915]" + BaseAbilitys.atkSPD + "[-]" + "(+" + ModAbilitys.atkSPD + ")";
		}
		else
		{
			AttackSpeed.text = BaseAbilitys.atkSPD + "(+" + ModAbilitys.atkSPD + ")";
		}

		if (MovSpeedDif > 0)
		{
			MoveSpeed.text = "[A0FF30]" + BaseAbilitys.movSPD + "[-]" + "(+" + ModAbilitys.movSPD + ")";
		}
		else if (MovSpeedDif < 0)
		{
			MoveSpeed.text = "[BF1915]" + BaseAbilitys.movSPD + "[-]" + "(+" + ModAbilitys.movSPD + ")";
		}
		else
		{
			MoveSpeed.text = BaseAbilitys.movSPD + "(+" + ModAbilitys.movSPD + ")";
		}

		if (CriChanceDif > 0)
		{
			CriChance.text = "[A0FF30]" + BaseAbilitys.criC + "[-]" + "(+" + ModAbilitys.criC + ")%";
		}
		else if (CriChanceDif < 0)
		{
			CriChance.text = "[BF1915]" + BaseAbilitys.criC + "[-]" + "(+" + ModAbilitys.criC + ")%";
		}
		else
		{
			CriChance.text = BaseAbilitys.criC + "(+" + ModAbilitys.criC + ")%";
		}

		// All stars are hidden, then the one at grade minus one is shown, so grade 1 lights
		// Stars[0]. Stars needs an entry for the highest grade in use.
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars [i].gameObject.SetActive (false);
		}

		Stars [TableManagerCS.instance.HeroTable.GetGrade (idx) - 1].gameObject.SetActive (true);

		// DBtn stays only for grade 6 heroes in Default mode.
		if (TableManagerCS.instance.HeroTable.GetGrade(idx) != 6)
		{
			DBtn.SetActive(false);
		}
		else if (_Mode != DetailMode.Default)
		{
			DBtn.SetActive(false);
		}

		// Items[0] is the weapon, [1] the armor and [2] the accessory; an id of 0 shows the empty
		// icon for that slot type.
		if (_data.wpn != 0)
		{
			Items[0].SetIconLabel(_data.wpn, 0f);
		}
		else
		{
			Items[0].SetIconLabel(ItemIconType.Weapon);
		}

		if (_data.amr != 0)
		{
			Items [1].SetIconLabel (_data.amr, 0f);
		}
		else
		{
			Items [1].SetIconLabel (ItemIconType.Armor);
		}

		if (_data.asr1 != 0)
		{
			Items [2].SetIconLabel (_data.asr1, 0f);
		}
		else
		{
			Items [2].SetIconLabel (ItemIconType.Acc);
		}

		// The skill icon prefab is cloned once per shown skill. Every icon loads its image from
		// Asset_Datas[80], using the index taken from the skill tables.
		GameObject skill = Resmanager.Load("UI/Icon/IconSkill") as GameObject;



		// Grades above 6 use the awakened layout: primary, secondary and support passive go to
		// IconArray 3, 4 and 5. The awakened passive goes to IconArray 6, but only if
		// SkillThirdTable.Find succeeds for PassiveSkillID. Lower grades use IconArray 0, 1 and 2.
		// A skill id of 0 means no icon.
		if (TableManagerCS.instance.HeroTable.GetGrade(HeroData.idx) > 6)
		{
			NormalSkill.SetActive(false);
			AwakenSkill.SetActive(true);

			if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary != 0)
			{
				GameObject skill1 = Instantiate(skill) as GameObject;
				skill1.transform.parent = IconArray[3].transform;
				skill1.transform.localScale = new Vector3(1f, 1f, 1f);
				skill1.transform.localPosition = new Vector3(0, 0, 0);
				SkillDesc descS = null;
				SkillOptionDesc optS = null;
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary, out descS, out optS);
				skill1.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], optS.g_index);
			}

			if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillsecondary != 0)
			{
				GameObject skill1 = Instantiate(skill) as GameObject;
				skill1.transform.parent = IconArray[4].transform;
				skill1.transform.localScale = new Vector3(1f, 1f, 1f);
				skill1.transform.localPosition = new Vector3(0, 0, 0);
				SkillDesc descS = null;
				SkillOptionDesc optS = null;
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillsecondary, out descS, out optS);
				skill1.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], optS.g_index);
			}

			GameObject PassiveSkill = Instantiate(skill) as GameObject;
			PassiveSkill.transform.parent = IconArray [5].transform;
			
			PassiveSkill.transform.localScale = new Vector3(1f, 1f, 1f);
			PassiveSkill.transform.localPosition = new Vector3(0, 0, 0);
			PassiveSkill.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(idx).bufficon);
			SkillThirdDesc desc = null;
			SkillThirdExplainDesc opt = null;
			if (TableManagerCS.instance.SkillThirdTable.Find(HeroData.PassiveSkillID, out desc, out opt))
			{
				GameObject PassiveSkillAwaken = Instantiate(skill) as GameObject;
				PassiveSkillAwaken.transform.parent = IconArray [6].transform;
	
				PassiveSkillAwaken.transform.localScale = new Vector3(1f, 1f, 1f);
				PassiveSkillAwaken.transform.localPosition = new Vector3(0, 0, 0);
				PassiveSkillAwaken.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], desc.g_idx);
			}
		}
		else
		{
			if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary != 0)
			{
				GameObject skill1 = Instantiate(skill) as GameObject;
				skill1.transform.parent = IconArray [0].transform;
				
				skill1.transform.localScale = new Vector3(1f, 1f, 1f);
				skill1.transform.localPosition = new Vector3(0, 0, 0);
				SkillDesc descP = null;
				SkillOptionDesc optP = null;
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary, out descP, out optP);
				skill1.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], optP.g_index);
			}
			
			if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillsecondary != 0)
			{
				GameObject skill2 = Instantiate(skill) as GameObject;
				skill2.transform.parent = IconArray [1].transform;
				
				skill2.transform.localScale = new Vector3(1f, 1f, 1f);
				skill2.transform.localPosition = new Vector3(0, 0, 0);
				SkillDesc descS = null;
				SkillOptionDesc optS = null;
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillsecondary, out descS, out optS);
				skill2.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], optS.g_index);
			}

			GameObject PassiveSkill = Instantiate(skill) as GameObject;
			PassiveSkill.transform.parent = IconArray [2].transform;

			PassiveSkill.transform.localScale = new Vector3(1f, 1f, 1f);
			PassiveSkill.transform.localPosition = new Vector3(0, 0, 0);
			PassiveSkill.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(idx).bufficon);
		}

		// MakePixelPerfect resizes each sprite to the native size of the sprite name just
		// assigned.
		TypeIcon.spriteName = TableManagerCS.instance.FindIconType(HeroData.idx);
		TypeLabel.text = TableManagerCS.instance.FindIconTypeStr(HeroData.idx);
		TypeIcon.MakePixelPerfect();
		
		ModeIcon.spriteName = TableManagerCS.instance.FindIconMode(HeroData.idx);
		ModeLabel.text = TableManagerCS.instance.FindIconModeStr(HeroData.idx);
		ModeIcon.MakePixelPerfect();

		List<HeroCompanion> tHeroData = new List<HeroCompanion> ();
		tHeroData.Add (HeroData);
		tHeroData.Add (HeroData);

		string passiveSkillAwakenStr = String.Format(
			SSLocalization.Get("heroInfo", 44),
			TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(idx).explain);

		// Once entStep reaches the normal enchant maximum, the enchant button hides. SpBtn appears
		// while the super enchant maximum is still higher. SevenStarBtn appears at exactly that
		// maximum if IsAwaken finds an awakening rule, and may start the Awakening_1 tutorial and
		// return. With maxima of 5 and 10, entStep 5 shows SpBtn and entStep 10 shows
		// SevenStarBtn.
		if (_data.entStep >= TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroData.idx))
		{
			cBtn.SetActive(false);
			if (SpBtn != null &&
			     TableManagerCS.instance.HeroTable.GetMaxSuperEnchantStep(HeroData.idx) > HeroData.entStep)
			{
				SpBtn.SetActive(true);
			}
			if (SevenStarBtn != null &&
				TableManagerCS.instance.HeroTable.GetMaxSuperEnchantStep(HeroData.idx) == HeroData.entStep &&
				IsAwaken(HeroData.idx))
			{
				SevenStarBtn.SetActive(true);
				if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Awakening_1) == false)
				{
					TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Awakening_1);
					return;
				}
			}
		}

		// Grade 7 turns on the awaken effect. For grades up to 6, the super effect and sprite
		// "p_level_s" show when entStep is beyond the normal maximum, and the plain "p_level"
		// panel shows otherwise. Grades above 7 change neither.
		if (TableManagerCS.instance.HeroTable.GetGrade(_data.idx) == 7)
		{
			AwakenEffect.SetActive(true);
		}
		else if (TableManagerCS.instance.HeroTable.GetGrade(_data.idx) <= 6)
		{
			if (_data.entStep > TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroData.idx))
			{
				SuperEffect.SetActive(true);
				PowerPanel.GetComponent<UISprite>().spriteName = "p_level_s";
				PowerPanel.GetComponent<UISprite>().MakePixelPerfect();
			}
			else
			{
				SuperEffect.SetActive(false);
				PowerPanel.GetComponent<UISprite>().spriteName = "p_level";
				PowerPanel.GetComponent<UISprite>().MakePixelPerfect();
			}
		}

		ArenaBtn.SetActive(false);

        // 각성 튜토리얼
		if (TableManagerCS.instance.HeroTable.GetGrade(_data.idx) > 6)
		{
			// Heroes above grade 6 get ScBtn. Starting the Awakening_2 tutorial returns before the
			// synastry, rune and costume setup below.
			ScBtn.SetActive(true);
			if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Awakening_2) == false)
			{
				TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Awakening_2);
				return;
			}
		}

		// A hero without a soul effect row has the synastry button hidden. Otherwise seidx is
		// stored in SynastryType for SelectSynastryBtn, and both the UISprite and the UIButton
		// normalSprite get the icon name, because UIButton puts normalSprite back when it returns
		// to its normal state.
		var tSE = TableManagerCS.instance.SoulEffectTable.herolist.Find(row => row.heroidx == this.idx);
		if (tSE == null)
		{
			SynastryBtn.SetActive(false);
		}
		else
		{
			SynastryType = tSE.seidx;
			var tSE2 = TableManagerCS.instance.SoulEffectTable.infolist.Find(row => row.seidx == this.SynastryType);

			SynastryBtn.GetComponent<UISprite>().spriteName = tSE2.g_index;
			SynastryBtn.GetComponent<UIButton>().normalSprite = tSE2.g_index;

			SynastryBtn.transform.FindChild("Label").GetComponent<UILabel>().text = tSE2.name;
			
			SynastryBtn.SetActive(true);
		}
		GetEquipRuneSlot ();

		CostumeIcon.SetActive (IsCostume (HeroData.idx));
	}

	/// <summary>
	/// Returns true when any awakening rule names this hero. The scan has no early exit, and an
	/// empty rule list gives false.
	/// </summary>
	bool IsAwaken(int idx)
	{
		bool Result = false;
		var rules = TableManagerCS.instance.AwakeningTable.rules;
		for (int i = 0; i < rules.Count; i++)
		{
			if (rules[i].heroidx == idx)
			{
				Result = true;
			}
		}
		return Result;
		
	}

	/// <summary>
	/// Small popups are removed before the skill change popup, AwakenSkillPops[0], opens.
	/// </summary>
	public void SkillChangeBtn()
	{
		// popup open
		PopupManager.instance.RemoveSmallPops ();
		AwakenSkillPops [0].SetActive (true);
	}

	public void SkillChangeCloseBtn()
	{
		AwakenSkillPops [0].SetActive (false);
	}

	/// <summary>
	/// The list is built only while the grid has no children, so later openings reuse the rows; the
	/// scroll view position is reset on every opening. Each row's info text is the
	/// SkillThirdTable.explain entry whose uidx matches the skill's uidx.
	/// </summary>
	public void AwakenSkillListOpenBtn()
	{
		AwakenSkillPops [2].SetActive (true);
		AwakenSkillPops[2].transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();

		if (AwakenSkillPops [2].transform.FindChild ("Scroll View/Grid").childCount <= 0)
		{
			GameObject obj = null;
			for (int i = 0; i < TableManagerCS.instance.SkillThirdTable.skillList.Count; i++)
			{
				obj = NGUITools.AddChild (AwakenSkillPops [2].transform.FindChild ("Scroll View/Grid").gameObject, tPassiveDic);
				obj.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], TableManagerCS.instance.SkillThirdTable.skillList[i].g_idx);
				obj.transform.FindChild ("skill_name").GetComponent<UILabel> ().text = TableManagerCS.instance.SkillThirdTable.skillList[i].explain;
				obj.transform.FindChild ("skill_info").GetComponent<UILabel> ().text = TableManagerCS.instance.SkillThirdTable.explain.Find (row => row.uidx == TableManagerCS.instance.SkillThirdTable.skillList [i].uidx).explain;
			}
		}
	}

	public void AwakenSkillListCloseBtn()
	{
		AwakenSkillPops [2].SetActive (false);
	}

	public void ArenaBtnDlg()
	{
		
	}
	
	/// <summary>
	/// Sends the 1-based team number (SelectedTeam 0 becomes 1), every team from the cached hero
	/// list, and the auto-save flag.
	/// </summary>
	void SaveTeamSquad()
	{
        List<object> tSendMessage = new List<object>();
		tSendMessage.Add(_TeamManagement.SelectedTeam + 1);
		tSendMessage.Add(_TeamManagement._uiController.GetHeroList.teams);
        tSendMessage.Add(1); // bAutoSaveForEnterLobby
        NetworkCS.instance.Connect(PacketType.SaveTeamSquadRequestParameter, tSendMessage, SaveTeamSquadReceive);
		
	}

	/// <summary>
	/// Only raises the flag; the reply body is not parsed.
	/// </summary>
	void SaveTeamSquadReceive(ref string obj)
	{
		bSaveTeamSquadReceive = true;
	}
	
	/// <summary>
	/// Lobby teams take the cached teams before the error check. On success the hero list is
	/// snapshotted into ServerHeroList through a JSON round trip, which produces separate objects.
	/// On failure the same round trip copies ServerHeroList back over the cached list.
	/// </summary>
	void SaveTeamSquadUpdate()
	{
		if (bSaveTeamSquadReceive)
		{
			bSaveTeamSquadReceive = false;
			_TeamManagement._uiController.GetEnterLobby.teams = _TeamManagement._uiController.GetHeroList.teams;
			if (NetworkCS.CheckNetworkError() == true)
			{
				string temp = JsonConvert.SerializeObject (_TeamManagement._uiController.GetHeroList);

				_TeamManagement.ServerHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter> (temp);

				ArenaBtn.SetActive(false);
			}
			else
			{
				string temp = JsonConvert.SerializeObject (_TeamManagement.ServerHeroList);
				_TeamManagement._uiController.GetHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter> (temp);
			}
		}
	}

	/// <summary>
	/// Switches to the PvpSetting state with ChangeUI2 and keeps the last selected icon.
	/// </summary>
	void ArenaReadyDlg()
	{
		DestroyCharatorDetail (true);
		
		_TeamManagement._uiController.ChangeUI2(UIState.PvpSetting, false);
		PopupManager.instance.RemoveAllPops();
	}

	void SetDetailText(string _title, string _explain)
	{
		string tSkillText = string.Empty;

		tSkillText += "[F83C4E]" + _title + "\n";
		tSkillText += "[EEE9E0]" + _explain;
	}

	/// <summary>
	/// The tapped object's name must be a number; 1 to 5 choose the weapon, armor, accessory, sprt1
	/// or sprt2, and int.Parse throws FormatException for a non-numeric name. An empty slot (0) or
	/// any other number opens nothing; otherwise an item tooltip appears, offset from the tapped
	/// icon.
	/// </summary>
	public void ItemBtn()
	{
		int type = int.Parse(UIEventTrigger.current.name);
		string tSelectedObject = string.Empty;
		int _manidx = 0;
		if (type == 1)
		{
			_manidx = HeroData.wpn;
		}
		else if (type == 2)
		{
			_manidx = HeroData.amr;
		}
		else if (type == 3)
		{
			_manidx = HeroData.asr1;
			
		}
        else if (type == 4)
        {
            _manidx = HeroData.sprt1;

        }
        else if (type == 5)
        {
            _manidx = HeroData.sprt2;

        }

        if (_manidx == 0)
        {
            return;
        }

		PopupManager.instance.MakeSmallPopupItem (PopupType.SMALLPOP, _manidx, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0), 1f);
	}

	/// <summary>
	/// The tapped object's name selects the skill: 1 primary, 2 secondary, 3 support passive, 4
	/// awakened passive. For 1 and 2, a hero whose base row lacks that skill gets no tooltip.
	/// </summary>
	public void SkillBtn()
	{
        int type = int.Parse(UIEventTrigger.current.name);

        if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary == 0 && type == 1)
        {
            return;
        }

		if (TableManagerCS.instance.HeroTable.FindHeroBase (HeroData.idx).skillsecondary == 0 && type == 2)
		{
			return;
		}

		// Type 3 takes its text from the support passive buff and shows a blank cooldown. Type 4
		// looks up PassiveSkillID in SkillThirdTable, taking the title from the Desc row and the
		// body from its explain row.
		if (type == 3)
		{
			string explain = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff (idx).explain;
			string title = SSLocalization.Get ("heroInfo", 46);
			string cooltime = " ";

			PopupManager.instance.MakeSmallPopupSkill (PopupType.SMALLPOP, title, cooltime, explain, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0), 1f);
		}
		else if (type == 4)
		{
			ServerCommon.DataTables.SkillThirdDesc Desc = null;
			ServerCommon.DataTables.SkillThirdExplainDesc ExplainDesc = null;
			TableManagerCS.instance.SkillThirdTable.Find(HeroData.PassiveSkillID, out Desc, out ExplainDesc);

			string explain = ExplainDesc.explain;
			string title = Desc.explain;

			PopupManager.instance.MakeSmallPopupSkill (PopupType.SMALLPOP, title, " ", explain, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0), 1f);
		}
		else
		{
			SkillDesc descS = null;
			SkillOptionDesc optS = null;

            if (type == 1)
            {
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillprimary, out descS, out optS);
            }
			else if (type == 2)
			{
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillsecondary, out descS, out optS);
			}
				string explain = descS.explain;
				string title = descS.skillname;
				// A cooldown is shown only for the primary skill with a nonzero skillcool: 12 is
				// formatted into heroInfo 45. A skillcool of 0, or the secondary skill, leaves a
				// single space.
				string cooltime = String.Format(SSLocalization.Get("heroInfo", 45), 
				                                TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillcool);
				if (TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).skillcool == 0)
				{
					cooltime = " ";
				}
				if (type == 2)
				{
					cooltime = " ";
				}
				
				PopupManager.instance.MakeSmallPopupSkill (PopupType.SMALLPOP, title, cooltime, explain, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0), 1f);
				
		}
	}

    /// <summary>
    /// The icon's name is its slot number. A slot number above runeslots.Count shows the unlock
    /// message with the slot number and MaxHeroNormalEnchant plus that number; slot 2 with a
    /// constant of 10 would show 12. Empty slots (uidx 0) and runes whose MANIDX is 0 show nothing;
    /// otherwise the rune tooltip opens.
    /// </summary>
    public void RunePopupBtn()
    {
		GameObject go = UIEventTrigger.current.gameObject;
		IconManage tIconManage = go.GetComponent<IconManage> ();
		long midx = 0;

		if (tIconManage == null)
		{
			return;
		}
		else
		{
			midx = tIconManage.uidx;
		}

		if (HeroData.runeslots.Count < int.Parse(go.name)) 
		{
			int slotLv = int.Parse (go.name);
			string temp = SSLocalization.Format ("heroEquip", 86, slotLv, GameConstraints.MaxHeroNormalEnchant + slotLv);

			PopupManager.instance.MakePopup (PopupType.SMALLPOP, temp, null, null, UIEventTrigger.current.transform.position + new Vector3 (-0.45f, -0.09f, 0), 1f);
			return;
		}

		RuneArticle tRune = new RuneArticle ();

		if (midx == 0)
		{
			return;
		}
		else
		{
			tRune = _TeamManagement._uiController.GetEnterLobby.runes.Find (row => row.MANIDX == midx);
		}

		if (tRune.MANIDX == 0)
		{
			return;
		}

		PopupManager.instance.MakeSmallPopupRune (PopupType.SMALLPOP, tRune, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0), 1f);


	}

	public void CloseToolTip()
	{
	}

	/// <summary>
	/// Counts heroes usable as fusion material. It keeps every other hero that is at least at this
	/// hero's base maxlevel and at its own maximum enchant step, then removes any hero placed in a
	/// team slot. Remove with a null Find result removes nothing, so team heroes already gone from
	/// the list cause no change. The candidate list is also written to the debug log.
	/// </summary>
	private int CheckFusionAbleCount()
	{
		List<HeroCompanion> Temp = new List<HeroCompanion>();
		Numeric64 tempNumeric = new Numeric64();
		foreach (var item in _TeamManagement._uiController.GetHeroList.heroes)
		{
			Temp.Add (item);
		}
		UnityEngine.Debug.Log (JsonConvert.SerializeObject (Temp));
		Temp.Remove(Temp.Find(row => row.manidx == uidx));
		for (int i=Temp.Count - 1; i >= 0; i--)
		{
			if (Temp[i].lv < TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).maxlevel)
			{
				Temp.Remove(Temp[i]);
			}
		}
		for (int i=Temp.Count - 1; i >= 0; i--)
		{
			if (Temp[i].entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(Temp[i].idx))
			{
				Temp.Remove(Temp[i]);
			}
		}
		
		
		for (int i = 0; i < _TeamManagement._uiController.GetHeroList.teams.Count; i++)
		{
			for (int j = 0; j < _TeamManagement._uiController.GetHeroList.teams[i].herolist.Count; j++)
			{
				if (_TeamManagement._uiController.GetHeroList.teams[i].herolist[j].hsidx != 0)
				{
					for (int k = 0; k < _TeamManagement._uiController.GetHeroList.heroes.Count; k++)
					{
						if (_TeamManagement._uiController.GetHeroList.heroes[k].manidx == _TeamManagement._uiController.GetHeroList.teams[i].herolist[j].hsidx)
						{
							Temp.Remove (Temp.Find(row => row.manidx == _TeamManagement._uiController.GetHeroList.heroes[k].manidx));
						}
					}
				}
			}
		}
		return Temp.Count;
	}

	/// <summary>
	/// Counts icons whose hero has no SuperEnchant row and whose _State is not None, then returns
	/// the hero total minus that count. 20 heroes with 4 such icons give 16; PowerupBtn refuses at
	/// 0 or below.
	/// </summary>
	private int CheckPowerUPAbleCount()
	{
		List<long> tempList = new List<long>();
		int count = 0;
		foreach (var item in _TeamManagement.HeroIconList)
		{
			if (TableManagerCS.instance.HeroFusionTable.SuperEnchant.Find
				(row => row.heroidx == item.idx) == null &&
			    item._State != IconState.None)
			{
				count ++;
			}
		}
		
		return _TeamManagement._uiController.GetHeroList.heroes.Count - count;
	}

	/// <summary>
	/// Counts other heroes (icon uidx differs) that are either the same hero idx at grade 6 or
	/// more, or whose idx has a SuperEnchant row for this hero's grade. The else-if counts each
	/// icon once even if both conditions hold. SuperPowerupBtn refuses at 0.
	/// </summary>
	private int CheckSuperPowerUPAbleCount()
	{
		List<long> tempList = new List<long>();
		int count = 0;
		bool bSuperEnchantGrade = false;
		foreach (var item in _TeamManagement.HeroIconList)
		{
			if (TableManagerCS.instance.HeroTable.GetGrade(item.idx) >= 6 &&
				item.idx == idx && item.uidx != uidx)
			{
				count ++;
			}
			else if (TableManagerCS.instance.HeroFusionTable.SuperEnchant.Find
				(row => row.grade == TableManagerCS.instance.HeroTable.GetGrade(idx) && row.heroidx == item.idx) != null &&
					item.uidx != uidx)
						count ++;
		}
		return count;
	}

	/// <summary>
	/// Returns true as soon as HeroData.manidx appears in any slot of any cached team; Update
	/// blocks fusion in that case.
	/// </summary>
	bool CheckFusionAbleInTeam()
	{
		for (int i = 0; i < _TeamManagement._uiController.GetHeroList.teams.Count; i++)
		{
			for (int j = 0; j < _TeamManagement._uiController.GetHeroList.teams[i].herolist.Count; j++)
			{
				if (_TeamManagement._uiController.GetHeroList.teams[i].herolist[j].hsidx == HeroData.manidx)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the RandomLevelupSpendGem cost with the extra warning line; the request is sent only
	/// through RandomLevelBtnDlg on confirm.
	/// </summary>
	public void RandomLevelUPBtn()
	{
		string temp = string.Empty;
		temp = string.Format(SSLocalization.Get("heroInfo", 28),
		                     ServerCommon.GameConstraints.RandomLevelupSpendGem);
		temp += "\n\n " + SSLocalization.Get("heroInfo", 29);

		PopupManager.instance.MakeRandomLevelPopup(PopupType.OKCLR, temp, RandomLevelBtnDlg);
	}

	void RandomLevelBtnDlg()
	{
		// The finance controller is found under the team manager at "Camera/TopUI(Clone)" when the
		// controller has none cached, because cash is read from it. Cash below the cost offers the
		// gem store instead of sending the request.
		if (_TeamManagement._uiController._FinaceObject == null)
		{
			_TeamManagement._uiController._FinaceObject = _TeamManagement.transform.Find("Camera/TopUI(Clone)").GetComponent<UIFinaceController>();
		}
		if (_TeamManagement._uiController._FinaceObject._Finance.cash < ServerCommon.GameConstraints.RandomLevelupSpendGem)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get ("arenaReady", 13), GoStoreDiaRandomLevelDlg);
			return;
		}

		List<object> tSendMessage = new List<object>();
		tSendMessage.Add(uidx);

		NetworkCS.instance.Connect(ServerCommon.PacketType.HeroRandomLevelupRequestParameter, tSendMessage, RandomLevelDlg);
	}

	/// <summary>
	/// Opens the gem store and closes this view, keeping the selection.
	/// </summary>
	void GoStoreDiaRandomLevelDlg()
	{
		_TeamManagement._uiController._FinaceObject.GoStoreDia();
		DestroyCharatorDetail (true);
		PopupManager.instance.RemoveAllPops();
	}

	/// <summary>
	/// Network callback: stores the level-up reply and raises bRandomLevel.
	/// </summary>
	void RandomLevelDlg(ref string p)
	{
		HeroRandomLevelupResultParameter = JsonConvert.DeserializeObject<HeroRandomLevelupResultParameter>(p);
		bRandomLevel = true;
	}

	void RandomLevelUpdate()
	{
		if (bRandomLevel)
		{
			bRandomLevel = false;
			// On success the level-up is broadcast to chat, and the reply's hero replaces HeroData
			// and the matching cached entry. That entry is serialized before it is replaced, so
			// the result popup can show old against new. Lobby heroes then point at the same list,
			// the view and icons are redrawn, and a first full level adds the manidx to
			// firstFullLvHeroManidxList.
			if (NetworkCS.CheckNetworkError() == true)
			{
				NetworkCS.ChatServer.BroadCastHeroRandomLevelUp (HeroRandomLevelupResultParameter.updateHeroInfo.idx, HeroRandomLevelupResultParameter.upLv);

				HeroData = HeroRandomLevelupResultParameter.updateHeroInfo;
				string tString = string.Empty;
				for (int i = 0; i < _TeamManagement._uiController.GetHeroList.heroes.Count; i++)
				{
					if (_TeamManagement._uiController.GetHeroList.heroes[i].manidx == uidx)
					{
						tString = JsonConvert.SerializeObject(_TeamManagement._uiController.GetHeroList.heroes[i]);
						_TeamManagement._uiController.GetHeroList.heroes[i] = HeroData;
						break;
					}
				}
				PopupManager.instance.MakeRandomLevelFinishPopup(JsonConvert.DeserializeObject<HeroCompanion>(tString), HeroData, HeroRandomLevelupResultParameter.upLv);
				_TeamManagement._uiController.GetEnterLobby.heroes = _TeamManagement._uiController.GetHeroList.heroes;
				SetDetailHero(HeroData);
				
				_TeamManagement.HeroIconList.Find(row => row.uidx == uidx).SetLabel(
					HeroData.idx, HeroData.lv, HeroData.entStep, HeroData.costidx, HeroData.cosmanidx);
				_TeamManagement.GradeCheck();
				_TeamManagement.SetSquadIcon();
				_TeamManagement.SetLeaderBuff();
				if (HeroRandomLevelupResultParameter.bFirstFullLv)
				{
					Numeric64 tTempNumeric = new Numeric64 (HeroRandomLevelupResultParameter.updateHeroInfo.manidx);
					ManagerCS.instance.firstFullLvHeroManidxList.Add(tTempNumeric);
				}
				// TeamSquad entries may be null, and the icon manager array is indexed in step
				// with it. Only the slot holding uidx gets the new label.
				for (int i = 0; i < _TeamManagement.TeamSquad.Length; i++)
				{
					if (_TeamManagement.TeamSquad[i] != null && _TeamManagement.GetTeamSquadIconManager()[i].uidx == uidx)
					{
						_TeamManagement.GetTeamSquadIconManager()[i].SetLabel(
							HeroData.idx, HeroData.lv, HeroData.entStep, HeroData.costidx, HeroData.cosmanidx);
					}
				}
			}
		}
	}

	/// <summary>
	/// Equipped items are flagged for the divide popup. The discount context for hero division is
	/// registered here: DivideBtnDlg reads the discounted price, and DivideUpdate checks sync
	/// against the same category and packet type.
	/// </summary>
	public void DivideBtn()
	{
		bool tempWrongUseItems = false;
		if (HeroData.amr != 0 || HeroData.wpn != 0 || HeroData.asr1 != 0)
		{
			tempWrongUseItems = true;
		}

		ManagerCS.instance.SetDiscountEventInfo( ServerCommon.DiscountCategory.HERO, PacketType.HeroDivisionRequestParameter, false);

		PopupManager.instance.MakeDividePopup(PopupType.OKCLR, idx, uidx, tempWrongUseItems, DivideBtnDlg);
	}

	void DivideBtnDlg()
	{
		// The price is the first division rule's needGold after discount. Gold below it offers the
		// gold store. A full roster also blocks the request, because new result heroes are added:
		// 50 heroes at capacity 50 stop here, and the popup's action returns to the team list
		// through BackBtn.
		int price = ManagerCS.instance.GetDiscountPrice(TableManagerCS.instance.HeroDivisionTable.rulelist[0].needGold);

		if (_TeamManagement._uiController._FinaceObject == null)
		{
			_TeamManagement._uiController._FinaceObject = _TeamManagement.transform.Find("Camera/TopUI(Clone)").GetComponent<UIFinaceController>();
		}
		if (_TeamManagement._uiController._FinaceObject._Finance.gold < price)
		{
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), GoStoreGoldDivideDlg);
			return;
		}

		if (_TeamManagement._uiController.GetHeroList.heroes.Count >= _TeamManagement._uiController.GetHeroList.heroMaxCapacity)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19), BackBtn);
			return;
		}

		List<object> tSendMessage = new List<object>();
		tSendMessage.Add(uidx);
		
		NetworkCS.instance.Connect(PacketType.HeroDivisionRequestParameter, tSendMessage, DivideDlg);
	}

	void GoStoreGoldDivideDlg()
	{
		_TeamManagement._uiController._FinaceObject.GoStoreGold();
		DestroyCharatorDetail (true);
		PopupManager.instance.RemoveAllPops();
	}

	/// <summary>
	/// Network callback: stores the division reply and raises bDivide.
	/// </summary>
	void DivideDlg(ref string p)
	{
		HeroDivisionResultParameter = JsonConvert.DeserializeObject<HeroDivisionResultParameter>(p);
		bDivide = true;
	}

	/// <summary>
	/// If discount sync fails, the reply is dropped and the flag stays cleared. Each result hero
	/// with an unknown manidx is added; a known one has its runes unequipped, its data replaced,
	/// and its exploration and catching records removed. DivideIdx1 and DivideIdx2 read result
	/// entries 0 and 1, so the reply must hold at least two heroes.
	/// </summary>
	void DivideUpdate()
	{
		if (bDivide)
		{
			bDivide = false;

			if (NetworkCS.CheckNetworkError () == true)
			{
				if (!ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.HeroDivisionRequestParameter, HeroDivisionResultParameter.bSync, HeroDivisionResultParameter.dfInfo, null))
					return;


				for (int i = 0; i < HeroDivisionResultParameter.resultHeroList.Count; i++)
				{
					if (_TeamManagement._uiController.GetHeroList.heroes.Find(row => row.manidx ==
						HeroDivisionResultParameter.resultHeroList [i].manidx) == null)
					{
                        _TeamManagement._uiController.GetHero(HeroDivisionResultParameter.resultHeroList[i]);
					}
                    else
                    {
                        _TeamManagement._uiController.UnEquipRunes(HeroDivisionResultParameter.resultHeroList[i].manidx);
                        _TeamManagement._uiController.SetHero(HeroDivisionResultParameter.resultHeroList[i].manidx, HeroDivisionResultParameter.resultHeroList[i]);
						ManagerCS.instance.RemoveAtExplorationArmes(HeroDivisionResultParameter.resultHeroList[i].manidx);
						ManagerCS.instance.RemoveAllClientCatchingHeroData(HeroDivisionResultParameter.resultHeroList[i].manidx);

                    }
				}
				
				_TeamManagement._uiController.bDivideReserve = true;
				_TeamManagement._uiController.DivideIdx1 = HeroDivisionResultParameter.resultHeroList[0].idx;
				_TeamManagement._uiController.DivideIdx2 = HeroDivisionResultParameter.resultHeroList[1].idx;
				
				// bDestroy is set on the team manager before the view closes and the controller
				// switches to the TeamManagement state.
				_TeamManagement.bDestroy = true;
				_TeamManagement.gameObject.SetActive(true);

				DestroyCharatorDetail (false);
				_TeamManagement._uiController.ChangeUI2(UIState.TeamManagement, false);
				PopupManager.instance.RemoveAllPops();
			}
		}
	}

    /// <summary>
    /// Small popups close at once; the actual switch happens in EquipToRuneUpdate on the next
    /// frame.
    /// </summary>
    public void EquipToRuneToggle()
    {
		PopupManager.instance.RemoveSmallPops ();

        bEquipToRuneActive = true;
    }

    /// <summary>
    /// Each request flips bIsBasic. Starting from true, the first toggle shows the rune button and
    /// icons and hides the basic ones, and the next toggle restores them.
    /// </summary>
    private void EquipToRuneUpdate()
    {
        if (bEquipToRuneActive)
        {
            bEquipToRuneActive = false;

            if (bIsBasic)
            {
                bIsBasic = false;
            }
            else
            {
                bIsBasic = true;
            }

            BasicBtn.SetActive(bIsBasic);
            BasicIcon.SetActive(bIsBasic);

            RuneBtn.SetActive(!bIsBasic);
            RuneIcon.SetActive(!bIsBasic);
        }
    }
    
    /// <summary>
    /// GetComponentsInChildren(true) also returns inactive icons, one per slot. Icons past
    /// runeslots.Count get the none icon: with 2 open slots and 4 icons, icons 0 and 1 show runes
    /// and icons 2 and 3 the lock. Runes are found by primeInfo.manidx, and Find yields null when
    /// none matches; SetRuneIconInfo receives that null as is.
    /// </summary>
    private void GetEquipRuneSlot()
    {
		List<RuneSlotDesc> runeinfo = HeroData.runeslots;

        IconManage[] arr = RuneIcon.GetComponentsInChildren<IconManage>(true);
		for (int i = 0; i < arr.Length; i++)
		{
			if (i > runeinfo.Count - 1) 
			{
                //setting Lock icon
                arr[i].SetNoneRuneIcon();
				continue;
			}
			arr [i].SetRuneIconInfo (
				_TeamManagement._uiController.GetEnterLobby.runes.Find(row => row.primeInfo.manidx == runeinfo [i].equip_rune_manidx)
				, HeroData.idx);
		}
    }

	/// <summary>
	/// Closes any open item-type popup, then the small popups, then shows LuckyInfoPopup with its
	/// text and replays both position tweens from the start. Null popup entries are skipped.
	/// </summary>
	public void SelectLuckyInfo()
	{
		b_showLuckyInfo = true;

		for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
		{
			if (PopupManager.CurrentPops [i] != null)
			{
				if (PopupManager.CurrentPops [i]._PType == PopupType.MAKEITEM ||
					PopupManager.CurrentPops [i]._PType == PopupType.ITEM ||
					PopupManager.CurrentPops [i]._PType == PopupType.ITEM2 ||
					PopupManager.CurrentPops [i]._PType == PopupType.ITEMSELL ||
					PopupManager.CurrentPops [i]._PType == PopupType.MATERIALITEM ||
					PopupManager.CurrentPops [i]._PType == PopupType.HEROMATERIALITEM)
				{
					PopupManager.CurrentPops [i].PressCloseBtn ();
				}
			}
		}


		PopupManager.instance.RemoveSmallPops ();
		transform.FindChild ("LuckyInfoPopup").gameObject.SetActive (true);
		transform.FindChild ("LuckyInfoPopup/CB/Sprite/Label").GetComponent<UILabel> ().text = SSLocalization.Format ("heroInfo", 57);
		transform.FindChild ("LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition> ().ResetToBeginning ();
		transform.FindChild ("LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition> ().ResetToBeginning ();

		transform.FindChild ("LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition> ().PlayForward ();
		transform.FindChild ("LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition> ().PlayForward ();
	}

	/// <summary>
	/// Hides the lucky info popup and lowers b_showLuckyInfo.
	/// </summary>
	public void SelectCloseLuckyInfo()
	{
		b_showLuckyInfo = false;
		transform.FindChild ("LuckyInfoPopup").gameObject.SetActive (false);
	}

	/// <summary>
	/// tHeroLevel holds the grade. Below grade 6, neither toggle button shows and the basic icons
	/// move to x 10, keeping y and z. From grade 6 up, the basic button and icons show and the rune
	/// icons hide.
	/// </summary>
	public void SetRuneBtnActiveFromHeroGrade()
	{
		int tHeroLevel = TableManagerCS.instance.HeroTable.GetGrade(idx);
		Vector3 tpos = BasicIcon.transform.localPosition;
		if (tHeroLevel < 6)
		{
			BasicBtn.SetActive (false);
			RuneBtn.SetActive (false);
			BasicIcon.SetActive (true);
			BasicIcon.transform.localPosition = new Vector3 (10, tpos.y, tpos.z);
		}
		else
		{
			BasicBtn.SetActive (true);
			RuneBtn.SetActive (false);
			BasicIcon.SetActive (true);
			RuneIcon.SetActive (false);
		}
	}

	/// <summary>
	/// Hands idx and uidx to the Awaken state, keeping the last selected icon.
	/// </summary>
	public void AwakenBtn()
	{
		List<object> tSendMessage = new List<object>();
		tSendMessage.Add(idx);
		tSendMessage.Add(uidx);

		DestroyCharatorDetail (true);
		
		_TeamManagement._uiController.ChangeUI(UIState.Awaken, tSendMessage, false);
		
		PopupManager.instance.RemoveAllPops();
	}

	public void AwakenSkillChangeBtn()
	{
		// The cost is v1 of the ReImbue cost row. The confirm delegate sends the hero's manidx,
		// and AwakenSkillDlg stores the reply for AwakeChangeUpdate.
		int CostCash = TableManagerCS.instance.AwakeningTable.Imbuecost.Find (row => row.idx == (int)EAwakeningCostType.ReImbue).v1;
		string str = SSLocalization.Format("heroEquip", 91, CostCash);

		PopupManager.instance.MakePopup(PopupType.OKCLR, str, delegate() {
			List<object> tSendMessage = new List<object>();
			tSendMessage.Add (HeroData.manidx);
			
			NetworkCS.instance.Connect(PacketType.PassiveSkill_ImbueRequestParameter, tSendMessage, AwakenSkillDlg);
		}, null, default(Vector3), 3f);


	}

	void AwakenSkillDlg (ref string p)
	{
		PassiveSkill_ImbueResult = JsonConvert.DeserializeObject<PassiveSkill_ImbueResultParameter> (p);
		bPassiveSkill_ImbueResult = true;
	}

	bool bPassiveSkill_ImbueResult = false;
	PassiveSkill_ImbueResultParameter PassiveSkill_ImbueResult;

	/// <summary>
	/// Holds the passive skill id the hero had when the last re-imbue reply arrived;
	/// CancleAwakeChangeBtn sends it in its confirm request.
	/// </summary>
	int TmpPassiveSkill = 0;
	/// <summary>
	/// On success the current skill id is remembered, and the comparison popup opens with its
	/// tweens replayed. The left side shows the current PassiveSkillID and the right side the id
	/// from the reply. HeroData is not changed here; ConfirmAwakeChangeBtn writes the new id.
	/// </summary>
	void AwakeChangeUpdate()
	{
		if (bPassiveSkill_ImbueResult)
		{
			bPassiveSkill_ImbueResult = false;
			if (NetworkCS.CheckNetworkError() == true)
			{
				TmpPassiveSkill = HeroData.PassiveSkillID;
				
				
				AwakenSkillPops [1].SetActive (true);

				StartTween();
				SkillThirdDesc desc = null;
				SkillThirdExplainDesc exdesc = null;
				TableManagerCS.instance.SkillThirdTable.Find(HeroData.PassiveSkillID, out desc, out exdesc);
				
				AwakenSkillPops [1].transform.FindChild ("left").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], desc.g_idx);
				AwakenSkillPops [1].transform.FindChild ("left/skill_name").GetComponent<UILabel> ().text = desc.explain;
				AwakenSkillPops [1].transform.FindChild ("left/text").GetComponent<UILabel> ().text = exdesc.explain;
				
				TableManagerCS.instance.SkillThirdTable.Find(PassiveSkill_ImbueResult.PassiveSkillID, out desc, out exdesc);
				
				AwakenSkillPops [1].transform.FindChild ("right").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], desc.g_idx);
				AwakenSkillPops [1].transform.FindChild ("right/skill_name").GetComponent<UILabel> ().text = desc.explain;
				AwakenSkillPops [1].transform.FindChild ("right/text").GetComponent<UILabel> ().text = exdesc.explain;
			}
		}
	}


	/// <summary>
	/// Every tweener under the comparison popup restarts from its beginning, so the animation plays
	/// again for each result.
	/// </summary>
	private void StartTween ()
	{
		UITweener[] t_temper = AwakenSkillPops [1].GetComponentsInChildren<UITweener> ();
		for (int i = 0; i < t_temper.Length; i++)
		{
			t_temper [i].ResetToBeginning ();
			t_temper [i].PlayForward ();
		}
	}

	/// <summary>
	/// Sends the hero's manidx together with the remembered earlier skill id.
	/// AwakenChangeConfirmUpdate closes both popups when the reply succeeds.
	/// </summary>
	public void CancleAwakeChangeBtn()
	{
		List<object> tSendMessage = new List<object>();
		tSendMessage.Add (HeroData.manidx);
		tSendMessage.Add (TmpPassiveSkill);

		NetworkCS.instance.Connect(PacketType.PassiveSkill_ConfirmImbueRequestParameter, tSendMessage, AwakenSkillConfirmDlg);
	}

	/// <summary>
	/// No request is sent here. The new id from the imbue reply is written into the cached hero
	/// entry with the same manidx. Then the "IconSkill(Clone)" icon under IconArray[6] is reloaded
	/// from HeroData.PassiveSkillID, and the view, squad icons and popups are refreshed. Unity
	/// names instantiated copies with a "(Clone)" suffix, which is what FindChild matches.
	/// </summary>
	public void ConfirmAwakeChangeBtn()
	{
		_TeamManagement._uiController.GetHeroList.heroes.Find (row => row.manidx == HeroData.manidx).PassiveSkillID = PassiveSkill_ImbueResult.PassiveSkillID;
		SkillThirdDesc desc = null;
		SkillThirdExplainDesc exdesc = null;
		if (TableManagerCS.instance.SkillThirdTable.Find(HeroData.PassiveSkillID, out desc, out exdesc))
		{
			IconArray [6].transform.FindChild ("IconSkill(Clone)").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[80], desc.g_idx);
		}
		SetDetailHero(HeroData);
		
		_TeamManagement.SetSquadIcon ();

		AwakenSkillPops [1].SetActive (false);
		AwakenSkillPops [0].SetActive (false);
	}

	void AwakenSkillConfirmDlg (ref string p)
	{
		PassiveSkill_ConfirmImbueResult = JsonConvert.DeserializeObject<PassiveSkill_ConfirmImbueResultParameter> (p);
		bPassiveSkill_ConfirmImbueResult = true;
	}

	bool bPassiveSkill_ConfirmImbueResult = false;
	PassiveSkill_ConfirmImbueResultParameter PassiveSkill_ConfirmImbueResult;
	GameObject tPassiveDic = null;

	/// <summary>
	/// Closes the comparison and change popups once the confirm reply succeeds; on failure they
	/// stay open.
	/// </summary>
	void AwakenChangeConfirmUpdate()
	{
		if (bPassiveSkill_ConfirmImbueResult)
		{
			bPassiveSkill_ConfirmImbueResult = false;
			if (NetworkCS.CheckNetworkError() == true)
			{
				AwakenSkillPops [1].SetActive (false);
				AwakenSkillPops [0].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Returns true only when the costume list has a row for the hero's costume group with CosOpen
	/// above 0; no row gives false. The parameter idx hides the field of the same name.
	/// </summary>
	bool IsCostume(int idx)
	{
		List<ServerCommon.DataTables.SkinList> tList = TableManagerCS.instance.CostumeListTable.GetCostumeList();
		int group = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(idx);
		ServerCommon.DataTables.SkinList temp = tList.Find (row => row.group_idx == group);
		if (temp != null && temp.CosOpen > 0)
		{
			return true;
		}
		return false;
	}



	/// <summary>
	/// bCurrentLock mirrors lockedHeromanidxList and is refreshed by CheckSellBtn; HeroLockBtn asks
	/// the server for the opposite state.
	/// </summary>
	public GameObject LockBtn = null;
	public bool bCurrentLock = false;
	/// <summary>
	/// Sends uidx plus UNLOCK when the hero is currently locked and LOCK otherwise, cast to short
	/// for the request.
	/// </summary>
	public void HeroLockBtn() 
	{
		List<object> tSendMessage = new List<object>();
		tSendMessage.Add (uidx);
		if (bCurrentLock == true)
		{
			tSendMessage.Add ((short)ServerCommon.HeroLock.UNLOCK);
		}
		else
		{
			tSendMessage.Add ((short)ServerCommon.HeroLock.LOCK);
		}

		NetworkCS.instance.Connect(PacketType.Hero_LockSwitchRequestParameter, tSendMessage, Hero_LockSwitchDlg);
	}

	Hero_LockSwitchResultParameter Hero_LockSwitchResult;
	bool bHero_LockSwitchResult = false;
	void Hero_LockSwitchDlg(ref string p)
	{
		Hero_LockSwitchResult = JsonConvert.DeserializeObject<Hero_LockSwitchResultParameter> (p);
		bHero_LockSwitchResult = true;
	}

	/// <summary>
	/// A LOCK result adds the manidx to the lobby lock list; any other result removes the matching
	/// entry. CheckSellBtn must run before the icons are updated, because it recomputes
	/// bCurrentLock from that list and the icons copy the new value.
	/// </summary>
	void Hero_LockSwitchReceive()
	{
		if (bHero_LockSwitchResult)
		{
			bHero_LockSwitchResult = false;

			if (NetworkCS.CheckNetworkError() == true)
			{
				Numeric64 tempNumeric = new Numeric64 (Hero_LockSwitchResult.heromanidx);
				if (Hero_LockSwitchResult.tlock == (int)ServerCommon.HeroLock.LOCK)
				{
					_TeamManagement._uiController.GetEnterLobby.lockedHeromanidxList.Add (tempNumeric);
				}
				else
				{
					_TeamManagement._uiController.GetEnterLobby.lockedHeromanidxList.Remove (
						_TeamManagement._uiController.GetEnterLobby.lockedHeromanidxList.Find (row => row.value == Hero_LockSwitchResult.heromanidx));
                }

                CheckSellBtn();
                _TeamManagement.HeroIconList.Find(row => row.uidx == uidx).SetLock(bCurrentLock);
                for (int i = 0; i < _TeamManagement.TeamSquad.Length; i++)
				{
					if (_TeamManagement.TeamSquad[i] != null && _TeamManagement.GetTeamSquadIconManager()[i].uidx == uidx)
					{
						_TeamManagement.GetTeamSquadIconManager()[i].SetLock (bCurrentLock);
					}
				}

			}
		}
	}

	/// <summary>
	/// The shop request carries no payload.
	/// </summary>
	public void CostumeBtn()
	{
		NetworkCS.instance.Connect( ServerCommon.PacketType.Costume_EnterShopRequestParameter, null, Costume_EnterShopDlg );
	}

	ServerCommon.Costume.Costume_EnterShopResultParameter Costume_EnterShopResult;
	bool bCostume_EnterShopResult = false;
	void Costume_EnterShopDlg( ref string obj )
	{
		Costume_EnterShopResult = JsonConvert.DeserializeObject<ServerCommon.Costume.Costume_EnterShopResultParameter>( obj );
		bCostume_EnterShopResult = true;

	}

	/// <summary>
	/// The shop reply and the hero's manidx go to the controller with bCharactorDetailToCostume
	/// set, and the store timer starts. The costume popup then opens on the representative costume
	/// of the hero's group. DestroyCharatorDetail(true) keeps the LastSelectedIconUidx just
	/// written; false would reset it to 0.
	/// </summary>
	void Costume_EnterShopReceive()
	{
		if ( bCostume_EnterShopResult )
		{
			bCostume_EnterShopResult = false;
			if ( NetworkCS.CheckNetworkError() == true )
			{
				_TeamManagement._uiController.Costume_EnterShopResult = Costume_EnterShopResult;
				_TeamManagement._uiController.LastSelectedIconUidx = HeroData.manidx;

                _TeamManagement._uiController.bCharactorDetailToCostume = true;

				ManagerCS.instance.StartCostumeStoreTimer();

				GameObject go = PopupManager.instance.MakeEquipCostumePopup(null);
				int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(HeroData.idx);
				int reidx = TableManagerCS.instance.CostumeListTable.GetRepresentationCostumeIdx( groupidx );
				go.GetComponent<CostumeEquip>().SetSelectCostumeIdx( reidx, null );

				DestroyCharatorDetail(true);
			}
		}

	}

	/// <summary>
	/// While the controller's bCharactorDetailToCostume is still set, reopens the costume popup
	/// without a new request and closes this view; the flag is not cleared here.
	/// </summary>
	public void IsCostumeReEnter()
	{
		if (_TeamManagement._uiController.bCharactorDetailToCostume)
		{
			GameObject go = PopupManager.instance.MakeEquipCostumePopup(null);
			int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(HeroData.idx);
			int reidx = TableManagerCS.instance.CostumeListTable.GetRepresentationCostumeIdx( groupidx );
			go.GetComponent<CostumeEquip>().SetSelectCostumeIdx( reidx, null );

			DestroyCharatorDetail(true);
		}
	}

	/// <summary>
	/// Set from the hero's soul effect in SetDetailHero. It stays 0 when the hero has none, and the
	/// synastry button is hidden in that case.
	/// </summary>
	int SynastryType = 0;
	public void SelectSynastryBtn()
	{
		PopupManager.instance.MakeSynastryPopup(SynastryType);
	}


	/// <summary>
	/// bCache false clears the controller's LastSelectedIconUidx. Unity performs Destroy at the end
	/// of the current frame, so code after a call to this method still runs.
	/// </summary>
	void DestroyCharatorDetail(bool bCache)
	{
		if (!bCache) _TeamManagement._uiController.LastSelectedIconUidx = 0;
		Destroy (gameObject);
	} 
}
