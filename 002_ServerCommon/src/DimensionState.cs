/// <summary>
/// Dimension kinds; None is 0, so an unset field reads None.
/// </summary>
public enum DimensionState
{
    None = 0,
    ARMES_DIMENSION = 1,
    CONTINENT_DIMENSION = 2,
}
