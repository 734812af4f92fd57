/*
 * Result of choosing an ExHero Clr reward; dmode is preset to DungeonMode.ExHeroDungeon and both
 * lists start empty.
 */
using System.Collections.Generic;

using ServerCommon.Enums;

namespace ServerCommon
{
    public class ExHeroDungeon_ChooseClrRewardsResultParameter
    {
        public DungeonMode              dmode = DungeonMode.ExHeroDungeon;
        public List<RewardValueDesc>    clrreward = new List<RewardValueDesc>();
        public List<ItemArticle>        sync_HeroMaterial = new List<ItemArticle>();
    }
}
