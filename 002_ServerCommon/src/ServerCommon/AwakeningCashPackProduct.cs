/*
 * Carries the data for buying an awakening cash pack in two round trips. The prepare request names
 * a product and an event and gets back a pseq. The confirm request sends a pseq back together with
 * the iOS, Google and Norritec receipt fields. The confirm result returns currency amounts,
 * finance, rewards and the awakening sale data.
 */
using ServerCommon.CashProduct;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
	public class AwakeningCashPackProduct_PreparePurchaseRequestParameter : CashRequestGeneral
	{
		public int product_manidx;
		public int evtidx;
	}

	public class AwakeningCashPackProduct_PreparePurchaseResultParameter
	{
		/// <summary>
		/// Starts as an empty string, so the field reads as null only if someone assigns null.
		/// </summary>
		public string pseq = String.Empty;
	}

	public class AwakeningCashPackProduct_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class AwakeningCashPackProduct_ConfirmPurchaseResultParameter
	{
		public int manidx;
		public string titles;
		public int addDia;
		public int addRuby;
		public bool bAwakeningCashProduct;
		/// <summary>
		/// These nested objects and lists are created with the object, so a receiver can add to
		/// them without building them first.
		/// </summary>
		public FinanceParameter finance = new FinanceParameter();
		public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();
		public AwakeningCashProductSaleDesc awakeningcashinfo = new AwakeningCashProductSaleDesc();
		public List<AwakeningCashProductDesc> awakeningcashproductlist = new List<AwakeningCashProductDesc>();

	}

}
