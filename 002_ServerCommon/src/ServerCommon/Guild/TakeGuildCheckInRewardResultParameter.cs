/*
 * Result with a bOk flag and a list of taken entries that starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class TakeGuildCheckInRewardResultParameter
    {
        public bool bOk;
        public List<Numeric32> takedlist = new List<Numeric32>();
    }
}
