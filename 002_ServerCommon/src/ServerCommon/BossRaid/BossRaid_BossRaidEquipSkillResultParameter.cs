/*
 * Returns the single skill slot changed by an equip request.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidEquipSkillResultParameter
    {
        public BossRaidSkillSlot syncSlot = new BossRaidSkillSlot();
    }
}
