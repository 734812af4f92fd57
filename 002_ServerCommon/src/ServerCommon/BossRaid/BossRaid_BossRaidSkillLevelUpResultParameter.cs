/*
 * Result of a skill level-up: the ticket counts, the updated skill and the currencies after
 * spending.
 */
namespace ServerCommon.BossRaid
{	
	public class BossRaid_BossRaidSkillLevelUpResultParameter
    {		        
        public int cur_raidticket;
		public int max_raidticket;

		//업데이트된 스킬정보
		public BossRaidSkill levelUpSkill = new BossRaidSkill();

		//재화 정보 업데이트
        public FinanceParameter finance = new FinanceParameter();
    }
}
