/*
 * Returns the support slot changed by an equip request.
 */
namespace ServerCommon.BossRaid
{
	public class BossRaid_BossRaidSupportsEquipResultParameter
    {
        public BossRaidSupports syncSlot = new BossRaidSupports();
    }
}
