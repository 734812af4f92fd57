/*
 * Request and result for entering the V2 tower rush world; the result returns status, tower
 * records, pieces and the most recent boss type and level, and has no initializers, so unassigned
 * members stay null.
 */
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class EnterTowerRushWorldV2RequestParameter : ClientProtocolGenenal
    {
        public EnterTowerRushWorldV2RequestParameter()
        {
        }
    }

    public class EnterTowerRushWorldV2ResultParameter
    {
        public PlayerTowerRushStatus status;
        public List<TowerRushRecord> towerrecords;
        public List<ItemArticle> piecelist;
        public int recentBossType;
        public int recentBossLevel;
    }
}
