/*
 * Recommended-package entries, each holding an order id, a lobby icon name and a package pidx.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class ShopExRecommendPackageListTable
	{
        public class RecommendList
        {
            public int orderid;
            public string lobbyicon;
            public int pidx;
        }
        
        public List<RecommendList> recommendlist = new List<RecommendList>();        
	}
}
