namespace ServerCommon.HeroAcensions
{
	public class HeroAscensionPlanStatus
	{
		/// <summary>
		/// Seconds left until a prime ascension ticket becomes usable.
		/// </summary>
		public int remainTime = 0; //프라임 등업권이 가용해지는 시간까지 남은 시간
		public int SClassCall_Avail = 0; //남은 S급오더
		public int SClassCall_Max = 0; //최대치
		public int AClassCall_Avail = 0; //남은 A급오더
		public int AClassCall_Max = 0; //최대치
		/// <summary>
		/// Kept apart from the S-class counters so the refill countdown can be shown separately.
		/// </summary>
		public int SClassCall_Init_RemainTime = 0;
	}

	/// <summary>
	/// Carries no fields beyond the common client header.
	/// </summary>
	public class HeroAscension_ExtensionPlanLife_Request : ClientProtocolGenenal
	{
	}

	public class HeroAscension_ExtensionPlanLife_Result
	{
		public FinanceParameter finance = new FinanceParameter();
		public HeroAscensionPlanStatus primeInfo = new HeroAscensionPlanStatus();
	}
}
