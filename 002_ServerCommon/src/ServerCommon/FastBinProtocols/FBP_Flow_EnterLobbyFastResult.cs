/*
 * Holds the player state sent when entering the lobby and converts it to and from a flat byte
 * buffer. The state includes level, currencies, heroes, runes, teams, guild, events, shops,
 * exploration, costumes, pets and cash packages. DeserializeFromBytes moves one local cursor
 * through the buffer, passing it by ref to each ProtocolHeader primitive reader and to each nested
 * type's own DeserializeFromBytes, so each read starts where the previous one stopped.
 * SerializeToBytes moves a cursor through the same sequence with the matching writers. The wire
 * layout is nothing more than the order of these calls, so the read and write sides must be
 * changed together, field for field.
 */
using System;
using System.Collections.Generic;
using ServerCommon.Enums;
using ServerCommon.RoomContents;
using ServerCommon.TowerRush;
using ServerCommon.WorldArena;
using ServerCommon.Guild;
using ServerCommon.CashProduct;
using ServerCommon.Costume;
using ServerCommon.GiftBox;
using ServerCommon.Pets;
using ServerCommon.LuckyDice;
using ServerCommon.Exploration;
using ServerCommon.Runes;

namespace ServerCommon.FastBinProtocols
{
	/// <summary>
	/// Every field is public and starts as an empty list or a default object, so a new instance can
	/// be filled in place without null checks. The order of the declarations does not match the
	/// wire order; only the sequence of calls in the two methods below sets that.
	/// </summary>
	public class FBP_Flow_EnterLobbyFastResult
	{
		/// <summary>
		/// Although declared first, this is read only after the player buff list.
		/// </summary>
		public bool bFirst;
		
		/// <summary>
		/// This and the next four objects are replaced during decoding, not filled: each static
		/// reader returns a new object that overwrites the initial one.
		/// </summary>
		public PlayingPlayerLevelStatus curPlayerLevelInfo = new PlayingPlayerLevelStatus();
		public PlayerPrimeDesc primeInfo = new PlayerPrimeDesc();
		public FinanceParameter finance = new FinanceParameter();
		public ServerCommon.TowerRush.PlayerTowerRushStatus tower_status = new ServerCommon.TowerRush.PlayerTowerRushStatus();
		public ServerCommon.WorldArena.WorldArenaFinanceParameter arena_finance = new ServerCommon.WorldArena.WorldArenaFinanceParameter();
		/// <summary>
		/// Decoding appends to this list and never clears it, as with every list in this class.
		/// Decoding twice into the same instance therefore keeps the entries from the first pass.
		/// </summary>
		public List<PlayerBuffDesc> playerbufflist = new List<PlayerBuffDesc>();

		public int heroMaxCapacity;
		public List<HeroCompanion> heroes = new List<HeroCompanion>();
		/// <summary>
		/// Sent as an int count followed by that many Numeric64 values, directly after the hero
		/// list.
		/// </summary>
		public List<Numeric64> lockedHeromanidxList = new List<Numeric64>();

		public int runeMaxCapacity;
		public List<RuneArticle> runes = new List<RuneArticle>();

		public List<TeamSquadParameter> teams = new List<TeamSquadParameter>();
		
		public int itemMaxCapacity;
		public List<EquipItemContext> eqitems = new List<EquipItemContext>();
		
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
		public int eventShop;

		public List<ProgressFestival> progressFestivalList = new List<ProgressFestival>();
		
		/// <summary>
		/// On the wire this flag is followed by eventcashinfo and the product list whatever its
		/// value. The flag does not decide whether those are read.
		/// </summary>
		public bool bEventCashProduct;
		public bool bEventCashProductPopUp;
		public EventCashProductSaleDesc eventcashinfo = new EventCashProductSaleDesc();
		public List<EventCashProductDesc> eventcashproductlist = new List<EventCashProductDesc>();

		public int remainDiceTime;

		/// <summary>
		/// Starts as UN_RANK, but decoding overwrites it with a plain int cast. Any integer is
		/// accepted unchecked, including values that match no named member.
		/// </summary>
		public ServerCommon.Enums.WorldArenaGrade arenaGrade = ServerCommon.Enums.WorldArenaGrade.UN_RANK;

