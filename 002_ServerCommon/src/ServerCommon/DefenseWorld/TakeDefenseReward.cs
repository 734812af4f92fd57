/*
 * Claims defense rewards: the request lists DefenseRewardContent entries by manidx, and the reply
 * gives season state, the points added and the updated defense balances.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	/////////////// Start REQ & ACK /////////////////
	public class TakeDefenseRewardRequestParameter : ClientProtocolGenenal
	{
		public List<DefenseRewardContent> rewardlist = new List<DefenseRewardContent>();
	}
	
	public class TakeDefenseRewardResultParameter
	{
		public DefenseWorldState seasonstate;
		public int seasonstateRemaintime;
		public int addPoint;
		public PlayerDefenseFinance defenseFinance = new PlayerDefenseFinance();
	}

}
