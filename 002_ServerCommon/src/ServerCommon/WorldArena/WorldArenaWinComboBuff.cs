using System;

namespace ServerCommon.WorldArena
{
    /// <summary>
    /// endBuffTime marks when the buff ends, and remaintimesec gives the seconds left.
    /// </summary>
    public class WorldArenaWinComboBuff
    {
        #region Data Definition

        /// <summary>
        /// 버프 일련번호
        /// </summary>
        public int buffidx;

        /// <summary>
        /// 버프 종료 일시
        /// </summary>
        public DateTime endBuffTime;

        /// <summary>
        /// 버프 지속 시간
        /// </summary>
        public int remaintimesec; 
        #endregion
    }
}
