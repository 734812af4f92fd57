/*
 * Describes one join applicant with its ids, nickname, last play time and leader hero. mgrade
 * defaults to None, while userLv and leaderHeroIdx default to 1.
 */
using System;

namespace ServerCommon.Guild
{
	public class GuildJoinAskDesc
	{
		public long manidx;
		public long accidx;
		public string nickname;
		public DateTime recentPlayTime;

		public int leaderHero_cosidx;
		public int userLv = 1;
		public GuildMemberGrade mgrade = GuildMemberGrade.None;
		public int leaderHeroIdx = 1;
    }
}
