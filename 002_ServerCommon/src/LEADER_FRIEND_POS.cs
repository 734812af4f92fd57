/// <summary>
/// Indexes into ManagerCS.LFData: slot 0 holds the team leader's hero, slot 1 the helper friend's
/// hero.
/// </summary>
public enum LEADER_FRIEND_POS
{
    LEADER_POS = 0,
    FRIEND_POS = 1,
}
