/// <summary>
/// One timed move in AnimationData.MoveSetting: its span, its length and its ease curve.
/// </summary>
[System.Serializable]
public class AnimationMoveData
{
    public bool IsMoveStart;
    public float Move_StartTime;
    public float Move_EndTime;
    public float Move_Length;
    public EaseType Move_EaseCurve;
}
