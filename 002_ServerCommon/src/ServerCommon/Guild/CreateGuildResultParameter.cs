/*
 * Result bundling the new guild's GuildDesc, finance, discount festival info, a sync flag,
 * successful missions and raid finance. dfInfo is the only field left null by default. All other
 * references start non-null.
 */
using ServerCommon.Guild;
using System.Collections.Generic;

namespace ServerCommon.Guild
{
    public class CreateGuildResultParameter
    {
        public GuildDesc guildinfo = new GuildDesc();
        public FinanceParameter finance = new FinanceParameter();
        public DiscountFestival dfInfo;
        public bool bSync;

        public List<Numeric32> successMissionList = new List<Numeric32>();

        //길드레이드
        public ServerCommon.GuildConquest.GuildRaidFinance grFinance = new ServerCommon.GuildConquest.GuildRaidFinance();
    }
}
