/*
 * Describes one tower buff row tied to a weekday, carrying a localized day label, title and
 * explanation in fourteen languages each. The three string properties pick a column from the
 * shared ServerCommonProperties.country value every time they are read, using the same
 * case-sensitive country-code switch and falling back to the US column for any unmatched code.
 * Because the choice happens at read time, changing the country changes the returned text without
 * reloading the row.
 */
#region using
using System;

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerBuffDesc
	{ 
		#region Table Structs
		#endregion 
		/// <summary>
		/// Stored as System.DayOfWeek, so values run from Sunday as 0 to Saturday as 6 and can be
		/// compared directly with DateTime.DayOfWeek.
		/// </summary>
		public DayOfWeek dayidx;
		public string dayLocalStringKR;
		public string dayLocalStringUS;
		public string dayLocalStringJP;
		public string dayLocalStringCN;
		public string dayLocalStringTW;
		public string dayLocalStringDE;
		public string dayLocalStringFR;
		public string dayLocalStringRU;
		public string dayLocalStringES;
		public string dayLocalStringPT;
		public string dayLocalStringID;
		public string dayLocalStringVN;
		public string dayLocalStringIR;
		public string dayLocalStringMY;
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
		/// Returns the day label for the current country; for example with country "RU" it returns
		/// dayLocalStringRU, and with "BR" or null it returns dayLocalStringUS.
		/// </summary>
		public string dayLocalString
		{
			
			get
			{
				{
					switch (ServerCommonProperties.country){
						case "KR":
						return dayLocalStringKR;
						case "US":
						return dayLocalStringUS;
						case "JP":
						return dayLocalStringJP;
						case "CN":
						return dayLocalStringCN;
						case "TW":
						return dayLocalStringTW;
						case "DE":
						return dayLocalStringDE;
						case "FR":
						return dayLocalStringFR;
						case "RU":
						return dayLocalStringRU;
						case "ES":
						return dayLocalStringES;
						case "PT":
						return dayLocalStringPT;
						case "ID":
						return dayLocalStringID;
						case "VN":
						return dayLocalStringVN;
						case "IR":
						return dayLocalStringIR;
						case "MY":
						return dayLocalStringMY;
						// Only unmatched codes reach this US fallback; a matched code with an
						// empty column still returns that empty value.
						default: return dayLocalStringUS;
						}
				}
			}
		}
		/// <summary>
		/// Same switch as dayLocalString applied to the title columns, with titleUS as the
		/// fallback.
		/// </summary>
		public string title
		{
			
			get
			{
				{
					switch (ServerCommonProperties.country){
						case "KR":
						return titleKR;
						case "US":
						return titleUS;
						case "JP":
						return titleJP;
						case "CN":
						return titleCN;
						case "TW":
						return titleTW;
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
						default: return titleUS;
						}
				}
			}
		}
		/// <summary>
		/// Same switch again for the explanation columns; the match is case-sensitive, so "ru"
		/// returns explainUS rather than explainRU.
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
