namespace ServerCommon.RenewShop
{
	public class GrowthProduct
	{
		public int manidx = 0;
		public int evtidx = 0;
		public int pidx = 0;
		public string productid;
		public int remaintimesec = 0;
		/// <summary>Whether the product can be bought now.</summary>
		public bool bPossible;
	}
}
