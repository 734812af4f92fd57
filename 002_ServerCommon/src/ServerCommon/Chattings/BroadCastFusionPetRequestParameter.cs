/*
 * Request with a pet index and its two passive skill ids for the fusion broadcast.
 */
namespace ServerCommon.Chattings
{
    public class BroadCastFusionPetRequestParameter
    {
        public int petidx;
        public int PassiveSkillID1;
        public int PassiveSkillID2;
    }
}
