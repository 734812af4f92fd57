/*
 * Result for the boss raid shop hero pick broadcast; it has no fields.
 */
namespace ServerCommon.Chattings
{
    public class BroadCastBossRaidShopPickHeroResultParameter
    {
    }
}
