/*
 * Holds hero synastry rows and returns, for a given synastry index, every row carrying it.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class HeroSynastryList
    {
        public int synastryidx;
        public int heroidx;
    }

    public class HeroSynastryListTable
    {
        public List<HeroSynastryList> list = new List<HeroSynastryList>();

        /// <summary>
        /// FindAll builds a new list in the table's order, which is empty and not null when nothing
        /// matches; changing that list does not change the table.
        /// </summary>
        public List<HeroSynastryList> GetHeroSynastryList(int _synaidx)
        {
            return this.list.FindAll
            (
                delegate(HeroSynastryList row)
                {
                    return row.synastryidx == _synaidx;
                }
            );
        }
    }
}
