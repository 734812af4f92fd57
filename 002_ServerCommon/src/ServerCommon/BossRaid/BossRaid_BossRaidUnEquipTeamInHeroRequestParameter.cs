/*
 * Request to remove the hero from a team slot by index.
 */
namespace ServerCommon.BossRaid
{    
    public class BossRaid_BossRaidUnEquipTeamInHeroRequestParameter : ClientProtocolGenenal
    {
        public int tidx;
        public int slotno;
    }
}
