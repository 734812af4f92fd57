/*
 * Declares the shared numbering for the game code: enums for skills, battle and connection states,
 * screens, map areas and stages, towers and server regions. It also declares a few delegate
 * signatures, one reward struct, and interface shapes under the Google Play and tween namespaces.
 * Nothing here runs or holds state; each member's meaning is the integer it gets, either written
 * out or counted up by one from the member before it. Many enums add alias members (MAX, Max,
 * older names) that reuse a value rather than add one. Inserting or reordering members renumbers
 * everything after them, while an alias written as another member's name moves with that member.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Members are counted up from SKILL_NONE = 0, so the named skills run 1 to 18 in declaration
/// order, with SEIZE_CHANCE 18; inserting one renumbers every skill after it.
/// </summary>
public enum MO_SKILL_NAME
{
	SKILL_NONE,

	POWERFUL_PROVOCATION,	/// <summary> 강력한 도발</summary>
	POWERFUL_CRY,	/// <summary> 강력한 함성</summary>						
	INVINCIBLE_MIND,		/// <summary> 무쇠 정신</summary>							
	OVERCOME_TRIAL,	/// <summary> 시련 극복</summary>							
	CRITICAL_PROVOCATION,	/// <summary> 치명적인 도발</summary>							
	STRONG_DETERMINATION,	/// <summary> 강력한 의지</summary>							
	LIGHTS_BLESSING,	/// <summary> 빛의 가호</summary>							
	REVIVAL,	/// <summary> 재기</summary>									
	LIGHTS_PROTECTION,	/// <summary> 빛의 수호</summary>							
	CHEER,	/// <summary> 응원</summary>										
	SACRIFICAIL_MIND,		/// <summary> 희생의 정신</summary>							
	SECOND_LIFE,	/// <summary> 제 2의 삶</summary>							
	SPOT_WEAKNESS,	/// <summary> 약점 포착</summary>							
	DESPERATION,		/// <summary> 필사</summary>				
	FATAL_ENERGY,	/// <summary> 절명의 기세</summary>							
	FEATHERY_STEP,	/// <summary> 경쾌한 발놀림</summary>							
	QUIET_HUNTER,	/// <summary> 조용한 사냥꾼</summary>							
	SEIZE_CHANCE,	/// <summary> 기회 포착</summary>							
}

/// <summary>
/// No values are written, so NONE_STATE is 0 and default(MO_STATE) falls on it.
/// </summary>
public enum MO_STATE
{
	NONE_STATE,
	READY_STATE,
	START_STATE,
	GAME_STATE,
	WIN_STATE,
	LOSE_STATE,
}

public enum MacroType
{
    None,
    AutoRetry,
    AutoNextAdventure,
}

public enum MoMotionAnimationType
{
	Boss_Casting = 0, //보스 기술 캐스팅
	Boss_Loop,       //보스 기본 대기상태 루프
	Boss_Activating, //보스 기술 사용
    Boss_Special_1,    //보스 특수모션 1 (helcardiz pre-deffence)
    Boss_Special_2
}

public enum MoPlayerConnectState
{
	NONE,
	WAIT,
	CONNECT,
	DISCONNECT,
}

/// <summary>
/// Values come in blocks: the Helcardiz effects sit at 1001, 1002 and 1101, and Sahakan_Burrow
/// fixes 2001, so the following members count up to Sahakan_DashSound = 2012.
/// </summary>
public enum MoSpeicalEffectNoType
{
    Helcardiz_Target_Meteor     = 1001,
    Helcardiz_Fireball          = 1002,
    Helcardiz_Sphereball        = 1101,

    Sahakan_Burrow = 2001,
    Sahakan_Tornado,
    Sahakan_Stone,
    Sahakan_PoisonGuide ,
    Sahakan_Poison,
    Sahakan_RushGuide,
    Sahakan_Shield,
    Sahakan_TornadoGuide,
    Sahakan_DashBurrow,
    Sahakan_ShieldBomb,
    Sahakan_ShieldBroken,
    Sahakan_DashSound
}

/// <summary>
/// Values are written out from 1 rather than counted from 0, so a zero value names no skill here.
/// </summary>
public enum Mo_Helcardiz_SkillNoType
{
    Scratch     = 1,    //할큄
    Bite        = 2,    //물기
    TailAttack  = 3,    //꼬리치기
    HellFire    = 4,    //지옥의 불꽃
    Dash        = 5,    //돌진
    Blow        = 6     //입김(전멸기)
}

public enum Mo_Sahakan_SkillNoType
{
    Attack              = 1,    //일반공격
    DownAttack          = 2,    //급강하
    TailAttack          = 3,    //꼬리 치기
    BurrowAttack        = 4,    //땅파고 들기 테스트
    Tornado             = 5,    //회오리
    StoneFire           = 6,    //바위 폭탄
    PoisonFire          = 7,    //독폭탄
    BurrowDash          = 8,    //날면서 돌진테스트
    Fringe              = 9,    //단검(전멸기)
}

public enum NewIconNumbering
{
    EventMission,
    GoblinStore,
    Marble,
    ExploreArmes,
    HeroMix,
    PieceExchange,
}

public enum ObjectActionManagerType
{
	None,
	LeaderAction,
	PvpAction,
    RTAAction,
}

public enum PET_SKILL
{
	PRIMARY,
	SECONDARY,
	AWAKEN1,
	AWAKEN2,
}

public enum PET_TARGET_TYPE
{
	NONE_TYPE, 
	MONSTER_TYPE,
	GOBLIN_TYPE,
	TRESUREBOX_TYPE,
}

public enum PacketState
{
	READY,
	CONNECT,
	SEND,
	RECEIVE,
	END
}

/// <summary>
/// First shares 0 with None; Enum.ToString and Enum.GetName may return either name for 0.
/// </summary>
public enum PetFusionState
{
	None,
	Fusion,
	Evolution,
	/// <summary>The state before the first pick: the same as None.</summary>
	First = None,
}

public enum PopupItemSubType
{
	NORMAL,
	EQUIPED,
}

public enum PvPSynastryTest
{
	NONE,
	PREDOMINANCE,
	DISADVANTAGE,
}

/// <summary>
/// Numbering starts at 10001, so TAG_BAN is 10006.
/// </summary>
public enum RTA_SpecialSkill
{
    PURIFICATION_OF_LIGHT = 10001,
    RESURRECTION_MIRACLE,
    SYNASTRY_REINFORCE,
    SYNASTRY_WEAKENING,
    METEOR,
    TAG_BAN
}

/// <summary>
/// This enum counts from 0 and inserts INVENSIBLE second, so it does not line up with
/// RTA_SpecialSkill: SYNASTRY_REINFORCE is 3 here but 10003 there, and 10002 minus 10001 gives 1,
/// which is INVENSIBLE, not RESURRECTION.
/// </summary>
public enum RTA_SpecialSkillOpt
{
    PURIFICATION,
    INVENSIBLE,
    RESURRECTION,
    SYNASTRY_REINFORCE,
    SYNASTRY_WEAKENING,
    METEOR,
    TAG_BAN,
    /// <summary>Revives at once; the only option that is not announced as a skill use.</summary>
    INSTANT_REVIVAL,
}

public enum RaidTeamSelectState
{
	NONE,
	TEAM_1,
	TEAM_2,
	TEAM_3,
	SUPPORTERS
}

public enum RandomMoveCoordinates
{
	None,
	XY,
	XZ,
	YZ,
	XYZ
}

/// <summary>
/// Positive values are return codes counted from CONNECTING_FAIL = 1, so PACKETMATCHERROR is 5
/// before TIMEOUT is fixed at 6; negative values are exception codes.
/// </summary>
public enum ReconnectErrorState
{
	NONE = 0,
	CONNECTING_FAIL = 1, // 커넥팅에서 에러.
	SENDING_FAIL,        // 리컨넥션 시도 중 서버에서 데이터 보내는 것 실패
	NOTIFYCONNECTING_FAIL, // 접속 종료를 알림.
    NOTIFYMESSAGE_FAIL,    // 변동 메시지 출력.
    PACKETMATCHERROR,       // 패킷 일치 하지 않음.
    
    TIMEOUT = 6,            // 타임 아웃.




    /// <summary>
    /// Each negative is written out because implicit counting goes upward: a member appended after
    /// -5 without a value would get -4 and share it with RESULTWRITE_EXCEPTION.
    /// </summary>
    CONNECT_EXCEPTION = -1,
    FIRSTBEGINREAD_EXCEPTION = -2,
    RESULTREAD_EXCEPTION = -3,
    RESULTWRITE_EXCEPTION = -4,
    RESULTCONNECT_CALLBACKSCOPE_EXCEPTION = -5
}

public enum ReconnectState
{
	HIDE_PROGRESS,
	ACTIVE_PROGRESS,
	RECONNECT
}

public enum RightBtnState
{
	Limit,
	Fusion,
	Powerup,
	Awake,
	SuperAwake,
    SuperPowerup,
	SpecialPowerup,
	SpecialPowerupMax,
}

/// <summary>
/// NONE is 2, not 0, so default(SKILL_KIND) is PRIMARY1 and an unset field does not read as NONE.
/// </summary>
public enum SKILL_KIND
{
	PRIMARY1,
	PRIMARY2,
	NONE,
}

public enum SKILL_TYPE
{
	NONE_TYPE,
	ATTACK_SKILL_TYPE,
	INSTANTLY_HEAL_TYPE, //즉발회복
	TICK_HEAL_TYPE,  //틱회복
	/// <summary>No skill (the older name of NONE_TYPE).</summary>
	NONE_SKILL_TYPE = NONE_TYPE,
}


public enum SOUND_TYPE
{
	NONE_TYPE,
	EFFECT_TYPE,
	HERO_HIT_TYPE,
	MONSTER_HIT_TYPE,
	COIN_DROP_TYPE,
}

public enum SYNASTRY_HERO
{
	NONE_TYPE,
	NORMAL_TYPE,
	DEVILRAID_TYPE,
}

public enum SYNASTRY_KIND
{
	NONE_TYPE,
	NORMAL_CREATION_TYPE,
	NORMAL_DESTRUCTION_TYPE,
	NORMAL_PEACE_TYPE,
	DEVILRAID_JUSTICE_TYPE,
	DEVILRAID_DAVIL_TYPE,
	DEVILRAID_FEITH_TYPE,
	/// <summary>
	/// These aliases evaluate to 3 and 6, so the normal kinds fill 1 to 3 and the devil raid kinds
	/// fill 4 to 6 with no gap between them.
	/// </summary>
	NORMAL_MAX = NORMAL_PEACE_TYPE,
	DEVILRAID_MAX = DEVILRAID_FEITH_TYPE,
	/// <summary>The older names of the ranges' ends (SynastryData): normal kinds 1 to 3, devil raid kinds 4 to 6.</summary>
	NOMRAL_SHIELD_TYPE = NORMAL_CREATION_TYPE,
	NOMRAL_MAGIC_TYPE = NORMAL_PEACE_TYPE,
	DEVILRAID_DEMAGE_TYPE = DEVILRAID_JUSTICE_TYPE,
	DEVILRAID_DEFENSE_TYPE = DEVILRAID_FEITH_TYPE,
}

public enum ScenarioState
{
	NONE,
	ARMES,
	CONTINENT,
	SEAL,
	FORGOTTEN_ISLAND
}

public enum SortKind
{
	NONE,
	GRADE,
	WEAPON,
	ARMOR,
	ACCESSORY,
	ATKPW,
	DEFPW,
	MAXHP,
	EQUIP,
	UN_EQUIP,
	AMETHYST,
	EMERALD,
	TOPAZ
}

internal enum SoulSeekerServerType
{
	None,
	Korea,
	Global,
	Asia,
	China,
	WorldIntegration,
	WorldIntegration_Armes,
	/// <summary>
	/// MAX equals WorldIntegration, which is 5, so WorldIntegration_Armes at 6 lies above it and is
	/// left out of any range bounded by MAX.
	/// </summary>
	MAX = WorldIntegration,
}

public enum SpecialDungeonRegType
{
	None,
	resFD,
	resED,
	resPD,
	resID,
	stunReg,
	confusionReg,
	fearReg,
	silenceReg,
	lapidifyReg,
	atkDownReg,
	defDownReg,
	atkSpeedDownReg,
	moveSpeedDownReg,
	curseReg,
	frostReg,
	/// <summary>
	/// Max is frostReg, which is 15; the resistance kinds fill 1 to 15 after None = 0.
	/// </summary>
	Max = frostReg,
}

public enum TARGET_TYPE
{
	ONE_TARGET_TYPE,
	MULTI_TARGET_TYPE,
	MISSILE_TARGET_TYPE,
	CHASE_MISSILE_TARGET_TYPE,
	ONE_OVERLAP_TARGET_TYPE,
}

public enum TEST_MONSTERTYPE
{
	NONE,
	NORMAL,
	MIDDLE_BOSS,
	BOSS,
}


public enum TRAP_STATE
{
	TRAP_STARTWAIT,
	TRAP_WAIT,
	TRAP_ACTION,
	TRAP_COOLTIME,
}

public enum TRAP_TYPE
{
	TRAP_FIRE_TYPE,
	TRAP_POISON_TYPE,
	TRAP_ICE_TYPE,
	TRAP_THUNDER_TYPE,
	TRAP_CURSE_TYPE,
}

public enum TeamBuffCheckPopupState
{
	AutoEquip,
	Delete,
	Register,
	GetReward
}

public enum TeamBuffHeroState
{
	/// <summary>
	/// NoOne is set to -1 so that UnKnown, counted on from it, is 0 and default(TeamBuffHeroState)
	/// reads as UnKnown.
	/// </summary>
	NoOne = -1,
	UnKnown,
}
public enum TeamBuffState
{
	Equiped,
	PossibleAutoEquip,
	ImpossibleAutoEquip,
	Register,
	PossibleRegister,
	ImpossibleRegister,
	PossibleGetReward,
	ImpossibleGetReward,
	/// <summary>The older name of Equiped: a buff in effect, sorted first in the register list.</summary>
	Complete = Equiped,
}

/// <summary>
/// Max is Material, which is 3, so the real menus are 1 to 3 after None.
/// </summary>
public enum TeamGridMenu
{
	None,
	Hero,
	Pet,
	Material,
	Max = Material
}

public enum TeamManagementState
{
	NONE,
	Management,
	Equip,
	Make,
	Material,
	TeamBuff,
}

public enum TopUIType
{
	Title,
	StageLabel,
	MessageSprite,
	ConfigBtn,
	ChatBtn,
	BackBtn,
	Gold,
	Cash,
	Key,
	Ruby,
	Clover,
	Shard1,
	Shard2,
	Shard3,
	ArenaKey,
	ArenaPoint,
	RealTimeArenaKey,
	RealTimeArenaPoint,
	Join,
	BossRaidKey,
    TowerKey,
    SpecialDungeonKey,
    GrowthTicket
}

/// <summary>
/// Max is Andria, which is 5, so the bosses run 1 to 5 after None = 0.
/// </summary>
public enum TowerBossMonster
{
	None = 0,
	Tyrannus,
	Despero,
	Chaos,
	Exitium,
	Andria,
	Max = Andria,
}

public enum TowerCategory
{
	TOWER_NONE,
	Devil_Tower = 1,
	/// <summary>
	/// Normal categories are 100 plus a position from 1 to 5 and awakened ones 1000 plus the same
	/// position, so Normal_Chaos is 103 and Awaken_Chaos 1003. TowerNormalMax is therefore 105 and
	/// TowerAllMax 1005.
	/// </summary>
	Normal_Tyrant = 101,
	Normal_Despair,
	Normal_Chaos,
	Normal_Demolish,
	Normal_Andria,
	Awaken_Tyrant = 1001,
	Awaken_Despair,
	Awaken_Chaos,
	Awaken_Demolish,
	Awaken_Andria,

	TowerNormalMax = Normal_Andria,
	TowerAllMax = Awaken_Andria,
	/// <summary>
	/// The tower screen's own numbering (TowerUI): TOWER1-4 are the normal towers, TOWER5-8 their
	/// awakened forms (a value above 4 is awakened; the value indexes the boss timers and names the
	/// sprites). TOWER1 shares its value with Devil_Tower.
	/// </summary>
	TOWER1 = 1,
	TOWER2,
	TOWER3,
	TOWER4,
	TOWER5,
	TOWER6,
	TOWER7,
	TOWER8,
	/// <summary>The renewed screen's normal tower, sent as the type of its ready request (a type above 1 is a fortress category).</summary>
	TOWER_NORMAL = Devil_Tower,
	/// <summary>The first fortress category.</summary>
	Category_1 = Normal_Tyrant,
}

/// <summary>
/// No values are written; the screens count from MainLobby = 0, so default(UIState) is MainLobby.
/// The appended None is 78, not 0.
/// </summary>
public enum UIState
{
	MainLobby,
	TeamManagement,
	Adventure,
	AdventureDirect,
	CharRecruit,
	Shop,
	Equip,
	WorldMap,
	PowerUP,
	Fusion,
	FriendManagement,
	FriendLobby,
	FriendTeamInfo,
	Dictionary,
	Battle_Adventure,
	Battle_Pvp,
	Pvp,
	PostBox,
	PvpSetting,
	DefenseWorld,
	DefenseLobby,
	DICE,
	SuperPowerUP,
	GuildLobby,
	GuildTower,
	GuildTowerBattle,
	RunePowerUP,
	RuneFusion,
	RuneChange,
	RuneOptionChange,
	RuneUpgrade,
	GuildWarLobby,
	VortexDungeonLobby,
	DimensionStageReady,
	Awaken,
	EquipEX,
	CostumeStore,
	AwakeningEquipShop,
	BossRaidMenu,
	BossRaidReady,
	BossRaidTeamSetting,
	BossRaidParty,
	BossRaidStore,
	ArenaMenu,
	ArenaDefenseSetting,
	ArenaReady,
	HeroMix,
	HeroMixMaterial,
	PetPowerUp,
	PetFusion,
	PetLimitUp,
	TestRaidLobby,
	TestRaidRoom,
	LimitMenu,
	HeroPopularity,
	MissionDaily,
	MissionAchieve,
	GuildTreasureHunter,
	GuildShop,
	ArenaTournament,
	ArenaTournamentDefSetting,
	ArenaTournamentAtkSetting,
	Tower, // 길드타워는 GuildTower
	TowerFortress,
    SpecialDungeon,
    AwakenSpecialDungeonAdventure,
    SuperAwakenSpecialDungeonAdventure,
    SkewedSpecialDungeonReady,
    SuperAwaken,
    JewelEnchant,
    EquipItemDecomposition,
    GrowthRoom,
    GrowthRoomHeroInfo,
	RealTimeArena,
	RealTimeArenaStore,
	RealTimeArenaHeroSelect,
	SpecialPowerUp,
	/// <summary>Screens some callers still name; appended so the values above keep their numbers.</summary>
	Battle,
	None,
	BossRaidWeedFarm,
	GuildRaidReady,
	GuildRaidLobby,
	Dungeon_Battle,
	HellDungeonTeamSetting,
	ExStageReady,
	SpecialAdventure,
}

public enum VariationProcessState
{
	NO_PROBLEM,
	NEED_NICKNAME,
	NOT_CHARACTER,
	BLOCKING_ACCOUNT,
	CRIMING_ACCOUNT,
	MOVING_DATA,
	/// <summary>
	/// DIED_ACCOUNT is fixed at 100, apart from the other states, which count from 0 to 5.
	/// </summary>
	DIED_ACCOUNT = 100,
}

public enum WHO_AM_I
{
	IM_NONE,
	IM_PEOPLE,
	IM_PET,
};

public enum WorldMapState
{
	NONE,
	SCENARIO,
	DIMENSION
}

/// <summary>
/// MAX is counted on to 3, one past HELL, so it works as the number of levels and is not itself a
/// level.
/// </summary>
public enum eArmesLevel
{
	NORMAL = 0,	//일반
	HARD,		//하드
	HELL,		//헬
	MAX
}

/// <summary>
/// Areas are numbered from 1 and the MAX aliases equal the last area, so a valid area lies between
/// 1 and CONTINENT_MAX inclusive.
/// </summary>
public enum eContinentArea
{
	AREA1 = 1,
	AREA2 = 2,
	AREA3 = 3,
	AREA4 = 4,
	CONTINENT_MAX = AREA4,
	CONTINENT_DIMENSION_MAX = AREA4
}

public enum eContinentLevel
{
	HARD = 0,
	HELL = 1,
	MAX = 2
}

/// <summary>
/// Stages are numbered from 0, and CONTINENT_MAX = 10 is a count one past STAGE10 = 9, so a valid
/// stage index is below it. The middle boss is index 4 and the main boss index 9.
/// </summary>
public enum eContinentStage
{
	STAGE1 = 0,
	STAGE2 = 1,
	STAGE3 = 2,
	STAGE4 = 3,
	STAGE5 = 4,
	STAGE6 = 5,
	STAGE7 = 6,
	STAGE8 = 7,
	STAGE9 = 8,
	STAGE10 = 9,
	CONTINENT_MAX = 10,
	CONTINENT_MIDDLE_BOSS = STAGE5,
	CONTINENT_MAIN_BOSS = STAGE10,
	CONTINENT_DIMENSION_MAX = 10
}

public enum eForgottenIslandArea
{
	AREA1 = 1,
	AREA2 = 2,
	AREA3 = 3,
	AREA4 = 4,
	FORGOTTEN_ISLAND_MAX = AREA4,
	FORGOTTEN_ISLAND_DIMENSION_MAX = AREA4
}

public enum eForgottenIslandLevel
{
	HARD = 0,
	HELL = 1,
	MAX = 2
}

/// <summary>
/// Like the continent stages but twelve long: indexes 0 to 11 below FORGOTTEN_ISLAND_MAX = 12, with
/// the middle boss at 5 and the main boss at 11.
/// </summary>
public enum eForgottenIslandStage
{
	STAGE1 = 0,
	STAGE2 = 1,
	STAGE3 = 2,
	STAGE4 = 3,
	STAGE5 = 4,
	STAGE6 = 5,
	STAGE7 = 6,
	STAGE8 = 7,
	STAGE9 = 8,
	STAGE10 = 9,
	STAGE11 = 10,
	STAGE12 = 11,
	FORGOTTEN_ISLAND_MAX = 12,
	FORGOTTEN_ISLAND_MIDDLE_BOSS = STAGE6,
	FORGOTTEN_ISLAND_MAIN_BOSS = STAGE12,
	FORGOTTEN_ISLAND_DIMENSION_MAX = 12
}

public enum eGuideQuestGrade
{
	BEGINER = 1, //초급
	INTERMEDIATER, //중급
	HIGHER, //상급
	MASTER, //고급
}

public enum eIntroType
{
	TITLE_MOVIE,
	LOBBY_MOVIE,
}

public enum eMissionAchieveTab
{
	None,
	Battle,
	Hero,
	Equip,
	Social,
	Max = Social
}

public enum eMissionDailyTab
{
	None,
	Daily,
	Weekly,
	Monthly,
	Max = Monthly
}

public enum eMissionObjState
{
	DoneButNotTake,
	Ing,
	NotIng,
	DoneAndTaked
}

/// <summary>
/// None was added after the tabs, so it is 5; default(ePostBoxState) is CLOVER, not None.
/// </summary>
public enum ePostBoxState
{
	CLOVER,
	KEY,
	GOLD,
	DIA,
	PICK,
	/// <summary>No post box tab chosen yet.</summary>
	None,
}

public enum eSealArea
{
	AREA1 = 1,
	AREA2 = 2,
	AREA3 = 3,
	AREA4 = 4,
	SEAL_MAX = AREA4,
	SEAL_DIMENSION_MAX = AREA4
}

public enum eSealLevel
{
	HARD = 0,
	HELL = 1,
	MAX = 2
}

/// <summary>
/// Twelve 0-based stages below SEAL_MAX = 12, with the middle boss at 5 and the main boss at 11;
/// the seal areas use inclusive 1-based bounds instead.
/// </summary>
public enum eSealStage
{
	STAGE1 = 0,
	STAGE2 = 1,
	STAGE3 = 2,
	STAGE4 = 3,
	STAGE5 = 4,
	STAGE6 = 5,
	STAGE7 = 6,
	STAGE8 = 7,
	STAGE9 = 8,
	STAGE10 = 9,
	STAGE11 = 10,
	STAGE12 = 11,
	SEAL_MAX = 12,
	SEAL_MIDDLE_BOSS = STAGE6,
	SEAL_MAIN_BOSS = STAGE12,
	SEAL_DIMENSION_MAX = 12
}

public enum eSynastryMonsterType
{
	None,
	NormalMonster,
	UniqueMonster,
	BossMonster,
	Max = BossMonster,
}

/// <summary>
/// ARMES_MAX and DIMENSION_MAX both equal AREA6, so six areas numbered 1 to 6 inclusive.
/// </summary>
public enum eWorldArea
{
	AREA1 = 1,
	AREA2 = 2,
	AREA3 = 3,
	AREA4 = 4,
	AREA5 = 5,
	AREA6 = 6,
	ARMES_MAX = AREA6,
	DIMENSION_MAX = AREA6
}

/// <summary>
/// Stage indexes run 0 to 11 below the count ARMES_MAX = 12, with MIDDLE_BOSS at 5 and MAIN_BOSS at
/// 11.
/// </summary>
public enum eWorldStage
{
	STAGE1 = 0,
	STAGE2 = 1,
	STAGE3 = 2,
	STAGE4 = 3,
	STAGE5 = 4,
	STAGE6 = 5,
	STAGE7 = 6,
	STAGE8 = 7,
	STAGE9 = 8,
	STAGE10 = 9,
	STAGE11 = 10,
	STAGE12 = 11,
	MIDDLE_BOSS = STAGE6,
	MAIN_BOSS = STAGE12,
	ARMES_MAX = 12,
	DIMENSION_MAX = 12
}
/// <summary>
/// The string is passed by ref, so a handler can replace the string the caller's variable holds.
/// </summary>
public delegate void delegateReceiveMessage(ref string obj);
public delegate void delegatePopupMessage();
/// <summary>
/// A struct, so assigning or passing it copies all three fields and changes to a copy do not reach
/// the original.
/// </summary>
public struct sItemReward
{
	public ServerCommon.RewardType ItemRewardType;
	public int ItemRewardValue;
	public int ItemRewardCount;
}

public delegate void Return_HeroTeamBuffDescDelegate(ServerCommon.HeroTeamBuff.HeroTeamBuffDesc _teambuff);
public delegate void TeamBuffHeroAutoSettingDlg(List<int> _heroList);



namespace DustinHorne.Json.Examples
{
	public enum JNObjectType 
	{
		BaseClass,
		SubClass,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// The sign carries the meaning: -1 reverse, 1 forward, and 0 toggles.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Values are written out from 0 to 13, so reordering the members keeps their numbers.
	/// </summary>
	public enum Trigger
	{
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}

	/// <summary>
	/// The constraint lets onResult accept only types that implement Result, so getStatus is always
	/// available on its argument.
	/// </summary>
	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
		float getAverageSessionLength();
		float getChurnProbability();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
		float getSpendProbability();
		float getHighSpenderProbability();
		float getTotalSpendNext28Days();
	}

	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);

	internal interface IClientImpl
	{
		Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		TokenClient CreateTokenClient(string playerId, bool reset);
		void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);
	}

	internal interface TokenClient
	{
		string GetAccessToken();
		string GetEmail();
		/// <summary>
		/// An overload of GetEmail that hands the status code and string to a callback instead of
		/// returning the string.
		/// </summary>
		void GetEmail(System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
		void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);
		void SetRationale(string rationale);
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly,
	}
}
