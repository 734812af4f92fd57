/*
 * Base member description shared by GuildMemberFullInfo and GuildMemberPointInfo. mgrade defaults
 * to Member, and userLv and leaderHeroIdx default to 1.
 */
namespace ServerCommon.Guild
{
	public class GuildMemberShortDesc
	{
		public long accidx;
		public string nickname;
		public string contrycode;
		public int leaderHero_cosidx;
		public int userLv = 1;
		public GuildMemberGrade mgrade = GuildMemberGrade.Member;
		public int leaderHeroIdx = 1;
    }
}
