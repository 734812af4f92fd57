/*
 * Returns the support slot after it has been cleared.
 */
namespace ServerCommon.BossRaid
{
	public class BossRaid_BossRaidSupportsUnEquipResultParameter
    {
        public BossRaidSupports syncSlot = new BossRaidSupports();
    }
}
