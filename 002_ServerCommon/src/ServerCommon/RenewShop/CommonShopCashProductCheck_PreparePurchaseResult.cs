/*
 * Prepare-purchase result holding one string, pseq, empty by default.
 */
namespace ServerCommon.RenewShop
{
	public class CommonShopCashProductCheck_PreparePurchaseResult
	{
		public string pseq = string.Empty;
	}
}
