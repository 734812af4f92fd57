/*
 * Holds the rows of the awakening equipment option table and answers lookups on them.
 * GetAwakenEquipData takes three item ids and resolves each one's ability through EquipItemTable.
 * For each ability with an option index it finds the option row, copies its values and collects
 * its limit states through FindLimit. The name and explain properties choose a language column
 * from ServerCommonProperties.country. GetExplains scales an option's stored integers by 0.01 and
 * formats them into that localized text.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables {
	public class AwakeningEquipOptionTable {
		/// <summary>
		/// Rows are matched on awOptidx by Find and GetExplains, which both take the first match,
		/// so with duplicate indices only the earliest row is used.
		/// </summary>
		public List<OptionList> optlist = new List<OptionList>();
		/// <summary>
		/// Several rows may share one limitidx; FindLimit returns the stateidx of each of them, in
		/// list order.
		/// </summary>
		public List<LimitList> limitlist = new List<LimitList>();
		/// <summary>
		/// Matched on awOptidx by GetExplains; each row's explain text is a format pattern that
		/// receives chance, duration and value as arguments 0, 1 and 2.
		/// </summary>
		public List<ExplainList> explain = new List<ExplainList>();
		public List<DictionaryList> dictionary = new List<DictionaryList>();
		
		/// <summary>
		/// chance, duration and value are kept as integers a hundred times the shown amount;
		/// GetExplains multiplies them by 0.01, so a chance of 1500 is shown as 15.
		/// </summary>
		public class OptionList {
			public int awOptidx;
			public int equiptype;
			public int skilltype;
			public int chance;
			public int duration;
			public int value;
			public int limittype;
		}

		public class LimitList {
			public int limitidx;
			public int stateidx;
		}

		public class ExplainList {
			public int awOptidx;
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
			/// <summary>
			/// The switch compares the country code exactly, so any code not listed, including
			/// "US", lowercase codes or null, falls through to nameUS.
			/// </summary>
			public string name {
				get {
					switch( ServerCommonProperties.country ) {
					case "KR":	return nameKR;
					case "JP":	return nameJP;
					case "CN":	return nameCN;
					case "TW":  return nameTW;
					case "DE":  return nameDE;
					case "FR":  return nameFR;
					case "RU":  return nameRU;
					case "ES":  return nameES;
					case "PT":  return namePT;
					case "ID":  return nameID;
					case "VN":  return nameVN;
					case "IR":  return nameIR;
					case "MY":  return nameMY;
					}
					return nameUS;
				}
			}
			/// <summary>
			/// The same country choice as name, applied to the explain columns, with explainUS as
			/// the fallback.
			/// </summary>
			public string explain {
				get {
					switch (ServerCommonProperties.country) {
					case "KR":	return explainKR;
					case "JP":	return explainJP;
					case "CN":	return explainCN;
					case "TW":	return explainTW;
					case "DE":  return explainDE;
					case "FR":  return explainFR;
					case "RU":  return explainRU;
					case "ES":  return explainES;
					case "PT":  return explainPT;
					case "ID":  return explainID;
					case "VN":  return explainVN;
					case "IR":  return explainIR;
					case "MY":  return explainMY;
					}
					return explainUS;
				}
			}
		}

		/// <summary>
		/// Each row gives integer min and max ranges for chance, duration and value plus localized
		/// text, and rows are grouped by groupno.
		/// </summary>
		public class DictionaryList {
			public int groupno;
			public int chanceMin;
			public int chanceMax;
			public int durationMin;
			public int durationMax;
			public int valueMin;
			public int valueMax;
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

			/// <summary>
			/// All six f properties scale by 0.01 in float, so chanceMin 250 gives about 2.5.
			/// </summary>
			public float fchanceMin {
				get {
					return chanceMin * 0.01f;
				}
			}

			public float fchanceMax {
				get {
					return chanceMax * 0.01f;
				}
			}

			public float fdurationMin {
				get {
					return durationMin * 0.01f;
				}
			}

			public float fdurationMax {
				get {
					return durationMax * 0.01f;
				}
			}

			public float fvalueMin {
				get {
					return valueMin * 0.01f;
				}
			}

			public float fvalueMax {
				get {
					return valueMax * 0.01f;
				}
			}

			public string name {
				get {
					switch (ServerCommonProperties.country) {
					case "KR":	return nameKR;
					case "JP":	return nameJP;
					case "CN":	return nameCN;
					case "TW":  return nameTW;
					case "DE":  return nameDE;
					case "FR":  return nameFR;
					case "RU":  return nameRU;
					case "ES":  return nameES;
					case "PT":  return namePT;
					case "ID":  return nameID;
					case "VN":  return nameVN;
					case "IR":  return nameIR;
					case "MY":  return nameMY;
					}
					return nameUS;
				}
			}

			public string explain {
				get {
					switch (ServerCommonProperties.country) {
					case "KR":	return explainKR;
					case "JP":	return explainJP;
					case "CN":	return explainCN;
					case "TW":	return explainTW;
					case "DE":  return explainDE;
					case "FR":  return explainFR;
					case "RU":  return explainRU;
					case "ES":  return explainES;
					case "PT":  return explainPT;
					case "ID":  return explainID;
					case "VN":  return explainVN;
					case "IR":  return explainIR;
					case "MY":  return explainMY;
					}
					return explainUS;
				}
			}
		}

		/// <summary>
		/// The three ids go through identical steps, and entries are added in argument order. An id
		/// is skipped when it has no ability, when its awOptidx is 0 or when no option row matches,
		/// so the list holds zero to three entries. Two ids with the same option give two entries.
		/// </summary>
		public List<AwakenEquipData> GetAwakenEquipData( int wpn, int amr, int asr ) {
			List<AwakenEquipData> awakenEquipDataList = new List<AwakenEquipData>();

			EquipItemAbility equipAttr1 = TableManagerCS.instance.EquipItemTable.FindAbility(wpn);
			EquipItemAbility equipAttr2 = TableManagerCS.instance.EquipItemTable.FindAbility(amr);
			EquipItemAbility equipAttr3 = TableManagerCS.instance.EquipItemTable.FindAbility(asr);

			if (equipAttr1 != null && equipAttr1.awOptidx != 0) {
				OptionList optionList1 = Find(equipAttr1.awOptidx);
				if (optionList1 != null) {
					AwakenEquipData awakenEquipData = new AwakenEquipData();
					awakenEquipData.awOptidx = equipAttr1.awOptidx;
					awakenEquipData.equiptype = optionList1.equiptype;
					awakenEquipData.skilltype = optionList1.skilltype;
					awakenEquipData.limittype = optionList1.limittype;
					awakenEquipData.chanceS = optionList1.chance;
					awakenEquipData.durationS = optionList1.duration;
					awakenEquipData.valueS = optionList1.value;
					// FindLimit returns a new list, which is empty when no limit row carries this
					// limittype.
					awakenEquipData.limitstates = FindLimit(optionList1.limittype);
					awakenEquipDataList.Add(awakenEquipData);
				}
			}
			if (equipAttr2 != null && equipAttr2.awOptidx != 0) {
				OptionList optionList2 = Find(equipAttr2.awOptidx);
				if (optionList2 != null) {
					AwakenEquipData awakenEquipData = new AwakenEquipData();
					awakenEquipData.awOptidx = equipAttr2.awOptidx;
					awakenEquipData.equiptype = optionList2.equiptype;
					awakenEquipData.skilltype = optionList2.skilltype;
					awakenEquipData.limittype = optionList2.limittype;
					awakenEquipData.chanceS = optionList2.chance;
					awakenEquipData.durationS = optionList2.duration;
					awakenEquipData.valueS = optionList2.value;
					awakenEquipData.limitstates = FindLimit(optionList2.limittype);
					awakenEquipDataList.Add(awakenEquipData);
				}
			}
			if (equipAttr3 != null && equipAttr3.awOptidx != 0) {
				OptionList optionList3 = Find(equipAttr3.awOptidx);
				if (optionList3 != null) {
					AwakenEquipData awakenEquipData = new AwakenEquipData();
					awakenEquipData.awOptidx = equipAttr3.awOptidx;
					awakenEquipData.equiptype = optionList3.equiptype;
					awakenEquipData.skilltype = optionList3.skilltype;
					awakenEquipData.limittype = optionList3.limittype;
					awakenEquipData.chanceS = optionList3.chance;
					awakenEquipData.durationS = optionList3.duration;
					awakenEquipData.valueS = optionList3.value;
					awakenEquipData.limitstates = FindLimit(optionList3.limittype);
					awakenEquipDataList.Add(awakenEquipData);
				}
			}
			return awakenEquipDataList;
		}

		/// <summary>
		/// List.Find returns null when no row matches, which is why callers check the result.
		/// </summary>
		public OptionList Find(int idx) {
			return optlist.Find(row => row.awOptidx == idx);
		}

		public List<int> FindLimit(int limittype) {
			// The local list hides the field of the same name, so the field is read through this.
			List<LimitList> limitlist = this.limitlist.FindAll(row => row.limitidx == limittype);
			List<int> ret = new List<int>();
			for (int i = 0; i < limitlist.Count; i++) {
				// Null entries in the field list are skipped, so the result holds only real state
				// indices.
				if (limitlist[i] != null) {
					ret.Add(limitlist[i].stateidx);
				}
			}
			return ret;
		}

		public List<DictionaryList> GetDictionaryList(int _groupNum) {
			// FindAll returns a new list, empty for an unknown group, so changes to it leave the
			// table unchanged.
			List<DictionaryList> _dictionaryList = dictionary.FindAll(row => row.groupno == _groupNum);
			return _dictionaryList;
		}

		/// <summary>
		/// Returns an empty string when either the option row or its explain row is missing. For
		/// example, chance 1500, duration 300 and value 25 become 15, 3 and 0.25 before formatting.
		/// The pattern can refer only to arguments 0 to 2.
		/// </summary>
		public string GetExplains(int awOptidx) {
			OptionList o = optlist.Find(row => row.awOptidx == awOptidx);
			if (o != null) {
				float chance = o.chance * 0.01f;
				float duration = o.duration * 0.01f;
				float value = o.value * 0.01f;
				// The explain row is looked up by the same index; when none matches, an empty
				// string is returned.
				ExplainList e = explain.Find(row => row.awOptidx == awOptidx);
				if (e == null) {
					return System.String.Empty;
				}
				string explainStr = System.String.Format(e.explain, chance, duration, value);	//변환
				return explainStr;
			}
			return System.String.Empty;
		}
	}
}
