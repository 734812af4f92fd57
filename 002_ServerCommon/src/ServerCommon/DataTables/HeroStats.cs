/*
 * Holds one row of hp, attack and defense for a level.
 */
namespace ServerCommon.DataTables
{
    public class HeroStats
    {
        public int uidx;
        public int level;
        public int hp;
        public int attackpower;
        public int defensepower;
    }
}
