/*
 * Result of ending an awakening dungeon run: bclear and clrtimesecs, synced finance,
 * successMissionList, reward and hero-material lists, and a pet supplement reward object. Every
 * reference field is created at construction, so a builder can append to the lists without null
 * checks.
 */
using System.Collections.Generic;

using ServerCommon.Pets;

namespace ServerCommon
{
    public class AwakeningDungeon_EndResultParameter
    {
        public bool				                    bclear;
        public FinanceParameter		                syncfinance		    = new FinanceParameter();
        public List<Numeric32>  	                successMissionList	= new List<Numeric32>();

        //일반 보상.
        public List<RewardValueDesc>                mainRewards	        = new List<RewardValueDesc>();
        public List<ItemArticle>	                sync_HeroMaterial   = new List<ItemArticle>();

        public int				                    clrtimesecs;

        public PetAbilitySupplementReward           PASRewards          = new PetAbilitySupplementReward();

    }
}
