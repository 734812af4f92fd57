/*
 * Result of changing rune options: crunemanidx, finance, a changeRune built up front, bSync,
 * dfInfo null by default, and limit left at its type default.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class Rune_ChangeOptionResultParameter
    {
        public long				        crunemanidx     = 0;
        public FinanceParameter	        finance         = new FinanceParameter();
        public RuneArticle		        changeRune      = new RuneArticle();
        public bool				        bSync		    = false;
        public DiscountFestival         dfInfo          = null;        //할인정보

        public ProtocolDailyActiveLimitContext limit;

    }
}
