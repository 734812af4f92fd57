namespace ServerCommon.RenewShop
{
	public class ShopRestrictProductInfo
	{
		public int pidx = 0;
		/// <summary>
		/// Seconds until the product is free again.
		/// </summary>
		public int remainsec = 0;
		/// <summary>
		/// Daily buys so far (cur) out of the limit (max); the screens check it for null.
		/// </summary>
		public ProtocolDailyActiveLimitContext buyinfo = null;
	}
}
