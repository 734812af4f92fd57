using System.Collections.Generic;

namespace ServerCommon.RenewShop
{
	/// <summary>
	/// One common cash package on sale: its buy count against buymax (0 = no limit), the seconds
	/// left on sale, and the store products that sell it.
	/// </summary>
	public class ShopSaleInfo
	{
		public class Product
		{
			public int manidx = 0;
			public int evtidx = 0;
			public string productid;
			/// <summary>
			/// Index of the detail text in the "newShop" sheet.
			/// </summary>
			public int detailinfo_csv = 0;
		}

		public int pidx = 0;
		public int buycount = 0;
		public int buymax = 0;
		public int remainsec = 0;
		public List<Product> products = new List<Product>();
	}
}
