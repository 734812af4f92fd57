/*
 * Declares the data exchanged for guild wars: defence team overviews, full combat loadouts, season
 * and ticket state, history and ranking entries, and the request/result pairs for the lobby, the
 * roster, defence setup, league entry, declaration, target choice, combat start and end, surrender
 * and declared wins. Request types derive from ClientProtocolGenenal, and results are plain
 * classes without methods. StartCombatInGuildWarResultParameter and
 * EndCombatInGuildWarRequestParameter both carry a warmanidx, and the end request adds one
 * RoundCombatResultDesc per round. The _161 types repeat the squad and hero shapes but hold
 * equipment as int instead of EquipItemContext.
 */
namespace ServerCommon.GuildConquest.GuildWar
{
	/// <summary>
	/// The same type describes both heroes and pets in DefenceTeamOverviewDesc, so pet entries
	/// carry the same level, equipment and costume fields.
	/// </summary>
	public class DefenceTeamHeroOverviewDesc
	{
		public int idx;
		public int lv;	// 내 가문 영웅 레벨
		public int elv; // 내 가문 영웅 장비 강화 레벨
		public int cosidx;	// 내 가문 영웅 장착중인 코스튬 인덱스
		public int maxlv;	// 천장석으로 인한 맥스 레벨 존재 시, 해당 레벨로 대체
		public int specialstep;	// 스페셜 단계
	}
	public class DefenceTeamOverviewDesc
	{
		public int idx;
		public System.Collections.Generic.List<DefenceTeamHeroOverviewDesc> heroes =
			new System.Collections.Generic.List<DefenceTeamHeroOverviewDesc>();
		public System.Collections.Generic.List<DefenceTeamHeroOverviewDesc> petList =
			new System.Collections.Generic.List<DefenceTeamHeroOverviewDesc>();
	}
	/// <summary>
	/// Returned by the defence-team lookup, the defence setup and the enemy choice results; nick is
	/// null by default, while countryCode starts empty.
	/// </summary>
	public class DefenderOverviewDesc
	{
		public long accidx;		// 유저의 계정ID
		public int lHIdx;		// 유저의 대표 영웅 인덱스 
		public int uLv;			// 유저의 계정 레벨
		public string nick;		// 유저의 닉네임
		public int mg;			// 유저의 직위
		public int leaderHero_cosidx;	// 유저의 장착중인 코스튬 인덱스
		public System.Collections.Generic.List<DefenceTeamOverviewDesc> teams =
			new System.Collections.Generic.List<DefenceTeamOverviewDesc>();
		public string countryCode = string.Empty;
	}

	/// <summary>
	/// abilities and the three equipment fields have no initializers and stay null until assigned;
	/// the numeric fields default to 0.
	/// </summary>
	public class HeroCombatInfo
	{
		public int idx;
		public int lv;
		public CombatUnitAbilities abilities;

		public int cosidx;
		public int cos_enlv;
		public long cosmanidx;

		public EquipItemContext equip_armor;
		public EquipItemContext equip_weapon;
		public EquipItemContext equip_acce1;
	}

	public class RoundSquad
	{
		public int idx;
		public System.Collections.Generic.List<HeroCombatInfo> heroes =
			new System.Collections.Generic.List<HeroCombatInfo>();
		/// <summary>
		/// Costumes for the squad are kept in their own list beside the hero and pet lists, rather
		/// than inside each HeroCombatInfo.
		/// </summary>
		public System.Collections.Generic.List<ServerCommon.Costume.CostumeArticle> costumeList =
			new System.Collections.Generic.List<ServerCommon.Costume.CostumeArticle>();
		public System.Collections.Generic.List<HeroCombatInfo> petList =
			new System.Collections.Generic.List<HeroCombatInfo>();
	}

	public class RoundSquadList
	{
		public System.Collections.Generic.List<RoundSquad> list = new System.Collections.Generic.List<RoundSquad>();
	}

	/// <summary>
	/// srvid sits beside the guild index here, as it also does in GuildRankNodeDesc,
	/// GuildWarMemberCombatMemberDesc and WarInfo through enemy_srvid.
	/// </summary>
	public class GuildWarfare_GuildDesc
	{
		public int srvid;
		public int gidx;
		public string gname;
		public long mpid;
		public string mname;
		public int mleaderidx;
		public int wincnt;
		public int losecnt;
		public int rankPoint;
	}

