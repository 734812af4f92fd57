/*
 * Result holding a box index, the RewardValueDesc entries taken, and mileage points.
 */
using System.Collections.Generic;

namespace ServerCommon.RenewShop
{
	public class ExchangeMileageBoxResult
	{
		public int boxidx = 0;
		public List<RewardValueDesc> takeproducts = new List<RewardValueDesc>();
		public long myMileagePoint = 0;
	}
}
