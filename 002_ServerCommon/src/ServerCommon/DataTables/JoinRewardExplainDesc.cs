/*
 * Holds one join-reward row: three localized texts, each stored as fourteen language columns, and
 * the reward as a type and one value. The three properties, joinString, rewardFormat and comment,
 * each run the same switch on ServerCommonProperties.country on their own, at the moment they are
 * read. They agree on the language only while that code stays the same between reads. No text is
 * formatted or checked here; values are returned as stored.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// What taking part earns, shown in the reward list: the join text, the reward text and
    /// comment, and the reward itself.
    /// </summary>
    public class JoinRewardExplainDesc
    {
        public string joinStringKR;
        public string joinStringUS;
        public string joinStringJP;
        public string joinStringCN;
        public string joinStringTW;
        public string joinStringDE;
        public string joinStringFR;
        public string joinStringRU;
        public string joinStringES;
        public string joinStringPT;
        public string joinStringID;
        public string joinStringVN;
        public string joinStringIR;
        public string joinStringMY;

        /// <summary>
        /// Country codes outside the thirteen cases, including "US" and null, go to joinStringUS. A
        /// matched column left null returns null and does not borrow the US text.
        /// </summary>
        public string joinString
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return joinStringKR;
                    case "JP": return joinStringJP;
                    case "CN": return joinStringCN;
                    case "TW": return joinStringTW;
                    case "DE": return joinStringDE;
                    case "FR": return joinStringFR;
                    case "RU": return joinStringRU;
                    case "ES": return joinStringES;
                    case "PT": return joinStringPT;
                    case "ID": return joinStringID;
                    case "VN": return joinStringVN;
                    case "IR": return joinStringIR;
                    case "MY": return joinStringMY;
                    default: return joinStringUS;
                }
            }
        }

        public string rewardFormatKR;
        public string rewardFormatUS;
        public string rewardFormatJP;
        public string rewardFormatCN;
        public string rewardFormatTW;
        public string rewardFormatDE;
        public string rewardFormatFR;
        public string rewardFormatRU;
        public string rewardFormatES;
        public string rewardFormatPT;
        public string rewardFormatID;
        public string rewardFormatVN;
        public string rewardFormatIR;
        public string rewardFormatMY;

        /// <summary>
        /// Returned as stored, with no string.Format applied here, so the caller must fill any
        /// placeholders it holds. It follows the same country rules as joinString: "VN" gives
        /// rewardFormatVN, and "XX" gives rewardFormatUS.
        /// </summary>
        public string rewardFormat
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return rewardFormatKR;
                    case "JP": return rewardFormatJP;
                    case "CN": return rewardFormatCN;
                    case "TW": return rewardFormatTW;
                    case "DE": return rewardFormatDE;
                    case "FR": return rewardFormatFR;
                    case "RU": return rewardFormatRU;
                    case "ES": return rewardFormatES;
                    case "PT": return rewardFormatPT;
                    case "ID": return rewardFormatID;
                    case "VN": return rewardFormatVN;
                    case "IR": return rewardFormatIR;
                    case "MY": return rewardFormatMY;
                    default: return rewardFormatUS;
                }
            }
        }

        public string commentKR;
        public string commentUS;
        public string commentJP;
        public string commentCN;
        public string commentTW;
        public string commentDE;
        public string commentFR;
        public string commentRU;
        public string commentES;
        public string commentPT;
        public string commentID;
        public string commentVN;
        public string commentIR;
        public string commentMY;

        /// <summary>
        /// Resolved on its own, so a row whose commentFR is null gives null for "FR" even when
        /// joinStringFR and rewardFormatFR are set.
        /// </summary>
        public string comment
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return commentKR;
                    case "JP": return commentJP;
                    case "CN": return commentCN;
                    case "TW": return commentTW;
                    case "DE": return commentDE;
                    case "FR": return commentFR;
                    case "RU": return commentRU;
                    case "ES": return commentES;
                    case "PT": return commentPT;
                    case "ID": return commentID;
                    case "VN": return commentVN;
                    case "IR": return commentIR;
                    case "MY": return commentMY;
                    default: return commentUS;
                }
            }
        }

        /// <summary>
        /// rewardtype and rewardv1 are not localized and read the same under every country code.
        /// This class does not derive the texts above from them.
        /// </summary>
        public RewardType rewardtype;
        public int rewardv1;
    }
}
