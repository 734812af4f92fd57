/*
 * Request to put a hero into a support slot named by smanidx.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidSupportsEquipRequestParameter : ClientProtocolGenenal
    {
        public long smanidx;
        public long heromanidx;
    }
}
