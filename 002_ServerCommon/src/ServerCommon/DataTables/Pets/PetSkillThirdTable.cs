using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Awakened pets' passive skills. Names and explanations are indexes into the table's own
    /// text rows (csv).
    /// </summary>
    public class PetSkillThirdTable
    {
        public List<SkillInfo> skillList = new List<SkillInfo>();
        public List<CSVInfo> csv = new List<CSVInfo>();

        public SkillInfo FindSkillData(int skillidx)
        {
            return skillList.Find(row => row.uidx == skillidx);
        }

        /// <summary>
        /// The text of row idx in the current language; empty when there is none.
        /// </summary>
        public string ParseCSVToString(int idx)
        {
            CSVInfo info = csv.Find(row => row.idx == idx);
            if (info == null)
            {
                return string.Empty;
            }
            return info.text;
        }

        /// <summary>
        /// One passive skill: icon and the text rows of its name and explanation.
        /// </summary>
        public class SkillInfo
        {
            public int uidx;
            public string g_idx;
            public int name_csv;
            public int explain_csv;
        }

        /// <summary>
        /// One text row, keyed by idx.
        /// </summary>
        public class CSVInfo
        {
            public int idx;
            public string textKR;
            public string textUS;
            public string textJP;
            public string textCN;
            public string textTW;
            public string textDE;
            public string textFR;
            public string textRU;
            public string textES;
            public string textPT;
            public string textID;
            public string textVN;
            public string textIR;
            public string textMY;

            public string text
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return textKR;
                        case "JP": return textJP;
                        case "CN": return textCN;
                        case "TW": return textTW;
                        case "DE": return textDE;
                        case "FR": return textFR;
                        case "RU": return textRU;
                        case "ES": return textES;
                        case "PT": return textPT;
                        case "ID": return textID;
                        case "VN": return textVN;
                        case "IR": return textIR;
                        case "MY": return textMY;
                        default: return textUS;
                    }
                }
            }
        }
    }
}
