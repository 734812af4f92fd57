/*
 * Arms one spawned trap object. SetTrapAction builds a melee CombatData from the given attack
 * power and finds the TrapCollision on the object or a child. A coroutine then waits the given
 * delay before activating that collision, while the whole object is scheduled for destruction at
 * delay plus play time.
 */
using ServerCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapAction : MonoBehaviour
{
    public AttackData TrapAttackData;

    private CombatData pCombatData;
    private TrapCollision pTrapCollision;

    private float CollisionPlayTime;
    private float TrapPlayTime;
    public void SetTrapAction(int _atkPW, float _WaitTime, float _PlayTime, float _CollisionPlayTime)
    {
        base.gameObject.tag = "BOSS_TRAP";
        this.pCombatData = new CombatData();
        this.pCombatData.PrimarySkillData = new SkillData();
        this.pCombatData.SecondSkillData = new BuffData();
        this.pCombatData.AwakenPetSkillDataList = new List<AwakenPetSkillData>();
        this.pCombatData.atkPW = _atkPW;
        this.pCombatData.atkType = HeroAttackType.melee;
        this.TrapPlayTime = _PlayTime;
        this.CollisionPlayTime = _CollisionPlayTime;

        // The object itself is checked first, then its children; one of them must carry
        // TrapCollision, because the coroutine calls into it after the wait.
        this.pTrapCollision = base.transform.GetComponent<TrapCollision>();
        if (null == this.pTrapCollision)
        {
            this.pTrapCollision = base.transform.GetComponentInChildren<TrapCollision>();
        }
        base.StartCoroutine(CorutineTrapCollision(_WaitTime));
        // Destruction at _WaitTime + _PlayTime bounds everything. With the ice values 1, 2 and 4.7
        // the object lives 3 seconds, so only about 2 seconds of the 4.7-second collision window
        // ever run.
        UnityEngine.Object.Destroy(base.gameObject, _WaitTime + _PlayTime);
    }
    private IEnumerator CorutineTrapCollision(float _WaitTime)
    {
        yield return new WaitForSeconds(_WaitTime);
        this.pTrapCollision.SetTrapCollision(TrapAttackData, base.transform, this.pCombatData, this.CollisionPlayTime);
    }   
}
