using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Level stats of every pet; PetTable.GetAbility reads them.
    /// </summary>
    public class PetStatTable
    {
        public List<PetStats> stats = new List<PetStats>();

        public PetStats FindStat(int uidx, int level)
        {
            return stats.Find(row => row.uidx == uidx && row.level == level);
        }
    }
}
