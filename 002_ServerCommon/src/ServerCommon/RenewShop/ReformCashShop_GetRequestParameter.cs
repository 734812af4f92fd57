namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Asks for the package shop of the client's market (MktType as its int value).
	/// </summary>
	public class ReformCashShop_GetRequestParameter : ClientProtocolGenenal
	{
		public int mkt;
	}
}
