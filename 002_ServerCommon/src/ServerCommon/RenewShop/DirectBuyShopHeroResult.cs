/*
 * Result holding an optional synced hero, remaining seconds and a mileage total.
 */
namespace ServerCommon.RenewShop
{
	public class DirectBuyShopHeroResult
	{
		public HeroCompanion sync_hero = null;
		public int remainsec = 0;
		public long totalMileagePoint = 0;
	}
}
