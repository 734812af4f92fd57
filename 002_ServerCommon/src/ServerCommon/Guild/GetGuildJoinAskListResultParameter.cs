/*
 * Result holding join asks as GuildJoinAskDesc entries, starting empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class GetGuildJoinAskListResultParameter
    {
        public List<GuildJoinAskDesc> askList = new List<GuildJoinAskDesc>();
    }
}
