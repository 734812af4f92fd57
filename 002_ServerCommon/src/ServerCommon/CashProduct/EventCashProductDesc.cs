using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    /// <summary>
    /// An event cash product with a sort order, store identifiers, price and rewards, plus a
    /// separate record of the price shown before the event.
    /// </summary>
    public class EventCashProductDesc
    {
        public int orderid; //ProductID(orderid) Sort순
        public int manidx;
        public string appid;
        public string productid;
        public string titles;
        public float price;
        public string cashChar;

        public List<RewardValueDesc> packlist = new List<RewardValueDesc>();
    }

    /// <summary>
    /// Holds only what is needed to display an earlier price: the price type, the product manidx,
    /// the price and the currency string.
    /// </summary>
    public class BeforeEventPriceInfo
    {
        public BeforeEventPriceType type; //int처리
        public int manidx;

        //가격표시를 위한 데이터        
        public float price;
        public string cashChar;
    }
}
