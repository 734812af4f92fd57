using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Special enchant steps (level 1 up) with the stats each adds and its cost and success rate,
    /// and the heroes usable as material for each hero grade.
    /// </summary>
    public class SpecialEnchantingTable
    {
        public List<SpecialEnchantStat> enchantstats = new List<SpecialEnchantStat>();
        public List<MaterialInfo> materials = new List<MaterialInfo>();

        /// <summary>
        /// The row of step level; null for step 0 or past the last step.
        /// </summary>
        public SpecialEnchantStat GetEnchantStat(int level)
        {
            return enchantstats.Find(row => row.level == level);
        }

        /// <summary>
        /// The row of the step after step; null at the last step.
        /// </summary>
        public SpecialEnchantStat GetNextEnchantStat(int step)
        {
            return GetEnchantStat(step + 1);
        }

        /// <summary>
        /// The highest step level (0 when the table is empty).
        /// </summary>
        public int GetMaxEnchantLevel()
        {
            int max = 0;
            for (int i = 0; i < enchantstats.Count; i++)
            {
                if (enchantstats[i].level > max)
                {
                    max = enchantstats[i].level;
                }
            }
            return max;
        }

        /// <summary>
        /// idx of the heroes that can be consumed to special-enchant a hero of grade.
        /// </summary>
        public List<int> GetMaterialHeroidxList(int grade)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < materials.Count; i++)
            {
                if (materials[i].grade == grade && !result.Contains(materials[i].heroidx))
                {
                    result.Add(materials[i].heroidx);
                }
            }
            return result;
        }

        /// <summary>
        /// One special enchant step: stats added, gold spent, success rate and the bonus rate
        /// gained per failure up to maxbonusrate.
        /// </summary>
        public class SpecialEnchantStat
        {
            public int level;
            public int hp;
            public int attackpower;
            public int defensepower;
            public int spendgold;
            public int rate;
            public int bonusrate;
            public int maxbonusrate;
        }

        /// <summary>
        /// A hero (heroidx) usable as material for heroes of grade.
        /// </summary>
        public class MaterialInfo
        {
            public int grade;
            public int heroidx;
        }
    }
}
