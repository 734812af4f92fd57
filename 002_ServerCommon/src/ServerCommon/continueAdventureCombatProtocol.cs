/*
 * Continue request for one adventure didx with an optional daily-limit check; the result returns
 * limit state and finances.
 */
namespace ServerCommon
{
	public class ContinueAdventureCombatRequestParameter : ClientProtocolGenenal
	{
		public int didx;
		public bool bProtocolDailyActiveLimitOn;
	}

	public class ContinueAdventureCombatResultParameter
	{
		//commonDirectPacket 보상리미트 동기화
		public ProtocolDailyActiveLimitContext limit;
		public FinanceParameter finance = new FinanceParameter();
	}
}
