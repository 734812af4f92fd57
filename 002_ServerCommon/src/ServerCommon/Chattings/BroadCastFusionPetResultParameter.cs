/*
 * Holds an empty result for the pet fusion broadcast and the notification that goes out. The
 * notification adds the account, sender name, arena grades, channel and country, and its strings
 * start empty.
 */
using System;

namespace ServerCommon.Chattings
{
    public class BroadCastFusionPetResultParameter
    {
    }

    public class FusionPetNotificationParameter
    {
        public Int64 accidx;
        public string who = string.Empty;
        public int petidx;
        public int PassiveSkillID1;
        public int PassiveSkillID2;
        public int prevArenaGrade;
        public int prevArenaGrade_ex;
        public int channelidx;
        public string countrycode = string.Empty;
    }
}
