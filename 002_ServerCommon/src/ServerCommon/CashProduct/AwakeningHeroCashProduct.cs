/*
 * An awakening hero product offer: availability, the purchase counts and cap, the hero indices and
 * rewards.
 */
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    public class AwakeningHeroCashProduct
    {
        public int evtidx;
        public int pidx;
        public int remaintimesec;
        public string productid;
        public bool bPossible;
        public int buycnt;
        public int buycntmax;
        /// <summary>
        /// heroidxlist holds plain int hero indices, while rlist holds full reward descriptions.
        /// </summary>
        public List<int> heroidxlist = new List<int>();
        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();
    }
}
