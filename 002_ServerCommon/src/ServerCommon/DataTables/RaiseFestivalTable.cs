/*
 * Holds festival rows and finds one by festivalidx. Each row's commnet property returns the text
 * column for the current ServerCommonProperties.country code.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RaiseFestivalInfo
    {
        public int groupidx;
        public int festivalidx;

        public int value;
        public string iconname;

        public string commnetKR;
        public string commnetUS;
        public string commnetJP;
        public string commnetCN;
        public string commnetTW;
        public string commnetDE;
        public string commnetFR;
        public string commnetRU;
        public string commnetES;
        public string commnetPT;
        public string commnetID;
        public string commnetVN;
        public string commnetIR;
        public string commnetMY;
        /// <summary>
        /// Uses the same country choice as the other localized tables. An unlisted or differently
        /// cased code, or null, returns commnetUS.
        /// </summary>
        public string commnet
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return commnetKR;
                    case "JP": return commnetJP;
                    case "CN": return commnetCN;
                    case "TW": return commnetTW;
                    case "DE": return commnetDE;
                    case "FR": return commnetFR;
                    case "RU": return commnetRU;
                    case "ES": return commnetES;
                    case "PT": return commnetPT;
                    case "ID": return commnetID;
                    case "VN": return commnetVN;
                    case "IR": return commnetIR;
                    case "MY": return commnetMY;
                    default: return commnetUS;
                }
            }
        }
    }

    public class RaiseFestivalTable
    {
        public List<RaiseFestivalInfo> raiseFestival = new List<RaiseFestivalInfo>();

        /// <summary>
        /// Matches on festivalidx only, not groupidx, and returns the first matching row or null.
        /// If several rows share a festivalidx, only the first in list order is ever returned.
        /// </summary>
        public RaiseFestivalInfo Find(int festivalidx)
        {
            return raiseFestival.Find(row => row.festivalidx == festivalidx);
        }
    }
}
