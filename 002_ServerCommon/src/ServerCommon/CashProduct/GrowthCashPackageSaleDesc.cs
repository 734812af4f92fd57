/*
 * Sale window for a growth package, with the full product nested in it.
 */
using System;

namespace ServerCommon.CashProduct
{
    public class GrowthCashPackageSaleDesc
    {
        public int evtidx;
        public DateTime enddate;
        public int remaintimesec;
        public EventCashProductSaleType types;

        public string imgurl = string.Empty;

        /// <summary>
        /// product starts as an empty instance rather than null.
        /// </summary>
        public GrowthCashPackageProductDesc product = new GrowthCashPackageProductDesc();
    }
}
