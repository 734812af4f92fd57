/*
 * Applies buffs and heals to a monster, recomputes its derived combat stats, pops up green heal
 * numbers and swaps the model's material colors and textures. SetBuffData screens an incoming
 * BuffData, stores it as a BuffObjectData in BuffDataList and then calls UpdateBuffData.
 * UpdateBuffData ages each entry, expires finished ones, resets all derived speed, power, defense
 * and mode fields and rebuilds them from the list. SetHealData picks a target from
 * ManagerCS.instance.EnemyList and heals it at once; tick heals also go into the target's
 * HealDataList, which UpdateHealData pays out once per second until expiry. Heal amounts reach the
 * HP billboard through SetHealCount_Billboard.
 */
using UnityEngine;
using System.Linq;

public partial class MonsterAction : MonoBehaviour
{
    #region 버프관련 함수

    /// <summary>
    /// Scales the incoming values by this monster's stats, rolls the chance, enforces the stacking
    /// rules per buff type, then appends one entry and recomputes. Entries with BuffIndex NONE_TYPE
    /// or CRI_CHANCE_UP_TYPE, and the poison/burn range, are never stored here.
    /// </summary>
    public void SetBuffData(BuffData _BuffData)
    {
        // Powers grow by secPW percent of themselves: BuffSkillPower1 20 with secPW 50 gives 20 +
        // 50 * 20 * 0.01 = 30.
        float MyBuffSkillPower1 = _BuffData.BuffSkillPower1 + (float)(Datas.secPW * _BuffData.BuffSkillPower1 * 0.01);
        float MyBuffSkillPower2 = _BuffData.BuffSkillPower2 + (float)(Datas.secPW * _BuffData.BuffSkillPower2 * 0.01);
        // Duration adds a percentage and then a flat amount: BuffSkillTime 10, addSkill2secRate
        // 20, addSkill2sec 1 gives 10 + 2 + 1 = 13 seconds.
        float MyBuffSkillTime = _BuffData.BuffSkillTime + (float)((Datas.addSkill2secRate) * _BuffData.BuffSkillTime * 0.01f) + (Datas.addSkill2sec);
        float MyBuffSkillChance = _BuffData.BuffSkillChance + (float)(Datas.secChance * _BuffData.BuffSkillChance * 0.01);

        // The roll uses the unscaled BuffSkillChance, so a chance of 30 rejects roughly 70% of
        // calls. SEE_WEEKNESS_TYPE skips the roll and always gets through.
        if (_BuffData.BuffIndex != BUFF_TYPE.SEE_WEEKNESS_TYPE && Random.Range(0f, 100f) > _BuffData.BuffSkillChance)
            return;

        // 키메라버프가 '미지의 검은 저주' 디버프를 받는경우 "5중첩 될 때 까지 계~속 도트 피해가 발생 몬스터가 도트딜로 죽는다면 죽는 순간 보상지급 X "
        if (IsCurseAddDamageMode)
            return;
        // AI 버프
        if (_BuffData.BuffIndex == BUFF_TYPE.NONE_TYPE)
            return;

        // These buff types replace any existing entry with the same BuffIndex rather than
        // stacking. Nothing is added until the checks below pass.
        if (_BuffData.BuffIndex == BUFF_TYPE.INVINSIBLE_TYPE)   // 무적이라면, 이전 무적을 제거
        {
            ResetBuffData(BUFF_TYPE.INVINSIBLE_TYPE);
        }
        else if (_BuffData.BuffIndex == BUFF_TYPE.ANGER_TYPE)   // 격노이라면, 이전 격노을 제거
        {
            ResetBuffData(BUFF_TYPE.ANGER_TYPE);
        }
        else if (_BuffData.BuffIndex == BUFF_TYPE.CRI_CHANCE_UP_TYPE)       // 이전 크리티컬 버프는 존재할 수 없게 만든다
        {
            // A critical-chance buff returns here before it is added, so this path never stores an
            // entry with that BuffIndex.
            return;
        }
        else if (_BuffData.BuffIndex == BUFF_TYPE.MAGIC_SHIELD_TYPE)       // 방패스킬은 기존 트러블을 제거한다
        {
            // A magic shield clears the current troubles before the shield entry is added.
            ResetTroubleData();
        }
        else if (_BuffData.BuffIndex == BUFF_TYPE.SEE_WEEKNESS_TYPE)       // 전지의 약점간파는 중첩이 되어서는 안된다
        {
            ResetBuffData(BUFF_TYPE.SEE_WEEKNESS_TYPE);
        }
        else if (_BuffData.BuffIndex == BUFF_TYPE.VAMPIRE_AREA_TYPE)       // 사악한 자의 부정한 피 스킬은 중첩이 되어서는 안된다
        {
            ResetBuffData(BUFF_TYPE.VAMPIRE_AREA_TYPE);
        }
        else if ((_BuffData.BuffIndex >= BUFF_TYPE.POISON_TYPE && _BuffData.BuffIndex <= BUFF_TYPE.DARK_MAGIC_DAMAGED_TYPE)
        || _BuffData.BuffIndex == BUFF_TYPE.POISON_BOSS_TYPE
            || _BuffData.BuffIndex == BUFF_TYPE.BURN_BOSS_TYPE)
        {
            return;
        }

        bool IsPetAwakenSkill = false;

        // Later expiry and stat recomputation read only the values copied into this entry, not the
        // original BuffData.
        BuffObjectData bod = new BuffObjectData();
        // Builds the effect objects for this buff. Reset and expiry later destroy those objects or
        // hand them back.
        bod.BuffObjectList = InitBuffTroubleObjects(_BuffData.BuffIndex, IsPetAwakenSkill);              // 오브젝트 리스트
        bod.BuffIndex = _BuffData.BuffIndex;
        bod.BuffType1 = _BuffData.BuffType1;             // 버프타입 1
        bod.BuffSkillPower1 = MyBuffSkillPower1;           // 버프타입 1 적용 수치
        bod.BuffType2 = _BuffData.BuffType2;             // 버프타입 2
        bod.BuffSkillPower2 = MyBuffSkillPower2;           // 버프타입 2 적용 수치
        bod.BuffSkillTime = MyBuffSkillTime;            // 버프/트러블의 지속효과시간
        bod.BuffSkillChance = MyBuffSkillChance;

        // BuffStartTime is elapsed time, not a timestamp: UpdateBuffData adds Time.deltaTime to it
        // on each call and expires the entry once it reaches BuffSkillTime.
        bod.BuffStartTime = 0f;        // 버프시작 시간
        bod.BuffTicStartTime = 0.0f; // 버프지속 틱의 시작시간 (현재 돌화쪽에서는 쓰이지 않는 상태 임) 
        bod.IsPetAwakenSkill = IsPetAwakenSkill;    // 각성펫효과의한 버프인지 아닌지 체크
        bod.AwakenPetSkilldata = new AwakenPetSkillData();

        BuffDataList.Add(bod);
        // Recomputes every derived stat from the updated list so the new buff takes effect
        // immediately. This call also advances each entry's elapsed time by one frame.
        UpdateBuffData();    // 몬스터 추가버프/디버프에 적용시키기
    }

