using UnityEngine;

/// <summary>
/// A heal over time on a unit: HealDataNumber is healed at each tick until MaxTime has passed
/// since StartTime.
/// </summary>
public class HealObjectData
{
    public int UIdx;
    public GameObject HealObject;
    public int HealDataNumber;
    public int MaxTime;
    public float StartTime;
    public float TicStartTime;
}
