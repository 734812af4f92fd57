using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Pet evolutions (by pet) and fusion rules (by grade); callers search the lists themselves.
    /// </summary>
    public class PetFusionTable
    {
        public List<PetEvolutionInfo> evolution = new List<PetEvolutionInfo>();
        public List<PetRulesInfo> rules = new List<PetRulesInfo>();
    }
}
