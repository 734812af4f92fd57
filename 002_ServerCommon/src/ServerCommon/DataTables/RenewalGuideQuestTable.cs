/*
 * Holds the renewed guide-mission tables: localized text per mission, subtasks with their targets,
 * mission and grade rewards, grade-to-mission links and navigation indexes. Text getters pick a
 * language column from ServerCommonProperties.country on every read and fall back to the US column
 * for unlisted codes. The lookup methods key on midx or gradeidx with List.Find. GetNavigationIdx,
 * GetClearVale and GetClearExplain read from the match directly and need the row to exist, while
 * the reward-number methods return 0 when nothing matches. Reward amounts are read from v2, v1 or
 * v3 depending on the reward type.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    //========================================
    /*!
     @brief Guide Mission
     */
    public class RenewalGuideQuestTable
    {
        //========================================
        /*!
         @brief csv_idx에 있는 text를 불러서 표시.
         */
        public class InfoName
        {
            /// <summary>
            /// midx is the key GetClearExplain matches. The explain, Complete and Guide sets below
            /// each hold one column per language.
            /// </summary>
            public int midx;   // 미션 인덱스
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

            public string CompleteKR;
            public string CompleteUS;
            public string CompleteJP;
            public string CompleteCN;
            public string CompleteTW;
            public string CompleteDE;
            public string CompleteFR;
            public string CompleteRU;
            public string CompletePT;
            public string CompleteES;
            public string CompleteID;
            public string CompleteVN;
            public string CompleteIR;
            public string CompleteMY;

            public string GuideKR; 
            public string GuideUS;
            public string GuideJP;
            public string GuideCN;
            public string GuideTW;
            public string GuideDE;
            public string GuideFR;
            public string GuideRU;
            public string GuidePT;
            public string GuideES;
            public string GuideID;
            public string GuideVN;
            public string GuideIR;
            public string GuideMY;

            /// <summary>
            /// Raw flag read through _GuideUse; any nonzero value, negative included, counts as on.
            /// </summary>
            public int GuideUse;

            /// <summary>
            /// Resolved on each read from the country code. Unlisted, lower-case or null codes
            /// return explainUS, and an empty column for a listed code is returned as is.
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
            /// <summary>
            /// Same country switch over the Complete columns, with CompleteUS as the fallback.
            /// </summary>
            public string Complete  // 완료 설명
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US":
                            return this.CompleteUS;
                        case "KR":
                            return this.CompleteKR;
                        case "JP":
                            return this.CompleteJP;
                        case "CN":
                            return this.CompleteCN;
                        case "TW":
                            return this.CompleteTW;
                        case "DE":
                            return this.CompleteDE;
                        case "FR":
                            return this.CompleteFR;
                        case "RU":
                            return this.CompleteRU;
                        case "ES":
                            return this.CompleteES;
                        case "PT":
                            return this.CompletePT;
                        case "ID":
                            return this.CompleteID;
                        case "VN":
                            return this.CompleteVN;
                        case "IR":
                            return this.CompleteIR;
                        case "MY":
                            return this.CompleteMY;
                    }
                }
            }
            /// <summary>
            /// Same switch over the Guide columns, falling back to GuideUS.
            /// </summary>
            public string Guide  // 간략 설명
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US":
                            return this.GuideUS;
                        case "KR":
                            return this.GuideKR;
                        case "JP":
                            return this.GuideJP;
                        case "CN":
                            return this.GuideCN;
                        case "TW":
                            return this.GuideTW;
                        case "DE":
                            return this.GuideDE;
                        case "FR":
                            return this.GuideFR;
                        case "RU":
                            return this.GuideRU;
                        case "ES":
                            return this.GuideES;
                        case "PT":
                            return this.GuidePT;
                        case "ID":
                            return this.GuideID;
                        case "VN":
                            return this.GuideVN;
                        case "IR":
                            return this.GuideIR;
                        case "MY":
                            return this.GuideMY;
                    }
                }
            }
            /// <summary>
            /// Only 0 maps to false, so 1, 2 or -1 all return true.
            /// </summary>
            public bool _GuideUse
            {
                get
                {
                    if (this.GuideUse == 0)
                    {
                        return false;
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// Searched by GetClearExplain on midx; the first match wins.
        /// </summary>
        public List<InfoName> infoName = new List<InfoName>();

        //========================================
        /*!
         @brief detailed task
         */
        public class SubTasks
        {
            /// <summary>
            /// SubTasks rows are matched by midx alone in GetClearVale, and evtidx and tidx are not
            /// consulted. With several tasks for one midx, only the first listed one counts.
            /// </summary>
            public int evtidx;
            public int midx;
            public int tidx;
            public int task_type;
            public int task_v1;
            public int task_v2;
            /// <summary>
            /// A single plain string, not a per-language set like InfoName.
            /// </summary>
            public string explain;
        }

        public List<SubTasks> subTasks = new List<SubTasks>();

        //----------------------------------
        /*!
         @brief reward after accomplishing mission
         */
        public class RewardInfo // reward
        {
            public int evtidx;     //!< Event Index
            public int midx;       //!< Event Description Index
            public int rewardtype; //!< RewardType
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// Searched on midx by FindTakeReward and FindTakeRewardNum; both ignore evtidx.
        /// </summary>
        public List<RewardInfo> rewardList = new List<RewardInfo>();

        //----------------------------------
        /*!
         @brief description for each stage
         */
        public class GradeInfo
        {
            public int evtidx;
            public int gradeidx;
            public int midx;
        }

        /// <summary>
        /// Links evtidx and gradeidx to a midx; no method in this class reads it.
        /// </summary>
        public List<GradeInfo> gradeInfo = new List<GradeInfo>();

        //------------------------------------
        /*!
         @brief grade reward
         */
        public class GradeRewardInfo
        {
            public int evtidx;    //!< Event Index
            public int gradeidx;  //!< step numer
            public int rewardtype;//!< type of reward
            public int v1;
            public int v2;
            public int v3;
        }

        /// <summary>
        /// Searched on gradeidx alone by FindTakeGradeRewardNum, so grade numbers repeated across
        /// events resolve to the first listed row.
        /// </summary>
        public List<GradeRewardInfo> gradeRewards = new List<GradeRewardInfo>();

        //------------------------------------
        /*!
         @brief Navigation after accomplishing the quest.
         */
        public class NavigationList
        {
            public int midx; //!< quest index
            public int navi_idx; //!< quest navigation index
        }

        public List<NavigationList> naviList = new List<NavigationList>();

        //========================================
        /*!
         @brief : return of navigation
         @preturn navi_idx
         */
        public int GetNavigationIdx(int midx)
        {
            // Find returns null for an unknown midx, and reading navi_idx from it throws
            // NullReferenceException, so the mission must have a row. Duplicates resolve to the
            // first row.
            return this.naviList.Find(row => row.midx == midx).navi_idx;
        }

        //------------------------------------
        /*!
        @brief : return v2 within gudie quest for clear satisfication
         */
        public int GetClearVale(int midx)
        {
            // Takes the first subtask with this midx; an unknown midx throws
            // NullReferenceException on the task_v2 read.
            int v2 = this.subTasks.Find(row => row.midx == midx).task_v2;

            // A zero or negative task_v2 falls back to task_v1. Task_v2 0 with task_v1 5 returns
            // 5, and task_v2 3 returns 3 whatever task_v1 holds. The second Find repeats the same
            // search and lands on the same row.
            if(v2 <= 0)
            {
                v2 = this.subTasks.Find(row => row.midx == midx).task_v1;
                return v2;
            }

            return v2;
        }

        //------------------------------------
        /*!
         @brief : return explain of guide quest
         */
        public string GetClearExplain(int midx)
        {
            // Returns the country-selected explain of the first infoName row for midx; an unknown
            // midx throws NullReferenceException.
            return this.infoName.Find(row => row.midx == midx).explain;
        }

        //----------------------------------
        /*!
         @brief FindTakeReward by accomplishing the quest.
         */
        public RewardInfo FindTakeReward(int midx)
        {
            // Unlike the methods above, this returns null for an unknown midx instead of throwing.
            return this.rewardList.Find(row => row.midx == midx);
        }

        //----------------------------------
        /*!
         @brief FindTakeReward Number by accomplishing the quest.
         */
        public int FindTakeRewardNum(int midx)
        {
            // Resolution order: v2 first. If v2 is not positive and the type is one of the
            // material, emblem, star or pledge types listed below, v1 is used instead. COSTUME
            // always takes v3, overriding a positive v2, and no row gives 0.
            RewardInfo info = this.rewardList.Find(row => row.midx == midx);
            int takeVal = 0;

            if (info != null)
            {
                takeVal = info.v2;
            }

            if (takeVal <= 0 && info != null)
            {
                // Example: MORTALMATERIAL with v1 4 and v2 0 returns 4, while a type outside this
                // list with v2 0 returns 0.
                if (info.rewardtype == (int)RewardType.MORTALMATERIAL ||
                    info.rewardtype == (int)RewardType.CLASSMETERIAL ||
                    info.rewardtype == (int)RewardType.EMBLEM ||
                    info.rewardtype == (int)RewardType.STAR_1 ||
                    info.rewardtype == (int)RewardType.STAR_2 ||
                    info.rewardtype == (int)RewardType.STAR_3 ||
                    info.rewardtype == (int)RewardType.STAR_4 ||
                    info.rewardtype == (int)RewardType.STAR_5 ||
                    info.rewardtype == (int)RewardType.STAR_6 ||
                    info.rewardtype == (int)RewardType.STAR_7 ||
                    info.rewardtype == (int)RewardType.STAR_8 ||
                    info.rewardtype == (int)RewardType.STAR_9 ||
                    info.rewardtype == (int)RewardType.STAR_10 ||
                    info.rewardtype == (int)RewardType.BLOOD_PLEDGE)
                {
                    takeVal = info.v1;
                }
            }

            // Checked after the v2 and v1 steps, so it wins: COSTUME with v2 10 and v3 1 returns
            // 1.
            if (info != null && info.rewardtype == (int)RewardType.COSTUME)
            {
                takeVal = info.v3;
            }


            return takeVal;
        }

        /// <summary>
        /// Same v2, v1, v3 resolution as FindTakeRewardNum, applied to the first gradeRewards row
        /// whose gradeidx matches; no match gives 0.
        /// </summary>
        public int FindTakeGradeRewardNum(int _GradeIdx)
        {
            GradeRewardInfo info = this.gradeRewards.Find(row => row.gradeidx == _GradeIdx);
            int takeVal = 0;

            if (info != null)
            {
                takeVal = info.v2;
            }

            // v2 must be zero or negative before the v1 fallback applies; a positive v2 is kept
            // for every type except COSTUME.
            if (takeVal <= 0 && info != null)
            {
                if (info.rewardtype == (int)RewardType.MORTALMATERIAL ||
                    info.rewardtype == (int)RewardType.CLASSMETERIAL ||
                    info.rewardtype == (int)RewardType.EMBLEM ||
                    info.rewardtype == (int)RewardType.STAR_1 ||
                    info.rewardtype == (int)RewardType.STAR_2 ||
                    info.rewardtype == (int)RewardType.STAR_3 ||
                    info.rewardtype == (int)RewardType.STAR_4 ||
                    info.rewardtype == (int)RewardType.STAR_5 ||
                    info.rewardtype == (int)RewardType.STAR_6 ||
                    info.rewardtype == (int)RewardType.STAR_7 ||
                    info.rewardtype == (int)RewardType.STAR_8 ||
                    info.rewardtype == (int)RewardType.STAR_9 ||
                    info.rewardtype == (int)RewardType.STAR_10 ||
                    info.rewardtype == (int)RewardType.BLOOD_PLEDGE)
                {
                    RewardType _type = (RewardType)info.rewardtype;
                    takeVal = info.v1;
                }
            }

            // COSTUME again overrides whatever the earlier steps chose and takes v3.
            if (info != null && info.rewardtype == (int)RewardType.COSTUME )
            {
                takeVal = info.v3;
            }

            return takeVal;
        }
    }
}
