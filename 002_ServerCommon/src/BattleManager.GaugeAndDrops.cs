/*
 * Part of the battle controller that handles the in-battle HUD, loot spawning, camera framing and
 * a cache of monster assets. SetUIButtonPosition animates the skill buttons between two layouts
 * depending on auto play and pad input, and Update_Gauge redraws the hero HP bar, the optional
 * reserve or shield bar and the gold or wave label from the shared ManagerCS state. The SetMake*
 * methods spawn pickups around a dying object and hand each one to its ItemObjectAction with the
 * reward to grant. SetCameraPosition copies the current scene's camera values into the AreaInfo
 * that UpdateAreaInfo later passes to the camera action. Monster assets must be registered with
 * AddMonsterResource before LoadMonsterResource can find them, and UnLoadMonsterResource empties
 * that registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleManager : MonoBehaviour {
	/// <summary>
	/// Chooses between two layouts for the five skill buttons and tweens them there over 0.2
	/// seconds. The compact row is used when auto play is on or pad input is off, so the arc layout
	/// with the attack button appears only for manual play on a pad. Twist dungeons can then hide
	/// every button regardless of the layout picked.
	/// </summary>
	private void SetUIButtonPosition(bool _IsAuto, bool _IsPad)
	{
		// Arc layout, one local position per button slot, used when the attack button is shown.
		Vector3[] BasePosition = new Vector3[]{
			new Vector3(452, 211, 0),	// Round 0
			new Vector3(354, 211, 0),	// 1
			new Vector3(290, 142, 0),	// 2
			new Vector3(299,  49, 0),	// 3
			new Vector3(207,  49, 0)	// 4
		};

		// Compact layout: every slot shares y = 49 and x steps down by 98, so the buttons form one
		// straight row.
		Vector3[] StopPosition = new Vector3[]{
			new Vector3(452, 49, 0),	// Round 0
			new Vector3(354, 49, 0),	// 1
			new Vector3(256, 49, 0),	// 2
			new Vector3(158, 49, 0),	// 3
			new Vector3( 60, 49, 0)		// 4
		};

		// True for auto play, or for manual play without a pad; false only when manual and on a
		// pad.
		bool bUIButtonPositionSwitch = false;
		if (_IsAuto)
		{
			bUIButtonPositionSwitch = true;
		}
		else
		{
			if (!_IsPad)
			{
				bUIButtonPositionSwitch = true;
			}
		}

		if (bUIButtonPositionSwitch)
		{
			AttackButton.gameObject.SetActive(false);
			AttackSprite.gameObject.SetActive(false);
			// When the awaken skill swap flag is set, AwakenSkillSwapBtn is called before its
			// button object is hidden.
			if(ManagerCS.instance.bSwapAwakenSkill)
				AwakenSkillSwapBtn();
			AwakenSkillSwapBtnObj.SetActive(false);

			for (int ii = 0; ii < 5; ii++)
			{
				// Slots can be empty, so only existing buttons are tweened; the array itself must
				// hold at least five entries.
				if (SkillButtons[ii] != null) {
					iTween.MoveTo(SkillButtons[ii].gameObject, iTween.Hash("position", StopPosition[ii], 
																		"islocal", true, 
																		"time", 0.2f, 
																		"easetype", iTween.EaseType.linear));
				}
			}
			
			//각성
			for (int ii = 0; ii < 5; ii++)
			{
				if (AwakenPrimarySkillIcon[ii] != null)
				{
					Vector3 vPositionImg = Vector3.zero;
					// The icon is lifted by the height of its backImage child, so it sits one
					// image height above its slot origin, and its gauge child is hidden in this
					// layout.
					vPositionImg.y += AwakenPrimarySkillIcon[ii].transform.FindChild("backImage").GetComponent<UISprite>().localSize.y;	// UI이미지가 라운드임을 고려해.
                    AwakenPrimarySkillIcon[ii].transform.FindChild("skill_gauge").gameObject.SetActive(false);

                    AwakenPrimarySkillIcon[ii].transform.localPosition = vPositionImg ;
				}
				if (AwakenPrimary2SkillBtnEff[ii] != null)
				{
					Vector3 vPositionEff = Vector3.zero;
					// The effect takes the icon's new y, so it reads the icon at the same index
					// and keeps both at the same height.
					vPositionEff.y = AwakenPrimarySkillIcon[ii].transform.localPosition.y;
					AwakenPrimary2SkillBtnEff[ii].transform.localPosition = vPositionEff;
				}
			}
			//각성

			for (int ii = SupportList.Count; ii < 4; ii++)
			{
				if(SkillOffSprites[ii] != null)
				{
					SkillOffSprites[ii].gameObject.SetActive(true);
					// The +1 offset means off sprite 0 lands on button slot 1, so button slot 0 is
					// never covered by an off sprite.
					iTween.MoveTo(SkillOffSprites[ii].gameObject, iTween.Hash("position", StopPosition[ii + 1], 
																		"islocal", true, 
																		"time", 0.2f, 
																		"easetype", iTween.EaseType.linear));
				}
			}
		}
		else
		{
			AttackButton.gameObject.SetActive(true);
			AttackSprite.gameObject.SetActive(true);
			
			for (int ii = 0; ii < 5; ii++)
			{
				if (SkillButtons[ii] != null) {
					iTween.MoveTo(SkillButtons[ii].gameObject, iTween.Hash("position", BasePosition[ii], 
																		"islocal", true, 
																		"time", 0.2f, 
																		"easetype", iTween.EaseType.linear));
				}
			}
			
			//각성
			for (int ii = 0; ii < 5; ii++)
			{
				// Back in the arc layout each awaken icon is reset to its origin with its gauge
				// child shown, but the icon object itself is hidden.
				if (AwakenPrimarySkillIcon[ii] != null)
				{
					Vector3 vPositionImg = Vector3.zero;

					AwakenPrimarySkillIcon[ii].transform.localPosition = vPositionImg ;
                    AwakenPrimarySkillIcon[ii].transform.FindChild("skill_gauge").gameObject.SetActive(true);
                    AwakenPrimarySkillIcon[ii].gameObject.SetActive(false);
				}
				if (AwakenPrimary2SkillBtnEff[ii] != null)
				{
					Vector3 vPositionEff = Vector3.zero;
					AwakenPrimary2SkillBtnEff[ii].transform.localPosition = vPositionEff;
				}
			}
			//각성

			for (int ii = SupportList.Count; ii < 4; ii++)
			{
				if(SkillOffSprites[ii] != null)
				{
					SkillOffSprites[ii].gameObject.SetActive(true);
					// Same one-slot offset as in the compact layout, now into the arc positions.
					iTween.MoveTo(SkillOffSprites[ii].gameObject, iTween.Hash("position", BasePosition[ii + 1], 
																		"islocal", true, 
																		"time", 0.2f, 
																		"easetype", iTween.EaseType.linear));
				}
			}
		}

		// Runs after either layout, so once the devil gate is open (per the AI flag or
		// bDevilGateDoorOpen) it hides every skill icon, off sprite, the attack button and the
		// swap button, overriding what was set above.
		if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			LeaderAction LA = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
			AI_Leader AIModule = LA.GetAiModule();
			
			if (AIModule != null)
			{
				if (AIModule.GetOpenDavilGate() || bDevilGateDoorOpen)
				{
					for (int i = 0; i < SkillIcon.Length; i++)
						SkillIcon[i].gameObject.SetActive(false);
					
					for (int i = 0; i < SkillOffSprites.Length; i++)
						SkillOffSprites[i].gameObject.SetActive(false);
					
					AttackButton.gameObject.SetActive(false);
					AttackSprite.gameObject.SetActive(false);
					AwakenSkillSwapBtnObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Redraws the hero HP display on each call and then the gold or wave label for the current
	/// game type. The bars chosen depend on which awakening passives are active: a reserve HP bar,
	/// HP plus a shield overlay, or plain HP.
	/// </summary>
	private void Update_Gauge()
	{
		PlayersData pData = null;
		
		if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
		{
			// A friend recall reads the second leader entry, any other recall type reads the
			// first.
			pData = ManagerCS.instance.LFData[1];
		}
		else
		{
			pData = ManagerCS.instance.LFData[0];
		}

		bool bIsReservation = false;
		bool bIsShield = false;
		int iShieldIndex = -1;
		// Passives are scanned only while a leader object with a LeaderAction exists; without one
		// both flags stay false and the plain HP branch runs.
		if (ManagerCS.instance.LeaderObject != null && ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>() != null)
		{
			for(int i=0; i< pData.PassiveSkillList.Count; i++)
			{
				if (pData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE && pData.PassiveSkillList[i].IsPassiveActive)
				{
					bIsReservation = true;
				}
				else if (pData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE && pData.PassiveSkillList[i].IsPassiveActive)
				{
					// If several active shield passives exist, the index of the last one is kept
					// and only its shield HP is drawn.
					iShieldIndex = i;
					bIsShield = true;
				}
			}
		}

		int iHpValue = 0;
		float fHPAddValue = 0f;
		// Reserve takes priority: when both reserve and shield are active, this branch runs and
		// the shield is ignored.
		if (bIsReservation)
		{
			// The visibility switch happens only while the hp bar is active, so it runs once when
			// the reserve state begins rather than every call.
			if (HeroInfo_UI.transform.FindChild("hp").gameObject.activeInHierarchy)
			{
				HeroInfo_UI.transform.FindChild("hp").gameObject.SetActive(false);
				HeroInfo_UI.transform.FindChild("hp_num").gameObject.SetActive(false);
				HeroInfo_UI.transform.FindChild("reservation").gameObject.SetActive(true);
			}
			
			// Reserve HP comes from ManagerCS rather than the player data, is truncated to an int
			// and floored at 0 before it is divided by max HP.
			iHpValue = (int)ManagerCS.instance.fReservation_Hp;
			if (iHpValue < 0)	iHpValue = 0;
			
			HeroInfo_UI.transform.FindChild("reservation").GetComponent<UIProgressBar>().value = ((float)iHpValue / (int)pData.Datas.maxHp);
		}
		else if (bIsShield)
		{
			if (HeroInfo_UI.transform.FindChild("reservation").gameObject.activeInHierarchy)
			{
				HeroInfo_UI.transform.FindChild("hp").gameObject.SetActive(true);
				HeroInfo_UI.transform.FindChild("hp_num").gameObject.SetActive(true);
				HeroInfo_UI.transform.FindChild("reservation").gameObject.SetActive(false);
			}
			
			if (!HeroInfo_UI.transform.FindChild("shield").gameObject.activeInHierarchy)
			{
				HeroInfo_UI.transform.FindChild("shield").gameObject.SetActive(true);
			}
			
			iHpValue = (int)pData.CurrentHP;
			if (iShieldIndex > -1)
				fHPAddValue = pData.PassiveSkillList[iShieldIndex].fShieldHP;
			if (iHpValue < 0)	iHpValue = 0;
			
			// Example: max 100, HP 80, shield 40 gives a ratio of 0.8 and a combined ratio of 1.2.
			float fHpRatio = (float)iHpValue / (int)pData.Datas.maxHp;
			float fHpAddRatio = fHpRatio + (fHPAddValue / (int)pData.Datas.maxHp);
			
			// When HP plus shield exceeds max HP, both bars are rescaled to the combined total. In
			// the example HP shows 80 / 120 ≈ 0.667 and the shield bar ends at 0.667 + 0.333 =
			// 1.0, so the shield is drawn on top of HP and never runs past the end.
			if (fHpAddRatio > 1)
			{
				float fResultRatio = ((float)iHpValue / ((int)pData.Datas.maxHp * fHpAddRatio));
				float fResultRatio2 = (fHPAddValue / ((int)pData.Datas.maxHp * fHpAddRatio));
				
				HeroInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = fResultRatio;
				HeroInfo_UI.transform.FindChild("shield").GetComponent<UIProgressBar>().value = fResultRatio + fResultRatio2;
			}
			else
			{
				// Without overflow, e.g. HP 50 and shield 20 of 100, HP shows 0.5 and the shield
				// bar shows 0.7.
				HeroInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = fHpRatio;
				HeroInfo_UI.transform.FindChild("shield").GetComponent<UIProgressBar>().value = fHpAddRatio;
			}
			// The text shows only real HP against max HP; shield points are not part of the
			// number.
			HeroInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = iHpValue + " / " + pData.Datas.maxHp;
		}
		else
		{
			// The null checks let this plain branch work on a HeroInfo_UI that has no reservation
			// or shield child.
			if (HeroInfo_UI.transform.FindChild("reservation") != null && HeroInfo_UI.transform.FindChild("reservation").gameObject.activeInHierarchy)
			{
				HeroInfo_UI.transform.FindChild("hp").gameObject.SetActive(true);
				HeroInfo_UI.transform.FindChild("hp_num").gameObject.SetActive(true);
				HeroInfo_UI.transform.FindChild("reservation").gameObject.SetActive(false);
			}
			
			if (HeroInfo_UI.transform.FindChild("shield") != null && HeroInfo_UI.transform.FindChild("shield").gameObject.activeInHierarchy)
			{
				HeroInfo_UI.transform.FindChild("shield").gameObject.SetActive(false);
			}
			
			iHpValue = (int)pData.CurrentHP;
			
			if (iHpValue < 0)	iHpValue = 0;
			
			HeroInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = ((float)iHpValue / (int)pData.Datas.maxHp);
			HeroInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = iHpValue + " / " + pData.Datas.maxHp;
		}
		
		// Game modes listed together show collected gold; the tower modes show wave progress from
		// the mob pattern manager, and the guild tower shows it only outside event mode. Any other
		// type leaves both labels as they are.
		switch(ManagerCS.instance.GameType)
		{
		case GAME_TYPE.ADVENTURE_GAME_TYPE:
		case GAME_TYPE.EVENT_GAME_TYPE:
		case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
		case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
		case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
		case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
			GoldNumber.GetComponent<UILabel>().text = string.Format("{0}", ManagerCS.instance.GainGold);
			break;
		case GAME_TYPE.TOWERRUSH_GAME_TYPE:
			WaveNumber.GetComponent<UILabel>().text = SSLocalization.Format("TowerIngame", 6, pMobPatternManager.NowCount, pMobPatternManager.MaxCount);
			
			break;
		case GAME_TYPE.GUILDTOWER_GAME_TYPE:
		{
			if(IsEventMode)
			{
			}
			else
				WaveNumber.GetComponent<UILabel>().text = SSLocalization.Format("TowerIngame", 6, pMobPatternManager.NowCount, pMobPatternManager.MaxCount);
			
		}break;
		}
	}

	/// <summary>
	/// Spawns coin pickups around _DieObject that together add up to _TotalGold. Nothing happens
	/// for zero or negative gold.
	/// </summary>
	public void SetMakeCoin(GameObject _DieObject, float _PositionRange, int _TotalGold, GOLD_DROP_TYPE _DropType)
	{
		if (_TotalGold <= 0)
			return;
	
		GameObject Temp = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_Coin") as GameObject;
		GameObject ToInst = null;
		ItemObjectAction ToScript = null;
		List<int> DivideGold = new List<int>();
		bool IsGoblin = false;
		int CoinCount = 0;

		switch (_DropType)
		{
			case GOLD_DROP_TYPE.NORMAL_MONSTER_TYPE:		CoinCount = 1;						break;
			// The int overload of Random.Range excludes its upper bound, so unique monsters drop 3
			// to 5 coins and bosses 5 to 8.
			case GOLD_DROP_TYPE.UNIQUE_MONSTER_TYPE:		CoinCount = UnityEngine.Random.Range(3, 6); break;
			case GOLD_DROP_TYPE.BOSS_MONSTER_TYPE:			CoinCount = UnityEngine.Random.Range(5, 9); break;
			// Goblin drops are a single coin, flagged so the pickup is set up as goblin gold and
			// scattered over a wider area below.
			case GOLD_DROP_TYPE.GOBLIN_TYPE:				CoinCount = 1; IsGoblin = true;		break;
			case GOLD_DROP_TYPE.BOX_TYPE:					CoinCount = 3;						break;
		}

		int TempGold = 0;
		// Integer division: 10 gold over 3 coins gives 3 per coin, and the 1 left over is handled
		// after the loop.
		int UnitGold = _TotalGold / CoinCount;
		
		for (int ii = 0; ii < CoinCount; ii++)
		{
			if(_TotalGold < TempGold)
			{
				DivideGold.Add(TempGold - _TotalGold);
				break;
			}
			DivideGold.Add(UnitGold);
			TempGold += UnitGold;
		}

		// The remainder from the division becomes one more coin. For 10 gold over 3 coins the list
		// is 3, 3, 3, 1, so four pickups spawn and their sum equals _TotalGold exactly.
		if (_TotalGold > TempGold)
			DivideGold.Add(_TotalGold - TempGold);

		float RandomX = 0;
		float RandomZ = 0;
		for(int ii = 0; ii < DivideGold.Count; ii++)
		{
			// Goblin coins scatter up to 3 units on X and Z, all others up to 1.5; Y is never
			// offset, so coins start level with the dying object.
			if (_DropType == GOLD_DROP_TYPE.GOBLIN_TYPE)
			{
				RandomX = UnityEngine.Random.Range(-3.0f, 3.0f);
				RandomZ = UnityEngine.Random.Range(-3.0f, 3.0f);
			}
			else
			{
				RandomX = UnityEngine.Random.Range(-1.5f, 1.5f);
				RandomZ = UnityEngine.Random.Range(-1.5f, 1.5f);
			}
			
			ToInst = Instantiate(Temp, _DieObject.transform.position + new Vector3(RandomX, 0.0f, RandomZ), Quaternion.identity) as GameObject;
			
			ToScript = ToInst.GetComponent<ItemObjectAction>();
			// Each pickup gets its own share as the gold amount with reward value 0; every coin
			// uses the same _PositionRange.
			ToScript.InitItemObject(this, _PositionRange, ServerCommon.RewardType.Gold, 0, DivideGold[ii], IsGoblin, null, 0);
		}
		
		// One drop sound per call, however many coins spawned.
		SoundPlay.instance.Play(2012, SOUND_TYPE.COIN_DROP_TYPE, 0);
	}

	/// <summary>
	/// Spawns a single non-gold pickup whose prefab comes from the drop icon table for the reward
	/// type and value. If that prefab does not load, the method returns with no pickup and no
	/// sound.
	/// </summary>
	public void SetMakeEquipment(GameObject _DieObject, int _RewardType, int _RewardValue, float _PositionRange)
	{
		string FindIconName = TableManagerCS.instance.FindDropIconName(_RewardType, _RewardValue);
		GameObject Temp = ManagerCS.instance.LoadInGameResource(FindIconName) as GameObject;
		GameObject ToInst = null;
		ItemObjectAction ToScript = null;
		float RandomX = 0;
		float RandomZ = 0;
		
		if (Temp == null)
			return;
		
		RandomX = UnityEngine.Random.Range(-1.5f, 1.5f);
		RandomZ = UnityEngine.Random.Range(-1.5f, 1.5f);
		
		ToInst = Instantiate(Temp, _DieObject.transform.position + new Vector3(RandomX, 0.0f, RandomZ), Quaternion.identity) as GameObject;
		
		ToScript = ToInst.GetComponent<ItemObjectAction>();
		// The raw int reward type is cast to the server reward enum; gold is passed as 0 and the
		// goblin flag as false.
		ToScript.InitItemObject(this, _PositionRange, (ServerCommon.RewardType)_RewardType, _RewardValue, 0, false, null, 0);
		
		SoundPlay.instance.Play(2014, SOUND_TYPE.EFFECT_TYPE, 0);
	}

	/// <summary>
	/// Spawns one pickup for a server reward description and passes along the twist dungeon monster
	/// info and the description's second value.
	/// </summary>
	public void SetMakeDropItems(GameObject _DieObject, ServerCommon.RewardValueDesc _RewardValueDesc, ServerCommon.SpecialDungeon.TwistDungeonSlayMonsterInfo _TwistDropMonsterInfo)
	{
		string FindIconName = TableManagerCS.instance.FindDropIconName((int)_RewardValueDesc.type, _RewardValueDesc.v1);

		// The loaded prefab is kept in DropItemObject and reloaded only when it is missing or its
		// name is not part of the new icon path, so repeated drops of the same item skip the load.
		if (DropItemObject == null)
			DropItemObject = Resources.Load(FindIconName) as GameObject;
		else if (!FindIconName.Contains(DropItemObject.name))
			DropItemObject = Resources.Load(FindIconName) as GameObject;

		GameObject ToInst = null;
		ItemObjectAction ToScript = null;
		float RandomX = 0;
		float RandomZ = 0;
		
		if (DropItemObject == null)
			return;
		
		RandomX = UnityEngine.Random.Range(-1.5f, 1.5f);
		RandomZ = UnityEngine.Random.Range(-1.5f, 1.5f);
		
		ToInst = Instantiate(DropItemObject, _DieObject.transform.position + new Vector3(RandomX, 0.0f, RandomZ), Quaternion.identity) as GameObject;
		
		ToScript = ToInst.GetComponent<ItemObjectAction>();
		// A position range of 0 is passed here, unlike the coin and equipment drops, which pass
		// their range argument.
		ToScript.InitItemObject(this, 0, _RewardValueDesc.type, _RewardValueDesc.v1, 0, false, _TwistDropMonsterInfo, _RewardValueDesc.v2);
		
		SoundPlay.instance.Play(2014, SOUND_TYPE.EFFECT_TYPE, 0);
	}
	
	/// <summary>
	/// Forwards the index to the mob pattern manager.
	/// </summary>
	public void SetMonsterPatternNumber(int _PositionIndex)
	{
		pMobPatternManager.SetMonsterPatternNumber(_PositionIndex);
	}

	public void SetResurrectionMode()
	{
		// Requires a leader object that has a LeaderAction component.
		LeaderAction LA = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
		
		LA.SetLeaderResurrection();
	}

	/// <summary>
	/// Copies distance, H and V for the current scene into the cached AreaInfo, taking the
	/// auto-move set or the manual set. UpdateAreaInfo reads them later.
	/// </summary>
	private void SetCameraPosition()
	{
		// The AreaInfo on this object is looked up once and reused.
		if(curAreaInfo == null)
			curAreaInfo = this.transform.GetComponent<AreaInfo>();

		// With no scenes the AreaInfo keeps its values and the scene list is not indexed.
		if(ManagerCS.instance.MaxSceneNumber == 0)
			return;

		if(ManagerCS.instance.IsAutoMoveMode)
		{
			curAreaInfo.Camera_Distance = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].autoCamera.D;
			curAreaInfo.Camera_H = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].autoCamera.H;
			curAreaInfo.Camera_V = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].autoCamera.V;
		}
		else
		{
			curAreaInfo.Camera_Distance = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].manualCamera.D;
			curAreaInfo.Camera_H = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].manualCamera.H;
			curAreaInfo.Camera_V = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].manualCamera.V;
		}
	}
	
	/// <summary>
	/// Feeds the camera action with a target mode and distance/H/V each call. Before the game is
	/// ready it can switch the tutorial camera to the boss or a return point, and it uses slower
	/// transition values than the ready state.
	/// </summary>
	private void UpdateAreaInfo()
	{
		if (IsGameReady)
		{
			//-- 카메라 줌인 줌아웃 제어하는 곳.

			float fCameraDistance = curAreaInfo.Camera_Distance;
			float fCameraVHight = curAreaInfo.Camera_V;
			
			// In this dungeon with camera lock on, distance 20 and V 8 override the area values.
			// The camera tracks the first enemy, or falls back to the lock mode when the list is
			// empty or its first entry is null; a null list keeps the single target camera.
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
			{
				if (ManagerCS.instance.IsMoLockCamera)
				{
					if (ManagerCS.instance.EnemyList == null)
					{
						pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);
						
					}
					else
					{
						fCameraDistance = 20f;
						fCameraVHight = 8f;
						
						if (ManagerCS.instance.EnemyList.Count > 0)
						{
							if (ManagerCS.instance.EnemyList[0] == null)
								pCameraAction.SetCamera_TrackingLockTarger(LeaderCameraTarget);
							else
								pCameraAction.SetCamera_Tracking(LeaderCameraTarget, ManagerCS.instance.EnemyList[0]);
						}
						else
						{
							pCameraAction.SetCamera_TrackingLockTarger(LeaderCameraTarget);
						}
					}
				}
				else
				{
					pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);
				}
			}
			else
			{
				pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);
			}
			
			
			// The ready state passes 0.01 and 0.0 as the fourth and fifth values, against 0.5/0.0
			// or 0.4/0.6 in the not-ready branch.
			pCameraAction.SetNextCameraInfo(fCameraDistance, curAreaInfo.Camera_H, fCameraVHight, 0.01f, 0.0f, false);

			// The camera looks at the phantom instead of the leader while IsPhantom is set.
			if (!IsPhantom)
				pCameraAction.SetLeaderLookTransform(ManagerCS.instance.LeaderObject);
			else
				pCameraAction.SetLeaderLookTransform(ManagerCS.instance.PhantomObject);
		}
		else
		{
			// Runs only in the basic play tutorial after the boss has died. Close-up takes
			// priority over the return shot.
			if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay && TutorialManager.instance.BossDeath)
			{
				if (bCameraCloseUp)
				{
					// The search is repeated on every call until a boss object is found; once it
					// is set, the target and camera values are not changed again.
					if (BossMonsterCameraObject == null)
					{
						MonsterAction pTemp = null;
						
						for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
						{
							if (ManagerCS.instance.EnemyList[i] == null)
								continue;
							
							pTemp = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
							
							if (pTemp != null)
							{
								// In tower rush every enemy is skipped, so no close-up target is
								// found there.
								if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
								{
									continue;
								}
								else
								{
									if (pTemp.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
									{
										BossMonsterCameraObject = ManagerCS.instance.EnemyList[i];
										break;
									}
								}
							}
						}
						
						// Assigned even when the search failed, so LeaderCameraTarget can become
						// null here.
						LeaderCameraTarget = BossMonsterCameraObject;
						curAreaInfo.Camera_Distance = 20f;
						curAreaInfo.Camera_H = -180f;
						curAreaInfo.Camera_V = 38f;
					}
				}
                else if (bCameraReturn)
                {
                    // The scene object is looked up by name until it exists, then cached, so the
                    // target switch happens once.
                    if (CameraReturnObject == null && GameObject.Find("CameraReturnObject") != null)
                    {
                        CameraReturnObject = GameObject.Find("CameraReturnObject");
                        LeaderCameraTarget = CameraReturnObject;
                        curAreaInfo.Camera_Distance = 30f;
                        curAreaInfo.Camera_H = -180f;
                        curAreaInfo.Camera_V = 10f;
                    }
                }
			}

			// Same lock-camera rules as the ready branch, except that here the first enemy is
			// tracked without checking it for null.
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
			{
				float fCameraDistance = curAreaInfo.Camera_Distance;
				float fCameraVHight = curAreaInfo.Camera_V;
				
				if (ManagerCS.instance.IsMoLockCamera)
				{
					if (ManagerCS.instance.EnemyList == null)
					{
						pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);
						
					}
					else
					{
						fCameraDistance = 20f;
						fCameraVHight = 8f;
						
						if (ManagerCS.instance.EnemyList.Count > 0)
						{
							pCameraAction.SetCamera_Tracking(LeaderCameraTarget, ManagerCS.instance.EnemyList[0]);
						}
						else
						{
							pCameraAction.SetCamera_TrackingLockTarger(LeaderCameraTarget);
						}
					}
				}
				else
				{
					pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);
				}
				
				
				pCameraAction.SetNextCameraInfo(fCameraDistance, curAreaInfo.Camera_H, fCameraVHight, 0.5f, 0.0f, false);
			}
			else
			{
				switch (curAreaInfo.CameraType)
				{
				case CAMERA_TYPE.ONE_TARGET_CAMERA_TYPE:		pCameraAction.SetCamera_OneTarget(LeaderCameraTarget);			break;
				case CAMERA_TYPE.MULTI_TARGET_CAMERA_TYPE:																		break;
				case CAMERA_TYPE.TRACKING_CAMERA_TYPE:			pCameraAction.SetCamera_Tracking(LeaderCameraTarget, null);		break;
				case CAMERA_TYPE.LOCK_ON_CAMERA_TYPE:																			break;
				}
				// Targets come from the area's camera type; multi-target and lock-on leave the
				// target mode as it was, but the distance, H and V are still applied.
				pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance, curAreaInfo.Camera_H, curAreaInfo.Camera_V, 0.4f, 0.6f, false);
			}

			if (!IsPhantom)
				pCameraAction.SetLeaderLookTransform(ManagerCS.instance.LeaderObject);
			else
				pCameraAction.SetLeaderLookTransform(ManagerCS.instance.PhantomObject);

			// Resets the snow effect to a fixed 90 degree X rotation on each call.
			if (SnowEffectObject != null)
				SnowEffectObject.transform.rotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));
			//-- 카메라 줌인 줌아웃 제어하는 곳.
		}
	}
	
	/// <summary>
	/// Hides the whole in-game UI once the boss dies during the basic play tutorial.
	/// </summary>
	private void UpdateEndTutorialBasicGame()
	{
		if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
		{
			if (TutorialManager.instance.BossDeath)
				InGameUI.SetActive(false);
		}
	}

	// 몬스터 대기열에 등록
	public void AddMonsterResource(string _monsterName)
	{
		// Names are compared case-insensitively, so registering the same monster twice keeps only
		// the first entry.
		for(int i=0; i < MonsterResources.Count; i++)
		{
			//이미 들어가 있는 몬스터면 넘어감
			if(MonsterResources[i].MonsterPrefab.name.ToLower().Equals(_monsterName.ToLower()) )
				return;
		}

		//아직 들어가 있지 않은 몬스터
		GameObject preFab = ManagerCS.instance.GetMonsterPrefab(_monsterName);
		// Prefab and animation resource are required; a missing costume is stored as null and does
		// not stop the entry from being registered.
		GameObject resource = ManagerCS.instance.GetMonsterResource(_monsterName);
		GameObject costume = ManagerCS.instance.GetMonsterSkin(_monsterName);

		if(resource == null || preFab == null)
		{
			Debug.LogError("- Monster Resource Load Null ERROR -" + _monsterName);
			// 로딩 실패하면 불러올게 없으니 넘어감
			return;
		}

		MonsterResourceData MonsterData = new MonsterResourceData();

		MonsterData.MonsterPrefab = preFab;
		MonsterData.MonsterResource = resource;
		MonsterData.MonsterCostume = costume;

		MonsterResources.Add(MonsterData);

		Debug.LogWarning("몬스터 로딩 완료 : " + MonsterData.MonsterPrefab.name);
	}
	//대기열 몬스터 해지
	public void UnLoadMonsterResource()
	{
		// A null list is left alone; otherwise references in each entry are dropped before the
		// list is cleared.
		if(MonsterResources == null)
			return;

		for (int i = 0; i < MonsterResources.Count; i++)
		{
			MonsterResources[i].MonsterResource = null;
			MonsterResources[i].MonsterPrefab = null;
			MonsterResources[i].MonsterCostume = null;
		}

		MonsterResources.Clear();

		Debug.LogWarning("------- 몬스터 리소스 모두 해지 -------");
	}

	/// <summary>
	/// Looks up a registered monster by prefab name, ignoring case. If the name was never
	/// registered, all three outputs stay null, so callers must check them.
	/// </summary>
	private void LoadMonsterResource(string _resname, out GameObject _prefab, out GameObject _animation, out GameObject _costume)
	{
		_prefab = null;
		_animation = null;
		_costume = null;

		//로딩 전에 리스트에 등록을 먼저 해야 함 AddMonsterResource(string _monsterName)
		for (int i = 0; i < MonsterResources.Count; i++)
		{
			if(MonsterResources[i].MonsterPrefab.name.ToLower().Equals(_resname.ToLower()) )
			{
				_prefab = MonsterResources[i].MonsterPrefab;
				_animation = MonsterResources[i].MonsterResource;
				_costume = MonsterResources[i].MonsterCostume;
				break;
			}
		}
	}
	
	public void LoadInGameResources()
	{
		// Loads the shared effect and UI prefabs into fields that other parts of the battle code
		// read.
		SpawnResource			= Resources.Load("Re_Effect/event/e_call_monster_2") as GameObject;
		BillboardResource		= Resources.Load("Prefab/Etc/UI_Billboard") as GameObject;
		BillboardResourceNumber	= Resources.Load("Prefab/Etc/UI_Billboard_Number") as GameObject;
		DamageNumberResource	= Resources.Load("Prefab/Etc/NumberText") as GameObject;
		NormalDamageResource	= Resources.Load("Re_Effect/damage/e_damage_n_01") as GameObject;
        NormalDamagePetAwakenWeaponChangelingResource = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Hit)) as GameObject;

		CriticalDamageResource	= Resources.Load("Re_Effect/damage/e_damage_c_01") as GameObject;
        CriticalDamagePetAwakenWeaponChangelingResource = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Critical_Hit)) as GameObject;

        CriticalTextResource	= Resources.Load("Re_Effect/re_condition/new_text/Critical_text") as GameObject;
		MonsterNaviObject		= Resources.Load("Prefab/Etc/MonsterIcon") as GameObject;

		// The big damage effects are loaded only for this dungeon type; in other modes these
		// fields keep whatever they held before.
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			NormalBigDamageResource		= Resources.Load("Re_Effect/damage/e_damage_n_01_B") as GameObject;
			CriticalBigDamageResource	= Resources.Load("Re_Effect/damage/e_damage_c_01_B") as GameObject;
		}
	}

	/// <summary>
	/// Sets the leader's skill icon in slot 0 from the hero table. Heroes above grade 7 also get
	/// their second primary skill icon loaded and unlocked, but left hidden; lower grades show the
	/// lock on that slot.
	/// </summary>
	private void LoadLeaderSkillButtonImage(int _index)
	{
		if (!TestMode)
		{
			ServerCommon.DataTables.SkillDesc		TSkillDesc = null;
			ServerCommon.DataTables.SkillOptionDesc	TSkillOptionDesc = null;

			ServerCommon.DataTables.HeroBases		THero = TableManagerCS.instance.HeroTable.FindHeroBase(_index);
			int SkillPrimary = THero.skillprimary;
			int Grade = THero.grade;
			// Find fills the two descriptors by reference; the option descriptor's g_index picks
			// the icon asset.
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(SkillPrimary, ref TSkillDesc, ref TSkillOptionDesc);
			SkillIcon[0].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TSkillOptionDesc.g_index);
			SkillEff1[0].SetActive(false);
			AwakenPrimary2SkillBtnEff[0].SetActive(false);
			
			if(Grade > 7)
			{
				TSkillDesc = null;
				TSkillOptionDesc = null;
				int SkillPrimary2 = 0;
				SkillPrimary2 = THero.skillprimary2;
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(SkillPrimary2, ref TSkillDesc, ref TSkillOptionDesc);
				AwakenPrimarySkillIcon[0].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TSkillOptionDesc.g_index);
				AwakenPrimarySkillIcon[0].gameObject.SetActive(false);
				AwakenPrimarySkillIcon[0].transform.FindChild("lock").gameObject.SetActive(false);
			}
			else
			{
				AwakenPrimarySkillIcon[0].transform.FindChild("lock").gameObject.SetActive(true);
			}
		}
		else
		{
			// In test mode no tables are read; the icon is the test prefab name with "_s"
			// appended.
			SkillIcon[0].LoadImage(TestObjectPrefab.name + "_s");
		}
	}

	/// <summary>
	/// Convenience overload that forwards to the full AddMonster with 0 for both extra arguments.
	/// </summary>
	public GameObject AddMonster(Transform _StartTransform, MonsterSpawnInfo _MonsterSpawnData, TowerRushBossData _BossSpawnData, bool _IsSpawn, float _WaitTime)
	{
		return AddMonster(_StartTransform, _MonsterSpawnData, _BossSpawnData, _IsSpawn, _WaitTime, 0, 0);
	}
}
