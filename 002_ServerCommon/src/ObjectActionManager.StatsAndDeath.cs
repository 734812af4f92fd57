/*
 * Runs a game object's per-frame combat state: awakening stat changes, timed passive skills,
 * attack and move speed, animation playback, death, knockback, confusion wandering and floating
 * damage or heal numbers. Most methods read and write fields of the same component and its
 * pLeaderData (stats, passive list, trouble list), so one method's result feeds the next. For
 * example, SetAnimation resets a motion's speed to 1 and its trigger flags, and UpdateAttackSpeed
 * or SetMoveSpeed then rescale the playing clip. SetDeath tears down buffs, passives and special
 * skills, then plays the die motion, applies knockback and ends the battle. The remaining members
 * are accessors over flags and values kept on this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer;

/// <summary>
/// Object의 움직임 정의
/// </summary>
public partial class ObjectActionManager : MonoBehaviour
{

/// <summary>
/// 힘 주기
/// </summary>
private void ChangeStat(AWAKENING_STAT_OPTION idx, float skillpower, float maxpower)
        {
            // Adds skillpower to the stat chosen by idx and caps it at maxpower only when maxpower
            // is positive; zero or negative means no cap. Example: atkPW 90, skillpower 20,
            // maxpower 100 gives 110, clamped to 100. An idx with no case changes nothing.
            switch (idx)
            {
                case AWAKENING_STAT_OPTION.ATK_POWER:
                    pLeaderData.ObjectAdapterData.atkPW += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.atkPW > maxpower)
                        pLeaderData.ObjectAdapterData.atkPW = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.DEF_POWER:
                    pLeaderData.ObjectAdapterData.defPW += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.defPW > maxpower)
                        pLeaderData.ObjectAdapterData.defPW = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.CURRENT_HP:
                    pLeaderData.ObjectAdapterData.curHpPersent += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.curHpPersent > maxpower)
                        pLeaderData.ObjectAdapterData.curHpPersent = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.MAX_HP:
                    pLeaderData.ObjectAdapterData.maxHp += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.maxHp > maxpower)
                        pLeaderData.ObjectAdapterData.maxHp = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.ATK_SPEED:
                    pLeaderData.ObjectAdapterData.atkSPD += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.atkSPD > maxpower)
                        pLeaderData.ObjectAdapterData.atkSPD = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.MOVE_SPEED:
                    pLeaderData.ObjectAdapterData.movSPD += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.movSPD > maxpower)
                        pLeaderData.ObjectAdapterData.movSPD = maxpower;
                    break;
                // Critical damage is a range, so both its lower and upper bounds are raised by the
                // same amount and each is clamped separately to the same cap.
                case AWAKENING_STAT_OPTION.CRI_DAMAGE:
                    pLeaderData.ObjectAdapterData.minCriD += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.minCriD > maxpower)
                        pLeaderData.ObjectAdapterData.minCriD = maxpower;
                    pLeaderData.ObjectAdapterData.maxCriD += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.maxCriD > maxpower)
                        pLeaderData.ObjectAdapterData.maxCriD = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
                    pLeaderData.ObjectAdapterData.decSkillCool += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.decSkillCool > maxpower)
                        pLeaderData.ObjectAdapterData.decSkillCool = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME:
                    pLeaderData.ObjectAdapterData.summontime += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.summontime > maxpower)
                        pLeaderData.ObjectAdapterData.summontime = maxpower;
                    break;
                case AWAKENING_STAT_OPTION.SP_POWER:
                    pLeaderData.ObjectAdapterData.spPW += skillpower;
                    if (maxpower > 0 && pLeaderData.ObjectAdapterData.spPW > maxpower)
                        pLeaderData.ObjectAdapterData.spPW = maxpower;
                    break;
            }
        }

        //---------------------------------------------------------------------------------passive
protected void UpdatePassiveData()
{
    // Runs each frame and advances only timed passives: entries that are inactive, have a
    // SkillTime of 0 or are not one of the listed area or shield types are skipped. When an
    // entry's elapsed time reaches SkillTime, its type-specific teardown runs and the entry is
    // removed through DeletePassiveData.
    for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
    {
        if (!pLeaderData.PassiveSkillList[i].IsPassiveActive) continue;

        if (pLeaderData.PassiveSkillList[i].SkillTime == 0) continue;

        if (pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.RESERVATION_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE
            && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.DEPRAVED_AREA) continue;
        // 스킬 시간이 있는경우에만 들어옴

        if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
        {
            // A reservation passive counts down only while it is active, and it sets invincibility
            // again on every frame it runs, so the flag stays on for the whole duration.
            if (!this.IsReservationActive) continue;
            this.IsInvensible = true;
        }

        // PassiveStartTime accumulates frame time as elapsed seconds. Example: SkillTime 3 at 60
        // fps expires after about 180 frames.
        pLeaderData.PassiveSkillList[i].PassiveStartTime += Time.deltaTime;
        if (pLeaderData.PassiveSkillList[i].PassiveStartTime >= pLeaderData.PassiveSkillList[i].SkillTime)
        {
                // 적용시간 만료
                switch (pLeaderData.PassiveSkillList[i].PassiveType)
                {
                    // When the reservation ends, the invincibility it granted is removed and HP is
                    // set to 0. The scene's toon light texture and the cubemap on every child
                    // renderer of the animation object are then reapplied.
                    case AWAKENING_SKILL_TYPE.RESERVATION_TYPE:
                        {
                            IsInvensible = false;
                            this.IsReservationActive = false;
                            pLeaderData.CurrentHP = 0;                            
                            Texture tempTexture = GameObject.Find("ToonLightTextureData").GetComponent<ToonLightSetCS>().ToonLightTexture;
                            ManagerCS.instance.setToonLightTexture(tempTexture);

                            Transform[] childTransforms = this.AnimationObject.transform.GetComponentsInChildren<Transform>();
                            for (int k = 0; k < childTransforms.Length; k++)
                                if (childTransforms[k].renderer != null)
                                    ManagerCS.instance.ChangeCubemap(childTransforms[k].gameObject);

                            break;
                        }
                    // Ending the divine shield hides its separate shield gauge on the billboard
                    // UI.
                    case AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE:
                        {
                            this.bDivineShield = false;
                            this.UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
							break;
                        }
                    // bEyeCatchingActiveEnd records that the effect has just finished, separately
                    // from clearing the active flag.
                    case AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE: 
                        {
                            this.bEyeCatchingActive = false;
                            this.bEyeCatchingActiveEnd = true;
							break;
                        }
                    case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE:
                        {
                            this.bGravityAreaActive = false;
                            break;
                        }
                    // The corruption effect is sent to real-time arena peers by its clone name.
                    // THUNDER_FURY and BURNING_AREA have no teardown case and are only deleted.
                    case AWAKENING_SKILL_TYPE.DEPRAVED_AREA:
                        {
                            Send_RealTimeArenaDamageEffect("e_transcendence_corruption(Clone)", EFFECT_ROOT_TYPE.NONE_TYPE);
                            break;                        
                        }
                }

                DeletePassiveData(pLeaderData.PassiveSkillList[i].PassiveType);
        }
    }
}

    //---------------------------------------------------------------------------------speed

        /// <summary>
        /// 공격속도 
        /// </summary>
        /// <param name="_motion"></param>
        protected void UpdateAttackSpeed(AnimationData _motion)
        {
            // Bonus attack speed from awakening stats; it stays 0 when ObjectAdapterData is null.
            float AWard = 0;

            if( pLeaderData.ObjectAdapterData != null)
            {
                AWard = (float)pLeaderData.ObjectAdapterData.atkSPD;
            }

            // Speed is the sum of percentage terms divided by 100. Example: base 100, +20
            // increase, -10 decrease, 0 original, 0 bonus gives 110 / 100 = 1.1x clip speed.
            float percentage = (pLeaderData.Datas.atkSPD
            + IncreaseAttackSpeedPersent
            + DecreaseAttackSpeedPersent
            + OriginalAttackSpeedPersent
            + AWard) / 100.0f;

            AnimationObject.animation[_motion.Animation_Name].speed = percentage;
        }

        /// <summary>
        /// 스피드 계산 식에 의해 속도 배율을 반환 합니다.
        /// </summary>
        /// <param name="_Acceleration"></param>
        /// <returns></returns>
        protected float SetSpeed(float _Acceleration)
        {
            // Returns the move-speed multiplier without applying it. SetMoveSpeed and
            // ReturnGuildPvpMove repeat the same formula but apply the result.
            float Acceleration = _Acceleration;

			// Only a third of base move speed above or below 100 counts. Example: movSPD 130 gives
			// 100 + 30/3 = 110, and with no modifiers and acceleration 1 the multiplier is 1.1.
			float valueSupport = 100.0f + ((pLeaderData.Datas.movSPD - 100)/3);
            float percentage = (valueSupport
                + IncreaseMoveSpeedPersent
                + IncreaseMoMoveSpeedPersent
                + DecreaseMoveSpeedPersent
                + OriginalMoveSpeedPersent) / 100.0f * Acceleration;

            return percentage;
        }

        /// <summary>
        /// 스피드
        /// </summary>
        /// <param name="_Acceleration"></param>
        protected void SetMoveSpeed(float _Acceleration)
        {
            // Applies the move-speed multiplier to both the current clip and the NavMesh agent, so
            // the run animation stays in step with ground speed. It uses CurrentAnimationData, so
            // a motion must already have been set.
            float Acceleration = _Acceleration;

			float valueSupport = 100.0f + ((pLeaderData.Datas.movSPD - 100)/3);
			float percentage = (valueSupport
                + IncreaseMoveSpeedPersent
                + IncreaseMoMoveSpeedPersent
                + DecreaseMoveSpeedPersent
                + OriginalMoveSpeedPersent) / 100.0f * Acceleration;

			AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = percentage;
			// Agent speed is the base MoveSpeed scaled by the multiplier. Example: MoveSpeed 4 and
			// multiplier 1.1 give 4.4.
			pNavMesh.speed = MoveSpeed * percentage;
        }

		//********************************NavMesh 리셋
		protected void resetNavMesh()
        {
            // Stops the agent in place: it halts, clears its path and targets its own position, so
            // no leftover destination pulls it again. A disabled agent, for example after
            // EndNavMesh, is left untouched.
            if (pNavMesh == null)
            {
                Debug.LogError("Navmesh Null");
                return;
            }
			if (!pNavMesh.enabled) return;
			
			pNavMesh.Stop();
			pNavMesh.ResetPath();
			pNavMesh.SetDestination(CurrentTransform.position);
		}

		/// <summary>
		/// Disables the NavMesh agent; later resetNavMesh calls then return early.
		/// </summary>
		public void EndNavMesh() {
			pNavMesh.enabled = false;
		}

	/// <summary>
	/// Moves the agent directly each frame instead of along a path, at twice MoveSpeed scaled by
	/// the move-speed multiplier. It must be called every frame. If dest equals curr, the
	/// normalized direction is zero and nothing moves.
	/// </summary>
	protected void ReturnGuildPvpMove(Vector3 dest, Vector3 curr)
	{
		this.pNavMesh.ResetPath();

		float valueSupport = 100.0f + ((pLeaderData.Datas.movSPD - 100)/3);
		float percentage = (valueSupport
							+ IncreaseMoveSpeedPersent
							+ IncreaseMoMoveSpeedPersent
							+ DecreaseMoveSpeedPersent
							+ OriginalMoveSpeedPersent) / 100.0f;

		// Multiplying by Time.deltaTime turns the speed into a per-frame displacement. Example:
		// MoveSpeed 3, multiplier 1 and a 0.02 s frame move 3 * 2 * 0.02 = 0.12 units.
		pNavMesh.Move((dest - curr).normalized * (MoveSpeed*2) * percentage * Time.deltaTime);
	}


		//------------------------------------------------------------------------tutorial  move
        public void TutorialSetTalkMove(Vector3 dest)
        {
            // Flags the tutorial talk walk, sends the agent to dest and runs at 1.5x the normal
            // move multiplier.
            IsTutorialTalk = true;

            pNavMesh.ResetPath();
            pNavMesh.SetDestination(dest);

            SetMoveSpeed(1.5f);
        }
		//------------------------------------------------------------------------motion setting
        public void SetAnimation(AnimationData motion, bool _IsAttackType = false)
        {
            // Nothing changes when the motion is null, the object is in stone mode or the clip is
            // not on the animation component. The current motion then stays as it was.
            if (motion == null) return;
            if (IsStoneMode) return;

            AnimationClip motionClip = AnimationObject.animation.GetClip(motion.Animation_Name);
            if (motionClip == null) return;

            // CrossFade_Mode blends over 0.2 s; otherwise all clips are stopped and the new one
            // starts at once.
            if (motion.CrossFade_Mode)
            {
                AnimationObject.animation.CrossFade(motion.Animation_Name,
                                               0.2f);

            }
            else
            {
                AnimationObject.animation.Stop();
                AnimationObject.animation.Play(motion.Animation_Name);
            }

            if (motion.ActionInfo != null)
            {
                if (motion.ActionInfo.IsScaleUp)
                {
                    // The scale reset is requested before localScale is multiplied. ScaleSize is
                    // also what IsCancelMotion uses to restore a uniform scale when an attack is
                    // cut short.
                    ManagerCS.instance.StartCoroutineScaleReset(ref ScaleSize, CurrentTransform, motion.ActionInfo.ScaleUpTime);
                    CurrentTransform.localScale *= motion.ActionInfo.ScaleUpSize;
                }
            }

            AnimationObject.animation.wrapMode = motion.Animation_Wrap;
            // Speed is reset to 1 on every start, so callers must apply UpdateAttackSpeed or
            // SetMoveSpeed afterwards to get scaled playback.
            AnimationObject.animation[motion.Animation_Name].speed = 1;

            // The motion's timer and start position are reset because other per-frame code
            // measures cancel time and motion movement from them.
            motion.AnimationStartTime = 0;
            motion.MoveStartPosition = CurrentTransform.position;
            motion.IsAttackType = _IsAttackType;

            CurrentAnimationData = motion;
            IsMotionMoveLock = false;

            //send msg reset
            for (int i = 0; i < motion.SendMsgList.Length; i++)
            {
                motion.SendMsgList[i].AlreadyCall = false;
            }

            //effect reset
            for (int i = 0; i < motion.EffectSetting.Length; i++)
            {
                motion.EffectSetting[i].isEffect = false;
            }

            //sound reset
            for (int i = 0; i < motion.SoundSetting.Length; i++)
            {
                motion.SoundSetting[i].isSoundOn = false;
            }

            for (int i = 0; i < motion.MoveSetting.Length; i++)
            {
                motion.MoveSetting[i].IsMoveStart = false;
            }

            IsFirstAttack = false;

            // Whether the object is hidden follows the motion, so each new motion can turn hiding
            // on or off.
            IsHide = motion.IsHideType;
        }

        private IEnumerator CorutineScaleReset(Transform _Transform, float _Time)
        {
            // Records only the x component of the current scale, waits _Time seconds, then
            // restores a uniform scale from it. It acts on CurrentTransform.
            this.ScaleSize = CurrentTransform.localScale.x;

            yield return new WaitForSeconds(_Time);

            CurrentTransform.localScale = Vector3.one * ScaleSize;
        }
        //------------------------------------------------------------------------state function
        protected bool IsPlayAnimation(AnimationData motion)
        {
            // True while the motion's clip is playing on the animation component.
            return AnimationObject.animation.IsPlaying(motion.Animation_Name);
        }

        //------------------------------------------------------------------------random function
        protected bool IsChance(float chance)
        {
            // The chance is a percentage: Range(0, 100) yields an integer 0 to 99. A chance of 0
            // is never true, 100 is always true, and 30 succeeds on 30 of the 100 values.
            return UnityEngine.Random.Range(0, 100) < chance;
        }

        //------------------------------------------------------------------------etc function
        private void inDeathDisableAwakenPetSkill( BUFF_TYPE _type )
        {
          // Finds the first trouble whose BuffIndex matches _type. Only troubles applied by an
          // awakened pet skill spawn their break or end effect on the ground when the object dies.
          BuffObjectData buff = pLeaderData.TroubleDataList.Find( delegate(BuffObjectData row) { return row.BuffIndex == _type; } );
          if( buff != null && buff.IsPetAwakenSkill == true )
          {
            switch( buff.BuffIndex )
            {
            case BUFF_TYPE.FREEZE_DAMAGE_TYPE:
              CreateEffectObject( AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
              break;
            case BUFF_TYPE.CONFUSION_TYPE:
              CreateEffectObject( AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
              break;
            }
          }
        }

        public void SetDeath( BattleManager _pBattleManager = null, Figo TestTime = null)
        {
            // Runs at most once per death, because IsHeroDeath is set further down. The
            // friend-recall branch returns before setting it.
            if (IsHeroDeath) return;

            // A stone trouble may sit in either buff slot, so both are checked. The result decides
            // the sink-and-hide step at the end.
            bool IsStoneTrouble = false;
            if(pLeaderData.TroubleDataList.Find(delegate(BuffObjectData row) { return row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE; }) != null)
                IsStoneTrouble = true;

            if(pLeaderData.TroubleDataList.Find(delegate(BuffObjectData row) { return row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE; }) != null)
                IsStoneTrouble = true;

            // These lookups read TroubleDataList, so they must run before ResetTroubleData below.
            inDeathDisableAwakenPetSkill( BUFF_TYPE.FREEZE_DAMAGE_TYPE );
            inDeathDisableAwakenPetSkill( BUFF_TYPE.CONFUSION_TYPE );

            // Switches back to the main animation resource before the die motion is played.
            SetLeaderAnimationObject(HeroAnimationResourceType.Main);
            Debug.LogWarning("------------ LEADER DEATH ---------------");

            if (IsShadowMode) SetShadowShaderChange(false, false);

            ResetTroubleData();
            ResetBuffData();
            ResetHealData();
            ResetPassiveData();

            //RTA-----------------------s
            ResetRTA_SpecialSkill();
            //RTA-----------------------e

            int nPassiveIndex = 0;
            // If an A13 or A10 passive is present, every matching third skill object is destroyed,
            // and its effect's name is first sent to arena peers so their copies are removed as
            // well.
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out nPassiveIndex) ||
                IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out nPassiveIndex))
            {
                for (int i = 0 ; i < skillThirdList.Count ; ++i)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE
                        || skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE)
                    {
                        if (skillThirdList[i] != null)
                        {
                            GameObject effect = skillThirdList[i].GetEffectObject();
                            if(effect != null) Send_RealTimeArenaDamageEffect(effect.name, EFFECT_ROOT_TYPE.NONE_TYPE);
                            skillThirdList[i].Death();
                        }
                    }
                }
            }

            // For an A6 passive, the third skill's parent object is told it was hit, after the
            // same effect-name broadcast.
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out nPassiveIndex))
            {
                for (int i = 0 ; i < skillThirdList.Count ; ++i)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
                    {
                        if (skillThirdList[i] != null)
                        {
                            GameObject effect = skillThirdList[i].GetEffectObject();
                            if(effect != null) Send_RealTimeArenaDamageEffect(effect.name, EFFECT_ROOT_TYPE.NONE_TYPE);
                            skillThirdList[i].GetParent6().Hited();
                        }
                    }
                }
            }

            // HP is forced to 0 and the agent is stopped in place. The layer is then moved to
            // NotCollision_Layer so other objects no longer collide with the body.
            pLeaderData.CurrentHP = 0;

			this.resetNavMesh();
			this.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
            // The object color is recomputed from the trouble list after the reset above.
            setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));

            // With a friend recall, control passes to the friend. No die motion plays, IsHeroDeath
            // stays false and the game does not end here.
            if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
            {
                if (_pBattleManager != null)
                {
                    _pBattleManager.SetFriendToLeader();
                    _pBattleManager.SetUIFriendButton();
                }
                return;
            }

            // The die motion is started before the death flag is set. SetAnimation returns early
            // in stone mode, in which case no die clip plays.
            SetAnimation(DIE_DATA, false);

            IsHeroDeath = true;

            bEyeCatchingActiveEnd = true;
            if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE )
            {
              // The knockback starts at once and lasts 1 s. Its distance of -2 pushes the body 2
              // units backward along its facing. Outside the MODUNGEON game type the battle
              // manager is also told the game ended with a loss flag.
              SetKnockBack( 0.0f, 0.0f, 1f, -2.0f, EaseType.linear );   // 넉백 
            if (_pBattleManager != null) _pBattleManager.SetGameEnd(false);
            }

            // A stoned body is sunk 10 units below ground and its shadow hidden, so the leftover
            // stone pose is not visible.
            if (IsStoneTrouble)
            {
                CurrentTransform.GetComponentInChildren<Animation>().transform.Translate(new Vector3(0, -10, 0));
                ManagerCS.instance.FindTransform(CurrentTransform, "Shadow").gameObject.SetActive(false);
            }
        }

//-------------------------------------------------------------------------------------
    #region [Change]
    //-------------------------------------------------------
    protected void SetDamageCount_Billboard(float nDamageCount, bool _IsTrouble = false, int _AttackCombatUIdx = -1, CREATURE_TYPE _CreatureType = CREATURE_TYPE.NONE)
    {
    	// Spawns a floating damage label under the billboard. Its start height is 5 plus a random
    	// step of 20, giving 5 to 145, and it rises 200 units from there.
    	GameObject refCount = NGUITools.AddChild(this.UI_BillboardObject, DamageNumberObject);
    	refCount.layer = LayerMask.NameToLayer("SubCamera_Layer");
      
    	TweenPosition refPos = refCount.GetComponent<TweenPosition>();
    	refPos.from.y = 5 + UnityEngine.Random.Range(0, 8) * 20;
    	refPos.to.z = -60;
    	refPos.to.y = 200 + refPos.from.y;

    	UILabel refNumber = refCount.GetComponent<UILabel>();
    	refNumber.text = nDamageCount.ToString();

      // Every displayed damage number also refreshes the holy field heal and is sent to arena
      // peers as either trouble or normal damage text.
      UpdateHollyField_Heal();

      if( _IsTrouble )
        Send_RealTimeArenaDamageText(nDamageCount, ServerCommon.RealTimeArena.DamageType.Trouble);
      else
        Send_RealTimeArenaDamageText(nDamageCount, ServerCommon.RealTimeArena.DamageType.Damage);

      // In PvP, damage from non-pet sources is added to the running total and to a per-attacker
      // record keyed by the attacker's combat index. A missing index, 0 or below, is only logged.
      if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE && _CreatureType != CREATURE_TYPE.PET_TYPE)
      {
          if (_AttackCombatUIdx <= 0)
          {
              Debug.LogError("AttackCombatData Null");
          }
          else if (_AttackCombatUIdx > 0)
          {
              this.ReceiveDamage += nDamageCount;

              // One record per attacker index is kept: an existing record is increased, otherwise
              // a new one is added.
              PvpReceiveInfo _Info = PvpReceiveDamages.Find(row => row.Idx == _AttackCombatUIdx);
              if (_Info != null)
              {
                  _Info.PlusReceiveValue(nDamageCount);
              }
              else
              {
                  PvpReceiveInfo _NewInfo = new PvpReceiveInfo();
                  _NewInfo.SetInfo(_AttackCombatUIdx, nDamageCount);
                  PvpReceiveDamages.Add(_NewInfo);
              }
          }
      }

    	if (_IsTrouble)
    	{
    		// Trouble damage is shown in blue; other damage keeps the prefab's color.
    		refNumber.color = new Color( 0/255.0f, 82/255.0f, 255/255.0f );
    	}

    	refCount.transform.localScale = new Vector3( 1.1f, 1.1f, 1.1f );

    	// Numbers spawned within 0.7 s of the previous one get a rising depth so newer ones draw
    	// on top. After a gap the depth restarts at 0. Each label is destroyed after 0.7 s.
    	if (Time.time - NumberStartTime > 0.7f)  NumberTextDepth = 0;
    	else ++NumberTextDepth;
    	refNumber.depth = NumberTextDepth;
    	NumberStartTime = Time.time;
    	Destroy(refCount, 0.7f);
    }

    protected void SetKnockBack(float _StartTime, float _MoveStartTime, float _MoveEndTime, float _MoveDistance, EaseType _EaseCurve, bool _IsAtkAnimation = false)
        {
            // A zero end time means no knockback, and all knockback state is left unchanged.
            if (_MoveEndTime == 0) return;

            // Knockback forced by an attack animation does not set IsKnockBack. It is only
            // recorded through IsAtkKindAnimationForcedMovement.
            if(!_IsAtkAnimation) IsKnockBack = true;

            IsAtkKindAnimationForcedMovement = _IsAtkAnimation;       // 5-7 어택 타입 강제 넉백당하는 패시브에 의해 추가됨..
            KnockBack_StartPosition = CurrentTransform.position;
            // The end point lies along the current facing. A negative distance pushes backward;
            // for example -2 ends 2 units behind.
            KnockBack_EndPosition = CurrentTransform.position + CurrentTransform.forward * _MoveDistance;
            KnockBack_PlayStartTime = _StartTime;
            KnockBack_MoveStartTime = _MoveStartTime;
            KnockBack_MoveEndTime = _MoveEndTime;
            KnockBack_EaseCurve = _EaseCurve;
        }

        protected void UpdateStunMode()
        {
            // Replays the stun motion whenever no clip is playing, so a stunned object loops it
            // for as long as this is called.
            if (!AnimationObject.animation.isPlaying)
            {
                SetAnimation(STUN_DATA, false);
            }
        }

        /// <summary>
        /// Drives random wandering while confused, with the first confusion trouble found in either
        /// buff slot. That trouble's BuffTicStartTime serves as the timer for a two-state cycle.
        /// </summary>
        protected void UpdateConfusionMode()
        {
            BuffObjectData refConfusion = null;
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE
                    || pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE)
                {
                    refConfusion = pLeaderData.TroubleDataList[i];
                    break;
                }
            }
            if (refConfusion == null) return;

            refConfusion.BuffTicStartTime += Time.deltaTime;

            switch (ConfusionMoveState)
            {
                // State 0 waits 1.5 s and then picks a local direction. Range(0, 3) gives 0, 1 or
                // 2, meaning back, right or left, so the Vector3.one default is always replaced.
                case 0:
                    if (refConfusion.BuffTicStartTime >= 1.5f)
                    {
                        ConfusionMoveState++;
                        refConfusion.BuffTicStartTime = 0;
                        int nRandomIndex = UnityEngine.Random.Range(0, 3);
                        Vector3 Direction = Vector3.one;

                        if (nRandomIndex == 0) Direction = Vector3.back;
                        else if (nRandomIndex == 1) Direction = Vector3.right;
                        else if (nRandomIndex == 2) Direction = Vector3.left;

                        SaveConfusionDirection = nRandomIndex;
                        Vector3 targetPos = Vector3.zero;
                        bool isMapFind = false;

                        // Tries 10 units out, then 9, and so on down to 1, casting straight down
                        // from 1 unit above each point. The first point over a MAP_COLLIDER is
                        // used. If none hits, targetPos stays at the 1-unit point.
                        for (int i = 10; i > 0; i--)
                        {
                            targetPos = CurrentTransform.TransformPoint(Direction * i);

                            RaycastHit[] hits = Physics.RaycastAll(targetPos + Vector3.up, Vector3.down * 2);
                            for (int k = 0; k < hits.Length; k++)
                            {
                                if (hits[k].transform.tag.Equals("MAP_COLLIDER"))
                                {
                                    isMapFind = true;
                                    break;
                                }
                            }
                            if (isMapFind == true) break;
                        }

                        pNavMesh.SetDestination(targetPos);
                        SetAnimation(RUN_DATA, false);
                    }
                    break;
                // State 1 keeps the run motion for 0.5 s, then idles, stops the agent and returns
                // to state 0. One full cycle lasts 2 s.
                case 1:
                    if (refConfusion.BuffTicStartTime >= 0.5f)
                    {
                        ConfusionMoveState = 0;
                        refConfusion.BuffTicStartTime = 0;
                        SetAnimation(BATTLE_IDLE_DATA, false);
                        resetNavMesh();
                    }
                    else
                    {
                        SetAnimation(RUN_DATA, false);
                    }
                    break;
            }
        }
        //-------------------------------------------------------------------function-------------------
        //5-11 걷기공격 취소 수정
        public bool IsCancelMotion(AnimationData _motion)
        {
            // An attack can be cancelled only once its elapsed time reaches AttackCancelTime
            // scaled by attack speed. Motions without action info or with a non-positive cancel
            // time are never cancellable.
            if (_motion == null || _motion.ActionInfo == null) return false;
            if (_motion.ActionInfo.AttackCancelTime <= 0) return false;

            float AWard = 0;

            if (pLeaderData.ObjectAdapterData != null)
            {
                AWard = (float)pLeaderData.ObjectAdapterData.atkSPD;
            }

            float percentage = pLeaderData.Datas.atkSPD
                + IncreaseAttackSpeedPersent
                + DecreaseAttackSpeedPersent
                + OriginalAttackSpeedPersent
                + AWard;

            // A faster attack speed shortens the wait. Example: AttackCancelTime 0.6 and
            // percentage 120 give 0.6 / 1.2 = 0.5 s.
            if (_motion.AnimationStartTime >= _motion.ActionInfo.AttackCancelTime / (percentage / 100.0f))
            {
                // Restores the uniform scale recorded in ScaleSize, so a cancelled scale-up motion
                // does not keep its enlarged size.
                CurrentTransform.localScale = Vector3.one * ScaleSize;  //351은 등에 활 들어다가 포물선 쏘는 모션이다 이거 캔슬시키면 coroution이 꼬임 그래서 ScaleSize라는 변수 만든다음에 대충 땜빵
                return true;
            }
            return false;
        }

        //190724 - 임시, 전격 모션 공격시 회피로직. 
        protected bool IsActionInvensibleType( AnimationData _AnimationData )
        {
            // Reports the motion's IsInvensible flag. A motion without action info counts as not
            // invincible.
            if(_AnimationData.ActionInfo == null){
                return false;
            }
            
            if(_AnimationData.ActionInfo.IsInvensible){
                return true;
            }

            return false;
        }
        
        protected void SetDestination(Vector3 _TargetPosition, Vector3 _AI_TargetPosition)
        {
            // Keeps the target only if a downward ray from 1 unit above it hits a MAP_COLLIDER.
            // Otherwise the AI target is used, and that target is not checked.
            RaycastHit[] hits = Physics.RaycastAll(_TargetPosition + Vector3.up, Vector3.down * 2);
            bool isMapFind = false;
            for (int k = 0; k < hits.Length; k++)
            {
                if (hits[k].transform.tag.Equals("MAP_COLLIDER"))
                {
                    isMapFind = true;
                    break;
                }
            }
            if (isMapFind == false)
            {
                _TargetPosition = _AI_TargetPosition;
            }
            pNavMesh.SetDestination(_TargetPosition);
        }

        //-------------------------------------------------------------------------------------
        public void SetLifeStealCount_Billboard(int _AbsorbCount, int _GiveObjectUidx = -1)
        {
            // Same floating-label scheme as the damage numbers, but green and with a smaller
            // random offset of 5 to 35 in steps of 10. It shares NumberStartTime and
            // NumberTextDepth, so interleaved damage and heal labels stack together.
            GameObject refCount = NGUITools.AddChild(this.UI_BillboardObject, DamageNumberObject);
            refCount.layer = LayerMask.NameToLayer("SubCamera_Layer");

            TweenPosition refPos = refCount.GetComponent<TweenPosition>();
            refPos.from.y = 5 + UnityEngine.Random.Range(0, 4) * 10;
            refPos.to.z = -60;
            refPos.to.y = 200 + refPos.from.y;

            UILabel refNumber = refCount.GetComponent<UILabel>();
            refNumber.text = _AbsorbCount.ToString();
            refNumber.color = Color.green;

            refCount.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            // In PvP, heals are tallied per giver index, and only when the index is positive.
            if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE && _GiveObjectUidx > 0)
            {
                PvpReceiveInfo _Info = PvpReceiveHeals.Find(row => row.Idx == _GiveObjectUidx);
                if (_Info != null)
                {
                    _Info.PlusReceiveValue(_AbsorbCount);
                }
                else
                {
                    PvpReceiveInfo _NewInfo = new PvpReceiveInfo();
                    _NewInfo.SetInfo(_GiveObjectUidx, _AbsorbCount);
                    PvpReceiveHeals.Add(_NewInfo);
                }
            }

            if (Time.time - NumberStartTime > 0.7f) NumberTextDepth = 0;
            else ++NumberTextDepth;
            refNumber.depth = NumberTextDepth;
            NumberStartTime = Time.time;
            Destroy(refCount, 0.7f);
        }

        #endregion
//-------------------------------------------------------------------------------------------------ADD 5-8 게임 도중에~!! 히드 넣어주는거에 사용한다.
        public bool GetHide()
        {
            // Returns whether the current motion marked the object as hidden, as set in
            // SetAnimation.
            return IsHide;
        }

        //--------------------------------------------------------

        protected void IncreaseStoneCount()
        {
            // Adds one to the stone counter; InitStoneCount sets it back to 0, and
            // GetStoneMaxCount and GetStoneDamege return the stored limit and damage.
            StoneCount++;
        }

        protected int GetStoneCount()
        {
            return StoneCount;
        }

        protected void InitStoneCount()
        {
            StoneCount = 0;
        }

        protected int GetStoneMaxCount()
        {
            return StoneMaxCount;
        }

        protected float GetStoneDamege()
        {
            return StoneDamege;
        }


        //--------------------------------------------------------
        #region [Lifesteal]

        public bool GetLifeSteal()
        {
            // Returns whether life steal is on; GetLifeStealPower returns its stored amount.
            return IsLifeSteal;
        }
        public float GetLifeStealPower()
        {
            return LifeStealPower;
        }

        #endregion


        #region [Add Troble]

		protected float GetCurseAddDamage_Damage()
		{
			// Accessors for extra damage values kept for the curse and awakened pet freeze, stun
			// and confusion troubles, plus flags for shadow mode and two awakened pet effects.
			return CurseAddDamage_Damage;
		}

        protected float GetPetAwakenFreezeAddDamage_Damage()
        {
            return PetAwakenFreezeAddDamage_Damage;
        }

        protected float GetPetAwakenStunAddDamage_Damage()
        {
            return PetAwakenStunAddDamage_Damage;
        }

        protected float GetPetAwakenConfusionAddDamage_Damage()
        {
            return PetAwakenConfusionAddDamage_Damage;
        }

		public bool GetShadowMode()
		{
			return IsShadowMode;
		}

        public bool GetIsPetAwakenWeaponChangeling()
        {
            return IsPetAwakenWeaponChangeling;
        }

        public bool GetIsPetAwakenDestroySoul()
        {
            return IsPetAwakenDestroySoul; 
        }
        #endregion

        public float GetDodgeChanceData()
        {
            // Returns the stored dodge chance value.
            return DodgeChanceData;
        }

        public bool GetReservationReady()
        {
            // Reservation has separate ready and active flags. UpdatePassiveData counts down only
            // while the active flag is set and clears it when time runs out.
            return this.IsReservationReady;
        }
        public bool GetReservationActive()
        {
            return this.IsReservationActive;
        }

        #region [Curse]
        public bool GetSeeWeekness()
        {
            // Accessors for the weak-point curse: whether it is on, and its damage, life steal and
            // chance values.
            return this.IsSeeWeekness;
        }
        public float GetSeeWeeknessDamagePower()
        {
            return SeeWeeknessDamagePower;
        }
        public float GetSeeWeeknessLifeStealPower()
        {
            return SeeWeeknessLifeStealPower;
        }
        public float GetSeeWeeknessChance()
        {
            return SeeWeeknessChance;
        }

        #endregion

        #region [VampireAcademy_28M-Special]
        public bool GetVampireArea()
        {
            // Returns whether the vampire area is on; GetVampireAreaLifeStealPower returns its
            // life steal amount.
            return this.IsVampireArea;
        }

        public float GetVampireAreaLifeStealPower()
        {
            return VampireAreaLifeStealPower;
        }

        #endregion VampireAcademy_28M-Special

        #region [ElectricArmor]

        protected float GetElectricArmorDistance()
        {
            // Accessors for the electric armor's range, damage percent, crit time and maximum
            // effect count as stored on this component.
            return ElectricArmorDistance;
        }

        protected float GetElectricArmorDamagePercent()
        {
            return ElectricArmorDamagePercent;
        }

        protected float GetElectricArmorCritTime()
        {
            return ElectricArmorCritTime;
        }

        protected int GetElectricArmorEffectMax()
        {
            return ElectricArmorEffectMax;
        }

        
        #endregion ElectricArmor
}
