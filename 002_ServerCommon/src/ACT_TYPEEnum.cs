/// <summary>
/// Action type enum with one value, ATTACK1, at zero.
/// </summary>
public enum ACT_TYPEEnum
{
    ATTACK1 = 0,
}
