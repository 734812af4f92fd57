/*
 * Item definitions with text in several languages, item navigation rows, and a table that holds
 * both lists and finds items by uidx. RaceOutString and Item expose localized getters that read
 * the static ServerCommonProperties.country on every call and pick the matching column, falling
 * back to the US column for any other value. The table also lists three fixed fragment item
 * indexes and a fragment type enum with the same member names.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Holds one racetype's localized text, which is read through outstring.
    /// </summary>
    public class RaceOutString
    {
        public string racetype;
        public string outstringKR;
        public string outstringUS;
        public string outstringJP;
        public string outstringCN;
        public string outstringTW;
        public string outstringDE;
        public string outstringFR;
        public string outstringRU;
        public string outstringES;
        public string outstringPT;
        public string outstringID;
        public string outstringVN;
        public string outstringIR;
        public string outstringMY;
        /// <summary>
        /// Read on each access, so changing ServerCommonProperties.country changes the result
        /// without a reload. Only exact uppercase codes match; anything else, including "US" and
        /// null, returns outstringUS.
        /// </summary>
        public string outstring
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return outstringKR;
                    case "JP": return outstringJP;
                    case "CN": return outstringCN;
                    case "TW": return outstringTW;
                    case "DE": return outstringDE;
                    case "FR": return outstringFR;
                    case "RU": return outstringRU;
                    case "ES": return outstringES;
                    case "PT": return outstringPT;
                    case "ID": return outstringID;
                    case "VN": return outstringVN;
                    case "IR": return outstringIR;
                    case "MY": return outstringMY;
                    default:           return outstringUS;
                }
            }
        }
    }

    /// <summary>
    /// One item row with names, explanations and acquisition text in fourteen languages, plus
    /// sellprice, maxquantities, valstring and the cua and mods objects.
    /// </summary>
    public class Item
    {
        public int uidx;
        public ItemCategos    categos;
        public int grade;
        public int groupno;
        public string g_index;
        public string itmnamesKR;
        public string itmnamesUS;
        public string itmnamesJP;
        public string itmnamesCN;
        public string itmnamesTW;
        public string itmnamesDE;
        public string itmnamesFR;
        public string itmnamesRU;
        public string itmnamesES;
        public string itmnamesPT;
        public string itmnamesID;
        public string itmnamesVN;
        public string itmnamesIR;
        public string itmnamesMY;
        public string explainsKR;
        public string explainsUS;
        public string explainsJP;
        public string explainsCN;
        public string explainsTW;
        public string explainsDE;
        public string explainsFR;
        public string explainsRU;
        public string explainsES;
        public string explainsPT;
        public string explainsID;
        public string explainsVN;
        public string explainsIR;
        public string explainsMY;
        public int sellprice; 
        public int maxquantities;
        public string valstring;
        public string getexplainKR;
        public string getexplainUS;
        public string getexplainJP;
        public string getexplainCN;
        public string getexplainTW;
        public string getexplainDE;
        public string getexplainFR;
        public string getexplainRU;
        public string getexplainES;
        public string getexplainPT;
        public string getexplainID;
        public string getexplainVN;
        public string getexplainIR;
        public string getexplainMY;
        public CombatUnitAbilities cua;
        public CombatUnitAbilityMods mods;

        /// <summary>
        /// Uses the same country rule as RaceOutString.outstring, with itmnamesUS as the fallback.
        /// </summary>
        public string    itmnames
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return itmnamesKR;
                    case "JP": return itmnamesJP;
                    case "CN": return itmnamesCN;
                    case "TW": return itmnamesTW;
                    case "DE": return itmnamesDE;
                    case "FR": return itmnamesFR;
                    case "RU": return itmnamesRU;
                    case "ES": return itmnamesES;
                    case "PT": return itmnamesPT;
                    case "ID": return itmnamesID;
                    case "VN": return itmnamesVN;
                    case "IR": return itmnamesIR;
                    case "MY": return itmnamesMY;
                    default:           return itmnamesUS;
                }
            }
        }

        /// <summary>
        /// Same rule, falling back to explainsUS.
        /// </summary>
        public string    explains
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return explainsKR;
                    case "JP": return explainsJP;
                    case "CN": return explainsCN;
                    case "TW": return explainsTW;
                    case "DE": return explainsDE;
                    case "FR": return explainsFR;
                    case "RU": return explainsRU;
                    case "ES": return explainsES;
                    case "PT": return explainsPT;
                    case "ID": return explainsID;
                    case "VN": return explainsVN;
                    case "IR": return explainsIR;
                    case "MY": return explainsMY;
                    default:           return explainsUS;
                }
            }
        }

        /// <summary>
        /// Same rule, falling back to getexplainUS.
        /// </summary>
        public string    getexplain
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return getexplainKR;
                    case "JP": return getexplainJP;
                    case "CN": return getexplainCN;
                    case "TW": return getexplainTW;
                    case "DE": return getexplainDE;
                    case "FR": return getexplainFR;
                    case "RU": return getexplainRU;
                    case "ES": return getexplainES;
                    case "PT": return getexplainPT;
                    case "ID": return getexplainID;
                    case "VN": return getexplainVN;
                    case "IR": return getexplainIR;
                    case "MY": return getexplainMY;
                    default:           return getexplainUS;
                }
            }
        }
    }

    /// <summary>
    /// Pairs an itemidx with a didx; these rows are held in ItemTable.itemNavis.
    /// </summary>
    public class ItemNavis
    {
        public int itemidx;
        public int didx;
    }

    /// <summary>
    /// Holds all item rows and navigation rows; lookups are linear scans over items.
    /// </summary>
    public class ItemTable
    {
        public List<Item>  items = new List<Item>();
        public List<ItemNavis>  itemNavis = new List<ItemNavis>();

        /// <summary>
        /// Fixed item indexes for the three shard items. The values are explicit, so reordering the
        /// members does not change them.
        /// </summary>
        public enum eFragmentIndex
        {
            DimensionShard                    = 5000301,
            TimeShard                     = 5000302,
            FissureShard                  = 5000303
        }

        /// <summary>
        /// Max equals FissureShard (3). A loop from 1 through Max inclusive covers all three shard
        /// types, while a loop below Max skips FissureShard, and converting 3 to a name may yield
        /// either member.
        /// </summary>
        public enum eFragmentType
        {
            None = 0,
            DimensionShard = 1,
            TimeShard = 2,
            FissureShard = 3,
            Max = 3,
        }

        /// <summary>
        /// Returns the first item whose uidx equals id, or null if there is none. Each call can
        /// scan the whole list, and any later duplicates are never found.
        /// </summary>
        public Item     Find(int id)
        {
            return items.Find(row => row.uidx == id);
        }

        protected bool  bFirstParsed = false;

    }
}
