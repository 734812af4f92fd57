/// <summary>
/// Stats an awakening option can raise, numbered one to ten; NONE is zero.
/// </summary>
public enum AWAKENING_STAT_OPTION
{
    NONE = 0,
    MAX_HP = 1,
    CURRENT_HP = 2,
    ATK_POWER = 3,
    DEF_POWER = 4,
    ATK_SPEED = 5,
    MOVE_SPEED = 6,
    CRI_DAMAGE = 7,
    SKILL_COOLDOWN = 8,
    SUPPORT_LIFETIME = 9,
    SP_POWER = 10,
}
