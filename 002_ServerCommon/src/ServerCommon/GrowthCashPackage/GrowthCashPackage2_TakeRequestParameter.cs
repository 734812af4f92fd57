
/*
 * Request deriving from ClientProtocolGenenal that carries an event index, pmanidx, player level
 * and order id as ints.
 */
namespace ServerCommon.GrowthCashPackage
{
    public class GrowthCashPackage2_TakeRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;

        public int pmanidx;

        public int playerlevel;

        public int orderid;
    }
}
