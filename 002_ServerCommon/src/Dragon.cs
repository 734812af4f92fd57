/*
 * Concrete boss that, on Init, sets warp distance to 1.0, basic-attack range to 0.5 and NPC mode
 * off; its other overrides have empty bodies.
 */
using UnityEngine;

public class Dragon : BasicBoss
{
    public override void Init()
    {
        WarpDistance = 1.0f;   // 워프 거리값
        BattleIdleDistance = 0.5f; // 평타 사정거리
        IsNPCMode = false;  // NPC 모드
    }

    public override void StartPage(int _pageNum)
    {
    }

    public override void SetMove(Vector3 _curPos, Vector3 _destPos, float _speedScalar)
    {
    }

    public override void SetAttack()
    {        
    }

    public override void SetSkill()
    {
    }
}
