/*
 * One lucky-dice play: the request picks free or paid use, and the result returns the node hit,
 * the refreshed timers, finances and any completed missions.
 */
using System.Collections.Generic;

namespace ServerCommon.LuckyDice
{
	public class LuckyDice_GoGameRequestParameter : ClientProtocolGenenal
	{
		public bool bUseFree;
		public bool bProtocolDailyActiveLimitOn;
	}

	public class LuckyDice_GoGameResultParameter
	{
		public bool bUseFree;
		/// <summary>
		/// Null unless assigned, unlike the other reference fields here.
		/// </summary>
		public ProtocolDailyActiveLimitContext limit;
		public LuckyDiceDesc myinfo = new LuckyDiceDesc();
		public FinanceParameter sync_fin = new FinanceParameter();
		public LuckyDiceBoardNode hitNode = new LuckyDiceBoardNode();
		public List<Numeric32> successMissionList = new List<Numeric32>();
	}
}
