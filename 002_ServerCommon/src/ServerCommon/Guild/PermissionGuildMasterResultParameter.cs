
/*
 * Result with the target's id plus full info for both the target and the caller; both start
 * non-null.
 */
namespace ServerCommon.Guild
{
    public class PermissionGuildMasterResultParameter
    {
        public long target_accidx;
        public GuildMemberFullInfo targetinfo = new GuildMemberFullInfo();
        public GuildMemberFullInfo myinfo = new GuildMemberFullInfo();
    }
}
