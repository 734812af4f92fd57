/*
 * Holds the player state sent on entering the lobby, plus classes describing a
 * purchase-accumulation event: its period, price-to-point entries and point-range reward tiers.
 * EnterLobbyContext is filled in one pass from an EnterLobbyResultParameter. Packet-form
 * collections of heroes, runes, equipment and several item lists are unpacked element by element
 * through each packet's Get(). Most other fields take src's value or object reference directly.
 * The accumulation types come in two shapes: localized *Data classes keyed by evtidx, whose
 * GetClone makes an independent copy, and single-title *Info classes with the same point and
 * reward layout.
 */
using System.Collections.Generic;
using ServerCommon.Runes;
using ServerCommon.TowerRush;
using ServerCommon.Guild;
using ServerCommon.AlwaysEvent;
using ServerCommon.Pets;
using ServerCommon.Jewels;
using ServerCommon.HeroTeamBuff;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.WorldArena;
using ServerCommon.CashProduct;
using ServerCommon.Exploration;
using ServerCommon.LuckyDice;
using ServerCommon.GiftBox;
using ServerCommon.ArenaTournament;
using ServerCommon.Costume;

namespace ServerCommon
{
    /// <summary>
    /// Field initializers give every member an empty default, but the constructor replaces most
    /// reference fields with src's own objects. The seven packet-converted lists instead keep their
    /// initializer list and are filled by appending.
    /// </summary>
    public class EnterLobbyContext
    {
        public PlayingPlayerLevelStatus curPlayerLevelInfo = new PlayingPlayerLevelStatus();
        public PlayerPrimeDesc primeInfo = new PlayerPrimeDesc();
        public FinanceParameter finance = new FinanceParameter();

        public PlayerTowerRushStatus tower_status = new PlayerTowerRushStatus();
        public ServerCommon.WorldArena.WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();
        public System.Collections.Generic.List<PlayerBuffDesc> playerbufflist = new System.Collections.Generic.List<PlayerBuffDesc>();

        public bool bFirst;

        public int heroMaxCapacity;
        public List<HeroCompanion> heroes = new List<HeroCompanion>();

        public List<Numeric64> lockedHeromanidxList = new List<Numeric64>();

        public int runeMaxCapacity;
        public List<RuneArticle> runes = new List<RuneArticle>();

        public List<TeamSquadParameter> teams = new List<TeamSquadParameter>();

        public int itemMaxCapacity;
        public List<EquipItemContext> items = new List<EquipItemContext>();

        public List<ProgressFestival> progressFestivalList = new List<ProgressFestival>();

        public bool bThanksClover;
        public int thanksCloverCnt;
        public int addThanksClovers;

        public int usingTeamIdx;

        public string chatserver_ip;
        public int chatserver_port;

        public int newMsgCnt;
        public int newHCBookCnt;
        public int newMissionReward;
        public int newAcheiveReward;
        public int newFriends;

        public byte prevRank;
        /// <summary>
        /// Starts as CHALLENGER_UN_RANK, but the constructor replaces it with src.arenaGrade.
        /// </summary>
        public WorldArenaGrade arenaGrade = WorldArenaGrade.CHALLENGER_UN_RANK;
        public int remainDiceTime;
        /// <summary>Seconds until the hero ascension's next plan (HeroAscensionPlanStatus.remainTime).</summary>
        public int haRemainTime;

        //길드
        public bool bJoinGuild;
        public GuildDesc guildInfo = new GuildDesc();
        public bool bRecentGuildEvent;
        public GuildPersonalEvent guildeventInfo = new GuildPersonalEvent();
        public List<Guild.GuildBuffPrimeDesc> activatedguildbuffList = new List<Guild.GuildBuffPrimeDesc>();

        //상시
        public bool bOpenEventDungeon;
        public MinimumEventDesc alwaysEventDungeon = new MinimumEventDesc();

        public bool bOpenEventShop;
        public MinimumEventDesc alwaysEventShop = new MinimumEventDesc();

        //영웅의 달
        public bool bMonthOfHero;
        public MonthOfHeroInfo monthOfHeroInfo = new MonthOfHeroInfo();

        //서브시스템 개방 정보
        public List<ProtocolSubSystemControlDesc> subsysConList = new List<ProtocolSubSystemControlDesc>();

        //상시 프리미엄 캐비넷 정보
        public List<PremiumCabinetDesc> premiumcabinet = new List<PremiumCabinetDesc>();

