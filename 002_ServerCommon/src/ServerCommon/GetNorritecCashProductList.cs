/*
 * Carries the full cash shop listing in one result. That result holds basic products, event
 * groups, pre-event prices, new-user, awakening, special and growth sale data, and boolean flags.
 * GetBeforePrice searches the price list in the same way as the event product list result does.
 */
using ServerCommon.CashProduct;
using System.Collections.Generic;
using System.Linq;
namespace ServerCommon
{
	public class GetNorritecCashProductListRequestParameter : ClientProtocolGenenal
	{
		 
	}
	public class GetNorritecCashProductListResultParameter
	{
		/// <summary>
		/// Has no initializer, unlike the lists below, so it is null until assigned.
		/// </summary>
		public PremiumCashProductDesc premiumSaleInfo;
		public bool bNewUserCashProduct;
		public bool bAwakeningCashProduct;
		public bool bUsingQANewUserCash;
		public bool QAbNewUserCashProduct;
		public bool bSpecialCashProduct;
		public bool bGrowthCash;
		public List<BasicCashProductDesc> basicproductlist = new List<BasicCashProductDesc>();
		
		public List<IntegratedGuarrilaEventProductDesc> productlist = new List<IntegratedGuarrilaEventProductDesc>();
		public List<BeforeEventPriceInfo> beforepriceiist = new List<BeforeEventPriceInfo>();

        public List<NewUserCashProductSaleDesc> newusercashinfolist = new List<NewUserCashProductSaleDesc>();
        public List<NewUserCashProductDesc> newusercashproductlist = new List<NewUserCashProductDesc>();

		public AwakeningCashProductSaleDesc awakeningcashinfo = new AwakeningCashProductSaleDesc();
		public List<AwakeningCashProductDesc> awakeningcashproductlist = new List<AwakeningCashProductDesc>();

		/// <summary>
		/// These QA lists have the same element types as the two new-user lists above and are kept
		/// apart from them.
		/// </summary>
		public List<NewUserCashProductSaleDesc> QAnewusercashinfolist = new List<NewUserCashProductSaleDesc>();
		public List<NewUserCashProductDesc> QAnewusercashproductlist = new List<NewUserCashProductDesc>();

		public List<SpecialCashProductDesc> spcashlist = new List<SpecialCashProductDesc>();
		
		public GrowthCashPackageSaleDesc growthcashinfo = new GrowthCashPackageSaleDesc();
		
		public BeforeEventPriceInfo GetBeforePrice(BeforeEventPriceType type, int manidx)
		{
			// Linear scan. For example, two entries with the same type and manidx return the
			// earlier one, and no match returns default.
			return beforepriceiist.FirstOrDefault(row => (row.type == type && row.manidx == manidx));
		}

	}
}
