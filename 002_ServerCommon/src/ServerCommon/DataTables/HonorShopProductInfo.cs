/*
 * Holds one honor-shop row as public fields. Unlike the emblem-shop row, it has no field naming
 * the point type: the price is needhonorpoint. It also has no image name. Its explain property
 * resolves the text for the current country on each read.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// A product of the arena honor shop: the product (type and values), its price in honor
    /// points and its text.
    /// </summary>
    public class HonorShopProductInfo
    {
        public int productno;
        public int needhonorpoint;
        public RewardType product_type;
        public int product_v1;
        public int product_v2;
        public string explainKR;
        public string explainUS;
        public string explainJP;
        public string explainCN;
        public string explainTW;
        public string explainDE;
        public string explainFR;
        public string explainRU;
        public string explainES;
        public string explainPT;
        public string explainID;
        public string explainVN;
        public string explainIR;
        public string explainMY;

        /// <summary>
        /// Does an exact, case-sensitive match on ServerCommonProperties.country. An unlisted or
        /// null code yields explainUS. A listed code whose column is null returns that null
        /// unchanged; for example, "DE" gives explainDE even when it is null.
        /// </summary>
        public string explain
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return explainKR;
                    case "JP": return explainJP;
                    case "CN": return explainCN;
                    case "TW": return explainTW;
                    case "DE": return explainDE;
                    case "FR": return explainFR;
                    case "RU": return explainRU;
                    case "ES": return explainES;
                    case "PT": return explainPT;
                    case "ID": return explainID;
                    case "VN": return explainVN;
                    case "IR": return explainIR;
                    case "MY": return explainMY;
                    default: return explainUS;
                }
            }
        }
    }
}
