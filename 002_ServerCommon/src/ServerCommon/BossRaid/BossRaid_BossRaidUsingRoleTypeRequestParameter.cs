namespace ServerCommon.BossRaid
{
    public class BossRaid_BossRaidUsingRoleTypeRequestParameter : ClientProtocolGenenal
    {
        //BossRaidTeamInfo
        public long team_manidx;

        //현재 출전할 역할 타입
        public int usingRoleType;
    }
}
