namespace ServerCommon
{
	/// <summary>
	/// Codes travel between client and server as numbers, so an existing value must never be
	/// changed or reused; add new codes in a free range instead.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// Success is the only zero value, so a default ErrorCode reads as success.
		/// </summary>
		Success,                // 성공
		/// <summary>
		/// Value 1 is never assigned. The members after DBError take implicit values counting up
		/// from 2: SrvError 3, DiffVersion 4, and so on up to NotExistAccountTarget 13.
		/// </summary>
		DBError = 2,            // 데이터베이스 오류
		SrvError,               // 서버 오류
		DiffVersion,            // 버젼 다름.
		NotExistAccount,        // 로그인할 계정 없음.
		DataError,              // 형식 잘못된 데이터 받음
		NotDailyFirstConnect,   // 오늘 최초 로그인 아님.
		NeedRetry,              // 재시도 필요
		CongestService,         // 혼잡 서비스
		InvalidParameter,		// 잘못된 파라미터
		ServiceMaintain,		// 서버 점검
		ComingSoonFunc,
		/// <summary>
		/// Inserting a member anywhere in this implicit run shifts every later code up to 13, while
		/// the explicit 50 that follows stays fixed.
		/// </summary>
		NotExistAccountTarget,
		
		/// <summary>
		/// The 50 to 63 block covers missing currency or ticket balances; it is separate from the
		/// general errors below it.
		/// </summary>
		NotEnoughPlayPoint = 50,// BuyType.PlayPoint 충분하지 않음
		NotEnoughGold = 51,     // BuyType.Gold 충분하지 않음
		NotEnoughGem = 52,      // BuyType.Gem 충분하지 않음

		NotEnoughClover = 53,   // 스킬 사용을 위해 기원의 별(행운이) 충분하지 않음.
		FullClover = 54,		// 스킬 가득참.
		NotEnoughArenaMatchPoint = 55,  // 월드 아레나 매칭 포인트 부족.
		NotEnoughHonorPoint = 56,		// 계승자 포인트 부족.
		NotEnoughTowerTicket = 57,      // 타워 입장 티켓 부족
		NotEnoughTowerPiece = 58,		// 타워 조각 부족
		NotEnoughQuantities =  59,		// 구매 가능한 수량 부족
		NotEnoughDefenseTicket = 60,	// 수호 퀘스트 입장 티켓 부족
		NotEnoughDFEmblemPoint = 61,	// 수호전 휘장 포인트 부족
		NotEnoughEventToken = 62,		// 이벤트 코인 부족
		NotEnoughRuby = 63,				// 루비 재화 부족

		/// <summary>
		/// Codes from 101 upward are explicit, so gaps here are unused values rather than a
		/// numbering shift.
		/// </summary>
		NotAllowedName = 101,   // 허용되지 않은 이름
		AlreadyUsedName = 102,  // 이미 사용되고 있는 이름

		NotAllowedFirstHero = 103,  // 허용되지 않은 첫번째 영웅. 사용할 수 없음.
		NotMatchDungeonInfo = 104,	// 입장할 던젼의 인포가 일치 하지 않음.
		EmptyTeam = 105,			// 비어 있는 팀
		NotMatchDungeonTeamInfo = 106,// 입장할 던젼의 팀 인포가 불일치
		NotExistHero = 107,			// 없는 영웅

		MaxEnchantStep = 108,       // 영웅 강화 최대 단계
		ConsumeHeroEquippedItem = 109, // 영웅 장착된 재료 재화로 사용못함.
		HeroEquippedItem = 110,     // 영웅 장착 재화 기능 사용못함.
		NotExistItem = 111,			// 없는 아이템
		FullItemInventory = 112,	// 아이템 인벤 가득
		FullHeroInventory = 113,	// 영웅 인벤 가득
		NotEquipItem = 114,			// 장착되지 않은 아이템

		NoTeamSetupOneHero = 115,	// 1명 이상의 영웅이 설정 되어 있어야함.
		NoTeamSetupSameTypeHero = 116,// 같은 종류의 영웅이 중복 설정 되어 있음.
		NATeamID = 117,				// 지원하지 않는 팀 번호
		NATeamSlotInTeam = 118,		// 해당 팀에 지원하지 않는 슬롯 번호
		SameHero = 119,				// 중복된 같은 영웅
		ChooseHero = 120,			// 매치메이킹에서 선택한 영웅
		NoConditionCompositionHero = 121,//합성 조건이 충족되지 않는 영웅.
		NoMessageBox = 122,			// 쪽지 보관함 이상
		NoExistProduct = 123,		// 구매하려고 하는 상품이 없는 상태
		ExpiredProduct = 124,		// 구매하려고 하는 상품의 구매 기간 초과
		NoUseTime = 125,			// 업무시간 제한이에요.
		NoWithTeamJoinedHero = 126, // 종족의 합 슬롯에 참여해 계신 영웅이에요.
		NoEmptyLeader = 127,        // 빈 리더는 설정할 수 없어요.
		FullGameFriend = 128,       // 동료 목록 가득 참
		NoGameFriendInvitation = 129,//초대 없음
		NoSelf = 130,               // 자기 자신이에요.
		MaxTeam = 131,				// 기본 팀을 모두 공개해 주세요.
		NotFriend = 132,			// 친구가 아닙니다.
		NotExistFriendShipAcheivement = 133,//업적을 찾지 못했습니다.
		AlreadyDoneFriendShipAcheivement = 134,//이미 업적을 완료하였습니다.

		NotArenaSeason = 135,	// 아레나 시즌이 아님.
		NoMatchPlayer = 136,	// 상대를 찾지 못함
		NotMatchArenaPlaying = 137,// 월드아레나 진행 중이지 않음
		NoArenaWinCombo = 138,	// 연승 보너스 없음
		NoConsumeMainHero = 139,// 메인 영웅을 소모할 수 없습니다.

		NoCraftingPlan = 140,	// 제작 계획 없음
		NotEnoughMaterial = 141,// 재료 부족
		
		NoReward = 142,			// 보상이 없습니다.

		NoEquipAsGradeError = 143,	// 장비의 등급이 맞지 않음.
		NoEquipAsRaceError = 144,	// 장비의 종족이 맞지 않음.
		NoEquipAsSlotNotMatch = 145,	// 슬롯에 장착할 수 없는 장비.

		NoTowerOrFloor = 146,		// 없는 타워 또는 층
		NoTowerQualifier = 147,		// 타워 개방 조건이 충족되지 않음.
		NoStartedTower = 148,		// 타워 입장 않함.


		NASellContents = 149, //판매 한정 기간 종료

		NotExistChatChannel = 150,	// 채팅 채널 없음
		FullChatChannel = 151,		// 채팅 채널 수용 한계 초과

		NotEnoughUsLvForSupportSlot = 152,	// 지원 슬롯 해금 계정레벨 부족
		NotAvailableDivisionHero = 153,		// 분신체 불가 영웅

		AlreadyDoneTutorial = 154,	// 튜토리얼 이미 클리어.
		NotExistTutorial = 155,		// 이상한 튜토리얼 id.

		InvalidIAPReceipt = 156,    // IAP 과금 실패(영수증 검증 실패)
		NoPreparePurchase = 157,    // 구매하기 전 단계

		AlreadyGameFriendInvitation = 158,	//이미 초대된 친구
		NoRandomLvupReasonMaxLv = 159,		//레벨 초과요?

