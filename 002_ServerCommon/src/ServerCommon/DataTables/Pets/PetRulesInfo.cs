namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Fusion price for pets of one grade (rulegrade).
    /// </summary>
    public class PetRulesInfo
    {
        public int rulegrade;
        public int evolutionprice_type;
        public int evolutionprice_v1;
    }
}
