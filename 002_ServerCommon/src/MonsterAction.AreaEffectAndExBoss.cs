/*
 * Handles how a monster reacts to area-effect hits, the raid boss "Ex" transform sequence,
 * awakening equipment options applied on hit, an HP-threshold transformation, and small helpers
 * for position, visibility, taunting and PVP effects. An area hit passes through gate checks, a
 * petrify hit counter, an optional vampire-field blood effect and a synastry damage adjustment
 * before AddDamage, then updates the HP gauge, hit reaction and color flash. The Ex sequence
 * starts in ExBossChangeAnimation, which sets changingExMode; IsEndChangeExRaidBoss is then polled
 * until the animation stops and hands control to the battle manager. InitMonsterTransformation
 * must run before UpdateMonsterTransformation, which fires once when HP falls under the threshold
 * and then runs two coroutines. TroubleDataList, BuffDataList, IsColorChange and IsActionStart are
 * shared by most of these paths.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using ServerCommon;

public partial class MonsterAction : MonoBehaviour
{
    /// <summary>
    /// Ignores the hit entirely while taunted, invincible, magic-shielded or already at zero HP.
    /// AtkPw arrives as raw power and is passed through MonSynastryData.GetDamageData before
    /// AddDamage. A killing hit returns right after crediting the attacker, so the gauge, hit
    /// animation and color flash only run for a monster that survives.
    /// </summary>
    public void SetAreaEffectDamageCount(int AtkPw, bool bStiffen, AWAKENING_SKILL_TYPE _awakenType, BUFF_TYPE _buffType, GameObject _Resource, Transform _AttackTransform, CombatData _AttackCombatData)
    {
        if (bEyeCatchingActive == true)
        {
            return;
        }

        if (IsInvensible == true)
        {
            return;
        }

        if (IsMagicShieldMode == true)
        {
            return;
        }

        if (MonsterHP <= 0)
        {
            return;
        }

        // While petrified, each area hit only raises StoneCount and spawns a hit effect. Every hit
        // below StoneMaxCount returns here without damage; only the hit that reaches the limit
        // breaks the stone and deals break damage.
        if (IsStoneMode == true)
        {
            StoneCount++;

            // 앤뉴 펫각성 스킬
            if (IsPetAwakenGoldenStatueMode)
            {
                GameObject effectObj = Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
            }
            else
            {
                // 기본 석화
                GameObject effectObj = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
            }

            // List.Find returns only the first match, so one entry with STONE_DAMAGE_TYPE in
            // BuffType1 and one in BuffType2 are shifted. If a single entry holds the type in both
            // slots, its BuffStartTime is pushed twice.
            if (StoneCount >= StoneMaxCount)
            {
                BuffObjectData stonData = TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (stonData != null)
                {
                    stonData.BuffStartTime += 100000.0f;
                }

                stonData = TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE);
                if (stonData != null)
                {
                    stonData.BuffStartTime += 100000.0f;
                }

                // Resetting the counter means a later petrify starts counting from zero again.
                StoneCount = 0;

                if (IsPetAwakenGoldenStatueMode)
                {
                    GameObject effectObj = Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
                }
                else
                {
                    GameObject effectObj = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
                }

                // Break damage is StoneDamege percent of AtkPw, for example 150 and 2000 give
                // (150*2000)*0.01 = 3000 before synastry. Execution then falls through, so the
                // ordinary area damage below is applied on the same hit as well.
                int DesDamage = (int)((StoneDamege * AtkPw) * 0.01f);
                DesDamage = (int)MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, DesDamage);
                AddDamage(DesDamage);
            }
            else
            {
                return;
            }
        }

        // 흡혈 필드.
        if (_buffType == BUFF_TYPE.VAMPIRE_AREA_TYPE && _AttackTransform != null)
        {
            LeaderAction pLeaderAction = _AttackTransform.GetComponent<LeaderAction>();
            if (pLeaderAction != null && pLeaderAction.GetVampireArea() == true && pLeaderAction.transform.tag == "LEADER")
            {
                if (!IsInvensible || !bEyeCatchingActive)
                {
                    GameObject blood = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
                    // The blood effect gets the pre-synastry AtkPw and the leader's life-steal
                    // power. Its target is ManagerCS.instance.LeaderObject, not _AttackTransform.
                    blood.GetComponent<BloodAction>().Init(this.gameObject, ManagerCS.instance.LeaderObject, BLOOD_ACTION_TYPE.MONSTER, AtkPw, pLeaderAction.GetVampireAreaLifeStealPower());
                }
            }
        }

        // Synastry is applied here, after the blood effect already took the unadjusted value.
        AtkPw = (int)MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, AtkPw);
        AddDamage(AtkPw);
        // Kill credit goes by the attacker's tag: LEADER to LeaderAction, SUPPORTER to
        // SupporterAction. Any other tag gets nothing.
        if (MonsterHP <= 0)
        {
            if (_AttackTransform.tag.Equals("LEADER"))
            {
                LeaderAction pLeaderAction = _AttackTransform.GetComponent<LeaderAction>();
                if (pLeaderAction != null)
                {
                    pLeaderAction.SetKillEnemyAwakeningSkill();
                }
            }
            else if (_AttackTransform.tag.Equals("SUPPORTER"))
            {
                SupporterAction pSupporterAction = _AttackTransform.GetComponent<SupporterAction>();
                if (pSupporterAction != null)
                {
                    pSupporterAction.SetKillEnemyAwakeningSkill();
                }
            }
            return;
        }

        // Gauge rules by mode: tower rush and defense show it for every monster. Guild tower and
        // twist dungeon hide it for devil types and show it for the rest. Other modes leave devil
        // and boss gauges untouched. HpGaugeStartTime records when the gauge was shown.
        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            if (HP_Gauge != null)
            {
                HP_Gauge.gameObject.SetActive(true);
                HpGaugeStartTime = Time.time;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE ||
                 ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                if (HP_Gauge != null)
                {
                    HP_Gauge.gameObject.SetActive(false);
                }
            }
            else
            {
                if (HP_Gauge != null)
                {
                    HP_Gauge.gameObject.SetActive(true);
                    HpGaugeStartTime = Time.time;
                }
            }
        }
        else
        {
            if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE && MonsterType != MONSTER_TYPE.BOSS_MONSTER_TYPE)
            {
                if (HP_Gauge != null)
                {
                    HP_Gauge.gameObject.SetActive(true);
                    HpGaugeStartTime = Time.time;
                }
            }
        }

        // Devil and boss types never play the hit animation or knockback. Others react only when
        // bStiffen is set.
        if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE && MonsterType != MONSTER_TYPE.BOSS_MONSTER_TYPE)
        {
            if (bStiffen == true)
            {
                SetAnimation(HIT_DATA, ActionState.HIT);
                SetKnockBack(0f, 0f, 0f, -0f, EaseType.easeInOutQuad);
            }
        }

        // A flash already in progress or shadow mode ends the method here. Repeated hits during a
        // flash therefore neither restart StartColorChangeTime nor spawn _Resource again.
        if (IsColorChange == true)
        {
            return;
        }

        if (IsShadowMode == true)
        {
            return;
        }

        StartColorChangeTime = Time.time;
        IsColorChange = true;
        // new Color() is (0,0,0,0). Awaken types other than burning and thunder therefore pass
        // transparent black to setObjectColor.
        Color pObjectColor = new Color();

        // Both tints keep ShadowColor.a as alpha; only RGB changes, for example 82/255 ≈ 0.321.
        if (_awakenType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE)
        {
            //3. AWAKENING_SKILL_TYPE::BURNING_AREA_TYPE: COLOR(255, 82, 19)
            pObjectColor = new Color(1.0f, 0.321f, 0.074f, ShadowColor.a);
        }
        else if (_awakenType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE)
        {
            //13. AWAKENING_SKILL_TYPE :: THUNDER_FURY_TYPE 91, 208, 246의 색상의 Hit 텍스쳐 영구적 재생
            pObjectColor = new Color(0.36f, 0.815f, 0.964f, ShadowColor.a);
        }

        // The hit resource spawns at half the monster's height and is parented to it, so it
        // follows the monster.
        Vector3 createpos = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + MonsterHeight / 2, CurrentTransform.position.z);

        if (_Resource != null)
        {
            GameObject obj = Instantiate(_Resource, createpos, Quaternion.identity) as GameObject;
            obj.transform.parent = CurrentTransform;
        }

        setObjectColor(pObjectColor);
    }

    /// <summary>
    /// Moves transform, not CurrentTransform, then turns it to face lookpos.
    /// </summary>
    public void TutorialSetMonster(Vector3 targetpos, Vector3 lookpos)
    {
        transform.position = targetpos;
        transform.LookAt(lookpos);
    }
    
    public void ActiveBillboard(bool _active)
    {
        UI_BillboardObject.SetActive(_active);
    }

    /// <summary>
    /// Clears both the positive buff list and the trouble list.
    /// </summary>
    public void TutorialResetBuffData()
    {
        ResetBuffData();
        ResetTroubleData();
    }

    /// <summary>
    /// Accumulates onto the boss engagement entry picked by the current bossSeqID.
    /// </summary>
    public void SetGuildTowerDamage(int damage)
    {
        ManagerCS.instance.GuildTowerRushEndData.bossEngaList[ManagerCS.instance.GuildTowerRushEndData.bossSeqID].damageHP += damage;
    }

    /// <summary>
    /// Starts the Ex transform: the current clip is stopped and "Transform" plays once.
    /// changingExMode makes IsEndChangeExRaidBoss report true, and navmesh speed zero halts
    /// movement while the animation runs.
    /// </summary>
    public void ExBossChangeAnimation()
    {
        // animation transform 시작.
        AnimationObject.animation.Stop();
        AnimationObject.animation.Play("Transform");
        AnimationObject.animation.wrapMode = WrapMode.Once;
        changingExMode = true;

        CreateExEffect();

        SetTextureChange(false);

        pNavMesh.speed = 0f;
    }

    /// <summary>
    /// Reports true for the whole time changingExMode is set, including the frame the animation
    /// ends. Once "Transform" has stopped, the battle manager switches the guild tower boss to Ex
    /// mode. This monster is zeroed, deactivated, moved far off, and the fade overlay from
    /// CreateFadeEffect is destroyed.
    /// </summary>
    bool IsEndChangeExRaidBoss()
    {
        if (changingExMode == true)
        {
            if (AnimationObject.animation.isPlaying == false)
            {
                pBattleManager.SetGuildTowerBossExMode();
                this.MonsterHP = 0;
                this.CurrentTransform.gameObject.SetActive(false);
                this.CurrentTransform.localPosition = new Vector3(10000000.0f, 0, 0);

                if (fadeEffect != null)
                {
                    Destroy(fadeEffect);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stops action updates and movement and returns to the start pose. SetStopCancel re-enables
    /// action but does not restore navmesh speed itself.
    /// </summary>
    public void SetStop()
    {
        IsActionStart = false;
        resetNavMesh();
        pNavMesh.speed = 0.0f;

        // 시작 모션으로 변경.
        SetStartAnimation();
    }

    public void SetStopCancel()
    {
        IsActionStart = true;
        resetNavMesh();
    }

    /// <summary>
    /// startPos must already be set for this to restore the spawn point.
    /// </summary>
    public void SetStartPos()
    {
        CurrentTransform.position = startPos;
    }

    public void SetPos(Vector3 pos)
    {
        CurrentTransform.position = pos;
    }

    /// <summary>
    /// Picks the transform effect by guild tower type: Correct_GuildTowerType must return 1 to 5,
    /// mapping to indexes 0 to 4. For example, 3 gives index 2, "e_change_raid_Chaos", and a 2.4 s
    /// fade delay. Any other value indexes outside both arrays.
    /// </summary>
    void CreateExEffect()
    {
        string[] vfx = {
                          "e_change_raid_Tyrant"
                        , "e_change_raid_Despair"
                        , "e_change_raid_Chaos"
                        , "e_change_raid_Demolish"
                        , "e_change_raid_Andria"
                      };

        int idx = ManagerCS.instance.Correct_GuildTowerType(ManagerCS.instance.GuildTowerRushEndData.towertype) - 1;

        string path = string.Format("Re_Effect/damage/{0}", vfx[idx]);
        UnityEngine.Object screenEf = Resources.Load(path);

        if (screenEf != null)
        {
            // The effect is parented to this monster at local zero so it plays on the boss.
            GameObject stun = Instantiate(screenEf) as GameObject;
            stun.transform.parent = this.transform;
            stun.transform.localPosition = Vector3.zero;

            // fadeTime lines up with vfx by index. The fade only starts when the effect resource
            // loaded.
            float[] fadeTime = { 2.5f, 2.6f, 2.4f, 2.4f, 2.4f };

            StartCoroutine(CreateFadeEffect(fadeTime[idx]));
        }
    }

    /// <summary>
    /// After the delay, builds a full-screen overlay under InGameUI. The overlay is kept in
    /// fadeEffect so IsEndChangeExRaidBoss can destroy it.
    /// </summary>
    IEnumerator CreateFadeEffect(float time)
    {
        yield return new WaitForSeconds(time);

        string screenEfPath = "Re_Effect/damage/boss_6star_change";
        UnityEngine.Object screenEf = Resources.Load(screenEfPath);
        fadeEffect = Instantiate(screenEf) as GameObject;
        fadeEffect.transform.parent = pBattleManager.InGameUI.transform;
        fadeEffect.transform.localScale = Vector3.one;
        fadeEffect.transform.localPosition = Vector3.zero;
    }

    void SetLayerWithChild(Transform obj, int layer)
    {
        // GetComponentsInChildren includes obj's own transform, so the root gets the layer too.
        // This overload skips inactive children.
        Transform[] childTrans = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childTrans.Length; i++)
        {
            childTrans[i].gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Resets the flag first, then marks an Ex boss by mode. In tower rush, towertype above 105. In
    /// guild tower, bossSeqID equal to 1. In twist dungeon, the current scene's boss map towertype
    /// above 105. Every other mode stays false.
    /// </summary>
    void SetExBossMonster()
    {
        IsExBossMonster = false;

        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                if (ManagerCS.instance.TowerRushEndData != null)
                {
                    if (ManagerCS.instance.TowerRushEndData.towertype > 105)
                    {
                        IsExBossMonster = true;
                    }
                }
                break;

            case GAME_TYPE.GUILDTOWER_GAME_TYPE:
                if (ManagerCS.instance.GuildTowerRushEndData != null)
                {
                    if (ManagerCS.instance.GuildTowerRushEndData.bossSeqID == 1)
                    {
                        IsExBossMonster = true;
                    }
                }
                break;

            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
                if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.towertype > 105)
                {
                    IsExBossMonster = true;
                }
                break;
        }
    }

    public bool GetExBossMonster()
    {
        return IsExBossMonster;
    }

    /// 각성시스템 - 장비옵션 1번 타입 :: 무공격 타격 시 상태이상 걸기.
    void SetAwEquipOptType01(CombatData _AttackCombatData)
    {
        // Equipment option type 1: for each limit state of every skilltype 1 option, a trouble
        // buff is queued on the attack if GetAwEquipOptTroublePossibility allows it. A null option
        // list means no options.
        if (_AttackCombatData.AwOptData == null)
        {
            return;
        }

        // 1. Skilltype으로 정의된 장비데이타를 찾는다.
        List<AwakenEquipData> awEquipDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 1);
        if (awEquipDataList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < awEquipDataList.Count; i++)
        {
            AwakenEquipData awData = awEquipDataList[i];
            for (int j = 0; j < awData.limitstates.Count; j++)
            {
                // 2. 리스트에는 한가지 장비효과씩 존재하고, 리스트에 존재하는 0~3ALL의 수만큼 for문을 돌려 효과를 건다.
                BUFF_TYPE buffIndex = (BUFF_TYPE)awData.limitstates[j];

                // 3. 정해진 효과를 재생한다.
                if (GetAwEquipOptTroublePossibility(buffIndex))
                {
                    Debug.Log("--------AwEquipOptType01 :: Type =" + buffIndex.ToString() + "=");
                    // SecondSkillData is overwritten for each state that passes. When several
                    // pass, only the last one stays on the CombatData. No chance roll is made
                    // here; the chance is copied into the BuffData.
                    _AttackCombatData.SecondSkillData = CvrtAwEquipOptToSecondSkillData(buffIndex, awData);
                }
            }
        }
    }

    /// 각성시스템 - 장비옵션 2번 타입 :: 평타만 맞았을 때 버프효과
    void SetAwEquipOptType02(CombatData _AttackCombatData, CREATURE_TYPE _ObjectType, Transform _AttackTransform)
    {
        // Equipment option type 2: options with chance 0 are skipped. Others pass when
        // Random.Range(0,100) is at most chance, so chance 30 passes about 30 percent of the time.
        // Every limit state of a passing option becomes a BuffData sent back to the attacker.
        if (_AttackCombatData.AwOptData == null)
        {
            return;
        }

        List<AwakenEquipData> awEquipDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 2);
        if (awEquipDataList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < awEquipDataList.Count; i++)
        {
            AwakenEquipData awData = awEquipDataList[i];
            if (awData.chance == 0)
            {
                continue;
            }

            if (UnityEngine.Random.Range(0f, 100f) > awData.chance)
            {
                continue;
            }

            for (int j = 0; j < awData.limitstates.Count; j++)
            {
                BUFF_TYPE buffIndex = (BUFF_TYPE)awData.limitstates[j];
                BuffData buffData = new BuffData();
                buffData.BuffIndex = buffIndex;
                buffData.BuffType1 = buffIndex;
                buffData.BuffSkillChance = awData.chance;
                buffData.BuffSkillPower1 = awData.values;
                buffData.BuffSkillTime = awData.duration;
                buffData.IsAwEquipOpt = true;

                Debug.Log("--------AwEquipOptType02 :: Type =" + buffIndex.ToString() + "=");

                // Leader attackers get it through LeaderAction; supporters and pets through
                // SupporterAction. Other creature types build the buff but receive nothing.
                if (_ObjectType == CREATURE_TYPE.LEADER_TYPE)
                {
                    LeaderAction pAction = _AttackTransform.GetComponent<LeaderAction>();
                    if (pAction != null)
                    {
                        pAction.SetAwEquipOptType02(buffData);
                    }
                }
                else if (_ObjectType == CREATURE_TYPE.SUPPORTER_TYPE ||
                         _ObjectType == CREATURE_TYPE.PET_TYPE)
                {
                    SupporterAction pEquipOptAction = _AttackTransform.GetComponent<SupporterAction>();
                    if (pEquipOptAction != null)
                    {
                        pEquipOptAction.SetAwEquipOptType02(buffData);
                    }
                }
            }
        }
    }

    /// 각성시스템 - 장비옵션 3번 타입 :: 공격력 증가
    int SetAwEquipOptType03(CombatData _AttackCombatData, int _DamageNumber)
    {
        // Equipment option type 3: raises damage when this monster already carries any of the
        // option's limit states in TroubleDataList. It returns on the first option that passes its
        // roll and matches, so later options are not considered.
        if (_AttackCombatData.AwOptData == null)
        {
            return _DamageNumber;
        }

        List<AwakenEquipData> awEquipDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 3);
        if (awEquipDataList.Count <= 0)
        {
            return _DamageNumber;
        }

        for (int i = 0; i < awEquipDataList.Count; i++)
        {
            // bAttachState is reset for each option, so a match from one option never carries into
            // the next.
            bool bAttachState = false;
            AwakenEquipData awData = awEquipDataList[i];
            if (awData.chance == 0)
            {
                continue;
            }

            if (UnityEngine.Random.Range(0f, 100f) > awData.chance)
            {
                continue;
            }

            for (int j = 0; j < awData.limitstates.Count; j++)
            {
                BUFF_TYPE buffIndex = (BUFF_TYPE)awData.limitstates[j];

                if (TroubleDataList.Count > 0)
                {
                    for (int k = 0; k < TroubleDataList.Count; k++)
                    {
                        if (TroubleDataList[k].BuffIndex == buffIndex)
                        {
                            bAttachState = true;
                            break;
                        }
                    }

                    if (bAttachState == true)
                    {
                        break;
                    }
                }
            }

            if (bAttachState == true)
            {
                // Adds values percent of the damage, for example values 20 on 1000 gives 1000 +
                // (int)(20*1000*0.01) = 1200.
                int atkDamage
                    = _DamageNumber + (int)(awData.values * _DamageNumber * 0.01f);
                Debug.Log("--------AwEquipOptType03 :: DealAtk : " + _DamageNumber + " ::  addAtk : " + atkDamage + ")");
                return atkDamage;
            }
        }

        return _DamageNumber;
    }

    /// <summary>
    /// Decides whether an equipment option may apply a trouble state. Stun and confusion are
    /// refused while any stun, confusion, silence, freeze, stone or horror not applied by an
    /// equipment option is present. Equipment-applied ones do not block.
    /// </summary>
    bool GetAwEquipOptTroublePossibility(BUFF_TYPE _Type)
    {
        // 제약해야할 수 있는 상태이상(기절, 혼란, 침묵, 빙결, 석화, 공포).
        if (_Type == BUFF_TYPE.STUN_TYPE ||
            _Type == BUFF_TYPE.CONFUSION_TYPE)
        {
            for (int i = 0; i < TroubleDataList.Count; i++)
            {
                // The hard crowd-control check reads BuffType1 and BuffType2, while the stackable
                // debuff check below compares BuffIndex.
                if (TroubleDataList[i].BuffType1 == BUFF_TYPE.STUN_TYPE ||
                    TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
                    TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE ||
                    TroubleDataList[i].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
                    TroubleDataList[i].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
                    TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.STUN_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
                    TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE)
                {
                    if (TroubleDataList[i].IsAwEquipOpt == false)
                    {
                        return false;
                    }
                }
            }
        }
        // 중복가능 디버프(공속, 이속, 공격력 감소)
        else if (_Type == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
                 _Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
                 _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
                 _Type == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
                 _Type == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
        {
            // Stackable debuffs are refused when the same BuffIndex exists from a non-equipment
            // source. Attack and move speed down are also refused while frost is present, whatever
            // its source. Types outside both groups are always allowed.
            for (int i = 0; i < TroubleDataList.Count; i++)
            {
                if (_Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
                    _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
                {
                    if (TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE)
                    {
                        return false;
                    }

                    if (TroubleDataList[i].BuffIndex == _Type &&
                        TroubleDataList[i].IsAwEquipOpt == false)
                    {
                        return false;
                    }
                }
                else
                {
                    if (TroubleDataList[i].BuffIndex == _Type &&
                        TroubleDataList[i].IsAwEquipOpt == false)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Maps an option onto a trouble BuffData: chance as chance, values as power, duration as time,
    /// flagged IsAwEquipOpt so GetAwEquipOptTroublePossibility can tell it apart.
    /// </summary>
    BuffData CvrtAwEquipOptToSecondSkillData(BUFF_TYPE _Type, AwakenEquipData _Data)
    {
        return new BuffData()
        {
            BuffIndex = _Type
                        , BuffType1 = _Type
                        , BuffSkillChance = _Data.chance
                        , BuffSkillPower1 = _Data.values
                        , BuffSkillTime = _Data.duration
                        , IsAwEquipOpt = true
        };
    }

    /// <summary>
    /// Only acts in twist dungeon mode. When the battle manager reports a timeout, the spawn flag
    /// and drop info are cleared before SetDeath runs.
    /// </summary>
    void UpdateTwistTimeOut()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            return;
        }

        if (pBattleManager.GetTwistTimeOutDie())
        {
            IsSpawnType = false;
            TwistDropInfo = null;
            SetDeath();
        }
    }

    /// <summary>
    /// Returns the color of the trouble entry with the smallest BuffSkillTime - BuffStartTime among
    /// those with a non-clear color, starting from a bound of 100. For example, differences 5 and 3
    /// pick the 3 entry. Ties keep the earlier entry, and a difference of 100 or more never wins.
    /// An empty list or no qualifying entry returns ObjectColor.
    /// </summary>
    Color GetTroubleDataColor(List<BuffObjectData> _TroubleDataList)
    {
        if (_TroubleDataList.Count <= 0)
        {
            return ObjectColor;
        }

        float comBuffTime = 100.0f;
        Color troubleColor = Color.clear;

        for (int i = 0; i < _TroubleDataList.Count; i++)
        {
            if (_TroubleDataList[i].BuffObjectList.BuffColor == Color.clear)
            {
                continue;
            }

            float minTime = _TroubleDataList[i].BuffSkillTime - _TroubleDataList[i].BuffStartTime;
            if (comBuffTime > minTime)
            {
                comBuffTime = minTime;
                troubleColor = _TroubleDataList[i].BuffObjectList.BuffColor;
            }
        }

        if (troubleColor == Color.clear)
        {
            return ObjectColor;
        }

        return troubleColor;
    }

    /// <summary>
    /// Destroys the effect objects of every trouble entry with this BuffIndex, walking backward.
    /// The entries and their list slots stay. Destroyed Unity objects compare equal to null
    /// afterward, which the null check tolerates on a later call.
    /// </summary>
    void DestroyOverlabTroubleEffect(BUFF_TYPE _Type)
    {
        if (TroubleDataList.Count > 0)
        {
            for (int i = 0; i < TroubleDataList.Count; i++)
            {
                if (TroubleDataList[i] != null && TroubleDataList[i].BuffIndex == _Type &&
                    TroubleDataList[i].BuffObjectList != null)
                {
                    for (int j = TroubleDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--)
                    {
                        if (TroubleDataList[i].BuffObjectList.BuffEffectList[j] != null)
                        {
                            Destroy(TroubleDataList[i].BuffObjectList.BuffEffectList[j]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same cleanup as DestroyOverlabTroubleEffect, applied to the positive buff list.
    /// </summary>
    void DestroyOverlabBuffEffect(BUFF_TYPE _Type)
    {
        if (BuffDataList.Count > 0)
        {
            for (int i = 0; i < BuffDataList.Count; i++)
            {
                if (BuffDataList[i] != null && BuffDataList[i].BuffIndex == _Type &&
                    BuffDataList[i].BuffObjectList != null)
                {
                    for (int j = BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--)
                    {
                        if (BuffDataList[i].BuffObjectList.BuffEffectList[j] != null)
                        {
                            Destroy(BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                        }
                    }
                }
            }
        }
    }

    public void SetMonsterView(bool _isView)
    {
        AnimationObject.SetActive(_isView);
        if (HP_Gauge != null)
        {
            HP_Gauge.gameObject.SetActive(_isView);
        }
        // FindChild looks for a direct child named "Shadow" under CurrentTransform.
        CurrentTransform.transform.FindChild("Shadow").gameObject.SetActive(_isView);
    }

    public bool GetMonsterDeath()
    {
        return IsMonsterDeath;
    }

    #region 모험 7000단계 제어
    /// <summary>
    /// True only in dungeon mode when SelectStageIdx - 1 is at least 296, that is SelectStageIdx
    /// 297 or higher.
    /// </summary>
    bool CheckAdventureBeAboveSeal()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.DUNGEON_GAME_TYPE)
        {
            if ((ManagerCS.instance.SelectStageIdx - 1) >= 296) return true;
            else return false;
        }
        else return false;
    }
    #endregion

    #region 몬스터 변신 및 팬텀기사 최종보스 버프 70에서 2차 세팅
    /// <summary>
    /// A _tidx of 0 means no transformation. Otherwise the entry is looked up by tidx in the
    /// current scene's MobTrans_List. No match cancels the flag. The new skin is fetched by this
    /// transform's name and the entry's g_index.
    /// </summary>
    public void InitMonsterTransformation(int _tidx)
    {
        if (_tidx == 0)
        {
            return;
        }

        IsMonsterTrasformation = true;

        BossTransInfo = new ServerCommon.DungeonBossTransInfo();
        BossTransInfo = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].MobTrans_List.FirstOrDefault(row => row.tidx == _tidx);

        if (BossTransInfo == null)
        {
            IsMonsterTrasformation = false;
            return;
        }

        MonsterTrasformationObject = ManagerCS.instance.GetMonsterTrasformationSkin(CurrentTransform.name, BossTransInfo.g_index);

        Debug.Log("몬스터 변신 이름 : " + MonsterTrasformationObject.name);
        Debug.Log("몬스터 변신 세팅 : " + _tidx);
    }

    /// <summary>
    /// Fires once after InitMonsterTransformation succeeded, on the first call with HP under the
    /// threshold. The flag is cleared at the end, so later calls return false.
    /// </summary>
    bool UpdateMonsterTransformation()
    {
        if (IsMonsterTrasformation == false)
        {
            return false;
        }

        if (BossTransInfo == null)
        {
            return false;
        }

        // 몬스터의 hp 비율에 따른 변신.
        float comhp = (int)(Datas.maxHp * BossTransInfo.hpCondition / 100);
        // Threshold is hpCondition percent of maxHp, for example maxHp 10000 and hpCondition 50
        // give 5000. HP must fall strictly below it.
        if (MonsterHP >= comhp)
        {
            return false;
        }

        Debug.Log("기존 스텟 : " + Datas.atkPW + ":" + Datas.defPW + ":" + Datas.maxHp);

        // 몬스터의 능력치가 예정되어있는 값으로 증가.
        if (BossTransInfo.atkup > 0)
        {
            // Each stat rises by its percentage only when that percentage is positive, for example
            // atkPW 500 with atkup 20 becomes 600. healHP raises maxHp rather than current HP.
            Datas.atkPW = Datas.atkPW + (Datas.atkPW * BossTransInfo.atkup / 100);
        }

        if (BossTransInfo.defup > 0)
        {
            Datas.defPW = Datas.defPW + (Datas.defPW * BossTransInfo.defup / 100);
        }

        if (BossTransInfo.healHP > 0)
        {
            Datas.maxHp = Datas.maxHp + (Datas.maxHp * BossTransInfo.healHP / 100);
        }

        Debug.Log("변경 스텟 : " + Datas.atkPW + ":" + Datas.defPW + ":" + Datas.maxHp);

        // 변신 사운드.
        SoundPlay.instance.Play(2119, SOUND_TYPE.EFFECT_TYPE, 0.0f);

        // 몬스터의 모션 변경.
        CreateEffectObject("Re_Effect/re_condition/e_Transform", EFFECT_ROOT_TYPE.GROUND_TYPE);

        SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);

        // Clearing troubles and the AI mode, then blocking action, keeps the monster idle until
        // CorutineMonsterTransformation re-enables it.
        ResetTroubleData();

        AI_Module.ResetMonsterAIMode();

        IsActionStart = false;
        StartCoroutine(CorutineMonsterTransformation());

        // The refill amount is measured after maxHp grew, for example maxHp 10000 raised to 12000
        // with HP 4000 gives 8000 to restore.
        int hpcount = (int)(Datas.maxHp - MonsterHP);
        StartCoroutine(CorutineMonsterHPUP(hpcount));

        IsMonsterTrasformation = false;

        return true;
    }

    /// <summary>
    /// After 0.5 s the costume is swapped and shader and color are reset. IsColorChange is cleared
    /// so hit flashes can start again. Action resumes 1.2 s later, about 1.7 s after the trigger.
    /// </summary>
    IEnumerator CorutineMonsterTransformation()
    {
        yield return new WaitForSeconds(0.5f);

        // 몬스터의 외형 변경.
        if (MonsterTrasformationObject != null)
        {
            IsColorChange = false;
            SetTextureChange(false);
            SetCostumeObject(MonsterTrasformationObject);
            InitMonsterShader();
            InitObjectColor();
            MonsterTrasformationObject = null;
        }

        yield return new WaitForSeconds(1.2f);

        IsActionStart = true;
    }
    /// <summary>
    /// Restores HP over roughly 50 frames. For example, 8000 adds 160 per frame, while amounts
    /// under 100 add 1 per frame. HP is clamped at maxHp on every step.
    /// </summary>
    IEnumerator CorutineMonsterHPUP(int _hpcount)
    {
        int _minus = Mathf.Max(1, _hpcount / 50);

        Debug.Log("hpcount:" + _hpcount + "  minus:" + _minus);

        while (_hpcount > 0)
        {
            MonsterHP += (int)_minus;
            if (MonsterHP > Datas.maxHp)
            {
                MonsterHP = Datas.maxHp;
            }
            _hpcount -= _minus;
            yield return null;
        }
    }

    /// <summary>
    /// Removes the first ClothChangeCS under AnimationObject, unparenting it first so it leaves the
    /// hierarchy before the deferred Destroy. A new empty child named after the resource then
    /// builds the costume.
    /// </summary>
    void SetCostumeObject(GameObject _CostumeResource)
    {
        //Character의 기존 의상 정보를 리셋(삭제 후 생성)
        ClothChangeCS pHeroCloth = AnimationObject.GetComponentInChildren<ClothChangeCS>();

        if (pHeroCloth != null)
        {
            pHeroCloth.transform.parent = null;
            Destroy(pHeroCloth.gameObject);
        }

        if (_CostumeResource != null)
        {
            GameObject pObject = new GameObject();
            pObject.transform.parent = AnimationObject.transform;
            pObject.name = _CostumeResource.name;

            ClothChangeCS pHeroChange = pObject.AddComponent<ClothChangeCS>() as ClothChangeCS;
            pHeroChange.SetHeroCostume(AnimationObject, _CostumeResource);
        }
    }
    #endregion

    #region 몬스터 도발상태(1순위 타겟을 변경 : 리더,도우미,펫)
    /////// 몬스터 도발상태(1순위 타겟을 변경 : 리더,도우미,펫) /////////
    public void ProvocationObject(bool Active = false, GameObject enemyObj = null)
    {
        // Sets the taunt target and flag; calling with no arguments clears both. While the flag is
        // set, SetAreaEffectDamageCount ignores area hits.
        EnemyObject = enemyObj;
        bEyeCatchingActive = Active;
    }
    #endregion

    #region PVP 상대 영웅 각성스킬 생성
    public void CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE _Type, bool _bReload, LeaderAction pvpAction = null)
    {
        // The list is created lazily on first use.
        if (TargetPassiveEffectObjectList == null)
        {
            TargetPassiveEffectObjectList = new List<GameObject>();
        }

        if (_Type == AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE)
        {
            // Eye-catching keeps a single e_Attention_D. Any existing one is destroyed and removed
            // before a fresh one is added. List.Find returns null when none exists, which the
            // Unity object bool check treats as false.
            if (!TargetPassiveEffectObjectList.Find(x => x.name.Contains("e_Attention_D")))
            {
                TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Attention_D", EFFECT_ROOT_TYPE.BONE_TYPE));
            }
            else
            {
                for (int i = 0; i < TargetPassiveEffectObjectList.Count; i++)
                {
                    if (TargetPassiveEffectObjectList[i].name.Contains("e_Attention_D"))
                    {
                        Destroy(TargetPassiveEffectObjectList[i]);
                        TargetPassiveEffectObjectList[i] = null;
                        TargetPassiveEffectObjectList.Remove(TargetPassiveEffectObjectList[i]);
                    }
                }
                TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Attention_D", EFFECT_ROOT_TYPE.BONE_TYPE));
            }
        }
        else if (_Type == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
        {
            // Gravity effects are added on every call. The fatal blow effect below is not tracked
            // in the list.
            TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_gravity_D", EFFECT_ROOT_TYPE.GROUND_TYPE));
        }
        else if (_Type == AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE)
        {
            CreateEffectObject("Re_Effect/re_condition/e_transcendence_power_hit", EFFECT_ROOT_TYPE.GROUND_TYPE);
        }
    }
    #endregion

    /// <summary>
    /// Spawns a ground vampire effect carrying an AreaEffectSkill set to DOT damage from this
    /// monster's PlayCombatData, with e_blood_D as the hit effect. The effect object is returned so
    /// the caller can keep or destroy it.
    /// </summary>
    protected GameObject SetVampireAreaEffectActive(BUFF_TYPE _type)
    {
        //흡혈 예약 이펙트
        GameObject vampireEffect = CreateEffectObject("Re_Effect/passive/e_vampirearea", EFFECT_ROOT_TYPE.GROUND_TYPE);

        // 흡혈필드 스킬 Hit 이펙트
        GameObject hitEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_blood_D") as GameObject;

        AreaEffectSkill pAreaEffect = vampireEffect.AddComponent<AreaEffectSkill>();

        pAreaEffect.InitBuffAreaEffectSkill(CurrentTransform,
                                            PlayCombatData,
                                            (float)9999999.0f,
                                            0,
                                            1.0f,
                                            false,
                                            hitEffect,
                                            _type,
                                            AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE
                                            );

        return vampireEffect;
    }
}
