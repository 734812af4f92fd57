/*
 * Holds lobby and shop recommendation package rows, and returns the rows that belong to one group.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RecommendRollingTable
    {
        public class PackageData
        {
            public int groupidx;
            public int orderid;
            public string lobbyiconname;
            public int pidx;
            public int brolling;

            public bool bRolling
            {
                get
                {
                    // Any nonzero brolling reads as true, negative values included; only 0 is
                    // false.
                    return brolling == 0 ? false : true;
                }
            }
        }
        public class PackageData_Shop
        {
            public int groupidx;
            public int orderid;
            public int pidx;
        }

        public List<PackageData> rollinglist = new List<PackageData>();
        public List<PackageData_Shop> rollinglist_shop = new List<PackageData_Shop>();

        /// <summary>
        /// FindAll returns a new list holding the same row objects, filtered by groupidx and kept
        /// in load order. An unknown group yields an empty list, not null, and orderid is not used
        /// to sort the result.
        /// </summary>
        public List<PackageData> GetGroupRollingList(int _groupidx)
        {
            return rollinglist.FindAll(row => row.groupidx == _groupidx);
        }

        public List<PackageData_Shop> GetGroupRollingList_Shop(int _groupidx)
        {
            return rollinglist_shop.FindAll(row => row.groupidx == _groupidx);
        }
    }
}
