namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// What pet petidx evolves into and the price (reward type and value).
    /// </summary>
    public class PetEvolutionInfo
    {
        public int petidx;
        public int nextpetidx;
        public int evolutionprice_type;
        public int evolutionprice_v1;
    }
}
