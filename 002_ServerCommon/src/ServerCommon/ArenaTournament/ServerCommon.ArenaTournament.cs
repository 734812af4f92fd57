using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServerCommon.ArenaTournament
{
    public class TournamentState
    {
        public int                            seasonno;              // 시즌번호
        public ArenaTournamentSeasonState     season_state;          // 시즌 상태
        /// <summary>
        /// Round values run from 16 for the round of 16 up to 32 for the final, as the category
        /// codes and not as player counts.
        /// </summary>
        public ArenaTournamentRound           round_category;        // 라운드 구간 16강(16) ~ 결승(32)
        public ArenaTournamentRoundState      round_state;           // 라운드 구간의 세분 상태 
        public int                            remaintimesec;         // 라운드 구간(세분) 남은 시간 (초)
    }

    public class ArenaTournamentCheer
    {
        public long                      manidx;
        public int                       cheear_serverid;  // 서버 번호
        public long                      cheear_accidx;     // 응원 목표 (계정 번호)
        public string                    nickname;
        public int                       leader_idx;         // 대표 영웅 인덱스
        public int                       leader_costidx;     // 대표 영웅 코스튬 타입 인덱스
        public string                    contrycode;      // 국가 코드 명
        public int                       lv;              // 레벨
        public long                      cheergold;
        public int                       cheercnt;         // 응원 갯수
    }

    public class ArenaTournamentSimplePlayerInfo
    {
        public bool                  bWin;
        public int                   serverid;      // 유저의 서버 번호
        public long                  accidx;        // 유저 번호
        public string                nickname;     // 유저 닉네임
        public string                contrycode;   // 국가 코드 명
        public int                   userlv;         // 유저 레벨
        public int                   leaderhidx;    // 대표 영웅 인덱스
        public int                   leadercostidx;
    }

    public class TournamentMatchList
    {
        /// <summary>
        /// True when a loss in this round has been settled, meaning the whole round is passed over.
        /// </summary>
        public bool                         bRoundEnd;        // 이 라틈드에서 패배가 확정되면 이 라운드 전체가 패스된 것
        public int                          round_category;         // 대전 리스트 라운드 구분
        public List<TournamentMatchNode>    matchlist = new List<TournamentMatchNode>();         // 대전 노드 리스트

    }

    public class TournamentMatchNode
    {
        public int                                    groupid;
        public List<ArenaTournamentSimplePlayerInfo>  matchplayers = new List<ArenaTournamentSimplePlayerInfo>();         // 대전 명단
    }

    public class ArenaTournamentCombat_Result
    {
        public int                          srvid;
        public long                         accidx;
        public int                          userlv;
        public string                       nickname;
        public string                       contrycode;
        public int                          winPoint;        // 대결 승점 
        public List<TournamentRoundResult>  combatRound = new List<TournamentRoundResult>();   // 라운드별 결과

    }
    public class TournamentRoundResult
    {
        public int                          rn;         // 라운드 번호
        /// <summary>
        /// Holds HP remaining after combat despite the time-style comment.
        /// </summary>
        public int                          svh;        // 시간(전투 후 남은 HP)
        public int                          kdh;        // 킬
        public long                         tmh;        // 타격
        public long                         tch;        // 대미지
        public int                          remainTime;            // 전투후 남은 시간 
        public ArenaTournamentCombatResult  rt = ArenaTournamentCombatResult.Draw;
        public List<UsedRoundCombatHero>    usedheros = new List<UsedRoundCombatHero>(); // 전투 영웅 정보 

    }

    public class UsedRoundCombatHero
    {
        public int     heroidx;    // 영웅 인덱스
        public int     costidx;    // 코스튬 인덱스
        public int     remainHP;   // 라운드 종료후 HP
        public int     maxHP;      // 전투 전 HP
    }

    public class ArenaTournamentSeasonPlayerInfo
    {
        public int     seasonno;        // 시즌 번호
        public int     roundcate;       // 구분
        public int     rank;            // 획득 순위
        public int     leader_hidx;     // 대표 영웅 인덱스
        public int     leader_costidx;  // 대표 영웅 코스튬 타입 인덱스
        public int     userlv;          // 유저 레벨
        public string  nickname;        // 닉네임
        public string  contrycode;      // 국가코드명

    }

    public class ArenaTournamentSeasonHistory
    {
        public int                                         seasonno;     // 시즌 번호
        public List<ArenaTournamentSeasonPlayerInfo>       playerlist = new List<ArenaTournamentSeasonPlayerInfo>();   // 플레이어 리스트

    }
}

