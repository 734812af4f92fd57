using UnityEngine;

/// <summary>
/// Base for bosses; each subclass sets its distances and NPC mode in Init.
/// </summary>
public abstract class BasicBoss : MonoBehaviour
{
    public float WarpDistance = 0.0f;   // 워프 거리값
    public float BattleIdleDistance = 0.0f; // 평타 사정거리
    public bool IsNPCMode = false;  // NPC 모드

    public Vector3 DestPosition = Vector3.zero;     // NPC 모드에서 이동 할 위치
    public Vector3 DestRotation = Vector3.zero;     // NPC 모드에서 바라볼 방향

    public float TicTimer; // 확률성 스작 없을때 체크되는 타이머

    public abstract void Init(); // 초기화.

    /// <summary>
    /// The move packet has already been sent when this runs.
    /// </summary>
    public abstract void SetMove(Vector3 _curPos, Vector3 _destPos, float _speed); // 이동 패킷 보낸 후 이동 시키기
    public abstract void SetAttack(); // 근접 공격 시작하기
    public abstract void SetSkill(); // 스킬 공격 시작하기

    public abstract void StartPage(int _pageNum);    // 스테이지 페이지 시작.
}
