namespace ServerCommon
{
	/// <summary>
	/// 섭(DC) : 메세지에서 사용하는 프로토콜 (비토콜 섭시스템 ID)
	/// 클라,서버 : SubSystem 열거통합 2010.11.27
	/// 유니티와 섭에서 사용하는 시스템 ID 
	/// </summary>
	public enum ProtocolSubSystemID
	{
		None = 0,					// 없음
		// 시나리오
		Scenario,					// 시나리오
		/// <summary>
		/// Values are implicit and follow declaration order from None = 0, so inserting or
		/// reordering members shifts every later ID shared between client and server.
		/// </summary>
		Arena,						// 아레나
		Tower,						//
		Defense,					//
		Shop,						// 상점
		Guild,						// 길드
		Friend,						// 친구
		InBox,						//인박스
		HeroDungeon,				// 영웅던전
		ExHeroDungeon,				// 고급영웅던전
		SpecialDungeonContents,		// 특수던전
		GiftBox,					// 강림소따리의선물상자
		GuideQuest,					//길라잡이퀘스트
		BossRaid,					// 월드보스
		NewUserCash,				//신규유저캐쉬
		AwakeningCash,				//각성유저캐쉬
		PurchaseAccumulationEvent,	//누적결제
		BossRaid_FreeType,			//월드보스자유전투프리타입
		SpecialCashProduct,			//스팩 캐쉬상품
		Pet_Evolution,				//펫 진화
		MileageSystem,				//마일리지
		FacebookInvited,			//친구초대보상
	}

	/// <summary>
	/// 영웅 종족
	/// </summary>
	public enum RaceType
	{
		/// <summary>
		/// None takes 0 implicitly, so human starts at 1 and every race value is explicit.
		/// </summary>
		None,
		human = 1,
		furry = 2,
		devil = 3,
		dragon = 4,
		spirit = 5,
		goblin = 6, // 고블린
		ancient = 7, //태곳적
	}

	public enum Rarity
	{ // R은 Rarity의 뜻
		/// <summary>
		/// Starts at 1 with no zero member, so a default-initialized Rarity holds 0, which matches
		/// no named value.
		/// </summary>
		R_1_Common = 1,
		R_2_UnCommon = 2,
		R_3_Rare = 3,
		R_4_Legendary = 4,
		R_5_Set = 5,
	}

	public enum RewardType
	{
		None = 0,		// 없음
		Hero = 1,		// 영웅
		Equip = 2,		// 장비
		Gold = 3,		// 골드
		DPlayPoint = 4,
		Gems = 5,		// 보석
		Clover = 6,		// 클로버 -> 드림 포인트
		/// <summary>
		/// Numbering skips 7, 9 and 12, so these values cannot be treated as a contiguous range.
		/// </summary>
		RandomCoupon = 8,
		EquipNoUse = 10,	// 미개봉 장비상자
		EquipGrade = 11,

		PlayerBuffProducts = 13, // 플레이어버프상품 '지정된 버프의 시간차감 만큼 보상받는다'

		HonorPoint = 14,		// 명예포인트	
		TowerHeroPiece = 15, // 타워 진급 조각

		CraftMaterial = 16,		// 제작 재료
		ArenaTicket = 17,		// 아레나 입장 티켓
		TowerRushTicket = 18,	// 타워러시 입장 티켓
		DefenseTicket = 19,		// 공성전 입장권
		DFEmblemPoint = 20,	//파멸의탑 문장포인트
		AlwaysEventToken = 21,// 상시이벤트 전용상점 화폐
		Ruby = 22,				// 루비
		Rune = 23,	// 결정체
		RuneMaterial = 24,	// 결정체 재료
		ConsumableItem = 25,	// 소비아이템
		SweepTicket = 26,		// 소탕권
		HeroMaterial = 27,		// 영웅 강화 재료
		PieceItem = 28,		// 조각 아이템
		OptionalCoupon = 29,	// 선택가능 1회성 쿠폰
		OptionalCouponGroup = 30,	// 선택가능 쿠폰 그룹
		Costume = 31,		// 코스튬
		CostumeEncPoint = 32,	// 코스튬 인첸트에 사용된 포인트
		HeroSoul = 33,	// 육체없는 영혼
		BossRaidPaidTicket = 34,// 월드보스 유료 티켓
		BossRaidCurTicket = 35,	// 월드보스 공짜 티켓
		WorldArenaHonorPoint = 36, //// 세계아레나 명예 포인트
		WorldArenaTicket = 37, // 세계아레나 입장할 수 있는 티켓
		MasterHero = 38,		// 마스터형 영웅
		Pet = 39,
		ShopMileage = 40,	// 상점 마일리지
		GuildCoin = 41, // 길드 코인
		Jewel = 42,	// 보석
		RenameCoupon = 43,	// 이름변경 쿠폰
		GrowthTicket = 44, // 그로스 방 유료 티켓
		RealTimeArenaHonorPoint = 45, // 실시간 아레나 명예 포인트
		RealTimArenaTicket = 46, // 실시간 아레나 티켓
		/// <summary>
		/// Max is one past the last real type; code bounding a loop or array by it must move it
		/// whenever a type is added.
		/// </summary>
		Max = 47,                         // MaxOver라고 보면 됨.

		// Reward kinds that only the guide quest table names (RenewalGuideQuestTable); they are not
		// server reward types, so they stand past Max. COSTUME is the costume reward above.
		COSTUME = Costume,
		MORTALMATERIAL = 48, CLASSMETERIAL, EMBLEM, BLOOD_PLEDGE,
		STAR_1, STAR_2, STAR_3, STAR_4, STAR_5, STAR_6, STAR_7, STAR_8, STAR_9, STAR_10,
		// Past every reward number: a currency the refusion cost names, and squares the lucky-dice
		// board leaves empty. No reward carries these numbers.
		StarlightStone,
		neverUsed1,
		neverUsed2,
		neverUsed3,
		neverUsed4,
		neverUsed7,

		// Names some screens use for the types above.
		Item_None = None,
		NONE = None,
		Coupon = RandomCoupon,
		Opcoupon = OptionalCouponGroup,
		Coin = Gold,
		Gem = Gems,
	}

	/// <summary>
	/// 재화 소비 타입
	/// </summary>
	public enum SpendFinanceType
	{
		/// <summary>
		/// Each member reuses the RewardType value, so a cast between the two enums keeps the same
		/// meaning; new currencies must copy their RewardType number here.
		/// </summary>
		Gold = RewardType.Gold,
		DPlayPoint = RewardType.DPlayPoint,
		Gems = RewardType.Gems,
		Clover = RewardType.Clover,
		HonorPoint = RewardType.HonorPoint,
		ArenaTicket = RewardType.ArenaTicket,
		TowerRushTicket = RewardType.TowerRushTicket,
		DefenseTicket = RewardType.DefenseTicket,
		DFEmblemPoint = RewardType.DFEmblemPoint,
		Ruby = RewardType.Ruby,
	}

	public enum TeamSquadSlot
	{ // shortName으로 TSS로 사용 한다.
		/// <summary>
		/// Slots start at 1, so an array indexed by slot needs MaxOver entries or an offset of one.
		/// </summary>
		Leader = 1,
		Supporter1 = 2, // 여기서부터 서포터
		Supporter2 = 3,
		Supporter3 = 4,
		Supporter4 = 5,
		/// <summary>
		/// MaxOver is one past the last slot, so the slot count is MaxOver - 1 = 5.
		/// </summary>
		MaxOver = 6,
	}
}
