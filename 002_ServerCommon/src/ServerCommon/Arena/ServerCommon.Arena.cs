using System;
using System.Collections.Generic;

namespace ServerCommon.Arena
{
    public class ArenaConst
    {
        /// <summary>
        /// First team index reserved for arena teams; ReadyArenaMatchRequestParameter uses it as
        /// its default usingTeamIdx.
        /// </summary>
        public static int TeamIdx_Start = 1001;
    }

    /// <summary>
    /// 유저의 아레나 정보
    /// </summary>
    public class PlayerArenaStatus
    {
        public int rankPoint;         // 랭킹 포인트
        public int curWinCombo;       // 현재 연승수
        public int honorPoint;        // 명예의 전당 포인트 
        public int curMatchTicket;    // 아레나에 입장하기 위한 현재 티켓수
        public int maxMatchTicket;    // 아레나에 입장하기 위한 최대 티켓수
        public int remainTimeChargeMatchTicket;   // 아레나에 입장하기 위한 최대 티켓을 충전하기까지의 남은 시간(분)
        public int totalJoin;         // 총 참가수
        public int totalWin;          // 총 승리수
        public int totalLose;         // 총 패배수
    }

    /// <summary>
    /// 아레나 팀세팅 확장 정보
    /// </summary>
    public class PlayerArenaTeamExtInfo
    {
        /// <summary>
        /// 스킬 자동 순환 
        /// </summary>
        public bool                       bUseSO;
        /// <summary>
        /// 스킬 발동 순번 
        /// </summary>
        public List<Numeric32>            skillOrders = new List<Numeric32>();
    }

    /// <summary>
    /// 아레나 지난 시즌 순위 정보
    /// </summary>
    public class PrevArenaRank
    {
        public enum RANKGRADE
        {
            UNRANK = 0,
            GRADE_S,
            GRADE_A,
            GRADE_B,
            GRADE_C,
            GRADE_D,
            GRADE_MAX
        }
    }

    /// <summary>
    /// 아레나 보상 정보
    /// </summary>
    public class ArenaRewardContent
    {
        public long         manidx;
    }
}

namespace ServerCommon.Arena
{   
    /// <summary>
    /// 아레나 월드에 입장한 유저 정보 Request 파라미터
    /// </summary>
    public class EnterArenaWorldRequestParameter : ClientProtocolGenenal
    {
        public bool bFirst = true;  // PvP메뉴 진입시..True, 다음 그룹 보기는 False
    }

    /// <summary>
    /// 아레나 월드에 입장한 유저 정보 Result 파라미터
    /// </summary>
    public class EnterArenaWorldResultParameter
    {
        public int    myRank  = 1;       // 내 등수
        /// <summary>
        /// Seconds until season end while playing, or until the next season starts while the season
        /// is closing; read it together with seasonstate.
        /// </summary>
        public int    seasonstateRemaintime;  // enterArena되었을때
        // . playing일때 : 최종 시즌 종료시각에서 뺀 시간
        // . 종료처리중이라면 : 다음시즌시작시간에서 뺀 시간
        public ArenaWorldState seasonstate;   // 아레나 시즌 진행상태
        public PlayerArenaStatus pas;        // 아레나 상태(반복득템 실패여부 확인용)
        public List<ArenaRewardContent> rewardlist; // 보상리스트

        //.기존 게임셋 정보
        public List<ArenaRankPlayerDesc>  rankings = new List<ArenaRankPlayerDesc>();  // 진입시 보여지는 순위 리스트(자신포함 전후 9등까지)
        /// <summary>
        /// Defaults to 1 until the server fills it.
        /// </summary>
        public float  myRating = 1f;   // rankPoint로 역산한 랭크 의미 수치
        
        public bool   bFirst;          // 세션 최초 생성시 
        /// <summary>
        /// True only in the first response after a forced loss, so any notice tied to it should be
        /// shown once.
        /// </summary>
        public bool   bForcingLose;    // 강제 패배 처리된 최초 시점에 True 이후에는 False
        public int    needRevivalWinCombDiamond;  //승수 복구를 위한 요구 유리 양
        public int    formationNo = 1;
        public PlayerArenaTeamExtInfo teamExtInfo = new PlayerArenaTeamExtInfo();
    }

    /// <summary>
    /// 아레나 매칭 진입
    /// </summary>
    public class ReadyArenaMatchRequestParameter : ClientProtocolGenenal
    {
        public bool bRetry;   // 현재 자신이 패배로 되어 있는 상태인가
        public bool bUseCash; // 유료 따라잡기
        
        public int arenabuffno;
        public long rematchTargetAccidx;  // 복수전을 원하는 상대방 accidx
        public DateTime rematchTime;      // 복수전을 원하는 상대방의 전투시점 
        /// <summary>
        /// Defaults to the arena team start index rather than a normal team index.
        /// </summary>
        public int usingTeamIdx = ArenaConst.TeamIdx_Start;
        public int formationNo = 1; // 세로 모드
    }