		NoEventCashSale = 160,				//현재 이벤트 캐쉬상품은 판매 하고 있지 않습니다.
		NoMorePurchaseProduct = 161,		//더이상 구입할 수 없는 상품입니다.

		NotAllowedNameLength = 162,		//허용되지 않는 이름의 글자제한입니다.
		
		AlreadyDonePurchaseProduct = 163,	//이미 구매를 완료한 상품입니다.
		NotEnoughClearAdvLevel = 164,	//모험 클리어 레벨이 부족합니다.
		
		NoSearchResult = 165,			//조건을 충족하지 못하여 추천 친구가 없습니다.
		
		LimitBreakGameFriendDaily = 166,	//일일 동료 요청 수 제한을 초과했습니다.
		NoUseTutorialHero = 167,	//튜토리얼 영웅은 사용할 수 없습니다.

		LimitInviteSocialFriendDaily = 168,	//일일 라인 친구 요청 수 제한을 초과했습니다. 
		AlreadyInviteSocialFriend = 169,	//이미 라인 친구 요청이 완료된 상태 입니다.
		
		CorruptNetworkData = 170,	// 비정상/오염된 네트워크 패킷이 전달되었습니다.

		MaxRecvClover = 171,	// 스킬포인트 획득 제한
		
		NotEquipSupport = 172,	// 외부지원을 하지 않았습니다.

		NoActiveEventDungeon = 173,	//진행중인 이벤트 던전이 없습니다.
		DailyLimitEventDungeon = 174,	//이벤트 던전 일일 제한
		
		AlreadyDone=175,		//이미 완료됨
		
		NotDefenseSeason = 176, //수호전 시즌 준비중.
		
		NoAttendanceSchedule = 177, // 출석 일정이 없습니다.
		
		NoDefenseContinueInfo = 178, // 수호전에서 중단된 시즌이 없음.
		NotEnoughDefenseTicketAsContinue = 179, // 수호전 이어서 하기 위한 티켓이 부족합니다.
		
		NotMaxEnchantLevel = 180, // 강화 채워지지 않음

		// 길드 길드가입 경고 메시지
		InJoinGuildRequesting = 181,	// 이미 가입을 신청한 길드 입니다. 
		MaxJoinGuildRequest = 182,	// 최대 길드신청 횟수를 초과했습니다.
		AlreadyJoinGuild = 183,	// 이미 길드에 가입중입니다. 
		// 길드 길드명 경고 메시지
		AlreadyUsedGuildName = 184,	// 사용 중인 이름입니다.
		GuildNameLengthBad = 185, // 2~10자 이내로 입력해 주세요.
		IrregularGuildName = 186, // 올바른길드명이 아닙니다.
		// 길드 길드 가입 불가 경고 메시지
		FullGuildMember = 187, // 최대인원 초과한 길드입니다. 
		NosuchGuildMember = 188, // 해당 유저는 길드원이 아닙니다
		NotEnoughUserLvForCreateGuild = 189, // 길드 개설 레벨이 부족합니다. 
		FunctionForGuildMaster = 190, // 길드마스터만이 가능한 기능입니다. 
		NouseForGuildMaster = 191, // 길드마스터는 사용할 수 없는 기능입니다.
		NosuchGuild = 192, // 존재하지 않는 길드입니다. 다시 시도해 주세요.
		AnotherGuildMember=193, // 다른 길드의 길드원입니다
		NosuchJoinGuildRequest = 194,//가입 요청이 존재 하지 않음. 
		NotGuildMembership = 195, // 길드원이 아닙니다.
		GuildMaxLv = 196,// 길드 최대 레벨입니다.
		NotEnoughGuildGold = 197,// 길드코인이 부족합니다.
		GuildBuffMaxLv = 198,// 길드버프 최대 레벨입니다.
		NotEnoughGuildLv = 199,// 길드 레벨이 부족합니다.
		NotEnoughGuildBuffPoint = 200,// 부족한 길드버프 포인트입니다.
		NoInitiateActivateGuildBuff = 201, // "최초 발동 길드버프가 아닙니다."
		NoGuildBuffLv = 202,//"사용할 길드버프 레벨이 존재하지 않습니다."
		AlreadyActiveGuildBuff = 203, // 이미 발동 중인 길드버프입니다.
		MaxActiveGuildBuff = 204,//더 이상 길드버프를 발동할 수 없습니다.
		NoActivatedGuildBuff = 205, // 발동 중인 길드버프가 아닙니다.
		NotEnoughGuildPoint = 206, // 길드포인트가 부족합니다.
		NoSelfPermissionGuildMaster = 207,//자신보다 등급이 높거나 같은길드원에게는 설정 권한에 변경을 줄수 없습니다.
		NoUseAutoSkillNoClearLv = 208, // 자동버프 개방 조건이 충족되지 않아 설정할 수 없습니다.
		NoPermissionGuildMasterTooLowUserLv = 209,// 길드 마스터를 위임하기 위한 길드원의 레벨이 부족합니다
		InGuildRejoinTerm = 210,	// 길드가입 제한이 걸린 유저입니다.
		NotComeBackUser = 211,	// 유저 복귀 시스템 대상자가 아닙니다.
		Guild_CheckInTerm = 212,// 출석중 불가합니다.
		NotExist_GuildMaster = 213,// 새로운 길드 마스터 찾는 시간입니다.
		NoCondition_ChangeGuildMaster = 214,// 현재 길드장이 참여중 이어서 신청이 불가능해요.
		/// <summary>
		/// The 216 to 299 range is unused; the next block starts at 300.
		/// </summary>
		LimitChangeGuildMaster_JoinDays = 215,// xx일 이상 미접속 상태여야합니다.


		NoActiveEventShop = 300,	// 이벤트 상점 개방 아님
		NoSaleEventItem = 301,		// 구매 가능한 이벤트 상품 없음

		NotSameHero = 400,	//동일한 영웅선택에서 동일한 ID가 두명입니다.

		ChatBlock = 500, // 채팅 금지

		/// <summary>
		/// Guild raid codes start at 1001. Later feature blocks each take their own hundred or
		/// thousand band, for example runes at 1100 and guild war at 1700.
		/// </summary>
		NotGuildRaidSeason = 1001,	// 길드 레이드 시즌이 아님.
		MaxGuildNoticeBoardPost = 1002,	// 길드레이드 최대 글 게시 수 초과
		NotExistGuildNoticeBoardPost = 1003,	// 길드 공적 게시판에 없는 게시글.
		NoEnterGuildRaidFloor = 1004,	// 입장 불가능한 길드 레이드 층
		NotEnoughGuildRaidTicket = 1005,//길드 레이드 입장 티켓이 부족합니다.
		NoGuildRaidReward = 1006,		// 길드레이드 미완료.
		AlreadyTakeGuildRaidReward = 1007,// 이미 길드레이드 보상받음.
		ExpireGuildRaidReward = 1008,//지급받을 수 있는 보상 기간이 만료되었습니다.
		NewGuildRaidSeasonStarted = 1009,		// 새로운 길드레이드 시즌 시작. - 팝업띄우고 서버 변경 유도.
		CanNotChangeGuildRaidDifficult = 1010,		// 길드레이드 난이동 변경 불가

