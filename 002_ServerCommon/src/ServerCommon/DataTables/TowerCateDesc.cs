/*
 * Holds one tower category row: integer settings plus boss and tower names in fourteen languages.
 * The bossName and towerName properties select a column from ServerCommonProperties.country on
 * each read, matching the code exactly and returning the US column for any code outside the
 * fourteen listed.
 */
#region using

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerCateDesc
	{ 
		public int cateid;
		public int maxfloor;
		public int needUserLv;
		public string bossNameKR;
		public string bossNameUS;
		public string bossNameJP;
		public string bossNameCN;
		public string bossNameTW;
		public string bossNameDE;
		public string bossNameFR;
		public string bossNameRU;
		public string bossNameES;
		public string bossNamePT;
		public string bossNameID;
		public string bossNameVN;
		public string bossNameIR;
		public string bossNameMY;
		public string towerNameKR;
		public string towerNameUS;
		public string towerNameJP;
		public string towerNameCN;
		public string towerNameTW;
		public string towerNameDE;
		public string towerNameFR;
		public string towerNameRU;
		public string towerNameES;
		public string towerNamePT;
		public string towerNameID;
		public string towerNameVN;
		public string towerNameIR;
		public string towerNameMY;
		public int openplay;
		
		/// <summary>
		/// Returns the boss name for the current country; for example "TW" gives bossNameTW, while
		/// an unlisted code such as "GB" gives bossNameUS.
		/// </summary>
		public string bossName
		{
			
			get
			{
				{
					switch (ServerCommonProperties.country){
						case "KR":
						return bossNameKR;
						case "US":
						return bossNameUS;
						case "JP":
						return bossNameJP;
						case "CN":
						return bossNameCN;
						case "TW":
						return bossNameTW;
						case "DE":
						return bossNameDE;
						case "FR":
						return bossNameFR;
						case "RU":
						return bossNameRU;
						case "ES":
						return bossNameES;
						case "PT":
						return bossNamePT;
						case "ID":
						return bossNameID;
						case "VN":
						return bossNameVN;
						case "IR":
						return bossNameIR;
						case "MY":
						return bossNameMY;
						// Unmatched and null country codes both land here, because a C# string
						// switch sends null to default.
						default: return bossNameUS;
						}
				}
			}
		}
		/// <summary>
		/// Uses the same case-sensitive switch as bossName, so for one country value both names
		/// resolve to the same language.
		/// </summary>
		public string towerName
		{
			
			get
			{
				{
					switch (ServerCommonProperties.country){
						case "KR":
						return towerNameKR;
						case "US":
						return towerNameUS;
						case "JP":
						return towerNameJP;
						case "CN":
						return towerNameCN;
						case "TW":
						return towerNameTW;
						case "DE":
						return towerNameDE;
						case "FR":
						return towerNameFR;
						case "RU":
						return towerNameRU;
						case "ES":
						return towerNameES;
						case "PT":
						return towerNamePT;
						case "ID":
						return towerNameID;
						case "VN":
						return towerNameVN;
						case "IR":
						return towerNameIR;
						case "MY":
						return towerNameMY;
						default: return towerNameUS;
						}
				}
			}
		}
	}
}
