/*
 * Runs a monster's death sequence and spawns the visuals around it: floating text labels above the
 * monster, and particle effects anchored to its ground point, body, head or skeleton bones.
 * SetDeath runs once per monster because IsMonsterDeath guards it. It clears status data, takes
 * the body out of collision and navigation, picks a death animation and coin drop by monster type,
 * and then reports to the battle manager depending on the game type. Each effect creator loads a
 * prefab through ManagerCS, saves the prefab's authored position, rotation and scale, and
 * reapplies them relative to the monster after instantiating it. SetAttackData turns base stats
 * and percentage modifiers into one attack's numbers and passes them to PlayCombatData.
 */
using System.Collections.Generic;
using ServerCommon.SpecialDungeon;
using UnityEngine;

public partial class MonsterAction : MonoBehaviour
{
    private void SetDeath()
    {
        // Returning early stops a second call from adding the monster to DieMonster_List again or
        // spawning more coins.
        if (IsMonsterDeath) return;

        // The flag is set before any other step, so a call that arrives during or after the rest
        // of this method returns at the guard above.
        IsMonsterDeath = true;

        // isStone becomes true when any trouble entry has STONE_DAMAGE_TYPE in BuffType1 or
        // BuffType2. It is read before the reset calls below run.
        bool isStone = false;

        if (TroubleDataList.Find(row => { return row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE; }) != null)
        {
            isStone = true;
        }
        if (TroubleDataList.Find(row => { return row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE; }) != null)
        {
            isStone = true;
        }

        this.inDeathDisableAwakenPetSkill(BUFF_TYPE.FREEZE_DAMAGE_TYPE);
        this.inDeathDisableAwakenPetSkill(BUFF_TYPE.CONFUSION_TYPE);

        this.setMonsterAnimationObject(HeroAnimationResourceType.Main);

        if (IsShadowMode)
        {
            SetShadowShaderChange(false);
        }

        ResetTroubleData();
        ResetBuffData();
        ResetHealData();

        // The agent radius is shrunk to almost nothing before resetNavMesh runs, so the corpse
        // takes up almost no room among other agents.
        pNavMesh.radius = 0.001f;
        MonsterHP = (Soccer.Inzaghi)0;

        this.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");

        if (HP_Gauge != null)
        {
            HP_Gauge.gameObject.SetActive(false);
        }

        resetNavMesh();

        // In TestMode the death is not recorded in DieMonster_List.
        if (!pBattleManager.TestMode)
        {
            ManagerCS.instance.DieMonster_List.Add(DieMonster_Data);

        }

        // Devil and boss monsters share one path: the full die animation, a coin call with 3, and
        // the end of the game in every mode except defense and twist dungeon.
        if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE || MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
        {
            SetAnimation(DIE_DATA, ActionState.DIE);

            pBattleManager.SetMakeCoin(this.gameObject, 3, DropGold, GOLD_DROP_TYPE.BOSS_MONSTER_TYPE);


            if (ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE && ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
            {
                pBattleManager.SetGameEnd(true);
            }

        }
        else if (MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
        {
            SetAnimation(DIE_DATA, ActionState.DIE);

            pBattleManager.SetMakeCoin(this.gameObject, 2, DropGold, GOLD_DROP_TYPE.UNIQUE_MONSTER_TYPE);
        }
        else
        {
            // A normal monster already in DOWN_L gets no new animation. Otherwise it plays DOWN_S
            // with a knockback. When DOWN_S_DATA is null the method only logs, but coins still
            // drop below.
            if (CurrentActionState != ActionState.DOWN_L)
            {
                if (DOWN_S_DATA != null)
                {
                    SetAnimation(DOWN_S_DATA, ActionState.DOWN_S);
                    SetKnockBack(0, 0, 1, -3, EaseType.linear);
                }
                else
                {
                    Debug.Log(CurrentTransform.name + " Down_S1_DATA NULL ERROR!!");
                }
            }

            pBattleManager.SetMakeCoin(this.gameObject, 1.5f, DropGold, GOLD_DROP_TYPE.NORMAL_MONSTER_TYPE);
        }

        // In defense mode each death passes 1 to SetComboCnt.
        if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            pBattleManager.SetComboCnt(1);
        }

        // Translate uses the object's own axes by default, so the animated model moves 10 units
        // down along its local Y, and the child named Shadow is hidden.
        if (isStone)
        {
            CurrentTransform.GetComponentInChildren<Animation>().transform.Translate(new Vector3(0, -10, 0));
            ManagerCS.instance.FindTransform(CurrentTransform, "Shadow").gameObject.SetActive(false);
        }

        // SetMakeDropItems is called once for each entry in TwistDropInfo. An empty list drops
        // nothing.
        if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && TwistDropInfo != null)
        {
            for (int i = 0; i < TwistDropInfo.Count; i++)
            {
                pBattleManager.SetMakeDropItems(this.gameObject, TwistDropInfo[i], TwistDropMonsterInfo);
            }
        }

        // Only tower rush and guild tower modes call CheckGravityEnemy, passing 0 and this
        // monster's ID.
        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            if (pBattleManager != null)
            {
                pBattleManager.CheckGravityEnemy(0, MonsterID);
            }
        }
    }

    /// <summary>
    /// Returns true at most once per 0.1 s window and starts a new window whenever it does.
    /// Example: if TicStartTime is 2.00, a call at 2.05 returns false, and a call at 2.11 returns
    /// true and sets TicStartTime to 2.11.
    /// </summary>
    private bool isTicTime()
    {
        if (Time.time - TicStartTime >= 0.1f)
        {
            TicStartTime = Time.time;

            return true;
        }

        return false;
    }

    private void CreateEffectText(string _loadname)
    {
        #region PAK 43518 - 자연력 인챈트 연출 중복 생성에 의한 렉 개선
        if (pBattleManager != null)
        {
            // When BoolEffectTextList returns false the label is not created. Without a battle
            // manager this check is skipped and the text is always created.
            bool paCheck = pBattleManager.BoolEffectTextList(_loadname);

            if (!paCheck)
            {
                return;
            }
        }
        #endregion

        GameObject effectTextObject = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (effectTextObject == null)
        {
            Debug.Log("Effect Load ERROR!!! = " + _loadname);

            return;
        }

        // The prefab's scale is saved before AddChild places the copy under UI_BillboardObject,
        // then reapplied to the copy.
        Vector3 localScale = effectTextObject.transform.localScale;

        GameObject TextObject = NGUITools.AddChild(UI_BillboardObject, effectTextObject);

        TextObject.layer = LayerMask.NameToLayer("SubCamera_Layer");
        TextObject.transform.localScale = localScale;
        TextObject.transform.rotation = CurrentTransform.rotation;
        // The local rotation is set last, so it overrides the world rotation set just above and
        // the label takes the billboard parent's orientation.
        TextObject.transform.localRotation = Quaternion.identity;
        TextObject.transform.position = CurrentTransform.position;
        // The label sits at the monster's scaled height. Example: a MonsterHeight of 2 and a
        // localScale.x of 1.5 put it 3 units above the monster's position.
        TextObject.transform.position += Vector3.up * (MonsterHeight * CurrentTransform.localScale.x);

        UILabel Tlabel = TextObject.GetComponent<UILabel>();

        //PAK 22854
        if (Time.time - TextStartTime > 1.5f)
        {
            // A label created more than 1.5 s after the previous one restarts at depth 30;
            // otherwise each new label is drawn one depth higher. Example: labels at 10.0 s, 10.4
            // s and 12.5 s get 30, 31 and 30.
            TextDepth = 30;
        }
        else
        {
            TextDepth++;
        }
        Tlabel.depth = TextDepth;
        TextStartTime = Time.time;

        // Each label is destroyed 1.5 s after it is created, the same span the depth stacking
        // above uses.
        Destroy(TextObject, 1.5f);

        #region PAK 43518 - 자연력 인챈트 연출 중복 생성에 의한 렉 개선
        if (pBattleManager != null)
        {
            // The label is registered only after it is created, so later BoolEffectTextList checks
            // can see it.
            pBattleManager.SetEffectTextList(TextObject);
        }
        #endregion
    }

    /// <summary>
    /// The prefab's authored position is used as an offset, and _RootType picks the anchor it is
    /// measured from. Returns null when the prefab fails to load.
    /// </summary>
    private GameObject CreateEffectObject(string _loadname, EFFECT_ROOT_TYPE _RootType)
    {
        GameObject TroubleEffect = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (TroubleEffect == null)
        {
            Debug.Log("Trouble Effect Load ERROR!!! = " + _loadname);

            return null;
        }

        Vector3 pos = TroubleEffect.transform.position;
        Quaternion rot = TroubleEffect.transform.rotation;
        Vector3 scale = TroubleEffect.transform.localScale;

        // The copy starts at the monster's position and rotation, so the saved prefab transform is
        // applied on top of that below.
        GameObject Effect = Instantiate(TroubleEffect, CurrentTransform.position, CurrentTransform.rotation) as GameObject;

        if (_RootType == EFFECT_ROOT_TYPE.GROUND_TYPE)
        {
            // GROUND_TYPE adds the offset in world space and then parents the effect so it follows
            // the monster.
            Effect.transform.position += pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
            Effect.transform.parent = CurrentTransform;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.MIDDLE_TYPE)
        {
            // MIDDLE_TYPE raises the offset by half the scaled height plus 0.5. Example: a height
            // of 2 at scale 1 gives 1.5.
            pos += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x / 2) + 0.5f);

            Effect.transform.position += pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
            Effect.transform.parent = CurrentTransform;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.BONE_TYPE)
        {
            // BONE_TYPE parents the effect to the bone named Bip001 and uses the prefab position
            // as a local offset from that bone.
            Effect.transform.parent = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
            Effect.transform.localPosition = pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.HEAD_TYPE)
        {
            // HEAD_TYPE uses the full scaled height plus 0.2. HAT_TYPE below uses the same height
            // plus 0.5.
            pos += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x) + 0.2f);

            Effect.transform.position += pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
            Effect.transform.parent = CurrentTransform;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.HAT_TYPE)
        {
            pos += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x) + 0.5f);

            Effect.transform.position += pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
            Effect.transform.parent = CurrentTransform;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.BONE_HEAD_TYPE)
        {
            int boneNo = 0;
            bool isboneNoCheck = false;
            Transform bonHead = null;

            // The loop tries "Bip001 Head", "Bip002 Head" and so on, stops at the first name that
            // is missing, and keeps the last one found. Example: if 001 and 002 exist but 003 does
            // not, the effect attaches to "Bip002 Head".
            while (!isboneNoCheck)
            {
                string boonHeadname = "Bip{0} Head";

                boneNo += 1;

                Transform checkBonHead = ManagerCS.instance.FindTransform(CurrentTransform, string.Format(boonHeadname, boneNo.ToString("000")));

                if (checkBonHead == null)
                {
                    isboneNoCheck = true;
                }
                else
                {
                    bonHead = checkBonHead;
                }
            }


            if (bonHead != null)
            {
                Effect.transform.parent = bonHead;
                Effect.transform.localPosition = pos;
                Effect.transform.localScale = scale;
                Effect.transform.localRotation = rot;
            }
            else
            {
                // When no numbered head bone exists, the effect hangs from Bip001, raised in world
                // space by half the scaled height plus 1.
                Transform bon = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
                Effect.transform.parent = bon;
                pos += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x / 2) + 1f);
                Effect.transform.position += pos;
                Effect.transform.localScale = scale;
                Effect.transform.localRotation = rot;
            }
        }
        else if (_RootType == EFFECT_ROOT_TYPE.NONE)
        {
            // NONE only parents the effect, without reapplying the prefab's offset, scale or
            // rotation. Values not handled here get no placement and no parent.
            Effect.transform.parent = CurrentTransform;
        }

        // The pos passed here includes any height added above, so for MIDDLE, HEAD, HAT and the
        // bone fallback it differs from the prefab's own position.
        EffectBuffAction eBuffAction = Effect.GetComponent<EffectBuffAction>();
        if (eBuffAction != null)
        {
            eBuffAction.SetBuffEffectData(this.gameObject, pos);
        }

        return Effect;
    }


    /// <summary>
    /// Matches the BONE_HEAD_TYPE branch, but the caller supplies the head bone so no search is
    /// done. A null bone gets the same Bip001 fallback.
    /// </summary>
    private GameObject CreateEffectBoneHeadObject(string _loadname, Transform _boneHead)
    {
        GameObject TroubleEffect = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (TroubleEffect == null)
        {
            Debug.Log("Trouble Effect Load ERROR!!! = " + _loadname);

            return null;
        }

        Vector3 pos = TroubleEffect.transform.position;
        Quaternion rot = TroubleEffect.transform.rotation;
        Vector3 scale = TroubleEffect.transform.localScale;

        GameObject Effect = Instantiate(TroubleEffect, CurrentTransform.position, CurrentTransform.rotation) as GameObject;

        if (_boneHead != null)
        {
            Effect.transform.parent = _boneHead;
            Effect.transform.localPosition = pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
        }
        else
        {
            Transform bon = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
            Effect.transform.parent = bon;
            pos += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x / 2) + 1f);
            Effect.transform.position += pos;
            Effect.transform.localScale = scale;
            Effect.transform.localRotation = rot;
        }


        EffectBuffAction eBuffAction = Effect.GetComponent<EffectBuffAction>();
        if (eBuffAction != null)
        {
            eBuffAction.SetBuffEffectData(this.gameObject, pos);
        }

        return Effect;
    }

    private GameObject CreateEffectObject(string _loadname, Transform _TargetTransform, bool _IsParent)
    {
        GameObject ConditionEffect = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (ConditionEffect == null)
        {
            Debug.Log("Condition Effect Load ERROR!!! = " + _loadname);

            return null;
        }

        Vector3 pos = ConditionEffect.transform.position;
        Vector3 scale = ConditionEffect.transform.localScale;

        // The copy is created unrotated, so the Self-space Translate moves it along the world
        // axes.
        GameObject Effect = Instantiate(ConditionEffect, CurrentTransform.position, Quaternion.identity) as GameObject;
        Effect.transform.Translate(pos, Space.Self);
        // Only yaw is kept: the target's Y angle plus the prefab's Y angle. Pitch and roll are
        // dropped.
        Effect.transform.eulerAngles = new Vector3(0, _TargetTransform.eulerAngles.y + ConditionEffect.transform.eulerAngles.y, 0);

        if (_IsParent)
        {
            Effect.transform.parent = CurrentTransform;
        }

        // Scale is set after the optional parenting, so when parented it is local to the monster.
        Effect.transform.localScale = scale;

        EffectBuffAction eBuffAction = Effect.GetComponent<EffectBuffAction>();
        if (eBuffAction != null)
        {
            eBuffAction.SetBuffEffectData(this.gameObject, pos);
        }

        return Effect;
    }

    #region 무력화 버프
    /// <summary>
    /// Returns extra armor-ignore for this monster. In tower rush and guild tower, devil monsters
    /// get the value from the matching buff manager for both attack kinds. In other modes, only a
    /// devil's normal attack gets 30, and only when its object name contains one of the four boss
    /// names. Every other case returns 0.
    /// </summary>
    private int AddIgnoreEnPower(bool _IsSkill)
    {
        int tReturn = 0;

        // 탑 대전
        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                tReturn = TowerBuffManager.IgnoreEnPower;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                tReturn = GuildTowerSpecialBuffManager.IgnoreEnPower;
            }
        }
        // 스테이지와 길드 보스
        else
        {
            if (_IsSkill == false)
            {
                if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
                {
                    if (CurrentTransform.name.Contains("7412_Tyrant_boss"))
                    {
                        tReturn = 30;
                    }
                    else if (CurrentTransform.name.Contains("7413_Despair_boss"))
                    {
                        tReturn = 30;
                    }
                    else if (CurrentTransform.name.Contains("7414_Chaos_boss"))
                    {
                        tReturn = 30;
                    }
                    else if (CurrentTransform.name.Contains("7415_Demolish_boss"))
                    {
                        tReturn = 30;
                    }
                }
            }
        }

        return tReturn;
    }
    #endregion

    private void SetAttackData(bool _IsSkill, bool _IsBoostAttack)
    {
        // The percentage modifiers are added together before scaling, and the cast truncates
        // toward zero. Example: atkPW 1000 with +20 and -10 gives 1000 × 1.1 = 1100.
        int _atkPW = (int)(Datas.atkPW * (1f + ((IncreaseAttackPowerPersent + DecreaseAttackPowerPersent + AwakenDecreaseAttackPowerPersent) / 100f)));
        int _defPW = (int)(Datas.defPW * (1f + ((IncreaseDefensePersent + DecreaseDefensePersent) / 100f)));
        int _criC = (int)(Datas.criC * (1f + (CriticalPersent / 100f)));
        // Critical damage, crowd-control resistance, all-resistance and sp are passed through
        // unmodified.
        int _minCriD = Datas.minCriD;
        int _maxCriD = Datas.maxCriD;
        int _ccres = Datas.ccres;
        int _resAll = Datas.resAll;
        // The armor-ignore bonus depends on _IsSkill, so skill and normal attacks can differ here.
        int _ignoreEnArmor = Datas.ignoreEnArmor + AddIgnoreEnPower(_IsSkill);
        int _spPW = Datas.spPW;

        ATTACK_KIND AttackKind = ATTACK_KIND.NONE;

        if (_IsSkill)
        {
            // Skill attacks use PRIMARY1. For non-devil monsters the secondary skill's chance is
            // refreshed from Datas before the data is sent.
            AttackKind = ATTACK_KIND.PRIMARY1;

            if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                AI_Module.NowSecondarySkillData.BuffSkillChance = Datas.skillsecondaryChance;
            }
        }
        else
        {
            AttackKind = ATTACK_KIND.NORMAL;
        }

        // These counts are always 0 for monsters.
        int _ShadowCnt = 0;
        int _IntervalCnt = 0;
        int _PetCombatCnt = 0;
        int _MoveWindSkillCount = 0;

        PlayCombatData.SetAttackData(MonsterID, AttackKind, CreatureType, SynastryHeroType, SynastryKind, COLLISION_AFTER_SPECIAL_SKILL.NONE, _atkPW, _defPW,
            _criC, _minCriD, _maxCriD, _ccres, _resAll, _ignoreEnArmor, _spPW, _ShadowCnt, _IntervalCnt,
            _PetCombatCnt, _MoveWindSkillCount, Datas, AI_Module.NowPrimarySkillData, AI_Module.NowPrimarySkillData2,
            AI_Module.NowSecondarySkillData, AI_Module.NowPassiveData, AI_Module.NowPassiveData2,
            AI_Module.NowAwakenPetSkillDataList, AI_Module.NowPetBuffDataList);

        // The hit list is created on first use so the Clear below never runs on null.
        if (HitLeaderIDList == null) HitLeaderIDList = new List<Hit_ID_SaveCalss>();

        // A skill attack turns knockback off and empties the hit list. A normal attack leaves both
        // as they are.
        if (_IsSkill)
        {
            IsKnockBack = false;

            HitLeaderIDList.Clear();
        }
    }
}
