namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Asks for the store's cash products of the client's market (MktType as its int value).
	/// </summary>
	public class GetShopCashProductRequest : ClientProtocolGenenal
	{
		public int mkt;
	}
}
