/*
 * Guild data tables: level rows, check-in rewards, buff descriptions and missions, each held in a
 * public list. A buff row stores its effect as text in buffValue and buffTargetRoleTypeList.
 * InitOnce swaps full-width braces and ditto marks back to ASCII braces and quotes, then
 * deserializes that text with Json.NET into the row's GuildBuffProcessor. FindGuildBuffDesc calls
 * InitOnce before each lookup. Localized title and explanation properties choose a per-language
 * field by ServerCommonProperties.country and fall back to the US field. CopyGuildBuffDesc copies
 * a row's text and numbers into an existing object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
	/// <summary>
	/// Built by deserializing a buff row's buffValue, so its JSON member names must match rewards,
	/// cua and mod. The role list is assigned afterwards from a separate column.
	/// </summary>
	public class GuildBuffProcessor
	{ 
		public RewardBuffModifier rewards = null;
		public CombatUnitAbilities cua = null;
		public CombatUnitAbilityMods mod = null;
		public List<HeroCombatRoleType> buffTargetRoleTypeList = null;

		/// <summary>
		/// IsMatch reads buffTargetRoleTypeList directly. It therefore depends on InitOnce having
		/// filled the list before it is called.
		/// </summary>
		public bool IsMatch(HeroCombatRoleType ht)
		{
			return buffTargetRoleTypeList.Contains(ht);
		}
	}

	public class GuildLevelList
	{
		public int lv;
		public int checkinIdx;
		public int maxMember;
		public int needGP;
		public int buffStepCap;
		public int buffMaxPoint;
		public int maxGP;
	}

	public class GuildCheckRewardList
	{
		public int ridx;
		public int rewardidx;
		public int reward_type;
		public int reward_v1;
		public int reward_v2;
	}

	public class GuildBuffDesc
	{
		public int step;
		public int guildlv;
		public int buffIdx;
		public int bufflv;
		/// <summary>
		/// Processor JSON written with full-width braces and ditto marks in place of ASCII braces
		/// and double quotes. InitOnce converts them back before parsing.
		/// </summary>
		public string buffValue = string.Empty;
		/// <summary>
		/// JSON array of HeroCombatRoleType values, in the same character encoding as buffValue,
		/// which InitOnce parses into processor.buffTargetRoleTypeList.
		/// </summary>
		public string buffTargetRoleTypeList = string.Empty;

		public string buffIconName;
		public int spendPoint;
		public int initiateDiamond;

		public string explains
		{
			get
			{
				// Matches the two-letter country code exactly. Any other code, or null, falls
				// through to the US text; for example "GB" returns explainsUS.
				switch (ServerCommonProperties.country)
				{
					case "KR":
						return explainsKR;
					case "JP":
						return explainsJP;
					case "CN":
						return explainsCN;
					case "TW":
						return explainsTW;
					case "US":
						return explainsUS;
					case "DE":
						return explainsDE;
					case "FR":
						return explainsFR;
					case "RU":
						return explainsRU;
					case "ES":
						return explainsES;
					case "PT":
						return explainsPT;
					case "ID":
						return explainsID;
					case "VN":
						return explainsVN;
					case "IR":
						return explainsIR;
					case "MY":
						return explainsMY;
				}
				return explainsUS;
			}
		}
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

		public string title
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR":
						return titleKR;
					case "JP":
						return titleJP;
					case "CN":
						return titleCN;
					case "TW":
						return titleTW;
					case "US":
						return titleUS;
					case "DE":
						return titleDE;
					case "FR":
						return titleFR;
					case "RU":
						return titleRU;
					case "ES":
						return titleES;
					case "PT":
						return titlePT;
					case "ID":
						return titleID;
					case "VN":
						return titleVN;
					case "IR":
						return titleIR;
					case "MY":
						return titleMY;
				}
				return titleUS;
			}
		}
		public string titleKR;
		public string titleUS;
		public string titleJP;
		public string titleCN;
		public string titleTW;
		public string titleDE;
		public string titleFR;
		public string titleRU;
		public string titleES;
		public string titlePT;
		public string titleID;
		public string titleVN;
		public string titleIR;
		public string titleMY;

        /// <summary>
        /// Not part of the table data. It stays null until InitOnce builds it from buffValue.
        /// </summary>
        public GuildBuffProcessor processor;
	}

	public class GuildMission
    {
		public int gmissionidx;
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

		public int gmissiontask;
		public int gmissionprogress;
		public int guildpoint;

		public string titleKR;
		public string titleUS;
		public string titleJP;
		public string titleCN;
		public string titleTW;
		public string titleDE;
		public string titleFR;
		public string titleRU;
		public string titleES;
		public string titlePT;
		public string titleID;
		public string titleVN;
		public string titleIR;
		public string titleMY;

		public int takeGuildCoin;

		/// <summary>
		/// Same country switch as GuildBuffDesc, with the US field returned for unmatched codes.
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

		public string title
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR":
						return titleKR;
					case "JP":
						return titleJP;
					case "CN":
						return titleCN;
					case "TW":
						return titleTW;
					case "US":
						return titleUS;
					case "DE":
						return titleDE;
					case "FR":
						return titleFR;
					case "RU":
						return titleRU;
					case "ES":
						return titleES;
					case "PT":
						return titlePT;
					case "ID":
						return titleID;
					case "VN":
						return titleVN;
					case "IR":
						return titleIR;
					case "MY":
						return titleMY;
				}
				return titleUS;
			}
		}
	}

	public class GuildTable
	{
		

		/// <summary>
		/// Read at the start of InitOnce. When it is true, the conversion loop is skipped.
		/// </summary>
		protected bool bInitOnce = false;
		public List<GuildLevelList> levelList = new List<GuildLevelList>();
		public List<GuildCheckRewardList> checkInRewardList = new List<GuildCheckRewardList>();
		public List<GuildBuffDesc> buffList = new List<GuildBuffDesc>();

		


		public List<GuildMission> guildMission = new List<GuildMission>();

		/// <summary>
		/// Throws a NullReferenceException when no row has the buff index, since src is used
		/// unchecked. Only the first row with that index is copied, and the processor is not
		/// copied, so copydesc keeps its old value for it.
		/// </summary>
		public GuildBuffDesc CopyGuildBuffDesc(int buffIdx, GuildBuffDesc copydesc)
		{
			GuildBuffDesc src = buffList.Find(row => row.buffIdx == buffIdx);
			copydesc.buffIconName = src.buffIconName;
			copydesc.buffIdx = src.buffIdx;
			copydesc.bufflv = src.bufflv;
			copydesc.explainsCN = src.explainsCN;
			copydesc.explainsDE = src.explainsDE;
			copydesc.explainsFR = src.explainsFR;
			copydesc.explainsJP = src.explainsJP;
			copydesc.explainsKR = src.explainsKR;
			copydesc.explainsRU = src.explainsRU;
			copydesc.explainsTW = src.explainsTW;
			copydesc.explainsUS = src.explainsUS;
			copydesc.explainsES = src.explainsES;
			copydesc.explainsPT = src.explainsPT;
			copydesc.explainsID = src.explainsID;
			copydesc.explainsVN = src.explainsVN;
			copydesc.explainsIR = src.explainsIR;
			copydesc.explainsMY = src.explainsMY;
			copydesc.guildlv = src.guildlv;
			copydesc.initiateDiamond = src.initiateDiamond;
			copydesc.spendPoint = src.spendPoint;
			copydesc.step = src.step;
			copydesc.titleCN = src.titleCN;
			copydesc.titleDE = src.titleDE;
			copydesc.titleFR = src.titleFR;
			copydesc.titleJP = src.titleJP;
			copydesc.titleKR = src.titleKR;
			copydesc.titleRU = src.titleRU;
			copydesc.titleTW = src.titleTW;
			copydesc.titleUS = src.titleUS;
			copydesc.titleES = src.titleES;
			copydesc.titlePT = src.titlePT;
			copydesc.titleID = src.titleID;
			copydesc.titleVN = src.titleVN;
			copydesc.titleIR = src.titleIR;
			copydesc.titleMY = src.titleMY;
			return copydesc;
		}

		/// <summary>
		/// InitOnce runs first so that the returned row's processor is built. The row must match
		/// both index and level, and the result is null when none does.
		/// </summary>
		public GuildBuffDesc FindGuildBuffDesc(int buffIdx, int bufflv)
		{
			InitOnce();
			GuildBuffDesc found = buffList.Find(row => row.buffIdx == buffIdx && row.bufflv == bufflv );
			return found;
		}
		
		/// <summary>
		/// Returns the level-1 rows of one step sorted by buffIdx. OrderBy is stable, so rows with
		/// equal buffIdx keep their list order.
		/// </summary>
		public List<GuildBuffDesc> FindBaseByStep(int step)
		{
			return buffList.FindAll(row => row.step == step && row.bufflv == 1).OrderBy(row => row.buffIdx).ToList();
		}

		protected void InitOnce()
		{
			if (bInitOnce)
				return;

			for (int i = 0; i < buffList.Count; ++i)
			{
				buffList[i].processor = Newtonsoft.Json.JsonConvert.DeserializeObject<GuildBuffProcessor>(buffList[i].buffValue.Replace('｛', '{').Replace('｝', '}').Replace('〃', '"'));
				// This line must follow the one above because it writes into the processor just
				// created. The separate role-list column replaces any buffTargetRoleTypeList that
				// the buffValue JSON carried.
				buffList[i].processor.buffTargetRoleTypeList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HeroCombatRoleType>>(buffList[i].buffTargetRoleTypeList.Replace( '｛', '{').Replace( '｝', '}').Replace('〃', '"' ));
			}
        }

		/// <summary>
		/// Treats the number of rows sharing a buff index as the maximum level, which assumes one
		/// row per level. For example, rows for levels 1 to 5 give 5, and an unknown index gives 0.
		/// </summary>
		public int FindGuildBuffMaxLevel(int _buffidx)
		{
			List<GuildBuffDesc> _list = buffList.FindAll( row=> row.buffIdx == _buffidx );
			return _list.Count;
		}
    }
}
