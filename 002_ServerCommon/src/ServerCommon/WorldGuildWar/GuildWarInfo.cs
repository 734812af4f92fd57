/*
 * Message shapes for the cross-server guild war: each operation has a request type deriving from
 * ClientProtocolGenenal and a result type that holds only data. The operations cover entering the
 * lobby and joining a sub-league, then declaring war, choosing an enemy, and starting and ending
 * combat. They also cover surrender, declaring victory, histories, rankings and rewards. Combat
 * start returns warmanidx, and the end-combat request sends it back with the same guild and enemy
 * keys, so the two calls must be paired. The only logic is a lookup in the season rankings result,
 * and list fields start empty while several descriptor fields are left null.
 */
using System.Collections.Generic;
using System.Linq;
using ServerCommon.Guild;
using ServerCommon.GuildConquest.GuildWar;

namespace ServerCommon.WorldGuildWar
{
	/// <summary>
	/// 길드전 엔터
	/// </summary>
	public class WGW_EnterGuildWarLobbyRequestParameter : ClientProtocolGenenal
	{

	}

	/// <summary>
	/// warInfo, myGuildInfo, enemyGuildInfo and recentWarResult have no initializer and stay null
	/// until the sender sets them, while leagueCateList starts as an empty list.
	/// </summary>
	public class WGW_EnterGuildWarLobbyResultParameter
	{
		public int seasonno;
		public bool bDisjoinFromLeague;
		public bool bMyWarJoin;
		public int guildScore;
		public bool bPreparationsDay;
		public bool bParticipation;
		public int guildWarRemaining;
		public bool bDuringTheWar;//전쟁중이면 true
		public int warPoint;
		public int warPointMax;
		public int warPointRemaining;
		public int WarType;
		public GuildConquest.GuildWar.WarInfo warInfo;
		public int atkCount;
		public int atkCountMax;
		public bool bAttackMember;
		public bool bDefenceSetup;
		/// <summary>
		/// Defaults to GuildMemberGrade.None, so an unset result reports None rather than any
		/// member grade.
		/// </summary>
		public ServerCommon.Guild.GuildMemberGrade memberGrade = ServerCommon.Guild.GuildMemberGrade.None;
		public List<LeagueCateDesc> leagueCateList = new List<LeagueCateDesc>();
		public GuildWarfare_GuildDesc myGuildInfo;
		public GuildWarfare_GuildDesc enemyGuildInfo;
		public bool bRecentWarResult;
		public WarResultDesc recentWarResult;
		public int curRemainTimeSecs;
		public bool benable_push;
		public int srvid;
	}

	/// <summary>
	/// 길드전 길드 가입신청 리스트
	/// </summary>
	public class WGW_GetFlipGuildWarMembershipListRequestParameter : ClientProtocolGenenal
	{

	}

	public class WGW_GetFlipGuildWarMembershipListResultParameter
	{
		public bool bAlreadyJoin;
		public string doNickName;
		public int remainSecsNextDay;
		/// <summary>
		/// Both lists start empty, so a guild with no entries yields empty collections instead of
		/// null.
		/// </summary>
		public List<GuildMembershipInfo> GuildMembershipInfoList = new List<GuildMembershipInfo>();
		public List<Numeric64> underActiveDateUserList = new List<Numeric64>();
	}


