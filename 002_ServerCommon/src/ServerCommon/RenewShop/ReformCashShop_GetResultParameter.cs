using System.Collections.Generic;

using ServerCommon.CashProduct;

namespace ServerCommon.RenewShop
{
	/// <summary>
	/// The package shop: the ordered list of entries and, per kind, the products they open.
	/// </summary>
	public class ReformCashShop_GetResultParameter
	{
		public List<ReformCashShopOrderInfo> list = new List<ReformCashShopOrderInfo>();
		public List<ShopSaleInfo> commoncashlist = new List<ShopSaleInfo>();
		public List<AwakeningHeroCashProduct> awakeningherocashlist = new List<AwakeningHeroCashProduct>();
		public GrowthProduct growthpack = null;
		public GrowthProduct growthpack2 = null;
		public RenewPremiumPackage monthlyproduct = null;
		public MonthlyProduct monthlyproduct2 = null;
		/// <summary>
		/// When set, a purchase goes through the account-checking prepare/confirm requests.
		/// </summary>
		public bool bCheckAccount = false;
	}
}
