using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Awakening dungeons: groups, stages, rewards, entry prices and the synastry hero dictionary.
    /// Titles and texts are indexes into the table's own text rows (csv).
    /// </summary>
    public class AwakeningDungeonTable
    {
        public List<GroupInfo> dungeongroup = new List<GroupInfo>();
        public List<DungeonInfo> dungeon = new List<DungeonInfo>();
        public List<DungeonRewardInfo> reward = new List<DungeonRewardInfo>();
        public List<AccureRewardInfo> accurereward = new List<AccureRewardInfo>();
        public List<CashEnterInfo> cashenter = new List<CashEnterInfo>();
        public List<SynastryDictionaryList> synastrydic = new List<SynastryDictionaryList>();
        public List<CSVInfo> csv = new List<CSVInfo>();

        /// <summary>
        /// The text of row idx in the current language; empty when there is none.
        /// </summary>
        public string GetCSVToString(int idx)
        {
            CSVInfo info = csv.Find(row => row.idx == idx);
            return info == null ? string.Empty : info.text;
        }

        /// <summary>
        /// The stages of dungeon group dungeon_group, in stage order.
        /// </summary>
        public List<DungeonInfo> GetDungeonInfoList(int dungeon_group)
        {
            List<DungeonInfo> result = dungeon.FindAll(row => row.dungeon_group == dungeon_group);
            result.Sort((a, b) => a.stageno.CompareTo(b.stageno));
            return result;
        }

        /// <summary>
        /// The clear rewards of stage didx.
        /// </summary>
        public List<DungeonRewardInfo> GetDungeonRewardList(int didx)
        {
            return reward.FindAll(row => row.didx == didx);
        }

        /// <summary>
        /// The stage's reward text; with bValue only the amounts (v2) of its rewards, joined by
        /// ", ".
        /// </summary>
        public string GetRewardExplain(int didx, bool bValue = false)
        {
            if (bValue)
            {
                List<DungeonRewardInfo> list = GetDungeonRewardList(didx);
                List<string> values = new List<string>();
                for (int i = 0; i < list.Count; i++)
                {
                    values.Add(list[i].v2.ToString());
                }
                return string.Join(", ", values.ToArray());
            }

            DungeonInfo info = dungeon.Find(row => row.didx == didx);
            return info == null ? string.Empty : GetCSVToString(info.reward_csv);
        }

        /// <summary>
        /// The group's title followed by the stage number.
        /// </summary>
        public string GetDungeonTitle(int dungeon_group, int stageno)
        {
            GroupInfo group = dungeongroup.Find(row => row.dungeon_group == dungeon_group);
            if (group == null)
            {
                return stageno.ToString();
            }
            return string.Format("{0} {1}", GetCSVToString(group.title_csv), stageno);
        }

        /// <summary>
        /// A dungeon group as listed in the lobby: its title, images, name colour ("r|g|b") and
        /// the synastry of its monsters.
        /// </summary>
        public class GroupInfo
        {
            public int dungeon_group;
            public int orderidx;
            public int title_csv;
            public string bgImg;
            public string iconImg;
            public string textRGB;
            public int synastry;
        }

        /// <summary>
        /// One stage (didx) of a group.
        /// </summary>
        public class DungeonInfo
        {
            public int didx;
            public int dungeon_group;
            public int stageno;
            public int ingame_csv;
            public int reward_csv;
            public string bossImg;
        }

        /// <summary>
        /// One clear reward of stage didx.
        /// </summary>
        public class DungeonRewardInfo
        {
            public int didx;
            public RewardType Rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// One reward of the accumulated-clear reward list.
        /// </summary>
        public class AccureRewardInfo
        {
            public RewardType Rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// The price of the entercnt-th bought entry: defaultdia before, spenddia of currency
        /// Rewardtype.
        /// </summary>
        public class CashEnterInfo
        {
            public int entercnt;
            public RewardType Rewardtype;
            public int defaultdia;
            public int spenddia;
        }

        /// <summary>
        /// A hero (idx) of synastry, shown in the dungeon's hero dictionary.
        /// </summary>
        public class SynastryDictionaryList
        {
            public int synastry;
            public int idx;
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
