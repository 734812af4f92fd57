/*
 * Declares plain data shapes for guild raid standings, seasons, hall of fame entries, member
 * scores, season rewards, ticket counts and floor progress. GuildRaidOverview extends
 * GuildRaidRankNode, so an overview carries every rank field plus member count, rate and
 * difficulty, and GuildRaidWorldDifficulty holds one of each beside a hall-of-fame list.
 */
namespace ServerCommon.GuildConquest
{
	public class GuildRaidRankNode
	{
		public int rankNo;
		public int idx;
		public int lv;
		public int emblemNo;
		public string name;
		public long scores;
		/// <summary>
		/// Defaults to the literal text "mastername" rather than an empty string, so an unfilled
		/// node still shows that text.
		/// </summary>
		public string mastername = "mastername";
	}
	public class GuildRaidSeasonDesc
	{
		public int seasonNo;
		public GuildRaidState state;
		public System.DateTime endDate;
		public int remainTimes;
		public int towerType;
	}
	
	public class GuildRaidOverview : GuildRaidRankNode
	{
		public int joinMembers;
		public float rate;
		public int difficulty;
	}
	
	public class GuildRaidHallOfFameDesc
	{
		public int towerType;
		public int seasonNo;
		public int guild_idx;
		public int guild_lv;
		public int guild_emblemNo;
		public string guild_name;
		public long guild_scores;
	}
	
	public class GuildRaidWorldDifficulty
	{
		public long myScores;
		public GuildRaidRankNode topGuild = new GuildRaidRankNode();
		public GuildRaidOverview myGuildInfo = new GuildRaidOverview();
		public System.Collections.Generic.List<GuildRaidHallOfFameDesc> hallOfFameList =
			new System.Collections.Generic.List<GuildRaidHallOfFameDesc>();
	}
	
	public class GuildRaidRankingDifficulty
	{
		public System.Collections.Generic.List<GuildRaidRankNode> rankList =
			new System.Collections.Generic.List<GuildRaidRankNode>();
	}
	
	public class GuildNoticeBoardPostDesc
	{
		public long manIdx;
		public System.DateTime ondate;
		public string bodys = string.Empty;
	}
	
	public class GuildRaidMemberInfo
	{ 
		public int avatarIdx;
		public int userLv;
		public string name;
		public long scores;
		public int floor;
		public string contrycode;
		public int leaderHero_cosidx;
	}
	
	public class GuildRaidSeasonRewardDesc
	{
		public int orderid;
		public long scores;
		public int rewardIdx;
	}
	
	public class GuildRaidFinance
	{
		public int curTicket;
		public int maxTicket;
	}
	
	public class GuildRaidFloorInfo
	{
		public int seasonIdx;
		public int guildIdx;
		public int floor;
		public int doorNo;
		public int clrMembers;
		/// <summary>
		/// scores is an int here, while the rank, hall of fame and member types hold scores as
		/// long.
		/// </summary>
		public int scores;
	}
	
}
