using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Candidates of the pet pick by gems.
    /// </summary>
    public class PickPetTable
    {
        public List<PickInfo> gemlist = new List<PickInfo>();

        public List<int> ChooseRandFromGemList(int count)
        {
            return PickInfo.ChooseRand(gemlist, count);
        }
    }
}
