/*
 * Request with two int fields, didx and clrcnt, both defaulting to 0.
 */
namespace ServerCommon
{
    public class HeroDungeonAccumulateReward_TakeRequestParameter : ClientProtocolGenenal
    {
        public int didx = 0;
        public int clrcnt = 0;
    }
}
