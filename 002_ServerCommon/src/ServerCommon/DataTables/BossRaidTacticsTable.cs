/*
 * Holds one list of boss raid tactic rows, each tying a boss index and skill number to a name in
 * each supported language.
 */
namespace ServerCommon.DataTables
{
	public class BossRaidTacticsTable
	{
		// Attributes
		public System.Collections.Generic.List<BossRaidTacticsTable.skilllist> SkillList = new System.Collections.Generic.List<BossRaidTacticsTable.skilllist>();
		
		// Operations
		public BossRaidTacticsTable()
		{
		}
		
		
		// Nested Types
		public class skilllist
		{
			// Attributes
			public int bossidx;
			public int skillno;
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
			/// Picks the name column for ServerCommonProperties.country at every read. Codes are
			/// matched case-sensitively, and any unlisted code, including "US" and null, falls back
			/// to nameUS; an empty chosen column is returned as is.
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
		}
	}
}
