/*
 * Request carrying a guild name string, which starts null when not set.
 */
using ServerCommon.Guild;

namespace ServerCommon.Guild
{
    public class CheckGuildNameRequestParameter : ClientProtocolGenenal
    {
        public string guildname;
    }
}
