/*
 * Bundles what a client receives on entering boss raid: the ticket state, the last team used, the
 * server endpoint, teams, characters, skill slots, owned skills and supports.
 */
using System.Collections.Generic;

namespace ServerCommon.BossRaid
{
    public class BossRaid_EnterBossRaidResultParameter
    {
        public int curTicket;
        public int maxTicket;
        public int nextChargeRemainSesc;
        public int lastUsingTeamidx;

        public int cps_port;

        public List<BossRaidTeamInfo> teamlist = new List<BossRaidTeamInfo>();
        public List<BossRaidRoleInfo> roleInfolist = new List<BossRaidRoleInfo>();
        public List<BossRaidSkillSlot> skillSlotlist = new List<BossRaidSkillSlot>();
        public List<BossRaidSkill> skillInventory = new List<BossRaidSkill>();
        public List<BossRaidSupports> supportors = new List<BossRaidSupports>();
        public string cps_ip = string.Empty;
        /// <summary>
        /// bOpenFreeType starts true, so it stays true unless the sender clears it.
        /// </summary>
        public bool bOpenFreeType = true;

        /// <summary>
        /// Uses FindAll to return a new list of the skill slots whose role_manidx equals the
        /// argument; if nothing matches, the list is empty rather than null.
        /// </summary>
        public List<BossRaidSkillSlot> GetSkillSlotByRoleType(long rolemanidx)
        {
            return skillSlotlist.FindAll(row => row.role_manidx == rolemanidx);
        }
    }
}
