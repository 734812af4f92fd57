/// <summary>
/// The kind of attack a CombatData carries, kept in its AttackKind field.
/// </summary>
public enum ATTACK_KIND
{
    NONE = 0,
    NORMAL = 1,
    ATTACK_NORMAL = 2,
    PRIMARY1 = 3,
    PRIMARY2 = 4,
    SKILL_ATTACK = 5,
}