	/// <summary>
	/// 길드전 방어 팀 요청
	/// </summary>
	public class WGW_GetGuildWarDefenceTeamRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// accidx selects whose defence team is requested, and the result pairs the overview with a
		/// separate serverid.
		/// </summary>
		public long accidx;
	}

	public class WGW_GetGuildWarDefenceTeamResultParameter
	{
		/// <summary>
		/// info has no initializer, so it is null unless the sender fills it.
		/// </summary>
		public GuildConquest.GuildWar.DefenderOverviewDesc info;
		public int serverid;
	}

	/// <summary>
	/// 길드전 길드 가입신청 
	/// </summary>
	public class WGW_FlipGuildWarMembershipRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// The result type also has a bCheck field, next to a season descriptor that is created at
		/// construction.
		/// </summary>
		public int guildIdx;
		public bool bCheck;
	}

	public class WGW_FlipGuildWarMembershipResultParameter
	{
		public bool bCheck;
		public ServerCommon.GuildConquest.GuildWar.GuildWarSeasonDesc seasondesc = new ServerCommon.GuildConquest.GuildWar.GuildWarSeasonDesc();
	}

	/// <summary>
	/// 길드전 방어팀 셋업 요청 
	/// </summary>
	public class WGW_SetupGuildWarDefenceTeamRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		/// <summary>
		/// Holds one TeamSquadParameter per defence squad; the list starts empty and nothing here
		/// limits how many entries it holds.
		/// </summary>
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class WGW_SetupGuildWarDefenceTeamResultParameter
	{
		public ServerCommon.GuildConquest.GuildWar.DefenderOverviewDesc overviewinfo;
	}
	/// <summary>
	/// 길드전 서브리그 참여 요청
	/// </summary>
	public class WGW_JoinGuildWarLeagueRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public int subLeagueCate;
		/// <summary>
		/// Each node pairs a defender's accidx with oderid. This nested MemberNode is a distinct
		/// type from the ones in the declare request and attacker list result, despite the shared
		/// name.
		/// </summary>
		public List<MemberNode> defenders = new List<MemberNode>();
		public class MemberNode
		{
			public long accidx;
			public int oderid;
		}
	}

	public class WGW_JoinGuildWarLeagueResultParameter
	{
		public bool bAlreadyJoin;
		public string doNickName;
		public int WarType;
	}
	/// <summary>
	/// 길드전 침공 공표 요청 
	/// </summary>
	public class WGW_DeclareGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		/// <summary>
		/// invaders uses its own nested MemberNode, so it cannot be assigned from the join
		/// request's defenders list without copying each node.
		/// </summary>
		public List<MemberNode> invaders = new List<MemberNode>();
		public class MemberNode
		{
			public long accidx;
			public int oderid;
		}
	}

	public class WGW_DeclareGuildWarResultParameter
	{
		/// <summary>
		/// Mirrors the lobby result's war-state fields (war points, attack counts, warInfo and both
		/// guild descriptors), and those descriptors also start null here.
		/// </summary>
		public bool bAlreadyDeclare;
		public string Declare_Nickname;
		public bool bDuringTheWar;
		public int warPoint;
		public int warPointMax;
		public int warPointRemaining;
		public int WarType;
		public GuildConquest.GuildWar.WarInfo warInfo;
		public bool bAttackMember;
		public int atkCount;
		public int atkCountMax;
		public GuildWarfare_GuildDesc myGuildInfo;
		public GuildWarfare_GuildDesc enemyGuildInfo;
	}

	/// <summary>
	/// 길드전 침공 대상 선택 요청 
	/// </summary>
	public class WGW_ChooseEnemyInGuildWarRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// The enemy is addressed by three keys together: server id, guild index and account index.
		/// The start-combat and end-combat requests repeat the same trio.
		/// </summary>
		public int guildIdx;
		public int enemy_srvid;
		public int enemy_guildidx;
		public long enemy_accidx;
	}

	public class WGW_ChooseEnemyInGuildWarResultParameter
	{
		public int remainPoint;
		public GuildConquest.GuildWar.DefenderOverviewDesc overviewinfo;
	}

	/// <summary>
	/// 길드전 전투 시작 요청 
	/// </summary>
	public class WGW_StartCombatInGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public int enemy_srvid;
		public int enemy_guildidx;
		public long enemy_accidx;
		/// <summary>
		/// Holds the attacker's squads as a list, unlike the single squad in the world arena
		/// attack-team request.
		/// </summary>
		public List<ServerCommon.TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class WGW_StartCombatInGuildWarResultParameter
	{
		/// <summary>
		/// Identifies the started combat; the end-combat request carries it back in its own
		/// warmanidx field.
		/// </summary>
		public long warmanidx;

		public class SideNode 
		{
			public long accidx;
			public int uLv;
			public string nick;
			public int mg;
		}

		/// <summary>
		/// mySquadinfo and enemySquadinfo have no initializer and stay null until set.
		/// enemyCountryCode starts as string.Empty and enemyDesc as an empty SideNode, so those two
		/// never read as null.
		/// </summary>
		public GuildConquest.GuildWar.RoundSquadList mySquadinfo;
		public GuildConquest.GuildWar.RoundSquadList enemySquadinfo;			
		public string enemyCountryCode = string.Empty;
		public SideNode enemyDesc = new SideNode();
	}

	/// <summary>
	/// 길드전 전투 종료 요청 
	/// </summary>
	public class WGW_EndCombatInGuildWarRequestParameter : ClientProtocolGenenal
	{
		public long warmanidx;
		public int guildIdx;
		public int enemy_srvid;
		public int enemy_guildidx;
		public long enemy_accidx;
		/// <summary>
		/// Holds per-round outcomes; the result type has a list of the same element type under the
		/// same name rouds.
		/// </summary>
		public List<ServerCommon.GuildConquest.GuildWar.RoundCombatResultDesc> rouds = new List<GuildConquest.GuildWar.RoundCombatResultDesc>();
	}

	public class WGW_EndCombatInGuildWarResultParameter
	{
		public ServerCommon.GuildConquest.GuildWar.MemberCombatResult combatresult;
		/// <summary>
		/// getp, maxp and gw_winp are plain integers with no relation enforced here. enemyinfo,
		/// addFin and syncFin start as new instances, whereas combatresult starts null.
		/// </summary>
		public int getp;
		public int maxp;
		public int gw_winp;
		public GuildConquest.GuildWar.CastleInfo enemyinfo = new GuildConquest.GuildWar.CastleInfo();
		public List<ServerCommon.GuildConquest.GuildWar.RoundCombatResultDesc> rouds = new List<GuildConquest.GuildWar.RoundCombatResultDesc>();
		public FinanceParameter addFin = new FinanceParameter(); 
		public FinanceParameter syncFin = new FinanceParameter();
	}

	/// <summary>
	/// 길드전 항복 요청
	/// </summary>
	public class WGW_SurrenderGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	public class WGW_SurrenderGuildWarResultParameter
	{
		/// <summary>
		/// Has the same three fields as the declare-win result but is kept as a distinct type.
		/// </summary>
		public int resultPoint;
		public int changePoint;
		public List<RewardValueDesc> rwdlist = new List<RewardValueDesc>();
	}

	/// <summary>
	/// 길드전 승리요청
	/// </summary>
	public class WGW_DeclareWinGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	public class WGW_DeclareWinGuildWarResultParameter
	{
		public int resultPoint;
		public int changePoint;
		public List<RewardValueDesc> rwdlist = new List<RewardValueDesc>();
	}

	/// <summary>
	/// 길드전 공표히스토리(공격자입장)
	/// </summary>
	public class WGW_GetGuildWarfareHistoryAsInvaderRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_GetGuildWarfareHistoryAsInvaderResultParameter
	{
		public List<GuildWarfareHistoryDesc> histories = new List<GuildWarfareHistoryDesc>();
		/// <summary>
		/// Only the invader history result carries myGuildRankInfo; the defender history result
		/// returns the histories list alone.
		/// </summary>
		public GuildRankNodeDesc myGuildRankInfo = new GuildRankNodeDesc();
	}

	/// <summary>
	/// 길드전 공표히스토리(방어자입장)
	/// </summary>
	public class WGW_GetGuildWarfareHistoryAsDefenderRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_GetGuildWarfareHistoryAsDefenderResultParameter
	{
		public List<GuildWarfareHistoryDesc> histories = new List<GuildWarfareHistoryDesc>();
	}

	/// <summary>
	/// 공격자 입장 개인 히스토리
	/// </summary>
	public class WGW_GetGuildWarMemberAttackHistoryRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	public class WGW_GetGuildWarMemberAttackHistoryResultParameter
	{
		public List<GuildWarMemberCombatHistoryDesc> histories = new List<GuildWarMemberCombatHistoryDesc>();
	}

	/// <summary>
	/// 방어자입장 개인 히스토리
	/// </summary>
	public class WGW_GetGuildWarMemberDefenceHistoryRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	public class WGW_GetGuildWarMemberDefenceHistoryResultParameter
	{
		public List<GuildWarMemberCombatHistoryDesc> histories = new List<GuildWarMemberCombatHistoryDesc>();
	}

	/// <summary>
	/// 자신의 방어
	/// </summary>
	public class WGW_GetMyGuildWarDefenceRequestParameter : ClientProtocolGenenal
	{
		
	}

	public class WGW_GetMyGuildWarDefenceResultParameter
	{
		/// <summary>
		/// Has the same shape as the defence-team result, but its request sends no accidx.
		/// </summary>
		public GuildConquest.GuildWar.DefenderOverviewDesc overviewinfo;
		public int serverid;
	}

	/// <summary>
	/// 길드전 서버 최종 랭킹
	/// </summary>
	public class WGW_GetGuildWarSeasonRankingsRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_GetGuildWarSeasonRankingsResultParameter
	{
		public GuildRankNodeDesc myGuild = new GuildRankNodeDesc();
		public List<GuildRankNodeDesc> rankings = new List<GuildRankNodeDesc>();
		/// <summary>
		/// memberRankings is the list MyRanking searches. rankings holds guild rows, and myGuild is
		/// a separate guild row that starts as a new instance.
		/// </summary>
		public List<GuildMemberRankNodeDesc> memberRankings = new List<GuildMemberRankNodeDesc>();
		public List<GuildWarSeasonRewardInfoDesc> rewardInfoList = new List<GuildWarSeasonRewardInfoDesc>();

		/// <summary>
		/// Returns the first memberRankings row whose accidx equals the argument, or the default
		/// value when none matches or the list is empty; if accidx rows are duplicated, the
		/// earliest row wins. Example: with rows for 10 and 20, MyRanking(20) gives the second row
		/// and MyRanking(30) gives the default.
		/// </summary>
		public GuildMemberRankNodeDesc MyRanking(long accidx)
		{
			return memberRankings.FirstOrDefault(row => row.accidx == accidx);
		}
	}

	/// <summary>
	/// 길드전 길드원 개인 세부정보
	/// </summary>
	public class WGW_GetGuildWarMemberRankingsRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_GetGuildWarMemberRankingsResultParameter
	{
		public List<GuildMemberRankNodeDesc> rankings = new List<GuildMemberRankNodeDesc>();
	}

	/// <summary>
	/// 이번시즌 공격자
	/// </summary>
	public class WGW_GetGuildWarAttackerListRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_GetGuildWarAttackerListResultParameter
	{
		public int remainSecsNextDay;

		public class MemberNode 
		{
			public long accidx;
			public bool bInvader;
			public int curatkcnt;
			public int maxatkcnt;
			public int ulv;
			/// <summary>
			/// mg defaults to GuildMemberGrade.Member here, unlike the lobby result's memberGrade,
			/// which defaults to None.
			/// </summary>
			public ServerCommon.Guild.GuildMemberGrade mg = Guild.GuildMemberGrade.Member;
			public string nickname;
			public int lhidx;
			public bool bDefenceSetup;
			public int leaderHero_cosidx;
		}
		public List<MemberNode> members = new List<MemberNode>();
		/// <summary>
		/// underActiveDateUserList also appears in the membership-list result, with the same
		/// Numeric64 element type.
		/// </summary>
		public List<Numeric64> underActiveDateUserList = new List<Numeric64>();
	}

	/// <summary>
	/// 이번시즌 길드전 서브리그 순위별 길드 정보
	/// </summary>
	public class WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter : ClientProtocolGenenal
	{
		public int leagueCate;
	}

	public class WGW_GetGuildWarSeasonSubLeagueRankingsResultParameter
	{
		/// <summary>
		/// leagueCate appears in both request and result, so a response names the category it
		/// describes.
		/// </summary>
		public int leagueCate;	
		public List<GuildRankNodeDesc> rankings = new List<GuildRankNodeDesc>();
	}

	/// <summary>
	/// 서브리그 보상내역
	/// </summary>
	public class WGW_GetGuildWarSeasonRewardInfoRequestParameter : ClientProtocolGenenal
	{
		public int leagueCate;
	}

	public class WGW_GetGuildWarSeasonRewardInfoResultParameter
	{
		public int leagueCate;
		public List<GuildWarSeasonRewardInfoDesc> infolist = new List<GuildWarSeasonRewardInfoDesc>();
	}

	/// <summary>
	/// 길드전 보상 요청
	/// </summary>
	public class WGW_TakeGuildWarfareRewardRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_TakeGuildWarfareRewardResultParameter
	{
		public bool bJoinGuild;
		public bool bReward;
		/// <summary>
		/// bJoinGuild and bReward are separate flags next to rwdlist, which starts empty.
		/// </summary>
		public List<RewardValueDesc> rwdlist = new List<RewardValueDesc>();
	}

	/// <summary>
	/// Home - 길드전시즌 상태 요청
	/// </summary>
	public class WGW_RefreshGuildWarStatusRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}
	public class WGW_RefreshGuildWarStatusResultParameter
	{
		public bool bInfo;
		/// <summary>
		/// Wraps a full lobby result; info is created at construction, so it is never null on a
		/// fresh instance, and bInfo is the separate flag sent with it.
		/// </summary>
		public WGW_EnterGuildWarLobbyResultParameter info = new WGW_EnterGuildWarLobbyResultParameter();
	}

	/// <summary>
	/// 가능 보상 개수
	/// </summary>
	public class WGW_CheckTakableRewardsRequestParameter : ClientProtocolGenenal
	{
		
	}

	public class WGW_CheckTakableRewardsResultParameter
	{
		public int sRCnt;
		public int wRCnt;
	}

	public class GuildMasterInfo
	{
		public long accidx;
		public string nick;
		public int lhidx;
		public int lhcosidx;
	}
}
