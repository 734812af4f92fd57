/*
 * Shows a popup with two tabs of team buffs: buffs for hero combinations and buffs for grade and
 * role type. Init takes the current buff info from the NewTeamManagement component, loads the two
 * row prefabs and opens the hero tab. SetTeamBuffState builds each tab's grid once, with one row
 * per table entry plus a sentinel row named "0_Empty", and then fills that sentinel row with the
 * player's current buff. Rows are named "1_<uidx>" so that name sorting puts the current-buff row
 * first, and the auto-equip handler later reads the uidx back out of the row name.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

public class TeamBuffPopup : MonoBehaviour {
	public GameObject HeroBtn;
	public GameObject GradeBtn;

	/// <summary>
	/// Starts as NONE so the first SetTeamBuffState call is not dropped by its equal-state check.
	/// </summary>
	TeamBuffUI.TeamBuffState _TeamBuffState = TeamBuffUI.TeamBuffState.NONE;

	/// <summary>
	/// Init overwrites both of these with the objects held by NewTeamManagement, and they are read
	/// only when a tab is shown.
	/// </summary>
	public TeamBuffInfo cCurHeroBuffInfo = new TeamBuffInfo();
	public RoleTypeBuffInfo cCurGradeBuffInfo = new RoleTypeBuffInfo();

	/// <summary>
	/// Row prefabs loaded in Init; each AddTeamBuff*List call clones one of them.
	/// </summary>
	GameObject tHeroBuffInfo;
	GameObject tGradeBuffInfo;

	public GameObject HeroGrid;
	public GameObject GradeGrid;
	public UIController _uiController;

	/// <summary>
	/// Rows for each tab are created only on its first visit. Later visits to the hero tab refill
	/// the existing rows, and the grade rows are left as they were built.
	/// </summary>
	bool bHeroTeamBuffCreate = false;
	bool bGradeTeamBuffCreate = false;

	/// <summary>
	/// Only the active tab's object is enabled; SetTeamBuffState turns both off before enabling
	/// one.
	/// </summary>
	public GameObject HeroTouchAble;
	public GameObject GradeTouchAble;

	/// <summary>
	/// Must run before either tab button is used, because the grids, prefabs and the controller
	/// reference are all set up here.
	/// </summary>
	public void Init(){
		_uiController = GameObject.Find ("UIObject").GetComponent<UIController>();

		cCurHeroBuffInfo = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement> ().cCurHeroBuffInfo;
		cCurGradeBuffInfo = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement> ().cCurGradeBuffInfo;

		tHeroBuffInfo = (GameObject)(object)Resmanager.Load("UI/ListItem/New_TeamBuffInfo1", "prefab");
		tGradeBuffInfo = (GameObject)(object)Resmanager.Load("UI/ListItem/New_TeamBuffInfo2", "prefab");
		
		// Resetting to NONE makes the following HeroTeamBuffBtn call go through even if the hero
		// tab was already the active state.
		_TeamBuffState = TeamBuffUI.TeamBuffState.NONE; 

		HeroTeamBuffBtn ();
	}

	/// <summary>
	/// A row built from the sentinel (uidx -1) is named "0_Empty", which the Player*List methods
	/// later look up by that exact name.
	/// </summary>
	void AddTeamBuffHeroList(TeamBuffInfo obj){
		GameObject listitem= NGUITools.AddChild(HeroGrid.transform.FindChild("Grid").gameObject, tHeroBuffInfo);

		if(obj.uidx == -1)
			listitem.name = "0_Empty";
		else
			listitem.name = "1_" + obj.uidx;
			
		ContentTeamBuffHero(listitem, obj);
	}

	/// <summary>
	/// Reuses the "0_Empty" row, so the hero rows must already be built; SetTeamBuffState calls
	/// this only after creating them. Auto-equip controls are hidden because this row shows the
	/// player's own buff. It is hidden only before ContentTeamBuffHero runs, which may turn
	/// autoBtnHide back on.
	/// </summary>
	void PlayerTeamBuffHeroList(TeamBuffInfo obj){
		GameObject listitem = HeroGrid.transform.FindChild("Grid/0_Empty").gameObject;
		
		listitem.transform.FindChild("Autoequip").gameObject.SetActive(false);
		listitem.transform.FindChild("autoBtnHide").gameObject.SetActive(false);
		
		// A uidx of -1 means no active hero buff, so the row shows the "none" label and zero for
		// all three stats.
		if(obj.uidx == -1){
			listitem.transform.FindChild("buffName").gameObject.SetActive(false);
			listitem.transform.FindChild("buffName_no").gameObject.SetActive(true);
			
			listitem.transform.FindChild("hero").gameObject.SetActive(false);
			listitem.transform.FindChild("Label").gameObject.SetActive(true);
			
			listitem.transform.FindChild("notice").gameObject.SetActive(true);
			listitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",9);
			
			listitem.transform.FindChild("add/Label").GetComponent<UILabel>().text = string.Empty;
			listitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
			listitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
			listitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
		}
		else{
			// ContentTeamBuffHero hides the notice for real buffs, so it is switched back on here
			// with the current-buff text.
			ContentTeamBuffHero(listitem,obj);
			listitem.transform.FindChild("notice").gameObject.SetActive(true);
			listitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",4);
		}
	}

	/// <summary>
	/// Fills one hero-combination row. For a real buff it shows the hero slots and the tooltip
	/// lines; then it marks slots whose hero the player lacks and turns auto-equip on only when
	/// every counted slot is owned.
	/// </summary>
	void ContentTeamBuffHero(GameObject listitem, TeamBuffInfo obj){
		if (obj.uidx != -1) {
			listitem.transform.FindChild ("buffName").gameObject.SetActive (true);
			listitem.transform.FindChild ("buffName_no").gameObject.SetActive (false);
			
			listitem.transform.FindChild ("hero").gameObject.SetActive (true);
			listitem.transform.FindChild ("Label").gameObject.SetActive (false);
			
			listitem.transform.FindChild ("notice").gameObject.SetActive (false);
			
			listitem.transform.FindChild ("add/Label").GetComponent<UILabel> ().text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines (obj.uidx);
		}

		// Name and the three stat rates are written for every row, including the sentinel.
		listitem.transform.FindChild ("buffName").GetComponent<UILabel> ().text = obj.setname;

		listitem.transform.FindChild ("default/att/Label").GetComponent<UILabel> ().text = SSLocalization.Format("TeamBuff",46,obj.IncRateAtkPow);
		listitem.transform.FindChild ("default/def/Label").GetComponent<UILabel> ().text = SSLocalization.Format("TeamBuff",46,obj.IncRateDefPow);
		listitem.transform.FindChild ("default/hp/Label").GetComponent<UILabel> ().text = SSLocalization.Format("TeamBuff",46,obj.IncRateMaxHP);

		// Re-parents the row under the grid and resets its scale to one, which also covers the
		// reused "0_Empty" row.
		listitem.transform.parent = HeroGrid.transform.FindChild ("Grid").transform;
		listitem.transform.localScale = Vector3.one;

		// c1..c5 are the five member slots. A value above 0 is a hero id, 0 gives a placeholder
		// slot, and -1 hides the slot.
		List<int> herolist = new List<int>();
		herolist.Add (obj.c1);herolist.Add (obj.c2);herolist.Add (obj.c3);herolist.Add (obj.c4);herolist.Add (obj.c5);

		int heronum = 0;

		// Every counted slot (id > 0 or 0) starts with its "hide" overlay on, and heronum counts
		// them. For example, {101, 205, 0, -1, -1} gives heronum 3 and hides slots 4 and 5.
		for(int i=0;i<herolist.Count;i++){
			if(herolist[i] > 0){
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).GetComponent<IconLoad> ().LoadImageToAsset (ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName (herolist [i]));
				listitem.transform.FindChild (string.Format("hero/{0}/Sprite",i+1)).GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, TableManagerCS.instance.HeroTable.GetGrade(herolist [i]));

				HeroBases tempherobase = TableManagerCS.instance.HeroTable.FindHeroBase(herolist [i]);
				
				listitem.transform.FindChild (string.Format("hero/{0}/Label",i+1)).GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",47, tempherobase.grade,tempherobase.heroname);
				listitem.transform.FindChild (string.Format("hero/{0}/hide",i+1)).gameObject.SetActive(true);
				heronum++;
			} else if(herolist[i] == 0){
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).GetComponent<IconLoad> ().LoadImageToAsset (ASSET_TYPE.ASSET_ICON_128, "00_none");

				listitem.transform.FindChild (string.Format("hero/{0}/Label",i+1)).GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",48);
				listitem.transform.FindChild (string.Format("hero/{0}/hide",i+1)).gameObject.SetActive(true);
				heronum++;
			} else if(herolist[i] == -1){
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).gameObject.SetActive(false);
			}
		}

		// For each owned hero, the first heronum slots are scanned and the overlay of the first
		// slot with a matching id is removed; the break stops the scan at that slot.
		for(int i=0;i<_uiController.GetHeroList.heroes.Count;i++){
			for(int j=0;j<heronum;j++){
				if(_uiController.GetHeroList.heroes[i].idx == herolist[j]){
					listitem.transform.FindChild (string.Format("hero/{0}/hide",j+1)).gameObject.SetActive(false);
					break;
				}
			}
		}

		// Despite its name, allCovered becomes true as soon as any counted slot still has its
		// overlay active. If it stays false, every required hero is owned.
		bool allCovered = false;
		for(int i=0;i<heronum;i++){
			if(listitem.transform.FindChild (string.Format("hero/{0}/hide",i+1)).gameObject.activeInHierarchy) {
				allCovered = true;
				break;
			}
		}

		if(!allCovered){
			listitem.transform.FindChild ("autoBtnHide").gameObject.SetActive(false);
			listitem.transform.FindChild ("Autoequip").GetComponent<UIButton>().isEnabled = true;
			// The click handler reads the uidx from the name of the row that was clicked, so the
			// "1_<uidx>" naming must stay intact.
			EventDelegate.Add(listitem.transform.FindChild ("Autoequip").GetComponent<UIButton>().onClick, SelectAutoTeamBuffHeroSetting);
		}
		else{
			listitem.transform.FindChild ("autoBtnHide").gameObject.SetActive(true);
			listitem.transform.FindChild ("Autoequip").GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// Puts the strongest owned copy of each hero required by the clicked buff into the matching
	/// position of the team in use, then presses OK on the popup.
	/// </summary>
	void SelectAutoTeamBuffHeroSetting(){
		// Auto-equip is refused with a popup when the level row for the player's current level has
		// sprtCnt below 4.
		if(TableManagerCS.instance.PlayerStatusTable.levellist.Find(row=>row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt < 4){
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("TeamBuff",45), null, null, Vector3.zero, 3f);
			return;
		}

		// The button's parent is the row. For a row named "1_37", the Replace call leaves "37",
		// which is parsed to uidx 37.
		string tempuid = UIButton.current.transform.parent.name;
		string curstring = tempuid.Replace ("1_", string.Empty);

		int currequsetuid = int.Parse (curstring);

		TeamBuffInfo tempteambuff = TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Find(row=>row.uidx == currequsetuid);


		List<int> herolist = new List<int>();
		herolist.Add (tempteambuff.c1);herolist.Add (tempteambuff.c2);herolist.Add (tempteambuff.c3);herolist.Add (tempteambuff.c4);herolist.Add (tempteambuff.c5);
		
		int heronum = 0;

		// Only positive ids are counted here, so 0 slots are excluded, unlike the count in
		// ContentTeamBuffHero.
		for(int i=0;i<herolist.Count;i++){
			if(herolist[i] > 0)
				heronum++;
		}

		int MaxCombat = 0;
		int CurCombat = 0;
		
		ServerCommon.CombatUnitAbilities ca = new ServerCommon.CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities cwa = new ServerCommon.CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities cwp = new ServerCommon.CombatUnitAbilities();
		

		ServerCommon.CombatUnitAbilities ca2 = new ServerCommon.CombatUnitAbilities();
		SupportPassiveBuff temp = new SupportPassiveBuff();
		ServerCommon.CombatUnitAbilities copy = new ServerCommon.CombatUnitAbilities();

		for(int i=0;i<heronum;i++){
			for(int j=0;j<_uiController.GetHeroList.heroes.Count;j++){
				if(_uiController.GetHeroList.heroes[j].idx == herolist[i]){
					// ca, cwa and ca2 are reset to a fresh default before each GetAbility call so
					// stats from the previous hero do not add up.
					ca.CopyFrom(copy);
					cwa.CopyFrom(copy);
					ca2.CopyFrom(copy);
					
					TableManagerCS.instance.HeroTable.GetAbility(
						_uiController.GetHeroList.heroes[j], 
						TableManagerCS.instance.EquipItemTable, 
						TableManagerCS.instance.SetItemTable, 
						TableManagerCS.instance.JewelTable, 
						ca, cwa, cwp, 
						_uiController.GetEnterLobby.runes, 
						ca2, temp, 
						0);
					
					// Combat score is the sum of attack, defense and max HP from ca plus the same
					// three from cwa.
					CurCombat = ca.atkPW + ca.defPW + ca.maxHp + cwa.atkPW + cwa.defPW + cwa.maxHp;
					
					// Strict comparison keeps the first of any equal scores. For example, two
					// copies of hero 101 scoring 900 and 1200 leave the manidx of the 1200 copy in
					// team position i.
					if(MaxCombat < CurCombat){
						MaxCombat = CurCombat;
						_uiController.GetHeroList.teams.Find(row=>row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[i].hsidx = _uiController.GetHeroList.heroes[j].manidx;
					}
				}
			}
			// Scores are reset per slot so each position picks its best hero on its own.
			MaxCombat = 0;
			CurCombat = 0;
		}

		GetComponent<Popup> ().PressOKBtn ();
	}

	/// <summary>
	/// Grade-row counterpart of AddTeamBuffHeroList, with the same "0_Empty" / "1_&lt;uidx&gt;"
	/// naming.
	/// </summary>
	void AddTeamBuffGradeList(RoleTypeBuffInfo obj){
		GameObject listitem= NGUITools.AddChild(GradeGrid.transform.FindChild("Grid").gameObject, tGradeBuffInfo);
		
		if(obj.uidx == -1)
			listitem.name = "0_Empty";
		else
			listitem.name = "1_" + obj.uidx;
		
		ContentTeamBuffGrade(listitem, obj);
	}

	/// <summary>
	/// Fills one grade/role row. A real buff gets a notice built from the required grade, a role
	/// label and the role count, and the first rolecnt of five slots show silhouettes.
	/// </summary>
	void ContentTeamBuffGrade(GameObject listitem, RoleTypeBuffInfo obj){
		listitem.transform.FindChild("notice").gameObject.SetActive(true);

		if(obj.uidx != -1){
			listitem.transform.FindChild("buffName").gameObject.SetActive(true);
			listitem.transform.FindChild("buffName_no").gameObject.SetActive(false);
			
			listitem.transform.FindChild("hero").gameObject.SetActive(true);
			listitem.transform.FindChild("Label").gameObject.SetActive(false);
			
			string temproletype = string.Empty;
			// A role type outside these four cases leaves the role text empty in the notice.
			switch(obj.roletype){
				case ServerCommon.HeroCombatRoleType.atk:temproletype = SSLocalization.Format("TeamBuff",38);break;
				case ServerCommon.HeroCombatRoleType.def:temproletype = SSLocalization.Format("TeamBuff",39);break;
				case ServerCommon.HeroCombatRoleType.sup:temproletype = SSLocalization.Format("TeamBuff",40);break;
				case ServerCommon.HeroCombatRoleType.all:temproletype = SSLocalization.Format("TeamBuff",41);break;
			}
			
			listitem.transform.FindChild("notice").gameObject.SetActive(true);
			listitem.transform.FindChild("notice").GetComponent<UILabel>().text = string.Format(SSLocalization.Format("TeamBuff",42), obj.needGrade, temproletype, obj.rolecnt);
		}

		listitem.transform.FindChild("buffName").GetComponent<UILabel>().text = obj.setname;
		
		listitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,obj.IncRateAtkPow);
		listitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,obj.IncRateDefPow);
		listitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,obj.IncRateMaxHP);
		
		listitem.transform.parent = GradeGrid.transform.FindChild ("Grid").transform;
		listitem.transform.localScale = Vector3.one;

		// With rolecnt 3 and needGrade 8, slots 1 to 3 are shown with the awaken star and slots 4
		// and 5 are hidden. Grades below 7 show the normal star with the grade number instead.
		for (int i = 0; i < 5; i++){
			if (obj.rolecnt >= i + 1){
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).gameObject.SetActive(true);
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).GetComponent<IconLoad> ().LoadImageToAsset (ASSET_TYPE.ASSET_ICON_128, "silhouette");
				listitem.transform.FindChild (string.Format("hero/{0}/Sprite",i+1)).GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, obj.needGrade);

				if(obj.needGrade >= 7){
					listitem.transform.FindChild(string.Format("hero/{0}/Star/normal",i+1)).gameObject.SetActive(false);
					listitem.transform.FindChild(string.Format("hero/{0}/Star/awaken",i+1)).gameObject.SetActive(true);
				}
				else{
					listitem.transform.FindChild(string.Format("hero/{0}/Star/normal",i+1)).gameObject.SetActive(true);
					listitem.transform.FindChild(string.Format("hero/{0}/Star/awaken",i+1)).gameObject.SetActive(false);
					listitem.transform.FindChild(string.Format("hero/{0}/Star/normal/Label",i+1)).GetComponent<UILabel>().text = obj.needGrade.ToString();
				}
				
				listitem.transform.FindChild(string.Format("hero/{0}/RoleType/Sprite",i+1)).GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(obj.roletype);
			}
			else{
				listitem.transform.FindChild (string.Format("hero/{0}",i+1)).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the grade "0_Empty" row, so AddTeamBuffGradeList must have built it first. A uidx of
	/// -1 shows the no-buff text with zero stats; otherwise the row is filled and its notice is
	/// replaced.
	/// </summary>
	void PlayerTeamBuffGradeList(RoleTypeBuffInfo obj){
		GameObject listitem = GradeGrid.transform.FindChild("Grid/0_Empty").gameObject;
		
		if(obj.uidx == -1){
			listitem.transform.FindChild("buffName").gameObject.SetActive(false);
			listitem.transform.FindChild("buffName_no").gameObject.SetActive(true);
			
			listitem.transform.FindChild("hero").gameObject.SetActive(false);
			listitem.transform.FindChild("Label").gameObject.SetActive(true);
			
			listitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",12);
			
			listitem.transform.FindChild("default/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
			listitem.transform.FindChild("default/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
			listitem.transform.FindChild("default/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",46,0);
		}
		else{
			ContentTeamBuffGrade(listitem,obj);
			listitem.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff",11);
		}
	}

	/// <summary>
	/// Does nothing if the state is unchanged. Otherwise it resets both tab buttons to the inactive
	/// colour, then highlights and fills only the chosen tab.
	/// </summary>
	void SetTeamBuffState(TeamBuffUI.TeamBuffState _st)
	{
		if(_TeamBuffState == _st)
			return;
		
		_TeamBuffState = _st;

		HeroTouchAble.SetActive (false);
		GradeTouchAble.SetActive (false);

		HeroBtn.GetComponent<UISprite>().color = DefineClass.getColor(142, 103, 54, 255);
		GradeBtn.GetComponent<UISprite>().color = DefineClass.getColor(142, 103, 54, 255);
		
		switch (_TeamBuffState){
		case TeamBuffUI.TeamBuffState.Hero:
			HeroTouchAble.SetActive (true);
			HeroBtn.GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);

			HeroGrid.transform.GetComponent<UIScrollView>().ResetPosition();

			if(!bHeroTeamBuffCreate){
				for(int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++){
					AddTeamBuffHeroList(TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i]);	
				}

				TeamBuffInfo empty = new TeamBuffInfo();
				empty.uidx = -1;
				AddTeamBuffHeroList(empty);

				bHeroTeamBuffCreate = true;
			}
			else{
				string tempstring = string.Empty;
				GameObject curobj = null;

				// Later visits look up each row by "1_<uidx>" and refill it, so ownership overlays
				// and auto-equip reflect the heroes the player has now.
				for(int i = 0; i < TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Count; i++){
					tempstring = "1_" + TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i].uidx.ToString();
					curobj = HeroGrid.transform.FindChild("Grid/" + tempstring).gameObject;
					ContentTeamBuffHero(curobj,TableManagerCS.instance.TeamBuffTable.uniqueBuffList[i]);
				}
			}

			// The current buff is written into "0_Empty" after the table rows, so the sentinel row
			// ends up showing the player's buff.
			PlayerTeamBuffHeroList(cCurHeroBuffInfo);

			// Rows are compared by name, so "0_Empty" comes first. Among the "1_" rows, uidx 12
			// sorts before uidx 2.
			HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
			HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>().repositionNow = true;
			StartCoroutine( CoroutineGridSortingNone(HeroGrid.transform.FindChild("Grid").GetComponent<UIGrid>()) );

			break;

		case TeamBuffUI.TeamBuffState.Grade:
			GradeTouchAble.SetActive (true);
			GradeBtn.GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);

			GradeGrid.transform.GetComponent<UIScrollView>().ResetPosition();

			// Grade rows depend only on table data, so after the first build they are not
			// refilled.
			if(!bGradeTeamBuffCreate){
				for(int i=0; i < TableManagerCS.instance.TeamBuffTable.roletypeBuffList.Count; i++){
					AddTeamBuffGradeList(TableManagerCS.instance.TeamBuffTable.roletypeBuffList[i]);	
				}

				RoleTypeBuffInfo empty = new RoleTypeBuffInfo();
				empty.uidx = -1;
				AddTeamBuffGradeList(empty);

				bGradeTeamBuffCreate = true;
			}

			PlayerTeamBuffGradeList(cCurGradeBuffInfo);

			GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
			// The grade grid is repositioned immediately, while the hero grid only sets
			// repositionNow and is laid out on a later update.
			GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
			StartCoroutine( CoroutineGridSortingNone(GradeGrid.transform.FindChild("Grid").GetComponent<UIGrid>()) );

			break;

		default:						
			break;
		}
	}

	public void HeroTeamBuffBtn(){
		SetTeamBuffState(TeamBuffUI.TeamBuffState.Hero);
	}

	public void GradeTeamBuffBtn(){
		SetTeamBuffState(TeamBuffUI.TeamBuffState.Grade);
	}

	/// <summary>
	/// Waits one frame and then clears the grid's sorting, so the alphabetic order applies only to
	/// the reposition requested with it.
	/// </summary>
	private IEnumerator CoroutineGridSortingNone(UIGrid grid)
	{
		yield return null;
		
		grid.sorting = UIGrid.Sorting.None;
	}
}
