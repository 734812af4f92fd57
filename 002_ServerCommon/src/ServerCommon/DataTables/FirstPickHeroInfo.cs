/*
 * Holds one hero's text row, with each text kept in fourteen parallel per-language fields. The
 * info and story accessors pick one of those fields from the shared country code in
 * ServerCommonProperties. They read that code on every call, so changing it changes the returned
 * text without reloading any rows.
 */
namespace ServerCommon.DataTables
{
    public class FirstPickHeroInfo
    {
        public int index;
        public string infoKR, infoUS, infoJP, infoCN, infoTW, infoDE, infoFR, infoRU, infoES, infoPT, infoID, infoVN, infoIR, infoMY;
        public int grade;
        public string race;
        public string herotype;
        public string storyKR, storyUS, storyJP, storyCN, storyTW, storyDE, storyFR, storyRU, storyES, storyPT, storyID, storyVN, storyIR, storyMY;

        /// <summary>
        /// Any country code not among the listed cases, null included, falls to the default branch;
        /// for example a country of "GB" returns infoUS. The result is itself null if that column
        /// was never filled.
        /// </summary>
        public string info { get { 
            switch (ServerCommonProperties.country) { 
                default: return infoUS;
                case "KR": return infoKR;
                case "JP": return infoJP;
                case "CN": return infoCN;
                case "TW": return infoTW;
                case "DE": return infoDE;
                case "FR": return infoFR;
                case "RU": return infoRU;
                case "ES": return infoES;
                case "PT": return infoPT;
                case "ID": return infoID;
                case "VN": return infoVN;
                case "IR": return infoIR;
                case "MY": return infoMY;
            }
        }}

        /// <summary>
        /// Uses the same selection as info, applied to the story fields, so both switches need the
        /// same cases when a language is added.
        /// </summary>
        public string story { get { 
            switch (ServerCommonProperties.country) { 
                default: return storyUS;
                case "KR": return storyKR;
                case "JP": return storyJP;
                case "CN": return storyCN;
                case "TW": return storyTW;
                case "DE": return storyDE;
                case "FR": return storyFR;
                case "RU": return storyRU;
                case "ES": return storyES;
                case "PT": return storyPT;
                case "ID": return storyID;
                case "VN": return storyVN;
                case "IR": return storyIR;
                case "MY": return storyMY;
            }
        } }
    }
}
