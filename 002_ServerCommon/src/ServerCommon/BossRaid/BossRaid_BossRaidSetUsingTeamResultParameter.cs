/*
 * Empty result; a successful team change carries no extra data back.
 */
namespace ServerCommon.BossRaid
{
	public class BossRaid_BossRaidSetUsingTeamResultParameter
    {
	}
}