        //이벤트 미션 진행 여부
        public bool bEventMission;
        public bool bNewGuideQuest;
        public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();


        //바로구매 다이아 추천 정보
        public NextDirectBuyKeyInfo nextbuykeyinfo = new NextDirectBuyKeyInfo();
        public NextDirectBuySweepTicketInfo nextbuysweepinfo = new NextDirectBuySweepTicketInfo();
        public NextDirectBuyBossRaidTicketInfo nextbuyraidticketinfo = new NextDirectBuyBossRaidTicketInfo();
        public List<NextDirectBuyItemInfo> nextbuyinfolist = new List<NextDirectBuyItemInfo>();

        //상점 개인거래주 진입 관련
        public bool bEnablePersonlVendor;
        public int PersonalVendor_MinULv;
        public int personlVendor_cooltimesecs;
        public bool bNewPersonalVendorProduct;
        //job_기간이벤트로 변환
        public int newEvtMiReward;

        //조각교환기능
        public bool bExchangePiece;
        public List<ItemArticle> piecelist = new List<ItemArticle>();

        //튜토리얼 진행단계
        public int curStep;

        //영웅재료 응축기 기능
        public List<ItemArticle> heroMaterialList = new List<ItemArticle>();
        public List<ItemArticle> CraftMaterialList = new List<ItemArticle>();

        //융합의 장
        public bool bFusionEvt;
        public int rt_FusionEvt;

        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();

        //탐험
        public List<ExplorationProgress> explorations = new List<ExplorationProgress>();
        public int ExplorationPlayerLevel;
        public bool bExploration;

        //야생의 행운 - 비밀의 방 주사위
        public LuckyDiceDesc luckyDiceDesc = new LuckyDiceDesc();
        public System.DateTime serverTime;

        //할인 페스티벌.
        public List<DiscountFestival> disfestivals = new List<DiscountFestival>();

        //황금의 상자
        public GiftBoxState GiftBoxState = new GiftBoxState();

        //코스튬관련
        public List<CostumeArticle> costumeList = new List<CostumeArticle>();
        public int nCostumeShop_Products;   //보유 매력적인 착장 수
        public int nCostumeShop_NewProduct; //매력적인 착장 신상품 going 여부.(>0 : going, =0 not )
        public bool bNext;
        public int rNextTime;
        //펫 관련
        public int petMaxCapacity;
        public List<PetCompanion> petList = new List<PetCompanion>();
        public List<Numeric64> lockedPetManidxList = new List<Numeric64>();
        public long shop_mileagePoint;

        //그로쓰캐쉬관련
        public GrowthCashPackageRewardTakeState growthcashtakeinfo = new GrowthCashPackageRewardTakeState();
        //도키도키100
        public DokiDokiCashPackageDesc dokistate = new DokiDokiCashPackageDesc();

        //코스튬 비노출
        public List<CostumeVisibleDesc> unvisiblelist = new List<CostumeVisibleDesc>();

        //this can be null
        public MonthlyCabinetDesc mcd;
        public int costume_discount_rate;

        //special skill imbue sale buff
        public SkillImbueSaleBuffInfo skillImbueSaleBuff = new SkillImbueSaleBuffInfo();

        public int GuildTreasureHunter_DoneCnt;

        public GrowthCashPackageRewardTakeState growthcash2takeinfo = new GrowthCashPackageRewardTakeState();

        public bool bOpenTournament;
        public int remainsec_OpenRound;
        public ArenaTournamentSeasonState state;

        //job_응축 도우미
        public bool iOSReviewMode;
        public List<RuneEvolutionAssistantPointDesc> pointlist = new List<RuneEvolutionAssistantPointDesc>();

        //job_인챈트
        public int jewelMaxCapacity;
        public List<JewelPrime> jewellist = new List<JewelPrime>();

        //job_영웅연구실
        public int TB_maxCount;
        public List<HeroTeamBuffDesc> TB_reglist = new List<HeroTeamBuffDesc>();
        public List<long> TB_achievementuidx = new List<long>();

        public bool bGrowthRoomNew;
        public List<Numeric64> growthRoom_herolist = new List<Numeric64>();

        //job_바로구매제한정보
        public bool bShopDailyBuyLimit;
        public int sdbl_RemainTimeSec;
        public List<ProtocolDailyActiveLimitContext> plimitlist = new List<ProtocolDailyActiveLimitContext>();

