/*
 * Runs the raid-skill and buff side of a leader hero in MO (multiplayer) play. ActiveMoRaidSkill
 * reads the boss-raid skill tables, rolls which sub-skills fire, issues the provoke, interrupt,
 * buff, debuff, cure, heal and resurrection orders, and starts the skill animation and effects.
 * The Receive methods apply what the server reports back: damage, heals, buffs, crowd control,
 * damage-over-time entries and their removal, and resurrection. Every active effect is a
 * GetBuffData entry in the shared GetBuffList. An entry is removed either by an explicit Remove
 * message or by AutoRemoveEffect when its duration ends, and deleteBuffList tolerates the second
 * path finding it already gone. The Order methods send movement, stop, attack and heal-skill
 * requests through MOConnection, throttling repeated moves with Mo_TicTimer.
 */
using Soccer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.DataTables;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid.HitSkillEffects;

public partial class LeaderAction : ObjectActionManager {

    /// <summary>
    /// Activates raid skill suidx for the hero owned by user_cu_id and returns whether the skill
    /// started. The same call serves the caster and any object replaying it: only the local
    /// player's own hero issues the Order* requests, while effects and the animation run for
    /// everyone. activeskills carries the sub-skill indices that passed their chance roll, and
    /// usetarget carries the resurrection target. Both are written on the caster's side and read on
    /// the replaying side. Any false return leaves the hero's skill state and animation untouched.
    /// </summary>
    public bool ActiveMoRaidSkill(int suidx, int user_cu_id, ref List<int> activeskills, ref int usetarget) {

        bool bMySkill = false;
        bool bMeSkill = false;

        // bMySkill means the skill belongs to the local player's hero, so only that case is gated
        // and sends orders. bMeSkill means the user is the hero this component sits on.
        if (user_cu_id == pBattleManager.cu_id) {
            bMySkill = true;
        }

        if (user_cu_id == this.cu_id) {
            bMeSkill = true;
        }

        // The local player cannot start a raid skill while already in a raid or normal skill,
        // while stunned, petrified or knocked back, while dead, or outside GAME_STATE.
        if (bMySkill) {
            if (this.bRaidSkillMode) {
                return false;
            }

            if (this.bSkillMode) {
                return false;
            }

            if (this.IsStunMode || this.IsStoneMode || this.IsKnockBack) {
                return false;
            }

            if (this.IsHeroDeath) {
                return false;
            }

            if (pBattleManager.Mostate != MO_STATE.GAME_STATE) {
                return false;
            }
        }

        List<MoSaveData> _ListUser = pBattleManager.GetMoSaveDataList();
        int userheroidx = 0;
        // The loop does not break, so if several entries share user_cu_id the last one's hero
        // index is used for the animation lookup. If none match, index 0 is looked up.
        for (int i = 0; i < _ListUser.Count; i++) {
            if (_ListUser[i].cu_id == user_cu_id) {
                userheroidx = _ListUser[i].MoPlayObject.GetComponent<LeaderAction>().pLeaderData.Index;
            }
        }

        #region DB에서 정보 받아오기
        // union GetData - 스킬 정보
        ServerCommon.DataTables.BossRaidSkillTable.ListInfo _GetListinfo = TableManagerCS.instance.BossRaidSkillTable.skilllist.Find(row => row.suidx == suidx);

        // union GetData - 레이드 스킬 애니메이션 정보
        ServerCommon.DataTables.BossRaidSkillAnimationTable.BaseInfo _AnimationDBInfo = TableManagerCS.instance.BossRaidSkillAnimationTable.InfoList.FindAll(row => row.heroidx == userheroidx).Find(row => row.raid_skill == _GetListinfo.skillidx);
        #endregion

        // With an empty activeskills list the candidate sub-skills come from the table's makeidx1
        // and makeidx2, and a zero index means no sub-skill. A non-empty list is replayed as
        // given, which lets a replaying object fire exactly the sub-skills the caster rolled.
        List<int> skillidx = new List<int>();
        if (activeskills.Count == 0) {
            if (_GetListinfo.makeidx1 != 0) {
                skillidx.Add(_GetListinfo.makeidx1);
            }

            if (_GetListinfo.makeidx2 != 0) {
                skillidx.Add(_GetListinfo.makeidx2);
            }
        }
        else {
            for (int i = 0; i < activeskills.Count; i++) {
                skillidx.Add(activeskills[i]);
            }
        }
        

        // Shared by every sub-skill iteration. Each MakeRaidSkillEffect coroutine yields before
        // reading this list, so every coroutine started in the loop sees all targets collected by
        // the whole loop, not just its own.
        List<Transform> _TargetRes = new List<Transform>();
        // 스킬 활성화된거중 랜덤을 굴려 고친다.
        for (int i = 0; i < skillidx.Count; i++) {
            // union GetData - 스킬 상세 정보
            ServerCommon.DataTables.BossRaidSkillTable.MakeListInfo _GetListinfo2 = TableManagerCS.instance.BossRaidSkillTable.makelist.Find(row => row.uidx == skillidx[i]);

            // Rolling, recording and target collection happen only on the hero that owns the
            // skill. On other objects the loop only starts the effect coroutine, with the empty
            // target list.
            if (bMeSkill) {
                // Random.Range(0, 100) yields 0 to 99 and the roll fails only above skillchance.
                // With skillchance 30, the values 0 to 30 pass, which is 31 of 100. A chance of
                // 100 or more skips the roll. A failed roll's continue also skips the effect
                // coroutine for that sub-skill.
                if (_GetListinfo2.skillchance < 100) {
                    int random = UnityEngine.Random.Range(0, 100);
                    if (random > _GetListinfo2.skillchance) {
                        continue;
                    }
                }

                // Every sub-skill that passed is appended to the caller's list, which is how the
                // rolled outcome reaches other objects.
                activeskills.Add(skillidx[i]);

                // 도발
                if (_GetListinfo2.optionidx == 10006) {

                    // Every entry with unitType 11 or above is provoked and gets the effect.
                    // skillpowerA and skilltime go with the order.
                    for (int j = 0; j < _ListUser.Count; j++) {
                        if ((int)_ListUser[j].unitType >= 11) {
                            if (bMySkill) {
                                this.OrderTryProvoke(ActType.BossRaidSkill, _ListUser[j].cu_id, _GetListinfo2.skillpowerA, _GetListinfo2.uidx, _GetListinfo2.skilltime);
                            }
                            _TargetRes.Add(_ListUser[j].MoPlayObject.transform);
                        }
                    }
                }// 방해 
                if (_GetListinfo2.optionidx == 10003) {

                    // Targets the same unitType group as the provoke branch, with the caster given
                    // as the interrupter.
                    for (int j = 0; j < _ListUser.Count; j++) {
                        if ((int)_ListUser[j].unitType >= 11) {
                            if (bMySkill) {
                                this.OrderTryInterrupt(ActType.BossRaidSkill, user_cu_id ,_ListUser[j].cu_id, _GetListinfo2.uidx, 0, 0);
                            }
                            _TargetRes.Add(_ListUser[j].MoPlayObject.transform);
                        }
                    }
                }


                // 버프 계열
                if (_GetListinfo2.optionidx == (int)BUFF_TYPE.ACTIVE_ATTACK_UP_TYPE || _GetListinfo2.optionidx == (int)BUFF_TYPE.ATTACK_UP_TYPE || _GetListinfo2.optionidx == (int)BUFF_TYPE.POWERUP_TYPE||
                   _GetListinfo2.optionidx == (int)BUFF_TYPE.MOVEMENT_SPEED_DOWN_CANCELLATION_TYPE || _GetListinfo2.optionidx == (int)BUFF_TYPE.ACTIVE_BURN_DAMAGE_CANCELLATION_TYPE ||
                   _GetListinfo2.optionidx == (int)BUFF_TYPE.MOVING_SPEED_UP_TYPE || _GetListinfo2.optionidx == (int)BUFF_TYPE.ATTACK_DELAY_DOWN_TYPE ||
                   _GetListinfo2.optionidx == (int)BUFF_TYPE.RADIANT_BUFF_TYPE) {

                    // Buff options branch on the parent skill's targetType: 1 buffs only the
                    // caster, and 4 buffs every entry with unitType 1 or below. Other target types
                    // do nothing here.
                    if (_GetListinfo.targetType == 1) {
                        if (bMySkill) {
                            this.OrderTryApplyBuff(ActType.BossRaidSkill, _GetListinfo2.skilltime, user_cu_id, _GetListinfo2.uidx, (BUFF_TYPE)_GetListinfo2.optionidx, user_cu_id, _GetListinfo2.skillpowerP);
                        }
                    }
                    else if (_GetListinfo.targetType == 4) {
                        // The buff order goes to every matching entry, including the caster and
                        // dead heroes. The caster, entries without a LeaderAction and dead heroes
                        // are then left out of the effect targets only.
                        for (int j = 0; j < _ListUser.Count; j++) {
                            if ((int)_ListUser[j].unitType <= 1) {
                                if (bMySkill) {
                                    this.OrderTryApplyBuff(ActType.BossRaidSkill, _GetListinfo2.skilltime, user_cu_id, _GetListinfo2.uidx, (BUFF_TYPE)_GetListinfo2.optionidx, _ListUser[j].cu_id, _GetListinfo2.skillpowerP);
                                }

                                if (_ListUser[j].cu_id == user_cu_id) {
                                    continue;
                                }

                                LeaderAction _User = _ListUser[j].MoPlayObject.GetComponent<LeaderAction>();
                                if (_User == null) {
                                    continue;
                                }
                                if (_User.IsHeroDeath) {
                                    continue;
                                }

                                _TargetRes.Add(_ListUser[j].MoPlayObject.transform);
                            }
                        }
                    }

                } // 감소 계열
                // Defense-down also uses targetType: 1 applies it to the caster's own cu_id, and 5
                // to every entry with unitType 11 or above. Neither path adds effect targets.
                if (_GetListinfo2.optionidx == (int)BUFF_TYPE.DEF_DOWN_TYPE) {
                    if (_GetListinfo.targetType == 1) {
                        if (bMySkill) {
                            this.OrderTryInflictDeBuff(ActType.BossRaidSkill, _GetListinfo2.skilltime, user_cu_id, user_cu_id, _GetListinfo2.uidx, CombatEffectType.DEF_POWER_DOWN_TYPE, _GetListinfo2.skillpowerP);
                        }
                    }
                    else if (_GetListinfo.targetType == 5) {
                        for (int j = 0; j < _ListUser.Count; j++) {
                            if ((int)_ListUser[j].unitType >= 11) {
                                if (bMySkill) {
                                    this.OrderTryInflictDeBuff(ActType.BossRaidSkill, _GetListinfo2.skilltime, user_cu_id, _ListUser[j].cu_id, _GetListinfo2.uidx, CombatEffectType.DEF_POWER_DOWN_TYPE, _GetListinfo2.skillpowerP);
                                }
                            }
                        }
                    }
                } // 치유
                // Cure is only ever ordered on the caster.
                if (_GetListinfo2.optionidx == (int)BUFF_TYPE.CURE_TYPE) {
                    if (bMySkill) {
                        this.OrderTryCureAilment(ActType.BossRaidSkill, user_cu_id, _GetListinfo2.uidx, user_cu_id);
                    }
                } // 적과 아군 힐 혼합 버전
                // Heals every entry with unitType 1 or below, the caster included. Dead heroes and
                // the caster are skipped only as effect targets.
                if (_GetListinfo2.optionidx == (int)BUFF_TYPE.BOS_HEALING) {
                    int newcurrentha = 0;
                    for (int j = 0; j < _ListUser.Count; j++) {
                        if ((int)_ListUser[j].unitType <= 1) {
                            LeaderAction _User = _ListUser[j].MoPlayObject.GetComponent<LeaderAction>();

                            // The heal amount is this hero's maxHp times skillpowerP percent,
                            // passed through CalcHealv2, then raised by the recipient's
                            // addHealingRate percent. With maxHp 10000 and skillpowerP 20 the base
                            // is 2000. If CalcHealv2 keeps 2000, a recipient with addHealingRate
                            // 15 gets 2000 + 300 = 2300. A recipient without a LeaderAction gets
                            // no bonus.
                            if (bMySkill) {
                                // 치유량
                                newcurrentha = (int)(pLeaderData.Datas.maxHp * (Inzaghi)_GetListinfo2.skillpowerP / 100);
                                // 조정
                                newcurrentha = CalcHealv2(newcurrentha);
                                if (_User != null) {
                                    newcurrentha += (int)(newcurrentha * _User.pLeaderData.Datas.addHealingRate * 0.01f);
                                }
                                this.OrderTryHealing(_ListUser[j].cu_id, pLeaderData, newcurrentha, _GetListinfo2.uidx, 0, ActType.BossRaidSkill);
                            }

                            if (_ListUser[j].cu_id == user_cu_id) {
                                continue;
                            }

                            if (_User == null) {
                                continue;
                            }
                            if (_User.IsHeroDeath) {
                                continue;
                            }

                            _TargetRes.Add(_ListUser[j].MoPlayObject.transform);
                        }
                    }

                } // 리폰용
                // Resurrection picks an index into pBattleManager.RaidUserInfoIdx, not a cu_id.
                // The index is converted to a cu_id below.
                if (_GetListinfo2.optionidx == (int)BUFF_TYPE.REPORN_TYPE) {

                    int UseUserHeroIdx = pBattleManager.HealTarget;

                    // HealTarget of -1 means no target was chosen. The fallback is the slot
                    // holding this hero's own cu_id, and if none exists the whole skill is
                    // refused.
                    if (UseUserHeroIdx == -1) {
                        for (int i2 = 0; i2 < pBattleManager.RaidUserInfoIdx.Count; i2++) {
                            if (pBattleManager.RaidUserInfoIdx[i2] == pLeaderData.cu_id) {
                                UseUserHeroIdx = i2;
                                break;
                            }
                        }
                    }

                    if (UseUserHeroIdx == -1) {
                        return false;
                    }

                    int usecuid = pBattleManager.RaidUserInfoIdx[UseUserHeroIdx];
                    
                    // 자신이 자신을 치료 못함
                    if (bMySkill) {
                        // The local player cannot revive themselves, which also refuses the self
                        // fallback above. A replaying object takes the target from usetarget
                        // instead of its own HealTarget.
                        if (usecuid == user_cu_id) {
                            return false;
                        }
                    }
                    else {
                        usecuid = usetarget;
                    }
                    

                    // Any false return from here on leaves earlier sub-skills already recorded in
                    // activeskills and their effect coroutines already started.
                    MoSaveData _User = _ListUser.Find(row => row.cu_id == usecuid);
                    if (_User == null) {
                        return false;
                    }

                    // Only the local player refuses a missing play object; on a replaying object a
                    // null MoPlayObject reaches the transform access below.
                    if (bMySkill && _User.MoPlayObject == null) {
                        return false;
                    }

                    _TargetRes.Add(_User.MoPlayObject.transform);
                    LeaderAction _User2 = _User.MoPlayObject.GetComponent<LeaderAction>();
                    if (_User2 == null) {
                        return false;
                    }

                    // The local player may only revive a hero that is dead.
                    if (bMySkill && !_User2.IsHeroDeath) {
                        return false;
                    }

                    // After ordering the revive, the chosen cu_id is written to usetarget, the
                    // value the replaying path reads.
                    if (bMySkill) {
                        this.OrderTryResurrection(ActType.BossRaidSkill, pBattleManager.RaidUserInfoIdx[UseUserHeroIdx], _GetListinfo2.skillpowerP, _GetListinfo2.uidx);
                        usetarget = pBattleManager.RaidUserInfoIdx[UseUserHeroIdx];
                    }
                    
                }
            }

            // effect_delay is in milliseconds, since the coroutine scales it by 0.001. This
            // requires an animation row for the hero and skill, because _AnimationDBInfo is read
            // without a null check.
            StartCoroutine(MakeRaidSkillEffect(_GetListinfo2, _TargetRes, _AnimationDBInfo.effect_delay));
        }
        

        // From here on the hero commits to the skill. It aims at an enemy within skill range,
        // enters raid-skill mode, and plays the animation.
        this.IsAttackSpeedUp = false;
        float SkillTargetDistance = this.GetSkillTargetDistance();
        GameObject TargetObject = AI_Module.Find_TargetObject_InRange(SkillTargetDistance, true);       // 공격범위 내 적을 찾음.
        AI_Module.Set_TargetObject(TargetObject);

        // 스킬 사용시 타겟 설정 후 공격 방향 설정
        SetLeaderAttackDirection();
        // 방향 설정 후 클라이언트들에게 송신하는 클라이언트가 보내주는 데이터에 추가함.
        // 현재 데이터 에 대상 스킬을 에니매이션과 스킬모드를 넣음. 실제 사용하는곳으로 보냄
        this.bRaidSkillMode = true;

        // 실제로 입히는 대미지, 버프 기능이면 돌진이 들어가있는 애니매이션이 실치되어있다.
        if (_AnimationDBInfo.bDamage == 1) {
            // bRaidSkillAttack marks this as a damaging raid skill. Animation rows with bDamage
            // not equal to 1 leave it as it was.
            this.bRaidSkillAttack = true;
        }

        // The animation is found as a child named ANIMATION_DATA/ani_name under this transform, so
        // that child must exist for the skill to start.
        SetAnimation(this.transform.FindChild("ANIMATION_DATA/" + _AnimationDBInfo.ani_name).GetComponent<AnimationData>(), true);
        SetAttackData(true, CurrentAttackNumber + 1, ATTACK_KIND.NONE);
        resetNavMesh();

        SetDashObject(false);
        
        // Only the local player's camera zooms. Remote replays play the animation without it.
        if (bMySkill) {
            SetCameraZoom();
        }
        
        return true;
    }

