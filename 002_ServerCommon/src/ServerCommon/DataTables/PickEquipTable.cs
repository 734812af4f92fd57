using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Candidates of the equipment picks by gems and by gold.
    /// </summary>
    public class PickEquipTable
    {
        public List<PickInfo> gemlist = new List<PickInfo>();
        public List<PickInfo> goldlist = new List<PickInfo>();

        public List<int> ChooseRandFromGemList(int count)
        {
            return PickInfo.ChooseRand(gemlist, count);
        }

        public List<int> ChooseRandFromGoldList(int count)
        {
            return PickInfo.ChooseRand(goldlist, count);
        }
    }
}
