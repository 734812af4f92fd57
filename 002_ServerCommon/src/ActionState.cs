/// <summary>
/// ATTACK_1 is 11 and SKILL_01 is 15: MonsterAction casts 11 + attack number and 15 + skill number.
/// </summary>
public enum ActionState
{
    IDLE = 0,
    BATTLE_IDLE = 1,
    WALK = 2,
    SPAWN = 3,
    HIT = 4,
    DOWN_S = 5,
    DOWN_L = 6,
    DOWN_E = 7,
    STUN = 8,
    DIE = 9,
    JUMP = 10,
    /// <summary>
    /// ATTACK_1 to ATTACK_4 must stay contiguous at 11 to 14, because an attack's state is found by
    /// adding to 11; inserting or renumbering a value here shifts every attack.
    /// </summary>
    ATTACK_1 = 11,
    ATTACK_2 = 12,
    ATTACK_3 = 13,
    ATTACK_4 = 14,
    /// <summary>
    /// SKILL_01 to SKILL_04 likewise stay contiguous at 15 to 18 for the same offset cast.
    /// </summary>
    SKILL_01 = 15,
    SKILL_02 = 16,
    SKILL_03 = 17,
    SKILL_04 = 18,
    BOSS_RAID_FLYIDLE = 19,
    BOSS_RAID_SKILL_CASTING = 20,
    BOSS_RAID_SKILL_CASTING_LOOP = 21,
    BOSS_RAID_SKILL_ACTIVATING = 22,
    BOSS_RAID_SKILL_MOVING_ACTIVATING = 23,
    BOSS_RAID_MOVE_TO_SKY = 24,
    BOSS_RAID_MOVE_TO_LANDING = 25,
    BOSS_RAID_BURROW = 26,
    BOSS_RAID_UNBURROW = 27,
}
