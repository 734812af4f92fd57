/// <summary>
/// Player count of an MO game: NONE (0), ONE_PLAYER (1) or MULIT_PLAYER (2).
/// </summary>
public enum MO_GamePlayerCount
{
    NONE = 0,
    ONE_PLAYER = 1,
    MULIT_PLAYER = 2,
}
