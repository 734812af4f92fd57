/*
 * Request carrying a slot number and the daily-limit flag; both default to zero or off.
 */
using ServerCommon.Enums;

namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_ForceDoneRequestParameter : ClientProtocolGenenal
    {
        //슬롯번호
        public int slotno = 0;

        //프로토콜 제한 사용 플래그
        public bool bProtocolDailyActiveLimitOn = false;
    }
}