    /// <summary>
    /// 아레나 매칭 준비 결과
    /// </summary>
    public class ReadyArenaMatchResultParameter
    { 
        /// <summary>
        /// Has two meanings: remaining tickets on success, or the shortfall on failure.
        /// </summary>
        public int ticket;                        // 남은 정상 티켓수 & 준비 실패시 부족한 티켓수
        public ArenaWorldState seasonstate;       // 시즌 아래나 진행 상태 
        public string wincode;                    // 승리코드
        public FinanceParameter finance = new FinanceParameter();      // 변경된 재화 정보 
        public PlayerArenaStatus pas = new PlayerArenaStatus();        // 변경된 정보 침입자 장보 
        public PlayerPrimeDesc enemyInfo = new PlayerPrimeDesc();      // 적군 요약 정보
        public PlayerArenaStatus enemypas = new PlayerArenaStatus();   // 변경된 정보 적군 정보
        public List<Costume.CostumeArticle> enemy_costumeList = new List<Costume.CostumeArticle>();  // 적군 코스튬 리스트
        public List<TeamSquadParameter.TeamNode> armyTeamInfo = new List<TeamSquadParameter.TeamNode>();   // 팀 원정보
        public List<PlayingHeroInfo> armyForces = new List<PlayingHeroInfo>();  // 선별된 전투 참여 영웅 정보
        public List<TeamSquadParameter.TeamNode> enemyTeamInfo = new List<TeamSquadParameter.TeamNode>();   // 팀 원정보
        public List<PlayingHeroInfo> enemyForces = new List<PlayingHeroInfo>();  // 선별된 전투 참여 영웅 정보
        
        public int enymyULv = 1;                         // 공격 대상의 레벨
        public string enymyContryCode = string.Empty;    // 공격 대상의 국가 코드
        public string myContryCode = string.Empty;       // 자신의 국가 코드 

        public int armyForces_formationNo = 1;
        public int enemyForces_formationNo = 1;
        public PlayerArenaTeamExtInfo army_teamExtInfo = new PlayerArenaTeamExtInfo();
    }

    /// <summary>
    /// 아레나 대결 종료 보고 요청 파라미터
    /// </summary>
    public class EndArenaMatchRequestParameter : ClientProtocolGenenal
    {
        public bool bWin;               // 승패
        public string wincode;          // 승리코드
        public int playingtimesecs;     // 게임 진행 시간(초)
    }

    /// <summary>
    /// 아레나 대결 종료 보고 결과 파라미터
    /// </summary>
    public class EndArenaMatchResultParameter
    {
        public bool bWin;                             // 이기면 True
        public int changeRankPoint;                   // 변경된 처리에 의해 변경된 랭킹포인트
        public FinanceParameter finance = new FinanceParameter();      // 변경된 재화 정보 
        public int recentWinCombo;                    // 최근 연승횟수
        public int needRevivalWinCombDiamond;         //승수 복구를 위한 요구 유리 양
        public PlayerArenaStatus pas = new PlayerArenaStatus();        // 변경된 정보 침입자 장보 
        public bool achieveJoinReward;                // 참가 보상 획득 여부
        public int  joinrewardcnt;                    // 참가 보상 획득 횟수 
        public System.DateTime matchtime;             // 매치시간 
        public int diamond;                           // 현재 가지고 있는 유리

        public List<Numeric32> successMissionList = new List<Numeric32>(); // 성공한 업적들

    }

    /// <summary>
    /// 아레나 월드 랭킹 유저 정보
    /// </summary>
    public class ArenaRankPlayerDesc
    {
        public long    accidx;  // 리스트 번호
        public string    nicknamee;         // 닉네임
        public int       rank;              // 등수
        public int       rankPoint = 0;          // 랭킹포인트
        public int       leaderHeroIdx = 1;  // 대표 영웅 인덱스

        public string profileURL = string.Empty;     // 프로필 이미지
        public string contrycode = string.Empty;     // 국가명

        /// <summary>
        /// 리더 코스튬 인덱스 
        /// </summary>
        public int       leaderHero_cosidx;
    }

    /// <summary>
    /// 아레나 정보 - 월드 랭킹 요청 파라미터
    /// </summary>
    public class GetArenaRankOfWorldRequestParameter : ClientProtocolGenenal
    {
        public int pageno;        // 페이지 번호
        public int countperpage;  // 한 페이지당 보여줄 유저 수 
        /// <summary>
        /// Upper bound for countperpage; a larger value is not meant to be sent.
        /// </summary>
        public const int MaxCountPerPage = 100;
    }

