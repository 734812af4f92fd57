/*
 * Entry message for the defense mode. The request adds no fields to its base. The reply carries
 * season state, the player's rank, rating and join count, balances, recent and best records,
 * pending rewards, boosters, rankings and start costs.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class EnterDefenseWorldRequestParameter : ClientProtocolGenenal 
	{
		
	}
	
	public class EnterDefenseWorldResultParameter
	{
		public DefenseWorldState seasonstate;
		public int seasonstateRemaintime;
		public int myRank;
		public float myRating = 0.0f;
		public int joinCnt;
		public PlayerDefenseFinance defenseFinance = new PlayerDefenseFinance();
		public DefensePlayScoreRecord recentRecord = new DefensePlayScoreRecord();
		public DefensePlayScoreRecord highRecord = new DefensePlayScoreRecord();
		public List<DefenseRewardContent> rewardlist = new List<DefenseRewardContent>();
		public List<DefenseBoosterDesc> boosterItemList = new List<DefenseBoosterDesc>();
		public List<DefenseRankDesc> rankings = new List<DefenseRankDesc>();
		public List<StartTypeSpendInfo> startTypeList = new List<StartTypeSpendInfo> ();
	}
}
