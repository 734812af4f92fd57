/*
 * Result holding a single bOk flag, which is false by default.
 */
using ServerCommon.Guild;

namespace ServerCommon.Guild
{
    public class CheckGuildNameResultParameter
    {
        public bool bOk;
    }
}
