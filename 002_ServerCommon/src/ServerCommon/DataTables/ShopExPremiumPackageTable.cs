/*
 * Premium package products and reward rows. Both carry an ridx column, and the class itself has no
 * lookup methods.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class ShopExPremiumPackageTable
	{
        public class Products
        {
            public int pidx;
            public int ridx;
            public int day;
            public int adddia;
            public int detailinfo_csv;
        }

        public class Rewardlist
        {
            public int ridx;
            public int rewardtype;
            public int v1;
            public int v2;
        }
        
        public List<Products> products = new List<Products>();
        public List<Rewardlist> rewardlist = new List<Rewardlist>();
    }
}
