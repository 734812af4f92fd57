/*
 * Super awakening reward take request carrying one RewardValueDesc built up front.
 */
namespace ServerCommon
{
    public class SuperAwakeningDungeonAccumulateReward_TakeRequestParameter : ClientProtocolGenenal
    {
        public RewardValueDesc choose = new RewardValueDesc();
    }
}
