/*
 * Builds the stage selector for the scenario chapters of the world map. InitArea closes the info
 * popups, then reads ManagerCS's world-map and scenario state. It first applies the current
 * difficulty to that chapter's level button, then lays out the chapter's stage buttons. Each
 * Set...Level method stores the level in CurrentLevel, which the matching Set...StageBtn reads, so
 * the level call must come first. The stage methods copy slot positions from the area's template,
 * compare each slot's stage number with the server's max cleared level to style it, place leader
 * or boss models and flag first-clear rewards from the world-map table.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public partial class WorldMapUI : MonoBehaviour
{
	/// <summary>
	/// Popups are closed and bOpenPopup is cleared before the chapter is redrawn, so no info popup
	/// stays over stale stage buttons. Each scenario branch re-applies CurrentLevel through the
	/// level setter before calling the stage setter, because the stage setters choose sprites and
	/// lock states from CurrentLevel. A state that no branch matches leaves the map as it was.
	/// </summary>
	void InitArea()
	{
		InfoPopup.SetActive(false);
		smallpopup.SetActive (false);
        FCInfoPopup.SetActive(false);
        bOpenPopup = false;

		if (ManagerCS.instance.WorldMap_State == WorldMapState.SCENARIO) {
			if (ManagerCS.instance.Scenario_State == ScenarioState.ARMES) {
				SetArmesLevel (CurrentLevel);
				SetStageBtn ();
			} else if (ManagerCS.instance.Scenario_State == ScenarioState.CONTINENT) {
				SetContientLevel (CurrentLevel);
				SetContinentStageBtn ();
			} else if (ManagerCS.instance.Scenario_State == ScenarioState.SEAL) {
				SetSealLevel (CurrentLevel);
				SetSealStageBtn ();
			}
            else if (ManagerCS.instance.Scenario_State == ScenarioState.FORGOTTEN_ISLAND)
            {
                SetForgottenIslandLevel(CurrentLevel);
                SetForgottenIslandStageBtn();
            }
        }
		else if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION) {
			// In dimension mode no level setter runs; only the stage layout for the active
			// dimension is built.
			if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION) 
				SetDimensionStageBtn ();
			else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION){
				SetContinentDimensionStageBtn ();
			}

		}
	}

	/// <summary>
	/// NORMAL gets orange with Map text 2, HARD a darker orange with text 3, and HELL red with text
	/// 30. Any other value keeps the NORMAL defaults set before the switch. The arrow is reset to
	/// unflipped and the list child is hidden, so calling this also closes an open dropdown.
	/// </summary>
	void SetArmesLevel(int level)
	{
		Color fcolor = new Color32(254,155,0,255);
		string slevel = SSLocalization.Format ("Map", 2);
		
		switch ((eArmesLevel)level) {
		case eArmesLevel.NORMAL:
			fcolor = new Color32(254,155,0,255);
			slevel = SSLocalization.Format ("Map", 2);
			break;
		case eArmesLevel.HARD:
			fcolor = new Color32(238,94,0,255);
			slevel = SSLocalization.Format ("Map", 3);
			break;
		case eArmesLevel.HELL:
			fcolor = new Color32 (206, 19, 19, 255);
			slevel = SSLocalization.Format ("Map", 30);
			break;
		}

		// CurrentLevel is stored even when the value matched no case, so the stage setters see the
		// raw value.
		CurrentLevel = level;

		ArmesLevelbtn.transform.FindChild ("title").GetComponent<UILabel> ().color = fcolor;
		ArmesLevelbtn.transform.FindChild ("level").GetComponent<UILabel> ().text = slevel;
		ArmesLevelbtn.transform.FindChild ("level").GetComponent<UILabel> ().color = fcolor;
		ArmesLevelbtn.transform.FindChild ("arrow").GetComponent<UISprite> ().color = fcolor;
		ArmesLevelbtn.transform.FindChild ("arrow").GetComponent<UISprite> ().flip = UIBasicSprite.Flip.Nothing;
		ArmesLevelbtn.transform.FindChild ("list").gameObject.SetActive (false);
	}

	/// <summary>
	/// Styles the continent dropdown the same way as the Armes one, but only HARD and HELL have
	/// cases. Every other value, including the normal level, falls through to the orange text-2
	/// defaults.
	/// </summary>
	void SetContientLevel(int level)
	{
		Color fcolor = new Color32(254,155,0,255);// normal
		string slevel = SSLocalization.Format ("Map", 2);

		switch ((eContinentLevel)level) {
		case eContinentLevel.HARD:
			fcolor = new Color32(238,94,0,255);
			slevel = SSLocalization.Format ("Map", 3);
			break;
		case eContinentLevel.HELL:
			fcolor = new Color32(206,19,19,255);
			slevel = SSLocalization.Format ("Map", 30);
			break;
		}

		CurrentLevel = level;

		ContinentLevelbtn.transform.FindChild("title").GetComponent<UILabel> ().color = fcolor;
		ContinentLevelbtn.transform.FindChild("level").GetComponent<UILabel> ().text = slevel;
		ContinentLevelbtn.transform.FindChild("level").GetComponent<UILabel> ().color = fcolor;
		ContinentLevelbtn.transform.FindChild("arrow").GetComponent<UISprite> ().color = fcolor;
		ContinentLevelbtn.transform.FindChild("arrow").GetComponent<UISprite> ().flip = UIBasicSprite.Flip.Nothing;
		ContinentLevelbtn.transform.FindChild ("list").gameObject.SetActive (false);
	}

	/// <summary>
	/// Styles the seal dropdown; as with the continent, only HARD and HELL override the orange
	/// text-2 default.
	/// </summary>
	void SetSealLevel(int level)
	{
		Color fcolor = new Color32(254,155,0,255);// normal
		string slevel = SSLocalization.Format ("Map", 2);

		switch ((eSealLevel)level) {
		case eSealLevel.HARD:
			fcolor = new Color32(238,94,0,255);
			slevel = SSLocalization.Format ("Map", 3);
			break;
		case eSealLevel.HELL:
			fcolor = new Color32(206,19,19,255);
			slevel = SSLocalization.Format ("Map", 30);
			break;
		}

		CurrentLevel = level;

		SealLevelbtn.transform.FindChild("title").GetComponent<UILabel> ().color = fcolor;
		SealLevelbtn.transform.FindChild("level").GetComponent<UILabel> ().text = slevel;
		SealLevelbtn.transform.FindChild("level").GetComponent<UILabel> ().color = fcolor;
		SealLevelbtn.transform.FindChild("arrow").GetComponent<UISprite> ().color = fcolor;
		SealLevelbtn.transform.FindChild("arrow").GetComponent<UISprite> ().flip = UIBasicSprite.Flip.Nothing;
		SealLevelbtn.transform.FindChild ("list").gameObject.SetActive (false);
	}

    /// <summary>
    /// Styles the forgotten-island dropdown; only HARD and HELL override the orange text-2 default.
    /// </summary>
    void SetForgottenIslandLevel(int level)
    {
        Color fcolor = new Color32(254, 155, 0, 255);// normal
        string slevel = SSLocalization.Format("Map", 2);

        switch ((eForgottenIslandLevel)level)
        {
            case eForgottenIslandLevel.HARD:
                fcolor = new Color32(238, 94, 0, 255);
                slevel = SSLocalization.Format("Map", 3);
                break;
            case eForgottenIslandLevel.HELL:
                fcolor = new Color32(206, 19, 19, 255);
                slevel = SSLocalization.Format("Map", 30);
                break;
        }

        CurrentLevel = level;

        ForgottenIslandLevelbtn.transform.FindChild("title").GetComponent<UILabel>().color = fcolor;
        ForgottenIslandLevelbtn.transform.FindChild("level").GetComponent<UILabel>().text = slevel;
        ForgottenIslandLevelbtn.transform.FindChild("level").GetComponent<UILabel>().color = fcolor;
        ForgottenIslandLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().color = fcolor;
        ForgottenIslandLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        ForgottenIslandLevelbtn.transform.FindChild("list").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the leader and every boss model first, so only models loaded in this pass stay visible
    /// after a change of area or level. Buttons are matched to template slots by child index, so
    /// ArmesStages needs at least as many children as the area's position template.
    /// </summary>
    void SetStageBtn ()
	{
		ArmesStages.SetActive (true);
		ArmesLeaderModel.SetActive (false);

		for (int i = 0; i < ArmesBossModels.Length; ++i) {
			ArmesBossModels [i].SetActive (false);
		}

		// CurrentArea is 1-based: area 1 reads ArmesAreaPos[0].
		Transform obj = ArmesAreaPos [CurrentArea - 1].transform;

		// Adding one turns the last cleared stage into the next playable one. With maxclearlevel
		// 14, stage 15 gets the leader, stages 1 to 14 are drawn as cleared, and stage 16 onwards
		// stays locked.
		int MaxClearLevel = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
		List<AdventureLevelRecord> advrecord = NetworkStorageCS.GetEnterAdventureModeResult().advrecords;

		Transform newstage = null;
		bool bfcinfo = false;
		int stagenumber = 0;

		// The number from CalcStageNumber is what gets compared with MaxClearLevel and used to
		// index advrecords and the table. i is 0-based here, so the label shows i + 1: area 2 with
		// i 0 gives "2 - 1".
		for (int i = 0; i < obj.childCount; ++i) {

			stagenumber = CalcStageNumber (i+1);
			// bfcinfo starts true for every slot and only the cleared branch clears it, so the
			// first-clear marker can appear only on the current and locked stages.
			bfcinfo = true;

				newstage = ArmesStages.transform.GetChild (i);
				newstage.localPosition = obj.GetChild (i).localPosition;

				// Star, lock and stage are switched back on and fcinfo off on each pass, which
				// resets state left by the previous area or level. The branches below then hide
				// what they don't need.
				newstage.FindChild("star").gameObject.SetActive (true);
				newstage.FindChild("lock").gameObject.SetActive (true);
				newstage.FindChild("stage").gameObject.SetActive (true);
				newstage.FindChild("stage").GetComponent<UILabel> ().text = string.Format ("{0} - {1}", CurrentArea, (i + 1));
                newstage.FindChild("fcinfo").gameObject.SetActive(false);

                // Lock and step sprites follow the difficulty, and MakePixelPerfect resizes each
                // widget to its new sprite. A level outside the three cases keeps the sprites from
                // the last pass.
                switch ((eArmesLevel)CurrentLevel) {
				case eArmesLevel.NORMAL:
					newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock";
					newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
					newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap";
					newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
					break;
				case eArmesLevel.HARD:
					newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell";
					newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
					newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell";
					newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
					break;
				case eArmesLevel.HELL:
					newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell2";
					newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
					newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell2";
					newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
					break;
				}

				// On the next stage to play, the leader model replaces the stars; the lock stays
				// visible.
				if (stagenumber == MaxClearLevel) {
					newstage.FindChild ("star").gameObject.SetActive (false);

					// The leader is the first hero of the team whose teamidx matches the lobby's
					// usingTeamIdx. Its hsidx is then matched against manidx in the lobby hero
					// list to get the hero, costume and costume-instance ids passed to
					// LoadCharModel.
					long leaderhsidx =  _uiController.GetHeroList.teams.Find (row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx;
					HeroCompanion herosquadinfo = _uiController.GetEnterLobby.heroes.Find (row => row.manidx == leaderhsidx);
			
					int heroidx = herosquadinfo.idx;
					int costumeidx = herosquadinfo.costidx;
					long cosmanidx = herosquadinfo.cosmanidx;
					LoadCharModel (ArmesLeaderModel, newstage.localPosition, heroidx, costumeidx, cosmanidx, true);

					// The leader effect child that gets activated matches the Armes difficulty.
					switch ((eArmesLevel)CurrentLevel) {
					case eArmesLevel.NORMAL:
						ArmesLeaderModel.transform.FindChild("e_worldmap_leader").gameObject.SetActive (true);
						break;
					case eArmesLevel.HARD:
						ArmesLeaderModel.transform.FindChild("e_worldmap_leader_hard").gameObject.SetActive (true);
						break;
					case eArmesLevel.HELL:
						ArmesLeaderModel.transform.FindChild("e_worldmap_leader_hell").gameObject.SetActive (true);
						break;
					}

					// 주인공 캐릭터 로딩
				} else if (stagenumber < MaxClearLevel) {

					// On a cleared stage the lock is hidden and star/1 to star/3 are lit up to the
					// stored grade; stargrade 2 lights star/1 and star/2. advrecords is read at
					// stagenumber - 1, so it must hold one record per stage, from stage 1 in
					// order.
					newstage.FindChild ("lock").gameObject.SetActive (false);
					for (int k = 1; k <= 3; ++k) {
						newstage.FindChild ("star/" + k).gameObject.SetActive (false);
						if (k <= advrecord [stagenumber-1].stargrade) {
							newstage.FindChild ("star/" + k).gameObject.SetActive (true);
						}
					}
					bfcinfo = false;
				} else {
					// 보스 레벨 수 있을 때 처리
					if (i == 5 || i == 11) {
						// Locked slots with i 5 and 11 (labels 6 and 12) show a boss model instead
						// of stars.
						newstage.FindChild ("star").gameObject.SetActive (false);

						int monsteridx = 0;
						int[] monsterids = new int[6];

						AdventureLevelBaseInfo advleveltableinfo =
							TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber);

						monsterids [0] = advleveltableinfo.monster1;
						monsterids [1] = advleveltableinfo.monster2;
						monsterids [2] = advleveltableinfo.monster3;
						monsterids [3] = advleveltableinfo.monster4;
						monsterids [4] = advleveltableinfo.monster5;
						monsterids [5] = advleveltableinfo.monster6;

						// A slot's id is kept when it is the last slot or the next slot is 0. This
						// leaves monsteridx as the last non-zero id: {101, 102, 103, 0, 0, 0}
						// gives 103, and all zeros leave 0.
						for (int j = 0; j < monsterids.Length; j++) {
							if (monsterids [j] != 0) {
								if (j == monsterids.Length - 1) {
									monsteridx = monsterids [j];
								} else if (monsterids [j + 1] == 0) {
									monsteridx = monsterids [j];
								}
							}
						}
						// The boss model index is i / 3 - 1 with integer division, so i 5 gives 0
						// and i 11 gives 2.
						LoadCharModel (ArmesBossModels[i / 3 - 1], newstage.localPosition, monsteridx, 0, 0, false);
					}
					else
						newstage.FindChild ("star").gameObject.SetActive (false);
				}

		// Each stage checks its own first-clear reward inside the loop.
		if ( bfcinfo == true )
        {
            // Only stages whose table row has a first-clear reward type other than Item_None show
            // the fcinfo marker.
            RewardType type = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo (stagenumber).fc_rewardtype;
            if (type != RewardType.Item_None)
                newstage.FindChild("fcinfo").gameObject.SetActive(true);
        }
		}
	}
	void SetDimensionStageBtn()
	{
		
	}
	/// <summary>
	/// Works like SetStageBtn, with a coming-soon check first. Buttons and template slots are
	/// looked up by child names "1" up to the template's child count, so both hierarchies need
	/// children named that way.
	/// </summary>
	void SetContinentStageBtn()
	{
		// bNeedCommingSoon is reset on each call and read again further down to skip loading boss
		// models while the stages are hidden.
		bNeedCommingSoon = false;

		if (ManagerCS.instance.Scenario_State == ScenarioState.CONTINENT) {
			// The coming-soon gate applies only when canMaxLv is at least 216 and below 344. On
			// level 1, every coming-soon object is shown, and stages are hidden for areas at or
			// past CalcWorldArea's result: with 4, areas 4 and up (CurrentArea > 3) are hidden.
			// Other levels hide the coming-soon objects. Outside that range the objects keep their
			// previous state.
			if (NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 344) {
				if (NetworkStorageCS.GetEnterAdventureModeResult ().canMaxLv >= 216) {
					if (CurrentLevel == 1) {
						int currentworldarea = CalcWorldArea (NetworkStorageCS.GetEnterAdventureModeResult ().canMaxLv);

					
						for (int i = 0; i < ContinentCommingSoonList.Count; ++i) {
							ContinentCommingSoonList [i].SetActive (true);
						}

						if (ContinentCommingSoonList.Count > 0 && CurrentArea > currentworldarea - 1) {
							bNeedCommingSoon = true;
							ContinentStages.SetActive (false);
						}
					} else {
						for (int i = 0; i < ContinentCommingSoonList.Count; ++i) {
							ContinentCommingSoonList [i].SetActive (false);
						}
						bNeedCommingSoon = false;
					}

				}
			}
		}
		// The stages are shown again here when the gate did not fire, undoing a hide left by an
		// earlier call.
		if (bNeedCommingSoon == false) {
			ContinentStages.SetActive (true);
		}
		
		ContinentLeaderModel.SetActive (false);

		for (int i = 0; i < ContinentBossModels.Length; ++i) {
			ContinentBossModels [i].SetActive (false);
		}

		Transform obj = ContinentAreaPos [CurrentArea - 1].transform;

		int MaxClearLevel = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
		List<AdventureLevelRecord> advrecord = NetworkStorageCS.GetEnterAdventureModeResult().advrecords;

		// i is 1-based here, so it serves as both the child name and the slot part of the label.
		for(int i=1; i <= obj.childCount; ++i) {

			int stagenumber = CalcContinentStageNumber(i);
            bool bfcinfo = true;

            Transform newstage = ContinentStages.transform.FindChild(i.ToString());
			newstage.localPosition = obj.FindChild(i.ToString()).localPosition;

			newstage.FindChild("star").gameObject.SetActive (true);
			newstage.FindChild("lock").gameObject.SetActive (true);
			newstage.FindChild("stage").gameObject.SetActive (true);
			newstage.FindChild("stage").GetComponent<UILabel> ().text = CurrentArea + " - " + i;
            newstage.FindChild("fcinfo").gameObject.SetActive(false);

            // Only HARD and HELL change sprites; other levels keep whatever lock and step sprites
            // the button already has.
            switch ((eContinentLevel)CurrentLevel) {
			case eContinentLevel.HARD:
				newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell";
				newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
				newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell";
				newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
				break;
			case eContinentLevel.HELL:
				newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell2";
				newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
				newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell2";
				newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
				break;
			}

			// Uses the same leader lookup as the Armes map, but the hell leader effect is enabled
			// whatever the level.
			if (stagenumber == MaxClearLevel) {
				newstage.FindChild("star").gameObject.SetActive (false);

				long leaderhsidx =  _uiController.GetHeroList.teams.Find (row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx;
				HeroCompanion herosquadinfo = _uiController.GetEnterLobby.heroes.Find (row => row.manidx == leaderhsidx);
			
				int heroidx = herosquadinfo.idx;
				int costumeidx = herosquadinfo.costidx;
				long cosmanidx = herosquadinfo.cosmanidx;
				LoadCharModel (ContinentLeaderModel, newstage.localPosition, heroidx, costumeidx, cosmanidx, true);

				ContinentLeaderModel.transform.FindChild("e_worldmap_leader_hell").gameObject.SetActive(true);
			} else if (stagenumber < MaxClearLevel) {

				// Cleared stages light stars up to stargrade, reading advrecords at stagenumber -
				// 1 as in the Armes map.
				newstage.FindChild("lock").gameObject.SetActive (false);
				for (int k = 1; k <= 3; ++k) {
					newstage.FindChild ("star/" + k).gameObject.SetActive (false);
					if (k <= advrecord[stagenumber-1].stargrade) {
						newstage.FindChild ("star/" + k).gameObject.SetActive (true);
					}
				}
				bfcinfo = false;
			} else {
                // 보스 레벨 수 있을 때 처리
                if (i == 5 || i == 10)
                {
                    // Boss slots here are i 5 and 10; i / 3 - 1 maps them to ContinentBossModels 0
                    // and 2.
                    newstage.FindChild("star").gameObject.SetActive(false);

                    int monsteridx = 0;
                    int[] monsterids = new int[6];

                    AdventureLevelBaseInfo advleveltableinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber);

                    monsterids[0] = advleveltableinfo.monster1;
                    monsterids[1] = advleveltableinfo.monster2;
                    monsterids[2] = advleveltableinfo.monster3;
                    monsterids[3] = advleveltableinfo.monster4;
                    monsterids[4] = advleveltableinfo.monster5;
                    monsterids[5] = advleveltableinfo.monster6;

                    // Picks the last non-zero monster id, as in the Armes map.
                    for (int j = 0; j < monsterids.Length; j++)
                    {
                        if (monsterids[j] != 0)
                        {
                            if (j == monsterids.Length - 1)
                            {
                                monsteridx = monsterids[j];
                            }
                            else if (monsterids[j + 1] == 0)
                            {
                                monsteridx = monsterids[j];
                            }
                        }
                    }

                    // The boss model is not loaded while coming-soon hides the stages, although
                    // the button itself is still updated.
                    if (bNeedCommingSoon == false)
                        LoadCharModel(ContinentBossModels[i / 3 - 1], newstage.localPosition, monsteridx, 0, 0, false);
                }
                else
					newstage.FindChild("star").gameObject.SetActive (false);
			}

			// The first-clear marker appears for current and locked stages whose table reward type
			// is not Item_None.
			if (bfcinfo == true) {
                RewardType type = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber).fc_rewardtype;
                if (type != RewardType.Item_None)
                    newstage.FindChild("fcinfo").gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// The seal coming-soon gate is keyed on CurrentLevel: level 0 uses SealHardCommingSoonList and
	/// level 1 uses SealHellCommingSoonList. Other levels skip the gate and leave both lists in
	/// their previous state.
	/// </summary>
	void SetSealStageBtn()
	{
		bNeedCommingSoon = false;

		if (ManagerCS.instance.Scenario_State == ScenarioState.SEAL) {
			if (CurrentLevel == 0) {
				// When bContinentCommingSoon is false, stages are hidden only for areas at or past
				// CalcWorldArea of canMaxLv. When it is true, the whole level is hidden whatever
				// the area. In both cases the level's coming-soon objects are shown.
				if (!bContinentCommingSoon) {
					int currentworldarea = CalcWorldArea (NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv);
				
					for (int i = 0; i < SealHardCommingSoonList.Count; ++i) {
						SealHardCommingSoonList [i].SetActive (true);
					}

					if (SealHardCommingSoonList.Count > 0 && CurrentArea > currentworldarea - 1) {
						bNeedCommingSoon = true;
						SealStages.SetActive (false);
					}
				} else {
					for (int i = 0; i < SealHardCommingSoonList.Count; ++i) {
						SealHardCommingSoonList [i].SetActive (true);
					}
					bNeedCommingSoon = true;
					SealStages.SetActive (false);
				}
			} else if (CurrentLevel == 1) {
				if (!bContinentCommingSoon) {
					int currentworldarea = CalcWorldArea (NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv);
				
					for (int i = 0; i < SealHellCommingSoonList.Count; ++i) {
						SealHellCommingSoonList [i].SetActive (true);
					}

					if (SealHellCommingSoonList.Count > 0 && CurrentArea > currentworldarea - 1) {
						bNeedCommingSoon = true;
						SealStages.SetActive (false);
					}
				} else {
					for (int i = 0; i < SealHellCommingSoonList.Count; ++i) {
						SealHellCommingSoonList [i].SetActive (true);
					}
					bNeedCommingSoon = true;
					SealStages.SetActive (false);
				}
			}
		}

		// The seal stages are shown again when no gate fired, undoing a hide from an earlier call.
		if (bNeedCommingSoon == false) {
			SealStages.SetActive (true);
		}

		SealLeaderModel.SetActive (false);
	
		for (int i = 0; i < SealBossModels.Length; ++i) {
			SealBossModels [i].SetActive (false);
		}

		Transform obj = SealAreaPos [CurrentArea - 1].transform;

		int MaxClearLevel = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
		List<AdventureLevelRecord> advrecord = NetworkStorageCS.GetEnterAdventureModeResult().advrecords;

		for(int i=1; i <= obj.childCount; ++i) {

			int stagenumber = CalcSealStageNumber(i);
			bool bfcinfo = true;

			// Buttons and template slots are found by child names "1" up to the template's child
			// count.
			Transform newstage = SealStages.transform.FindChild(i.ToString());
			newstage.localPosition = obj.FindChild(i.ToString()).localPosition;

			newstage.FindChild("star").gameObject.SetActive (true);
			newstage.FindChild("lock").gameObject.SetActive (true);
			newstage.FindChild("stage").gameObject.SetActive (true);
			newstage.FindChild("stage").GetComponent<UILabel> ().text = CurrentArea + " - " + i;

            newstage.FindChild("fcinfo").gameObject.SetActive(false);

            switch ((eSealLevel)CurrentLevel) {
			case eSealLevel.HARD:
				newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell";
				newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
				newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell";
				newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
				break;
			case eSealLevel.HELL:
				newstage.FindChild ("lock").GetComponent<UISprite> ().spriteName = "i_lock_hell2";
				newstage.FindChild ("lock").GetComponent<UISprite> ().MakePixelPerfect ();
				newstage.FindChild ("step").GetComponent<UISprite> ().spriteName = "b_wmap_hell2";
				newstage.FindChild ("step").GetComponent<UISprite> ().MakePixelPerfect ();
				break;
			}

			// The next playable stage gets the leader, found through the active team's first hero;
			// the hell leader effect is enabled at every level.
			if (stagenumber == MaxClearLevel) {
				newstage.FindChild("star").gameObject.SetActive (false);
				
				long leaderhsidx =  _uiController.GetHeroList.teams.Find (row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx;
				HeroCompanion herosquadinfo = _uiController.GetEnterLobby.heroes.Find (row => row.manidx == leaderhsidx);
				
				int heroidx = herosquadinfo.idx;
				int costumeidx = herosquadinfo.costidx;
				long cosmanidx = herosquadinfo.cosmanidx;
				LoadCharModel (SealLeaderModel, newstage.localPosition, heroidx, costumeidx, cosmanidx, true);

				SealLeaderModel.transform.FindChild("e_worldmap_leader_hell").gameObject.SetActive(true);
			} else if (stagenumber < MaxClearLevel) {

				// Cleared stages light stars up to stargrade, reading advrecords at stagenumber -
				// 1.
				newstage.FindChild("lock").gameObject.SetActive (false);
				for (int k = 1; k <= 3; ++k) {
					newstage.FindChild ("star/" + k).gameObject.SetActive (false);
					if (k <= advrecord[stagenumber-1].stargrade) {
						newstage.FindChild ("star/" + k).gameObject.SetActive (true);
					}
				}
				bfcinfo = false;
			} else {
				// 보스 레벨 수 있을 때 처리
				if (i == 6 || i == 12) {
					// Seal boss slots are i 6 and 12, which i / 3 - 1 maps to SealBossModels 1 and
					// 3.
					newstage.FindChild ("star").gameObject.SetActive (false);

					int monsteridx = 0;
					int[] monsterids = new int[6];
				
					AdventureLevelBaseInfo advleveltableinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber);

					monsterids [0] = advleveltableinfo.monster1;
					monsterids [1] = advleveltableinfo.monster2;
					monsterids [2] = advleveltableinfo.monster3;
					monsterids [3] = advleveltableinfo.monster4;
					monsterids [4] = advleveltableinfo.monster5;
					monsterids [5] = advleveltableinfo.monster6;

					// Leaves monsteridx as the last non-zero monster id, or 0 if every slot is
					// empty.
					for (int j = 0; j < monsterids.Length; j++) {
						if (monsterids [j] != 0) {
							if (j == monsterids.Length - 1) {
								monsteridx = monsterids [j];
							} else if (monsterids [j + 1] == 0) {
								monsteridx = monsterids [j];
							}
						}
					}

					// The boss model is skipped while coming-soon hides the seal stages.
					if (bNeedCommingSoon == false)
						LoadCharModel (SealBossModels[i / 3 - 1], newstage.localPosition, monsteridx, 0, 0, false);
				}
				else
					newstage.FindChild ("star").gameObject.SetActive (false);
			}

			// Cleared stages have bfcinfo false, so only current and locked stages with a
			// first-clear reward type other than Item_None show fcinfo.
			if ( bfcinfo == true )
            {
                RewardType type = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber).fc_rewardtype;
                if (type != RewardType.Item_None)
                    newstage.FindChild("fcinfo").gameObject.SetActive(true);
            }

        }
	}
}