    /// <summary>
    /// 아레나 정보 - 월드 랭킹 리스트 결과 파라미터
    /// </summary>
    public class GetArenaRankOfWorldResultParameter
    {
        public List<ArenaRankPlayerDesc>  rankings = new List<ArenaRankPlayerDesc>();
    }

    /// <summary>
    /// 아레나 정보 - 친구 랭킹 요청 
    /// </summary>
    public class GetArenaRankOfFriendsRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// 아레나 정보 - 친구 랭킹 요청
    /// </summary>
    public class GetArenaRankOfFriendsResultParameter
    {
        public List<ArenaRankPlayerDesc> rankings = new List<ArenaRankPlayerDesc>();
    }

    /// <summary>
    /// 아레나 승리 연승 횟수 장기 리커버
    /// </summary>
    public class RecoverWinComboRequestParameter : ClientProtocolGenenal
    {

    }


    /// <summary>
    /// 아레나 승리 연승 횟수 장기 리커버 결과
    /// </summary>
    public class RecoverWinComboResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();

        public PlayerArenaStatus pas = new PlayerArenaStatus();
    }

    /// <summary>
    /// 아레나 명예의 전당 상품 구매 요청 파라미터
    /// </summary>
    public class BuyHonorShopProductRequestParameter : ClientProtocolGenenal
    {
        public int productno;
    }

    /// <summary>
    /// 아레나 명예의 전당 구매 결과
    /// </summary>
    public class BuyHonorShopProductResultParameter
    {
        public int updateHonorpoint;
        public int productno;
        public RewardValueDesc buywhat = new RewardValueDesc();  // 구매 획득한 아이템 정보
    }

    /// <summary>
    ///  아레나 보상 상품 구매 
    /// </summary>
    public class TakeArenaRewardRequestParameter : ClientProtocolGenenal
    {
        public List<ArenaRewardContent> rewardlist = new List<ArenaRewardContent>();
    }

    /// <summary>
    ///  아레나 보상 상품 구매 요청 
    /// </summary>
    public class TakeArenaRewardResultParameter
    {
        public int addHonor;    // 추가된 명예의 전당 수량
        public FinanceParameter finance = new FinanceParameter();     // 변경된 재화 상품
        public PlayerArenaStatus pas = new PlayerArenaStatus();       // 변경된 유저정보
    }

    /// <summary>
    /// 아레나 전적보기(승리 시점으로 내림차순)
    /// </summary>
    public class GetArenaMatchHistoryRequestParameter : ClientProtocolGenenal
    {
    }

    
    /// <summary>
    /// 아레나 전적보기 요청 결과
    /// </summary>
    public class GetArenaMatchHistoryResultParameter
    {
        public class Node
        {
            public long accidx;        // 상대방
            public string nickname;    // 닉네임
            public bool bWin;          // 승패 여부
            public DateTime matchtime; // 전투 시간 
            public int rankPoint;      // 획득한 레이팅 포인트
            public int leaderHero_cosidx;
            public int leaderHeroIdx = 1;
            /// <summary>
            /// 상대방의 국가 코드명
            /// </summary>
            public string contrycode;
        }

        public List<Node> history = new List<Node>();
    }

    /// <summary>
    /// 아레나  팀세팅 내용 요청
    /// </summary>
    public class SaveArenaTeamRequestParameter : ClientProtocolGenenal
    {
        public TeamSquadParameter settings = new TeamSquadParameter();
        /// <summary>
        /// Defaults to 1 when not set by the caller.
        /// </summary>
        public int arenaTeamforceType = 1;
        public PlayerArenaTeamExtInfo arenaTeamExtInfo = new PlayerArenaTeamExtInfo();
    }

    /// <summary>
    /// 아레나  팀세팅 저장 결과 
    /// </summary>
    public class SaveArenaTeamResultParameter
    {
        public TeamSquadParameter settings = new TeamSquadParameter();
        public PlayerArenaTeamExtInfo arenaTeamExtInfo = new PlayerArenaTeamExtInfo();
    }
    
    public class Arena_GetPlayerLobbyInfoRequestParameter : ClientProtocolGenenal
    {
        public long whoaccidx;
    }

    public class Arena_GetPlayerLobbyInfoResultParameter
    {
        public long whoaccidx;

        public string nickname;

        public string profileurl;       // KakaoTalk Profile url

        public bool  bfriend;

        public int clovercooltime;

        public FriendCategory friendcate;   // 각 대상 친구의 카테고리 속성

        public bool bSendInvitation;  // 내가 초대의 주체일 경우 초대 여부

        public bool bRecvInvitation;  // 상대가 초대의 주체일 경우 초대 여부

        public byte prevRank;

        public int ulv = 1;
        public List<HeroCompanion> herolistInRecentTeam = new List<HeroCompanion>();

        public List<Costume.CostumeArticle> costumeList = new List<Costume.CostumeArticle>();
    }


}
