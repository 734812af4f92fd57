/*
 * Holds master-data tables as public lists of row objects and answers lookups by scanning those
 * lists linearly on every call. Single-row lookups use List.Find, which returns the first match or
 * null. Multi-row lookups use FindAll, which returns a new list that is empty when nothing
 * matches. Localized text properties choose a column by switching on
 * ServerCommonProperties.country and fall back to the US column for any other code, including
 * null. Related tables, such as decomposition groups and rewards or the four exploration lists,
 * are joined only through shared integer keys.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	/// <summary>
	/// Decomposition rewards are resolved in two steps: a group row maps an equip type, grade and
	/// rarity to a group number, and reward rows carrying that number are the results.
	/// </summary>
	public class EquipDecomposition
	{
		public class Group
		{
			public int equiptype;
			public int grade;
			public int equiprarity;
			/// <summary>
			/// The key that Reward.groupno is matched against in both GetRewardsList overloads.
			/// </summary>
			public int gorupno;
		}
		
		public class Reward
		{
			public int groupno;
			public int rewardtype;
			public int v1;
			public int v2;
			public int rarity;
		}

		public List<Group> groupList = new List<Group>();
		public List<Reward> rewards = new List<Reward>();

		/// <summary>
		/// All three values must match; if several rows match, only the first in list order is
		/// returned, and null is returned when none match.
		/// </summary>
		public Group GetGroup(int equiptype, int grade, int equiprarity)
		{
			return groupList.Find(row => row.equiptype.Equals(equiptype) && row.grade.Equals(grade) && row.equiprarity.Equals(equiprarity));
		}

		/// <summary>
		/// The group must be non-null because its gorupno is read for each reward row; the result
		/// holds every reward with that group number, in table order.
		/// </summary>
		public List<Reward> GetRewardsList(Group group)
		{
			return rewards.FindAll(row => row.groupno.Equals(group.gorupno));
		}

		/// <summary>
		/// Combines GetGroup with the reward filter; callers should pass only combinations present
		/// in groupList, since a null group is dereferenced inside the filter whenever rewards is
		/// non-empty.
		/// </summary>
		public List<Reward> GetRewardsList(int equiptype, int grade, int equiprarity)
		{
			Group group = GetGroup(equiptype, grade, equiprarity);
			return rewards.FindAll(row => row.groupno.Equals(group.gorupno));
		}
	}

	/// <summary>
	/// Turns ErrorCode values into messages in the language selected by
	/// ServerCommonProperties.country.
	/// </summary>
	public class ErrorMsgTable
	{
		public List<Node> list = new List<Node>();
		public class Node
		{
			/// <summary>
			/// Compared against the ErrorCode member name produced by ToString, so the spelling
			/// must match the enum member exactly, case included.
			/// </summary>
			public string errCode;
			public int ierCode;
			
			#region Name
			public string noticesKR;
			public string noticesUS;
			public string noticesJP;
			public string noticesCN;
			public string noticesTW;
			public string noticesDE;
			public string noticesFR;
			public string noticesRU;
			public string noticesES;
			public string noticesPT;
			public string noticesID;
			public string noticesVN;
			public string noticesIR;
			public string noticesMY;
			
			/// <summary>
			/// For example, with country "JP" this returns noticesJP, while a code missing from the
			/// cases, such as "IT", returns noticesUS.
			/// </summary>
			public string notices
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return noticesKR;
						case "US": return noticesUS;
						case "JP": return noticesJP;
						case "CN": return noticesCN;
						case "TW": return noticesTW;
						case "DE": return noticesDE;
						case "FR": return noticesFR;
						case "RU": return noticesRU;
						case "ES": return noticesES;
						case "PT": return noticesPT;
						case "ID": return noticesID;
						case "VN": return noticesVN;
						case "IR": return noticesIR;
						case "MY": return noticesMY;
						default: return noticesUS;
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// When no row exists for the code, the enum's own name is returned, so missing table
		/// entries still yield readable text. A row that exists but has a null column for the
		/// current country returns null.
		/// </summary>
		public string Find(ErrorCode ercode)
		{
			string ercodeString = ercode.ToString();

			Node node =	 list.Find(row => row.errCode == ercodeString);
			if(node == null)
			{
				return ercodeString;
			}

			return node.notices;
		}
	}

	/// <summary>
	/// One event dungeon row; name and explain resolve their language column on each read, so a
	/// change to the country value takes effect without reloading the table.
	/// </summary>
	public class EventDungeonDesc
	{
		public int uidx;
		public int type;

		#region Name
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
		
		public string name
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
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
					default: return nameUS;
				}
			}
		}
		#endregion

		#region Explain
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
		
		public string explain
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR": return explainKR;
					case "US": return explainUS;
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
		#endregion
		
		public int continueDia;
		public int difficult;
		public int needKey;
	}
	
	public class EventDungeonTable
	{
		public List<EventDungeonDesc> dungeonList = new List<EventDungeonDesc>();

		/// <summary>
		/// Returns the first dungeon whose uidx equals idx, or null.
		/// </summary>
		public EventDungeonDesc Find(int idx)
		{
			return dungeonList.Find(row => row.uidx == idx);
		}
	}
	
	/// <summary>
	/// Four exploration lists share e_idx as their join key: one map row, plus any number of rule,
	/// reward and reward-info rows for each map.
	/// </summary>
	public class ExplorationTable
	{
		public class ExplorationMap
		{
			public int e_idx;
			public int basetime;
			public int reducetime;

			// 정렬을 위해 order 변수 추가
			public int order;
			
			#region name
			public string mapnameKR;
			public string mapnameUS;
			public string mapnameJP;
			public string mapnameCN;
			public string mapnameTW;
			public string mapnameDE;
			public string mapnameFR;
			public string mapnameRU;
			public string mapnameES;
			public string mapnamePT;
			public string mapnameID;
			public string mapnameVN;
			public string mapnameIR;
			public string mapnameMY;
			
			public string mapname
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return mapnameKR;
						case "US": return mapnameUS;
						case "JP": return mapnameJP;
						case "CN": return mapnameCN;
						case "TW": return mapnameTW;
						case "DE": return mapnameDE;
						case "FR": return mapnameFR;
						case "RU": return mapnameRU;
						case "ES": return mapnameES;
						case "PT": return mapnamePT;
						case "ID": return mapnameID;
						case "VN": return mapnameVN;
						case "IR": return mapnameIR;
						case "MY": return mapnameMY;
						default: return mapnameUS;
					}
				}
			}
			#endregion
			
			#region limit
			public string limitKR;
			public string limitUS;
			public string limitJP;
			public string limitCN;
			public string limitTW;
			public string limitDE;
			public string limitFR;
			public string limitRU;
			public string limitES;
			public string limitPT;
			public string limitID;
			public string limitVN;
			public string limitIR;
			public string limitMY;
			
			public string limit
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return limitKR;
						case "US": return limitUS;
						case "JP": return limitJP;
						case "CN": return limitCN;
						case "TW": return limitTW;
						case "DE": return limitDE;
						case "FR": return limitFR;
						case "RU": return limitRU;
						case "ES": return limitES;
						case "PT": return limitPT;
						case "ID": return limitID;
						case "VN": return limitVN;
						case "IR": return limitIR;
						case "MY": return limitMY;
						default: return limitUS;
					}
				}
			}
			#endregion
		}
		
		public class ExplorationRule
		{
			public int e_idx;
			public int heroidx;
			public int reducetime;
		}

		public class ExplorationReward
		{
			public int e_idx;
			public RewardType rewardtype;
			public int v1;
			public int v2;
			public int v3;
		}

		public class ExplorationRewardInfo
		{
			public int e_idx;
			public RewardType rewardtype;

			// 2014.07.08 레이지를 위한 필요한 값 추가. 컨텐츠에서만 쓰일가능성이 있음.
			public ASSET_TYPE asset_type;
			public string imgname;
			public int v1;
			// !!! 자연스럽게 컨텐츠에서만 쓰일가능성이 있음.

			#region explains
			public string explainsKR;
			public string explainsUS;
			public string explainsJP;
			public string explainsCN;
			public string explainsTW;
			public string explainsDE;
			public string explainsFR;
			public string explainsRU;
			public string explainsES;
			public string explainsPT;
			public string explainsID;
			public string explainsVN;
			public string explainsIR;
			public string explainsMY;
			
			public string explains
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainsKR;
						case "US": return explainsUS;
						case "JP": return explainsJP;
						case "CN": return explainsCN;
						case "TW": return explainsTW;
						case "DE": return explainsDE;
						case "FR": return explainsFR;
						case "RU": return explainsRU;
						case "ES": return explainsES;
						case "PT": return explainsPT;
						case "ID": return explainsID;
						case "VN": return explainsVN;
						case "IR": return explainsIR;
						case "MY": return explainsMY;
						default: return explainsUS;
					}
				}
			}
			#endregion
		}
		
		
		public List<ExplorationMap>	        map = new List<ExplorationMap>();       //테이블 설정 밑에. urlf임.
		public List<ExplorationRule>        rule = new List<ExplorationRule>();     //테이블 설정 밑에.
		public List<ExplorationReward>      reward = new List<ExplorationReward>(); //테이블 설정 밑에.
		public List<ExplorationRewardInfo>  rewardInfo = new List<ExplorationRewardInfo>(); // 임시임.
		
		/// <summary>
		/// Returns null when no map has this e_idx.
		/// </summary>
		public ExplorationMap GetExplorationMap(int idx)
		{
			return map.Find(row => row.e_idx == idx);
		}
		
		/// <summary>
		/// Returns a fresh list on each call, so changing it does not alter the table.
		/// </summary>
		public List<ExplorationRule>  GetExplorationRuleList(int idx)
		{
			return rule.FindAll(row => row.e_idx == idx);
		}
		public List<ExplorationReward> GetExplorationRewardList(int idx)
		{
			return reward.FindAll(row => row.e_idx == idx);
		}
		public List<ExplorationRewardInfo>  GetExplorationRewardInfoList(int idx)
		{
			return rewardInfo.FindAll(row => row.e_idx == idx);
		}
	}

	/// <summary>
	/// Keeps its own dungeon list, ExDungeonlist, separate from whatever the base table stores, and
	/// adds a list of heroes allowed per entry.
	/// </summary>
	public class ExHeroDungeonTable : HeroDungeonTable
	{
		public List<DungeonListInfo> ExDungeonlist = new List<DungeonListInfo>();

		public class AvailableHero
		{
			public int idx;
			public int heroidx;
		}
		public List<AvailableHero>  heroUse = new List<AvailableHero>();
		
		/// <summary>
		/// Because this is declared with new rather than override, a call through a variable typed
		/// as HeroDungeonTable runs the base version. This version is used only when the static
		/// type is ExHeroDungeonTable. It matches both the rotation group and idx and returns null
		/// if no row matches.
		/// </summary>
		public new DungeonListInfo GetDungeonStageInfo(int group, int didx)
		{
			return ExDungeonlist.Find(row => row.rotationgroup == group && row.idx == didx);
		}
		
		/// <summary>
		/// Returns every hero row registered for this idx, or an empty list when none are.
		/// </summary>
		public List<AvailableHero>  GetAvailableHero(int idx)
		{
			return heroUse.FindAll(row => row.idx == idx);
		}
	}
}
