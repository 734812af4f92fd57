/*
 * Request to place a hero into a team slot by team index.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidEquipTeamInHeroRequestParameter : ClientProtocolGenenal
    {
        public int tidx;
        public int slotno;
        public long heromanidx;
    }
}
