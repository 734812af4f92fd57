/*
 * Request carrying the guild name, emblem, dfevtidx and bProgressDF. The introstr field starts
 * empty rather than null.
 */
using ServerCommon.Guild;

namespace ServerCommon.Guild
{
    public class CreateGuildRequestParameter : ClientProtocolGenenal
    {
        public string guildname;
        public int emblem;
        public int dfevtidx;
        public bool bProgressDF;

        //길드소개(없으면 공백)
        public string introstr = string.Empty;
    }
}
