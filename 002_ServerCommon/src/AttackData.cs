using UnityEngine;

/// <summary>
/// One hit of an attack effect, set on the effect prefab: when it hits (start, end and tick
/// times), how the target reacts and how far it is pushed.
/// </summary>
[System.Serializable]
public class AttackData
{
    public float Attack_StartTime;
    public float Attack_EndTime;
    public float Attack_HitTicTime;
    public HIT_ACTION_TYPE Attack_HitAction;
    public HIT_DIRECTION_TYPE Attack_HitDirection;
    public float Attack_HitDistance;
    public float Attack_HitDistanceTime;
    public EaseType Attack_EaseCurve;
    public GameObject[] Attack_BombObject;
}
