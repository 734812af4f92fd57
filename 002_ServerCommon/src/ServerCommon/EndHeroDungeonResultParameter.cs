/*
 * Result of ending a hero dungeon run. Its members match EndExHeroDungeonResultParameter one for
 * one: level-up outcome, clear data, hero and pet before/after lists, finance, gains, missions,
 * rewards, material syncs and a pet supplement reward. All reference members are built at
 * construction, so none starts null.
 */
using System.Collections.Generic;

using ServerCommon.Runes;
using ServerCommon.Pets;

namespace ServerCommon
{
    public class EndHeroDungeonResultParameter
    {
        /// <summary>
        /// A separate nested type from the ExHero result's HeroDungeonClearInfo; converting between
        /// the two means copying both ints.
        /// </summary>
        public class HeroDungeonClearInfo
        {
            public int                                  didx;
            public int                                  rotationgroup;
        }

        public bool				                        bPlayerLvUp;
        public int				                        playerLvUpReward_Dia = 0;
        public int				                        playerLvUpReward_Key = 0;
        public PlayingPlayerLevelStatus	                curPlayerLevelStatus = new PlayingPlayerLevelStatus();

        public bool				                        bclear = false;
        /// <summary>
        /// bFirstClear defaults to false on its own; nothing here enforces that a first clear
        /// implies bclear.
        /// </summary>
        public bool				                        bFirstClear			= false;
            public HeroDungeonClearInfo                     clearinfo			= new HeroDungeonClearInfo();

        public int				                        clrtimesecs		    = 0;
        public List <HeroCompanion>		                preHeroes			= new List <HeroCompanion>();
        public List <HeroCompanion>		                playedHeroes	    = new List <HeroCompanion>();
        public List <Numeric64>			                firstFullLvHeroManidxList = new List <Numeric64>();

        public FinanceParameter			                addfinance		    = new FinanceParameter();
        public FinanceParameter			                syncfinance		    = new FinanceParameter();
        public List <HeroCompanion>		                gainHeroes		    = new List <HeroCompanion>();
        public List <EquipItemContext>		            gainItems		    = new List <EquipItemContext>();

        public List<Numeric32>  	                    successMissionList	 = new List<Numeric32>();

        //일반 보상.
        public List<RewardValueDesc>                    mainRewards			 = new List<RewardValueDesc>();
        public List<RuneArticle>		                gainRunes			 = new List<RuneArticle>();

        /// <summary>
        /// mainRewards, clrreward and acRewardList are separate RewardValueDesc lists, so each
        /// reward kind is read from its own field.
        /// </summary>
        public List<RewardValueDesc>		            clrreward			 = new List<RewardValueDesc>();
        public List<RewardValueDesc>		            acRewardList		 = new List<RewardValueDesc>();
        /// <summary>
        /// Material, hero-material and piece syncs all use ItemArticle, so the field, not the
        /// element type, tells them apart.
        /// </summary>
        public List<ItemArticle>		                sync_Materials		 = new List<ItemArticle>();
        public List<ItemArticle>			            sync_HeroMaterial	 = new List<ItemArticle>();
        public List<ItemArticle>			            sync_Pieces			 = new List<ItemArticle>();

        //펫 정보
        public List<PetCompanion>		                prePetList = new List<PetCompanion>();
        public List<PetCompanion>		                playedPetList = new List<PetCompanion>();
        public List<Numeric64>			                firstFullLvPetManidxList = new List<Numeric64>();

        public PetAbilitySupplementReward PASRewards = new PetAbilitySupplementReward();
    }
}
