/*
 * Plain data row linking an order id and long score to a reward index.
 */
namespace ServerCommon.DataTables {
    public class GuildRaidScoreRewards {
        public int orderId;
        public long scores;
        public int rewardIdx;
    }
}
