/*
 * Twist dungeon start request; difficulty defaults to Normal and usingTeamIdx to 1, the same as
 * lastdifficuly and twistTeamIdx in the special-mode result.
 */
namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_StartRequestParameter : ClientProtocolGenenal
    {
        public int retry = 0;	//0.플레이 1.재도전.	        
        public TwistDungeonDifficulty       difficulty = TwistDungeonDifficulty.Normal;
        public int			                usingTeamIdx = 1;
    }
}
