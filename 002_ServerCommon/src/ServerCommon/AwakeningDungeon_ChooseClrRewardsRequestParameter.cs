/*
 * Request selecting one Clr reward by integer index, defaulting to 0.
 */
namespace ServerCommon
{
    public class AwakeningDungeon_ChooseClrRewardsRequestParameter : ClientProtocolGenenal 
    {
        public int                  clrrewardidx = 0;
    }
}
