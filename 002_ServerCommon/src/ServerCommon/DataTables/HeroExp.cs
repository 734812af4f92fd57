/*
 * Holds one row pairing a level with its needed experience.
 */
namespace ServerCommon.DataTables
{
    public class HeroExp
    {
        public int uidx;
        public int level;
        public int needexp;
    }
}
