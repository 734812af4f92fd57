/*
 * Result pairing a FinanceParameter with a WorldArenaFinanceParameter; both are created non-null
 * on construction.
 */
using ServerCommon.WorldArena;

namespace ServerCommon
{
    public class GetPlayerFinanceResultParameter
    {
        public FinanceParameter finance  = new FinanceParameter();

        //월드아레나
        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();
    }
}
