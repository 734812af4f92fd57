namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Buys a function product of the store at once; the synced items come back in DirectBuyShopFunctionResult.
	/// </summary>
	public class DirectBuyShopFunctionRequest : ClientProtocolGenenal
	{
		public int buyProductNo;
		public bool bShopDailyBuyLimit = false;
	}
}
