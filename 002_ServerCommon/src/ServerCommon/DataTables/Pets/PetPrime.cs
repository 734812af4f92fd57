/*
 * Holds one pet's base row, with its display name chosen by server country. PetTable finds the row
 * by uidx and reads some of its fields: expindex to look up level exp, grade to decide awakening,
 * GroupNumber to check limit-break material, and the speed, critical-chance and skill fields when
 * it fills combat stats.
 */
namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Base row of one pet, keyed by uidx: grade, level cap, exp and enchant groups, skills and
    /// resources.
    /// </summary>
    public class PetPrime
    {
        /// <summary>
        /// The key that PetTable.FindPetBase and FindLimitMaterial match against a companion's idx.
        /// </summary>
        public int uidx;
        public string nameKR;
        public string nameUS;
        public string nameJP;
        public string nameCN;
        public string nameTW;
        public string nameDE;
        public string nameFR;
        public string nameRU;
        public string nameES;
        public string namePT;
        public string nameID;
        public string nameVN;
        public string nameIR;
        public string nameMY;

        public string name
        {
            get
            {
                // US has no case of its own, so US and any unlisted code fall to default; for
                // example, a country of "GB" returns nameUS.
                switch (ServerCommonProperties.country)
                {
                    case "KR": return nameKR;
                    case "JP": return nameJP;
                    case "CN": return nameCN;
                    case "TW": return nameTW;
                    case "DE": return nameDE;
                    case "FR": return nameFR;
                    case "RU": return nameRU;
                    case "ES": return nameES;
                    case "PT": return namePT;
                    case "ID": return nameID;
                    case "VN": return nameVN;
                    case "IR": return nameIR;
                    case "MY": return nameMY;
                    default: return nameUS;
                }
            }
        }

        /// <summary>
        /// CheckAwakenGrade compares a grade against the highest grade across all rows, so adding a
        /// row with a higher grade changes which pets awaken.
        /// </summary>
        public int grade;
        public string g_index;
        public int maxLV;
        /// <summary>
        /// GetNeedExp matches this value against PetExp.uidx, so pets with the same expindex share
        /// one exp curve.
        /// </summary>
        public int expindex;
        public int enchantindex;
        public int sellprice;
        public int atkspd;
        public int movspd;
        public int crichance;
        public int skillprimary;
        public int skillsecondary;
        public string voicesnd;
        /// <summary>
        /// FindLimitMaterial accepts a pet as material only when this value equals the requested
        /// group.
        /// </summary>
        public int GroupNumber;
        public int RevisionAtk1;
        public int RevisionAtk2;
        public int RevisionAtk3;
    }
}
