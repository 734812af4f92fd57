/*
 * Holds one set-item record with a display name for each country code, and returns the name that
 * matches the server's configured country.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ServerCommon.DataTables
{
	public class SetItemSetInfo
	{
		//index
		public int uidx;
		/// <summary>
		/// Each country code has its own name field, and setname reads only the one for the current
		/// country.
		/// </summary>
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
		public string setnameID;
		public string setnameVN;
		public string setnameIR;
		public string setnameMY;

		public string setname
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
				case "KR": return setnameKR;
				// Any country code not listed, including null, goes to the default label and
				// returns setnameUS. For example, "GB" yields the US name.
				default:
				case "US": return setnameUS;
				case "JP": return setnameJP;
				case "CN": return setnameCN;
				case "TW": return setnameTW;

				case "DE": return setnameDE;
				case "FR": return setnameFR;
				case "RU": return setnameRU;
				case "ES": return setnameES;
				case "PT": return setnamePT;
				case "ID": return setnameID;
				case "VN": return setnameVN;
				case "IR": return setnameIR;
				case "MY": return setnameMY;
				}
			}
		}

		static Dictionary<string, int> csd;
	}
}
