namespace ServerCommon.BossRaid
{   
    /// <summary>
    /// 보스 레이드 입장 요청 파라메타
    /// </summary>
    public class BossRaid_EnterBossRaidRequestParameter : ClientProtocolGenenal
    {
        
    }
}
