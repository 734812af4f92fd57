
/*
 * Result holding a single bCheckin flag, which is false by default.
 */
namespace ServerCommon.Guild
{
    public class GuildCheckInResultParameter
    {
        public bool bCheckin;
    }
}
