/*
 * Request to place a pet into a team slot.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_JoinPet_BossRaidTeamRequestParameter : ClientProtocolGenenal
    {
        public int tidx;
        public int slotno;
        public long petmanidx;
    }
}
