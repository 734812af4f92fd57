/*
 * Holds the world arena ranking tables as six public lists of row classes. The rows keep raw
 * integer columns and expose typed or derived views of them. RankInfo divides its stored percent
 * bounds by 10 and compares league with nextleague to report a move up, down or none. The reward
 * rows cast their integer reward type to RewardType. GetArenaRankMaxRankInfo reads the first
 * gradechecklist row without searching, so the order in which rows are added matters.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DataTables
{
	public class WorldArenaRankTable
	{
		public List<GradeInfo> grade = new List<GradeInfo>();
		public List<RewardInfo> graderewards = new List<RewardInfo>();
		public List<RankInfo> gradechecklist = new List<RankInfo>();
		public List<JoinRewardInfo> joinrewards = new List<JoinRewardInfo>();
		public List<ChatGradeInfo> gradechat = new List<ChatGradeInfo>();
		public List<LeagueInfo> league = new List<LeagueInfo>();
		
		public class GradeInfo
		{
			public int grade;
			public string g_index;
			/// <summary>
			/// Same country lookup as the other localized getters: unlisted codes return nameUS.
			/// </summary>
			public string name { get {
				switch (ServerCommonProperties.country) {
					case "KR": return nameKR;
					case "US": return nameUS;
					case "JP": return nameJP;
					case "CN": return nameCN;
					case "TW": return nameTW;
					case "DE": return nameDE;
					case "FR": return nameFR;
					case "RU": return nameRU;
					case "ES": return nameES;
					case "PT": return namePT;
					case "ID": return nameID;
					case "VN": return nameVN;
					case "IR": return nameIR;
					case "MY": return nameMY;
					default  : return nameUS;
				}
				
			} }  
			public string nameKR;
			public string nameUS;
			public string nameJP;
			public string nameCN;
			public string nameTW;
			public string nameDE;
			public string nameFR;
			public string nameRU;
			public string nameES;
			public string namePT;
			public string nameID;
			public string nameVN;
			public string nameIR;
			public string nameMY;
		}
		
		public class RewardInfo
		{
			public int grade;
			public int rewardtype;
			public int v1;
			public int v2;
			public int v3;
			
			public RewardType Rewardtype { 
				get{
					try
					{
						return (RewardType)this.rewardtype;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] WorldArenaRankTable RewardInfo rewardtype : None");
						return RewardType.None;
					}						
				}
			}		
		}
		
		public class RankInfo
		{
			public int league;
			public int grade;
			public int rankmin;
			public int rankmax;
			public int rankpercent_min;
			public int rankpercent_max;
			public int rankpoint;
			public int nextleague;
			public int limit;
			
			public ServerCommon.Enums.WorldArenaLeague League { 
				get{
					try
					{
						return (ServerCommon.Enums.WorldArenaLeague)league;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] WorldArenaRankTable RankInfo League : None");
						return ServerCommon.Enums.WorldArenaLeague.NONE;
					}						
				}
			}
			
			/// <summary>
			/// Divides the stored integer by 10 to get a float, so 125 becomes 12.5 and 5 becomes
			/// 0.5; RankPer_Max below does the same with rankpercent_max.
			/// </summary>
			public float RankPer_Min { 
				get { 
					return rankpercent_min / 10.0f; 
				} 
			}		
			
			public float RankPer_Max { 
				get { 
					return rankpercent_max / 10.0f; 
				} 
			}			
						
			/// <summary>
			/// Derived only from the two league numbers: league 2 with nextleague 3 gives Up,
			/// league 3 with nextleague 2 gives Down, and equal values give None, so moving to a
			/// larger league number counts as going up.
			/// </summary>
			public eLeagueChange LeagueChange 
			{
				get 
				{
					if(this.league < this.nextleague)
					{
						return eLeagueChange.Up;
					}
					else if(this.league > this.nextleague)
					{
						return eLeagueChange.Down;
					}
					else
					{
						return eLeagueChange.None;
					}
				}
			}			
			
			public eWorldArenaGradeLimit Limit { 
				get{
					try
					{
						return (eWorldArenaGradeLimit)this.limit;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] WorldArenaRankTable RankInfo limit : None");
						return eWorldArenaGradeLimit.None;
					}						
				}
			}			
		}
		
		public class JoinRewardInfo
		{
			public int idx;
			public int joincnt;
			public int rewardtype;
			public int v1;
			public int v2;
			public int v3;
			
			public RewardType Rewardtype { 
				get{
					try
					{
						return (RewardType)this.rewardtype;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] WorldArenaInfoTable JoinRewardInfo rewardtype : None");
						return RewardType.None;
					}						
				}
			}
		}
		
		public class ChatGradeInfo
		{
			public int chatgrade;
			public string color;
		}
		
		public class LeagueInfo
		{
			public int leagueidx;
			public string gidx_small;
			public string gidx_big;
			public int leaguename_csv;			
		}
		
		/// <summary>
		/// Relies on the table listing the wanted entry first, since it returns index 0 without
		/// searching; an empty gradechecklist makes the indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public RankInfo GetArenaRankMaxRankInfo()
		{
			return this.gradechecklist[0];
		}
	}
}
