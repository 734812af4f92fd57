/*
 * Returns the team slot after its hero has been removed.
 */
namespace ServerCommon.BossRaid
{	
	public class BossRaid_BossRaidUnEquipTeamInHeroResultParameter
	{
        public BossRaidTeamSlot syncteamSlot = new BossRaidTeamSlot();
    }
}
