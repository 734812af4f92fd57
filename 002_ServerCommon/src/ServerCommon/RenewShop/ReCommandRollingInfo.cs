/*
 * Holds a group index and remaining seconds, both zero by default.
 */
namespace ServerCommon.RenewShop
{
	public class ReCommandRollingInfo
	{
		public int groupidx = 0;
		public int remainsec = 0;
	}
}
