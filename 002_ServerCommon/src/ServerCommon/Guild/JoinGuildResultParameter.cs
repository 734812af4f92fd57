/*
 * Result reporting whether the join was accepted now or rejected, with a reason code, expiry date
 * and rejoin term. It also carries the guild's GuildDesc and a list of successful missions; both
 * start non-null.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class JoinGuildResultParameter
    {
        public bool bNowAccepted;
        public bool bRejected;
        public int reason;
        public DateTime expiredate;
        public int guildRejoinTerm;

        public GuildDesc guildPrimeInfo = new GuildDesc();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
}