    /// <summary>
    /// Spawns the visual effects of one sub-skill after delay milliseconds. The string "null" in a
    /// table field means that effect is absent, and a missing resource is skipped silently.
    /// </summary>
    IEnumerator MakeRaidSkillEffect(ServerCommon.DataTables.BossRaidSkillTable.MakeListInfo info, List<Transform> _Target, int delay) {
        yield return new WaitForSeconds(0.001f * delay);

        // 지형 쪽에 이펙트 생성
        GameObject _res = null;
        GameObject obj = null;
        // The use effect is attached to the caster with no timed destroy here.
        if (info.useEffect != "null") {
            _res = pBattleManager.GetRaidEffect(info.useEffect);
            if (_res != null) {
                obj = Instantiate(_res) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
            }
        }

        // 나의 몸 위치 이펙트 생성
        _res = null;
        obj = null;
        // The self effect is attached to the caster and destroyed after skilltime milliseconds.
        if (info.selfEffect != "null") {
            _res = pBattleManager.GetRaidEffect(info.selfEffect);
            if (_res != null) {
                obj = Instantiate(_res) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
                StartCoroutine(DestroyObj(obj, info.skilltime));
            }
        }

        // 대상(나포함)의 몸 위치 이펙트 생성 - 씬에 고정으로 붙여 넣음.
        // 내 편 대상
        _res = null;
        obj = null;
        // One friendly-side effect is attached to each collected target and destroyed after
        // skilltime milliseconds. The resource is fetched once per target.
        if (info.targetEffect_fs != "null") {
            for (int i = 0; i < _Target.Count; i++) {
                _res = pBattleManager.GetRaidEffect(info.targetEffect_fs);
                if (_res != null) {
                    obj = Instantiate(_res) as GameObject;
                    obj.transform.parent = _Target[i];
                    obj.transform.localPosition = Vector3.zero;
                    StartCoroutine(DestroyObj(obj, info.skilltime));
                }
            }
        }

        // 적 대상
        _res = null;
        obj = null;
        // One enemy-side effect is attached to each collected target. Unlike the friendly-side
        // one, it is not scheduled for destruction here.
        if (info.targetEffect_en != "null") {
            for (int i = 0; i < _Target.Count; i++) {
                _res = pBattleManager.GetRaidEffect(info.targetEffect_en);
                if (_res != null) {
                    obj = Instantiate(_res) as GameObject;
                    obj.transform.parent = _Target[i];
                    obj.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// time is in milliseconds. For example, 2500 destroys obj after 2.5 seconds.
    /// </summary>
    IEnumerator DestroyObj(GameObject obj, float time) {
        yield return new WaitForSeconds(0.001f * time);

        Destroy(obj);
    }

    /// <summary>
    /// Replays a raid skill reported by the server by indexing RAID_SKILL_DATA with _skillNo. It
    /// also restarts the skill cooldown and the battle manager's total cooldown. _curPos and
    /// _dirPos are not used here.
    /// </summary>
    public void ReceiveMoRaidSkill(int _skillNo, Vector3 _curPos, Vector3 _dirPos) {
        if (this.IsHeroDeath) {
            return;
        }

        this.IsAttackSpeedUp = false;
        IsKnockBack = false;
        IsAtkKindAnimationForcedMovement = false;
        pLeaderData.IsSkillCoolTime = true;     // 스킬사용시 쿨타임 중이 된다
        pLeaderData.SkillCoolStartTime = 0.0f;
        SkillStartTime = 0.0f;
        bRaidSkillMode = true;
        SetAnimation(RAID_SKILL_DATA[_skillNo], true);

        pBattleManager.SetTotalCoolTime();

        resetNavMesh();

        SetDashObject(false);
    }

    // 데미지 계산식 - 나
    public void ReceiveDealtDamage(DealtDamage _Damage) {
        // Damage to a dead hero is ignored entirely, including its HP value.
        if (IsHeroDeath) {
            return;
        }

        // HP is taken as the server's value before any effect logic, so even the early return
        // below keeps it current.
        pLeaderData.CurrentHP = _Damage.curHP;

        // When bit value 2 of dmgFlag is set, only the petrify-hit effect plays. The number
        // billboard, hit effect, red screen and sound are skipped.
        if ((_Damage.dmgFlag & 2) == 2) {
            GameObject obj = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit")) as GameObject;
            obj.transform.position = CurrentTransform.position;
            obj.transform.rotation = CurrentTransform.rotation;
            return;
        }

        // Damage types other than Normal, Critical and StoneDamage show no number billboard but
        // still get the hit effect below.
        switch ((DamageAdditionalType)_Damage.addType) {
            // 일반 타격
            case DamageAdditionalType.Normal:
            case DamageAdditionalType.Critical:
                this.SetDamageCount_Billboard(_Damage.damage, false, -1);
                break;
            // 돌 피격
            case DamageAdditionalType.StoneDamage:
                GameObject stoneobj = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die")) as GameObject;
                stoneobj.transform.position = CurrentTransform.position;
                stoneobj.transform.rotation = CurrentTransform.rotation;
                // 돌 버프는 남아 있지만 효과가 삭제되어 있음.
                for (int i = 0; i < this.GetBuffList.Count; i++) {
                    // Only the first stone entry is deleted, through deleteBuffList, so
                    // petrification ends only if no other stone entry remains.
                    if (GetBuffList[i].sType == (byte)BUFF_TYPE.STONE_DAMAGE_TYPE) {
                        deleteBuffList(GetBuffList[i]);
                        break;
                    }
                }
                this.SetDamageCount_Billboard(_Damage.damage, true, -1);
                break;
        }

        SetMoHitEffect();
        // The red screen and hit sound are for the local player's own hero only.
        if (_Damage.target_cu_id == pBattleManager.cu_id) {
            SetRedScreen();
            SetHitSound();
        }
    }

    // 회복
    public void ReceiveHealing(Healing _Heal) {
        // Heals on a dead hero are ignored. SetHealDataMO applies the packet to this hero's
        // PlayersData.
        if (IsHeroDeath) {
            return;
        }
        PlayersData _Hero = pLeaderData;

        SetHealDataMO(_Hero, _Heal);
    }

    // 버프
    public void ReceiveBuff(HaveBuff data) {
        if (IsHeroDeath) {
            return;
        }

        // The server's seqid is kept so that later Remove messages can find this entry.
        GetBuffData _BuffInfo = new GetBuffData();
        _BuffInfo.seqid = data.seqid;
        _BuffInfo.sType = data.sType;
        _BuffInfo.ablist = data.ablist;
        _BuffInfo.duration = data.duration;

        // actType 2 creates no visual object, leaving effObj null, which deleteBuffList and
        // ReceiveRemoveBuff(RemoveBuff) check for.
        if (data.actType != 2) {
            _BuffInfo.effObj = InitBuffTroubleObjects((BUFF_TYPE)data.sType, false, false);
        }

        // 버프 능력치 정보는 지우면 원상복귀가 불가능하다.
        for (int i = 0; i < _BuffInfo.ablist.Count; i++) {
            // Each ability names a field of CombatUnitAbilities_InGame, and unknown names are
            // skipped. Values overwrite the field rather than add to it, so v1 must be assignable
            // to that field's type. The previous value is restored only by the values a later
            // Remove message carries.
            Type _findtype = typeof(CombatUnitAbilities_InGame);
            FieldInfo _setVar = _findtype.GetField(_BuffInfo.ablist[i].attr);
            if (_setVar == null) {
                continue;
            }

            // 베르서커
            if (_BuffInfo.ablist[i].attr == "atkPW") {
                pLeaderData.Datas.atkPW = _BuffInfo.ablist[i].v1;
            }
            // 이동속도 퍼센트 증감분
            else if (_BuffInfo.ablist[i].attr == "movSPD") {
                // The movSPD value is stored as the move-speed percent on this component instead
                // of in the Datas field of that name.
                IncreaseMoMoveSpeedPersent = _BuffInfo.ablist[i].v1;
            }
            else {
                _setVar.SetValue(pLeaderData.Datas, _BuffInfo.ablist[i].v1);
            }
        }

        // The entry is listed before the timer starts, because AutoRemoveEffect finds it by
        // reference.
        GetBuffList.Add(_BuffInfo);
        StartCoroutine(AutoRemoveEffect(_BuffInfo));
    }

    // 이상
    public void ReceiveBuff(HaveCC data) {
        if (IsHeroDeath) {
            return;
        }

        // An awakened hero whose SKILL_DATA has the full skill animation count ignores crowd
        // control while SKILL_DATA[1] is playing. The entry is then never listed.
        if (pLeaderData.Grade > DefineClass.AwakenGrade && SKILL_DATA.Length >= ServerCommon.GameConstraints.HeroSkillAnimationNum &&
                this.IsPlayAnimation(SKILL_DATA[1])) {
            return;
        }

        GetBuffData _BuffInfo = new GetBuffData();
        _BuffInfo.seqid = data.seqid;
        _BuffInfo.sType = data.sType;
        _BuffInfo.duration = data.duration;
        // CC and DoT entries always get an effObj, and their Remove handlers read it without a
        // null check.
        _BuffInfo.effObj = InitBuffTroubleObjects((BUFF_TYPE)data.sType, false, false);

        // 버프 능력치 정보는 지우면 원상복귀가 불가능하다.
        if (data.sType == (int)BUFF_TYPE.STUN_TYPE) {
            // Stun cancels both skill modes and plays the stun animation. Other CC types are only
            // listed with their effect.
            bSkillMode = false;
            bRaidSkillMode = false;
            IsStunMode = true;
            pNavMesh.avoidancePriority = avoidancePriority;
            SetAnimation(STUN_DATA, false);
        }
        else if (data.sType == (int)BUFF_TYPE.STONE_DAMAGE_TYPE) {
            // Petrification stops the current animation, resets the nav mesh, and swaps to the
            // stone texture. It also sends a stop at the current position so the server holds the
            // hero in place.
            bSkillMode = false;
            bRaidSkillMode = false;
            IsStoneMode = true;
            IsPetAwakenGoldenStatueMode = false;
            pNavMesh.avoidancePriority = avoidancePriority;
            AnimationObject.animation.Stop();
            CurrentAnimationData = BATTLE_IDLE_DATA;
            resetNavMesh();
            SetStoneTextureChange(true);
            MOConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
        }

        GetBuffList.Add(_BuffInfo);
        StartCoroutine(AutoRemoveEffect(_BuffInfo));
    }

    // 도트
    public void ReceiveBuff(HaveDoT data) {
        if (IsHeroDeath) {
            return;
        }

        GetBuffData _BuffInfo = new GetBuffData();
        _BuffInfo.seqid = data.seqid;
        // The DoT type is stored as sType so the stun, stone and bleeding checks over GetBuffList
        // also see DoT entries.
        _BuffInfo.sType = data.dotType;
        _BuffInfo.effObj = InitBuffTroubleObjects((BUFF_TYPE)data.dotType, false, false);

        _BuffInfo.duration = data.duration;


        // Bleeding tints the hero and keeps the shadow colour's alpha. The normal colour returns
        // only when no bleeding entry is left.
        if (data.dotType == (int)BUFF_TYPE.BLEEDING_TYPE) {
            setObjectColor(new Color(0.619f, 0.364f, 0.227f, ShadowColor.a));
        }

        GetBuffList.Add(_BuffInfo);
        StartCoroutine(AutoRemoveEffect(_BuffInfo));
    }

    // 디버프
    public void ReceiveDeBuff(HaveDeBuff data) {
        if (IsHeroDeath) {
            return;
        }

        GetBuffData _BuffInfo = new GetBuffData();
        _BuffInfo.seqid = data.seqid;
        _BuffInfo.sType = data.sType;
        _BuffInfo.ablist = data.ablist;
        _BuffInfo.duration = data.duration;

        if (data.actType != 2) {
            _BuffInfo.effObj = InitBuffTroubleObjects((BUFF_TYPE)data.sType, false, false);
        }

        // 버프 능력치 정보는 지우면 원상복귀가 불가능하다.
        for (int i = 0; i < _BuffInfo.ablist.Count; i++) {
            Type _findtype = typeof(CombatUnitAbilities_InGame);
            FieldInfo _setVar = _findtype.GetField(_BuffInfo.ablist[i].attr);
            if (_setVar == null) {
                continue;
            }

            // 베르서커
            if (_BuffInfo.ablist[i].attr == "atkPW") {
                pLeaderData.Datas.atkPW = _BuffInfo.ablist[i].v1;
            }
            // 이동속도 퍼센트 증감분
            else if (_BuffInfo.ablist[i].attr == "movSPD") {
                this.IncreaseMoMoveSpeedPersent = _BuffInfo.ablist[i].v1;
            }
            else {
                _setVar.SetValue(pLeaderData.Datas, _BuffInfo.ablist[i].v1);
            }
        }

        GetBuffList.Add(_BuffInfo);
        StartCoroutine(AutoRemoveEffect(_BuffInfo));
    }

    /// <summary>
    /// Waits the duration in milliseconds plus a half-second margin. For example, 3000 waits 3.5
    /// seconds. Then it deletes the entry unless a Remove message already did.
    /// </summary>
    IEnumerator AutoRemoveEffect(GetBuffData data) {
        yield return new WaitForSeconds(0.001f * data.duration + 0.5f);

        deleteBuffList(data);
    }

    /// <summary>
    /// The entry is matched by reference, so a second call for the same entry does nothing. Ability
    /// values are not reverted here, only states, effects and colour.
    /// </summary>
    void deleteBuffList(GetBuffData data) {
        if (GetBuffList.Find(row => row == data) != null) {
            switch ((BUFF_TYPE)data.sType) {
                case BUFF_TYPE.STUN_TYPE:
                    // 이펙트는 없어졌지만 버프는 남아 있는경우가 있으므로 체크하고 스턴을 끊자
                    bool findbuff = false;
                    // Stun ends only if no other stun entry with a different seqid is still
                    // listed. This lets overlapping stuns keep the hero stunned until the last
                    // expires.
                    for (int i = 0; i < GetBuffList.Count; i++) {
                        if (GetBuffList[i].seqid == data.seqid) {
                            continue;
                        }

                        if (GetBuffList[i].sType == (int)BUFF_TYPE.STUN_TYPE) {
                            findbuff = true;
                        }
                    }

                    if (findbuff == false) {
                        IsStunMode = false;
                        pNavMesh.avoidancePriority = avoidancePriority;
                        SetAnimation(BATTLE_IDLE_DATA, false);
                    }
                    break;
                case BUFF_TYPE.STONE_DAMAGE_TYPE:
                    // 이펙트는 없어졌지만 버프는 남아 있는경우가 있으므로 체크하고 스텐을 끊자
                    bool findbuff2 = false;
                    // Petrification follows the same rule and ends only when no other stone entry
                    // remains.
                    for (int i = 0; i < GetBuffList.Count; i++) {
                        if (GetBuffList[i].seqid == data.seqid) {
                            continue;
                        }

                        if (GetBuffList[i].sType == (int)BUFF_TYPE.STONE_DAMAGE_TYPE) {
                            findbuff2 = true;
                        }
                    }

                    if (findbuff2 == false) {
                        IsStoneMode = false;
                        IsPetAwakenGoldenStatueMode = false;
                        pNavMesh.avoidancePriority = avoidancePriority;
                        SetStoneTextureChange(false);
                    }
                    break;
            }

            if (data.effObj != null) {
                // The loop walks backward because Destroy is called on each element. The list
                // itself is not shortened.
                for (int i = data.effObj.BuffEffectList.Count - 1; i >= 0; i--) {
                    Destroy(data.effObj.BuffEffectList[i]);
                }
            }

            GetBuffList.Remove(data);

            // Whenever any entry is deleted, the bleeding tint is checked again, and the normal
            // colour returns once no bleeding entry is left.
            bool findbuff3 = false;
            for (int i = 0; i < GetBuffList.Count; i++) {
                if (GetBuffList[i].sType == (int)BUFF_TYPE.BLEEDING_TYPE) {
                    findbuff3 = true;
                }
            }

            if (findbuff3 == false) {
                setObjectColor(ObjectColor);
            }
        }
    }

    /// <summary>
    /// Removes a debuff by seqid and writes the ability values sent with the removal into Datas.
    /// Unknown seqids are ignored. Stun, stone and bleeding states are not touched here.
    /// </summary>
    public void ReceiveRemoveDeBuff(RemoveDeBuff data) {
        if (IsHeroDeath) {
            return;
        }
        GetBuffData _BuffInfo = GetBuffList.Find(row => row.seqid == data.seqid);
        if (_BuffInfo == null) {
            return;
        }

        if (_BuffInfo.effObj != null) {
            for (int i = _BuffInfo.effObj.BuffEffectList.Count - 1; i >= 0; i--) {
                Destroy(_BuffInfo.effObj.BuffEffectList[i]);
            }
        }

        // 버프 능력치 정보는 지우면 원상복귀가 불가능하다.
        for (int i = 0; i < data.abilitylist.Count; i++) {
            Type _findtype = typeof(CombatUnitAbilities_InGame);
            FieldInfo _setVar = _findtype.GetField(data.abilitylist[i].attr);
            if (_setVar == null) {
                continue;
            }

            // 베르서커
            if (data.abilitylist[i].attr == "atkPW") {
                pLeaderData.Datas.atkPW = data.abilitylist[i].v1;
            }
            // 이동속도 퍼센트 증감분
            else if (data.abilitylist[i].attr == "movSPD") {
                IncreaseMoMoveSpeedPersent = data.abilitylist[i].v1;
            }
            else {
                _setVar.SetValue(pLeaderData.Datas, data.abilitylist[i].v1);
            }
        }

        GetBuffList.Remove(_BuffInfo);
    }

    /// <summary>
    /// Same handling as ReceiveRemoveDeBuff, for buffs.
    /// </summary>
    public void ReceiveRemoveBuff(RemoveBuff data) {
        if (IsHeroDeath) {
            return;
        }
        GetBuffData _BuffInfo = GetBuffList.Find(row => row.seqid == data.seqid);
        if (_BuffInfo == null) {
            return;
        }

        if (_BuffInfo.effObj != null) {
            for (int i = _BuffInfo.effObj.BuffEffectList.Count - 1; i >= 0; i--) {
                Destroy(_BuffInfo.effObj.BuffEffectList[i]);
            }
        }

        // 버프 능력치 정보는 지우면 원상복귀가 불가능하다.
        for (int i = 0; i < data.abilitylist.Count; i++) {
            Type _findtype = typeof(CombatUnitAbilities_InGame);
            FieldInfo _setVar = _findtype.GetField(data.abilitylist[i].attr);
            if (_setVar == null) {
                continue;
            }

            // 베르서커
            if (data.abilitylist[i].attr == "atkPW") {
                pLeaderData.Datas.atkPW = data.abilitylist[i].v1;
            }
            // 이동속도 퍼센트 증감분
            else if (data.abilitylist[i].attr == "movSPD") {
                IncreaseMoMoveSpeedPersent = data.abilitylist[i].v1;
            }
            else {
                _setVar.SetValue(pLeaderData.Datas, data.abilitylist[i].v1);
            }
        }

        GetBuffList.Remove(_BuffInfo);
    }

    public void ReceiveRemoveBuff(RemoveCC data) {
        if (IsHeroDeath) {
            return;
        }

        // Scans the seqids from last to first and handles only the first one found, because of the
        // break. Unlike deleteBuffList, stun and stone end without checking for other entries of
        // the same type.
        for (int j = data.seqidList.Count - 1; j >= 0; j--) {
            GetBuffData _BuffInfo = GetBuffList.Find(row => row.seqid == data.seqidList[j]);
            if (_BuffInfo == null) {
                continue;
            }

            if (_BuffInfo.sType == (byte)BUFF_TYPE.STUN_TYPE) {
                IsStunMode = false;
                pNavMesh.avoidancePriority = avoidancePriority;
                SetAnimation(BATTLE_IDLE_DATA, false);
            }
            else if (_BuffInfo.sType == (byte)BUFF_TYPE.STONE_DAMAGE_TYPE) {
                IsStoneMode = false;
                IsPetAwakenGoldenStatueMode = false;
                pNavMesh.avoidancePriority = avoidancePriority;
                SetStoneTextureChange(false);
            }

            for (int i = _BuffInfo.effObj.BuffEffectList.Count - 1; i >= 0; i--) {
                Destroy(_BuffInfo.effObj.BuffEffectList[i]);
            }

            GetBuffList.Remove(_BuffInfo);
            break;
        }
    }

    public void ReceiveRemoveBuff(RemoveDoT data) {
        if (IsHeroDeath) {
            return;
        }

        // Also removes at most one entry. Already destroyed effect objects are skipped before
        // Destroy.
        for (int j = data.seqidList.Count - 1; j >= 0; j--) {
            GetBuffData _BuffInfo = GetBuffList.Find(row => row.seqid == data.seqidList[j]);
            if (_BuffInfo == null) {
                continue;
            }

            for (int i = _BuffInfo.effObj.BuffEffectList.Count - 1; i >= 0; i--) {
                if (_BuffInfo.effObj.BuffEffectList[i] == null) {
                    continue;
                }

                Destroy(_BuffInfo.effObj.BuffEffectList[i]);
            }

            GetBuffList.Remove(_BuffInfo);
            break;
        }

        // Restores the normal colour once no bleeding entry remains.
        bool findbuff3 = false;
        for (int i = 0; i < GetBuffList.Count; i++) {
            if (GetBuffList[i].sType == (int)BUFF_TYPE.BLEEDING_TYPE) {
                findbuff3 = true;
            }
        }

        if (findbuff3 == false) {
            setObjectColor(ObjectColor);
        }
    }

    /// <summary>
    /// Resurrection runs as a coroutine with the target, restored HP and duration from the message.
    /// </summary>
    public void ReceiveResurrection(Resurrection data) {
        StartCoroutine(SetMOLeaderResurrection(data.target_cu_id, data.curHP, data.duration));
    }

    /// <summary>
    /// The hero is marked dead through ReceiveSetDeath before DelayResurrection starts, so the
    /// revive always follows a death state.
    /// </summary>
    public void ReceiveAutoResurrection(AutoResurrection data) {
        HaveDeath _Data = new HaveDeath();
        _Data.target_cu_id = data.target_cu_id;
        this.ReceiveSetDeath(_Data, true);

        StartCoroutine(DelayResurrection(data));
    }

    // 상태 이상 회복
    public void ReceiveCureAilment(CureAilment res) {
        // Only actType 3 shows the purify effect here. No buff entries are removed by this method.
        if (res.actType == 3) {
            GameObject _res = pBattleManager.GetRaidEffect("e_purify_Potion");
            if (_res != null) {
                GameObject obj = Instantiate(_res) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// _Offset is a direction offset turned into a world destination before sending. Dead, phantom,
    /// stunned, petrified or knocked-back heroes send nothing.
    /// </summary>
    public void OrderMoMove(Vector3 _Offset, float _Speed) {
        if (IsHeroDeath) {
            return;
        }

        if (IsPhantom) {
            return;
        }

        if (IsStunMode || IsStoneMode || IsKnockBack) {
            return;
        }

        _Offset += CurrentTransform.position;

        // Moves are throttled. A request goes out when Mo_TicTimer reaches MaxTicTime, or
        // immediately when the Run animation isn't playing yet, so a new movement is never
        // delayed. Each send resets the timer.
        if (Mo_TicTimer >= MaxTicTime) {
            Mo_TicTimer = 0;
            MOConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
        }
        else {
            if (CurrentAnimationData.Animation_Name.Equals("Run") == false) {
                Mo_TicTimer = 0;
                MOConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
            }
        }
    }

    public void OrderMoStop() {
        if (IsHeroDeath) {
            return;
        }
        if (IsPhantom) {
            return;
        }

        // The player's own hero reports stops with the same throttle, sending at once unless an
        // idle animation is already playing. Other heroes instead settle on the server-given
        // destination.
        if (IsMMO_player) {
            if (Mo_TicTimer >= MaxTicTime) {
                Mo_TicTimer = 0;
                MOConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
            }
            else {
                if (CurrentAnimationData.Animation_Name.Equals("Battle_Idle") == false &&
                    CurrentAnimationData.Animation_Name.Equals("Idle") == false) {
                    Mo_TicTimer = 0;
                    MOConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
                }
            }
        }
        else {
            // If more than 0.5 units from Mo_DestPosition, the hero keeps running. Otherwise it
            // takes the destination rotation and idles.
            float Dist = Vector3.Distance(CurrentTransform.position, Mo_DestPosition);
            if (Dist > 0.5f) {
                SetAnimation(RUN_DATA, false);
            }
            else {
                CurrentTransform.rotation = Quaternion.Euler(Mo_DestRotation);
                SetAnimation(BATTLE_IDLE_DATA, false);
            }
        }
    }

    /// <summary>
    /// Works only in the MO dungeon game type and only for the player's own hero, and only when it
    /// can act.
    /// </summary>
    public void OrderMoAttack() {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            return;
        }

        if (this.IsMMO_player == false) {
            return;
        }

        if (this.IsHeroDeath) {
            return;
        }
        if (this.IsPhantom) {
            return;
        }

        if (IsStunMode || IsStoneMode || IsKnockBack) {
            return;
        }

        // 여기서 방향벡터 갱신
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            if (!ManagerCS.instance.IsAutoMoveMode) {
                SetLeaderDirection_Touched();
            }
        }
        else
        {
            // With IsMO_AutoMoveMode set, the touch-based direction update is skipped and
            // SetLeaderAttackDirection alone sets the facing.
            if (!ManagerCS.instance.IsMO_AutoMoveMode)
            {
                SetLeaderDirection_Touched();
            }
        }
        
        
        SetLeaderAttackDirection();
        // Sent as skill number 0 with the current attack number, then the local common-attack
        // damage data is prepared.
        MOConnection.instance.UsingSkill(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles, 0, CurrentAttackNumber, null, 0);
        SetMoDealtDamageData(false, ActType.CommonAttack);
    }

    // 회복 스킬을 사용할 때
    public void OrderMoHealSkill() {
        if (IsHeroDeath) {
            return;
        }

        if (IsPhantom) {
            return;
        }

        if (IsStunMode || IsStoneMode || IsKnockBack) {
            return;
        }

        // The wait cooldown is set before the request is sent. The request is sent as skill number
        // 1 with the hero's Index.
        this.pBattleManager.SetMoWaitCoolTime();
        MOConnection.instance.UsingSkill(pLeaderData.cu_id, CurrentTransform.position, CurrentTransform.position, 1, pLeaderData.Index, null, 0);
    }
}
