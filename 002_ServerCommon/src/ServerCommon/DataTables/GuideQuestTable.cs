/*
 * Holds the guide-mission tables as lists that start empty: localized mission text, per-mission
 * and per-grade rewards, grade description indexes and navigation indexes. Mission text is
 * resolved on each read from ServerCommonProperties.country through the title and explain getters.
 * The two lookup methods search on a single key with List.Find and read a field from the result
 * directly, so a matching row must exist.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    //========================================
    /*!
     @brief 가이드 미션
     */
    public class GuideQuestTable
    {
        //========================================
        /*!
         @brief csv_idx에 있는 text를 불러서 표시.
         */
        public class InfoName
        {
            /// <summary>
            /// midx also appears in RewardInfo and NavigationList; nothing in this class joins
            /// them.
            /// </summary>
            public int midx;   // 미션 인덱스
            public string titleKR;
            public string titleUS;
            public string titleJP;
            public string titleCN;
            public string titleTW;
            public string titleDE;
            public string titleFR;
            public string titleRU;
            public string titlePT;
            public string titleES;
            public string titleID;
            public string titleVN;
            public string titleIR;
            public string titleMY;
            public string explainKR;
            public string explainUS;
            public string explainJP;
            public string explainCN;
            public string explainTW;
            public string explainDE;
            public string explainFR;
            public string explainRU;
            public string explainPT;
            public string explainES;
            public string explainID;
            public string explainVN;
            public string explainIR;
            public string explainMY;

            /// <summary>
            /// Falls through to titleUS for any code not listed, including null and lower-case
            /// codes. A listed code returns its own column even when that column is empty.
            /// </summary>
            public string title  // 이벤트 제목
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US":
                            return this.titleUS;
                        case "KR":
                            return this.titleKR;
                        case "JP":
                            return this.titleJP;
                        case "CN":
                            return this.titleCN;
                        case "TW":
                            return this.titleTW;
                        case "DE":
                            return this.titleDE;
                        case "FR":
                            return this.titleFR;
                        case "RU":
                            return this.titleRU;
                        case "ES":
                            return this.titleES;
                        case "PT":
                            return this.titlePT;
                        case "ID":
                            return this.titleID;
                        case "VN":
                            return this.titleVN;
                        case "IR":
                            return this.titleIR;
                        case "MY":
                            return this.titleMY;
                    }
                }
            }

            /// <summary>
            /// Same selection as title, over the explain columns.
            /// </summary>
            public string explain  // 이벤트 설명
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US":
                            return this.explainUS;
                        case "KR":
                            return this.explainKR;
                        case "JP":
                            return this.explainJP;
                        case "CN":
                            return this.explainCN;
                        case "TW":
                            return this.explainTW;
                        case "DE":
                            return this.explainDE;
                        case "FR":
                            return this.explainFR;
                        case "RU":
                            return this.explainRU;
                        case "ES":
                            return this.explainES;
                        case "PT":
                            return this.explainPT;
                        case "ID":
                            return this.explainID;
                        case "VN":
                            return this.explainVN;
                        case "IR":
                            return this.explainIR;
                        case "MY":
                            return this.explainMY;
                    }
                }
            }
        }

        /// <summary>
        /// Text rows keyed by midx; no method in this class reads this list.
        /// </summary>
        public List<InfoName> infoName = new List<InfoName>();

        //----------------------------------
        /*!
         @brief 미션 완료 시 보상
         */
        public class RewardInfo // reward
        {
            /// <summary>
            /// evtidx and midx locate the reward row, but no method here filters this list.
            /// </summary>
            public int evtidx;     //!< 이벤트 인덱스
            public int midx;       //!< 이벤트 설명 인덱스
            public int rewardtype; //!< RewardType
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// Mission rewards, with the RewardType kept as an int in rewardtype.
        /// </summary>
        public List<RewardInfo> rewardList = new List<RewardInfo>();

        //----------------------------------
        /*!
         @brief 단계 리워드
         */
        public class GradeRewardInfo
        {
            public int evtidx;    //!< Event Index
            public int gradeidx;  //!< 단계 번호
            public int rewardtype;//!< 보상 종류
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// Step rewards keyed by evtidx and gradeidx; no lookup for them is defined here.
        /// </summary>
        public List<GradeRewardInfo> gradeRewards = new List<GradeRewardInfo>();

        //----------------------------------
        /*!
         @brief 단계별 설명
         */
        public class GradeExplain
        {
            /// <summary>
            /// grade is the key GetGradeExplainIdx compares; csv_idx is the value it returns.
            /// </summary>
            public int grade;
            public int csv_idx;
        }

        /// <summary>
        /// Read by GetGradeExplainIdx, which matches on grade alone.
        /// </summary>
        public List<GradeExplain> gradeExplain = new List<GradeExplain>();

        //----------------------------------
        /*!
         @brief 미션 완료 시 네비게이션
         */
        public class NavigationList
        {
            public int midx; //!< 미션 인덱스
            public int navi_idx; //!< 미션 내비 인덱스
        }

        /// <summary>
        /// Read by GetNavigationIdx, matching midx.
        /// </summary>
        public List<NavigationList> naviList = new List<NavigationList>();

        //========================================
        /*!
         @brief 단계별 설명 반환
         @preturn csv_idx
         */
        public int GetGradeExplainIdx(int grade)
        {
            // Find returns null when no row has this grade, and reading csv_idx from null throws
            // NullReferenceException, so the grade must exist. With duplicate grades the first
            // row's csv_idx is returned.
            return this.gradeExplain.Find(row => row.grade == grade).csv_idx;
        }

        //========================================
        /*!
         @brief 네비게이션 반환
         @preturn navi_idx
         */
        public int GetNavigationIdx(int midx)
        {
            // Same contract as GetGradeExplainIdx: an unknown midx throws NullReferenceException
            // instead of returning a default, and the first matching row wins.
            return this.naviList.Find(row => row.midx == midx).navi_idx;
        }
    }
}
