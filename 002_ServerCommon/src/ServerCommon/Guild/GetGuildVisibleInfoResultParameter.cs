/*
 * Result holding the guild's GuildDesc plus two member lists: short descriptions and full info.
 * Both lists start empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class GetGuildVisibleInfoResultParameter
    {
        public GuildDesc guildPrimeInfo = new GuildDesc();
        public List<GuildMemberShortDesc> memberList = new List<GuildMemberShortDesc>();

        public List<GuildMemberFullInfo> memberListEx = new List<GuildMemberFullInfo>();
    }
}
