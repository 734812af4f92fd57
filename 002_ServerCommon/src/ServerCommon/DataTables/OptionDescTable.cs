/*
 * Describes equipment options and stats and turns stats into tooltip text. OptionDesc rows map an
 * option's names to a localized format string. EquipItemAbility's tooltip methods walk an
 * EquipItemTable's option rows in order, use reflection to read the int field whose name equals
 * each row's names, and format only values above zero. The prime option named by primeOptName is
 * shown on its own, either formatted or as a min and max range taken from the group's range rows,
 * and is left out of the ExceptPrimeOpt lists. Stats are also combined by arithmetic: subtracted,
 * copied, or added into a CombatUnitAbilities total, with awakening rates applied as percentages
 * of a base.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// One option's text. For the reflection lookups to find it, names must equal a public field
    /// name of EquipItemAbility; tooltips is a format string whose {0} receives that field's value.
    /// </summary>
    public class OptionDesc
    {
        public int optidx;
        public string names;
        public string tooltipsKR;
        public string tooltipsUS;
        public string tooltipsJP;
        public string tooltipsCN;
        public string tooltipsTW;
        public string tooltipsDE;
        public string tooltipsFR;
        public string tooltipsRU;
        public string tooltipsES;
        public string tooltipsPT;
        public string tooltipsID;
        public string tooltipsVN;
        public string tooltipsIR;
        public string tooltipsMY;

        /// <summary>
        /// Localized by ServerCommonProperties.country on each read, falling back to tooltipsUS for
        /// any unlisted or null code.
        /// </summary>
        public string tooltips
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return tooltipsKR;
                    case "JP": return tooltipsJP;
                    case "CN": return tooltipsCN;
                    case "TW": return tooltipsTW;
                    case "DE": return tooltipsDE;
                    case "FR": return tooltipsFR;
                    case "RU": return tooltipsRU;
                    case "ES": return tooltipsES;
                    case "PT": return tooltipsPT;
                    case "ID": return tooltipsID;
                    case "VN": return tooltipsVN;
                    case "IR": return tooltipsIR;
                    case "MY": return tooltipsMY;
                    default:           return tooltipsUS;
                }
            }
        }
    }

    /// <summary>
    /// Localized tooltip text for one equipment groupno, chosen with the same country rule as
    /// OptionDesc.tooltips.
    /// </summary>
    public class EquipItemGroupDesc
    {
        public int groupno;
        public string tooltipKR;
        public string tooltipUS;
        public string tooltipJP;
        public string tooltipCN;
        public string tooltipTW;
        public string tooltipDE;
        public string tooltipFR;
        public string tooltipRU;
        public string tooltipES;
        public string tooltipPT;
        public string tooltipID;
        public string tooltipVN;
        public string tooltipIR;
        public string tooltipMY;

        public string tooltip
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return tooltipKR;
                    case "JP": return tooltipJP;
                    case "CN": return tooltipCN;
                    case "TW": return tooltipTW;
                    case "DE": return tooltipDE;
                    case "FR": return tooltipFR;
                    case "RU": return tooltipRU;
                    case "ES": return tooltipES;
                    case "PT": return tooltipPT;
                    case "ID": return tooltipID;
                    case "VN": return tooltipVN;
                    case "IR": return tooltipIR;
                    case "MY": return tooltipMY;
                    default:           return tooltipUS;
                }
            }
        }
    }

    /// <summary>
    /// One equipment row's stats. The tooltip methods read most int stat fields by name through
    /// reflection, so renaming a field silently drops its tooltip unless the table's names change
    /// with it.
    /// </summary>
    public class EquipItemAbility
    {
        public int uidx;
        public EquipCategory equiptype;
        public int grade;
        public int groupno;
        public string g_index;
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
        public int attackspeed;
        public int attackpower;
        public int crichance;
        public int defensepower;
        public int maxhp;
        public int ccres;
        public int attackpowerIncrate;
        public int rarity;
        public int dodgechance;
        public int skillpower;
        public int movspeed;
        public int resFD;
        public int resID;
        public int resPD;
        public int resED;
        public int resWD;
        public int resAll;
        public int resMelee;
        public int resRanged;
        public int addSkill2sec;
        public int addSumtime;
        public int sellprice;
        public string race; //... reqRace
        /// <summary>
        /// Names the field treated as the prime option. GetPrimeOptTooltip and GetPrimeOptTooltipEx
        /// show it, and the ExceptPrimeOpt methods skip it.
        /// </summary>
        public string primeOptName;
        public int ignoreEnArmor;
        public int decSkillCool;
        public string howtogetKR;
        public string howtogetUS;
        public string howtogetJP;
        public string howtogetCN;
        public string howtogetTW;
        public string howtogetDE;
        public string howtogetFR;
        public string howtogetRU;
        public string howtogetES;
        public string howtogetPT;
        public string howtogetID;
        public string howtogetVN;
        public string howtogetIR;
        public string howtogetMY;
        public int awOptidx;
        /// <summary>
        /// atkPWRate, defPWRate and maxHPRate are percentages of a base stat;
        /// AddAwakenCombatUnitAbilities applies them and AddAbilities does not.
        /// </summary>
        public int atkPWRate;
        public int defPWRate;
        public int maxHPRate;
        public int skillPWRate;
        public int effectgroup;

        /// <summary>
        /// Uses the same country rule as the other localized getters, falling back to namesUS.
        /// </summary>
        public string    names
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return  namesKR;
                    case "JP": return  namesJP;
                    case "CN": return  namesCN;
                    case "TW": return  namesTW;
                    case "DE": return  namesDE;
                    case "FR": return  namesFR;
                    case "RU": return  namesRU;
                    case "ES": return  namesES;
                    case "PT": return  namesPT;
                    case "ID": return  namesID;
                    case "VN": return  namesVN;
                    case "IR": return  namesIR;
                    case "MY": return  namesMY;
                    default:           return  namesUS;
                }
            }
        }

        /// <summary>
        /// Same rule, falling back to howtogetUS.
        /// </summary>
        public string    howtoget
        {
            get
            {
                switch (ServerCommonProperties.country)
                {
                    case "KR": return howtogetKR;
                    case "JP": return howtogetJP;
                    case "CN": return howtogetCN;
                    case "TW": return howtogetTW;
                    case "DE": return howtogetDE;
                    case "FR": return howtogetFR;
                    case "RU": return howtogetRU;
                    case "ES": return howtogetES;
                    case "PT": return howtogetPT;
                    case "ID": return howtogetID;
                    case "VN": return howtogetVN;
                    case "IR": return howtogetIR;
                    case "MY": return howtogetMY;
                    default:           return howtogetUS;
                }
            }
        }

        /// <summary>
        /// Builds one formatted line per optiontooltip row, in table order, for each row whose
        /// names matches a field with a positive value; zero and negative values produce no line.
        /// Example: a row with tooltips "+{0}" and names "attackpower", on an item with attackpower
        /// 120, yields "+120".
        /// </summary>
        public List<string>  GetTooltipLines(EquipItemTable equipitemtable)
        {
            List<string> res = new List<string>();

            // Fields are looked up on EquipItemAbility itself, so a row naming a field declared
            // only on a derived type is not found.
            Type typeOfMemberVar = typeof(EquipItemAbility);

            for(int i=0; i<equipitemtable.optiontooltip.Count; ++i)
            {
                // GetField is case-sensitive and finds public fields only, so a misspelled or
                // differently cased name is skipped instead of failing.
                FieldInfo optField                  = typeOfMemberVar.GetField(equipitemtable.optiontooltip[i].names);
                if (optField == null)
                    continue;

                // The unboxing cast needs an int field. A row naming a string field such as
                // g_index or race throws InvalidCastException here.
                int preFormatStringOutValue         = (int)optField.GetValue(this);

                if ( 0 < preFormatStringOutValue )
                {
                    res.Add(string.Format(equipitemtable.optiontooltip[i].tooltips, preFormatStringOutValue));
                }
            }

            return res;
        }

        /// <summary>
        /// Formats the prime option alone: it finds the optiontooltip row named primeOptName, then
        /// reads that field from this item. It returns "Unknown" when the row or the field is
        /// missing or the value is below 1; otherwise, for example, value 35 with "+{0}%" gives
        /// "+35%".
        /// </summary>
        public string    GetPrimeOptTooltip(EquipItemTable equipitemtable)
        {
            OptionDesc optdesc = equipitemtable.optiontooltip.Find(row => row.names == this.primeOptName);
            if (optdesc == null)
                return "Unknown";

            Type typeOfMemberVar = typeof(EquipItemAbility);

            FieldInfo optField                  = typeOfMemberVar.GetField(this.primeOptName);
            if (optField == null)
                return "Unknown";

            int preFormatStringOutValue         = (int)optField.GetValue(this);

            if ( 1 > preFormatStringOutValue ) //.. null means 0
                return "Unknown";

            return string.Format(optdesc.tooltips, preFormatStringOutValue);
        }

        /// <summary>
        /// Describes the prime option as a range for this item's groupno. It returns three strings:
        /// the unformatted tooltip, then the min row's value, then the max row's value, e.g.
        /// [tooltip, "10", "25"]. Any missing piece returns an empty list, so callers must check
        /// the count before indexing.
        /// </summary>
        public List<string>    GetPrimeOptTooltipEx(EquipItemTable equipitemtable)
        {
            List<string> res = new List<string>();

            // Searches optionnamelist, not optiontooltip as GetPrimeOptTooltip does, so the two
            // methods can find different rows for the same primeOptName.
            OptionDesc optdesc = equipitemtable.optionnamelist.Find(row => row.names == this.primeOptName);
            if (optdesc == null)
                return res;

            Type typeOfMemberVar = typeof(EquipItemAbility);

            FieldInfo optField                  = typeOfMemberVar.GetField(this.primeOptName);
            if (optField == null)
                return res;
            
            EquipItemAbility minMember     = null;
            // Both range rows must exist for this groupno, and the ContainsKey checks guard each
            // indexer lookup.
            if(equipitemtable.parentInfoList_Min.ContainsKey(this.groupno))
                minMember   = equipitemtable.parentInfoList_Min[this.groupno];
            EquipItemAbility maxMember     = null;
            if(equipitemtable.parentInfoList_Max.ContainsKey(this.groupno))
                maxMember   = equipitemtable.parentInfoList_Max[this.groupno];

            if (minMember == null || maxMember == null)
                return res;

            // Values come from the group's min and max rows, not from this item, so this item's
            // own value for the option is not used.
            int minVal                          = (int)optField.GetValue(minMember);
            if ( 1 > minVal ) //.. null means 0
                return res;

            int maxVal                          = (int)optField.GetValue(maxMember);
            if ( 1 > maxVal ) //.. null means 0
                return res;

            // The tooltip is added unformatted; any placeholder in it is left for the caller to
            // fill.
            res.Add(optdesc.tooltips);
            res.Add(minVal.ToString());
            res.Add(maxVal.ToString());

            return res;
        }

        /// <summary>
        /// Works like GetTooltipLines but skips the row whose names equals primeOptName, so the
        /// prime option can be shown separately without appearing twice.
        /// </summary>
        public List<string>  GetTooltipLinesExceptPrimeOpt(EquipItemTable equipitemtable)
        {
            List<string> res = new List<string>();

            Type typeOfMemberVar = typeof(EquipItemAbility);

            for(int i=0; i<equipitemtable.optiontooltip.Count; ++i)
            {
                // Equals is called on the row's names, so a row with null names throws
                // NullReferenceException; a null primeOptName simply matches no row.
                if(equipitemtable.optiontooltip[i].names.Equals(primeOptName))  //... Exception !!
                    continue;

                FieldInfo optField                  = typeOfMemberVar.GetField(equipitemtable.optiontooltip[i].names);
                if (optField == null)
                    continue;

                int preFormatStringOutValue         = (int)optField.GetValue(this);

                if ( 0 < preFormatStringOutValue )
                {
                    res.Add(string.Format(equipitemtable.optiontooltip[i].tooltips, preFormatStringOutValue));
                }
            }

            return res;
        }

        /// <summary>
        /// Runs the same loop and tests as GetTooltipLinesExceptPrimeOpt but collects each row's
        /// optidx, so for the same table and item both lists have equal length and matching
        /// positions.
        /// </summary>
        public List<int>  GetTooltipLinesExceptPrimeOptIdx(EquipItemTable equipitemtable)
        {
            List<int> res = new List<int>();

            Type typeOfMemberVar = typeof(EquipItemAbility);

            for(int i=0; i<equipitemtable.optiontooltip.Count; ++i)
            {
                if(equipitemtable.optiontooltip[i].names.Equals(primeOptName))  //... Exception !!
                    continue;

                FieldInfo optField                  = typeOfMemberVar.GetField(equipitemtable.optiontooltip[i].names);
                if (optField == null)
                    continue;

                int optionValue                  = (int)optField.GetValue(this);

                if ( 0 < optionValue )
                {
                    res.Add(equipitemtable.optiontooltip[i].optidx);
                }
            }

            return res;
        }

        /// <summary>
        /// Builds the requirement line. SprtGemstone items format the "reqRace" tooltip with the
        /// localized text for race, and every other equiptype formats "reqGrade" with grade. It
        /// returns "Unknown" when the needed row is missing.
        /// </summary>
        public string    GetRequireString(EquipItemTable equipitemtable)
        {
            OptionDesc requireOption = null;

            if( this.equiptype == EquipCategory.SprtGemstone )
            {
                requireOption = equipitemtable.optiontooltip.Find(row => row.names == "reqRace");
                if (requireOption == null)
                    return "Unknown";

                return string.Format(requireOption.tooltips, equipitemtable.FindRaceOutString(race).outstring);
            }

            requireOption = equipitemtable.optiontooltip.Find(row => row.names == "reqGrade");
            if (requireOption == null)
                return "Unknown";

            return  string.Format(requireOption.tooltips, grade);
        }

        /// <summary>
        /// Returns a new ability holding this minus right for each stat field; for example,
        /// attackpower 150 minus 100 gives 50, and results can be negative. Descriptive fields such
        /// as uidx, equiptype, grade, groupno, names, race, primeOptName, sellprice, rarity,
        /// awOptidx and effectgroup stay at their defaults in the result.
        /// </summary>
        public EquipItemAbility Minus(EquipItemAbility right)
        {
            return new EquipItemAbility()
            {
                attackspeed         = this.attackspeed - right.attackspeed,
                attackpower         = this.attackpower - right.attackpower,
                crichance           = this.crichance - right.crichance,
                defensepower        = this.defensepower - right.defensepower,
                maxhp               = this.maxhp - right.maxhp,
                ccres               = this.ccres - right.ccres,
                attackpowerIncrate  = this.attackpowerIncrate - right.attackpowerIncrate,
                dodgechance         = this.dodgechance - right.dodgechance,
                skillpower          = this.skillpower - right.skillpower,
                movspeed            = this.movspeed - right.movspeed,
                resFD               = this.resFD - right.resFD,
                resID               = this.resID - right.resID,
                resPD               = this.resPD - right.resPD,
                resED               = this.resED - right.resED,
                resWD               = this.resWD - right.resWD,
                resAll              = this.resAll - right.resAll,
                resMelee            = this.resMelee - right.resMelee,
                resRanged           = this.resRanged - right.resRanged,
                addSkill2sec        = this.addSkill2sec - right.addSkill2sec,
                addSumtime          = this.addSumtime - right.addSumtime,
                ignoreEnArmor       = this.ignoreEnArmor - right.ignoreEnArmor,
                decSkillCool        = this.decSkillCool - right.decSkillCool,
                atkPWRate           = this.atkPWRate - right.atkPWRate,
                defPWRate           = this.defPWRate - right.defPWRate,
                maxHPRate           = this.maxHPRate - right.maxHPRate,
                skillPWRate         = this.skillPWRate - right.skillPWRate,
            };
        }

        /// <summary>
        /// Adds this piece's stats into itemstat in place. Calling it once per equipped piece sums
        /// the pieces, and calling it twice for one piece counts that piece twice.
        /// attackpowerIncrate and the four Rate fields are not added here.
        /// </summary>
        public void     AddAbilities(CombatUnitAbilities itemstat)
        {
            itemstat.atkPW              += attackpower;
            itemstat.defPW              += defensepower;
            itemstat.maxHp              += maxhp;
            itemstat.atkSPD             += attackspeed;
            itemstat.ccres              += ccres;
            itemstat.criC               += crichance;
            itemstat.dodgeC             += dodgechance;
            itemstat.skillpower         += skillpower;

            // Each elemental resistance also gains this piece's own resAll. Example: pieces with
            // resAll 5 then 3 add 5, then 3, to resFD.
            itemstat.resAll             += resAll;
            itemstat.resFD              += this.resFD               + this.resAll;
            itemstat.resID              += this.resID               + this.resAll;
            itemstat.resPD              += this.resPD               + this.resAll;
            itemstat.resED              += this.resED               + this.resAll;
            itemstat.resWD              += this.resWD               + this.resAll;
            itemstat.resMelee           += resMelee;
            itemstat.resRanged          += resRanged;

            // Field names differ between the two types here: addSumtime goes to summontime and
            // movspeed goes to movSPD.
            itemstat.addSkill2sec       += addSkill2sec;
            itemstat.summontime         += addSumtime;
            itemstat.ignoreEnArmor      += ignoreEnArmor;
            itemstat.decSkillCool       += decSkillCool;
            itemstat.movSPD             += movspeed;
        }

        /// <summary>
        /// Adds percentages of basestat to itemstat. Each amount is base / 100 * rate, computed in
        /// float and truncated toward zero. Example: base atkPW 1234 with atkPWRate 10 gives 12.34
        /// * 10 = 123.4, so 123 is added; a rate of 0 adds nothing.
        /// </summary>
        public void     AddAwakenCombatUnitAbilities(CombatUnitAbilities basestat, CombatUnitAbilities itemstat)
        {
            // A float keeps about seven significant digits, so very large base values can lose
            // precision before the cast.
            int atkpw                   = (int)( ( (float)basestat.atkPW / 100.0f ) * atkPWRate );
            int defpw                   = (int)( ( (float)basestat.defPW / 100.0f ) * defPWRate );
            int maxhp                   = (int)( ( (float)basestat.maxHp / 100.0f ) * maxHPRate );
                                        
            itemstat.atkPW              += atkpw;
            itemstat.defPW              += defpw;
            itemstat.maxHp              += maxhp;
        }

        /// <summary>
        /// Overwrites this object's stat fields with right's values, the same set that Minus
        /// subtracts. uidx, names, grade, groupno, primeOptName and the other descriptive fields
        /// keep their current values.
        /// </summary>
        public void Copy(EquipItemAbility right)
        {
            this.attackspeed                = right.attackspeed;
            this.attackpower                = right.attackpower;
            this.crichance                  = right.crichance;
            this.defensepower               = right.defensepower;
            this.maxhp                      = right.maxhp;
            this.ccres                      = right.ccres;
            this.attackpowerIncrate         = right.attackpowerIncrate;
            this.dodgechance                = right.dodgechance;
            this.skillpower                 = right.skillpower;
            this.movspeed                   = right.movspeed;
            this.resFD                      = right.resFD;
            this.resID                      = right.resID;
            this.resPD                      = right.resPD;
            this.resED                      = right.resED;
            this.resWD                      = right.resWD;
            this.resAll                     = right.resAll;
            this.resMelee                   = right.resMelee;
            this.resRanged                  = right.resRanged;
            this.addSkill2sec               = right.addSkill2sec;
            this.addSumtime                 = right.addSumtime;
            this.ignoreEnArmor              = right.ignoreEnArmor;
            this.decSkillCool               = right.decSkillCool;
            this.atkPWRate                  = right.atkPWRate;
            this.defPWRate                  = right.defPWRate;
            this.maxHPRate                  = right.maxHPRate;
            this.skillPWRate                = right.skillPWRate;
        }
    }

    /// <summary>
    /// Pairs a grade with an integer howtoget value.
    /// </summary>
    public class EquipNaviGradeInfo
    {
        public int  grade;
        public int  howtoget;
    }
}
