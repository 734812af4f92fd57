/*
 * Result holding the recommended guilds, which starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class RefreshRecommenderGuildResultParameter
    {
        public List<GuildShortDesc> recommList = new List<GuildShortDesc>();
    }
}
