using System;
using System.Xml.Serialization;

namespace ServerCommon.RoomContents
{
    /// Message에서 사용되는 모든 자료구조를 입력합니다.
    internal interface Samp_JSON_Conveter
    {
        /// <summary>
        /// Takes the message body as a JSON string and returns it as an untyped object, so the
        /// caller must cast it to the expected type.
        /// </summary>
        object Deserialize(string json);
    }


    /// <summary>
    /// Combat 에서 대미지 효과를 나타냅니다.
    /// </summary>
    public enum HitSkillEffectCategory
    {
        /// <summary>
        /// None is 0, the default for an unset field; the other categories sit at 1 and from 10001
        /// up, so these numbers must stay fixed on both client and server.
        /// </summary>
        None,

        // 즉발 대미지
        Instant_Damage = 1,
        
        // 디버프
        DeBuff = 10001,

        /// 군중 제어
        CC = 10002,

        // 도트(Damage Over Time)
        DoT = 10003
    }




    // PacketType은 code generation 없이 구현하기 위하여 수정이 불편할 것 같습니다

    /// <summary>
    /// RoomContents Message Type을 나타냅니다.
    /// </summary>
    public enum RCPacketType
    {
        //--- Reserved Packets (RoomContents 클래스 내부에서만 사용하는 패킷으로 사용자 입출력 스트림과는 무관.)

        FinAck = 0, // 패킷 받았다는 확인용 패킷
        /// <summary>
        /// Values 0 to 52 are set explicitly and must match between client and server; new packets
        /// take the next free number.
        /// </summary>
        CommonResponse = 1, // 공용 응답

        //--- Developers' Packets

        EnterRoomRequest = 2,
        EnterRoomResponse = 3,

        LeaveRoomRequest = 4,
        LeaveRoomResponse = 5,

        PlayerEntranceNotification = 6,  // 외부인 들어옴 알림
        PlayerLeaveNotification = 7,     // 외부인 나감 알림
        StartCombatNotification = 8,    // 구버젼 또는 사용하지 않음

        ReadyCombatRequest = 9,
        ReadyCombatResponse = 10,
        PlayerReadyCombatNotification = 11, // 외부인이 전투 준비 완료됨 알림

        StartCombatRequest = 12,        // 구버젼 또는 사용하지 않음
        StartCombatResponse = 13,       // 구버젼 또는 사용하지 않음

        TestEnterRoomRequest = 14,      // 방 입장 임시 테스트 메시지
        TestEnterRoomResponse = 15,

        KickPlayerRequest = 16,
        KickPlayerResponse = 17,
        KickPlayerNotification = 18, //특정 플레이어 강제 나감 = Cliet를 위해서 우선 작성한다.

        SuccessfulEntryPlayer = 19,

        StartInGameCombatNotification = 20,    // 게임 모드 시작시 초기 정포를 보낸다.

        KeepAlive = 21,

        RefreshRoomContextRequest = 22,
        RefreshRoomContextResponse = 23,

        EndCombatNotification = 24,        // 전투 종료 = 동시에 방종료가 일어난다.

        ChooseAdditoryRewardRequest = 25,
        ChooseAdditoryRewadResponse = 26,

        PlayerSystemStatusPushing = 27,
        PlayerSystemStatusNotification = 28,

        RefreshInGameRequest = 29,
        RefrershInGameResponse = 30,

        CenemaMovieOnOffRequest = 31,
        CenemaMovieOnOffResponse = 32,
        CenemaMovieOnOffNotification = 33,

        ProgressCombatNotification = 34,

        CheckPingStatusRequest = 35,
        CheckPingStatusResponse = 36,

        MissionCompleteNotification = 37,
        RefreshPartyStateNotification = 38,

        BuySelectedItemRequest = 39,            //아이템 구매 리퀘스트
        BuySelectedItemResponse = 40,

        TryAgainPlayRequest = 41,            //다시 하기 리퀘스트
        TryAgainPlayResponse = 42,

        ChangePlayerStateNotification = 43,        //플레이어 상태 변경 노티피케이션

        PossibleTryAgainPlayNotification = 44,  //다시하기 상태임을 통보

        CheckTryAgainPlayRequest = 45,       //다시하기에 들어갈 수 있는지 여부
        CheckTryAgainPlayResponse = 46,      

        SetAIPlayerRequest = 47,         //AI로 전투 진행 ON OFF
        SetAIPlayerResponse = 48,
        SetAIPlayerNotification = 49,

        CancelChooseRewardRequest = 50,     //리워드 선택 취소
        CancelChooseRewardResponse = 51,

        SetWaitForTryAgainNotification = 52, //다시하기를 실행 중입니다 통보



        //--- ComEvt Packets (내부 월드서버끼리 공유하는 메시지 범위. 100000~(1부터 intEvtMax) ).
        ComEvt_StartID = 100000,
        /// <summary>
        /// Members without a value count up from ComEvt_StartID, so MoveForward is 100001, MoveStop
        /// 100002, and so on. Inserting a member shifts every later number.
        /// </summary>
        MoveForward,
        MoveStop,
        MoveTrace,
        SkillCasting,

        // 타게팅  스킬 발동
        SkillActivating,

        // 타게팅 변경 싱크
        UpdateTarget,

