/*
 * Request to buy one raid shop item: product and shop entry.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BuyBossRaidShopRequestParameter : ClientProtocolGenenal
    {
        public int productidx;
        public int buyshopidx;
    }
}
