using System.Collections.Generic;
namespace ServerCommon
{
    /// <summary>
    /// When bAccept is false, addfriend is still a non-null empty FriendMngUserDesc.
    /// </summary>
    public class ReplyGameFriendInvitationResultParameter
    {
        public bool bAccept;
        		
		public FriendMngUserDesc addfriend = new FriendMngUserDesc();
    }

	
	public class BreakGameFriendRequestParameter:ClientProtocolGenenal
	{
		public long targetaccidx;
	}
	
	public class BreakGameFriendResultParameter
	{
		public long targetaccidx;
	}	
	
	public class SearchUserRequestParameter:ClientProtocolGenenal
	{		
		/// <summary>
		/// Keep these numbers fixed. ByNickName has no explicit value, so it is 0, and an unset
		/// findway also means search by nickname.
		/// </summary>
		public enum FindWay
		{
			ByNickName,
			ByAccountName = 1,
			ByAccountNumber = 2
		}
		
		/// <summary>
		/// Defaults to ByNickName (0) when not assigned, so findvalue is read as a nickname unless
		/// the sender sets this.
		/// </summary>
		public SearchUserRequestParameter.FindWay findway;
		public string findvalue;
	}
		
	
	public class SearchUserResultParameter
	{
		public List<FriendMngUnfriendUserNode> userinfolist = new List<FriendMngUnfriendUserNode>();
	}	
	


    public class InviteSocicalFriendRequestParameter:ClientProtocolGenenal
    {		
		/// <summary>
		/// media_id starts at 1 and country starts at "KR". The sender overrides them for other
		/// media or regions.
		/// </summary>
		public int     media_id = 1;
		public string  country = "KR";	
		
		public SocialFriendIDDesc targetuser = new SocialFriendIDDesc();
	}

	
	public class InviteSocicalFriendResultParameter
	{	
		public int doneAchieveidx;
		/// <summary>
		/// Defaults to 1, like the request, so an unset reply looks like media 1.
		/// </summary>
		public int media_id = 1;
		
		public SocialFriendIDDesc targetuser = new SocialFriendIDDesc();
		public PlayerFriendShipStatus fsstatus = new PlayerFriendShipStatus();	
	}

	public class VoteRecommenderRequestParameter:ClientProtocolGenenal
	{                                           
		public string nickname;
	}     
	
	public class VoteRecommenderResultParameter
	{
		public PlayerFriendShipStatus fsstatus = new PlayerFriendShipStatus();
		public int cooltime;		
	}     
	
	
	public class TakeFriendShipAchievementRewardRequestParameter:ClientProtocolGenenal
	{
		public int idx;				
	}
	
	
	
	public class TakeFriendShipAchievementRewardResultParameter
	{	
		public int doneAchieveidx;                  	
	}
	
	
	
	public class GetSocialFriendListRequestParameter:ClientProtocolGenenal
	{	
	}
	
	public class GetSocialFriendListResultParameter
	{	
		public List<FriendMngUserDesc> socialfriendlist = new List<FriendMngUserDesc>();	
	}
	
	
	public class GetGameFriendListRequestParameter:ClientProtocolGenenal
	{	
	}
	
	public class GetGameFriendListResultParameter
	{	
		public List<FriendMngUserDesc> gamefriendlist = new List<FriendMngUserDesc>();	
	}
	
	
	public class GetPlayerLobbyInfoRequestParameter:ClientProtocolGenenal
	{	
		/// <summary>
		/// Names the account whose lobby info is requested. whoaccidx is echoed back in the result.
		/// </summary>
		public long whoaccidx;
		public bool bArena;
	}
	
	public class GetPlayerLobbyInfoResultParameter
	{	
		public long whoaccidx;
		public string nickname;
		public string profileurl;
		public bool bfriend;
		public int clovercooltime;
		public FriendCategory friendcate;
		
		/// <summary>
		/// Both invitation flags start false, so no pending invitation is assumed.
		/// </summary>
		public bool bSendInvitation = false;
		public bool bRecvInvitation = false;
		/// <summary>
		/// Level starts at 1 and prevRank at 0 when not filled.
		/// </summary>
		public int ulv = 1;
		public byte prevRank = 0;
		
