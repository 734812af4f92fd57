/*
 * Result a twist dungeon run returns when it ends: clear time, a star grade, the rewards shown,
 * completed missions and sync lists holding the finance and each kind of inventory the rewards
 * changed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ServerCommon;
using ServerCommon.Runes;
using ServerCommon.Jewels;

namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_EndResultParameter
    {
        public int clrtimesecs;
        /// <summary>
        /// Starts at 1, so a result that never assigns a grade reports one star.
        /// </summary>
        public int starGrade = 1;

        public FinanceParameter sync_finance = new FinanceParameter();
        public List<HeroCompanion> sync_addHeroes = new List<HeroCompanion>();
        public List<RuneArticle> sync_addRunes = new List<RuneArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<EquipItemContext> sync_Equips = new List<EquipItemContext>();
        public List<JewelPrime> sync_Jewels = new List<JewelPrime>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_Consums = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();
        public List<Numeric32> successMissionList = new List<Numeric32>();
        /// <summary>
        /// Every list here starts empty, so a kind of item the run did not change comes back as an
        /// empty list rather than null.
        /// </summary>
        public List<RewardValueDesc> mainRewards = new List<RewardValueDesc>();
    }
}
