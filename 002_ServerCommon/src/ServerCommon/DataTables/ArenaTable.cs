using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Arena: the rank and join rewards shown to the player and the honor shop.
    /// </summary>
    public class ArenaTable
    {
        public List<RankRewardExplainDesc> rankRewardsForClient = new List<RankRewardExplainDesc>();
        public List<JoinRewardExplainDesc> joinRewardsForClient = new List<JoinRewardExplainDesc>();
        public List<HonorShopProductInfo> honorshoplist = new List<HonorShopProductInfo>();
    }
}
