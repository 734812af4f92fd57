/*
 * The reward rows of a growth package. GrowthCashPackageRewardDesc gives one reward per player
 * level and orderid, as a RewardType with three int values. GrowthCashPackageRewardTakeState
 * reports whether the package was bought and whether every reward was taken. Its tlist repeats
 * each reward as a GrowthCashPackageRewardTakeDesc with a per-row bTake flag.
 */
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    public class GrowthCashPackageRewardDesc
    {
        public int playerlevel;
        public int orderid;
        public RewardType rewardtype;

        /// <summary>
        /// v1 to v3 are read according to rewardtype.
        /// </summary>
        public int v1;
        public int v2;
        public int v3;
    }

    public class GrowthCashPackageRewardTakeState
    {
        public bool bBuy;
        public bool bTakeAll;
        public int pidx;

        public List<GrowthCashPackageRewardTakeDesc> tlist = new List<GrowthCashPackageRewardTakeDesc>();
    }

    /// <summary>
    /// Repeats the reward fields and adds the event and product keys with a claimed flag, so each
    /// row stands alone.
    /// </summary>
    public class GrowthCashPackageRewardTakeDesc
    {
        public int evtidx;
        public int pmanidx;
        public bool bTake;

        public int playerlevel;
        public int orderid;
        public RewardType rewardtype;

        public int v1;
        public int v2;
        public int v3;
    }
}
