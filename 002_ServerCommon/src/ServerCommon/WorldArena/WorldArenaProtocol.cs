using System.Collections.Generic;

using ServerCommon.Enums;

namespace ServerCommon.WorldArena
{
    /// <summary>
    /// The name contryCode is kept as spelled because it is the serialized key.
    /// </summary>
    public class WorldArenaUserInfo
    {
        #region Data Definition

        /// <summary>
        /// 서버번호
        /// </summary>
        public int serverid;

        /// <summary>
        /// 계정 일련번호
        /// </summary>
        public long accidx;

        /// <summary>
        /// 닉네임
        /// </summary>
        public string nickname;

        /// <summary>
        /// 국가코드
        /// </summary>
        public string contryCode;

        /// <summary>
        /// 레벨
        /// </summary>
        public int userlv;

        /// <summary>
        /// 영웅 일련번호
        /// </summary>
        public int heroidx; // 프로필 이미지

        /// <summary>
        /// 영웅 코스튬 일련번호
        /// </summary>
        public int costidx; // 프로필 이미지

        /// <summary>
        /// 랭킹
        /// </summary>
        public int rankno;

        /// <summary>
        /// 랭크 포인트
        /// </summary>
        public int rankpoint;

        /// <summary>
        /// 티어
        /// </summary>
        public int arenagrade;
        #endregion
    }

    /// <summary>
    /// percent is an integer percentage value.
    /// </summary>
    public class WorldArenaPlayerStatus
    {
        #region Data Definition

        /// <summary>
        /// 랭킹
        /// </summary>
        public int rank;

        /// <summary>
        /// 랭킹 포인트
        /// </summary>
        public int rankPoint;

        /// <summary>
        /// 현재 연승조합
        /// </summary>
        public int curWinCombo;

        /// <summary>
        /// 아레나 티어
        /// </summary>
        public int arenagrade;

        /// <summary>
        /// 아레나 리그
        /// </summary>
        public int arenaleague;

        /// <summary>
        /// 백분율
        /// </summary>
        public int percent;

        #endregion
    }

    /// <summary>
    /// Before and after values, sent so the client can show a league or tier change.
    /// </summary>
    public class WorldArenaPromotionStatus
    {
        #region Data Definition

        /// <summary>
        /// 이전 리그
        /// </summary>
        public int before_league;

        /// <summary>
        /// 이전 티어
        /// </summary>
        public int before_grade;

        /// <summary>
        /// 이후 리그
        /// </summary>
        public int now_league;

        /// <summary>
        /// 이후 티어
        /// </summary>
        public int now_grade;

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_EnterRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// myBuff, promo and plimit have no initializer and may be null; check them before use.
    /// </summary>
    public class WorldArena_EnterResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 입장 테스트 현재 상태
        /// </summary>
        public WorldArenaState state;

        /// <summary>
        /// 랭크 및 재화
        /// </summary>
        public WorldArenaPlayerStatus status = new WorldArenaPlayerStatus();

        /// <summary>
        /// 획득가능한 연승 버프
        /// </summary>
        public WorldArenaWinComboBuff myBuff;

        /// <summary>
        /// 대전 상대 갱신 타이머(초)
        /// </summary>
        public int remainTimeSec;

        /// <summary>
        /// 대전 상대 잠금 남은 시간(초)
        /// </summary>
        public int matchRemainTimeSec;

        /// <summary>
        /// 나의 수비전 덱 정보 요약
        /// </summary>
        public string defenseteam_overview;

        /// <summary>
        /// 세계대회 보상 구간
        /// </summary>
        public List<Numeric32> joinrewardslist = new List<Numeric32>();

        /// <summary>
        /// 세계대회 재화 보유
        /// </summary>
        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();

        /// <summary>
        /// 승급전
        /// </summary>
        public WorldArenaPromotionStatus promo;

        /// <summary>
        /// 대전 승리 순위 도달 보상 유무
        /// </summary>
        public bool bRankReward = false;

        /// <summary>
        /// Protocol Daily Active Limited
        /// </summary>
        public ProtocolDailyActiveLimitContext plimit;
        #endregion

        #region Battle initiation variables
        /// <summary>
        /// 대전 상대 JSON 팀 정보
        /// </summary>
        public List<WorldArenaMatchNodeDesc> matchList = new List<WorldArenaMatchNodeDesc>();

        /// <summary>
        /// The current attack team and its extra data, used to start a battle from this screen.
        /// </summary>
        public TeamSquadParameter attackTeam = new TeamSquadParameter();
        /// <summary>
        /// Extra data for the attack team, kept beside attackTeam.
        /// </summary>
        public WorldArenaTeamExtInfo attackTeamExtInfo = new WorldArenaTeamExtInfo();

        /// <summary>
        /// 수비전 팀 정보
        /// </summary>
        public WorldArenaTeamExtInfo defenseTeamExtInfo = new WorldArenaTeamExtInfo();
        #endregion

    }

    /// <summary>
    /// These flags pick how the refresh happens; any cost comes back in sync_finance and
    /// arena_finance.
    /// </summary>
    public class WorldArena_RefreshMatchListRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// Asks for the protect buff during the refresh.
        /// </summary>
        public bool bProtectBuff;

