/*
 * Super awakening accumulated-reward take result; it has the same fields and defaults as
 * AwakeningDungeonAccumulateReward_TakeResultParameter but is a separate type.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class SuperAwakeningDungeonAccumulateReward_TakeResultParameter
    {
        public int point;
        public int buypointmax;

        public List<RewardValueDesc> acRewardList = new List<RewardValueDesc>();
        public FinanceParameter syncfinance = new FinanceParameter();
        public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();
    }
}
