/*
 * Optional coupon kinds: None, Hero or Equip, numbered 0 to 2.
 */
namespace ServerCommon.DataTables
{
	public enum OptionalCouponType
	{
		None = 0,
		Hero = 1,
		Equip = 2,
	}
}