		/// <summary>
		/// guildInfo is always read straight after this flag and filled in place, whether the flag
		/// is true or false.
		/// </summary>
		public bool bJoinGuild;
		public GuildDesc guildInfo = new GuildDesc();
		
		public bool bRecentGuildEvent;
		public GuildPersonalEvent guildeventInfo = new GuildPersonalEvent();
		public List<GuildBuffPrimeDesc> activatedguildbuffList = new List<GuildBuffPrimeDesc>();
		
		public bool bOpenEventDungeon;
		public AlwaysEvent.MinimumEventDesc alwaysEventDungeon = new AlwaysEvent.MinimumEventDesc();
		public bool bOpenEventShop;
		public AlwaysEvent.MinimumEventDesc alwaysEventShop = new AlwaysEvent.MinimumEventDesc();
	
		public bool bMonthOfHero;
		/// <summary>
		/// Decoding calls Init on this object and then fills it in place.
		/// </summary>
		public MonthOfHeroInfo monthOfHeroInfo = new MonthOfHeroInfo();

		public List<ProtocolSubSystemControlDesc> subsysConList = new List<ProtocolSubSystemControlDesc>();

		public List<PremiumCabinetDesc> premiumcabinet = new List<PremiumCabinetDesc>();

		public bool bEventMission;
		public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
		
		public NextDirectBuyKeyInfo nextbuykeyinfo = new NextDirectBuyKeyInfo();
		public NextDirectBuySweepTicketInfo nextbuysweepinfo = new NextDirectBuySweepTicketInfo();
		public NextDirectBuyBossRaidTicketInfo nextbuyraidticketinfo = new NextDirectBuyBossRaidTicketInfo();
		public List<NextDirectBuyItemInfo> nextbuyinfolist = new List<NextDirectBuyItemInfo>();

		public bool bEnablePersonlVendor;
		public int PersonalVendor_MinULv;
		public int personlVendor_cooltimesecs;
		public bool bNewPersonalVendorProduct;

		public int newEvtMiReward;

		public bool bExchangePiece;
		public List<ItemArticle> piecelist = new List<ItemArticle>();

		public int curStep;

		public List<ItemArticle> heroMaterialList = new List<ItemArticle>();
		public List<ItemArticle> CraftMaterialList = new List<ItemArticle>();
		
		public bool bFusionEvt;
		public int rt_FusionEvt;

		public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
		public List<ExplorationProgress> explorations = new List<ExplorationProgress>();
		public int ExplorationPlayerLevel;
		public bool bExploration;

		public ServerCommon.LuckyDice.LuckyDiceDesc luckyDiceDesc = new LuckyDiceDesc();

		public List<HDRotationGroupInfo> HDlist = new List<HDRotationGroupInfo>();
		/// <summary>
		/// Read with ReadDateTime between the HD rotation group list and the discount festival
		/// list.
		/// </summary>
		public DateTime serverTime;

		public List<DiscountFestival> disfestivals = new List<DiscountFestival>();
		/// <summary>
		/// The field has the same name as its type. In the decode call
		/// GiftBoxState.DeserializeFromBytes(this.GiftBoxState, ...), the first name binds to the
		/// type for the static method and this.GiftBoxState names the field being filled.
		/// </summary>
		public GiftBoxState GiftBoxState = new GiftBoxState();

		public List<CostumeArticle> costumeList = new List<CostumeArticle>();
		public CostumeFinance cosFinance = new CostumeFinance();
		public CostumeFinanceBuyDesc cosFin_BuyInfo = new CostumeFinanceBuyDesc();

		public int nCostumeShop_Products;
		public int nCostumeShop_NewProduct;

		public bool bNewUserCashProduct;
		public List<NewUserCashProductSaleDesc> newusercashinfolist = new List<NewUserCashProductSaleDesc>();
		public List<NewUserCashProductDesc> newusercashproductlist = new List<NewUserCashProductDesc>();

		public bool bAwakeningCashProduct;
		public AwakeningCashProductSaleDesc awakeningcashinfo = new AwakeningCashProductSaleDesc();
		public List<AwakeningCashProductDesc> awakeningcashproductlist = new List<AwakeningCashProductDesc>();
	