	public class GuildWarSeasonDesc
	{
		public GuildWarSeasonState state;
		public int remainStateTimeSec;
	}	

	public class GuildWarFinance
	{
		public int warTicket;
		public int regenRemainSec;
	}

	public class GuildWarfareHistoryDesc
	{
		/// <summary>
		/// This field is named warmandix, while WarResultDesc and the combat request and result
		/// types name theirs warmanidx, so mapping code must use each name as it stands.
		/// </summary>
		public long warmandix;
		/// <summary>
		/// Both guild descriptions have no initializer and stay null until assigned; warresult and
		/// changepoint are plain ints.
		/// </summary>
		public GuildWarfare_GuildDesc atkinfo;
		public GuildWarfare_GuildDesc definfo;
		public int warresult;
		public int changepoint;
	}

	public class GuildWarMemberCombatMemberDesc
	{
		public int lHIdx;		// 유저의 대표 영웅 인덱스 
		public int uLv;			// 유저의 계정 레벨
		public string nick;		// 유저의 닉네임
		public int mg;			// 유저의 직위
		public int srvid;
		public int leaderHero_cosidx;	// 유저의 장착중인 코스튬 인덱스
		public string guildname = string.Empty;
	}

	public class GuildWarMemberCombatHistoryDesc
	{
		public long midx;
		public MemberCombatResult comRes;
		public int point;
		public GuildWarMemberCombatMemberDesc atkinfo;
		public GuildWarMemberCombatMemberDesc definfo;
	}

	/// <summary>
	/// A list of these goes up in the end-combat request and comes back in its result, one entry
	/// per round; both damage totals are long.
	/// </summary>
	public class RoundCombatResultDesc
	{
		public int rn;	// round number
		public MemberCombatResult rt;	// result type
		public int svh;	// survive heroes count
		public int kdh;	// killed heroes count
		public long tmh;	// total damage from my team
		public long tch;	// total damage from competing team
		
	}

	public class GuildRankNodeDesc
	{
		public int lhidx;
		public int srvid;
		public int guildidx;
		public string guildName;
		public int rankPoint;
		public int rankNo;
		public float rankRate;
	}

	public class GuildMemberRankNodeDesc
	{
		public long accidx;
		public int lhidx;
		public string nickName;
		public int ulv;
		/// <summary>
		/// Grade starts as Member, while the lobby result and GuildMembershipInfo start theirs as
		/// None.
		/// </summary>
		public ServerCommon.Guild.GuildMemberGrade mg = ServerCommon.Guild.GuildMemberGrade.Member;
		public int leaderHero_cosidx;

		public int wp;
		public float wpRate;
		public int rankNo;		
	}

	public class WarResultDesc
	{
		public long warmanidx;
		public int resultPoint;
		public int changePoint;

		/// <summary>
		/// The result type defaults to Lose, so a WarResultDesc that is never set reads as a loss.
		/// </summary>
		public WarResultType rt = WarResultType.Lose;

		public System.Collections.Generic.List<RewardValueDesc> rwdlist =
			new System.Collections.Generic.List<RewardValueDesc>();
	}

	public class GuildWarSeasonRewardInfoDesc
	{
		public int orderid;
		public int rewardidx;
			
		/// <summary>
		/// Best-reward fields start false and 0, so they only carry meaning when bBestReward is set
		/// to true.
		/// </summary>
		public bool bBestReward = false;
			
		public int best_startRank = 0;
		public int best_endRank = 0;
		public int best_heroidx = 0;
			
		public int totlaRuby = 0;

		/// <summary>
		/// totalReward is created up front, unlike most single-object fields in this file.
		/// </summary>
		public RewardValueDesc totalReward = new RewardValueDesc(); 
	}

	public class LeagueCateDesc
	{
		public int leagueCate;	
	}