		MaxRuneSlot = 1100,	// 개방 가능한 최대 슬롯번호 초과.
		InvalidSlot = 1101, // 닫혀 있는 슬롯.
		AlreadyOpenSlot = 1102, // 개방되어 있는 룬슬롯.
		NotEnoughSlotPoint = 1103, // 개방 포인트가 충분하지 않음.
		InvalidRuneInfo = 1104, // 없는 룬 정보.
		NotEquipSameRune = 1105, // 같은 룬 동시 장착.
		NotEquipRune = 1106, // 장착하지 않은 룬.
		DoneExpandRuneInventory = 1107, // 이미 룬 인벤토리가 최대로 확장되어 있음.
		FullRuneInventory = 1108, // 룬 인벤토리 가득.
		NotExistRune = 1109, // 룬 인벤토리에 없는 룬.
		EquipRuneNotSell = 1110, // 장착된 룬은 판매할 수 없습니다.
		EquipRuneNotTrans = 1111, // 장착된 룬은 이전할 수 없습니다.
		FailTransformRune = 1112, // 룬 이전 실패, 재시도
		EquipRuneNotCompose = 1113, // 장착된 룬은 합성할 수 없습니다.
		FailComposeRune = 1114, // 룬 합성 실패, 재시도.
		
		NotMaxHeroLevel = 1115, //영웅 만렙 안됨

		MaxSuperEnchantHero = 1200,				//슈퍼강화 최대
		
		NoConditionEvolutionHero = 1300,		//진화 조건 미달성
		
		NotEnoughSweepTicket = 1400,			//소탕하려는 티켓 수량이 충분하지 않음.
		MaxSweepCount = 1401,					//소탕에 한 번에 요청할 수 있는 횟수가 초과 됨.
		NotConditionInitSweep = 1402,			//보스레이드 소탕을 할 수 있는 조건이 충족되지 않음.
		MaxSweepTicket = 1403,					//시스템 상 가질수 있는 최대 소탕권 수 초과.
		GetSweepTicketError = 1404,				//시스템적으로 소탕권을 획득하지 못했습니다.

		DirectBuyKeyError = 1405,				//직접구매 키 비정상
		DirectBuyItemError = 1406,				//직접구매 수량 비정상
		
		OnlyHeroNotEnchanting = 1500,			//강화 중이지 않은 영웅만 출전을 설정 할 수 있습니다.
		
		MaxElderGuildMember = 1600,				//길드원 승급 가능한 총 인원을 초과.
		
		/// <summary>
		/// Guild war codes use the 1700 band, running from 1700 to 1741 without gaps.
		/// </summary>
		GuildWar_OnlyUseAtReady = 1700,
		GuildWar_NoStateOfDefenceSetup = 1701,
		GuildWar_GuildNotJoinGuildWar = 1702,
		GuildWar_WarJoinAtReady = 1703,
		GuildWar_AlreadyJoinGuildWar = 1704,
		GuildWar_Join_NoGuildMember = 1705,
		GuildWar_Join_NoDefenceMember = 1706,
		GuildWar_FunctionForElderThan = 1707,
		GuildWar_NoWarState = 1708,
		GuildWar_GuildInWar = 1709,
		GuildWar_AnotherInvasion = 1710,
		GuildWar_InvasionTimeOut = 1711,
		GuildWar_ComingSoonSeason = 1712,
		GuildWar_PreparationTime = 1713,
		GuildWar_NotMatchGuild = 1714,
		GuildWar_ExistMember = 1715,
		GuildWar_NoDefenceTeam = 1716,
		GuildWar_NotEnoughAttckCount = 1717,
		GuildWar_InvalidLeagueInfo = 1718,
		GuildWar_NotEnoughAttcker = 1719,
		GuildWar_MaxAttaker = 1720,
		GuildWar_AttackerNoGuildMember = 1721,
		GuildWar_AttackerSameGuildMember = 1722,
		GuildWar_NotConditionalGuildWarWin = 1723,
		GuildWar_NotConditionalGuildWarLose = 1724,
		GuildWar_NoInvader = 1725,
		GuildWar_NotEnoughInvasionTicket = 1726,
		GuildWar_NoSameTypeHero = 1727,
		GuildWar_NoMultiUseOneHero = 1728,
		GuildWar_NoHeroOnRound = 1729,
		GuildWar_GuildWarProgressAndWarClosing = 1730,
		GuildWar_EndSeasonCoolOverTime = 1731,
		GuildWar_NotAvailableLeague = 1732,
		GuildWar_OnlyOneInvasionTarget = 1733,
		GuildWar_InvalidSeasonReward = 1734,
		GuildWar_InReportState = 1735,
		GuildWar_NADeleteGuild = 1736,
		GuildWar_NABanishGuildMember = 1737,
		GuildWar_NADisjoinGuild = 1738,
		GuildWar_DisjoinFromLeague = 1739,
		GuildWar_Maintenance = 1740,
		GuildWar_NoLicenseMember = 1741,

		
		JoinTicketReCharge = 2000,	// 입장권 추가 구매 필요 충전량 부족.

		/// <summary>
		/// Feature prefixes such as HeroDungeon_ are followed by a band of that feature: hero
		/// dungeon at 3001, personal vendor at 4001, re-fusion at 5001.
		/// </summary>
		HeroDungeon_NotEnoughEnterCnt = 3001,		//영웅 소탕을 하기 위한 입장 횟수가 부족 합니다.
		HeroDungeon_NotEnoughUserLv = 3002,		//입장을 위한 계정 레벨이 부족 합니다.
		HeroDungeon_RemainEnterCnt = 3003,			//일일 남은 입장 횟수가 없습니다.
		
		HeroDungeonAccumulateReward_Not = 3004, //누적 보상이 없습니다.
		HeroDungeon_NotRotationGroup = 3005, //일치하는 교체 이벤트가 없습니다.
		
		ExHeroDungeonClrRewards_Not = 3006, //영웅도전 클리어 보상이 없습니다.

		PersonalVendor_SoldOut = 4001,	// 매진.
		PersonalVendor_NAFinance = 4002,	// 금융 기능 제한.
		PersonalVendor_RefreshTime = 4003,	// 새로 고침 시간 부족.
		
		Hero_ReFusion_NACondition = 5001,	// 재조합 조건 미달.
		Hero_ReFusion_NARule = 5002,		// 재조합 재료 실패(同영웅 X 또는 카운팅 부족)
		
		PieceExchange_NotFoundPiece = 6001,	//인벤에 해당 조각이 없음
		PieceExchange_EnoughPiece = 6002,	//아이템 교환에 필요한 조각의 수량 부족

		MaxPieceItem = 6003,//보유할 수 있는 최대치에 도달하였습니다.
		PieceExchange_NotEquip = 6004,		//착용중인 장비는 사용할 수 없습니다

		VortexDungeon_NotEnoughTicket = 7001,	//보스 입장 티켓이 부족합니다.
		VortexDungeon_NoReqHero = 7002,		//보스 요구 조건에 맞는 영웅이 없습니다.
		VortexDungeon_NotEnoughUserLv = 7003,	//계정 레벨이 부족합니다.
		
		HeroExpPotion_NotEnoughCnt = 8001,		//영웅 경험치 사용 포션이 부족합니다.
		HeroExpPotion_MaxLv = 8002, //더이상 경험치를 올릴 필요가 없는 영웅입니다.
		
		ScenarioMacroTicket_NotEnoughCnt = 8101,		
		
