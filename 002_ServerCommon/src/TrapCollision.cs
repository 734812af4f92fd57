/*
 * Damage zone that, once SetTrapCollision activates it, hits LEADER-tagged colliders entering or
 * staying in its trigger by calling LeaderAction.setHit with the trap's attack data, transform and
 * combat data. Update counts down the active window and clears the hit latch about once per
 * second, so the zone deals at most one hit per second in total.
 */
using System;
using UnityEngine;

public class TrapCollision : MonoBehaviour
{
    private bool IsActive;
    private bool IsAttacked;

    private AttackData TrapAttackData;
    private CombatData TrapCombatData;    

    private Transform TrapTransform;

    private float TrapPlayTime;
    private float TrapStartTime;
    private float TicStartTime;
    private void Awake()
    {
        this.IsActive = false;
        this.IsAttacked = false;

        this.TrapStartTime = 0f;    
        this.TicStartTime = 0f;
    }
    private void Update()
    {   
        if (!this.IsActive)
            return;

        this.TrapStartTime += Time.deltaTime;        
        // The zone switches off on the first frame its accumulated time exceeds TrapPlayTime; with
        // a play time of 2 that is the first frame past 2 seconds.
        if (this.TrapStartTime > this.TrapPlayTime)
        {
            this.IsActive = false;
            this.TrapStartTime = 0f;
        }

        this.TicStartTime += Time.deltaTime;
        // The latch belongs to the zone, not to each target, so two leaders standing in it
        // together still take only one hit per tick.
        if (this.TicStartTime > 1f)
        {
            this.TicStartTime = 0f;
            this.IsAttacked = false;
        }
    }
    private void OnTriggerEnter(Collider trigger)
    {
        this.SetTrigger(trigger);
    }
    private void OnTriggerStay(Collider trigger)
    {
        this.SetTrigger(trigger);
    }
    private void SetTrigger(Collider _trigger)
    {
        if (!this.IsActive)
            return;

        if (this.IsAttacked)
            return;
               
        if (_trigger.gameObject.tag.Equals("LEADER"))
        {
            // Colliders tagged LEADER must carry LeaderAction, because setHit is called on the
            // result directly.
            LeaderAction LAction = _trigger.gameObject.GetComponent<LeaderAction>();
            LAction.setHit(this.TrapAttackData, this.TrapTransform, this.TrapCombatData);
            this.IsAttacked = true;
        }
    }

    public void SetTrapCollision(AttackData _AD, Transform _TR, CombatData _CD, float _playtime)
    {
        this.TrapAttackData = new AttackData();
        this.TrapCombatData = new CombatData();

        this.TrapAttackData = _AD;
        this.TrapTransform = _TR;
        this.TrapCombatData = _CD;
        this.TrapPlayTime = _playtime;

        this.IsActive = true;
    }
}
