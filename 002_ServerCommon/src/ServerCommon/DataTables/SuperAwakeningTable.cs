using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Super awakening: which hero becomes which (rules), the cost of each rule (cost rows share
    /// the rule's idx), imbue costs, and where a material drops (navi).
    /// </summary>
    public class SuperAwakeningTable
    {
        public List<Rules> rules = new List<Rules>();
        public class Rules
        {
            public int idx;
            public int heroidx;
            public int nextheroidx;
        }

        public List<Cost> cost = new List<Cost>();
        public class Cost
        {
            public int idx;
            public RewardType rewardtype;
            public int v1;
            public int v2;
            public int value;
        }

        public List<Imbue> Imbuecost = new List<Imbue>();
        public class Imbue
        {
            public int idx;
            public RewardType RewardType;
            public int v1;
        }

        public List<Navi> navi = new List<Navi>();
        public class Navi
        {
            public int uidx;
            public int rotationidx;
        }
    }
}
