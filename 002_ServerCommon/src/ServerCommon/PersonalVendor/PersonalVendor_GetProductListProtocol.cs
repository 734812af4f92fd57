/*
 * Product-list query: the request has only the shared client fields, and the result returns the
 * vendor slots with the refresh cooldown, refreshDia and daily-limit state.
 */
using System.Collections.Generic;

namespace ServerCommon.PersonalVendor
{
	public class PersonalVendor_GetProductListRequestParameter : ClientProtocolGenenal
	{
		
	}

	public class PersonalVendor_GetProductListResultParameter
	{
		public int remainRefreshCoolTimesecs;

		public int refreshDia;

		public ProtocolDailyActiveLimitContext plimit;

		public List<PersonalVendorProduct> products = new List<PersonalVendorProduct>();
	}
}
