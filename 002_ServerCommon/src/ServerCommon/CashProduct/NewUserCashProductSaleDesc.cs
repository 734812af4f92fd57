/*
 * Sale window for a new-user package: dates, seconds left, limit type, purchase caps, an eligible
 * level range and an image.
 */
using System;

namespace ServerCommon.CashProduct
{
    public class NewUserCashProductSaleDesc
    {
        public int evtidx;
        public int orderid; //같은 이벤트 단위에서 여러개의 패키지를 구매할수 있을 경우 사용
        public DateTime startdate;
        public DateTime enddate;
        public int remaintimesec;

        public EventCashProductSaleType types;

        public int buymax;
        public int my_buycnt;

        /// <summary>
        /// lvmin and lvmax bound the player levels the sale is shown to.
        /// </summary>
        public int lvmin;
        public int lvmax;

        public string imgurl = string.Empty;
    }
}
