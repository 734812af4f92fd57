/*
 * Result carrying the ticket count, remaining charge seconds, all slots and finance. The list and
 * finance start non-null, and the counts start at 0.
 */
using System.Collections.Generic;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_EnterResultParameter
    {
        //소지한 티켓
        public int ticketcnt = 0;

        //남은 충전시간
        public int remaintimesec;

        public List<GrowthRoomSlotContext> slots = new List<GrowthRoomSlotContext>();

        public FinanceParameter finance = new FinanceParameter();
    }
}