        public bool bNewGuideRwdPopup;

        public bool bGuest;
        public int LimitGuestUserState;

        /// <summary>
        /// Copying is shallow for most members: afterwards this context and src share the same
        /// lists and descriptor objects, so a change to, say, guildInfo or teams through either one
        /// shows through the other. Only heroes, runes, items, piecelist, heroMaterialList,
        /// CraftMaterialList and ConsumeItemCabinetList become new lists of converted elements.
        /// Every statement reads only src and writes one field or list, so their order carries no
        /// dependency. A null src throws on the first member read.
        /// </summary>
        public EnterLobbyContext(EnterLobbyResultParameter src)
        {
            curPlayerLevelInfo = src.curPlayerLevelInfo;
            primeInfo = src.primeInfo;
            finance = src.finance;
            tower_status = src.tower_status;
            arena_finance = src.arena_finance;
            playerbufflist = src.playerbufflist;

            bFirst = src.bFirst;

            heroMaxCapacity = src.heroMaxCapacity;
            // Each packet is unpacked with Get() and appended to the list the field initializer
            // created. An empty src.heroes therefore leaves heroes as an empty list, not null, and
            // a null src.heroes throws in the foreach.
            foreach (HeroCompanion.Packet h in src.heroes)
                heroes.Add(h.Get());

            lockedHeromanidxList = src.lockedHeromanidxList;

            runeMaxCapacity = src.runeMaxCapacity;
            foreach (RuneArticle.Packet r in src.runes)
                runes.Add(r.Get());

            // teams is taken by reference, so editing a squad through this context also changes
            // src.teams.
            teams = src.teams;

            itemMaxCapacity = src.itemMaxCapacity;
            foreach (EquipItemContext.Packet e in src.items)
                items.Add(e.Get());

            bThanksClover = src.bThanksClover;
            thanksCloverCnt = src.thanksCloverCnt;
            addThanksClovers = src.addThanksClovers;

            usingTeamIdx = src.usingTeamIdx;

            chatserver_ip = src.chatserver_ip;
            chatserver_port = src.chatserver_port;

            newMsgCnt = src.newMsgCnt;
            newHCBookCnt = src.newHCBookCnt;
            newMissionReward = src.newMissionReward;
            newAcheiveReward = src.newAcheiveReward;
            newFriends = src.newFriends;

            progressFestivalList = src.progressFestivalList;

            prevRank = src.prevRank;
            arenaGrade = src.arenaGrade;
            remainDiceTime = src.remainDiceTime;

            bJoinGuild = src.bJoinGuild;
            guildInfo = src.guildInfo;
            bRecentGuildEvent = src.bRecentGuildEvent;
            guildeventInfo = src.guildeventInfo;
            activatedguildbuffList = src.activatedguildbuffList;

            bOpenEventDungeon = src.bOpenEventDungeon;
            alwaysEventDungeon = src.alwaysEventDungeon;

            bOpenEventShop = src.bOpenEventShop;
            alwaysEventShop = src.alwaysEventShop;

            bMonthOfHero = src.bMonthOfHero;
            monthOfHeroInfo = src.monthOfHeroInfo;

            subsysConList = src.subsysConList;

            premiumcabinet = src.premiumcabinet;

            bEventMission = src.bEventMission;
            bNewGuideQuest = src.bNewGuideQuest;
            guideQuestList = src.guideQuestList;

            nextbuykeyinfo = src.nextbuykeyinfo;
            nextbuysweepinfo = src.nextbuysweepinfo;
            nextbuyraidticketinfo = src.nextbuyraidticketinfo;
            nextbuyinfolist = src.nextbuyinfolist;

            //shop
            bEnablePersonlVendor = src.bEnablePersonlVendor;
            PersonalVendor_MinULv = src.PersonalVendor_MinULv;
            personlVendor_cooltimesecs = src.personlVendor_cooltimesecs;
            bNewPersonalVendorProduct = src.bNewPersonalVendorProduct;
            //job_기간이벤트로 변환
            newEvtMiReward = src.newEvtMiReward;

            //조각교환기능
            bExchangePiece = src.bExchangePiece;
            // Same unpack-and-append pattern as heroes; piece entries arrive as ItemArticle
            // packets.
            foreach (ItemArticle.Packet i in src.piecelist)
                piecelist.Add(i.Get());

            // curStep is a plain int copy; the second semicolon is an empty statement and does
            // nothing.
            curStep = src.curStep; ;//튜토리얼 진행단계

            //영웅재료 응축기 기능
            foreach (ItemArticle.Packet i in src.heroMaterialList)
                heroMaterialList.Add(i.Get());

            // The crafting materials go into their own list, kept apart from heroMaterialList even
            // though both hold ItemArticle values.
            foreach (ItemArticle.Packet i in src.CraftMaterialList)
                CraftMaterialList.Add(i.Get());

            bFusionEvt = src.bFusionEvt;//융합의 장
            rt_FusionEvt = src.rt_FusionEvt;

            foreach (ItemArticle.Packet r in src.ConsumeItemCabinetList)
                ConsumeItemCabinetList.Add(r.Get());

            //job_탐험
            explorations = src.explorations;
            ExplorationPlayerLevel = src.ExplorationPlayerLevel;
            bExploration = src.bExploration;

            luckyDiceDesc = src.luckyDiceDesc;

            serverTime = src.serverTime;

            //job_할인페스티벌.
            disfestivals = src.disfestivals;

            //job_황금의 상자
            GiftBoxState = src.GiftBoxState;

            //코스튬
            costumeList = src.costumeList;
            nCostumeShop_Products = src.nCostumeShop_Products;
            nCostumeShop_NewProduct = src.nCostumeShop_NewProduct;
            bNext = src.bNext;
            rNextTime = src.rNextTime;

            //펫
            petMaxCapacity = src.petMaxCapacity;
            // Unlike heroes, pets are not converted, so petList is the same list object as
            // src.petList.
            petList = src.petList;
            lockedPetManidxList = src.lockedPetManidxList;

            growthcashtakeinfo = src.growthcashtakeinfo;

            shop_mileagePoint = src.shop_mileagePoint;
            dokistate = src.dokistate;
            unvisiblelist = src.unvisiblelist;
            mcd = src.mcd;

            costume_discount_rate = src.costume_discount_rate;
            skillImbueSaleBuff = src.skillImbueSaleBuff;

            GuildTreasureHunter_DoneCnt = src.GuildTreasureHunter_DoneCnt;

            bOpenTournament = src.bOpenTournament;
            remainsec_OpenRound = src.remainsec_OpenRound;
            state = src.state;

            growthcash2takeinfo = src.growthcash2takeinfo;

            iOSReviewMode = src.iOSReviewMode;
            pointlist = src.pointlist;

            jewelMaxCapacity = src.jewelMaxCapacity;
            jewellist = src.jewellist;

            TB_maxCount = src.TB_maxCount;
            TB_reglist = src.TB_reglist;
            TB_achievementuidx = src.TB_achievementuidx;

            bGrowthRoomNew = src.bGrowthRoomNew;
            growthRoom_herolist = src.growthRoom_herolist;

            bShopDailyBuyLimit = src.bShopDailyBuyLimit;
            sdbl_RemainTimeSec = src.sdbl_RemainTimeSec;
            plimitlist = src.plimitlist;

            bNewGuideRwdPopup = src.bNewGuideRwdPopup;

            bGuest = src.bGuest;
            LimitGuestUserState = src.LimitGuestUserState;
        }
    }

