/// <summary>
/// NOMAL_MONSTER_TYPE + the table's mtype (ServerCommon.MonsterType: Normal 0, Rare 1, Unique 2, Boss 3).
/// </summary>
public enum MONSTER_TYPE
{
    NOMAL_MONSTER_TYPE = 0,
    NORMAL_MONSTER_TYPE = 0,
    UNIQUE_MONSTER_TYPE = 2,
    BOSS_MONSTER_TYPE = 3,
    DEVIL_MONSTER_TYPE = 4,
    MO_BOSS_MONSTER_TYPE = 5,
    MO_OBJECT_TYPE = 6,
    BATTLE_MONSTER_TYPE = 7,
    CAGE = 8,
    TORTUOSITIES_TYPE = 9,
}
