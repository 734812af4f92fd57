/*
 * Times animation-driven sounds and messages against an attack-speed-scaled clock, builds the
 * combat stat snapshot handed to PlayCombatData before an attack, and starts or clears awakening
 * passives tied to the primary skill. Both Update methods derive the same speed percent from
 * leader data plus this manager's buff fields, so InitBuffPersent, which zeroes those fields and
 * rebuilds the base speeds, changes the timing of both. A skill attack first clears an active
 * fatal-blow passive, and for PRIMARY1 then rolls the fatal-blow and depraved-area passives before
 * the snapshot is sent. ActiveDepravedArea applies or reverts the depraved-area stat change, using
 * bSetDepravedArea so each happens once.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using ServerCommon;
using Soccer;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class ObjectActionManager : MonoBehaviour
{
    /// <summary>
    /// Animation이 보낼 함수설정 & 사운드 Play
    /// </summary>
    /// <param name="_Motion"></param>
    protected void UpdateMotionSound(AnimationData _Motion)
    {
        // Non-attack motions keep 100, so their sound times are used unscaled.
        float tmpAttackSpeedPersent = 100f;
        if (_Motion.IsAttackType)
        {
            float tmpObjectValue = 0f;
            if (pLeaderData.ObjectAdapterData != null)
            {
                tmpObjectValue = pLeaderData.ObjectAdapterData.atkSPD;
            }
            // The percent is a plain sum of the base stat, the buff fields and the adapter bonus;
            // for example, base 100 plus 30 original and 20 increase gives 150.
            tmpAttackSpeedPersent = pLeaderData.Datas.atkSPD + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + OriginalAttackSpeedPersent + tmpObjectValue;
        }

        SoundData tmpSoundData = null;
        float tmpPlaySoundTime = 0f;
        for (int i = 0; i < _Motion.SoundSetting.Length; i++)
        {
            tmpSoundData = _Motion.SoundSetting[i];
            // A flagged entry has already played, so each sound fires at most once until the flag
            // is cleared.
            if (tmpSoundData.isSoundOn)
            {
                continue;
            }

            // Higher attack speed pulls sounds earlier: at 150 percent, a sound set at 0.6 is due
            // at 0.6 / 1.5 = 0.4. A total of zero gives an infinite or NaN threshold, so the check
            // below fails.
            tmpPlaySoundTime = tmpSoundData.Sound_StartTime / (tmpAttackSpeedPersent / 100f);

            if (_Motion.AnimationStartTime >= tmpPlaySoundTime)
            {
                tmpSoundData.isSoundOn = true;
                SoundPlay.instance.Play(tmpSoundData.Sound_Number, SOUND_TYPE.EFFECT_TYPE, tmpSoundData.Sound_LoopTime);
            }
        }
    }

    /// <summary>
    /// Animation이 보낼 함수설정 & 사운드 Play
    /// </summary>
    /// <param name="_Motion"></param>
    protected void UpdateMotionSendMethod(AnimationData _Motion)
    {
        // Same attack-speed percent as UpdateMotionSound, so messages and sounds stay on the same
        // scaled timeline.
        float tmpAttackSpeedPersent = 100f;
        if (_Motion.IsAttackType)
        {
            float tmpObjectValue = 0f;
            if (pLeaderData.ObjectAdapterData != null)
            {
                tmpObjectValue = pLeaderData.ObjectAdapterData.atkSPD;
            }
            tmpAttackSpeedPersent = pLeaderData.Datas.atkSPD + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + OriginalAttackSpeedPersent + tmpObjectValue;
        }

        float tmpCall_Time = 0f;
        for (int i = 0; i < _Motion.SendMsgList.Length; i++)
        {
            if (_Motion.SendMsgList[i].AlreadyCall)
            {
                continue;
            }

            // DelayTime is scaled the same way; at 200 percent, a delay of 1.0 fires at 0.5.
            tmpCall_Time = _Motion.SendMsgList[i].DelayTime / (tmpAttackSpeedPersent / 100f);

            if (_Motion.AnimationStartTime >= tmpCall_Time)
            {
                // Unity's SendMessage calls the named method on the target GameObject's
                // components; the flag set next makes each entry fire only once.
                _Motion.SendMsgList[i].MethodObject.SendMessage(_Motion.SendMsgList[i].FunctionName);
                _Motion.SendMsgList[i].AlreadyCall = true;
            }
        }
    }


    /// <summary>
    /// Gathers the buffed stats and skill data and passes them to PlayCombatData for the coming
    /// attack; for skills, this also resets hit tracking and passives first.
    /// </summary>
    protected void SetAttackData(bool _IsSkill, int _AttackNum, ATTACK_KIND _ATK_KIND = ATTACK_KIND.NORMAL)
    {
        // Every attack starts from the base spPW; skill attacks add the adapter's spPW below.
        int additionalSpMp = pLeaderData.Datas.spPW;
        if (HitIDList == null)
        {
            HitIDList = new List<Hit_ID_SaveCalss>();
        }        
        // Reset before the passive checks, because CheckPlayPassiveFatalBlow may set
        // AWAKEN_FATAL_BLOW, and that value is what gets passed to PlayCombatData.
        CollisionAfterStartSkillType = COLLISION_AFTER_SPECIAL_SKILL.NONE;

        if (_IsSkill)
        {
            IsKnockBack = false;
            IsAtkKindAnimationForcedMovement = false;
            // Clearing the hit list and any previous fatal blow before the new roll keeps an old
            // activation from carrying into this skill.
            HitIDList.Clear();
            ClearFatalBlow();
            if (_ATK_KIND == ATTACK_KIND.PRIMARY1)
            {
                UpdateSuperAwakenSkillBattlePoint();
                CheckPrimaryPlayPassiveSkill();
            }
            additionalSpMp += (int)pLeaderData.ObjectAdapterData.spPW;
        }

        // Percent bonuses are summed, then applied as a multiplier; for example, atkPW 1000 with
        // buffs +20 and -5, adapter 10 and A11 5 gives 1000 * 1.30 = 1300, truncated to int.
        int tmpAtkPower = (int)(pLeaderData.Datas.atkPW * (float)((Figo)1.0f + ((Figo)(IncreaseAttackPowerPersent + DecreaseAttackPowerPersent) + pLeaderData.ObjectAdapterData.atkPW + (Figo)A11_TYPE_IncPowRate) / (Figo)100.0f));
        int tmpDefPower = (int)(pLeaderData.Datas.defPW * (1 + (IncreaseDefensePowerPersent + DecreaseDefensePowerPersent + pLeaderData.ObjectAdapterData.defPW) / 100));
        int tmpCriticalPercent = (int)(pLeaderData.Datas.criC * (1 + CriticalPersent / 100));
        // The adapter values are percents applied to base crit damage; minCriD 150 with adapter 20
        // becomes 150 * 1.2 = 180.
        int tmpMinCriD = (int)(pLeaderData.Datas.minCriD * (1 + pLeaderData.ObjectAdapterData.minCriD * 0.01));
        int tmpMaxCriD = (int)(pLeaderData.Datas.maxCriD * (1 + pLeaderData.ObjectAdapterData.maxCriD * 0.01));
        // Resistances take flat additions rather than percents.
        int tmpCCRESPercent = pLeaderData.Datas.ccres + (int)CCResistPlus;
        int tmpResAllPercent = pLeaderData.Datas.resAll + (int)ResistAllPlus;
        int tmpIgnoreEnArmor = pLeaderData.Datas.ignoreEnArmor;

        PlayCombatData.SetAttackData(
             pLeaderData.Index
            , _ATK_KIND
            , CreatureType
            , SynastryHeroType
            , SynastryKind
            , CollisionAfterStartSkillType
            ,tmpAtkPower
            ,tmpDefPower
            ,tmpCriticalPercent
            ,tmpMinCriD                
            ,tmpMaxCriD
            ,tmpCCRESPercent
            , tmpResAllPercent
            , tmpIgnoreEnArmor
            , additionalSpMp
            , pLeaderData.RevisionAtk1
            , pLeaderData.RevisionAtk2
            , pLeaderData.RevisionAtk3
            , _AttackNum
            , pLeaderData.Datas
            , pLeaderData.PrimarySkillData
            , pLeaderData.PrimarySkillData2
            , pLeaderData.SecondarySkillData
            , pLeaderData.PassiveSkillData
            , pLeaderData.PassiveSkillData2
            , pLeaderData.AwakenPetSkillDataList
            , pLeaderData.PetBuffSkillData);
    }
    /// <summary>
    /// Runs for PRIMARY1 skills: fatal blow is checked first, then depraved area.
    /// </summary>
    public void CheckPrimaryPlayPassiveSkill()
    {
        CheckPlayPassiveFatalBlow();
        CheckPlayPassiveDepravedArea();
    }
    protected void CheckPlayPassiveFatalBlow()
    {
        if (pLeaderData.PassiveSkillList == null)
        {
            return;
        }
        if (pLeaderData.PassiveSkillList.Count <= 0)
        {
            return;
        }

        int CorrectIndex;

        // IsCorrectPassive gives the list index of the passive; the effect triggers only when
        // IsBuffChance for that index succeeds.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, out CorrectIndex))
        {
            if (IsBuffChance(CorrectIndex))
            {
                CollisionAfterStartSkillType = COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW;
                bActiveFatalBlow = true;
                pLeaderData.PassiveSkillList[CorrectIndex].IsPassiveActive = true;
                // The sign is forced negative whatever is stored, so repeated activations keep it
                // negative; 15 and -15 both become -15.
                float tmpValue = Mathf.Abs(pLeaderData.PassiveSkillList[CorrectIndex].ReductionrRte) * -1;
                pLeaderData.PassiveSkillList[CorrectIndex].ReductionrRte = tmpValue;
                CreateEffectObject("Re_Effect/re_condition/e_transcendence_power", EFFECT_ROOT_TYPE.GROUND_TYPE);
                ChangePassiveStat(pLeaderData.PassiveSkillList[CorrectIndex], true);
            }
        }
    }
    /// <summary>
    /// Acts only when the fatal-blow passive is flagged active, clearing bActiveFatalBlow and
    /// handing the removal to DeletePassiveData.
    /// </summary>
    protected void ClearFatalBlow()
    {
        if (pLeaderData.PassiveSkillList == null)
        {
            return;
        }
        if (pLeaderData.PassiveSkillList.Count <= 0)
        {
            return;
        }

        int CorrectIndex;

        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, out CorrectIndex))
        {
            if (pLeaderData.PassiveSkillList[CorrectIndex].IsPassiveActive)
            {
                bActiveFatalBlow = false;
                DeletePassiveData(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE);                
            }
        }
    }

    protected void CheckPlayPassiveDepravedArea()
    {
        if (pLeaderData.PassiveSkillList == null)
        {
            return;
        }
        if (pLeaderData.PassiveSkillList.Count <= 0)
        {
            return;
        }

        // Leader-action managers never start a depraved area.
        if (_ObjectActionManagerType == ObjectActionManagerType.LeaderAction)
        {
            return;
        }

        int CorrectIndex;

        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DEPRAVED_AREA, out CorrectIndex))
        {

            if (IsBuffChance(CorrectIndex))
            {
                pLeaderData.PassiveSkillList[CorrectIndex].IsPassiveActive = true;

                float tmpValue = Mathf.Abs(pLeaderData.PassiveSkillList[CorrectIndex].ReductionrRte) * -1;
                pLeaderData.PassiveSkillList[CorrectIndex].ReductionrRte = tmpValue;
                GameObject tmpObj = CreateEffectObject("Re_Effect/re_condition/e_transcendence_corruption", EFFECT_ROOT_TYPE.GROUND_TYPE);
                // The area effect is given the passive's SkillTime and this unit's PlayCombatData
                // as its source.
                tmpObj.AddComponent<AreaEffectSkill>().InitAreaEffectSkill(CurrentTransform, PlayCombatData, pLeaderData.PassiveSkillList[CorrectIndex].SkillTime, 0, false, AWAKENING_SKILL_TYPE.DEPRAVED_AREA, AREA_EFFECT_SKILL_TYPE.STAT_VARIATION);
                // The list is replaced on each activation, so it holds only the newest effect
                // object.
                pLeaderData.PassiveSkillList[CorrectIndex].PassiveEffectObjectList = new List<GameObject>();
                pLeaderData.PassiveSkillList[CorrectIndex].PassiveEffectObjectList.Add(tmpObj);
            }
        }
    }
    public void ActiveDepravedArea(bool _bInRange, PassiveData _PassiveData)
    {
        // Repeated in-range calls return here, so the stat change is applied only once per entry.
        if(_bInRange)
        {
            if(bSetDepravedArea)
            return;
        }

        if (pLeaderData.ObjectAdapterData == null)
        {
            // Ensures the adapter exists before the passive stat change runs.
            pLeaderData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
        }

        // The primary-1 timer is held while the unit is inside the area and released when it
        // leaves.
        bStopPrimary1Timer = _bInRange;

        if (_bInRange)
        {
            ChangePassiveStat(_PassiveData, true);
            CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.DEPRAVED_AREA);
            bSetDepravedArea = true;
        }
        else if(bSetDepravedArea == true)
        {            
            // Reverted through the third argument; the bSetDepravedArea check means leaving
            // without a prior entry does nothing.
            ChangePassiveStat(_PassiveData, true, true);
            bSetDepravedArea = false;
            RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.DEPRAVED_AREA);
        }
    }


    /// <summary>
    /// Zeroes every buff percent, then rebuilds the original attack and move speeds that the Update
    /// methods and stat snapshot add on.
    /// </summary>
    protected void InitBuffPersent()
    {
        DecreaseAttackPowerPersent = 0f;
        IncreaseAttackPowerPersent = 0f;
        DecreaseDefensePowerPersent = 0f;
        IncreaseDefensePowerPersent = 0f;
        CriticalPersent = 0f;
        CCResistPlus = 0f;
        ResistAllPlus = 0f;

        DecreaseAttackSpeedPersent = 0f;
        IncreaseAttackSpeedPersent = 0f;

        DecreaseMoveSpeedPersent = 0f;
        IncreaseMoveSpeedPersent = 0f;

        IsPetAwakenWeaponChangeling = false;

        //Movement Test Start        
        if (IsTestMode)
        {

            // In test mode, IsAttackSpeedUp alone decides the attack speed, with no tag or
            // animation check.
            if (IsAttackSpeedUp)
                OriginalAttackSpeedPersent = 100f;
            else
                OriginalAttackSpeedPersent = 30f;

            OriginalMoveSpeedPersent = 10f;
            if (pLeaderData != null && pLeaderData.ObjectAdapterData != null)
            {
                // g1 is scaled by 0.01; g1 500 adds 5 to the 10 base.
                OriginalMoveSpeedPersent += pLeaderData.ObjectAdapterData.movSPD + (pLeaderData.Datas.g1 * 0.01f);
            }
            int tmpValue = 0;
            // Each A6 entry in skillThirdList adds its own speed, so several entries stack.
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out tmpValue))
            {
                for (int i = 0; i < skillThirdList.Count; ++i)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
                    {
                        OriginalMoveSpeedPersent += skillThirdList[i].GetParent6().GetSkillThird6Speed();
                    }
                }
            }
        }
        else
        {
            // Outside test mode, the raised attack speed applies only to objects tagged LEADER
            // that have current animation data; all others get 30.
            if (CurrentAnimationData != null && CurrentTransform.tag.Equals("LEADER"))
            {
                if (IsAttackSpeedUp)
                {
                    OriginalAttackSpeedPersent = 100f;

                }
                else
                {
                    OriginalAttackSpeedPersent = 30f;
                }
            }
            else
            {
                OriginalAttackSpeedPersent = 30f;
            }

            OriginalMoveSpeedPersent = 10f;
            if (pLeaderData != null && pLeaderData.ObjectAdapterData != null)
            {                
                OriginalMoveSpeedPersent += pLeaderData.ObjectAdapterData.movSPD + (pLeaderData.Datas.g1 * 0.01f);
            }

            int tmpValue = 0;
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out tmpValue))
            {
                for (int i = 0; i < skillThirdList.Count; ++i)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
                    {
                        OriginalMoveSpeedPersent += skillThirdList[i].GetParent6().GetSkillThird6Speed();
                    }
                }
            }

            // In defense games, a bought passive booster whose value matches the one checked here
            // adds a flat 10 to move speed.
            if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
            {
                Numeric32 tmpDefenseBuyBooster = ManagerCS.instance.DefenseCombatData.buyPassiveBoosterList.Find(row => row.value == 1000012);
                if (tmpDefenseBuyBooster != null)
                {
                    OriginalMoveSpeedPersent += 10;
                }
            }
        }
        //Movement Test End
    }
}
