/*
 * The two localized names, tabname and groupname, run the same country switch on each read and do
 * not depend on each other. tabidx, groupno and petgrouplistno are plain numbers with no lookups
 * in this class.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// One set of a pet collection tab: the tab and set (group) names, and the number of the
    /// pet group listed in it (petgrouplistno).
    /// </summary>
    public class PetCollectionExNode
    {
        /// <summary>
        /// Each row has its own tab name columns, and nothing here makes rows with the same tabidx
        /// agree on them.
        /// </summary>
        public int tabidx;
        public string tabnameKR;
        public string tabnameUS;
        public string tabnameJP;
        public string tabnameCN;
        public string tabnameTW;
        public string tabnameDE;
        public string tabnameFR;
        public string tabnameRU;
        public string tabnameES;
        public string tabnamePT;
        public string tabnameID;
        public string tabnameVN;
        public string tabnameIR;
        public string tabnameMY;

        /// <summary>
        /// Matches exactly against thirteen codes. "US", unlisted codes and null give tabnameUS. A
        /// matched code whose column is null returns null.
        /// </summary>
        public string tabname
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return tabnameKR;
                    case "JP": return tabnameJP;
                    case "CN": return tabnameCN;
                    case "TW": return tabnameTW;
                    case "DE": return tabnameDE;
                    case "FR": return tabnameFR;
                    case "RU": return tabnameRU;
                    case "ES": return tabnameES;
                    case "PT": return tabnamePT;
                    case "ID": return tabnameID;
                    case "VN": return tabnameVN;
                    case "IR": return tabnameIR;
                    case "MY": return tabnameMY;
                    default: return tabnameUS;
                }
            }
        }

        /// <summary>
        /// groupno numbers the set itself, while petgrouplistno at the end names the pet group
        /// listed in it. The class keeps them as separate values and does not relate them.
        /// </summary>
        public int groupno;
        public string groupnameKR;
        public string groupnameUS;
        public string groupnameJP;
        public string groupnameCN;
        public string groupnameTW;
        public string groupnameDE;
        public string groupnameFR;
        public string groupnameRU;
        public string groupnameES;
        public string groupnamePT;
        public string groupnameID;
        public string groupnameVN;
        public string groupnameIR;
        public string groupnameMY;

        /// <summary>
        /// Resolved separately from tabname, so for "RU" a row may give tabnameRU text but a null
        /// groupnameRU.
        /// </summary>
        public string groupname
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return groupnameKR;
                    case "JP": return groupnameJP;
                    case "CN": return groupnameCN;
                    case "TW": return groupnameTW;
                    case "DE": return groupnameDE;
                    case "FR": return groupnameFR;
                    case "RU": return groupnameRU;
                    case "ES": return groupnameES;
                    case "PT": return groupnamePT;
                    case "ID": return groupnameID;
                    case "VN": return groupnameVN;
                    case "IR": return groupnameIR;
                    case "MY": return groupnameMY;
                    default: return groupnameUS;
                }
            }
        }

        public int petgrouplistno;
    }
}