		public bool bUsingQANewUserCash;
		public bool QAbNewUserCashProduct;
		/// <summary>
		/// These use the same element types as the non-QA pair above. On the wire they follow the
		/// two QA flags, sale descriptions first, then products.
		/// </summary>
		public List<NewUserCashProductSaleDesc> QAnewusercashinfolist = new List<NewUserCashProductSaleDesc>();
		public List<NewUserCashProductDesc> QAnewusercashproductlist = new List<NewUserCashProductDesc>();

		public bool bNext;
		public int rNextTime;

		public int haRemainTime;
		public bool haRefresh;

		public int petMaxCapacity;
		public List<ServerCommon.Pets.PetCompanion> petList = new List<ServerCommon.Pets.PetCompanion>();
		public List<Numeric64> lockedPetManidxList = new List<Numeric64>();

		public int prevRank;

		public bool bGrowthCash;
		public GrowthCashPackageSaleDesc growthcashinfo = new GrowthCashPackageSaleDesc();
		public GrowthCashPackageRewardTakeState growthcashtakeinfo = new GrowthCashPackageRewardTakeState();
		
		/// <summary>
		/// Reads every field in wire order, starting at startpos. len is passed unchanged to every
		/// reader, and this method itself never compares the cursor against it. Nested objects
		/// either come back new from a static reader or are filled in place through an overload
		/// that takes the existing object; both kinds advance the same cursor. Each list is an int
		/// count followed by that many elements.
		/// </summary>
		public void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			// The only position state in the method. Every helper receives it by ref and moves it
			// past what it consumed, so a helper that reads too few or too many bytes shifts every
			// later field.
			int index = startpos;

			// CurPlayerLevel
			this.curPlayerLevelInfo = PlayingPlayerLevelStatus.DeserializeFromBytes(buffer, ref index, len);

			// PlayerPrimeType 권한 정보
			this.primeInfo = PlayerPrimeDesc.DeserializeFromBytes(buffer, ref index, len);
			
			// finance
			this.finance = FinanceParameter.DeserializeFromBytes(buffer, ref index, len);
			
			// 타워 상태
			this.tower_status = ServerCommon.TowerRush.PlayerTowerRushStatus.DeserializeFromBytes(buffer, ref index, len);
			
			// 티어랭킹 재화
			this.arena_finance = ServerCommon.WorldArena.WorldArenaFinanceParameter.DeserializeFromBytes(buffer, ref index, len);


			// playerbufflist
			int count_playerbufflist = ProtocolHeader.ReadInt(buffer, ref index, len);
			// For example, a count of 3 causes three PlayerBuffDesc reads in a row. A zero or
			// negative count skips the loop, so only the count itself is consumed. Every list
			// below uses this same pattern.
			if (0 < count_playerbufflist)
			{
				for (int i = 0; i < count_playerbufflist; ++i)
				{
					PlayerBuffDesc bufdesc = PlayerBuffDesc.DeserializeFromBytes(buffer, ref index, len);

					this.playerbufflist.Add(bufdesc);
				}
			}
			
			// Lobby data
			this.bFirst = ProtocolHeader.ReadBool(buffer, ref index, len);
			this.heroMaxCapacity = ProtocolHeader.ReadInt(buffer, ref index, len);

			int nHero = ProtocolHeader.ReadInt(buffer, ref index, len);
			if(0 < nHero)
			{
				for(int i=0; i<nHero; ++i)
				{
					HeroCompanion hc = HeroCompanion.DeserializeFromBytes(buffer, ref index, len);
					this.heroes.Add(hc);
				}
			}

			// lockedHeromanidxList
			int lockedcount = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < lockedcount)
			{
				for (int i = 0; i < lockedcount; ++i)
				{
					Numeric64 num = Numeric64.DeserializeFromBytes(buffer, ref index, len);
					this.lockedHeromanidxList.Add(num);
				}
			}

			// runes
			this.runeMaxCapacity = ProtocolHeader.ReadInt(buffer, ref index, len);

