/*
 * Request and result for ending a tower rush battle. The request reports the ticket, outcome,
 * tower, timing and damage dealt. The result echoes the outcome and tower, returns the updated
 * record, first-clear and clear rewards, extra rewards, completed missions and sync lists for
 * heroes and each kind of item.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class EndTowerRushCombatRequestParameter : ClientProtocolGenenal
    {
        public int trTicket;
        public Boolean bWin;
        public string winCode;
        public int towertype;
        public int towerlv;
        public int playingtimesecs;
        public int remaintimesecs;

        /// <summary>
        /// A long rather than an int, so large damage totals do not overflow.
        /// </summary>
        public long damage;
    }

    public class EndTowerRushCombatResultParameter
    {
        public Boolean bWin;
        public Boolean bBoss;
        public int towertype;
        public int towerlv;
        public int playingtimesecs;
        public int remaintimesecs;
        /// <summary>
        /// Paired with firstClrReward, which starts as an empty RewardValueDesc either way.
        /// </summary>
        public bool bFirstClrReward;
        public TowerRushRecord record = new TowerRushRecord();
        public RewardValueDesc firstClrReward = new RewardValueDesc();
        public RewardValueDesc clrReward = new RewardValueDesc();
        public ItemArticle updatepiece = new ItemArticle();
        public List<Numeric32> successMissionList = new List<Numeric32>();

        public List<RewardValueDesc> additionalRewards = new List<RewardValueDesc>();

        public List<HeroCompanion> sync_Heroes = new List<HeroCompanion>();
        public List<ItemArticle> sync_Equips = new List<ItemArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();
        public List<ItemArticle> sync_Consumes = new List<ItemArticle>();

    }
}
