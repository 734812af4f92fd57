/*
 * Table row for a special cash product, declared partial so other parts can add members; its
 * rewards list starts empty and each nested RewardInfo holds a RewardType, three ints v1 to v3 and
 * a count.
 */
using System;
using System.Collections.Generic;
using ServerCommon.CashProduct;

namespace ServerCommon
{
    public partial class SpecialCashProductDesc
    {
        public int no;
        public int cp_manidx;
        public SpecialCashProductType product_type;
        public int buymax;
        public string cashchar;
        public List<RewardInfo> rewards = new List<RewardInfo>();

        public class RewardInfo
        {
            public RewardType type;
            public int v1;
            public int v2;
            public int v3;
            public int count;
        }
    }
}
