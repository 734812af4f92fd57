/// <summary>
/// One timed effect in AnimationData.EffectSetting; isEffect is the unit's flag for it.
/// </summary>
[System.Serializable]
public class AnimationEffectData
{
    public bool isEffect;
    public float Effect_StartTime;
    public EffectData Effect_Data;
}