        // 아래는 HitSkillEffects Packets ( HitSkillEffectsCategories 로 분류된 스킬 효과 클래스 )

        // 즉발 대미지
        HitSkillEffects_DealtDamage,


        
        /// <summary>
        /// This is a member of the 100000 range; its number follows only from its position, so
        /// reordering breaks peers that still use the old numbers.
        /// </summary>
        HitSkillEffects_Healing,            // !!HP HealingCategory 

        // Resurrection( 부활 )
        HitSkillEffects_Resurrection,

        // DoT ( 도트 디버프 ) 
        HitSkillEffects_HaveDoT,

        // CC (군중 제어; 어그로 드랍)
        HitSkillEffects_HaveCC,

        
        // DoT 제거 effect
        HitSkillEffects_RemoveDoT,

        // CC 제거 effect
        HitSkillEffects_RemoveCC,

        // DeBuff (디버프) effect
        HitSkillEffects_HaveDeBuff,

        // DeBuff 제거 effect
        HitSkillEffects_RemoveDeBuff,

        // Buff (버프) effect
         HitSkillEffects_HaveBuff,

        // Buff 제거 effect
        HitSkillEffects_RemoveBuff,

        // 스킬 시전 중 이동 중
        MovingSkillActivating, 

        // 근거리 타게팅 변경 싱크  (테스트용)
        LockOnTarget,


        // AOE ( 광역기 )
        AOECreation,

        // 클라이언트 컴포넌트가 보낸 어그로 갱신 명령
        UpdateAggroStatus,

        // 비행 중
        MoveToSky,

        // 착륙 중
        MoveToLanding,

        /// <summary>
        /// The Creation/Deletion pairs keep their order so the deletion code is always one more
        /// than the creation code.
        /// </summary>
        ObjectUnitCreation,
        ObjectUnitDeletion,

        SupporterSummon,
        HitSkillEffects_HaveDeath,
        
        HitSkillEffects_Interrupted,
        UpdatePosition,

        BroadCastCustomMSG,

        RefreshInfo,

        SuccessDodgeHostileSkill,
        SuccessResistHitSkillEffects,

        Burrow,
        UnBurrow,

        KNockBack,

        // 일반 지형 타일
        ProjecTileCreation,
        ProjecTileDeletion,

        // 지상형 타일타일
        GroundUnitCreation,
        GroundUnitDeletion,

        ShowGuide,

        // for Enemy
        ShieldCreation,
        /// <summary>
        /// This range must end below 150000, or the last members would collide with
        /// PlayerComEvt_StartID.
        /// </summary>
        ShieldDeletion,

        //--- PlayerComEvt Packets ( 150000~ )  ( Player의 GamePlayComponent 에서 사용하는 패킷 _ Player의 현재 상태를 나타내는  animation 과 movement에서 사용하는 ComEvt Packet )
        PlayerComEvt_StartID = 150000,


        // 아군에게 즉발 대미지
        HitSkillEffects_TryDealtDamage,

        /// <summary>
        /// Values here count up from 150000, so HitSkillEffects_TryDealtDamage is 150001 and this
        /// is 150002.
        /// </summary>
        HitSkillEffects_TryHealing,        //!!HP Healing Type 패킷 Serialize 


        // 스킬 사용
        // <remarks>보통 TryDealtDamage, HaveDoT, HaveCC에서 발생합니다.</remarks>
        UsingSkill,

        HitSkillEffects_TryResurrection,

        
        HitSkillEffects_TryInflictDoT,  // DoT 상태 이상 부여

        HitSkillEffects_TryInflictCC, // CC 상태 이상 부여

        // 캐릭터 회전
        CharacterRotate,

        // 적에게 디버프 스킬 사용
        HitSkillEffects_TryInflictDeBuff,

        HitSkillEffects_TryApplyBuff,      //!!Buff Category

        // 캐릭터 소비 아이템 사용
        UsingItem,

        /// <summary>
        /// Marked ETC but still numbered in the 150000 range, after UsingItem.
        /// </summary>
        CureAilment,       // !!ETC 

        HitSkillEffects_TryProvoke,

        UsedItem,

        HitSkillEffects_TryInterrupt,

        HitSkillEffects_TryDecAggro,

        //물약으로 상태이상 치료 시도
        HitSkillEffects_TryCureAilment,

        HitSkillEffects_AutoResurrection,
        /// <summary>
        /// This is the last auto-numbered member before the explicit 200000; any new member must
        /// still land below that.
        /// </summary>
        UsingSkillAck,
        //--- Misc. Packets ( AI & Quest & Random value deliver etc.. ) ( 200000~ )
        ETC_StartID = 200000,   // Etcs... ( 기타.. )
        /// <summary>
        /// ChatSpeaking gets 200001 automatically; TestEndCombat is pinned to 200002 right after
        /// it, so no member can be inserted between them.
        /// </summary>
        ChatSpeaking,           // Etcs ( ChatSpeaking )
        TestEndCombat = 200002, // 테스트용

        //----Troop defense 패킷 입니다.
        TDC_StartID = 300000,
        /// <summary>
        /// TDC_SetTactics is 300001.
        /// </summary>
        TDC_SetTactics,
    }
}
