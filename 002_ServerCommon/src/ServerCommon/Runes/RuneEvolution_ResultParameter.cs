/*
 * Result types for rune evolution: a per-rune pair of runeidx and accPoint, and the evolution
 * outcome with bSuccess, accPercent, newRune, finance, destory_manidxlist, bSync, dfInfo and
 * limit.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class RuneEvolutionAssistantPointDesc
    {
        public int runeidx;//룬 테이블 인덱스.
        public int accPoint;//어시스턴트 포인트.
    }


    public class RuneEvolution_ResultParameter
    {
        public bool				                bSuccess        = false;
        public int				                accPercent      = 0;        
        /// <summary>
        /// newRune starts null, unlike donerune, changeRune and transRune in the other rune
        /// results, so readers must check it before use.
        /// </summary>
        public RuneArticle		                newRune         = null;
        public FinanceParameter	                finance         = new FinanceParameter();
        public List<long>   	                destory_manidxlist= new List<long>();
        public bool				                bSync		    = false;
        public DiscountFestival                 dfInfo          = null;        //할인정보
        public ProtocolDailyActiveLimitContext  limit;
    }
}
