/*
 * Request with a pet index and its two passive skill ids for the GetPetByAdtReward broadcast.
 */
namespace ServerCommon.Chattings
{
    public class BroadCastGetPetByAdtRewardRequestParameter
    {
        public int petidx;
        public int PassiveSkillID1;
        public int PassiveSkillID2;
    }
}
