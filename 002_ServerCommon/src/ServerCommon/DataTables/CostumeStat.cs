using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Costume stats by costume (cosidx) and enchant level (en_lv).
    /// </summary>
    public class CostumeStat
    {
        public List<StatInfo> stat = new List<StatInfo>();

        /// <summary>
        /// Stats of costume cosidx at level en_lv; null when there is no such row.
        /// </summary>
        public CostumeStatDesc GetCostumeStat(int cosidx, int en_lv)
        {
            return stat.Find(row => row.cosidx == cosidx && row.en_lv == en_lv);
        }

        /// <summary>
        /// Stats of costume cosidx at its highest level; null when the costume has no rows.
        /// </summary>
        public CostumeStatDesc GetCostumeMaxStat(int cosidx)
        {
            StatInfo result = null;
            for (int i = 0; i < stat.Count; i++)
            {
                if (stat[i].cosidx == cosidx && (result == null || stat[i].en_lv > result.en_lv))
                {
                    result = stat[i];
                }
            }
            return result;
        }

        public class StatInfo : CostumeStatDesc
        {
            public int cosidx;
            public int en_lv;
        }
    }
}
