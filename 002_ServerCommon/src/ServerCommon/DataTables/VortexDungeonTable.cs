/*
 * Holds vortex dungeon table rows, including groups, allowed heroes, difficulty levels, monsters,
 * areas, rewards and set-equipment craft data, each in a public list. The lookup methods filter
 * those lists by group, level or difficulty index. Each one returns a new list, which is empty
 * when nothing matches; GetLevelInfo returns null instead.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class VortexDungeonTable
	{
		#region Table Info
		public class GroupInfo
		{
			/// <summary>
			/// Group key; HeroReqInfo, LevelInfo and RewardInfo rows point back to a group through
			/// their own gIdx.
			/// </summary>
			public int gIdx;
			public int bCraft;
			public int titleCSV;
			public int herolimitCSV;
			public string nameKR;
			public string g_index;
			public string bg_index;
			public int getRewardtype;
		}

		public class HeroReqInfo
		{
			public int gIdx;
			public int heroIdx;
			public int coverhero;
		}

		public class LevelInfo
		{
			public int gIdx;
			public int difficult;
			public int difficult_CSV;
			/// <summary>
			/// Level key; MonsterInfo and AreaInfo rows point to a level through lIdx.
			/// </summary>
			public int lIdx;
			public int needKey;
			public int exp;
			public int gold;
			public int ulexp;
			public int rewardgroup;
			public int monstergroup;
		}

		public class MonsterInfo
		{
			public int lIdx;
			public int heroidx; // 실제 몬스터 인덱스가 아님
			public int orderid;
			public int bBoss;
		}

		public class AreaInfo
		{
			public int lIdx;
			public int arOrd;
			public string arRs;

			public int stP;
			public int mc_D;
			public int mc_H;
			public int mc_V;
			public int ac_D;
			public int ac_H;
			public int ac_V;

		}

		public class RewardInfo
		{
			public int gIdx;
			public int difficult;
			public int type;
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

			public string explain
			{
				// Chooses the text column by ServerCommonProperties.country. Any code not listed,
				// including "US", falls back to explainUS.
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
						default:
							return explainUS;
					}
				}
			}
		}
		#endregion

		#region Craft Info
		public class SetEquipPieceInfo
		{
			public int uidx;
			public int exCnt;
			public int craft_Group;
			public RewardType spendType;
			public int spendValue;
			public string resName;
			public int csv;
		}

		public class SetEquipCraftInfo
		{
			public int group_idx;
			public int uidx;
			public int rarity;
			public int setgroup;
			public int equiptype;
		}

		public class SetItemViewInfo
		{
			public int group_idx;
			public int setgroup;
			public int weapon;
			public int armor;
			public int accessory;
			public int csv;
		}
		#endregion

		#region Data List
		public List<GroupInfo> groupList = new List<GroupInfo>();
		public List<HeroReqInfo> heroReqList = new List<HeroReqInfo>();
		public List<LevelInfo> levelList = new List<LevelInfo>();
		public List<MonsterInfo> monsterList = new List<MonsterInfo>();
		public List<AreaInfo> areaList = new List<AreaInfo>();
		public List<RewardInfo> rewardinfo = new List<RewardInfo>();
		public List<SetEquipPieceInfo> setequipPiece = new List<SetEquipPieceInfo>();
		public List<SetEquipCraftInfo> setequipCraft = new List<SetEquipCraftInfo>();
		public List<SetItemViewInfo> setitemView = new List<SetItemViewInfo>();
		#endregion

		/// <summary>
		/// Returns every hero requirement row for the group, in table order.
		/// </summary>
		public List<HeroReqInfo> GetAvailableHeroList(int gIdx)
		{
			return heroReqList.FindAll(row => row.gIdx.Equals(gIdx));
		}

		public List<LevelInfo> GetLevelList(int gIdx)
		{
			return levelList.FindAll(row => row.gIdx.Equals(gIdx));
		}

		/// <summary>
		/// Searches only within the group's levels, so a matching lIdx under a different gIdx gives
		/// null.
		/// </summary>
		public LevelInfo GetLevelInfo(int gIdx, int lIdx)
		{
			return GetLevelList(gIdx).Find(row => row.lIdx.Equals(lIdx));
		}

		/// <summary>
		/// Rows come back in table order, not sorted by orderid.
		/// </summary>
		public List<MonsterInfo> GetMonsterList(int lIdx)
		{
			return monsterList.FindAll(row => row.lIdx.Equals(lIdx));
		}

		/// <summary>
		/// Both the group and the difficulty must match.
		/// </summary>
		public List<RewardInfo> GetRewardInfoList(int gIdx, int difficult)
		{
			return rewardinfo.FindAll(row => row.gIdx.Equals(gIdx) && row.difficult.Equals(difficult));
		}
	}
}
