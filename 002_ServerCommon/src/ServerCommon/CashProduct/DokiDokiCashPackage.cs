/*
 * Two shapes for the stepped package: its progress with step and stepmax, and a purchasable
 * product with availability.
 */
namespace ServerCommon.CashProduct
{
    public class DokiDokiCashPackageDesc
    {
        public int evtidx;
        public int pidx;
        public int step;
        public int stepmax;
        public int remaintimesec;
    }

    public class DokiDokiCashProduct
    {
        public int evtidx;
        public int pidx;
        public int remaintimesec;
        public string productid;
        public bool bPossible;
    }
}
