namespace ServerCommon.BossRaid
{
    /// <summary>
    /// 보스레이드 직접 방 입장 요청 파라메타
    /// </summary>
    public class BossRaid_DirectJoinPartyRequestParameter : ClientProtocolGenenal
    {    
        /// <summary>
        /// Room to join, taken from BossRaidRoomDesc.roomidx. The password must match when the room
        /// is private.
        /// </summary>
        public long roomidx;
        public int myRoleType; //BossRaidRoleType
        public string password = string.Empty;
    }
}
