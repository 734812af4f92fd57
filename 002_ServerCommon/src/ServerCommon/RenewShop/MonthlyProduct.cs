namespace ServerCommon.RenewShop
{
	public class MonthlyProduct
	{
		public int evtidx = 0;
		public string productid;
		/// <summary>Whether the product can be bought now.</summary>
		public bool bPossible;
	}
}
