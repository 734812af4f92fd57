/*
 * A growth package product: store identifiers, price, and the rewards by level in packlist.
 */
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    public class GrowthCashPackageProductDesc
    {
        public int evtidx;
        public int pmanidx;
        public string appid;
        public string productid;
        public string titles;
        public float price;
        public string cashChar;

        /// <summary>
        /// packlist uses GrowthCashPackageRewardDesc rather than RewardValueDesc, so each reward
        /// carries a player level.
        /// </summary>
        public List<GrowthCashPackageRewardDesc> packlist = new List<GrowthCashPackageRewardDesc>();
    }
}
