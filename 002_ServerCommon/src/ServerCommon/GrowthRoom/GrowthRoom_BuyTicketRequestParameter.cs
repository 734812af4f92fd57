
namespace ServerCommon.GrowthRoom
{
    /// <summary>
    /// Carries only the limit flag.
    /// </summary>
    public class GrowthRoom_BuyTicketRequestParameter : ClientProtocolGenenal
    {
        //프로토콜 제한 사용 플래그
        public bool bProtocolDailyActiveLimitOn = false;
    }
}
