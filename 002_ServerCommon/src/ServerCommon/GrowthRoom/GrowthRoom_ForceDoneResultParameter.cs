/*
 * Result in which limit starts null and may stay so. slots, update_hero and finance are created
 * non-null, so only limit needs a null check.
 */
using System.Collections.Generic;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_ForceDoneResultParameter
    {
        //프로토콜 제한 상태
        public ProtocolDailyActiveLimitContext limit = null;

        public List<GrowthRoomSlotContext> slots = new List<GrowthRoomSlotContext>();

        //변경 한 정보
        public HeroCompanion update_hero = new HeroCompanion();

        public FinanceParameter finance = new FinanceParameter();
    }
}