		public List<HeroCompanion> herolistInRecentTeam = new List<HeroCompanion>();
		public List<ServerCommon.Pets.PetCompanion> petListtInRecentTeam = new List<ServerCommon.Pets.PetCompanion>();
		/// <summary>
		/// Defaults to CHALLENGER_UN_RANK rather than the enum's zero value, so an unset grade
		/// reads as unranked.
		/// </summary>
		public ServerCommon.Enums.WorldArenaGrade arenaGrade = ServerCommon.Enums.WorldArenaGrade.CHALLENGER_UN_RANK;
		public List<ServerCommon.Costume.CostumeArticle> costumeList = new List<ServerCommon.Costume.CostumeArticle>();
	}
	
	public class GetSocialFriendInvitationListRequestParameter:ClientProtocolGenenal
	{	
	}
	
	public class GetSocialFriendInvitationListResultParameter
	{
		public List<string> accNameList = new List<string>();	
	}
	


    public class AskInviteSocialFriendRequestParameter:ClientProtocolGenenal
    {			
		/// <summary>
		/// Same defaults as InviteSocicalFriendRequestParameter: media 1, country "KR".
		/// </summary>
		public	int     media_id = 1;
		public	string  country = "KR";		
		public 	SocialFriendIDDesc targetuser = new SocialFriendIDDesc();
	}

	public class AskInviteSocialFriendResultParameter
	{			
		public	int     media_id = 1;
		public 	SocialFriendIDDesc targetuser = new SocialFriendIDDesc();
	}


	
    public class SaveFaceBookApplicationScopedID_RequestParameter:ClientProtocolGenenal
    {
		public string my_scopedid;
	}

	public class SaveFaceBookApplicationScopedID_ResultParameter
	{
		/// <summary>
		/// This result carries no fields. An empty public constructor is declared explicitly.
		/// </summary>
		public SaveFaceBookApplicationScopedID_ResultParameter() {}
	}



	public class FaceBookFriendInvitationAcccept_RequestParameter:ClientProtocolGenenal
	{
		public string   my_scopedid;
		public string 	inviteme_scopedid;
	}

	public class FaceBookFriendInvitationAcccept_ResultParameter
	{
		public FaceBookFriendInvitationAcccept_ResultParameter() {}
	}




    public class FaceBook_AddInvitationLogRequestParameter:ClientProtocolGenenal
    {
		public List<string> target_scopedid = new List<string>();
	}

	public class FaceBook_AddInvitationLogResultParameter
	{
		public FaceBook_AddInvitationLogResultParameter() {}
	}
	

	
	public class GetFriendHeroInfoDetailReqeustParameter:ClientProtocolGenenal
	{		
		public long whoaccidx;
		public long heromanidx;
	}
	
	public class GetFriendHeroInfoDetailResultParameter
	{	
		/// <summary>
		/// These three slots have no initializer and are null until filled, unlike the list below,
		/// which always starts empty.
		/// </summary>
		public EquipItemContext weapon;
		public EquipItemContext armor;
		public EquipItemContext acc;
		
		
		public List<RuneDesc> runelist = new List<RuneDesc>();
		public class RuneDesc
		{
			public RuneDesc() {}
			public ServerCommon.Runes.RuneArticle runeprime;
			public ServerCommon.Runes.RuneSlotDesc slotdesc = new ServerCommon.Runes.RuneSlotDesc();
		}

	}
	

	public class SellHeroRequestParameter:ClientProtocolGenenal
	{		
		public List<long> heromanidxlist = new List<long>();
		
		/// <summary>
		/// This is false unless set. The team fields below travel with the sale so team composition
		/// can be updated in the same request.
		/// </summary>
		public bool bSetTeam;
		/// <summary>
		/// Team index defaults to 1, not 0, when the sender leaves it unset. It only matters
		/// alongside bSetTeam and settings.
		/// </summary>
		public int lastteamidx=1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();	
	}
	
