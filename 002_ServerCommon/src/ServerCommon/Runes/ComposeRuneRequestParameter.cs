/*
 * Rune compose request with a list of long manidx values, a brevise flag, and dfevtidx and
 * bProgressDF, defaulting to empty, false or 0.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class ComposeRuneRequestParameter : ClientProtocolGenenal
    {
	    public bool			        brevise     = false;
        public List<long>	        manidxlist	= new List<long>();
        public int                  dfevtidx    = 0;
        public bool                 bProgressDF = false;
    }
}
