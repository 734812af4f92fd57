
/*
 * Request that names a guild by its int guildidx.
 */
namespace ServerCommon.Guild
{
    public class CancelJoinGuildRequestRequestParameter : ClientProtocolGenenal
    {
        public int guildidx;
    }
}
