/// <summary>
/// Kinds of area effect skill: none, damage over time, or stat change.
/// </summary>
public enum AREA_EFFECT_SKILL_TYPE
{
    NONE = 0,
    DOT_DAMAGE = 1,
    STAT_VARIATION = 2,
}
