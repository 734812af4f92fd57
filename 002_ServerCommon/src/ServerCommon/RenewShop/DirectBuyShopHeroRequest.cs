namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Buys heroes of the store at once: how many, the shop product, and whether the daily limited sale applies.
	/// </summary>
	public class DirectBuyShopHeroRequest : ClientProtocolGenenal
	{
		public int trycnt;
		public int pidx;
		public bool bShopDailyBuyLimit = false;
	}
}
