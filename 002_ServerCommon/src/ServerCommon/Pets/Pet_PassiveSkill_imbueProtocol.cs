/*
 * Passive-skill imbue on one pet slot, with an optional festival event and daily-limit check; the
 * result returns a PassiveSkillID, finances and limit state, and PetAbilitySupplementReward pairs
 * a pet index with a reward list.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class PetAbilitySupplementReward
	{
		public int petidx;
		public List<RewardValueDesc> rewards = new List<RewardValueDesc>();
	}

	public class Pet_PassiveSkill_ImbueRequestParameter : ClientProtocolGenenal
	{
		public long petmanidx;
		public short skillslot;

		public int dfevtidx;
		public bool bProgressDF;

		//자동 보충 보상아이템 상한치
		public bool bProtocolDailyActiveLimitOn;
	}

	public class Pet_PassiveSkill_ImbueResultParameter
	{
		public bool bSync;
		/// <summary>
		/// dfInfo and limit stay null unless the handler assigns them.
		/// </summary>
		public DiscountFestival dfInfo;
		public int PassiveSkillID;

		//commonDirectPacket 보상리미트 동기화
		public ProtocolDailyActiveLimitContext limit;
		public FinanceParameter finance = new FinanceParameter();
	}
}
