/*
 * Runs the preparation screen for defense mode. It builds the squad icons, lists booster items
 * that cost gold or gems, shows the leader hero's attack, defense and HP with buff colouring, and
 * sends the request that starts combat. SelectedTeam picks the squad shown, and SettingItem,
 * SettingItemNumeric, ItemPrice and ItemDiaPrice are parallel lists indexed by each booster's
 * position. The network callbacks only store data and raise a flag, and Update polls those flags
 * every frame to do the UI, state and scene work. Awake must create the squad icons and cache the
 * label positions before Start's first SetSquadIcon, and btnHold blocks a second start while a
 * start request is pending.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DefenseWorld;
using ServerCommon.DataTables;
using System.Collections;
using System.Collections.Generic;
using Tutorials = ServerCommon.Tutorials;

/// <summary>
/// Slot anchors, icons, labels and buttons are assigned in the scene. TeamSquad must be at least as
/// long as TeamSquadPos, because Awake writes TeamSquad[i] for each anchor.
/// </summary>
public class DefenseUI : MonoBehaviour
{
	[HideInInspector]
	public UIController _uiController;
	/// <summary>
	/// Raised by SetCurrentTeamDlg and cleared by SetCurrentTeamUpdate on the next Update, which
	/// then applies TmpTeam.
	/// </summary>
	private bool bSetCurrentTeam = false;
	public GameObject[] TeamSquadPos;
	/// <summary>
	/// Filled in Awake with the IconLoad of each icon made under TeamSquadPos[i]; any values set in
	/// the inspector are overwritten.
	/// </summary>
	public IconLoad[] TeamSquad;
	public UILabel HelpMessage;
	/// <summary>
	/// Needs at least two entries. Init shows [0] when fewer than three supports are buyable and
	/// [1] when fewer than four.
	/// </summary>
	public List<GameObject> SupportBlock = new List<GameObject>();
	
	[HideInInspector]
	public int SelectedTeam;
	/// <summary>
	/// Team asked for by ChangeTeam but not yet confirmed. -1 means no request has been made; it
	/// also lets ChangeTeam ignore a second tap on the team it last asked for.
	/// </summary>
	private int TmpTeam = -1;
	
	public UILabel AttackText, DefenceText, HPText;
	public GameObject UseSkill, AddSkill;
	
	public GameObject Team1Btn, Team2Btn, Team3Btn;
	
	/// <summary>
	/// Index 0 shows leader attack, 1 defense and 2 max HP, taken from GetLeaderStatBySupportsEx in
	/// SetSquadIcon.
	/// </summary>
	public List<UILabel> LeaderBuffText = new List<UILabel>();
	
	/// <summary>
	/// Start-combat response stored by StartDlg and read by StartDefenseUpdate once
	/// bStartDefenseCombat is raised.
	/// </summary>
	private ServerCommon.DefenseWorld.StartDefenseCombatResultParameter StartDefenseCombat;
	private bool bStartDefenseCombat = false;
	
	public UIGrid ItemGrid;
	/// <summary>
	/// Selection state per booster row, in the same order as boosterItemList, changed only through
	/// SelectItem.
	/// </summary>
	public List<bool> SettingItem = new List<bool>();
	/// <summary>
	/// Item index of each booster; RealStart and OfflineCheckDlg send the entries whose SettingItem
	/// flag is true.
	/// </summary>
	public List<Numeric32> SettingItemNumeric = new List<Numeric32>();
	/// <summary>
	/// Gold price per booster; it is 0 for boosters paid in gems, and ItemDiaPrice holds the gem
	/// price with 0 for gold boosters.
	/// </summary>
	private List<int> ItemPrice = new List<int>();
	private List<int> ItemDiaPrice = new List<int>();
	/// <summary>
	/// Gold and gem totals of the selected boosters, rebuilt by SelectItem. CheckPrice subtracts
	/// them from the balance to get what is still free to spend.
	/// </summary>
	private int ItemPriceSum = 0;
	private int ItemDiaPriceSum = 0;
	
	/// <summary>
	/// Set by RealStart and held until the start response is handled. The gem popup branch, result
	/// codes 60 and 179, and a failed request release it; the success path keeps it while the scene
	/// loads.
	/// </summary>
	private bool btnHold = false;
	
	/// <summary>
	/// Icon prefab loaded only so that the default positions of the star and name label can be
	/// cached. SetSquadIcon restores them before it may shift them up by 2 for a month hero.
	/// </summary>
	private GameObject tIcon;
	private Vector3 vecIconStar = new Vector3();
	private Vector3 vecIconName = new Vector3();
	
	public UIToggle AutoBtn;
	
	/// <summary>
	/// Team buff whose hero list the current squad fully contains. CheckTeamBuff sets uidx to -1
	/// when none matches.
	/// </summary>
	private TeamBuffInfo cCurHeroBuffInfo = new TeamBuffInfo();
	/// <summary>
	/// Role-type buff matched by CheckTeamBuff; uidx -1 when none matches.
	/// </summary>
	private RoleTypeBuffInfo cCurGradeBuffInfo = new RoleTypeBuffInfo();
	/// <summary>
	/// Hero base rows of the selected team, rebuilt by SetCurrTeamHeroBase and read by both
	/// SearchFor methods.
	/// </summary>
	private List<HeroBases> list_CurTeamHeroBases = new List<HeroBases>();
	public GameObject NormalSkill, AwakenSkill;
	
	/// <summary>
	/// True when the start came from ContinueBtn. RealStart uses it to pick the StartContinue or
	/// StartFirst popup text, and it is sent in the request.
	/// </summary>
	private bool bContinue = false;
	/// <summary>
	/// Sent in the start request. The start buttons reset it to false; OfflineCheckDlg and
	/// UseDiaEnter set it to true when the player agrees to pay gems.
	/// </summary>
	private bool bUseDia = false;
	
	// 이벤트 메세지 까치,다리 보상 상세 확인용
	public bool b_showLuckyInfo = false;
	
	private void Awake()
	{


		// An exception from Find or GetComponent is swallowed and leaves _uiController unset, and
		// later members use it without a check.
		try
		{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch (System.Exception)
		{
		}

		// This instance is only read for cached positions and is never added to the scene.
		tIcon = Resmanager.Load("UI/Icon/Icon", "prefab") as GameObject;
		// The local positions at the prefab's default layout become the reset values for every
		// squad icon's star and name label.
		vecIconStar = tIcon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition;
		vecIconName = tIcon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition;
		
		GameObject loadedIcon = Resmanager.Load("UI/Icon/Icon", "prefab") as GameObject;
		// Builds one icon per anchor at the anchor's origin and unit scale. UIButton is disabled
		// because these icons only display the squad.
		for (int i = 0; i < TeamSquadPos.Length; i++)
		{
			GameObject icon = Instantiate(loadedIcon) as GameObject;
			icon.GetComponent<IconManage>().Init();
			icon.transform.parent = TeamSquadPos[i].transform;
			icon.transform.localScale = new Vector3(1,1,1);
			icon.transform.localPosition = new Vector3(0,0,0);
			icon.GetComponent<UIButton>().enabled = false;
			TeamSquad[i] = icon.GetComponent<IconLoad>();
		}
		// Takes the text of the client-message row whose idx is 1.
		HelpMessage.text = TableManagerCS.instance.ClientMessageTable.clientmessage.Find((MessageMapDesc row) => row.idx == 1).text;
	}


	
	void Start()
	{
		// SetSquadIcon runs before Init, so the squad and stats are drawn before the booster rows
		// are built.
		SetSquadIcon();
		Init();
		// Started as a coroutine so the back-button rewiring happens a frame later.
		StartCoroutine(SetBackBtn());
		// Restores the auto toggle from ManagerCS.bDefenseAuto, which StartDefenseUpdate writes on
		// each successful start.
		AutoBtn.startsActive = ManagerCS.instance.bDefenseAuto;
	}
	
	private IEnumerator SetBackBtn()
	{
		// Waits one frame, then clears every handler on the shared back button and installs
		// SelectBackBtn, so this screen's handler is the only one left.
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}
	
	public void SelectBackBtn()
	{
		// Small popups are removed first so none stays over the next screen.
		PopupManager.instance.RemoveSmallPops();
		// When the state below this screen is MainLobby, it opens DefenseLobby instead of popping,
		// so Back leads to the defense lobby.
		if(_uiController.PreState.Peek() == UIState.MainLobby)
		{
			_uiController.ChangeUI2(UIState.DefenseLobby, true);
		}
		else
		{
			_uiController.PopUI();
		}
	}
	
	public void Init()
	{
		// Teams 2 and 3 are forced to their Active look; ChangeTeam refuses any button whose
		// Active child is hidden.
		Team2Btn.transform.FindChild("Active").gameObject.SetActive(true);
		Team2Btn.transform.FindChild("Inactive").gameObject.SetActive(false);

		Team3Btn.transform.FindChild("Active").gameObject.SetActive(true);
		Team3Btn.transform.FindChild("Inactive").gameObject.SetActive(false);

		// Number of supports allowed at the player's level. Example: a value of 2 shows both lock
		// blocks, 3 shows only SupportBlock[1], and 4 or more shows neither. This code never hides
		// the blocks again.
		int buyableCnt = TableManagerCS.instance.GetSupportCnt(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
		if(buyableCnt < 3)
		{
			SupportBlock[0].SetActive(true);
			SupportBlock[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 120, TableManagerCS.instance.GetMinLvOfSupport(3));
		}
		if(buyableCnt < 4)
		{
			SupportBlock[1].SetActive(true);
			SupportBlock[1].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 120, TableManagerCS.instance.GetMinLvOfSupport(4));
		}
		
		GameObject loadedObject = Resmanager.Load("UI/ListItem/DefenseBuffList", "prefab") as GameObject;
		int count = 0;
		// One row is built per booster. Init appends to the parallel lists without clearing them,
		// so it expects to run once per instance.
		for (int i = 0; i < _uiController.EnterDefenseWorldResult.boosterItemList.Count; i++)
		{
			SettingItem.Add(false);
			SettingItemNumeric.Add(new Numeric32(_uiController.EnterDefenseWorldResult.boosterItemList[i].itmidx));
			
			// Gold boosters put their price in ItemPrice and 0 in ItemDiaPrice, and gem boosters
			// do the reverse.
			if(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendType == RewardType.Gold)
			{
				ItemPrice.Add(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendValue);
				ItemDiaPrice.Add(0);
			}
			else if(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendType == RewardType.Gems)
			{
				ItemPrice.Add(0);
				ItemDiaPrice.Add(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendValue);
			}
			
			// Each row is named by its counter, which equals i here. CheckPrice and SelectItem
			// parse that name back into the list index.
			GameObject temp = NGUITools.AddChild(ItemGrid.gameObject, loadedObject);
			temp.name = count.ToString();
			count++;
				temp.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.ItemTable.Find(_uiController.EnterDefenseWorldResult.boosterItemList[i].itmidx).g_index;
				// The Icon child is renamed to the booster's item index.
				temp.transform.FindChild("Icon").name = _uiController.EnterDefenseWorldResult.boosterItemList[i].itmidx.ToString();
				// The item's explains text is used as a format string, with buffvalue filling its
				// placeholder.
				temp.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(TableManagerCS.instance.ItemTable.Find(_uiController.EnterDefenseWorldResult.boosterItemList[i].itmidx).explains, _uiController.EnterDefenseWorldResult.boosterItemList[i].buffvalue);

				if(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendType == RewardType.Gold)
				{
					temp.transform.FindChild("Btn/Gold").gameObject.SetActive(true);
				}
				else if(_uiController.EnterDefenseWorldResult.boosterItemList[i].spendType == RewardType.Gems)
				{
					temp.transform.FindChild("Btn/Dia").gameObject.SetActive(true);
				}

				temp.transform.FindChild("Btn/Label").GetComponent<UILabel>().text = _uiController.EnterDefenseWorldResult.boosterItemList[i].spendValue.ToString();
				
				// A click runs the funds check in CheckPrice, and a toggle change records the
				// selection in SelectItem.
				temp.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(CheckPrice));
				temp.GetComponent<UIToggle>().onChange.Add(new EventDelegate(SelectItem));
		}

	}
	
	private void CheckPrice()
	{
		// The toggle is re-enabled on each click, so a refusal from an earlier click does not
		// block a later try once funds allow.
		UIEventTrigger.current.GetComponent<UIToggle>().enabled = true;
		// A toggle that is still off means the player is selecting the row, so the price is
		// checked against funds. A toggle that is on means deselecting, and only the highlight
		// tweens run in reverse.
		if(!UIEventTrigger.current.GetComponent<UIToggle>().value)
		{
			// Compares the price with the balance minus the gold already committed. Example: gold
			// 1000, selected total 700, price 400; 400 > 300, so the popup opens and the toggle is
			// disabled.
			if(ItemPrice[int.Parse(UIEventTrigger.current.name)] > _uiController._FinaceObject._Finance.gold-ItemPriceSum)
			{
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("defenseReady", 26),
				                                new delegatePopupMessage(NoMoneyDlg), null, new Vector3(), 3.0f);
				UIEventTrigger.current.GetComponent<UIToggle>().enabled = false;
			}
			else if(ItemDiaPrice[int.Parse(UIEventTrigger.current.name)] > _uiController._FinaceObject._Finance.cash-ItemDiaPriceSum)
			{
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("defenseReady", 27),
				                                new delegatePopupMessage(NoDiaDlg), null, new Vector3(), 3.0f);
				UIEventTrigger.current.GetComponent<UIToggle>().enabled = false;
			}
			else
			{
				UIEventTrigger.current.GetComponent<UIToggle>().enabled = true;
				UIEventTrigger.current.GetComponent<TweenColor>().PlayForward();
				UIEventTrigger.current.transform.FindChild("Btn").GetComponent<TweenColor>().PlayForward();
			}
		}
		else
		{
			UIEventTrigger.current.GetComponent<TweenColor>().PlayReverse();
			UIEventTrigger.current.transform.FindChild("Btn").GetComponent<TweenColor>().PlayReverse();
		}
	}
	
	public void SelectItem()
	{
		// Stores the new state of the row named by its index, then rebuilds both totals from
		// scratch, so repeated toggling cannot drift them.
		SettingItem[int.Parse(UIToggle.current.name)] = UIToggle.current.value;
		ItemPriceSum = 0;
		ItemDiaPriceSum = 0;
		for (int i = 0; i < SettingItem.Count; i++)
		{
			if(SettingItem[i])
			{
				ItemPriceSum += ItemPrice[i];
				ItemDiaPriceSum += ItemDiaPrice[i];
			}
		}
	}
	
	private void NoMoneyDlg()
	{
		// Offers the gem hero-pick tutorial when it has not been done and the roster has room;
		// otherwise it opens the shop on the Gold tab.
		if(!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) &&
		   _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
		{
			TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem, null);
		}
		else
		{
			_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
			_uiController.ChangeUI2(UIState.Shop, false);
		}
	}
	
	private void NoDiaDlg()
	{
		// Same flow as NoMoneyDlg, including the Gold store tab.
		if(!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) &&
		   _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
		{
			TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem, null);
		}
		else
		{
			_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
			_uiController.ChangeUI2(UIState.Shop, false);
		}
	}
	
	private void SpendGoldUpdate()
	{
		// Totals are accumulated as long and pushed to the finance bar every frame, so the pending
		// spend shown follows each toggle.
		long totalGold = 0;
		long totalCash = 0;
		for (int i = 0; i < SettingItem.Count; i++)
		{
			if(SettingItem[i])
			{
				totalGold += ItemPrice[i];
				totalCash += ItemDiaPrice[i];
			}
		}
		if(_uiController._FinaceObject != null)
		{
			_uiController._FinaceObject.SetTempSpendGold(totalGold, totalCash, 0);
		}
	}
	
	void Update()
	{
		// Order per frame: apply a confirmed team change, handle a start response, refresh the
		// pending spend, then read Escape.
		SetCurrentTeamUpdate();
		StartDefenseUpdate();
		
		SpendGoldUpdate();
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{			
			// Escape does nothing while any tutorial is running.
			if (TutorialManager.instance.CurrentTutorial != Tutorials.TutorialID.None)
				return ;
			
			//Escape로 팝업창 닫기
			if (_uiController != null && _uiController.GetChatUIEscapeFlag() == true)
			{
				_uiController.SetChatUIEscapeFlag(false);
			}
			else
			{
				SelectBackBtn();
			}
		}
	}
	
	public void TeamManagementBtn()
	{
		_uiController.ChangeUI2(UIState.TeamManagement, false);
	}
	
	public void EquipBtn()
	{
		_uiController.ChangeUI2(UIState.EquipEX, false);
	}

	public void SlotBlockBtn()
	{
		// The button named "1" shows the level needed for three supports; any other name shows the
		// level for four.
		if(UIButton.current.name == "1")
		{
			PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("defenseReady", 28), TableManagerCS.instance.GetMinLvOfSupport(3)));
		}
		else
		{
			PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("defenseReady", 28), TableManagerCS.instance.GetMinLvOfSupport(4)));
		}
	}
	
	public void ChangeTeam()
	{
		// A team button whose Active child is hidden is ignored.
		if(!UIEventTrigger.current.transform.FindChild("Active").gameObject.activeSelf)
		{
			return ;
		}
		
		int tempTeam = int.Parse(UIEventTrigger.current.name);
		// TmpTeam is compared before the server replies, so a second tap on the same team is
		// dropped even while the first request is still pending.
		if(TmpTeam == tempTeam)
		{
			return ;
		}
		
		PopupManager.instance.RemoveSmallPops();
		
		List<object> teamList = new List<object>();
		// The team index comes from the button's name and is sent as is, without the +1 that
		// RealStart adds.
		teamList.Add((int)tempTeam);
		TmpTeam = tempTeam;
		NetworkCS.instance.Connect(PacketType.SetCurrentTeamRequestParameter, teamList, new delegateReceiveMessage(SetCurrentTeamDlg), false);
	}
	
	public void SkillBtn()
	{
		// The button name gives the slot: 1 primary, 2 secondary, 3 passive. The hero is the squad
		// member at slotidx 1.
		int skillSlot = int.Parse(UIEventTrigger.current.name);
		int heroIdx =  _uiController.GetHeroList.heroes.Find(
			(HeroCompanion row) => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find(
				(TeamSquadParameter.TeamNode row2) => row2.slotidx == 1).hsidx).idx;
		// Slots 1 and 2 do nothing when the leader's hero base has no skill id (0) for that slot.
		if(TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillprimary == 0 && skillSlot == 1)
		{
			return ;
		}
		if(TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillsecondary == 0 && skillSlot == 2)
		{
			return ;
		}
		if (skillSlot == 3)
		{
			SkillThirdDesc skillThird = null;
			SkillThirdExplainDesc skillThirdExp = null;
			// The passive skill id is read from GetEnterLobby.heroes, while heroIdx came from
			// GetHeroList.heroes; both are matched by manidx.
			TableManagerCS.instance.SkillThirdTable.Find(_uiController.GetEnterLobby.heroes.Find((HeroCompanion row) => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find((TeamSquadParameter.TeamNode row2) => row2.slotidx == 1).hsidx).PassiveSkillID, 
			                                             ref skillThird, ref skillThirdExp);
			string resultStr = skillThirdExp.explain;
			string skillName = skillThird.explain;
			
			// The popup is placed slightly up and left of the pressed button, with no cooldown
			// text.
			PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, string.Empty, resultStr, UIEventTrigger.current.transform.position+new Vector3(-0.2f,0.2f,0), 1.0f);
		}
		else
		{
			SkillDesc skill = null;
			SkillOptionDesc skillOption = null;
			if (skillSlot == 1)
			{
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillprimary, 
				                                              ref skill, ref skillOption);
			}
			else if (skillSlot == 2)
			{
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillsecondary, 
				                                                ref skill, ref skillOption);
			}
			string resultStr = skill.explain;
			string skillName = skill.skillname;
			string cooltimeStr = string.Format(SSLocalization.Get("battleReady", 50), TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillcool);
			// The cooldown line is blank when skillcool is 0, and is always blank for slot 2.
			if(TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx).skillcool == 0)
			{
				cooltimeStr = " ";
			}
			if(skillSlot == 2)
			{
				cooltimeStr = " ";
			}
			PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, cooltimeStr, resultStr, UIEventTrigger.current.transform.position+new Vector3(-0.2f,0.2f,0), 1.0f);
		}
	}
	
	// 팀 교체 완료
	private void SetCurrentTeamDlg (ref string p)
	{
		// The payload is ignored. Only the flag is raised, and SetCurrentTeamUpdate acts on it
		// later.
		bSetCurrentTeam = true;
	}
	
	void SetCurrentTeamUpdate()
	{
		if (bSetCurrentTeam)
		{
			bSetCurrentTeam = false;
			// The pending team is committed. usingTeamIdx is written before SetSquadIcon because
			// SetSquadIcon reloads SelectedTeam from it.
			SelectedTeam = TmpTeam;
			
			_uiController.GetEnterLobby.usingTeamIdx = SelectedTeam;

			SetSquadIcon();
		}
	}

	private void SetSquadIcon()
	{
		// Resets SelectedTeam from the lobby's team index and redraws everything for that team.
		SelectedTeam = _uiController.GetEnterLobby.usingTeamIdx;
		// An index past the team list hides every icon and skips the skill, button and stat
		// updates, which keep their previous contents.
		if(_uiController.GetHeroList.teams.Count <= SelectedTeam)
		{
			for (int i = 0; i < TeamSquad.Length; i++)
			{
				TeamSquad[i].gameObject.SetActive(false);
			}
		}
		else 
		{
			for (int i = 0; i < TeamSquad.Length; i++)
			{
				TeamSquad[i].gameObject.SetActive(true);
			}
			
			// List position i maps to icon i. A hero is drawn only when its slotidx equals i+1, so
			// an out-of-order node leaves that icon unchanged.
			for (int i = 0; i < _uiController.GetHeroList.teams[SelectedTeam].herolist.Count; i++)
			{
				if (_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx != 0)
				{
					if(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].slotidx == 1+i)
					{
						TeamSquad[i].GetComponent<IconManage>().SetLabel(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).idx, 
						                                       SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).lv,
						                                       SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).entStep, 
						                                       SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).costidx,
							                                 	SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).cosmanidx, false, null);
						// The month marker and label positions are reset first so a shift from an
						// earlier draw does not add up.
						TeamSquad[i].transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
						TeamSquad[i].transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
						TeamSquad[i].transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;


						// When the hero's idx is in the month list, the name and star move up 2
						// units and the marker line shows; the first match ends the scan.
						if(_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
						{
							for (int j = 0; j < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; j++) 
							{
								if(SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx).idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[j].value)
								{
									TeamSquad[i].transform.FindChild("Sprite (name-frame)/NameLabel").localPosition += new Vector3(0,2,0);
									TeamSquad[i].transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition += new Vector3(0,2,0);
									TeamSquad[i].transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(true);
									break;
								}
							}
						}
					}
				}
				else
				{
					// An empty node among the first five slots shows the placeholder for slot i
					// and clears uidx to 0.
					if(i < 5)
					{
						TeamSquad[i].GetComponent<IconManage>().SetLabel(0,0,0,0, 0, false, null);
						TeamSquad[i].GetComponent<IconManage>().SetNoImgNum(i);
						TeamSquad[i].GetComponent<IconManage>().uidx = 0;
					}
				}
			}
			
			// Must run before CheckTeamBuff, because both SearchFor methods read
			// list_CurTeamHeroBases.
			SetCurrTeamHeroBase();
			CheckTeamBuff();
			
			CombatUnitAbilities heroCUA = new CombatUnitAbilities();
			CombatUnitAbilities supportCUA = new CombatUnitAbilities();
			// The leader is the roster hero whose manidx matches the team node at slotidx 1.
			HeroCompanion hc = _uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist.Find((TeamSquadParameter.TeamNode row2) => row2.slotidx == 1).hsidx);

			bool isMonthOfHero = false;
			if(_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
			{
				for (int j = 0; j < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; j++) 
				{
					if(hc.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[j].value)
					{
						isMonthOfHero = true;
						break;
					}
				}
			}

			// The month-of-hero modifiers and flat bonuses apply only when the leader is in the
			// month list; otherwise both stay empty.
			CombatUnitAbilityMods modAbility = new CombatUnitAbilityMods();
			CombatUnitAbilities abilityPerMonthOfHero = new CombatUnitAbilities();
			if(isMonthOfHero)
			{
				if(_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
				{
					modAbility = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
				}
				if(_uiController.GetEnterLobby.monthOfHeroInfo.cua	!= null)
				{
					abilityPerMonthOfHero = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
				}
			}

			CombatUnitAbilities guildAbilityEx = new CombatUnitAbilities();
			HeroCombatRoleType heroType = TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).HEROTYPE;
			CombatUnitAbilityMods guildMods = new CombatUnitAbilityMods();
			// Every active guild buff whose processor matches the leader's combat role adds its
			// flat bonuses and modifiers to the leader's totals.
			for (int i = 0; i < _uiController.GetEnterLobby.activatedguildbuffList.Count; i++) 
			{
				GuildBuffProcessor guildBuffDataEx = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_uiController.GetEnterLobby.activatedguildbuffList[i].buffidx, _uiController.GetEnterLobby.activatedguildbuffList[i].bufflv).processor;
				if(guildBuffDataEx != null && guildBuffDataEx.IsMatch(heroType))
				{
					if(guildBuffDataEx.cua != null)
						guildAbilityEx.Add(guildBuffDataEx.cua);
					if(guildBuffDataEx.mod != null)
						guildMods.Add(guildBuffDataEx.mod);
				}
			}

			//////권사님은 전투에서 직접사용하지 않으므로 UI에서만 GetAbility에 넘겨줍니다./////
			CombatUnitAbilities passiveSupportSkill = new CombatUnitAbilities();
			SupportPassiveBuff passiveSupport = new SupportPassiveBuff();
			//무쌍진형(teambuff)
			TeamBuffInfo tbi = new ServerCommon.DataTables.TeamBuffInfo();
			// The team buff is passed to the leader calculation only when its apply type is SOCCER
			// or DEFENSE; otherwise tbi stays an empty TeamBuffInfo.
			if (cCurHeroBuffInfo.ApplyType == ServerCommon.Enums.TeamBuffApplyType.SOCCER ||
			    cCurHeroBuffInfo.ApplyType == ServerCommon.Enums.TeamBuffApplyType.DEFENSE)
			{
				TableManagerCS.instance.TeamBuffTable.CopyFrom(tbi, cCurHeroBuffInfo);
			}
			
			CombatUnitAbilities passiveEquipSkill = new CombatUnitAbilities();
			// heroCUA and supportCUA are read afterwards for the labels, and passiveEquipSkill
			// feeds the buff sums below.
			TableManagerCS.instance.HeroTable.GetAbilityEx(hc, heroCUA, supportCUA, tbi, cCurGradeBuffInfo, modAbility, abilityPerMonthOfHero, guildAbilityEx, guildMods, passiveEquipSkill,
			                                             TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes,
			                                             passiveSupportSkill, passiveSupport, _uiController.GetEnterLobby.costumeList);
			///////////////////////////////////////////////////////////////////////////
			
			if(TableManagerCS.instance.HeroTable.GetGrade(hc.idx) <= 6)
			{
				NormalSkill.SetActive(true);
				AwakenSkill.SetActive(false);
				
				if (TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillprimary != 0)
				{
					SkillDesc skill = null;
					SkillOptionDesc skillOption = null;
					TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillprimary, 
					                                              ref skill, ref skillOption);
					NormalSkill.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption.g_index);
				}
				if (TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillsecondary != 0)
				{
					SkillDesc skillSub = null;
					SkillOptionDesc skillSubOption = null;
					TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillsecondary, 
					                                                ref skillSub, ref skillSubOption);
					NormalSkill.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillSubOption.g_index);
				}
			}
			else if(TableManagerCS.instance.HeroTable.GetGrade(hc.idx) == 7)
			{
				NormalSkill.SetActive(false);
				AwakenSkill.SetActive(true);
				
				if (TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillprimary != 0)
				{
					SkillDesc skill = null;
					SkillOptionDesc skillOption = null;
					TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillprimary, 
					                                              ref skill, ref skillOption);
					AwakenSkill.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption.g_index);
				}
				if (TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillsecondary != 0)
				{
					SkillDesc skillSub = null;
					SkillOptionDesc skillSubOption = null;
					TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx).skillsecondary, 
					                                                ref skillSub, ref skillSubOption);
					AwakenSkill.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillSubOption.g_index);
				}
				
				SkillThirdDesc skillThird = null;
				SkillThirdExplainDesc skillThirdExp = null;
				TableManagerCS.instance.SkillThirdTable.Find(hc.PassiveSkillID, 
				                                             ref skillThird, ref skillThirdExp);
				// The passive icon comes from the leader's PassiveSkillID through the third-skill
				// table.
				AwakenSkill.transform.FindChild("3").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillThird.g_idx);
			}
			
			// All three team buttons are greyed, then the one matching usingTeamIdx 0, 1 or 2 is
			// set to white.
			Team1Btn.GetComponent<UISprite>().color = Color.grey;
			Team2Btn.GetComponent<UISprite>().color = Color.grey;
			Team3Btn.GetComponent<UISprite>().color = Color.grey;
			if(_uiController.GetEnterLobby.usingTeamIdx == 0)
			{
				Team1Btn.GetComponent<UISprite>().color = Color.white;
			}
			else if(_uiController.GetEnterLobby.usingTeamIdx == 1)
			{
				Team2Btn.GetComponent<UISprite>().color = Color.white;
			}
			else if(_uiController.GetEnterLobby.usingTeamIdx == 2)
			{
				Team3Btn.GetComponent<UISprite>().color = Color.white;
			}

			// Collects the team's heroes found in the roster; empty or unknown hsidx values are
			// skipped.
			List<HeroCompanion> HeroList = new List<HeroCompanion>();
			for (int i = 0; i < _uiController.GetHeroList.teams[SelectedTeam].herolist.Count; i++)
			{
				HeroCompanion getInfo = SearchHSIdx(_uiController.GetHeroList.teams[SelectedTeam].herolist[i].hsidx);
				if(getInfo != null)
				{
					HeroList.Add(getInfo);
				}
			}
			CombatUnitAbilities cuaLeader = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(//manidx(권사님)-값을 넘김/////////////
				HeroList,//manidx(권사영웅들)-값을 넘김/////////////
				_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,//  manidx-값을 넘김/////////////
				_uiController.GetEnterLobby.activatedguildbuffList, //  query guild의 활성화된 버프 -> getLoby/////////////
				TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,//////////사용가능한 권사 수 -> getLobby/////////////
				TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,//아이템 - 묶음으로 넘김 -> 테이블매니저/////////////
				tbi, //캐릭터추천 팀버프 -> 값을 넘김/////////////
				cCurGradeBuffInfo,//캐릭터추천 직업등급 팀버프 -> 값을 넘김/////////////
				_uiController.GetEnterLobby.monthOfHeroInfo.modInfo, _uiController.GetEnterLobby.monthOfHeroInfo.cua, //이달(팀원)-값을 넘김///////////// 
				_uiController.GetEnterLobby.runes, //룬버프 -> 응답값으로 받음.
				_uiController.GetEnterLobby.costumeList,//manidx(권사님)-값을 넘김/////////////
				null, null, null, null,
				false); 	 			//권사파트이므로 권사 성장버프를 넘기지 않음/////////////
			// Each label shows a plus sign followed by the stat the supports add to the leader.
			LeaderBuffText[0].text = "+"+cuaLeader.atkPW;
			LeaderBuffText[1].text = "+"+cuaLeader.defPW;
			LeaderBuffText[2].text = "+"+cuaLeader.maxHp;
			
			CostumeStatDesc cs = TableManagerCS.instance.HeroTable.GetCostumeAbility(hc, _uiController.GetEnterLobby.costumeList);
			// The buff sums mix rates and flat bonuses. Only their sign is used below, to pick the
			// label colour.
			float atkBuff = modAbility.atkPWRate + abilityPerMonthOfHero.atkPW + guildMods.atkPWRate + guildAbilityEx.atkPW + 
				tbi.AddAtkPow + tbi.IncRateAtkPow + cCurGradeBuffInfo.AddAtkPow + cCurGradeBuffInfo.IncRateAtkPow + passiveEquipSkill.atkPW + cs.atkRate;
			float defBuff = modAbility.defPWRate + abilityPerMonthOfHero.defPW + guildMods.defPWRate + guildAbilityEx.defPW + 
				tbi.AddDefPow + tbi.IncRateDefPow + cCurGradeBuffInfo.AddDefPow + cCurGradeBuffInfo.IncRateDefPow + passiveEquipSkill.defPW + cs.defRate;
			float hpBuff = modAbility.maxHPRate + abilityPerMonthOfHero.maxHp + guildMods.maxHPRate + guildAbilityEx.maxHp + 
				tbi.AddMaxLife + tbi.IncRateMaxHP + cCurGradeBuffInfo.AddMaxLife + cCurGradeBuffInfo.IncRateMaxHP + passiveEquipSkill.maxHp + cs.hpRate;
			
			// Same call as for cuaLeader, except that it passes cCurHeroBuffInfo instead of the
			// filtered tbi.
			CombatUnitAbilities ceffect = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(//manidx(권사님)-값을 넘김/////////////
			                                                                                   HeroList,//manidx(권사영웅들)-값을 넘김/////////////
			                                                                                   _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,//  manidx-값을 넘김/////////////
			                                                                                   _uiController.GetEnterLobby.activatedguildbuffList, //  query guild의 활성화된 버프 -> getLoby/////////////
			                                                                                   TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,//////////사용가능한 권사 수 -> getLobby/////////////
			                                                                                   TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,//아이템 - 묶음으로 넘김 -> 테이블매니저/////////////
			                                                                                   cCurHeroBuffInfo, //캐릭터추천 팀버프 -> 값을 넘김/////////////
			                                                                                   cCurGradeBuffInfo,//캐릭터추천 직업등급 팀버프 -> 값을 넘김/////////////
			                                                                                   _uiController.GetEnterLobby.monthOfHeroInfo.modInfo, _uiController.GetEnterLobby.monthOfHeroInfo.cua, //이달(팀원)-값을 넘김///////////// 
			                                                                                   _uiController.GetEnterLobby.runes, //룬버프 -> 응답값으로 받음.
			                                                                                   _uiController.GetEnterLobby.costumeList,//manidx(권사님)-값을 넘김/////////////
			                                                                                   null, null, null, null,
			                                                                                   false);//권사파트이므로 권사 성장버프를 넘기지 않음/////////////
			int incAtk = ceffect.atkPW;
			int incDef = ceffect.defPW;
			int incHp = ceffect.maxHp;

			atkBuff += incAtk;
			defBuff += incDef;
			hpBuff += incHp;

			// A positive sum shows green and a negative one red, in NGUI colour markup, both with
			// incAtk added; a zero sum shows the plain value without it. Example: heroCUA.atkPW
			// 500, incAtk 40, supportCUA.atkPW 60 and a positive sum give "[A0FF30]540[-](+60)".
			if (atkBuff > 0)
				AttackText.text = "[A0FF30]" + (heroCUA.atkPW + incAtk) + "[-](+" + supportCUA.atkPW + ")";
			else if (atkBuff < 0)
				AttackText.text = "[BF1915]" + (heroCUA.atkPW + incAtk) + "[-](+" + supportCUA.atkPW + ")";
			else
				AttackText.text = (heroCUA.atkPW) + "(+" + supportCUA.atkPW + ")";
			
			if (defBuff > 0)
				DefenceText.text = "[A0FF30]" + (heroCUA.defPW + incDef) + "[-](+" + supportCUA.defPW + ")";
			else if (defBuff < 0)
				DefenceText.text = "[BF1915]" + (heroCUA.defPW + incDef) + "[-](+" + supportCUA.defPW + ")";
			else
				DefenceText.text = heroCUA.defPW + "(+" + supportCUA.defPW + ")";
			
			if (hpBuff > 0)
				HPText.text = "[A0FF30]" + (heroCUA.maxHp + incHp) + "[-](+" + supportCUA.maxHp + ")";
			else if (hpBuff < 0)
				HPText.text = "[BF1915]" + (heroCUA.maxHp + incHp) + "[-](+" + supportCUA.maxHp + ")";
			else
				HPText.text = heroCUA.maxHp + "(+" + supportCUA.maxHp + ")";			
		}
	}

	/////무쌍진형 체크부분
	private void CheckTeamBuff()
	{
		//강제 초기화
		TeamBuffInfo tempSetNone = new TeamBuffInfo();
		// Resets to a sentinel with uidx -1, so a squad that matches nothing drops the old buff.
		// The first matching list entry wins, so list order decides ties.
		tempSetNone.uidx = -1;
		cCurHeroBuffInfo = tempSetNone;

		//강제 검색
		for (int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++) 
		{
			if(SearchForHeroTeam(TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i]))
			{
				cCurHeroBuffInfo = TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i];
				break;
			}
		}

		//강제 초기화
		RoleTypeBuffInfo roleTempSetNone = new RoleTypeBuffInfo();
		roleTempSetNone.uidx = -1;
		cCurGradeBuffInfo = roleTempSetNone;
		
		for (int i = 0; i < TableManagerCS.instance.TeamBuffTable.roletypeBuffList.Count; i++) 
		{
			if(SearchForGradeTeam(TableManagerCS.instance.TeamBuffTable.roletypeBuffList[i]))
			{
				cCurGradeBuffInfo = TableManagerCS.instance.TeamBuffTable.roletypeBuffList[i];
				break;
			}
		}

	}

	private void SetCurrTeamHeroBase()
	{
		// Checks team nodes 0 to 4, so herolist needs at least five entries. A hero that matches
		// more than one node is added once for each.
		list_CurTeamHeroBases.Clear();
		for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				if(_uiController.GetHeroList.heroes[i].manidx == _uiController.GetHeroList.teams[SelectedTeam].herolist[j].hsidx)
				{
					list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[i].idx));
				}
			}
		}
	}

	private bool SearchForHeroTeam(TeamBuffInfo obj)
	{
		// Counts the positive hero ids among c1 to c5, then counts how many of the five ids appear
		// as a uidx in the team. Example: {101, 205, 0, 0, 0} with 101 and 205 in the team gives 2
		// == 2, so true.
		int cnt = 0;
		List<int> list = new List<int>();
		list.Add(obj.c1);
		list.Add(obj.c2);
		list.Add(obj.c3);
		list.Add(obj.c4);
		list.Add(obj.c5);

		int zeroFalCnt = 0;
		for (int s = 0; s < list.Count; s++) 
		{
			if(list[s] > 0)
			{
				zeroFalCnt++;
			}
		}
		
		for (int i = 0; i < list.Count; i++) 
		{
			for (int j = 0 ; j < list_CurTeamHeroBases.Count ; j++)
			{
				if(list[i] == list_CurTeamHeroBases[j].uidx)
				{
					cnt++;
					break;
				}
			}
		}
		
		if(cnt == zeroFalCnt)
		{
			return true;
		}
		
		return false;
	}
	
	private bool SearchForGradeTeam(RoleTypeBuffInfo obj)
	{
		// Counts team heroes of exactly needGrade and roletype and requires an exact match with
		// rolecnt. Example: rolecnt 2 with three such heroes gives 3 != 2, so false.
		int cnt = 0;

		for (int i = 0; i < list_CurTeamHeroBases.Count; i++) 
		{
			if(list_CurTeamHeroBases[i].grade == obj.needGrade && list_CurTeamHeroBases[i].HEROTYPE == obj.roletype)
			{
				cnt++;
			}
		}
		
		if(cnt == obj.rolecnt)
		{
			return true;
		}
		
		return false;
	}

	public HeroCompanion SearchHSIdx(long hsidx)
	{
		// Returns null when no roster hero has the given manidx.
		return _uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == hsidx);
	}

	private void RealStart()
	{
		// Re-entry guard; a second press is ignored until btnHold is released.
		if (btnHold)
			return;
		else
			btnHold = true;
		
		// While the finance timer is at zero or below, no request is sent. A gem-cost popup is
		// shown instead, and confirming it runs OfflineCheckDlg.
		if(_uiController._FinaceObject.RefTimer.CurrentPlay <= 0)
		{
			string popStr;
			if(bContinue)//Continue
			{
				popStr = string.Empty;
				popStr = TableManagerCS.instance.DefenseModeTable.FinddSpendInfo(StartType.StartContinue).popstr;
			}
			else//Start
			{
				popStr = string.Empty;
				popStr = TableManagerCS.instance.DefenseModeTable.FinddSpendInfo(StartType.StartFirst).popstr;
			}
			
			//오프라인 보상 타이머 완료 안됨. 다이아 소모 확인창 띄우기
			PopupManager.instance.MakePopup(PopupType.OKCLR, popStr,
			                                new delegatePopupMessage(OfflineCheckDlg), null, new Vector3(), 3.0f);
			btnHold = false;
			return ;
		}
		
		// Payload order: team number (SelectedTeam+1), continue flag, selected booster ids,
		// use-gems flag, auto toggle.
		List<object> tempList = new List<object>();
		tempList.Add(SelectedTeam+1);
		tempList.Add(bContinue);
		List<ServerCommon.Numeric32> numericList = new List<ServerCommon.Numeric32>();
		for (int i = 0; i < SettingItem.Count; i++)
		{
			if(SettingItem[i])
			{
				numericList.Add(SettingItemNumeric[i]);
			}
		}
		tempList.Add(numericList);
		tempList.Add(bUseDia);
		tempList.Add(AutoBtn.value);
		NetworkCS.instance.Connect(PacketType.StartDefenseCombatRequestParameter, tempList, new delegateReceiveMessage(StartDlg), false);
		
	}
	
	private void OfflineCheckDlg()
	{
		// Cash is compared with byDia of the StartFirst entry. If it is short, a popup offers the
		// gem store and nothing is sent.
		if(_uiController._FinaceObject._Finance.cash < TableManagerCS.instance.DefenseModeTable.FinddSpendInfo(StartType.StartFirst).byDia)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
			return ;
		}
		else
		{
			// Sends the same payload as RealStart with bUseDia true. This path bypasses the
			// btnHold check.
			bUseDia = true;
			List<object> tempList = new List<object>();
			tempList.Add(SelectedTeam+1);
			tempList.Add(bContinue);
			List<Numeric32> numericList = new List<Numeric32>();
			for (int i = 0; i < SettingItem.Count; i++)
			{
				if(SettingItem[i])
				{
					numericList.Add(SettingItemNumeric[i]);
				}
			}
			tempList.Add(numericList);
			tempList.Add(bUseDia);
			tempList.Add(AutoBtn.value);
			NetworkCS.instance.Connect(PacketType.StartDefenseCombatRequestParameter, tempList, new delegateReceiveMessage(StartDlg), false);
		}
	}

	public void StartBtn()
	{
		StartGame();
	}
	
	private void StartGame()
	{
		// Both flags are reset, so a fresh start never carries a gem choice from an earlier
		// attempt.
		bUseDia = false;
		bContinue = false;
		RealStart();
	}
	
	public void ContinueBtn()
	{
		bUseDia = false;
		bContinue = true;
		RealStart();
	}
	
	private void StartDlg(ref string p)
	{
		// Parsed with Json.NET; StartDefenseUpdate reads it on the next frame, together with
		// NetworkCS.ResultValue.
		StartDefenseCombat = Newtonsoft.Json.JsonConvert.DeserializeObject<StartDefenseCombatResultParameter>(p);
		bStartDefenseCombat = true;
	}
	
	private void UseDiaEnter()
	{
		// Retries through RealStart with gems allowed; bContinue keeps the value from the attempt
		// that failed.
		bUseDia = true;
		RealStart();
	}

	void StartDefenseUpdate()
	{
		if(bStartDefenseCombat)
		{
			bStartDefenseCombat = false;
			// Result codes 60 and 179 open the StartFirst and StartContinue gem popups. Confirming
			// either calls UseDiaEnter.
			if(NetworkCS.ResultValue == 60)//No enought dia
			{
				btnHold = false;
				PopupManager.instance.MakePopup(PopupType.OKCLR, TableManagerCS.instance.DefenseModeTable.FinddSpendInfo(StartType.StartFirst).popstr,
				                                new delegatePopupMessage(UseDiaEnter), null, new Vector3(), 3.0f);
				
			}
			else if(NetworkCS.ResultValue == 179)//No enought dia
			{
				btnHold = false;
				//Continue
				PopupManager.instance.MakePopup(PopupType.OKCLR, TableManagerCS.instance.DefenseModeTable.FinddSpendInfo(StartType.StartContinue).popstr,
				                                new delegatePopupMessage(UseDiaEnter), null, new Vector3(), 3.0f);
				
			}
			else if (NetworkCS.CheckNetworkError() == true)
			{
				NetworkCS._TopPresubtype = TopUI.TopSubType.ETC;
				// On success, the response, a fresh score record and fresh crystal stats are
				// stored in ManagerCS for the combat scene.
				ManagerCS.instance.DefenseCombatData = StartDefenseCombat;
				ManagerCS.instance.DefenseRecord = new DefenseRecord_InGame();
				ManagerCS.instance.CrystalData = new CombatUnitAbilities_InGame();
				ConvertDefenseRecordData(StartDefenseCombat.startInfo, ManagerCS.instance.DefenseRecord);
				ConvertDefenseCrystalData(StartDefenseCombat.crystalInfo, ManagerCS.instance.CrystalData);
				
				//황룡의 구슬 처리
				Numeric32 buyPassiveBoosterInfo = ManagerCS.instance.DefenseCombatData.buyPassiveBoosterList.Find( row => row.value == 1000011 );
				// phase is 1-based, so phase 1 reads phaseBasicList[0]. Example: a crystalHP of
				// 5000 becomes 10000 when doubled.
				int crystalHP = TableManagerCS.instance.DefenseModeTable.phaseBasicList[StartDefenseCombat.startInfo.phase-1].crystalHP;
				if( buyPassiveBoosterInfo != null )
					crystalHP = crystalHP*2;
				
				ManagerCS.instance.CrystalData.maxHp = (Soccer.Inzaghi)crystalHP;
				// The crystal starts at full HP, and the phase, round and combo scores start at 0.
				ManagerCS.instance.CrystalData.curHp = ManagerCS.instance.CrystalData.maxHp;
				ManagerCS.instance.CurDefensePhaseScore = (Soccer.Inzaghi)0;
				ManagerCS.instance.CurDefenseRoundScore = (Soccer.Inzaghi)0;
				ManagerCS.instance.CurDefenseComboScore = (Soccer.Inzaghi)0;
				
				ManagerCS.instance.CurrentSceneNumber = 0;
				// One scene per phase row; CurrentSceneNumber starts at 0.
				ManagerCS.instance.MaxSceneNumber = TableManagerCS.instance.DefenseModeTable.phaseBasicList.Count;
				
				ManagerCS.instance.SceneInfo_List = null;
				ManagerCS.instance.SceneInfo_List = new List<SceneInfo>();
				
				SceneInfo sceneInfo = null;
				// Builds a scene entry per phase with its map, start point, and manual and auto
				// camera distance and angles; the spawn and treasure lists start empty.
				for (int i = 0; i < TableManagerCS.instance.DefenseModeTable.phaseBasicList.Count; i++)
				{
					sceneInfo = new SceneInfo();
					sceneInfo.MobSpawnInfo_List = new List<MonsterSpawnInfo>();
					sceneInfo.TreasureBoxInfo_List = new List<TreasureBoxParameter>();
					
					sceneInfo.SceneName = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].map_name;
					sceneInfo.StartPositionType = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].startpoint;
					sceneInfo.manualCamera = new CameraNode();
					sceneInfo.manualCamera.D = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraDistanceM;
					sceneInfo.manualCamera.H = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraHM;
					sceneInfo.manualCamera.V = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraVM;
					sceneInfo.autoCamera = new CameraNode();
					sceneInfo.autoCamera.D = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraDistanceA;
					sceneInfo.autoCamera.H = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraHA;
					sceneInfo.autoCamera.V = TableManagerCS.instance.DefenseModeTable.phaseBasicList[i].cameraVA;
					ManagerCS.instance.SceneInfo_List.Add(sceneInfo);
				}
				
				string mapName = string.Empty;
				// The level loaded is the map of the phase the server says to start in, not
				// necessarily the first one.
				mapName = TableManagerCS.instance.DefenseModeTable.phaseBasicList[StartDefenseCombat.startInfo.phase-1].map_name;
				
				StartDungeonResultParameter DungeonRealData = new StartDungeonResultParameter();
				DungeonRealData.usingHeroList = StartDefenseCombat.usingHeroList;
				// Only usingHeroList is copied into a dungeon result so that Recv_PlayerDataInfo
				// can take the defense squad.
				ManagerCS.instance.Recv_PlayerDataInfo(DungeonRealData);
				ManagerCS.instance.InitInGameSetting(GAME_TYPE.DEFENSE_GAME_TYPE);
				
				// The dead-monster list is reused and cleared, or created if absent.
				if(ManagerCS.instance.DieMonster_List != null)
					ManagerCS.instance.DieMonster_List.Clear();
				else
					ManagerCS.instance.DieMonster_List = new List<DieMonsterInfo>();
				
				// Turning auto off clears the auto-skill and saved flags but leaves IsAutoMoveMode
				// as it was; turning it on sets all three.
				if(!AutoBtn.value)
				{
					ManagerCS.instance.IsAutoSkillMode = false;
					ManagerCS.instance.bDefenseAuto = false;
				}
				else
				{
					ManagerCS.instance.IsAutoSkillMode = true;
					ManagerCS.instance.IsAutoMoveMode = true;
					ManagerCS.instance.bDefenseAuto = true;
				}
				
				// The scene load runs as a coroutine on this component, and btnHold stays set.
				StartCoroutine(ManagerCS.instance.CorutineLoadLevel(mapName));
			}
			else
				btnHold = false;
		}
	}
	
	private void ConvertDefenseRecordData(DefensePlayScoreRecord obj, DefenseRecord_InGame target)
	{
		target.phase = obj.phase;
		target.round = obj.round;
		target.deftime = obj.deftime;
		target.combo = obj.combo;
		// scores is narrowed to int.
		target.scores = (int)obj.scores;
	}
	
	private void ConvertDefenseCrystalData(CombatUnitAbilities obj, CombatUnitAbilities_InGame target)
	{
		target.idx = obj.idx;
		target.grade = obj.grade;
		// Current HP, max HP, attack and helper uses are converted to the in-game numeric type;
		// every other field is copied as is.
		target.curHp	= (Soccer.Inzaghi)obj.curHp;
		target.maxHp	= (Soccer.Inzaghi)obj.maxHp;
		target.atkPW	= (Soccer.Inzaghi)obj.atkPW;
		target.atkC = obj.atkC;
		target.dodgeC = obj.dodgeC;
		target.defPW = obj.defPW;
		target.atkSPD = obj.atkSPD;
		target.movSPD = obj.movSPD;
		target.criC = obj.criC;
		target.minCriD = obj.minCriD;
		target.maxCriD = obj.maxCriD;
		target.ccres = obj.ccres;
		target.skillprimary = obj.skillprimary;
		target.skillsecondary = obj.skillsecondary;
		target.skillsecondaryChance = obj.skillsecondaryChance;
		target.skillpower = obj.skillpower;
		target.resname = obj.resname;
		target.nAutoSkill = obj.nAutoSkill;
		target.helperUsingTimes = (Soccer.Inzaghi)obj.helperUsingTimes;
		target.skillcool = obj.skillcool;
		target.summontime = obj.summontime;
		target.resFD = obj.resFD;
		target.resID = obj.resID;
		target.resPD = obj.resPD;
		target.resED = obj.resED;
		target.resWD = obj.resWD;
		target.resAll = obj.resAll;
		target.resMelee = obj.resMelee;
		target.resRanged = obj.resRanged;
		target.addSkill2sec = obj.addSkill2sec;
		target.ignoreEnArmor = obj.ignoreEnArmor;
		target.decSkillCool = obj.decSkillCool;
		target.atkType = obj.atkType;
		target.heroType = obj.heroType;
		target.nAutoGameSpeed = obj.nAutoGameSpeed;
		target.nHPFullResurrect = obj.nHPFullResurrect;
		target.nKillEmAll = obj.nKillEmAll;
		target.addHealingRate = obj.addHealingRate;
		target.addDmgToHumanHero = obj.addDmgToHumanHero;
		target.addDmgToFurryHero = obj.addDmgToFurryHero;
		target.addDmgToDevilHero = obj.addDmgToDevilHero;
		target.addDmgToSpiritHero = obj.addDmgToSpiritHero;
		target.addSupportDmg = obj.addSupportDmg;
		target.silenceReg = obj.silenceReg;
		target.confusionReg = obj.confusionReg;
		target.stunReg = obj.stunReg;
		target.lapidifyReg = obj.lapidifyReg;
		target.fearReg = obj.fearReg;
		target.curseReg = obj.curseReg;
		target.frostReg = obj.frostReg;
		target.moveSpeedDownReg = obj.moveSpeedDownReg;
		target.atkSpeedDownReg = obj.atkSpeedDownReg;
		target.atkDownReg = obj.atkDownReg;
		target.defDownReg = obj.defDownReg;
		target.secChance = obj.secChance;
		target.secPW = obj.secPW;
		target.spPW = obj.spPW;
		target.addSkill2secRate = obj.addSkill2secRate;
	}
	
	/* 이벤트 메세지 까치,다리 보상 상세 확인용 */
	public void SelectLuckyInfo()
	{
		// Shows the event popup child and replays both slide tweens from the start, so the
		// animation runs again on each open.
		b_showLuckyInfo = true;
		
		PopupManager.instance.RemoveSmallPops();
		
		transform.FindChild("LuckyInfoPopup").gameObject.SetActive(true);
		transform.FindChild("LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
		transform.FindChild("LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();
		transform.FindChild("LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition>().PlayForward();
		transform.FindChild("LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition>().PlayForward();
	}
	
	//이벤트 메세지 닫기 버튼
	public void SelectCloseLuckyInfo()
	{
		// Clears the flag and hides the popup; the tweens are reset on the next open.
		b_showLuckyInfo = false;
		transform.FindChild("LuckyInfoPopup").gameObject.SetActive(false);
	}
}
