namespace ServerCommon.WorldArena
{
    /// <summary>
    /// team_overview is a serialized team summary string.
    /// </summary>
    public class WorldArenaPlayerInfoOverview
    {
        #region Data Definition

        /// <summary>
        /// 서버번호
        /// </summary>
        public int serverid;

        /// <summary>
        /// 계정 일련번호
        /// </summary>
        public long accidx;

        /// <summary>
        /// 닉네임
        /// </summary>
        public string nickname;

        /// <summary>
        /// 국가코드
        /// </summary>
        public string contryCode;

        /// <summary>
        /// 레벨
        /// </summary>
        public int userlv;

        /// <summary>
        /// 랭킹
        /// </summary>
        public int rankno;

        /// <summary>
        /// 랭킹 포인트
        /// </summary>
        public int rankpoint;

        /// <summary>
        /// 아레나 티어
        /// </summary>
        public int arenagrade;

        /// <summary>
        /// 팀 구성
        /// </summary>
        public string team_overview; 
        #endregion
    }
}
