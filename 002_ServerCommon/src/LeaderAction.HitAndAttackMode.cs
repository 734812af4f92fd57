/*
 * Resolves hits on the leader and drives its basic attack combo and facing. setHit drops hits that
 * must not land, then builds a flat bonus from race and status, and runs the petrify counter, a
 * dodge roll or an awakening-skill block. It passes the damage through several reduction steps and
 * takes it from a divine shield or HP, then updates counter-attack targeting, trouble state and
 * knockback. SetAttackMode and SetMOAttackMode step CurrentAttackNumber through ATTACK_DATA,
 * sharing bAttackMode, IsAttackSpeedUp and the AI module's target. The direction helpers turn
 * CurrentTransform from joystick, nav-mesh or AI-target input and reset AnimationObject's local
 * rotation so the model follows the root.
 */
using UnityEngine;
using System;
using ServerCommon;
using Tutorials = ServerCommon.Tutorials;

public partial class LeaderAction : ObjectActionManager
{
	public void setHit(AttackData _AD, Transform _AttackTransform, CombatData _AttackCombatData)
	{
		// Each guard below drops the hit with no side effect at all: no damage, no effect, no
		// targeting change. They cover the game type, an unstarted action, death, super-hero mode,
		// invincibility, eye-catching, hiding, invincible animations, a pending reservation, game
		// end and zero HP.
		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			return;
		}
		
		if(IsActionStart == false) {
			return;
		}
		
		if(IsHeroDeath == true) {
			return;
		}
		
		if(bSuperHeroMode == true) {
			return;
		}
		
		if(IsInvensible == true) {
			return;
		}
		
		if(bEyeCatchingActive == true) {
			return;
		}
		
		if(IsHide == true) {
			return;
		}
		
		if(IsActionInvensibleType(CurrentAnimationData) == true) {
			return;
		}
		
		if(GetReservationReady() == true) {
			return;
		}
		
		if(pBattleManager.IsGameEndState() == true) {
			return;
		}
		
		if(pLeaderData.CurrentHP <= 0) {
			return;
		}

		// A landed or evaded hit both take the leader out of idle and restart the battle idle
		// timer.
		bIdleMode = false;
		BattleIdleStartTime = Time.time;

