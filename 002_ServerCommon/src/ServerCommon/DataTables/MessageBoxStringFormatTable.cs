/*
 * Keeps mail title formats in one list and finds one by scanning for a category and reward-type
 * pair. The chosen Node then gives its text in the country's language through format.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Title formats of mail, by mail category and reward type. {0} is the sender and {1} the
    /// reward's name.
    /// </summary>
    public class MessageBoxStringFormatTable
    {
        /// <summary>
        /// Order matters: when two rows hold the same pair, Find returns the earlier one.
        /// </summary>
        public List<Node> list = new List<Node>();

        /// <summary>
        /// The format of category and rewardtype; null when there is none.
        /// </summary>
        public Node Find(int category, int rewardtype)
        {
            // List.Find walks the list from the start and returns the first row with both numbers
            // equal, or null when none matches, so callers must handle null. For example, category
            // 2 with rewardtype 7 needs a row holding exactly 2 and 7.
            return list.Find(row => row.category == category && row.rewardtype == rewardtype);
        }

        public class Node
        {
            public int category;
            public int rewardtype;
            public string formatKR;
            public string formatUS;
            public string formatJP;
            public string formatCN;
            public string formatTW;
            public string formatDE;
            public string formatFR;
            public string formatRU;
            public string formatES;
            public string formatPT;
            public string formatID;
            public string formatVN;
            public string formatIR;
            public string formatMY;

            /// <summary>
            /// An unlisted or null country code gives formatUS. A listed code whose column is null
            /// gives null.
            /// </summary>
            public string format
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return formatKR;
                        case "JP": return formatJP;
                        case "CN": return formatCN;
                        case "TW": return formatTW;
                        case "DE": return formatDE;
                        case "FR": return formatFR;
                        case "RU": return formatRU;
                        case "ES": return formatES;
                        case "PT": return formatPT;
                        case "ID": return formatID;
                        case "VN": return formatVN;
                        case "IR": return formatIR;
                        case "MY": return formatMY;
                        default: return formatUS;
                    }
                }
            }
        }
    }
}
