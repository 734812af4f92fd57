/*
 * Shop contents for one product index: the priced entries and the hero soul items held.
 */
using System.Collections.Generic;

namespace ServerCommon.BossRaid
{
    public class BossRaid_EnterBossRaidShopResultParameter
    {
        public int productidx;
        public List<RaidShopInfo> list = new List<RaidShopInfo>();

        public List<ItemArticle> herosoullist = new List<ItemArticle>();
    }
}
