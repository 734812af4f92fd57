/*
 * Describes one treasure registration: the owner's ids and nickname, state, help flag and four
 * DateTime fields. Unset dates remain DateTime.MinValue. nickname starts empty rather than null.
 */
using ServerCommon;
using System;

namespace ServerCommon.Guild
{
    public class GuildTreasureRegDesc
    {
        public long manidx;
        public int tidx;
        public long accidx;
        public string nickname = string.Empty;
        public GuildTreasureRegState state;
        public DateTime expiredate;
        public DateTime donedate;
        public DateTime nextchatdate;
        public bool bhelp;

        public DateTime regdate;
    }
}
