/*
 * Sale window for an awakening product: the end time, seconds left, the limit type, the purchase
 * caps and the image.
 */
using System;

namespace ServerCommon.CashProduct
{
    public class AwakeningCashProductSaleDesc
    {
        public int evtidx;
        public DateTime enddate;
        public int remaintimesec;

        /// <summary>
        /// Unlike the other sale descriptors, the type starts as a set enum value.
        /// </summary>
        public EventCashProductSaleType types = EventCashProductSaleType.TotalBuyCountLimit_3Way;

        public int buymax;
        public int my_buycnt;
        public string imgurl = string.Empty;
    }
}
