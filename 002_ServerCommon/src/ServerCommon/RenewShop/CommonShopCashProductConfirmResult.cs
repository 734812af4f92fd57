/*
 * Confirm result holding a single int field, pidx, zero by default.
 */
namespace ServerCommon.RenewShop
{
	public class CommonShopCashProductConfirmResult
	{
		public int pidx = 0;
	}
}
