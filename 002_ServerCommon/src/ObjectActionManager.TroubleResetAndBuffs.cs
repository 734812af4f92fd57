/*
 * Clears and replaces the status ailments (trouble entries) and buffs held in pLeaderData for one
 * battle object. Every trouble and buff entry carries a BuffObjectList of spawned effect objects.
 * When an entry is dropped, each non-null effect object has its name passed to
 * Send_RealTimeArenaDamageEffect, is destroyed or reset, and the list is cleared. ResetTroubleData
 * and GetTroubleOverlab also roll back the mode flags, object colour, navmesh avoidance priority
 * and animation, using GetTroubleMoveLock to tell whether a disabling state is on. SetBuffData
 * scales and rolls a secondary skill's buff, clears conflicting entries through ResetBuffData or
 * ResetTroubleData, then appends the new buff.
 */
using UnityEngine;
using System;

public partial class ObjectActionManager : MonoBehaviour 
{
    /// <summary>
    /// Neutralises each trouble entry in place rather than removing it. The list keeps its length,
    /// but every entry loses its effect objects and has BuffIndex, BuffType1 and BuffType2 set to
    /// NONE_TYPE. SetBuffData calls this when a MAGIC_SHIELD_TYPE buff lands.
    /// </summary>
    protected void ResetTroubleData()
    {
        // With an empty list the method returns before touching colour, flags or animation, so
        // IsSilenceMode also stays as it was.
        if(pLeaderData.TroubleDataList.Count == 0)
            return;
        // The three type branches below are exclusive. An entry that carries the curse type in
        // either slot is never checked for the defence-down or confusion cases.
        for (int i = pLeaderData.TroubleDataList.Count - 1; i>= 0 ; i--)
        {
            if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
            {
                // Curse bonus damage and the pet destroy-soul flag are cleared as soon as any
                // entry carries the curse type in either type slot.
                CurseAddDamage_Damage = 0f;
                IsCurseAddDamageMode = false;
                IsPetAwakenDestroySoul = false;
            }

            else if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
            {
                // Only a defence-down entry from a pet awakening skill plays the surrounding
                // effect and sets the scale back to NormalScaleSize on all three axes. Other
                // defence-down entries leave the scale as it is.
                if (pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true)  // 펫 각성 축소효과 초기화
                {
                    CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);

                    ScaleSize = NormalScaleSize;
                    CurrentTransform.localScale = Vector3.one * ScaleSize;
                }
            }

            else if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE)
            {
                // The effect and the Main animation object are restored only while
                // IsPetAwakenConfusionMode is still set. This method clears that flag further
                // down, so the check must run before the lock block.
                if (pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true && IsPetAwakenConfusionMode == true)
                {
                    CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    SetLeaderAnimationObject(HeroAnimationResourceType.Main);
                }
            }

            // Null slots are skipped. Objects with an EffectBuffAction are reset through
            // ReSetBuffEffectData and kept alive, while any other object is destroyed. Both paths
            // first send the object's name with false.
            for (int m = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
            {
                if (pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m] == null)
                    continue;

                EffectBuffAction _tEBuffA = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].GetComponent<EffectBuffAction>();

