/*
 * Treasure hunter data: dungeon rows, grade timing rows and reward rows. Their lists start null
 * and must be assigned before any lookup method is called. Grades are stored as letters but
 * compared as numbers through gradeNum, where S is 1, A is 2, B is 3, C is 4 and anything else is
 * 0. Dungeon names are chosen by ServerCommonProperties.country, with the US name as fallback.
 * Reward lookups return either every row of a group or only its first row.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class GuildTreasureHunterTable
    {
        public class DungeonInfo
        {
            public int tidx;
            public string grade;
            public int owner_rewards;
            public int helper_rewards;
            public string IconImg;
            public string nameKR;
            public string nameUS;
            public string nameJP;
            public string nameCN;
            public string nameTW;
            public string nameDE;
            public string nameFR;
            public string nameRU;
            public string nameES;
            public string namePT;
            public string nameID;
            public string nameVN;
            public string nameIR;
            public string nameMY;
            /// <summary>
            /// Letters are case-sensitive. A lowercase "s" or an empty grade maps to 0, the same as
            /// an unknown grade.
            /// </summary>
            public int gradeNum
            {
                get
                {
                    switch (grade)
                    {
                        case "S":
                            return 1;
                        case "A":
                            return 2;
                        case "B":
                            return 3;
                        case "C":
                            return 4;
                    }
                    return 0;
                }
            }
            /// <summary>
            /// Unmatched or null country codes return nameUS.
            /// </summary>
            public string name
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR":
                            return nameKR;
                        case "JP":
                            return nameJP;
                        case "CN":
                            return nameCN;
                        case "TW":
                            return nameTW;
                        case "US":
                            return nameUS;
                        case "DE":
                            return nameDE;
                        case "FR":
                            return nameFR;
                        case "RU":
                            return nameRU;
                        case "ES":
                            return nameES;
                        case "PT":
                            return namePT;
                        case "ID":
                            return nameID;
                        case "VN":
                            return nameVN;
                        case "IR":
                            return nameIR;
                        case "MY":
                            return nameMY;
                    }
                    return nameUS;
                }
            }
        }
        public List<DungeonInfo> treasureinfo;


        /// <summary>
        /// Grade timing row. Its gradeNum mapping is identical to DungeonInfo's, so both tables can
        /// be joined on the same number.
        /// </summary>
        public class GradeInfo
        {
            public string grade;
            public int waitsec;
            public int progresssec;
            public int gradeNum
            {
                get
                {
                    switch (grade)
                    {
                        case "S":
                            return 1;
                        case "A":
                            return 2;
                        case "B":
                            return 3;
                        case "C":
                            return 4;
                    }
                    return 0;
                }
            }
        }
        public List<GradeInfo> gradeinfo;



        public class RewardInfo
        {
            public int rewardgroup;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;
        }
        public List<RewardInfo> rewardgroup;

        /// <summary>
        /// Takes the numeric grade, not the letter; for example, 1 finds the "S" row. Passing 0
        /// finds the first row whose letter is unrecognized. Null is returned when nothing matches.
        /// </summary>
        public GradeInfo GetGradeInfo(int _grade)
        {
            return gradeinfo.Find(row => row.gradeNum == _grade);
        }
        public DungeonInfo GetDungeonInfo(int _tidx)
        {
            return treasureinfo.Find(row => row.tidx == _tidx);
        }

        /// <summary>
        /// Every row of a reward group, in list order. The result is empty when the group is
        /// absent.
        /// </summary>
        public List<RewardInfo> GetRewardInfoList(int _groupidx)
        {
            return rewardgroup.FindAll(row => row.rewardgroup == _groupidx);
        }
        /// <summary>
        /// Only the first row of the group, or null. Use GetRewardInfoList when a group holds
        /// several rows.
        /// </summary>
        public RewardInfo GetRewardInfo(int _groupidx)
        {
            return rewardgroup.Find(row => row.rewardgroup == _groupidx);
        }
    }
}