	public class SellHeroResultParameter
	{
		public int incomeGold;
		public FinanceParameter finance = new FinanceParameter();					
		/// <summary>
		/// Erased heroes come back wrapped in Numeric64, while the request sends raw longs in
		/// heromanidxlist.
		/// </summary>
		public List<Numeric64> erasedheromanidxlist = new List<Numeric64>();
		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
	


	
	public class CompositionHeroRequestParameter:ClientProtocolGenenal
	{
		public List<long> heromanidxlist = new List<long>();

		public bool bSetTeam;
		/// <summary>
		/// Same defaults as in SellHeroRequestParameter: team index 1 and bSetTeam false.
		/// </summary>
		public int lastteamidx=1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();		
	}
	
	public class CompositionHeroResultParameter
	{	
		public int resultheroidx;
		public long resultmanidx;

		public List<HeroCompanion> updateheroes = new List<HeroCompanion>();		
		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();		
	}
	
	
	
	public class EvolutionHeroRequestParameter:ClientProtocolGenenal
	{		
		public long baseheromanidx;
		public long materialheromanidx;
		
		public int  dfevtidx;  
		public bool bProgressDF;
		public bool bSetTeam;
		public bool bProtocolDailyActiveLimitOn;

		/// <summary>
		/// Same team index default of 1 as the other hero-consuming requests.
		/// </summary>
		public int lastteamidx=1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();					
	}
	
	public class EvolutionHeroResultParameter
	{		
		public int resultheroidx;
		public long resultmanidx;
		public bool bSync;
		/// <summary>
		/// dfInfo and limit have no initializer and may be null. Check them before reading,
		/// especially when bProgressDF or bProtocolDailyActiveLimitOn was false in the request.
		/// </summary>
		public DiscountFestival dfInfo;
		public ProtocolDailyActiveLimitContext limit;

		public FinanceParameter finance = new FinanceParameter();
		public List<HeroCompanion> updateheroes = new List<HeroCompanion>();
		public List<Numeric32> successMissionList = new List<Numeric32>();
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}


	public class ReCompositionHeroRequestParameter:ClientProtocolGenenal
	{               
		public int resultheroidx;
		public long resultmanidx;

		public int  dfevtidx;  
		public bool bProgressDF;
		public bool bProtocolDailyActiveLimitOn;		
	}

	public class ReCompositionHeroResultParameter
	{	
		public int resultheroidx;
		public long resultmanidx;
		public bool bSync;
		/// <summary>
		/// dfInfo and limit may be null here, the same as in EvolutionHeroResultParameter.
		/// </summary>
		public DiscountFestival dfInfo;
		public ProtocolDailyActiveLimitContext limit;

		public FinanceParameter finance = new FinanceParameter();
		public HeroCompanion updateHero = new HeroCompanion();
		public List<Numeric32> successMissionList = new List<Numeric32>();
	}




	public class HeroAwakening_DoAwakeRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;

		public int dfevtidx;  
		public bool bProgressDF;		
	}

	public class HeroAwakening_DoAwakeResultParameter
	{	
		public bool			   bSync;
		/// <summary>
		/// This is null unless filled. bSync is false by default.
		/// </summary>
		public DiscountFestival dfInfo;

		public FinanceParameter		finance = new FinanceParameter();
		public HeroCompanion			updatehero = new HeroCompanion();
		public List<ServerCommon.Numeric32> successMissionList = new List<Numeric32>();

		/// <summary>
		/// Material item stacks that changed are returned so the local copies can be replaced.
		/// </summary>
		public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();

	}



	public class PassiveSkill_ImbueRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;

