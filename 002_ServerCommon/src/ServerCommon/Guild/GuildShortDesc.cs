/*
 * Compact guild summary used in list results, holding the name, master name and level, join type,
 * emblem, member counts and guild level. Unlike GuildDesc, it carries no intro text.
 */
namespace ServerCommon.Guild
{
    public class GuildShortDesc
    {
        public int guildidx;
        public string guildname;
        public string guildmastername;
        public int guildmasterlv;
        public GuildJoinType jointype;
        public int emblem;
        public int curmember;
        public int maxmember;
        public int guildlv;
    }
}
