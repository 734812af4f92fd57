/*
 * Builds the guild war defender-setup popup, where the player fills two defence teams of up to
 * five heroes and one pet each, and keeps grid icons, team slots and arrays in step.
 * OpenSetDefenderPopup clears the team arrays, rebuilds the sorted hero and pet grids and the
 * empty team slots, and wires every click. The 'top/first' toggle decides which team a grid tap
 * fills. The closures and HeroSelectDlg all read and write the shared arrays firstDefTeam,
 * secondDefTeam, firstPetDefTeam and secondPetDefTeam; HeroSelectDlg handles the two
 * tutorial-tagged hero icons. ResetDefCheckSprite and ResetAtkCheckSprite limit the pet check
 * marks, selectDefTabState switches between the hero and pet lists, and
 * OpenSimpleDefenderInfoPopup shows a formation view whose buttons only close it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables.Pets;
using ServerCommon.GuildConquest.GuildWar;
using Tutorials = ServerCommon.Tutorials;

public partial class GuildWarLobby : MonoBehaviour {

	/// <summary>
	/// The team arrays are cleared and the grids emptied before any icon is built. The slot and
	/// icon closures read those arrays and herogrid only when clicked, so they see the selection as
	/// it stands at that moment.
	/// </summary>
	void OpenSetDefenderPopup()
	{
		// MakePopup may yield null, and then nothing is built.
		SetDefenderPopup = MakePopup (ePopup.SETDEFENDER);
		if (SetDefenderPopup == null){
			return;
		}
		// One prefab serves both grid icons and team slots; its 'off', 'Check' and 'un' children
		// mark an empty slot, a selected icon and a blocked icon.
		GameObject slotPrefab = (GameObject)Resmanager.Load("UI/Icon/New_PopupGuildWarIcon");
		// Each opening starts with empty selections, and the slots below are rebuilt showing their
		// 'off' placeholder to match.
		Array.Clear (firstDefTeam, 0, firstDefTeam.Length);
		Array.Clear (secondDefTeam, 0, secondDefTeam.Length);
		Transform herogrid = SetDefenderPopup.FindChild ("bottom/heroScrollView/Grid");
		// Counts down so that removing a child never shifts the index of one still to be visited.
		for (int i = herogrid.childCount; i > 0; --i) {
			NGUITools.Destroy (herogrid.GetChild (i - 1).gameObject);
		}
		List<HeroCompanion> defenderHeros = _uiController.GetEnterLobby.heroes;
		// Orders heroes by grade descending, then level descending, then entStep descending, then
		// idx ascending. Example: two grade-5 heroes at levels 30 and 40 give -(30.CompareTo(40))
		// = 1, so the level-40 hero comes first. Grade comes from HeroTable by idx.
		defenderHeros.Sort((a, b) => {
			int aTrait = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
			int bTrait = TableManagerCS.instance.HeroTable.GetGrade(b.idx);
			if(aTrait.Equals(bTrait)) {
				if(a.lv.Equals(b.lv)) {
					if(a.entStep.Equals(b.entStep)) {
						return a.idx.CompareTo(b.idx);
					}
					return -a.entStep.CompareTo(b.entStep);
				}
				return -a.lv.CompareTo(b.lv);
			}
			return -aTrait.CompareTo(bTrait);
		});
		// Builds five numbered slots on each side; Left slot i mirrors firstDefTeam[i-1] and Right
		// slot i mirrors secondDefTeam[i-1].
		for (int i=1; i<=5; i++) {
			Transform grid = SetDefenderPopup.FindChild ("Left/" + i);
			GameObject slot = NGUITools.AddChild(grid.gameObject, slotPrefab);
			slot.name = Convert.ToString(i);
			slot.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i);
			Transform slotTransform = slot.transform;
			slotTransform.FindChild("off").gameObject.SetActive(true);
			// Tapping a filled slot finds the grid icon whose name equals the hero's manidx and
			// replays that icon's click. Because the icon's Check is on, the replay removes the
			// hero and shows this slot's placeholder again. An empty slot does nothing.
			EventDelegate.Set(slotTransform.GetComponent<UIButton>().onClick, delegate {
				if(firstDefTeam[int.Parse(slotTransform.parent.name) - 1] != null)
				{
					HeroCompanion curHero = firstDefTeam[int.Parse(slotTransform.parent.name) - 1];
					for(int _iheros=0; _iheros < herogrid.childCount; _iheros++)
					{
						if(herogrid.GetChild(_iheros).name == curHero.manidx.ToString())
						{
							EventDelegate.Execute(herogrid.GetChild(_iheros).GetComponent<UIButton>().onClick);
						}
					}
				}
			});
			grid = SetDefenderPopup.FindChild ("Right/" + i);
			GameObject slot2 = NGUITools.AddChild(grid.gameObject, slotPrefab);
			slot2.name = Convert.ToString(i);
			slot2.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i);
			slotTransform = slot2.transform;
			slotTransform.FindChild("off").gameObject.SetActive(true);
			EventDelegate.Set(slotTransform.GetComponent<UIButton>().onClick, delegate {
				if(secondDefTeam[int.Parse(slotTransform.parent.name) - 1] != null)
				{
					HeroCompanion curHero = secondDefTeam[int.Parse(slotTransform.parent.name) - 1];
					for(int _iheros=0; _iheros < herogrid.childCount; _iheros++)
					{
						if(herogrid.GetChild(_iheros).name == curHero.manidx.ToString())
						{
							EventDelegate.Execute(herogrid.GetChild(_iheros).GetComponent<UIButton>().onClick);
						}
					}
				}
			});
		}

		// Blocks duplicate hero types in the active team. It clears every 'un' marker, then sets
		// 'un' on each unchecked grid icon whose hero has the same idx as a hero already in the
		// team; a blocked icon's click returns early. Checked icons are skipped, so placed heroes
		// stay removable. Example: with one copy of idx 1001 in the first team, another unchecked
		// 1001 is blocked and other idx values stay free.
		VoidDelegate HeroDuplicateCheck = delegate {
			for(int iherogrid=0; iherogrid < herogrid.childCount; iherogrid++)
			{
				herogrid.GetChild(iherogrid).FindChild("un").gameObject.SetActive(false);
			}
			bool bFirst = SetDefenderPopup.FindChild ("top/first").GetComponent<UIToggle>().value;
			HeroCompanion[] duplicCheckTeam = new HeroCompanion[5];
			if(bFirst) {
				duplicCheckTeam = firstDefTeam;
			}
			else {
				duplicCheckTeam = secondDefTeam;
			}
			for(int iteam=0; iteam < duplicCheckTeam.Length; iteam++)
			{
				if(duplicCheckTeam[iteam] != null)
				{
					HeroCompanion curHero = duplicCheckTeam[iteam];
					for(int iherogrid=0; iherogrid < herogrid.childCount; iherogrid++)
					{
						Transform curicon = herogrid.GetChild(iherogrid);
						if(curicon.FindChild("Check").gameObject.activeSelf == false){
							// Grid icon names are parsed as long manidx values to fetch the hero
							// through SearchHSIdx.
							long manidx = long.Parse(curicon.name);
							HeroCompanion checkHero = SearchHSIdx(manidx);
							if(checkHero.idx == curHero.idx)
							{
								curicon.FindChild("un").gameObject.SetActive(true);
							}
						}
					}
				}
			}
		};
		// Switching teams with the toggle recomputes the blocked markers for the newly active
		// team.
		EventDelegate.Add(SetDefenderPopup.FindChild("top/first").GetComponent<UIToggle>().onChange, delegate{
			HeroDuplicateCheck();
		});
		for (int i =0; i<defenderHeros.Count; i++) {
			HeroCompanion targethero = defenderHeros [i];
			GameObject target = NGUITools.AddChild(herogrid.gameObject, slotPrefab);
			// During the guild war start tutorial, the first two sorted icons get the TUTORIAL tag
			// and TutorialObject ids. Their clicks go to HeroSelectDlg instead of the closure
			// below.
			if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.StartGuildWarTutorial) {
				if (i == 0) {
					target.tag = "TUTORIAL";
					target.AddComponent<TutorialObject>();
					target.GetComponent<TutorialObject>().idx = "bottonicon1";
				}
				else if (i == 1) {
					target.tag = "TUTORIAL";
					target.AddComponent<TutorialObject>();
					target.GetComponent<TutorialObject>().idx = "bottonicon2";
				}
			}
			SetHeroIcon(target, targethero);
			if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.StartGuildWarTutorial) {
				if (i == 0 || i == 1) {
					EventDelegate.Set (target.GetComponent<UIButton> ().onClick, HeroSelectDlg);
					continue;
				}
			}
			// On a grid icon tap, a blocked icon is ignored. A checked icon is taken out of
			// whichever team holds it, and its slot shows 'off' again. Otherwise the hero fills
			// the first empty slot of the team the toggle selects. When all five slots are full
			// the loop finds no empty slot and nothing changes.
			EventDelegate.Set(target.GetComponent<UIButton>().onClick, delegate {
				if(target.transform.FindChild("un").gameObject.activeSelf){
					return;
				}
				if(target.transform.FindChild("Check").gameObject.activeSelf){
					target.transform.FindChild("Check").gameObject.SetActive(false);
					// Compares the captured HeroCompanion by reference and searches the first team
					// before the second.
					int deIconId = Array.FindIndex(firstDefTeam, row => row == targethero);
					if( deIconId != -1 )
					{
						firstDefTeam[deIconId] = null;
						SetDefenderPopup.FindChild("Left/" + (deIconId+1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
					}
					else
					{
						deIconId = Array.FindIndex(secondDefTeam, row => row == targethero);
						if( deIconId != -1 ) {
							secondDefTeam[deIconId] = null;
							SetDefenderPopup.FindChild("Right/" + (deIconId +1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
						}
					}
					HeroDuplicateCheck();
				}
				else{
					bool bFirst = SetDefenderPopup.FindChild ("top/first").GetComponent<UIToggle>().value;
					if(bFirst)
					{
						for(int j = 0; j<firstDefTeam.Length;j++){
							if(firstDefTeam[j] == null) {
								firstDefTeam[j] = targethero;
								SetHeroIcon(SetDefenderPopup.FindChild("Left/"+(j+1)).GetChild(0).gameObject, targethero);
								UISprite Check = target.transform.FindChild("Check").GetComponent<UISprite>();
								Check.gameObject.SetActive(true);
								// The check colour tells the teams apart: white for the first
								// team, orange (246,147,22) for the second.
								Check.color = Color.white;
								HeroDuplicateCheck();
								break;
							}
						}
					}
					else
					{
						for(int j = 0; j<secondDefTeam.Length;j++){
							if(secondDefTeam[j] == null) {
								secondDefTeam[j] = targethero;
								SetHeroIcon(SetDefenderPopup.FindChild("Right/"+(j+1)).GetChild(0).gameObject, targethero);
								UISprite Check = target.transform.FindChild("Check").GetComponent<UISprite>();
								Check.gameObject.SetActive(true);
								Check.color = DefineClass.getColor(246,147,22);
								HeroDuplicateCheck();
								break;
							}
						}
					}
				}
			});
		}
		// Lays out the icons just added to the hero grid.
		herogrid.GetComponent<UIGrid>().Reposition();


		Array.Clear (firstPetDefTeam, 0, firstPetDefTeam.Length);
		Array.Clear (secondPetDefTeam, 0, firstPetDefTeam.Length);
		Transform petgrid = SetDefenderPopup.FindChild ("bottom/petScrollView/Grid");
		for (int i = petgrid.childCount; i > 0; --i) {
			NGUITools.Destroy (petgrid.GetChild (i - 1).gameObject);
		}
		List<PetCompanion> defenderPets = _uiController.GetEnterLobby.petList;
		// The 'no_pet' notice shows only when the lobby has no pets.
		SetDefenderPopup.FindChild("bottom/petScrollView/no_pet").gameObject.SetActive(defenderPets.Count == 0);
		// Pets sort by table grade descending, then level descending, then entStep descending.
		// With no further tie-break, pets equal on all three can end up in any order.
		defenderPets.Sort((a, b) => {
			PetPrime apet = TableManagerCS.instance.PetTable.FindPetBase(a.idx);
			PetPrime bpet = TableManagerCS.instance.PetTable.FindPetBase(b.idx);
			if(apet.grade.Equals(bpet.grade)) {
				if(a.lv.Equals(b.lv)) {
					return -a.entStep.CompareTo(b.entStep);
				}
				return -a.lv.CompareTo(b.lv);
			}
			return -apet.grade.CompareTo(bpet.grade);
		});
		// Each side has one pet slot, so this loop runs once and builds 'Left/pets/1' and
		// 'Right/pets/1' with their number labels hidden.
		for (int i=1; i<=1; i++) {
			Transform grid = SetDefenderPopup.FindChild ("Left/pets/" + i);
			GameObject slot = NGUITools.AddChild(grid.gameObject, slotPrefab);
			slot.name = Convert.ToString(i);
			slot.transform.FindChild("off/Label").gameObject.SetActive(false);

			Transform slotTransform = slot.transform;
			slotTransform.FindChild("off").gameObject.SetActive(true);
			// Works like the hero slots: a filled pet slot replays the matching pet icon's click,
			// and that click removes the pet.
			EventDelegate.Set(slotTransform.GetComponent<UIButton>().onClick, delegate {
				if(firstPetDefTeam[int.Parse(slotTransform.parent.name) - 1] != null)
				{
					PetCompanion curPet = firstPetDefTeam[int.Parse(slotTransform.parent.name) - 1];
					for(int _ipets=0; _ipets < petgrid.childCount; _ipets++)
					{
						if(petgrid.GetChild(_ipets).name == curPet.manidx.ToString())
						{
							EventDelegate.Execute(petgrid.GetChild(_ipets).GetComponent<UIButton>().onClick);
						}
					}
				}
			});

			grid = SetDefenderPopup.FindChild ("Right/pets/" + i);
			GameObject slot2 = NGUITools.AddChild(grid.gameObject, slotPrefab);
			slot2.name = Convert.ToString(i);
			slot2.transform.FindChild("off/Label").gameObject.SetActive(false);

			slotTransform = slot2.transform;
			slotTransform.FindChild("off").gameObject.SetActive(true);
			EventDelegate.Set(slotTransform.GetComponent<UIButton>().onClick, delegate {
				if(secondPetDefTeam[int.Parse(slotTransform.parent.name) - 1] != null)
				{
					PetCompanion curPet = secondPetDefTeam[int.Parse(slotTransform.parent.name) - 1];
					for(int _ipets=0; _ipets < petgrid.childCount; _ipets++)
					{
						if(petgrid.GetChild(_ipets).name == curPet.manidx.ToString())
						{
							EventDelegate.Execute(petgrid.GetChild(_ipets).GetComponent<UIButton>().onClick);
						}
					}
				}
			});
		}
		
		// Applies the HeroDuplicateCheck rule to the one-pet teams: unchecked pet icons that share
		// the placed pet's idx get 'un'.
		VoidDelegate PetDuplicateCheck = delegate {
			for(int ipetgrid=0; ipetgrid < petgrid.childCount; ipetgrid++)
			{
				petgrid.GetChild(ipetgrid).FindChild("un").gameObject.SetActive(false);
			}
			bool bFirst = SetDefenderPopup.FindChild ("top/first").GetComponent<UIToggle>().value;
			PetCompanion[] duplicCheckTeam = new PetCompanion[1];
			if(bFirst) {
				duplicCheckTeam = firstPetDefTeam;
			}
			else {
				duplicCheckTeam = secondPetDefTeam;
			}
			for(int iteam=0; iteam < duplicCheckTeam.Length; iteam++)
			{
				if(duplicCheckTeam[iteam] != null)
				{
					PetCompanion curPet = duplicCheckTeam[iteam];
					for(int ipetgrid=0; ipetgrid < petgrid.childCount; ipetgrid++)
					{
						Transform curicon = petgrid.GetChild(ipetgrid);
						if(curicon.FindChild("Check").gameObject.activeSelf == false){
							long manidx = long.Parse(curicon.name);
							PetCompanion checkPet = SearchPetSIdx(manidx);
							if(checkPet.idx == curPet.idx)
							{
								curicon.FindChild("un").gameObject.SetActive(true);
							}
						}
					}
				}
			}
		};
		EventDelegate.Add(SetDefenderPopup.FindChild("top/first").GetComponent<UIToggle>().onChange, delegate{
			PetDuplicateCheck();
		});
		for (int i=0; i<defenderPets.Count; i++) {
			PetCompanion targetpet = defenderPets [i];
			GameObject target = NGUITools.AddChild(petgrid.gameObject, slotPrefab);

			SetPetIcon(target, targetpet);
			// Removing a pet works as it does for heroes. Adding differs: the loop body ends in
			// break on its first pass, so the pet always goes to slot 0 and replaces any pet
			// already there.
			EventDelegate.Set(target.GetComponent<UIButton>().onClick, delegate {
				if(target.transform.FindChild("un").gameObject.activeSelf){
					return;
				}
				if(target.transform.FindChild("Check").gameObject.activeSelf){
					target.transform.FindChild("Check").gameObject.SetActive(false);
					int deIconId = Array.FindIndex(firstPetDefTeam, row => row == targetpet);
					if( deIconId != -1 )
					{
						firstPetDefTeam[deIconId] = null;
						SetDefenderPopup.FindChild("Left/pets/" + (deIconId +1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
					}
					else
					{
						deIconId = Array.FindIndex(secondPetDefTeam, row => row == targetpet);
						if( deIconId != -1 ) {
							secondPetDefTeam[deIconId] = null;
							SetDefenderPopup.FindChild("Right/pets/" + (deIconId +1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
						}
					}
					PetDuplicateCheck();
				}
				else{
					bool bFirst = SetDefenderPopup.FindChild ("top/first").GetComponent<UIToggle>().value;
					if(bFirst)
					{
						for(int j = 0; j<firstPetDefTeam.Length;j++){							
							UISprite CheckButtonSprite = target.transform.FindChild("Check").GetComponent<UISprite>();
							// If this sprite is recorded as the other team's mark, that record is
							// cleared before the sprite becomes this team's mark.
							if(CheckButtonSprite == SecondDefTeamPetSprite)
							{
								SecondDefTeamPetSprite = null;
							}
							// Records this check as the first team's pet mark and hides every
							// other shown pet check except the second team's. The pet pushed out
							// of slot 0 therefore loses its mark.
							ResetDefCheckSprite(CheckButtonSprite, bFirst);
							firstPetDefTeam[j] = targetpet;
							SetPetIcon(SetDefenderPopup.FindChild("Left/pets/"+(j+1)).GetChild(0).gameObject, targetpet);
							CheckButtonSprite.gameObject.SetActive(true);							
							CheckButtonSprite.color = Color.white;
							PetDuplicateCheck();
							break;
						}
					}
					else
					{
						for(int j = 0; j<secondPetDefTeam.Length;j++){							
							UISprite CheckButtonSprite = target.transform.FindChild("Check").GetComponent<UISprite>();
							if(CheckButtonSprite == FirstDefTeamPetSprite)
							{
								FirstDefTeamPetSprite = null;
							}
							ResetDefCheckSprite(CheckButtonSprite, bFirst);
							secondPetDefTeam[j] = targetpet;
							SetPetIcon(SetDefenderPopup.FindChild("Right/pets/"+(j+1)).GetChild(0).gameObject, targetpet);
							CheckButtonSprite.gameObject.SetActive(true);							
							CheckButtonSprite.color = DefineClass.getColor(246,147,22);
							PetDuplicateCheck();
							break;
						}
					}
				}
			});
		}
		petgrid.GetComponent<UIGrid>().Reposition();


		UIButton btn = null;
		btn = SetDefenderPopup.FindChild ("top/defenderInfo").GetComponent<UIButton>();
		EventDelegate.Set (btn.onClick, SelectOpenMyDefenderInfoBtn);

		btn = SetDefenderPopup.FindChild ("bottom/Enter").GetComponent<UIButton>();
		EventDelegate.Set (btn.onClick, SelectSetDefenceBtn);

		btn = SetDefenderPopup.FindChild ("bottom/teambuff").GetComponent<UIButton>();
		EventDelegate.Set (btn.onClick, OpenDefenceTeamBuffPopup);

		btn = SetDefenderPopup.FindChild ("top/Back").GetComponent<UIButton>();
		EventDelegate.Set (btn.onClick, SelectCloseBtn);

		// Setting None first makes the next call run even if Hero was the last tab, and it skips
		// the tab-switch sound on opening.
		_DefTabState = eTabState.None;
		selectDefTabState(eTabState.Hero, SetDefenderPopup);

		UIEventTrigger trigger = SetDefenderPopup.FindChild ("bottom/hero_tab").GetComponent<UIEventTrigger>();
		// Clears earlier handlers so each tab tap runs only the one set below.
		trigger.onClick.Clear();
		EventDelegate.Set(trigger.onClick, delegate {
			selectDefTabState(eTabState.Hero, SetDefenderPopup);
		});
		
		trigger = SetDefenderPopup.FindChild ("bottom/pet_tab").GetComponent<UIEventTrigger>();
		trigger.onClick.Clear();
		EventDelegate.Set(trigger.onClick, delegate{
			selectDefTabState(eTabState.Pet, SetDefenderPopup);
		});

		// btn still refers to the Back button here, so its key binding is turned off while any
		// tutorial runs.
		if (TutorialManager.instance.CurrentTutorial != Tutorials.TutorialID.None) {
			btn.GetComponent<UIKeyBinding> ().enabled = false;
		}
	}
	
	/// <summary>
	/// Keeps the defender pet grid to one shown check per team. It records nowCheck as the given
	/// team's sprite, then hides every active check in the pet grid except nowCheck and the other
	/// team's recorded sprite. Example: with the first team's old pet checked white and the second
	/// team's pet orange, picking a new first-team pet hides the white mark and leaves the orange
	/// one.
	/// </summary>
	void ResetDefCheckSprite(UISprite nowCheck, bool bFirst)
	{
		Transform gridTrasnform = SetDefenderPopup.FindChild ("bottom/petScrollView/Grid");
		if( bFirst ) {
			FirstDefTeamPetSprite = nowCheck;			
			for(int i = 0; i < gridTrasnform.childCount; i++)
			{
				UISprite tempCheckSprite = gridTrasnform.GetChild(i).transform.FindChild("Check").GetComponent<UISprite>();
				if(tempCheckSprite.gameObject.activeSelf == false)
				{
					continue;
				}
				else
				{
					if(tempCheckSprite == SecondDefTeamPetSprite)
					{
						continue;
					}
					else
					{
						if(tempCheckSprite != nowCheck)
						{
							tempCheckSprite.gameObject.SetActive(false);
						}
					}
				}
			}
		}
		else {
			SecondDefTeamPetSprite = nowCheck;
			for(int i = 0; i < gridTrasnform.childCount; i++)
			{
				UISprite tempCheckSprite = gridTrasnform.GetChild(i).transform.FindChild("Check").GetComponent<UISprite>();
				if(tempCheckSprite.gameObject.activeSelf == false)
				{
					continue;
				}
				else
				{
					if(tempCheckSprite == FirstDefTeamPetSprite)
					{
						continue;
					}
					else
					{
						if(tempCheckSprite != nowCheck)
						{
							tempCheckSprite.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does the same bookkeeping as ResetDefCheckSprite for the attacker popup's pet grid, using
	/// the FirstAtkTeamPetSprite and SecondAtkTeamPetSprite records.
	/// </summary>
	void ResetAtkCheckSprite(UISprite nowCheck, bool bFirst)
	{
		Transform gridTrasnform = SetAttackerPopup.FindChild ("bottom/petScrollView/Grid");
		if( bFirst ) {
			FirstAtkTeamPetSprite = nowCheck;			
			for(int i = 0; i < gridTrasnform.childCount; i++)
			{
				UISprite tempCheckSprite = gridTrasnform.GetChild(i).transform.FindChild("Check").GetComponent<UISprite>();
				if(tempCheckSprite.gameObject.activeSelf == false)
				{
					continue;
				}
				else
				{
					if(tempCheckSprite == SecondAtkTeamPetSprite)
					{
						continue;
					}
					else
					{
						if(tempCheckSprite != nowCheck)
						{
							tempCheckSprite.gameObject.SetActive(false);
						}
					}
				}
			}
		}
		else {
			SecondAtkTeamPetSprite = nowCheck;
			for(int i = 0; i < gridTrasnform.childCount; i++)
			{
				UISprite tempCheckSprite = gridTrasnform.GetChild(i).transform.FindChild("Check").GetComponent<UISprite>();
				if(tempCheckSprite.gameObject.activeSelf == false)
				{
					continue;
				}
				else
				{
					if(tempCheckSprite == FirstAtkTeamPetSprite)
					{
						continue;
					}
					else
					{
						if(tempCheckSprite != nowCheck)
						{
							tempCheckSprite.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Shows one list, hero or pet, with its tab 'on' and the other tab 'off'. Asking for the
	/// current tab returns at once. The effect sound plays only when leaving a real tab, not when
	/// coming from None.
	/// </summary>
	private void selectDefTabState(eTabState _state, Transform _popup) {
		if (_state == _DefTabState)
			return;

		if (_DefTabState != eTabState.None)
			SoundPlay.instance.Play (2024, SOUND_TYPE.EFFECT_TYPE);

		
		_popup.FindChild("bottom/petScrollView").gameObject.SetActive(false);
		_popup.FindChild("bottom/heroScrollView").gameObject.SetActive(false);
		
		_popup.FindChild("bottom/hero_tab/on").gameObject.SetActive(false);
		_popup.FindChild("bottom/pet_tab/on").gameObject.SetActive(false);

		_popup.FindChild("bottom/hero_tab/off").gameObject.SetActive(true);
		_popup.FindChild("bottom/pet_tab/off").gameObject.SetActive(true);

		_DefTabState = _state;
		
		switch(_DefTabState) {
			case eTabState.Hero:
				_popup.FindChild("bottom/heroScrollView").gameObject.SetActive(true);
				_popup.FindChild("bottom/hero_tab/on").gameObject.SetActive(true);
			break;
			case eTabState.Pet:
				_popup.FindChild("bottom/petScrollView").gameObject.SetActive(true);
				_popup.FindChild("bottom/pet_tab/on").gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Click path for the two tutorial hero icons. It untags the tapped button, looks among
	/// TUTORIAL-tagged objects for one with the same name, and finds that object's hero by parsing
	/// the name as a manidx. It then adds or removes the hero the same way the grid closure does.
	/// It works on the popup found by its clone name under the current state object.
	/// </summary>
	void HeroSelectDlg()
	{
		(UIButton.current).gameObject.tag = "Untagged";
		GameObject[] tuts = GameObject.FindGameObjectsWithTag ("TUTORIAL");
		GameObject obj = null;
		for (int i = 0; i < tuts.Length; i++) {
			if (tuts[i].name == UIButton.current.name) {
				obj = tuts[i];
				break;
			}
		}

		Transform Go = _uiController.CurStateObject.transform.FindChild("New_SetDefender(Clone)").transform; 
		HeroCompanion targethero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == long.Parse(obj.name));
		if(obj.transform.FindChild("Check").gameObject.activeSelf){
			obj.transform.FindChild("Check").gameObject.SetActive(false);
			int deIconId = Array.FindIndex(firstDefTeam, row => row == targethero);
			if( deIconId != -1 )
			{
				firstDefTeam[deIconId] = null;
				Go.FindChild("Left/" + (deIconId+1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
			}
			else
			{
				deIconId = Array.FindIndex(secondDefTeam, row => row == targethero);
				if( deIconId != -1 ) {
					secondDefTeam[deIconId] = null;
					Go.FindChild("Right/" + (deIconId +1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
				}
			}
		}
		else{
			bool bFirst = Go.FindChild ("top/first").GetComponent<UIToggle>().value;
			if(bFirst)
			{
				for(int i = 0; i<firstDefTeam.Length;i++){
					if(firstDefTeam[i] == null) {
						firstDefTeam[i] = targethero;
						SetHeroIcon(Go.FindChild("Left/"+(i+1)).GetChild(0).gameObject, targethero);
						UISprite Check = obj.transform.FindChild("Check").GetComponent<UISprite>();
						Check.gameObject.SetActive(true);
						Check.color = Color.white;
						break;
					}
				}
			}
			else
			{
				for(int i = 0; i<secondDefTeam.Length;i++){
					if(secondDefTeam[i] == null) {
						secondDefTeam[i] = targethero;
						SetHeroIcon(Go.FindChild("Right/"+(i+1)).GetChild(0).gameObject, targethero);
						UISprite Check = obj.transform.FindChild("Check").GetComponent<UISprite>();
						Check.gameObject.SetActive(true);
						Check.color = DefineClass.getColor(246,147,22);
						break;
					}
				}
			}
		}
	}



	/// <summary>
	/// Fills the FORMATION popup through SetDefenderInfoPopup with this lobby's server id and hides
	/// the star, left and right parts. It leaves one button, labelled from the GuildPvp
	/// localization table, which closes the popup just as the close button does.
	/// </summary>
	void OpenSimpleDefenderInfoPopup(DefenderOverviewDesc defenderInfo)
	{
		Transform popup = MakePopup (ePopup.FORMATION);
		if (popup == null){
			return;
		}
		SetDefenderInfoPopup (popup, defenderInfo, guildWarLobby.srvid);

		popup.FindChild("star").gameObject.SetActive(false);
		popup.FindChild("left").gameObject.SetActive(false);
		popup.FindChild("right").gameObject.SetActive(false);

		popup.FindChild ("btn1").gameObject.SetActive (true);
		popup.FindChild ("btn2").gameObject.SetActive (false);
		popup.FindChild ("btn1/Label").GetComponent<UILabel> ().text = SSLocalization.Format("GuildPvp",46);

		EventDelegate.Set(popup.FindChild ("btn1").GetComponent<UIButton>().onClick, SelectCloseBtn);
		
		UIButton btn = popup.FindChild ("close").GetComponent<UIButton>();
		EventDelegate.Set (btn.onClick, SelectCloseBtn);
	}
}
