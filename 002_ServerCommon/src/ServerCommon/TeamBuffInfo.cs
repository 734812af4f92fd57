/*
 * Data-table row for a team buff: five numbered ints plus clist, a run of int stat fields, the
 * apply scope, list order and registration reward, and ten per-country names. It holds no logic
 * beyond setname choosing one name; SynastryBuffInfo extends it.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class TeamBuffInfo
	{
		public long uidx;

		public int c1;
		public int c2;
		public int c3;
		public int c4;
		public int c5;
		public List<int> clist = new List<int>();

		public int AddAtkPow;
		public int AddDefPow;
		public int AddMaxLife;
		public int AddCriChance;
		public int AddDodge;
		public int AddCCRes;
		public int AddAtkSpd;
		public int AddMovSpd;
		public int AddSkillPow;
		public int AddResFD;
		public int AddResID;
		public int AddResPD;
		public int AddResED;
		public int AddResWD;
		public int AddResAll;
		public int AddRresMelee;
		public int AddResRanged;
		public int AddSkill2sec;
		public int AddSumtime;
		public int AddIgnoreEnArmor;
		public int AdddecSkillCool;
		public int IncRateAtkPow;
		public int IncRateDefPow;
		public int IncRateMaxHP;
		public int SkillPowIncRate;

		/// <summary>The contents the buff applies in (0: all).</summary>
		public ServerCommon.Enums.TeamBuffApplyType ApplyType;
		/// <summary>The order the register list shows the buff in.</summary>
		public int order;
		/// <summary>The reward for registering the buff: its RewardType and amount.</summary>
		public int rvd_t;
		public int rvd_v1;

		/// <summary>
		/// Chooses by ServerCommonProperties.country: for example "JP" returns setnameJP, while any
		/// code not listed, including null, falls through to setnameUS. The result is null when the
		/// chosen field was never filled.
		/// </summary>
		public string setname { get {
			switch (ServerCommonProperties.country) {
				case "KR": return setnameKR;
				case "US": return setnameUS;
				case "JP": return setnameJP;
				case "CN": return setnameCN;
				case "TW": return setnameTW;
				case "DE": return setnameDE;
				case "FR": return setnameFR;
				case "RU": return setnameRU;
				case "ES": return setnameES;
				case "PT": return setnamePT;
				default  : return setnameUS;
			}
		} }
		public string setnameKR;
		public string setnameUS;
		public string setnameJP;
		public string setnameCN;
		public string setnameTW;
		public string setnameDE;
		public string setnameFR;
		public string setnameRU;
		public string setnameES;
		public string setnamePT;
	}
}
