using System.Collections.Generic;

namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Limit-break stages of pets in order: stage n is lvinfo[n - 1].
    /// </summary>
    public class PetLimitBreakTable
    {
        public List<LevelInfo> lvinfo = new List<LevelInfo>();

        /// <summary>
        /// One stage: the max level it starts from (baselv), the max level it raises the pet to
        /// and its cost.
        /// </summary>
        public class LevelInfo
        {
            public int baselv;
            public int upmaxlv;
            public RewardType rewardType;
            public int v1;
        }
    }
}
