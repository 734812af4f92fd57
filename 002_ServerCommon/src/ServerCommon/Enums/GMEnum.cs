namespace ServerCommon.Enums
{
	public enum BoostItemIndex
	{
		/// <summary>
		/// Fixed item index that must match the item table entry.
		/// </summary>
		AUTOSKILL = 1000004,
	}

	public enum BoostSaleType
	{
		/// <summary>
		/// Values 1 to 3 are ordinal codes, not discount percentages.
		/// </summary>
		AUTOSKILL_DISCOUNT_30 = 1,
		AUTOSKILL_DISCOUNT_50 = 2,
		AUTOSKILL_DISCOUNT_100 = 3,
	}

	public enum BossMoveStyle
	{
		/// <summary>
		/// GROUND is the default 0 move style.
		/// </summary>
		GROUND = 0,
		UNDERGROUND = 1,
		UNDERGROUND_CHARGE = 2,
	}

	public enum BossRaidApplyType
	{
		/// <summary>
		/// None = 0 means unset across the boss raid enums below.
		/// </summary>
		None = 0,
		ALL = 1,
		LEADER = 2,
		SUPPORT = 3,
	}

	public enum BossRaidCalcType
	{
		/// <summary>
		/// Inc and Dec set the direction of a value change.
		/// </summary>
		None = 0,
		Inc = 1,
		Dec = 2,
	}

	public enum BossRaidDifficult
	{
		/// <summary>
		/// Difficulty values rise with difficulty from 1 to 3.
		/// </summary>
		None = 0,
		Easy = 1,
		Normal = 2,
		Hard = 3,
	}

	public enum BossRaidOptCategory
	{
		/// <summary>
		/// 0 is the unset category.
		/// </summary>
		None = 0,
		Cua = 1,
		Mod = 2,
	}

	public enum BossRaidOptType
	{
		/// <summary>
		/// LIMITED = 2 restricts an option; ALL = 1 applies it everywhere.
		/// </summary>
		None = 0,
		ALL = 1,
		LIMITED = 2,
	}

	public enum BossRaidRoleType
	{
		None = 0,
		/// <summary>
		/// Max = 4 is one past the roles and sizes arrays indexed by role.
		/// </summary>
		Tanker = 1,
		Healer = 2,
		Dealer = 3,
		Max = 4,
		/// <summary>The account's own level gauge, not a hero role; past Max so no role array grows.</summary>
		BOSS_RAID_ROLE_ACCOUNT = 5,
	}

	/// <summary>
	/// The kind of a boss-raid consumable (BossRaidBaseTable.ConsumeItemStatusInfo.Type).
	/// </summary>
	public enum BossRaidConsumeItemType
	{
		OP_HEP,
	}

	public enum BossRaidRoomType
	{
		/// <summary>
		/// 0 is the unset room type.
		/// </summary>
		None = 0,
		FreeRoleType = 1,
		RecommandRoleType = 2,
	}

	public enum BossRaidSkillType
	{
		/// <summary>
		/// 0 is the unset skill type.
		/// </summary>
		None = 0,
		Active = 1,
		Passive = 2,
	}

	public enum BossRaidTargetType
	{
		/// <summary>
		/// FullAlly = 4 is kept distinct from Ally = 3.
		/// </summary>
		None = 0,
		MySelf = 1,
		Attacked = 2,
		Ally = 3,
		FullAlly = 4,
	}

	public enum BuyTimeType
	{
		/// <summary>
		/// 0 means no buy-time limit.
		/// </summary>
		None = 0,
		FreeCoolTime = 1,
		BuyLimitCoolTime = 2,
	}

	public enum BuyType
	{
		/// <summary>
		/// Picked is the default 0 buy type.
		/// </summary>
		Picked = 0,
		Direct = 1,
		MessageBox = 2,
	}

	public enum ChnnelType
	{
		/// <summary>
		/// Only one channel value exists.
		/// </summary>
		C2S = 0,
	}

	public enum CombatEffectType
	{
		/// <summary>
		/// Effect IDs are sparse, with gaps and jumps to 10005, 20000, 30000 and 100000, so they
		/// are not usable as array indexes or loop bounds.
		/// </summary>
		NONE_TYPE = 0,
		ATK_SPEED_UP_TYPE = 1,
		MOV_SPEED_UP_TYPE = 2,
		ATK_POWER_UP_TYPE = 3,
		DEF_POWER_UP_TYPE = 4,
		CRI_CHANCE_UP_TYPE = 5,
		INVINSIBLE_TYPE = 6,
		ADDICTION_DAMAGE_TYPE = 7,
		BURN_DAMAGE_TYPE = 8,
		SHOCK_DAMAGE_TYPE = 9,
		FREEZE_DAMAGE_TYPE = 10,
		CONFUSION_TYPE = 11,
		MOV_SPEED_DOWN_TYPE = 12,
		ATK_SPEED_DOWN_TYPE = 13,
		ATK_POWER_DOWN_TYPE = 14,
		DEF_POWER_DOWN_TYPE = 15,
		STUN_TYPE = 16,
		HORROR_TYPE = 17,
		/// <summary>
		/// 18, 19, 21 and 23 are unused.
		/// </summary>
		STONE_DAMAGE_TYPE = 20,
		SILENCE_TYPE = 22,
		MAGIC_SHIELD_TYPE = 24,
		LIFE_STEAL_TYPE = 25,
		SHADOW_TYPE = 26,
		REFLECTION_TYPE = 27,
		SKILL_INIT_TYPE = 28,
		ANGER_TYPE = 29,
		CURSE_ADD_DAMAGE_TYPE = 30,
		FROST_TYPE = 31,
		ELECTRIC_ARMOR_TYPE = 32,
		/// <summary>
		/// The IDs from 10000 upward form separate bands, apart from the base effects 1 to 32.
		/// </summary>
		CCRESALL_UP_TYPE = 10005,
		AVOID_PROB_UP_TYPE = 10016,
		CRI_HARM_UP_TYPE = 10024,
		CCRES_UP_TYPE = 20000,
		RESALL_UP_TYPE = 20001,
		BERSERK_TYPE = 30000,
		/// <summary>
		/// Largest effect ID; its storage type must hold 100000.
		/// </summary>
		TARGET_AGGRO_TYPE = 100000,
	}

	public enum CompanyType
	{
		/// <summary>
		/// Only one company value exists.
		/// </summary>
		C2S = 0,
	}

	public enum DungeonMode
	{
		/// <summary>
		/// Explicit contiguous 0 to 8; numbering differs from GameMode, so these values must not be
		/// cast between the two enums.
		/// </summary>
		Scenario = 0,
		HeroDungeon = 1,
		ExHeroDungeon = 2,
		VortexDungeon = 3,
		TwistDungeon = 4,
		AwakeningDungeon = 5,
		SuperAwakeningDungeon = 6,
		GuildRaid = 7,
		TowerRush = 8,
	}

	public enum EPType
	{
		/// <summary>
		/// InGame is the default 0.
		/// </summary>
		InGame = 0,
		Mercurial = 1,
	}

	/// <summary>
	/// 사용된 게임만 작성할 예정
	/// 다른 게임이 사용할때 Consts에 속한 GameBrandName 같은 Enumeration을 사용한다.
	/// </summary>
	public enum GameBrandName
	{
		/// <summary>
		/// Only one brand value exists.
		/// </summary>
		SOULSEEKER = 0,
	}

	/// <summary>
	/// 열거 - 게임모드
	/// </summary>
	public enum GameMode
	{
		/// <summary>
		/// Implicit 1 to 5 up to HeroDungeon; 6 is skipped, so TwistDungeon is set explicitly to 7
		/// and the rest follow as 8, 9 and 10.
		/// </summary>
		All = 0,
		Scenario,
		EventDungeon,		// EventDungeon (2014.3.14)
		TowerRush,
		GuildRaid,
		HeroDungeon,
		/// <summary>
		/// Setting 7 here moves everything after it; changing it renumbers VortexDungeon,
		/// WorldArena, GuildWar and BossRaid.
		/// </summary>
		TwistDungeon = 7,	// TwistDungeon (2014.11.14)
		VortexDungeon,		// Vortex_Dungeon (2014.10.15)
		WorldArena,			// WorldArena (2015.06.12)
		GuildWar,			// GuildWar (2015.07.17)
		BossRaid,			// BossRaid (2016.02.20)
	}

	public enum GrowthRoomSlotState
	{
        /// <summary>
        /// Only None lacks an expiry timestamp; Growth and Done both carry one.
        /// </summary>
        None = 0, /// state:NotUsed - ExpireTimeStamp를 가지지 않는다.

        ///state: Inprogress, feature: progresstime_count, - ExpireTimeStamp 있으며 현재 성장시간이 있는 상태
        Growth =  1,

        ///state:Finish, feature: progresstime_count <= 0 - ExpireTimeStamp 존재 하며 현재 성장시간과 관계 없이 연출되는 상태
        Done = 2,
	}

	/// <summary>
	/// 길라잡이 퀘스트 트랜스폼 타입
	/// </summary>
	public enum GuideTransformType
	{
		/// <summary>
		/// ORIGINAL is the default 0 transform.
		/// </summary>
		ORIGINAL = 0,
		SCALING = 1,
		ROTATION = 2,
	}

	public enum JewelApplyType
	{
		/// <summary>
		/// NONE = 0 means no equipment slot applies.
		/// </summary>
		NONE = 0,
		WEAPON = 1,
		ARMOR = 2,
		ACCESSORY = 3,
	}

	public enum LimitGuestUser
	{
		/// <summary>
		/// Plans restrict different menus rather than forming levels, so a higher value is not a
		/// stricter limit.
		/// </summary>
		None	= 0,		//제한없음		(한국, 중국)
		PlanA	= 1,		//인박스메뉴(A) 제한 (동남아)
		PlanB	= 2,		//S상점(진화, 더블상점 포함)(B) 제한 (미주, 아프리카)
	}


	/// <summary>
	/// long은 대개 session 기능에 해당 하는 것입니다. (기타)
	/// </summary>
	public enum LongPropKey
	{
		/// <summary>
		/// Keys are spaced in blocks of 10000, apparently so each block can hold sub-keys; new keys
		/// must not fall inside an existing block.
		/// </summary>
		None = 0,
		SmartPicHeroByGem = 1,

		RuneCabinetSlotCnt = 10000, //// 결정체 저장소
		ComsumableItem = 20000, //// 소비아이템
		CurSweepTicket = 30000, // 소탕권 

		PetCabinetSlotCnt = 40000,
		SmartPickPetByGem = 50000,

		GulidCoin = 60000,

		JewelCabinetSlotCnt = 70000,
		HeroTeamBuffListCnt = 80000,
	}

	/// <summary>
	/// Categories step by 10 so values can be inserted between them; the real-time arena entries
	/// use 641 and 642 instead.
	/// </summary>
	public enum MessageBoxCategory
	{
		 Custom = 0              //DataTables.MessageBoxCustomTemplates
		,Admin = 10		// 관리자 지급
		,DailyCheckIn = 20
		,Connect = 30
		,Friend = 40
		,Mission = 50
		,BuyShop = 60
		,Honor = 70
		,HeroMaxLv = 80
		,TowerClearReward = 90
		,JoinHiveReward = 100
		,InviteSocialFriendReward = 110
		,ReviewReward = 120		//리뷰보상	
		,ArenaJoinReward = 130	//아레나 참가 보상	
		,PurchasePackage = 140	//패키지 구매 
		,EventMission = 150	//이벤트 미션 	
		,DefenseJoinReward = 160	//공성전 참가보상	
		,Defense = 170	//공성전 
		,Attendance = 180	//출석보상(이제 강림의 선물상자 상점과 같이 쓰이지 않음)	
		,GuildcheckIn = 190	//길드 출석 체크
		,ExchangeEventShop = 200	//교환소 이벤트상점
		,ComeBackUser = 210	//컴백 유저
		,TowerReward = 220	//타워일반보상
		,LuckBox = 230
		,PremiumPackCheckIn = 240
		,NorritecWebShop = 250	//레비웹 결제	
		,BuyRubyShop = 260	//과금 6종
		,GuildRaidReward = 270
		,GooglePromoCode = 280	
		,GuildWarEndReward = 290 // 사용처 길드전 
		,GuildWarSeasonReward = 300 // 사용처 길드전 
		,NewUserReward = 310	//신규 리워드		
		,SubscribersEvent = 320
		,PersonalVendor = 330	//개인 상점
		,Exploration = 340	// 모험 탐색 보상 탈취 방지
		,LuckyDice = 350	// 행운의 주사위
		,PremiumProvisionDia = 360	// 프리미엄 보급
		,FortuneCookie = 370	// 1주일간 1일 1회 복주머니 이벤트 보상
		,GuildAdmiration_Give   = 380 //길드애정 주기
		,GuildAdmiration_Receive = 390 //길드애정 받기
		,GiftBox = 400 //강림의 선물상자 상품
		,GuideQuest = 410 //길라잡이 퀘스트
		,GuideQuest_Grade = 420 //길라잡이 등급 보상
		,PurchaseAccumulationEvent = 430 //결제 이벤트 보상
		,BossRaid_Rwd = 440 // 월드보스 보상
		,WorldArena_JoinRwd = 450 //월드아레나 참가 보상
		,WorldArena_BuyShop = 460 //월드아레아 상점
		,SpecialCashProduct = 470 /// 스팩 캐쉬 상품
		,PetMaxLv = 480 // 펫 만렙 도달 조건 충족
		,GrowthCashPackage = 490 // 육성캐쉬 상품
		,DokiDokiCashPackage = 500
		,BuyNewHeroShopByMessage = 510 // 신영웅 출시 전 대기 메세지
		,BuyMileageBox = 520
		,DungeonReward = 530
		,MonthlyCashProduct = 540 // 30일 캐쉬 상품
		,MonthlyCashChkIn = 550 // 30일 캐쉬 출석 보상
		,GuildCoinShop = 560 // 길드코인상점
		,GuildTreasureHuter = 570
		,ArenaTournament_SeasonReward = 580
		,ArenaTournament_CheerReward = 590
		,HeroTeamBuff_AchievementReward = 600 // //영웅팀버프 완료보상
		,ScenarioFirstClrReward = 610 //시나리오최초클리어보상
		,GrowthRoom_CancelRefund = 620 //성장실 중도 취소 재화 반환
		,AwakeningHeroCashPackage = 630 // 각성 영웅 캐쉬 우편 보상 claim
		,RealTimeArena_BuyShop = 640 // 실시간 아레나 샵
		,RealTimeArena_WinReward = 641 // 실시간 아레나 보상
		,RealTimeArena_JoinReward = 642, // 실시간 아레나 참여 보상
	}


	public enum NPCID {
		/// <summary>
		/// 0 means no NPC.
		/// </summary>
		None = 0,
		Hermes = 1,
		SkyHighland = 2,
	}

	public enum PetAbilityApplyType
	{
		/// <summary>
		/// InGame is the default 0; the rest are 1 and 2 by order.
		/// </summary>
		InGame = 0,
		StaticReward,	// 정적인 보상
		RewardBuff,		// 일정 시간 버프
	}

	public enum PetAbilityCommitType
	{
		/// <summary>
		/// NONE = 0 means no commit target.
		/// </summary>
		NONE = 0,
		ArmyAll = 1,
		ArmyLeader = 2,
		ArmySupporter = 3,
		EnemyAll = 4,
	}

	public enum PetAbilityHeroType
	{
		/// <summary>
		/// Types 0 to 4 are implicit, while NONE is set apart at 100 so it sorts after every type.
		/// </summary>
		All = 0,
		AttackType, // 근접딜러
		DefenseType, // 방어,체술
		SupporterType, // 기원, 음악쟁이
		BalanceType, // 근접? 기원? / 원거리? 기원?
		NONE = 100,
	}

	public enum PlayerState
	{
		/// <summary>
		/// States are implicit 0 to 7 in order of progress through a session.
		/// </summary>
		JoinWait = 0,	//Join Success/ProcWaitForEnterRoom
		WaitForEnterRoom,//Not In Room/ProcWaitForEnterRoom

		WaitCamp,			//Start
		WaitLoading,
		DoneLoading,


		Extermination,

		EndingBossRaid,	//Result View

		/// <summary>
		/// Only used in boss raids, by its own note; other modes skip it.
		/// </summary>
		WaitForTryAgain, // BossRaid에서만 사용되는 상태. Result 아래의 'Retry'버튼 또는, CombatEnd 자체 대기, 'Camp' 버튼 모두를 포함

	}

	/// <summary>
	/// 열거 진행모드
	/// </summary>
	public enum ProgressMode
	{
		/// <summary>
		/// Starts at 1; 0 is unnamed.
		/// </summary>
		SCENARIO = 1,
		PVP = 2,
		TOWER = 3,
		DEFENSE = 4,
		GUILDRAID = 5,
	}

	/// <summary>
	/// 상시 이벤트 분류
	/// </summary>
	public enum RaiseFestivalGroupType
	{
		/// <summary>
		/// Groups run 1 to 6; each RaiseFestivalType value maps into one group.
		/// </summary>
		ScenarioGoldUp = 1,
		ScenarioExpUp = 2,
		GoblinAppearedUp = 3,
		ScenarioHeroGettingUp = 4,
		ScenarioEquipGettingUp = 5,
		TowerRushPieceGettingUp = 6,
	}		

	/// <summary>
	/// 상시 이벤트
	/// 해당 Enum 은 SubTable lc, Data적으로 완전히 일치되어야 한다.
	/// </summary>
	public enum RaiseFestivalType
	{
		/// <summary>
		/// Values pair up per group, so group = (value + 1) / 2; for example 6 gives group 3,
		/// GoblinAppearedUp.
		/// </summary>
		Scenario_GoldUp_50				= 1,
		Scenario_GoldUp_100				= 2,
		Scenario_ExpUp_50				= 3,
		Scenario_ExpUp_100				= 4,
		Scenario_GoblinAppeareUp_50		= 5,
		Scenario_GoblinAppeareUp_100	= 6,
		Scenario_HeroGettingUp_50		= 7,
		Scenario_HeroGettingUp_100		= 8,
		Scenario_EquipGettingUp_50		= 9,
		Scenario_EquipGettingUp_100		= 10,
		Scenario_TowerRushPieceGettingUp_50 = 11,
		Scenario_TowerRushPieceGettingUp_100 = 12,
	}


	public enum RealTimeArenaGrade
	{
		/// <summary>
		/// S is 1 and F is 6, so a lower number is a better grade; NONE = 0 is unranked.
		/// </summary>
		NONE = 0,
		S = 1,
		A = 2,
		B = 3,
		C = 4,
		D = 5,
		F = 6,
	}

	/// <summary>
	/// 상태 값
	/// </summary>
	public enum RealTimeArenaPlayerState
	{
		/// <summary>
		/// 0 is None; states 1 to 6 follow match progress.
		/// </summary>
		None = 0,	
		JoinWait = 1,		//Join Success/ProcWaitForEnterRoom
		TeamMaking = 2,		//자기 영웅 고르고 상대 영웅 고르는 단계
		ReadyCombat = 3,		//로딩 전
		DoneLoading = 4,		//로딩 완료
		Combat = 5,			//전투 중
		EndCombat = 6,		//전투 끝
	}


	public enum RealTimeArenaRoomState
	{
		/// <summary>
		/// Implicit order: Pause = 1 and the room states after it run 2 to 8.
		/// </summary>
		None = 0,
		Pause,

		WaitMatchingUser, //방에 들어왔다고 확인
		HeroPick, //두명 모두, 영웅 픽 페이지
		HeroBan, //두명 모두, 영웅 밴 페이지 (Backout불가능)
		WaitReady,
		CombatReady, //두명 다. 로딩화면대기

		CombatPlaying	,	//두명 모두, 로딩 되고 전투 중
		CombatEnd		,	//서로 보고서 받는 단계

		WaitDestroy		,

	}

	public enum RoomState
	{
		/// <summary>
		/// Implicit values 0 to 8 in raid room order.
		/// </summary>
		None = 0,
		WaitCombat,
		WaitStartCombat,
		WaitProgressCombat,
		InRaidCombat,
		EndRaidCombat,
		WaitChooseReward,
		InScoredBoard,
		WaitDestory
	}

	public enum RubyShopProtoID
	{
		 /// <summary>
		 /// Only Pick_TribeHero is explicit; the rest are 2, 3 and 4 by order.
		 /// </summary>
		 None = 0
		,Pick_TribeHero = 1
		,Pick_HealerHero
		,PickHero_High
		,Pick_Haecheulling
	}

	public enum RuneCategory
	{
		/// <summary>
		/// MAX = 4 is one past the last category.
		/// </summary>
		NONE = 0,
		ATK = 1,		// 딜러
		DEFENSE = 2,	// 탱커
		STAMINA = 3,		// 버퍼
		MAX = 4
	}	

	public enum RuneOptGroup
	{
		/// <summary>
		/// NONE = 0 means no option group.
		/// </summary>
		NONE = 0,
		MAIN = 1,
		BASE = 2,
		EXCLUSIVE = 3
	}

	/// <summary>
	/// 서버에서 사용되는 상품 타입
	/// Redmin 1935 : 데이터 테이블의 이동에 따라 이곳으로 옮김
	/// 특별히 게임 코드에서는 없어질 가능성이  높지만
	/// 우편 설정에서 표시에 대한 정보가 그나마 여기 들어가 있음
	/// UI Localization 수정이 쉬우려나 하는 심정으로 그대로 유지.
	/// </summary>
	public enum ShopProductType
	{
		/// <summary>
		/// Values are explicit 0 to 7; entries marked as unused still keep their numbers.
		/// </summary>
		Package = 0,    // 패키지(레벨업용) 상품
		BuyFreeHero = 1,    // 친구 영웅 소환 상품
		BuyLimitedHero = 2,    // 드림 영웅 소환 상품 ( 14.12.02 미사용 )
		BuyFreeEquipment = 3,    // 개봉 장비 상품
		AwakenEquipment = 4,    // 각성 장비 상품 ( 14.12.02 미사용 )
		Function = 5,    // 기능 상품 ( 14.12.02 미사용 )
		GoldShop = 6,    // 금화 충전 상품 ( 14.12.02 미사용 )
		GemsShop = 7     // 보석 충전 상품
	}

	public enum SmartLogic_Type
	{
		/// <summary>
		/// The only member, 0.
		/// </summary>
		PickPetByGem = 0	// 젬으로 펫 소환
	}

	public enum TeamBuffApplyType
	{
		/// <summary>
		/// Numbering differs from ProgressMode, which uses 2 for PVP and 4 for DEFENSE; do not cast
		/// between the two.
		/// </summary>
		ALL				= 0,		// 모든 콘텐츠
		PVP				= 1,		// 아레나
		DEFENSE			= 2,		// 요새 대결
		TOWER			= 3,		// 타워 러쉬
		GUILDRAID		= 4,		// 길드 레이드
		SCENARIO		= 5,		// 시나리오
		SOCCER			= ALL,		// older name of ALL
	}

	public enum TeamType
	{
		/// <summary>
		/// Adventure is the default 0 team.
		/// </summary>
		Adventure = 0,
		Arena = 1,
		TwistDungeon = 2,
		WorldArenaAttackTeam = 3,
		WorldArenaDefenseTeam = 4,
		BossRaidTeam = 5,
	}

	public enum TowerRushCateType
	{
		/// <summary>
		/// Normal is the default 0.
		/// </summary>
		Normal = 0,
		Awakend = 1,
	}

	public enum WorldArenaAttactType
	{
		 /// <summary>
		 /// None = 0 means no attack type.
		 /// </summary>
		 None		= 0
		,Challenge	= 1		//도전
		,Revenge	= 2		//복수
	}

	public enum WorldArenaCombatHistoryType
	{
		 /// <summary>
		 /// None = 0 means no history type.
		 /// </summary>
		 None		= 0
		,Attack		= 1		//공격
		,Defense	= 2		//방어
	}

	/// <summary>
	/// 세계 아레나 등급
	/// 직접 변경하지 맙시다 (순서에 의해 결정됨.)
	/// 누적입니다. WorldArenaGrade.cs 확실하게 이해하고 작업하셔야 합니다
	/// </summary>
	public enum WorldArenaGrade
	{
		/// <summary>
		/// Grade = league base + step; for example MASTER_3 = 101 + 3 = 104, and the league is
		/// grade / 100 * 100 + 1.
		/// </summary>
		NONE						= 0,
		CHALLENGER_UN_RANK			= 1,	// (도전자)언랭커
		CHALLENGER_1				= 2,	// (도전자)등급 1
		CHALLENGER_2				= 3,	// (도전자)등급 2
		CHALLENGER_3				= 4,	// (도전자)등급 3
		CHALLENGER_4				= 5,	// (도전자)등급 4
		CHALLENGER_5				= 6,	// (도전자)등급 5
		CHALLENGER_6				= 7,	// (도전자)등급 6
		CHALLENGER_7				= 8,	// (도전자)등급 7
		CHALLENGER_8				= 9,	// (도전자)등급 8
		CHALLENGER_9				= 10,	// (도전자)등급 9
		MASTER_UN_RANK				= 101,	// (명인)언랭커
		MASTER_1					= 102,	// (명인)등급 1
		MASTER_2					= 103,	// (명인)등급 2
		MASTER_3					= 104,	// (명인)등급 3
		MASTER_4					= 105,	// (명인)등급 4
		MASTER_5					= 106,	// (명인)등급 5
		MASTER_6					= 107,	// (명인)등급 6
		MASTER_7					= 108,	// (명인)등급 7
		MASTER_8					= 109,	// (명인)등급 8
		MASTER_9					= 110,	// (명인)등급 9
		LEGEND_UN_RANK				= 201,	// (전설)언랭커
		LEGEND_1					= 202,	// (전설)등급 1
		LEGEND_2					= 203,	// (전설)등급 2
		LEGEND_3					= 204,	// (전설)등급 3
		LEGEND_4					= 205,	// (전설)등급 4
		LEGEND_5					= 206,	// (전설)등급 5
		LEGEND_6					= 207,	// (전설)등급 6
		LEGEND_7					= 208,	// (전설)등급 7
		LEGEND_8					= 209,	// (전설)등급 8
		LEGEND_9					= 210,	// (전설)등급 9
		/// <summary>
		/// MAX is implicitly 211, one past LEGEND_9, not a count of grades.
		/// </summary>
		MAX							// ( All )
	}

	/// <summary>
	/// 세계 아레나 리그
	/// 직접 변경하지 맙시다 (순서에 의해 결정됨.)
	/// </summary>
	public enum WorldArenaLeague
	{
		/// <summary>
		/// League values equal each league's UN_RANK grade, 1, 101 and 201.
		/// </summary>
		NONE,
		CHALLENGER = 1,		// 도전자
		MASTER = 101,		// 명인
		LEGEND = 201,
	}

	public enum WorldArenaMatchState
	{
		/// <summary>
		/// Ready is the default 0, before the result is known.
		/// </summary>
		Ready = 0,
		Win = 1,
		Lose = 2,
		/// <summary>Older name of Ready: no result yet.</summary>
		None = Ready,
	}		
	
	public enum WorldArenaPlayingStep
	{
		/// <summary>
		/// Ready = 1, End = 2 by order.
		/// </summary>
		None = 0,
		Ready,
		End
	}

	public enum WorldArenaRevengeState
	{
		/// <summary>
		/// 0 is the default, so revenge is not possible until it is set.
		/// </summary>
		NotPossible_Revenge		= 0,	//복수불가능
		Possible_Revenge		= 1,	//복수가능
		Revenge_Win				= 2,	//복수성공
		Revenge_Lose			= 3,	//복수실패
	}

	public enum WorldArenaState
	{
		/// <summary>
		/// Implicit 0 to 3 in season-end order.
		/// </summary>
		InPlay = 0,					
		EndAsWaitReport,                
		EndAsInReport,                 	
		EndAsWaitNewSeason
	}
}
