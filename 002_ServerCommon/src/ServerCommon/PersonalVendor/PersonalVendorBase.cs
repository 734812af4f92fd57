/*
 * Vendor slot and price types: PriceDescContext keeps a cost range, and ToPriceDesc reduces it to
 * the type and cost that a PersonalVendorProduct carries.
 */
using System;

namespace ServerCommon.PersonalVendor
{
	public class PriceDesc
	{
		public RewardType type;
		public int cost;
	}

	//슬롯정보.상품정보
	public class PersonalVendorProduct
	{
		public int no;
		public bool bSold;
		public bool bRecommand;
		public RewardValueDesc rvd = new RewardValueDesc();
		public PriceDesc price = new PriceDesc();
	}

	//상품단위 메타정보
	public class PriceDescContext
	{
		public RewardType type;
		public int cost;
		public int cost_min;
		public int cost_max;
		public int cost_rate;

		/// <summary>
		/// Draws a discounted cost below the range midpoint and stores the percent off that
		/// midpoint; e.g. min 100 and max 200 give mid 150, and a draw of 120 gives cost_rate
		/// (30*100)/150 = 20.
		/// </summary>
		public void ReCalcForDiscount(Random rand)
		{
			int mid = (cost_min + cost_max) / 2;

			// Random.Next excludes its upper bound, so cost falls in [cost_min, mid), or equals
			// cost_min when the two are equal.
			cost = rand.Next(cost_min, mid);
			cost_rate = ((mid - cost) * 100) / mid;
		}

		public PriceDesc ToPriceDesc()
		{
			return new PriceDesc()
			{
				cost = cost,
				type = type
			};
		}
	}

	//상품단위 메타정보
	public class PersonalVendorProductContext
	{
		public int no;
		public bool bSold;
		public bool bRecommand;
		public RewardValueDesc rvd = new RewardValueDesc();
		public PriceDescContext price = new PriceDescContext();
	}
}
