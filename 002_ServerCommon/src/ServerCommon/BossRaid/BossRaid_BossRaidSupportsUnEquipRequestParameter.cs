/*
 * Request to clear the support slot identified by smanidx.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidSupportsUnEquipRequestParameter : ClientProtocolGenenal
    {
        public long smanidx;
    }
}
