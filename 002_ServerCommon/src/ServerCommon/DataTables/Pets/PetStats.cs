namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Stats of one pet at one level, keyed by uidx and level.
    /// </summary>
    public class PetStats
    {
        public int uidx;
        public int level;
        public int hp;
        public int attackpower;
        public int defensepower;
    }
}
