using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Arena tournament rewards by rank, for players (rankReward) and for cheering
    /// (cheerrankreward). Rows of one rank follow each other; a rank can have several rewards.
    /// </summary>
    public class Arenatournament
    {
        public List<RankReward> rankReward = new List<RankReward>();
        public List<Cheerrankreward> cheerrankreward = new List<Cheerrankreward>();

        public class RankReward
        {
            public int rankidx;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }

        public class Cheerrankreward
        {
            public int rankidx;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }
    }
}