		// Hero (8201~)
		HeroAwakening_NotCondition = 8201,		//영웅 각성 조건이 아닙니다.
		HeroAwakening_NotEnoughHeroMaterial = 8202,		//영웅 각성 재료 영웅이 존재하지 않음
		
		HeroSuperAwakening_NotCondition = 8203,		//영웅 초각성 조건이 아닙니다.
		HeroSuperAwakening_NotEnoughHeroMaterial = 8204,		//영웅 각성 재료 영웅이 존재하지 않음
		
		// 탐험
		Exploration_NotHeroCondition = 8301, //추가 탐험을 보낼 수 없는 영웅입니다.
		Exploration_NotMapCondition = 8302, //추가 탐험을 개방할 수 없는 지역입니다.
		Exploration_NotReturnCondition = 8303, //탐험을 귀환할 수 없는 영웅입니다.
		Exploration_NotEnoughUserLv = 8304, //상급 동료를 탐험하기 위해 필요한 계정레벨이 부족합니다.
		
		// Skill
		PassiveSkill_InvalidHeroGrade = 8401, //패시브 스킬 금지 등급
		PassiveSkill_InvalidSkillID = 8402, //패시브 스킬 없음
		PassiveSkill_DBError = 8403, //패시브 스킬 강화 저장 오류
		PassiveSkill_NotConfirm = 8404, //현재 패시브 스킬은 이미 최대 스킬 레벨로 강화 완료되었습니다.
		Pet_PassiveSkill_InvalidGrade = 8405, //펫 패시브 스킬 미개방 등급
		Pet_PassiveSkill_InvalidSkillID = 8406, //펫 패시브 스킬 없음
		Pet_PassiveSkill_DBError = 8407, //펫 패시브 스킬 강화 저장 오류
		Pet_PassiveSkill_NotConfirm = 8408, //현재 펫 패시브 스킬은 이미 최대 스킬 레벨로 강화 완료되었습니다.

		// 코스튬
		Costume_OnlyOneHave = 8501, //코스튬은 영웅별 1개만 보유
		Costume_NotEquiped = 8502, //장착중인 코스튬은 판매하지 못함
		Costume_NotSale = 8503, //판매하지 않는 코스튬
		Costume_NotProduct = 8504, //구입할 수 없는 코스튬
		Costume_AlreadyHave = 8505, //이미 보유한 코스튬
		Costume_AlreadyHaveAll = 8506,//이미 모든 코스튬 보유
		Costume_NotExist = 8507,//소지중이지 않은 코스튬
		Costume_MaxEnLv = 8508,//이미 최대 강화레벨입니다.
		Costume_NotEnoughEncPoint = 8509,//보유한 강화 포인트가  충분하지 않아서 안돼용.
		Costume_DiffEnchantInfo = 8510,
		Costume_NoReqHero = 8511,

		// 재구성
		Recomposition_NotConditionConfirm = 8601, //재구성 조건이 충족되지 않음.
		
		// ETC
		ExpiredDiscountEvent = 8602,	// 할인 이벤트 종료

		TowerRush_NeedNormalAllClear = 8701,	//타워 러시: 모든 타워 바닥 1회 이상 클리어

		Shop_BuyInvalidCount = 8801,			//일반 상점: 구매 수량 에러

		GuildAdmiration_GiveMax = 8901,		//길드 감사표시: 이미 할당량 지급 완료.
		GuildAdmiration_GiveAlready = 8902,	//길드 감사표시: 이미 지급 완료.
		GuildAdmiration_LowLevel = 8903,	//길드 감사표시: 레벨 부족
		GuildAdmiration_NotMy = 8904,	//길드 감사표시: 내가 지급된 것이 아님
		GuildAdmiration_Term = 8905,	//길드 감사표시: 기간에 지급이 되지 않음

		GiftBox_NoEventSchdule = 9001,		// 선물통: 이벤트 기간 끝남
		GiftBox_AlreadyTake = 9002,		// 선물통: 이미 수령함
		GiftBox_NotOpen = 9003,		// 선물 개봉 조건 불충족
		GiftBox_NotMatchGroup = 9004,	// 선물통 그룹
		
		GuideQuest_NoEventSchdule = 9101,	// 가이드퀘스트: 이벤트 기간 끝남
		GuideQuest_AlreadyTakeGradeReward = 9102,		// 이미 가이드 퀘스트 보상 수령함.
		GuideQuest_NoGradeReward = 9103,		// 가이드 퀘스트에서 해당 등급의 보상이 없음.
		GuideQuest_NotAllowTakeReward = 9104,	// 가이드 퀘스트 보상 받을 수 없는 상태
		
		// 비틀린 차원
		TwistDungeon_NotAllowedHero = 9201,	// 비틀린 차원에서 사용할수 없는 영웅
		TwistDungeon_NotAllowedGrade = 9202,	// 비틀린 차원에서 허용치 않는 영웅 등급
		TwistDungeon_NotEnoughUserLv = 9203,	// 비틀린 차원을 사용할수 없는 영웅 레벨
		TwistDungeon_EmptyLeader = 9204,	// 비틀린 차원 설정에서 리더 없이 설정
		TwistDungeon_EmptyTeam = 9205,	// 비틀린 차원 설정에서 팀원 없이 설정
		TwistDungeon_NotDifficulty= 9206,	// 비틀린 차원 난이도
		
		TwistDungeon_NotEnoughTicket = 9207,	// 비틀린 차원 입장 티켓 

		// 각성 장비
		AwakeningEquip_NotUnequip = 9301,		// 해당 영웅의 각성장비는 착용해제 할 수 없는 아이템
		AwakeningEquip_NotEnoughFragment = 9302,		// 조각이 부족하여 제작을 할 수 없다
		AwakeningEquip_NotHeroGrade = 9303,		// 영웅 등급은 착용할 수 없는 장비

		// 신규 유저 상품, 각성 상품
		NewUserCashProduct_NotPlayerLv = 9401,	// 신규 유저 계정 개방 레벨이 아님
		NewUserCashProduct_NoSale = 9402,		// 현재 판매 신규 유저 상품 없음

		AwakeningCashProduct_NotState = 9501,		// 각성 상품: 일정이 아님
		AwakeningCashProduct_NoSale = 9502,		// 각성 상품: 판매가 아님
		AwakeningCashProduct_Expire = 9503,		// 각성 상품: 구입 기한이 만료됨
		AwakeningCashProduct_MaxCnt = 9504,		// 각성 상품: 최대 구입 개수 초과

