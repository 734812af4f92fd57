/*
 * Result of composing a rune: brevise, finance, the resulting donerune, bSync, and dfInfo, the
 * only field that starts null.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class ComposeRuneResultParameter
    {
        public bool			        brevise     = false;
        public FinanceParameter	    finance     = new FinanceParameter();
        public RuneArticle	        donerune    = new RuneArticle();
        public bool                 bSync	    = false;
        public DiscountFestival     dfInfo      = null;        //할인정보
    }
}
