/// <summary>
/// TwistTeam1 is 11: SkewedDungeonSetting casts 10 + the 1-based twist team index.
/// </summary>
public enum IconState
{
    None = 0,
    ScenarioTeam = 1,
    PowerUP = 2,
    LimitMenu = 3,
    LimitPet = 4,
    TeamBuff = 5,
    GrowthRoom_Growing = 6,
    GrowthRoom_Select = 7,
    FusionLeft = 8,
    FusionRight = 9,
    TwistTeam1 = 11,
    TwistTeam2 = 12,
    TwistTeam3 = 13,
    TwistTeam4 = 14,
    TwistTeam5 = 15,
    BossRaidLeader = 16,
    BossRaidTeam1 = 17,
    BossRaidTeam2 = 18,
    BossRaidTeam3 = 19,
    BossRaidSupporters = 20,
}
