/*
 * Result shape for an awakening accumulated-reward take: two integer counters plus reward, finance
 * and hero-material collections that start empty rather than null.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class AwakeningDungeonAccumulateReward_TakeResultParameter
    {
        public int                      point;
        public int                      buypointmax;

        public List<RewardValueDesc>    acRewardList        = new List<RewardValueDesc>();
        public FinanceParameter		    syncfinance	        = new FinanceParameter();
        public List<ItemArticle>	    sync_HeroMaterial   = new List<ItemArticle>();
    }
}
