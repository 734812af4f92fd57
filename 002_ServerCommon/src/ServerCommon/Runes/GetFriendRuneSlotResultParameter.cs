/*
 * Result listing runes with their slot descriptions; in each RuneDesc, runeprime starts null while
 * slotdesc starts constructed.
 */
using System.Collections.Generic;

namespace ServerCommon.Runes
{
    public class GetFriendRuneSlotResultParameter
    {
        public class RuneDesc
        {
            public RuneArticle	    runeprime   = null;  //룬             
            public RuneSlotDesc     slotdesc    = new RuneSlotDesc();
        }

        public List<RuneDesc>    runelist    = new List<RuneDesc>();
    }
}
