/*
 * Lucky-dice board query: the request has only the shared client fields, and the result returns
 * the free-use timers, a spendInfo reward and the board nodes, each with its own reward and chat
 * flag.
 */
using System.Collections.Generic;

namespace ServerCommon.LuckyDice
{
	public class LuckyDiceDesc
	{
		public int freeRemainTime;
		public int freeRemainCoolMax;
		public bool bCanMode = true;
	}

	public class LuckyDiceBoardNode
	{
		public int no;
		public RewardValueDesc reward = new RewardValueDesc();
		public bool bShowChat;
	}

	public class LuckyDice_GetBoardRequestParameter : ClientProtocolGenenal
	{

	}

	public class LuckyDice_GetBoardResultParameter
	{
		/// <summary>
		/// Null unless the handler assigns it; the other reference fields start as new objects.
		/// </summary>
		public ProtocolDailyActiveLimitContext plimit;
		public LuckyDiceDesc myinfo = new LuckyDiceDesc();
		public RewardValueDesc spendInfo = new RewardValueDesc();
		public List<LuckyDiceBoardNode> boardlist = new List<LuckyDiceBoardNode>();
	}
}
