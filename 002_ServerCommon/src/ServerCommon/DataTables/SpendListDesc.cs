/*
 * A spending row for starting defense mode: a string key, two integer prices and the confirm popup
 * text in every supported language, with popstr choosing one text from the server's country.
 */
namespace ServerCommon.DataTables
{
    /// <summary>
    /// Cost of starting defense mode one way (keyv is the StartType: first start or continue):
    /// keys and dia, and the text of the confirm popup.
    /// </summary>
    public class SpendListDesc
    {
        public string keyv;
        /// <summary>
        /// byKeys and byDia are stored side by side, and nothing in this class picks one of them or
        /// checks them for zero or negative values.
        /// </summary>
        public int byKeys;
        public int byDia;
        public string popstrKR;
        public string popstrUS;
        public string popstrJP;
        public string popstrCN;
        public string popstrTW;
        public string popstrDE;
        public string popstrFR;
        public string popstrRU;
        public string popstrES;
        public string popstrPT;
        public string popstrID;
        public string popstrVN;
        public string popstrIR;
        public string popstrMY;

        /// <summary>
        /// The getter runs on every read, so a change of country applies to the next popstr.
        /// </summary>
        public string popstr
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return popstrKR;
                    case "JP": return popstrJP;
                    case "CN": return popstrCN;
                    case "TW": return popstrTW;
                    case "DE": return popstrDE;
                    case "FR": return popstrFR;
                    case "RU": return popstrRU;
                    case "ES": return popstrES;
                    case "PT": return popstrPT;
                    case "ID": return popstrID;
                    case "VN": return popstrVN;
                    case "IR": return popstrIR;
                    case "MY": return popstrMY;
                    // With no US case, US, unlisted codes and a null country all get popstrUS.
                    default: return popstrUS;
                }
            }
        }
    }
}
