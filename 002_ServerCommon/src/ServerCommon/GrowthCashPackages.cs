/*
 * Defines two parallel purchase flows, GrowthCashPackages and GrowthCashPackages2, whose request
 * and result shapes have identical fields. Each flow sends a prepare request with product_manidx
 * and evtidx and gets back a pseq. It then sends a confirm request with a pseq and the three store
 * receipt fields. The confirm result gives manidx, pidx, the rewards granted and the reward-take
 * state.
 */
using ServerCommon.CashProduct;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
	public class GrowthCashPackages_PreparePurchaseRequestParameter : CashRequestGeneral
	{
		public int product_manidx;
		public int evtidx;
	}

	public class GrowthCashPackages_PreparePurchaseResultParameter
	{
		public string pseq = String.Empty;
	}

	public class GrowthCashPackages_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class GrowthCashPackages_ConfirmPurchaseResultParameter
	{
		public int manidx;
		public int pidx;
		/// <summary>
		/// Created empty with the object, so a confirm result with no rewards arrives as an empty
		/// list rather than null.
		/// </summary>
		public List<RewardValueDesc> instantrewardlist = new List<RewardValueDesc>();
		public GrowthCashPackageRewardTakeState growthcashtakeinfo = new GrowthCashPackageRewardTakeState();
	}
	/// <summary>
	/// Same fields as the GrowthCashPackages types above, so a change to one flow's shape has to be
	/// repeated here if the two are to stay in step.
	/// </summary>
	public class GrowthCashPackages2_PreparePurchaseRequestParameter : CashRequestGeneral
	{
		public int product_manidx;
		public int evtidx;
	}

	public class GrowthCashPackages2_PreparePurchaseResultParameter
	{
		public string pseq = String.Empty;
	}

	public class GrowthCashPackages2_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class GrowthCashPackages2_ConfirmPurchaseResultParameter
	{
		public int manidx;
		public int pidx;
		public List<RewardValueDesc> instantrewardlist = new List<RewardValueDesc>();
		public GrowthCashPackageRewardTakeState growthcashtakeinfo = new GrowthCashPackageRewardTakeState();
	}
}
