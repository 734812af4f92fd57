/// <summary>
/// Hit reactions: a plain hit (0) or a down reaction (1).
/// </summary>
public enum HIT_ACTION_TYPE
{
    HIT_TYPE = 0,
    DOWN_S_TYPE = 1,
}