    /// <summary>
    /// Removes every entry whose BuffIndex matches and destroys its non-null effect objects.
    /// Iterating backwards keeps RemoveAt from skipping the next entry.
    /// </summary>
    private void ResetBuffData(BUFF_TYPE _BuffType)
    {
        for (int i = BuffDataList.Count - 1; i >= 0; i--)
        {
            if (_BuffType == BuffDataList[i].BuffIndex)
            {
                for (int j = BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--)
                {
                    if (BuffDataList[i].BuffObjectList.BuffEffectList[j] == null)
                        continue;

                    // The shadow shader is reverted only from inside the effect loop, so a shadow
                    // entry with no live effect objects leaves the shader as it is.
                    if (BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                        SetShadowShaderChange(false);

                    Destroy(BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                }

                BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
                BuffDataList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Clears every buff entry regardless of type and destroys its effect objects. Unlike the typed
    /// overload, it also zeroes DodgeChanceData for shadow entries.
    /// </summary>
    private void ResetBuffData()
    {
        for (int i = BuffDataList.Count - 1; i >= 0; i--)
        {
            for (int j = BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--)
            {
                if (BuffDataList[i].BuffObjectList.BuffEffectList[j] == null)
                    continue;

                if (BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                {
                    DodgeChanceData = 0f;
                    SetShadowShaderChange(false);
                }

                Destroy(BuffDataList[i].BuffObjectList.BuffEffectList[j]);
            }

            BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
            BuffDataList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Called per update as well as after each new buff. It ages and expires entries first, then
    /// resets all derived fields and rebuilds them from the surviving entries. The order matters:
    /// expired entries must leave the list before the rebuild reads it.
    /// </summary>
    private void UpdateBuffData()
    {
        for (int i = BuffDataList.Count - 1; i >= 0; i--)
        {
            // Elapsed time grows only when this method runs, so buff durations count only the
            // frames in which it is called.
            BuffDataList[i].BuffStartTime += Time.deltaTime;

            // IsShadowMode still holds the value from the previous rebuild, because it is cleared
            // further down. While shadow is active, effect objects are hidden unless both of the
            // entry's types are SHADOW_TYPE.
            if (IsShadowMode == true)
            {
                for (int J = 0; J < BuffDataList[i].BuffObjectList.BuffEffectList.Count; J++)
                {
                    if (BuffDataList[i].BuffObjectList.BuffEffectList[J] != null)
                    {
                        if (BuffDataList[i].BuffType1 != BUFF_TYPE.SHADOW_TYPE || BuffDataList[i].BuffType2 != BUFF_TYPE.SHADOW_TYPE)
                        {
                            if (BuffDataList[i].BuffObjectList.BuffEffectList[J].activeInHierarchy == true)
                                BuffDataList[i].BuffObjectList.BuffEffectList[J].SetActive(false);
                        }
                    }
                }
            }

            // Expiry: effect objects that carry an EffectBuffAction are reset through it, and the
            // rest are destroyed.
            if (BuffDataList[i].BuffStartTime >= BuffDataList[i].BuffSkillTime)
            {
                for (int j = BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--)
                {
                    if (BuffDataList[i].BuffObjectList.BuffEffectList[j] == null)
                        continue;

                    EffectBuffAction AddEffectBuffAction = BuffDataList[i].BuffObjectList.BuffEffectList[j].GetComponent<EffectBuffAction>();

                    if (AddEffectBuffAction == null)
                    {
                        Destroy(BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                        continue;
                    }
                    else
                        AddEffectBuffAction.ReSetBuffEffectData();
                }

                // When a shadow buff ends, dodge is zeroed and a hide_out effect plays. The shader
                // reverts only if no other shadow entry remains. Every buff and trouble effect
                // object hidden during shadow is then shown again.
                if (BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                {
                    DodgeChanceData = 0f;

                    GameObject Object = CreateEffectObject("Re_Effect/buff/hide_out", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    Object.GetComponent<EffectAction>().setEffectAction(1f, true);

                    bool IsFindShadowAction = false;

                    for (int j = 0; j < BuffDataList.Count; j++)
                    {
                        // The expiring entry is still in the list at this point, so it must be
                        // skipped or it would count itself as a remaining shadow.
                        if (i == j)
                            continue;

                        if (BuffDataList[j].BuffType1 == BUFF_TYPE.SHADOW_TYPE || BuffDataList[j].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                        {
                            IsFindShadowAction = true;
                        }
                    }

                    if (IsFindShadowAction == false)
                        SetShadowShaderChange(false);

                    for (int T = 0; T < TroubleDataList.Count; T++)
                    {
                        for (int J = 0; J < TroubleDataList[T].BuffObjectList.BuffEffectList.Count; J++)
                        {
                            if (TroubleDataList[T].BuffObjectList.BuffEffectList[J] != null)
                            {
                                if (TroubleDataList[T].BuffObjectList.BuffEffectList[J].activeInHierarchy == false)
                                    TroubleDataList[T].BuffObjectList.BuffEffectList[J].SetActive(true);
                            }
                        }
                    }

                    for (int B = 0; B < BuffDataList.Count; B++)
                    {
                        for (int J = 0; J < BuffDataList[B].BuffObjectList.BuffEffectList.Count; J++)
                        {
                            if (BuffDataList[B].BuffObjectList.BuffEffectList[J] != null)
                            {
                                if (BuffDataList[B].BuffObjectList.BuffEffectList[J].activeInHierarchy == false)
                                    BuffDataList[B].BuffObjectList.BuffEffectList[J].SetActive(true);
                            }
                        }
                    }
                }

                BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
                BuffDataList.RemoveAt(i);
            }
        }

        // All derived fields are zeroed on every call and rebuilt from scratch, so a stat that no
        // entry supplies falls back to zero or false. A stat never lingers after its buff expires.
        OriginalAttackSpeedPersent = 0f;
        IncreaseAttackSpeedPersent = 0f;
        DecreaseAttackSpeedPersent = 0f;

        OriginalMoveSpeedPersent = 0f;
        IncreaseMoveSpeedPersent = 0f;
        DecreaseMoveSpeedPersent = 0f;

        // 오리지널 공이속지정
        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.CLASSEXPEDITION_GAME_TYPE:
                // SelectStageIdx minus one is compared against fixed bounds: SelectStageIdx 72
                // gives 71, so no bonus; 73 gives 72, so 15% attack and 20% move speed; 297 gives
                // 296, so 25% and 25%.
                if (ManagerCS.instance.SelectStageIdx - 1 < 72)  // 0 ~ 71번 스테이지는 증가량 없음
                {
                    OriginalAttackSpeedPersent = 0f;
                    OriginalMoveSpeedPersent = 0f;
                }
                else if (ManagerCS.instance.SelectStageIdx - 1 >= 72 && ManagerCS.instance.SelectStageIdx - 1 < 296)	// 강화 : 공격속도 15%, 이동속도 20%
                {
                    OriginalAttackSpeedPersent = 15f;
                    OriginalMoveSpeedPersent = 20f;
                }
                else if (ManagerCS.instance.SelectStageIdx - 1 >= 296) // 원정대모드의 주시자 스테이지
                {
                    OriginalAttackSpeedPersent = 25f;
                    OriginalMoveSpeedPersent = 25f;
                }
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                // For DEVIL_MONSTER_TYPE the base speeds come from TowerBuffManager. Other
                // monsters take the floor's values only on the low-step tower with floor info
                // present, and otherwise keep zero.
                if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) // 보스몹일 경우는 수특성에 따른 버프를 받지 않는다.
                {
                    OriginalAttackSpeedPersent = TowerBuffManager.OriginalAttackSpeedPersent;
                    OriginalMoveSpeedPersent = TowerBuffManager.OriginalMoveSpeedPersent;
                }
                else
                {
                    if (ManagerCS.instance.TowerRushEndData.towertype == (int)TOWERSTEPKEY.LOWSTEPTOWER &&
                        ManagerCS.instance.TowerNormalFloorInfo != null)
                    {
                        OriginalAttackSpeedPersent = ManagerCS.instance.TowerNormalFloorInfo.attackSpeed;
                        OriginalMoveSpeedPersent = ManagerCS.instance.TowerNormalFloorInfo.moveSpeed;
                    }
                }
                break;
            case GAME_TYPE.GUILDTOWER_GAME_TYPE:
                // Same split as tower rush: DEVIL_MONSTER_TYPE reads GuildTowerSpecialBuffManager,
                // and the rest read GuildTowerInfo when it exists.
                if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
                {
                    OriginalAttackSpeedPersent = GuildTowerSpecialBuffManager.OriginalAttackSpeedPersent;
                    OriginalMoveSpeedPersent = GuildTowerSpecialBuffManager.OriginalMoveSpeedPersent;
                }
                else
                {
                    if (ManagerCS.instance.GuildTowerInfo != null)
                    {
                        OriginalAttackSpeedPersent = ManagerCS.instance.GuildTowerInfo.atkspeed;
                        OriginalMoveSpeedPersent = ManagerCS.instance.GuildTowerInfo.movspeed;
                    }
                }
                break;
            case GAME_TYPE.EVENT_GAME_TYPE:
                OriginalAttackSpeedPersent = 20f;
                OriginalMoveSpeedPersent = 50f;
                break;

            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
                OriginalAttackSpeedPersent = 20f;
                OriginalMoveSpeedPersent = 50f;
                break;

            // Defense mode ramps move speed with DefenseTermTime, which grows only while under 3
            // seconds. For AI type 0, speed is 30 + 30t, so t = 1.5 gives 75, and from t = 3 it is
            // held at 120.
            case GAME_TYPE.DEFENSE_GAME_TYPE:
                OriginalAttackSpeedPersent = 20f;

                if(DefenseAiType == 0)
                {
                    if(DefenseTermTime >= 3f)
                    {
                        OriginalMoveSpeedPersent = 120f;
                    }
                    else
                    {
                    	DefenseTermTime += Time.deltaTime;
                    	OriginalMoveSpeedPersent = 30f + 30f * DefenseTermTime;
                    }

					if(OriginalMoveSpeedPersent > 120f)
					{
						OriginalMoveSpeedPersent = 120f;
					}
                }
                else
                {
                    // The other AI types ramp more slowly at 30 + 23t, so t = 2 gives 76. From t =
                    // 3 the speed is 100, and the clamp below caps any overshoot at 100.
                    if(DefenseTermTime >= 3f)
                    {
                        OriginalMoveSpeedPersent = 100f;
                    }
                    else
                    {
                    	DefenseTermTime += Time.deltaTime;
                    	OriginalMoveSpeedPersent = 30f + 23f * DefenseTermTime;
                    }

					if(OriginalMoveSpeedPersent > 100f)
					{
						OriginalMoveSpeedPersent = 100f;
					}
                }
                break;
        }

        IncreaseAttackPowerPersent = 0f;
        DecreaseAttackPowerPersent = 0f;

        IsPetAwakenWeaponChangeling = false;

        IncreaseDefensePersent = 0f;
        DecreaseDefensePersent = 0f;

        CriticalPersent = 0f;

        IsInvensible = false;
        IsMagicShieldMode = false;

        IsLifeSteal = false;

        IsShadowMode = false;
        IsElectricArmorMode = false;

        IsSeeWeekness = false;
        IsVampireArea = false;

        // While the curse mode is on, entries stay in the list but none of them is applied, so
        // every flag and percentage stays at its reset value.
        if (IsCurseAddDamageMode == false)  // '미지의 검은 저주'으로 적용된 상태가 아닐 경우에만 적용 해줘야 함
        {
            // Each stat is assigned, not summed, so when two entries give the same stat the later
            // entry in the list wins. Attack-up 10 followed by attack-up 25 yields 25.
            for (int i = 0; i < BuffDataList.Count; i++)
            {
                if (BuffDataList[i].BuffType1 == BUFF_TYPE.INVINSIBLE_TYPE)
                {
                    IsInvensible = true;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.ANGER_TYPE)
                {
                    // Anger both makes the monster invincible and sets its attack power bonus.
                    IsInvensible = true;
                    IncreaseAttackPowerPersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_SPEED_UP_TYPE)
                {
                    IncreaseAttackSpeedPersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.MOV_SPEED_UP_TYPE)
                {
                    IncreaseMoveSpeedPersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_POWER_UP_TYPE)
                {
                    IncreaseAttackPowerPersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_UP_TYPE)
                {
                    IncreaseDefensePersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
                {
                    CriticalPersent = BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.MAGIC_SHIELD_TYPE)
                {
                    IsMagicShieldMode = true;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.LIFE_STEAL_TYPE)
                {
                    IsLifeSteal = true;
                    LifeStealPower = (int)BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE)
                {
                    IsShadowMode = true;
                    // Dodge and the electric armor percent are truncated to int: a power of 12.7
                    // becomes 12.
                    DodgeChanceData = (int)BuffDataList[i].BuffSkillPower1;
                }
                else if (BuffDataList[i].BuffType1 == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
                {
                    IsElectricArmorMode = true;
                    ElectricArmorDamagePercent = (int)BuffDataList[i].BuffSkillPower1;
                }
                else if(BuffDataList[i].BuffType1 == BUFF_TYPE.SEE_WEEKNESS_TYPE) // 전지의 약점간파
                {
                    IsSeeWeekness = true;
                    SeeWeeknessDamagePower = BuffDataList[i].BuffSkillPower1;
                    SeeWeeknessLifeStealPower = BuffDataList[i].BuffSkillPower2;
                    SeeWeeknessChance = BuffDataList[i].BuffSkillChance;
                }
                else if(BuffDataList[i].BuffType1 == BUFF_TYPE.VAMPIRE_AREA_TYPE) // 사악한 자의 부정한 피
                {
                    IsVampireArea = true;
                    VampireAreaDamagePower = BuffDataList[i].BuffSkillPower1;
                }

                // The second slot is checked after the first, so for the same stat BuffSkillPower2
                // overrides a value set from BuffType1 in the same entry.
                if (BuffDataList[i].BuffType2 == BUFF_TYPE.INVINSIBLE_TYPE)
                {
                    IsInvensible = true;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.ANGER_TYPE)
                {
                    IsInvensible = true;
                    IncreaseAttackPowerPersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_SPEED_UP_TYPE)
                {
                    IncreaseAttackSpeedPersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.MOV_SPEED_UP_TYPE)
                {
                    IncreaseMoveSpeedPersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_POWER_UP_TYPE)
                {
                    IncreaseAttackPowerPersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_UP_TYPE)
                {
                    IncreaseDefensePersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
                {
                    CriticalPersent = BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.MAGIC_SHIELD_TYPE)
                {
                    IsMagicShieldMode = true;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.LIFE_STEAL_TYPE)
                {
                    IsLifeSteal = true;
                    LifeStealPower = (int)BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
                {
                    IsShadowMode = true;
                    DodgeChanceData = (int)BuffDataList[i].BuffSkillPower2;
                }
                else if (BuffDataList[i].BuffType2 == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
                {
                    IsElectricArmorMode = true;
                    ElectricArmorDamagePercent = (int)BuffDataList[i].BuffSkillPower2;
                }
                else if(BuffDataList[i].BuffType2 == BUFF_TYPE.SEE_WEEKNESS_TYPE) // 전지의 약점간파
                {
                    IsSeeWeekness = true;
                    // The weakness buff reads both powers and the chance whichever slot carries
                    // it, so either slot gives the same three values.
                    SeeWeeknessDamagePower = BuffDataList[i].BuffSkillPower1;
                    SeeWeeknessLifeStealPower = BuffDataList[i].BuffSkillPower2;
                    SeeWeeknessChance = BuffDataList[i].BuffSkillChance;
                }
                else if(BuffDataList[i].BuffType2 == BUFF_TYPE.VAMPIRE_AREA_TYPE) // 사악한 자의 부정한 피
                {
                    IsVampireArea = true;
                    // For the vampire area buff, slot 1 supplies the damage power and slot 2 the
                    // life-steal power.
                    VampireAreaLifeStealPower = BuffDataList[i].BuffSkillPower2;
                }
            }

            // 사악한 자의 부정한 피 스킬의 경우
            if(IsVampireArea == true)
            {
                // Pushes the damage value into the first AreaEffectSkill found whose type is
                // VAMPIRE_AREA_TYPE. BreakLoop stops the outer loop once that one skill is set.
                bool BreakLoop = false;

                AreaEffectSkill AddAreaEffectSkill = null;

                for (int i = 0; i < BuffDataList.Count; i++)
                {
                    if(BreakLoop == true)
                        break;

                    for (int J = 0; J < BuffDataList[i].BuffObjectList.BuffEffectList.Count; J++)
                    {
                        if (BuffDataList[i].BuffObjectList.BuffEffectList[J] != null)
                        {
                            AddAreaEffectSkill = BuffDataList[i].BuffObjectList.BuffEffectList[J].GetComponent<AreaEffectSkill>();
                            if(AddAreaEffectSkill != null && AddAreaEffectSkill.GetBuffType() == BUFF_TYPE.VAMPIRE_AREA_TYPE)
                            {
                                // atkPW is truncated before scaling and the result rounded up:
                                // atkPW 333 at power 25 gives ceil(83.25) = 84.
                                int MyDamageNumber = Mathf.CeilToInt((int)Datas.atkPW * (VampireAreaDamagePower / 100f));

                                AddAreaEffectSkill.SetDataSetting(MyDamageNumber);

                                BreakLoop = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region 힐관련 함수

    /// <summary>
    /// Five seconds or more selects the long heal effect and the recover-HP text; anything shorter
    /// selects the instant effect and its text. The effect object is returned so a tick heal can
    /// track it.
    /// </summary>
    private GameObject LoadHealObject(int _MaxTime)
    {
        GameObject AddObject = null;

        if (_MaxTime >= 5)
        {
            AddObject = this.CreateEffectObject("Re_Effect/hp/e_hp_5sec_boss", EFFECT_ROOT_TYPE.GROUND_TYPE);
            this.CreateEffectText("Re_Effect/re_Condition/new_text/Recover HP_text");
        }
        else
        {
            AddObject = this.CreateEffectObject("Re_Effect/hp/e_hp_1sec_boss", EFFECT_ROOT_TYPE.GROUND_TYPE);
            this.CreateEffectText("Re_Effect/re_Condition/new_text/Recover Now_text");
        }

        return AddObject;
    }

    /// <summary>
    /// Tells callers whether a skill type should go through the heal path; only the instant and
    /// tick heal types qualify.
    /// </summary>
    public bool IsHealData(SKILL_TYPE _SkillType)
    {
        if (_SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
            return true;

        if (_SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
            return true;

        return false;
    }

    /// <summary>
    /// Heals a chosen monster by a percentage of this caster's max HP, applies the current
    /// secondary skill's buff to it and shows the number.
    /// </summary>
    private void SetHealData(SkillData _SkillData)
    {
        MonsterAction MyHealTargetMonsterAction = null;

        // The loop stops at the first DEVIL or BOSS type. If none exists, the target ends up as
        // the last non-null enemy, which may be the caster itself.
        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
        {
            if (ManagerCS.instance.EnemyList[i] == null)
                continue;

            MyHealTargetMonsterAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

            if (MyHealTargetMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE
                || MyHealTargetMonsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
                break;
        }

        if (MyHealTargetMonsterAction != null)
        {
            // A target at zero or less HP gets nothing: no heal, no buff, no effect.
            if ((int)MyHealTargetMonsterAction.MonsterHP <= 0)
                return;

            // The heal percent grows by spPW plus a hundredth of a2, as a percentage of itself:
            // SkillPowerPersent 10 with spPW 50 and a2 0 gives 10 + 5 = 15.
            int MyHealResultPercent = _SkillData.SkillPowerPersent + (int)(float)((Datas.spPW + (Datas.a2 * 0.01f)) * _SkillData.SkillPowerPersent * 0.01);
            // The base amount uses the caster's maxHp: 2000 at 15% gives 300. The target's
            // addHealingRate then adds its own share, so 20 makes it 360.
            int MyHealNumber = (int)((Datas.maxHp * MyHealResultPercent) / 100);

            MyHealNumber += (int)(MyHealNumber * MyHealTargetMonsterAction.Datas.addHealingRate * 0.01f);

            // The secondary skill's buff goes through the target's own SetBuffData, so the same
            // chance roll and stacking rules apply.
            MyHealTargetMonsterAction.SetBuffData(AI_Module.NowSecondarySkillData);

            // Both heal types heal the full amount at once. A tick heal then also registers the
            // same amount to repeat every second.
            MyHealTargetMonsterAction.SetHpUp(MyHealNumber);

            MyHealTargetMonsterAction.SetHealCount_Billboard(MyHealNumber);
            if (_SkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
            {
                MyHealTargetMonsterAction.LoadHealObject(_SkillData.SkillMaxTime);
            }
            else if (_SkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
            {
                HealObjectData hod = new HealObjectData();

                hod.HealObject = MyHealTargetMonsterAction.LoadHealObject(_SkillData.SkillMaxTime);
                hod.HealDataNumber = MyHealNumber;
                hod.MaxTime = _SkillData.SkillMaxTime;

                // Both times start now: StartTime measures the total duration, and TicStartTime
                // the spacing between ticks.
                hod.StartTime = Time.time;
                hod.TicStartTime = Time.time;

                MyHealTargetMonsterAction.HealDataList.Add(hod);
            }
        }
    }

    /// <summary>
    /// First removes expired heals, then pays a tick to each survivor whose last tick was at least
    /// a second ago. Removal runs first so an expired heal pays no final tick.
    /// </summary>
    private void UpdateHealData()
    {
        for (int i = HealDataList.Count - 1; i >= 0; i--)
        {
            // Expiry needs strictly more than MaxTime seconds. With MaxTime 5 a heal can still
            // tick at about the fifth second, so it pays roughly five ticks after the initial
            // heal, depending on frame timing.
            if ((Time.time - HealDataList[i].StartTime) > HealDataList[i].MaxTime)
            {
                if (HealDataList[i].HealObject == null)
                {
                    HealDataList.RemoveAt(i);
                    continue;
                }
                EffectBuffAction AddEffectBuffAction = HealDataList[i].HealObject.GetComponent<EffectBuffAction>();
                if (AddEffectBuffAction == null)
                {
                    // The object is detached before Destroy because Destroy only takes effect at
                    // the end of the frame. Until then the object would remain a child of this
                    // monster.
                    HealDataList[i].HealObject.transform.parent = null;
                    Destroy(HealDataList[i].HealObject);
                }
                else
                    AddEffectBuffAction.ReSetBuffEffectData();

                HealDataList.RemoveAt(i);
            }
        }

        for (int i = 0; i < HealDataList.Count; i++)
        {
            if (Time.time - HealDataList[i].TicStartTime >= 1)
            {
                // The tick time resets to the current time rather than adding one second, so frame
                // delays push later ticks back instead of catching up.
                HealDataList[i].TicStartTime = Time.time;

                SetHpUp(HealDataList[i].HealDataNumber);

                SetHealCount_Billboard(HealDataList[i].HealDataNumber);
            }
        }
    }

    /// <summary>
    /// Clamps only at the top: a heal past Datas.maxHp stops at maxHp. Nothing here bounds a
    /// negative input.
    /// </summary>
    public void SetHpUp(int _HealNumber)
    {
        MonsterHP += _HealNumber;

        if (MonsterHP > Datas.maxHp)
            MonsterHP = Datas.maxHp;
    }

    /// <summary>
    /// Ends every active heal at once with the same cleanup as expiry, without checking its time.
    /// </summary>
    private void ResetHealData()
    {
        for (int i = HealDataList.Count - 1; i >= 0; i--)
        {
            if (HealDataList[i].HealObject == null)
            {
                HealDataList.RemoveAt(i);
                continue;
            }
            EffectBuffAction AddEffectBuffAction = HealDataList[i].HealObject.GetComponent<EffectBuffAction>();
            if (AddEffectBuffAction == null)
            {
                HealDataList[i].HealObject.transform.parent = null;
                Destroy(HealDataList[i].HealObject);
            }
            else
                AddEffectBuffAction.ReSetBuffEffectData();

            HealDataList.RemoveAt(i);
        }
    }

    #endregion

    #region 빌보드 관련

    /// <summary>
    /// Spawns a green number under the billboard that rises and is destroyed after 0.7 seconds.
    /// </summary>
    private void SetHealCount_Billboard(float _HealCount)
    {
        GameObject NumTextObj;
        NumTextObj = NGUITools.AddChild(UI_BillboardObject, pBattleManager.DamageNumberResource);
        NumTextObj.layer = LayerMask.NameToLayer("SubCamera_Layer");

        TweenPosition MyTweenPosition = NumTextObj.GetComponent<TweenPosition>();
        // The start height is one of 5, 15, 25 or 35, so numbers close together in time spread out
        // vertically. The end is 200 above the start.
        MyTweenPosition.from.y = (int)(5 + Random.Range(0, 4) * 10);
        MyTweenPosition.to.z = -60f;
        MyTweenPosition.to.y = 200f + MyTweenPosition.from.y;

        UILabel DamageLabel = NumTextObj.GetComponent<UILabel>();
        DamageLabel.text = _HealCount.ToString();
        DamageLabel.color = Color.green;

        NumTextObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        // A number more than 0.7 seconds after the previous one, which is its lifetime, starts
        // depth again at 5. Quicker ones each draw one depth above the last.
        if (Time.time - NumberStartTime > 0.7f)
        {
            NumberTextDepth = 5;
        }
        else
        {
            NumberTextDepth++;
        }

        DamageLabel.depth = NumberTextDepth;
        NumberStartTime = Time.time;
        Destroy(NumTextObj, 0.7f);
    }

    #endregion

    #region 적용 관련

    /// <summary>
    /// Accessing renderer.materials gives each renderer its own material instances. The tint
    /// therefore affects only this model, and only materials that expose _Color.
    /// </summary>
    private void setObjectColor(Color _ChangeColor)
    {
        if (AnimationObject != null)
        {
            Transform[] allChildren = AnimationObject.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allChildren.Length; i++)
            {
                if (allChildren[i] != null && allChildren[i].renderer != null)
                {
                    Material[] Materials = allChildren[i].renderer.materials;
                    if (Materials == null || Materials.Length == 0)
                        continue;

                    for (int j = 0; j < Materials.Length; j++)
                    {
                        if (Materials[j].HasProperty("_Color"))
                            Materials[j].SetColor("_Color", _ChangeColor);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only Toon shader materials are touched. Passing true swaps in a fresh empty Texture. Passing
    /// false restores the stone or golden texture if stone mode is on, and otherwise the texture
    /// stored in MonsterTextureDic under the material's name.
    /// </summary>
    private void SetTextureChange(bool _IsSet)  // 바뀌는 텍스쳐가 Common 텍스쳐 밖에 없는 클라이언트 상에서 Color를 바꾸는 것이 더 이쁠것 같다.
    {
        Transform[] allChildren = AnimationObject.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i].renderer != null)
            {
                Material[] Materials = allChildren[i].renderer.materials;
                if (Materials == null || Materials.Length == 0)
                    continue;

                for (int j = 0; j < Materials.Length; j++)
                {
                    if (Materials[j].shader.name.Equals("Toon/Basic") || Materials[j].shader.name.Equals("Toon/Alpha") || Materials[j].shader.name.Equals("Toon/Basic Outline"))
                    {
                        if (_IsSet)
                            Materials[j].mainTexture = new Texture();
                        else if (IsStoneMode)
                        {
                            if (IsPetAwakenGoldenStatueMode)
                            {
                                Materials[j].mainTexture = ManagerCS.instance.GoldenState;
                            }
                            else
                            {
                                Materials[j].mainTexture = ManagerCS.instance.StoneState;
                            }
                        }
                        else
                        {
                            Texture MyTexture = new Texture();
                            // On a missing key TryGetValue sets the out value to null, so the
                            // material ends up with no texture rather than the Texture created
                            // above.
                            MonsterTextureDic.TryGetValue(Materials[j].name, out MyTexture);

                            Materials[j].mainTexture = MyTexture;
                        }
                    }
                }
            }
        }
    }

    //돌화 텍스쳐 수정 버전
    private void SetStoneTextureChange(bool _IsSet)  // 바뀌는 텍스쳐가 Common 텍스쳐 밖에 없는 클라이언트 상에서 Color를 바꾸는 것이 더 이쁠것 같다.
    {
        // Unlike SetTextureChange, true here applies the golden texture when
        // IsPetAwakenGoldenStatueMode is on and the stone texture otherwise. False restores the
        // texture from MonsterTextureDic under the material's name.
        Transform[] allChildren = AnimationObject.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i].renderer != null)
            {
                Material[] Materials = allChildren[i].renderer.materials;
                if (Materials == null || Materials.Length == 0)
                    continue;

                for (int j = 0; j < Materials.Length; j++)
                {
                    if (Materials[j].shader.name.Equals("Toon/Basic") || Materials[j].shader.name.Equals("Toon/Alpha") || Materials[j].shader.name.Equals("Toon/Basic Outline"))
                    {
                        if (_IsSet)
                        {
                            if (IsPetAwakenGoldenStatueMode)
                            {
                                Materials[j].mainTexture = ManagerCS.instance.GoldenState;
                            }
                            else
                            {
                                Materials[j].mainTexture = ManagerCS.instance.StoneState;
                            }
                        }
                        else
                        {
                            Texture MyTexture = new Texture();
                            MonsterTextureDic.TryGetValue(Materials[j].name, out MyTexture);

                            Materials[j].mainTexture = MyTexture;
                        }
                    }
                }
            }
        }
    }

    #endregion
}