    /// <summary>
    /// Pairs a price string with the point value it is worth in the event.
    /// </summary>
    public class PurchaseAccumulationEventPointInfo
    {
        public string priceinfo; //USD_0.99 이런 형식이다.
        public int point;
    }

    /// <summary>
    /// A reward tier identified by orderid that covers the point span from startpoint to endpoint,
    /// with rlist holding that tier's rewards.
    /// </summary>
    public class PurchaseAccumulationEventRewardInfo
    {
        public int orderid;

        public int startpoint;
        public int endpoint;

        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();
    }

    /// <summary>
    /// Single-title form of the event. It has the same point and reward layout as
    /// PurchaseAccumulationEventData, but no evtidx and no per-language titles.
    /// </summary>
    public class PurchaseAccumulationEventInfo
    {
        public System.DateTime startdate;
        public System.DateTime enddate;
        public string title;

        public List<PurchaseAccumulationEventPointInfo> pointinfo = new List<PurchaseAccumulationEventPointInfo>();
        public List<PurchaseAccumulationEventRewardInfo> rewadinfo = new List<PurchaseAccumulationEventRewardInfo>();
    }
    public class PurchaseAccumulationEventPointData
    {
        public int evtidx;
        public int basicmanidx;//이 param에 설정된 값이 0보다 큰 경우 enum_cashmanu.no 가격으로 한다.
        public string priceinfo; //priceinfo 가 IsNullOrEmpty가 아닌경우 basicmanidx 가 무시되고 이 데이터로 셋팅되며 KRW_US$_### 의 형태여야 한다.
        public int point;
    }

