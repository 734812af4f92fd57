/*
 * Request to level up one boss raid character, identified by manidx.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidRoleTypeLevelUpRequestParameter : ClientProtocolGenenal
    {	
		public long levelUp_rolemanidx;
	}
}
