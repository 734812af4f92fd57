/*
 * Holds one row of tower category data: an id, a top floor number, a required user level, and
 * three texts (description, boss name, tower name), each stored in fourteen language columns. The
 * explain, bossName and towerName properties each map ServerCommonProperties.country to one
 * column. US is the fallback for any code not listed.
 */
namespace ServerCommon.DataTables {
    public class GuildTowerCateList {
        public int	cateid;
        public int	maxfloor;
        /// <summary>
        /// These are the fourteen description columns, one per supported country code, read through
        /// the explain property.
        /// </summary>
        public string	explainKR;
        public string	explainUS;
        public string	explainJP;
        public string	explainCN;
        public string	explainTW;
        public string	explainDE;
        public string	explainFR;
        public string	explainRU;
        public string	explainES;
        public string	explainPT;
        public string	explainID;
        public string	explainVN;
        public string	explainIR;
        public string	explainMY;

        /// <summary>
        /// The country is read again on each access; "KR" gives explainKR, and an unlisted or null
        /// country gives explainUS. The match is case-sensitive, and a null language column is
        /// returned as is.
        /// </summary>
        public string explain {
            get {
                switch (ServerCommonProperties.country) {
                case "KR":
                    return explainKR;
                case "JP":
                    return explainJP;
                case "CN":
                    return explainCN;
                case "TW":
                    return explainTW;
                case "DE":
                    return explainDE;
                case "FR":
                    return explainFR;
                case "RU":
                    return explainRU;
                case "ES":
                    return explainES;
                case "PT":
                    return explainPT;
                case "ID":
                    return explainID;
                case "VN":
                    return explainVN;
                case "IR":
                    return explainIR;
                case "MY":
                    return explainMY;
                default:
                    return explainUS;
                }
            }
        }

        /// <summary>
        /// The level requirement is stored as a plain int, and this class does not check anything
        /// against it.
        /// </summary>
        public int	needUserLv;
        /// <summary>
        /// These hold the boss name for each country code, chosen by the bossName property.
        /// </summary>
        public string	bossNameKR;
        public string	bossNameUS;
        public string	bossNameJP;
        public string	bossNameCN;
        public string	bossNameTW;
        public string	bossNameDE;
        public string	bossNameFR;
        public string	bossNameRU;
        public string	bossNameES;
        public string	bossNamePT;
        public string	bossNameID;
        public string	bossNameVN;
        public string	bossNameIR;
        public string	bossNameMY;

	/// <summary>
	/// This uses the same mapping as explain: "RU" returns bossNameRU, while "US" and every code
	/// outside the thirteen listed cases return bossNameUS.
	/// </summary>
	public string bossName {
            get {
                switch (ServerCommonProperties.country) {
                case "KR":
                    return bossNameKR;
                case "JP":
                    return bossNameJP;
                case "CN":
                    return bossNameCN;
                case "TW":
                    return bossNameTW;
                case "DE":
                    return bossNameDE;
                case "FR":
                    return bossNameFR;
                case "RU":
                    return bossNameRU;
                case "ES":
                    return bossNameES;
                case "PT":
                    return bossNamePT;
                case "ID":
                    return bossNameID;
                case "VN":
                    return bossNameVN;
                case "IR":
                    return bossNameIR;
                case "MY":
                    return bossNameMY;
                default:
                    return bossNameUS;
                }
            }
        }

        /// <summary>
        /// These hold the tower name for each country code, read through the towerName property.
        /// </summary>
        public string	towerNameKR;
        public string	towerNameUS;
        public string	towerNameJP;
        public string	towerNameCN;
        public string	towerNameTW;
        public string	towerNameDE;
        public string	towerNameFR;
        public string	towerNameRU;
        public string	towerNameES;
        public string	towerNamePT;
        public string	towerNameID;
        public string	towerNameVN;
        public string	towerNameIR;
        public string	towerNameMY;

	/// <summary>
	/// This follows the same switch as the other getters. A new language therefore needs a new
	/// column and a new case in explain, bossName and towerName alike; otherwise it falls back to
	/// the US text without any error.
	/// </summary>
	public string towerName {
            get {
                switch (ServerCommonProperties.country) {
                case "KR":
                    return towerNameKR;
                case "JP":
                    return towerNameJP;
                case "CN":
                    return towerNameCN;
                case "TW":
                    return towerNameTW;
                case "DE":
                    return towerNameDE;
                case "FR":
                    return towerNameFR;
                case "RU":
                    return towerNameRU;
                case "ES":
                    return towerNameES;
                case "PT":
                    return towerNamePT;
                case "ID":
                    return towerNameID;
                case "VN":
                    return towerNameVN;
                case "IR":
                    return towerNameIR;
                case "MY":
                    return towerNameMY;
                default:
                    return towerNameUS;
                }
            }
        }
    }
}
