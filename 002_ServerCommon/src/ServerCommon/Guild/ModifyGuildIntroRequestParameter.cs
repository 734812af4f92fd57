
/*
 * Request carrying the new intro text, which starts empty rather than null.
 */
namespace ServerCommon.Guild
{
    public class ModifyGuildIntroRequestParameter : ClientProtocolGenenal
    {
        public string edittext = string.Empty;
    }
}
