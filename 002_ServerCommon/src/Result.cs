/// <summary>
/// Result of a room-server request as BossRaidParty reads MOConnection.MoConnectionResultValue:
/// NONE (0) is no error.
/// </summary>
public enum Result
{
    NONE = 0,
}
