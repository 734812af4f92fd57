/// <summary>
/// Declares enums for guild raid modes and UI panels, reward grades, tower buff options and skills,
/// tower option slots, and one asset type.
/// </summary>
public enum GuildRaidType
{
    DEFAULT = 0,    // 평상시 공략
    BOSS    = 1,    // 보스가 나타났을 때 공략    
}


enum GuildRaidUIState
{
    NONE = 0,
    Information = 1,
    Ranking = 2,
}


enum RewardGrade
{
    F       = 0,
    Master  = 1,
    SSS     = 2,
    SS      = 3,
    S       = 4,
    A       = 5,
    B       = 6,
    C       = 7,
}


public enum TowerBuffOptionType
{
    None          = 0,
    DefIgnore     = 1,
    AddEffectResist = 2,
    AddEffectTimeDown = 3,
    AttackSpeedUp = 4,
    MoveSpeedUp   = 5,
    /// <summary>
    /// Max repeats the last real value, 5, instead of adding a new one.
    /// </summary>
    Max           = 5,
}

public enum TowerBuffSkillType
{
    None,
    AllAttackDefIgnore = 1,
    AllAddEffectResist = 2,
    AllAddEffectTimeDown = 3,
    AttackAndMoveSpeed = 4,
    /// <summary>
    /// Max likewise equals the last real value, 4.
    /// </summary>
    Max = 4,
}

public enum TowerOptionIdxType
{
    None,
    Option1 = 1,
    Option2 = 2,
    Max = 2,
}

public enum Asset_Type
{
    HeroThum = 0,
}
