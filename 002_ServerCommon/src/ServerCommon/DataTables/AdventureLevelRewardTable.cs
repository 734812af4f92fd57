/*
 * Stores reward rows per level index; Find returns every row for one didx as a new list sorted by
 * rdtype, or an empty list when none match.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
	public class AdventureLevelRewardTable
	{
		public List<Node> rewardlist = new List<Node>();
		
		public List<Node> Find(int didx)
		{
			// OrderBy is a stable sort, so rows with the same rdtype keep the order they have in
			// rewardlist.
			return (this.rewardlist.FindAll(row=>row.didx == didx).OrderBy(row=>row.rdtype)).ToList();
		}
		
		public class Node
		{
			public int didx;
			public RewardType rdtype;
			public int rdv1;
			public int rdv2;		
		}
	}
}
