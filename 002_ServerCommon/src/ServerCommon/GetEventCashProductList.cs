/*
 * Carries a product-list request for one market type. The result groups each event's sale info
 * with its products and keeps a flat list of pre-event prices that can be looked up by type and
 * index.
 */
using ServerCommon.CashProduct;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon
{
	public class IntegratedGuarrilaEventProductDesc
	{
		public EventCashProductSaleDesc evtinfo = new EventCashProductSaleDesc();
		public List<EventCashProductDesc> productlist = new List<EventCashProductDesc>();
	}
	
	public class GetEventCashProductListRequestParameter : ClientProtocolGenenal
	{
		public int mktType;
	}

	public class GetEventCashProductListResultParameter
	{
		/// <summary>
		/// Has no initializer, so it stays null until a sender sets it.
		/// </summary>
		public PremiumCashProductDesc premiumSaleInfo;

		public List <IntegratedGuarrilaEventProductDesc> productlist = new List<IntegratedGuarrilaEventProductDesc>();
		public List<BeforeEventPriceInfo> beforepriceiist = new List<BeforeEventPriceInfo>();

        public BeforeEventPriceInfo GetBeforePrice(BeforeEventPriceType type, int manidx)
        {
            // Returns the first entry whose type and manidx both match. Later duplicates are
            // ignored, and when nothing matches it returns default, which is null for a reference
            // type.
            return beforepriceiist.FirstOrDefault(row => (row.type == type && row.manidx == manidx));
        }
    }
}
