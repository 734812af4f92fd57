/*
 * Holds soul effect table data in three separate lists: base rows with a localized name, rows with
 * a localized explanation, and rows pairing a seidx with a heroidx. All three row types carry a
 * seidx field, and nothing here joins them or checks that every seidx appears in each list. The
 * name and explain properties choose text by the static ServerCommonProperties.country, read on
 * every access.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class SoulEffectTable
	{
		/// <summary>
		/// Each list is created empty with its table, so reads never see null before loading. Rows
		/// are kept in insertion order, and nothing stops duplicate seidx values.
		/// </summary>
		public List<BaseInfo> infolist = new List<BaseInfo>();
		public List<ExplainInfo> explainlist = new List<ExplainInfo>();
		public List<HeroInfo> herolist = new List<HeroInfo>();

		public class BaseInfo
		{
			public int seidx;
			public string g_index;
			public int superiority;
			public int effect;
			public string nameKR;
			public string nameUS;
			public string nameJP;
			public string nameCN;
			public string nameTW;
			public string nameDE;
			public string nameFR;
			public string nameRU;
			public string namePT;
			public string nameES;
			public string nameID;
			public string nameVN;
			public string nameIR;
			public string nameMY;

			public string name
			{
				get
				{
					// Same country-to-field mapping as explain below: unknown, null or lowercase
					// codes fall back to nameUS.
					switch (ServerCommonProperties.country)
					{
						case "KR": return nameKR;
						default: return nameUS;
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
					}
				}
			}
		}

		/// <summary>
		/// Explanation text is kept apart from BaseInfo, so a row may exist here without a matching
		/// BaseInfo seidx, or the reverse.
		/// </summary>
		public class ExplainInfo
		{
			public int seidx;
			public string explainKR;
			public string explainUS;
			public string explainJP;
			public string explainCN;
			public string explainTW;
			public string explainDE;
            public string explainFR;
            public string explainRU;
            public string explainPT;
            public string explainES;
            public string explainID;
            public string explainVN;
            public string explainIR;
            public string explainMY;

			public string explain
			{
				get
				{
					// The default label catches only unmatched codes, so for example country "GB"
					// returns explainUS.
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainKR;
						default: return explainUS;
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
					}
				}
			}
		}

		/// <summary>
		/// Since herolist allows repeats, one seidx can pair with several heroidx values, each in
		/// its own row.
		/// </summary>
		public class HeroInfo
		{
			public int seidx;
			public int heroidx;
		}
	}
}
