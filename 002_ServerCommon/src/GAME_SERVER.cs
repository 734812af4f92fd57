/// <summary>
/// Server choice; LOCAL is the only value and also the default.
/// </summary>
public enum GAME_SERVER
{
    LOCAL = 0,
}
