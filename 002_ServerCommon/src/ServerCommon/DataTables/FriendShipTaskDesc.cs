/*
 * Holds one friendship-task row as public fields. The title property picks the text for the
 * server-wide country code at each read. count, rewardtype, rewardv1 and nextidx are plain data
 * with no checks here.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// One friendship task (recommend or social invitation): the count to reach, its reward and
    /// the task that follows it.
    /// </summary>
    public class FriendShipTaskDesc
    {
        public int idx;
        public int taskid;
        public int count;
        public RewardType rewardtype;
        public int rewardv1;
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
        /// Country "TW" returns titleTW. A code outside the thirteen cases, or a null code, returns
        /// titleUS. The match is exact, so "tw" also gets titleUS, and a null titleTW stays null.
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

        public int nextidx;
    }
}