                if (_tEBuffA == null)
                {
                    Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                    Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m]);
                }
                else
                {
                    Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                    _tEBuffA.ReSetBuffEffectData();
                }
            }

            // Clearing drops the list's references, including those to reset EffectBuffAction
            // objects. With BuffIndex set to NONE_TYPE, GetTroubleDataExist no longer matches this
            // entry for any type other than NONE_TYPE.
            pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();
            pLeaderData.TroubleDataList[i].BuffIndex = BUFF_TYPE.NONE_TYPE;
            pLeaderData.TroubleDataList[i].BuffType1 = BUFF_TYPE.NONE_TYPE;
            pLeaderData.TroubleDataList[i].BuffType2 = BUFF_TYPE.NONE_TYPE;
        }

        // The alpha is taken from ShadowColor and the whole ObjectColor is applied, replacing
        // whatever colour the troubles had set.
        ObjectColor.a = ShadowColor.a;
        setObjectColor(ObjectColor);

        // GetTroubleMoveLock is also true for silence alone, so a silenced-only object gets the
        // idle animation and flag reset too. The call also clears bAttackMode when silence is off.
        if (GetTroubleMoveLock() == true)
        {
            // Stone mode is undone while IsStoneMode is still true. The texture is switched back,
            // the effect path is sent with the extra arguments 0 and 20, and the stone count is
            // reset.
            if (IsStoneMode == true)
            {
                SetStoneTextureChange(false);

                Send_RealTimeArenaDamageEffect(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FlameHeadOrc_Burn_Sub), EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 20);
                InitStoneCount();
            }

            // BattleIdleStartTime is stamped with the current time before the flags drop and
            // BATTLE_IDLE_DATA plays.
            BattleIdleStartTime = Time.time;
            IsStunMode = false;
            IsPetAwakenStunMode = false;
            PetAwakenStunAddDamage_Damage = 0f;
            IsHorrorMode = false;
            IsConfusionMode = false;
            IsPetAwakenConfusionMode = false;
            PetAwakenConfusionAddDamage_Damage = 0f;
            IsFreezeMode = false;
            IsPetAwakenFreezeMode = false;
            PetAwakenFreezeAddDamage_Damage = 0f;
            IsStoneMode = false;
            IsPetAwakenGoldenStatueMode = false;

            // The navmesh avoidance priority returns to the value stored in avoidancePriority.
            pNavMesh.avoidancePriority = avoidancePriority;

            SetAnimation(BATTLE_IDLE_DATA, false);
        }

        // Silence is cleared outside the lock block, on every call that gets past the empty-list
        // check.
        IsSilenceMode = false;
    }

    /// <summary>
    /// Reports whether any of the six disabling flags is on, and also writes state. bAttackMode is
    /// set to false only when silence is off, so a silenced object keeps its attack flag even if
    /// another flag is also on.
    /// </summary>
    public bool GetTroubleMoveLock()
    {
        if (IsStunMode == true || IsConfusionMode == true || IsFreezeMode == true || IsStoneMode == true || IsHorrorMode == true || IsSilenceMode == true)
        {
            if(IsSilenceMode == false)
                bAttackMode = false;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear search on BuffIndex alone; BuffType1 and BuffType2 are not checked. Entries
    /// neutralised by ResetTroubleData match only NONE_TYPE.
    /// </summary>
    public bool GetTroubleDataExist(BUFF_TYPE _Type)
    {
        for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
        {
            if (pLeaderData.TroubleDataList[i].BuffIndex == _Type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes existing trouble entries that clash with the given type, by group. A crowd-control
    /// type (freeze, confusion, stun, silence, stone, horror) removes every entry of that group.
    /// BURN or SHOCK removes BURN, SHOCK and ADDICTION entries, but ADDICTION removes only BURN and
    /// SHOCK, so an existing ADDICTION entry stays. Any other type removes nothing.
    /// </summary>
    protected void GetTroubleOverlab(BUFF_TYPE _TroubleType)
    {
        if (_TroubleType == BUFF_TYPE.FREEZE_DAMAGE_TYPE
            || _TroubleType == BUFF_TYPE.CONFUSION_TYPE
            || _TroubleType == BUFF_TYPE.STUN_TYPE
            || _TroubleType == BUFF_TYPE.SILENCE_TYPE
            || _TroubleType == BUFF_TYPE.STONE_DAMAGE_TYPE
            || _TroubleType == BUFF_TYPE.HORROR_TYPE)
        {
            // Iterating backward keeps indices valid across RemoveAt. All mode flags are cleared
            // after each removal, so only the first matching entry found from the end still sees
            // the stone, freeze, silence and confusion flags set.
            for (int i = pLeaderData.TroubleDataList.Count - 1; i >= 0; i--)
            {
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FREEZE_DAMAGE_TYPE
                        || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.CONFUSION_TYPE
                        || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.STUN_TYPE
                        || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE
                        || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.STONE_DAMAGE_TYPE
                        || pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
                {
                    for (int m = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
                    {
                        if (pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m] == null)
                            continue;

                        Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                        Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m]);
                    }
                    pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    if (IsStoneMode == true)
                    {
                        SetStoneTextureChange(false);

                        Send_RealTimeArenaDamageEffect(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FlameHeadOrc_Burn_Sub), EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 20);
                        InitStoneCount();
                    }

                    // Break effects play only for pet awakening entries. Silence also requires
                    // this entry's own BuffIndex to be SILENCE_TYPE, while freeze and confusion
                    // rely on the pet awakening mode flags.
                    if(IsFreezeMode == true && pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true && IsPetAwakenFreezeMode == true)
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);

                    if (IsSilenceMode == true && pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true && pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);

                    if (IsConfusionMode == true && pLeaderData.TroubleDataList[i].IsPetAwakenSkill == true && IsPetAwakenConfusionMode == true)
                    {
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                        SetLeaderAnimationObject(HeroAnimationResourceType.Main);
                    }

                    pLeaderData.TroubleDataList.RemoveAt(i);

                    ObjectColor.a = ShadowColor.a;
                    // GetTroubleDataColor receives the list after RemoveAt, so the removed entry
                    // no longer counts toward the colour.
                    setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
                    IsConfusionMode = false;
                    IsPetAwakenConfusionMode = false;
                    PetAwakenConfusionAddDamage_Damage = 0f;
                    IsFreezeMode = false;
                    IsPetAwakenFreezeMode = false;
                    PetAwakenFreezeAddDamage_Damage = 0f;
                    IsStoneMode = false;
                    IsPetAwakenGoldenStatueMode = false;
                    IsStunMode = false;
                    IsPetAwakenStunMode = false;
                    PetAwakenStunAddDamage_Damage = 0f;
                    IsHorrorMode = false;
                    IsSilenceMode = false;

                    pNavMesh.avoidancePriority = avoidancePriority;

                    // The animation follows the incoming type, not the removed one. An incoming
                    // stun or horror shows STUN_DATA, anything else returns to BATTLE_IDLE_DATA.
                    // This runs once per removed entry and not at all if nothing matched.
                    if (_TroubleType == BUFF_TYPE.STUN_TYPE || _TroubleType == BUFF_TYPE.HORROR_TYPE)
                        SetAnimation(STUN_DATA, false);
                    else
                        SetAnimation(BATTLE_IDLE_DATA, false);
                }
            }
        }
        else if (_TroubleType == BUFF_TYPE.BURN_DAMAGE_TYPE || _TroubleType == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
        {
            // Damage-over-time entries change no mode flags, navmesh priority or animation. Only
            // their effects, the entry itself and the colour are touched.
            for (int i = pLeaderData.TroubleDataList.Count - 1; i >= 0; i--)
            {
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
                        pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE ||
                        pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
                {
                    for (int m = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
                    {
                        if (pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m] == null)
                            continue;

                        Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                        Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m]);
                    }
                    pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    pLeaderData.TroubleDataList.RemoveAt(i);

                    ObjectColor.a = ShadowColor.a;
                    setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
                }
            }
        }
        else if (_TroubleType == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
        {
            // ADDICTION leaves other ADDICTION entries in place and replaces only BURN and SHOCK.
            for (int i = pLeaderData.TroubleDataList.Count - 1; i >= 0; i--)
            {
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
                        pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                {
                    for (int m = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
                    {
                        if (pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m] == null)
                            continue;

                        Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                        Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[m]);
                    }
                    pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    pLeaderData.TroubleDataList.RemoveAt(i);

                    ObjectColor.a = ShadowColor.a;
                    setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
                }
            }
        }
    }

    /// <summary>
    /// Builds a buff from the caster's secondary skill and appends it to pLeaderData.BuffDataList.
    /// Nothing is added if an active reservation passive, a failed chance roll, curse mode,
    /// IsReservationReady, NONE_TYPE or one of the excluded index ranges stops it.
    /// </summary>
    public void SetBuffData(PlayersData _PData)
    {
        int a;

        // IsCorrectPassive returns the passive's list index in a, and a is used only when the call
        // returns true.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out a) == true)
        {
            if (pLeaderData.PassiveSkillList[a].IsPassiveActive == true)
                return;
        }

        // Power and chance grow by a percentage of themselves. For example, power 10 with secPW 20
        // gives 10 + 20 * 10 * 0.01 = 12.
        float _BuffSkillPower1 = _PData.SecondarySkillData.BuffSkillPower1 + (float)(_PData.Datas.secPW * _PData.SecondarySkillData.BuffSkillPower1 * 0.01);
        float _BuffSkillPower2 = _PData.SecondarySkillData.BuffSkillPower2 + (float)(_PData.Datas.secPW * _PData.SecondarySkillData.BuffSkillPower2 * 0.01);

        // Time adds a percentage plus a flat amount. For example, time 5 with addSkill2secRate 10
        // and addSkill2sec 1 gives 5 + 0.5 + 1 = 6.5.
        float _BuffSkillTime = _PData.SecondarySkillData.BuffSkillTime + ((_PData.Datas.addSkill2secRate * _PData.SecondarySkillData.BuffSkillTime * 0.01f) + _PData.Datas.addSkill2sec);

        float _BuffSkillChance = _PData.SecondarySkillData.BuffSkillChance + (float)(_PData.Datas.secChance * _PData.SecondarySkillData.BuffSkillChance * 0.01);

        // SEE_WEEKNESS_TYPE skips the roll. Otherwise a roll in 0 to 100 above the chance cancels
        // the buff: chance 30 fails on 45 and passes on 12. A chance of 100 or more always passes,
        // since the roll never exceeds 100. The roll runs before the NONE_TYPE check.
        if (_PData.SecondarySkillData.BuffIndex != BUFF_TYPE.SEE_WEEKNESS_TYPE)
        {
            float _chance = UnityEngine.Random.Range(0f, 100f);
            if (_chance > _BuffSkillChance)
                return;
        }

        if (IsCurseAddDamageMode == true)
        {
            return;
        }

        if (IsReservationReady == true)
            return;

        // Some types first remove existing buffs of the same type, so they refresh instead of
        // stacking, and MAGIC_SHIELD_TYPE neutralises all trouble entries instead. Types after
        // ADDICTION_DAMAGE_TYPE up to HEAD_CHOP_TYPE in enum order, and raw values 30 and 31, add
        // nothing. Any other type is appended next to existing entries of the same type.
        if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.NONE_TYPE)
            return;
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.INVINSIBLE_TYPE)
            ResetBuffData(BUFF_TYPE.INVINSIBLE_TYPE);
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.ANGER_TYPE)
            ResetBuffData(BUFF_TYPE.ANGER_TYPE);
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.MAGIC_SHIELD_TYPE)
            ResetTroubleData();
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.SEE_WEEKNESS_TYPE)
            ResetBuffData(BUFF_TYPE.SEE_WEEKNESS_TYPE);
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.VAMPIRE_AREA_TYPE)
            ResetBuffData(BUFF_TYPE.VAMPIRE_AREA_TYPE);
        else if (_PData.SecondarySkillData.BuffIndex == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
            ResetBuffData(BUFF_TYPE.SHIELD_OF_REVENGE_TYPE);
        else if (_PData.SecondarySkillData.BuffIndex > BUFF_TYPE.ADDICTION_DAMAGE_TYPE && _PData.SecondarySkillData.BuffIndex <= BUFF_TYPE.HEAD_CHOP_TYPE)
            return;
        else if ((int)_PData.SecondarySkillData.BuffIndex >= 30 && (int)_PData.SecondarySkillData.BuffIndex <= 31)
            return;

        // _IsPetSkill is always false on this path. Buffs from it carry no pet awakening mark, and
        // InitBuffTroubleObjects gets false for both flags.
        bool _IsPetSkill = false;

        BuffObjectData _BuffData = new BuffObjectData();
        _BuffData.uIdx = _PData.Index;
        _BuffData.BuffObjectList = InitBuffTroubleObjects(_PData.SecondarySkillData.BuffIndex, _IsPetSkill, false);
        _BuffData.BuffIndex = _PData.SecondarySkillData.BuffIndex;
        _BuffData.BuffType1 = _PData.SecondarySkillData.BuffType1;
        _BuffData.BuffSkillPower1 = _BuffSkillPower1;
        _BuffData.BuffType2 = _PData.SecondarySkillData.BuffType2;
        _BuffData.BuffSkillPower2 = _BuffSkillPower2;
        _BuffData.BuffSkillTime = _BuffSkillTime;
        _BuffData.BuffSkillChance = _BuffSkillChance;
        // Start times are stored as 0, and nothing here sets them to the current time.
        _BuffData.BuffStartTime = 0f;
        _BuffData.BuffTicStartTime = 0f;
        _BuffData.IsPetAwakenSkill = _IsPetSkill;
        pLeaderData.BuffDataList.Add(_BuffData);

        Debug.Log("--- 버프 세팅 ---" + _BuffData.BuffSkillTime);
    }

    /// <summary>
    /// Rebuilds every buff's effect objects while keeping the buff data itself. The first pass
    /// destroys all old objects with DestroyImmediate, so they are gone within this call. Only then
    /// does the second pass request new ones from InitBuffTroubleObjects, with its last argument
    /// true, whereas SetBuffData passes false.
    /// </summary>
    private void ReloadBuffObjects()
    {
        for (int i = 0; i < pLeaderData.BuffDataList.Count; i++)
        {
            for (int m = 0; m < pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count; m++)
            {
                if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] == null)
                    continue;

                Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                DestroyImmediate(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m]);
            }
        }

        for (int i = 0; i < pLeaderData.BuffDataList.Count; i++)
        {
            pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
            pLeaderData.BuffDataList[i].BuffObjectList = null;

            pLeaderData.BuffDataList[i].BuffObjectList = InitBuffTroubleObjects(pLeaderData.BuffDataList[i].BuffIndex, pLeaderData.BuffDataList[i].IsPetAwakenSkill, true);
        }
    }

    /// <summary>
    /// Removes every buff whose BuffIndex equals the given type, so duplicates all go. Shadow
    /// entries reset DodgeChanceData and the shadow shader inside the per-object loop, once per
    /// slot including null slots, so an entry with an empty effect list skips that reset.
    /// Non-shadow names are sent with the extra arguments 0 and 26.
    /// </summary>
    private void ResetBuffData(BUFF_TYPE _BuffType)
    {
        for (int i = pLeaderData.BuffDataList.Count - 1; i >= 0; i--)
        {
            if (_BuffType == pLeaderData.BuffDataList[i].BuffIndex)
            {
                for (int m = pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
                {
                    if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                    {
                        DodgeChanceData = 0f;
                        SetShadowShaderChange(false, false);
                        if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                            Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                    }
                    else
                    {
                        if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                            Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 26);
                    }

                    // Null slots skip both the send and Destroy but still count as loop
                    // iterations.
                    if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                        Destroy(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m]);
                }
                pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();

                pLeaderData.BuffDataList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Removes all buffs. Like the typed overload, it checks each effect object for null before
    /// sending or destroying it.
    /// </summary>
    protected void ResetBuffData()
    {
        for (int i = pLeaderData.BuffDataList.Count - 1; i >= 0; i--)
        {
            for (int m = pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; m >= 0; m--)
            {
                if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                {
                    DodgeChanceData = 0f;

                    SetShadowShaderChange(false, false);

                    if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                        Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false);
                }
                else
                {
                    if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                        Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m].name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 26);
                }

                if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m] != null)
                    Destroy(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[m]);
            }
            pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();

            pLeaderData.BuffDataList.RemoveAt(i);
        }

        // ShieldOfRevenge_Collision runs only when the flag is set, and before the flag is
        // cleared. The IsHollyField flag is simply cleared with no further call.
        if (IsShieldOfRevenge == true)
        {
            ShieldOfRevenge_Collision();

            IsShieldOfRevenge = false;
        }

        if (IsHollyField == true)
        {
            IsHollyField = false;
        }
    }
}
