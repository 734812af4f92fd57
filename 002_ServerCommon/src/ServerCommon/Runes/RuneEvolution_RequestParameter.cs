/*
 * Rune evolution request with one base rune manidx, a list of material manidx values, dfevtidx,
 * bProgressDF and a daily-limit flag, all defaulting to 0, empty or false.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class RuneEvolution_RequestParameter : ClientProtocolGenenal
    {
	    public long			        base_runemanidx     = 0;
        public List<long>			material_manidxlist = new List<long>();
        public bool                 bProgressDF         = false;
        public int                  dfevtidx            = 0;

        public bool bProtocolDailyActiveLimitOn;
    }
}
