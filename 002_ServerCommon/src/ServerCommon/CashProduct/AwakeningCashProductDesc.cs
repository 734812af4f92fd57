/*
 * An awakening cash product: its store identifiers, title, price with a currency string, and the
 * rewards in the pack.
 */
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    public class AwakeningCashProductDesc
    {
        public int evtidx;
        /// <summary>
        /// orderid decides the sort order among products.
        /// </summary>
        public int orderid; //ProductID(orderid) Sort순
        public int pmanidx;
        public string appid;
        public string productid;
        public string titles;
        public float price;
        public string cashChar;
        public List<RewardValueDesc> packlist = new List<RewardValueDesc>();
    }
}
