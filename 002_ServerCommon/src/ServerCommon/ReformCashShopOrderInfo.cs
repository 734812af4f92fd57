using ServerCommon.CashProduct;

namespace ServerCommon
{
    /// <summary>
    /// One entry of the package shop list. t_csv is the index of the title in the "newShop" sheet.
    /// </summary>
    public class ReformCashShopOrderInfo
    {
        public int pidx;
        public CashProductCategory p_cate;
        public int orderid;
        public int t_csv;
        public string i_name;
        public string p_name;
        public int label;
        public int AView;
        public bool bTView;
        /// <summary>The market the row is shown on ("and", "ios"; any other value: every market).</summary>
        public string e_Mkt = string.Empty;
    }
}
