/*
 * Broadcast data for a boss raid shop hero pick; who and countrycode start empty rather than null.
 */
using System;

namespace ServerCommon.Chattings
{
    public class BroadCastBossRaidShopPickHeroNotificationParameter
    {
        public Int64 accidx;
        public string who = string.Empty;
        public int heroidx;
        public int prevArenaGrade;
        public int prevArenaGrade_ex;
        public int channelidx;
        public string countrycode = string.Empty;
    }
}
