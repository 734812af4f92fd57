using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Candidates of the hero picks (by gems, by gold, mid-range by gold, best heroes); the
    /// ChooseRand methods fill the shop's spinning reel.
    /// </summary>
    public class PickHeroTable
    {
        public List<PickInfo> gemlist = new List<PickInfo>();
        public List<PickInfo> goldlist = new List<PickInfo>();
        public List<PickInfo> midrangegoldlist = new List<PickInfo>();
        public List<PickInfo> bestherolist = new List<PickInfo>();

        public List<int> ChooseRandFromGemList(int count)
        {
            return PickInfo.ChooseRand(gemlist, count);
        }

        public List<int> ChooseRandFromGoldList(int count)
        {
            return PickInfo.ChooseRand(goldlist, count);
        }

        public List<int> ChooseRandFromMidRangeGoldList(int count)
        {
            return PickInfo.ChooseRand(midrangegoldlist, count);
        }

        public List<int> ChooseRandFromBestHeroList(int count)
        {
            return PickInfo.ChooseRand(bestherolist, count);
        }
    }
}