	/// <summary>
	/// Mirrors RoundSquadList but its list holds RoundSquad_161, whose heroes use
	/// HeroCombatInfo_161.
	/// </summary>
	public class RoundSquadList_161
	{
		public System.Collections.Generic.List<RoundSquad_161> list =
			new System.Collections.Generic.List<RoundSquad_161>();
	}

	public class RoundSquad_161
	{
		public int idx;
		public System.Collections.Generic.List<HeroCombatInfo_161> heroes =
			new System.Collections.Generic.List<HeroCombatInfo_161>();
		public System.Collections.Generic.List<ServerCommon.Costume.CostumeArticle> costumeList =
			new System.Collections.Generic.List<ServerCommon.Costume.CostumeArticle>();
		public System.Collections.Generic.List<HeroCombatInfo_161> petList =
			new System.Collections.Generic.List<HeroCombatInfo_161>();
	}

	public class HeroCombatInfo_161
	{
		public int idx;
		public int lv;
		public CombatUnitAbilities abilities;

		public int cosidx;
		public int cos_enlv;
		public long cosmanidx;

		/// <summary>
		/// Equipment is held as three ints here instead of the EquipItemContext objects used by
		/// HeroCombatInfo.
		/// </summary>
		public int equip_armor;
		public int equip_weapon;
		public int equip_acce1;
	}
	public class CastleInfo
	{
		public long accidx;		// 유저의 계정ID - CastleIndex
		public int level;	// 레벨
		public string name;		// 유저의 닉네임
		public int photoIdx;	// 초상화 IDX
		public int point;

		public bool bCombat;	// 공성전 종료상태
		public bool bMyAtk;		// 내가 공성 진행한 대상인가

		/// <summary>
		/// Starts as Member; bCombat and bMyAtk default to false.
		/// </summary>
		public ServerCommon.Guild.GuildMemberGrade mg = ServerCommon.Guild.GuildMemberGrade.Member; 
		public int leaderHero_cosidx;	// 유저의 장착중인 코스튬 인덱스
	}

	public class WarInfo
	{
		public long waridx;

		public int enemy_srvid;
		public int enemy_GuildIdx;
		public string enemy_GuildName;
		public int enemy_guildemblem;   
		public int enermyScore;
		public int remaining;
		public int remainGiveUp;

		/// <summary>
		/// The castle list starts empty, but WarInfo itself has no initializer where the lobby and
		/// declare results use it, so those warInfo fields are null until set.
		/// </summary>
		public System.Collections.Generic.List<CastleInfo> enermyList =
			new System.Collections.Generic.List<CastleInfo>();
	}

	public class EnterGuildWarLobbyRequestParameter : ClientProtocolGenenal
	{
	}

	/// <summary>
	/// Reference fields myGuildInfo, enemyGuildInfo, warInfo and recentWarResult are null unless
	/// assigned; bRecentWarResult sits beside recentWarResult as a separate flag.
	/// </summary>
	public class EnterGuildWarLobbyResultParameter
	{
		public int seasonno;
		public bool bDisjoinFromLeague;		// 가문전에 참여하는지?
		public bool bMyWarJoin;				// 내 가문이 가문전에 참여하는지?

		public int guildScore;	// 가문점수
		
		public bool bPreparationsDay; // 가문전 진행일이 아니면 true, 동맹리스트 추가불가

		public bool bParticipation;	// 이번 시즌에 가문전 참여 여부

		public int guildWarRemaining;	// 가문전 신청모집기간 남은시간(초)

		public bool bDuringTheWar;	// 전쟁중인지 확인
		public int warPoint;
		public int warPointMax;
		public int warPointRemaining;
		public int WarType;

		public WarInfo warInfo;

		public int atkCount;
		public int atkCountMax;

		public bool bAttackMember;

		public bool bDefenceSetup;

		public GuildWarfare_GuildDesc myGuildInfo;
		public GuildWarfare_GuildDesc enemyGuildInfo;

		public bool bRecentWarResult;
		public WarResultDesc recentWarResult;

		/// <summary>
		/// Defaults to None, unlike CastleInfo and GuildMemberRankNodeDesc, which default to
		/// Member.
		/// </summary>
		public ServerCommon.Guild.GuildMemberGrade memberGrade = ServerCommon.Guild.GuildMemberGrade.None;

