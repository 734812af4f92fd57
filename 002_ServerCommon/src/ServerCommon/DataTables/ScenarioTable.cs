/*
 * Stores scenario data. ScenarioEventDesc rows tie a stage and an evTiming value to an event index
 * midx, and ScenarioEventScript rows hold the lines for each midx. A caller finds the event row
 * with FindEventDesc, then gets its lines sorted by order from GetScriptList. The message and
 * npc_name properties on each line read and write the column for ServerCommonProperties.country.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
	public class ScenarioEventDesc
	{
		/// <summary>
		/// Key shared with ScenarioEventScript.midx; GetScriptList gathers lines by it.
		/// </summary>
		public int		midx;
		public int		stage;
		public string	evTiming;
		public string	BackImage;		// 배경 이름 
	}

	public class ScenarioEventScript
	{
		public int		midx;
		/// <summary>
		/// Sort key within one midx; GetScriptList orders lines ascending by this value.
		/// </summary>
		public int		order;
		public string	position;
		public string	positionEx;
		public string	valueEx;	// 표정이나 모션, 캐릭터의 배치상태등을 변경시 활요하는 값 
		public string	npc;
		
		public string	messageKR;
		public string	messageUS;
		public string	messageJP;
		public string	messageCN;
		public string	messageTW;
		public string	messageDE;
		public string	messageFR;
		public string	messageRU;
		public string	messageES;
		public string	messagePT;
		public string	messageID;
		public string	messageVN;
		public string	messageIR;
		public string	messageMY;

		public string	npc_nameUS;
		public string	npc_nameKR;
		public string	npc_nameJP;
		public string	npc_nameCN;
		public string	npc_nameTW;
		public string	npc_nameDE;
		public string	npc_nameFR;
		public string	npc_nameRU;
		public string	npc_nameES;
		public string	npc_namePT;
		public string	npc_nameID;
		public string	npc_nameVN;
		public string	npc_nameIR;
		public string	npc_nameMY;

		/// <summary>
		/// Reads and writes the column for the current country code. An unlisted code maps to
		/// messageUS for both get and set, so setting a message under such a code overwrites the US
		/// text.
		/// </summary>
		public string message
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR": return messageKR;
					case "US": return messageUS;
					case "JP": return messageJP;
					case "CN": return messageCN;
					case "TW": return messageTW;
					case "DE": return messageDE;
					case "FR":return messageFR;
					case "RU":return messageRU;
					case "ES":return messageES;
					case "PT":return messagePT;
					case "ID":return messageID;
					case "VN":return messageVN;
					case "IR":return messageIR;
					case "MY":return messageMY;
					default: return messageUS;
				}
			}
			set
			{
				switch (ServerCommonProperties.country)
				{
					case "US" :
						messageUS = value;
						break;
					case "KR" :
						messageKR = value;
						break;
					case "JP" :
						messageJP = value;
						break;
					case "CN" :
						messageCN = value;
						break;
					case "TW" :
						messageTW = value;
						break;
					case "DE" :
						messageDE = value;
						break;
					case "FR" :
						messageFR = value;
						break;
					case "RU" :
						messageRU = value;
						break;
					case "ES" :
						messageES = value;
						break;
					case "PT" :
						messagePT = value;
						break;
					case "ID" :
						messageID = value;
						break;
					case "VN" :
						messageVN = value;
						break;
					case "IR" :
						messageIR = value;
						break;
					case "MY" :
						messageMY = value;
						break;
					default :
						messageUS = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Uses the same country mapping as message, with npc_nameUS as the fallback for both get
		/// and set.
		/// </summary>
		public string npc_name
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR": return npc_nameKR;
					case "US": return npc_nameUS;
					case "JP": return npc_nameJP;
					case "CN": return npc_nameCN;
					case "TW": return npc_nameTW;
					case "DE": return npc_nameDE;
					case "FR":return npc_nameFR;
					case "RU":return npc_nameRU;
					case "ES":return npc_nameES;
					case "PT":return npc_namePT;
					case "ID":return npc_nameID;
					case "VN":return npc_nameVN;
					case "IR":return npc_nameIR;
					case "MY":return npc_nameMY;
					default: return npc_nameUS;
				}
			}
			set
			{
				switch (ServerCommonProperties.country)
				{
					case "US":
						npc_nameUS = value;
						break;
					case "KR":
						npc_nameKR = value;
						break;
					case "JP":
						npc_nameJP = value;
						break;
					case "CN":
						npc_nameCN = value;
						break;
					case "TW":
						npc_nameTW = value;
						break;
					case "DE":
						npc_nameDE = value;
						break;
					case "FR":
						npc_nameFR = value;
						break;
					case "RU":
						npc_nameRU = value;
						break;
					case "ES":
						npc_nameES = value;
						break;
					case "PT":
						npc_namePT = value;
						break;
					case "ID":
						npc_nameID = value;
						break;
					case "VN":
						npc_nameVN = value;
						break;
					case "IR":
						npc_nameIR = value;
						break;
					case "MY":
						npc_nameMY = value;
						break;
					default:
						npc_nameUS = value;
						break;
				}
			}
		}
	}

	public class ScenarioTable
	{
		public List<ScenarioEventDesc> baselist = new List<ScenarioEventDesc>();
		public List<ScenarioEventScript> msglist = new List<ScenarioEventScript>();

		/// <summary>
		/// Returns the first row whose stage matches and whose evTiming equals the given string
		/// exactly (case-sensitive), or null if there is none.
		/// </summary>
		public ScenarioEventDesc FindEventDesc(int stage, string evTiming)
		{
			return baselist.Find(row => row.stage == stage && row.evTiming == evTiming);
		}

		public List<ScenarioEventScript> GetScriptList(int midx)
		{
			// Returns all lines of event midx as a new list sorted ascending by order. OrderBy is
			// stable, so lines with equal order keep their table order, and an unknown midx
			// returns an empty list.
			return msglist.FindAll(row => row.midx == midx).OrderBy(row => row.order).ToList();
		}
	}
}
