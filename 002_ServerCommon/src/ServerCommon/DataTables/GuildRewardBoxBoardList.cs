/*
 * Holds one row of reward board data: an index, an order, an icon name, a reward type, and a
 * description and a title in fourteen language columns each. The explain and title properties
 * choose one of those columns from the process-wide ServerCommonProperties.country code. Every
 * reader of the row therefore gets the text for the configured country without picking a column
 * itself.
 */
namespace ServerCommon.DataTables {
    public class GuildRewardBoxBoardList {
        public int	rewardIdx; // 인덱스
        public int	orderid;
        public string	iconname;
        /// <summary>
        /// There is one column per country code, and the explain property chooses among them; a
        /// column the table leaves unset stays null.
        /// </summary>
        public string	explain_KR;
        public string	explain_US;
        public string	explain_JP;
        public string	explain_CN;
        public string	explain_TW;
        public string	explain_DE;
        public string	explain_FR;
        public string	explain_RU;
        public string	explain_ES;
        public string	explain_PT;
        public string	explain_ID;
        public string	explain_VN;
        public string	explain_IR;
        public string	explain_MY;

        /// <summary>
        /// The country is read again on every get, so changing ServerCommonProperties.country also
        /// affects rows already loaded. Matching is exact and case-sensitive: "JP" returns
        /// explain_JP, while "jp", "GB" or a null country all reach the default and return
        /// explain_US. If the chosen column is null, null is returned, with no fallback to the US
        /// text.
        /// </summary>
        public string explain {
            get {
                switch (ServerCommonProperties.country) {
                case "KR":
                    return explain_KR;
                case "JP":
                    return explain_JP;
                case "CN":
                    return explain_CN;
                case "TW":
                    return explain_TW;
                case "DE":
                    return explain_DE;
                case "FR":
                    return explain_FR;
                case "RU":
                    return explain_RU;
                case "ES":
                    return explain_ES;
                case "PT":
                    return explain_PT;
                case "ID":
                    return explain_ID;
                case "VN":
                    return explain_VN;
                case "IR":
                    return explain_IR;
                case "MY":
                    return explain_MY;
                default:
                    return explain_US;
                }
            }
        }

        /// <summary>
        /// The title columns use the same fourteen country codes as the explain columns, but their
        /// names have no underscore.
        /// </summary>
        public string	TitleKR;
        public string	TitleUS;
        public string	TitleJP;
        public string	TitleCN;
        public string	TitleTW;
        public string	TitleDE;
        public string	TitleFR;
        public string	TitleRU;
        public string	TitleES;
        public string	TitlePT;
        public string	TitleID;
        public string	TitleVN;
        public string	TitleIR;
        public string	TitleMY;

        /// <summary>
        /// This uses the same selection as explain: country "DE" returns TitleDE, and any code not
        /// listed returns TitleUS.
        /// </summary>
        public string title {
            get {
                switch (ServerCommonProperties.country) {
                case "KR":
                    return TitleKR;
                case "JP":
                    return TitleJP;
                case "CN":
                    return TitleCN;
                case "TW":
                    return TitleTW;
                case "DE":
                    return TitleDE;
                case "FR":
                    return TitleFR;
                case "RU":
                    return TitleRU;
                case "ES":
                    return TitleES;
                case "PT":
                    return TitlePT;
                case "ID":
                    return TitleID;
                case "VN":
                    return TitleVN;
                case "IR":
                    return TitleIR;
                case "MY":
                    return TitleMY;
                default:
                    return TitleUS;
                }
            }
        }

        public int	RewardType;
    }
}
