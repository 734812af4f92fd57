/*
 * Manual vendor refresh: the request can opt into the daily-limit check, and the result returns
 * the new slots, cooldown, refreshDia, finances and limit state.
 */
using System.Collections.Generic;

namespace ServerCommon.PersonalVendor
{
	public class PersonalVendor_RefreshProductListRequestParameter : ClientProtocolGenenal
	{
		public bool bProtocolDailyActiveLimitOn;
	}

	public class PersonalVendor_RefreshProductListResultParameter
	{
		public int remainRefreshCoolTimesecs;
		public int refreshDia;

		/// <summary>
		/// Null unless assigned.
		/// </summary>
		public ProtocolDailyActiveLimitContext limit;
		public FinanceParameter finance = new FinanceParameter();

		public List<PersonalVendorProduct> products = new List<PersonalVendorProduct>();
	}
}
