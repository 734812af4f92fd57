using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Discounts for buying several hero materials at once: buying count of them takes
    /// discountrate percent off.
    /// </summary>
    public class MultiPackDiscountTable
    {
        public List<DiscountInfo> heromaterial = new List<DiscountInfo>();

        public class DiscountInfo
        {
            public int count;
            public int discountrate;
        }
    }
}
