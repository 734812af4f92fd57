/// <summary>
/// Enum with one member, LOWSTEPTOWER, valued 0.
/// </summary>
public enum TOWERSTEPKEY
{
    LOWSTEPTOWER = 0,
}
