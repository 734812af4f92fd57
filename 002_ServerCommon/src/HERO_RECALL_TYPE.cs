/// <summary>
/// RECALL_END_TYPE follows HERO_MAX: BattleManager tests RecallType > HERO_MAX.
/// </summary>
public enum HERO_RECALL_TYPE
{
    HERO_TYPE = 0,
    FRIEND_TYPE = 1,
    HERO_MAX = 2,
    RECALL_END_TYPE = 3,
}