		public int curRemainTimeSecs;	// 경기 종료 남은시간(초)

		public System.Collections.Generic.List<LeagueCateDesc> leagueCateList =
			new System.Collections.Generic.List<LeagueCateDesc>();

		public bool benable_push;
	}

	public class GuildMembershipInfo
	{
		public long accidx;		// 유저의 계정ID - CastleIndex
		public int level;	// 레벨
		public string name;		// 유저의 닉네임
		public int photoIdx;	// 초상화 IDX

		public bool bCheck;		// 가문원 등록 여부

		public bool bDefenceSetup;  // 방어팀 설정 여부

		public ServerCommon.Guild.GuildMemberGrade memberGrade = ServerCommon.Guild.GuildMemberGrade.None;
		public int leaderHero_cosidx;	// 유저의 장착중인 코스튬 인덱스
	}

	public class GetFlipGuildWarMembershipListRequestParameter : ClientProtocolGenenal
	{
	}

	public class GetFlipGuildWarMembershipListResultParameter
	{
		public bool bAlreadyJoin;	// @LangKey, 20004:{1}님이 길드전 참가자로 등록했습니다.
		public string doNickName;

		public int remainSecsNextDay;
		public System.Collections.Generic.List<GuildMembershipInfo> GuildMembershipInfoList =
			new System.Collections.Generic.List<GuildMembershipInfo>();

		// 7일 이상 미접속 유저 리스트 (50일 이상인 경우 @LangKey 20016:{2}일 이상 미접속으로 표시하고, 50일 미만인 경우 @LangKey 20017:{2}일 미접속으로 표시)
		public System.Collections.Generic.List<Numeric64> underActiveDateUserList =
			new System.Collections.Generic.List<Numeric64>();
	}

	public class GetGuildWarDefenceTeamRequestParameter : ClientProtocolGenenal
	{
		public long accidx;
	}

	public class GetGuildWarDefenceTeamResultParameter
	{
		/// <summary>
		/// info has no initializer, so the result carries null until a DefenderOverviewDesc is
		/// assigned.
		/// </summary>
		public DefenderOverviewDesc info;
	}

	public class FlipGuildWarMembershipRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public bool bCheck;
	}

	public class FlipGuildWarMembershipResultParameter
	{
		public bool bCheck;
		public GuildWarSeasonDesc seasondesc = new GuildWarSeasonDesc();
	}

	public class SetupGuildWarDefenceTeamRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		/// <summary>
		/// Defence setup sends the same TeamSquadParameter list type that the combat start request
		/// sends in its settings.
		/// </summary>
		public System.Collections.Generic.List<TeamSquadParameter> settings =
			new System.Collections.Generic.List<TeamSquadParameter>();
	}

	public class SetupGuildWarDefenceTeamResultParameter
	{	
		public DefenderOverviewDesc overviewinfo;
	}

	public class JoinGuildWarLeagueRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public int subLeagueCate;	// 유저의 LeagueCate 인덱스
		public System.Collections.Generic.List<MemberNode> defenders = new System.Collections.Generic.List<MemberNode>();

		/// <summary>
		/// JoinGuildWarLeagueRequestParameter and DeclareGuildWarRequestParameter each declare
		/// their own nested MemberNode with identical fields, so they are distinct types and a list
		/// of one cannot be assigned to a list of the other.
		/// </summary>
		public class MemberNode
		{
			public long accidx;
			/// <summary>
			/// oderid is an int paired with each accidx; this type places no limit on its values or
			/// on repeats.
			/// </summary>
			public int oderid;
		}
	}

	public class JoinGuildWarLeagueResultParameter
	{
		public bool bAlreadyJoin;	// @LangKey, 20004:{=ct1:s}님이 길드전 참가자로 등록했습니다.
		public string doNickName;

		public int WarType;
	}

	public class DeclareGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public System.Collections.Generic.List<MemberNode> invaders = new System.Collections.Generic.List<MemberNode>();

		public class MemberNode
		{
			public long accidx;
			public int oderid;
		}
	}

	public class DeclareGuildWarResultParameter
	{
		public bool bAlreadyDeclare;
		public string Declare_Nickname;

		public bool bDuringTheWar;	// 가문이 전쟁에 참여중입니다.
		public int warPoint;		// 명성도
		public int warPointMax;		// 최대 명성도
		public int warPointRemaining; // 명성도 회복 시간(초 단위)
		public int WarType;

		public WarInfo warInfo;

		public bool bAttackMember;	// 공성 진행 가능 멤버로 서버에 체크 되어있는지 유무

		public int atkCount;		// 공성전 공격횟수
		public int atkCountMax;		// 일일 공성전 공격 가능 횟수

		public GuildWarfare_GuildDesc myGuildInfo;
		public GuildWarfare_GuildDesc enemyGuildInfo;
	}
	// ChooseEnemyInGuildWar
	public class ChooseEnemyInGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public int enemy_guildidx;
		public long enemy_accidx;
	}

	public class ChooseEnemyInGuildWarResultParameter
	{
		public int remainPoint;
		/// <summary>
		/// remainPoint is an int and overviewinfo has no initializer, so the result carries null
		/// until a defender overview is assigned.
		/// </summary>
		public DefenderOverviewDesc overviewinfo;
	}

	public class StartCombatInGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
		public int enemy_guildidx;
		public long enemy_accidx;
		public System.Collections.Generic.List<TeamSquadParameter> settings =
			new System.Collections.Generic.List<TeamSquadParameter>();
	}

	public class StartCombatInGuildWarResultParameter
	{
		public long warmanidx;
		/// <summary>
		/// Both squad lists have no initializer and stay null until assigned, while enemyDesc and
		/// enemyCountryCode start filled with an empty object and an empty string.
		/// </summary>
		public RoundSquadList mySquadinfo;
		public RoundSquadList enemySquadinfo;
		public string enemyCountryCode = string.Empty;
		public SideNode enemyDesc = new SideNode();	// @des: used for rival tag

		public class SideNode
		{
			public long accidx;		// 유저의 계정ID
			public int uLv;			// 유저의 계정 레벨
			public string nick;		// 유저의 닉네임
			public int mg;			// 유저의 직위
		}
	}

	public class EndCombatInGuildWarRequestParameter : ClientProtocolGenenal
	{
		public long warmanidx;
		public int guildIdx;
		public int enemy_guildidx;
		public long enemy_accidx;

		/// <summary>
		/// Carries the warmanidx and both guild and account indices together with the per-round
		/// results.
		/// </summary>
		public System.Collections.Generic.List<RoundCombatResultDesc> rouds =
			new System.Collections.Generic.List<RoundCombatResultDesc>();
	}

	public class EndCombatInGuildWarResultParameter
	{
		public MemberCombatResult combatresult;
		public int getp;
		public int maxp;
		public int gw_winp;

		public CastleInfo enemyinfo = new CastleInfo();

		public System.Collections.Generic.List<RoundCombatResultDesc> rouds =
			new System.Collections.Generic.List<RoundCombatResultDesc>();

		/// <summary>
		/// Two separate FinanceParameter objects are returned, addFin and syncFin, both created by
		/// their initializers.
		/// </summary>
		public FinanceParameter addFin = new FinanceParameter();
		public FinanceParameter syncFin = new FinanceParameter();
	}

	public class SurrenderGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	/// <summary>
	/// Surrender and declared-win results have the same fields but remain distinct types.
	/// </summary>
	public class SurrenderGuildWarResultParameter
	{
		public int resultPoint;
		public int changePoint;

		public System.Collections.Generic.List<RewardValueDesc> rwdlist =
			new System.Collections.Generic.List<RewardValueDesc>();
	}

	public class DeclareWinGuildWarRequestParameter : ClientProtocolGenenal
	{
		public int guildIdx;
	}

	public class DeclareWinGuildWarResultParameter
	{
		public int resultPoint;
		public int changePoint;

		public System.Collections.Generic.List<RewardValueDesc> rwdlist =
			new System.Collections.Generic.List<RewardValueDesc>();
	}

	public class GetGuildWarfareHistoryAsInvaderRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Carries only the guild index; no account or page field is part of this request.
		/// </summary>
		public int guildIdx;
	}
}
