
/*
 * Request that names a guild by its int guildidx.
 */
namespace ServerCommon.Guild
{
    public class GetGuildVisibleInfoRequestParameter : ClientProtocolGenenal
    {
        public int guildidx;
    }
}
