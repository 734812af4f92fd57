/*
 * Rune option change request with the target rune_manidx, an opt_manidxlist of Numeric64 rather
 * than long, plus dfevtidx, bProgressDF and a daily-limit flag.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class Rune_ChangeOptionRequestParameter : ClientProtocolGenenal
    {
	    public long		        rune_manidx         = 0;
        public List<Numeric64>	opt_manidxlist	    = new List<Numeric64>();
        public int              dfevtidx            = 0;
        public bool             bProgressDF         = false;

        public bool bProtocolDailyActiveLimitOn;
    }
}
