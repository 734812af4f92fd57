/*
 * Ramps a value while the target goes unhit. Update waits until StandardTime seconds have passed
 * since the last hit or Clear. It then adds SkillPower about once per second until RateMax is
 * reached and holds it there. Hited resets everything through Clear. GetSkillThird6Speed exposes
 * the current value, and IsShowEffect is true while ramping or capped.
 */
using UnityEngine;
using System.Collections.Generic;

// 피격 5초전만 이펙트 보여줌
public class SkillThird6 : BaseSkillThird
{
    /// <summary>
    /// True while steps are still being added.
    /// </summary>
    bool bHitedBefore5Sec;
    /// <summary>
    /// True once the cap is reached; it stays set until Clear.
    /// </summary>
    bool bSkillThird6Max;

    /// <summary>
    /// Time of the last hit or Clear, which the wait is measured from.
    /// </summary>
    float fHitedTime;
    /// <summary>
    /// Time of the last step, used to space steps more than one second apart.
    /// </summary>
    float fSkillThird6ActTime;
    float fIncreaseValue;

    public SkillThird6()
    {
    }

    public float GetSkillThird6Speed()
    {
        return fIncreaseValue;
    }

    protected override EffectInfo SetEffectInfo()
    {
        return new EffectInfo("Re_Effect/passive/e_tripping",
            gTarget.transform, new Vector3(0, 1.0f, 0), new Vector3(0, 180, 180), Vector3.one);
    }

    public bool IsShowEffect()
    {
        if (bHitedBefore5Sec || bSkillThird6Max)
            return true;

        return false;
    }

    protected override PlayersData GetInitTestTargetData()
    {
        targetData = new PlayersData();

        targetData.PassiveSkillData = new PassiveData();
        targetData.PassiveSkillData.PassiveType = AWAKENING_SKILL_TYPE.A6_TYPE;
        targetData.PassiveSkillData.SkillPower = 100;
        targetData.PassiveSkillData.StandardTime = 5;
        targetData.PassiveSkillData.RateMax = 1000;

        return targetData;
    }

    /// <summary>
    /// Fills PassiveSkillData with a fixed step of 2, a wait of 5 seconds and a cap of 10.
    /// </summary>
    protected override PlayersData GetInitTargetData()
    {
        targetData = new PlayersData();

        targetData.PassiveSkillData = new PassiveData();
        targetData.PassiveSkillData.PassiveType = AWAKENING_SKILL_TYPE.A6_TYPE;
        targetData.PassiveSkillData.SkillPower = 2;
        targetData.PassiveSkillData.StandardTime = 5;
        targetData.PassiveSkillData.RateMax = 10;

        return targetData;
    }

    /// <summary>
    /// Besides resetting the ramp, replaces each A6 entry's effect list with a new list holding
    /// only the current gEffect.
    /// </summary>
    public override void Clear()
    {
        bHitedBefore5Sec = false;
        bSkillThird6Max = false;

        fHitedTime = Time.time;
        fSkillThird6ActTime = Time.time;
        fIncreaseValue = 0;

        if (targetData != null)
            if (targetData.PassiveSkillList != null)
                for (int i = 0; i < targetData.PassiveSkillList.Count; i++)
                {
                    if (targetData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A6_TYPE)
                        if (gEffect != null)
                        {
                            targetData.PassiveSkillList[i].PassiveEffectObjectList = new List<GameObject>();
                            targetData.PassiveSkillList[i].PassiveEffectObjectList.Add(gEffect);
                        }
                }
    }

    public void Hited()
    {
        Clear();
    }

    public override void Update()
    {
        if (gTarget != null)
        {
            if (!bHitedBefore5Sec && !bSkillThird6Max)  // 아직 급습 조건이 되지 않았다면..
            {
                if (GetTargetData().PassiveSkillList != null)
                {
                    for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                    {
                        if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A6_TYPE)
                            if(Time.time - fHitedTime > GetTargetData().PassiveSkillList[i].StandardTime)
                            {
                                bHitedBefore5Sec = true;
                                                                
                                IncreaseStat();                                
                            }
                    }
                }
            }

            if (bHitedBefore5Sec)
            {
                if (Time.time - fSkillThird6ActTime > 1)
                {
                    // The switch to the capped state happens on the first call after the cap is
                    // reached, roughly a second after the last step.
                    if(!IncreaseStat())
                    {
                        bHitedBefore5Sec = false;
                        bSkillThird6Max = true;
                    }
                }
            }
        }
    }

    // @return : 계속 증가 시킬지 알려줌
    bool IncreaseStat()
    {
        // With no passive list it returns true without updating the step time, so Update calls it
        // again every frame.
        if (GetTargetData().PassiveSkillList != null)
        {
            for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
            {
                if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A6_TYPE)
                {
                    // Stops once RateMax is reached; the last step is capped at RateMax,
                    // e.g. 2 per step to 10 takes five steps.
                    if (fIncreaseValue >= GetTargetData().PassiveSkillList[i].RateMax)
                        return false;

                    fIncreaseValue = Mathf.Min(fIncreaseValue + GetTargetData().PassiveSkillList[i].SkillPower, GetTargetData().PassiveSkillList[i].RateMax);
                    fSkillThird6ActTime = Time.time;
                }
            }
		}

        return true;
    }
}
