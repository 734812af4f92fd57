namespace ServerCommon.WorldArena
{
    /// <summary>
    /// A short form holding only rank, points and the lock time.
    /// </summary>
    public class WorldArenaPlayerRankInfoDesc
    {
        #region Data Definition

        /// <summary>
        /// 랭킹
        /// </summary>
        public int rank;

        /// <summary>
        /// 랭킹 포인트
        /// </summary>
        public int rankPoint;

        /// <summary>
        /// 대전 상대 잠금 남은 시간(초)
        /// </summary>
        public int matchRemainTimeSec;
        #endregion
    }
}