		// 보스레이드
		BossRaid_NotSearchRoom = 10001,			// 찾을 수 없는 룸
		BossRaid_NotExistRoom = 10002,			// 존재하지 않는 룸
		BossRaid_WasOverloaded = 10003,			// 이미 가득 찼음
		BossRaid_FailedJoinRoomPlayer = 10004,		// 참가 실패! 룸 정보 갱신이 필요합니다.
		BossRaid_AlreadyJoinRoomPlayer = 10005,	// 이미 참여한 유저
		BossRaid_NotExistPlayer = 10006,		// 없는 유저
		BossRaid_NotMasterPlayer = 10007,		// 방장이 아님.
		BossRaid_NotAllPlayerReady = 10008,		// 모든 유저 준비상태 아님.
		BossRaid_MasterCanNotReady = 10009,		// 방장은 준비상태 불가
		BossRaid_CanNotStartCombat = 10010,		// 전투진입 불가능
		BossRaid_NotMatchPassword = 10011,		// 비밀번호 일치하지 않음.
		BossRaid_InvaildRoleType = 10012,		// 보스레이드에서 허용하지 않은 영웅 역할 타입
		BossRaid_OverbalanceRoleType = 10013,	// 밸런스 초과 슬롯에 이미 해당 구분 영웅이 참여해 있음.
		BossRaid_NotReadyPlayer = 10014,		// 준비되지 않은 유저에게 불가능한 동작을 시도했습니다.
		BossRaid_NotKickPlayer = 10015,		// 내보내기 불가 대상
		BossRaid_UnAuthorizedPlayer = 10016,	// 해당 보스레이드에 참여 권한이 없는 플레이어
		BossRaid_NotExistSkill = 10017,		// 미보유한 스킬을 선택했거나 구매 시도 함.
		BossRaid_MaxSkillLevel = 10018,		// 최대 레벨 넘어서는 업그레이드 시도
		BossRaid_NotAllowTeamIdx = 10019,		// 등록할 수 없는(허용하지 않는) 팀 번호.
		BossRaid_NotEquipSkillSlot = 10020,		// 구매하지 않은 스킬 슬롯에 설치 시도.
		BossRaid_NotEquipRoleTypeSkill = 10021,	// 해당 팀에 설정할 수 없는 역할군의 스킬.
		BossRaid_DupEquipSkill = 10022,		// 중복 스킬
		BossRaid_MaxRoleTypeLevel = 10023,		// 최대 레벨 역할 타입.
		BossRaid_SeasonWait = 10024,			// 시즌 대기
		BossRaid_InvaildSeasonItem = 10025,		// 비정상 시즌 상점 아이템
		BossRaid_NotOpenRaid = 10026,			// 보스레이드 개방 전
		BossRaid_NotOpenRaidShop = 10027,		// 보스레이드 상점 개방 전
		BossRaid_NotEnoughRaidTicket = 10028,	// 보스레이드 티켓 부족
		BossRaid_InvalidTeamLeader = 10029,	// 부적절한 팀 리더
		BossRaid_AlreadyEquipHeroSupportors = 10030,	// 파견 중인 영웅
		BossRaid_NotExistTeam = 10031,			// 없는 팀 설정
		/// <summary>
		/// 10032 to 10034 are marked in their own comments as checks meant for developers, not
		/// errors the player should normally see.
		/// </summary>
		BossRaid_StartCombatExcept = 10032,	// 전투시작 여기서 에러 나면 안됨.(개발자 확인용 에러 코드)
		BossRaid_TeamInHeroNotSuppotor = 10033,// 팀 정보에는 팀설정인데, 지원 슬롯에는 설정이 되어 있지 않는 영웅이 존재함.(개발자 확인용 에러 코드)
		BossRaid_SupportorsInHeroNotTeam = 10034,// 지원 슬롯에는 지원으로 설정된 영웅인데, 팀 정보에는 팀설정이 되어 있지 않는 영웅이 존재함.(개발자 확인용 에러 코드)
		BossRaid_NotEnoughCosumeItem = 10035,	// 보유 개수 부족.
		BossRaid_InvalidFlow = 10036,		// 순서 어김.
		BossRaid_NotJoinLevel = 10037,		// 입장 레벨 부족
		BossRaid_LowerRoleLevel = 10038, //	역할군 레벨이 동일 난이도 내 다른 보스들보다 낮음.
		BossRaid_FailBuyPaidTicket = 10039,	// 유료 티켓 구매 실패
		BossRaid_NotChooseReward = 10040,		// 보스 보상 중 하나도 선택되지 않음.
		BossRaid_ExceptTakeRewad = 10041,		// 보스레이드 리워드 권한 체크 이후 에러 발생
		BossRaid_FailRefreshRoomContext = 10042, // 룸 컨텍스트 갱신 실패
		BossRaid_AlreadyChooseReward = 10043,	// 이미 선택하였습니다.
		BossRaid_NotfoundChooseReward = 10044,	// 서버에 선택보상 등록이 안된 상태
		BossRaid_FailRefreshInGame = 10045,	// 인게임 갱신 실패
		BossRaid_NotCreateRoom = 10046,		// 룸 생성을 하지 않음.
		BossRaid_FailRefrshRoomContext_LeavePlayer = 10047,// 룸 컨텍스트 갱신 과정에서, 이탈 유저 찾지 못함.(예외)
		BossRaid_NotPossibleBuyItem = 10048,
		BossRaid_ExpiredSession = 10049,
		BossRaid_ProgressRaidRewards = 10050,
		BossRaid_ExpiredRoom = 10051,			// 만료기간 지난 방
		BossRaid_FailedTryAgainRoom = 10052,	// 트라이 증가 실패

		// HeroSoul
		HeroSoul_NotExistHeroSoul = 20001, // 영웅 영혼 없음.
		HeroSoul_NotEnoughHeroSoul = 20002, // 영웅 영혼 부족.
		HeroSoul_MaxHave = 20003, // 영웅 영혼 최대 보유.

		// 보텍스 던전 개편
		VortexDungeon_NoChooseClrRewards = 20101,	// 보텍스 던전에서 선택 보상 없이 진입 요청
		
		Hero_LockedHero = 20102,	// 잠긴 영웅.
		
		PurchaseAccumulationEvent_Not = 20201, //구매 누적 이벤트 상품이 없습니다.
		
		// 월드 아레나.
		WorldArena_NotExistAccount = 20301, //계정 존재 하지 않음
		WorldArena_FreeRechargeMatchTeamList = 20302, //갱신 비용없이 갱신할 수 있는 기회가 없는 상황
		WorldArena_NoProtectWinComboBuff = 20303, //연승 보호 버프 없음
		WorldArena_NotShopProduct = 20304, //등록된 아레나 상점 상품이 아님.
		NotEnoughWorldArenaHonorPoint = 20305, //계승자 포인트 부족
		WorldArena_NotMatchingPlayer = 20306, //매칭 상대 없음
		WorldArena_NotSeason = 20307, //아레나 시즌이 아님
		WorldArena_FreeRechargTicket = 20308, //충전간격 초과하여 바로 충전 가능
		WorldArena_NotEnoughTicket = 20309, //입장 티켓 부족
		WorldArena_NotExistMatchlist = 20310, //매치 목록 없음
		WorldArena_AlreadyEndCombat = 20311, //이미 전투 종료 판단된 아레나 전투
		WorldArena_InvalidTargetTeamInfo = 20312, // 상대 매칭 당시 팀 구성과 현재 패킷의 팀 구성이 일치하지 않음.
		WorldArena_EndSeasonCombat = 20313, // 종료 시점 넘어선 전투
		WorldArena_NotExistRankRewards = 20314,	// 시즌 중 수령 순위 보상이 없음(현재 순위가 보상 구간 미달)
		WorldArena_AlreadyTakeRankRewards = 20315,	// 이미 순위보상 지급 받은 상태
		WorldArena_NotRevengeTarget = 20316, // 원수 갚기 대상이 아님
		WorldArena_AlreadyEndRevenge = 20317, // 원수 갚기 전투 이미 종료
		WorldArena_WinnerDefenseNotRevenge = 20318, // 원수 갚기 대상이 아닌 대상이 원수 갚기 조작 시도
		WorldArena_InvalidMatchPlayer = 20319, // 매치 대상 정보 처리 불가
		WorldArena_NeedInstantRefreshMatchList = 20320, //매치 목록 즉시 갱신 필요.
		WorldArena_InvalidTeamType = 20321, // 팀 타입 정보

