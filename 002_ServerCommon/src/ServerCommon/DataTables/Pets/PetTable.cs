using System.Collections.Generic;
using System.Linq;
using ServerCommon.Pets;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Pet base rows and level exp. Level stats come from PetStatTable and enchant stats from
    /// PetEnchantTable.
    /// </summary>
    public class PetTable
    {
        public List<PetPrime> bases = new List<PetPrime>();
        public List<PetExp> exp = new List<PetExp>();

        public PetPrime FindPetBase(int idx)
        {
            return bases.Find(row => row.uidx == idx);
        }

        /// <summary>
        /// Exp needed to go from curlv to the next level; false when the pet or that level is
        /// missing (at the cap).
        /// </summary>
        public bool GetNeedExp(int pidx, int curlv, ref int needexp)
        {
            PetPrime basedata = FindPetBase(pidx);
            if (basedata == null)
            {
                return false;
            }

            PetExp expdata = exp.Find(row => row.uidx == basedata.expindex && row.level == curlv + 1);
            if (expdata == null)
            {
                return false;
            }

            needexp = expdata.needexp;
            return true;
        }

        /// <summary>
        /// Fills cua with the pet's stats: base speed and critical chance, its level stats and the
        /// stats of its enchant step. False when the pet or its level row is missing.
        /// </summary>
        public bool GetAbility(PetCompanion pc, CombatUnitAbilities cua)
        {
            PetPrime basedata = FindPetBase(pc.idx);
            if (basedata == null)
            {
                return false;
            }

            PetStats statdata = TableManagerCS.instance.PetStatTable.FindStat(pc.idx, pc.lv);
            if (statdata == null)
            {
                return false;
            }

            cua.idx = pc.idx;
            cua.grade = basedata.grade;
            cua.atkSPD = basedata.atkspd;
            cua.movSPD = basedata.movspd;
            cua.criC = basedata.crichance;
            cua.skillprimary = basedata.skillprimary;
            cua.skillsecondary = basedata.skillsecondary;
            cua.PassiveSkillID = pc.PassiveSkillID1;
            cua.PassiveSkillID2 = pc.PassiveSkillID2;

            cua.atkPW += statdata.attackpower;
            cua.defPW += statdata.defensepower;
            cua.maxHp += statdata.hp;

            PetEnchantStats enchantstat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(pc.idx, pc.entStep);
            if (enchantstat != null)
            {
                cua.atkPW += enchantstat.attackpower;
                cua.defPW += enchantstat.defensepower;
                cua.maxHp += enchantstat.hp;
            }

            cua.curHp = cua.maxHp;
            return true;
        }

        /// <summary>
        /// Only pets of the highest grade in the table awaken (get the two passive skill slots).
        /// </summary>
        public bool CheckAwakenGrade(int grade)
        {
            if (bases.Count == 0)
            {
                return false;
            }
            return grade >= bases.Max(row => row.grade);
        }

        /// <summary>
        /// The base row of pet pidx when it belongs to limit-break group groupNumber (so it can be
        /// used as material), otherwise null.
        /// </summary>
        public PetPrime FindLimitMaterial(int pidx, int groupNumber)
        {
            return bases.Find(row => row.uidx == pidx && row.GroupNumber == groupNumber);
        }
    }
}
