/*
 * Pairs a guild's index and name with a GuildEventCode.
 */
namespace ServerCommon.Guild
{
    public class GuildPersonalEvent
    {
        public int guildidx;
        public string guildname;
        public GuildEventCode evtcode;
    }
}
