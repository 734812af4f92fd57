
/*
 * Request carrying an accept flag and the applicant's reqmanidx.
 */
namespace ServerCommon.Guild
{
    public class ReplyGuildJoinAskRequestParameter : ClientProtocolGenenal
    {
        public bool bAccept;
        public long reqmanidx;
    }
}
