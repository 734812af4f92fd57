/*
 * Result of a hero dungeon accumulated-reward take. It holds the reward list, synced finance,
 * gained runes, heroes and items, successMissionList, a dungeon record and three ItemArticle sync
 * lists, all created at construction.
 */
using System.Collections.Generic;

using ServerCommon.Runes;
using ServerCommon.SpecialDungeon;

namespace ServerCommon
{
    public class HeroDungeonAccumulateReward_TakeResultParameter
    {
        public List<RewardValueDesc>	            acRewardList		    = new List<RewardValueDesc>();
        public FinanceParameter		                syncfinance		        = new FinanceParameter();
        public List<RuneArticle>		            gainRunes			    = new List<RuneArticle>();
        public List<HeroCompanion>		            gainHeroes		        = new List<HeroCompanion>();
        public List<EquipItemContext>	            gainItems		        = new List<EquipItemContext>();
        public List<Numeric32>		                successMissionList	    = new List<Numeric32>();

        /// <summary>
        /// dungeonRecord is a single HeroDungonRecord object rather than a list, created at
        /// construction so it can be read without a null check.
        /// </summary>
        public HeroDungonRecord		                dungeonRecord		    = new HeroDungonRecord();

        public List<ItemArticle>		            sync_Materials		    = new List<ItemArticle>();
        public List<ItemArticle>		            sync_HeroMaterial	    = new List<ItemArticle>();
        public List<ItemArticle>		            sync_Pieces			    = new List<ItemArticle>();
    }
}
