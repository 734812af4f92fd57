/*
 * Request that carries only the heroidx of the picked hero to broadcast.
 */
namespace ServerCommon.Chattings
{
    public class BroadCastBossRaidShopPickHeroRequestParameter
    {
        public int heroidx;
    }
}
