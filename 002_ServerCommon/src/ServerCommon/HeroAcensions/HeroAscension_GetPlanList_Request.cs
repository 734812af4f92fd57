using System.Collections.Generic;

namespace ServerCommon.HeroAcensions
{
	public class HeroAscension_RefreshPlanList_Request : ClientProtocolGenenal
	{
		/// <summary>
		/// Asks the server to apply and return the daily active limit for this protocol.
		/// </summary>
		public bool bProtocolDailyActiveLimitOn = false;
	}

	public class HeroAscension_RefreshPlanList_Result
	{
		/// <summary>
		/// True when the reply answers a refresh, false when it answers a request for a different
		/// next plan.
		/// </summary>
		public bool bRefresh = false; //리프레쉬를 원한 것인지. 아니면 다른 종류의 다음 계획을 원하는 것인지.

		public FinanceParameter finance = new FinanceParameter();
		/// <summary>
		/// Left null unless the server fills in a daily limit context.
		/// </summary>
		public ProtocolDailyActiveLimitContext limit = null;
		public HeroAscensionPlanStatus primeInfo = new HeroAscensionPlanStatus();
		public List<HeroAcensionPlan> planlist = new List<HeroAcensionPlan>();
	}



	/// <summary>
	/// Carries no fields beyond the common client header.
	/// </summary>
	public class HeroAscension_GetPlanList_Request : ClientProtocolGenenal
	{
	}

	/// <summary>
	/// The newer name of the plan list answer: the same fields (bRefresh, primeInfo, planlist),
	/// so a screen may keep it where the older HeroAscension_GetPlanListResultParameter is kept.
	/// </summary>
	public class HeroAscension_GetPlanList_Result : HeroAscension_GetPlanListResultParameter
	{
	}
}
