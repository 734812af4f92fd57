/*
 * Shop cash product reply: a BasicCashProductDesc list, two ShopRestrictProductInfo lists, and a
 * daily-buy-limit flag with its remaining seconds.
 */
using System.Collections.Generic;

using ServerCommon.CashProduct;

namespace ServerCommon.RenewShop
{
	public class GetShopCashProudctResult
	{
		public List<BasicCashProductDesc> productlist = new List<BasicCashProductDesc>();
		public List<ShopRestrictProductInfo> srpilist = new List<ShopRestrictProductInfo>();
		public List<ShopRestrictProductInfo> freelist = new List<ShopRestrictProductInfo>();
		public bool bShopDailyBuyLimit = false;
		public int sdbl_RemainTimeSec = 0;
	}
}
