namespace ServerCommon.BossRaid
{   
    /// <summary>
    /// 보스레이드 빠른 입장 요청 파라메타
    /// </summary>
    public class BossRaid_QuickJoinPartyRequestParameter : ClientProtocolGenenal
    {    
        /// <summary>
        /// Asks the server to pick a matching room. Unlike direct join, the client gives no room
        /// index.
        /// </summary>
        public int selectRoomType;        
        public int myRoleType;
        public int difficult;
    }
}
