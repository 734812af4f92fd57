/*
 * Ticket purchase request; it adds no fields to the base protocol.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BuyBossRaidTicketRequestParameter : ClientProtocolGenenal
    {
        
    }
}
