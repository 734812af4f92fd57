
/*
 * Result that echoes back the guildidx it acted on.
 */
namespace ServerCommon.Guild
{
    public class CancelJoinGuildRequestResultParameter
    {
        public int guildidx;
    }
}
