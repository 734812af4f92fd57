/*
 * Request choosing a super awakening Clr reward by int index.
 */
namespace ServerCommon
{
    public class SuperAwakeningDungeon_ChooseClrRewardsRequestParameter : ClientProtocolGenenal
    {
        public int clrrewardidx = 0;
    }
}
