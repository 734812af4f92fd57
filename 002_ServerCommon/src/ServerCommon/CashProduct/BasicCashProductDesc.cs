/*
 * A basic cash product: the market, store identifiers, title, price and the gem and ruby amounts
 * granted.
 */
namespace ServerCommon.CashProduct
{
    public class BasicCashProductDesc
    {
        public int manidx;
        /// <summary>
        /// marketid is typed as MktType, where the other descriptors keep store data as strings.
        /// </summary>
        public MktType marketid;
        public string appid;
        public string productid;
        public string titles;
        public int gems;
        public float price;
        public string cashChar;

        public int ruby;
    }
}