		// 콘텐츠 잠김.
		Content_ComingSoon = 30001,	//  준비되지 않은 컨텐츠입니다.
		/// <summary>
		/// EmptyTeamEx has a separate value from EmptyTeam (105), so the two are told apart only by
		/// number.
		/// </summary>
		EmptyTeamEx = 30002,	//  비어 있는 팀
		HeroAscension_AlreadyCommited = 30101,		//	이미 승천 조각이 꽉찬 영웅
		HeroAscension_OverlappedChooseRecipes = 30102,		//	중복 재료 영웅
		HeroAscension_NotMatchRecipes = 30103,		//	재료 영웅 매칭 실패
		HeroAscension_NoRemainCount = 30104,		//	승천 횟수 모두 사용
		SpecialCashProduct_NotProduct = 30201,		//	제공하는 스페셜 캐시 상품이 아님(서버 미등록)
		SpecialCashProduct_BuyMax = 30202,		//	구입가능한 수량 초과.
		
		// 펫 시스템
		Pet_NotExistPet = 30301,			//존재하지 않는 펫.
		Pet_NAPetSlotInPet = 30302,			// 해당 팀에 지원하지 않는 슬롯 번호.
		Pet_NoTeamSetupSameTypePet = 30303,	//같은 종류의 펫이 중복 설정 되어 있음.
		Pet_ReachMaxLv = 30304,				// 펫이 이미 최대 레벨에 도달했습니다.
		Pet_FullPet = 30305,				// 보유할 수 있는 최대 펫 초과
		Pet_NoUseTeamJoinedPet = 30306,		// 팀에 참여한 펫이라 사용할 수 없음.
		Pet_LockedPet = 30307,				// 잠금 펫
		Pet_MaxEnchantLv = 30308,			// 최대 강화 단계
		Pet_SamePet = 30309,				// 메인 펫이랑 재료 펫이랑 같음.
		Pet_ChoosePet = 30310,				// 합성시 선택된 펫
		Pet_NoConditionFusion = 30311,		// 재료 펫이 펫 승천 재료 조건 충족하지 않음.
		Pet_DoneExpandCabinet= 30312,		// 이미 펫 금고를 최대치로 확장함..
		Pet_EvolutionNotCondition = 30313,	// 진화 조건 미달
		Pet_LimitBreakNotCondition = 30314,	// 한계돌파 조건 미달.
		
		GrowthCashPackages_NoSale = 30401,		// 성장 캐시 패키지: 구매할 수 없음.
		GrowthCashPackages_AlreadyTakeReward = 30402,		// 이미 수령
		GrowthCashPackages_NoTakeReward = 30403,		// 수령할 수 없음

		GrowthCashPackages2_NoyBuyPackage1 = 30404,// 1번 패키지를 구매한 유저만 사용

		// 룬 
		EquipRuneNotChangeOpt = 30501, //장착 중인 룬은 옵션을 변경할 수 없습니다.
		NotUseSameBaseRuneIsMaterial = 30502, //베이스의 강화 시작 단계는 강화 재료의 강화 단계와 같아야 합니다.
		NeedRetryRuneEvolution = 30503, //이미 진화된 룬의 재료로 진화 시도.
		RuneEvolutionFail_OverGrade = 30504, //아직 착용 가능한 등급이 아닌 룬.
		RuneEvolutionFail_NotSameCategory = 30505, //룬 진화에 같은 유형이 아닌 영웅 카테고리

		// 영웅 한계 돌파.
		LimiteBreakHero_NoCondition = 30601, //영웅 한계 돌파 조건이 충족되지 않았습니다.
		
		// 샵판매종료.
		NoSaleShopCashProudct = 30701, //판매 종료 된 샵 캐시 상품 입니다.
		OverSaleShopCashProduct = 30702, //판매 한도를 초과한 샵 캐시 상품 입니다.
		
		// 마일리지 교환소
		NotEnoughMileage = 30703, //교환 마일리지가 부족합니다.
		MileageExchange_Checkin = 30704, //이벤트 출석이 부족합니다.
		NotPossibleExchangeMileageBox = 30705, //마일리지 교환소 상품을 구매할 수 없습니다.
		
		// 두근두근 패키지
		DokiDokiCashPackage_NoSale = 30801, // 두근두근 패키지 판매 시간 아님.
		DokiDokiCashPackage_NoTakeReward = 30802, // 두근두근 패키지 미션을 수행하지 못함.
		DokiDokiCashPackage_NotOpenTime = 30803, // 두근두근 패키지 보상 수령 가능 시간
		
		// 프리미엄 패키지
		PremiumProduct_AlreadyBuyPremium = 30901, // 이미 프리미엄 패키지 구매함.
		
		//일일 임무 완벽 보상
		TakeMissionPerfectReward_NoTake = 31001, // 받을 수 있는 완벽 보상이 없습니다.
		
		MonthlyCashProduct_NoOverlapPurchase = 31101, //중복 구입 불가능
		MonthlyCashProduct_PremiumEmpty = 31102, //프리미엄이 없음
		MonthlyCashProduct_EndedProduct = 31103, //현재는 구입 할 수 없는 패키지
		
		//길드코인 일반 상점
		GuildCoinShop_NotExistProduct = 31201, // 상품 정보 False
		GuildCoinShop_NotEnoughProduct = 31202, // 상품 정보 수량 False
		GuildCoinShop_NotEnoughGuildCoin = 31203, // 길드 코인 수량 False
		GuildCoinShop_NotChargeProduct = 31204, // 충전하여 구매할 수 없는 상품
		GuildCoinShop_OverChargeProduct = 31205, // 최대 충전 초과
		
		//길드 보물찾기
		GuildTreasureHunter_NotEnoughCount = 31401, // 수색 횟수 부족.
		GuildTreasureHunter_NotMatchInfo = 31402, // 현재 시즌의 보물 리스트에 일치하지 않는다.
		GuildTreasureHunter_NotActiveInfo = 31403, // 보물상자가 닫혔음.
		GuildTreasureHunter_AlreadyTake = 31404, // 이미 보상 수령함.
		GuildTreasureHunter_AlreadyHelp = 31405, // 이미 도움을 요청한 길드원이다.
		GuildTreasureHunter_AlreadyProgress = 31406, // 길드 진행 중
		GuildTreasureHunter_PossibleFreeFind = 31407, // 무료 검색 쿼리 가능
		GuildTreasureHunter_JoinTerm = 31408, // 길드 가입 기간이 부족한 상태
		GuildTreasureHunter_PossibleFreeReg = 31409, // 요청 주기 미달(무료 검색으로 바로 조회가 가능한 상태)
		GuildTreasureHunter_AlreadyHelpOther = 31410, // 이미 다른 길드원을 돕고 있습니다.

