/*
 * Messages for the mission journal. The client can request daily, weekly, monthly and event
 * mission lists, or a single category. It can then claim rewards for individual missions, a whole
 * category, guide quests, guide quest grades or achievements. Claim requests send mission ids as
 * plain ints, and their results return success and failure lists as Numeric32 along with the
 * granted rewards and an updated FinanceParameter. The GuideQuest_ and NewGuideQuest_ list and
 * take-reward messages have matching fields, except that the newer take-reward result also reports
 * added heroes, equipment, consumables and pets.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace ServerCommon {
    public class GetMissionListRequestParameter : ClientProtocolGenenal {
    }
    public class GetMissionListResultParameter {
        /// <summary>
        /// The bDone fields are declared as int rather than bool, and each one is paired with a
        /// count of completed missions for the same period.
        /// </summary>
        public int bDoneDailyAll, DailyAll_donecnt;
        public int bDoneWeeklyAll, WeeklyAll_donecnt;
        public int bDoneMonthlyAll, MonthlyAll_donecnt;

        /// <summary>
        /// The monthly field is spelled with a lowercase m, so any code that refers to it must use
        /// that exact name.
        /// </summary>
        public int DailyRemainTimeSec, WeeklyRemainTimeSec, monthlyRemainTimeSec;
        public List<PerformMissionTask> dailyMissions = new List<PerformMissionTask>();
        public List<PerformMissionTask> weeklyMissions = new List<PerformMissionTask>();
        public List<PerformMissionTask> monthlyMissions = new List<PerformMissionTask>();



        /// <summary>
        /// The matching monthly list, m_all_rlist, is declared further down, after the event
        /// mission list.
        /// </summary>
        public List<RewardValueDesc> d_all_rlist = new List<RewardValueDesc>();
        public List<RewardValueDesc> w_all_rlist = new List<RewardValueDesc>();


        //이벤트 퀘스트.
        public List<PerformEventMissionTask> rnEvtMissionList = new List<PerformEventMissionTask>();


        public List<RewardValueDesc> m_all_rlist = new List<RewardValueDesc>();
    }
    public class GetMissionListByCategoryRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// Exactly one category is sent per request, and the result echoes it in its own category
        /// field.
        /// </summary>
        public MissionJournalCategory category;
    }
    public class GetMissionListByCategoryResultParameter {
        public MissionJournalCategory category;

        public int bDoneAll, all_donecnt;
        public int remainTimeSec;
        public List<PerformMissionTask> list = new List<PerformMissionTask>();

        public List<RewardValueDesc> all_rlist = new List<RewardValueDesc>();
    }
    public class TakeMissionRewardRequestParameter : ClientProtocolGenenal {
        public MissionJournalCategory category;
        /// <summary>
        /// Several mission ids can be sent at once. The result reports outcomes in successlisit and
        /// faillist, with those names spelled as declared.
        /// </summary>
        public List<int> midxlist = new List<int>();
    }
    public class TakeMissionRewardResultParameter {
        public MissionJournalCategory category;

        public FinanceParameter finance = new FinanceParameter();

        public List<Numeric32> successlisit = new List<Numeric32>();
        public List<Numeric32> faillist = new List<Numeric32>();

        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();
    }
    public class Mission_GetEventMissionListRequestParameter : ClientProtocolGenenal {
    }
    public class Mission_GetEventMissionListResultParameter {
        //이벤트 퀘스트.
        public List<PerformEventMissionTask> rnEvtMissionList = new List<PerformEventMissionTask>();
    }

    /// <summary>
    /// A per-grade entry that holds the grade, its reward list, a progress value and a taken flag.
    /// It is shared by the old and new guide quest list results and by the grade-reward journal.
    /// </summary>
    public class GuideQuestGradeRewardsInfo {
        public int grade;
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();
        public int progress;
        public bool bTake;
    }

    //가이드 퀘스트 정보 요청
    public class GuideQuest_GetJournalListRequestParameter : ClientProtocolGenenal {
    }
    public class GuideQuest_GetJournalListResultParameter {
        public bool bNewUser;
        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
        public List<GuideQuestGradeRewardsInfo> list = new List<GuideQuestGradeRewardsInfo>();
    }
    //가이드 보상 수령
    public class GuideQuest_TakeRewardRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// The result reports take_gradeidx and returns a refreshed guideQuestList, along with both
        /// the quest rewards and the grade rewards.
        /// </summary>
        public int midx;
    }
    public class GuideQuest_TakeRewardResultParameter {
        public int take_gradeidx;

        public FinanceParameter finance = new FinanceParameter();

        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
        public List<RewardValueDesc> gqRewards = new List<RewardValueDesc>();

        public List<RewardValueDesc> gradeRewards = new List<RewardValueDesc>();
    }
    //등급별 보상 정보(요구량 포함)
    public class GuideQuest_GetGradeRewardsJournalRequestParameter : ClientProtocolGenenal {
    }
    public class GuideQuest_GetGradeRewardsJournalResultParameter {
        public List<GuideQuestGradeRewardsInfo> list = new List<GuideQuestGradeRewardsInfo>();
    }
    //등급보상 수령
    public class GuideQuest_TakeGradeRewardsRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// Grade rewards are claimed by grade number rather than mission id. The result holds only
        /// the reward list and no finance update.
        /// </summary>
        public int grade;
    }
    public class GuideQuest_TakeGradeRewardsResultParameter {
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();

    }

    //NewPVE - 2019/11/08
    public class NewGuideQuest_GetJournalRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// Fetches one guide quest task by midx; the list request below sends only the inherited
        /// fields.
        /// </summary>
        public int midx;
    }
    public class NewGuideQuest_GetJournalResultParameter {
        public PerformGuideQuestTask guideQuest = new PerformGuideQuestTask();
    }
    public class NewGuideQuest_GetJournalListRequestParameter : ClientProtocolGenenal {
    }
    public class NewGuideQuest_GetJournalListResultParameter {
        public bool bNewUser;
        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
        public List<GuideQuestGradeRewardsInfo> list = new List<GuideQuestGradeRewardsInfo>();
    }
    public class NewGuideQuest_TakeRewardRequestParameter : ClientProtocolGenenal {
        public int midx;
    }
    public class NewGuideQuest_TakeRewardResultParameter {
        public int take_gradeidx;

        public FinanceParameter finance = new FinanceParameter();

        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
        public List<RewardValueDesc> gqRewards = new List<RewardValueDesc>();

        public List<HeroCompanion> addheroes = new List<HeroCompanion>();
        public List<EquipItemContext> addequip = new List<EquipItemContext>();

        public List<ItemArticle> sync_Consums = new List<ItemArticle>();

        /// <summary>
        /// Qualified with its namespace because this file does not import ServerCommon.Pets.
        /// </summary>
        public List<ServerCommon.Pets.PetCompanion> addPets = new List<ServerCommon.Pets.PetCompanion>();

        public List<RewardValueDesc> gradeRewards = new List<RewardValueDesc>();
    }

    public class TakeMissionPerfectRewardRequestParameter : ClientProtocolGenenal {
        public MissionJournalCategory category;
    }
    public class TakeMissionPerfectRewardResultParameter {
        public MissionJournalCategory category;

        /// <summary>
        /// Returns the category's completion state in the same int-flag and count form as
        /// GetMissionListByCategoryResultParameter.
        /// </summary>
        public int bDoneAll, all_donecnt;

        public FinanceParameter finance = new FinanceParameter();

        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();
    }

    public class TakeAchievementRewardRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Unlike TakeMissionRewardRequestParameter, this has no category; achievements are claimed
        /// by id alone.
        /// </summary>
        public List<int> midxlist = new List<int>();
    }
    public class TakeAchievementRewardResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();

        public List<Numeric32> successlisit = new List<Numeric32>();
        public List<Numeric32> faillist = new List<Numeric32>();

        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();

        /// <summary>
        /// Besides the claim outcome, the result returns the achievement missions themselves and
        /// successMissionList, a list separate from successlisit.
        /// </summary>
        public List<PerformMissionTask> acheivementMissions = new List<PerformMissionTask>();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
}
