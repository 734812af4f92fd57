namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Confirms a prepared purchase of a common cash product: the prepare reply's pseq and the store's receipt.
	/// </summary>
	public class CommonShopCashProductCheck_ConfirmPurchaseRequest : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = string.Empty;
	}
}
