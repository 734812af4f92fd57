/*
 * Result of transforming a rune: trunemanidx, finance, a transRune built up front, bSync, dfInfo
 * null by default, and limit left at its type default.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class TransFormRuneResultParameter
    {
        public long				trunemanidx     = 0;

        public FinanceParameter	finance         = new FinanceParameter();

        public RuneArticle		transRune       = new RuneArticle();

        public bool				bSync		    = false;
        public DiscountFestival dfInfo          = null;        //할인정보

        public ProtocolDailyActiveLimitContext limit;
    }
}
