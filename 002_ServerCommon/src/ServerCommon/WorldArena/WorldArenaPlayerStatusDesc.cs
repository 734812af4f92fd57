using System;
using System.Collections.Generic;

namespace ServerCommon.WorldArena
{
    /// <summary>
    /// recentMatchTime is the stored time used to work out matchRemainTimeSec.
    /// </summary>
    public class WorldArenaPlayerStatusDesc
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

        /// <summary>
        /// 대전 상대 간격 계산을 위한 기록된 시간
        /// </summary>
        public DateTime recentMatchTime;

        /// <summary>
        /// 대전 상대 JSON 팀 정보
        /// </summary>
        public List<WorldArenaMatchNodeDesc> matchlist = new List<WorldArenaMatchNodeDesc>();

        /// <summary>
        /// 아레나 티어
        /// </summary>
        public int arenagrade;

        /// <summary>
        /// 아레나 리그
        /// </summary>
        public int arenaleague;

        /// <summary>
        /// 백분율
        /// </summary>
        public int percent; 
        #endregion
    }
}
