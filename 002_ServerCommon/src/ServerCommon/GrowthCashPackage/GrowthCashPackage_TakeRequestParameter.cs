
/*
 * Request carrying an event index, pmanidx, player level, order id and an MktType market value.
 */
namespace ServerCommon.GrowthCashPackage
{
    public class GrowthCashPackage_TakeRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;

        public int pmanidx;

        public int playerlevel;

        public int orderid;

        public MktType mktType;
    }
}
