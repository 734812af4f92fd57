
/*
 * Request that names a guild by its int guildidx.
 */
namespace ServerCommon.Guild
{
    public class JoinGuildRequestParameter : ClientProtocolGenenal
    {
        public int guildidx;
    }
}
