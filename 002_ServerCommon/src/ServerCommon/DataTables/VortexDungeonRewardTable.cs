/*
 * Holds reward rows in a list and returns the ones that match a given didx, sorted by reward type.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
    public class VortexDungeonRewardTable
    {
        public class Node
        {
            public int didx;
            public RewardType rdtype; // RewardType enum
            public int rdv1;
            public int rdv2;
        }
        public List<Node> rewardlist = new List<Node>();

        public List<Node> Find(int didx)
        {
            // FindAll returns an empty list when nothing matches. OrderBy is stable, so rows with
            // equal rdtype keep their list order.
            return rewardlist.FindAll(row => row.didx == didx).OrderBy(row => row.rdtype).ToList();
        }
    }
}
