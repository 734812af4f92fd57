/*
 * Request to equip a boss raid skill into a character's slot.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidEquipSkillRequestParameter : ClientProtocolGenenal
    {
        public long equip_rolemanidx;
        public int slotNo;
        public long equip_skillmanidx;
    }
}
