/*
 * Holds one mission or achievement row. title and explain each choose a language column by the
 * server-wide country code when read. The task, reward and listing fields are plain numbers, with
 * no checks or lookups in this class.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// One mission or achievement: its task (type and two values), its reward and where it is
    /// listed.
    /// </summary>
    public class MissionTaskDesc
    {
        public int idx;
        /// <summary>
        /// category is the MissionJournalCategory enum, while tabCategory below is a plain int.
        /// They are separate fields, and nothing here keeps them in step.
        /// </summary>
        public MissionJournalCategory category;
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

        /// <summary>
        /// Matches exactly on thirteen codes. "US", any other code and null all give titleUS. A
        /// matched code whose column is null returns null.
        /// </summary>
        public string title
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return titleKR;
                    case "JP": return titleJP;
                    case "CN": return titleCN;
                    case "TW": return titleTW;
                    case "DE": return titleDE;
                    case "FR": return titleFR;
                    case "RU": return titleRU;
                    case "ES": return titleES;
                    case "PT": return titlePT;
                    case "ID": return titleID;
                    case "VN": return titleVN;
                    case "IR": return titleIR;
                    case "MY": return titleMY;
                    default: return titleUS;
                }
            }
        }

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
        /// Chosen separately from title, so one can be null while the other is set: for "ID",
        /// titleID may hold text while explainID is null.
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

        public int task_type;
        public int task_v1;
        public int task_v2;
        /// <summary>
        /// reward_type and task_type are plain ints, whereas the shop and friendship rows use the
        /// RewardType enum. Comparing reward_type with a RewardType value needs a cast.
        /// </summary>
        public int reward_type;
        public int reward_v1;
        public string googlecode;
        public int navi;
        public int tabCategory;
        public int groupid;
        public int orderid;
    }
}
