/*
 * Groups real-time arena data into four lists: rewards by rating range, rewards by rank range,
 * rewards by join count, and shop products. Each row type stores its reward as rtype plus three
 * values, and its reward property packs them into a RewardValueDesc. The table only holds the
 * lists. Picking the row whose min and max bracket a given rating or rank is left to callers.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RealTimeArenaTable
    {
        public class RateRewardInfo
        {
            public int rateidx;
            public int rate_min;
            public int rate_max;
            public int rtype;
            public int v1;
            public int v2;
            public int v3;
            /// <summary>
            /// Builds a new RewardValueDesc from the int fields on every read. Two reads therefore
            /// give separate objects, and changing one does not alter this row's fields.
            /// </summary>
            public RewardValueDesc reward
            {
                get
                {
                    return new RewardValueDesc(rtype, v1, v2, v3);
                }
            }
        }

        public class RankRewardInfo
        {
            public int rankidx;
            public int rank_min;
            public int rank_max;
            public int rtype;
            public int v1;
            public int v2;
            public int v3;
            public RewardValueDesc reward
            {
                get
                {
                    return new RewardValueDesc(rtype, v1, v2, v3);
                }
            }
        }
        public class JoinRewardInfo
        {
            public int idx;
            public int joincnt;
            public int rtype;
            public int v1;
            public int v2;
            public int v3;
            public RewardValueDesc reward
            {
                get
                {
                    return new RewardValueDesc(rtype, v1, v2, v3);
                }
            }
        }
        public class ShopProductInfo
        {
            public int pidx;
            public int rtype;
            public int v1;
            public int v2;
            public int v3;
            /// <summary>
            /// price, img, csv and ptype sit beside the reward values but are not part of the
            /// RewardValueDesc built below.
            /// </summary>
            public int price;
            public string img;
            public int csv;
            public int ptype;
            public RewardValueDesc reward
            {
                get
                {
                    return new RewardValueDesc(rtype, v1, v2, v3);
                }
            }
        }
        public List<RateRewardInfo> ratereward = new List<RateRewardInfo>();
        public List<RankRewardInfo> rankreward = new List<RankRewardInfo>();
        public List<JoinRewardInfo> joinreward = new List<JoinRewardInfo>();
        public List<ShopProductInfo> shopproduct = new List<ShopProductInfo>();
    }
}
