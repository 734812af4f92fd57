/// <summary>
/// Blood action kinds: none, leader, monster, PvP and RTA, numbered zero to four.
/// </summary>
public enum BLOOD_ACTION_TYPE
{
    NONE = 0,
    LEADER = 1,
    MONSTER = 2,
    PVP = 3,
    RTA = 4,
}
