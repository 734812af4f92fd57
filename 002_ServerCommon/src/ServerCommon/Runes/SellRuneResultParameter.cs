/*
 * Result of a sale: donelist of long indices, incomeGold and a FinanceParameter, starting empty or
 * 0.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class SellRuneResultParameter
    {
        public List<long>           donelist                = new List<long>();
        public int                  incomeGold              = 0;
        public FinanceParameter     finance                 = new FinanceParameter();
    }
}
