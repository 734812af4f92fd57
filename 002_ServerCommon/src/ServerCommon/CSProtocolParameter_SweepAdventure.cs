/*
 * Defines the result shared by sweep runs, plus request/result pairs for resetting a dungeon's
 * sweep count and for auto-clearing scenario stages. The sweep result bundles everything a run can
 * change in one message. That covers player level, added and resynced currency, and gained runes,
 * heroes, items, jewels and pets. It also covers hero and pet growth, guide quest and mission
 * progress, and material inventories. Every list starts empty, and only the guerrilla cash event
 * objects start as null.
 */
using ServerCommon.CashProduct;
using ServerCommon.Encryption;
using ServerCommon.Jewels;
using ServerCommon.Pets;
using ServerCommon.Runes;
using System.Collections.Generic;

namespace ServerCommon
{
    //공통 스위핑 파라미터
    public class SweepAdventureResultParameter
    {
        public PlayingPlayerLevelStatus curPlayerLevelStatus = new PlayingPlayerLevelStatus();
        public bool bPlayerLvUp = false;
        public int playerLvUpReward_Dia = 0;
        public int playerLvUpReward_Key = 0;

        //보상 획득
        public FinanceParameter addfinance = new FinanceParameter();
        /// <summary>
        /// This is a separate object from addfinance above, which the existing comment ties to
        /// reward gain.
        /// </summary>
        public FinanceParameter syncfinance = new FinanceParameter();
        public SuppliesParameter syncsupplies = new SuppliesParameter();
        public int clearGold = 0;
        public int gainGold = 0;
        public List<RewardValueDesc> sweepRewards = new List<RewardValueDesc>();
        public List<RuneArticle> gainRunes = new List<RuneArticle>();
        public List<HeroCompanion> gainHeroes = new List<HeroCompanion>();
        public List<EquipItemContext> gainItems = new List<EquipItemContext>();
        public List<JewelPrime> gainJewels = new List<JewelPrime>();
        public SweepAdventureStatus sweepstatus = new SweepAdventureStatus();

        //영웅성장
        public List<HeroCompanion> playedHeroes = new List<HeroCompanion>();
        /// <summary>
        /// Holds hero management indices, wrapped as Numeric64, beside the played hero list.
        /// </summary>
        public List<Numeric64> firstFullLvHeroManidxList = new List<Numeric64>();

        //가이드 추종 상태 갱신을 위한 부분. 
        public bool bGuarrilaCashEvent = false;//게릴라캐시이벤트 가능 진입 여부
        /// <summary>
        /// Both guerrilla event objects are null by default, so the bGuarrilaCashEvent flag is the
        /// field to test before reading them.
        /// </summary>
        public EventCashProductSaleDesc guarrilaCashEventInfo = null;//게릴라캐시이벤트 보여줘야할 정보
        public EventCashProductDesc guarrilaCashEventProductInfo = null;
        public bool bTakeGuideQuest = false;//진행중인 가이드 미션을 전부 완료
        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();//진행한 가이드 미션
        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들

        //20140528_전투 체력고정 물약 인벤또 관리 요청
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();

        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();

        public List<PetCompanion> add_pets = new List<PetCompanion>();
        /// <summary>
        /// prePetList and playedPetList are separate lists of the same PetCompanion type.
        /// </summary>
        public List<PetCompanion> prePetList = new List<PetCompanion>();
        public List<PetCompanion> playedPetList = new List<PetCompanion>();
        public List<Numeric64> firstFullLvPetManidxList = new List<Numeric64>();

        //펫 스킬 보충권 획득
        public PetAbilitySupplementReward PASRewards = new PetAbilitySupplementReward();
    }

    //SweepAdventure를 초기화하는 프로토콜
    public class InitSweepAdventureCountRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// didx selects the dungeon whose sweep count is reset. The result returns the updated
        /// finance and sweep status.
        /// </summary>
        public int didx;
    }

    public class InitSweepAdventureCountResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public SweepAdventureStatus sweepstatus = new SweepAdventureStatus();
    }


    //스테이지 자동 클리어( 재화를 이용해 현재 진행할수 있는 최고 스테이지의 소멸시간 제거)
    public class ScenarioAutoClearRequestParameter : ClientProtocolGenenal
    {
    }

    public class ScenarioAutoClearResultParameter
    {
        /// <summary>
        /// Defaults to 0 with an empty record list and mission list.
        /// </summary>
        public int maxclearlevel = 0;
        public List<AdventureLevelRecord> advrecords = new List<AdventureLevelRecord>();
        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들
    }

}
