/*
 * Request holding a list of long indices, empty until filled.
 */
using System.Collections.Generic;

namespace ServerCommon.Runes
{
    public class SellRuneRequestParameter : ClientProtocolGenenal
    {
        public List<long> selllist = new List<long>();
    }
}
