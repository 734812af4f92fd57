/*
 * Result holding the slot list, which starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_CancelResultParameter
    {
        public List<GrowthRoomSlotContext> slots = new List<GrowthRoomSlotContext>();
    }
}
