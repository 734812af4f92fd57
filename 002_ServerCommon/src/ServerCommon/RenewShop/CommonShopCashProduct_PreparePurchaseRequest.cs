namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Prepares the purchase of one common cash product of the package shop (its manidx and event idx);
	/// the reply's pseq goes back in the confirm request.
	/// </summary>
	public class CommonShopCashProduct_PreparePurchaseRequest : CashRequestGeneral
	{
		public int manidx;
		public int evtidx;
	}
}
