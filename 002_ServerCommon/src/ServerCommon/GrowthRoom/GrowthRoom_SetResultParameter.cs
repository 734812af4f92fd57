/*
 * Result carrying the ticket count, remaining seconds, limit state, slots and finance. limit
 * starts null; the slot list and finance start non-null, so readers must check only limit.
 */
using System.Collections.Generic;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_SetResultParameter
    {
        //소지한 티켓
        public int ticketcnt = 0;

        //남은 충전시간
        public int remaintimesec;

        //프로토콜 제한 상태
        public ProtocolDailyActiveLimitContext limit = null;

        public List<GrowthRoomSlotContext> slots = new List<GrowthRoomSlotContext>();

        public FinanceParameter finance = new FinanceParameter();
    }
}
