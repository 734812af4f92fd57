/*
 * Answers boss raid skill queries from three row lists that must be filled before any call: skill
 * definitions in skillinfo, one row per skill and level in skilllist, and effect parameter rows in
 * makelist. A lookup goes from the skill index to SkillInfo, then from skill index plus level to
 * ListInfo, then through makeidx1 and makeidx2 to MakeListInfo rows matched by uidx.
 * GetSkillExplain puts both make rows into the localized explain template, and GetSkillCoolTime
 * takes a cooldown from them.
 */
using Enums = ServerCommon.Enums;

namespace ServerCommon.DataTables
{
public class BossRaidSkillTable
	{
		// Attributes
		public System.Collections.Generic.List<BossRaidSkillTable.SkillInfo> skillinfo = new System.Collections.Generic.List<BossRaidSkillTable.SkillInfo>();
		public System.Collections.Generic.List<BossRaidSkillTable.ListInfo> skilllist = new System.Collections.Generic.List<BossRaidSkillTable.ListInfo>();
		public System.Collections.Generic.List<BossRaidSkillTable.MakeListInfo> makelist = new System.Collections.Generic.List<BossRaidSkillTable.MakeListInfo>();
		
		// Operations
		public BossRaidSkillTable()
		{
		}
		
		/// <summary>
		/// Counts the level rows whose skillidx matches. The count equals the max level only while
		/// each level from 1 up has exactly one row: an unknown skill gives 0, and a duplicated
		/// level row raises the count.
		/// </summary>
		public int GetSkillMaxLv(int _skillidx)
		{
			System.Collections.Generic.List<BossRaidSkillTable.ListInfo> info = this.skilllist.FindAll((BossRaidSkillTable.ListInfo row) => row.skillidx == _skillidx);
			return info.Count;
		}
		
		public string GetSkillExplain(int _skillidx, int _level)
		{
			string skillExplain = string.Empty;
			// Find returns null when no row matches, and the lambda below then reads
			// skillInfo.skillidx and throws. Both the skill and its level row must therefore
			// exist.
			BossRaidSkillTable.SkillInfo skillInfo = skillinfo.Find((BossRaidSkillTable.SkillInfo row) => row.skillidx == _skillidx);

			BossRaidSkillTable.ListInfo listInfo = skilllist.Find((BossRaidSkillTable.ListInfo row) => row.skillidx == skillInfo.skillidx 
				&& row.lv == _level );


			// A make index of 0 means no effect row, so the freshly constructed MakeListInfo stays
			// with every number at 0 and its placeholders print 0. A nonzero index with no
			// matching uidx leaves null, which throws at the first member read below.
			BossRaidSkillTable.MakeListInfo makeInfo1 = new BossRaidSkillTable.MakeListInfo();
			BossRaidSkillTable.MakeListInfo makeInfo2 = new BossRaidSkillTable.MakeListInfo();
			if( listInfo.makeidx1 != 0 ) {
				makeInfo1 = makelist.Find((BossRaidSkillTable.MakeListInfo row) => row.uidx == listInfo.makeidx1);
			}
			if( listInfo.makeidx2 != 0 ) {
				makeInfo2 = makelist.Find((BossRaidSkillTable.MakeListInfo row) => row.uidx == listInfo.makeidx2);
			}

			//시간 숫자 mili second -> second 단위로 바꾸기
			float convTime = (float)makeInfo1.skilltime * 0.001f;
			// Whole seconds print with no decimal, and the one-decimal form is used only when the
			// fraction is at least 0.1. For example, 2500 ms gives "2.5", 3000 ms gives "3", and
			// 3050 ms (fraction 0.05) also gives "3". The "0.0" format uses the current culture's
			// decimal separator.
			string convTimeStr = ((int)convTime).ToString();
			if( convTime - (int)convTime >= 0.1f ) {
				convTimeStr = convTime.ToString("0.0");
			}
			float convTimeTgt = (float)makeInfo2.skilltime * 0.001f;
			string convTimeStrTgt = ((int)convTimeTgt).ToString();
			if( convTimeTgt - (int)convTimeTgt >= 0.1f ) {
				convTimeStrTgt = convTimeTgt.ToString("0.0");
			}

			// Placeholders {0} to {3} take chance, time, powerP and powerA of the first make row,
			// and {4} to {7} take the same values of the second. A template that uses an index
			// above 7 makes string.Format throw FormatException.
			skillExplain = string.Format( skillInfo.explain, makeInfo1.skillchance, convTimeStr, makeInfo1.skillpowerP, makeInfo1.skillpowerA,
			                             makeInfo2.skillchance, convTimeStrTgt, makeInfo2.skillpowerP,  makeInfo2.skillpowerA
		                             );
			return skillExplain;
		}
		
