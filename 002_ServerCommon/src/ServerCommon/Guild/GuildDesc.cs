/*
 * Describes a guild's identity, level, member counts, join type and master. introstr defaults to a
 * single space rather than empty; the other strings start null.
 */
using ServerCommon;

namespace ServerCommon.Guild
{
    public class GuildDesc
    {
        public int guildIdx;
        public string name;
        public int curlv;
        public int curmember;
        public int maxMembers;
        public int emblem;
        public GuildJoinType jointype;
        public long gm_accidx;
        public string gm_nickname;
        public int guildmasterlv;
        public string introstr = " ";
    }
}
