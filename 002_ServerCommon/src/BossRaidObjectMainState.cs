/// <summary>
/// Main state of a boss raid object, with only ALIVE, at zero.
/// </summary>
public enum BossRaidObjectMainState
{
    ALIVE = 0,
}
