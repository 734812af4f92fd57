/*
 * Request to choose which team index is used for raids.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidSetUsingTeamRequestParameter : ClientProtocolGenenal
    {
        public int teamidx;
    }
}
