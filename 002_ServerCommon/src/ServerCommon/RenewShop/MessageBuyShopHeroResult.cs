/*
 * Result holding remaining seconds and a mileage point total, both zero by default.
 */
namespace ServerCommon.RenewShop
{
	public class MessageBuyShopHeroResult
	{
		public int remainsec = 0;
		public long totalMileagePoint = 0;
	}
}
