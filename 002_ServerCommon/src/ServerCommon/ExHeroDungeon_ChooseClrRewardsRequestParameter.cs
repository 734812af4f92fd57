/*
 * Request choosing an ExHero Clr reward by int index, defaulting to 0.
 */
namespace ServerCommon
{
    public class ExHeroDungeon_ChooseClrRewardsRequestParameter : ClientProtocolGenenal 
    {
        public int                  clrrewardidx = 0;
    }
}
