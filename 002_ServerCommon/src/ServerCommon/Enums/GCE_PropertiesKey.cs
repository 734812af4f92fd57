/*
 * Properties key enum; BossRaidMaxTicket is its only key, at 1000.
 */
namespace ServerCommon.Enums
{
    public enum GCE_PropertiesKey
    {
        BossRaidMaxTicket = 1000
    }
}
