/*
 * Returns the raid ticket state together with the current currencies.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_GetBossRaidFinanceResultParameter
    {
        public int curTicket;
        public int maxTicket;
        public int nextChargeRemainSesc;

        public FinanceParameter finance = new FinanceParameter();
    }
}
