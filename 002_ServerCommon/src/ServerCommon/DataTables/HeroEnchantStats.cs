/*
 * Holds one enchant row: per-rank hp, attack and defense values with experience and gold fields.
 */
namespace ServerCommon.DataTables
{
    public class HeroEnchantStats
    {
        public int enchant_index;
        public int rank;
        public int hp;
        public int attackpower;
        public int defensepower;
        public int needexp;
        public int goldperone;
        public int type;
    }
}
