/*
 * Lists unified log kinds with explicit codes, NONE at 1000 and each later one higher.
 */
namespace ServerCommon.Statics
{
    public enum UnifiedLogType
    {
        NONE = 1000,
        SINGLOG = 1001,
        RAID_PLAY = 1002,
        GUILD_TRASUREHUNTER = 1003,
    }
}
