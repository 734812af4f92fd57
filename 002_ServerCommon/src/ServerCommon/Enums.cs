namespace ServerCommon
{
	// ImsManager 에서는 들어오는 값은 스네이크 케이스의 소문자(OS 체크용)
	// 나가는 값은 AP(안드로이드), GO(IOS)
	public enum ImsMktType
	{
		/// <summary>
		/// Members have no explicit values, so AP is 0 and GO is 1; reordering or inserting members
		/// changes the numbers sent between client and server.
		/// </summary>
		AP,
		GO,
	}
	
	
	/// <summary>
	/// Implicit values: Social is 0 and Game is 1.
	/// </summary>
	public enum FriendCategory
	{
		Social, //	친한 친구 정책	소셜
		Game,   //	유저간 도움 관계	게임
	}
	
	public enum FriendShipAchievementTaskType
	{
		SocialFriendInvitation = 1,
		RecommenderReceiving = 2,
	}
	

	/// <summary>
	/// none is 0, so a default-initialised field reads as none rather than melee.
	/// </summary>
	public enum HeroAttackType
	{
		none,
		NONE = none,
		melee,
		range,
	}
	
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 matches no category and can mark an unset
	/// item.
	/// </summary>
	public enum ItemCategos
	{
		Equipments = 1,
		AdventureBooster = 2,
		Material = 3,
		TowerPiece = 4,
		DefenseBooster = 5,
		HeroMaterial = 6,
		ConsumeItem = 7,
		HeroSoul = 8,
	}
	
	/// <summary>
	/// Values are sparse on purpose: Event is 11 and GuideQuest is 21, leaving room for new
	/// categories in each band without renumbering existing ones.
	/// </summary>
	public enum MissionJournalCategory
	{
		None = 0,
		Daily = 1,
		Weekly = 2,		//Avenger Event
		Achievement = 3,
		Monthly = 4,	//Avenger Event
		Event = 11,
		GuideQuest = 21,		//가이드퀘스트 이벤트
	}
	
	/// <summary>
	/// none is 0 and all is 4; new roles added before all would shift its value.
	/// </summary>
	public enum HeroCombatRoleType
	{
		none,
		NONE = none,
		atk,
		def,
		sup,
		all,
	}
	
	/// <summary>
	/// Values start at 1, so 0 is not a valid multiplier result.
	/// </summary>
	public enum ExpMulResult
	{
		Normal = 1,	//	일반
		Rare = 2,	//	레어
		Supper = 3, //	슈퍼
	}
	
	/// <summary>
	/// Implicit numbering runs across all groups: OK 0, NeedNickName 1, NeedFirstHero 2, CSBlock 3,
	/// StrongBlock 4, InMovingData 5, RemovedByUseOldTransition 6, RemovedByUseNewTransition 7.
	/// Inserting a member anywhere renumbers every member after it.
	/// </summary>
	public enum GState
	{
		// GameServer에서 게임 서버의 이동을 허락하지 않는 경우
		OK,	// OK 상태.
		NeedNickName,		// 신규 유저 : 닉네임 정의 없는 유저
		NeedFirstHero,		// First 유저 : 첫 번째 영웅 선택 안한 유저
		
		// 게임 서버 이동 없이 게임 셧다운
			CSBlock, 			//	고객지원차단	유저 차단
			StrongBlock,		//	강차단	유저 차단
			
		InMovingData,		// 부분 차단 : 게임이 이동 금지 상태일 때
		RemovedByUseOldTransition, // 이미 이관처리가 완료 되었지만, 예외(구계정)처리
		RemovedByUseNewTransition, // 이미 이관처리가 완료 되었고, 바로 신계정 몫을 참조
	}
	
	/// <summary>
	/// Wait is 0, so an uninitialised state reads as waiting.
	/// </summary>
	public enum FusionEventState
	{
		Wait,
		InEvent,
		InEndNear,
		initial,
		/// <summary>Older names of Wait: the event has not begun.</summary>
		Ready = Wait,
		BeforeStart = Wait,
	}
	
	/// <summary>
	/// none is 0; the named types run 1 to 6 in declaration order.
	/// </summary>
	public enum HeroSynastryType
	{
		none,
		Creation,
		Destruction,
		Peace,
		Justice,
		DevilKing,
		Faith,
	}
}
