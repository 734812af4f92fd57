/*
 * Holds one passive buff row tied to a hero, with attack, defense and max-HP increase rates, an
 * icon name, and localized explanation text chosen by the shared country code.
 */
namespace ServerCommon.DataTables
{
    public class SupportPassiveBuff
    {
        public int heroidx;
        public string herotype;
        public int grade;
        public int IncRateAtkPow;
        public int IncRateDefPow;
        public int IncRateMaxHP;
        public string explainKR, explainUS, explainJP, explainCN, explainTW, explainDE, explainFR, explainRU, explainES, explainPT, explainID, explainVN, explainIR, explainMY;
        public string bufficon;

        /// <summary>
        /// Reads the country code on each call. Any code outside the thirteen listed cases, null
        /// included, returns explainUS, which is null if that column was empty.
        /// </summary>
        public string explain { get {
            switch (ServerCommonProperties.country) {
                default: return explainUS;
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
            }
        } }
    }
}
