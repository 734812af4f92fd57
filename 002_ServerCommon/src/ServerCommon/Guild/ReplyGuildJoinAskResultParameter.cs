
/*
 * Result that echoes the accept flag and reqmanidx and adds member info that starts non-null.
 */
namespace ServerCommon.Guild
{
    public class ReplyGuildJoinAskResultParameter
    {
		public bool bAccept;
		public long reqmanidx;

		public GuildMemberFullInfo memberinfo = new GuildMemberFullInfo();
    }
}
