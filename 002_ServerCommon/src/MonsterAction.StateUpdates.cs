/*
 * Runs the per-frame logic for a monster's action states: battle idle, walking, knock-down, stun,
 * hit, death, attack chains and skills. Most handlers move to the next state through SetAnimation,
 * based on animation time, distance to EnemyObject, or HP. The motion helpers go through a
 * motion's timed effect, move, sound and message entries, scaling each start time by the attack
 * speed percent and flagging an entry once it fires. Knock-back moves the NavMeshAgent along an
 * eased curve between stored start and end positions. The helpers also drive a pool of
 * damage-number labels, the HP gauge and a short colour flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 몬스터 게임 오브젝트 스크립트.
/// NGUI Version
/// </summary>

public partial class MonsterAction : MonoBehaviour {

	/// <summary>
	/// Devil, boss and unique monsters turn to face the enemy every frame while idle. In normal
	/// move mode, the monster starts walking at base speed once it is out of range. The range is
	/// the skill range when a skill is reserved, and the attack range otherwise. Without move mode,
	/// battle idle restarts each time its clip ends.
	/// </summary>
	private void UpdateBattleIdleState()
	{
		if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
			MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
			MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			SetMonsterDirection (EnemyObject.transform.position, 0f);
		}

        if (AI_Module.IsNormalMoveMode) {
            Vector3 toDirection = (EnemyObject.transform.position - CurrentTransform.position).normalized;
            // The result is positive once the enemy is farther than the range minus 0.1. With
            // range 3 and distance 2.95, the result is 0.05, so the monster walks.
            float newEnemyDistance = GetEnemyDistance() - AttackTargetDistance + 0.1f;

            if (AI_Module.IsSkillReservationMode) {
                newEnemyDistance = GetEnemyDistance() - SkillTargetDistance + 0.1f;
            }

            if (newEnemyDistance > 0f) {
                SetAnimation(WALK_DATA, ActionState.WALK);
                SetMoveSpeed(1f);
            }
        } else {
            if (!IsPlayAnimation(CurrentAnimationData)) {
                SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
            }
        }
	}

	/// <summary>
	/// Each frame this sets a destination on the straight line to the enemy, ending 0.1 inside the
	/// range. With distance 8 and range 3, the step is 8 − 3 + 0.1 = 5.1, leaving the monster 2.9
	/// from the enemy. When no gap remains, it stops the agent and goes back to battle idle.
	/// </summary>
	private void UpdateWalkState()
	{
		Vector3 toDirection = (EnemyObject.transform.position - CurrentTransform.position).normalized;
		float newEnemyDistance = GetEnemyDistance() - AttackTargetDistance + 0.1f;

		if (AI_Module.IsSkillReservationMode) {
			newEnemyDistance = GetEnemyDistance() - SkillTargetDistance + 0.1f;
		}

		if (newEnemyDistance <= 0f) {
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			resetNavMesh();
		} else {
			Vector3 targetPosition = CurrentTransform.position + toDirection * newEnemyDistance;

			SetDestination(targetPosition);
			// The monster faces the agent's next path position rather than the enemy, so its
			// facing follows the route around obstacles.
			SetMonsterDirection(pNavMesh.nextPosition, 0f);
			SetAnimation(WALK_DATA, ActionState.WALK);
			SetMoveSpeed(1f);
		}
	}

	/// <summary>
	/// Adds the four percent modifiers and turns the sum into a multiplier, then scales it by
	/// _Acceleration. The same factor goes to the current clip's playback speed and to the agent
	/// speed, so the animation and the movement stay in step. Example: modifiers 10, 5, 0, 0 give
	/// 1.15; with MoveSpeed 4 the agent speed is 4.6. A sum of −100 gives a factor of 0 and stops
	/// both.
	/// </summary>
	private void SetMoveSpeed(float _Acceleration)
	{
		float newAcceleration = (1f + (OriginalMoveSpeedPersent + IncreaseMoveSpeedPersent + DecreaseMoveSpeedPersent + AwakenDecreaseMoveSpeedPersent) / 100f) * _Acceleration;

		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = newAcceleration;
		pNavMesh.speed = MoveSpeed * newAcceleration;
	}

	/// <summary>
	/// The short down clip plays once, then hands over to the long down state.
	/// </summary>
	private void UpdateDownS_State()
	{
		if (!IsPlayAnimation(CurrentAnimationData)) {
			SetAnimation(DOWN_L_DATA, ActionState.DOWN_L);
		}
	}

	/// <summary>
	/// HP is truncated to int first, so 0.5 HP counts as dead. A dead monster has its agent
	/// disabled so the transform can be moved by hand. It sinks 0.5 units per second, and after 1.2
	/// s of clip time it reports its PositionIndex to the battle manager and is destroyed. A live
	/// monster gets up through DOWN_E once MaxDownTime has passed.
	/// </summary>
	private void UpdateDownL_State()
	{
		if ((int)MonsterHP <= 0) {
			pNavMesh.enabled = false;
			CurrentTransform.position += CurrentTransform.up * Time.deltaTime * -0.5f;

			if (CurrentAnimationData.AnimationStartTime > 1.2f) {
				pBattleManager.SetMonsterPatternNumber(DieMonster_Data.PositionIndex);
				Destroy(this.gameObject);
			}
		} else {
			if (CurrentAnimationData.AnimationStartTime > MaxDownTime) {
				SetAnimation(DOWN_E_DATA, ActionState.DOWN_E);
			}
		}
	}

	/// <summary>
	/// After the get-up clip ends, a false result from SetTroubleMotion returns the monster to
	/// battle idle. A true result leads to STUN only under stun or horror. Otherwise this method
	/// sets no animation.
	/// </summary>
	private void UpdateDownE_State()
	{
		if (!IsPlayAnimation(CurrentAnimationData)) {
			if (!SetTroubleMotion()) {
				SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			} else {
				if (IsStunMode || IsHorrorMode) {
					SetAnimation(STUN_DATA, ActionState.STUN);
				}
			}
		}
	}

	/// <summary>
	/// Replays the stun clip each time it ends, so the monster stays stunned until some other code
	/// changes the state.
	/// </summary>
	private void UpdateStunState()
	{
		if (!IsPlayAnimation(CurrentAnimationData)) {
			SetAnimation(STUN_DATA, ActionState.STUN);
		}
	}

	/// <summary>
	/// Hit works in two phases. While IsHitDelay is set, nothing happens until HitDelayTime seconds
	/// have passed since HitDelayStartTime. Then all clips are stopped, HIT is set, the flag is
	/// cleared and the AI is asked for a counterattack. After that, the end of the hit clip is
	/// handled the same way as getting up in UpdateDownE_State.
	/// </summary>
	private void UpdateHitState()
	{
		if (IsHitDelay) {
			if (Time.time - HitDelayStartTime > HitDelayTime) {
				AnimationObject.animation.Stop();
				SetAnimation(HIT_DATA, ActionState.HIT);
				IsHitDelay = false;
				AI_Module.SetCounterAttack();
			}
		} else {
			if (!IsPlayAnimation(CurrentAnimationData)) {
				if (!SetTroubleMotion()) {
					SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
				} else {
					if (IsStunMode || IsHorrorMode) {
						SetAnimation(STUN_DATA, ActionState.STUN);
					}
				}
			}
		}
	}

	/// <summary>
	/// For the first 3.5 s of the death clip the monster stays in place. From 3.5 s to 6 s its
	/// agent is off and it sinks 0.8 units per second, about 2 units in total. After 6 s it reports
	/// its PositionIndex and is destroyed.
	/// </summary>
	private void UpdateDieState()
	{
		if (CurrentAnimationData.AnimationStartTime > 6f) {
			pBattleManager.SetMonsterPatternNumber(DieMonster_Data.PositionIndex);
			Destroy(this.gameObject);
		} else {
			if (CurrentAnimationData.AnimationStartTime > 3.5f) {
				pNavMesh.enabled = false;
				CurrentTransform.position += CurrentTransform.up * Time.deltaTime * -0.8f;
			}
		}
	}

	/// <summary>
	/// Steps through a chain of attack clips, where curAttackNumber indexes the current one. Each
	/// frame the agent is reset, the clip speed is updated from attack speed, and the monster faces
	/// the enemy. The next clip starts early when IsCancelMotion returns true, or otherwise when
	/// the current clip ends.
	/// </summary>
	private void UpdateAttackState()
	{
		resetNavMesh();
		UpdateAttackSpeed(CurrentAnimationData);
		SetMonsterDirection(EnemyObject.transform.position, 0f);

		int monsterMaxAttackCount = 0;

		// This sets how many chained attacks each type gets. Unique monsters get one per entry in
		// ATTACK_DATA, and normal monsters always get 1 no matter how long ATTACK_DATA is.
		if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
			MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
			monsterMaxAttackCount = ATTACK_DATA.Length;
		} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			monsterMaxAttackCount = 2;

			if (ATTACK_DATA.Length != monsterMaxAttackCount) {
				monsterMaxAttackCount = ATTACK_DATA.Length;
			}
		} else {
			monsterMaxAttackCount = 1;
		}
		
		SetFrontRayCheck();
		
		// Once the last attack of the chain is playing, the method only waits for the clip to end.
		// The return skips the chaining below. After Set_NormalAttack sets the index to 0, any
		// monster with a chain length of 1 ends here.
		if (curAttackNumber + 1 == monsterMaxAttackCount) {
			if (!IsPlayAnimation(CurrentAnimationData)) {
				SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			}
			
			return;
		}
		
		// Attack speed is kept as a percent: Datas.atkSPD plus all modifiers. The motion helpers
		// below treat 100 as unscaled timing.
		float newAttackSpeed = Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + AwakenDecreaseAttackSpeedPersent;
		
		if (IsCancelMotion(CurrentAnimationData, newAttackSpeed)) {
			curAttackNumber++;
			// When curAttackNumber reaches the chain length, the chain ends and the monster
			// returns to battle idle.
			if (curAttackNumber >= monsterMaxAttackCount) {
				SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			} else {
				if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
					// Attack n maps to the ActionState value 11 + n, so the second attack (index
					// 1) is state 12.
					SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
				} else if (MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
					// Bosses use BOSS_ATTACK_DATA if it is non-null and non-empty, and ATTACK_DATA
					// otherwise. Both arrays are read with the same index, which can reach
					// ATTACK_DATA.Length − 1, so the boss array needs at least that many entries.
					if (BOSS_ATTACK_DATA == null) {
						SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					} else if (BOSS_ATTACK_DATA.Length == 0) {
						SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					} else {
						SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					}
				} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
					// Unique monsters use the boss arrays only when IsContinent is set.
					if (IsContinent) {
						if (BOSS_ATTACK_DATA == null) {
							SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						} else if (BOSS_ATTACK_DATA.Length == 0) {
							SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						} else {
							SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						}
					} else {
						SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					}
				} else {
					SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
				}

				bool isLastAttackMotion = false;

				// The last-motion flag depends on ATTACK_DATA's length, not on the chain length or
				// the array actually used.
				if (curAttackNumber + 1 == ATTACK_DATA.Length) {
					isLastAttackMotion = true;
				}

				SetAttackData(false, isLastAttackMotion);
			}
		} else {
			// This path is taken when no cancel point was reported. It waits for the whole clip to
			// finish, then runs the same chain step as above.
			if (!IsPlayAnimation(CurrentAnimationData)) {
				curAttackNumber++;
				if (curAttackNumber >= monsterMaxAttackCount) {
					SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
				} else {
					if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
						SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					} else if (MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
						if (BOSS_ATTACK_DATA == null) {
							SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						} else if (BOSS_ATTACK_DATA.Length == 0) {
							SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						} else {
							SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						}
					} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
						if (IsContinent) {
							if (BOSS_ATTACK_DATA == null) {
								SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
							} else if (BOSS_ATTACK_DATA.Length == 0) {
								SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
							} else {
								SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
							}
						} else {
							SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
						}
					} else {
						SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
					}

					bool isLastAttackMotion = false;
					
					if (curAttackNumber + 1 == ATTACK_DATA.Length) {
						isLastAttackMotion = true;
					}
					
					SetAttackData(false, isLastAttackMotion);
				}
			}
		}
	}

	/// <summary>
	/// Only devil monsters turn toward the enemy during a skill, and only within an early window of
	/// the clip. The window depends on the object's name and the current skill state. The first
	/// name of each pair must match exactly, while the second only needs to be contained in the
	/// name. After that, clip speed is updated and battle idle resumes when the skill clip ends.
	/// </summary>
	private void UpdateSkillState()
	{
		resetNavMesh();

		if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
			if (CurrentTransform.name.Equals("273_Tyrant_boss") || 
				CurrentTransform.name.Contains("7412_Tyrant_boss"))
			{
				if(CurrentAnimationData.AnimationStartTime <= 0.8f)
				{
					SetMonsterDirection(EnemyObject.transform.position, 0f);
				}
			}
			else if(CurrentTransform.name.Equals("276_Despair_boss") || 
				CurrentTransform.name.Contains("7413_Despair_boss"))
			{
				if(CurrentAnimationData.AnimationStartTime <= 1.2f)
				{
					SetMonsterDirection(EnemyObject.transform.position, 0f);
				}
			}
			else if(CurrentTransform.name.Equals("279_Chaos_boss") || 
				CurrentTransform.name.Contains("7414_Chaos_boss"))
			{
				if(CurrentActionState == ActionState.SKILL_01)
				{
					if(CurrentAnimationData.AnimationStartTime <= 0.7f)
					{
						SetMonsterDirection(EnemyObject.transform.position, 0f);
					}
				}
				else if(CurrentActionState == ActionState.SKILL_02)
				{
					if(CurrentAnimationData.AnimationStartTime <= 0.5f)
					{
						SetMonsterDirection(EnemyObject.transform.position, 0f);
					}
				}
				else
				{
					if(CurrentAnimationData.AnimationStartTime <= 0.1f)
					{
						SetMonsterDirection(EnemyObject.transform.position, 0f);
					}
				}
			}
			else
			{		
				// Devil monsters not matched by name use these default windows: 0.33 s for
				// SKILL_01, 1 s for SKILL_02, and 0.5 s for other states.
				if (CurrentActionState == ActionState.SKILL_01) {
					if (CurrentAnimationData.AnimationStartTime <= 0.33f) {
						SetMonsterDirection (EnemyObject.transform.position, 0f);
					}
				} else if (CurrentActionState == ActionState.SKILL_02) {
					if (CurrentAnimationData.AnimationStartTime <= 1f) {
						SetMonsterDirection (EnemyObject.transform.position, 0f);
					}
				} else {
					if (CurrentAnimationData.AnimationStartTime <= 0.5f) {
						SetMonsterDirection(EnemyObject.transform.position, 0f);
					}
				}
			}
		}

		UpdateAttackSpeed(CurrentAnimationData);

		if (!IsPlayAnimation(CurrentAnimationData)) {
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}

	/// <summary>
	/// Effect start times are divided by the attack speed percent over 100 for attack motions;
	/// other motions use 100 and are not scaled. Example: a start time of 0.6 s at 150 percent
	/// fires at 0.6 / 1.5 = 0.4 s. A total of 0 makes the divisor 0, and no entry fires.
	/// </summary>
	private void updateMotionEffect(AnimationData _Motion)
	{
		if (IsAnimationPause) {
			return;
		}

		float nNowTime = 100f;

		if (_Motion.IsAttackType) {
			nNowTime = Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + AwakenDecreaseAttackSpeedPersent;
		}

		float newTime = 0f;

		for (int i = 0; i < _Motion.EffectSetting.Length; ++i) {
			// isEffect marks an entry as fired, so it starts only once while the flag stays set.
			// An entry with null Effect_Data is never marked and is checked again every frame.
			if (_Motion.EffectSetting[i].isEffect == true) {
				continue;
			}

			newTime = _Motion.EffectSetting[i].Effect_StartTime / (nNowTime / 100f);

			if (_Motion.AnimationStartTime >= newTime) {
				if (_Motion.EffectSetting[i].Effect_Data != null) {
					_Motion.EffectSetting[i].Effect_Data.setNormalEffect();
					_Motion.EffectSetting[i].Effect_Data.SetEffectCollision(CurrentTransform, PlayCombatData);
					_Motion.EffectSetting[i].isEffect = true;
				}
			}
		}

		// While IsFirstAttack is set, every effect with data is refreshed each frame, including
		// those that have already fired.
		if (IsFirstAttack) {
			for (int i = 0; i < _Motion.EffectSetting.Length; ++i) {
				if (_Motion.EffectSetting[i].Effect_Data != null) {
					_Motion.EffectSetting[i].Effect_Data.SetEffectCollisionTroubleData();
				}
			}
		}
	}

	/// <summary>
	/// Uses the same attack-speed time scaling as effects. A paused animation or a trouble move
	/// lock holds back every entry. Entries with zero Move_Length are skipped every frame and never
	/// marked. The move distance is scaled by MonsterScale before the knock-back starts.
	/// </summary>
	private void updateMotionMove(AnimationData _Motion)
	{
        if (IsAnimationPause) {
            return;
        }

        if (GetTroubleMoveLock())
        {
            return;
        }

        float nNowTime = 100f;

		if (_Motion.IsAttackType) {
			nNowTime = Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + AwakenDecreaseAttackSpeedPersent;
		}

		AnimationMoveData moveData = null;

		float newStartTime = 0f;
		float newEndTime = 0f;

		for (int i = 0; i < _Motion.MoveSetting.Length; ++i) {
			moveData = _Motion.MoveSetting[i];

			if (moveData.IsMoveStart == true) {
				continue;
			}

			if (moveData.Move_Length == 0f) {
				continue;
			}

			newStartTime = moveData.Move_StartTime / (nNowTime / 100f);
			newEndTime = moveData.Move_EndTime / (nNowTime / 100f);
			
			if (_Motion.AnimationStartTime >= newStartTime) {			
				moveData.IsMoveStart = true;
				SetKnockBack(_Motion.AnimationStartTime, newStartTime, newEndTime, moveData.Move_Length * MonsterScale, moveData.Move_EaseCurve);
			}
		}
	}

	/// <summary>
	/// nNowTime is fixed at 100, so sound start times are never scaled by attack speed, unlike
	/// effects, moves and messages.
	/// </summary>
	private void updateMotionSound(AnimationData _Motion)
	{
		if (IsAnimationPause) {
			return;
		}

		if (_Motion == null) {
			return;
		}

		float nNowTime = 100f;

		SoundData soundData = null;
		float newTime = 0f;
		
		for (int i = 0; i < _Motion.SoundSetting.Length; ++i) {
			soundData = _Motion.SoundSetting[i];

			if (soundData.isSoundOn == true) {
				continue;
			}

			newTime = soundData.Sound_StartTime / (nNowTime / 100f);

			if (_Motion.AnimationStartTime >= newTime) {
				soundData.isSoundOn = true;
				SoundPlay.instance.Play(soundData.Sound_Number, SOUND_TYPE.EFFECT_TYPE, soundData.Sound_LoopTime);
			}
		}
	}

	/// <summary>
	/// When its scaled DelayTime is reached, each entry sends its FunctionName to its MethodObject
	/// through Unity's SendMessage. AlreadyCall then stops it from being sent again on later
	/// frames.
	/// </summary>
	private void UpdateMotionSendMethod(AnimationData _Motion)
	{
		if (IsAnimationPause)
		{
			return;
		}

		float nNowTime = 100f;

		if (_Motion.IsAttackType) {
			nNowTime = Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + AwakenDecreaseAttackSpeedPersent;
		}

		float newTime = 0f;

		for (int i = 0; i < _Motion.SendMsgList.Length; ++i) {
			if (_Motion.SendMsgList[i].AlreadyCall) {
				continue;
			}

			newTime = _Motion.SendMsgList[i].DelayTime / (nNowTime / 100f);

			if (_Motion.AnimationStartTime >= newTime) {
				_Motion.SendMsgList[i].MethodObject.SendMessage(_Motion.SendMsgList[i].FunctionName);
				_Motion.SendMsgList[i].AlreadyCall = true;
			}
		}
	}

	/// <summary>
	/// LookAt turns the whole root toward the target, including tilt when the target is higher or
	/// lower. The animation child's local rotation is reset so that only the root carries the
	/// facing.
	/// </summary>
	public void SetMonsterDirection(Vector3 _TargetPosition, float _TargetAngle = 0f)
	{
		CurrentTransform.LookAt(_TargetPosition);

		if (AnimationObject != null) {
			AnimationObject.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Knock-back is cancelled outright by freeze, stone or death. Pause or a disabled agent only
	/// holds it, with IsKnockBack left set. The timer runs from 0, and movement starts once it
	/// passes KnockBack_MoveStartTime. Progress is elapsed time over the move duration, clamped to
	/// 1. Example: start 0.2 and end 0.7 at timer 0.45 gives 0.5. A zero or negative duration moves
	/// nothing, and the flag stays set.
	/// </summary>
	private void UpdateKnockBack()
	{
		if (!pNavMesh.enabled) {
			return;
		}

		if (!IsKnockBack) {
			return;
		}

		if (IsFreezeMode || IsStoneMode) {
			IsKnockBack = false;
			return;
		}

		if (CurrentActionState == ActionState.DIE) {
			IsKnockBack = false;
			return;
		}

		if (IsAnimationPause) {
			return;
		}

		KnockBack_PlayStartTime += Time.deltaTime;

		if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime) {
			float newPlayTime = KnockBack_MoveEndTime - KnockBack_MoveStartTime;

			if (newPlayTime > 0f) {
				float newPlayPercent = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / newPlayTime;
				
				if (newPlayPercent > 1f) {
					newPlayPercent = 1f;
				}

				// Reaching full progress ends the knock-back, but the final step is still applied
				// on this frame.
				if (newPlayPercent == 1f) {
					IsKnockBack = false;
				} 

				Vector3 newMovePosition = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, newPlayPercent, KnockBack_EaseCurve);

				pNavMesh.ResetPath();
				// Height is dropped from both points, so only the horizontal difference is
				// compared and moved.
				newMovePosition = new Vector3(newMovePosition.x, 0f, newMovePosition.z);

				Vector3 originalPosition = new Vector3(CurrentTransform.position.x, 0f, CurrentTransform.position.z);
				float newDistance = Vector3.Distance(newMovePosition, originalPosition);

				if (newDistance <= 0f) {
					return;
				}

				// Under a motion move lock the monster does not move. Instead, the step it would
				// have taken is subtracted from the end point.
				if (IsMotionMoveLock) {
					KnockBack_EndPosition -= (newMovePosition - originalPosition);
				} else {
					// NavMeshAgent.Move applies the step relative to the current position and
					// keeps it on the navmesh.
					pNavMesh.Move(newMovePosition - originalPosition);
				}
			}
		}
	}

	/// <summary>
	/// Starts an attack chain at index 0. It chooses between the boss and normal arrays the same
	/// way UpdateAttackState does, so later chain steps come from the same source. The first attack
	/// is passed to SetAttackData as not last, even when ATTACK_DATA has one entry.
	/// </summary>
	public void Set_NormalAttack()
	{
		resetNavMesh();
		SetFrontRayCheck();
		curAttackNumber = 0;

		if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
			SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
		} else if (MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
			if (BOSS_ATTACK_DATA == null) {
				SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
			} else if (BOSS_ATTACK_DATA.Length == 0) {
				SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
			} else {
				SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
			}
		} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			if (IsContinent) {
				if (BOSS_ATTACK_DATA == null) {
					SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
				} else if (BOSS_ATTACK_DATA.Length == 0) {
					SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
				} else {
					SetAnimation(BOSS_ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
				}
			} else {
				SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
			}
		} else {
			SetAnimation(ATTACK_DATA[curAttackNumber], (ActionState)(11 + curAttackNumber));
		}

		SetMonsterDirection(EnemyObject.transform.position, 0f);
		setPenetrateType(CurrentAnimationData);
		SetAttackData(false, false);
	}

	/// <summary>
	/// Skill n maps to the ActionState value 15 + n, so skill 1 is state 16. The boss or unique
	/// override arrays are chosen the same way as for attacks. The attack data is set as a skill,
	/// and a buff comes from the AI's secondary skill data.
	/// </summary>
	public void Set_AttackSkill(int _SkillNumber)
	{
		resetNavMesh();

        if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
			SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
		} else if (MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
			if (BOSS_SKILL_DATA == null) {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			} else if (BOSS_SKILL_DATA.Length == 0) {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			} else {
				SetAnimation(BOSS_SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			}
		} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			if (IsContinent) {
				if (BOSS_SKILL_DATA == null) {
					SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				} else if (BOSS_SKILL_DATA.Length == 0) {
					SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				} else {
					SetAnimation(BOSS_SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				}
			} else {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			}
		} else {
			SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
		}

		SetMonsterDirection(EnemyObject.transform.position, 0f);
		setPenetrateType(CurrentAnimationData);
		SetAttackData(true, false);
		SetBuffData(AI_Module.NowSecondarySkillData);
	}

	/// <summary>
	/// Chooses the skill clip the same way as Set_AttackSkill. It does not face the enemy or set
	/// attack data. Instead it spawns a ground heal effect and applies the AI's primary skill data
	/// as healing. It also clears IsKnockBack so any knock-back in progress stops.
	/// </summary>
	public void Set_HealSkill(int _SkillNumber)
	{
		resetNavMesh();
		
		if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) {
			SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
		} else if (MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
			if (BOSS_SKILL_DATA == null) {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			} else if (BOSS_SKILL_DATA.Length == 0) {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			} else {
				SetAnimation(BOSS_SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			}
		} else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			if (IsContinent) {
				if (BOSS_SKILL_DATA == null) {
					SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				} else if (BOSS_SKILL_DATA.Length == 0) {
					SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				} else {
					SetAnimation(BOSS_SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
				}
			} else {
				SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
			}
		} else {
			SetAnimation(SKILL_DATA[_SkillNumber], (ActionState)(15 + _SkillNumber));
		}

		CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);
		SetHealData(AI_Module.NowPrimarySkillData);
		IsKnockBack = false;
	}

	/// <summary>
	/// Turns the monster toward the current enemy, for callers outside this class.
	/// </summary>
	public void SetDirection_OutOrder()
	{
		SetMonsterDirection(EnemyObject.transform.position, 0f);
	}

	/// <summary>
	/// Sets the damage count_ billboard.
	/// </summary>
	/// <param name="nDamageCount">Damage count.</param>
	private void SetDamageCount_Billboard(float nDamageCount, bool bCritical, bool _IsTrouble)
	{
		// Takes the first inactive label from a fixed pool. If every label is active, or the pool
		// is empty, the number is not shown.
		int newSelectNumber = -1;
		
		if (DamageCountObjectList.Count == 0) {
			return;
		}
		
		for (int k = 0; k < DamageCountObjectList.Count; ++k) {
			if (!DamageCountObjectList[k].activeSelf) {
				newSelectNumber = k;
				break;
			}
		} 
		
		if (newSelectNumber == -1) {
			return;
		}
		
		DamageCountObjectList[newSelectNumber].SetActive(true);
		UILabel newLabel = DamageCountObjectList[newSelectNumber].GetComponent<UILabel>();
		newLabel.text = nDamageCount.ToString();
		
		TweenPosition newTweenPosition = DamageCountObjectList[newSelectNumber].GetComponent<TweenPosition>();
		
		newTweenPosition.enabled = true;
		newTweenPosition.ResetToBeginning();

		newTweenPosition.PlayForward();

		// Labels start near the monster at a random height of 5 plus 0 to 140 in steps of 20,
		// since the integer Random.Range excludes 8. They rise 200 from there. Modungeon games use
		// a different origin.
		int originY = 5;
		int originX = 0;

		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			originX = 1600;
			originY = -900;
		}

		newTweenPosition.from.x = originX;
		newTweenPosition.from.y = originY + (Random.Range(0, 8) * 20);
		newTweenPosition.from.z = -60f;
		
		newTweenPosition.to.x = originX;
		newTweenPosition.to.y = newTweenPosition.from.y + 200f;
		newTweenPosition.to.z = -60f;
		
		// Critical hits start large and shrink over 0.5 s after a 0.05 s delay. Devil and boss
		// labels use smaller sizes than other monsters. In modungeon games only non-critical
		// labels are enlarged to 1.8.
		if (bCritical) {
			if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
				MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
				DamageCountObjectList[newSelectNumber].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
				iTween.ScaleTo(DamageCountObjectList[newSelectNumber], iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 0.5f, "delay", 0.05f));
			} else {
				DamageCountObjectList[newSelectNumber].transform.localScale = new Vector3(3f, 3f, 3f);
				iTween.ScaleTo(DamageCountObjectList[newSelectNumber], iTween.Hash("x", 2.1f, "y", 2.1f, "z", 2.1f, "time", 0.5f, "delay", 0.05f));
			}

			newLabel.color = new Color(1f, 0.3f, 0f);
		} else {
			if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
				MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) {
				DamageCountObjectList[newSelectNumber].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			} else {
				DamageCountObjectList[newSelectNumber].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			}

			newLabel.color = new Color(1f, 1f, 0f);

			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
				DamageCountObjectList[newSelectNumber].transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
			}
		}
		
		// The trouble colour replaces both the critical and the normal colour.
		if (_IsTrouble) {
			newLabel.color = new Color (0f, 0.32f, 1f);
		}

		// Hits within 0.7 s of the previous one get rising depth, so newer numbers draw on top.
		// After a longer gap the depth goes back to 5.
		if (Time.time - NumberStartTime > 0.7f) {
			NumberTextDepth = 5;
		} else {
			NumberTextDepth += 1;
		}

		newLabel.depth = NumberTextDepth;
		
		NumberStartTime = Time.time;
		
		StartCoroutine(CorutineDamageCount(newSelectNumber));
	}

	/// <summary>
	/// 데미지 오브젝트 실행후 끄기
	/// </summary>
	/// <returns>The damage object.</returns>
	/// <param name="_SelectNumber">Select number.</param>
	private IEnumerator CorutineDamageCount(int _SelectNumber)
	{
		// After 0.7 s, matching the depth window, the label is turned off and becomes free in the
		// pool again.
		yield return new WaitForSeconds(0.7f);
		
		DamageCountObjectList[_SelectNumber].SetActive(false);
	}

	/// <summary>
	/// Turns off the given object after _Time seconds.
	/// </summary>
	private IEnumerator CorutineDamageObject(GameObject _DamageObject, float _Time)
	{
		yield return new WaitForSeconds (_Time);

		_DamageObject.SetActive(false);
	}

	/// <summary>
	/// The gauge hides itself 3 s after HpGaugeStartTime and is not shown again here. Until then it
	/// shows current HP over max HP, with both truncated to int and the division forced to float.
	/// Example: 250.7 over 1000 gives 0.25.
	/// </summary>
	private void UpdateHP_Gauge()
	{
		if (HP_Gauge == null) {
			return;
		}

		if (Time.time - HpGaugeStartTime >= 3f) {
			HP_Gauge.gameObject.SetActive(false);
		} else {
			HP_Gauge.value = ((int)MonsterHP * 1f) / (int)Datas.maxHp;
        }
	}

	/// <summary>
	/// Starts a hit flash unless one is already running or shadow mode is on. It keeps the current
	/// shadow alpha, so transparency survives the flash.
	/// </summary>
	private void SetColorChange()
	{	
		if (IsColorChange) {
			return;
		}

		if (IsShadowMode) {
			return;
		}
		
		StartColorChangeTime = Time.time;
		IsColorChange = true;
		SetTextureChange(true);
		
		setObjectColor(new Color (1f, 1f, 1f, ShadowColor.a));
	}

	/// <summary>
	/// The flash lasts 0.12 s, or 0.06 s in modungeon games. After that the texture is restored and
	/// the colour is rebuilt from the active trouble list. In shadow mode with an empty list, the
	/// colour is left as it is.
	/// </summary>
	private void UpdateColorChange()
	{
		if (!IsColorChange) {
			return;
		}

		float newChangeTime = 0.12f;

		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			newChangeTime = 0.06f;
		}

		if (Time.time - StartColorChangeTime > newChangeTime) {
			IsColorChange = false;
			SetTextureChange(false);

			if (TroubleDataList.Count > 0) {
				setObjectColor(GetTroubleDataColor(TroubleDataList));
			} else {
				if (IsShadowMode) {
					return;
				}
				
				setObjectColor(GetTroubleDataColor(TroubleDataList));
			}
		}
	}

	/// <summary>
	/// 죽을 때 어웨이크 펫 스킬이 사용되었는 지 체크
	/// </summary>
	/// <param name="_type"></param>
	private void inDeathDisableAwakenPetSkill(BUFF_TYPE _type) {
		// Uses the first trouble entry whose BuffIndex matches. If that entry came from a pet
		// awaken skill, a ground break effect is spawned for freeze or confusion. Any other type,
		// or no match, does nothing.
		var newTroubleData = TroubleDataList.Find(row => row.BuffIndex == _type);

        if (newTroubleData == null) {
            return;
        }

		var newAwakenPetSkillData = newTroubleData;

		if (newAwakenPetSkillData != null) {
			if (newAwakenPetSkillData.IsPetAwakenSkill == true) {
				switch (newAwakenPetSkillData.BuffIndex) {
					case BUFF_TYPE.FREEZE_DAMAGE_TYPE:
						CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
						break;
					case BUFF_TYPE.CONFUSION_TYPE:
						CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
						break;
				}
			}
		}
	}
}
