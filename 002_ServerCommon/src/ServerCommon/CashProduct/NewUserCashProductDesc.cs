/*
 * A new-user cash product: store identifiers, title, price and the rewards in the pack.
 */
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    public class NewUserCashProductDesc
    {
        public int evtidx;
        public int pmanidx;
        public string appid;
        public string productid;
        public string titles;
        public float price;
        public string cashChar;

        public List<RewardValueDesc> packlist = new List<RewardValueDesc>();
    }
}
