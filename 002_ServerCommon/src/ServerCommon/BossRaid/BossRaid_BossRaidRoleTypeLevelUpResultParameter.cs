/*
 * Result of a character level-up: the ticket counts, the updated character and the currencies
 * after the cost is paid.
 */
namespace ServerCommon.BossRaid
{	
	public class BossRaid_BossRaidRoleTypeLevelUpResultParameter
    {		        
        public int cur_raidticket;
		public int max_raidticket;

		//업데이트된 캐릭정보
		public BossRaidRoleInfo levelUpRoleType = new BossRaidRoleInfo();

        //재화 정보 업데이트
        public FinanceParameter finance = new FinanceParameter();
    }
}