        /// <summary>
        /// 즉시 갱신
        /// </summary>
        public bool bInstantRefresh;

        /// <summary>
        /// Turns the protocol's daily active limit on for this request.
        /// </summary>
        public bool bProtocolDailyActiveLimitOn;

        #endregion
    }

    /// <summary>
    /// Both finance blocks are sent so that gem and arena currency stay in step after a paid
    /// refresh.
    /// </summary>
    public class WorldArena_RefreshMatchListResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 획득 가능한 버프
        /// </summary>
        public WorldArenaWinComboBuff myBuff;

        /// <summary>
        /// 대전 상대 잠금 남은 시간(초)
        /// </summary>
        public int matchRemainTimeSec;

        /// <summary>
        /// 대전 상대 리스트
        /// </summary>
        public List<WorldArenaMatchNodeDesc> matchList = new List<WorldArenaMatchNodeDesc>();

        /// <summary>
        /// Extra price
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();
        /// <summary>
        /// Arena-only currency, kept apart from sync_finance.
        /// </summary>
        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();

        /// <summary>
        /// Protocol Daily Active Limited
        /// </summary>
        public ProtocolDailyActiveLimitContext limit;

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_TakeRankRewardsRequestParameter : ClientProtocolGenenal
    {
    }

    public class WorldArena_TakeRankRewardsResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 획득 보상 리스트
        /// </summary>
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();

        /// <summary>
        /// Extra price
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();
        /// <summary>
        /// Arena currency after the rewards are paid.
        /// </summary>
        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();

        #endregion
    }

    /// <summary>
    /// Exchanges arena currency for the shop product idx.
    /// </summary>
    public class WorldArena_BuyShopProductRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 교환 상품 인덱스
        /// </summary>
        public int idx;

        #endregion
    }

    public class WorldArena_BuyShopProductResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 지급된 상품 리스트
        /// </summary>
        public List<RewardValueDesc> products = new List<RewardValueDesc>();

        /// <summary>
        /// Extra price
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();
        /// <summary>
        /// Arena currency after the purchase.
        /// </summary>
        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_GetCombatHistoryRequestParameter : ClientProtocolGenenal
    {
    }

    public class WorldArena_GetCombatHistoryResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 전투 기록
        /// </summary>
        public List<WorldArenaCombatHistoryNode> totallist = new List<WorldArenaCombatHistoryNode>();

        #endregion
    }

    /// <summary>
    /// One call returns all three rank lists; the separate Get*Ranking requests return one list
    /// each.
    /// </summary>
    public class WorldArena_GetRankRequestParameter : ClientProtocolGenenal
    {
    }

    public class WorldArena_GetRankResultParameter
    {
        /// <summary>
        /// 내정보
        /// </summary>
        public WorldArenaMyRankInfo myinfo = new WorldArenaMyRankInfo();

        /// <summary>
        /// 종합 순위 리스트
        /// </summary>
        public List<WorldArenaPlayerInfoOverview> totalrank = new List<WorldArenaPlayerInfoOverview>();

        /// <summary>
        /// 공격전 순위 리스트
        /// </summary>
        public List<WorldArenaPlayerInfoOverview> attackrank = new List<WorldArenaPlayerInfoOverview>();

        /// <summary>
        /// 수비전 순위 리스트
        /// </summary>
        public List<WorldArenaPlayerInfoOverview> defenserank = new List<WorldArenaPlayerInfoOverview>();
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_GetTotalRankingRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// The total ranking is grouped by league; a league missing from the map has no entries.
    /// </summary>
    public class WorldArena_GetTotalRankingResultPrameter
    {
        #region Data Definition

        /// <summary>
        /// 내 랭킹
        /// </summary>
        public WorldArenaMyRankInfo myinfo = new WorldArenaMyRankInfo();

        /// <summary>
        /// 종합 순위 리스트( 리그, 리스트 )
        /// </summary>
        public Dictionary<WorldArenaLeague, List<WorldArenaPlayerInfoOverview>> totalrank = new Dictionary<WorldArenaLeague, List<WorldArenaPlayerInfoOverview>>();

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_GetAttackRankingRequestParameter : ClientProtocolGenenal
    {
    }

    public class WorldArena_GetAttackRankingResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 내 랭킹
        /// </summary>
        public WorldArenaMyRankInfo myinfo = new WorldArenaMyRankInfo();

        /// <summary>
        /// 공격 순위 리스트
        /// </summary>
        public List<WorldArenaPlayerInfoOverview> attackrank = new List<WorldArenaPlayerInfoOverview>();

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class WorldArena_GetDefenseRankingRequestParameter : ClientProtocolGenenal
    {
    }

    public class WorldArena_GetDefenseRankingResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 내 랭킹
        /// </summary>
        public WorldArenaMyRankInfo myinfo = new WorldArenaMyRankInfo();

        /// <summary>
        /// 수비 순위 리스트
        /// </summary>
        public List<WorldArenaPlayerInfoOverview> defenserank = new List<WorldArenaPlayerInfoOverview>();

        #endregion
    }

    /// <summary>
    /// The squad and its extra data are sent together and replace the whole defence team.
    /// </summary>
    public class WorldArena_SetDefenseTeamRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        //set param
        public TeamSquadParameter settings = new TeamSquadParameter();
        /// <summary>
        /// Extra data for the new defence team.
        /// </summary>
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    /// <summary>
    /// Echoes the stored team together with a fresh overview string.
    /// </summary>
    public class WorldArena_SetDefenseTeamResultParameter
    {
        #region Data Definition

        //set param
        public string defenseteam_overview;
        /// <summary>
        /// The defence team as stored.
        /// </summary>
        public TeamSquadParameter settings = new TeamSquadParameter();
        /// <summary>
        /// Extra data for the stored defence team.
        /// </summary>
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    /// <summary>
    /// Sends only the extra data, so the skill order changes without the squad being resent.
    /// </summary>
    public class WorldArena_SetDefenseTeamSkillOrderRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        //set param
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    /// <summary>
    /// The skill order as stored.
    /// </summary>
    public class WorldArena_SetDefenseTeamSkillOrderResultParameter
    {
        #region Data Definition

        //set param
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    /// <summary>
    /// The team is sent with the challenge, so the battle uses the team given here.
    /// </summary>
    public class WorldArena_StartChallengeRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 우선 상대
        /// </summary>
        public long target_manidx;

        /// <summary>
        /// 다이아 이용하여 즉시 상대 지정
        /// </summary>
        public bool bUseDia;

        /// <summary>
        /// Turns the protocol's daily active limit on for this challenge.
        /// </summary>
        public bool bProtocolDailyActiveLimitOn;

        /// <summary>
        /// 배치 정보
        /// </summary>
        public TeamSquadParameter settings = new TeamSquadParameter();
        /// <summary>
        /// Extra data for the challenge team.
        /// </summary>
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    /// <summary>
    /// limit may be null.
    /// </summary>
    public class WorldArena_StartChallengeResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 플레이 출력 정보
        /// </summary>
        public WorldArena_StartResultInfo info = new WorldArena_StartResultInfo();

        /// <summary>
        /// Protocol Daily Active Limited
        /// </summary>
        public ProtocolDailyActiveLimitContext limit;

        #endregion
    }

    /// <summary>
    /// Unlike the challenge request, this one has no daily-limit flag.
    /// </summary>
    public class WorldArena_StartRevengeRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 보복 상대
        /// </summary>
        public long target_manidx;

        /// <summary>
        /// 다이아 이용하여 즉시 상대 지정
        /// </summary>
        public bool bUseDia;

        /// <summary>
        /// 배치 정보
        /// </summary>
        public TeamSquadParameter settings = new TeamSquadParameter();
        /// <summary>
        /// Extra data for the revenge team.
        /// </summary>
        public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();

        #endregion
    }

    public class WorldArena_StartRevengeResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 플레이 출력 정보
        /// </summary>
        public WorldArena_StartResultInfo info = new WorldArena_StartResultInfo();

        #endregion
    }

    /// <summary>
    /// wincode is compared on the server to check the client's reported win; target_manidx names
    /// the opponent.
    /// </summary>
    public class WorldArena_EndChallengeRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 승리 조건
        /// 클라에서 로컬환경에서 스스로 조건에 통과한 경우 서버로 요청시 조건이 누락되지 않았는지 비교하기 위함
        /// </summary>
        public string wincode;

        /// <summary>
        /// 보복전 계정식별번호
        /// </summary>
        public long target_manidx;

        /// <summary>
        /// 승리 여부
        /// </summary>
        public bool bWin;

        /// <summary>
        /// 전투에 소요된 시간(초)
        /// </summary>
        public int playtimesec;

        #endregion
    }

    /// <summary>
    /// Outcome of the challenge.
    /// </summary>
    public class WorldArena_EndChallengeResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 결과 정보
        /// </summary>
        public WorldArena_EndResultInfo info = new WorldArena_EndResultInfo();

        #endregion
    }

    /// <summary>
    /// Same fields as EndChallenge, used to end a revenge battle.
    /// </summary>
    public class WorldArena_EndRevengeRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 승리 조건
        /// 클라에서 로컬환경에서 스스로 조건에 통과한 경우 서버로 요청시 조건이 누락되지 않았는지 비교하기 위함
        /// </summary>
        public string wincode;

        /// <summary>
        /// 보복전 계정식별번호
        /// </summary>
        public long target_manidx;

        /// <summary>
        /// 승리
        /// </summary>
        public bool bWin;

        /// <summary>
        /// 전투에 소요된 시간(초)
        /// </summary>
        public int playtimesec;

        #endregion
    }

    /// <summary>
    /// Outcome of the revenge battle.
    /// </summary>
    public class WorldArena_EndRevengeResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 결과 정보
        /// </summary>
        public WorldArena_EndResultInfo info = new WorldArena_EndResultInfo();
        #endregion
    }
}
