/// <summary>
/// The kind of unit an attack or buff comes from, as CombatData and BuffObjectData keep it.
/// </summary>
public enum CREATURE_TYPE
{
    NONE = 0,
    LEADER_TYPE = 1,
    HERO_TYPE = 2,
    SUPPORTER_TYPE = 3,
    PET_TYPE = 4,
    MONSTER_TYPE = 5,
    MY = 6,
    PVP_MYTEAM = 7,
    PVP_ENEMYTEAM = 8,
    RTA_MYTEAM = 9,
    RTA_ENEMYTEAM = 10,
}
