using System;
using ServerCommon.Enums;

namespace ServerCommon.WorldArena
{
    /// <summary>
    /// bWin and brevenge are ints, not bools.
    /// </summary>
    public class WorldArenaCombatHistoryNode
    {
        #region Data Definition

        /// <summary>
        /// 전투 기록 타입
        /// </summary>
        public WorldArenaCombatHistoryType ctype;

        /// <summary>
        /// 대전 상대 계정 일련번호
        /// </summary>
        public long manidx;

        /// <summary>
        /// 대전 상대 매칭 유저 정보
        /// </summary>
        public ServerCommon.WorldArena.WorldArenaUserInfo matchuserifo = new WorldArena.WorldArenaUserInfo();

        /// <summary>
        /// 대전 상대 JSON팀 구성
        /// </summary>
        public string team_overviewJSON;

        /// <summary>
        /// 승리여부
        /// </summary>
        public int bWin;

        /// <summary>
        /// 보복전
        /// </summary>
        public int brevenge;

        /// <summary>
        /// 순위 변동
        /// </summary>
        public int changpoint;

        /// <summary>
        /// 전투 기록 날짜
        /// </summary>
        public DateTime recentdate;

        /// <summary>
        /// 전투 시간
        /// </summary>
        public int lasttimesec; 
        #endregion

    }
}
