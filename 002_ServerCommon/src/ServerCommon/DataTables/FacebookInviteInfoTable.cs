/*
 * Carries the invite reward data as an accept-reward list and a mission-reward list. The two
 * getters read only the first accept entry, returning either its text index or a reward
 * description built from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ServerCommon.DataTables
{
    public class FacebookInviteInfoTable
    {
        public List<AcceptReward> acceptrwd;  // 초대자 승낙 보상

        public List<MissionReward> missionrwd;  // 초대자 미션 보상

        /// <summary>
        /// acceptrwd has no initializer, so it must be assigned before either getter runs. An empty
        /// list or a null first entry yields 0 here and null from GetAcceptReward.
        /// </summary>
        public int GetAcceptRewardExplainIdx()
        {
            if (acceptrwd.Count > 0 && acceptrwd[0] != null)
                return acceptrwd[0].csv;

            return 0;
        }

        // 승낙보상은 껀당 하나니까 0번째 idx로..
        public RewardValueDesc GetAcceptReward()
        {
            if (acceptrwd.Count > 0 && acceptrwd[0] != null)
            {
                RewardValueDesc rewardValueDesc = new RewardValueDesc(acceptrwd[0].rwdtype, acceptrwd[0].v1, acceptrwd[0].v2, acceptrwd[0].v3);
                return rewardValueDesc;
            }
            return null;
        }

        public class AcceptReward
        {
            public int rwdtype;
            public int v1;
            public int v2;
            public int v3;
            public int csv;
        }
        
        public class MissionReward
        {
            public int idx; // 미션 인덱스
            public int missionCount;  // 미션수
            public int rwdtype;
            public int v1;
            public int v2;
            public int v3;
            public int csv;  // 텍스트 인덱스
        }
    }
}
