/*
 * A buff potion row keyed by no, with its name in each language; names returns the one for
 * ServerCommonProperties.country.
 */
namespace ServerCommon.DataTables
{
    public class PlayerBuffPotionInfo
    {
        public int no;
        public string names { get {
        	switch (ServerCommonProperties.country) {
        		case "KR": return namesKR;
        		// Unlike the sibling rows, US has its own case, and it returns the same field as
        		// default.
        		case "US": return namesUS;
        		case "JP": return namesJP;
        		case "CN": return namesCN;
        		case "TW": return namesTW;
        		case "DE": return namesDE;
        		case "FR": return namesFR;
        		case "RU": return namesRU;
        		case "ES": return namesES;
        		case "PT": return namesPT;
        		case "ID": return namesID;
        		case "VN": return namesVN;
        		case "IR": return namesIR;
        		case "MY": return namesMY;
        		// Any other code, including a null country, falls back to namesUS.
        		default  : return namesUS;
        	}
        } }
        public string namesKR;
        public string namesUS;
        public string namesJP;
        public string namesCN;
        public string namesTW;
        public string namesDE;
        public string namesFR;
        public string namesRU;
        public string namesES;
        public string namesPT;
        public string namesID;
        public string namesVN;
        public string namesIR;
        public string namesMY;
    }
}
