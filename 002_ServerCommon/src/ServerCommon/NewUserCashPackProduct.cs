/*
 * Carries only the confirm step for the new-user cash pack. The request sends a pseq and the iOS,
 * Google and Norritec receipt fields. The result returns currency amounts, finance and rewards. It
 * also returns two parallel sets of new-user sale data, a regular pair of lists and a QA pair,
 * each with its own flag.
 */
using ServerCommon.CashProduct;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
	public class NewUserCashPackProduct_ConfirmPurchaseRequestParameter : CashRequestGeneral
	{
		#region 인앱 서버 검증
		public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
		public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
		public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
		#endregion

		public string pseq = String.Empty;
	}

	public class NewUserCashPackProduct_ConfirmPurchaseResultParameter
	{
		public int manidx;
		public string titles;
		public int addDia;
		public int addRuby;
		public bool bNewUserCashProduct; // 신규유저 할인 패키지 구매 완료했는지 여부
		public bool bUsingQANewUserCash; // 신규유저 신규 패키지 개편 작업 위해 새로 추가한 변수
		/// <summary>
		/// Goes with the QA lists below in the same way that bNewUserCashProduct goes with the
		/// regular lists.
		/// </summary>
		public bool QAbNewUserCashProduct;
		public FinanceParameter finance = new FinanceParameter();
		public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();

		public List<NewUserCashProductSaleDesc> newusercashinfolist = new List<NewUserCashProductSaleDesc>();
		public List<NewUserCashProductDesc> newusercashproductlist = new List<NewUserCashProductDesc>();

		/// <summary>
		/// These match the types of the regular new-user lists and are filled on their own, so the
		/// client can read either set.
		/// </summary>
		public List<NewUserCashProductSaleDesc> QAnewusercashinfolist = new List<NewUserCashProductSaleDesc>();
		public List<NewUserCashProductDesc> QAnewusercashproductlist = new List<NewUserCashProductDesc>();
	}
}
