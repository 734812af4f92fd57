/*
 * Lays out the world-map stage buttons and moves between map areas. Global stage numbers are built
 * from a button's 1-based index within an area, CurrentArea and CurrentLevel, using fixed blocks:
 * ARMES from 0 with 12 per area and 72 per level, CONTINENT after 216 with 10 and 40, SEAL after
 * 296 and FORGOTTEN_ISLAND after 392 with 12 and 48. CalcWorldArea and CalcWorldLevel turn a
 * global number back into area and level. The move handlers rotate the area, hide the stage
 * buttons and models, and start spring tweens whose finish callback, onMoveFinished, rebuilds the
 * buttons. The level selectors check maxclearlevel before switching difficulty and otherwise show
 * a popup and keep the current level.
 */
using UnityEngine;
using ServerCommon.DataTables;
using System.Collections.Generic;
using ServerCommon;

public partial class WorldMapUI : MonoBehaviour {
	/// <summary>
	/// Rebuilds the forgotten island buttons for CurrentArea and CurrentLevel. It first decides
	/// whether the area is covered by a coming-soon screen, then places, locks, stars and decorates
	/// each button. Finally it loads the leader model on the next playable stage and boss models on
	/// slots 6 and 12.
	/// </summary>
	void SetForgottenIslandStageBtn()
	{
		// Reset first, because LoadCharModel reads this flag later in the same call; a stale true
		// would stop every model from loading.
		bNeedCommingSoon = false;
		if(ManagerCS.instance.Scenario_State == ScenarioState.FORGOTTEN_ISLAND)
		{
			if(CurrentLevel == 0)
			{
				if(!bContinentCommingSoon)
				{
					// Area that holds the highest enterable level. Example: canMaxLv 420 gives
					// 420-392=28, 28/12=2, 2%4=2, plus 1 = area 3.
					int maxarea = CalcWorldArea((int)NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv);
					for(int i = 0; i < ForgottenIslandHardCommingSoonList.Count; i++)
					{
						ForgottenIslandHardCommingSoonList[i].SetActive(true);
					}
					
					// CurrentArea > maxarea-1 means CurrentArea >= maxarea, so the area holding
					// canMaxLv is covered too. With maxarea 3, areas 3 and 4 are covered. An empty
					// list never sets the flag here.
					if(ForgottenIslandHardCommingSoonList.Count > 0 && CurrentArea > maxarea-1)
					{
						bNeedCommingSoon = true;
						ForgottenIslandStages.SetActive(false);
					}
				}
				else
				{
					// When bContinentCommingSoon is set, the whole difficulty is covered whatever
					// the area.
					for(int i = 0; i < ForgottenIslandHardCommingSoonList.Count; i++)
					{
						ForgottenIslandHardCommingSoonList[i].SetActive(true);
					}
					bNeedCommingSoon = true;
					ForgottenIslandStages.SetActive(false);
				}
			}
			else if(CurrentLevel == 1)
			{
				if(!bContinentCommingSoon)
				{
					int maxarea = CalcWorldArea((int)NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv);
					for(int i = 0; i < ForgottenIslandHellCommingSoonList.Count; i++)
					{
						ForgottenIslandHellCommingSoonList[i].SetActive(true);
					}
					
					if(ForgottenIslandHellCommingSoonList.Count > 0 && CurrentArea > maxarea-1)
					{
						bNeedCommingSoon = true;
						ForgottenIslandStages.SetActive(false);
					}
				}
				else
				{
					for(int i = 0; i < ForgottenIslandHellCommingSoonList.Count; i++)
					{
						ForgottenIslandHellCommingSoonList[i].SetActive(true);
					}
					bNeedCommingSoon = true;
					ForgottenIslandStages.SetActive(false);
				}
			}
		}

		// The coming-soon objects switched on above are not switched off here; the level selectors
		// call AllCommingSoonRemove before rebuilding.
		if(!bNeedCommingSoon)
			ForgottenIslandStages.SetActive(true);

		// Hide every model before the loop so only the ones placed for this area remain visible.
		ForgottenIslandLeaderModel.SetActive(false);
		for(int i = 0; i < ForgottenIslandBossModels.Length; i++)
		{
			ForgottenIslandBossModels[i].SetActive(false);
		}

		// CurrentArea must be 1..ForgottenIslandAreaPos.Length. The anchor's children, named "1",
		// "2", …, set how many buttons are laid out, and ForgottenIslandStages needs children with
		// the same names.
		Transform Area = ForgottenIslandAreaPos[CurrentArea - 1].transform;
		// Plus one turns the count of cleared stages into the number of the next playable stage.
		int maxclearlevel = (int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
		List<AdventureLevelRecord> stagerecord = NetworkStorageCS.GetEnterAdventureModeResult().advrecords;
		
		for(int i = 1; i <= Area.childCount; i++)
		{
			// Example: area 2, level 1, i 5 gives 392+5+12+48 = 457.
			int stagenumber = CalcForgottenIslandStageNumber(i);
			bool bTicket = true;
			
			Transform stageinfo = ForgottenIslandStages.transform.FindChild(i.ToString());
			stageinfo.localPosition = Area.FindChild(i.ToString()).localPosition;
			stageinfo.FindChild("star").gameObject.SetActive(true);
			stageinfo.FindChild("lock").gameObject.SetActive(true);
			stageinfo.FindChild("stage").gameObject.SetActive(true);
			stageinfo.FindChild("stage").GetComponent<UILabel>().text = CurrentArea.ToString() + " - " + i;
			stageinfo.FindChild("fcinfo").gameObject.SetActive(false);

			// Only HARD and HELL swap the lock and step sprites; any other level keeps whatever
			// sprites the buttons already carry.
			switch((eForgottenIslandLevel)CurrentLevel)
			{
			case eForgottenIslandLevel.HARD:
				stageinfo.FindChild("lock").GetComponent<UISprite>().spriteName = "i_lock_hell";
				stageinfo.FindChild("lock").GetComponent<UISprite>().MakePixelPerfect();
				stageinfo.FindChild("step").GetComponent<UISprite>().spriteName = "b_wmap_hell";
				stageinfo.FindChild("step").GetComponent<UISprite>().MakePixelPerfect();
				break;
			case eForgottenIslandLevel.HELL:
				stageinfo.FindChild("lock").GetComponent<UISprite>().spriteName = "i_lock_hell2";
				stageinfo.FindChild("lock").GetComponent<UISprite>().MakePixelPerfect();
				stageinfo.FindChild("step").GetComponent<UISprite>().spriteName = "b_wmap_hell2";
				stageinfo.FindChild("step").GetComponent<UISprite>().MakePixelPerfect();
				break;
			}

			// Frontier stage: stars hidden, lock left on, and the leader model is built from the
			// first hero of the team whose teamidx equals usingTeamIdx, matched to the lobby hero
			// list by manidx.
			if(stagenumber == maxclearlevel)
			{
				stageinfo.FindChild("star").gameObject.SetActive(false);
				var hero = _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0];
				var myheroinfo = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == hero.hsidx);
				int idx = myheroinfo.idx;
				int costidx = myheroinfo.costidx;
				long cosmanidx = myheroinfo.cosmanidx;
				LoadCharModel(ForgottenIslandLeaderModel, stageinfo.localPosition, (int)idx, costidx, cosmanidx);
				ForgottenIslandLeaderModel.transform.FindChild("e_worldmap_leader_hell").gameObject.SetActive(true);
			}
			else if(stagenumber < maxclearlevel)
			{
				// Cleared stage: unlocked. Stars 1..3 are lit up to the stored stargrade, so
				// advrecords is read by global stage number minus one. Example: stargrade 2 lights
				// stars 1 and 2 and leaves 3 off. Clearing bTicket keeps fcinfo hidden on cleared
				// stages.
				stageinfo.FindChild("lock").gameObject.SetActive(false);
				for(int sc = 1; sc <= 3; sc++)
				{
					stageinfo.FindChild("star").FindChild(sc.ToString()).gameObject.SetActive(false);
					if(sc <= stagerecord[stagenumber-1].stargrade)
						stageinfo.FindChild("star").FindChild(sc.ToString()).gameObject.SetActive(true);
				}
				bTicket = false;
			}
			else
			{
				// Slots 6 and 12 are boss slots. The model index (i/3)-1 gives 1 for slot 6 and 3
				// for slot 12, so ForgottenIslandBossModels needs at least four entries.
				if(i == 6 || i == 12)
				{
					stageinfo.FindChild("star").gameObject.SetActive(false);
					int bosscopynumber = 0;
					int[] monster = new int[6];
					ServerCommon.DataTables.AdventureLevelBaseInfo levelinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber);
					
					monster[0] = levelinfo.monster1;
					monster[1] = levelinfo.monster2;
					monster[2] = levelinfo.monster3;
					monster[3] = levelinfo.monster4;
					monster[4] = levelinfo.monster5;
					monster[5] = levelinfo.monster6;
					
					// Picks the last nonzero monster that is either in the final slot or followed
					// by a zero. Example: {a,b,c,0,0,0} gives c, {a,0,b,0,0,0} gives b, and all
					// zeros leave 0.
					for(int monstercount = 0; monstercount < monster.Length; monstercount++)
					{
						if(monster[monstercount] != 0)
						{
							if (monstercount == monster.Length - 1)
							{
								bosscopynumber = monster[monstercount];
							}
							else
							{
								if (monster[monstercount + 1] == 0)
								{
									bosscopynumber = monster[monstercount];
								}
							}
						}
					}

					// bRun false makes the boss stand in the battle-idle animation instead of
					// running.
					if(!bNeedCommingSoon)
						LoadCharModel(ForgottenIslandBossModels[(i/3)-1], stageinfo.localPosition, bosscopynumber, 0, 0L, false);
				}
				else
				{
					stageinfo.FindChild("star").gameObject.SetActive(false);
				}
			}
			
