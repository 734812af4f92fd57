/*
 * Result holding a synced ItemArticle list and a mileage point total.
 */
using System.Collections.Generic;

namespace ServerCommon.RenewShop
{
	public class DirectBuyShopFunctionResult
	{
		public List<ItemArticle> synclist = new List<ItemArticle>();
		public long totalMileagePoint = 0;
	}
}
