using System.Collections.Generic;

namespace ServerCommon.WorldArena
{
    /// <summary>
    /// 세계대회 팀 요약
    /// </summary>
    public class WorldArenaTeamOverview
    {
        #region Data Definition

        /// <summary>
        /// 덱리스트
        /// </summary>
        public List<WorldArenaTeamOverviewNode> list = new List<WorldArenaTeamOverviewNode>();

        /// <summary>
        /// Pet entries use the same node type as heroes; the cosManidx field on a node holds the
        /// pet id.
        /// </summary>
        public List<WorldArenaTeamOverviewNode> petlist = new List<WorldArenaTeamOverviewNode>();
        #endregion
    }

    /// <summary>
    /// 세계대회 팀 요약 정보 노드
    /// </summary>
    public class WorldArenaTeamOverviewNode
    {
        #region Data Definition

        /// <summary>
        /// 슬롯 인덱스
        /// </summary>
        public int slot;

        /// <summary>
        /// 영웅 일련번호
        /// </summary>
        public long heromanidx;

        /// <summary>
        /// 영웅 일련번호
        /// </summary>
        public int heroidx;

        /// <summary>
        /// 코스튬 일련번호
        /// </summary>
        public int costidx;
        
        /// <summary>
        /// 레벨
        /// </summary>
        public int lv;

        /// <summary>
        /// 성급
        /// </summary>
        public int entstep;

        /// <summary>
        /// 최대 레벨
        /// </summary>
        public int maxlv;

        /// <summary>
        /// 특진완료 단계
        /// </summary>
        public int specialstep;


        /// <summary>
        /// 펫 고유번호
        /// </summary>
        public long cosManidx;

        #endregion
    }
}
