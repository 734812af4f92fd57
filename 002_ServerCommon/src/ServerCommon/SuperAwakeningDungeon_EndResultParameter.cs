/*
 * Super awakening end result; its members match AwakeningDungeon_EndResultParameter, and bclear
 * and clrtimesecs have no initializer, so they start as false and 0.
 */
using System.Collections.Generic;

using ServerCommon.Pets;

namespace ServerCommon
{
    public class SuperAwakeningDungeon_EndResultParameter
    {
        public bool bclear;
        public FinanceParameter syncfinance = new FinanceParameter();
        public List<Numeric32> successMissionList = new List<Numeric32>();

        //일반 보상.
        public List<RewardValueDesc> mainRewards = new List<RewardValueDesc>();
        public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();

        public int clrtimesecs;

        public PetAbilitySupplementReward PASRewards = new PetAbilitySupplementReward();
    }
}
