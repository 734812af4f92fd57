/*
 * A single product row type and its list, with no lookup methods.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class ShopExNormalPackageTable
	{
        public class Products
        {
            public int uidx;
            public int pidx;
            public int ridx;
            public int detailinfo_csv;
        }

        public List<Products> products = new List<Products>();
    }
}
