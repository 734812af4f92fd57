/*
 * Runs a chance-based passive for the target. Hited is called on each hit: while the skill is
 * active it spawns a one-off effect facing the hit direction, and otherwise it rolls SkillChance
 * for every A10 passive entry and starts a timed keep effect on the first success. Update advances
 * fStartTime while active and rebuilds a lost keep effect with the time that is left. It cancels
 * and hides the keep effect once SkillTime has passed. Death and Clear end or reset that state.
 */
using UnityEngine;

public class SkillThird10 : BaseSkillThird
{
    /// <summary>
    /// Prefab cache: loaded from Resources on the first GetMomentEffect call and reused for every
    /// later instance.
    /// </summary>
    Object effectObj = null;
    GameObject gKeepEffect;

    EffectInfo effectInfo10;

    public SkillThird10()
    {
    }

    public void SetCancle()
    {
        dbo = false;
    }

    protected override EffectInfo SetEffectInfo()
    {
        return new EffectInfo("Re_Effect/passive/e_protection_vow_s",
            gTarget.transform, new Vector3(0, 1.0f, 0), Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// Makes a new instance on every call, parented to the target one unit up and pointed along the
    /// given direction; Hited does not keep the returned object.
    /// </summary>
    GameObject GetMomentEffect(Vector3 forward)
    {
        if (effectObj == null)
        {
            effectObj = Resources.Load("Re_Effect/passive/e_protection_vow");
        }

        GameObject gObj = Object.Instantiate(effectObj) as GameObject;
        Transform gTr = gObj.transform;
        gTr.parent = gTarget.transform;
        gTr.localPosition = new Vector3(0, 1.0f, 0);
        gTr.localScale = Vector3.one;
        gTr.forward = forward;

        return gObj;
    }

    public override void BeforeInPortal()
    {
    }

    public override void Update()
    {
        if (dbo)
        {
            fStartTime += Time.deltaTime;

            // A null reference here, for example after Clear, recreates the keep effect with only
            // the remaining lifetime: SkillTime 5 and fStartTime 2 gives a destroy time of 3.
            if (gKeepEffect == null)
            {
                for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
                {
                    if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A10_TYPE)
                    {
                        gKeepEffect = GetEffectTimeActive(true, GetTargetData().PassiveSkillList[i].SkillTime);
                        gKeepEffect.GetComponent<EffectDestroy2>().SetDestroyTime(GetTargetData().PassiveSkillList[i].SkillTime - fStartTime);
                    }
                }
            }

            // Expiry only clears the active flag and deactivates the keep effect; the object
            // itself is not destroyed here.
            for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
            {
                if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A10_TYPE)
                    if (fStartTime > GetTargetData().PassiveSkillList[i].SkillTime)
                    {
                        SetCancle();

                        if (gKeepEffect != null)
                            if(gKeepEffect.activeSelf)
                            {
                                gKeepEffect.SetActive(false);
                            }
                    }
            }
        }
    }

    public override void Death()
    {
        SetCancle();

        // Strips the EffectDestroy2 component from the effect that GetEffectActive(false) returns.
        EffectDestroy2 EDesBase = GetEffectActive(false).GetComponent<EffectDestroy2>();
        if (EDesBase != null)
        {
            Object.DestroyImmediate(EDesBase);
        }
    }

    /// <summary>
    /// Returns true when the skill is already active or becomes active on this hit, and false when
    /// no A10 entry passes its chance roll.
    /// </summary>
    public bool Hited(Vector3 effectForward)
    {
        if (dbo)
        {
            GetMomentEffect(effectForward);
            return true;
        }

        // Each A10 entry gets its own roll, and the first success starts the timer from zero and
        // returns.
        for (int i = 0; i < GetTargetData().PassiveSkillList.Count; i++)
        {
            if (GetTargetData().PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A10_TYPE)
                if (IsChance(GetTargetData().PassiveSkillList[i].SkillChance))
                {
                    dbo = true;
                    fStartTime = 0;

                    gKeepEffect = GetEffectTimeActive(true, GetTargetData().PassiveSkillList[i].SkillTime);

                    return true;
                }
        }   

        return false;
    }

    public override void Clear()
    {
        base.Clear();

        // Dropping the reference makes the next active Update build a fresh keep effect.
        gKeepEffect = null;
    }
}