namespace ServerCommon.ArenaTournament
{
    /// <summary>
    /// 진입 리클 요청
    /// </summary>
    public class ArenaTournamentEnterRequestParameter : ClientProtocolGenenal
    {
    }

    public class ArenaTournamentEnterResultParameter
    {
        public TournamentState            arenaState;     // 아레나 진행 상태

        // ------- State의 변동 사항
        public long                       cheer_manidx;       // 응원(동의) 리스트 식별 번호 Cheer 데이터가 변경됐거나 
        public bool                       bCheer;             // 응원에 참여했는지 여부 
        public int                        cheercnttot;        // 응원 총수 
        public List<ArenaTournamentCheer> cheerlist = new List<ArenaTournamentCheer>();          // 응원 정보(2차 전투)
        public ArenaTournamentSeasonHistory curhistory;       // 시즌 정보(최종 결과가 완성된 경우)

        
        // ------ 표시할 대전표
        public List<TournamentMatchList>  tournamentlist = new List<TournamentMatchList>();       // 대전 리스트 16강 ~ 결승

        // 아래는 Playing 상태로 전환된 시작 1회만 전달
        public List<Numeric32>            banlist = new List<Numeric32>();             // 지금까지 벤당한 정보( 16강 이상 진출경험이 있는 지난시즌 랭커)
        public List<ArenaTournamentSeasonHistory>    prevhistory = new List<ArenaTournamentSeasonHistory>();        // 시즌 정보(지난시즌 정보)
    }

    /// <summary>
    /// 팀 세팅 요청
    /// </summary>
    public class ArenaTournamentTeamSettingRequestParameter : ClientProtocolGenenal     // 플레이어가 자신의 팀(기본(자동), 배틀 1,2,3,) 세팅
    {
        /// <summary>
        /// One squad per team slot: the default automatic team and battle teams 1, 2 and 3.
        /// </summary>
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }
    /// <summary>
    /// 팀 세팅 결과
    /// </summary>
    public class ArenaTournamentTeamSettingResultParameter
    {
    }

    /// <summary>
    /// 아레나 토너러먼트 응원 동의 요청
    /// </summary>
    public class ArenaTournamentCheerRequestParameter : ClientProtocolGenenal
    {
        public long   cheear_manidx;  // 응원(동의) 리스트 식별 번호
    }

    /// <summary>
    /// 아레나 토너러먼트 응원 동의 결과
    /// </summary>
    public class ArenaTournamentCheerResultParameter
    {
    }

    /// <summary>
    /// 전투 시작 요청
    /// </summary>
    public class ArenaTournamentStartCombatRequestParameter : ClientProtocolGenenal
    {
        public int     groupid;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();  // 선택 팀(자동, 1, 2, 3) 
    }

    public class ArenaTournamentStartCombatResultParameter
    {
        public class EnemySimpleNode
        {
            public int        serverid;      // 유저의 서버 번호
            public long       accidx;        // 유저 번호
            public string     nickname;     // 유저 닉네임
            public string     contrycode;   // 국가 코드 명
            public int        leader_hidx;
            public int        leader_costidx;
            public int        userlv;         // 유저 레벨
        }

        public GuildConquest.GuildWar.RoundSquadList     mySquadinfo;      // 자신 팀 정보
        public GuildConquest.GuildWar.RoundSquadList     enemySquadinfo;   // 상대 팀 정보
        public EnemySimpleNode                   sn = new EnemySimpleNode();  // 상대방 정보
    }

