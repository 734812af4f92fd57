namespace ServerCommon.RoomContents.BossRaid
{
    /// <summary>
    /// 게임 컨텐츠에서 구분되는 유닛의 종류를 나타냅니다.
    /// </summary>
    public enum UnitCategory
    {
        /// <summary>
        /// Player kinds run from 0 to 3; PC_General is the default value.
        /// </summary>
        PC_General, // 일반 캐릭터
        PC_Leader,  // 지휘관
        PC_Support, // 크루 전투 참여
        PC_Pet,     // 펫 예약 구분

        /// <summary>
        /// Enemy kinds begin at 11, so a range test such as value &gt;= 11 can separate enemies
        /// from players.
        /// </summary>
        Enemy_Normal = 11, // 일반 몬스터 (플레이어 강제 밀림 X; 이속 하락 X; 원거리 몬스터도 최대한 한계점까지 접근함.)
        Enemy_Elite, // 중간보스 (플레이어 강제 밀림 O; 이속 하락 O; 원거리 몬스터도 최대한 한계점까지 접근함.)
        Enemy_Boss, // 보스 몬스터 (플레이어 강제 밀림 IX; 이속 하락 O; 최대 6가지 스킬을 가지며, 대부분의 기술들은 active 기술로서 사용 가능함.)
        Enemy_Object,   // 레이드 지형 타일 
        
        /// <summary>
        /// AOE units are set apart at 101, away from both the player and enemy ranges.
        /// </summary>
        Enemy_AOE = 101, // AOE (에디터에서 신규 AOE 몬스터 추가 후 몬스터 정보를 수정하지 말고 개발자에게 요청할 것.)
    }
}
