/*
 * Groups three lists of client text rows: tips, indexed messages and guild war entries. Each row
 * keeps one column per supported language and exposes a property that picks the column for
 * ServerCommonProperties.country. The country is read at every access, so a change of country
 * takes effect without reloading the rows. Codes are compared case-sensitively, and any code
 * without its own case, including "US", a lowercase code or null, falls back to the US column. The
 * table has no lookup methods, so callers search the lists themselves.
 */
namespace ServerCommon.DataTables
{
public class ClientMessageTable
	{
		// Attributes
		public System.Collections.Generic.List<MessageInfo> tiplist = new System.Collections.Generic.List<MessageInfo>();
		/// <summary>
		/// Message rows carry their own idx. Nothing here keeps idx values unique, so a search that
		/// stops at the first match depends on the data.
		/// </summary>
		public System.Collections.Generic.List<MessageMapDesc> clientmessage = new System.Collections.Generic.List<MessageMapDesc>();
		public System.Collections.Generic.List<GuildWarInfo> guildWarInfo = new System.Collections.Generic.List<GuildWarInfo>();
		
		// Operations
		public ClientMessageTable()
		{
		}
	}
	
	/// <summary>
	/// A tip row has no index field, so a tip is reached only by its position in tiplist.
	/// </summary>
	public class MessageInfo
	{
		// Attributes
		public string tips_touchedKR;
		public string tips_touchedUS;
		public string tips_touchedJP;
		public string tips_touchedCN;
		public string tips_touchedTW;
		public string tips_touchedDE;
		public string tips_touchedFR;
		public string tips_touchedRU;
		public string tips_touchedES;
		public string tips_touchedPT;
		public string tips_touchedID;
		public string tips_touchedVN;
		public string tips_touchedIR;
		public string tips_touchedMY;
		
		/// <summary>
		/// Returns the column that matches the country code, or tips_touchedUS for any other value.
		/// A missing translation is returned as stored, null or empty, with no fallback to the US
		/// column.
		/// </summary>
		public string tips_touched
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
				case "KR": return this.tips_touchedKR;
				case "JP": return this.tips_touchedJP;
				case "CN": return this.tips_touchedCN;
				case "TW":return this.tips_touchedTW;
				case "DE": return this.tips_touchedDE;
				case "FR": return this.tips_touchedFR;
				case "RU": return this.tips_touchedRU;
				case "ES": return this.tips_touchedES;
				case "PT": return this.tips_touchedPT;
				case "ID": return this.tips_touchedID;
				case "VN": return this.tips_touchedVN;
				case "IR": return this.tips_touchedIR;
				case "MY": return this.tips_touchedMY;
					
					default:
					return this.tips_touchedUS;
				}
			}
		}
	}
	
	public class MessageMapDesc
	{
		// Attributes
		public int idx;
		public string textKR;
		public string textUS;
		public string textJP;
		public string textCN;
		public string textTW;
		public string textDE;
		public string textFR;
		public string textRU;
		public string textES;
		public string textPT;
		public string textID;
		public string textVN;
		public string textIR;
		public string textMY;
		
		/// <summary>
		/// Same country choice as tips_touched, returning textUS when no case matches.
		/// </summary>
		public string text
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
				case "KR": return this.textKR;
				case "JP": return this.textJP;
				case "CN": return this.textCN;
				case "TW":return this.textTW;
				case "DE": return this.textDE;
				case "FR": return this.textFR;
				case "RU": return this.textRU;
				case "ES": return this.textES;
				case "PT": return this.textPT;
				case "ID": return this.textID;
				case "VN": return this.textVN;
				case "IR": return this.textIR;
				case "MY": return this.textMY;
					
					default:
					return this.textUS;
				}
			}
		}
	}
	
	/// <summary>
	/// Holds a title and an explanation per language. title and explain choose their columns
	/// separately but by the same switch, so two reads under one country value come from the same
	/// language.
	/// </summary>
	public class GuildWarInfo
	{
		// Attributes
		public int idx;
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

		public string title
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
				case "KR": return this.titleKR;
				case "JP": return this.titleJP;
				case "CN": return this.titleCN;
				case "TW":return this.titleTW;
				case "DE": return this.titleDE;
				case "FR": return this.titleFR;
				case "RU": return this.titleRU;
				case "ES": return this.titleES;
				case "PT": return this.titlePT;
				case "ID": return this.titleID;
				case "VN": return this.titleVN;
				case "IR": return this.titleIR;
				case "MY": return this.titleMY;
					
					default:
					return this.titleUS;
				}
			}
		}		
		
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
}
