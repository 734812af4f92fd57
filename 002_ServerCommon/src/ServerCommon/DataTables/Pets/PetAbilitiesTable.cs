using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Pet skills (abilities) and the ability rows they point to.
    /// </summary>
    public class PetAbilitiesTable
    {
        public List<PetAbilityInfo> abilities = new List<PetAbilityInfo>();
        public List<PetAbilityPrime> primes = new List<PetAbilityPrime>();

        /// <summary>
        /// True only when the skill and its ability row both exist; a missing ability leaves info
        /// null.
        /// </summary>
        public bool Find(int skillid, ref PetAbilityInfo info, ref PetAbilityPrime prime)
        {
            info = abilities.Find(row => row.uidx == skillid);
            if (info == null)
            {
                return false;
            }

            int pidx = info.pidx;
            prime = primes.Find(row => row.pidx == pidx);
            if (prime == null)
            {
                info = null;
                return false;
            }
            return true;
        }

        public PetAbilityPrime GetPetAbilityPrime(int skillid)
        {
            PetAbilityInfo info = null;
            PetAbilityPrime prime = null;
            if (!Find(skillid, ref info, ref prime))
            {
                return null;
            }
            return prime;
        }

        /// <summary>
        /// The ability's explanation with the skill's four values put in; empty when the skill is
        /// missing.
        /// </summary>
        public string GetPetAbilityExplain(int skillid)
        {
            PetAbilityInfo info = null;
            PetAbilityPrime prime = null;
            if (!Find(skillid, ref info, ref prime) || prime.explain == null)
            {
                return string.Empty;
            }
            return string.Format(prime.explain, info.a1, info.a2, info.a3, info.a4);
        }
    }
}
