namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Buys heroes of the store into the message box: how many, the shop product, and whether the daily limited sale applies.
	/// </summary>
	public class MessageBuyShopHeroRequest : ClientProtocolGenenal
	{
		public int trycnt;
		public int pidx;
		public bool bShopDailyBuyLimit = false;
	}
}
