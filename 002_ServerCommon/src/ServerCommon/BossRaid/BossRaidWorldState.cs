/*
 * Boss raid world states: in play, waiting, and waiting for a new season.
 */
namespace ServerCommon.BossRaid
{
	public enum BossRaidWorldState
	{
		InPlay	= 0,				
		EndAsWait,
		EndAsWaitNewSeason
	}
}
