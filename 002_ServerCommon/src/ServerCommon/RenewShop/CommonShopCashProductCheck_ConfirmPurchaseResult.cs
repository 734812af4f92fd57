/*
 * Confirm-purchase result holding one int, pidx, zero by default.
 */
namespace ServerCommon.RenewShop
{
	public class CommonShopCashProductCheck_ConfirmPurchaseResult
	{
		public int pidx = 0;
	}
}
