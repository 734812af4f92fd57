using System.Collections.Generic;

namespace ServerCommon
{
    /// <summary>
    /// Result of claiming a clear reward.
    /// </summary>
    public class AwakeningDungeon_ChooseClrRewardsResultParameter
    {
        public List<RewardValueDesc>    clrrewards          = new List<RewardValueDesc>();
        public List<ItemArticle>        sync_HeroMaterial   = new List<ItemArticle>();

        /// <summary>The same list as clrrewards.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<RewardValueDesc>    clrreward { get { return clrrewards; } }
    }
}
