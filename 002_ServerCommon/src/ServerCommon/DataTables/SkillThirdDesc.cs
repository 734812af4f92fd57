/*
 * Holds one row of skill description data: an explanation text for each of fourteen country codes,
 * plus a string g_idx and integer values whose meaning comes from their users. The explain
 * property picks one of the texts by reading the static ServerCommonProperties.country on every
 * access, so changing that setting changes what later reads return without reloading the row.
 */
namespace ServerCommon.DataTables
{
	public class SkillThirdDesc
	{
        public int uidx;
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
        public string g_idx;
        public int SkillChance;
        public int SkillTime;
        public int OptionIdx;
        public int SkillPower;
        public int OptionIdx2;
        public int SkillPower2;
        public int ReductionIdx;
        public int ReductionrRte;
        public int StandardHp;
        public int StandardTime;
        public int RateMax;

        public string explain
        {
            get 
            {
                // The default label sits mid-switch but still catches only values that match no
                // case, so a code such as "GB" or a null country returns explainUS. Matching is
                // case-sensitive, so "kr" also falls back to explainUS.
                switch (ServerCommonProperties.country)
                {
                    case "KR":
                        return explainKR;
                    default:
                        return explainUS;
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
                    case "PT":
                        return explainPT;
                    case "ES":
                        return explainES;
                    case "ID":
                        return explainID;
                    case "VN":
                        return explainVN;
                    case "IR":
                        return explainIR;
                    case "MY":
                        return explainMY;
                }
            }
        }
    }
}
