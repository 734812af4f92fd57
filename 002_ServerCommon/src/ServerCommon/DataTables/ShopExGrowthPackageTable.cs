/*
 * Holds growth-package products and their reward rows, joined by ridx. GetRewardList finds the
 * product for a pidx and returns every reward row sharing its ridx, in table order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ServerCommon.DataTables
{
	public class ShopExGrowthPackageTable
	{
        public class Products
        {
            public int pidx;
            public int ridx;
            public int detailinfo_csv;
        }

        public class RewardDesc
        {
            public int ridx;
            public int orderid;
            public int playerlv;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }
        
        public List<Products> products = new List<Products>();
        public List<RewardDesc> rewardlist = new List<RewardDesc>();

        /// <summary>
        /// First product with this pidx, or null.
        /// </summary>
        public Products GetProducts(int _pidx)
        {
            return products.Find(row => row.pidx == _pidx);
        }

        /// <summary>
        /// When no product has this pidx, logs two errors through Unity's Debug.LogError and
        /// returns null. A product with no reward rows gives an empty list instead.
        /// </summary>
        public List<RewardDesc> GetRewardList(int _pidx)
        {
            Products getProduct = GetProducts(_pidx);

            if (getProduct != null)
            {
                return rewardlist.FindAll(row => row.ridx == getProduct.ridx);
            }

            Debug.LogError("Product Data is Null");            
            Debug.LogError("pidx : [" + _pidx + "]");
            return null;
        }
    }
}
