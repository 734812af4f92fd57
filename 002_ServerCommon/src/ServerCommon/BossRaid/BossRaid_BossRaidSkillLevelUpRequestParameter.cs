/*
 * Request to level up one boss raid skill, identified by manidx.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidSkillLevelUpRequestParameter : ClientProtocolGenenal
    {	
		public long levelUpSkill_manidx;
	}
}
