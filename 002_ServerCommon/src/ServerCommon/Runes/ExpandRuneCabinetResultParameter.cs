/*
 * Result holding curMaxCapacity and a FinanceParameter, starting at 0 and a new object.
 */
namespace ServerCommon.Runes
{
    public class ExpandRuneCabinetResultParameter
    {
        public int                  curMaxCapacity          = 0;
        public FinanceParameter     finance                 = new FinanceParameter();
    }
}
