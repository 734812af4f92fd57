/*
 * Holds localized title and description rows for a special shop, each ExplainInfo row storing one
 * title and one explanation per supported country code. The title and explain properties read the
 * shared ServerCommonProperties.country value at each access and return the matching column, so
 * the language returned follows whatever country is set at read time rather than when the row was
 * filled. Rows are kept in the public explain list, which this class only creates empty.
 */
#region using
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.DataTables;

#endregion

namespace ServerCommon.DataTables
{
    public class GeneralGameSpecialShopTable
    {
        #region Table Structs
        /// <summary>
        /// One table row: besides the integer no column, the title and explain fields hold the same
        /// text in fourteen languages, keyed by the country-code suffix of each field name.
        /// </summary>
        public class ExplainInfo
        {
            public int no;
            public string titleKR;
            public string titleUS;
            public string titleJP;
            public string titleCN;
            public string titleTW;
            public string titleDE;
            public string titleFR;
            public string titleRU;
            public string titleES;
            public string titlePT;
            public string titleID;
            public string titleVN;
            public string titleIR;
            public string titleMY;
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
            /// Chooses the title column by exact, case-sensitive match on the country code; for
            /// example "JP" returns titleJP, while "jp", "GB" or a null country all fall to the
            /// default and return titleUS.
            /// </summary>
            public string title
            {
                
                get
                {
                    {
                        switch (ServerCommonProperties.country){
                            case "KR":
                            return titleKR;
                            case "US":
                            return titleUS;
                            case "JP":
                            return titleJP;
                            case "CN":
                            return titleCN;
                            case "TW":
                            return titleTW;
                            case "DE":
                            return titleDE;
                            case "FR":
                            return titleFR;
                            case "RU":
                            return titleRU;
                            case "ES":
                            return titleES;
                            case "PT":
                            return titlePT;
                            case "ID":
                            return titleID;
                            case "VN":
                            return titleVN;
                            case "IR":
                            return titleIR;
                            case "MY":
                            return titleMY;
                            // A matched code whose own column is null or empty is returned as is;
                            // the US text is used only when the code matches none of the cases.
                            default: return titleUS;
                            }
                    }
                }
            }
            /// <summary>
            /// Uses the same country switch and US fallback as title, so for one country value a
            /// row's title and explanation come from the same language.
            /// </summary>
            public string explain
            {
                
                get
                {
                    {
                        switch (ServerCommonProperties.country){
                            case "KR":
                            return explainKR;
                            case "US":
                            return explainUS;
                            case "JP":
                            return explainJP;
                            case "CN":
                            return explainCN;
                            case "TW":
                            return explainTW;
                            case "DE":
                            return explainDE;
                            case "FR":
                            return explainFR;
                            case "RU":
                            return explainRU;
                            case "ES":
                            return explainES;
                            case "PT":
                            return explainPT;
                            case "ID":
                            return explainID;
                            case "VN":
                            return explainVN;
                            case "IR":
                            return explainIR;
                            case "MY":
                            return explainMY;
                            default: return explainUS;
                            }
                    }
                }
            }
        }
        #endregion 
        /// <summary>
        /// Rows of the table; this list named explain is separate from each row's explain property,
        /// which returns that row's localized text.
        /// </summary>
        public List<ExplainInfo> explain = new List<ExplainInfo>();
    }
}
