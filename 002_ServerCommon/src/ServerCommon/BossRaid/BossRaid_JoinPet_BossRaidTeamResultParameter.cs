/*
 * Returns the team slot after the pet has been placed.
 */
namespace ServerCommon.BossRaid
{
	public class BossRaid_JoinPet_BossRaidTeamResultParameter
	{
        public BossRaidTeamSlot syncteamSlot = new BossRaidTeamSlot();
    }
}
