/*
 * Result holding matching guilds, which starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class SearchGuildResultParameter
    {
        public List<GuildShortDesc> searchList = new List<GuildShortDesc>();
    }
}
