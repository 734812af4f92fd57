/*
 * Drives the arena pre-battle screen: it shows the opponent's defense team from a JSON overview,
 * lets the player build a five-hero, one-pet attack team from storage grids of icons, and sends
 * that team to the server either to save it or to start a challenge or revenge battle. Awake
 * builds every grid and restores the earlier lineup through equipHero and equipPet, which keep the
 * local slot arrays, the UIController slot arrays and the icons' check marks in step. Requests go
 * through NetworkCS.Connect with RevDelegate as callback, and the networkRev coroutine polls
 * RevParam until a reply arrives, then acts on it by packet type. Icon transforms carry their
 * record key in their name, with "0" meaning empty, and every click handler parses that name back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.Tutorials;
using ServerCommon.WorldArena;
using Newtonsoft.Json;

public class ArenaReadyUI : MonoBehaviour
{
	//상대팀 -> 방어팀
	//내팀 -> 공격팀
	public UITexture DefTeamCountry;
	public UILabel DefTeamNickName;
	public UILabel DefTeamPoint;
	/// <summary>
	/// Each defense icon's name holds the shown defender's hero table index, or "0" when the slot
	/// is empty; selectOpenHeroInfoPopupBtn parses it back.
	/// </summary>
	public Transform[] DefTeamIcons;
	public Transform[] DefPetIcons;

	public UITexture AtkTeamCountry;
	public UILabel AtkTeamNickName;
	public UILabel AtkTeamPoint;
	/// <summary>
	/// Each attack icon's name holds the equipped hero's manidx, or "0" for an empty slot.
	/// initAttackTeam fills AtkTeamHeroCompanions by this array's length, so it cannot be longer
	/// than that five-slot array.
	/// </summary>
	public Transform[] AtkTeamIcons;
	/// <summary>
	/// Pet counterpart of AtkTeamIcons, matched against the one-slot AtkTeamPetCompanions array.
	/// </summary>
	public Transform[] AtkPetIcons;

	public GameObject RefreshBtn;
	public UIScrollView StorageScrollView;
	public UIGrid StorageGrid;
	public UIScrollView PetStorageScrollView;
	public UIGrid PetStorageGrid;

	public GameObject HeroOffObj;
	public GameObject PetOffObj;
	public GameObject HeroGridBorad;
	public GameObject PetGridBorad;
	public GameObject NoPetLabel;

	/// <summary>
	/// Set in initPetStorageIcons when the lobby pet list is empty; PetGridBtn uses it to show
	/// NoPetLabel.
	/// </summary>
	private bool bNoHavePet;

	/// <summary>
	/// Prefab loaded in Awake and cloned once per owned hero and once per owned pet into the
	/// storage grids.
	/// </summary>
	GameObject tIconArena;

	private ServerCommon.HeroCompanion equipMemberHeroCompanion = new ServerCommon.HeroCompanion();
	/// <summary>
	/// Local working copy of the five attack slots; an empty slot is a default HeroCompanion whose
	/// idx is 0. equipHero mirrors each change into _uiController.ArenaAttackSetHeroCompanions.
	/// </summary>
	ServerCommon.HeroCompanion[] AtkTeamHeroCompanions = new ServerCommon.HeroCompanion[5];
	/// <summary>
	/// Local working copy of the single pet slot, with the same empty-slot convention as the hero
	/// slots.
	/// </summary>
	ServerCommon.Pets.PetCompanion[] AtkTeamPetCompanions = new ServerCommon.Pets.PetCompanion[1];
	/// <summary>
	/// Skill order edited on this screen; equipTeamIcon appends and removes manidx entries. It is
	/// assigned to and from the controller's ArenaAttackSetAutoSkillInfos in initReadyUI,
	/// SelectOpenAutoSkillPopupBtn and saveArenaAttackSetAutoSkillInfos.
	/// </summary>
	ServerCommon.WorldArena.WorldArenaTeamExtInfo ArenaAttackSetAutoSkillInfos = new ServerCommon.WorldArena.WorldArenaTeamExtInfo();
	/// <summary>
	/// Defense node per slot, filled by setDefTeam and read by the hero info popup handler.
	/// </summary>
	ServerCommon.WorldArena.WorldArenaTeamOverviewNode[] DefTeamHeroNode = new ServerCommon.WorldArena.WorldArenaTeamOverviewNode[5];
	ServerCommon.WorldArena.WorldArenaTeamOverviewNode[] DefTeamPetNode = new ServerCommon.WorldArena.WorldArenaTeamOverviewNode[1];

	/// <summary>
	/// Reused argument list for NetworkCS.Connect; each sender clears it, then adds arguments in
	/// the order the request type takes.
	/// </summary>
	List<object> packet = new List<object>();

	[HideInInspector]
	private UIController _uiController;
	
	/// <summary>
	/// Reply text written by RevDelegate; networkRev waits while it is null and sets it back to
	/// null after handling a reply.
	/// </summary>
	private string RevParam;
		
	/// <summary>
	/// Finds an owned hero by manidx in the controller's hero list; List.Find returns null when
	/// nothing matches.
	/// </summary>
	private HeroCompanion searchHSIdx(long hsidx)
	{
		return _uiController.GetHeroList.heroes.Find (row => row.manidx == hsidx);
	}

	/// <summary>
	/// Same lookup for owned pets, searched in the lobby pet list.
	/// </summary>
	private ServerCommon.Pets.PetCompanion searchPetHSidx(long hsidx)
	{
		return _uiController.GetEnterLobby.petList.Find(row => row.manidx == hsidx);
	}

	private HeroBases searchHeroBases( int _idx )
	{
		return TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
	}

	private ServerCommon.DataTables.Pets.PetPrime searchPetBases(int _idx)
	{
		return TableManagerCS.instance.PetTable.FindPetBase(_idx);
	}

	/// <summary>
	/// Comparison for StorageGrid: icon names are manidx values, each resolved back to its hero.
	/// Order is grade descending, then level descending, then entStep descending, then idx
	/// ascending, then manidx ascending. Example: two grade-5 heroes at levels 30 and 40 put level
	/// 40 first, because the negated CompareTo turns ascending into descending.
	/// </summary>
	int sortByHero( Transform a, Transform b )
	{
		long hsIdxA = long.Parse (a.name);
		long hsIdxB = long.Parse (b.name);
		
		HeroCompanion heroA = searchHSIdx (hsIdxA);
		HeroCompanion heroB = searchHSIdx (hsIdxB);
		
		int gradeA = TableManagerCS.instance.HeroTable.GetGrade (heroA.idx);
		int gradeB = TableManagerCS.instance.HeroTable.GetGrade (heroB.idx);
		
		if(gradeA.Equals(gradeB))
		{
			if(heroA.lv.Equals(heroB.lv))
			{
				if(heroA.entStep.Equals(heroB.entStep))
				{
					if( heroA.idx.Equals( heroB.idx ) ) {
						return heroA.manidx.CompareTo( heroB.manidx );
					}
					return heroA.idx.CompareTo( heroB.idx );
				}
				
				return -heroA.entStep.CompareTo(heroB.entStep);
			}
			
			return -heroA.lv.CompareTo(heroB.lv);
		}
		
		return -gradeA.CompareTo(gradeB);
	}

	/// <summary>
	/// Same ordering as sortByHero for pet icons, except the grade comes from a linear search of
	/// PetTable.bases by uidx.
	/// </summary>
	int sortByPet(Transform a, Transform b)
	{
		long hsIdxA = long.Parse(a.name);
		long hsIdxB = long.Parse(b.name);

		ServerCommon.Pets.PetCompanion heroA = searchPetHSidx(hsIdxA);
		ServerCommon.Pets.PetCompanion heroB = searchPetHSidx(hsIdxB);

		int gradeA = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == heroA.idx).grade;
		int gradeB = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == heroB.idx).grade;

		if (gradeA.Equals(gradeB))
		{
			if (heroA.lv.Equals(heroB.lv))
			{
				if (heroA.entStep.Equals(heroB.entStep))
				{
					if (heroA.idx.Equals(heroB.idx))
					{
						return heroA.manidx.CompareTo(heroB.manidx);
					}
					return heroA.idx.CompareTo(heroB.idx);
				}

				return -heroA.entStep.CompareTo(heroB.entStep);
			}

			return -heroA.lv.CompareTo(heroB.lv);

		}

		return -gradeA.CompareTo(gradeB);
	}

	/// <summary>
	/// Orders transforms by their names parsed as int, ascending; "10" sorts after "9", unlike a
	/// string comparison.
	/// </summary>
	int SortAscMemberByNumber(Transform a, Transform b)
	{
		int sortNumA = int.Parse(a.name);
		int sortNumB = int.Parse(b.name);
		
		if(sortNumA > sortNumB)	return 1;
		if(sortNumA < sortNumB)	return -1;
		
		return 0;
	}

	/// <summary>
	/// Negates String.Compare on names, so the order is textual and descending: "9" comes before
	/// "10" because '9' is greater than '1'.
	/// </summary>
	int SortByDesc(Transform a, Transform b)
	{
		return String.Compare(a.name,b.name) * -1;
	}

	/// <summary>
	/// Yields one frame, then replaces every click handler on the shared back button with
	/// SelectBackBtn, so leaving this screen goes through the save check.
	/// </summary>
	IEnumerator SetBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Clear ();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	//Back
	public void SelectBackBtn()
	{
		// Compares the current slots and skill order with the server's stored attack team. Only on
		// a difference is the team sent as WorldArena_SetAttackTeamRequestParameter, and
		// networkRev leaves the screen after a successful reply; otherwise the screen is left at
		// once.
		if (checkDifferentData (_uiController.WorldArena_EnterResult.attackTeam, _uiController.WorldArena_EnterResult.attackTeamExtInfo))
		{
			packet.Clear();
			TeamSquadParameter team = new TeamSquadParameter();
			// Slots with idx 0 are skipped, and slotidx is 1-based, so slot index 2 is sent as
			// slotidx 3.
			for (int idx = 0; idx < _uiController.ArenaAttackSetHeroCompanions.Length; idx++)
			{
				if (_uiController.ArenaAttackSetHeroCompanions[idx].idx != 0)
				{
					TeamSquadParameter.TeamNode nNode = new TeamSquadParameter.TeamNode();
					nNode.hsidx = _uiController.ArenaAttackSetHeroCompanions[idx].manidx;
					nNode.slotidx = idx + 1;
					team.herolist.Add(nNode);
				}
			}

			for (int idx = 0; idx < _uiController.ArenaAttackSetPetCompanions.Length; idx++)
			{
				if (_uiController.ArenaAttackSetPetCompanions[idx].idx != 0)
				{
					TeamSquadParameter.TeamNode nNode = new TeamSquadParameter.TeamNode();
					nNode.hsidx = _uiController.ArenaAttackSetPetCompanions[idx].manidx;
					nNode.slotidx = idx + 1;
					team.petList.Add(nNode);
				}
			}

			// Builds a fresh ext info with copies of bUseSO and each skill order value instead of
			// sending the controller's own object.
			WorldArenaTeamExtInfo skillExtInfo = new WorldArenaTeamExtInfo();
			skillExtInfo.bUseSO = _uiController.ArenaAttackSetAutoSkillInfos.bUseSO;
			for (int idx = 0; idx < _uiController.ArenaAttackSetAutoSkillInfos.skillOrders.Count; idx++)
			{
				Numeric64 skillOrder = new Numeric64();
				skillOrder.value = _uiController.ArenaAttackSetAutoSkillInfos.skillOrders[idx].value;
				skillExtInfo.skillOrders.Add(skillOrder);
			}

			packet.Add(team);
			packet.Add(skillExtInfo);
			NetworkCS.instance.Connect(PacketType.WorldArena_SetAttackTeamRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
			StartCoroutine(networkRev(PacketType.WorldArena_SetAttackTeamRequestParameter));
		}
		else
		{
			changePopUI ();
		}
	}

	// 스킬순서 설정
	public void SelectOpenAutoSkillPopupBtn()
	{
		// Hands the local skill order to the controller before the popup opens, because the
		// popup's callback saveArenaAttackSetAutoSkillInfos copies the controller's value back
		// into the field.
		_uiController.ArenaAttackSetAutoSkillInfos = ArenaAttackSetAutoSkillInfos;
		PopupManager.instance.MakeArenaTeamInfoPopup (SSLocalization.Format ("Arena", 141), AtkTeamHeroCompanions, AtkTeamPetCompanions, saveArenaAttackSetAutoSkillInfos);
	}

	//팀버프. 빠른장착((가칭))
	public void SelectOpenTeamBuffBtn()
	{
		// Works only when no tutorial is running. The list carries the manidx of all five
		// controller slots, 0 for empty ones, and the popup answers through
		// TeamBuffHeroList_AutoSettingDlg.
		if ((int)TutorialManager.instance.CurrentTutorial == (int)TutorialID.None)
		{
			List<long> heroList = new List<long>();
			for (int i = 0; i < _uiController.ArenaAttackSetHeroCompanions.Length; i++)
			{
				heroList.Add ( _uiController.ArenaAttackSetHeroCompanions [i].manidx );
			}
			PopupManager.instance.MakeTeamBuffRenewalPopup(heroList, new TeamBuffHeroAutoSettingDlg(TeamBuffHeroList_AutoSettingDlg), false);
		}
	}

	/// <summary>
	/// Receives hero table indexes chosen by the popup; for each it picks the owned copy with the
	/// highest team-buff power into TeamBuffSetHeroCompanions, then setEquipTeamBuffTeam swaps the
	/// attack team over to those picks.
	/// </summary>
	private void TeamBuffHeroList_AutoSettingDlg(List<int> _heroList)
	{
		// Every pick starts as an empty record, so a slot that finds no hero stays empty.
		for (int i = 0; i < _uiController.TeamBuffSetHeroCompanions.Length; i++ )
		{
			_uiController.TeamBuffSetHeroCompanions [i] = new HeroCompanion ();
		}

		List<int> heroList = _heroList;

		int i2 = 0;
		// heroList refers to the caller's list, which is padded in place to five entries with -1;
		// heroCount counts positive entries among the first five. Example: [7, 9] becomes [7, 9,
		// -1, -1, -1] with heroCount 2, so slots 0 and 1 are searched.
		for(int i=0; i<5; i++) { if(i >= heroList.Count) heroList.Add(-1); else if(heroList[i] > 0) i2++; }
		int heroCount = i2;

		int maxpower = 0;
		int power = 0;
		
		// 스킬, 장비 포함 팀버프 전투력
		CombatUnitAbilities teamAbilityEquipItem = new CombatUnitAbilities();
		CombatUnitAbilities teamAbilityRune = new CombatUnitAbilities();
		CombatUnitAbilities heroAbilityEquipItem = new CombatUnitAbilities();
		CombatUnitAbilities heroAbilityRune = new CombatUnitAbilities();
		ServerCommon.DataTables.SupportPassiveBuff teamPSBuff = new ServerCommon.DataTables.SupportPassiveBuff ();
		
		// InitAbility keeps default values and is copied over the accumulators to reset them
		// before each hero is measured.
		CombatUnitAbilities InitAbility = new CombatUnitAbilities ();
		for (int i = 0; i < heroCount; i++)
		{
			for(int j=0;j<_uiController.GetHeroList.heroes.Count;j++)
			{
				if(_uiController.GetHeroList.heroes[j].idx == heroList[i])
				{
					teamAbilityEquipItem.CopyFrom( InitAbility );
					teamAbilityRune.CopyFrom( InitAbility );
					heroAbilityRune.CopyFrom( InitAbility );
					
					// GetAbility fills the passed ability objects for this hero; only the team
					// equip and team rune totals feed the score below.
					TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable
					      , teamAbilityEquipItem, teamAbilityRune, heroAbilityEquipItem, _uiController.GetEnterLobby.runes, heroAbilityRune, teamPSBuff);
					
					// Score is attack plus defense plus max HP from both team totals. Example:
					// equip 100/50/400 and rune 10/5/40 give 605. Only a strictly higher score
					// replaces the pick, so among equal scores the first matching copy in the hero
					// list wins.
					maxpower = teamAbilityEquipItem.atkPW + teamAbilityEquipItem.defPW + teamAbilityEquipItem.maxHp +
						teamAbilityRune.atkPW + teamAbilityRune.defPW + teamAbilityRune.maxHp;
					
					if(maxpower > power)
					{
						power = maxpower;
						_uiController.TeamBuffSetHeroCompanions[i] = _uiController.GetHeroList.heroes[j];
					}
				}
			}
			
			// Reset per slot so each slot's best is chosen independently of the previous slot's
			// score.
			power = 0;
			maxpower = 0;
		}
		setEquipTeamBuffTeam();
	}

	public void SelectTeamManagermentUIBtn()
	{
		_uiController.ChangeUI2(UIState.TeamManagement, false);
	}

	/// <summary>
	/// Chooses which hero the equipment screen opens on: the last hero in ArenaEquipExHeroList if
	/// it is still owned, else the first filled attack slot; with neither, CurrentSelectUIdx stays
	/// 0 and bDetailEntryEquip false.
	/// </summary>
	public void SelectEquipEXUIBtn()
	{
		_uiController.CurrentSelectUIdx = 0;
		_uiController.bDetailEntryEquip = false;

		if (_uiController.ArenaEquipExHeroList.Count > 0)
		{
			var lastHero = _uiController.ArenaEquipExHeroList [_uiController.ArenaEquipExHeroList.Count - 1];
			if (lastHero != null && isCheckGetHero (lastHero.idx, lastHero.manidx))
			{
				_uiController.bDetailEntryEquip = true;
				_uiController.CurrentSelectUIdx = lastHero.manidx;

				_uiController.ChangeUI2(UIState.EquipEX, false);
				return;
			}
		}

		for (int i = 0; i < this.AtkTeamHeroCompanions.Length; i++)
		{
			if (AtkTeamHeroCompanions [i].idx != 0)
			{
				_uiController.bDetailEntryEquip = true;
				_uiController.CurrentSelectUIdx = AtkTeamHeroCompanions [i].manidx;
				break;
			}
		}
		
		_uiController.ChangeUI2(UIState.EquipEX, false);
	}

	// 출발 = 게임시작
	public void SelectGameStartBtn()
	{
		// With no heroes at all the start is refused; with some but not all five slots filled a
		// confirmation popup runs startWorldArena on OK; a full team starts at once.
		if(isAllEmptyHeroes())
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format ("Arena", 171));
			return;
		}
		
		if (isEmptyHeroes())
		{
			PopupManager.instance.MakePopup (PopupType.OKCLR, SSLocalization.Format ("Arena", 172), startWorldArena);
			return;
		}
		
		startWorldArena();
	}

	/// <summary>
	/// Requests the opponent's current defense team by matchManidx; networkRev redraws it through
	/// setDefTeam. initReadyUI shows this button only for revenge battles.
	/// </summary>
	public void SelectRefreshBtn()
	{
		packet.Clear();
		packet.Add(_uiController.ArenaReadyBattleEnemyData.matchManidx);
		
		NetworkCS.instance.Connect(PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
		StartCoroutine(networkRev(PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter));
	}
	
	/// <summary>
	/// Click on an attack slot icon: its name gives the hero's manidx, and "0" or less means an
	/// empty slot and is ignored. The hero is dropped from ArenaEquipExHeroList and unequipped from
	/// its slot.
	/// </summary>
	void selectTeamIconBtn()
	{
		Transform teamIcon = UIButton.current.transform;
		long hsIdx = long.Parse (teamIcon.name);
		
		if (hsIdx <= 0)
			return;
		
		SoundPlay.instance.Play (2024);
		
		HeroCompanion control = searchHSIdx (hsIdx);
		Transform selectIconObj = null;
		// When no child matches, selectIconObj ends as the last child checked, so the null test
		// below is reached only for an empty grid.
		for( int i = 0; i < StorageGrid.transform.childCount; i++ )
		{
			selectIconObj = StorageGrid.transform.GetChild(i);
			
			if(control.manidx == long.Parse (selectIconObj.name))
				break;
		}
		
		if (selectIconObj == null)
			return;
		
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(control.manidx == AtkTeamHeroCompanions[i].manidx)
			{
				_uiController.ArenaEquipExHeroList.Remove (control);
				equipHero( i, selectIconObj.gameObject, control, false );
				break;
			}
		}
	}

	/// <summary>
	/// Pet counterpart of selectTeamIconBtn: clicking the equipped pet's slot unequips it and
	/// clears its storage check mark.
	/// </summary>
	void selectPetIconBtn()
	{
		Transform teamIcon = UIButton.current.transform;
		long hsIdx = long.Parse(teamIcon.name);

		if (hsIdx <= 0)
			return;

		SoundPlay.instance.Play(2024);

		ServerCommon.Pets.PetCompanion control = searchPetHSidx(hsIdx);
		Transform selectIconObj = null;
		for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
		{
			selectIconObj = PetStorageGrid.transform.GetChild(i);

			if (control.manidx == long.Parse(selectIconObj.name))
				break;
		}

		if (selectIconObj == null)
			return;

		for (int i = 0; i < AtkTeamPetCompanions.Length; i++)
		{
			if (control.manidx == AtkTeamPetCompanions[i].manidx)
			{
				equipPet(i, selectIconObj.gameObject, control, false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Click on a storage hero toggles it. When all five slots are full, only a hero already in the
	/// team gets past the guard, to be removed. Removal also drops it from ArenaEquipExHeroList;
	/// adding fills the first slot whose idx is 0 and appends the hero to that list.
	/// </summary>
	void selectEquipTeamMemberBtn()
	{
		Transform selectIconObj = UIButton.current.transform;
		long hsIdx = long.Parse(selectIconObj.name);

		if (isFullHeroes() && !isEquipTeam(hsIdx))
			return;

		SoundPlay.instance.Play(2024);

		HeroCompanion selectControl = searchHSIdx(hsIdx);

		//이미 팀에 있는애들 제거
		for (int i = 0; i < AtkTeamHeroCompanions.Length; i++)
		{
			if (selectControl.manidx == AtkTeamHeroCompanions[i].manidx)
			{
				_uiController.ArenaEquipExHeroList.Remove (selectControl);
				equipHero(i, selectIconObj.gameObject, selectControl, false);
				return;
			}
		}

		//팀에 넣는다
		for (int i = 0; i < AtkTeamHeroCompanions.Length; i++)
		{
			if (AtkTeamHeroCompanions [i].idx == 0 )
			{
				_uiController.ArenaEquipExHeroList.Add (selectControl);
				equipHero (i, selectIconObj.gameObject, selectControl, true);
				return;
			}
		}
	}

	/// <summary>
	/// Toggles a storage pet. The add loop returns during its first pass, so a newly chosen pet
	/// goes into slot 0; equipPetStorageIcon clears every pet check mark first, so the previous
	/// pet's mark disappears.
	/// </summary>
	void selectEquipPetMemberBtn()
	{
		Transform selectIconObj = UIButton.current.transform;
		long hsIdx = long.Parse(selectIconObj.name);

		SoundPlay.instance.Play(2024);

		ServerCommon.Pets.PetCompanion selectControl = searchPetHSidx(hsIdx);

		//이미 팀에 있는애들 제거
		for (int i = 0; i < AtkTeamPetCompanions.Length; i++)
		{
			if (selectControl.manidx == AtkTeamPetCompanions[i].manidx)
			{
				equipPet(i, selectIconObj.gameObject, selectControl, false);
				return;
			}
		}

		//팀에 넣는다
		for (int i = 0; i < AtkTeamPetCompanions.Length; i++)
		{
			equipPet(i, selectIconObj.gameObject, selectControl, true);
			return;
		}
	}

	/// <summary>
	/// Defense icons carry a hero table index, not a manidx. The popup opens for the first defense
	/// slot whose node heroidx equals the base's uidx, so two defenders of the same hero both show
	/// the first slot's node.
	/// </summary>
	void selectOpenHeroInfoPopupBtn()
	{
		Transform selectIconObj = UIEventTrigger.current.transform;
		int heroIdx = int.Parse (selectIconObj.name);
		
		if (heroIdx <= 0)
			return;
		
		HeroBases heroBase = searchHeroBases(heroIdx);
		
		if (heroBase == null)
			return;
		
		for( int i = 0; i < DefTeamHeroNode.Length; i++ )
		{
			if(DefTeamHeroNode[i].heroidx == heroBase.uidx)
			{
				PopupManager.instance.MakeArenaHeroInfo( heroBase, DefTeamHeroNode[i] );
				break;
			}
		}
	}

	/// <summary>
	/// Pet counterpart of selectOpenHeroInfoPopupBtn, using DefTeamPetNode and the pet table.
	/// </summary>
	void selectOpenPetInfoPopupBtn()
	{
		Transform selectIconObj = UIEventTrigger.current.transform;
		int heroIdx = int.Parse(selectIconObj.name);

		if (heroIdx <= 0)
			return;

		ServerCommon.DataTables.Pets.PetPrime petBase = searchPetBases(heroIdx);

		if (petBase == null)
			return;

		for (int i = 0; i < DefTeamPetNode.Length; i++)
		{
			if (DefTeamPetNode[i].heroidx == petBase.uidx)
			{
				PopupManager.instance.MakeArenaPetInfo(petBase, DefTeamPetNode[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Network callback: stores the reply text for networkRev to pick up on its next frame.
	/// </summary>
	void RevDelegate(ref string param)
	{
		RevParam = param;
	}
	
	/// <summary>
	/// Polls once per frame until RevParam is set, then checks NetworkCS.ResultValue: 0 means
	/// success and the reply is deserialized according to the request type; any other value goes to
	/// CheckNetworkError. RevParam is cleared in both cases so the next request waits afresh.
	/// </summary>
	IEnumerator networkRev(PacketType _pType)
	{
		do
		{
			yield return null;
		}
		while( RevParam == null );

		if(NetworkCS.ResultValue == 0)
		{
			switch(_pType)
			{
			case PacketType.WorldArena_StartChallengeRequestParameter:
				{
					WorldArena_StartChallengeResultParameter res = JsonConvert.DeserializeObject<WorldArena_StartChallengeResultParameter>(RevParam);
					startBattle(res.info);

					// Only the challenge reply updates the active limit info; startWorldArena
					// reads that info for its confirmation text.
					ManagerCS.instance.UpdateActiveLimitInfo(_pType, res.limit);
				}
				break;
			case PacketType.WorldArena_StartRevengeRequestParameter:
				{
					WorldArena_StartRevengeResultParameter res = JsonConvert.DeserializeObject<WorldArena_StartRevengeResultParameter>(RevParam);
					startBattle(res.info);
				}
				break;
			case PacketType.WorldArena_GetRecentDefenseTeamInfoRequestParameter:
				{
					WorldArena_GetRecentDefenseTeamInfoResultParameter packet = JsonConvert.DeserializeObject<WorldArena_GetRecentDefenseTeamInfoResultParameter>(RevParam);
					setDefTeam( packet.teaminfo_overview );
				}
				break;
			case PacketType.WorldArena_SetAttackTeamRequestParameter:
				{
					WorldArena_SetAttackTeamResultParameter result = JsonConvert.DeserializeObject<WorldArena_SetAttackTeamResultParameter>(RevParam);
				}
				// Leaving the screen after a save happens only on a successful reply, since
				// failures take the else branch.
				changePopUI();
				break;
			}
		}
		else
		{
			NetworkCS.CheckNetworkError(null);
		}
		
		RevParam = null;
	}
	
	/// <summary>
	/// Runs before Start. An exception from the UIObject lookup is caught and ignored, and the icon
	/// prefab is loaded before initReadyUI clones it.
	/// </summary>
	void Awake()
	{
		try {
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		} catch (Exception) {
			
		}
		
		tIconArena = Resmanager.Load("UI/Icon/New_IconArena", "prefab") as GameObject;

		initReadyUI ();
	}

	/// <summary>
	/// Rebinds the back button and, for challenge battles only, starts the challenge-ready tutorial
	/// when CheckTutorial returns false for it.
	/// </summary>
	void Start()
	{
		StartCoroutine (SetBackBtn());

		if (_uiController.bArenaChallengeBattle && !TutorialManager.instance.CheckTutorial(TutorialID.Arena_ChallengeReady))
		{
			TutorialManager.instance.StartTutorial(TutorialID.Arena_ChallengeReady, null);
		}
	}

	/// <summary>
	/// Order matters: the defense and attack panels reset slots and icons, and the storage grids
	/// create the icons that later loops match by name. Unless the team was already edited
	/// (bArenaEquip), controller slots and skill order are rebuilt from the server's stored attack
	/// team, keeping only entries still owned. Last, each controller slot is re-equipped onto the
	/// new icons.
	/// </summary>
	void initReadyUI()
	{
		initDefenseTeam ();
		initAttackTeam ();
		initStorageIcons ();
		initPetStorageIcons();

		if (_uiController.bArenaRevengeBattle)
		{
			RefreshBtn.SetActive(true);
		}
		else
		{
			RefreshBtn.SetActive(false);
		}

		if (!_uiController.bArenaEquip)
		{
			HeroCompanion control = null;

			// Position i in the server herolist maps straight to slot i; the node's slotidx is not
			// read here.
			for (int i = 0; i < _uiController.WorldArena_EnterResult.attackTeam.herolist.Count; i++)
			{
				if( _uiController.WorldArena_EnterResult.attackTeam.herolist[i].hsidx != 0 )
				{
					control = searchHSIdx (_uiController.WorldArena_EnterResult.attackTeam.herolist [i].hsidx);
									
					if (control != null && isCheckGetHero(control.idx, control.manidx))
					{
						_uiController.ArenaAttackSetHeroCompanions [i] = control;
					}
				}
			}

			ServerCommon.Pets.PetCompanion Petcontrol = null;

			for (int i = 0; i < _uiController.WorldArena_EnterResult.attackTeam.petList.Count; i++)
			{
				if (_uiController.WorldArena_EnterResult.attackTeam.petList[i].hsidx != 0)
				{
					Petcontrol = searchPetHSidx(_uiController.WorldArena_EnterResult.attackTeam.petList[i].hsidx);

					if (Petcontrol != null && isCheckGetPet(Petcontrol.idx, Petcontrol.manidx))
					{
						_uiController.ArenaAttackSetPetCompanions[i] = Petcontrol;
					}
				}
			}

			 
			
			HeroCompanion heroControl = null;
			
			// Skill order entries are kept only for heroes still owned, so the restored order can
			// be shorter than the server's.
			_uiController.ArenaAttackSetAutoSkillInfos.bUseSO = _uiController.WorldArena_EnterResult.attackTeamExtInfo.bUseSO;
			for( int i = 0; i < _uiController.WorldArena_EnterResult.attackTeamExtInfo.skillOrders.Count; i++)
			{
				heroControl = searchHSIdx(_uiController.WorldArena_EnterResult.attackTeamExtInfo.skillOrders[i].value);
				if (heroControl != null && isCheckGetHero(heroControl.idx, heroControl.manidx))
				{
					_uiController.ArenaAttackSetAutoSkillInfos.skillOrders.Add(_uiController.WorldArena_EnterResult.attackTeamExtInfo.skillOrders[i]);
				}
			}
		}

		Transform localIcon = null;
		// A slot whose manidx matches no storage icon, including an empty slot, gets no equipHero
		// call here.
		for (int i = 0; i < _uiController.ArenaAttackSetHeroCompanions.Length; i++)
		{
			for (int j = 0; j < StorageGrid.transform.childCount; j++)
			{
				localIcon = StorageGrid.transform.GetChild(j);
				
				if(_uiController.ArenaAttackSetHeroCompanions[i].manidx == long.Parse (localIcon.name))
				{
					equipHero(i, localIcon.gameObject, _uiController.ArenaAttackSetHeroCompanions[i], true);
					break;
				}
			}
		}
		// Replaces the skill order that equipHero appended to in the loop above with the
		// controller's restored order, so the stored sequence takes precedence over slot order.
		ArenaAttackSetAutoSkillInfos = _uiController.ArenaAttackSetAutoSkillInfos;

		// 펫 초기화
		for (int i = 0; i < _uiController.ArenaAttackSetPetCompanions.Length; i++)
		{
			for (int j = 0; j < PetStorageGrid.transform.childCount; j++)
			{
				localIcon = PetStorageGrid.transform.GetChild(j);

				if (_uiController.ArenaAttackSetPetCompanions[i].manidx == long.Parse(localIcon.name))
				{
					equipPet(i, localIcon.gameObject, _uiController.ArenaAttackSetPetCompanions[i], true);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the defense node arrays, shows the opponent's name and rank points, draws their team
	/// from the cached JSON, and loads their country flag in a coroutine.
	/// </summary>
	void initDefenseTeam()
	{
		for (int i = 0; i < DefTeamHeroNode.Length; i++)
		{
			DefTeamHeroNode [i] = new ServerCommon.WorldArena.WorldArenaTeamOverviewNode ();
		}

		for (int i = 0; i < DefTeamPetNode.Length; i++)
		{
			DefTeamPetNode[i] = new ServerCommon.WorldArena.WorldArenaTeamOverviewNode();
		}

		DefTeamNickName.text = _uiController.ArenaReadyBattleEnemyData.nickname;
		DefTeamPoint.text = _uiController.ArenaReadyBattleEnemyData.rankpoint.ToString ();

		setDefTeam( _uiController.ArenaReadyBattleEnemyData.teamoverview_Json );

		StartCoroutine( ManagerCS.instance.GetCountryFlag(_uiController.ArenaReadyBattleEnemyData.countryCode, DefTeamCountry));
	}
	
	/// <summary>
	/// Resets every local slot to an empty record, sets each attack icon's name to "0" with its off
	/// cover shown, and binds hero and pet slot icons to their click handlers.
	/// </summary>
	void initAttackTeam()
	{
		AtkTeamNickName.text = _uiController.ArenaReadyBattleMyData.nickname;
		AtkTeamPoint.text = _uiController.ArenaReadyBattleMyData.rankpoint.ToString ();

		for (int i = 0; i < AtkTeamIcons.Length; i++)
		{
			AtkTeamHeroCompanions [i] = new ServerCommon.HeroCompanion ();
		}

		for (int i = 0; i < AtkPetIcons.Length; i++)
		{
			AtkTeamPetCompanions[i] = new ServerCommon.Pets.PetCompanion();
		}

		for (int j = 0; j < AtkTeamIcons.Length; j++)
		{
			AtkTeamIcons[j].name = "0";
			AtkTeamIcons[j].FindChild("off").gameObject.SetActive(true);
			AtkTeamIcons[j].GetComponent<UIButton> ().onClick.Clear ();
			EventDelegate.Set (AtkTeamIcons [j].GetComponent<UIButton> ().onClick, selectTeamIconBtn);
		}

		for (int j = 0; j < AtkPetIcons.Length; j++)
		{
			AtkPetIcons[j].name = "0";
			AtkPetIcons[j].FindChild("off").gameObject.SetActive(true);
			AtkPetIcons[j].GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set(AtkPetIcons[j].GetComponent<UIButton>().onClick, selectPetIconBtn);
		}

		StartCoroutine( ManagerCS.instance.GetCountryFlag(_uiController.ArenaReadyBattleMyData.countryCode, AtkTeamCountry));
	}
	
	/// <summary>
	/// Creates one icon per owned hero, named by manidx, hides its check mark and binds it to
	/// selectEquipTeamMemberBtn; the grid is then sorted with sortByHero, which resolves each name
	/// back to a hero.
	/// </summary>
	void initStorageIcons()
	{
		GameObject localIcon = null;
		HeroCompanion hero = null;
		HeroBases heroBase = null;
		
		
		for(int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			hero = _uiController.GetHeroList.heroes[i];
			
			heroBase = searchHeroBases( hero.idx );
			
			localIcon = NGUITools.AddChild( StorageGrid.gameObject, tIconArena );
			localIcon.name = hero.manidx.ToString();
			
			setHeroIcon( localIcon, hero );
			localIcon.transform.FindChild("Check").gameObject.SetActive(false);
			localIcon.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(heroBase.grade);
			localIcon.transform.GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set( localIcon.transform.GetComponent<UIButton> ().onClick, selectEquipTeamMemberBtn );
		}
		
		StorageGrid.sorting = UIGrid.Sorting.Custom;
		StorageGrid.onCustomSort = sortByHero;
		StorageGrid.Reposition();
		
		StorageScrollView.ResetPosition();
	}

	/// <summary>
	/// Pet counterpart of initStorageIcons; it also records whether any pet is owned for
	/// PetGridBtn.
	/// </summary>
	void initPetStorageIcons()
	{
		GameObject localIcon = null;
		ServerCommon.Pets.PetCompanion pet = null;
		ServerCommon.DataTables.Pets.PetPrime petBase = null;

		bNoHavePet = _uiController.GetEnterLobby.petList.Count == 0;

		for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; i++)
		{
			pet = _uiController.GetEnterLobby.petList[i];

			petBase = searchPetBases(pet.idx);

			localIcon = NGUITools.AddChild(PetStorageGrid.gameObject, tIconArena);
			localIcon.name = pet.manidx.ToString();

			setPetIcon(localIcon, pet);
			localIcon.transform.FindChild("Check").gameObject.SetActive(false);
			localIcon.transform.GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set(localIcon.transform.GetComponent<UIButton>().onClick, selectEquipPetMemberBtn);
		}

		PetStorageGrid.sorting = UIGrid.Sorting.Custom;
		PetStorageGrid.onCustomSort = sortByPet;
		PetStorageGrid.Reposition();

		PetStorageScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Fills an icon prefab's child widgets by path. When specialStep is positive, 'specialpowerLv'
	/// shows entStep plus specialStep and 'Strong' is hidden; entStep 5 with specialStep 2 shows 7.
	/// Otherwise 'Strong' appears only when entStep is above 0.
	/// </summary>
	void setHeroIcon( GameObject obj, HeroCompanion hero )
	{
		HeroBases heroBase = searchHeroBases( hero.idx );
		int grade = heroBase.grade;
		
		string currentIconUrl = ManagerCS.instance.GetHeroCostumeIcon(hero.idx, hero.costidx, hero.cosmanidx);

		obj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, currentIconUrl);
		obj.transform.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 148, hero.lv); // Lv.3
		
		if ( hero.specialStep > 0 )
		{
			obj.transform.FindChild("Strong").gameObject.SetActive(false);
			obj.transform.FindChild( "specialpowerLv" ).gameObject.SetActive(true);
			obj.transform.FindChild( "specialpowerLv" ).GetComponent<UILabel>().text = (hero.entStep + hero.specialStep).ToString();
		}
		else
		{
			obj.transform.FindChild( "specialpowerLv" ).gameObject.SetActive(false);
			if ( hero.entStep <= 0 )
			{
				obj.transform.FindChild("Strong").gameObject.SetActive(false);
			}
			else
			{
				obj.transform.FindChild("Strong").gameObject.SetActive(true);
				obj.transform.FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 149, hero.entStep);
			}
		}
		
		obj.transform.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck ( DefineClass.ProductType.Hero, hero.maxlv, grade );
		obj.transform.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect ();
		obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
		
		// Synastry is hidden first so an icon redrawn for a hero without a synastry does not keep
		// the previous hero's sprite.
		obj.transform.FindChild("Synastry").gameObject.SetActive (false);
		if(heroBase.hero_synastry != 0)
		{
			obj.transform.FindChild("Synastry").gameObject.SetActive (true);
			obj.transform.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(heroBase.hero_synastry);
		}
	}

	/// <summary>
	/// Pets have no special step; the photo comes from the pet base's g_index. Synastry is hidden
	/// when the shared prefab has that child.
	/// </summary>
	void setPetIcon(GameObject obj, ServerCommon.Pets.PetCompanion pet)
	{
		ServerCommon.DataTables.Pets.PetPrime petBase = searchPetBases(pet.idx);
		int grade = petBase.grade;

		obj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petBase.g_index);
		obj.transform.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 148, pet.lv); // Lv.3

		if (pet.entStep <= 0)
		{
			obj.transform.FindChild("Strong").gameObject.SetActive(false);
		}
		else
		{
			obj.transform.FindChild("Strong").gameObject.SetActive(true);
			obj.transform.FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, pet.entStep);
		}

		obj.transform.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck (DefineClass.ProductType.Pet, pet.maxlv, grade);
		obj.transform.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect ();
		obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(grade);
		
		
		if (obj.transform.FindChild("Synastry") != null)
			obj.transform.FindChild("Synastry").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Slot changes go through here: the storage icon, then the slot icon and local slot, are
	/// updated, then the slot is mirrored into the controller. bArenaEquip makes a later
	/// initReadyUI keep the edited team instead of reloading the server's, and an empty controller
	/// skill order turns bUseSO off.
	/// </summary>
	void equipHero( int index, GameObject obj, HeroCompanion hero, bool equip )
	{
		equipStorageIcon ( index, obj, hero, equip );
		equipTeamIcon ( index, hero, equip );
		
		_uiController.bArenaEquip = true;
		// Must run after equipTeamIcon, because it copies the local slot that call has just
		// updated.
		_uiController.ArenaAttackSetHeroCompanions [index] = AtkTeamHeroCompanions [index];

		if(_uiController.ArenaAttackSetAutoSkillInfos.skillOrders.Count <= 0)
		{
			_uiController.ArenaAttackSetAutoSkillInfos.bUseSO = false;
		}
	}

	/// <summary>
	/// Pet counterpart of equipHero; pets have no skill order to touch.
	/// </summary>
	void equipPet(int index, GameObject obj, ServerCommon.Pets.PetCompanion hero, bool equip)
	{
		equipPetStorageIcon(index, obj, hero, equip);
		equipPetIcon(index, hero, equip);

		_uiController.bArenaEquip = true;
		_uiController.ArenaAttackSetPetCompanions[index] = AtkTeamPetCompanions[index];
	}

	/// <summary>
	/// Equipping shows the check mark and marks other copies of the same hero (same idx, other
	/// manidx) with 'un'; unequipping hides the check and clears 'un' on every copy with that idx.
	/// </summary>
	void equipStorageIcon( int index, GameObject obj, HeroCompanion hero, bool equip )
	{
		if( equip )
		{
			obj.transform.FindChild("Check").gameObject.SetActive(true);
			
			onRepeatEquipStorageIcons (hero);
			
			setHeroIcon ( obj, hero );
		}
		else
		{
			obj.transform.FindChild("Check").gameObject.SetActive(false);
			
			offRepeatEquipStorageIcons (hero);
		}
	}

	/// <summary>
	/// Equipping first clears every pet check mark and then checks this icon, so only one pet icon
	/// stays checked; unequipping clears all pet check marks.
	/// </summary>
	void equipPetStorageIcon(int index, GameObject obj, ServerCommon.Pets.PetCompanion hero, bool equip)
	{
		if (equip)
		{
			onRepeatEquipPetStorageIcons();

			obj.transform.FindChild("Check").gameObject.SetActive(true);

			setPetIcon(obj, hero);
		}
		else
		{
			obj.transform.FindChild("Check").gameObject.SetActive(false);

			offRepeatEquipStoragePetIcons();
		}
	}
	
	/// <summary>
	/// Equipping stores the hero in the slot, appends its manidx to the local skill order and shows
	/// it on icon index. Unequipping empties the slot and removes the first skill order entry with
	/// that manidx; order [11, 22, 33] without 22 becomes [11, 33].
	/// </summary>
	void equipTeamIcon( int index, HeroCompanion hero, bool equip )
	{
		if( equip ) {
			AtkTeamHeroCompanions [index] = hero;

			Numeric64 skillOrderinfo = new Numeric64();
			skillOrderinfo.value = hero.manidx;
			ArenaAttackSetAutoSkillInfos.skillOrders.Add(skillOrderinfo);

			AtkTeamIcons[index].name = hero.manidx.ToString();
			AtkTeamIcons[index].FindChild("off").gameObject.SetActive(false);
			setHeroIcon ( AtkTeamIcons[index].gameObject, hero );
		} else {
			AtkTeamHeroCompanions [index] = new ServerCommon.HeroCompanion ();

			for(int i=0; i<ArenaAttackSetAutoSkillInfos.skillOrders.Count; i++)
			{
				if(ArenaAttackSetAutoSkillInfos.skillOrders[i].value == hero.manidx)
				{
					ArenaAttackSetAutoSkillInfos.skillOrders.Remove(ArenaAttackSetAutoSkillInfos.skillOrders[i]);
					break;
				}
			}
			
			AtkTeamIcons[index].name = "0";
			AtkTeamIcons[index].FindChild("off").gameObject.SetActive(true);
		}
	}

	void equipPetIcon(int index, ServerCommon.Pets.PetCompanion hero, bool equip)
	{
		if (equip)
		{
			AtkTeamPetCompanions[index] = hero;

			AtkPetIcons[index].name = hero.manidx.ToString();
			AtkPetIcons[index].FindChild("off").gameObject.SetActive(false);
			setPetIcon(AtkPetIcons[index].gameObject, hero);
		}
		else
		{
			AtkTeamPetCompanions[index] = new ServerCommon.Pets.PetCompanion();

			AtkPetIcons[index].name = "0";
			AtkPetIcons[index].FindChild("off").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Marks every other owned copy of the equipped hero with 'un', matching by idx but skipping
	/// the equipped manidx.
	/// </summary>
	void onRepeatEquipStorageIcons( HeroCompanion hero )
	{
		Transform localIcon = null;
		for( int i = 0; i < StorageGrid.transform.childCount; i++ )
		{
			localIcon = StorageGrid.transform.GetChild(i);
			HeroCompanion control = searchHSIdx (long.Parse( localIcon.name ));
			
			if (control.idx == hero.idx && control.manidx != hero.manidx)
			{
				localIcon.FindChild("un").gameObject.SetActive(true);
			}
		}
	}

	void onRepeatEquipPetStorageIcons()
	{
		Transform localIcon = null;
		for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
		{
			localIcon = PetStorageGrid.transform.GetChild(i);
			localIcon.FindChild("Check").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clears 'un' on every storage icon with the same hero idx, including the icon being
	/// unequipped.
	/// </summary>
	void offRepeatEquipStorageIcons( HeroCompanion hero )
	{
		Transform localIcon = null;
		for( int i = 0; i < StorageGrid.transform.childCount; i++ )
		{
			localIcon = StorageGrid.transform.GetChild(i);
			HeroCompanion control = searchHSIdx (long.Parse( localIcon.name ));
			
			if ( control.idx == hero.idx && localIcon.FindChild("un").gameObject.activeInHierarchy )
			{
				localIcon.FindChild("un").gameObject.SetActive(false);
			}
		}
	}

	void offRepeatEquipStoragePetIcons()
	{
		Transform localIcon = null;
		for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
		{
			localIcon = PetStorageGrid.transform.GetChild(i);
			if (localIcon.FindChild("Check").gameObject.activeInHierarchy)
			{
				localIcon.FindChild("Check").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// True as soon as any slot has idx 0, so a team of four counts as having empty slots.
	/// </summary>
	bool isEmptyHeroes()
	{
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].idx == 0)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True only when all five slots have a nonzero idx.
	/// </summary>
	bool isFullHeroes()
	{
		bool result = false;
		int num = 0;
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].idx != 0)
			{
				num++;
			}
		}
		
		if (num >= AtkTeamHeroCompanions.Length)
		{
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// True when the manidx sits in any attack slot.
	/// </summary>
	bool isEquipTeam(long _manidx)
	{
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].manidx == _manidx)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True only when every slot has idx 0.
	/// </summary>
	bool isAllEmptyHeroes()
	{
		bool result = false;
		int num = 0;
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].idx == 0)
			{
				num++;
			}
		}
		
		if (num >= AtkTeamHeroCompanions.Length)
		{
			result = true;
		}
		
		return result;
	}

	/// <summary>
	/// Applies the auto-picked team: unequips every current hero through equipHero, clears
	/// ArenaEquipExHeroList, equips each TeamBuffSetHeroCompanions entry into the same slot index
	/// and records it in that list, then resets the picks to empty records. Empty picks have manidx
	/// 0 and match no icon.
	/// </summary>
	void setEquipTeamBuffTeam()
	{
		Transform localIcon = null;
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].idx != 0)
			{
				for( int j = 0; j < StorageGrid.transform.childCount; j++ )
				{
					localIcon = StorageGrid.transform.GetChild(j);
					
					if(AtkTeamHeroCompanions[i].manidx == long.Parse (localIcon.name))
					{
						equipHero( i, localIcon.gameObject, AtkTeamHeroCompanions[i], false );
						break;
					}
				}
			}
		}

		_uiController.ArenaEquipExHeroList.Clear ();

		localIcon = null;
		for( int i = 0; i < _uiController.TeamBuffSetHeroCompanions.Length; i++ )
		{
			for( int j = 0; j < StorageGrid.transform.childCount; j++ )
			{
				localIcon = StorageGrid.transform.GetChild(j);
				
				if(_uiController.TeamBuffSetHeroCompanions[i].manidx == long.Parse (localIcon.name))
				{
					_uiController.ArenaEquipExHeroList.Add (_uiController.TeamBuffSetHeroCompanions [i]);

					equipHero( i, localIcon.gameObject, _uiController.TeamBuffSetHeroCompanions[i], true );
					break;
				}
			}
		}

		for (int i = 0; i < _uiController.TeamBuffSetHeroCompanions.Length; i++ )
		{
			_uiController.TeamBuffSetHeroCompanions [i] = new HeroCompanion ();
		}
	}
	
	/// <summary>
	/// Builds the battle request from the local slots with 1-based slotidx, then sends match id,
	/// team, the controller's skill order info and the cash flag in that order; networkRev handles
	/// the reply by packet type.
	/// </summary>
	void requestToServerBattle(PacketType _type, bool _useCash)
	{
		TeamSquadParameter team = new TeamSquadParameter();
		for( int i = 0; i < AtkTeamHeroCompanions.Length; i++ )
		{
			if(AtkTeamHeroCompanions[i].idx != 0)
			{
				TeamSquadParameter.TeamNode nNode = new TeamSquadParameter.TeamNode();
				nNode.hsidx = AtkTeamHeroCompanions[i].manidx;
				nNode.slotidx = i + 1;
				team.herolist.Add(nNode);
			}
		}

		for (int i = 0; i < AtkTeamPetCompanions.Length; i++)
		{
			if (AtkTeamPetCompanions[i].idx != 0)
			{
				TeamSquadParameter.TeamNode nNode = new TeamSquadParameter.TeamNode();
				nNode.hsidx = AtkTeamPetCompanions[i].manidx;
				nNode.slotidx = i + 1;
				team.petList.Add(nNode);
			}
		}

		// Adds a default node when the pet array has length zero, so petList is not sent empty in
		// that case.
		if (AtkTeamPetCompanions.Length.Equals(0))
		{
			TeamSquadParameter.TeamNode nNode = new TeamSquadParameter.TeamNode();
			team.petList.Add(nNode);
		}
		
		packet.Clear();
		packet.Add(_uiController.ArenaReadyBattleEnemyData.matchManidx);
		packet.Add(team);
		packet.Add(_uiController.ArenaAttackSetAutoSkillInfos);
		packet.Add(_useCash);
		
		NetworkCS.instance.Connect(_type, packet, new delegateReceiveMessage(RevDelegate), false);
		StartCoroutine(networkRev(_type));
	}
	
	/// <summary>
	/// Hands the server's battle info and both players' data to ManagerCS, converts each side's
	/// skill order from manidx values into indexes within that side's armyForces, sets the buff,
	/// then loads the PVP map.
	/// </summary>
	void startBattle( WorldArena_StartResultInfo _info )
	{
		ManagerCS.instance.ArenaData = _info;
		ManagerCS.instance.ArenaMyData = _uiController.ArenaReadyBattleMyData;
		ManagerCS.instance.ArenaEnemyData = _uiController.ArenaReadyBattleEnemyData;
		ManagerCS.instance.PvpCustomSkillOrder.Clear ();
		ManagerCS.instance.bPvpCustomSkillOrder = ManagerCS.instance.ArenaData.my_team.teamExtInfo.bUseSO;
		if (ManagerCS.instance.bPvpCustomSkillOrder)
		{
			// Example: armyForces with manidx [50, 60, 70] and skill order [70, 50] give the index
			// list [2, 0]; values with no matching unit are dropped.
			for (int i=0; i<ManagerCS.instance.ArenaData.my_team.teamExtInfo.skillOrders.Count; i++)
			{
				for (int j=0; j<ManagerCS.instance.ArenaData.my_team.armyForces.Count; j++)
				{
					if (ManagerCS.instance.ArenaData.my_team.armyForces [j].owninfo.manidx == ManagerCS.instance.ArenaData.my_team.teamExtInfo.skillOrders [i].value)
					{
						ManagerCS.instance.PvpCustomSkillOrder.Add (j);
						break;
					}
				}
			}

			// checkBattleSkillOrder returns true only for a list as long as the unit list; a
			// shorter list is padded with the missing indexes but the custom order is turned off.
			if (!checkBattleSkillOrder (ManagerCS.instance.ArenaData.my_team.armyForces, ManagerCS.instance.PvpCustomSkillOrder))
			{
				ManagerCS.instance.bPvpCustomSkillOrder = false;
			}

		}
		ManagerCS.instance.PvpEnemyCustomSkillOrder.Clear ();
		ManagerCS.instance.bPvpEnemyCustomSkillOrder = ManagerCS.instance.ArenaData.enemy_team.teamExtInfo.bUseSO;
		if (ManagerCS.instance.bPvpEnemyCustomSkillOrder)
		{
			for (int i=0; i<ManagerCS.instance.ArenaData.enemy_team.teamExtInfo.skillOrders.Count; i++)
			{
				for (int j=0; j<ManagerCS.instance.ArenaData.enemy_team.armyForces.Count; j++)
				{
					if (ManagerCS.instance.ArenaData.enemy_team.armyForces [j].owninfo.manidx == ManagerCS.instance.ArenaData.enemy_team.teamExtInfo.skillOrders [i].value)
					{
						ManagerCS.instance.PvpEnemyCustomSkillOrder.Add (j);
						break;
					}
				}
			}

			if (!checkBattleSkillOrder (ManagerCS.instance.ArenaData.enemy_team.armyForces, ManagerCS.instance.PvpEnemyCustomSkillOrder))
			{
				ManagerCS.instance.bPvpEnemyCustomSkillOrder = false;
			}
		}

		ManagerCS.instance.bArenaChallengeBattle = _uiController.bArenaChallengeBattle;
		ManagerCS.instance.bArenaRevengeBattle = _uiController.bArenaRevengeBattle;

		// Revenge battles get no arena buff; challenges use the buff from the arena enter result.
		if( _uiController.bArenaRevengeBattle )
		{
			ManagerCS.instance.ArenaBuff = null;
		}
		else
		{
			ManagerCS.instance.ArenaBuff = _uiController.WorldArena_EnterResult.myBuff;
		}

		ManagerCS.instance.InitInGameSetting( GAME_TYPE.PVP_GAME_TYPE );
		
		string mapName = ManagerCS.instance.GetPVPMapName( );
		NetworkCS._TopPresubtype = TopUI.TopSubType.ETC;

		StartCoroutine(ManagerCS.instance.CorutineLoadLevel(mapName ));
	}
	
	/// <summary>
	/// Defaults to the challenge request and switches to revenge only when the challenge flag is
	/// off and the revenge flag on. With no plays left (CurrentPlay at or below 0) the battle costs
	/// cash: too little cash offers the store, otherwise a confirmation shows the price before the
	/// request is sent with _useCash true.
	/// </summary>
	void startWorldArena()
	{
		PacketType type = PacketType.WorldArena_StartChallengeRequestParameter;
		if (_uiController.bArenaChallengeBattle)
		{
			type = PacketType.WorldArena_StartChallengeRequestParameter;
		}
		else if (_uiController.bArenaRevengeBattle)
		{
			type = PacketType.WorldArena_StartRevengeRequestParameter;
		}

		if (_uiController._FinaceObject.ArenaTimer.CurrentPlay <= 0)
		{
			if(_uiController._FinaceObject._Finance.cash < GameConstraints.WorldArena_UseDia)
			{
				PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Format ("arenaReady", 13), _uiController._FinaceObject.GoStoreDia );
				return;
			}

			string contextStr = SSLocalization.Format( "Arena", 52, GameConstraints.WorldArena_UseDia );
			// The limit line uses the challenge request's limit info for both battle types and is
			// added only when that info exists.
			ProtocolDailyActiveLimitContext protocolDailyActiveLimitContext = ManagerCS.instance.GetActiveLimitInfo(PacketType.WorldArena_StartChallengeRequestParameter);
			if (protocolDailyActiveLimitContext != null)
			{
				contextStr += "\n" + SSLocalization.Format("mainlobby", 638, protocolDailyActiveLimitContext.cur, protocolDailyActiveLimitContext.max) ;
			}

			PopupManager.instance.MakePopup (PopupType.OKCLR, contextStr, () => {
				requestToServerBattle(type, true);
			});
		}
		else
		{
			requestToServerBattle(type, false);
		}
	}

	/// <summary>
	/// Popup callback that takes the skill order the popup saved on the controller.
	/// </summary>
	void saveArenaAttackSetAutoSkillInfos()
	{
		ArenaAttackSetAutoSkillInfos = _uiController.ArenaAttackSetAutoSkillInfos;
	}
	
	/// <summary>
	/// Resets every defense icon to empty with no click handler, then, for non-null JSON, draws the
	/// node for each 1-based slot. Slots with no node or heroidx 0 stay empty, and their
	/// DefTeamHeroNode or DefTeamPetNode entry is not overwritten.
	/// </summary>
	void setDefTeam( string _teamJson )
	{
		for (int i = 0; i < DefTeamIcons.Length; i++)
		{
			DefTeamIcons[i].name = "0";
			DefTeamIcons[i].FindChild("off").gameObject.SetActive(true);
			DefTeamIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
		}

		for (int i = 0; i < DefPetIcons.Length; i++)
		{
			DefPetIcons[i].name = "0";
			DefPetIcons[i].FindChild("off").gameObject.SetActive(true);
			DefPetIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
		}

		if (_teamJson != null)
		{
			ServerCommon.WorldArena.WorldArenaTeamOverview overview =  JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArenaTeamOverview>(_teamJson);

			HeroBases heroBase = null;
			ServerCommon.DataTables.Pets.PetPrime petBase = null;
			ServerCommon.WorldArena.WorldArenaTeamOverviewNode node = null;
			string iconUrl = null;
			for (int i = 0; i < DefTeamIcons.Length; i++)
			{
				// Nodes are found by slot number, so their order in the JSON does not matter; i =
				// 0 finds slot 1.
				node = overview.list.Find(row => row.slot == i + 1);

				if (node != null)
				{
					if (node.heroidx != 0)
					{
						heroBase = searchHeroBases(node.heroidx);
	
						DefTeamIcons[i].name = node.heroidx.ToString();
	
						iconUrl = ManagerCS.instance.GetHeroCostumeIcon(node.heroidx, node.costidx, node.cosManidx);
	
						DefTeamIcons[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconUrl);
						DefTeamIcons[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 148, node.lv); // Lv.3
						
						// Same step display rule as setHeroIcon, read from the overview node
						// instead of an owned hero.
						if ( node.specialstep > 0 )
						{
							DefTeamIcons[i].FindChild("Strong").gameObject.SetActive(false);
							DefTeamIcons[i].FindChild( "specialpowerLv" ).gameObject.SetActive(true);
							DefTeamIcons[i].FindChild( "specialpowerLv" ).GetComponent<UILabel>().text = (node.entstep + node.specialstep).ToString();
						}
						else
						{
							DefTeamIcons[i].FindChild( "specialpowerLv" ).gameObject.SetActive(false);
							if ( node.entstep <= 0 )
							{
								DefTeamIcons[i].FindChild("Strong").gameObject.SetActive(false);
							}
							else
							{
								DefTeamIcons[i].FindChild("Strong").gameObject.SetActive(true);
								DefTeamIcons[i].FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 149, node.entstep);
							}
						}
						
						DefTeamIcons[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck ( DefineClass.ProductType.Hero, node.maxlv, heroBase.grade );
						DefTeamIcons[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect ();
						DefTeamIcons[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(heroBase.grade);
						
						DefTeamIcons[i].FindChild("Synastry").gameObject.SetActive (false);
						if(heroBase.hero_synastry != 0)
						{
							DefTeamIcons[i].transform.FindChild("Synastry").gameObject.SetActive (true);
							DefTeamIcons[i].transform.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(heroBase.hero_synastry);
						}

						DefTeamIcons[i].FindChild("off").gameObject.SetActive(false);

						// Kept so the info popup can show this defender's details when its icon is
						// clicked.
						DefTeamHeroNode[i] = node;
						EventDelegate.Set( DefTeamIcons[i].GetComponent<UIEventTrigger>().onClick, selectOpenHeroInfoPopupBtn );
					}
					else
					{
						DefTeamIcons[i].name = "0";
						DefTeamIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
						DefTeamIcons[i].FindChild("off").gameObject.SetActive(true);
					}
				}
				else
				{
					DefTeamIcons[i].name = "0";
					DefTeamIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
					DefTeamIcons[i].FindChild("off").gameObject.SetActive(true);
				}
			}

			for (int i = 0; i < DefPetIcons.Length; i++)
			{
				// Pet slots are drawn like hero slots but have no special step or synastry.
				node = overview.petlist.Find(row => row.slot == i + 1);

				if (node != null)
				{
					if (node.heroidx != 0)
					{
						petBase = searchPetBases(node.heroidx);

						DefPetIcons[i].name = node.heroidx.ToString();

						DefPetIcons[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petBase.g_index);
						DefPetIcons[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, node.lv); // Lv.3

						if (node.entstep <= 0)
						{
							DefPetIcons[i].FindChild("Strong").gameObject.SetActive(false);
						}
						else
						{
							DefPetIcons[i].FindChild("Strong").gameObject.SetActive(true);
							DefPetIcons[i].FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, node.entstep);
						}

						DefPetIcons[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, node.maxlv, petBase.grade);
						DefPetIcons[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
						DefPetIcons[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(petBase.grade);

						DefPetIcons[i].FindChild("off").gameObject.SetActive(false);

						DefTeamPetNode[i] = node;
						EventDelegate.Set(DefPetIcons[i].GetComponent<UIEventTrigger>().onClick, selectOpenPetInfoPopupBtn);
					}
					else
					{
						DefPetIcons[i].name = "0";
						DefPetIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
						DefPetIcons[i].FindChild("off").gameObject.SetActive(true);
					}
				}
				else
				{
					DefPetIcons[i].name = "0";
					DefPetIcons[i].GetComponent<UIEventTrigger>().onClick.Clear();
					DefPetIcons[i].FindChild("off").gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// True only when a hero with this manidx is owned and its idx also matches, which drops saved
	/// entries whose manidx now belongs to nothing or to a different hero.
	/// </summary>
	bool isCheckGetHero(int _idx, long _manidx)
	{
		ServerCommon.HeroCompanion control = _uiController.GetHeroList.heroes.Find (row => row.manidx == _manidx);
		
		if (control != null && control.idx == _idx && control.manidx == _manidx)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Pet counterpart of isCheckGetHero, searched in the lobby pet list.
	/// </summary>
	bool isCheckGetPet(int _idx, long _manIdx)
	{
		ServerCommon.Pets.PetCompanion control = _uiController.GetEnterLobby.petList.Find(row => row.manidx == _manIdx);

		if (control != null && control.idx == _idx && control.manidx == _manIdx)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Same test as isAllEmptyHeroes for any array; an empty array returns true because 0 &gt;= 0.
	/// </summary>
	bool isAllEmptyHeroList( ServerCommon.HeroCompanion[] _herolist )
	{
		int num = 0;
		for( int i = 0; i < _herolist.Length; i++ )
		{
			if(_herolist[i].idx == 0)
			{
				num++;
			}
		}
		
		if (num >= _herolist.Length)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns true on the first difference between the edited team and the server's: hero slot i
	/// against herolist position i, pet slot i against petList position i (a missing pet entry
	/// differs only if a pet is equipped), then bUseSO, then skill order count and values in order.
	/// [11, 22] against [22, 11] differs.
	/// </summary>
	bool checkDifferentData(TeamSquadParameter team, WorldArenaTeamExtInfo _skillExtInfo)
	{
		for (int i = 0; i < AtkTeamHeroCompanions.Length; i++)
		{
			if (AtkTeamHeroCompanions[i].manidx != team.herolist[i].hsidx)
			{
				return true;
			}
		}

		for (int i = 0; i < AtkTeamPetCompanions.Length; i++)
		{
			if (team.petList.Count <= i)
			{
				if (AtkTeamPetCompanions[i].manidx != 0)
					return true;
				continue;
			}

			if (AtkTeamPetCompanions[i].manidx != team.petList[i].hsidx)
			{
				return true;
			}
		}

		if (ArenaAttackSetAutoSkillInfos.bUseSO != _skillExtInfo.bUseSO)
		{
			return true;
		}
		
		if (ArenaAttackSetAutoSkillInfos.skillOrders.Count == _skillExtInfo.skillOrders.Count)
		{
			for (int i = 0; i < ArenaAttackSetAutoSkillInfos.skillOrders.Count; i++)
			{
				if (ArenaAttackSetAutoSkillInfos.skillOrders[i].value != _skillExtInfo.skillOrders[i].value)
				{
					return true;
				}
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// If the top of the previous UI stack is Battle_Pvp, switches back to it; otherwise pops this
	/// screen.
	/// </summary>
	void changePopUI()
	{
		if (_uiController.PreState.Peek() == UIState.Battle_Pvp)
		{
			//리벤지에 들어와있는 저장을 눌렀는데 나마 맨위가 Battle_Pvp가 차있는경우
			_uiController.ChangeUI2(UIState.Battle_Pvp, true);
		}
		else
		{
			_uiController.PopUI();
		}
	}

	/// <summary>
	/// Tab switch: the off objects dim the inactive tab, and only the chosen grid board is shown.
	/// </summary>
	public void HeroGridBtn()
	{
		HeroOffObj.SetActive(false);
		PetOffObj.SetActive(true);
		HeroGridBorad.SetActive(true);
		PetGridBorad.SetActive(false);
		NoPetLabel.SetActive(false);
	}

	/// <summary>
	/// Shows the pet board and the no-pet label when no pet is owned; with the pet slot empty,
	/// every pet check mark is cleared.
	/// </summary>
	public void PetGridBtn()
	{
		HeroOffObj.SetActive(true);
		PetOffObj.SetActive(false);
		HeroGridBorad.SetActive(false);
		PetGridBorad.SetActive(true);
		NoPetLabel.SetActive(bNoHavePet);

		if (AtkTeamPetCompanions[0].manidx == 0)
		{
			offRepeatEquipStoragePetIcons();
	}
	}

	/// <summary>
	/// Returns true when the order already has as many entries as there are units. Otherwise
	/// appends each unlisted unit index in ascending order until the counts match and returns
	/// false; 4 units with order [2, 0] become [2, 0, 1, 3].
	/// </summary>
	bool checkBattleSkillOrder(List<PlayingHeroInfo> _heroinfo, List<int> _skillorder)
	{
		if (_heroinfo.Count == _skillorder.Count)
		{
			return true;
		}

		for (int i=0; i<_heroinfo.Count; i++)
		{
			if (_skillorder.Contains(i))
			{
				continue;
			}

			_skillorder.Add (i);
			if (_heroinfo.Count == _skillorder.Count)
			{
				break;
			}
		}

		return false;
	}
}
