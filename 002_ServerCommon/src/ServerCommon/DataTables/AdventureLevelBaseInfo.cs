/*
 * Holds the adventure map data as plain rows: one AdventureLevelBaseInfo per level and one
 * AdventureLevelCatagoryInfo per category, kept in public lists on WorldMapTable. Each row stores
 * every localized text in its own field, and the name, explain and names getters pick one of them
 * on each read. WorldMapTable answers lookups by scanning its lists in order, so list order
 * decides which row is returned when keys repeat and what FindDungeonEndIdx returns.
 */
using ServerCommon;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
	public class AdventureLevelBaseInfo
	{
		/// <summary>
		/// A row that never assigns continueDia keeps 3, and likewise difficult and needKey keep 1.
		/// </summary>
		public int continueDia = 3;
		public int uidx;
		public AdventureLevelClearType cleartype;	
		/// <summary>
		/// Reads ServerCommonProperties.country on every access, so changing the country changes
		/// the result without reloading the table; any code outside the fourteen listed, for
		/// example "BR", falls back to nameUS.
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

		/// <summary>
		/// Same country lookup as name, with explainUS as the fallback for unlisted codes.
		/// </summary>
		public string explain { get {
			switch (ServerCommonProperties.country) {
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
				default  : return explainUS;
			}
			
		} }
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

		public int timer;
		public int difficult = 1;
		public int needKey = 1;
		public int category;
		public int monster1;
		public int monster2;
		public int monster3;
		public int monster4;
		public int monster5;
		public int monster6;
		public RewardType fc_rewardtype;
		public int fc_rewardv1;
		public string bgm;
	}
	
	public class AdventureLevelCatagoryInfo
	{
		public int categoryidx;
		/// <summary>
		/// Same country lookup as the level name getter, falling back to namesUS.
		/// </summary>
		public string names { get {
			switch (ServerCommonProperties.country) {
				case "KR": return namesKR;
				case "US": return namesUS;
				case "JP": return namesJP;
				case "CN": return namesCN;
				case "TW": return namesTW;
				case "DE": return namesDE;
				case "FR": return namesFR;
				case "RU": return namesRU;
				case "ES": return namesES;
				case "PT": return namesPT;
				case "ID": return namesID;
				case "VN": return namesVN;
				case "IR": return namesIR;
				case "MY": return namesMY;
				default  : return namesUS;
			}
			
		} }  
		public string namesKR;
		public string namesUS;
		public string namesJP;
		public string namesCN;
		public string namesTW;
		public string namesDE;
		public string namesFR;
		public string namesRU;
		public string namesES;
		public string namesPT;
		public string namesID;
		public string namesVN;
		public string namesIR;
		public string namesMY;
	}
	
	public class WorldMapTable
	{
		public List<AdventureLevelCatagoryInfo> mapcategory = new List<AdventureLevelCatagoryInfo>();
		public List<AdventureLevelBaseInfo> bases = new List<AdventureLevelBaseInfo>();
		
		/// <summary>
		/// Returns the first row whose uidx equals didx, or null when none matches, so callers must
		/// check for null.
		/// </summary>
		public AdventureLevelBaseInfo FindDungeonBaseInfo(int didx)
		{
			return this.bases.Find(row=>row.uidx == didx);
		}
		
		/// <summary>
		/// Collects every level in the category in list order; an unknown category gives an empty
		/// list, not null.
		/// </summary>
		public List<AdventureLevelBaseInfo> FindDungeonBaseInfoListByCategory(int category)
		{
			return (this.bases.FindAll(row=>row.category == category)).ToList();
		}
		
		/// <summary>
		/// Like FindDungeonBaseInfo, returns the first matching category row or null.
		/// </summary>
		public AdventureLevelCatagoryInfo FindCategoryInfo(int category)
		{
			return this.mapcategory.Find(row=>row.categoryidx == category);
		}		
		
		/// <summary>
		/// Takes the uidx of the last row in bases, so it is the highest level index only if rows
		/// were added in ascending uidx order; with an empty list the index -1 makes the indexer
		/// throw ArgumentOutOfRangeException.
		/// </summary>
		public int FindDungeonEndIdx()
		{
			return this.bases[bases.Count-1].uidx;
		}		
	}	
}
