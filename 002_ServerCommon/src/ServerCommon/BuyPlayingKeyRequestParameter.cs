namespace ServerCommon
{
	/// <summary>
	/// Buys the key product the store shows, as BuyVIPPackRequestParameter buys its pack.
	/// </summary>
	public class BuyPlayingKeyRequestParameter : ClientProtocolGenenal
	{
		public int buyProductNo;
		public bool bShopDailyBuyLimit = false;
	}
}
