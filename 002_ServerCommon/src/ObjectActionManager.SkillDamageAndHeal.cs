/*
 * Computes the damage a skill deals to the object this manager drives, applies heals to it, and
 * keeps its HP-related visuals in step. GetSkillDamage and GetCorrectionDamage produce a hit value
 * from the attacker's CombatData and this object's defence stats in pLeaderData. SetHealData,
 * SetHealData13 and SehHealDataA5 raise HP at once or queue timed heals. UpdateHealData, run
 * repeatedly, pays queued heals once per second and clears expired ones, and ResetHealData drops
 * all of them. Every heal is shown through SetHealCount_Billboard, and Update_A11_TYPE swaps a
 * three-step effect as HP falls.
 */
using UnityEngine;
public partial class ObjectActionManager : MonoBehaviour
{
    /// <summary>
    /// Defence comes from pLeaderData, so this object is the one being hit. Only
    /// CollisionAfterSpecialSkillType NONE and AWAKEN_FATAL_BLOW compute a base; any other type
    /// leaves CalDamage at 0, and the later critical and reduction steps keep it 0.
    /// </summary>
    protected int GetSkillDamage(bool _IsDefenceIgnore, bool _IsCritical, CombatData _AttackCombatData, int _AddAtkPW = 0, Transform _AttackerTransform = null)
    {
        int CalDamage = 0;
        if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.NONE)
        {
            if (_IsDefenceIgnore == false)
            {

                // Example: atkPW 500, _AddAtkPW 0, defPW 200, the three defence percents summing
                // to 10 gives 500 - (int)(200 * 1.1) = 280.
                CalDamage =
                (_AttackCombatData.atkPW + _AddAtkPW) -
                    ((int)(pLeaderData.Datas.defPW * ((1f + ((IncreaseDefensePowerPersent + DecreaseDefensePowerPersent + pLeaderData.ObjectAdapterData.defPW) * 0.01f)))));
                // The clamp runs before skill scaling, so a defence larger than attack yields 0
                // and only PRIMARY1's flat skillpower can still add damage.
                if (CalDamage < 0)
                    CalDamage = 0;

                // Continuing the example, SkillPowerPersent 150 and skillpower 30 give (int)(280 *
                // 1.5) + 30 = 450. Attack kinds other than PRIMARY1 and PRIMARY2 keep the unscaled
                // value.
                if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
                {
                    CalDamage = ((int)(CalDamage *
                        (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f))) +
                        _AttackCombatData.skillpower;
                }
                else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
                {
                    // Unlike PRIMARY1, PRIMARY2 scales by its own percent and adds no flat
                    // skillpower.
                    CalDamage = (int)(CalDamage *
                        (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));
                }
            }
            else
            {
            	// With defence ignored the full attack is scaled and nothing is subtracted, so 500
            	// at 150% gives 750 plus skillpower for PRIMARY1.
            	if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
				{
					CalDamage = ((int)
						((_AttackCombatData.atkPW + _AddAtkPW) *
						(_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f))) +
						_AttackCombatData.skillpower;
				}
				else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
				{
					CalDamage = ((int)
						((_AttackCombatData.atkPW+ _AddAtkPW) *
						(_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f)));
				}

                //방어력 무시 스킬시 방어력 무시 이펙트 생성
                if( IsStoneMode == false ) { 
                    // The effect choice depends only on the attacker: a DEVIL_MONSTER_TYPE
                    // MonsterAction whose object name contains one of the four listed names gets
                    // the spawned prefab, every other or null attacker gets the text effect.
                    bool skyCastleAwakenState = false;
                    if( _AttackerTransform != null ) 
                    {
                        MonsterAction mActionScript = _AttackerTransform.GetComponent<MonsterAction>();
                        if( mActionScript != null && mActionScript.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ) 
                        {
                            if( _AttackerTransform.name.Contains( "7412_Tyrant_boss" ) || _AttackerTransform.name.Contains( "7413_Despair_boss" ) || 
                                _AttackerTransform.name.Contains( "7414_Chaos_boss" ) || _AttackerTransform.name.Contains( "7415_Demolish_boss" ) ) 
                            {
                                skyCastleAwakenState = true;
                            }
                        }
                    }

                    // 하늘성 각성 몬스터 스킬 방어력무시일때 텍스트 생성
                    if( skyCastleAwakenState == false ) { 
                        // 일반 몬스터
                        CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text", BUFF_TYPE.NONE_TYPE);
                    }
                    else
                    {
                        // 스카이 캐슬 각성 몬스터
                        GameObject prefab_IgnorDefence = (ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_damage_c_hero") as GameObject);
                        // The prefab's own position is used as an offset from this object, and its
                        // own rotation is then applied on top of this object's rotation.
                        Vector3 pos_EffectDefence = CurrentTransform.position + prefab_IgnorDefence.transform.position;
                        GameObject EffectDefence = Instantiate(prefab_IgnorDefence, pos_EffectDefence, CurrentTransform.rotation) as GameObject;
                        EffectDefence.transform.Rotate(prefab_IgnorDefence.transform.rotation.eulerAngles, Space.Self);
                    }
                }// if( IsStoneMode == false ) 
            }

            
        }
        else if( _AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW )
        {
            // This branch repeats the NONE branch except that only DecreaseDefensePowerPersent
            // scales defence; IncreaseDefensePowerPersent and the adapter's defPW are not used.
            // With defPW 200 and a decrease of -20 the subtracted defence is 160.
            if( _IsDefenceIgnore == false )
            {

                CalDamage =
                (_AttackCombatData.atkPW + _AddAtkPW) -
                    ((int)(pLeaderData.Datas.defPW * ((1f + (DecreaseDefensePowerPersent * 0.01f)))));
                if( CalDamage < 0 )
                    CalDamage = 0;

                if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1 )
                {
                    CalDamage = ((int)(CalDamage *
                        (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f))) +
                        _AttackCombatData.skillpower;
                }
                else if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2 )
                {
                    CalDamage = (int)(CalDamage *
                        (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));
                }
            }
            else
            {
                if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1 )
                {
                    CalDamage = ((int)
                        ((_AttackCombatData.atkPW + _AddAtkPW) *
                        (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f))) +
                        _AttackCombatData.skillpower;
                }
                else if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2 )
                {
                    CalDamage = ((int)
                        ((_AttackCombatData.atkPW + _AddAtkPW) *
                        (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f)));
                }

                //방어력 무시 스킬시 방어력 무시 이펙트 생성
                if( IsStoneMode == false ) {
                    bool skyCastleAwakenState = false;
                    if( _AttackerTransform != null ) 
                    {
                        MonsterAction mActionScript = _AttackerTransform.GetComponent<MonsterAction>();
                        if( mActionScript != null && mActionScript.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ) 
                        {
                            if( _AttackerTransform.name.Contains( "7412_Tyrant_boss" ) || _AttackerTransform.name.Contains( "7413_Despair_boss" ) || 
                                _AttackerTransform.name.Contains( "7414_Chaos_boss" ) || _AttackerTransform.name.Contains( "7415_Demolish_boss" ) ) 
                            {
                                skyCastleAwakenState = true;
                            }
                        }
                    }

                    // 하늘성 각성 몬스터 스킬 방어력무시일때 텍스트 생성
                    if( skyCastleAwakenState == false ) { 
                        // 일반 몬스터
                        CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text", BUFF_TYPE.NONE_TYPE);
                    }
                    else
                    {
                        // 스카이 캐슬 각성 몬스터
                        GameObject prefab_IgnorDefence = (ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_damage_c_hero") as GameObject);
                        Vector3 pos_EffectDefence = CurrentTransform.position + prefab_IgnorDefence.transform.position;
                        GameObject EffectDefence = Instantiate(prefab_IgnorDefence, pos_EffectDefence, CurrentTransform.rotation) as GameObject;
                        EffectDefence.transform.Rotate(prefab_IgnorDefence.transform.rotation.eulerAngles, Space.Self);
                    }
                }// if( IsStoneMode == false ) 
            }
        }

        // Critical hits multiply by a percentage drawn between minCriD and maxCriD: 450 with a
        // roll of 150 becomes 675.
        if (_IsCritical)
            CalDamage = (int)(CalDamage *
            Random.Range(_AttackCombatData.minCriD, _AttackCombatData.maxCriD) * 0.01f);

        // a3 is read in hundredths of a percent: a3 2500 gives a rate of 75, so 675 becomes
        // (int)(675 * 0.75) = 506. a3 of 10000 or more gives 0 damage through the clamp.
        float RateDamageReduce = 100 - ((pLeaderData.Datas.a3) * 0.01f);
        if (RateDamageReduce < 0)
            RateDamageReduce = 0;

        CalDamage = (int)(CalDamage * (RateDamageReduce) * 0.01f);

        return CalDamage;
    }

  

     //new Correction
    protected int GetCorrectionDamage(int _DamageNumber, int atkPW) 
    { 
        // IsCorrectionDamage is reset each call and set only when a small hit is replaced or
        // nudged, not by the ±10% spread.
        IsCorrectionDamage = false;
        
        // Three tiers by attacker atkPW (below 100, below 200, the rest) set how large a floor
        // value replaces a tiny hit.
        if (atkPW < 100)
        {
            if (_DamageNumber <= 3)
            {
                IsCorrectionDamage = true;
                // The integer Random.Range excludes its maximum, so this yields 1 to 5.
                _DamageNumber = (int)(Random.Range(1, 6));
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                // Hits under 20 are shifted by -2 to 2; a hit of 4 can become 2 to 6.
                _DamageNumber += Random.Range(-2, 3);
            }
            else
            {
                if( SceneStarter.bInGameNotRandomDamage == false )  { 
                    // Multiply then divide keeps integer precision: 50 becomes between 45 and 55.
                    // The spread is skipped when SceneStarter.bInGameNotRandomDamage is set.
                    _DamageNumber = _DamageNumber * Random.Range(90, 111) / 100;
                }
            }
        }
        else if (atkPW < 200)
        {
            if (_DamageNumber <= 6)
            {
                IsCorrectionDamage = true;
                // Yields 2 to 10 for hits of 6 or less.
                _DamageNumber = (int)(Random.Range(2, 11));
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                _DamageNumber += Random.Range(-2, 3);
            }
            else
            {   
                if( SceneStarter.bInGameNotRandomDamage == false ) 
                {
                    _DamageNumber = _DamageNumber * Random.Range(90, 111) / 100;
                }
            }
        }
        else
        {
            if (_DamageNumber <= 10)
            {
                IsCorrectionDamage = true;
                // Yields 5 to 15 for hits of 10 or less.
                _DamageNumber = (int)(Random.Range(5, 16));
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                _DamageNumber += Random.Range(-2, 3);
            }
            else
            {
                if( SceneStarter.bInGameNotRandomDamage == false )  {
                    _DamageNumber = _DamageNumber * Random.Range(90, 111) / 100;
                }
            }
        }
        return _DamageNumber;
    }

    protected GameObject LoadHealObject(int _MaxTime, bool _IsFirstTime)
    {
        GameObject ResultObject = null;
        // Heals of 5 seconds or more use one long effect created only on the first call; a later
        // call returns null, so ReloadHealObjects leaves such entries without an object.
        if (_MaxTime >= 5)
        {
            if (_IsFirstTime)
            {
                ResultObject = CreateEffectObject("Re_Effect/hp/e_hp_5sec", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_Condition/new_text/Recover HP_text", BUFF_TYPE.NONE_TYPE);
            }
            return ResultObject;
        }
        else // 1sec hp
        {
            // Shorter heals always create the 1-second effect, and only the first call adds the
            // text.
            ResultObject = CreateEffectObject("Re_Effect/hp/e_hp_1sec", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (_IsFirstTime)
                CreateEffectText("Re_Effect/re_Condition/new_text/Recover Now_text", BUFF_TYPE.NONE_TYPE);
        }
        return ResultObject;
    }
    /// <summary>
    /// Returns true only for the instant and tick heal skill types.
    /// </summary>
    protected bool IsHealData(SKILL_TYPE _SkillType)
    {
        if (_SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
            return true;
        if (_SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
            return true;
        return false;
    }
    /// <summary>
    /// Both the resist check and the dead check read pLeaderData, this manager's own object, while
    /// HP is added to _TargetObjectData.
    /// </summary>
    public void SetHealData(PlayersData _TargetObjectData, int _MaxHp, PlayersData _GiveObjectData, SKILL_KIND _SkillKind = SKILL_KIND.PRIMARY1)
    {
        int ReservationIndex;
        // An active RESERVATION_TYPE passive blocks the heal entirely and shows a resist effect
        // instead.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out ReservationIndex) == true)
        {
            if(pLeaderData.PassiveSkillList[ReservationIndex].IsPassiveActive)
            {
                CreateEffectObject("Re_Effect/buff/defence_03", CurrentTransform, true);
                CreateEffectText("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
                return;
            } 
        }
        //힐 대상자가 죽은 상태인 경우 리턴
        if ((int)pLeaderData.CurrentHP <= 0)
            return;

        // Only PRIMARY1 and PRIMARY2 select skill data and a percent.
        SkillData CorrectSkillData = null;
        int FinalSkillPowerPersent = 0;

        if (_SkillKind == SKILL_KIND.PRIMARY1)
        {
            CorrectSkillData = _GiveObjectData.PrimarySkillData;
            // The giver's spPW plus a2 hundredths boosts the skill percent: base 20 with spPW 50
            // and a2 0 gives 20 + (int)(50 * 20 * 0.01) = 30.
            FinalSkillPowerPersent =
                CorrectSkillData.SkillPowerPersent +
                    ((int)(float)((_GiveObjectData.Datas.spPW + (_GiveObjectData.Datas.a2 * 0.01f)) * CorrectSkillData.SkillPowerPersent * 0.01));
        }
        else if (_SkillKind == SKILL_KIND.PRIMARY2)
        {
            CorrectSkillData = _GiveObjectData.PrimarySkillData2.GetSkillData();
            // PRIMARY2 adds one point per full hundred of its own percent, so a base of 20 stays
            // 20 and 250 becomes 252.
            FinalSkillPowerPersent =
                CorrectSkillData.SkillPowerPersent +
                    ((int)(float)(CorrectSkillData.SkillPowerPersent * 0.01));
		}



        // Example: _MaxHp 2000 at 30 gives 600; an addHealingRate of 10 on the target adds 60 for
        // 660.
        int CalHealValue = (int)(_MaxHp * FinalSkillPowerPersent / 100f);
        CalHealValue += (int)(CalHealValue * _TargetObjectData.Datas.addHealingRate * 0.01f);

        // HP is capped at the target's maxHp, but the billboard still shows the uncapped amount.
        _TargetObjectData.CurrentHP += CalHealValue;
        if ((int)_TargetObjectData.CurrentHP > (int)_TargetObjectData.Datas.maxHp)
            _TargetObjectData.CurrentHP = _TargetObjectData.Datas.maxHp;
        
        // The shown heal is attributed to the giver's index, which feeds the PvP heal tally.
        SetHealCount_Billboard(CalHealValue, _GiveObjectData.Index);
       

        // Both heal types apply the amount once here; a tick heal then repeats the same amount
        // each second through UpdateHealData until MaxTime passes.
        if (CorrectSkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
        {
            LoadHealObject(CorrectSkillData.SkillMaxTime, true);
        }
        else if (CorrectSkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
        {
            HealObjectData Heal_Object_Data = new HealObjectData();
            Heal_Object_Data.HealObject = new GameObject();
            Heal_Object_Data.UIdx = _GiveObjectData.Index;
            Heal_Object_Data.HealObject = LoadHealObject(CorrectSkillData.SkillMaxTime, true);
            Heal_Object_Data.HealDataNumber = CalHealValue;
            Heal_Object_Data.MaxTime = CorrectSkillData.SkillMaxTime;
            Heal_Object_Data.StartTime = Time.time;
            Heal_Object_Data.TicStartTime = Time.time;
            _TargetObjectData.HealDataList.Add(Heal_Object_Data);
        }
    }
    /// <summary>
    /// Prepares the A13 passive's timed heal: no immediate HP change and no addHealingRate bonus,
    /// with the entry stored in pLeaderData.HealData13 for UpdateHealData to pay. An active
    /// RESERVATION_TYPE passive on the target cancels it.
    /// </summary>
    private void SetHealData13(PlayersData _TargetObjectData, int _MaxHp, PlayersData _GiveObjectData)
    {
        for (int i = 0; i < _TargetObjectData.PassiveSkillList.Count; i++)
        {
            if (_TargetObjectData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
            {
                if (_TargetObjectData.PassiveSkillList[i].IsPassiveActive)
                    return;
            }
        }
        SkillData CorrectSkillData = _GiveObjectData.PrimarySkillData;


        int FinalSkillPowerPersent =
         CorrectSkillData.SkillPowerPersent +
             ((int)(float)((_GiveObjectData.Datas.spPW + (_GiveObjectData.Datas.a2 * 0.01f)) * CorrectSkillData.SkillPowerPersent * 0.01));

        int CalHealValue = (int)(_MaxHp * FinalSkillPowerPersent / 100f);

        HealObjectData Heal_Object_Data = new HealObjectData();
        Heal_Object_Data.HealObject = null;
        Heal_Object_Data.HealObject = LoadHealObject(CorrectSkillData.SkillMaxTime, true);
        Heal_Object_Data.HealDataNumber = CalHealValue;
        Heal_Object_Data.MaxTime = CorrectSkillData.SkillMaxTime;
        Heal_Object_Data.StartTime = Time.time;
        Heal_Object_Data.TicStartTime = Time.time;

        pLeaderData.HealData13 = Heal_Object_Data;
    }
    /// <summary>
    /// Heals a flat percent of _MaxHp: 1000 at 5 percent gives 50, then addHealingRate is added.
    /// Dead targets and an active RESERVATION_TYPE passive cancel it, with no resist effect.
    /// </summary>
    public void SehHealDataA5(PlayersData _TargetObjectData, int _MaxHp, float _HpPersent)
    {

        //힐 대상자가 죽은 상태인 경우 리턴
        if ((int)_TargetObjectData.CurrentHP <= 0)
            return;

        for (int i = 0; i < _TargetObjectData.PassiveSkillList.Count; i++)
        {
            if (_TargetObjectData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
            {
                if (_TargetObjectData.PassiveSkillList[i].IsPassiveActive)
                    return;
            }
        }
        int CalHealValue = (int)(_MaxHp * _HpPersent / 100f);
        CalHealValue += (int)(CalHealValue * _TargetObjectData.Datas.addHealingRate * 0.01f);

        _TargetObjectData.CurrentHP += CalHealValue;
        if ((int)_TargetObjectData.CurrentHP > (int)_TargetObjectData.Datas.maxHp)
            _TargetObjectData.CurrentHP = _TargetObjectData.Datas.maxHp;

        // Unlike SetHealData, the heal is attributed to the target's own index.
        SetHealCount_Billboard(CalHealValue, _TargetObjectData.Index);
        CreateEffectObject("Re_Effect/hp/e_hp_1sec", EFFECT_ROOT_TYPE.GROUND_TYPE);
    }
    /// <summary>
    /// Rebuilds the visual for each queued heal, passing elapsed seconds as the time and false as
    /// first time, so entries running 5 seconds or longer get no object and shorter ones get the
    /// 1-second effect without text.
    /// </summary>
    void ReloadHealObjects()
    {
        int HealTime = 0;

        for (int i = 0; i < pLeaderData.HealDataList.Count; i++)
        {
            HealTime = (int)(Time.time - pLeaderData.HealDataList[i].StartTime);
            pLeaderData.HealDataList[i].HealObject = new GameObject();
            pLeaderData.HealDataList[i].HealObject = LoadHealObject(HealTime, false);
        }
    }
    /// <summary>
    /// Clears every queued heal, walking backward so RemoveAt does not skip the next entry. Entries
    /// whose object is already gone are dropped with no message.
    /// </summary>
    protected void ResetHealData()
    {
        for (int i = pLeaderData.HealDataList.Count - 1; i >= 0; i--)
        {
            if (pLeaderData.HealDataList[i].HealObject == null)
            {
                pLeaderData.HealDataList.RemoveAt(i);
                continue;
            }
            // Objects without EffectBuffAction are detached and destroyed; objects with it are
            // reset instead. Both send the object name to the real-time arena.
            EffectBuffAction _HealObjectData = pLeaderData.HealDataList[i].HealObject.GetComponent<EffectBuffAction>();
            if (_HealObjectData == null)
            {
                pLeaderData.HealDataList[i].HealObject.transform.parent = null;
                Send_RealTimeArenaDamageEffect(pLeaderData.HealDataList[i].HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                Destroy(pLeaderData.HealDataList[i].HealObject);
            }
            else
            {
                Send_RealTimeArenaDamageEffect(pLeaderData.HealDataList[i].HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                _HealObjectData.ReSetBuffEffectData();
            }
            pLeaderData.HealDataList.RemoveAt(i);
        }
    }
    /// <summary>
    /// Runs once per call: stops everything when RESERVATION_TYPE is active, may start the A13
    /// heal, removes expired list heals, pays due ticks, then pays or ends HealData13.
    /// </summary>
    protected void UpdateHealData()
    {
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
            {

                if (pLeaderData.PassiveSkillList[i].IsPassiveActive)
                    return;
            }
        }

        int A13Index;
        // An A13 passive with SkillChance 0 returns here, so the list heals below are not paid or
        // expired on this call either.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out A13Index))
        {
            if (pLeaderData.PassiveSkillList[A13Index] != null &&
                pLeaderData.PassiveSkillList[A13Index].SkillChance == 0)
                return;

            for (int l = 0; l < skillThirdList.Count; l++)
            {
                if (skillThirdList[l].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE)
                {
                    // While the A13 parent is acting, HealData13 is built only when none is
                    // running, so its StartTime and TicStartTime are kept until it expires.
                    if (skillThirdList[l].GetParent13().IsAct() && pLeaderData.HealData13 == null)
                        SetHealData13(pLeaderData, (int)pLeaderData.Datas.maxHp, skillThirdList[l].GetParent13().GetHealValue());
                }
            }
		}

        // Expiry runs before ticking and walks backward so removals are safe; an entry past
        // MaxTime is removed without a final tick.
        for (int i = pLeaderData.HealDataList.Count - 1; i >= 0; i--)
        {
            if (Time.time - pLeaderData.HealDataList[i].StartTime > pLeaderData.HealDataList[i].MaxTime)
            {
                if (pLeaderData.HealDataList[i].HealObject == null)
                {
                    pLeaderData.HealDataList.RemoveAt(i);
                    continue;
                }
                EffectBuffAction _HealObjectData = pLeaderData.HealDataList[i].HealObject.GetComponent<EffectBuffAction>();
                if (_HealObjectData == null)
                {
                    pLeaderData.HealDataList[i].HealObject.transform.parent = null;
                    Send_RealTimeArenaDamageEffect(pLeaderData.HealDataList[i].HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                    Destroy(pLeaderData.HealDataList[i].HealObject);
                }
                else
                {
                    Send_RealTimeArenaDamageEffect(pLeaderData.HealDataList[i].HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                    _HealObjectData.ReSetBuffEffectData();
                }
                pLeaderData.HealDataList.RemoveAt(i);
                continue;
            }
        }

        for (int i = 0; i < pLeaderData.HealDataList.Count; i++)
        {

            // Resetting TicStartTime to the current time allows at most one tick per entry per
            // call, at no less than one second apart.
            if (Time.time - pLeaderData.HealDataList[i].TicStartTime >= 1f)
            {
                pLeaderData.HealDataList[i].TicStartTime = Time.time;
                pLeaderData.CurrentHP += pLeaderData.HealDataList[i].HealDataNumber;
                if ((int)pLeaderData.CurrentHP > (int)pLeaderData.Datas.maxHp)
                    pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
                SetHealCount_Billboard(pLeaderData.HealDataList[i].HealDataNumber, pLeaderData.HealDataList[i].UIdx);
            }
        }

        if( pLeaderData.HealData13 != null)
        {
            for (int l = 0; l < skillThirdList.Count; l++)
            {
                if (skillThirdList[l].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE)
                {                
                    if (skillThirdList[l] != null)
                    {
                        if (skillThirdList[l].GetParent13() != null && skillThirdList[l].GetParent13().GetIsAct() == true && skillThirdList[l].GetParent13().bIsStop == false)
                        {
                            if (Time.time - pLeaderData.HealData13.TicStartTime >= 1f)
                            {
                                // This advances the tick clock by exactly one second instead of
                                // resetting it, so after a gap of several seconds one tick is paid
                                // per call until it catches up.
                                pLeaderData.HealData13.TicStartTime ++;
                                pLeaderData.CurrentHP += pLeaderData.HealData13.HealDataNumber;
                                if ((int)pLeaderData.CurrentHP > (int)pLeaderData.Datas.maxHp)
                                    pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
                                SetHealCount_Billboard(pLeaderData.HealData13.HealDataNumber, pLeaderData.Index);
                            }
                        }
                        // Expiry is checked whatever the parent's acting state, and clearing
                        // HealData13 lets the block above build a new one while the parent still
                        // acts.
                        if (Time.time - pLeaderData.HealData13.StartTime > pLeaderData.HealData13.MaxTime)
                        {
                            if (pLeaderData.HealData13.HealObject != null)
                            {
                                EffectBuffAction _HealObjectData = pLeaderData.HealData13.HealObject.GetComponent<EffectBuffAction>();
                                if (_HealObjectData == null)
                                {
                                    pLeaderData.HealData13.HealObject.transform.parent = null;
                                    Send_RealTimeArenaDamageEffect(pLeaderData.HealData13.HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                                    Destroy(pLeaderData.HealData13.HealObject);
                                }
                                else
                                {
                                    Send_RealTimeArenaDamageEffect(pLeaderData.HealData13.HealObject.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                                    _HealObjectData.ReSetBuffEffectData();
                                }
                            }

                            pLeaderData.HealData13 = null;
                        }

                    }
                }

            }
        }
    }
    /// <summary>
    /// Spawns a floating green number under UI_BillboardObject that is destroyed after 0.7 seconds.
    /// </summary>
    protected void SetHealCount_Billboard(float _HealCount,int _GiveObjectUidx = -1)
    {
        GameObject HealText = NGUITools.AddChild(UI_BillboardObject, DamageNumberObject);
        HealText.layer = LayerMask.NameToLayer("SubCamera_Layer");
        TweenPosition tPosition = HealText.GetComponent<TweenPosition>();
        // The start height is one of 5, 15, 25 or 35, and the target is 200 above it, so stacked
        // numbers spread vertically.
        tPosition.from.y = 5 + (UnityEngine.Random.Range(0, 4) * 10);
        tPosition.to.z = -60;
        tPosition.to.y = 200 + tPosition.from.y;
        UILabel hpLabel = HealText.GetComponent<UILabel>();
        hpLabel.text = _HealCount.ToString();

        // Every heal is sent to the real-time arena, before the PvP tally.
        Send_RealTimeArenaDamageText(_HealCount, ServerCommon.RealTimeArena.DamageType.Heal);
        // In PvP, heals are summed per giver index; the default -1, and any index of 0 or less, is
        // not tallied.
        if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE && _GiveObjectUidx > 0)
        {
            PvpReceiveInfo pvpReceiveInfo = PvpReceiveHeals.Find(row => { return row.Idx == _GiveObjectUidx; });
            if (pvpReceiveInfo != null)
            {
                pvpReceiveInfo.PlusReceiveValue(_HealCount);
            }
            else
            {
                PvpReceiveInfo newPvpReceiveInfo = new PvpReceiveInfo();
                newPvpReceiveInfo.SetInfo(_GiveObjectUidx, _HealCount);
                PvpReceiveHeals.Add(newPvpReceiveInfo);
            }
        }       
        hpLabel.color = Color.green;
        HealText.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        // Numbers spawned within 0.7 seconds of the previous one get increasing depth so later
        // ones draw on top; after a pause the depth restarts at 0.
        if (Time.time - NumberStartTime > 0.7f)
        {
            NumberTextDepth = 0;
        }
        else
        {
            NumberTextDepth++;
        }
        hpLabel.depth = NumberTextDepth;
        NumberStartTime = Time.time;
        Destroy(HealText, 0.7f);
    }
    /// <summary>
    /// Keeps at most one child named "ballon" by removing the old one before adding a new one that
    /// lasts _time seconds.
    /// </summary>
    public void SetTalkBallon(string str, float _time = 1f)
    {
        if (UI_BillboardObject.transform.FindChild("ballon") != null)
            Destroy(UI_BillboardObject.transform.FindChild("ballon").gameObject);
        GameObject damageLabel = NGUITools.AddChild(UI_BillboardObject, CharactorTalkBallon);
        damageLabel.name = "ballon";
        damageLabel.layer = LayerMask.NameToLayer("SubCamera_Layer");
        UILabel dLabel = damageLabel.GetComponent<UILabel>();
        dLabel.text = str;
        Destroy(damageLabel, _time);
    }
    /// <summary>
    /// Sets A11_TYPE_IncPowRate from missing HP and shows one of three effects by HP band. It does
    /// nothing without the A11 passive or with SkillChance 0.
    /// </summary>
    protected void Update_A11_TYPE()
    {
        int A11Index;
        if (!IsCorrectPassive(AWAKENING_SKILL_TYPE.A11_TYPE, out A11Index))
        {
            return;
        }

        if (pLeaderData.PassiveSkillList[A11Index] != null &&
            pLeaderData.PassiveSkillList[A11Index].SkillChance == 0)
            return;

        // Example: 450 of 1000 HP gives 45, which falls in the 33 to 66 band.
        int HpPercent = (int)(100 * pLeaderData.CurrentHP / pLeaderData.Datas.maxHp);
        if (HpPercent == 100)
        {
            A11_TYPE_IncPowRate = 0;
        }
        else
        {
            // With StandardHp 10 and SkillPower 2, missing 55 percent floors to 5 steps and gives
            // 10, capped at RateMax.
            A11_TYPE_IncPowRate = Mathf.Floor((100 - HpPercent) / pLeaderData.PassiveSkillList[A11Index].StandardHp) * pLeaderData.PassiveSkillList[A11Index].SkillPower;
            if (A11_TYPE_IncPowRate > pLeaderData.PassiveSkillList[A11Index].RateMax)
            {
                A11_TYPE_IncPowRate = pLeaderData.PassiveSkillList[A11Index].RateMax;
            }
        }

        // A zero rate, from full HP or a missing share below one StandardHp step, removes the
        // effect and resets the step.
        if (A11_TYPE_IncPowRate == 0)
        {
            A11_TYPE_Step = 0;
            if (A11_TYPE_Eff != null)
            {
                Send_RealTimeArenaDamageEffect(A11_TYPE_Eff.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                Destroy(A11_TYPE_Eff);
                A11_TYPE_Eff = null;
            }
        }
        else if (HpPercent >= 67)
        {
            // The effect is only rebuilt when the step changes; the burst effect plays only when
            // moving to a higher step as HP falls, not when healing back.
            if (A11_TYPE_Step != 1)
            {
                if (A11_TYPE_Step < 1)
                    CreateEffectObject("Re_Effect/passive/e_fury_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (A11_TYPE_Eff != null)
                {
                    Send_RealTimeArenaDamageEffect(A11_TYPE_Eff.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                    Destroy(A11_TYPE_Eff);
                }
                A11_TYPE_Eff = CreateEffectObject("Re_Effect/passive/e_fury_1st", EFFECT_ROOT_TYPE.GROUND_TYPE);
                A11_TYPE_Step = 1;
            }
        }
        else if (HpPercent >= 33)
        {
            if (A11_TYPE_Step != 2)
            {
                if (A11_TYPE_Step < 2)
                    CreateEffectObject("Re_Effect/passive/e_fury_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (A11_TYPE_Eff != null)
                {
                    Send_RealTimeArenaDamageEffect(A11_TYPE_Eff.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                    Destroy(A11_TYPE_Eff);
                }
                A11_TYPE_Eff = CreateEffectObject("Re_Effect/passive/e_fury_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE);
                A11_TYPE_Step = 2;
            }
        }
        else
        {
            if (A11_TYPE_Step != 3)
            {
                if (A11_TYPE_Step < 3)
                    CreateEffectObject("Re_Effect/passive/e_fury_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (A11_TYPE_Eff != null)
                {
                    Send_RealTimeArenaDamageEffect(A11_TYPE_Eff.gameObject.name, EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
                    Destroy(A11_TYPE_Eff);
                }
                A11_TYPE_Eff = CreateEffectObject("Re_Effect/passive/e_fury_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE);
                A11_TYPE_Step = 3;
            }
        }
    }

    /// <summary>
    /// Applies the passive once; later calls do nothing while bWillePassiveActive stays true.
    /// </summary>
    protected void UpdateWillePassiveSkill(AWAKENING_SKILL_TYPE _Awaken_Skill_Type)
    {
        if (!bWillePassiveActive)
        {
            SetPassiveData(pLeaderData, _Awaken_Skill_Type);
            bWillePassiveActive = true;
        }
    }
}
