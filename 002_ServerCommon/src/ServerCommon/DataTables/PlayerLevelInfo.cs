/*
 * Describes each player level row, with its required exp, counts and per-language text, and wraps
 * the level list with lookups. The comment property picks one of the per-language strings using
 * the shared ServerCommonProperties.country code. The table finds the highest level and a level's
 * keyMax by scanning the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
    public class PlayerLevelDesc
    {
        public int uLv;
        public int needExp;
        public int sprtCnt;
        public int keyMax;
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
        /// Matching is exact and case-sensitive. Any code not listed falls through to commentUS,
        /// including US itself, lowercase codes and null.
        /// </summary>
        public string comment
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR":
                        return commentKR;
                    case "JP":
                        return commentJP;
                    case "CN":
                        return commentCN;
                    case "TW":
                        return commentTW;
                    case "DE":
                        return commentDE;
                    case "FR":
                        return commentFR;
                    case "RU":
                        return commentRU;
                    case "ES":
                        return commentES;
                    case "PT":
                        return commentPT;
                    case "ID":
                        return commentID;
                    case "VN":
                        return commentVN;
                    case "IR":
                        return commentIR;
                    case "MY":
                        return commentMY;
                    default:
                        return commentUS;
                }
            }
        }
    }

    public class PlayerStatusTable
    {        
        public List<PlayerLevelDesc> levellist = new List<PlayerLevelDesc>();
        /// <summary>
        /// Scans every row on each read. It throws InvalidOperationException when levellist is
        /// empty, because LINQ Max has no value to return.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return levellist.Max(row => row.uLv);
            }
        }
        /// <summary>
        /// Takes the first row whose uLv equals _lv. For a level with no row, Find returns null and
        /// reading keyMax throws NullReferenceException.
        /// </summary>
        public int GetKeyMax(int _lv)
        {
            return levellist.Find(row => row.uLv == _lv).keyMax;
        }
    }
}
