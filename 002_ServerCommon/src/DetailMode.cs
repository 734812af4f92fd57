/// <summary>
/// Detail screen modes: plain view, change, set leader or set supporter.
/// </summary>
public enum DetailMode
{
    Default = 0,
    Change = 1,
    SetLeader = 2,
    SetSupporter = 3,
}