		/// <summary>
		/// Resolves the same skill, level and make rows as GetSkillExplain, with the same need for
		/// each row to exist, then picks a cooldown from the make rows.
		/// </summary>
		public int GetSkillCoolTime(int _skillidx, int _level)
		{
			BossRaidSkillTable.SkillInfo skillInfo = skillinfo.Find((BossRaidSkillTable.SkillInfo row) => row.skillidx == _skillidx);
			BossRaidSkillTable.ListInfo listInfo = skilllist.Find((BossRaidSkillTable.ListInfo row) => row.skillidx == skillInfo.skillidx 
			                                                      && row.lv == _level );
			
			BossRaidSkillTable.MakeListInfo makeInfo1 = new BossRaidSkillTable.MakeListInfo();
			BossRaidSkillTable.MakeListInfo makeInfo2 = new BossRaidSkillTable.MakeListInfo();
			if( listInfo.makeidx1 != 0 ) {
				makeInfo1 = makelist.Find((BossRaidSkillTable.MakeListInfo row) => row.uidx == listInfo.makeidx1);
			}
			if( listInfo.makeidx2 != 0 ) {
				makeInfo2 = makelist.Find((BossRaidSkillTable.MakeListInfo row) => row.uidx == listInfo.makeidx2);
			}

			// use skill의 데이터를 따르도록 바꿈
			int resultCoolTime = 0;
			// The second make row wins when its cooltime is positive. Otherwise the first row's
			// positive value is kept, and 0 is returned when neither is positive. For example,
			// 5000 and 0 give 5000, while 5000 and 8000 give 8000.
			if( makeInfo1.cooltime > 0)
			{
				resultCoolTime = makeInfo1.cooltime;
			}
			if( makeInfo2.cooltime > 0)
			{
				resultCoolTime = makeInfo2.cooltime;
			}

			return resultCoolTime;
		}
		
		// Nested Types
		public class SkillInfo
		{
			// Attributes
			public int skillidx;
			public int roleType;
			public int type;
			public string g_index;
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

			public Enums.BossRaidRoleType RoleType
			{
				get
				{
					try
					{
						return (Enums.BossRaidRoleType)roleType;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSkillTable SkillInfo roleType : None");
						return Enums.BossRaidRoleType.None;
					}
				}
			}
			
			public Enums.BossRaidSkillType SkillType
			{
				get
				{
					try
					{
						return (Enums.BossRaidSkillType)type;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSkillTable SkillInfo type : None");
						return Enums.BossRaidSkillType.None;
					}
				}
			}
			
			/// <summary>
			/// Picks the name column for ServerCommonProperties.country, read at every access.
			/// Matching is case-sensitive, so "US", "kr" or null all return nameUS, and a chosen
			/// column is returned as stored even when empty.
			/// </summary>
			public string name
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
					case "KR": return this.nameKR;
					case "JP": return this.nameJP;
					case "CN": return this.nameCN;
					case "TW":return this.nameTW;
					case "DE": return this.nameDE;
					case "FR": return this.nameFR;
					case "RU": return this.nameRU;
					case "ES": return this.nameES;
					case "PT": return this.namePT;
					case "ID": return this.nameID;
					case "VN": return this.nameVN;
					case "IR": return this.nameIR;
					case "MY": return this.nameMY;
						
					default:
						return this.nameUS;
					}
				}
			}
			
			/// <summary>
			/// Same country choice as name; GetSkillExplain uses the result as its format template.
			/// </summary>
			public string explain
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
					case "KR": return this.explainKR;
					case "JP": return this.explainJP;
					case "CN": return this.explainCN;
					case "TW": return this.explainTW;
					case "DE": return this.explainDE;
					case "FR": return this.explainFR;
					case "RU": return this.explainRU;
					case "ES": return this.explainES;
					case "PT": return this.explainPT;
					case "ID": return this.explainID;
					case "VN": return this.explainVN;
					case "IR": return this.explainIR;
					case "MY": return this.explainMY;
						
						default:
						return this.explainUS;
					}
				}
			}
		}
		
		/// <summary>
		/// One row per skill and level. makeidx1 and makeidx2 hold MakeListInfo.uidx values, with 0
		/// meaning no effect row.
		/// </summary>
		public class ListInfo
		{
			// Attributes
			public int suidx;
			public int skillidx;
			public int lv;
			public int type;
			public int targetType;
			public int makeidx1;
			public int makeidx2;
			public string spendtype;
			public int v1;
			public int v2;
			
			public Enums.BossRaidSkillType SkillType
			{
				get
				{
					try
					{
						return (Enums.BossRaidSkillType)type;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSkillTable ListInfo type : None");
						return Enums.BossRaidSkillType.None;
					}
				}
			}
			
			public Enums.BossRaidTargetType TargetType
			{
				get
				{
					try
					{
						return (Enums.BossRaidTargetType)targetType;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSkillTable ListInfo targetType : None");
						return Enums.BossRaidTargetType.None;
					}
				}
			}
			
			/// <summary>
			/// Parses spendtype as a RewardType member name. A null or unknown name makes
			/// Enum.Parse throw, and the catch logs it and returns RewardType.None.
			/// </summary>
			public RewardType SpendType
			{
				get
				{
					try
					{
						return (RewardType)System.Enum.Parse(typeof( RewardType ), spendtype);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSkillTable ListInfo spendtype : None");
						return RewardType.None;
					}
				}
			}
			
			// Operations
			public ListInfo()
			{
			}
		}
		
		/// <summary>
		/// Effect parameters looked up by uidx from ListInfo. skilltime is in milliseconds, since
		/// GetSkillExplain multiplies it by 0.001 before display.
		/// </summary>
		public class MakeListInfo
		{
			// Attributes
			public int uidx;
			public int optionidx;
			public int skillchance;
			public int skilltime;
			public int skillpowerP;
			public int skillpowerA;
			public int skillcount;
			public int cooltime;
			public string useEffect;
			public string selfEffect;
			public string targetEffect_fs;
			public string targetEffect_en;
			
			// Operations
			public MakeListInfo()
			{
			}
		}
	}
}
