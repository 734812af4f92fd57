/*
 * Lookup tables for synastry kinds: damage rows per type, localized names and explanations grouped
 * by synastry_group, and material lists per type. Getters scan the lists linearly on each call and
 * return either the first match or null, or every match as a new list; the SYNASTRY_KIND overloads
 * cast to int and forward. Localized text is chosen on each read from the static
 * ServerCommonProperties.country, and icon names come from a fixed switch over six kinds.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class HeroSynastryTable
    {
        public class HeroSynastryData
        {
            public int synastry_type;
            public int superiority; 
            public int inferiority; 
            public int dmg_up;      
            public int dmg_down;    

            /// <summary>
            /// Copies all five fields from right into this row. A null right throws
            /// NullReferenceException on the first read, before any field is changed.
            /// </summary>
            public void     CopyFrom(HeroSynastryData right)
            {
                synastry_type       = right.synastry_type;
                superiority         = right.superiority;
                inferiority         = right.inferiority;
                dmg_up              = right.dmg_up;
                dmg_down            = right.dmg_down;
            }
        }

        public class SynastryData
        {
            public int    synastry_group;
            public int    synastry_type;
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

            /// <summary>
            /// Picks the column for ServerCommonProperties.country on every read. Matching is exact
            /// and case-sensitive, so "US", null, lowercase codes and any unlisted code all fall
            /// back to nameUS.
            /// </summary>
            public string name
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return nameKR;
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
                        default:           return nameUS;
                    }
                }
            }

            /// <summary>
            /// Uses the same country rule as name, with explainUS as the fallback.
            /// </summary>
            public string explain
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return explainKR;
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
                        default:           return explainUS;
                    }
                }
            }
        }

        /// <summary>
        /// One material row. material_idx is a long while the other indexes here are int, and
        /// GetMaterialInfoList selects rows by synastry_type.
        /// </summary>
        public class MaterialInfo
        {
            public int  synastry_type;
			public long	material_idx;
			public int	oderid;
        }

        public List<HeroSynastryData>   hero_synastry       = new List<HeroSynastryData>();
        public List<SynastryData>       synastry_explain    = new List<SynastryData>();
        public List<MaterialInfo>       hero_material_info  = new List<MaterialInfo>();

        /// <summary>
        /// List.Find scans in order and returns the first row with this type, or null when none
        /// matches, so when types repeat the later rows are never returned.
        /// </summary>
        public HeroSynastryData         GetHeroSynastryData(int _synastryType)
        {
            return hero_synastry.Find(row => row.synastry_type == _synastryType);
        }

        public SynastryData             GetSynastryData(int _synastryType)
        {
            return synastry_explain.Find(row => row.synastry_type == _synastryType);
        }

        /// <summary>
        /// The enum is cast to its int value, so this returns the same row as the int overload for
        /// that number.
        /// </summary>
        public SynastryData             GetSynastryData(SYNASTRY_KIND _type)
        {
            return GetSynastryData((int)_type);
        }

        /// <summary>
        /// Returns a new list of every row in the group, in table order; an unknown group yields an
        /// empty list, not null.
        /// </summary>
        public List<SynastryData>       GetSynastryGroupList(int _synastryGroup)
        {
            return synastry_explain.FindAll(row => row.synastry_group == _synastryGroup);
        }

        /// <summary>
        /// Follows the same rule as GetSynastryGroupList but filters on synastry_type; rows keep
        /// table order and are not sorted by oderid.
        /// </summary>
        public List<MaterialInfo>       GetMaterialInfoList(int _synastryType)
        {
            return hero_material_info.FindAll(row => row.synastry_type == _synastryType);
        }

        /// <summary>
        /// Maps six kinds to fixed icon names. Any other value returns string.Empty, including an
        /// int with no enum member, because the cast does not throw.
        /// </summary>
        public string                   GetSynastryIconName(int _synastryType)
        {
            string name = string.Empty;
            switch ((SYNASTRY_KIND)_synastryType)
            {
                case SYNASTRY_KIND.NORMAL_CREATION_TYPE:
                    name = "Synastry_Creation";
                    break;

                case SYNASTRY_KIND.NORMAL_DESTRUCTION_TYPE:
                    name = "Synastry_Destruction";
                    break;

                case SYNASTRY_KIND.NORMAL_PEACE_TYPE:
                    name = "Synastry_Peace";
                    break;

                case SYNASTRY_KIND.DEVILRAID_JUSTICE_TYPE:
                    name = "Synastry_Justice";
                    break;

                case SYNASTRY_KIND.DEVILRAID_DAVIL_TYPE:
                    name = "Synastry_Demon";
                    break;

                case SYNASTRY_KIND.DEVILRAID_FEITH_TYPE:
                    name = "Synastry_Brave";
                    break;
            }

            return name;
        }

        /// <summary>
        /// Forwards the enum's int value to the int overload.
        /// </summary>
        public string                   GetSynastryIconName(SYNASTRY_KIND _type)
        {
            return GetSynastryIconName((int)_type);
        }
    }
}