		int _PassiveSkillIndex;
		// Every A6 awakening entry is told about the hit before any roll, so it counts even when
		// the attack is later evaded or absorbed.
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out _PassiveSkillIndex) == true) {
			for(int i = 0 ; i < skillThirdList.Count ; i++) {
				if(skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE) {
					SkillThird6 _AwakeningSkill6_Action = skillThirdList[i].GetParent6();
					_AwakeningSkill6_Action.Hited();
				}
			}
		}



		SetDashObject(false);

		bool bJudgeEnArmor = false;
		// The integer Random.Range excludes its maximum, so the roll is 0 to 99; an ignoreEnArmor
		// of 30 passes on 30 of the 100 values.
		if(UnityEngine.Random.Range(0,100) < _AttackCombatData.ignoreEnArmor) {
			bJudgeEnArmor = true;
		}
		
		bool bCritical = false;
		// Crit chance is criC plus criCB times g2 scaled by 0.0001; with criC 10, criCB 50 and g2
		// 200 that is 10 + 1 = 11 percent.
		if(UnityEngine.Random.Range(0.0f,100.0f) < (_AttackCombatData.criC + (_AttackCombatData.criCB * _AttackCombatData.g2 * 0.0001f))) {
			bCritical = true;
		}

		int _NormalDamageNumber = 0;
		int _FinalAddDamage = 0;
		
		// Null when the attacker carries no MonsterAction; the life-steal and see-weakness steps
		// below are then skipped.
		MonsterAction _MonsterAction = _AttackTransform.GetComponent<MonsterAction>();

		// Race bonuses are percentages of the attacker's atkPW: addDmgToHumanHero 20 against atkPW
		// 500 adds 100. Only the leader's own race gets a bonus.
		if(LeaderRace == RaceType.human) {
			_FinalAddDamage += (int)(_AttackCombatData.addDmgToHumanHero * _AttackCombatData.atkPW * 0.01f);
		}else if(LeaderRace == RaceType.furry) {
			_FinalAddDamage += (int)(_AttackCombatData.addDmgToFurryHero * _AttackCombatData.atkPW * 0.01f);
		}else if(LeaderRace == RaceType.devil) {
			_FinalAddDamage += (int)(_AttackCombatData.addDmgToDevilHero * _AttackCombatData.atkPW * 0.01f);
		}else if(LeaderRace == RaceType.spirit) {
			_FinalAddDamage += (int)(_AttackCombatData.addDmgToSpiritHero * _AttackCombatData.atkPW * 0.01f);
		}
		
		if(IsCurseAddDamageMode == true) {
			_FinalAddDamage += (int)(GetCurseAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
		}
		// Freeze, stun and confusion add a bonus only in their pet-awaken variants; the plain
		// states add nothing here.
		if(IsFreezeMode == true) {
			if(IsPetAwakenFreezeMode == true) {
				_FinalAddDamage += (int)(GetPetAwakenFreezeAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
			}
		}
		if(IsStunMode == true) {
			if(IsPetAwakenStunMode == true) {
				_FinalAddDamage += (int)(GetPetAwakenStunAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
			}
		}
		if(IsConfusionMode == true) {
			if(IsPetAwakenConfusionMode == true) {
				_FinalAddDamage += (int)(GetPetAwakenConfusionAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
			}
		}
		
		// Support damage is added flat, not scaled by atkPW.
		_FinalAddDamage += _AttackCombatData.addSupportDmg;
		
		// 石化状態のなかで、壊されるまでの動作
		if(IsStoneMode == true) {
			// Each hit while petrified only raises the counter. Nothing else happens until the
			// count passes GetStoneMaxCount.
			IncreaseStoneCount();
			if(IsPetAwakenGoldenStatueMode == true) {
				Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation);
			}else{
				Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation);
			}
			// On the breaking hit, the first trouble entry with stone in BuffType1 and the first
			// with it in BuffType2 get their start time pushed far forward. The counter is reset
			// and a burst of stone damage is dealt; execution then falls through into the normal
			// damage path for the same hit.
			if(GetStoneCount() > GetStoneMaxCount()) {
				BuffObjectData _BuffObjectData = pLeaderData.TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE);
				if(_BuffObjectData != null) {
					_BuffObjectData.BuffStartTime += 100000.0f;
				}
				_BuffObjectData = pLeaderData.TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE);
				if(_BuffObjectData != null) {
					_BuffObjectData.BuffStartTime += 100000.0f;
				}
				InitStoneCount();
				if(IsPetAwakenGoldenStatueMode == true) {
					Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation);
				}else{
					Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation);
				}
				// Stone burst is a percentage of attacker power plus the flat bonus:
				// GetStoneDamege 50 with atkPW 400 and bonus 100 gives 250.
				int _FinalDamage = (int)(GetStoneDamege() * (_AttackCombatData.atkPW + _FinalAddDamage) * 0.01f);
				int _PassiveSkillIndex1;
				// With the divine-shield passive active, damage comes off that passive's fShieldHP
				// instead of CurrentHP; the same split is repeated for every damage source in this
				// method.
				if(IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _PassiveSkillIndex1) == true) {
					if(bDivineShield == true) {
						pLeaderData.PassiveSkillList[_PassiveSkillIndex1].fShieldHP -= _FinalDamage;
					}else{
						pLeaderData.CurrentHP -= _FinalDamage;
					}
				}else{
					pLeaderData.CurrentHP -= _FinalDamage;
				}
				SetDamageCount_Billboard(_FinalDamage, true);
			}else{
				// Below the break threshold a petrified leader takes no damage from the hit.
				return;
			}
		}
		
		// Plain attacks can be dodged; any other skill type skips the dodge roll and goes to the
		// A10 check instead.
		if(_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE) {
			// Dodge is dodgeC plus g3/100 plus GetDodgeChanceData minus the attacker's a1/100,
			// floored at 0. With dodgeC 10, g3 500 and a1 300 it is 12, so the hit rate is 88. A
			// dodge of 100 or more makes every such attack evade, since the roll never goes below
			// 0.
			float _DodgeRate = pLeaderData.Datas.dodgeC + (pLeaderData.Datas.g3 * 0.01f) + GetDodgeChanceData() - (_AttackCombatData.a1 * 0.01f);
			if(_DodgeRate < 0) {
				_DodgeRate = 0;
			}
			float _HitRate = 100.0f - _DodgeRate;
			
			// The float Random.Range includes both ends; a roll of 88.0 or above evades here,
			// showing the evade text and returning before any damage.
			if(UnityEngine.Random.Range(0.0f,100.0f) >= _HitRate) {
				// 회피
				Debug.LogWarning("공격 성공률:" + _HitRate + "::" + pLeaderData.Datas.dodgeC);
				CreateEffectText("Re_Effect/re_condition/new_text/Evade_text");
				return;
			}
			
			// An attacker whose PvpAction marks it as a pet is flagged so GetNormalDamage can
			// treat it as a monster.
			bool _bPvpMonster = false;
			PvpAction _PvpAction = _AttackTransform.GetComponent<PvpAction>();
			if(_PvpAction != null && _PvpAction._WhoAmI == WHO_AM_I.IM_PET) {
				_bPvpMonster = true;
			}
			_NormalDamageNumber = GetNormalDamage(bJudgeEnArmor, bCritical, _AttackCombatData, _bPvpMonster, _FinalAddDamage, _AttackTransform);
			
			// The life-steal effect is given the damage from GetNormalDamage, before the synastry,
			// jewel, revenge and correction steps lower it further.
			if(_MonsterAction != null) {
				if(_MonsterAction.GetLifeSteal() == true) {
					if(IsInvensible == false || bEyeCatchingActive == false) {
						GameObject _GameObject = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
						_GameObject.GetComponent<BloodAction>().Init(this.gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.LEADER, _NormalDamageNumber, _MonsterAction.GetLifeStealPower());
					}
				}
			}
	
		}else{
			// For skill hits, each A10 awakening entry may absorb the hit. It gets the unit vector
			// from the leader toward the attacker, and a true result ends the hit with no damage.
			int _PassiveSkillIndex1;
			if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out _PassiveSkillIndex1) == true) {
				for(int i = 0 ; i < skillThirdList.Count ; i++) {
					if(skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE) {
						if(skillThirdList[i] != null) {
							Vector3 _DirectionVector = 
								Vector3.Normalize(_AttackTransform.position - this.transform.position);
							SkillThird10 _AwakeningSkill10_Action = skillThirdList[i].GetParent10();
							if(_AwakeningSkill10_Action.Hited(_DirectionVector) == true) {
								return;
							}
						}
					}
				}
			}
			_NormalDamageNumber = GetSkillDamage(bJudgeEnArmor, bCritical, _AttackCombatData, _FinalAddDamage, _AttackTransform);
		}


		// See-weakness is a separate extra hit that rolls its own chance. It is scaled from atkPW
		// plus the flat bonus and passes only through synastry, not the jewel, revenge or
		// correction steps. It is taken immediately, before the main damage.
		if(_MonsterAction != null) {
			if(_MonsterAction.GetSeeWeekness() == true) {
				if(UnityEngine.Random.Range(0.0f, 100.0f) < _MonsterAction.GetSeeWeeknessChance()) {
					int _SeeWeeknessDamageNumber =  (int)(_MonsterAction.GetSeeWeeknessDamagePower() * (_AttackCombatData.atkPW + _FinalAddDamage) * 0.01f);
					if(IsInvensible == false || bEyeCatchingActive == false) {
						GameObject _GameObject = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
						_GameObject.GetComponent<BloodAction>().Init(this.gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.LEADER, _SeeWeeknessDamageNumber, _MonsterAction.GetSeeWeeknessLifeStealPower());
					}
					_SeeWeeknessDamageNumber = (int)_LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, _SeeWeeknessDamageNumber);
					int _PassiveSkillIndex1;
					if(IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _PassiveSkillIndex1) == true) {
						if(bDivineShield == true) {
							pLeaderData.PassiveSkillList[_PassiveSkillIndex1].fShieldHP -= _SeeWeeknessDamageNumber;
						}else{
							pLeaderData.CurrentHP -= _SeeWeeknessDamageNumber;
						}
					}else{
						pLeaderData.CurrentHP -= _SeeWeeknessDamageNumber;
					}
					SetDamageCount_Billboard(_SeeWeeknessDamageNumber, true);
				}
			}
		}

		// Main damage goes through synastry, jewel reduction, shield of revenge and then
		// correction against atkPW plus the flat bonus. Each step takes the previous result, so
		// reordering them changes the outcome.
		_NormalDamageNumber = (int)_LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, _NormalDamageNumber);
		_NormalDamageNumber = GetJewelDecreaseDamage(_AttackCombatData, _NormalDamageNumber);
		_NormalDamageNumber = GetShieldOfRevengeDamage(_NormalDamageNumber);
		_NormalDamageNumber = GetCorrectionDamage(_NormalDamageNumber, _AttackCombatData.atkPW + _FinalAddDamage);

		// In the basic-play tutorial, a hit that would bring HP to 0 or below is skipped whole
		// rather than clamped, and the divine shield is bypassed.
		if(TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.InGameBasicPlay) {
			if((pLeaderData.CurrentHP - _NormalDamageNumber) > 0) {
				pLeaderData.CurrentHP -= _NormalDamageNumber;
			}
		}else{
			int _PassiveSkillIndex1;
			if(IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _PassiveSkillIndex1) == true) {
				if(bDivineShield == true) {
					pLeaderData.PassiveSkillList[_PassiveSkillIndex1].fShieldHP -= _NormalDamageNumber;
				}else{
					pLeaderData.CurrentHP -= _NormalDamageNumber;
				}
			}else{
				pLeaderData.CurrentHP -= _NormalDamageNumber;
			}
		}

		SetDamageCount_Billboard(_NormalDamageNumber, false);
		// Shock only reacts to plain attacks. Every trouble entry with shock in either type slot
		// adds its own follow-up, so two shock entries add two.
		if(_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE) {
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++) {
				if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE) {
					// The follow-up is 5 percent of the main damage unless the entry is a
					// pet-awaken shock, which uses its SkillPower2. At 400 damage the default adds
					// 20; under IsCorrectionDamage the full 400 is repeated instead.
					int _DamageRate = 5;
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE
					   && pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true) {
						_DamageRate = (int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.SkillPower2;
					}
					int _DamageNumber = (int)(_NormalDamageNumber * ((float)_DamageRate * 0.01f));
					if(IsCorrectionDamage == true) {
						_DamageNumber = _NormalDamageNumber;
					}
					int _PassiveSkillIndex1;
					if(IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _PassiveSkillIndex1) == true) {
						if(bDivineShield == true) {
							pLeaderData.PassiveSkillList[_PassiveSkillIndex1].fShieldHP -= _DamageNumber;
						}else{
							pLeaderData.CurrentHP -= _DamageNumber;
						}
					}else{
						pLeaderData.CurrentHP -= _DamageNumber;
					}
					SetDamageCount_Billboard(_DamageNumber, true);
				}
			}
		}

		// Hit effect and sound play after all damage, including when the leader has just dropped
		// to 0 HP.
		SetHitEffect(_MonsterAction);
		SetHitSound();

		int _PassiveSkillIndex2;
		// An active reservation restores HP to maxHp before the death check below, so even a
		// lethal hit leaves the leader at full health.
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _PassiveSkillIndex2) == true) {
			if(GetReservationActive() == true) {
				pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
			}
		}

		// A dead leader gets no retargeting, trouble state or knockback from the hit.
		if(pLeaderData.CurrentHP <= 0) {
			return;
		}
		
		// Above the awaken grade, playing the second skill animation suppresses all hit reactions
		// below. The length check keeps the index within SKILL_DATA.
		if(pLeaderData.Grade > DefineClass.AwakenGrade) {
			if(SKILL_DATA.Length >= GameConstraints.HeroSkillAnimationNum) {
				if(IsPlayAnimation(SKILL_DATA[1]) == true) {
					return;
				}
			}
		}
		// Under manual control, a hit from an object tagged MONSTER turns on counter-attack and
		// retargets the AI unless the leader is in both skill and attack mode. In auto-move the
		// attacker becomes the target only when there is none yet.
		if(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
			if(ManagerCS.instance.IsAutoMoveMode == false && ManagerCS.instance.IsJoypadMode == false) {
				if(_AttackTransform.gameObject.tag.Equals("MONSTER")) {
					if(bSkillMode == false || bAttackMode == false) {
						IsCounterAttackMode = true;
						AI_Module.Set_TargetObject(_AttackTransform.gameObject);
					}
				}
			}
			
			if(ManagerCS.instance.IsAutoMoveMode == true) {
				GameObject _GameObject = AI_Module.Get_TargetObject();
				if(_GameObject == null) {
					AI_Module.Set_TargetObject(_AttackTransform.gameObject);
				}
			}
		}else{
			if(ManagerCS.instance.IsMO_AutoMoveMode == false && ManagerCS.instance.IsJoypadMode == false) {
				if(_AttackTransform.gameObject.tag.Equals("MONSTER")) {
					if(bSkillMode == false || bAttackMode == false) {
						IsCounterAttackMode = true;
						AI_Module.Set_TargetObject(_AttackTransform.gameObject);
					}
				}
			}
			
			if(ManagerCS.instance.IsMO_AutoMoveMode == true) {
				GameObject _GameObject = AI_Module.Get_TargetObject();
				if(_GameObject == null) {
					AI_Module.Set_TargetObject(_AttackTransform.gameObject);
				}
			}
		}

		BattleIdleStartTime = Time.time;
		// Trouble state from the attacker is applied after targeting; a true result means a new
		// state took hold and its motion should play.
		if(SetTroubleData(_AttackTransform, _AttackCombatData, true) == true) {
			SetTroubleMotion();
		}
		// Skills in progress are not interrupted by knockback.
		if(bSkillMode == true) {
			return;
		}


		if(_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE) {

			// Only plain attacks knock back, and a petrified leader stays in place.
			if(IsStoneMode == true) {
				return;			
			}

			// ATTACKER_DIRECTION turns the leader to the attacker's yaw plus 180, so an attacker
			// facing 30 degrees leaves the leader facing 210. ATTACKER_LOOK faces the attacker's
			// position. Any other type keeps the current facing.
			if(_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_DIRECTION_TYPE) {
				float _Angle = _AttackTransform.rotation.eulerAngles.y + 180;
				CurrentTransform.rotation = Quaternion.Euler(0,_Angle,0);
				AnimationObject.transform.localRotation = Quaternion.identity;
			}else if(_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE) {
				CurrentTransform.LookAt(_AttackTransform.position);
				AnimationObject.transform.localRotation = Quaternion.identity;
			}
			// Knockback distance is twice the attack data's hit distance, over its hit-distance
			// time and ease curve.
			SetKnockBack(0.0f, 0.0f, _AD.Attack_HitDistanceTime, _AD.Attack_HitDistance*2, _AD.Attack_EaseCurve);
			resetNavMesh();
			
			// The back effect is parented to the leader so it travels with the knockback.
			GameObject BackObject = Instantiate(BackEffectObject) as GameObject;
			BackObject.transform.position = CurrentTransform.position;
			BackObject.transform.parent	= CurrentTransform;
		}
	}
	
	/// <summary>
	/// Sums flat bonuses from the attacker's combat data: c1 if any hard status (stun, confusion,
	/// horror, freeze or stone) is on. c2 is added if any trouble entry's BuffIndex is addiction,
	/// burn or shock, and c5 if any is one of the listed debuffs. Each bonus is added at most once
	/// however many entries match, and the result is 0 with no matches.
	/// </summary>
	protected int JewelAddDamage(CombatData _AttackCombatData)
	{
		int _FinalAddDamage = 0;
		if(IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true || IsFreezeMode == true || IsStoneMode == true) {
			_FinalAddDamage += _AttackCombatData.c1;
		}
		if(pLeaderData.TroubleDataList.Count > 0) {
			bool bJudgement = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++) {
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE) {
					bJudgement = true;
					break;
				}
			}
			if(bJudgement == true) {
				_FinalAddDamage += _AttackCombatData.c2;
			}

			bJudgement = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++) {
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE) {
					bJudgement = true;
					break;
				}
			}
			if(bJudgement == true) {
				_FinalAddDamage += _AttackCombatData.c5;
			}
		}
		
		return _FinalAddDamage;
	}

	/// <summary>
	/// Uses the same status groups as JewelAddDamage, but reads the leader's own c3, c4 and c6 and
	/// multiplies the damage once per matched group. With 1000 damage and c3 500, the factor is
	/// (100 - 5) * 0.01 = 0.95, giving 950. A second match with c4 500 gives 902 after truncation.
	/// </summary>
	protected int GetJewelDecreaseDamage(CombatData _AttackCombatData, int _DamageNumber)
	{
		if(IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true || IsFreezeMode == true || IsStoneMode == true) {
			_DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c3 * 0.01f) * 0.01f);
		}
		if(pLeaderData.TroubleDataList.Count > 0) {
			bool bJudgement = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++) {
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE) {
					bJudgement = true;
					break;
				}
			}
			if(bJudgement == true) {
				_DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c4 * 0.01f) * 0.01f);
			}
			
			bJudgement = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++) {
				// This group leaves out curse, frost and silence, which the add-damage side
				// counts.
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE
				   || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE) {
					bJudgement = true;
					break;
				}
			}
			if(bJudgement == true) {
				_DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c6 * 0.01f) * 0.01f);
			}
		}
		
		return _DamageNumber;
	}
	
	/// <summary>
	/// Tutorial-only knockback: a linear 0.2-second push by one of the three distances, picked at
	/// random. The integer range 0 to 3 excludes 3, so each array slot is valid.
	/// </summary>
	public void TutorialSetKnock()
	{
		IsTutorialKnock = true;
		float[] knock = new float[3] {-1.5f, -2f, -3.5f};
		CurrentTransform.LookAt(Vector3.Normalize(this.transform.position) * 1.0f);
		AnimationObject.transform.localRotation = Quaternion.identity;
		SetKnockBack(0.0f, 0.0f, 0.2f, knock[UnityEngine.Random.Range(0, 3)], EaseType.linear);
		resetNavMesh();
		
		GameObject BackObject = Instantiate(BackEffectObject) as GameObject;
		BackObject.transform.position = CurrentTransform.position;
		BackObject.transform.parent	= CurrentTransform;
	}
	
	/// <summary>
	/// Advances the basic attack combo one call at a time. In auto-move a pending move order
	/// cancels the combo and moves instead. Otherwise the first call starts at CurrentAttackNumber,
	/// wrapped to 0 if past the end. Later calls advance only once IsCancelMotion allows the
	/// current motion to be cut, and only step 0 gets the attack-speed boost.
	/// </summary>
	void SetAttackMode()
	{
		ManagerCS.instance.IsLeaderMove = true;
		
		SetDashObject(false);
		
		if(ManagerCS.instance.IsAutoMoveMode == true) {
			if(BoolMoveOrder() == true) {
				UpdateJoystickMove(MoveSpeed);
				AI_Module.SetThinkTime();
				bPressAttack	= false;
				bAttackMode 	= false;
				IsAttackSpeedUp	= false;
			}else {
				if(bAttackMode == false) {
					bAttackMode = true;
					resetNavMesh();
					if(CurrentAttackNumber + 1 > ATTACK_DATA.Length) {
						CurrentAttackNumber = 0;
					}
					if(CurrentAttackNumber == 0){
						IsAttackSpeedUp = true;
					}else{
						IsAttackSpeedUp	= false;
					}
					SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
					// SetAttackData takes the step number counted from 1, so step 0 sends 1.
					SetAttackData(false,(CurrentAttackNumber+1));
					SetPenetrateType(CurrentAnimationData);
				}else{
					if(IsCancelMotion(ATTACK_DATA[CurrentAttackNumber]) == true) {
						IsAttackSpeedUp	= false;
						CurrentAttackNumber++;
						// With no enemy left, the combo stops. After the last step, bAttackMode is
						// cleared so the next call restarts at step 0 after the AI thinks again.
						if(AI_Module.Get_AttackEnemy() == false) {
							StopAttack();
							bAttackMode = false;
							AI_Module.SetThinkTime();
						}else{
							if(CurrentAttackNumber >= ATTACK_DATA.Length) {
								CurrentAttackNumber = 0;
								bAttackMode = false;
								AI_Module.SetThinkTime();
							}else{
								resetNavMesh();
								if(CurrentAttackNumber == 0){
									IsAttackSpeedUp = true;
								}
								SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
								SetAttackData(false,(CurrentAttackNumber+1));
								SetPenetrateType(CurrentAnimationData);
							}
						}
					}
				}
			}
		}else{
			// Manual control always starts the chain at step 0 and wraps forever instead of
			// stopping. Each step retargets the nearest object within attack range before playing,
			// then calls OrderMoAttack; the auto branch above does not call it.
			if(bAttackMode == false) {
				bAttackMode = true;
				CurrentAttackNumber = 0;
				resetNavMesh();
				float _AttackTargetDistance = GetAttackTargetDistance();
				GameObject _TargetObject = AI_Module.Find_TargetObject_InRange(_AttackTargetDistance, false);
				AI_Module.Set_TargetObject(_TargetObject);
				IsAttackSpeedUp = true;
				SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
				SetAttackData(false,(CurrentAttackNumber+1));
				SetPenetrateType(CurrentAnimationData);
				OrderMoAttack();
			}else{
				if(IsCancelMotion(ATTACK_DATA[CurrentAttackNumber]) == true) {
					CurrentAttackNumber++;
					if(CurrentAttackNumber >= ATTACK_DATA.Length) {
						CurrentAttackNumber = 0;
					}
					resetNavMesh();
					float _AttackTargetDistance = GetAttackTargetDistance();
					GameObject _TargetObject = AI_Module.Find_TargetObject_InRange(_AttackTargetDistance, false);
					AI_Module.Set_TargetObject(_TargetObject);
					if(CurrentAttackNumber == 0) {
						IsAttackSpeedUp = true;
					}else{
						IsAttackSpeedUp	= false;
					}
					SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
					SetAttackData(false,(CurrentAttackNumber+1));
					SetPenetrateType(CurrentAnimationData);
					OrderMoAttack();
				}
			}
		}
	}

	/// <summary>
	/// Same combo stepping as SetAttackMode, keyed on IsMO_AutoMoveMode and calling OrderMoAttack
	/// on every step. In that auto mode it does nothing unless this leader is the MMO player and
	/// any phantom leader's animation object is hidden.
	/// </summary>
	void SetMOAttackMode()
	{
		ManagerCS.instance.IsLeaderMove = true;
		
		SetDashObject(false);
		
		if(ManagerCS.instance.IsMO_AutoMoveMode == true) {
			if(IsMMO_player == false) {
				return;
			}
			if(ManagerCS.instance.PhantomObject != null) {
				if(ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf == true) {
					return;
				}
			}
			if(BoolMoveOrder() == true) {
				UpdateJoystickMove(MoveSpeed);
				AI_Module.SetThinkTime();
				bPressAttack	= false;
				bAttackMode 	= false;
				IsAttackSpeedUp	= false;
			}else {
				if(bAttackMode == false) {
					bAttackMode = true;
					resetNavMesh();
					if(CurrentAttackNumber + 1 > ATTACK_DATA.Length) {
						CurrentAttackNumber = 0;
					}
					if(CurrentAttackNumber == 0){
						IsAttackSpeedUp = true;
					}else{
						IsAttackSpeedUp	= false;
					}
					SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
					SetAttackData(false,(CurrentAttackNumber+1));
					SetPenetrateType(CurrentAnimationData);
					OrderMoAttack();
				}else{
					if(IsCancelMotion(ATTACK_DATA[CurrentAttackNumber]) == true) {
						IsAttackSpeedUp	= false;
						CurrentAttackNumber++;
						if(AI_Module.Get_AttackEnemy() == false) {
							StopAttack();
							bAttackMode = false;
							AI_Module.SetThinkTime();
						}else{
							if(CurrentAttackNumber >= ATTACK_DATA.Length) {
								CurrentAttackNumber = 0;
								bAttackMode = false;
								AI_Module.SetThinkTime();
							}else{
								resetNavMesh();
								if(CurrentAttackNumber == 0){
									IsAttackSpeedUp = true;
								}
								SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
								SetAttackData(false,(CurrentAttackNumber+1));
								SetPenetrateType(CurrentAnimationData);
								OrderMoAttack();
							}
						}
					}
				}
			}
		}else{
			if(bAttackMode == false) {
				bAttackMode = true;
				CurrentAttackNumber = 0;
				resetNavMesh();
				float _AttackTargetDistance = GetAttackTargetDistance();
				GameObject _TargetObject = AI_Module.Find_TargetObject_InRange(_AttackTargetDistance, false);
				AI_Module.Set_TargetObject(_TargetObject);
				IsAttackSpeedUp = true;
				SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
				SetAttackData(false,(CurrentAttackNumber+1));
				SetPenetrateType(CurrentAnimationData);
				OrderMoAttack();
			}else{
				if(IsCancelMotion(ATTACK_DATA[CurrentAttackNumber]) == true) {
					CurrentAttackNumber++;
					if(CurrentAttackNumber >= ATTACK_DATA.Length) {
						CurrentAttackNumber = 0;
					}
					resetNavMesh();
					float _AttackTargetDistance = GetAttackTargetDistance();
					GameObject _TargetObject = AI_Module.Find_TargetObject_InRange(_AttackTargetDistance, false);
					AI_Module.Set_TargetObject(_TargetObject);
					if(CurrentAttackNumber == 0) {
						IsAttackSpeedUp = true;
					}else{
						IsAttackSpeedUp	= false;
					}
					SetAnimation(ATTACK_DATA[CurrentAttackNumber],true);
					SetAttackData(false,(CurrentAttackNumber+1));
					SetPenetrateType(CurrentAnimationData);
					OrderMoAttack();
				}
			}
		}
	}

	/// <summary>
	/// Hands control back to the AI: with auto-skill on, the AI gets a fresh think time; otherwise
	/// the nav mesh is reset. The attack is then stopped and touch movement cleared.
	/// </summary>
	public void SetAiMode()
	{
		if(ManagerCS.instance.IsAutoSkillMode) {
			AI_Module.SetThinkTime();
		}else{
			resetNavMesh();
		}
		StopAttack();
		
		ResetTouchMove();
	}
	
	/// <summary>
	/// An end time of zero leaves knockback untouched. Otherwise the move runs from the current
	/// position toward the given end, with its play clock restarted at 0.
	/// </summary>
	void SetKnockBackPullType(Vector3 _EndPosition, float _MoveStartTime, float _MoveEndTime, EaseType _EaseCurve)
	{
		if(_MoveEndTime == 0.0f) {
			return;
		}
		IsKnockBack				= true;
		KnockBack_StartPosition = CurrentTransform.position;
		KnockBack_EndPosition	= _EndPosition;		
		KnockBack_PlayStartTime	= 0;
		KnockBack_MoveStartTime	= _MoveStartTime;
		KnockBack_MoveEndTime	= _MoveEndTime;
		KnockBack_EaseCurve		= _EaseCurve;
	}

	/// <summary>
	/// Only acts while a move order is pending. The joystick angle from Atan2 is wrapped into 0 to
	/// 360 and turned into a yaw by 450 minus the angle plus the camera's look yaw. With the camera
	/// at 0, pushing right gives 0, then 450, then 90 after wrapping; pushing up gives 360, which
	/// faces forward.
	/// </summary>
	void SetLeaderDirection_Touched()
	{
		if(BoolMoveOrder() == false) {
			return;
		}
		if(ManagerCS.instance.IsJoypadMode == true) {
			if(IsMMO_player == false) {
			Debug.Log("IsMMO_Player False");
				return;
			}
			if(pJoyStickManager == null) {
				return;
			}
			float _InputX = pJoyStickManager.GetAxis().x;
			float _InputY = pJoyStickManager.GetAxis().y;
			float _AngleZ = Mathf.Atan2(_InputY, _InputX) * Mathf.Rad2Deg;
			if(_AngleZ < 0) {
				_AngleZ += 360;
			}
			// The camera component is found once by the object name "Main Camera" and cached.
			// Without it the leader is not rotated.
			if(pCameraAction == null) {
				GameObject _Camera = GameObject.Find("Main Camera");
				if(_Camera != null) {
					pCameraAction = _Camera.GetComponent<CameraAction>();
				}
			}
			if(pCameraAction != null) {
				_AngleZ = 450 - _AngleZ + pCameraAction.GetLeaderLookTransform ().eulerAngles.y;	
			}else{
				return;
			}

			if(_AngleZ > 360) {
				_AngleZ -= 360;
			}
			
			CurrentTransform.rotation = Quaternion.Euler(0,_AngleZ,0);
			AnimationObject.transform.localRotation = Quaternion.identity;
		}else if(IsTouchMoveMode == true) {
			CurrentTransform.LookAt(pNavMesh.nextPosition);
			AnimationObject.transform.localRotation = Quaternion.identity;
		}
	}

	void SetLeaderMoveDirection()
	{
		Vector3 _TargetPosition = pNavMesh.nextPosition;	
		CurrentTransform.LookAt(_TargetPosition);
		AnimationObject.transform.localRotation = Quaternion.identity;
	}
	
	void SetLeaderAttackDirection()
	{
		if(AI_Module.Get_TargetObject() == null) {
			return;
		}
		Vector3 _TargetPosition =  AI_Module.Get_TargetPosition();
		CurrentTransform.LookAt(_TargetPosition);
		AnimationObject.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Faces the input direction first, then looks for a target within skill range and turns toward
	/// it. SetLeaderAttackDirection leaves the facing alone when the AI module reports no target.
	/// </summary>
	public void SetDirection_OutOrder()
	{
		SetLeaderDirection_Touched();
		float _SkillTargetDistance = GetSkillTargetDistance();
		GameObject _TargetObject = AI_Module.Find_TargetObject_InRange(_SkillTargetDistance, true);
		AI_Module.Set_TargetObject(_TargetObject);
		SetLeaderAttackDirection();
	}
}