    /// <summary>
    /// 전투 종료 보고 요청 
    /// </summary>
    public class ArenaTournamentEndCombatRequestParameter : ClientProtocolGenenal
    {
        public int                                 seasonNo;
        public int                                 roundcate;
        public int                                 groupid;
        public ArenaTournamentCombat_Result        owner = new ArenaTournamentCombat_Result();  		// 자신 라운드 결과 
        public ArenaTournamentCombat_Result        target = new ArenaTournamentCombat_Result(); 		// 상대 라운드 결과
    }

    /// <summary>
    /// 전투 종료 보고 결과
    /// </summary>
    public class ArenaTournamentEndCombatResultParameter
    {
    }

    /// <summary>
    /// 보상 요구
    /// </summary>
    public class ArenaTournamentGetRewardRequestParameter : ClientProtocolGenenal
    {
    }

    public class ArenaTournamentGetRewardResultParameter
    {
        public bool      bRankRwd;
        public bool      bCheerRwd;
        public bool      bCheerRankRwd;
    }

    public class ArenaTournamentTakeJoinRewardRequestParameter : ClientProtocolGenenal
    {
    }

    public class ArenaTournamentTakeJoinRewardResultParameter
    {
    }

    public class ArenaTournamentTakeCheerRewardRequestParameter : ClientProtocolGenenal
    {
    }

    public class ArenaTournamentTakeCheerRewardResultParameter
    {
    }

    public class ArenaTournament_TakeCheerRankRewardRequestParameter : ClientProtocolGenenal
    {
    }

    public class ArenaTournament_TakeCheerRankRewardResultParameter
    {
    }

    /// <summary>
    /// 벤됐을때 상대방 전투 정보 요청
    /// </summary>
    public class ArenaTournamentEndCombatInfoRequestParameter : ClientProtocolGenenal
    {
        public int seasonno;
        public int roundcate;
        public int groupid;
    }

    public class ArenaTournamentEndCombatDesc
    {
        public int           leader_hidx;     // 대표 영웅 인덱스
        public int           leader_costidx;  // 대표 영웅 코스튬 타입 인덱스
        public ArenaTournamentRoundResult  rstate;
        public ArenaTournamentCombat_Result result = new ArenaTournamentCombat_Result();

        public int LeaderIdx {
            // Prefers the costume index when it is positive, otherwise falls back to the hero
            // index, e.g. costume 0 with hero 12 gives 12.
            get { return leader_costidx > 0 ? leader_costidx : leader_hidx; }
        }
    }

    public class ArenaTournamentEndCombatInfoResultParameter
    {
        public List<ArenaTournamentEndCombatDesc> player_list = new List<ArenaTournamentEndCombatDesc>();
    }

    /// <summary>
    /// 개별 참가유저 정보 요한 요청
    /// </summary>
    public class ArenaTournamentJoinPlayerInfoRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// If no data exists for this id, the server recomputes using the default team.
        /// </summary>
        public long cheer_manidx;  // 해당 정보가 없다면 기본 팀으로 재전투 계산후 넘겨준다.
    }


    public class ArenaTournamentJoinPlayerInfoResultParameter
    {
        public  int                   serverid;
        public  long                  accidx;
        public  string                nickname;
        public  string                contrycode;
        public  int                   leader_hidx;
        public  int                   leader_costidx;
        public  int                   userlv;       // 유저 레벨
	    public int                    prev_rank;
	    public int                    prev_rankpoint;
	    public int                    attackpoint;
        public int                    defencsepoint;
        /// <summary>
        /// Defaults to an empty JSON object so parsing never sees null.
        /// </summary>
        public string                  defenseteam_overview = "{}";
    }

    /// <summary>
    /// 대전 상대 수비 정보 요청
    /// </summary>
    public class ArenaTournamentGetMatchDefenderInfoRequestParameter : ClientProtocolGenenal
    {
        public int          roundcate; //라운드
        public int          groupid;   //매칭그룹
    }


    public class ArenaTournamentGetMatchDefenderInfoResultParameter
    {

        public GuildConquest.GuildWar.DefenderOverviewDesc enemyoverview;
    }
}
