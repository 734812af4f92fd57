
namespace ServerCommon.GrowthRoom
{
    /// <summary>
    /// limit may be null; the ticket fields hold the new totals.
    /// </summary>
    public class GrowthRoom_BuyTicketResultParameter
    {
        //소지한 티켓
        public int ticketcnt = 0;

        //남은 충전시간
        public int remaintimesec;

        //프로토콜 제한 상태
        public ProtocolDailyActiveLimitContext limit = null;

        public FinanceParameter finance = new FinanceParameter();
    }
}
