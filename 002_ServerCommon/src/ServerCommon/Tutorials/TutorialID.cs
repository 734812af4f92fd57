
namespace ServerCommon.Tutorials
{
    //Tutorial별 고유 ID 
    /// <see cref="BaseResource.TutorialBase"/>
    public enum TutorialID
    {
        /// <summary>
        /// Every ID is set explicitly because the number identifies the tutorial, so renaming a
        /// member is harmless but changing a number is not.
        /// </summary>
        None = 0,
        InGameBasicPlay = 1,
        SetupTeam = 2,
        ScenarioMode = 3,
        ManageHero = 4,
        AutoCombat = 5,
        CompanyHelper = 6,
        Equip = 7,
        EnchatingHero = 8,
        CompositionHero = 9,
        EquipCrafting = 10,
        TowerRush = 11,
        PickRandomHeroByGem = 12,
        Arena = 13,
        ExplainTowerRush = 14,
        StartTouchHeroAndEquipButton = 15,
        StartTouchEnchantButton = 16,
        StartScenarioTouchLead = 17,
        StartLeadShopButtonTouch = 18,
        StartGuildWarTutorial = 19,
        DefenceTutorial = 20,
        HeroDungeonTutorial = 21,
        ExHeroDungeonTutorial = 22,
        ScenarioExpention_1 = 23,
        /// <summary>
        /// Steps 24 and 25 are two stages of the same feature and are kept next to each other.
        /// </summary>
        Awakening_1 = 24, //각성 1단계
        Awakening_2 = 25, //각성 2단계
        CostumeTutorial_NewItem = 26, //코스튬 튜토리얼. 코스튬 받으면
        CostumeTutorial_HeroList = 27, //캐릭터 선택창
        CostumeTutorial_Setting = 28, //코스튬 탈착 튜토
        CostumeTutorial_Buy = 29, //코스튬 구매
        BossRaid_Menu = 30, //보스 레이드 메뉴
        BossRaid_ReadyBaseInfo = 31, //준비사항 정보
        BossRaid_TeamSetting = 32, //팀 설정
        BossRaid_ReadyRaidInfo = 33,  //준비사항2
        BossRaid_Store = 34, //상점
        Arena_Menu = 35, //아레나
        Arena_Defense = 36, //수비팀 편성
        Arena_MatchList = 37, //결투하기
        Arena_ChallengeReady = 38, //도전 준비(승리 보상 안내)
		/// <summary>
		/// 39 is never assigned, so numbering skips from 38 to 40; code that loops over the range 1
		/// to 67 must allow for the gap.
		/// </summary>
		TowerRushRenwal_Enter = 40, //타워러시 리뉴얼 시작
        TowerRushRenwal_Boss = 41, //타워러시 보스 스킬
        TowerRushRenwal_Shop = 42, //타워러시 보스 상점 + 폭파옵션
        HeroSuperAwakening = 43, //캐릭터 초월(각성)
        AwakeningDungeon_Enter = 44, //각성석던전 진입
        SuperAwakeningDungeon_Enter = 45, //초월석던전 진입
        SuperAwakeningDungeon_TeamSetting = 46, //초월석 던전 팀편성
        ScenarioAutoClear = 47, //시나리오 자동 소탕
        Exploration = 48, //탐험 진행
        PersonalVendor = 49, //거래상점 튜토리얼
        VortexDungeon_Enter = 50, //소용돌이 던전 진입
        VortexDungeon_Ready = 51, //소용돌이 던전 준비
        /// <summary>
        /// These have the same Korean labels as 50 and 51 but are separate IDs for the Twist
        /// dungeon.
        /// </summary>
        TwistDungeon_Enter = 52, //소용돌이 던전2 진입
        TwistDungeon_Ready = 53, //소용돌이 던전2 준비
        Guild_Lobby = 54, //길드로비 튜토리얼
        TowerRushV2_Select = 55, //타워러시 V2 난이도 선택
        /// <summary>
        /// 56 to 65 form a group of guild-lobby guide steps, one for each content menu.
        /// </summary>
        Guide_TowerRush = 56, //길드로비 길드원 타워러시 튜토
        Guide_Exploration = 57, //길드로비 길드원 탐험 튜토
        Guide_VortexDungeon = 58, //길드로비 길드원 소용돌이 튜토
        Guide_PersonalVendor = 59, //길드로비 길드원 상점 튜토
        Guide_Arena = 60, //길드로비 길드원 아레나 튜토
        Guide_AwakeningDungeon = 61, //길드로비 길드원 각성 튜토
        Guide_BossRaid = 62, //길드로비 길드원 보스레이드 튜토
        Guide_TwistDungeon = 63, //길드로비 길드원 트위스트 튜토
        Guide_SuperAwakeningDungeon = 64, //길드로비 길드원 초월 튜토
        Guide_TowerFortress = 65, //길드로비 길드원 타워요새 튜토

        TowerRush_Fortress_Select = 66, //항구도시 입구

        /// <summary>
        /// The highest ID here is 67; a new tutorial takes the next number.
        /// </summary>
        RealTimeArenaTutorial = 67,
        /// <summary>Older names: NONE is None; Tutorial is the defense-team tutorial the arena defense setting screen runs.</summary>
        NONE = None,
        Tutorial = Arena_Defense,
    }
}
