/*
 * A costume row that holds ids, a name in each language and display fields. Its name property
 * picks the localized string from ServerCommonProperties.country on every get, so the row itself
 * does not depend on one language.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// One costume (skin), keyed by cosidx, in costume group group_idx; orderid sorts the shop.
    /// </summary>
    public class SkinList
    {
        public int cosidx;
        public int group_idx;
        public int orderid;
        public string nameKR;
        public string nameUS;
        public string nameJP;
        public string nameCN;
        public string nameTW;
        public string nameDE;
        public string nameFR;
        public string nameRU;
        public string nameES;
        public string namePT;
        public string nameID;
        public string nameVN;
        public string nameIR;
        public string nameMY;

        /// <summary>
        /// Adding a language needs both a new nameXX field and a matching case here; without the
        /// case the row shows nameUS.
        /// </summary>
        public string name
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return nameKR;
                    case "JP": return nameJP;
                    case "CN": return nameCN;
                    case "TW": return nameTW;
                    case "DE": return nameDE;
                    case "FR": return nameFR;
                    case "RU": return nameRU;
                    case "ES": return nameES;
                    case "PT": return namePT;
                    case "ID": return nameID;
                    case "VN": return nameVN;
                    case "IR": return nameIR;
                    case "MY": return nameMY;
                    // US has no case of its own, so US, every unlisted code and a null country all
                    // land here, making nameUS the fallback name.
                    default: return nameUS;
                }
            }
        }

        public eSkinType type;
        public int nAwaken;
        public int nEvent;
        public int CosOpen;
        /// <summary>
        /// The icon and animation names are plain strings, and this class does not check them.
        /// </summary>
        public string list_icon;
        public string hero_icon;
        public string ani_name;
    }
}
