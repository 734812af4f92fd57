/*
 * Special cash products plus reward, awaken-hero and awaken-bonus rows that share a reward_groupid
 * with a product. Each of the three getters filters one list by that group id. The typed
 * properties cast stored integers to SpecialCashProductType or RewardType.
 */
using System.Collections.Generic;
using ServerCommon.CashProduct;

namespace ServerCommon.DataTables
{
	public class ShopExSpecialProductTable
	{
        public class ProductInfo
        {
            public int pIdx;
            public int orderId;
            public int product_type;
            public int reward_groupid;
            public int basicmanidx;
            public int buymax;
            public int cp_manidx;
            public string prefabName;
            public string exposeMkt;
            public int category;
            public int title_csv;
            public int explain_csv;

            /// <summary>
            /// Unchecked cast: a product_type with no matching SpecialCashProductType member still
            /// yields a value and raises no error.
            /// </summary>
            public SpecialCashProductType ProductType
            {
                get { return (SpecialCashProductType)this.product_type; }
            }
        }

        public class RewardInfo
        {
            public int reward_groupid;
            public int reward_order;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;
            public int count;

            /// <summary>
            /// Same unchecked cast into RewardType, so an unknown number passes through as an
            /// unnamed value.
            /// </summary>
            public RewardType Rewardtype
            {
                get { return (RewardType)this.rewardtype; }
            }
        }

        public class AwakenHeroListInfo
        {
            public int reward_groupid;
            public int heroidx;
        }

        public class AwakenBonusListInfo
        {
            public int reward_groupid;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;

            /// <summary>
            /// Same unchecked cast as RewardInfo.Rewardtype.
            /// </summary>
            public RewardType Rewardtype
            {
                get { return (RewardType)this.rewardtype; }
            }
        }
        public List<ProductInfo> product = new List<ProductInfo>();
        public List<RewardInfo> rewards = new List<RewardInfo>();
        public List<AwakenHeroListInfo> awakenherolist = new List<AwakenHeroListInfo>();
        public List<AwakenBonusListInfo> awakenbonuslist = new List<AwakenBonusListInfo>();

        /// <summary>
        /// Returns a new list that is empty, never null, when the group has no rows. Rows keep
        /// table order and are not sorted by reward_order.
        /// </summary>
        public List<RewardInfo> GetRewards(int _reward_groupid)
        {
            return rewards.FindAll(row => row.reward_groupid == _reward_groupid);
        }

        /// <summary>
        /// Same contract for hero rows: a new list, possibly empty, in table order.
        /// </summary>
        public List<AwakenHeroListInfo> GetAwakenHeroList(int _reward_groupid)
        {
            return awakenherolist.FindAll(row => row.reward_groupid == _reward_groupid);
        }

        /// <summary>
        /// Same contract for bonus rows of the group.
        /// </summary>
        public List<AwakenBonusListInfo> GetAwakenBonusList(int _reward_groupid)
        {
            return awakenbonuslist.FindAll(row => row.reward_groupid == _reward_groupid);
        }
    }
}