		ArenaTournament_EmptySeason = 31501, // 아레나 결승 토너먼트 시즌 없음.
		ArenaTournament_NotPossibleTeamSet = 31502, // 결승 토너먼트 팀 설정 불가
		ArenaTournament_BanishHero = 31503, // 추방된 영웅.
		ArenaTournament_StartWaitRound = 31504, // 공개 대기 상태
		ArenaTournament_FailSetDefenseTeam = 31505, // 팀 설정 실패.
		ArenaTournament_NotJoinedRoundPlayer = 31506, // 결승 토너먼트 참여하지 않음.
		ArenaTournament_FailRoundStartCombat = 31507, // 결승 토너먼트 전투 시작 실패.
		ArenaTournament_AlreadyStartCombat = 31508, // 이미 전투창 입장하였음.
		ArenaTournament_InvaildRound = 31509, // 유효한 결승라운드 번호 아님.
		ArenaTournament_InvalidTarget = 31510, // 결승 토너먼트의 유효하지 않은 상대.
		ArenaTournament_NoMultiUseOneHero = 31511, // 한 명의 영웅 중복 사용 불가
		ArenaTournament_NoSameTypeHero = 31512, //같은 영웅 타입이면 안됨.
		ArenaTournament_NotCheer = 31513, //해당 라운드 응원 금지.
		ArenaTournament_NotCheerPlayer = 31514, //잘못된 선수 관찰 시도
		ArenaTournament_NotEnoughCombatTime = 31515, //체류 시간 확보되지 않음.
		ArenaTournament_NotGetProgressRound = 31516, //지난 라운드에는 관전버프 구매할 수 없습니다.
		ArenaTournament_NotAvailableCheer= 31517, //라운드 관전 버프 구매 불가 시기
		ArenaTournament_AlreadyCheer= 31518, //이미 관전 버프를 구매.
		ArenaTournament_EndedRound= 31519, //관전 구매 시간 초과.
		ArenaTournament_NotTargetDefenseSetting = 31520, //결승 대상 라운드에서 수비 설정 영웅이 아님.
		ArenaTournament_SeasonWaiting = 31521, //시즌이 준비중임 잠시 기다려 주십시오.
		ArenaTournament_EmptySeasonReward = 31522, //결승 토너먼트 시즌 보상 없음.
		ArenaTournament_EmptyCheerReward = 31523, //결승 토너먼트 관전 포상 없음.
		ArenaTournament_NotSettingDefenseTeam = 31524, //아레나 팀 등록 미비.
		
		Jewel_MaxCabinet = 31601,					//금고가 꽉 찬 상태
		Equip_AlreadyOpenSlot = 31602,				//이미 슬롯이 개방된 장비
		Jewel_Invalid = 31603,						//유효하지 않은 보석
		Jewel_Equiped = 31604,						//장착된 보석
		Jewel_Same = 31605,							//같은 보석 중복 장착 불가
		Jewel_NotCompositionCnt = 31606,			//강화 대상 수량 미달
		Jewel_NotEnoughEnchantStep = 31607,			//강화 단계 부족
		Jewel_NotSameGrade = 31608,					//사용한 보석과 장비 등급이 일치하지 않음
		Jewel_MaxGrade = 31609,						//최대 등급까지 강화 가능
		Jewel_MaxEnchantStep = 31610,				//아직 개방하지 않은 강화 단계
		Jewel_NotMatchEvolution = 31611,			//진화 조건과 맞지 않음
		Equip_InvalidSlot = 31612,					//불합리한 장비 슬롯 정보
		Equip_EmptySlot = 31613,					//장비 슬롯 비어있다.
		Equip_NotSlotGrade = 31614,					//슬롯 등급에 맞는 장비 아님.
		Equip_AlreadySetInJewel = 31615,			//아이템 슬롯에 이미 설치된 아이템
		Jewel_ExpandLimite = 31616,					//보석 확장 한도 초과.
		Jewel_NotEvolutionCnt = 31617,				//보석 진화 수량 충족하지 않음.

		
		// 초월 패시브 스킬 강화
		SuperPassiveSkill_InvalidHeroGrade = 31701, //초월 패시브 스킬 금지 등급
		SuperPassiveSkill_InvalidSkillID = 31702, //초월 패시브 스킬 없음
		SuperPassiveSkill_DBError = 31703, //초월 패시브 스킬 강화 저장 오류
		SuperPassiveSkill_NotConfirm = 31704, //현재 초월 패시브 스킬은 이미 최대 스킬 레벨로 강화 완료되었습니다.

		// 각성 영웅 던전.
		AwakeningDungeon_NotEnoughEnterCnt = 31801,	//영웅 소탕을 하기 위한 입장 횟수가 부족 합니다.
		AwakeningDungeon_NotEnoughUserLv = 31802,	//입장을 위한 계정 레벨이 부족 합니다.
		AwakeningDungeon_RemainEnterCnt = 31803,	//일일 남은 입장 횟수가 없습니다.
		AwakeningDungeon_AccumulateReward_Not = 31804, //누적 보상이 없습니다.
		AwakeningDungeon_ClrRewards_Not = 31805, //각성 영웅 도전 클리어 보상이 없습니다.
		AwakeningDungeon_NotRewards = 31806, // 보상이 없는 난이도를 수행 시도.

		CostumeSale_EndTime = 31901, // 코스튬 판매 종료.
		SkillImbueSale_EndTime = 31902, // 스킬 임뷰 판매 종료.
		
		FullHeroTeamBuffList = 32001,	//팀원 버프 리스트가 가득참.
		AlreadyHeroTeamBuff = 32002, // 팀원 버프가 이미 설정되어있는 영웅
		NotExist_SpecialTeamBuff = 32003, // 특성 버프가 없음 > 잘못된 영웅을 타입 옵션으로 활성화 시도
		HeroGradeError = 32004, // 버프에 참여시키는 영웅들이 조건 등급이 안됨
		Already_TakeHeroTeamBuff = 32005, // 이미 수령 한 버프 등급
		/// <summary>
		/// This is raised during the NotExist_SpecialTeamBuff check when the submitted heroes
		/// differ from those already set.
		/// </summary>
		NotEqual_TeamBuffHeroList = 32006, // NotExist_SpecialTeamBuff 체크 중 기존 설정된 영웅들과 상이한 영웅이 세팅되어 옴 > 클라 안 바꿨는데 무슨 프로세스로 버프 설정영웅을 변경 시켰는가 부터 확인을 해야 함.
		
		BossRaid_NotExistAIPlayer = 32101,		// 존재하지 않는 NPC
		BossRaid_AlreadyAIPlayer = 32102,		// 이미 NPC가 생성되어 있음
		BossRaid_AlreadyPlayer = 32103,		// 이미 참여한 유저
		
		ScenarioAutoClear_NotCondition = 32201,	// 시나리오 자동 진행 관계 안됨
		
		Equip_Locked = 32202,						// 잠긴 장비
		EquipGradeError = 32203,					// 장비 등급 불일치
		
		Rune_Locked = 32204,						// 잠긴 룬
		Jewel_Locked = 32205,						// 잠긴 보석
		
		// 훈련소
		GrowthRoom_NotEnoughGrade = 32301,				// 충분하지 않은 티어입니다.
		GrowthRoom_MaxOptionLevel = 32302,				// 최대 레벨 옵션입니다.
		GrowthRoom_MaxTotalOptionLevel = 32303,			// 총 한계에 도달했습니다.
		GrowthRoom_DecOptionLevel = 32304,				// 이전 옵션 설정보다 낮은 레벨.
		GrowthRoom_SameHero = 32305,					// 이미 다른 슬롯을 편성한 캐릭터.
		GrowthRoom_NotSlot = 32306,						// 없는 슬롯 번호.
		GrowthRoom_NotEnoughTicket = 32307,				// 훈련소 티켓이 부족합니다.
		GrowthRoom_NotGrowthState = 32308,				// 성장시키는 중이 아닙니다.
		GrowthRoom_NotEndTime = 32309,					// 아직 훈련이 종료되지 않았습니다.
		GrowthRoom_AlreadyEnd = 32310,					// 이미 종료 처리된 슬롯.
		GrowthRoom_HeroInSlot = 32311,					// 훈련 중인 영웅.
		
