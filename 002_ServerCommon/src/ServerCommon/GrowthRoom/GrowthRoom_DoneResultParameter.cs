/*
 * Result holding the slot list and the updated hero; both start non-null, so neither needs a null
 * check.
 */
using System.Collections.Generic;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_DoneResultParameter
    {
        public List<GrowthRoomSlotContext> slots = new List<GrowthRoomSlotContext>();

        //변경 한 정보
        public HeroCompanion update_hero = new HeroCompanion();
    }
}