			// Rune elements follow the rune capacity int directly, the same capacity-then-count
			// layout used for heroes.
			int nRune = ProtocolHeader.ReadInt(buffer, ref index, len);
			if(0 < nRune)
			{
				for(int i=0; i<nRune; ++i)
				{
					RuneArticle hc = RuneArticle.DeserializeFromBytes(buffer, ref index, len);
					this.runes.Add(hc);
				}	
			}

			// Unlike heroes and runes, the team list has no capacity value before its count.
			int nTeam = ProtocolHeader.ReadInt(buffer, ref index, len);
			if(0 < nTeam)
			{
				for(int i=0; i<nTeam; ++i)
				{
					TeamSquadParameter pr = TeamSquadParameter.DeserializeFromBytes(buffer, ref index, len);
					this.teams.Add(pr);
				}
			}
			
			this.itemMaxCapacity = ProtocolHeader.ReadInt(buffer, ref index, len);
			int nEqitem = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < nEqitem)
			{
				throw new Exception("Eqitem renew");
			}
			
			// These scalars sit back to back with no counts or tags, so each one is found purely
			// by its position after the previous one.
			this.bThanksClover = ProtocolHeader.ReadBool(buffer, ref index, len);
			this.thanksCloverCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.addThanksClovers = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.usingTeamIdx = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.chatserver_ip = ProtocolHeader.ReadString(buffer, ref index, len);
			this.chatserver_port = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.newMsgCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.newHCBookCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.newMissionReward = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.newAcheiveReward = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.newFriends = ProtocolHeader.ReadInt(buffer, ref index, len);

			// 한정상품판매상품
			this.eventShop = ProtocolHeader.ReadInt(buffer, ref index, len);

			// Each element fills progressFestivalList in the order it is sent.
			int nprogressFestival = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < nprogressFestival)
			{
				for (int i = 0; i < nprogressFestival; ++i)
				{
					ProgressFestival prGiftboxFes = ProgressFestival.DeserializeFromBytes(buffer, ref index, len);
					this.progressFestivalList.Add(prGiftboxFes);
				}
			}
			
			//이벤트진영특별캐쉬상품문제리스트
			this.bEventCashProduct = ProtocolHeader.ReadBool(buffer, ref index, len);
			this.bEventCashProductPopUp = ProtocolHeader.ReadBool(buffer, ref index, len);
			// Read whatever bEventCashProduct held. The returned object replaces the field.
			this.eventcashinfo = ServerCommon.CashProduct.EventCashProductSaleDesc.DeserializeFromBytes(buffer, ref index, len);

			int ieventcashcnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < ieventcashcnt)
			{
				for (int i = 0; i < ieventcashcnt; ++i)
				{
					ServerCommon.CashProduct.EventCashProductDesc peccs = ServerCommon.CashProduct.EventCashProductDesc.DeserializeFromBytes(buffer, ref index, len);
					this.eventcashproductlist.Add(peccs);
				}
			}
			
			// 월드아레나 등급
			this.arenaGrade = (ServerCommon.Enums.WorldArenaGrade)ProtocolHeader.ReadInt(buffer, ref index, len);
			// Read after the arena grade, although it is declared before it.
			this.remainDiceTime = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.bJoinGuild = ProtocolHeader.ReadBool(buffer, ref index, len);
			// Fills the existing guildInfo object rather than replacing it, so the field
			// initializer must have supplied it.
			GuildDesc.DeserializeFromBytes(this.guildInfo, buffer, ref index, len);
		
			this.bRecentGuildEvent = ProtocolHeader.ReadBool(buffer, ref index, len);
			GuildPersonalEvent.DeserializeFromBytes(this.guildeventInfo, buffer, ref index, len);
			
			// This count sets the size of activatedguildbuffList.
			int dung_eventbufflist = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < dung_eventbufflist)
			{
				for (int i = 0; i < dung_eventbufflist; ++i)
				{
					GuildBuffPrimeDesc gbuf = GuildBuffPrimeDesc.DeserializeFromBytes(buffer, ref index, len);
					this.activatedguildbuffList.Add(gbuf);
				}
			}

			// Each event flag is followed at once by its MinimumEventDesc, first the dungeon pair
			// and then the shop pair. Both descriptions are read whatever the flags held.
			this.bOpenEventDungeon = ProtocolHeader.ReadBool(buffer, ref index, len);
			AlwaysEvent.MinimumEventDesc.DeserializeFromBytes(this.alwaysEventDungeon, buffer, ref index, len);
			this.bOpenEventShop = ProtocolHeader.ReadBool(buffer, ref index, len);
			AlwaysEvent.MinimumEventDesc.DeserializeFromBytes(this.alwaysEventShop, buffer, ref index, len);

			// monthOfHeroInfo
			this.bMonthOfHero = ProtocolHeader.ReadBool(buffer, ref index, len);
			// This is the only in-place target that gets an Init call before it is read.
			this.monthOfHeroInfo.Init();
			MonthOfHeroInfo.DeserializeFromBytes(this.monthOfHeroInfo, buffer, ref index, len);

			int countsubsyscons = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countsubsyscons)
			{
				for (int i = 0; i < countsubsyscons; ++i)
				{
					ProtocolSubSystemControlDesc pcd = ProtocolSubSystemControlDesc.DeserializeFromBytes(buffer, ref index, len);

					this.subsysConList.Add(pcd);
				}
			}

			// Same count-then-elements layout. Each PremiumCabinetDesc is appended in wire order.
			int countPremiumCabinet = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countPremiumCabinet)
			{
				for (int i = 0; i < countPremiumCabinet; ++i)
				{
					PremiumCabinetDesc pcd = PremiumCabinetDesc.DeserializeFromBytes(buffer, ref index, len);

					this.premiumcabinet.Add(pcd);
				}
				
			}

			// A single flag with no payload attached before the guide quest count.
			this.bEventMission = ProtocolHeader.ReadBool(buffer, ref index, len);
			
			// guideQuestList
			int guideQuestcount = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < guideQuestcount)
			{
				for (int i = 0; i < guideQuestcount; ++i)
				{
					PerformGuideQuestTask pggqt = PerformGuideQuestTask.DeserializeFromBytes(buffer, ref index, len);
					this.guideQuestList.Add(pggqt);
				}
			}
			
			//직구매 키
			NextDirectBuyKeyInfo.DeserializeFromBytes(this.nextbuykeyinfo, buffer, ref index, len);
			//직구매 소탕권
			NextDirectBuySweepTicketInfo.DeserializeFromBytes(this.nextbuysweepinfo, buffer, ref index, len);
			//직구매 보스레이드입장권
			NextDirectBuyBossRaidTicketInfo.DeserializeFromBytes(this.nextbuyraidticketinfo, buffer, ref index, len);
			//직구매일반아이템상품목록
			int count_nextbuyinfo = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < count_nextbuyinfo)
			{
				for (int i = 0; i < count_nextbuyinfo; ++i)
				{
					NextDirectBuyItemInfo ndbii = NextDirectBuyItemInfo.DeserializeFromBytes(buffer, ref index, len);
					this.nextbuyinfolist.Add(ndbii);
				}
			}
			
			this.bEnablePersonlVendor = ProtocolHeader.ReadBool(buffer, ref index, len); // 개인상점 활성화 여부
			this.PersonalVendor_MinULv = ProtocolHeader.ReadInt(buffer, ref index, len); // 개인상점 활성화 레벨
			this.personlVendor_cooltimesecs = ProtocolHeader.ReadInt(buffer, ref index, len); // 개인상점 상품교환 쿨타임
			this.bNewPersonalVendorProduct = ProtocolHeader.ReadBool(buffer, ref index, len);
			
			//이벤트미션새보상개수
			this.newEvtMiReward = ProtocolHeader.ReadInt(buffer, ref index, len);
			
			// 조각교환활성화, 교환가능한조각아이템    
			this.bExchangePiece = ProtocolHeader.ReadBool(buffer, ref index, len);
			// The piece list follows bExchangePiece and is read whatever the flag held.
			int piececount = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < piececount)
			{
				for (int i = 0; i < piececount; ++i)
				{
					ItemArticle ia = ItemArticle.DeserializeFromBytes(buffer, ref index, len);
					this.piecelist.Add(ia);
				}
			}
			
			this.curStep = ProtocolHeader.ReadInt(buffer, ref index, len);
			
			// 영웅의책-전체영웅재료(조합제작재료포함)
			int nHeroMaterial = ProtocolHeader.ReadInt(buffer, ref index, len);
			// heroMaterialList, CraftMaterialList and ConsumeItemCabinetList hold ItemArticle
			// elements, just as piecelist does, so only their position in the stream tells them
			// apart. Swapping two of these blocks would still parse, but the data would land in
			// the wrong list.
			if (0 < nHeroMaterial)
			{
				for (int i = 0; i < nHeroMaterial; ++i)
				{
					ItemArticle ia = ItemArticle.DeserializeFromBytes(buffer, ref index, len);
					this.heroMaterialList.Add(ia);
				}
			}
			
			// 조합제작재료
			int nCraftMaterial = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < nCraftMaterial)
			{
				for (int i = 0; i < nCraftMaterial; ++i)
				{
					ItemArticle ia = ItemArticle.DeserializeFromBytes(buffer, ref index, len);
					this.CraftMaterialList.Add(ia);
				}
			}
			
			// 융합상자활성화여부, 
			this.bFusionEvt = ProtocolHeader.ReadBool(buffer, ref index, len);
			
			// 융합상자리셋타임
			this.rt_FusionEvt = ProtocolHeader.ReadInt(buffer, ref index, len);
			
			
			// This count fills ConsumeItemCabinetList. It follows the two fusion fields.
			int countViewConsumeItem = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countViewConsumeItem)
			{
				for (int i = 0; i < countViewConsumeItem; ++i)
				{
					ItemArticle ia = ItemArticle.DeserializeFromBytes(buffer, ref index, len);
					this.ConsumeItemCabinetList.Add(ia);
				}
			}

			// explorations
			int countExplorationProgress = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countExplorationProgress)
			{
				for (int i = 0; i < countExplorationProgress; ++i)
				{
					ExplorationProgress ep = ExplorationProgress.DeserializeFromBytes(buffer, ref index, len);
					this.explorations.Add(ep);
				}
			}

			// These two scalars follow the exploration list, level first, then the flag.
			this.ExplorationPlayerLevel = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.bExploration = ProtocolHeader.ReadBool(buffer, ref index, len);

			// Filled in place into the object from the field initializer.
			LuckyDiceDesc.DeserializeFromBytes(this.luckyDiceDesc, buffer, ref index, len);

			// HDlist
			int countHDRotationGroupInfo = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countHDRotationGroupInfo)
			{
				for (int i = 0; i < countHDRotationGroupInfo; ++i)
				{
					HDRotationGroupInfo hd = HDRotationGroupInfo.DeserializeFromBytes(buffer, ref index, len);
					this.HDlist.Add(hd);
				}
			}
			
			this.serverTime = ProtocolHeader.ReadDateTime(buffer, ref index, len);
			
			int discountCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			// This loop has no 0 < guard, but the for condition already skips a zero or negative
			// count, so it behaves like the guarded lists.
			for (int i = 0; i < discountCnt; i++)
			{
				DiscountFestival di = DiscountFestival.DeserializeFromBytes(buffer, ref index, len);
				this.disfestivals.Add(di);
			}
			
			// gift box
			GiftBoxState.DeserializeFromBytes(this.GiftBoxState, buffer, ref index, len);

			// costume
			int countCostumes = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < countCostumes)
			{
				for (int i = 0; i < countCostumes; ++i)
				{
					CostumeArticle ca = CostumeArticle.DeserializeFromBytes(buffer, ref index, len);
					this.costumeList.Add(ca);
				}
			}

			// Both costume objects are filled in place, finance first, then buy info. The two shop
			// counts follow them.
			CostumeFinance.DeserializeFromBytes(this.cosFinance, buffer, ref index, len);
			CostumeFinanceBuyDesc.DeserializeFromBytes(this.cosFin_BuyInfo, buffer, ref index, len);
			nCostumeShop_Products = ProtocolHeader.ReadInt(buffer, ref index, len);
			nCostumeShop_NewProduct = ProtocolHeader.ReadInt(buffer, ref index, len);
			
			//뉴캐쉬문제리스트
			this.bNewUserCashProduct = ProtocolHeader.ReadBool(buffer, ref index, len);
			// The sale description list comes first, then its own count and the product list.
			int ineocs = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < ineocs)
			{
				for (int i = 0; i < ineocs; ++i)
				{
					ServerCommon.CashProduct.NewUserCashProductSaleDesc eccs = ServerCommon.CashProduct.NewUserCashProductSaleDesc.DeserializeFromBytes(buffer, ref index, len);
					this.newusercashinfolist.Add(eccs);
				}
			}
			
			int ieoncnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < ieoncnt)
			{
				for (int i = 0; i < ieoncnt; ++i)
				{
					ServerCommon.CashProduct.NewUserCashProductDesc peccs = ServerCommon.CashProduct.NewUserCashProductDesc.DeserializeFromBytes(buffer, ref index, len);
					this.newusercashproductlist.Add(peccs);
				}	
			}
			
			//각성캐쉬상품
			this.bAwakeningCashProduct = ProtocolHeader.ReadBool(buffer, ref index, len);
			// Filled in place and read whatever bAwakeningCashProduct held. The awakening product
			// count follows it.
			ServerCommon.CashProduct.AwakeningCashProductSaleDesc.DeserializeFromBytes(this.awakeningcashinfo, buffer, ref index, len);
			int iAwakeningCashCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < iAwakeningCashCnt)
			{
				for (int i = 0; i < iAwakeningCashCnt; ++i)
				{
					ServerCommon.CashProduct.AwakeningCashProductDesc eccs = ServerCommon.CashProduct.AwakeningCashProductDesc.DeserializeFromBytes(buffer, ref index, len);
					this.awakeningcashproductlist.Add(eccs);
				}
			}
			
			//통합 뉴캐쉬패키지문제리스트
			this.bUsingQANewUserCash = ProtocolHeader.ReadBool(buffer, ref index, len);
			this.QAbNewUserCashProduct = ProtocolHeader.ReadBool(buffer, ref index, len);
			
			int ieoncntqa = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < ieoncntqa)
			{
				for (int i = 0; i < ieoncntqa; ++i)
				{
					ServerCommon.CashProduct.NewUserCashProductSaleDesc eccs = ServerCommon.CashProduct.NewUserCashProductSaleDesc.DeserializeFromBytes(buffer, ref index, len);
					this.QAnewusercashinfolist.Add(eccs);
				}
			}
			
			int ieoncntqa2 = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < ieoncntqa2)
			{
				for (int i = 0; i < ieoncntqa2; ++i)
				{
					ServerCommon.CashProduct.NewUserCashProductDesc peccs = ServerCommon.CashProduct.NewUserCashProductDesc.DeserializeFromBytes(buffer, ref index, len);
					this.QAnewusercashproductlist.Add(peccs);
				}
			}

			// Two scalar pairs, each a flag and an int, sit between the QA lists and the pet
			// section, in the order shown.
			this.bNext = ProtocolHeader.ReadBool(buffer, ref index, len);
			this.rNextTime = ProtocolHeader.ReadInt(buffer, ref index, len);

			this.haRemainTime = ProtocolHeader.ReadInt(buffer, ref index, len);
			this.haRefresh = ProtocolHeader.ReadBool(buffer, ref index, len);
			
			// pet
			this.petMaxCapacity = ProtocolHeader.ReadInt(buffer, ref index, len);

			// Pet elements follow the pet capacity int, and the locked pet id list follows them,
			// mirroring the hero section.
			int nPetCnt = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < nPetCnt)
			{
				for (int i = 0; i < nPetCnt; ++i)
				{
					ServerCommon.Pets.PetCompanion hc = ServerCommon.Pets.PetCompanion.DeserializeFromBytes(buffer, ref index, len);
					this.petList.Add(hc);
				}
			}
		 	// lockedPetManidxList
			int pet_lockedcount = ProtocolHeader.ReadInt(buffer, ref index, len);
			if (0 < pet_lockedcount)
			{
				for (int i = 0; i < pet_lockedcount; ++i)
				{
					Numeric64 num = Numeric64.DeserializeFromBytes(buffer, ref index, len);
					this.lockedPetManidxList.Add(num);
				}
			} 

			this.prevRank = ProtocolHeader.ReadInt(buffer, ref index, len);

			this.bGrowthCash = ProtocolHeader.ReadBool(buffer, ref index, len);
			// Both growth cash objects are replaced by new ones returned from static readers,
			// unlike the in-place fills above.
			this.growthcashinfo = ServerCommon.CashProduct.GrowthCashPackageSaleDesc.DeserializeFromBytes(buffer, ref index, len);
			this.growthcashtakeinfo = ServerCommon.CashProduct.GrowthCashPackageRewardTakeState.DeserializeFromBytes(buffer, ref index, len);
		}

		/// <summary>
		/// Writes the fields from startpos in the same order and encoding that DeserializeFromBytes
		/// expects. maxlen is passed to the nested serializers, while the direct ProtocolHeader
		/// writes here take only the buffer, the cursor and the value.
		/// </summary>
		public int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			// The write cursor, advanced by ref through every writer just as on the read side.
			int index = startpos;

			// CurPlayerLevel
			this.curPlayerLevelInfo.SerializeToBytes(buffer, ref index, maxlen);

			// PlayerPrimeType 권한 정보
			this.primeInfo.SerializeToBytes(buffer, ref index, maxlen);
			
			// finance
			this.finance.SerializeToBytes(buffer, ref index, maxlen);
			
			// tower_status;
			this.tower_status.SerializeToBytes(buffer, ref index, maxlen);
			
			// arena_finance;
			this.arena_finance.SerializeToBytes(buffer, ref index, maxlen);
			
			// The count is taken from the list itself, so the prefix always matches the number of
			// elements written. For two buffs it writes 2, then both entries in list order.
			int count_playerbufflist = this.playerbufflist.Count;
			ProtocolHeader.WriteInt(buffer, ref index, count_playerbufflist);
			if(0 < count_playerbufflist)
			{
				for(int i=0; i< count_playerbufflist; ++i)
				{
					this.playerbufflist[i].SerializeToBytes(buffer, ref index, maxlen);
				}
			}
			
			// Lobby data
			ProtocolHeader.WriteBool(buffer, ref index, this.bFirst);
			// bFirst and heroMaxCapacity are written between the buff list and the hero list, at
			// the position where the decoder reads them.
			ProtocolHeader.WriteInt(buffer, ref index, this.heroMaxCapacity);
			
			int nHero = this.heroes.Count;
			ProtocolHeader.WriteInt(buffer, ref index, nHero);
			if(0 < nHero)
			{
				for(int i=0; i<nHero; ++i)
				{
					this.heroes[i].SerializeToBytes(buffer, ref index, maxlen);
				}
			}
			
			// lockedHeromanidxList
			int lockedcount = lockedHeromanidxList.Count;
			// Writes the locked hero id count, then each Numeric64 in list order.
			ProtocolHeader.WriteInt(buffer, ref index, lockedcount);
			if (0 < lockedcount)
			{
				for (int i = 0; i < lockedcount; ++i)
				{
					this.lockedHeromanidxList[i].SerializeToBytes(buffer, ref index, maxlen);
				}
			}

			// runes
			ProtocolHeader.WriteInt(buffer, ref index, this.runeMaxCapacity);
			
			// Writes the rune count right after runeMaxCapacity, matching the capacity-then-count
			// layout the decoder reads.
			int nRune = runes.Count;
			ProtocolHeader.WriteInt(buffer, ref index, nRune);
			if(0 < nRune)
			{
				for(int i=0; i<nRune; ++i)
				{
					runes[i].SerializeToBytes(buffer, ref index, maxlen);
				}
			}
	
			// The team count has no capacity value before it, as on the read side.
			int nTeam = this.teams.Count;
			ProtocolHeader.WriteInt(buffer, ref index, nTeam);
			if(0 < nTeam)
			{
				for(int i=0; i<nTeam; ++i)
				{
					this.teams[i].SerializeToBytes(buffer, ref index, maxlen);
				}
			}
			
			// Writes itemMaxCapacity at the position where the decoder reads it, right after the
			// team list.
			ProtocolHeader.WriteInt(buffer, ref index, this.itemMaxCapacity);
			throw new Exception("equip renew");
		}
		
	}
	

}
