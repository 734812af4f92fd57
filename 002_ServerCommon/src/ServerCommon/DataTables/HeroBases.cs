/*
 * Holds one hero's base row: localized names, combat and economy numbers, and role and attack type
 * stored as strings. heroname picks a name by the shared country code and returns the US name for
 * any code not listed. HEROTYPE and ATTACKTYPE turn their strings into enums on first read and
 * cache the result in a private field. Their setters write that field directly and leave the
 * string unchanged.
 */
using System;

namespace ServerCommon.DataTables
{
    public class HeroBases
    {
        public int uidx;
        public string heronameKR, heronameUS, heronameJP, heronameCN, heronameTW, heronameDE, heronameFR, heronameRU, heronameES, heronamePT, heronameID, heronameVN, heronameIR, heronameMY;
        public int grade;
        public string race;
        public string g_index;
        public int maxlevel;
        public int atkspd;
        public int movspd;
        public int crichance;
        public int ccresist;
        public int expindex;
        public int enchantindex;
        public int comsumeEnchantExp;
        public int sellprice;
        public int skillprimary;
        public int skillsecondary;
        public int summontime;
        public byte usingSupports;
        public int skillcool;
        /// <summary>
        /// The enum cache sits beside its string. While the cache holds NONE the getter parses
        /// again, so a row whose string parses to NONE is parsed on every read.
        /// </summary>
        public string herotype; HeroCombatRoleType herotypeint = default(HeroCombatRoleType);
        public string attackType; HeroAttackType attackTypeInt = default(HeroAttackType);
        public string voicesnd;
        public string sexual;
        public int modeltype;
        public int batkspd;
        public string hero_bone;
        public int hero_skin;
        public int bShow;
        public int howtoget;
        public int hero_synastry;
        public int limitGroup;
        public int skillprimary2;
        public int RevisionAtk1;
        public int RevisionAtk2;
        public int RevisionAtk3;


        public string heroname { get { 
            switch (ServerCommonProperties.country) { 
                default: return heronameUS;
                case "KR": return heronameKR;
                case "JP": return heronameJP;
                case "CN": return heronameCN;
                case "TW": return heronameTW;
                case "DE": return heronameDE;
                case "FR": return heronameFR;
                case "RU": return heronameRU;
                case "ES": return heronameES;
                case "PT": return heronamePT;
                case "ID": return heronameID;
                case "VN": return heronameVN;
                case "IR": return heronameIR;
                case "MY": return heronameMY;
            }
        } }

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws if herotype is null, empty, or matches no
        /// member name or number. A bad table value therefore fails at its first read, not when
        /// rows are loaded. Setting NONE makes the next read parse the string again.
        /// </summary>
        public HeroCombatRoleType HEROTYPE { get {
            if (herotypeint == HeroCombatRoleType.NONE) { herotypeint = (HeroCombatRoleType)Enum.Parse(typeof(HeroCombatRoleType), herotype); }
            return herotypeint;
        } set { herotypeint = value; } }

        /// <summary>
        /// Uses the same lazy parse and cache as HEROTYPE, reading from attackType.
        /// </summary>
        public HeroAttackType ATTACKTYPE { get {
            if (attackTypeInt == HeroAttackType.NONE) { attackTypeInt = (HeroAttackType)Enum.Parse(typeof(HeroAttackType), attackType); }
            return attackTypeInt;
        } set { attackTypeInt = value; } }
    }
}
