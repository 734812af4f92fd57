/*
 * Choose result with clrreward and sync_HeroMaterial lists; the awakening counterpart names its
 * first list clrrewards.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class SuperAwakeningDungeon_ChooseClrRewardsResultParameter
    {
        public List<RewardValueDesc> clrreward = new List<RewardValueDesc>();
        public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();
    }
}
