/*
 * Returns the team slot after the pet has been removed.
 */
namespace ServerCommon.BossRaid
{
	public class BossRaid_DisjoinPet_BossRaidTeamResultParameter
	{
        public BossRaidTeamSlot syncteamSlot = new BossRaidTeamSlot();
    }
}
