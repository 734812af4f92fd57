/*
 * Result a twist dungeon start returns: updated finance, the heroes and pets in play, and the map
 * of stages, spawn points and boss data; every member starts as an empty instance.
 */
using System.Collections.Generic;

namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_StartResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();
        public TwistDungeonMapInfo mapInfo = new TwistDungeonMapInfo();
    }
}
