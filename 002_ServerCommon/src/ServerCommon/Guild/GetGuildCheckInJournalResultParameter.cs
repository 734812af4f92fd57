/*
 * Result with the check-in count, reward table index, today's check-in flag and a list of taken
 * entries that starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class GetGuildCheckInJournalResultParameter
    {
        public int checkincnt;
        public int rewardtableidx;
        public bool bCheckinToday;
        public List<Numeric32> mytakedlist = new List<Numeric32>();
    }
}