			// Locked and frontier stages show fcinfo when their table entry has any fc_rewardtype
			// other than NONE.
			if(bTicket)
			{
				RewardType ticketestate = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stagenumber).fc_rewardtype;
				if (ticketestate != RewardType.NONE)
				{
					stageinfo.FindChild("fcinfo").gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// 스테이지 넘버를 계산합니다.
	/// </summary>
	/// <returns>The stage number.</returns>
	/// <param name="stage">Stage.</param>
	int CalcStageNumber(int stage)
	{
		// Example: area 3, level 1, stage 4 gives 4+24+72 = 100.
		int area = CurrentArea - 1;
		int level = CurrentLevel;
		
		stage = stage + (12 * area) + (72 * level);
		
		return stage;
	}
	/// <summary>
	/// 차원던전 스테이지 넘버를 구한다.
	/// </summary>
	int CalcDimensionStageNumber(int area, int stage)
	{
		// Takes the area as an argument and ignores CurrentLevel. Example: area 2, stage 5 gives
		// 17.
		stage += 12 * (area - 1);

		return stage;
	}

	int CalcContinentStageNumber(int stage)
	{
		int area = CurrentArea - 1;
		int level = CurrentLevel;
		
		// Example: area 2, level 0, stage 3 gives 216+3+10+0 = 229.
		stage = 216 + stage + (10 * area) + (40 * level);
		
		return stage;
	}
	/// <summary>
	/// Same layout as the forgotten island block but offset by 296. Example: area 1, level 1, stage
	/// 12 gives 296+12+0+48 = 356.
	/// </summary>
	int CalcSealStageNumber(int stage)
	{
		int area = CurrentArea - 1;
		int level = CurrentLevel;
		
		stage = 296 + stage + (12 * area) + (48 * level);
		
		return stage;
	}
	int CalcForgottenIslandStageNumber(int stage)
	{
		int area = CurrentArea - 1;
		int level = CurrentLevel;
		
		// Example: area 4, level 0, stage 1 gives 392+1+36+0 = 429.
		stage = 392 + stage + (12 * area) + (48 * level);
		
		return stage;
	}

	/// <summary>
	/// return current area range 1~6
	/// </summary>
	/// <param name="stage">Stage.</param>
	int CalcWorldArea(int stage)
	{
		// Classifies the number into a scenario range, subtracts that range's start, then takes
		// (offset / stages per area) % areas per level + 1. The modulo wraps across levels.
		// Example: 100 gives 100/12=8, 8%6=2, area 3; 250 gives 34/10=3, area 4. Numbers of 488 or
		// more match no range and return 0.
		int calcstage = 0;
		ScenarioState ss = ScenarioState.NONE;
		
		if(stage < 216)
			ss = ScenarioState.ARMES;
		else if(stage >= 216 && stage < 296)
			ss = ScenarioState.CONTINENT;
		else if(stage >= 296 && stage < 392)
			ss = ScenarioState.SEAL;
		else if(stage >= 392 && stage < 488)
			ss = ScenarioState.FORGOTTEN_ISLAND;
		
		switch(ss)
		{
		case ScenarioState.ARMES:
			if(stage >= 216)
				calcstage = 6;
			else
			{
				stage = ((stage/12)%6);
				calcstage = stage+1;
			}
			break;
		case ScenarioState.CONTINENT:
			stage -= 216;
			if(stage >= 80)
				calcstage = 4;
			else
			{
				stage = ((stage/10)%4);
				calcstage = stage+1;
			}
			break;
		case ScenarioState.SEAL:
			stage -= 296;
			if(stage >= 96)
				calcstage = 4;
			else
			{
				stage = ((stage/12)%4);
				calcstage = stage+1;
			}
			break;
		case ScenarioState.FORGOTTEN_ISLAND:
			stage -= 392;
			if(stage >= 96)
				calcstage = 4;
			else
			{
				stage = ((stage/12)%4);
				calcstage = stage+1;
			}
			break;
		}
		return calcstage;
	}
	/// <summary>
	/// return current level range 0~2
	/// </summary>
	/// <param name="stage">Stage.</param>
	int CalcWorldLevel(int stage)
	{
		// Level is the offset within the scenario range divided by the stages per level. Example:
		// 100 gives 100/72 = 1; 457 gives 65/48 = 1. Numbers of 488 or more match no range and
		// return 0.
		int calcstage = 0;
		ScenarioState ss = ScenarioState.NONE;
		
		if(stage < 216)
			ss = ScenarioState.ARMES;
		else if(stage >= 216 && stage < 296)
			ss = ScenarioState.CONTINENT;
		else if(stage >= 296 && stage < 392)
			ss = ScenarioState.SEAL;
		else if(stage >= 392 && stage < 488)
			ss = ScenarioState.FORGOTTEN_ISLAND;
		
		switch(ss)
		{
		case ScenarioState.ARMES:
			if(stage >= 216)
				calcstage = 2;
			else
			{
				stage = (stage/72);
				calcstage = stage;
			}
			break;
		case ScenarioState.CONTINENT:
			stage -= 216;
			if(stage >= 80)
				calcstage = 1;
			else
			{
				stage = (stage/40);
				calcstage = stage;
			}
			break;
		case ScenarioState.SEAL:
			stage -= 296;
			if(stage >= 96)
				calcstage = 1;
			else
			{
				stage = (stage/48);
				calcstage = stage;
			}
			break;
		case ScenarioState.FORGOTTEN_ISLAND:
			stage -= 392;
			if(stage >= 96)
				calcstage = 1;
			else
			{
				stage = (stage/48);
				calcstage = stage;
			}
			break;
		}
		return calcstage;
	}

	/// <summary>
	/// Replaces the model under target's "model" child with a fresh instance of the hero resource
	/// for idx and its resolved costume, placed at pos.
	/// </summary>
	void LoadCharModel(GameObject target, Vector3 pos, int idx, int cosidx, long cosmanidx, bool bRun = true)
	{
		// Nothing is shown or built while a coming-soon screen covers the map, so
		// SetForgottenIslandStageBtn must set the flag before calling this.
		if(bNeedCommingSoon)
			return;

		target.SetActive(true);
		target.transform.localPosition = pos;

		int childCount = target.transform.FindChild("model").childCount;
		// Walks from the last index down. Unity's Destroy takes effect after the current frame, so
		// the children stay in the hierarchy while the loop runs.
		for (int i = childCount; i > 0; --i)
		{
			Destroy(target.transform.FindChild("model").GetChild(i - 1).gameObject);
		}

		// The costume index goes through two ManagerCS steps in order, and the second receives the
		// result of the first.
		cosidx = ManagerCS.instance.GetHeroCosIdx((int)idx, cosidx, cosmanidx);
		cosidx = ManagerCS.instance.CheckCoustumeVisible((int)idx, cosidx, cosmanidx);

		GameObject srcModel = ManagerCS.instance.GetHeroResource((int)idx, cosidx);
		GameObject createModel = Instantiate(srcModel) as GameObject;

		// The instance is named after the source with any "(Clone)" removed.
		createModel.name = srcModel.name.Replace("(Clone)", string.Empty);

		createModel.transform.parent = target.transform.FindChild("model");
		createModel.transform.localPosition = Vector3.zero;
		createModel.transform.localRotation = Quaternion.identity;
		// Local position and rotation are reset under the new parent, while the scale is copied
		// from the source prefab.
		createModel.transform.localScale = srcModel.transform.localScale;

		WorldMapObjectAction action = createModel.AddComponent<WorldMapObjectAction>();
		// bRun picks the run animation; false picks battle idle.
		if (bRun)
			action.Instane_HeroAnimation((int)idx, cosidx, LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE);
		else
			action.Instane_HeroAnimation((int)idx, cosidx, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
	}

	#region 지상계
	/// <summary>
	/// "maxarea" holds the zero-based area index. Left steps back with (x+5)%6, so area 1 (index 0)
	/// becomes area 6. Right steps forward with wrap, so area 6 becomes area 1.
	/// </summary>
	public void SelectMoveBtn()
	{
		int maxarea = CurrentArea - 1;
		if(UIButton.current.name == "left")
		{
			maxarea = (maxarea + 5) % 6;
			// The title strip slides 240 units against the direction of travel so the next area
			// title comes into view.
			titlepos = titlepos + new Vector3(240f, 0, 0);
		}
		else
		{
			maxarea = (maxarea + 1) % 6;
			titlepos = titlepos - new Vector3(240f, 0, 0);
		}
		CurrentArea = maxarea + 1;
		
		ArmesStages.SetActive(false);
		
		ArmesLeaderModel.SetActive(false);
		for(int i = 0; i < ArmesBossModels.Length; i++)
		{
			ArmesBossModels[i].SetActive(false);
		}
		
		// Buttons and models stay hidden during the tween; onMoveFinished rebuilds them once the
		// map panel arrives at the negated area anchor.
		SpringPosition.Begin(ArmesMapPanel, ArmesAreaPos[maxarea].transform.localPosition * -1f, 20).onFinished = onMoveFinished;
		SpringPanel.Begin(TitlePanel, titlepos, 20f);
	}
	#endregion

	public void SelectDimensionMoveBtn()
	{
		// Uses SelectDimensionArea rather than CurrentArea, but scrolls ArmesMapPanel to
		// ArmesAreaPos, so dimension areas share the Armes map anchors.
		int area = SelectDimensionArea - 1;
		if(UIButton.current.name == "left")
		{
			area = (area + 5) % 6;
			dimensiontitlepos = dimensiontitlepos + new Vector3(240f, 0, 0);
		}
		else
		{
			area = (area + 1) % 6;
			dimensiontitlepos = dimensiontitlepos - new Vector3(240f, 0, 0);
		}

		SelectDimensionArea = area + 1;
		
		for(int i = 0; i < DimensionImage.Length; i++)
		{
			DimensionImage[i].SetActive(false);
		}
		DimensionStages.SetActive(false);
		DimensionOpenLevel.SetActive(false);
		DimensionTicket.gameObject.SetActive(false);
		DimensionSetItemBtn.SetActive(false);

		SpringPosition.Begin(ArmesMapPanel, ArmesAreaPos[area].transform.localPosition * -1f, 20).onFinished = onMoveFinished;
		SpringPanel.Begin(TitlePanel, dimensiontitlepos, 20f);
	}
	
	/// <summary>
	/// Four areas per level, so left uses (x+3)%4: area 1 wraps to area 4 and area 4 wraps forward
	/// to area 1.
	/// </summary>
	public void SelectContinentMoveBtn()
	{
		int maxarea = CurrentArea - 1;
		if(UIButton.current.name == "left")
		{
			maxarea = (maxarea + 3) % 4;
			continentTitlepos = continentTitlepos + new Vector3(240f, 0, 0);
		}
		else
		{
			maxarea = (maxarea + 1) % 4;
			continentTitlepos = continentTitlepos - new Vector3(240f, 0, 0);
		}
		CurrentArea = maxarea + 1;
		
		ContinentStages.SetActive(false);
		
		ContinentLeaderModel.SetActive(false);
		for(int i = 0; i < ContinentBossModels.Length; i++)
		{
			ContinentBossModels[i].SetActive(false);
		}
		
		SpringPosition.Begin(ContinentMapPanel, ContinentAreaPos[maxarea].transform.localPosition * -1f, 20).onFinished = onMoveFinished;
		SpringPanel.Begin(TitlePanel, continentTitlepos, 20f);
	}
	
	/// <summary>
	/// Same four-area rotation as the continent handler, applied to the seal panel, anchors and
	/// title position.
	/// </summary>
	public void SelectSealMoveBtn()
	{
		int maxarea = CurrentArea - 1;
		if(UIButton.current.name == "left")
		{
			maxarea = (maxarea + 3) % 4;
			sealTitlepos = sealTitlepos + new Vector3(240f, 0, 0);
		}
		else
		{
			maxarea = (maxarea + 1) % 4;
			sealTitlepos = sealTitlepos - new Vector3(240f, 0, 0);
		}
		CurrentArea = maxarea + 1;
		
		SealStages.SetActive(false);
		
		SealLeaderModel.SetActive(false);
		for(int i = 0; i < SealBossModels.Length; i++)
		{
			SealBossModels[i].SetActive(false);
		}
		
		SpringPosition.Begin(SealMapPanel, SealAreaPos[maxarea].transform.localPosition * -1f, 20).onFinished = onMoveFinished;
		SpringPanel.Begin(TitlePanel, sealTitlepos, 20f);
	}

	/// <summary>
	/// Same four-area rotation, applied to the forgotten island panel, anchors and title position.
	/// </summary>
	public void SelectForgottenIslandMoveBtn()
	{
		int maxarea = CurrentArea - 1;
		if(UIButton.current.name == "left")
		{
			maxarea = (maxarea + 3) % 4;
			ForgottenIslandTitlepos = ForgottenIslandTitlepos + new Vector3(240f, 0, 0);
		}
		else
		{
			maxarea = (maxarea + 1) % 4;
			ForgottenIslandTitlepos = ForgottenIslandTitlepos - new Vector3(240f, 0, 0);
		}
		CurrentArea = maxarea + 1;
		
		ForgottenIslandStages.SetActive(false);
		
		ForgottenIslandLeaderModel.SetActive(false);
		for(int i = 0; i < ForgottenIslandBossModels.Length; i++)
		{
			ForgottenIslandBossModels[i].SetActive(false);
		}
		
		SpringPosition.Begin(ForgottenIslandMapPanel, ForgottenIslandAreaPos[maxarea].transform.localPosition * -1f, 20).onFinished = onMoveFinished;
		SpringPanel.Begin(TitlePanel, ForgottenIslandTitlepos, 20f);
	}

	/// <summary>
	/// Tween callback that rebuilds the buttons for whichever map is active; dimension states other
	/// than the Armes and continent dimensions rebuild nothing.
	/// </summary>
	void onMoveFinished()
	{
		if(ManagerCS.instance.WorldMap_State == WorldMapState.SCENARIO)
		{
			switch(ManagerCS.instance.Scenario_State)
			{
			case ScenarioState.ARMES:
				SetStageBtn();
				break;
			case ScenarioState.CONTINENT:
				SetContinentStageBtn();
				break;
			case ScenarioState.SEAL:
				SetSealStageBtn();
				break;
			case ScenarioState.FORGOTTEN_ISLAND:
				SetForgottenIslandStageBtn();
				break;
			}
		}
		else if(ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
		{
			if(ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
			{
				SetDimensionStageBtn();
			}
			else if(ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
			{
				SetContinentDimensionStageBtn();
			}
		}
	}
	
	/// <summary>
	/// Toggles the level drop-down list and flips its arrow. A Nothing flip becomes Vertically, and
	/// any other flip returns to Nothing.
	/// </summary>
	public void SelectArmesOpenLevel()
	{
		bool bActive = ArmesLevelbtn.transform.FindChild("list").gameObject.activeSelf;
		ArmesLevelbtn.transform.FindChild("list").gameObject.SetActive(!bActive);
		UIBasicSprite.Flip flip = ArmesLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip;
		ArmesLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip = flip == UIBasicSprite.Flip.Nothing ? UISprite.Flip.Vertically : UISprite.Flip.Nothing;
	}
	
	/// <summary>
	/// Maps the clicked button's name to a level. An unrecognized name stays NORMAL.
	/// </summary>
	public void SelectArmesLevel()
	{
		eArmesLevel level = eArmesLevel.NORMAL;

		switch(UIButton.current.name)
		{
		case "normal":
			level = eArmesLevel.NORMAL;
			break;
		case "hard":
			level = eArmesLevel.HARD;
			break;
		case "hell":
			level = eArmesLevel.HELL;
			break;
		}

		// HARD needs all 72 normal stages cleared and HELL needs 144. When locked, a popup opens
		// and SetArmesLevel(CurrentLevel) reapplies the current level instead of the requested
		// one.
		if((int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 72 && level == eArmesLevel.HARD)
		{
			bOpenPopup = true;
			smallpopup.transform.FindChild("Label1").GetComponent<UILabel>().text = SSLocalization.Format("Map", 22);
			smallpopup.transform.FindChild("Label2").GetComponent<UILabel>().text = SSLocalization.Format("Map", 23);
			smallpopup.SetActive(true);
			SetArmesLevel(CurrentLevel);
		}
		else if((int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 144 && level == eArmesLevel.HELL)
		{
			bOpenPopup = true;
			smallpopup.transform.FindChild("Label1").GetComponent<UILabel>().text = SSLocalization.Format("Map", 31);
			smallpopup.transform.FindChild("Label2").GetComponent<UILabel>().text = SSLocalization.Format("Map", 32);
			smallpopup.SetActive(true);
			SetArmesLevel(CurrentLevel);
		}
		else
		{
			// SetStageBtn runs after the level is set because it lays the buttons out for the
			// stored level.
			SetArmesLevel((int)level);
			SetStageBtn();
		}
	}
	
	public void SelectContinentOpenLevel()
	{
		bool bActive = ContinentLevelbtn.transform.FindChild("list").gameObject.activeSelf;
		ContinentLevelbtn.transform.FindChild("list").gameObject.SetActive(!bActive);
		UIBasicSprite.Flip flip = ContinentLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip;
		ContinentLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip = flip == UIBasicSprite.Flip.Nothing ? UISprite.Flip.Vertically : UISprite.Flip.Nothing;
	}
	
	public void SelectSealOpenLevel()
	{
		bool bActive = SealLevelbtn.transform.FindChild("list").gameObject.activeSelf;
		SealLevelbtn.transform.FindChild("list").gameObject.SetActive(!bActive);
		UIBasicSprite.Flip flip = SealLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip;
		SealLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip = flip == UIBasicSprite.Flip.Nothing ? UISprite.Flip.Vertically : UISprite.Flip.Nothing;
	}

	public void SelectForgottenIslandOpenLevel()
	{
		bool bActive = ForgottenIslandLevelbtn.transform.FindChild("list").gameObject.activeSelf;
		ForgottenIslandLevelbtn.transform.FindChild("list").gameObject.SetActive(!bActive);
		UIBasicSprite.Flip flip = ForgottenIslandLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip;
		ForgottenIslandLevelbtn.transform.FindChild("arrow").GetComponent<UISprite>().flip = flip == UIBasicSprite.Flip.Nothing ? UISprite.Flip.Vertically : UISprite.Flip.Nothing;
	}

	/// <summary>
	/// Only HARD and HELL exist here; any other button name falls back to HARD.
	/// </summary>
	public void SelectContinentLevel()
	{
		eContinentLevel level = eContinentLevel.HARD;
		
		switch(UIButton.current.name)
		{
		case "hard":
			level = eContinentLevel.HARD;
			break;
		case "hell":
			level = eContinentLevel.HELL;
			break;
		}

		// HELL needs 256 = 216 + the 40 continent hard stages cleared.
		if((int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 256 && level == eContinentLevel.HELL)
		{
			bOpenPopup = true;
			smallpopup.transform.FindChild("Label1").GetComponent<UILabel>().text = SSLocalization.Format("Map", 31);
			smallpopup.transform.FindChild("Label2").GetComponent<UILabel>().text = SSLocalization.Format("Map", 32);
			smallpopup.SetActive(true);
			SetContientLevel(CurrentLevel);
		}
		else
		{
			SetContientLevel((int)level);
			SetContinentStageBtn();
		}
	}
	
	public void SelectSealLevel()
	{
		// Clears coming-soon overlays before the rebuild, since a rebuild can switch them on but
		// does not switch them off.
		AllCommingSoonRemove();
		
		eSealLevel level = eSealLevel.HARD;
		
		switch(UIButton.current.name)
		{
		case "hard":
			level = eSealLevel.HARD;
			break;
		case "hell":
			level = eSealLevel.HELL;
			break;
		}
		
		// HELL needs 344 = 296 + the 48 seal hard stages cleared.
		if((int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 344 && level == eSealLevel.HELL)
		{
			bOpenPopup = true;
			smallpopup.transform.FindChild("Label1").GetComponent<UILabel>().text = SSLocalization.Format("Map", 31);
			smallpopup.transform.FindChild("Label2").GetComponent<UILabel>().text = SSLocalization.Format("Map", 32);
			smallpopup.SetActive(true);
			SetSealLevel(CurrentLevel);
		}
		else
		{
			SetSealLevel((int)level);
			SetSealStageBtn();
		}
	}

	public void SelectForgottenIslandLevel()
	{
		// SetForgottenIslandStageBtn turns coming-soon objects on but never off, so they are
		// cleared here before the level changes.
		AllCommingSoonRemove();
		
		eForgottenIslandLevel level = eForgottenIslandLevel.HARD;
		
		switch(UIButton.current.name)
		{
		case "hard":
			level = eForgottenIslandLevel.HARD;
			break;
		case "hell":
			level = eForgottenIslandLevel.HELL;
			break;
		}
		
		// Forgotten Island Hell opens after 440 clears, which is 392 plus the 48 hard stages.
		if((int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 440 && level == eForgottenIslandLevel.HELL)
		{
			bOpenPopup = true;
			smallpopup.transform.FindChild("Label1").GetComponent<UILabel>().text = SSLocalization.Format("Map", 31);
			smallpopup.transform.FindChild("Label2").GetComponent<UILabel>().text = SSLocalization.Format("Map", 32);
			smallpopup.SetActive(true);
			SetForgottenIslandLevel(CurrentLevel);
		}
		else
		{
			SetForgottenIslandLevel((int)level);
			SetForgottenIslandStageBtn();
		}
	}

	/// <summary>
	/// Opens the info popup for an Armes stage button. The button's name must parse as an int
	/// because it is the stage index within the area.
	/// </summary>
	public void SelectStageBtn()
	{
		int maxclearlevel = (int)NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
		int stage = CalcStageNumber(int.Parse(UIButton.current.name));

		// Only stages up to the next playable one open; a locked stage does nothing but the
		// dimension reward panels are still hidden below.
		if(stage <= maxclearlevel)
		{
			bOpenPopup = true;
			ToolTip.SetActive(false);
			InfoPopup.SetActive(true);

			// Stores the global stage number in the shared field.
			CurrnetStage = stage;

			// The title string depends only on the area, cast from CurrentArea to eWorldArea.
			switch((eWorldArea)CurrentArea)
			{
			case eWorldArea.AREA1:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 6);
				break;
			case eWorldArea.AREA2:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 8);
				break;
			case eWorldArea.AREA3:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 10);
				break;
			case eWorldArea.AREA4:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 12);
				break;
			case eWorldArea.AREA5:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 14);
				break;
			case eWorldArea.AREA6:
				InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 16);
				break;
			}

			InfoPopup.transform.FindChild("stage").GetComponent<UILabel>().text = UIButton.current.transform.name;
			
			Transform monsterinfo = InfoPopup.transform.FindChild("monster");
			int childcount = monsterinfo.childCount;
			// Old monster icons are removed from the last index down before the new ones are
			// added.
			for(int i = childcount; i > 0; --i)
			{
				NGUITools.Destroy(monsterinfo.GetChild(i - 1).gameObject);
			}

			int[] monster = new int[6];
			ServerCommon.DataTables.AdventureLevelBaseInfo levelinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(stage);
			
			monster[0] = levelinfo.monster1;
			monster[1] = levelinfo.monster2;
			monster[2] = levelinfo.monster3;
			monster[3] = levelinfo.monster4;
			monster[4] = levelinfo.monster5;
			monster[5] = levelinfo.monster6;
			
			for(int i = 0; i < monster.Length; i++)
			{
				if(monster[i] != 0)
				{
					bool bBoss = false;
					if (i == monster.Length - 1)
					{
						bBoss = true;
					}
					else
					{
						// Same boss rule as on the map: a nonzero monster in the final slot or
						// followed by a zero gets the boss flag.
						if (monster[i + 1] == 0)
						{
							bBoss = true;
						}
					}
					// Each nonzero monster gets an icon at its slot index i, so empty slots leave
					// gaps in the index sequence.
					SetInfoIcon(RewardType.Hero, monsterinfo, StageRewardicon, i, (int)monster[i], true, bBoss, false);
				}
			}
			// Reposition lays the new icons out in the grid.
			monsterinfo.GetComponent<UIGrid>().Reposition();
			
			Transform rewardinfo = InfoPopup.transform.FindChild("Scroll View/reward"); //보상정보
			childcount = rewardinfo.childCount;
			for(int i = childcount; i > 0; --i)
			{
				NGUITools.Destroy(rewardinfo.GetChild(i - 1).gameObject);
			}

			// One reward icon is added per reward node listed for the global stage number.
			List<AdventureLevelRewardTable.Node> levelrewardinfo = TableManagerCS.instance.AdventureLevelRewardTable.Find(stage);
			for (int i = 0; i < levelrewardinfo.Count; i++)
			{
				SetInfoIcon(levelrewardinfo[i].rdtype, rewardinfo, StageRewardicon, i, (int)levelrewardinfo[i].rdv1, false, false, true);
			}
			rewardinfo.GetComponent<UIGrid>().Reposition();

			InfoPopup.transform.FindChild("Sprite").GetChild(3).gameObject.SetActive(true);
		}
		
		// Both dimension reward panels are hidden on every click, whether or not the stage opened.
		ContinentDimensionRewardInfo.SetActive(false);
		DimensionRewardInfo.SetActive(false);
	}
	
	//차원던전 입장
	public void SelectDimensionStageBtn()
	{

	}
}
