using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
	public class TowerRushTable
	{
		/// <summary>
		/// Tower category row; the csv fields hold localization ids.
		/// </summary>
		public class CateInfo
		{
			public int cateid; // int Yes
			public int maxfloor; // int
			public int type; // int
			public int towerName_csv; // int Yes
			public int explain_csv; // int
			public int bossName_csv; // int
			public string towerName_server; // string Yes
			public string bossIcon; // string Yes
			public int g_idx; // int
			public string effect;
			public int linksummonboss;
			public string textRGB;
		}

		public class TowerTypeInfo
		{
			public int type; // int Yes
			public int csv; // int Yes
			public int maxlevel; // int
		}

		public class LevelInfo
		{
			public int level; // int Yes
			public int explain_csv; // int Yes
		}

		public class FloorInfo
		{
			public int twcate; // int Yes
			public int twfloor;
			public int bBoss; // int Yes
			public string cr_type; // string Yes
			public int cr_v1; // int Yes
			public int cr_v2; // int Yes
			public int ticket; // int
			public int gem; // int
			public int monster1; // int Yes
			public int monster2; // int Yes
			public int monster3; // int Yes
			public int monster4; // int Yes
			public int monster5; // int Yes
			public int monster6; // int Yes
			public int goldPerSecs; // int
			public int attackSpeed;
			public int moveSpeed;

			/// <summary>
			/// Any nonzero bBoss counts as a boss floor.
			/// </summary>
			public bool Boss
			{
				get
				{
					if (bBoss == 0) { return false; }
					return true;
				}
			}

			public RewardType CR_Type
			{
				get
				{
					// Enum.Parse throws on an unknown or null name; both map to None after
					// logging.
					try
					{
						return (RewardType)System.Enum.Parse(typeof(RewardType), cr_type);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] TowerRushTable TowerFloorInfo cr_type : None");
						return RewardType.None;
					}
				}
			}
		}

		public class PieceInfo
		{
			public int cateid; // int Yes
			public int itemidx; // int Yes
			public int needcnt; // int Yes
		}

		public class RewardInfo
		{
			public int cateid; // int
			public int materialidx; // int
			public int orderid; // int
			public int explain_csv; // int
		}

		public class BossLinkedBuffInfo
		{
			public int cateid; // int Yes
			public int floor; // int
			public int buffidx; // int
		}

		public class BuffInfo
		{
			public int buffidx; // int Yes
			public string g_index; // string Yes
			public int skillIdx; // int Yes
			public int optionIdx; // int Yes
			public int skillPower; // int Yes
			public int optionIdx2; // int
			public int skillPower2; // int
			public int explain_csv; // int Yes
		}

		public List<CateInfo> towercatelist = new List<CateInfo>();
		public List<TowerTypeInfo> towertypelist = new List<TowerTypeInfo>();
		public List<LevelInfo> towerlevellist = new List<LevelInfo>();
		public List<FloorInfo> towerlist = new List<FloorInfo>();
		public List<PieceInfo> towerheropiecelist = new List<PieceInfo>();
		public List<RewardInfo> rewardlist = new List<RewardInfo>();
		public List<BossLinkedBuffInfo> bosslinkedbufflist = new List<BossLinkedBuffInfo>();
		public List<BuffInfo> bufflist = new List<BuffInfo>();

		// Start!! SS1-2038 타워보상 전용 코드
		public List<FloorInfo> GetFloorList(int _cateid)
		{
			// Floors of one category, ordered by floor number because row order in the table is
			// not relied on.
			return towerlist.FindAll(row => row.twcate == _cateid).OrderBy(row => row.twfloor).ToList();
		}

		public List<RewardInfo> GetRewardList(int _cateid)
		{
			// Rewards ordered by orderid for display.
			return rewardlist.FindAll(row => row.cateid == _cateid).OrderBy(row => row.orderid).ToList();
		}
		// End!!

		public List<BuffInfo> GetBossLinkeBuffList(int _cateid, int _floor)
		{
			List<BuffInfo> buffInfoList = new List<BuffInfo>();

			var linkedlist = bosslinkedbufflist.FindAll(row => row.cateid == _cateid && row.floor == _floor);
			for (int i = 0; i < linkedlist.Count; ++i)
			{
				var data = bufflist.Find(row => row.buffidx == linkedlist[i].buffidx);
				if (data != null)
				{
					buffInfoList.Add(data);
				}
			}

			return buffInfoList;
		}

		public string GetBuffExplain(int _buffidx)
		{
			string info = string.Empty;

			var data = bufflist.Find(row => row.buffidx == _buffidx);
			if (data != null)
			{
				// Fills the localized text with both skill power values; an unknown buffidx gives
				// an empty string.
				info = SSLocalization.Format("towerReady", data.explain_csv, data.skillPower, data.skillPower2);
			}

			return info;
		}
	}
}
