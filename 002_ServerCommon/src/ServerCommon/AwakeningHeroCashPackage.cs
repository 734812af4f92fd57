/*
 * Carries the data for buying an awakening hero cash package through a prepare step and a confirm
 * step. Prepare takes pidx and heroidx and returns a pseq. Confirm sends a pseq back with the
 * three store receipt fields. Its result holds the reward list and the hero product.
 */
using ServerCommon.CashProduct;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
	public class AwakeningHeroCashPackage_PreparePurchaesRequestParameter : CashRequestGeneral
	{
		public int pidx;
		public int heroidx;
	}
	public class AwakeningHeroCashPackage_PreparePurchaesResultParameter
	{
		public string pseq = String.Empty;
	}
	public class AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}
	public class AwakeningHeroCashPackage_ConfirmPurchaesResultParameter
	{
		public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();
		/// <summary>
		/// Created with the object, so the result never holds a null product unless it is
		/// reassigned.
		/// </summary>
		public AwakeningHeroCashProduct product = new AwakeningHeroCashProduct();

	}
}
