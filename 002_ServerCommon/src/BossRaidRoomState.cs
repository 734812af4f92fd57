/// <summary>
/// Boss raid room states from WAIT to GAME_END, numbered zero to four.
/// </summary>
public enum BossRaidRoomState
{
    WAIT = 0,
    START = 1,
    GAME_READY = 2,
    GAME_START = 3,
    GAME_END = 4,
}
