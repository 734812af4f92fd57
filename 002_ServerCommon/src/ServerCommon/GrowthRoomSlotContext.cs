using ServerCommon.Enums;
using System;

namespace ServerCommon
{
    /// <summary>
    /// data starts null unless set; remainTimeSec is sent alongside enddate.
    /// </summary>
    public class GrowthRoomSlotContext
    {
        public int slotno = 0;
        public GrowthRoomSlotState state;

        //슬롯에 선택된 캐릭터
        public long hero_manidx = 0;

        //슬롯에 선택된 캐릭터idx
        public long heroidx = 0;

        //슬롯정보
        public GrowthRoomSlotData data;

        //종료일시
        public DateTime enddate;

        //남은 시간.
        public int remainTimeSec;
    }
}
