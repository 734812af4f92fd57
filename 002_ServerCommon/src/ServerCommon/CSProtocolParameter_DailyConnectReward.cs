using System.Collections.Generic;

namespace ServerCommon
{
    public class CheckDailyConnectRequestParameter
    {
        public string ctoken;
        public string version;
        public int mkt;
        /// <summary>
        /// Defaults to empty so the key is never null when left unset.
        /// </summary>
        public string sessionKey = string.Empty;
    }

    //일일 접속 정보
    public class DailyConnectRewardInfo
    {
        public bool bOkReward;  //보상을 받을 시간이 되었는가?
        public int evtidx;//지금 진행중인 이벤트의 인덱스
        /// <summary>
        /// For example, a count of 3 means three daily rewards have been given in this event.
        /// </summary>
        public int count;//최종진행카운트
        public int remainsec;//남은 시간.

        //진행중인이벤트의 현재 보상목록들
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();//클라가 보상할 리스트

        public List<DailyConnectRewardDesc> dailyrewardinfo = new List<DailyConnectRewardDesc>();//클라에서 보상해줄 데이터
    }

    // 컴백 유저 정보
    public class ComeBackUserRewardInfo
    {
        public bool bTake;
        public int ComeBackUserDayCount;
        public int evtidx;//지금 진행중인 이벤트의 인덱스
        public bool bTakeNextReward;
        public int remainsec;//남은 시간.
        public List<ComeBackUserRewardDesc> comebackuserrewardinfo = new List<ComeBackUserRewardDesc>();
    }

    // 신규 유저 정보
    public class NewUserRewardInfo
    {
        public bool bTake;
        public int NewUserDayCount;
        public int evtidx;//지금 진행중인 이벤트의 인덱스
        public bool bTakeNextReward;
        public int remainsec;//남은 시간.
        public List<NewUserRewardDesc> newuserrewardinfo = new List<NewUserRewardDesc>();
    }

    //접속시 일일접속보상 받을 시간이 되었는지 판단하는 프로토 콜
    public class CheckDailyConnectResultParameter
    {
        /// <summary>
        /// Says whether DailyInfo applies; the three info objects always exist even when unused.
        /// </summary>
        public bool bCheckDaily = false;

        public DailyConnectRewardInfo DailyInfo = new DailyConnectRewardInfo();
        // 컴백 리워드
        public ComeBackUserRewardInfo ComeBackInfo = new ComeBackUserRewardInfo();
        //신규 유저 리워드
        public NewUserRewardInfo NewUserInfo = new NewUserRewardInfo();
    }

    //보상리스트정보
    public class GetDailyConnectRewardRequestParameter : ClientProtocolGenenal
    {
    }

    public class GetDailyConnectRewardResultParameter
    {
        public int evtidx;//지금 진행중인 이벤트의 인덱스
        public int count;//최종진행카운트
        public int remainsec;//남은 시간.

        //진행중인이벤트의 현재 보상목록들
        public List<DailyConnectRewardDesc> dailyrewardinfo = new List<DailyConnectRewardDesc>();//클라에서 보상해줄 데이터
    }
}