		public int dfevtidx;  
		public bool bProgressDF;
		public bool bSaleBuff;
		public bool bProtocolDailyActiveLimitOn;		
	}

	public class PassiveSkill_ImbueResultParameter
	{
		public int PassiveSkillID;
		public bool		bSync;
		/// <summary>
		/// dfInfo and limit may be null. saleBuff and finance always exist.
		/// </summary>
		public DiscountFestival     	dfInfo;
		public ProtocolDailyActiveLimitContext 		limit;

		public SkillImbueSaleBuffInfo	         saleBuff = new SkillImbueSaleBuffInfo();
		public FinanceParameter			finance = new FinanceParameter();
	}



	/// <summary>
	/// This is the second step after PassiveSkill_ImbueRequestParameter. The PassiveSkillID sent
	/// here has the same name as the one returned in PassiveSkill_ImbueResultParameter, and
	/// heromanidx names the same hero.
	/// </summary>
	public class PassiveSkill_ConfirmImbueRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;
		public int PassiveSkillID;
	}

	public class PassiveSkill_ConfirmImbueResultParameter
	{
		public HeroCompanion			updatehero = new HeroCompanion();
	}



	/// <summary>
	/// This is the confirm step for recomposition. heromanidx and heroidx match resultmanidx and
	/// resultheroidx in ReCompositionHeroResultParameter.
	/// </summary>
	public class ReCompositionHeroConfirmRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;
		public int heroidx;
	}

	public class ReCompositionHeroConfirmResultParameter
	{
		public HeroCompanion			updatehero = new HeroCompanion();
	}




	public class HeroSuperAwakening_DoAwakeRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;

		public int dfevtidx;  
		public bool bProgressDF;		
	}

	public class HeroSuperAwakening_DoAwakeResultParameter
	{	
		public bool			   bSync;
		public DiscountFestival dfInfo;
	
		public FinanceParameter		finance = new FinanceParameter();
		public HeroCompanion			updatehero = new HeroCompanion();
		public List<ServerCommon.Numeric32> successMissionList = new List<Numeric32>();

		/// <summary>
		/// Same as HeroAwakening_DoAwakeResultParameter: the changed material stacks are returned.
		/// </summary>
		public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();

	}




	public class SuperPassiveSkill_ImbueRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;
		/// <summary>
		/// Chooses which super passive slot is imbued. The confirm request must send the same slot.
		/// </summary>
		public short skillslot;

		public int dfevtidx;  
		public bool bProgressDF;
		public bool bSaleBuff;
		public bool bProtocolDailyActiveLimitOn;		
	}

	public class SuperPassiveSkill_ImbueResultParameter
	{
		public int PassiveSkillID;
		public bool		bSync;
		public DiscountFestival     	dfInfo;
		public ProtocolDailyActiveLimitContext 		limit;

		public SkillImbueSaleBuffInfo	         saleBuff = new SkillImbueSaleBuffInfo();
		public FinanceParameter			finance = new FinanceParameter();
	}



	/// <summary>
	/// This is the second step after SuperPassiveSkill_ImbueRequestParameter. It carries the same
	/// heromanidx and skillslot pair plus the PassiveSkillID returned by that result.
	/// </summary>
	public class SuperPassiveSkill_ConfirmImbueRequestParameter:ClientProtocolGenenal
	{               
		public long heromanidx;
		public short skillslot;
		public int PassiveSkillID;
	}

	public class SuperPassiveSkill_ConfirmImbueResultParameter
	{
		public HeroCompanion			updatehero = new HeroCompanion();
	}




	public class SellItemRequestParameter:ClientProtocolGenenal
	{		
		/// <summary>
		/// Ids are wrapped in Numeric64 here, while hero requests use plain long lists.
		/// </summary>
		public List<Numeric64> equipmanidxlist = new List<Numeric64>();		
	}
	
	public class SellItemResultParameter
	{
		public int incomeGold;
		public FinanceParameter finance = new FinanceParameter();					
		public List<ItemArticle> eraseditems = new List<ItemArticle>();
		public List<Numeric32> successMissionList = new List<Numeric32>();
	}
	
	public class SellEquippedItemRequestParameter:ClientProtocolGenenal
	{
		public long heromanidx;
		public EquipSlot equipslot;		
	}
	
	public class SellEquippedItemResultParameter
	{	
		public int incomeGold;
		public FinanceParameter 	finance = new FinanceParameter();
		public HeroCompanion postheroinfo = new HeroCompanion();
		public List<Numeric32> successMissionList = new List<Numeric32>();		
	}
	
	
	public class UnEquipRequestParameter:ClientProtocolGenenal
	{		
		public long heromanidx;
		public EquipSlot equipslot;		
	}
	
	public class UnEquipResultParameter
	{	
		/// <summary>
		/// The item put back into the bag slot (idx 0: none), as the equipment screen shows it.
		/// </summary>
		public ItemArticle itemslotinfo = new ItemArticle();
		/// <summary>
		/// This has no initializer, so it is null unless filled. The awakening variant below starts
		/// it as a new EquipItemContext.
		/// </summary>
		public EquipItemContext unequiped;
		/// <summary>
		/// When set, the item in unequiped does not stay in the inventory.
		/// </summary>
		public bool bDestroyEquip;
		public HeroCompanion postheroinfo = new HeroCompanion();
	}
	
	public class EquipRequestParameter:ClientProtocolGenenal
	{		
		public long itemmanidx;
		public long heromanidx;	
		public EquipSlot destslot;			
	}
	
	public class EquipResultParameter
	{	
		/// <summary>
		/// The item that came off the hero into the bag (idx 0: none), as the equipment screen shows it.
		/// </summary>
		public ItemArticle itemslotinfo = new ItemArticle();
		/// <summary>
		/// This is null unless filled, while postheroinfo and finance always exist.
		/// </summary>
		public EquipItemContext equipeditem;
		/// <summary>
		/// When set, the equipped item is consumed, the same as bDestroyEquip in
		/// UnEquipResultParameter.
		/// </summary>
		public bool bDestroyEquip;		
		public HeroCompanion postheroinfo = new HeroCompanion();
		public FinanceParameter finance = new FinanceParameter();
	}
	
	
	
	
	
	public class GetHeroMaterialListRequestParameter:ClientProtocolGenenal
	{		
	}
	
	public class GetHeroMaterialListResultParameter
	{	
		public List<ItemArticle> materiallist = new List<ItemArticle>();
	}
	
	
	public class SellHeroMaterialRequestParameter:ClientProtocolGenenal
	{		
		public long manidx;
		/// <summary>
		/// This is the count to sell from the stack named by manidx. The result returns the updated
		/// stack in updated.
		/// </summary>
		public int cnt;
	}
	
	public class SellHeroMaterialResultParameter
	{        
		public int addGold;		
		public FinanceParameter finance = new FinanceParameter();
		public ItemArticle updated = new ItemArticle();
	}
	
	
	
	public class AwakeningEquip_UnEquipRequestParameter:ClientProtocolGenenal
	{		
		public long heromanidx;
		public EquipSlot equipslot;


		/// <summary>
		/// Discount festival fields, the same pair as in the awakening and imbue requests.
		/// </summary>
		public int dfevtidx;  
		public bool bProgressDF;
	}
	
	public class AwakeningEquip_UnEquipResultParameter
	{
		public bool			   bSync;
		public DiscountFestival dfInfo;

		public EquipItemContext 		unequiped  = new EquipItemContext();
		public HeroCompanion	postheroinfo = new HeroCompanion();
		public FinanceParameter		finance = new FinanceParameter();
	}
	




	public class Equip_LockSwitchRequestParameter:ClientProtocolGenenal
	{		
		public long equipmanidx;
		/// <summary>
		/// The result echoes equipmanidx and tlock, so the caller can apply the reply to the
		/// matching item.
		/// </summary>
		public short tlock;
	}
	
	public class Equip_LockSwitchResultParameter
	{
		public long equipmanidx;
		public short tlock;
	}



	public class Equip_DecompositionSwitchRequestParameter:ClientProtocolGenenal
	{		
		public List<Numeric64>  equipmanidxlist = new List<Numeric64>();
	}
	
	public class Equip_DecompositionSwitchResultParameter
	{
		public List<ItemArticle> eraseditems = new List<ItemArticle>();
		/// <summary>
		/// Alongside the erased equipment, the consumables that changed are returned so the local
		/// copies can be replaced.
		/// </summary>
		public List<ItemArticle> sync_Consums = new List<ItemArticle>();
	}




	public class AwakeningEquip_ChangeEffectRequestParameter:ClientProtocolGenenal
	{
		public long equipmanidx;

		public int dfevtidx;  
		public bool bProgressDF;	
		public bool bProtocolDailyActiveLimitOn;
	}
	
	public class AwakeningEquip_ChangeEffectResultParameter
	{
		public int equipitemidx;
		public bool			   bSync;
		public DiscountFestival dfInfo;
		public ProtocolDailyActiveLimitContext 		limit;

		public FinanceParameter finance = new FinanceParameter();
	}

	/// <summary>
	/// This is the confirm step after AwakeningEquip_ChangeEffectRequestParameter for the same
	/// equipmanidx. pickitemidx is the chosen effect, and the preceding result reports an
	/// equipitemidx.
	/// </summary>
	public class AwakeningEquip_ChangeEffectConfirmRequestParameter:ClientProtocolGenenal
	{
		public long equipmanidx;
		public int pickitemidx;
	}
	
	public class AwakeningEquip_ChangeEffectConfirmResultParameter
	{
		public EquipItemContext changeditem = new EquipItemContext();
	}

	

	

	public class MonthOfHeroInfo
	{
		public int  remainTimeSecs;
		public List<Numeric32>      heroIdList =new  List<Numeric32>();
		public CombatUnitAbilityMods modInfo = new CombatUnitAbilityMods();
		public CombatUnitAbilities cua = new CombatUnitAbilities();

		/// <summary>
		/// Only the three collections are replaced. remainTimeSecs keeps its old value across Init.
		/// </summary>
		public void Init()
		{
			heroIdList = new List<Numeric32>();
			modInfo = new CombatUnitAbilityMods();
			cua = new CombatUnitAbilities();
		}
	}

	public class ProgressFestival
	{
		public int groupidx;
		public int festivalidx;

		/// <summary>
		/// endDate and remainTimeSecs describe the same end point. Keep both consistent when
		/// filling either one.
		/// </summary>
		public System.DateTime endDate;
		public int remainTimeSecs;
	}

	public class PlayingPlayerLevelStatus
	{
		public int curLv;
		public int curExp;
		public int maxExp;
	}

	public class PremiumCabinetDesc
	{
		public int evtidx;  
		public int remainsec;
		public int diavalue;

		public int pidx;
		public int t_csv;
	}
	
	
	public class MonthlyCabinetDesc
	{
		public int evtidx; 
		public int pidx;
		public int remainsec;  
		public int t_csv;

		public RewardValueDesc daybyreward = new RewardValueDesc();
	}





	

	public class EnterLobbyRequestParameter:ClientProtocolGenenal
	{
		public bool bFirst;		
		public int mkt;
		/// <summary>
		/// Starts as an empty string rather than null, so reading did never meets null unless a
		/// caller assigns null. mainTime has no initializer and stays null until set.
		/// </summary>
		public string did = string.Empty;
		public string mainTime;
		public bool bNoBRKick;
		/// <summary>
		/// Defaults to true, unlike the other flags in this request, which default to false.
		/// </summary>
		public bool bMainTain = true;
	}



	public class EnterLobbyResultParameter
	{	
		public bool bFirst;


		public PlayingPlayerLevelStatus	curPlayerLevelInfo = new PlayingPlayerLevelStatus();
		public PlayerPrimeDesc		primeInfo = new PlayerPrimeDesc();		
		public FinanceParameter		finance = new FinanceParameter();
		public ServerCommon.TowerRush.PlayerTowerRushStatus tower_status = new ServerCommon.TowerRush.PlayerTowerRushStatus();
		public ServerCommon.WorldArena.WorldArenaFinanceParameter arena_finance = new ServerCommon.WorldArena.WorldArenaFinanceParameter();

		
		
		public int heroMaxCapacity;
		public int runeMaxCapacity;
		/// <summary>
		/// These are the capacity limits for heroes, runes and items. Pets and jewels have their
		/// own limits further down.
		/// </summary>
		public int itemMaxCapacity;
		public List<PlayerBuffDesc> playerbufflist = new List<PlayerBuffDesc>();
		/// <summary>
		/// Heroes arrive as HeroCompanion.Packet here, while the single-hero results carry full
		/// HeroCompanion objects, so lobby data and per-action updates use different shapes.
		/// </summary>
		public List<HeroCompanion.Packet> heroes = new List<HeroCompanion.Packet>();
		/// <summary>
		/// List of heroes that are locked.
		/// </summary>
		public List<Numeric64>			lockedHeromanidxList = new List<Numeric64>();   //잠금 상태인 용사 리스트
		public List<ServerCommon.Runes.RuneArticle.Packet>			runes = new List<ServerCommon.Runes.RuneArticle.Packet>();
		public List<TeamSquadParameter> teams = new List<TeamSquadParameter>();
		public List<EquipItemContext.Packet> items = new List<EquipItemContext.Packet>();
		
		
		public List<ProgressFestival> progressFestivalList = new List<ProgressFestival>();
		public bool bThanksClover;
		public int  thanksCloverCnt;
		public int addThanksClovers;
		public int usingTeamIdx;
		
		public string chatserver_ip;
		public int chatserver_port;
		public int newMsgCnt;
		public int newHCBookCnt;
		public int newMissionReward;
		public int newAcheiveReward;
		public int newFriends;               
	    /// <summary>
	    /// Same unranked default as GetPlayerLobbyInfoResultParameter.arenaGrade.
	    /// </summary>
	    public ServerCommon.Enums.WorldArenaGrade arenaGrade = ServerCommon.Enums.WorldArenaGrade.CHALLENGER_UN_RANK;
		public byte prevRank = 0;            
		public int remainDiceTime;


		public bool bJoinGuild;
		public bool bRecentGuildEvent;
		public bool bOpenEventDungeon;
		public bool bOpenEventShop;

		public ServerCommon.Guild.GuildDesc             guildInfo = new ServerCommon.Guild.GuildDesc();
		public ServerCommon.Guild.GuildPersonalEvent    guildeventInfo = new ServerCommon.Guild.GuildPersonalEvent();
		public List<ServerCommon.Guild.GuildBuffPrimeDesc> activatedguildbuffList = new List<ServerCommon.Guild.GuildBuffPrimeDesc>(); 
        
        public ServerCommon.AlwaysEvent.MinimumEventDesc     alwaysEventDungeon = new ServerCommon.AlwaysEvent.MinimumEventDesc();
        public ServerCommon.AlwaysEvent.MinimumEventDesc     alwaysEventShop = new ServerCommon.AlwaysEvent.MinimumEventDesc();

		public bool bMonthOfHero;
		public MonthOfHeroInfo monthOfHeroInfo = new MonthOfHeroInfo();

		public List<ProtocolSubSystemControlDesc> subsysConList = new List<ProtocolSubSystemControlDesc>();

		public List<PremiumCabinetDesc> premiumcabinet = new List<PremiumCabinetDesc>();

		public bool bEventMission;
		public bool bNewGuideQuest;
		public bool bEnablePersonlVendor;
		public int PersonalVendor_MinULv;
		public int personlVendor_cooltimesecs;
		public bool bNewPersonalVendorProduct;
		public int newEvtMiReward;

		public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
		public NextDirectBuyKeyInfo nextbuykeyinfo = new NextDirectBuyKeyInfo();
		public NextDirectBuySweepTicketInfo	nextbuysweepinfo = new NextDirectBuySweepTicketInfo();
		public NextDirectBuyBossRaidTicketInfo	nextbuyraidticketinfo = new NextDirectBuyBossRaidTicketInfo();

		public List<NextDirectBuyItemInfo> nextbuyinfolist = new List<NextDirectBuyItemInfo>();




		public List<ItemArticle.Packet> piecelist = new List<ItemArticle.Packet>();
		public bool bExchangePiece;
		public int curStep;
		

		public bool bFusionEvt;
		public int rt_FusionEvt;

		public List<ItemArticle.Packet> heroMaterialList = new List<ItemArticle.Packet>();

		public int ExplorationPlayerLevel;
		public bool bExploration;
		public List<ServerCommon.Exploration.ExplorationProgress> explorations = new List<ServerCommon.Exploration.ExplorationProgress>();
		public ServerCommon.LuckyDice.LuckyDiceDesc luckyDiceDesc = new ServerCommon.LuckyDice.LuckyDiceDesc();
		public List<DiscountFestival> disfestivals = new List<DiscountFestival>();

		/// <summary>
		/// This is the server clock at lobby entry. A DateTime field defaults to DateTime.MinValue
		/// when not set.
		/// </summary>
		public System.DateTime	serverTime;
		public int				nCostumeShop_Products;
		public int				nCostumeShop_NewProduct;
		public bool				bNext;
		public int				rNextTime;

		public ServerCommon.GiftBox.GiftBoxState	 GiftBoxState = new ServerCommon.GiftBox.GiftBoxState();

		public List<ItemArticle.Packet> CraftMaterialList = new List<ItemArticle.Packet>();

		public int petMaxCapacity;
		public List<ServerCommon.Costume.CostumeArticle>	costumeList = new List<ServerCommon.Costume.CostumeArticle>();
		public List<ServerCommon.Pets.PetCompanion> petList = new List<ServerCommon.Pets.PetCompanion>();
		/// <summary>
		/// List of pets that are locked.
		/// </summary>
		public List<Numeric64>			lockedPetManidxList = new List<Numeric64>();   //잠금 상태인 펫 리스트

		public List<ItemArticle.Packet>	ConsumeItemCabinetList = new List<ItemArticle.Packet>();

		public long shop_mileagePoint;
		/// <summary>
		/// mcd has no initializer and stays null when nothing is filled in, unlike the neighbouring
		/// objects.
		/// </summary>
		public MonthlyCabinetDesc mcd;

		public int costume_discount_rate;
		public int GuildTreasureHunter_DoneCnt;


		public ServerCommon.CashProduct.GrowthCashPackageRewardTakeState growthcashtakeinfo = new ServerCommon.CashProduct.GrowthCashPackageRewardTakeState();
		public ServerCommon.CashProduct.DokiDokiCashPackageDesc dokistate = new ServerCommon.CashProduct.DokiDokiCashPackageDesc();
		


		public List<ServerCommon.Costume.CostumeVisibleDesc> unvisiblelist = new List<ServerCommon.Costume.CostumeVisibleDesc>();
		public SkillImbueSaleBuffInfo	         skillImbueSaleBuff = new SkillImbueSaleBuffInfo();
	
		public bool bOpenTournament;
		public int remainsec_OpenRound;
		/// <summary>
		/// This has no initializer, so it holds the enum's default value when not assigned.
		/// </summary>
		public ServerCommon.ArenaTournament.ArenaTournamentSeasonState state;


		public ServerCommon.CashProduct.GrowthCashPackageRewardTakeState growthcash2takeinfo = new ServerCommon.CashProduct.GrowthCashPackageRewardTakeState();
		

		public List<ServerCommon.Runes.RuneEvolutionAssistantPointDesc> pointlist = new List<ServerCommon.Runes.RuneEvolutionAssistantPointDesc>();
		public bool iOSReviewMode;          

		public List<ServerCommon.Jewels.JewelPrime> jewellist = new List<ServerCommon.Jewels.JewelPrime>();

		public int jewelMaxCapacity;

		public List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc> TB_reglist = new List<ServerCommon.HeroTeamBuff.HeroTeamBuffDesc>();
		public List<long> TB_achievementuidx = new List<long>();
		public int TB_maxCount;

		public bool	bGrowthRoomNew;

		public List<Numeric64> growthRoom_herolist = new List<Numeric64>();

		public bool		bShopDailyBuyLimit;
		public int		sdbl_RemainTimeSec;

		public bool		bNewGuideRwdPopup;
		public bool bGuest;
		public int LimitGuestUserState;


		
		/// <summary>
		/// One limit context per protocol with a daily limit. The single-action results return a
		/// single limit.
		/// </summary>
		public List<ProtocolDailyActiveLimitContext> plimitlist = new List<ProtocolDailyActiveLimitContext>();


	}

	public class FusionEvent_GetInfoRequestParameter:ClientProtocolGenenal
	{	
	}
}
