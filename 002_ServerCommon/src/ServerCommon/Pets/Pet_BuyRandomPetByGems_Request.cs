namespace ServerCommon.Pets
{
	/// <summary>
	/// A pet draw paid in gems: how many pets, the shop product, and whether the daily limited sale applies.
	/// </summary>
	public class Pet_BuyRandomPetByGems_Request : ClientProtocolGenenal
	{
		public int trycnt;
		public int pidx;
		public bool bShopDailyBuyLimit = false;
	}
}
