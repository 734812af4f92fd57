using System.Collections.Generic;


namespace ServerCommon.GuildConquest
{
	public class GetGuildRaidRankingsRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Index of the guild whose raid rankings are requested.
		/// </summary>
		public int guildIdx = 0;

	}

	public class GetGuildRaidRankingsResultParameter
	{
		public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
		/// <summary>
		/// Rankings keyed by an int per difficulty; starts empty rather than null.
		/// </summary>
		public Dictionary<int, GuildRaidRankingDifficulty> grRankingDiffList = new Dictionary<int, GuildRaidRankingDifficulty>();
		/// <summary>
		/// The ranking of the raid being shown, the player's guild and the player's own score, as
		/// the ranking screen lists them.
		/// </summary>
		public List<GuildRaidRankNode> rankList = new List<GuildRaidRankNode>();
		public GuildRaidOverview myGuildInfo = new GuildRaidOverview();
		public long myScores;

	}
}
