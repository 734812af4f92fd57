using System.Collections.Generic;
using System.Linq;
using ServerCommon.Pets;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Enchant steps of every pet, keyed by the pet's idx and rank, and the rates for the exp
    /// that consumed pets give.
    /// </summary>
    public class PetEnchantTable
    {
        public List<PetEnchantStats> enchantstats = new List<PetEnchantStats>();
        public List<HeroEnchatMul> enchantmul = new List<HeroEnchatMul>();

        public PetEnchantStats GetUsePetIdxEnchantStat(int pidx, int rank)
        {
            return enchantstats.Find(row => row.enchant_index == pidx && row.rank == rank);
        }

        /// <summary>
        /// Number of enchant steps of the pet, normal and super together.
        /// </summary>
        public int GetPetMaxEnchantLevel(int pidx)
        {
            return enchantstats.Count(row => row.enchant_index == pidx);
        }

        /// <summary>
        /// True when step lies past the pet's normal steps, in the super enchant range.
        /// </summary>
        public bool CheckSuperEnchant(int pidx, int step)
        {
            if (0 >= step)
            {
                return false;
            }

            int maxstep = enchantstats.Count(row => row.enchant_index == pidx && row.type == (int)ENChantType.NORMAL);
            return step > maxstep;
        }

        /// <summary>
        /// Exp sunk into the pet: needExp of ranks 1 to entStep plus its current exp.
        /// </summary>
        public int GetTotalEnchantExp(int pidx, int entStep, int entExp)
        {
            int result = 0;
            for (int lv = 1; lv <= entStep; lv++)
            {
                PetEnchantStats data = GetUsePetIdxEnchantStat(pidx, lv);
                if (data != null)
                {
                    result += data.needExp;
                }
            }
            return result + entExp;
        }

        /// <summary>
        /// Exp the listed pets give when consumed: arate percent of each one's sunk exp (at least
        /// 1 once it was enchanted) plus 1, the sum times multiple percent.
        /// </summary>
        public int CalcPetEnchantExpAsNormal(ref List<PetCompanion> consumelist)
        {
            HeroEnchatMul a = enchantmul.Count > 0 ? enchantmul[0] : new HeroEnchatMul { arate = 100, multiple = 100 };

            int result = 0;
            for (int i = 0; i < consumelist.Count; i++)
            {
                PetCompanion pc = consumelist[i];
                int totalexp = (GetTotalEnchantExp(pc.idx, pc.entStep, pc.entExp) * a.arate) / 100;
                if ((0 < pc.entStep || 0 < pc.entExp) && 1 > totalexp)
                {
                    totalexp = 1;
                }
                result += ((totalexp + 1) * a.multiple) / 100;
            }
            return result;
        }

        /// <summary>
        /// Adds enchant exp to the pet, stepping up as often as the steps allow; a and b get the new
        /// step and the exp left in it.
        /// </summary>
        public void IncEnchantExp(PetCompanion pet, int incexp, ref int a, ref int b)
        {
            a = pet.entStep;
            b = pet.entExp;
            if (0 >= incexp)
            {
                return;
            }

            while (true)
            {
                PetEnchantStats enchantdata = GetUsePetIdxEnchantStat(pet.idx, pet.entStep + 1);
                if (enchantdata == null)
                {
                    return;
                }

                int diffexp = pet.entExp + incexp;
                if (enchantdata.needExp > diffexp)
                {
                    pet.entExp += incexp;
                    a = pet.entStep;
                    b = pet.entExp;
                    return;
                }

                incexp -= enchantdata.needExp - pet.entExp;
                a = ++pet.entStep;
                b = pet.entExp = 0;
                if (0 >= incexp)
                {
                    return;
                }
            }
        }
    }
}
