namespace ServerCommon.RenewShop
{
	public class RenewPremiumPackage
	{
		public int product_manidx = 0;
		public int evtidx = 0;
		public string productid;
		/// <summary>Whether the product can be bought now.</summary>
		public bool bPossible;
	}
}
