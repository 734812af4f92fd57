/*
 * Hero dungeon data: stage rows, rotation group names, clear rewards, accumulated clear-count
 * rewards and key purchase rows, each in a public list that starts empty. Stages are found by
 * rotation group plus index, and reward lists by a single index through FindAll. Localized names
 * and explanations use ServerCommonProperties.country with the US field as fallback. The
 * group-name lookup reads the name straight from the found row, so it needs a row to exist for the
 * group.
 */
using System.Collections.Generic;


namespace ServerCommon.DataTables
{
	public class HeroDungeonTable
	{
		public class DungeonListInfo
		{
			public int rotationgroup = 0;
			public int idx = 0;
			public int exp = 0;
			public int gold = 0;
			public int ulexp = 0;
			public int rewardgroup = 0;
			/// <summary>
			/// Typed as RewardType and defaulting to the enum's zero value until loaded.
			/// </summary>
			public RewardType EFT = 0;
			public int EFV = 0;
			public int enterlimit = 0;
			public int preudix = 0;
			public string img;
			public string boss;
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
			/// Unmatched or null country codes return explainUS.
			/// </summary>
			public string explain
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR":
							return explainKR;
						case "JP":
							return explainJP;
						case "CN":
							return explainCN;
						case "TW":
							return explainTW;
						case "US":
							return explainUS;
						case "DE":
							return explainDE;
						case "FR":
							return explainFR;
						case "RU":
							return explainRU;
						case "ES":
							return explainES;
						case "PT":
							return explainPT;
						case "ID":
							return explainID;
						case "VN":
							return explainVN;
						case "IR":
							return explainIR;
						case "MY":
							return explainMY;
					}
					return explainUS;
				}
			}
		}
		
		public class DungeonGroupInfo
		{
			public int rotationgroup = 0;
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

			/// <summary>
			/// Same country switch, returning nameUS when no case matches.
			/// </summary>
			public string name
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR":
							return nameKR;
						case "JP":
							return nameJP;
						case "CN":
							return nameCN;
						case "TW":
							return nameTW;
						case "US":
							return nameUS;
						case "DE":
							return nameDE;
						case "FR":
							return nameFR;
						case "RU":
							return nameRU;
						case "ES":
							return nameES;
						case "PT":
							return namePT;
						case "ID":
							return nameID;
						case "VN":
							return nameVN;
						case "IR":
							return nameIR;
						case "MY":
							return nameMY;
					}
					return nameUS;
				}
			}
		}

		public class ClearRewardInfo
		{
			public int uidx = 0;
			public int reward_type = 0;
			public int reward_v1 = 0;
			public int reward_v2 = 0;
		}

		public class AccrueRewardInfo
		{
			public int idx = 0;
			public int clrcount = 0;
			public int rewardtype = 0;
			public int v1 = 0;
			public int v2 = 0;
			public string g_index;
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
			/// Same country switch, returning explainUS when no case matches.
			/// </summary>
			public string explain
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR":
							return explainKR;
						case "JP":
							return explainJP;
						case "CN":
							return explainCN;
						case "TW":
							return explainTW;
						case "US":
							return explainUS;
						case "DE":
							return explainDE;
						case "FR":
							return explainFR;
						case "RU":
							return explainRU;
						case "ES":
							return explainES;
						case "PT":
							return explainPT;
						case "ID":
							return explainID;
						case "VN":
							return explainVN;
						case "IR":
							return explainIR;
						case "MY":
							return explainMY;
					}
					return explainUS;
				}
			}
		}

		public class BuyKeyInfo
		{
			public int entercnt = 0;
			public RewardType rewardtype = 0;
			public int spenddia = 0;
			public int salepercent = 0;
			public int defalutdia = 0;
		}

		
		public List<DungeonListInfo> dungeonlist = new List<DungeonListInfo>();	
		public List<AccrueRewardInfo> accumulateReward = new List<AccrueRewardInfo>();
		public List<DungeonGroupInfo> dungeoninfo = new List<DungeonGroupInfo>();
		public List<ClearRewardInfo> rewardinfo = new List<ClearRewardInfo>();
		/// <summary>
		/// Holds BuyKeyInfo rows, each giving an entry count with its diamond cost and sale
		/// percentage.
		/// </summary>
		public List<BuyKeyInfo> dungeoninit = new List<BuyKeyInfo>();


		/// <summary>
		/// Both rotation group and idx must match. Returns the first such row, or null.
		/// </summary>
		public DungeonListInfo GetDungeonStageInfo( int group, int didx )
		{
			return dungeonlist.Find( row=> row.rotationgroup == group && row.idx == didx );
		}
		
		/// <summary>
		/// Precondition: dungeoninfo must hold a row for the group, because .name is read on the
		/// Find result without a check.
		/// </summary>
		public string GetDungeonGroupName( int group )
		{
			return dungeoninfo.Find( row=>row.rotationgroup == group ).name;
		}

		/// <summary>
		/// Matches on ClearRewardInfo.uidx. Returns every matching row, or an empty list.
		/// </summary>
		public List<ClearRewardInfo> GetClearRewardList( int idx )
		{
			return rewardinfo.FindAll( row=> row.uidx == idx );
		}

		/// <summary>
		/// Matches on AccrueRewardInfo.idx and returns all tiers in list order, so rows with
		/// different clrcount values come back together.
		/// </summary>
		public List<AccrueRewardInfo> GetAccrueRewardList( int idx )
		{
			return accumulateReward.FindAll( row=> row.idx == idx );
		}
	
	}
}
