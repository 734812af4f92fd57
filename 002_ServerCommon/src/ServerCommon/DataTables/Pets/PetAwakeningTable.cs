using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Costs of pet awakening actions (idx 1 is the passive skill reroll).
    /// </summary>
    public class PetAwakeningTable
    {
        public List<Imbuecost> Imbuecost = new List<Imbuecost>();
    }
}
