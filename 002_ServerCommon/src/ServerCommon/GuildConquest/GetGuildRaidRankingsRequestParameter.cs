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

	}
}
