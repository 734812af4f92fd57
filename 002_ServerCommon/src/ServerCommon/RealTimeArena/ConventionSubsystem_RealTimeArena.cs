namespace ServerCommon.RealTimeArena
{
	public enum ActType
	{
		/// <summary>
		/// Numbering differs from RoomContents.ActType, which shares the name; values must not be
		/// mixed between the two.
		/// </summary>
		CommonAttack = 0,		// 통상 공격
		PrimarySkill1 = 1,		// 액티브 스킬(1)
		PrimarySkill2 = 2,		// 액티브 스킬(2)
		AwakeningSkill1 = 3,	// 각성 스킬(1)
		AwakeningSkill2 = 4,	// 각성 스킬(2)
		RealTimeArenaSkill1 = 5,	// 실시간 아레나(1)
		RealTimeArenaSkill2 = 6,	// 실시간 아레나(2)
		/// <summary>
		/// NONE is 20000, clear of real action values.
		/// </summary>
		NONE = 20000,
	}

	public enum DamageType
	{
		/// <summary>
		/// Trouble is 0, so an unset damage type reads as a miss.
		/// </summary>
		Trouble = 0,	// 미스
		Heal,			// 회복
		Damage,			// 대미지
	}

	/// <summary>
	/// 메인 대미지 리시버의 상태
	/// </summary>
	public enum MainState
	{
		/// <summary>
		/// Alive is the default 0.
		/// </summary>
		Alive = 0,			// 살아있음
		Dead = 1,			// 죽음
		InResurrect = 2,	// 부활중
	}

	public enum MemberState
	{
		/// <summary>
		/// Starting is the default 0.
		/// </summary>
		Starting,	// 시작멤버
		Backup		// 후보멤버
	}

	public enum RTArenaPacketType
	{
		/// <summary>
		/// 0 answers acks that have no matching request number.
		/// </summary>
		FinAck = 0,  // 대응되는 Req 프로토콜 넘버가 없는 Ack 처리를 위한 프로토콜 넘버
		CommonResponse = 1,
		CheckPing = 2,
		DisconnectUserNotification = 3,
		ReConnectRequest = 4,
		ReConnectResponse = 5,
		ReConnectNotification = 6,
		SyncCombatData = 7,                 ////매칭 성공한 유저 2명이 자신들의 정보를 서로 공유하기 위한 프로토콜
		SyncCombatDataNotification = 8,     ////매칭 성공한 유저 2명이 자신들의 정보를 서로 공유하기 위한 프로토콜

		BackOutRequest = 9,

		BackOutResponse = 10,

		SyncSelectBanDataRequest = 11,	// 두 유저의 정보 가져오기 요청
		SyncSelectBanDataResponse = 12,	// 두 유저의 정보 가져오기 응답
		NoGameNotification = 13,			// 경기 종료(플레이어 연결 끊김 처리로 인해 무승부)


		//PrototolNo.100~, 매칭 방 진입, 종료를 위한 방이다.
		EnterRoomRequest = 100,
		/// <summary>
		/// Room protocol numbers sit in the 100 band, in request, response and notification
		/// triples.
		/// </summary>
		EnterRoomResponse = 101,
		EnterRoomNotification = 102,

		ReadyHeroSelectRequest = 103,
		ReadyHeroSelectResponse = 104,
		ReadyHeroSelectNotification = 105,

		HeroSelectRequest = 110,
		HeroSelectResponse = 111,
		HeroSelectNotification = 112,

		HeroBanRequest = 120,
		HeroBanResponse = 121,
		HeroBanNotification = 122,

		ReadyCombatRequest = 130,	//상대와 씬 동기화 처리를 위한 프로토콜
		ReadyCombatResponse = 131,
		StartCombatNotification = 140,	//두 유저의 씬 동기화가 완료된후 경기 시작에 관한 알림 프로토콜

		LoadComplete = 150,

		StartInGameCombatNotification = 160,//양쪽 유저가 씬 동기화를 완료후 양쪽 유저의 로딩이 완료되었음을 통지하는 프로토콜.이 프로토콜 이후 전투가 시작된다.



		//PrototolNo.300~, 전투를 위한 프로토콜

		MoveForward = 300,            //통지 전방으로 이동
		/// <summary>
		/// Combat protocol numbers sit in the 300 band.
		/// </summary>
		MoveStop = 301,               //통지 이동 멈춤
		CharacterRotate = 302,        //통지 캐릭터 로테이션
		UpdatePosition = 303,         //통지 위치 갱신
		UsingSkill = 304,             //통지 스킬 사용        
		SpecialSkillRequest = 310,    //요청 특수 스킬 사용(ult1 do)
		SpecialSkillResponse = 311,   //응답 특수 스킬 사용(ult1 do)

		SpecialSkillNotification = 312,    //응답 특수 스킬 사용(ult1 do)

		Damage = 320,   //통지 대미지
		DamageEffect = 321,
		HeroAniState = 322, //통지 캐릭터 에니 상태

        TimeSync = 323, // 클라이언트 타임 스탬프 Delta Time 1회 송신
        CombatPause = 324, // 실시간 아레나 서버 전투 정지 프로토콜

        HeroTag = 350,  // Hero Tag 프로토콜

        CombatResult = 380,
        CombatResultNotification = 381,	// 통지, 결과의 마지막 처리 함수 불러내기

        /// <summary>
        /// TimeScale sits alone at 1003, outside the room and combat bands.
        /// </summary>
        TimeScale = 1003,

    }

	public enum RealTimeArenaCombatResult
	{
		/// <summary>
		/// Lose is 0, so an unset result reads as a loss.
		/// </summary>
		Lose,
		Win,
		Draw,
	}

	/// <summary>
	/// 매치가 종료되는 이유
	/// </summary>
	public enum RealTimeArenaMatchResultType
	{
		/// <summary>
		/// GeneralMatchResult is the default 0.
		/// </summary>
		GeneralMatchResult,
		LoadingTimeOutResult,
	}
	public enum RealTimeArenaState
	{
		/// <summary>
		/// Implicit 0 to 3 in season-end order.
		/// </summary>
		InPlay =0,
		EndAsWaitReport,
		EndAsInReport,
		EndAsWaitNewSeason
	}
}
