/*
 * Drives the leader hero's non-attack behaviour: casting heal skills, scripted event movement,
 * per-frame passive effects, hit feedback and the reset of touch, skill and trouble states. The
 * heal paths and LeaderActiveSkillCheck consume the pending eSkillKind, apply cooldowns and
 * animation, then clear movement state through resetNavMesh and SetDashObject. The per-frame
 * updaters (arrow navigator, electric armor, area effects, divine shield and reservation gauges)
 * read the shared pLeaderData and its PassiveSkillList, plus ManagerCS.instance for game type,
 * enemy list and auto modes. Most flows branch on the MODUNGEON game type, which either hands off
 * to Mo-specific calls or skips work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LeaderAction : ObjectActionManager
{
    void SetHealSkill()
	{
		// Mo에 대한 예외처리 추가
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			// In the Mo dungeon the heal is handed to OrderMoHealSkill and none of the local
			// cooldown, animation or heal steps below run.
			OrderMoHealSkill();
			return;
		}

		IsAttackSpeedUp = false;

		CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);

		pLeaderData.IsSkillCoolTime = true;
		// The cooldown timer is reset to 0 here, before the sagacity passive below, so a passive
		// roll can overwrite it in the same cast.
		pLeaderData.SkillCoolStartTime = 0;

		SkillStartTime = 0;
		bSkillMode = true;
		
		if( !pLeaderData.IsAwakenPrimary2SkillCoolTime )
		{
			// The super-awaken battle point is only added while the awaken skill is not already on
			// its own cooldown.
			UpdateSuperAwakenSkillBattlePoint();
		}

		ClearFatalBlow();

		CheckPrimaryPlayPassiveSkill();

		int nTemp;
		if( IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out nTemp) )
		{
			// Range with ints excludes the upper bound, so this rolls 1 to 100 and a SkillChance
			// of 30 succeeds on 30 of the 100 values.
			int random = UnityEngine.Random.Range(1, 101);
			if( random <= pLeaderData.PassiveSkillList[nTemp].SkillChance )
			{
				Debug.Log("총명");

				if( pLeaderData.PassiveSkillList[nTemp].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
				{
					// The cooldown timer starts part-way instead of at 0: with skillcool 20 and
					// ReductionrRte 25 it starts at 20 * 0.25 = 5.
					float fTemp = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[nTemp].ReductionrRte / 100f);
					pLeaderData.SkillCoolStartTime = fTemp;
					
					GameObject Effect_Go = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
				}
			}
		}

        SetAnimation(SKILL_DATA[0], true);				//Idle 로 해야되는데 이펙트 처리위해서. 
        // The heal amount passed is the leader's full maxHp, with the leader as both caster and
        // target.
        SetHealData(pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY1);
		SetBuffData(pLeaderData);

		pBattleManager.SetTotalCoolTime();
		resetNavMesh();
		SetDashObject(false);
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		TestBossRaidSkillNumber = 0;
	}

	void SetAwakenPrimary2HealSkill()
	{
		// Mo에 대한 예외처리 추가
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			// The awaken heal uses its own cooldown flags, AwakenPrimary2SkillCoolTime and
			// AwakenPrimary2SkillCoolStartTime, not the primary skill's cooldown, and plays the
			// second skill animation.
			OrderMoHealSkillPrimary2();
			return;
		}

		IsAttackSpeedUp = false;

		CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);
		
		pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
		pLeaderData.AwakenPrimary2SkillCoolStartTime = 0;
		
		SkillStartTime = 0;
		bSkillMode = true;

		SetAnimation(SKILL_DATA[1], true);				//Idle 로 해야되는데 이펙트 처리위해서. 
		SetHealData(pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY2);
		SetBuffData(pLeaderData);

		pBattleManager.SetTotalCoolTime();
		resetNavMesh();
		SetDashObject(false);
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;
		
		TestBossRaidSkillNumber = 0;
	}
	
	public void GameEvent_Idle()
	{
		resetNavMesh();
		SetAnimation(BATTLE_IDLE_DATA, false);
		Event_MoveMode = false;
	}

	public void GameEvent_Move()
	{
		SetAnimation(RUN_DATA, false);
		Event_MoveMode = true;
		// Event_TargetPos must have been set through GameEvent_TargetPos first; this line reads
		// its position without a null check.
		pNavMesh.SetDestination(Event_TargetPos.position);
	}

	public void GameEvent_TargetPos(Transform goTarget)
	{
		Event_TargetPos = goTarget;
	}

	public void GameEvent_Rotate(float dir)
	{
		CurrentTransform.rotation = Quaternion.Euler(0, dir, 0);
	}

	public void GameEvent_SkipMove()
	{
		SetAnimation(BATTLE_IDLE_DATA, false);
		Event_MoveMode = false;
		
		resetNavMesh();
		bSkillMode = false;

		// Unlike GameEvent_Move, a missing target is tolerated here: the leader just stops and
		// stays where it is.
		if (Event_TargetPos != null)
		{
			CurrentTransform.position = Event_TargetPos.position;
		}
	}
	
	public void ResetTouchMove()
	{
		IsTouchAttackMode = false;
		IsTouchMoveMode = false;
		IsTouchPressStart = false;
		UI_Touch_Effect_Object.SetActive(false);
		
		StopAttack();
	}
	void ResetSkillMode()
	{
		if(bSkillMode)
		{
			// Think time is only reset when a skill was actually running, so calling this
			// repeatedly outside a skill does not delay the AI.
			AI_Module.SetThinkTime();
		} 

		bSkillMode = false;
	}

	void ResetPenetrateType()
	{
		if(!bPenetrateType)
		{
			return;
		}

		bPenetrateType = false;
		
		// The layer is restored only if it is still NotCharacter_Layer, so a layer changed to
		// something else meanwhile is left alone.
		if(gameObject.layer == LayerMask.NameToLayer("NotCharacter_Layer"))
		{
			gameObject.layer = LayerMask.NameToLayer("Character_Layer");
		}
	}
	
	void IllusionEffect()
	{
	}
	
	public void SetTestMode()
	{
		IsTestMode = true;
	}

	public float GetAttackTargetDistance()
	{
		float attackDistance = 0.0f;

		// The Mo dungeon uses fixed constants chosen by melee or ranged attack type and by Mo
		// auto-move mode; other modes use per-object distances.
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			if( ManagerCS.instance.IsMO_AutoMoveMode )
			{
				if( pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee )
				{
					attackDistance = ServerCommon.GameConstraints.BossRaid_Attack_Melee_Distance_Auto;
				}
				else
				{
					attackDistance = ServerCommon.GameConstraints.BossRaid_Attack_Range_Distance_Auto;
				}

				return attackDistance;
			}
			else
			{
				if( pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee )
				{
					attackDistance = ServerCommon.GameConstraints.BossRaid_Attack_Melee_Distance;
				}
				else
				{
					attackDistance = ServerCommon.GameConstraints.BossRaid_Attack_Range_Distance;
				}

				return attackDistance;
			}
		}
		else if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			if( ManagerCS.instance.IsAutoMoveMode )
			{
				// In auto-move mode the distance is read from a MonsterAction component on this
				// same game object rather than from this class's field.
				attackDistance = gameObject.GetComponent<MonsterAction>().AttackTargetDistance;
			}
			else
			{
				attackDistance = AttackTargetDistance;
			}
		}
		
		return attackDistance;
	}

	public float GetSkillTargetDistance()
	{
		float skillDistance = 0.0f;

		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			if( ManagerCS.instance.IsMO_AutoMoveMode )
			{
				// Inside Mo auto-move, auto-skill mode picks the _Auto constants; manual skill
				// mode and non-auto mode both fall back to the plain constants.
				if( ManagerCS.instance.IsMO_AutoSkillMode )
				{
					// Missing leader data yields a distance of 0 instead of throwing.
					if (pLeaderData == null || pLeaderData.Datas == null)
						return 0;

					if( pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee )
					{
						skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Melee_Distance_Auto;
					}
					else
					{
						skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Range_Distance_Auto;
					}

					return skillDistance;
				}
				else
				{
					if (pLeaderData == null || pLeaderData.Datas == null)
						return 0;

					if( pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee )
					{
						skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Melee_Distance;
					}
					else
					{
						skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Range_Distance;
					}

					return skillDistance;
				}
			}
			else
			{
				if (pLeaderData == null || pLeaderData.Datas == null)
					return 0;

				if( pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee )
				{
					skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Melee_Distance;
				}
				else
				{
					skillDistance = ServerCommon.GameConstraints.BossRaid_Skill_Range_Distance;
				}

				return skillDistance;
			}
		}
		else if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			if( ManagerCS.instance.IsAutoMoveMode )
			{
				// AutoSkillTargetDistance is used only when auto move and auto skill are both on;
				// every other combination uses SkillTargetDistance.
				if( ManagerCS.instance.IsAutoSkillMode )
				{
					skillDistance = AutoSkillTargetDistance;
				}
				else
				{
					skillDistance = SkillTargetDistance;
				}
			}
			else
			{
				skillDistance = SkillTargetDistance;
			}
		}

		return skillDistance;
	}

	void SetCameraZoom()
	{
		// The preference defaults to "True", so zoom runs when the player has never saved the
		// setting.
		if(PlayerPrefs.GetString("GameCameraAction", "True").Equals("True"))
		{
			pBattleManager.pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4.0f, 0.5f, 0.5f, 0.05f); 
		}
	}
	
	//-----------------------------------------------
	// 보스가 등장 하거나 다른 구석에 있어서 시야에서 사라졌을때
	// 그곳을 표시 해줌..
	//-----------------------------------------------
	void SetArrowNavigatorObject()
	{
		// Creates one hidden arrow; UpdateArrowNavigatorObject later positions and shows it.
		GameObject Load_Navigator = ManagerCS.instance.LoadInGameResource("Prefab/Etc/e_arrow_navigator") as GameObject;
		ArrowNavigatorObject = Instantiate(Load_Navigator) as GameObject;
		ArrowNavigatorObject.SetActive(false);
	}

	void UpdateArrowNavigatorObject()
	{
		if(ArrowNavigatorObject == null)
		{
			return;
		}
		
		// While the hero's model is hidden the arrow is hidden too and no other check runs.
		if(!AnimationObject.activeInHierarchy)
		{
			if(ArrowNavigatorObject.activeInHierarchy)
			{
				ArrowNavigatorObject.SetActive(false);
			}
			return;
		}

		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			// In the Mo dungeon the arrow is left in whatever state it already has.
			return;
		}

		// 만약에 맵안에 있는 모든 적들이 없어지면..
		if(ManagerCS.instance.EnemyList.Count == 0)
		{
			Vector3 ExitPosition = AI_Module.Get_ExitPosition();
			
			// During the basic-play tutorial the arrow points at the storyboard target instead of
			// the exit, and only while the storyboard position is "control".
			if( TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay )
			{
				if(StoryBoard.instance.target != null)
				{
					if(StoryBoard.instance.CurrentPosition() == "control")
					{
						ExitPosition = StoryBoard.instance.target.transform.position;

						ArrowNavigatorObject.transform.position = CurrentTransform.position;
						ArrowNavigatorObject.transform.LookAt(ExitPosition);
						
						if(ArrowNavigatorObject.activeSelf == false)
						{
							ArrowNavigatorObject.SetActive(true);
						}
					}
					else if(ArrowNavigatorObject.activeSelf == true)
					{
						ArrowNavigatorObject.SetActive(false);
					}
				}
				
				return;
			}

			float distance = Vector3.Distance(ExitPosition,CurrentTransform.position);

			// 트위스트던전은 무한사용이기 때문에 네비게이션 의미가 없음. twistdungeon
			if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && ManagerCS.instance.EnemyList.Count == 0 )
			{
				ArrowNavigatorObject.SetActive(false);
				return;
			}

			// The arrow appears only beyond 4 units from the exit, e.g. at distance 6 it shows and
			// at 3 it hides.
			if(distance > 4.0f)
			{
				if(!ArrowNavigatorObject.activeInHierarchy)
				{
					ArrowNavigatorObject.SetActive(true);
				}
				ArrowNavigatorObject.transform.position = CurrentTransform.position;
				ArrowNavigatorObject.transform.LookAt(ExitPosition);
			}else
			{
				if(ArrowNavigatorObject.activeInHierarchy)
				{
					ArrowNavigatorObject.SetActive(false);
				}
			}
		}else
		{
			if(ArrowNavigatorObject.activeInHierarchy)
			{
				ArrowNavigatorObject.SetActive(false);
			}
		}
	}

	public bool GetLobbyMode()
	{
		return IsLobbyMode;
	}

	void SetTroubleMotion()
	{
		bSkillMode = false;
		bAttackMode = false;
		IsAttackSpeedUp = false;
		
		// Freeze and stone take priority over stun or horror, which take priority over confusion;
		// with none of these set only the mode flags are cleared.
		if(IsFreezeMode || IsStoneMode)
		{
			AnimationObject.animation.Stop();
			CurrentAnimationData = BATTLE_IDLE_DATA; // stun 상태일때도 restart 하는 멍청이 코드 수정
			resetNavMesh();
			
		}else if(IsStunMode || IsHorrorMode)
		{
			SetAnimation(STUN_DATA, false);
			resetNavMesh();
			
		}
		else if(IsConfusionMode)
		{
			SetAnimation(BATTLE_IDLE_DATA, false);
			resetNavMesh();
			
		}
	}

	public void SetLifeStealEffect(GameObject _target, int _absorbValue)
	{
		if(_target == null)
		{
			return;
		}

		try
		{	
			MonsterAction tempMonsterAction = _target.GetComponent<MonsterAction>();
			CombatUnitAbilities_InGame TargetData = tempMonsterAction.Datas;

			// A target at 0 HP or below is not revived by this effect.
			if((int)tempMonsterAction.MonsterHP <= 0)
			{
				return;
			}
			
			// The absorbed amount is raised by the target's addHealingRate percent, e.g. 50 with a
			// rate of 20 becomes 50 + 50 * 20 / 100 = 60.
			_absorbValue += _absorbValue * TargetData.addHealingRate / 100;
			tempMonsterAction.SetLifeStealCount_Billboard(_absorbValue);

			// The target's HP is capped at its maxHp: with 950 of 1000 HP and 60 absorbed it
			// becomes 1000, not 1010.
			if((int)(tempMonsterAction.MonsterHP + _absorbValue) > (int)TargetData.maxHp)
			{
				tempMonsterAction.MonsterHP = ((int)TargetData.maxHp);
			}else
			{
				tempMonsterAction.MonsterHP += (Int32)_absorbValue;
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			Debug.Log("Exception SetLifeStealEffect");
		}
	}

	void UpdateElectricArmorMode()
	{
		if(!IsElectricArmorMode)
		{
			return;
		}

		if(pBattleManager.IsGameEndState())
		{
			return;
		}

		if(bSuperHeroMode)
		{
			return;
		}

		// The timer accumulates frame time and resets to 0 when it passes the crit time, so any
		// overshoot in that frame is dropped.
		ElectricArmorTimer += Time.deltaTime;

		if(ElectricArmorTimer > GetElectricArmorCritTime())
		{
			ElectricArmorTimer = 0;
			
			List<GameObject> list = new List<GameObject>();
			List<GameObject> enum_list = new List<GameObject>();
			
			GameObject relation_go = ManagerCS.instance.LeaderObject;

			if(ManagerCS.instance.EnemyList.Count > 0)
			{
				for(int i=0; i<ManagerCS.instance.EnemyList.Count; i++)
				{
					if(ManagerCS.instance.EnemyList[i] == null)
					{
						continue;
					}

					list.Add(ManagerCS.instance.EnemyList[i]);
				}
			}

			// The goblin is added as a candidate besides the regular enemies when one has been
			// created.
			if( ManagerCS.instance.IsCreateGoblin && (pBattleManager.GoblinObject != null) )
			{
				list.Add(pBattleManager.GoblinObject);
			}

			if(list.Count > 0)
			{
				// A Fisher-Yates shuffle: each slot swaps with a random slot at or after it, so
				// the chain's order differs on each trigger.
				for(int i=0; i<list.Count; i++)
				{
					GameObject temp = list[i];
					int rand = UnityEngine.Random.Range(i, list.Count);
				
					list[i] = list[rand];
					list[rand] = temp;
				}
			}
			else
			{
				return;
			}

			MonsterAction       m_action	= null;
			GoblinAction        g_action	= null;
			NavMeshAgent	    nv_agent	= null;

			for(int i=0; i<list.Count; i++)
			{
				if(list[i] == null)
				{
					continue;
				}

				// enum_list holds the already chained targets, so an object listed twice is struck
				// only once.
				if(enum_list.Contains(list[i]))
				{
					continue;
				}

				m_action    = list[i].GetComponent<MonsterAction>();
				g_action    = list[i].GetComponent<GoblinAction>();
				
				// Objects with neither a MonsterAction nor a GoblinAction cannot take electric
				// damage and are skipped.
				if( (m_action == null) && (g_action == null) )
					continue;
				
				if(m_action != null)
				{
					if((int)m_action.MonsterHP <= 0)
					{
						continue;
					}

					if(m_action.GetShadowMode())
					{
						continue;
					}
					
					if(m_action.GetReservationReady())
					{
						continue;
					}	
				}
				else if(g_action != null)
				{
					int nTemp = g_action.GoblinHP;
					if(nTemp <= 0)
						continue;
				}

				nv_agent = list[i].GetComponent<NavMeshAgent>();

				// A target needs an enabled NavMeshAgent because its height is read later to place
				// the effect.
				if(nv_agent == null)
					continue;
				
				if(!nv_agent.enabled)
					continue;
					
				float distance = Vector3.Distance(relation_go.transform.position, list[i].transform.position);

				// Each range check is measured from the last target chained, starting at the
				// leader, so the chain can reach enemies far from the leader through nearer ones.
				if(distance <= GetElectricArmorDistance())
				{
					enum_list.Add(list[i]);
					relation_go = list[i];
				}

			}
			
			if(enum_list.Count == 0)
			{
				return;
			}
			
			// The number of struck targets is the smaller of the chain length and the effect
			// maximum, e.g. 5 chained with a max of 3 strikes the first 3.
			int nCreateMaxCount = GetElectricArmorEffectMax();
			if(enum_list.Count < GetElectricArmorEffectMax())
			{
				nCreateMaxCount = enum_list.Count;
			}
			
			GameObject loadEffect      = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Electric_armor_monster_e" ) as GameObject;
			GameObject loadEffect_Link = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Electric_armor_monster" ) as GameObject;

			Transform beforeParent = ManagerCS.instance.LeaderObject.transform;

			for(int i=0; i<nCreateMaxCount; i++)
			{
				GameObject effObject = Instantiate(loadEffect, enum_list[i].transform.position, enum_list[i].transform.rotation) as GameObject;
				effObject.transform.parent = enum_list[i].transform;
				

				// 이펙트 뿌리는 위치보정이안되어 수정
				Vector3 beforeVector     = beforeParent.position + Vector3.up * ((beforeParent.GetComponent<NavMeshAgent>().height * beforeParent.localScale.x) - 1.3f);
				Vector3 currentEnemyVector = enum_list[i].transform.position + Vector3.up * ((enum_list[i].GetComponent<NavMeshAgent>().height * enum_list[i].transform.localScale.x) - 1.3f);

				float fDistance = Vector3.Distance(beforeVector, currentEnemyVector);

				// 캐릭터 중심 Link
				GameObject effObjCenter = Instantiate(loadEffect_Link, beforeVector, beforeParent.rotation) as GameObject;
				effObjCenter.transform.parent = beforeParent;
				// The link particle is stretched by 0.35 per unit of distance, negative so it
				// reaches toward the target: 10 units gives a lengthScale of -3.5.
				effObjCenter.GetComponent<ParticleSystemRenderer>().lengthScale = -(fDistance * 0.35f);
				effObjCenter.transform.LookAt(currentEnemyVector);

	    		// Damage is a percent of attack power, e.g. atkPW 200 at 30 percent gives 60,
	    		// truncated to int when passed on.
	    		float fPercentDamage = ((int)pLeaderData.Datas.atkPW) * GetElectricArmorDamagePercent() / 100f;

				// 데미지 발생..
				if(enum_list[i].GetComponent<MonsterAction>() == null)
				{
					// Goblin HP is passed by ref, so SetElectricDamageCount changes GoblinHP
					// directly.
					enum_list[i].GetComponent<GoblinAction>().SetElectricDamageCount(ref enum_list[i].GetComponent<GoblinAction>().GoblinHP, pLeaderData);
				}
				else
				{
					enum_list[i].GetComponent<MonsterAction>().SetElectricDamageCount(
						enum_list[i].GetComponent<MonsterAction>(), 
						pLeaderData, 
						(int)fPercentDamage, 
						PlayCombatData, 
						CurrentTransform);
				}

				EffectAction        EffectScript1 = effObject.GetComponent<EffectAction>();
				EffectAction        EffectScript2 = effObjCenter.GetComponent<EffectAction>();

				// 종료시간 세팅.
				EffectScript1.setEffectAction(EffectScript1.ParticleDestroyTime, true);
				EffectScript2.setEffectAction(EffectScript2.ParticleDestroyTime, true);
				
				// 다음 이펙트가 붙을 부모 오브젝트 정보
				beforeParent = enum_list[i].transform;
			}		
		}
	}

	void AreaEffectUpdate()
	{
		// While an area effect is active no other area passive is checked.
		if(bAreaActive)
		{
			return;
		}

		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			// IsOnceActive makes each burning-area or thunder-fury passive fire at most once.
			if(pLeaderData.PassiveSkillList[i].IsOnceActive)
			{
				continue;
			}

			if(pLeaderData.PassiveSkillList[i].IsPassiveActive)
			{
				continue;
			}

			if( pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE ||
			    pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE )
			{
				// A dead leader cannot trigger the effect, except in the Mo dungeon where this
				// check is skipped.
				if( (Int32)pLeaderData.CurrentHP <= 0 && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
				{
					return;
				}

				if(pBattleManager.IsGameEndState())
				{
					return;
				}

				if(bSuperHeroMode)
				{
					return;
				}

				// The passive fires once HP falls to StandardHp percent of max or below, e.g.
				// maxHp 1000 with StandardHp 30 fires at 300 HP or less.
				if((Int32)pLeaderData.CurrentHP > ((int)pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[i].StandardHp/100f)))
				{
					continue;
				}
				
				pLeaderData.PassiveSkillList[i].IsPassiveActive = true;
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
				SetAreaEffectActive(pLeaderData.PassiveSkillList[i].PassiveType);
			}

		}
	}

	void UpdateDivineShieldGauge()
	{
		if(!bDivineShield)
		{
			return;
		}
		
		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE)
			{
				if(!pLeaderData.PassiveSkillList[i].IsPassiveActive)
				{
					return;
				}

				// 신성의 방패 보너스 쉴드로 넘어갔을때...
				if(pLeaderData.PassiveSkillList[i].fShieldHP <= 0)
				{
					pLeaderData.CurrentHP += Mathf.FloorToInt(pLeaderData.PassiveSkillList[i].fShieldHP);

					// Setting the start time to SkillTime sets the passive's timer to its full
					// duration.
					pLeaderData.PassiveSkillList[i].PassiveStartTime = pLeaderData.PassiveSkillList[i].SkillTime;
					bDivineShield = false;
					return;
				}

				int nMaxHP = (int)pLeaderData.Datas.maxHp;

				// The shield gauge sits on top of the HP gauge: 0.6 HP plus a 200 shield on 1000
				// max gives 0.8.
				fDivineShieldCalc = HP_Gauge.value + (pLeaderData.PassiveSkillList[i].fShieldHP / (int)pLeaderData.Datas.maxHp);

				// 체력이 가득찬 상태에서 방어막 게이지를 출력한다면 체력게이지를 벗어날 수 있기에..
				if(fDivineShieldCalc > 1.0f)
				{
					bDivineShieldOver = true;
					// Past 1.0 both parts are rescaled to fit: 900 HP plus a 300 shield on 1000
					// max gives 1.2, so 900/1200 + 300/1200 = 1.0.
					float fHpCalc = ((int)pLeaderData.CurrentHP) / ((int)pLeaderData.Datas.maxHp * fDivineShieldCalc);
					float fShieldCalc = pLeaderData.PassiveSkillList[i].fShieldHP / ((int)pLeaderData.Datas.maxHp * fDivineShieldCalc);

					Shield_Gauge.value = fHpCalc + fShieldCalc;
				}
				else
				{
					bDivineShieldOver = false;
					Shield_Gauge.value = fDivineShieldCalc; 
				}
			}
		}		
	}

	void UpdateReservationHpGauge()
	{
		if(!GetReservationActive())
		{
			return;
		}

		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
			{
				// If any reservation passive is inactive the gauge is not updated this frame.
				if(!pLeaderData.PassiveSkillList[i].IsPassiveActive)
				{
					return;
				}
			}
		}

		// The gauge is the reserved HP as a fraction of max HP, e.g. 250 reserved of 1000 shows
		// 0.25.
		Reservation_HPGauge.value = ManagerCS.instance.fReservation_Hp / (int)pLeaderData.Datas.maxHp;
	}

	public void TutorialSetLeader(Vector3 targetpos, Vector3 lookpos)
	{
		//2014.07.28 튜토리얼 카메라연출에서 과거 위치에 영웅을 그리지 않도록 좌표 재정의 로직 추가
		transform.position = targetpos;

		transform.LookAt(lookpos);
	}
	
	public void ActiveBillboard(bool _active)
	{
		UI_BillboardObject.SetActive(_active);
	}

	public void TutorialResetBuffData()
	{
		ResetBuffData();
		ResetTroubleData();
	}

	public void SetDashObject(bool _IsView)
	{
		// 질풍노도는 파티클을 작동시키지 않는다..
		int nTemp;
		// With the A6 passive, dash particles stay off while its third-skill effect is showing,
		// even when _IsView is true.
		if( IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out nTemp) )
		{
			for(int i=0; i<skillThirdList.Count; i++)
			{
				if(skillThirdList[i] != null)
				{
					if( (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE) && 
						skillThirdList[i].GetParent6().IsShowEffect() )
					{
						_IsView = false;
					}
				}
			}
		}
		
		for(int i=0; i<DashParticles.Count; i++)
		{
			DashParticles[i].enableEmission = _IsView;
		}
	}

	//-----------------------------------------------
	// 보스인지 중간보스인지 몬스터인지, 진화 몬스터 인지에 따라 크기를 조절해준다..
	//-----------------------------------------------
	public void SetScaleTestVersion(TEST_MONSTERTYPE _TestMonsterType)
	{
		float fscaler = 0;
		
		switch(_TestMonsterType)
		{
		case TEST_MONSTERTYPE.BOSS:
			fscaler = 2.0f;
			break;
			
		case TEST_MONSTERTYPE.MIDDLE_BOSS:
			fscaler = 1.5f;
			break;
			
		case TEST_MONSTERTYPE.NORMAL:
			fscaler = 1.0f;
			break;
			
		default:
			fscaler = 1.0f;
			break;
		}
		
		// The factor multiplies the current scale, so repeated calls compound: two BOSS calls give
		// 4 times the starting size.
		CurrentTransform.localScale *= fscaler;
		SetSize(CurrentTransform.localScale.x);
	}

	void SetHitEffect(MonsterAction _attackAction)
	{
		bool bIsDestroySoul = false;
		bool bIsPetAwakenWeaponChangeling = false;

		// With no attacker both special hit variants are off and the normal hit resource is used.
		if(_attackAction != null)
		{
			bIsDestroySoul = IsPetAwakenDestroySoul;
			bIsPetAwakenWeaponChangeling = _attackAction.GetIsPetAwakenWeaponChangeling();
		}

		GameObject load_Hit_Res = pBattleManager.NormalDamageResource;

		if(bIsDestroySoul)
		{
			GameObject Destroy_Soul_Go = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DestroySoul_Hit), EFFECT_ROOT_TYPE.GROUND_TYPE);
			// The destroy-soul effect is added on top of the normal hit effect and turned by a
			// random integer angle from -90 to 89 degrees.
			Destroy_Soul_Go.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-90, 90));
		}
		else if(bIsPetAwakenWeaponChangeling)
		{
			load_Hit_Res = pBattleManager.NormalDamagePetAwakenWeaponChangelingResource;
		}

		if(load_Hit_Res != null)
		{
			// The hit effect is placed at half the nav agent's height and parented to the leader
			// so it follows movement.
			Vector3 position = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + pNavMesh.height/2, CurrentTransform.position.z);
			GameObject Hit_Go = Instantiate(load_Hit_Res, position, Quaternion.identity) as GameObject;
			Hit_Go.transform.parent = CurrentTransform;
		}
		else
		{
			Debug.Log("Warrior HITed Effect resource null!!");
		}

		ManagerCS.instance.SetAttackedCount();
		SetRedScreen();
	}

	void SetHitSound()
	{// 히트 시 사운드 :: 클라이언트 서버 테이블 동기화 문서 / << 남성/여성 >> 기타 참조
		if(TableManagerCS.instance.HeroTable != null)
		{
			// 성별 정보 가져오기
			string strGender = TableManagerCS.instance.HeroTable.GetSexual(pLeaderData.Index);
			if(strGender != null)
			{
				// 종족별 남/녀 시작 값 가져옴
				int soundID = 0;
				// Enum.Parse throws if the table's race string matches no RaceType value; races
				// not listed leave soundID at 0 and nothing plays.
				switch((ServerCommon.RaceType)Enum.Parse(typeof(ServerCommon.RaceType), TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).race))
				{
				case ServerCommon.RaceType.human:
					// Range's upper bound is exclusive, so each gender and race draws from a
					// contiguous block of IDs; human and ancient share the same blocks.
					if(strGender.Equals("M"))
						soundID = UnityEngine.Random.Range(3217, 3222);
					else
						soundID = UnityEngine.Random.Range(3243, 3248);
					break;
				case ServerCommon.RaceType.devil:
					if(strGender.Equals("M"))
						soundID = UnityEngine.Random.Range(3212, 3217);
					else
						soundID = UnityEngine.Random.Range(3240, 3243);
					break;
				case ServerCommon.RaceType.furry:
					if(strGender.Equals("M"))
						soundID = UnityEngine.Random.Range(3209, 3212);
					else
						soundID = UnityEngine.Random.Range(3237, 3240);
					break;
				case ServerCommon.RaceType.spirit:
					if(strGender.Equals("M"))
						soundID = UnityEngine.Random.Range(3222, 3225);
					else
						soundID = UnityEngine.Random.Range(3248, 3251);
					break;
				case ServerCommon.RaceType.ancient:
					if(strGender.Equals("M"))
						soundID = UnityEngine.Random.Range(3217, 3222);
					else
						soundID = UnityEngine.Random.Range(3243, 3248);
					break;
				}
				// 출력 ID 가젼 옴. << 사운드 플레이 >>
				if(soundID > 0)
				{
					// A sound plays on 35 of the 100 possible rolls, so about a third of hits are
					// voiced.
					int random = UnityEngine.Random.Range(0, 100);
					if(random < 35)
						SoundPlay.instance.Play(soundID, SOUND_TYPE.EFFECT_TYPE, 0.0f);
				}
			}
		}
	}

	// 아이템 만들가 AI 외부 호출위해 ..
	public AI_Leader GetAiModule()
	{
		if(AI_Module == null)
		{
			Debug.LogWarning("---- AI_Module Null ----");
		}
		return AI_Module;
	}
	
	public int GetTroubleMonsterID()
	{
		return TroubleMonsterID;
	}

	public bool GetSilenceMode()
	{
		return IsSilenceMode;
	}

	public void SetHeroSuperAwakenSkill_btn()
	{
		// During the basic-play tutorial the super-awaken button does nothing until the storyboard
		// reaches index 17.
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay &&
		   StoryBoard.instance.storyIdx < 17 )
		{
			return;
		}

		if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			bPressSkill = StartLeaderPrimary2Skill(true);
		}
		else
		{
			bPressSkill = StartMOLeaderPrimary2Skill(true);
		}
	}

	void PressSkillInit()
	{
		// Queues the awaken skill; LeaderActiveSkillCheck later reads eSkillKind and casts it.
		eSkillKind = SKILL_KIND.PRIMARY2;

		SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0);

		bAttackMode = false;
		CurrentAttackNumber = 0;
		
		// 슈퍼각성기 게이지 초기화
		pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
		
		// 슈퍼각성기 준비완료 이펙트 & 버튼 비활성
		pBattleManager.DeActiveAwakenPrimary2SkillBtnEff(0);

		// 오토플레이 모드면 RegulateUnitAwakenSkillCT_GoblinBT()함수 or RegulateUnitAwakenSkillCT() 에서
		// CT가 돌았을때 각성스킬버튼 필 처리하지만, RegulateUnitAwakenSkillCT_GoblinBT() 함수나 RegulateUnitAwakenSkillCT() 함수에서
		// CT를 true로 해주지 않고 있기 때문에 오토인 경우에도 이곳에서 필 처리를 해줘야함.
		if( !pBattleManager.IsAutoMode() )
		{
			pBattleManager.ResetPrimarySkill2FillAmount(0);
			
			// When no awaken skill can be used and a swap button exists, the swap is pressed and
			// the button hidden, except in test mode.
			if( !pBattleManager.EvenOneAwakenSkillPossible() && pBattleManager.AwakenSkillSwapBtnObj != null && !IsTestMode )
			{
				//각성스킬스왑버튼 없으면 자동으로 펫각성기 누름
				pBattleManager.AwakenSkillSwapBtn();
				pBattleManager.AwakenSkillSwapBtnObj.SetActive(false);
			}
		}
	}

	void LeaderActiveSkillCheck()
	{
		// 각성기
		if(eSkillKind == SKILL_KIND.PRIMARY2)
		{
			// Whether the awaken skill heals or attacks depends on the skill type of
			// PrimarySkillData2.
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
			
			if(IsHeal)
			{
				SetAwakenPrimary2HealSkill();
			}
			else
			{
				SetAwakenPrimary2AttackSkill();
			}
			
			// The pending kind is cleared after dispatch, so each queued skill is cast only once.
			eSkillKind = SKILL_KIND.NONE;
		}
		// 일반 기본기
		else if(eSkillKind == SKILL_KIND.PRIMARY1)
		{
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
			
			if(IsHeal)
			{
				SetHealSkill();
			}
			else
			{
				SetAttackSkill();
			}
			
			eSkillKind = SKILL_KIND.NONE;
		}
	}

	void LeaderMOActiveSkillCheck()
	{
		// 각성기
		if(eSkillKind == SKILL_KIND.PRIMARY2)
		{
			// Same dispatch as LeaderActiveSkillCheck; the Mo difference lies in the heal and
			// attack methods, which check the game type themselves.
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
			
			if(IsHeal)
			{
				SetAwakenPrimary2HealSkill();
			}
			else
			{
				SetAwakenPrimary2AttackSkill();
			}
			
			eSkillKind = SKILL_KIND.NONE;
		}
		// 일반 기본기
		else if(eSkillKind == SKILL_KIND.PRIMARY1)
		{
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
			
			if(IsHeal)
			{
				SetHealSkill();
			}
			else
			{
				SetAttackSkill();
			}
			
			eSkillKind = SKILL_KIND.NONE;
		}
	}

	public void SetStop()
	{
		IsActionStart = false;
		SetBattleIdleAnimation();
		resetNavMesh();
		// Zeroing the agent speed after resetNavMesh keeps the leader from moving again until a
		// caller restores the speed.
		pNavMesh.speed = 0;
		StopAttack();
		
		// ResetTouchMove calls StopAttack again and hides the touch marker, so touch input cannot
		// restart movement after the stop.
		ResetTouchMove();
		bHitMode = false;
		bAttackMode = false;
		bSkillMode = false;
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;
	}
}
