/*
 * Request with a pet index and its two passive skill ids for the pet pick broadcast.
 */
namespace ServerCommon.Chattings
{
    public class BroadCastPickPetRequestParameter
    {
        public int petidx;
        public int PassiveSkillID1;
        public int PassiveSkillID2;
    }
}
