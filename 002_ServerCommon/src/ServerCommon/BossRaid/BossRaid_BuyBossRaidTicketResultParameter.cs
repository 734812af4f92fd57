/*
 * Result of a ticket purchase: the new ticket counts, the charge timer and the currencies.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BuyBossRaidTicketResultParameter
    {
        public int curTicket;
        public int maxTicket;
        public int nextChargeRemainSesc;

        public FinanceParameter finance = new FinanceParameter();
    }
}
