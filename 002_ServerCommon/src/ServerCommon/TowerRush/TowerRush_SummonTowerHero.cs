/*
 * Request and result for summoning a tower hero: the request names a tower and the pieces to
 * spend, and the result returns the new hero, the updated pieces and completed missions.
 */
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class SummonTowerHeroRequestParameter : ClientProtocolGenenal
    {
        public int towerid;
        public List<ItemArticle> spendpiecelist = new List<ItemArticle>();
    }

    public class SummonTowerHeroResultParameter
    {
        public int heroidx;
        public HeroCompanion addhero = new HeroCompanion();
        public List<ItemArticle> updatedpiecelist = new List<ItemArticle>();
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

}
