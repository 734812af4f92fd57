/*
 * Describes random coupon rows, each carrying a name, an explanation and an event name in fourteen
 * language columns, plus ids and type fields. Callers can find a row by uidx. The three read-only
 * properties names, explain and EventName each switch on ServerCommonProperties.country to return
 * the matching column. The text a caller gets therefore depends on that shared setting at the
 * moment of the read, not at load time.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RandomCouponInfo
    {
        public int uidx;
        public string namesKR;
        public string namesUS;
        public string namesJP;
        public string namesCN;
        public string namesTW;
        public string namesDE;
        public string namesFR;
        public string namesRU;
        public string namesES;
        public string namesPT;
        public string namesID;
        public string namesVN;
        public string namesIR;
        public string namesMY;
        /// <summary>
        /// g_index and showidx are kept as raw strings, and nothing in this class parses them.
        /// </summary>
        public string g_index;
        public string showidx;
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

        public string EventNameKR;
        public string EventNameUS;
        public string EventNameJP;
        public string EventNameCN;
        public string EventNameTW;
        public string EventNameDE;
        public string EventNameFR;
        public string EventNameRU;
        public string EventNameES;
        public string EventNamePT;
        public string EventNameID;
        public string EventNameVN;
        public string EventNameIR;
        public string EventNameMY;


        public int coupontype;
        public int eventicon;

        /// <summary>
        /// KR, JP, CN, TW, DE, FR, RU, ES, PT, ID, VN, IR and MY each map to their own column.
        /// Every other value, including US and null, returns namesUS. A country of "kr" also gets
        /// namesUS, because string switch matching is case-sensitive.
        /// </summary>
        public string names
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return namesKR;
                    case "JP": return namesJP;
                    case "CN": return namesCN;
                    case "TW": return namesTW;
                    case "DE": return namesDE;
                    case "FR": return namesFR;
                    case "RU": return namesRU;
                    case "ES": return namesES;
                    case "PT": return namesPT;
                    case "ID": return namesID;
                    case "VN": return namesVN;
                    case "IR": return namesIR;
                    case "MY": return namesMY;
                    default: return namesUS;
                }
            }
        }

        /// <summary>
        /// Uses the same mapping as names. A language column left null in the data returns null
        /// here; it does not fall back to explainUS.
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

        /// <summary>
        /// Uses the same mapping again for the event name. All three switches have to be kept in
        /// step when a language column is added.
        /// </summary>
        public string EventName
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return EventNameKR;
                    case "JP": return EventNameJP;
                    case "CN": return EventNameCN;
                    case "TW": return EventNameTW;
                    case "DE": return EventNameDE;
                    case "FR": return EventNameFR;
                    case "RU": return EventNameRU;
                    case "ES": return EventNameES;
                    case "PT": return EventNamePT;
                    case "ID": return EventNameID;
                    case "VN": return EventNameVN;
                    case "IR": return EventNameIR;
                    case "MY": return EventNameMY;
                    default: return EventNameUS;
                }
            }
        }
    }

    public class RandomCouponTable
    {
        public List<RandomCouponInfo> couponlist = new List<RandomCouponInfo>();

        /// <summary>
        /// Scans couponlist for the first row whose uidx equals idx and returns null when there is
        /// none. Callers must check the result before reading its fields.
        /// </summary>
        public RandomCouponInfo Find(int idx)
        {
            return couponlist.Find(row => row.uidx == idx);
        }
    }
}
