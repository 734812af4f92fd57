/// <summary>
/// Pick steps: NONE, a default step, the leader, then four support slots.
/// </summary>
public enum PickState
{
    NONE = 0,
    SelectDefault = 1,
    SelectLeader = 2,
    SelectSupport1 = 3,
    SelectSupport2 = 4,
    SelectSupport3 = 5,
    SelectSupport4 = 6,
}
