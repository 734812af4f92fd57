
/*
 * Request carrying a guild name string to search for.
 */
namespace ServerCommon.Guild
{
    public class SearchGuildRequestParameter : ClientProtocolGenenal
    {
        public string guildName;
    }
}
