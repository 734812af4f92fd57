/*
 * Returns the team slot changed by placing a hero into it.
 */
namespace ServerCommon.BossRaid
{	
	public class BossRaid_BossRaidEquipTeamInHeroResultParameter
	{
        public BossRaidTeamSlot syncteamSlot = new BossRaidTeamSlot();
    }
}