		ShopDailyBuyLimit_Over = 32401,					// 허용 수량 초과.
		ShopDailyBuyLimit_Differ = 32402,				// 식별 정보 일치하지 않음.
		
		ProtocolDailyActiveLimit_Over = 32403,						// 허용 수량 초과.
		ProtocolDailyActiveLimit_Differ = 32404,				// 식별 정보 일치하지 않음
		
		NoExist_ChinaIPNickName = 32501,	// 중국에서 간체, 번체자 외 문자열 사용
		
		AwakeningHeroCashPackage_NoSale = 32601,	// 각성 영웅 캐시패키지 판매 중 아님.
		AwakeningHeroCashPackage_BuyMax = 32602,	// 각성 영웅 캐시패키지 구매 가능 횟수 초과.
		AwakeningHeroCashPackage_NotProduct = 32603,// 각성 영웅 캐시패키지 판매 상품 식별자 오류
		AwakeningHeroCashPackage_NotExistHero = 32604,// 전달된 영웅이 유저 계정에 없음.
		AwakeningHeroCashPackage_NotProductInfo = 32605,// 각성 영웅 캐시상품 패킷에 포함된 정보 검증 실패.
		
		AwakenDungeon_NotEnoughUserLv = 32701,//각성 영웅 도전 계정 레벨 부족
		SuperAwakenDungeon_NotEnoughUserLv = 32702,//초각성 영웅 도전 계정 레벨 부족
		WorldArena_NotEnoughUserLv = 32703, // 월드 아레나 계정 레벨 불충분
		
		CanNotChangeEffect_AwakeningEquip = 32801, // 바뀌지 않는 각성 장비 효과
		ChangeEffect_NotImbueCondition = 32802, // 각성 효과 변경 조건 미충족
		
		RealTimeArena_NotBuyProduct = 32901,	// 실시간 아레나 구입할 수 없는 상품
		RealTimeArena_NotEnoughHonorPoint = 32902,	// 계승자 포인트
		RealTimeArena_NotSeason = 32903,	// 실시간 아레나 시즌 아님
		RealTimeArena_NotExistRankRewards = 32904,	// 보유 중이지 않은 랭크별 보상
		RealTimeArena_NotMatching = 32905,	// 실시간 아레나 매칭이 아직 이루어지지 않음
		RealTimeArena_NotUser = 32906,	// 실시간 아레나 참여자가 아님
		RealTimeArena_NotEnoughTicket = 32907,	// 실시간 아레나 입장티켓 개수 부족
		RealTimeArena_AlreadyCheckUser = 32908,	// 실시간 아레나 참여 체크를 이미 처리
		RealTimeArena_MatchingTimeExpire = 32909,	// 실시간 아레나 플레이어를 찾지 못하여 봇전으로 처리
		/// <summary>
		/// Real-time arena codes jump from 32909 to 32950, splitting matching errors from in-game
		/// room errors.
		/// </summary>
		RealTimeArena_NotFoundRoom = 32950,	// 실시간 아레나 인게임에서 룸을 찾지 못함
		RealTimeArena_NotCombatState = 32951,	// 전투 중이 아님
		RealTimeArena_NotHeroPickBanState = 32952,	// 영웅 픽/밴 하는 상태가 아님
		RealTimeArena_MaxTeamMemberCount = 32953,	// 팀원 최대 수를 초과함
		RealTimeArena_CanNotSkipFirstSelect = 32954,	// 첫번째 선택을 스킵할 수 없음
		RealTimeArena_DuplicatedSelectHero = 32955,	// 중복 선택
		RealTimeArena_AlreadyExistRoomMaster = 32956,	// 이미 방장이 있는 상태
		RealTimeArena_CanNotSelect = 32957,	// 현재 선택불가 상태
		RealTimeArena_CanNotBan = 32958,	// 현재 밴불가 상태
		RealTimeArena_AlreadyExistUser = 32959,	// 이미 유저 정보가 있음
		RealTimeArena_CanNotReady = 32960,	// 현재 준비하기 불가 상태
		RealTimeArena_AlreayUsingSpecialSkill = 32961,	// 이미 스킬 사용중
		RealTimeArena_CanNotUseSpecialSkill = 32962,	// 스킬 사용 불가
		RealTimeArena_CanNotReConnect =32963,	// 인게임 입장 실패 (재접속실패)

		//초월 강화
		SpecialEnchant_NotMatchedLv = 33001,	//초월 강화 가능 레벨 미달
		SpecialEnchant_InvalidEnchantStep = 33002,//초월 강화 단계가비정상
		MaxSpecialEnchantHero = 33003,	//초월 강화 더 이상 불가능


		/// <summary>
		/// Hub account-linking errors use six-digit values from 100001, clear of every game feature
		/// band.
		/// </summary>
		GalrarexHub_GuestError = 100001,								// 허브: 게스트 관련 오류
		GalrarexHub_SessionLoginError = 100002,						// 허브: 게스트 승인오류(게임에서 요청한 커스텀 토큰과 허브에서 받은 요청의 게스트 토큰이 불일치)
		GalrarexHub_NosuchUIDLinking = 100003,						// 허브: 잘못된 UID
		GalrarexHub_NosuchDeviceLinking = 100004,						// 허브: 잘못된 디바이스
		GalrarexHub_NomatchUIDDevice = 100005,						// 허브: UID 및 장치 불일치
		GalrarexHub_GuestBindError = 100006,							// 허브: 계정 바인드 과정에서 발생한 예외.
		GalrarexHub_AnotherGuestBind = 100007,						// 허브: 진행하려 하는 게스트 계정의 도메인의 UID를 다른 UID와 바인드 시도
		GalrarexHub_GuestBindTimeOut = 100008,						// 허브: 진행하려 하는 게스트 계정 이미 바인드 타임 경과함
		GalrarexHub_UIDExist = 100009,								// 허브: 계정이 이미 존재함
		GalrarexHub_LegalAccount = 100010,							// 허브: 계정 도메인 사용 불가
		GalrarexHub_CurrentIDNotGuest = 100011,						// 허브: 진행하려 하는 게스트 계정 아님.


		/// <summary>
		/// Codes from 9000001 upward sit far above all feature bands; ChinaServiceCashError takes
		/// 9100001.
		/// </summary>
		AlreadySchedule = 9000001, //이미 접속한 유저
		InvalidSeq = 9000002, 
		TempleateErrorCode = 9000003,
		ReCashProductSync = 9000004, // 재시도 : 캐쉬성 상품 구매 처리 일부 또는 작업 중 실패함. 캐시 상품 정보가 일부 실패함.
		ChinaServiceCashError = 9100001, // 캐시 관련 데이터 로드 실패
		/// <summary>Codes the client checks for that no band above numbers.</summary>
		CurrentTowerIsInProgress,
		NotEnoughLimitForDungeonContinuation,
		/// <summary>The guild tower's raid is closed (1001: the raid ended or its waiting time passed).</summary>
		TowerRaidClose = NotGuildRaidSeason,
	} // enum ErrorCode終わり
}
