/*
 * Defines the request and result payloads that client and server exchange for shop purchases,
 * random hero, rune, jewel and pet picks, renames, team squads, hero growth and the real-time
 * arena. Each request class except BuySweepTicketByRubyRequestParameter and
 * RealTimeArena_RegisterRoomServerReq derives from ClientProtocolGenenal and carries the client's
 * choice, such as a product index, a try count or a daily-limit flag. Result classes have no base
 * class. They return the refreshed FinanceParameter together with whatever was granted, mileage
 * points and completed missions. Most list and object fields are created at declaration, so those
 * members are non-null on a new instance. Fields declared without an initializer, such as addHero,
 * addRune, limit, dfInfo and season_reward, start as null.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Jewels;
using ServerCommon.Runes;
using ServerCommon.Pets;

namespace ServerCommon
{
    public class BuyGoldByGemResultParameter
    {
        /// <summary>
        /// Created at declaration, so a new result carries an empty FinanceParameter rather than
        /// null before anything is filled in.
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();
        public int amount;
        public int takeMileagePoint;
        /// <summary>
        /// The per-purchase award is 32-bit while the running total is a long, so the total can
        /// pass Int32.MaxValue (2,147,483,647) without overflowing.
        /// </summary>
        public long totalMileagePoint;
        /// <summary>
        /// Completed mission ids are wrapped in Numeric32 elements rather than stored as bare ints,
        /// the same as every other successMissionList in this file.
        /// </summary>
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    /// <summary>
    /// Buy playingkey
    /// </summary>
    public class BuyPlayingKeyByGemRequestParameter : ClientProtocolGenenal
    {
        public Int32 buyProductNo;
        /// <summary>
        /// Starts false on construction, so the daily shop limit flag is off unless the sender sets
        /// it.
        /// </summary>
        public bool bShopDailyBuyLimit = false;
    }

    public class BuyPlayingKeyByGemResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public Int32 amount;
        public int takeMileagePoint;
        public long totalMileagePoint;
    }

    /// <summary>
    /// Buy sweep ticket
    /// </summary>
    public class BuySweepTicketByGemRequestParameter : ClientProtocolGenenal
    {
        public Int32 buyProductNo;
        public bool bShopDailyBuyLimit = false;
    }

    public class BuySweepTicketByGemResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public int amount;
        public int takeMileagePoint;
        public long totalMileagePoint;
    }
	
	public class PickLuckyBoxRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Number of picks requested in one call, paired with the product index pidx.
        /// </summary>
        public int trycnt;
		public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickLuckyBoxResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public RewardValueDesc pickedWhat = new RewardValueDesc();
        /// <summary>
        /// Unlike the other object fields, addHero, addItem and addeqitem start null, so a reader
        /// must null-check them before use.
        /// </summary>
        public HeroCompanion addHero = null;
        public EquipItemContext addItem = null;
        public EquipItemContext addeqitem = null;
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
    
	public class BuyVIPPackRequestParameter : ClientProtocolGenenal
    {
        public int buyProductNo;
        public bool bShopDailyBuyLimit = false;
    }

    public class BuyVIPPackResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public PlayerBuffDesc boughtbuff = new PlayerBuffDesc();
        public int buyProductNo;
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
	
	public class PickRandomHeroByVIPRequestParameter : ClientProtocolGenenal
    {
		public int pidx;
    }

    public class PickRandomHeroByVIPResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public bool bLucky;
        public int pickedheroidx;
        /// <summary>
        /// Created at declaration, unlike addHero in PickLuckyBoxResultParameter, so this hero
        /// field is never null on a fresh instance.
        /// </summary>
        public HeroCompanion addhero = new HeroCompanion();
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
	
	public class PickRandomMidRangeHeroByGoldRequestParameter : ClientProtocolGenenal
    {
        public Int32 trycnt;
        /// <summary>
        /// The request's bFree flag is echoed in the result, which also returns freeCooltime for
        /// the free-pick path.
        /// </summary>
        public bool bFree;
		public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickRandomMidRangeHeroByGoldResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public Int32 pickedheroidx;
        public HeroCompanion addhero = new HeroCompanion();

        public bool bFree;
        public int freeCooltime;
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
	
	public class PickShopRuneRequestParameter : ClientProtocolGenenal
    {
        public int shopidx;
        public Int32 trycnt;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickShopRuneResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public Int32 pickRuneidx;
        /// <summary>
        /// Has no initializer, so it is null on a new instance, while runedesc and pickrune in the
        /// sibling rune results are created empty.
        /// </summary>
        public RuneArticle addRune;

        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
	
    public class PickRandomRuneByRubyRequestParameter : ClientProtocolGenenal
    {
        public int shopidx;
    }

    public class PickRandomRuneByRubyResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        /// <summary>
        /// Unlike the gold rune result, this one reports a cooldown in seconds instead of a free
        /// flag.
        /// </summary>
        public int coolTimeSec;
        public RuneArticle runedesc = new RuneArticle();
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
	
	public class PickRandomRuneByGoldRequestParameter : ClientProtocolGenenal
    {
        public bool bFree;
        public int pidx;
    }

    public class PickRandomRuneByGoldResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public bool bFree;
        public int freeCooltime;
        public RuneArticle pickrune = new RuneArticle();

        public int takeMileagePoint;
        public long totalMileagePoint;
    }
	
    /// <summary>
    /// Empty, and it does not derive from ClientProtocolGenenal, unlike the other requests in this
    /// namespace.
    /// </summary>
    public class BuySweepTicketByRubyRequestParameter
    {
    }
	
    public class PickRandomHeroContinueByGemsRequestParameter : ClientProtocolGenenal
    {
        public int trycnt;
        public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickRandomHeroContinueByGemsResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        /// <summary>
        /// The hero indexes and the HeroCompanion objects are kept as two separate lists, and
        /// nothing in the class ties their entries together.
        /// </summary>
        public List<int> addheroidxlist = new List<int>();
        public List<HeroCompanion> addheros = new List<HeroCompanion>();

        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class Shop_BuyHeroMaterialRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// bProtocolDailyActiveLimitOn is a different flag from bShopDailyBuyLimit. The results of
        /// requests that carry it expose a ProtocolDailyActiveLimitContext named limit, which
        /// starts null.
        /// </summary>
        public bool bProtocolDailyActiveLimitOn = false;
        /// <summary>
        /// A single request can buy several materials, one node per product, each with its own
        /// count.
        /// </summary>
        public List<BuyHeroMaterialNode> buylist = new List<BuyHeroMaterialNode>();

        /// <summary>
        /// One purchase line: popupidx and productidx select the product and buyCnt is the quantity
        /// to buy.
        /// </summary>
        public class BuyHeroMaterialNode
        {
            public int popupidx;
            public int productidx;
            public int buyCnt;
        }
    }

    public class Shop_BuyHeroMaterialResultParameter
    {
        /// <summary>
        /// Has no initializer, so it is null unless it is assigned.
        /// </summary>
        public ProtocolDailyActiveLimitContext limit;
        public FinanceParameter finance = new FinanceParameter();
        /// <summary>
        /// Material items are returned as ItemArticle entries under the sync_ prefix.
        /// </summary>
        public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();

        public int takeMileagePoint;
        public long totalMileagePoint;
    }

    public class AwakeningEquip_PickRequestParameter : ClientProtocolGenenal
    {
        public int pickidx;
        public bool bProtocolDailyActiveLimitOn = false;
    }

    public class AwakeningEquip_PickResultParameter
    {
        public ProtocolDailyActiveLimitContext limit;
        public FinanceParameter finance = new FinanceParameter();
        public EquipItemContext additem = new EquipItemContext();
        public int pickeditemidx;
        /// <summary>
        /// Returns consumable item state as ItemArticle entries, the same field name used by the
        /// fragment shop, the enter-shop result and potion use.
        /// </summary>
        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class Shop_BuyFragmentRequestParameter : ClientProtocolGenenal
    {
        public int pickidx;
        /// <summary>
        /// Unlike the awakening equip pick, the fragment purchase carries a quantity as well as the
        /// pick index.
        /// </summary>
        public int buycnt;
        public bool bProtocolDailyActiveLimitOn = false;
    }

    public class Shop_BuyFragmentResultParameter
    {
        public ProtocolDailyActiveLimitContext limit;
        public FinanceParameter finance = new FinanceParameter();

        public int takeMileagePoint;
        public long totalMileagePoint;
        public List<Numeric32> successMissionList = new List<Numeric32>();
        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
    }

    public class AwakeningEquip_EnterShopRequestParameter : ClientProtocolGenenal
    {
    }

    public class AwakeningEquip_EnterShopResultParameter
    {
        public List<AwakeningEquipShopInfo> equips = new List<AwakeningEquipShopInfo>();
        /// <summary>
        /// This list is spelled fragements, and the field is used under that name.
        /// </summary>
        public List<FragmentShopInfo> fragements = new List<FragmentShopInfo>();
        public FinanceParameter finance = new FinanceParameter();
        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
    }


    public class PurchaseAccumulationEventRequestParameter : ClientProtocolGenenal
    {
    }

    public class PurchaseAccumulationEventResultParameter
    {
        public int mypoint;
        public int remaintimesec;
        /// <summary>
        /// Created at declaration, so it is never null on a new result, alongside the point total
        /// and remaining time in seconds.
        /// </summary>
        public PurchaseAccumulationEventInfo info = new PurchaseAccumulationEventInfo();
    }

    public class BuyRandomPetByGemsRequestParameter : ClientProtocolGenenal
    {
        public int trycnt;
        public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class BuyRandomPetByGemsResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public int pickedpetidx;
        /// <summary>
        /// Mirrors the hero pick results: a picked index plus a full PetCompanion, with free flag
        /// and cooldown.
        /// </summary>
        public PetCompanion addpet = new PetCompanion();

        public bool bFree;
        public int freeCooltime;
        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
    
    public class Rename_AccountNickNameRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// The new nickname travels as a plain string next to the product index pidx and the daily
        /// limit flag.
        /// </summary>
        public string newnickname;
        public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class Rename_AccountNickNameResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public int takeMileagePoint;
        public long totalMileagePoint;
    }

    public class Rename_GuildNameRequestParameter : ClientProtocolGenenal
    {
        public string newguildname;
        /// <summary>
        /// A guild rename also carries a new emblem value in the same request.
        /// </summary>
        public int newemblem;
        public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class Rename_GuildNameResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public int takeMileagePoint;
        public long totalMileagePoint;
    }
    
	public class PickRandomHeroBestByGemsRequestParameter : ClientProtocolGenenal
    {
        public Int32 trycnt;
		public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickRandomHeroBestByGemsResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public Int32 pickedheroidx;
        public HeroCompanion addhero = new HeroCompanion();

        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class PickRandomJewelRequestParameter : ClientProtocolGenenal
    {
        public int trycnt;
        public int pidx;
        public bool bShopDailyBuyLimit = false;
    }

    public class PickRandomJewelResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public JewelPrime addjewel = new JewelPrime();

        public int takeMileagePoint;
        public long totalMileagePoint;

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class SaveTeamSquadRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Team fields default to team index 1 and arena force type 1 when not set.
        /// </summary>
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();

        public Int32 arenaTeamforceType = 1;
    }
    public class SaveTeamSquadResultParameter
    {
        /// <summary>
        /// The result returns the team list in the same TeamSquadParameter form as the request.
        /// </summary>
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class AddTeamRequestParameter : ClientProtocolGenenal
    {
    }
    public class AddTeamResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        /// <summary>
        /// The newly added team comes back with the finance change it cost.
        /// </summary>
        public TeamSquadParameter addteam = new TeamSquadParameter();
    }

    public class SetCurrentTeamRequestParameter : ClientProtocolGenenal
    {
        public int teamidx;
    }

    public class SetCurrentTeamResultParameter
    {
    }

    
    public class ExpandHeroCabinetRequestParameter : ClientProtocolGenenal
    {
    }

    public class ExpandHeroCabinetResultParameter
    {
        /// <summary>
        /// Cabinet expansion reports the new maximum capacity with the updated finance, and the
        /// equip cabinet result has the same shape.
        /// </summary>
        public int curMaxCapacity;
        public FinanceParameter finance = new FinanceParameter();
    }

    public class ExpandEquipCabinetRequestParameter : ClientProtocolGenenal
    {
    }

    public class ExpandEquipCabinetResultParameter
    {
        public int curMaxCapacity;
        public FinanceParameter finance = new FinanceParameter();
    }
    

    /// <summary>
    /// A festival entry made of a group index, a festival index and its value.
    /// </summary>
    public class RaiseFestivalNode
    {
        public int groupidx;
        public int festivalIdx; // festivalIdx
        public int festivalValue;
    }

    public class RasieFestivalType
    {
        /// <summary>
        /// A static readonly field rather than a const, so it is set once at type initialization
        /// and read at run time instead of being compiled into callers.
        /// </summary>
        public static readonly Single MaxFlgue = 2.0f;
        /// <summary>
        /// Members are numbered explicitly from 1, so 0 names no member. A RasieFestivalData whose
        /// type is never assigned holds 0, which matches neither RaiseGold nor RaiseExp.
        /// </summary>
        public enum FestivalType
        {
            RaiseGold = 1,
            RaiseExp = 2,
        }

        public class RasieFestivalData
        {
            public RasieFestivalType.FestivalType type;
            /// <summary>
            /// Single is the .NET name for float. The field is spelled figue and pairs a
            /// FestivalType with its amount.
            /// </summary>
            public Single figue;
        }
    }

    public class HeroDivisionRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Hero instance ids use Int64, which sets them apart from the Int32 catalog indexes such
        /// as heroidx.
        /// </summary>
        public Int64 sacrificeheromanidx;
        public Int32 dfevtidx;
        /// <summary>
        /// dfevtidx and bProgressDF identify a discount festival for this operation, and the result
        /// returns dfInfo, which starts null.
        /// </summary>
        public bool bProgressDF;

        //팀 구성 보낸다.
        public bool bSetTeam = false;
        /// <summary>
        /// These team fields have the same shape and defaults as SaveTeamSquadRequestParameter, so
        /// a division request can carry a squad layout. The result returns settings as well.
        /// </summary>
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class HeroDivisionResultParameter 
    {
        public int mainheroidx;
        /// <summary>
        /// Starts false, and dfInfo below has no initializer.
        /// </summary>
        public bool bSync = false;
        public DiscountFestival dfInfo;
        public FinanceParameter finance = new FinanceParameter();
        public List<HeroCompanion> resultHeroList = new List<HeroCompanion>();
        public List<Numeric32> successMissionList = new List<Numeric32>();

        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class HeroRandomLevelupRequestParameter : ClientProtocolGenenal
    {
        public Int64 heromanidx;
    }

    public class HeroRandomLevelupResultParameter
    {
        /// <summary>
        /// upLv is the level change as an Int32, and bFirstFullLv marks the first time the hero
        /// reaches its maximum level.
        /// </summary>
        public Int32 upLv;
        public Boolean bFirstFullLv;
        public HeroCompanion updateHeroInfo = new HeroCompanion();
        public FinanceParameter finance = new FinanceParameter();
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class HeroExpPotionUseInfo
    {
        /// <summary>
        /// One potion type and its count. A request can hold several types in uselist.
        /// </summary>
        public Int32 itemidx;
        public Int32 cnt;
    }
    

    public class HeroExpPotion_UseRequestParameter : ClientProtocolGenenal
    {
        public long heromanidx;
        public List<HeroExpPotionUseInfo> uselist = new List<HeroExpPotionUseInfo>();
    }

    public class HeroExpPotion_UseResultParameter
    {
        public bool bFirstFullLv;
        public HeroCompanion updateHeroInfo = new HeroCompanion();
        public List<Numeric32> successMissionList = new List<Numeric32>();

        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
    }

    public class TwistDungeon_TeamSquadSetupRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Same defaults as SaveTeamSquadRequestParameter, kept as a separate type for the twist
        /// dungeon squad setup.
        /// </summary>
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class TwistDungeon_TeamSquadSetupResultParameter
    {
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class Hero_LockSwitchRequestParameter : ClientProtocolGenenal
    {
        public Int64 heromanidx;
        /// <summary>
        /// The lock state is an Int16, and the result echoes both the hero id and the lock value.
        /// </summary>
        public Int16 tlock;
    }

    public class Hero_LockSwitchResultParameter
    {
        public Int64 heromanidx;
        public Int16 tlock;
    }

    public class LimiteBreakHeroRequestParameter : ClientProtocolGenenal
    {
        public Int64 baseheromanidx;
        /// <summary>
        /// Material heroes are sent as Numeric64 ids, and the result reports the ids it removed in
        /// erasedheromanidxlist.
        /// </summary>
        public List<Numeric64> rawheromanidxlist = new List<Numeric64>();

        public Int32 dfevtidx;
        public bool bProgressDF;

        //팀 구성 보낸다.
        public bool bSetTeam = false;
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class LimiteBreakHeroResultParameter
    {
        public bool bSync = false;
        public DiscountFestival dfInfo;
        public HeroCompanion updatehero = new HeroCompanion();
        public List<Numeric64> erasedheromanidxlist = new List<Numeric64>();
        public List<Numeric32> successMissionList = new List<Numeric32>();
        /// <summary>
        /// Named sync_finance here rather than finance, as in the arena results that follow.
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();

        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }
}

namespace ServerCommon.RealTimeArena
{
    public class RealTimeArena_EnterModeRequestParameter : ClientProtocolGenenal
    {
    }

    public class RealTimeArena_EnterModeResultParameter
    {
        /// <summary>
        /// The entry result bundles status, records, rankings and arena currency. Most of these are
        /// created empty, while state and season_reward have no initializer.
        /// </summary>
        public RealTimeArenaPlayerStatus status = new RealTimeArenaPlayerStatus();
        public RealTimeArenaState state;
        public int remainTimeSec;
        /// <summary>
        /// RealTimeArenaSeasonRewardInfo is a class, so this field is null unless a reward is
        /// assigned.
        /// </summary>
        public RealTimeArenaSeasonRewardInfo season_reward;
        public RealTimeArenaRecord season_record = new RealTimeArenaRecord();
        public RealTimeArenaRecord daily_record = new RealTimeArenaRecord();
        public List<RealTimeArenaRankUserInfo> ranklist = new List<RealTimeArenaRankUserInfo>();
        public RealTimeArenaFinanceParameter arena_finance = new RealTimeArenaFinanceParameter();
    }

    public class RealTimeArena_EnterShopRequestParameter : ClientProtocolGenenal
    {

    }

    public class RealTimeArena_EnterShopResultParameter
    {
        /// <summary>
        /// This shop-entry field is remainRefreshTimesecs, while the refresh result uses
        /// remainRefreshCoolTimesecs.
        /// </summary>
        public int remainRefreshTimesecs;
        public List<RealTimeArenaShopProduct> products = new List<RealTimeArenaShopProduct>();
    }
    public class RealTimeArena_BuyShopProductRequestParameter : ClientProtocolGenenal
    {
        public int pidx;
    }
    public class RealTimeArena_BuyShopProductResultParameter
    {
        public List<RealTimeArenaShopProduct> products = new List<RealTimeArenaShopProduct>();
        /// <summary>
        /// Returns the full product list with the bought entry, plus both general and arena
        /// finance.
        /// </summary>
        public RealTimeArenaShopProduct boughtProduct = new RealTimeArenaShopProduct();
        public FinanceParameter sync_finance = new FinanceParameter();
        public RealTimeArenaFinanceParameter arena_finance = new RealTimeArenaFinanceParameter();
    }
    public class RealTimeArena_RefreshShopProductRequestParameter : ClientProtocolGenenal
    {

    }
    public class RealTimeArena_RefreshShopProductResultParameter
    {
        public int remainRefreshCoolTimesecs;
        public List<RealTimeArenaShopProduct> products = new List<RealTimeArenaShopProduct>();
        public FinanceParameter sync_finance = new FinanceParameter();
        public RealTimeArenaFinanceParameter arena_finance = new RealTimeArenaFinanceParameter();
    }
    public class RealTimeArena_TakeRankRewardsRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_TakeRankRewardsResultParameter
    {
        /// <summary>
        /// Rank rewards come back as a list of RewardValueDesc entries with both finance objects.
        /// </summary>
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();
        public FinanceParameter sync_finance = new FinanceParameter();
        public RealTimeArenaFinanceParameter arena_finance = new RealTimeArenaFinanceParameter();
    }
    public class RealTimeArena_BuyTicketRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_BuyTicketResultParameter
    {
        public FinanceParameter sync_finance = new FinanceParameter();
        public RealTimeArenaFinanceParameter arena_finance = new RealTimeArenaFinanceParameter();
    }
    public class RealTimeArena_StartMatchingRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_StartMatchingResultParameter
    {
        /// <summary>
        /// room is created even when bMatching is false, so a null room can't signal "no match".
        /// Readers must test bMatching.
        /// </summary>
        public bool bMatching;
        public RealTimeArenaRoomDesc room = new RealTimeArenaRoomDesc();
    }
    public class RealTimeArena_CheckMatchingRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_CheckMatchingResultParameter
    {
        public bool bMatching;
        public RealTimeArenaRoomDesc room = new RealTimeArenaRoomDesc();
    }


    public class RealTimeArena_CancelMatchingRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_CancelMatchingResultParameter
    {
    }
    public class RealTimeArena_MissionRequestParameter : ClientProtocolGenenal
    {
    }
    public class RealTimeArena_MissionResultParameter
    {
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    /// <summary>
    /// A room server registers itself with an IP string and a port. The request does not derive
    /// from ClientProtocolGenenal and its result is empty.
    /// </summary>
    public class RealTimeArena_RegisterRoomServerReq
    {
        public string ip;
        public int port;
    }
    public class RealTimeArena_RegisterRoomServerRes
    {
    }
}
