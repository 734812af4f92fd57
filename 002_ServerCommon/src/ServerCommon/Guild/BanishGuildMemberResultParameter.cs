
/*
 * Result that echoes back the target_accidx it acted on.
 */
namespace ServerCommon.Guild
{
    public class BanishGuildMemberResultParameter
    {
        public long target_accidx;
    }
}
