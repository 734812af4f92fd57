/*
 * Carries the data for buying the DokiDoki cash package. The prepare request names one product
 * pidx and returns a pseq. The confirm request sends a pseq back with the iOS, Google and Norritec
 * receipt fields, and the result returns a single package description.
 */
using ServerCommon.CashProduct;
using System;


namespace ServerCommon
{
	public class DokiDokiCashPackage_PreparePurchaseRequestParameter : CashRequestGeneral
	{
		public int product_pidx;
	}

	public class DokiDokiCashPackage_PreparePurchaseResultParameter
	{
		public string pseq = String.Empty;
	}

	public class DokiDokiCashPackage_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class DokiDokiCashPackage_ConfirmPurchaseResultParameter
	{
		public DokiDokiCashPackageDesc dokidokicashdesc = new DokiDokiCashPackageDesc();
	}

}
