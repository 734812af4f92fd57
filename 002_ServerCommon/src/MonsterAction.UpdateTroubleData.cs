/*
 * Runs a monster's status ailments every frame and tears them down again. UpdateTroubleData ages
 * each entry in TroubleDataList and removes expired entries together with their effect objects and
 * the mode flags they set. It then walks the survivors to deal per-second damage through
 * damageDotType, write the negative speed, attack and defence percentages, and finally clamp the
 * speed penalties. Once HP is at or below zero it hands over to ResetTroubleData, which strips
 * effects and blanks the entry types instead of removing entries. GetTroubleOverlab clears
 * existing ailments of the same group as an incoming type, and GetTroubleMoveLock reports whether
 * any movement-locking flag is set; all of them share the list, the mode flags, the colour fields
 * and the NavMesh agent.
 */
using UnityEngine;
using Soccer;
using ServerCommon;

public partial class MonsterAction : MonoBehaviour {

    //몬스터 상태이상 데이터 업데이트.
    private void UpdateTroubleData()
    { 
        // An empty list returns before any timer, colour or clamp work, so the Decrease*Persent
        // fields keep whatever values they last held.
        if(TroubleDataList.Count == 0)
        {
            return;
        }

        // Zero counts as dead: ResetTroubleData tears down effects and flags, and the return skips
        // expiry, damage ticks and the speed clamp for this frame. A damage tick that leaves
        // exactly 0 HP therefore also ends up here on the next frame.
        if(MonsterHP <= 0)
        {
            ResetTroubleData();
            return;
        }

        // Runs backwards so that RemoveAt(i) on an expired entry only shifts indexes already
        // visited and no entry is skipped. Null entries are passed over and stay in the list.
        for(int i = TroubleDataList.Count-1; i >= 0; i--)
        {
            if(TroubleDataList[i] == null)
            {
                continue;
            }
            // BuffStartTime is elapsed time, not a timestamp: it grows by the frame time every
            // frame. With BuffSkillTime 3 the entry expires on the first frame the sum reaches 3,
            // about 180 frames at 60 fps.
            TroubleDataList[i].BuffStartTime += Time.deltaTime;

            // 그림자 복제일때 상태이상에 대한 이펙트 disable
            if(IsShadowMode)
            {
                // A shadow copy keeps its ailment data and timers running but hides every active
                // effect object of each entry on every frame, so an effect switched on later is
                // hidden again on the next frame.
                for(int j = 0; j < TroubleDataList[i].BuffObjectList.BuffEffectList.Count; j++)
                {
                    if(TroubleDataList[i].BuffObjectList.BuffEffectList[j] != null && TroubleDataList[i].BuffObjectList.BuffEffectList[j].activeInHierarchy)
                    {
                        TroubleDataList[i].BuffObjectList.BuffEffectList[j].SetActive(false);
                    }
                }
            }

            //상태이상 지속 시간이 끝나면,
            if(TroubleDataList[i].BuffStartTime >= TroubleDataList[i].BuffSkillTime)
            {
                //저주의 상태이상(데미지 증폭) 백업 데미지로 복구.
                if(TroubleDataList[i].BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
                {
                    // Expiry of a curse entry zeroes the amplified damage and both curse flags,
                    // whether or not another curse entry is still in the list.
                    CurseAddDamage_Damage = 0f;
                    IsCurseAddDamageMode = false;
                    IsPetAwakenDestroySoul = false;
                }
                //방어력 저하 각성 펫스킬 몬스터 원본 스케일로 복구.
                if(TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
                {
                    // The scale is restored only when the entry is indexed as defence-down,
                    // carries defence-down in one of its types and came from an awakened pet
                    // skill, which matches the condition under which the second loop shrinks the
                    // monster.
                    if(TroubleDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
                    {
                        if(TroubleDataList[i].IsPetAwakenSkill)
                        {
                            // The ground effect is spawned first, then ScaleSize and localScale go
                            // back to NormalScaleSize, undoing the shrink applied in the second
                            // loop.
                            CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                            ScaleSize = NormalScaleSize;
                            CurrentTransform.localScale = Vector3.one * ScaleSize;
                        }
                    }
                }
                //상태이상 이펙트 삭제.
                for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; j >= 0; j--)
                {
                    // Effect objects are destroyed from the end of the list with null slots
                    // skipped, and the list is cleared afterwards so the entry holds no references
                    // to destroyed objects.
                    if (TroubleDataList[i].BuffObjectList.BuffEffectList[j] != null)
                    {
                        Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                }
                TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                //지속 상태이상(동결, 혼란, 스턴, 돌화, 기절, 침묵) 을 걸었을때.
                if (TroubleDataList[i].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE || TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE 
                    || TroubleDataList[i].BuffType1 == BUFF_TYPE.STUN_TYPE || TroubleDataList[i].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE || TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE || TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE
                    || TroubleDataList[i].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE
                    || TroubleDataList[i].BuffType2 == BUFF_TYPE.STUN_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE)
                {
                    //돌화 check.
                    if(IsStoneMode)
                    {
                        // This stone check and the freeze, silence and confusion checks below read
                        // the mode flags, so they must stay ahead of the block further down that
                        // clears all of those flags.
                        SetStoneTextureChange(false);
                        StoneCount = 0;
                    }
                    //동결 check.
                    if (IsFreezeMode && TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenFreezeMode)
                    {
                        // Only an awakened-pet freeze shows the broken prison effect; an ordinary
                        // freeze ends without one.
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                    //침묵 check.
                    if (IsSilenceMode && TroubleDataList[i].IsPetAwakenSkill && TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                    {
                        // Silence tests this entry's BuffIndex instead of a separate awakened-mode
                        // flag, unlike freeze and confusion.
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                    //혼란 check.
                    if (IsConfusionMode && TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenConfusionMode)
                    {
                        // Awakened confusion changed the monster's animation object, so after its
                        // effect spawns the animation object is set back to the Main resource.
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                        
                        //혼란 초기화.
                        setMonsterAnimationObject(HeroAnimationResourceType.Main);
                    }

                    // Expiry of any one control entry clears the flags and extra damage of every
                    // control ailment and of silence, not only its own, even if another control
                    // entry is still in the list.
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

                    IsSilenceMode = false;

                    // The NavMesh avoidance priority goes back to the stored avoidancePriority
                    // value and the monster returns to the battle idle state.
                    pNavMesh.avoidancePriority = avoidancePriority;
                    SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
                }
                //상태이상 삭제.
                TroubleDataList.RemoveAt(i);
            }
        }

        //몬스터 원본 컬러로 복구.
        if(TroubleDataList.Count == 0)
        {
            // Colour is restored only once the last entry has left. The alpha is copied from
            // ShadowColor first, then GetTroubleDataColor receives the now empty list.
            ObjectColor.a = ShadowColor.a;
            setObjectColor(GetTroubleDataColor(TroubleDataList));
        }

        //도트뎀 상태이상.
        for (int i = 0; i < TroubleDataList.Count; i++)
        {
            // Second pass over the surviving entries, forward this time because nothing is
            // removed. BuffType1 and BuffType2 are matched by two separate if-else chains, so one
            // entry can act on both of its types in the same frame, and the awakened frost block
            // runs after both chains.
            if(TroubleDataList[i] == null)
            {
                continue;
            }
            //화상 상태이상
            if (TroubleDataList[i].BuffType1 == BUFF_TYPE.BURN_DAMAGE_TYPE || TroubleDataList[i].BuffType1 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
            {
                // Burn and ADDICTION share one branch. The timer gains frame time, and at 1 second
                // or more it resets to 0 and deals BuffSkillPower1 cast to int, so a power of 12.7
                // deals 12. Overshoot is dropped: a timer at 1.02 goes to 0, not 0.02.
                TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                if (TroubleDataList[i].BuffTicStartTime >= 1f)
                {
                    TroubleDataList[i].BuffTicStartTime = 0f;
                    damageDotType((int)TroubleDataList[i].BuffSkillPower1);
                    if (MonsterHP <= 0)
                    {
                        // Returning as soon as HP hits zero stops later entries from dealing
                        // damage this frame and skips the speed clamp at the end; the HP check at
                        // the top then resets everything on the next frame.
                        return;
                    }
                }
            }
            //감전 상태이상
            else if (TroubleDataList[i].BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
            {
                //1초
                TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                // Shock deals its base tick exactly like burn, then runs a second timer for the
                // awakened lightning strikes.
                if (TroubleDataList[i].BuffTicStartTime >= 1f)
                {
                    TroubleDataList[i].BuffTicStartTime = 0f;
                    damageDotType((int)TroubleDataList[i].BuffSkillPower1);
                    if (MonsterHP <= 0)
                    {
                        return;
                    }
                }

                //각성 펫 스킬.
                TroubleDataList[i].BuffTicStartTime2 += Time.deltaTime;
                // BuffTicStartTime2 is advanced before the awakened check, and the else branch
                // zeroes it for entries not from an awakened pet, so it only builds up for
                // awakened entries.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //감전.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                    {
                        //1.5초 마다.
                        if (TroubleDataList[i].BuffTicStartTime2 >= 1.5f)
                        {
                            // Every 1.5 seconds an awakened shock entry drops a lightning strike
                            // for TempSkillPower3 until TempTrigger reaches Trigger. With Trigger
                            // 3, strikes land at about 1.5, 3 and 4.5 seconds; after that the
                            // timer keeps resetting but no strike is made.
                            TroubleDataList[i].BuffTicStartTime2 = 0f;
                            //지속적으로 공격하는 뇌전 각성 펫 스킬 trigger.
                            if (TroubleDataList[i].AwakenPetSkilldata.TempTrigger < TroubleDataList[i].AwakenPetSkilldata.Trigger)
                            {
                                CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_DropLight), EFFECT_ROOT_TYPE.GROUND_TYPE);
                                damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3);
                                TroubleDataList[i].AwakenPetSkilldata.TempTrigger += 1;
                            }
                            // The HP check sits outside the trigger test, so it runs every 1.5
                            // seconds even when no strike was made.
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    TroubleDataList[i].BuffTicStartTime2 = 0f;
                }
            }
            //이동속도 저하 상태이상
            else if (TroubleDataList[i].BuffType1 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
            {
                // Penalties are stored as negative percentages, so a power of 30 gives -30. Each
                // matching entry overwrites the field, so with several slows the last one in list
                // order decides the value, not the strongest.
                DecreaseMoveSpeedPersent = -TroubleDataList[i].BuffSkillPower1;
                
                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //동결.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
                    {
                        // The awakened variant indexed as move-speed-down adds a 1 second damage
                        // tick for TempSkillPower2 on top of the slow.
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            //공격 속도 저하 상태이상.
            else if (TroubleDataList[i].BuffType1 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
            {
                // Negated and overwritten by later entries in the same way as the move speed
                // penalty.
                DecreaseAttackSpeedPersent = -TroubleDataList[i].BuffSkillPower1;
            }
            //공격력 저하 상태이상.
            else if (TroubleDataList[i].BuffType1 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
            {
                // Negated and overwritten by later entries; the awakened variant below
                // additionally raises a flag.
                DecreaseAttackPowerPersent = -TroubleDataList[i].BuffSkillPower1;

                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //공격력 감소
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
                    {
                        if (TroubleDataList[i].BuffSkillPower1 > 0)
                        {
                            // Set only for a positive power; UpdateTroubleData never sets it back
                            // to false.
                            IsPetAwakenWeaponChangeling = true;
                        }
                    }
                }
            }
            //방어력 저하 상태이상.
            else if(TroubleDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
            {
                DecreaseDefensePersent = -TroubleDataList[i].BuffSkillPower1;

                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //방어력 저하.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
                    {
                        if(TroubleDataList[i].BuffSkillPower1 > 0)
                        {
                            // The monster shrinks to SkillPower2 percent of its normal size:
                            // NormalScaleSize 1 with SkillPower2 60 gives 0.6. This is reapplied
                            // every frame while the entry lives and undone when it expires.
                            ScaleSize = NormalScaleSize * (TroubleDataList[i].AwakenPetSkilldata.SkillPower2 * 0.01f);
                            CurrentTransform.localScale = Vector3.one * ScaleSize;
                        }
                    }
                }
            }
            //기절 상태이상.
            else if(TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE)
            {
                // The horror branch writes its power into the defence percentage, the same field
                // as defence-down, so entries of the two kinds overwrite each other in list order.
                DecreaseDefensePersent = -TroubleDataList[i].BuffSkillPower1;

                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //기절 상태이상.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
                    {
                        // Awakened horror adds a 1 second damage tick for TempSkillPower2.
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            //이동 속도, 공격 속도 저하 상태이상.
            else if (TroubleDataList[i].BuffType1 == BUFF_TYPE.FROST_TYPE)
            {
                // Frost applies one power to both attack speed and move speed.
                DecreaseAttackSpeedPersent = -TroubleDataList[i].BuffSkillPower1;
                DecreaseMoveSpeedPersent = -TroubleDataList[i].BuffSkillPower1;
            }
            //침묵 상태이상.
            else if(TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE)
            {
                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                    {
                        // Plain silence does nothing in this loop; only the awakened variant
                        // ticks, and it uses TempSkillPower rather than TempSkillPower2 or
                        // TempSkillPower3.
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        //1초 마다.
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            //화상 상태이상
            if (TroubleDataList[i].BuffType2 == BUFF_TYPE.BURN_DAMAGE_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
            {
                // The BuffType2 chain repeats the BuffType1 handling with BuffSkillPower2 for the
                // base values, while the awakened extras still read the AwakenPetSkilldata powers.
                // It advances the same BuffTicStartTime and BuffTicStartTime2 fields as the first
                // chain.
                TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                if (TroubleDataList[i].BuffTicStartTime >= 1f)
                {
                    TroubleDataList[i].BuffTicStartTime = 0f;
                    damageDotType((int)TroubleDataList[i].BuffSkillPower2);
                    if (MonsterHP <= 0)
                    {
                        return;
                    }
                }
            }
            //감전 상태이상
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
            {
                //1초
                TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                if (TroubleDataList[i].BuffTicStartTime >= 1f)
                {
                    TroubleDataList[i].BuffTicStartTime = 0f;
                    // Base shock tick for the second type, taken from BuffSkillPower2.
                    damageDotType((int)TroubleDataList[i].BuffSkillPower2);
                    if (MonsterHP <= 0)
                    {
                        return;
                    }
                }

                //각성 펫 스킬.
                TroubleDataList[i].BuffTicStartTime2 += Time.deltaTime;
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //감전.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                    {
                        //1.5초 마다.
                        if (TroubleDataList[i].BuffTicStartTime2 >= 1.5f)
                        {
                            // Same 1.5 second lightning cycle as above, sharing TempTrigger with
                            // it, so both chains together stop once Trigger strikes have landed.
                            TroubleDataList[i].BuffTicStartTime2 = 0f;
                            //지속적으로 공격하는 뇌전 각성 펫 스킬 trigger.
                            if (TroubleDataList[i].AwakenPetSkilldata.TempTrigger < TroubleDataList[i].AwakenPetSkilldata.Trigger)
                            {
                                CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_DropLight), EFFECT_ROOT_TYPE.GROUND_TYPE);
                                damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3);
                                TroubleDataList[i].AwakenPetSkilldata.TempTrigger += 1;
                            }
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    TroubleDataList[i].BuffTicStartTime2 = 0f;
                }
            }
            //이동속도 저하 상태이상
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
            {
                // Move speed penalty from the second power, overwriting any value written earlier
                // in this frame.
                DecreaseMoveSpeedPersent = -TroubleDataList[i].BuffSkillPower2;
                
                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //동결.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
                    {
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            //공격 속도 저하 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
            {
                DecreaseAttackSpeedPersent = -TroubleDataList[i].BuffSkillPower2;
            }
            //공격력 저하 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
            {
                DecreaseAttackPowerPersent = -TroubleDataList[i].BuffSkillPower2;

                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //공격력 감소
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
                    {
                        if (TroubleDataList[i].BuffSkillPower2 > 0)
                        {
                            IsPetAwakenWeaponChangeling = true;
                        }
                    }
                }
            }
            //방어력 저하 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
            {
                DecreaseDefensePersent = -TroubleDataList[i].BuffSkillPower2;
                
                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //방어력 저하.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
                    {
                        if (TroubleDataList[i].BuffSkillPower2 > 0)
                        {
                            // Same percentage shrink as in the BuffType1 chain, reapplied each
                            // frame while the entry lives.
                            ScaleSize = NormalScaleSize * (TroubleDataList[i].AwakenPetSkilldata.SkillPower2 * 0.01f);
                            CurrentTransform.localScale = Vector3.one * ScaleSize;
                        }
                    }
                }
            }
            //기절 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE)
            {
                // Like the first chain, horror writes the defence percentage here.
                DecreaseDefensePersent = -TroubleDataList[i].BuffSkillPower2;

                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    //기절 상태이상.
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
                    {
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            //이동 속도, 공격 속도 저하 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.FROST_TYPE)
            {
                DecreaseAttackSpeedPersent = -TroubleDataList[i].BuffSkillPower2;
                DecreaseMoveSpeedPersent = -TroubleDataList[i].BuffSkillPower2;
            }
            //침묵 상태이상.
            else if (TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE)
            {
                //각성 펫 스킬.
                if (TroubleDataList[i].IsPetAwakenSkill)
                {
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                    {
                        TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                        //1초 마다.
                        if (TroubleDataList[i].BuffTicStartTime >= 1f)
                        {
                            TroubleDataList[i].BuffTicStartTime = 0f;
                            damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower);
                            if (MonsterHP <= 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            //각성 펫 스킬.
            if (TroubleDataList[i].IsPetAwakenSkill)
            {
                //동결.
                if (TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE)
                {
                    // Awakened frost is keyed on BuffIndex alone, outside both type chains, and
                    // deals TempSkillPower3 every second.
                    TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
                    if (TroubleDataList[i].BuffTicStartTime >= 1f)
                    {
                        TroubleDataList[i].BuffTicStartTime = 0f;
                        damageDotType((int)TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3);
                        if (MonsterHP <= 0)
                        {
                            return;
                        }
                    }
                }
            }
        }

        //버프 디버프 공격속도 제한.
        if (DecreaseAttackSpeedPersent < GameConstraints.DeBuffAttackSpeedLimit)
        {
            // Only a lower bound is enforced: a penalty more negative than DeBuffAttackSpeedLimit
            // is raised to it, and smaller penalties pass unchanged. Any early return above skips
            // both clamps for that frame.
            DecreaseAttackSpeedPersent = GameConstraints.DeBuffAttackSpeedLimit;
        }
        //버프 디버프 이동속도 제한.
        if (DecreaseMoveSpeedPersent < GameConstraints.DeBuffMoveSpeedLimit)
        {
            // The same lower bound for move speed, using DeBuffMoveSpeedLimit.
            DecreaseMoveSpeedPersent = GameConstraints.DeBuffMoveSpeedLimit;
        }
    }

    /// <summary>
    /// Applies one damage-over-time tick. The number is shown first, then HP is reduced, except for
    /// a devil monster in the guild tower, whose damage goes only to SetGuildTowerDamage. Devil
    /// monsters never get their HP gauge shown here, and bosses get it only in the twist dungeon.
    /// </summary>
    private void damageDotType(int _skillPower)
    {
        // The billboard shows the full power even in the guild tower case where HP stays
        // unchanged.
        SetDamageCount_Billboard(_skillPower, false, true);
        //길드 타워
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                MonsterHP -= _skillPower;
            }
        }
        else
        {
            MonsterHP -= _skillPower;
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                // Each tick shows the gauge again and stamps HpGaugeStartTime with the current
                // time.
                HP_Gauge.gameObject.SetActive(true);
                HpGaugeStartTime = Time.time;
            }
        }
        else
        {
            if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE && MonsterType != MONSTER_TYPE.BOSS_MONSTER_TYPE)
            {
                HP_Gauge.gameObject.SetActive(true);
                HpGaugeStartTime = Time.time;
            }
        }

        if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
        {
            if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
            {
                // Only devils in the guild tower reach this call; devils elsewhere lose HP above
                // but report nothing here.
                SetGuildTowerDamage(_skillPower);
            }
        }
    }

    // 몬스터 상태이상 데이터 리셋
    private void ResetTroubleData()
    {
        // Entries are not removed here: each keeps its place with BuffIndex and both types set to
        // NONE_TYPE, so Count stays the same. While HP stays at or below zero UpdateTroubleData
        // calls this again each frame and finds the types already blank and the effect lists
        // empty.
        if(TroubleDataList.Count == 0)
        {
            return;
        }

        //상태이상 데이터 초기화.
        for (int i = TroubleDataList.Count - 1; i >= 0; i--)
        {
            //저주의 상태이상(데미지 증폭) 백업 데미지로복구.
            if (TroubleDataList[i].BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE || TroubleDataList[i].BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
            {
                CurseAddDamage_Damage = 0f;
                IsCurseAddDamageMode = false;
                IsPetAwakenDestroySoul = false;
            }
            //상태이상 이펙트 리셋.
            for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; j >= 0; j--)
            {
                if( TroubleDataList[i].BuffObjectList.BuffEffectList[j] == null)
                {
                    continue;
                }
                // Effects carrying an EffectBuffAction are reset through ReSetBuffEffectData
                // rather than destroyed, and the others are destroyed; either way the list is
                // cleared afterwards, so the entry no longer refers to them.
                EffectBuffAction effectbuffaction = TroubleDataList[i].BuffObjectList.BuffEffectList[j].GetComponent<EffectBuffAction>();
                if (effectbuffaction == null)
                {
                    Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                }
                else
                {
                    effectbuffaction.ReSetBuffEffectData();
                }
            }
            TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

            // Blanking the three types keeps later passes from matching any branch of
            // UpdateTroubleData for this entry.
            TroubleDataList[i].BuffIndex = BUFF_TYPE.NONE_TYPE;
            TroubleDataList[i].BuffType1 = BUFF_TYPE.NONE_TYPE;
            TroubleDataList[i].BuffType2 = BUFF_TYPE.NONE_TYPE;
        }
        //몬스터 원본 컬러로 복구.
        ObjectColor.a = ShadowColor.a;
        // Unlike UpdateTroubleData, the colour is restored every time, with the list still holding
        // the blanked entries.
        setObjectColor(GetTroubleDataColor(TroubleDataList));

        //지속타입(동결, 혼란, 스턴, 돌화, 기절) 의 상태이상 데이터 리셋일때만.
        if(GetTroubleMoveLock())
        {
            // The lock flags and extra damage are cleared only when GetTroubleMoveLock reports a
            // lock; stone texture is switched back first because the check needs IsStoneMode still
            // set.
            if (IsStoneMode)
            {
                SetStoneTextureChange(false);
                StoneCount = 0;
            }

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

            pNavMesh.avoidancePriority = avoidancePriority;
            SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
        }

        // Silence is cleared whether or not a lock was active, since GetTroubleMoveLock does not
        // test it.
        IsSilenceMode = false;
    }

    //몬스터 상태이상 타입 판별(타입마다 ai_enemy 호출 시점 다름.).
    public bool GetTroubleMoveLock()
    {
        // True if any of stun, confusion, freeze, stone or horror is active; silence and the
        // damage or slow ailments never count as a lock.
        if(IsStunMode || IsConfusionMode || IsFreezeMode || IsStoneMode || IsHorrorMode)
        {
            return true;
        }

        return false;
    }

    // 상태이상 타입(유지타입(동결, 혼란, 스턴), 지속타입(화상, 감전))으로 구분해서 이전 데이터 삭제.
    private void GetTroubleOverlab(BUFF_TYPE _TroubleType)
    {
        // Removes existing entries of an incoming ailment's group. Any of the control group
        // (freeze, confusion, stun, silence, stone, horror) removes every control entry; burn or
        // shock removes burn, shock and ADDICTION; ADDICTION removes burn and shock but keeps
        // other ADDICTION entries, so those can stack. Other types remove nothing, and matching
        // uses BuffIndex only.
        if(_TroubleType == BUFF_TYPE.FREEZE_DAMAGE_TYPE || _TroubleType == BUFF_TYPE.CONFUSION_TYPE || _TroubleType == BUFF_TYPE.STUN_TYPE || _TroubleType == BUFF_TYPE.SILENCE_TYPE || _TroubleType == BUFF_TYPE.STONE_DAMAGE_TYPE || _TroubleType == BUFF_TYPE.HORROR_TYPE)
        {
            // Backward loop so RemoveAt keeps the lower, unvisited indexes valid.
            for (int i = TroubleDataList.Count-1; i >= 0; i--)
            {
                
                if (TroubleDataList[i].BuffIndex == BUFF_TYPE.FREEZE_DAMAGE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.CONFUSION_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.STUN_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.STONE_DAMAGE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
                {
                    for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; j >= 0; j--)
                    {
                        if(TroubleDataList[i].BuffObjectList.BuffEffectList[j] == null)
                        {
                            continue;
                        }
                        Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                    TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    // Logged before RemoveAt, while index i still points at the entry being
                    // dropped.
                    Debug.LogWarning("상태이상 데이터 삭제:" + TroubleDataList[i].BuffIndex);
                    //돌화.
                    if (IsStoneMode)
                    {
                        // The stone, freeze, silence and confusion checks read both the mode flags
                        // and this entry, so they run before RemoveAt and before the flags are
                        // cleared below.
                        SetStoneTextureChange(false);
                        StoneCount = 0;
                    }
                    //동결.
                    if (IsFreezeMode && TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenFreezeMode)
                    {
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                    //침묵.
                    if (IsSilenceMode && TroubleDataList[i].IsPetAwakenSkill && TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                    {
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                    //혼란.
                    if (IsConfusionMode && TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenConfusionMode)
                    {
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);

                        //혼란 초기화.
                        setMonsterAnimationObject(HeroAnimationResourceType.Main);
                    }

                    TroubleDataList.RemoveAt(i);

                    // Every control flag and extra damage is cleared for each removed entry,
                    // whichever ailment it was.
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

                    if (TroubleDataList.Count == 0)
                    {
                        // Colour returns to normal once the last entry is gone, with the alpha
                        // from ShadowColor as in UpdateTroubleData.
                        ObjectColor.a = ShadowColor.a;
                        setObjectColor(GetTroubleDataColor(TroubleDataList));
                    }

                    pNavMesh.avoidancePriority = avoidancePriority;

                    // An incoming stun or horror puts the monster straight into the STUN state,
                    // and other control types return it to battle idle. This runs once per removed
                    // entry and not at all when no control entry existed.
                    if (_TroubleType == BUFF_TYPE.STUN_TYPE || _TroubleType == BUFF_TYPE.HORROR_TYPE)
                    {
                        SetAnimation(STUN_DATA, ActionState.STUN);
                    }
                    else
                    {
                        SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
                    }
                }
            }
        }
        else if(_TroubleType == BUFF_TYPE.BURN_DAMAGE_TYPE || _TroubleType == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
        {
            for (int i = TroubleDataList.Count-1; i >= 0; i--)
            {
                
                // ADDICTION entries are removed too when burn or shock comes in.
                if (TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
                {
                    for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; j >= 0; j--)
                    {
                        if(TroubleDataList[i].BuffObjectList.BuffEffectList[j] == null)
                        {
                            continue;
                        }
                        Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                    TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    Debug.LogWarning("상태이상 데이터 삭제:" + TroubleDataList[i].BuffIndex);
                    // Removal comes after the log and the effect cleanup, which both still index
                    // the entry at i.
                    TroubleDataList.RemoveAt(i);

                    if(TroubleDataList.Count == 0)
                    {
                        ObjectColor.a = ShadowColor.a;
                        setObjectColor(GetTroubleDataColor(TroubleDataList));
                    }
                }
            }
        }
        //중독 두개.
        else if(_TroubleType == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
        {
            for (int i = TroubleDataList.Count-1; i >= 0; i--)
            {
                //화상이랑 중첩.
                if (TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE || TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                {
                    for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; j >= 0; j--)
                    {
                        if(TroubleDataList[i].BuffObjectList.BuffEffectList[j] == null)
                        {
                            continue;
                        }
                        Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                    TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();

                    Debug.LogWarning("상태이상 데이터 삭제:" + TroubleDataList[i].BuffIndex);
                    TroubleDataList.RemoveAt(i);
                    if (TroubleDataList.Count == 0)
                    {
                        ObjectColor.a = ShadowColor.a;
                        // Colour is restored only if this removal emptied the list.
                        setObjectColor(GetTroubleDataColor(TroubleDataList));
                    }
                }
            }
        }
    }
}
