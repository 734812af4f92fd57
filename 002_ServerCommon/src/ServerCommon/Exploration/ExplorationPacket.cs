/*
 * Request and result shapes for the exploration mode. Entering returns the list of
 * ExplorationProgress entries. Sending a team to exploration e_idx with a list of hero ids returns
 * the updated progress and the missions completed. Returning a team yields its rewards together
 * with the finance and inventory additions to sync.
 */
using System.Collections.Generic;
using ServerCommon.Runes;

namespace ServerCommon.Exploration
{
    //---------------------------------------------------------------------	
    public class ExplorationProgress
    {
        public int idx;
        public ExplorationProgressState state;

        public int remainTimes;   //남은 탐험 시간

        /// <summary>
        /// Hero ids committed to this exploration, in the same Numeric64 form the send request uses
        /// for heromanidxlist.
        /// </summary>
        public List<Numeric64> heromanidxlist = new List<Numeric64>();
    }

    //---------------------------------------------------------------------    
    public class Exploration_EnterModeRequestParameter : ClientProtocolGenenal { }

    public class Exploration_EnterModeResultParameter
    {
        public List<ExplorationProgress> explorations = new List<ExplorationProgress>();
    }


    //---------------------------------------------------------------------	
    public class Exploration_SentExplTeamRequestParameter : ClientProtocolGenenal
    {
        public int e_idx;
        public List<Numeric64> heromanidxlist = new List<Numeric64>();
    }

    public class Exploration_SentExplTeamResultParameter
    {
        public ExplorationProgress exploration = new ExplorationProgress();
        public List<Numeric32> successMissionList = new List<Numeric32>();//미션 성공 리스트
    }


    //---------------------------------------------------------------------    
    public class Exploration_ReturnExplTeamRequestParameter : ClientProtocolGenenal
    {
        public int e_idx;
    }
    /// <summary>
    /// Besides the rewards, carries the resulting finance state and per-category lists of added
    /// heroes, runes, materials, equipment, pieces and consumables, so the client can update its
    /// copies of those collections from one result.
    /// </summary>
    public class Exploration_ReturnExplTeamResultParameter
    {
        public ExplorationProgress exploration = new ExplorationProgress();
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();

        public FinanceParameter sync_finance = new FinanceParameter();

        public List<HeroCompanion> sync_addHeroes = new List<HeroCompanion>();
        public List<RuneArticle> sync_addRunes = new List<RuneArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<EquipItemContext> sync_Equips = new List<EquipItemContext>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_Consums = new List<ItemArticle>();
        public List<Numeric32> successMissionList = new List<Numeric32>();//미션 성공 리스트
    }
}
