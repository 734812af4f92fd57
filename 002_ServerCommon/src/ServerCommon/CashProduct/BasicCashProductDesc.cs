namespace ServerCommon.CashProduct
{
    /// <summary>
    /// Basic store product. gems and ruby are the amounts it grants.
    /// </summary>
    public class BasicCashProductDesc
    {
        public int manidx;
        /// <summary>The older name of manidx.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public int idx { get { return manidx; } set { manidx = value; } }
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
