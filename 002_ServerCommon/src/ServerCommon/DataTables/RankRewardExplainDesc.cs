/*
 * Holds one row of the rank reward list: a rank text, a reward text and a comment, each stored
 * once for each of fourteen languages, plus the reward itself. The rankString, rewardFormat and
 * comment properties each pick one of their fields by ServerCommonProperties.country. They read
 * the country on every get, so changing it switches all three texts without reloading the row.
 * Country codes that are not listed fall back to the US field.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// What a rank earns, shown in the reward list: the rank text, the reward text and comment,
    /// and the reward itself.
    /// </summary>
    public class RankRewardExplainDesc
    {
        /// <summary>
        /// The first of fourteen language copies of the rank text; callers normally read rankString
        /// rather than these fields directly.
        /// </summary>
        public string rankStringKR;
        public string rankStringUS;
        public string rankStringJP;
        public string rankStringCN;
        public string rankStringTW;
        public string rankStringDE;
        public string rankStringFR;
        public string rankStringRU;
        public string rankStringES;
        public string rankStringPT;
        public string rankStringID;
        public string rankStringVN;
        public string rankStringIR;
        public string rankStringMY;

        /// <summary>
        /// This is resolved on each read, so it follows the country value at that moment, not the
        /// value when the row was loaded.
        /// </summary>
        public string rankString
        {
            get
            {
                // There is no "US" case: US and every unlisted code, such as "GB", land in default
                // and return rankStringUS.
                switch (ServerCommonProperties.country)
                {
                    case "KR": return rankStringKR;
                    case "JP": return rankStringJP;
                    case "CN": return rankStringCN;
                    case "TW": return rankStringTW;
                    case "DE": return rankStringDE;
                    case "FR": return rankStringFR;
                    case "RU": return rankStringRU;
                    case "ES": return rankStringES;
                    case "PT": return rankStringPT;
                    case "ID": return rankStringID;
                    case "VN": return rankStringVN;
                    case "IR": return rankStringIR;
                    case "MY": return rankStringMY;
                    default: return rankStringUS;
                }
            }
        }

        /// <summary>
        /// These are the language copies of the reward text. This class returns the chosen copy as
        /// stored and fills nothing into it.
        /// </summary>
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

        public string rewardFormat
        {
            get
            {
                // This uses the same lookup as rankString: thirteen named cases, with
                // rewardFormatUS for US and every other code.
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

        /// <summary>
        /// These are the language copies of the comment shown with the reward, read through the
        /// comment property.
        /// </summary>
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

        public string comment
        {
            get
            {
                // A code such as "KR" returns commentKR, while "US" and unlisted codes return
                // commentUS.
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
        /// The reward does not depend on the country, so every language sees the same reward.
        /// rewardv1 is the value paired with rewardtype, as in the type and v1 pairs of the other
        /// tables.
        /// </summary>
        public RewardType rewardtype;
        public int rewardv1;
    }
}
