/*
 * Sets up the in-battle HUD of BattleManager from the mode in ManagerCS.instance.GameType. It
 * covers stage and wave labels, which pause-menu exit handler to bind, defense-mode booster slots,
 * the guild-tower buff panel, the twist-dungeon stage count, the shared chat object and the tower
 * timer and name. It also creates the camera follow target and loads the result screen for the
 * mode. It binds the attack, skill and super-awaken buttons to the leader and supporter action
 * components, and sets up the auto toggles, goblin-focus toggle, friend-helper button and joypad.
 * SetUIButton fills SkillButtons and SkillOffSprites, which the visibility helpers index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using Soccer;

// 게임 레벨에 인게임된 UI 매니저
public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Resets the top widgets, then branches once on the game type to fill that mode's labels and
	/// bind the pause exit button. After the branch it chooses which pause entry to hide, hides the
	/// continue and boss panels, prepares chat, and sets the top-centre time and tower-name widgets
	/// for the mode.
	/// </summary>
	void InitUI_Image()
	{


		// Every widget starts hidden, and each mode branch below turns back on only the ones it
		// uses.
		if (WaveNumber != null)
		{
			WaveNumber.SetActive(false);
		}

		if (StageNumber != null)
		{
			StageNumber.SetActive(false);
		}

		if (GamePauseUI != null)
		{
			GamePauseUI.SetActive(false);
		}

		if (ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE)
		{
			int area = 0;
			int idx = 0;
			// In TestMode, area and idx stay 0, so the stage label shows zeros instead of reading
			// scenario progress.
			if (!TestMode)
			{
				area = ManagerCS.instance.GetScenarioArea();
				idx = ManagerCS.instance.GetScenarioLocalStageIdx();
			}

			StageNumber.SetActive(true);
			StageNumber.GetComponent<UILabel>().text = SSLocalization.Format("InScenario", (int)2, area, idx);
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
		{
			ServerCommon.DataTables.EventDungeonDesc eventDungeonDesc = TableManagerCS.instance.EventDungeonTable.Find(ManagerCS.instance.SelectEventStageIdx);
			StageNumber.SetActive(true);
			StageNumber.GetComponent<UILabel>().text = eventDungeonDesc.name + " " + eventDungeonDesc.explain;

			// Each mode except adventure binds the pause exit to its own Select handler; adventure
			// binds none because its exit entry is hidden further down.
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseLobbyBtn));
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
		{
			// 웨이브
			WaveNumber.SetActive(true);
			// The wave label is formatted from pMobPatternManager.NowCount and MaxCount, e.g. 3
			// and 10 for the third of ten waves.
			WaveNumber.GetComponent<UILabel>().text = SSLocalization.Format("TowerIngame", 6, pMobPatternManager.NowCount, pMobPatternManager.MaxCount);

			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			pBtn.onClick.Clear();
			// A boss wave sends the exit to the fortress-rush screen; any other wave sends it to
			// the tower-rush screen.
			if (pMobPatternManager.IsTowerRushBoss())
			{
				EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseGoTowerFortressRush));
			}
			else
			{
				EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseGoTowerRush));
			}

		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{

			// Slot 0 holds the score and passive buff icons, and slot 1 holds the bomb button.
			DefenseInfo_UI[0].SetActive(true);
			DefenseInfo_UI[1].SetActive(true);

			// 점수
			DefenseInfo_UI[0].transform.FindChild("combo").gameObject.SetActive(false);

			// Keeps the recorded defense score as the starting value for this battle.
			tmpDefenseScore = ManagerCS.instance.DefenseRecord.scores;

			// 라운드
			SetRoundUI();

			// 기본 공격력 증가 효과
			DefenseInfo_UI[0].transform.FindChild("buff/" + 1).gameObject.SetActive(false);

			// 이동속도 증가 효과
			DefenseInfo_UI[0].transform.FindChild("buff/" + 2).gameObject.SetActive(false);
			
			
			// Both buff slots were just hidden. Purchased passive booster i turns on slot i+1 and
			// uses the item table's g_index as the sprite name, so two boosters light buff/1 and
			// buff/2.
			for (int i = 0; i < ManagerCS.instance.DefenseCombatData.buyPassiveBoosterList.Count; i++)
			{
				int n64_itemIndex = ManagerCS.instance.DefenseCombatData.buyPassiveBoosterList[i].value;
				string additionValueIdx = TableManagerCS.instance.ItemTable.Find(n64_itemIndex).g_index;
				
				// 아이템 수치 추가
				DefenseInfo_UI[0].transform.FindChild("buff/" + (i+1)).gameObject.SetActive(true);

				// 아이템 수치 아이콘
				DefenseInfo_UI[0].transform.FindChild("buff/" + (i + 1) + "/Sprite").GetComponent<UISprite>().spriteName = additionValueIdx;
			}

			// The bomb stays hidden unless the active-booster list below has at least one entry.
			DefenseInfo_UI[1].transform.FindChild("bomb").gameObject.SetActive(false);

			// The genocide effect prefab is loaded once and captured by the bomb click closure,
			// which instantiates it on each press.
			GameObject _GenocideObject = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_genocide_item") as GameObject;
			_GenocideObject.transform.localScale = Vector3.one;

			// EventDelegate.Set replaces the bomb button's handler on every pass, so after the
			// loop the button carries the closure of the last active booster in the list.
			for (int i = 0; i < ManagerCS.instance.DefenseCombatData.buyActiveBoosterList.Count; i++)
			{
				// Declared inside the loop, so each closure captures its own booster entry, which
				// it later removes from the list.
				Numeric32 buyItemBooseter = ManagerCS.instance.DefenseCombatData.buyActiveBoosterList[i];
				int n64_itemIndex = ManagerCS.instance.DefenseCombatData.buyActiveBoosterList[i].value;
				string additionValueIdx = TableManagerCS.instance.ItemTable.Find(n64_itemIndex).g_index;
				
				// 폭탄 추가
				DefenseInfo_UI[1].transform.FindChild("bomb").gameObject.SetActive(true);

				// 폭탄 아이콘
				DefenseInfo_UI[1].transform.FindChild("bomb/Sprite").GetComponent<UISprite>().spriteName = additionValueIdx;
				
				// 폭핀 버튼
				UIButton extButn = DefenseInfo_UI[1].transform.FindChild("bomb").GetComponent<UIButton>();
				// On press, the closure spawns the effect at the first leader, zeroes enemy HP,
				// hides the bomb and drops the booster, which makes the bomb single use.
				EventDelegate.Set(extButn.onClick, new EventDelegate.Callback(() =>
				{
					// 폭탄 이펙트 생성
					GameObject _Effect = UnityEngine.Object.Instantiate(_GenocideObject) as GameObject;
					_Effect.transform.position = LeaderList[0].transform.position;
					
					// 모든 적들의 HP 감소
					MonsterAction _monsterAction = null;
					// Null list entries are skipped. Only enemies whose AnimationObject is active
					// in the hierarchy are set to 0 HP.
					for (int j = 0; j < ManagerCS.instance.EnemyList.Count; j++)
					{
						if (ManagerCS.instance.EnemyList[j] != null)
						{
							_monsterAction = ManagerCS.instance.EnemyList[j].GetComponent<MonsterAction>();
							if (_monsterAction != null && _monsterAction.AnimationObject != null && _monsterAction.AnimationObject.activeInHierarchy)
								ManagerCS.instance.EnemyList[j].GetComponent<MonsterAction>().MonsterHP = 0;
						}
					}
					
					DefenseInfo_UI[1].transform.FindChild("bomb").gameObject.SetActive(false);
					// List.Remove drops the first entry equal to the captured booster, so the
					// spent booster does not remain in buyActiveBoosterList.
					ManagerCS.instance.DefenseCombatData.buyActiveBoosterList.Remove(buyItemBooseter);
				}));	
			}

			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseGoDefenseMode));
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
		{
			if (IsEventMode)
			{
				// A buffIdx above 0 shows the attack, defense and HP increase rates with the same
				// format entry. Otherwise all four parts of the boss buff panel are hidden.
				if (ManagerCS.instance.GuildTowerBossBuff.buffIdx > 0)
				{ 
					GuildTowerBossInfo_UI.FindChild("atk/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", (Int32)111, ManagerCS.instance.GuildTowerBossBuff.atkIncRate) ;
					GuildTowerBossInfo_UI.FindChild("def/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", (Int32)111, ManagerCS.instance.GuildTowerBossBuff.defIncRate);
					GuildTowerBossInfo_UI.FindChild("hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", (Int32)111, ManagerCS.instance.GuildTowerBossBuff.hpIncRate);

					GuildTowerBossInfo_UI.FindChild("atk").gameObject.SetActive(true);
					GuildTowerBossInfo_UI.FindChild("def").gameObject.SetActive(true);
					GuildTowerBossInfo_UI.FindChild("hp").gameObject.SetActive(true);
					GuildTowerBossInfo_UI.FindChild("box").gameObject.SetActive(true);
				}
				else
				{
					GuildTowerBossInfo_UI.FindChild("atk").gameObject.SetActive(false);
					GuildTowerBossInfo_UI.FindChild("def").gameObject.SetActive(false);
					GuildTowerBossInfo_UI.FindChild("hp").gameObject.SetActive(false);
					GuildTowerBossInfo_UI.FindChild("box").gameObject.SetActive(false);
				}
				
				// Wave Number OFF
				WaveNumber.SetActive(false);
			}
			else
			{
				// 웨이브
				WaveNumber.GetComponent<UILabel>().text = SSLocalization.Format("TowerIngame", 6, pMobPatternManager.NowCount, pMobPatternManager.MaxCount);
				// Outside event mode, the wave label is filled from the mob pattern counts before
				// it is shown, as in tower rush.
				WaveNumber.SetActive(true);
			}



			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseGuildTowerReady));
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
		{
			int area = ManagerCS.instance.GetDimensionArea(true);
			StageNumber.SetActive(false);

			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			// In the dimension dungeon the stage label stays hidden, and only the exit handler is
			// bound.
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseDimensionReady));
		}
		else if (GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE == ManagerCS.instance.GameType)
		{
			StageNumber.SetActive(true);
			
			// The label text comes from the awakening dungeon table, looked up by the selected
			// dungeon's ingame_csv key.
			StageNumber.GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningDungeonTable.GetCSVToString(ManagerCS.instance.SelectAwakenSpecialDungeonData.ingame_csv);
			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseAwakenSpecialDungeonReady));
		}
		else if (GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE == ManagerCS.instance.GameType)
		{
			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseSuperAwakenSpecialDungeonReady));
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			// Item Info Cache
			TakeTwistInfoCache = new sItemReward[5];
			// Five-slot caches for twist-dungeon item display rewards, timers and counts,
			// recreated on every call.
			TakeTwistInfoTime = new float[5];
			TakeTwistInfoTmpCnt = new int[5];

			// CurrentSceneNumber is zero-based, so one is added for display.
			int iNowScene = ManagerCS.instance.CurrentSceneNumber + 1;
			int iMaxScene = ManagerCS.instance.MaxSceneNumber;
			// When the last stage's towertype is above 105, it is left out of the shown total.
			// With CurrentSceneNumber 0 and MaxSceneNumber 5, the label reads 1 and 4.
			if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.MaxSceneNumber - 1].bossmap.towertype > 105)
				--iMaxScene;

			// 스테이지 표시
			if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.towertype > 105)
			{
				// A current stage whose towertype is above 105 shows no stage label at all.
				StageNumber.SetActive(false);
			}
			else
			{
				StageNumber.SetActive(true);
				StageNumber.GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 78, iNowScene, iMaxScene);
			}

			// 모드 갱신
			SetTwistDungeonModeUI(ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].mode);

			// 일시정지 - 나가기
			UIButton pBtn = GamePauseUI.transform.FindChild("exit").GetComponent<UIButton>();
			EventDelegate.Set(pBtn.onClick, new EventDelegate.Callback(SelectPauseTwistDungeonReady));
		}

		// Exactly one of the two pause entries is hidden: adventure keeps the world-map entry, and
		// every other mode keeps exit.
		if (ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE)
		{
			GamePauseUI.transform.FindChild("exit").gameObject.SetActive(false);
		}
		else
		{
			GamePauseUI.transform.FindChild("wordmap").gameObject.SetActive(false);
		}

		// The continue, boss info and tower boss panels start hidden in every mode.
		ContinueUI.SetActive(false);

		BossInfo_UI.SetActive(false);

		TowerBossInfo_UI.SetActive(false);



		if (!TestMode)
		{

			// Reuses a chat object already in the scene. It instantiates the lobby chat prefab
			// only when none exists.
			if (ChatModule == null)
			{
				ChatModule = GameObject.Find("Chat");
				if (ChatModule == null)
				{
					ChatModule = Instantiate(Resmanager.Load("UI/Lobby/New_Chat", "prefab")) as GameObject;
					// Strips the suffix and prefix, turning "New_Chat(Clone)" into "Chat", so
					// later calls find it through GameObject.Find("Chat").
					ChatModule.name = ChatModule.name.Replace("(Clone)", string.Empty).Replace("New_", string.Empty);
					// Keeps the chat object alive across scene loads so the next battle reuses it.
					DontDestroyOnLoad(ChatModule);
				}
			}

			// Shows normal chat, hides the notice module and refreshes the server-select button.
			ChatUI _ChatUI = ChatModule.GetComponent<ChatUI>();
			_ChatUI.NoticeModule.SetActive(false);
			_ChatUI.NormalChatObj.SetActive(true);
			
			_ChatUI.InitServerSelectBtn();
		}

		// 타워러쉬 보스
		if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
		{
			// The boss flag is stored in a field for use outside this method.
			IsTowerRushBoss = pMobPatternManager.IsTowerRushBoss();
			if (false == IsTowerRushBoss)
			{
				// In a non-boss wave, the remaining time from SetRemainTime(1) becomes both the
				// stage maximum time and the starting span, and the timer and tower name are
				// shown.
				ManagerCS.instance.StageMaxTime = pMobPatternManager.SetRemainTime(1);
				StartTimeSpan = ManagerCS.instance.StageMaxTime;
				InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(true);
				InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(true);
				// Uses the category row with cateid 1. If no such row exists, the tower name label
				// keeps its previous text.
				var tableInfo = TableManagerCS.instance.TowerRushTable.towercatelist.Find(row => row.cateid == 1);
				if (null != tableInfo)
					InGameUI.transform.FindChild("AnchorCT/TowerName").GetComponent<UILabel>().text =
						SSLocalization.Format("TowerIngame", 48, SSLocalization.Get("towerReady", tableInfo.towerName_csv), ManagerCS.instance.TowerRushEndData.towerlv);
			}
			else
			{
				InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
				InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(false);

			}

			GoldNumber.gameObject.SetActive(false);
			// Alpha 0 hides the user portrait sprite while its object stays active.
			InGameUI.transform.FindChild("AnchorCT/user").GetComponent<UISprite>().alpha = 0;
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
		{
			// Same flow as tower rush, except the time widget stays hidden even in a non-boss
			// wave.
			IsGuildTowerRushBoss = pMobPatternManager.IsTowerRushBoss();
			if (false == IsGuildTowerRushBoss)
			{
				ManagerCS.instance.StageMaxTime = pMobPatternManager.SetRemainTime(1);
				StartTimeSpan = ManagerCS.instance.StageMaxTime;
				InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
				InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(true);
				// The "[b][i]" prefix is NGUI markup for bold italic. The format entry is chosen
				// by the tower type.
				InGameUI.transform.FindChild("AnchorCT/TowerName").GetComponent<UILabel>().text = "[b][i]" + SSLocalization.Format("TowerIngame", ManagerCS.instance.GuildTowerRushEndData.towertype, ManagerCS.instance.GuildTowerRushEndData.towerlv);
			}
			else
			{
				InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
				InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(false);

			}

			GoldNumber.gameObject.SetActive(false);
			InGameUI.transform.FindChild("AnchorCT/user").GetComponent<UISprite>().alpha = 0;
		}
		else if (GAME_TYPE.TWISTDUNGEON_GAME_TYPE == ManagerCS.instance.GameType)
		{
			// Twist dungeon hides only the tower name and leaves the time widget as it is.
			InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(false);
		}
		else
		{
			// 아닐 떄
			InGameUI.transform.FindChild("AnchorCT/TowerName").gameObject.SetActive(false);
			InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Replaces the camera follow target with a fresh child of the leader, offset upward by a
	/// mode-dependent height.
	/// </summary>
	void InitPlayerCameraTartget()
	{
		if (LeaderCameraTarget != null)
		{
			// Detaching first takes the old target out from under the leader immediately, since
			// Destroy takes effect only at the end of the frame.
			LeaderCameraTarget.transform.parent = null;
			GameObject.Destroy(LeaderCameraTarget);
		}

		LeaderCameraTarget = new GameObject("CameraTarget");
		LeaderCameraTarget.transform.parent = ManagerCS.instance.LeaderObject.transform;
		
		// MODUNGEON puts the target at 2.5 units above the leader's origin; every other mode uses
		// 0.8.
		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			LeaderCameraTarget.transform.localPosition = new Vector3(0.0f, 2.5f, 0.0f);
		}
		else
		{
			LeaderCameraTarget.transform.localPosition = new Vector3(0.0f, 0.8f, 0.0f);
		}
	}
	
	/// <summary>
	/// Picks the result-screen prefab for the game type, instantiates it under the 2D UI root, and
	/// keeps its ResultUI hidden until it is needed.
	/// </summary>
	void LoadResultUI()
	{
		GameObject obj = null;
		switch (ManagerCS.instance.GameType)
		{
		case GAME_TYPE.ADVENTURE_GAME_TYPE:
		case GAME_TYPE.EVENT_GAME_TYPE:
		case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
		case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/New_ResultUI", "prefab") as GameObject;
			break;
		case GAME_TYPE.DEFENSE_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/ResultdefenceUI", "prefab") as GameObject;
			break;
		case GAME_TYPE.TOWERRUSH_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/New_ResultTowerUI", "prefab") as GameObject;
			break;
		case GAME_TYPE.GUILDTOWER_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/New_ResultraidUI", "prefab") as GameObject;
			break;
		case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/New_ResultDimensionUI", "prefab") as GameObject;
			break;
		case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
			obj = Resmanager.Load("UI/InGame/New_ResultSkewedUI", "prefab") as GameObject;
			break;
		default:
			break;
		}


		obj = Instantiate(obj) as GameObject;
		// Setting transform.parent keeps the world transform, so local position and scale are
		// reset to sit at the root's origin at unit scale.
		obj.transform.parent = GameObject.Find("UI Root (2D)").transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		// Gives the result screen a back-reference to this manager before it is deactivated.
		ResultObject = obj.GetComponent<ResultUI>();
		ResultObject._BattleManager = this;
		ResultObject.gameObject.SetActive(false);
	}

	/// <summary>
	/// Looks up the bottom-panel buttons and binds them to the leader and supporter components. It
	/// also closes the AI gate and sets the auto modes from per-mode lists.
	/// </summary>
	void SetUIButton()
	{
		if (!TestMode)
		{


			// 레벨, 아이콘 설정
			UILabel Level = InGameUI.transform.FindChild("AnchorCT/user/level").GetComponent<UILabel>();
			// LFData[0] is the leader entry, which supplies the level label and the costume icon
			// for the portrait.
			Level.text = SSLocalization.Format("InScenario", 1, ManagerCS.instance.LFData[0].Level);

			string heroLitteIcon = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.LFData[0].Index, 0, ManagerCS.instance.LFData[0].CostumeManidx);
			InGameUI.transform.FindChild("AnchorCT/user/photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, heroLitteIcon);
		}

		// 버튼들 초기화
		AttackButton = InGameUI.transform.FindChild("AnchorCD/attbtn");
		AttackSprite = InGameUI.transform.FindChild("AnchorCD/Sprite");

		// Index 0 is the leader's skill button, and indexes 1 to 4 are the supporters' buttons.
		SkillButtons[0] = InGameUI.transform.FindChild("AnchorCD/skillbtn1");
		SkillButtons[1] = InGameUI.transform.FindChild("AnchorCD/skillbtn2");
		SkillButtons[2] = InGameUI.transform.FindChild("AnchorCD/skillbtn3");
		SkillButtons[3] = InGameUI.transform.FindChild("AnchorCD/skillbtn4");
		SkillButtons[4] = InGameUI.transform.FindChild("AnchorCD/skillbtn5");

		// Off sprite i covers skill button i+1, so skillOff2 pairs with skillbtn2.
		SkillOffSprites[0] = InGameUI.transform.FindChild("AnchorCD/skillOff2");
		SkillOffSprites[1] = InGameUI.transform.FindChild("AnchorCD/skillOff3");
		SkillOffSprites[2] = InGameUI.transform.FindChild("AnchorCD/skillOff4");
		SkillOffSprites[3] = InGameUI.transform.FindChild("AnchorCD/skillOff5");

		for (int i = 0; i < SkillOffSprites.Length; i++)
		{
			SkillOffSprites[i].gameObject.SetActive(false);
		}


		// 버튼중 속성레벨로 작동해야 되는 버튼들 작동 부여 .
		{
			LeaderAction pLeaderAction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();

			UIEventTrigger AttTri = AttackButton.GetComponent<UIEventTrigger>();
			// Press starts attacking and release stops it, so holding the button attacks
			// continuously.
			EventDelegate.Add(AttTri.onPress, new EventDelegate.Callback(pLeaderAction.StartAttack));
			EventDelegate.Add(AttTri.onRelease, new EventDelegate.Callback(pLeaderAction.StopAttack));

			UIEventTrigger SkillTri = SkillButtons[0].GetComponent<UIEventTrigger>();
			EventDelegate.Add(SkillTri.onPress, new EventDelegate.Callback(pLeaderAction.SetHeroSkill_btn));

			// 초각성 스킬 버튼 (0번째 인덱스 - Leader)
			AwakenPrimarySkillIcon[0].GetComponent<UIEventTrigger>().onPress.Clear();
			// Clear followed by Set leaves exactly one super-awaken handler on the leader icon,
			// even if this method runs again.
			EventDelegate.Set(AwakenPrimarySkillIcon[0].GetComponent<UIEventTrigger>().onPress, new EventDelegate.Callback(pLeaderAction.SetHeroSuperAwakenSkill_btn));

			// btn index is 1 ~ Supporter size 
			UIEventTrigger[] SupporterTri = new UIEventTrigger[]
			{
				SkillButtons[1].GetComponent<UIEventTrigger>(),
				SkillButtons[2].GetComponent<UIEventTrigger>(),
				SkillButtons[3].GetComponent<UIEventTrigger>(),
				SkillButtons[4].GetComponent<UIEventTrigger>()
			};

			// SupporterTri has four entries, so supporter i maps to skill button i+1 and
			// super-awaken icon i+1. For example, supporter 0 uses skillbtn2 and icon 1.
			for (int i = 0; i < SupportList.Count; i++)
			{
				EventDelegate.Add(SupporterTri[i].onPress, new EventDelegate.Callback(SupportList[i].GetComponent<SupporterAction>().SetSupporterSkill_btn));


				// 초각성 스킬 버튼
				AwakenPrimarySkillIcon[i + 1].GetComponent<UIEventTrigger>().onPress.Clear();
				EventDelegate.Set(AwakenPrimarySkillIcon[i + 1].GetComponent<UIEventTrigger>().onPress, new EventDelegate.Callback(SupportList[i].GetComponent<SupporterAction>().SetSupporterSuperAwakenSkill_btn));
			}

			// 시나리오의 관문이 닫혀있는 상태 셋팅
			AI_Leader pAiModule = pLeaderAction.GetAiModule();
			if (pAiModule != null)
			{
				// Starts with the scenario gate closed at the zero position and with automatic
				// skills unlocked.
				pAiModule.SetOpenDavilGate(false, Vector3.zero);

				pAiModule.SetAutoSkillLock(false);
			}


			// 오토 버튼 체크에 따른 오토모드 초기화
			InGameUI.transform.FindChild("AnchorCD/autobtn").GetComponent<UIToggle>().value = ManagerCS.instance.ContainAutoCombatList(ManagerCS.instance.GameType) ? true : false;
			// Each toggle is set from whether the current game type is in the auto-combat or
			// auto-skill list. The mode flags are then read back from the toggles.
			InGameUI.transform.FindChild("AnchorCD/autoskillbtn").GetComponent<UIToggle>().value = ManagerCS.instance.ContainAutoSkillList(ManagerCS.instance.GameType) ? true : false;

			ManagerCS.instance.IsAutoMoveMode = (InGameUI.transform.FindChild("AnchorCD/autobtn").GetComponent<UIToggle>().value) ? true : false;
			ManagerCS.instance.IsAutoSkillMode = (InGameUI.transform.FindChild("AnchorCD/autoskillbtn").GetComponent<UIToggle>().value) ? true : false;

			// 튜토리얼일 경우에는 오토버튼 비활성화
			if (ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE && TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
			{
				// In the basic-play tutorial, both auto toggles are hidden and both auto modes are
				// forced off.
				InGameUI.transform.FindChild("AnchorCD/autobtn").gameObject.SetActive(false);
				InGameUI.transform.FindChild("AnchorCD/autoskillbtn").gameObject.SetActive(false);
				ManagerCS.instance.IsAutoMoveMode = false;
				ManagerCS.instance.IsAutoSkillMode = false;
			}
			else
			{
				// 초각성스킬 스왑버튼 이벤트 Check
				ManagerCS.instance.bSwapAwakenSkill = !ManagerCS.instance.bSwapAwakenSkill;
				AwakenSkillSwapBtn();
			}

		}
	}

	/// <summary>
	/// Each supporter slot shows either its skill button or its off sprite, never both.
	/// </summary>
	public void AllSupporterSkillBtnVisible(bool _active)
	{
		SkillButtons[1].gameObject.SetActive(_active);
		SkillButtons[2].gameObject.SetActive(_active);
		SkillButtons[3].gameObject.SetActive(_active);
		SkillButtons[4].gameObject.SetActive(_active);

		SkillOffSprites[0].gameObject.SetActive(!_active);
		SkillOffSprites[1].gameObject.SetActive(!_active);
		SkillOffSprites[2].gameObject.SetActive(!_active);
		SkillOffSprites[3].gameObject.SetActive(!_active);
	}
	
	/// <summary>
	/// _supporter is zero-based, in 0 to 3. A value of 2 toggles SkillButtons[3] and
	/// SkillOffSprites[2] in opposite states.
	/// </summary>
	public void OneSupporterSkillBtnVisible(int _supporter, bool _active)
	{
		
		SkillButtons[_supporter + 1].gameObject.SetActive(_active);
		SkillOffSprites[_supporter].gameObject.SetActive(!_active);
	}

	void SupporterSkillOn()
	{
		// Restarts the SkillEff1 effect at index i with zero delay for each skill button, so
		// SkillEff1 needs at least SkillButtons.Length entries.
		for (int i = 0; i < SkillButtons.Length; i++)
		{
			StartCoroutine(EffReStart(SkillEff1[i], 0.0f));
		}
	}

	// 고블린은 입장 몹 등급이 보통 4급 이상부터 등장함으로 고블린이 등장할 수 있을때만 활성화함
	public void ActiveGoblinBtn(bool bActive)
	{
		
		// Turning the button off only hides the goblin-focus toggle if it exists and touches no
		// targets.
		if(false == bActive)
		{
			if (InGameUI.transform.FindChild("AnchorCD/GoblinFocus") != null)
				InGameUI.transform.FindChild("AnchorCD/GoblinFocus").gameObject.SetActive(false);
			return;
		}


		// 튜토리얼에서도 비활성
		if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
		{
			// Any running tutorial also hides the toggle and returns before targets are cleared.
			if (InGameUI.transform.FindChild("AnchorCD/GoblinFocus") != null)
				InGameUI.transform.FindChild("AnchorCD/GoblinFocus").gameObject.SetActive(false);
			return;
		}

		LeaderAction pLeaderAction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
		// Clears the current enemy of the leader AI, every supporter and every pet. This runs for
		// every mode once past the early returns.
		pLeaderAction.GetAiModule().EnemyObject = null;

		for(int i=0; i< SupportList.Count; ++i)
		{
			SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
			pSupporterAction.EnemyObject = null;
		}

		for (int i = 0; i < PetList.Count; ++i)
		{
			SupporterAction pSupporterAction = PetList[i].GetComponent<SupporterAction>();
			pSupporterAction.EnemyObject = null;
		}

		// 시나리오, 차원 던전에서만 활성
		if (ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
		{
			// Only adventure and dimension dungeon show the toggle, restored from IsAutoGoblinMode
			// through bGoblinTarget.
			bGoblinTarget = ManagerCS.instance.IsAutoGoblinMode;

			InGameUI.transform.FindChild("AnchorCD/GoblinFocus").gameObject.SetActive(true);
			InGameUI.transform.FindChild("AnchorCD/GoblinFocus").GetComponent<UIToggle>().value = bGoblinTarget;
		}
		else if (InGameUI.transform.FindChild("AnchorCD/GoblinFocus") != null)
		{
			InGameUI.transform.FindChild("AnchorCD/GoblinFocus").gameObject.SetActive(false);
		}

	}

	public void SetUIFriendButton()
	{
		// TestMode and MODUNGEON return before FriendButtonObject is assigned by this method.
		if (TestMode)
		{
			return;
		}

		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}

		FriendButtonObject = InGameUI.transform.FindChild("AnchorCD/friendbtn").gameObject;
		// An Index of 0 in the second LFData entry hides the friend button.
		if (ManagerCS.instance.LFData[1].Index == 0)
		{
			FriendButtonObject.SetActive(false);
		}
		else
		{
			FriendTimerText = FriendButtonObject.transform.FindChild("Label").GetComponent<UILabel>();
			UITexture friendtex = FriendButtonObject.transform.FindChild("Texture").GetComponent<UITexture>();
			// With no helper URL, the portrait is the helper's costume icon from local assets;
			// otherwise GetPhoto downloads it.
			if (string.IsNullOrEmpty(ManagerCS.instance.FriendHelperUrl))
			{
				string heroLitteIcon = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.FriendHelperidx, ManagerCS.instance.FriendHelperCosidx, 0);
				friendtex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroLitteIcon);
			}
			else
			{
				StartCoroutine(GetPhoto(ManagerCS.instance.FriendHelperUrl, friendtex));
			}

			// A recall type above HERO_MAX shows only the timer sprite, HERO_TYPE shows neither,
			// and any other type shows the sprite and a seconds count.
			if (ManagerCS.instance.RecallType > HERO_RECALL_TYPE.HERO_MAX)
			{
				FriendButtonObject.transform.FindChild("timer").GetComponent<UISprite>().enabled = true;
				FriendTimerText.enabled = false;
			}
			else if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.HERO_TYPE)
			{
				FriendButtonObject.transform.FindChild("timer").GetComponent<UISprite>().enabled = false;
				FriendTimerText.enabled = false;
			}
			else
			{
				FriendButtonObject.transform.FindChild("timer").GetComponent<UISprite>().enabled = true;
				FriendTimerText.enabled = true;
				// The count is play time minus start time with no decimals, e.g. 30.6 − 0.2 = 30.4
				// shown as "30".
				float Times = ManagerCS.instance.FriendPlayTime - ManagerCS.instance.FriendStartTime;
				FriendTimerText.text = Times.ToString("f0");
			}
		}
	}

	/// <summary>
	/// Waits for the WWW download to finish and then assigns the texture, before the using block
	/// disposes the request.
	/// </summary>
	IEnumerator GetPhoto(string url, UITexture tex)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			tex.mainTexture = www.texture;
		}
	}


	/// <summary>
	/// Finds the scene's JoystickManager object, initialises its Joypad and applies the saved
	/// joypad mode.
	/// </summary>
	void InitJoyPad()
	{
		pJoyPad = GameObject.Find("JoystickManager").GetComponent<Joypad>();
		pJoyPad.InitJoypad();
		pJoyPad.SetJoyPad(ManagerCS.instance.IsJoypadMode);

	}
}