    public class PurchaseAccumulationEventRewardData
    {
        public int evtidx;
        public int orderid;

        public int startpoint;
        public int endpoint;

        public List<RewardValueDesc> rlist = new List<RewardValueDesc>();
    }

    /// <summary>
    /// Full event definition with one title per language. Each pointinfo and rewadinfo row also
    /// carries its own evtidx.
    /// </summary>
    public class PurchaseAccumulationEventData
    {
        public int evtidx;
        public System.DateTime startdate;
        public System.DateTime enddate;

        public string titleKR;
        public string titleUS;
        public string titleJP;
        public string titleCN;
        public string titleTW;
        public string titleDE;
        public string titleFR;
        public string titleRU;
        public string titleES;
        public string titlePT;
        public string titleID;
        public string titleVN;
        //마지막것은 MY(Malay)
        public string titleIR;
        public string titleMY;

        public List<PurchaseAccumulationEventPointData> pointinfo = new List<PurchaseAccumulationEventPointData>();
        public List<PurchaseAccumulationEventRewardData> rewadinfo = new List<PurchaseAccumulationEventRewardData>();

        /// <summary>
        /// Builds a copy that shares no mutable object with this one: every point row, reward row
        /// and RewardValueDesc is recreated field by field. The title strings are shared, which is
        /// harmless because strings are immutable. A field added to any of these classes must also
        /// be copied here, or the clone holds that field's default.
        /// </summary>
        public PurchaseAccumulationEventData GetClone()
        {
            var clone = new PurchaseAccumulationEventData();
            clone.evtidx = this.evtidx;
            // The date is rebuilt by formatting with ToString() and parsing back under the current
            // culture. The copy therefore loses the sub-second part and comes back with
            // DateTimeKind.Unspecified; for example 12:00:00.750 becomes 12:00:00.
            clone.startdate = System.DateTime.Parse(startdate.ToString());
            clone.enddate = System.DateTime.Parse(enddate.ToString());
            clone.titleKR = this.titleKR;
            clone.titleUS = this.titleUS;
            clone.titleJP = this.titleJP;
            clone.titleCN = this.titleCN;
            clone.titleTW = this.titleTW;
            clone.titleDE = this.titleDE;
            clone.titleFR = this.titleFR;
            clone.titleRU = this.titleRU;
            clone.titleES = this.titleES;
            clone.titlePT = this.titlePT;
            clone.titleID = this.titleID;
            clone.titleVN = this.titleVN;
            clone.titleIR = this.titleIR;
            clone.titleMY = this.titleMY;

            foreach(var s1 in this.pointinfo)
            {
                var t1 = new PurchaseAccumulationEventPointData();
                t1.basicmanidx = s1.basicmanidx;
                t1.evtidx = s1.evtidx;
                t1.point = s1.point;
                t1.priceinfo = s1.priceinfo;
                clone.pointinfo.Add(t1);
            }

            // Reward rows are copied the same way as point rows, and then each row's rlist is
            // rebuilt in the inner loop, so each tier in the clone owns its own reward list.
            foreach(var s2 in this.rewadinfo)
            {
                var t2 = new PurchaseAccumulationEventRewardData();
                t2.endpoint = s2.endpoint;
                t2.evtidx = s2.evtidx;
                t2.orderid = s2.orderid;
                t2.startpoint = s2.startpoint;

                // Each reward gets a new RewardValueDesc with type, v1, v2 and v3 copied; an empty
                // rlist gives an empty list in the clone.
                foreach(var s3 in s2.rlist)
                {
                    var t3 = new RewardValueDesc();
                    t3.type = s3.type;
                    t3.v1 = s3.v1;
                    t3.v2 = s3.v2;
                    t3.v3 = s3.v3;
                    t2.rlist.Add(t3);
                }
                clone.rewadinfo.Add(t2);
            }

            return clone;
        }
    }
}
