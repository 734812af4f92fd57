using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Products of the quick-buy popups (grouped by popupidx) and the heroes the material
    /// dictionary leaves out.
    /// </summary>
    public class ShopBuyPopupTable
    {
        public List<ShopBuyPopupDesc> popupdata = new List<ShopBuyPopupDesc>();
        public List<int> HideHeroList = new List<int>();

        /// <summary>
        /// One product of a popup: the product (reward type and value) and its price in dia or
        /// ruby; orderid sorts the popup.
        /// </summary>
        public class ShopBuyPopupDesc
        {
            public int productidx;
            public int popupidx;
            public int orderid;
            public RewardType sell_product_type;
            public int sell_product_v1;
            public int sell_price_dia;
            public int sell_price_ruby;
        }
    }
}
