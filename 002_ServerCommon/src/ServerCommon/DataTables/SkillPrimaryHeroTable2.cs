/*
 * Hero skill data: skill rows with per-country names and explanations, and option rows they point
 * to through optionidx. Find joins a skill to its option row and hands both back through ref
 * parameters, so a caller gets both rows or a false result.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class SkillPrimaryHeroTable2
    {
        public List<SkillOptionDesc> optionlist = new List<SkillOptionDesc>();
        public List<SkillDesc> skillList = new List<SkillDesc>();

        /// <summary>
        /// Returns true only when the skill row exists (matched on uidx) and its option row exists
        /// too (SkillOptionDesc.idx equal to sd.optionidx). If the skill is missing, sd becomes
        /// null and optiondesc keeps the value passed in. If the option is missing, optiondesc is
        /// null and sd is reset to null, so after a false result sd is always null. Only optionidx
        /// takes part; optionidx2 is not looked up here.
        /// </summary>
        public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc)
        {
            sd = skillList.Find(row => row.uidx == skillid);
            if (sd == null) return false;
            int optionidx = sd.optionidx;
            optiondesc = optionlist.Find(row => row.idx == optionidx);
            if (optiondesc == null)
            {
                // Clearing sd keeps a false result from handing back a skill without its option.
                sd = null;
                return false;
            }
            return true;
        }
    }


    /// <summary>
    /// Skill row: per-country name and explanation columns, two option index and power pairs, and
    /// BP numbers grouped by base, Sup and Arena prefixes.
    /// </summary>
    public class SkillDesc
    {

        public int uidx;
        public string skillnameKR;
        public string skillnameUS;
        public string skillnameJP;
        public string skillnameCN;
        public string skillnameTW;
        public string skillnameDE;
        public string skillnameFR;
        public string skillnameRU;
        public string skillnameES;
        public string skillnamePT;
        public string skillnameID;
        public string skillnameVN;
        public string skillnameIR;
        public string skillnameMY;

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

        public int Skillidx;
        public int skillchance;
        public int skilltime;
        public int optionidx;
        public int skillpower;
        public int optionidx2;
        public int skillpower2;

        public int MaxBP;
        public int BPTime;
        public int AtkBP;
        public int SkillBP;
        public int ChargeBP;

        public int SupBPTime;
        public int SupAtkBP;
        public int SupSkillBP;
        public int SupChargeBP;
        public int ArenaBPTime;
        public int ArenaAtkBP;
        public int ArenaSkillBP;
        public int ArenaChargeBP;

        /// <summary>
        /// Country codes KR through MY pick their own column, and anything else, including null,
        /// returns skillnameUS. The country is read on every access, so the name follows
        /// ServerCommonProperties.country at the moment it is read.
        /// </summary>
        public string skillname
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR":
                        return this.skillnameKR;
                    case "JP":
                        return this.skillnameJP;
                    case "CN":
                        return this.skillnameCN;
                    case "TW":
                        return this.skillnameTW;
                    case "DE":
                        return this.skillnameDE;
                    case "FR":
                        return this.skillnameFR;
                    case "RU":
                        return this.skillnameRU;
                    case "ES":
                        return this.skillnameES;
                    case "PT":
                        return this.skillnamePT;
                    case "ID":
                        return this.skillnameID;
                    case "VN":
                        return this.skillnameVN;
                    case "IR":
                        return this.skillnameIR;
                    case "MY":
                        return this.skillnameMY;
                    default:
                        return this.skillnameUS;
                }
            }
        }

        /// <summary>
        /// Mirrors skillname over the explain columns with the same US default. A new country needs
        /// a field and a case in both getters.
        /// </summary>
        public string explain
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR":
                        return this.explainKR;
                    case "JP":
                        return this.explainJP;
                    case "CN":
                        return this.explainCN;
                    case "TW":
                        return this.explainTW;
                    case "DE":
                        return this.explainDE;
                    case "FR":
                        return this.explainFR;
                    case "RU":
                        return this.explainRU;
                    case "ES":
                        return this.explainES;
                    case "PT":
                        return this.explainPT;
                    case "ID":
                        return this.explainID;
                    case "VN":
                        return this.explainVN;
                    case "IR":
                        return this.explainIR;
                    case "MY":
                        return this.explainMY;
                    default:
                        return this.explainUS;
                }
            }
        }
    }
}
