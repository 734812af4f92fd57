/*
 * Returns the skill slot after its skill has been unequipped.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidUnEquipSkillResultParameter
    {
        public BossRaidSkillSlot syncSlot = new BossRaidSkillSlot();
    }
}
