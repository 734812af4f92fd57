/*
 * Request carrying a single chosen reward, initialized to a fresh RewardValueDesc.
 */
namespace ServerCommon
{
    public class AwakeningDungeonAccumulateReward_TakeRequestParameter : ClientProtocolGenenal
    {
        public RewardValueDesc choose	= new RewardValueDesc();
    }
}
