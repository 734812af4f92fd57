/*
 * Costume stat values; CostumeStat.StatInfo extends this, one row per costume and level.
 */
namespace ServerCommon.DataTables
{
    public class CostumeStatDesc
    {
        public int atkRate;
        public int defRate;
        public int hpRate;
        public int atkSPD;
        public int movSPD;

        public int needPoint;
        public int costGoldPerPoint;
    }
}
