/*
 * Finance query request; it adds no fields to the base protocol.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_GetBossRaidFinanceRequestParameter : ClientProtocolGenenal
    {
        
    }
}
