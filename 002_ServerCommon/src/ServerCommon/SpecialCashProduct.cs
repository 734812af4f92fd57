/*
 * Carries the data for buying a special cash product in two steps. Prepare sends product_manidx
 * and no, and gets back a pseq together with the product description. Confirm sends a pseq with
 * the receipt fields and gets back finance and the product.
 */
using ServerCommon.CashProduct;
using System;

namespace ServerCommon
{
	public class SpecialCashProduct_PreparePurchaseRequestParameter : CashRequestGeneral
	{
		public int product_manidx;
		public int no;
	}

	public class SpecialCashProduct_PreparePurchaseResultParameter
	{
		/// <summary>
		/// Starts as an empty string, so it is non-null unless a caller assigns null.
		/// </summary>
		public string pseq = String.Empty;
		/// <summary>The special product being bought.</summary>
		public SpecialCashProductDesc product = new SpecialCashProductDesc();
	}

	public class SpecialCashProduct_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class SpecialCashProduct_ConfirmPurchaseResultParameter
	{
		/// <summary>
		/// Both fields are created with the object, so neither is null unless it is reassigned.
		/// </summary>
		public FinanceParameter finance = new FinanceParameter();
		public SpecialCashProductDesc product = new SpecialCashProductDesc();
	}

}
