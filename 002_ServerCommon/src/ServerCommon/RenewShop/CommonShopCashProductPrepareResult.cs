/*
 * Prepare result holding a single string, pseq, empty by default.
 */
namespace ServerCommon.RenewShop
{
	public class CommonShopCashProductPrepareResult
	{
		public string pseq = string.Empty;
	}
}
