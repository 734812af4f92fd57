/*
 * Applies electric-hit and area-effect damage to a unit and runs the timed follow-ups: the short
 * hit-colour flash, the reservation revive, kill-triggered awakening passives and persistent area
 * effects. Both damage entry points follow one sequence: early exits for immunity and a
 * directional block, a synastry adjustment of the damage chosen by game mode, petrification hit
 * counting, then subtraction from the divine shield or pLeaderData.CurrentHP and a damage
 * billboard. A hit that starts a flash sets a flag and records Time.time, and the matching Update
 * method restores the colour only when it runs after 0.12 s have passed. CoroutineReservation
 * refills HP and stores it before it calls activeReservation, which tweens the reservation gauge
 * from that value down to zero. SetKillEnemyAwakeningSkill starts timed passives that
 * UpdateKillEnemyAwakenSkill advances each frame and ends at their SkillTime.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soccer;
using ServerCommon.DataTables;

public partial class ObjectActionManager : MonoBehaviour {

    /// <summary>
    /// The immunity checks read the target argument's flags, while every damage amount below is
    /// subtracted from this object's own pLeaderData. count is the incoming damage and is rewritten
    /// in place by the synastry step; nAttackDamage holds an extra amount that is used only when a
    /// petrified unit breaks.
    /// </summary>
    public void SetElectricDamageCount(ObjectActionManager target, CombatData attacker, int count, Transform _AttackTransform)
    {
        //무적 체크
        if (target.IsInvensible == true)
            return;

        //시선강탈 체크
        if (target.bEyeCatchingActive == true)
            return;

        //마법결계 체크
        if (target.IsMagicShieldMode == true)
            return;

        int nIndex;
        // When the A10_TYPE passive is present, each A10_TYPE entry in skillThirdList is given the
        // direction from this unit to the attacker; the first one whose Hited returns true cancels
        // the whole hit, so no stone count, damage or flash happens.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out nIndex) == true)
        {
            for (int i = 0; i < skillThirdList.Count; i++)
            {
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE && skillThirdList[i] != null)
                {
                    Vector3 direction =
                        Vector3.Normalize(_AttackTransform.position -
                                          transform.position);

                    if (skillThirdList[i].GetParent10().Hited(direction) == true)
                    {
                        return;
                    }
                }
            }
        }

        // Stays 0 unless the LeaderAction branch or a petrified synastry branch changes it; it is
        // read only when a petrified unit breaks.
        int nAttackDamage = 0;

        // LeaderAction adjusts damage from monsters through _LeaderSynastryData, PvpAction and
        // RTAAction adjust damage from heroes through the synastry tables, and every other mode
        // leaves count unchanged.
        switch (_ObjectActionManagerType)
        {
            case ObjectActionManagerType.LeaderAction:

                if (attacker.CreatureType == CREATURE_TYPE.MONSTER_TYPE)
                {
                    // Without a MonsterAction on the attacking transform no adjustment is made and
                    // count passes through unchanged.
                    MonsterAction action = _AttackTransform.GetComponent<MonsterAction>();
                    if (action != null)
                    {
                        // 추가 데미지 계산
                        float fAddDamage = GetStoneDamege() * attacker.atkPW * 0.01f;
                        // The extra amount starts from the stone damage scaled by attack power as
                        // a percentage: GetStoneDamege() 50 and atkPW 200 give 50 * 200 * 0.01 =
                        // 100, before GetAddDamageData adjusts it and the result is truncated to
                        // int.
                        nAttackDamage = (int)_LeaderSynastryData.GetAddDamageData(attacker, _AttackTransform, fAddDamage);   

                        // 원래 데미지 계산
                        count = (int)_LeaderSynastryData.GetDamageData(attacker, _AttackTransform, count);
                    }
                }

                break;
            case ObjectActionManagerType.PvpAction:
            case ObjectActionManagerType.RTAAction:
                
                if (attacker.CreatureType == CREATURE_TYPE.HERO_TYPE)      //!< 적이 유저(사람 클래스) 일경우
                {
                    // Stays NONE_TYPE, which matches no adjustment case below, when the attacker's
                    // hero row is missing.
                    var enemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                    var EnemySynastryKind = SYNASTRY_KIND.NONE_TYPE;
                    if (attacker != null)
                    {
                        var heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(attacker.Idx);
                        if (heroBase != null)
                        {
                            // hero_synastry 0 maps to NONE_TYPE, 1 to 3 map to NORMAL_TYPE and 4
                            // to 5 map to DEVILRAID_TYPE; any other value keeps NONE_TYPE, while
                            // the raw value is still cast into EnemySynastryKind.
                            if (heroBase.hero_synastry.Equals(0))
                                enemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                            else if (0 < heroBase.hero_synastry && heroBase.hero_synastry <= 3)
                                enemySynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
                            else if (3 < heroBase.hero_synastry && heroBase.hero_synastry <= 5)
                                enemySynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;

                            //! 영웅 속성
                            EnemySynastryKind = (SYNASTRY_KIND)heroBase.hero_synastry;
                        }
                    }
                    // Looks up the table row for the attacker's kind; Find gives null when there
                    // is none, and both adjustment cases then skip.
                    var heroSynastryData = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find(row => (row.synastry_type == (int)EnemySynastryKind));

                    // Switches on this unit's own SynastryHeroType, so damage is adjusted only
                    // when this unit and the attacker fall into the same group; inferiority and
                    // superiority are compared with this unit's SynastryKind.
                    switch (SynastryHeroType)
                    {
                        case SYNASTRY_HERO.NONE_TYPE:
                            break;
                        case SYNASTRY_HERO.NORMAL_TYPE:
                            if (heroSynastryData != null && enemySynastryHeroType == SYNASTRY_HERO.NORMAL_TYPE)
                            {
                                // Example for the petrified inferior case: stone damage 50, atkPW
                                // 200 and dmg_down 20 give (int)100 * 0.2 = 20, so nAttackDamage
                                // goes from 0 to -20, which lowers the break damage computed
                                // later.
                                if(target.IsStoneMode == true)
                                {
                                    // While petrified the adjustment goes to the extra petrify
                                    // damage, otherwise to `count`. In stone mode the base stone
                                    // damage is scaled by dmg_down as a percentage.
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))
                                        nAttackDamage = (nAttackDamage - (int)((int)(GetStoneDamege() * attacker.atkPW * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))
                                    {
                                        nAttackDamage = (nAttackDamage + (int)((int)(GetStoneDamege() * attacker.atkPW * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = nAttackDamage;
                                        // The reinforce and weakening amounts are both computed
                                        // from the snapshot taken before either is applied, so the
                                        // weakening step does not see the reinforce bonus.
                                        nAttackDamage = nAttackDamage + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        nAttackDamage = (nAttackDamage - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과
                                    }
                                }
                                else
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))     // 卢不是
                                        count = (count - (int)(count * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))    // 卢便是
                                    {
                                        // Outside stone mode, count itself changes. With count
                                        // 1000 and dmg_down 20, an inferior match gives 1000 - 200
                                        // = 800. With dmg_up 30, a superior match gives 1300, and
                                        // then the reinforce and weakening amounts, both based on
                                        // 1300, are added and subtracted.
                                        count = (count + (int)(count * (heroSynastryData.dmg_up * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = count;
                                        count = count + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        count = (count - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과
                                    }
                            }
                            break;
                        // Same calculation as NORMAL_TYPE, applied when both this unit and the
                        // attacker are DEVILRAID_TYPE.
                        case SYNASTRY_HERO.DEVILRAID_TYPE:
                            if (heroSynastryData != null && enemySynastryHeroType == SYNASTRY_HERO.DEVILRAID_TYPE)
                            {
                                if (target.IsStoneMode == true)
                                {
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))
                                        nAttackDamage = (nAttackDamage - (int)((int)(GetStoneDamege() * attacker.atkPW * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))
                                    {
                                        nAttackDamage = (nAttackDamage + (int)((int)(GetStoneDamege() * attacker.atkPW * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = nAttackDamage;
                                        nAttackDamage = nAttackDamage + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        nAttackDamage = (nAttackDamage - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과 
                                    }
                                }
                                else
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))     // 卢不是
                                        count = (count - (int)(count * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))    // 卢便是
                                    {
                                        count = (count + (int)(count * (heroSynastryData.dmg_up * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = count;
                                        count = count + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화) 
                                        count = (count - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과 
                                    }
                            }
                            break;
                    }
                }
                break;
            default:
                break;
        }

        // While petrified, each hit only raises the stone count and plays a hit effect, then
        // returns without touching HP. Only the hit that pushes the count past StoneMaxCount
        // breaks the stone: with StoneMaxCount 3, hits one to three return here, and the fourth
        // breaks it and then also falls through to the normal damage below.
        if (target.IsStoneMode == true)
        {
            IncreaseStoneCount();

            // Golden statue mode swaps the petrify hit effect for the pet effect path; the same
            // choice is made again for the break effect.
            if (IsPetAwakenGoldenStatueMode)
            {
                Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation);
            }
            else
            {
                Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation);
            }

            if (GetStoneCount() > StoneMaxCount)
            {
                // Both type slots of the trouble entries are searched, so a STONE_DAMAGE_TYPE buff
                // stored as either its first or its second type has BuffStartTime increased by
                // 100000; Find changes only the first match for each slot.
                BuffObjectData _buffData = pLeaderData.TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (_buffData != null)
                {
                    _buffData.BuffStartTime += 100000;
                }

                _buffData = pLeaderData.TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (_buffData != null)
                {
                    _buffData.BuffStartTime += 100000;
                }

                // The counter restarts, so a later petrification counts hits from zero again.
                InitStoneCount();

                if (IsPetAwakenGoldenStatueMode)
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation);
                }
                else
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation);
                }

                //! 석화 공격 데미지
                int nDamage = ((int)(GetStoneDamege() * attacker.atkPW * 0.01f) + nAttackDamage);

                int nPassiveIndex = -1;
                // With the DIVINE_SHIELD_TYPE passive present and bDivineShield set, the whole
                // amount comes off that passive's fShieldHP and HP is untouched; the shield value
                // is not clamped here, and any excess does not spill into HP.
                if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out nPassiveIndex))
                {
                    if (bDivineShield == true)
                    {
                        pLeaderData.PassiveSkillList[nPassiveIndex].fShieldHP -= nDamage;
                    }
                    else
                    {
                        pLeaderData.CurrentHP -= nDamage;
                    }
                }
                else
                {
                    pLeaderData.CurrentHP -= nDamage;
                }

                // The break damage gets its own billboard, separate from the one shown for count
                // below.
                SetDamageCount_Billboard(nDamage, true,attacker.Idx, attacker.CreatureType);
            }
            else
            {
                return;
            }
        }

        // Same shield-or-HP rule as the break damage, now applied to the adjusted count.
        int nPassiveDivineShieldIndex = -1;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out nPassiveDivineShieldIndex))
        {
            if (bDivineShield == true)
            {
                pLeaderData.PassiveSkillList[nPassiveDivineShieldIndex].fShieldHP -= count;
            }
            else
            {
                pLeaderData.CurrentHP -= count;
            }
        }
        else
        {
            pLeaderData.CurrentHP -= count;
        }

        SetDamageCount_Billboard(count, true, attacker.Idx, attacker.CreatureType);

        // On death, if the attacker carries a PVP team tag and a PvpAction, its kill-triggered
        // passives start; returning here skips the hit flash.
        if (pLeaderData.CurrentHP <= 0)
        {
            if (_AttackTransform.tag.Equals("PVP_MYTEAM") || _AttackTransform.tag.Equals("PVP_ENEMYTEAM"))
            {
                PvpAction action = _AttackTransform.GetComponent<PvpAction>();
                if (action != null)
                {
                    action.SetKillEnemyAwakeningSkill();
                }
            }
            return;
        }

        // A flash already running is not restarted, and shadow mode suppresses it, so
        // StartElectricArmorColorChangeTime is set only by the first hit of each flash.
        if (IsElectricArmorColorChange == true)
            return;

        if (IsShadowMode == true)
            return;

        StartElectricArmorColorChangeTime = Time.time;
        IsElectricArmorColorChange = true;

        // The tint keeps the alpha of ShadowColor, so transparency does not change during the
        // flash.
        setObjectColor(new Color(0.278f, 0.611f, 1, ShadowColor.a));
    }

    /// <summary>
    /// Ends the electric hit flash once more than 0.12 s have passed since it began; before that,
    /// or when no flash is running, it does nothing.
    /// </summary>
    protected void UpdateElectricArmorColorChange()
    {
        if (IsElectricArmorColorChange == false)
            return;

        if (Time.time - StartElectricArmorColorChangeTime > 0.12f)
        {
            IsElectricArmorColorChange = false;
            // With any trouble entries the colour is rebuilt from them; with an empty list it is
            // rebuilt only outside shadow mode, so shadow mode keeps its own look.
            if(pLeaderData.TroubleDataList.Count > 0)
            {
                setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
            }
            else
            {
                if (IsShadowMode == false)
                    setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
            }
        }
    }

    /// <summary>
    /// Puts the unit into its reservation state: all trouble, buff and heal data is cleared, and
    /// every material on renderers under AnimationObject gets the loaded texture as _ToonShade.
    /// </summary>
    private void activeReservation(float _setTime)
    {
        ResetTroubleData();
        ResetBuffData();
        ResetHealData();

        var shader = ManagerCS.instance.LoadInGameResource("ToonLighting/toony_lighting_undead") as Texture;

        var list = AnimationObject.transform.GetComponentsInChildren<Transform>();
        for (var i = 0; i < list.Length; ++i)
        {
            if (list[i].renderer != null)
            {
                // renderer.materials gives this renderer's own material instances, so the texture
                // swap affects only this unit.
                var mat = list[i].renderer.materials;

                if (mat == null || mat.Length == 0)
                    continue;

                for (var j = 0; j < mat.Length; ++j)
                {
                    mat[j].SetTexture("_ToonShade", shader);
                }
            }
        }

        // IsReservationReady is cleared in the same step that marks the reservation active.
        IsReservationActive = true;
        IsReservationReady = false;

        // In PvP, guild PvP and arena tournament games, the gauges are left as they are and no
        // tween runs.
        if (ManagerCS.instance.GameType != GAME_TYPE.PVP_GAME_TYPE && ManagerCS.instance.GameType != GAME_TYPE.GUILDPVP_GAME_TYPE && ManagerCS.instance.GameType != GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
        {
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
            UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(true);
            

            // Tweens from the value CoroutineReservation stored in fReservation_Hp down to 0 over
            // _setTime seconds, calling UpdateReservationGauge on this object each step; with 1200
            // HP and _setTime 10, the value falls by about 120 per second.
            iTween.ValueTo(gameObject, iTween.Hash("from", ManagerCS.instance.fReservation_Hp, "to", 0, "time", _setTime, "onupdatetarget", gameObject, "onupdate", "UpdateReservationGauge"));   
        }
    }

    /// <summary>
    /// The shared gauge value is zeroed, then after 0.5 s HP is refilled to maxHp and that value is
    /// stored before activeReservation starts the tween, so the gauge drains from full HP. Every
    /// RESERVATION_TYPE entry in the passive list triggers its own activeReservation call with its
    /// SkillTime.
    /// </summary>
    IEnumerator CoroutineReservation()
    {
        ManagerCS.instance.fReservation_Hp = 0;

        yield return new WaitForSeconds(0.5f);

        pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
        ManagerCS.instance.fReservation_Hp = (int)pLeaderData.CurrentHP;

        for (var i = 0; i < pLeaderData.PassiveSkillList.Count; ++i)
        {
            if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
            {
                activeReservation(pLeaderData.PassiveSkillList[i].SkillTime);
            }
        }
    }

    /// <summary> 각성테스트 확대 </summary>
    protected void SetSize(float size)
    {
        // This method only stores the value.
        ScaleSize = size;
    }

    protected void SetNormalSize(float size)
    {
        NormalScaleSize = (float)size;
    }

    public float GetNormalSize()
    {
        return NormalScaleSize;
    }
    
    /// <summary> Unit 각성 스킬 중 지속 시간이 있는 스킬 </summary>
    public void SetKillEnemyAwakeningSkill()
    {
        // A unit whose model is inactive in the hierarchy gets no kill bonus.
        if (AnimationObject.activeInHierarchy == false)
            return;

        // ObjectAdapterData must exist before the loop, because the A5_TYPE heal reads
        // curHpPersent from it.
        if (pLeaderData.ObjectAdapterData == null)
            pLeaderData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();

        // Only A3_TYPE, A4_TYPE, A5_TYPE and A14_TYPE entries are touched. Whether an entry is
        // already active or not, it is handled the same way, so each new kill resets
        // PassiveStartTime to 0, restarting the full SkillTime, and reapplies the stat change and
        // effect.
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; ++i)
        {
            if (pLeaderData.PassiveSkillList[i].IsPassiveActive == true)
            {
                if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A3_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A4_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A5_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A14_TYPE)
                {
                    ChangePassiveStat(pLeaderData.PassiveSkillList[i], true, false);
                    pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;

                    CreatePassiveEffect(pLeaderData.PassiveSkillList[i].PassiveType, false, i);
                    pLeaderData.PassiveSkillList[i].IsPassiveActive = true;

                    // 각성 스킬 5번은 회복
                    if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A5_TYPE)
                    {
                        // The heal uses maxHp and the current percentage held in
                        // ObjectAdapterData.
                        SehHealDataA5(pLeaderData,(int)pLeaderData.Datas.maxHp, pLeaderData.ObjectAdapterData.curHpPersent);
                    }
                }
            }
            else if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A3_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A4_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A5_TYPE
                    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A14_TYPE)
            {
                ChangePassiveStat(pLeaderData.PassiveSkillList[i], true, false);
                pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;

                CreatePassiveEffect(pLeaderData.PassiveSkillList[i].PassiveType, false, i);
                pLeaderData.PassiveSkillList[i].IsPassiveActive = true;

                // 각성 스킬 5번은 회복
                if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A5_TYPE)
                {
                    SehHealDataA5(pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData.ObjectAdapterData.curHpPersent);
                }
            }
        }
    }

    /// <summary> 각성테스트 끝 </summary>
    protected void UpdateKillEnemyAwakenSkill()
    {
        
        // Advances each active A3_TYPE, A4_TYPE, A5_TYPE or A14_TYPE passive by the frame time;
        // inactive entries and other types are skipped.
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; ++i)
        {
            if (pLeaderData.PassiveSkillList[i].IsPassiveActive == false)
                continue;

            if (pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A3_TYPE
                && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A4_TYPE
                && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A5_TYPE
                && pLeaderData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A14_TYPE)
                continue;

            pLeaderData.PassiveSkillList[i].PassiveStartTime += Time.deltaTime;

            // SkillTime 5 at 60 frames per second ends after about 300 calls; the >= test lets a
            // timer that lands exactly on SkillTime end on that frame.
            if (pLeaderData.PassiveSkillList[i].PassiveStartTime >= pLeaderData.PassiveSkillList[i].SkillTime)
            {
                pLeaderData.PassiveSkillList[i].IsPassiveActive = false;

                // Ending any one of these passives replaces ObjectAdapterData as a whole with a
                // fresh instance, not just the part tied to this entry.
                pLeaderData.ObjectAdapterData = null;
                pLeaderData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();

                RemovePassiveEffect(pLeaderData.PassiveSkillList[i].PassiveType);
            }
        }
    }

    //지역효과 공격
    public void SetAreaEffectDamageCount(int AtkPw, bool bStiffen, AWAKENING_SKILL_TYPE _awakenType, BUFF_TYPE _buffType, GameObject _Resource, Transform _AttackTransform, CombatData _AttackCombatData)
    {
        //무적 체크 
        if (IsInvensible == true)
            return;

        //시선강탈 체크 
        if(bEyeCatchingActive == true)
            return;

        //마법결계 체크
        if (IsMagicShieldMode == true)
            return;

        // Unlike the electric path, these checks read this object's own flags, and AtkPw is the
        // damage itself. A unit at or below 0 HP takes no further area damage, except in
        // MODUNGEON_GAME_TYPE games, where hits keep landing.
        if (pLeaderData.CurrentHP <= 0 && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
            return;

        int nIndex;
        // Same directional A10_TYPE block as the electric path: a true Hited cancels the whole
        // hit.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out nIndex) == true)
        {
            for (int i = 0; i < skillThirdList.Count; i++)
            {
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE && skillThirdList[i] != null)
                {
                    Vector3 direction =
                        Vector3.Normalize(_AttackTransform.position -
                                          transform.position);

                    if (skillThirdList[i].GetParent10().Hited(direction) == true)
                    {
                        return;
                    }
                }
            }
        }

        int nAttackDamage = 0;

        // Same mode-specific synastry adjustment as the electric path, applied to AtkPw instead of
        // count.
        switch (_ObjectActionManagerType)
        {
            case ObjectActionManagerType.LeaderAction:
                
                if (_AttackCombatData.CreatureType == CREATURE_TYPE.MONSTER_TYPE)
                {
                    MonsterAction action = _AttackTransform.GetComponent<MonsterAction>();
                    if (action != null)
                    {
                        // 추가 데미지 계산
                        float fAddDamage = GetStoneDamege() * AtkPw * 0.01f;
                        // Here the extra amount is scaled by AtkPw, the incoming damage: stone
                        // damage 50 and AtkPw 300 give 150 before GetAddDamageData adjusts it.
                        nAttackDamage = (int)_LeaderSynastryData.GetAddDamageData(_AttackCombatData, _AttackTransform, fAddDamage);

                        // 원래 데미지 계산
                        AtkPw = (int)_LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, AtkPw);
                    }
                }
                break;
            case ObjectActionManagerType.PvpAction:
            case ObjectActionManagerType.RTAAction:
   
                if (_AttackCombatData.CreatureType == CREATURE_TYPE.HERO_TYPE)      //!< 적이 유저(사람 클래스) 일경우
                {
                    var enemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                    var EnemySynastryKind = SYNASTRY_KIND.NONE_TYPE;
                    if (_AttackCombatData != null)
                    {
                        var heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_AttackCombatData.Idx);
                        if (heroBase != null)
                        {
                            if (heroBase.hero_synastry.Equals(0))
                                enemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                            else if (0 < heroBase.hero_synastry && heroBase.hero_synastry <= 3)
                                enemySynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
                            else if (3 < heroBase.hero_synastry && heroBase.hero_synastry <= 5)
                                enemySynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;

                            //! 영웅 속성
                            EnemySynastryKind = (SYNASTRY_KIND)heroBase.hero_synastry;
                        }
                    }
                    var heroSynastryData = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find(row => (row.synastry_type == (int)EnemySynastryKind));

                    // As in the electric path, adjustments apply only when this unit and the
                    // attacking hero share a group.
                    switch (SynastryHeroType)
                    {
                        case SYNASTRY_HERO.NONE_TYPE:
                            break;
                        case SYNASTRY_HERO.NORMAL_TYPE:
                            if (heroSynastryData != null && enemySynastryHeroType == SYNASTRY_HERO.NORMAL_TYPE)
                            {
                                if (IsStoneMode == true)
                                {
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))
                                        nAttackDamage = (nAttackDamage - (int)((int)(GetStoneDamege() * AtkPw * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))
                                    {
                                        nAttackDamage = (nAttackDamage + (int)((int)(GetStoneDamege() * AtkPw * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = nAttackDamage;
                                        nAttackDamage = nAttackDamage + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과
                                        
                                        // 감소 데미지(お૯결합 약화)
                                        nAttackDamage = (nAttackDamage - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과                                    
                                    }
                                }
                                else
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))     // 卢不是
                                        AtkPw = (AtkPw - (int)(AtkPw * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))    // 卢便是
                                    {
                                        // AtkPw 400 with dmg_up 25 becomes 500, before the
                                        // reinforce and weakening amounts, both computed from 500,
                                        // are added and subtracted.
                                        AtkPw = (AtkPw + (int)(AtkPw * (heroSynastryData.dmg_up * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = AtkPw;
                                        AtkPw = AtkPw + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        AtkPw = (AtkPw - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과  
                                    }
                            }
                            break;
                        case SYNASTRY_HERO.DEVILRAID_TYPE:
                            if (heroSynastryData != null && enemySynastryHeroType == SYNASTRY_HERO.DEVILRAID_TYPE)
                            {
                                if (IsStoneMode == true)
                                {
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))
                                        nAttackDamage = (nAttackDamage - (int)((int)(GetStoneDamege() * AtkPw * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))
                                    {
                                        nAttackDamage = (nAttackDamage + (int)((int)(GetStoneDamege() * AtkPw * 0.01f) * (heroSynastryData.dmg_down * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = nAttackDamage;
                                        nAttackDamage = nAttackDamage + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        nAttackDamage = (nAttackDamage - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과  
                                    }
                                }
                                else
                                    if (heroSynastryData.inferiority.Equals((int)SynastryKind))     // 卢不是
                                        AtkPw = (AtkPw - (int)(AtkPw * (heroSynastryData.dmg_down * 0.01f)));
                                    else if (heroSynastryData.superiority.Equals((int)SynastryKind))    // 卢便是
                                    {
                                        AtkPw = (AtkPw + (int)(AtkPw * (heroSynastryData.dmg_up * 0.01f)));

                                        // 추가 데미지(お૯결합 보강)
                                        float nAddDamege = AtkPw;
                                        AtkPw = AtkPw + (int)SynastryReinforceAddDamage(nAddDamege); //卑비교 보강 효과

                                        // 감소 데미지(お૯결합 약화)
                                        AtkPw = (AtkPw - (int)SynastryWeakeningMinusDamage(nAddDamege));  //卑비교 약화 효과  
                                    }
                            }
                            break;
                    }
                }
                break;
            default:
                break;
        }

        // Petrified units count hits and return early until the count passes StoneMaxCount, as in
        // the electric path; the breaking hit also goes on to the vampire and normal damage steps.
        if (IsStoneMode == true)
        {
            IncreaseStoneCount();

            if(IsPetAwakenGoldenStatueMode)
            {
                Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation);
            }
            else
            {
                Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation);
            }

            if (GetStoneCount() > StoneMaxCount)
            {
                BuffObjectData _buffData = pLeaderData.TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (_buffData != null)
                {
                    _buffData.BuffStartTime += 100000;
                }

                _buffData = pLeaderData.TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (_buffData != null)
                {
                    _buffData.BuffStartTime += 100000;
                }

                InitStoneCount();

                if(IsPetAwakenGoldenStatueMode)
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation);
                }
                else
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation);
                }

                //! 석화 공격 데미지
                int nDamage = ((int)(GetStoneDamege() * AtkPw * 0.01f) + nAttackDamage);

                int nPassiveIndex = -1;
                if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out nPassiveIndex))
                {
                    if (bDivineShield == true)
                    {
                        pLeaderData.PassiveSkillList[nPassiveIndex].fShieldHP -= nDamage;
                    }
                    else
                    {
                        pLeaderData.CurrentHP -= nDamage;
                    }
                }
                else 
                {
                    pLeaderData.CurrentHP -= nDamage;
                }

                SetDamageCount_Billboard(nDamage, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
            }
            else
            {
                return;
            }
        }

        // Life steal runs only for VAMPIRE_AREA_TYPE hits whose attacker has a PvpAction with its
        // vampire area on; the Blood effect is spawned at this unit's position.
        if (_buffType == BUFF_TYPE.VAMPIRE_AREA_TYPE && _AttackTransform != null)
        {
            var pvpaction = _AttackTransform.GetComponent<PvpAction>();
            if (pvpaction != null && pvpaction.GetVampireArea() == true)
            {
                if (IsInvensible == false || bEyeCatchingActive == false)
                {
                    GameObject _objBlood = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;

                    var nUniqueIndex = -1;

                    // If several VAMPIRE_AREA_TYPE buffs exist, the last one's uIdx wins; with
                    // none, -1 is passed.
                    for (var i = 0; i < pvpaction.pLeaderData.BuffDataList.Count; ++i)
                    {
                        if (pvpaction.pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.VAMPIRE_AREA_TYPE)
                        {
                            nUniqueIndex = pvpaction.pLeaderData.BuffDataList[i].uIdx;
                        }
                    }

                    // AtkPw here already includes the synastry adjustment made above.
                    _objBlood.GetComponent<BloodAction>().Init(gameObject, pvpaction.gameObject, BLOOD_ACTION_TYPE.PVP, AtkPw, pvpaction.GetVampireAreaLifeStealPower(), 0.3f, nUniqueIndex);
                }
            }
        }
        

        // Same shield-or-HP rule as the electric path. Unlike that path, no death check or kill
        // credit follows.
        int nPassiveDivineShieldIndex = -1;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out nPassiveDivineShieldIndex))
        {
            if (bDivineShield == true)
            {
                pLeaderData.PassiveSkillList[nPassiveDivineShieldIndex].fShieldHP -= AtkPw;
            }
            else
            {
                pLeaderData.CurrentHP -= AtkPw;
            }
        }
        else
        {
            pLeaderData.CurrentHP -= AtkPw;
        }

        SetDamageCount_Billboard(AtkPw, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);

        // The flash and the particle below run only when no area flash is in progress and shadow
        // mode is off, so a burst of hits spawns one particle per flash.
        if (IsAreaEffectColorChange == true)
            return;

        if (IsShadowMode == true)
            return;

        StartAreaEffectColorChangeTime = Time.time;
        IsAreaEffectColorChange = true;

        Color color = new Color();
        // Types other than BURNING_AREA_TYPE and THUNDER_FURY_TYPE keep new Color(), with every
        // component 0, alpha included.
        if (_awakenType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE)
        {
            color = new Color(1, 0.321f, 0.074f, ShadowColor.a);
        }
        else if (_awakenType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE)
        {
            color = new Color(0.360f, 0.815f, 0.964f, ShadowColor.a);      //!< #5Cd0f6의 연한색상
        }

        // The particle spawns half of pNavMesh.height above the unit's position and is parented to
        // CurrentTransform, so it follows the unit.
        Vector3 vec = new Vector3(CurrentTransform.position.x,
                                  CurrentTransform.position.y + pNavMesh.height / 2,
                                  CurrentTransform.position.z);
        if (_Resource != null)
        {
            GameObject _particle = Instantiate(_Resource, vec, Quaternion.identity) as GameObject;
            _particle.transform.parent = CurrentTransform;
        }

        setObjectColor(color);
    }

    /// <summary>
    /// Same 0.12 s end-of-flash rule as the electric flash, but with its own flag and start time,
    /// so the two flashes start and end independently.
    /// </summary>
    protected void UpdateAreaEffectColorChange()
    {
        if (IsAreaEffectColorChange == false)
            return;

        if (Time.time - StartAreaEffectColorChangeTime > 0.12f)
        {
            IsAreaEffectColorChange = false;
            if (pLeaderData.TroubleDataList.Count > 0)
            {
                setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
            }
            else
            {
                if (IsShadowMode == false)
                    setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
            }
        }
    }

    /// <summary> 리로드 진행시 Reload 해야 하는 오브젝트 활성화 </summary>
    public void SetReloadObjects()
    {
        // Recreates heal, buff, trouble and passive objects in that order.
        ReloadHealObjects();
        ReloadBuffObjects();
        ReloadTroubleObjects();
        ReloadPassiveObject();
    }
    
    /// <summary> 지속성 효과 활성화 </summary>
    protected void SetAreaEffectActive(AWAKENING_SKILL_TYPE type)
    {
        // BURNING_AREA_TYPE is set up as not a debuff and THUNDER_FURY_TYPE as a debuff; both use
        // DOT_DAMAGE.
        bool isDebuff = false;

        // new GameObject() creates an empty scene object; for the two listed types it is replaced
        // by the CreateEffectObject result, and for any other type the empty object is used.
        GameObject effectObject = new GameObject();
        AREA_EFFECT_SKILL_TYPE effectType = AREA_EFFECT_SKILL_TYPE.NONE;

        switch (type)
        {
            case AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE:
                isDebuff = false;
                effectObject = CreateEffectObject("Re_Effect/passive/e_burning_zone", EFFECT_ROOT_TYPE.GROUND_TYPE);
                effectType = AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE;
                break;
            case AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE:
                isDebuff = true;
                effectObject = CreateEffectObject("Re_Effect/passive/e_thunderstorm", EFFECT_ROOT_TYPE.GROUND_TYPE);
                effectType = AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE;
                break;
        }

        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            if (pLeaderData.PassiveSkillList[i].PassiveType == type)
            {
                // Damage is attack power times SkillPower as a percentage, rounded up: atkPW 350
                // with SkillPower 45 gives 157.5, so 158. atkPW is truncated to int first.
                int damage = Mathf.CeilToInt((int)pLeaderData.Datas.atkPW * (pLeaderData.PassiveSkillList[i].SkillPower / 100.0f));

                // Each matching passive adds its own AreaEffectSkill to the same effect object,
                // and its PassiveEffectObjectList is replaced with a new list holding only that
                // object.
                effectObject.AddComponent<AreaEffectSkill>().InitAreaEffectSkill(CurrentTransform, PlayCombatData, pLeaderData.PassiveSkillList[i].SkillTime, damage, isDebuff, type, effectType);
                pLeaderData.PassiveSkillList[i].PassiveEffectObjectList = new List<GameObject>();
                pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Add(effectObject);
            }
        }

    }
}
