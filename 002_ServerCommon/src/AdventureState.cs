/// <summary>
/// Adventure state enum with one value, SELECTFRIEND, at zero.
/// </summary>
public enum AdventureState
{
    SELECTFRIEND = 0,
}
