/*
 * Holds one tower row with three integer columns and an explanation in fourteen languages, exposed
 * through the country-selected explain property.
 */
#region using

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerEvolInfoDesc
	{ 
		#region Table Structs
		#endregion 
		public int twcate;
		public int materialidx;
		public int oderid;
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
		/// Reads ServerCommonProperties.country on each access and returns the matching explain
		/// column; for example "ID" yields explainID, and any unlisted or null code yields
		/// explainUS. A listed code with a null column returns null rather than the US text.
		/// </summary>
		public string explain
		{
			
			get
			{
				{
					switch (ServerCommonProperties.country){
						case "KR":
						return explainKR;
						case "US":
						return explainUS;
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
						default: return explainUS;
						}
				}
			}
		}
	}
}
