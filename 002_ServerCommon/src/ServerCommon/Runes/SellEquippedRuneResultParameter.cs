/*
 * Result of selling an equipped rune: three long ids for slot, hero and rune, plus finance and
 * successMissionList; ids start at 0 and the list starts empty.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.Runes
{
    public class SellEquippedRuneResultParameter
    {
        public long                 equip_slotmanidx        = 0;
        public long                 heromanidx              = 0;
        public long                 runemanidx              = 0;
        public FinanceParameter     finance                 = new FinanceParameter();
        public List<Numeric32>      successMissionList      = new List<Numeric32>();
    }
}
