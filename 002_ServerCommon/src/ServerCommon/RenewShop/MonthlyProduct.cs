namespace ServerCommon.RenewShop
{
	public class MonthlyProduct
	{
		public int evtidx = 0;
		public string productid;
	}
}
