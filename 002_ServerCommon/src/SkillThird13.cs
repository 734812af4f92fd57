/*
 * Runs a low-HP heal passive. IsAct fires once when the target's HP ratio drops below an A13
 * entry's StandardHp percent, then shows a timed effect and sets bIsAct until Death or Clear.
 * GetHealValue supplies a cached tick-heal descriptor built from the A13 entry. Stop and ReStart
 * freeze and resume the HealData13 timers held on the target data, and BeforeInPortal pauses
 * through Stop. Clear also drops the cached descriptor so that it is rebuilt on next use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillThird13 : BaseSkillThird
{
    /// <summary>
    /// Set by Stop and cleared by ReStart; while set, repeated Stop calls keep the remaining times
    /// captured by the first one.
    /// </summary>
    public bool bIsStop;
    /// <summary>
    /// Heal descriptor cache; null until GetHealValue or one of the init methods fills it.
    /// </summary>
    PlayersData forHealValue;
    bool bIsAct;
    /// <summary>
    /// Heal time left at the moment of Stop, which ReStart uses to shift StartTime.
    /// </summary>
    float fRemainTime;
    /// <summary>
    /// Time elapsed in the current tick at the moment of Stop.
    /// </summary>
    float fRemainTickTime;

    public SkillThird13()
    {
    }

    protected override EffectInfo SetEffectInfo()
    {
        return new EffectInfo("Re_Effect/passive/e_survival",
            gTarget.transform, new Vector3(0, 1.0f, 0), new Vector3(0, 180, 180), Vector3.one);
    }

    /// <summary>
    /// Built only once; later calls return the cache even if the passive list changes. The per-tick
    /// power is SkillPower divided by SkillTime, cast to int, so 30 over 6 gives 5. With several
    /// A13 entries the last one wins, and with none the descriptor keeps its default power.
    /// </summary>
    public PlayersData GetHealValue()
    {
        if (forHealValue == null)
        {
            forHealValue = new PlayersData();
            forHealValue.Datas = new CombatUnitAbilities_InGame();
            forHealValue.Datas.spPW = 0;
            forHealValue.PrimarySkillData = new SkillData();

            if (GetTargetData().PassiveSkillList != null)
                for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                {
                    if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A13_TYPE)
                    {
                        float fHealValue = GetTargetData().PassiveSkillList[i].SkillPower / GetTargetData().PassiveSkillList[i].SkillTime; 
                        forHealValue.PrimarySkillData.SkillPowerPersent = (int)fHealValue;
                        forHealValue.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
                        forHealValue.PrimarySkillData.SkillMaxTime = GetTargetData().PassiveSkillList[i].SkillTime;
                    }
                }
        }

        return forHealValue;
    }

    /// <summary>
    /// Returns true only on the call that first finds HP below the threshold; after that bIsAct
    /// makes it return false until Death or Clear reset it.
    /// </summary>
    public bool IsAct()
    {        
        if (IsBelowCertainHPPercent())
            if (!bIsAct)
            {
                if (GetTargetData().PassiveSkillList != null)
                    for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                    {
                        if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A13_TYPE)
                        {
                            GameObject gEffect = GetEffectTimeActive(true, GetTargetData().PassiveSkillList[i].SkillTime);
                        }
                    }

                fStartTime = 0;
                bIsAct = true;
                
                return true;
            }

        return false;
    }

    /// <summary>
    /// Both HP values are truncated to int before dividing: CurrentHP 250 and maxHp 1000 give 0.25,
    /// which is below StandardHp 30 (0.30), so it returns true. A maxHp of 0 gives an infinite or
    /// NaN ratio, so the test is false.
    /// </summary>
    bool IsBelowCertainHPPercent()
    {
        if (GetTargetData() != null)
            if (GetTargetData().Datas != null)
                if (GetTargetData().PassiveSkillList != null)
                    for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                    {
                        if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A13_TYPE)
                            if ((int)GetTargetData().CurrentHP / (float)(int)GetTargetData().Datas.maxHp < GetTargetData().PassiveSkillList[i].StandardHp / 100f)
                            {
                                return true;
                            }
                    }

        return false;
    }

    /// <summary>
    /// Forces the first passive entry to A13 and pre-fills a fixed heal of 30 power over 30, which
    /// GetHealValue then returns without rebuilding.
    /// </summary>
    protected override PlayersData GetInitTestTargetData()
    {
        if (GetTargetData().PassiveSkillList == null)
            GetTargetData().PassiveSkillList = new List<PassiveData> { new PassiveData() };

        targetData.PassiveSkillList[0].PassiveType = AWAKENING_SKILL_TYPE.A13_TYPE;

        forHealValue = new PlayersData();
        forHealValue.Datas = new CombatUnitAbilities_InGame();
        forHealValue.Datas.spPW = 0;
        forHealValue.PrimarySkillData = new SkillData();
        forHealValue.PrimarySkillData.SkillPowerPersent = 30;
        forHealValue.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
        forHealValue.PrimarySkillData.SkillMaxTime = 30;

        return targetData;
    }

    public bool GetIsAct()
    {
        return bIsAct;
    }

    /// <summary>
    /// Pre-fills a fixed heal of 5 power over 6. Because the cache is now non-null, GetHealValue
    /// will not derive the values from the passive entry.
    /// </summary>
    protected override PlayersData GetInitTargetData()
    {
        if (targetData.PassiveSkillList != null)
            targetData.PassiveSkillList[0].PassiveType = AWAKENING_SKILL_TYPE.A13_TYPE;

        forHealValue = new PlayersData();
        forHealValue.Datas = new CombatUnitAbilities_InGame();
        forHealValue.Datas.spPW = 0;
        forHealValue.PrimarySkillData = new SkillData();
        forHealValue.PrimarySkillData.SkillPowerPersent = 5;
        forHealValue.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
        forHealValue.PrimarySkillData.SkillMaxTime = 6;

        return targetData;
    }

    /// <summary>
    /// Hides the heal object when present and removes EffectDestroy2 from the active effect,
    /// without touching the HealData13 timers.
    /// </summary>
    public override void Death()
    {
        bIsAct = false;

        if (targetData != null)
            if (targetData.HealData13 != null)
                if (targetData.HealData13.HealObject != null)
                    targetData.HealData13.HealObject.SetActive(false);

        EffectDestroy2 EDesBase = GetEffectActive(false).GetComponent<EffectDestroy2>();
        if (EDesBase != null)
        {
            Object.DestroyImmediate(EDesBase);
        }
    }

    public override void Clear()
    {
        base.Clear();

        bIsAct = false;
        forHealValue = null;
    }

    /// <summary>
    /// Remaining heal time is MaxTime minus elapsed time: MaxTime 6, StartTime 10 and Time.time 12
    /// leave 4.
    /// </summary>
    public override void Stop()
    {
        if (targetData.HealData13 != null)
        {
            if (!bIsStop)
            {
                fRemainTime = targetData.HealData13.MaxTime - (Time.time - targetData.HealData13.StartTime);
                fRemainTickTime = Time.time - targetData.HealData13.TicStartTime;
            }

            bIsStop = true;

            if (GetTargetData().PassiveSkillList != null)
                for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                {
                    if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A13_TYPE)
                    {
                        GameObject gEffect = GetEffectTimeActive(false, 0);
                    }
                }

            if (targetData.HealData13.HealObject != null)
                targetData.HealData13.HealObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves StartTime back so that MaxTime minus elapsed time equals the saved remainder again. At
    /// Time.time 20 with MaxTime 6 and 4 left, StartTime becomes 18. The effect's destroy timer is
    /// also reset to that remainder.
    /// </summary>
    public override void ReStart()
    {
        if (targetData.HealData13 != null)
        {
            bIsStop = false;

            targetData.HealData13.TicStartTime = Time.time - fRemainTickTime;
            targetData.HealData13.StartTime = (Time.time - targetData.HealData13.MaxTime) + fRemainTime;

            if (GetTargetData().PassiveSkillList != null)
                for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                {
                    if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A13_TYPE)
                    {
                        gEffect = GetEffectTimeActive(true, GetTargetData().PassiveSkillList[i].SkillTime);
                        gEffect.GetComponent<EffectDestroy2>().Reset(fRemainTime);
                    }
                }
        }
    }

    public override void BeforeInPortal()
    {
        // Entering a portal pauses the heal through the same path as Stop.
        Stop();
    }
}
