/*
 * Result with two GuildShortDesc lists, one for join requests and one for recommendations; both
 * start empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class GetRecommenderGuildResultParameter
    {
		public List<GuildShortDesc> joinrequestList = new List<GuildShortDesc>();
        public List<GuildShortDesc> recommList = new List<GuildShortDesc>();
    }
}
