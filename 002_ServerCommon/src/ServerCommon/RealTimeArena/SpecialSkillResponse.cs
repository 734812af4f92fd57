/*
 * Response packet that adds no fields to ResponseHeader; only its packet number differs.
 */
namespace ServerCommon.RealTimeArena
{
    public class SpecialSkillResponse : ResponseHeader
    {
        public SpecialSkillResponse()
        {
            pn = (int)RTArenaPacketType.SpecialSkillResponse;
        }
    }
}
