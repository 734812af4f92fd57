/*
 * Buys a random adventure booster; the result returns its boosteritemidx and finances.
 */
namespace ServerCommon
{
	public class BuyAdventureRandomBoosterItemRequestParameter : ClientProtocolGenenal
	{

	}

	public class BuyAdventureRandomBoosterItemResultParameter
	{
		//ADV_GetPickupRandomBoosterItem
		public int boosteritemidx;
		//추가지원
		public FinanceParameter finance = new FinanceParameter();
	}
}
