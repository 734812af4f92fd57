/*
 * Carries the data for buying the monthly package. Prepare takes only evtidx and returns a pseq.
 * Confirm sends a pseq back with the receipt fields, and its result returns the purchased cabinet
 * and finance.
 */
using ServerCommon.CashProduct;
using System;

namespace ServerCommon
{
	public class MonthlyCashProductPackage_PrepareRequestParameter : CashRequestGeneral
	{
		public int evtidx;
	}

	public class MonthlyCashProductPackage_PrepareResultParameter
	{
		public string pseq = String.Empty;
	}

	public class MonthlyCashProductPackage_ConfirmRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class MonthlyCashProductPackage_ConfirmResultParameter
	{
		/// <summary>
		/// Not initialized, so it is null unless the sender fills it, while finance is always
		/// created.
		/// </summary>
		public MonthlyCabinetDesc buycabinet;
		public FinanceParameter finance = new FinanceParameter();
	}

}
