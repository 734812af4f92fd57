namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// One enchant step of a pet (enchant_index is the pet's idx): the stats it adds, the exp it needs and the price
    /// per consumed pet. type tells a normal step from a super step.
    /// </summary>
    public class PetEnchantStats
    {
        public int enchant_index;
        public int rank;
        public int hp;
        public int attackpower;
        public int defensepower;
        public int needExp;
        public int sp_value;
        public int type;
    }
}
