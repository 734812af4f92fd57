/*
 * Request to remove a pet from a team slot.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_DisjoinPet_BossRaidTeamRequestParameter : ClientProtocolGenenal
    {
        public int tidx;
        public int slotno;
    }
}
