/*
 * The purchase count and cap for one awakening hero package.
 */
namespace ServerCommon.CashProduct
{
    public class AwakeningHeroCashPackageDesc
    {
        public int evtidx;
        public int pidx;
        public int buycnt;
        public int buycntmax;
    }
}
