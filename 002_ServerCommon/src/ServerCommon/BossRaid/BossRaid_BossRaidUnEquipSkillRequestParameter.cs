/*
 * Request to clear one skill slot of a character by slot number.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidUnEquipSkillRequestParameter : ClientProtocolGenenal
    {
        public long roleType_manidx;
        public int slotno;
    }
}
