/*
 * Gives every message name in the ServerCommon namespace a fixed integer, so code that holds a
 * number and code that holds a name agree on one value. Members are grouped by feature into
 * numeric blocks: the early ones start at round hundreds (100, 200, 300), and later ones start at
 * a base plus one (10001, 160001, 816101 and so on). Within a block, a Request name is almost
 * always followed by its Result name one higher. A few names are aliases that share an earlier
 * member's value, and some entries, such as the Notification names and the error result near the
 * end, stand alone without a partner. Every value is written out, so reordering lines never
 * renumbers anything, but editing a number changes which name an integer converts to.
 */
namespace ServerCommon
{
    /// <summary>
    /// No base type is given, so the underlying type is int, and the largest value, 3100002, fits
    /// easily. Any int can be cast to PacketType even when no member has that value: (PacketType)99
    /// is legal, Enum.IsDefined reports false for it, and ToString prints "99". Members that share
    /// a value, such as NONE and FinAck or the HeroAscension plan list aliases, cannot both be case
    /// labels in one switch, because C# rejects two labels with the same constant. Converting such
    /// a shared value to text yields one of its names, with no promise of which.
    /// </summary>
    public enum PacketType
    {
        /// <summary>
        /// Zero is also default(PacketType), the value that an unassigned field or a new array
        /// element of this type holds. A variable that was never set therefore compares equal to
        /// FinAck and cannot be told apart from a deliberate FinAck by its value alone. This entry
        /// has no Request or Result partner.
        /// </summary>
        FinAck                         = 0, 
        /// <summary>No message chosen yet (a field's starting value); the same number as FinAck.</summary>
        NONE = FinAck,
        /// <summary>
        /// In the opening block, 1 through 18, each Request name is odd and its Result is the next
        /// even number. For example, LogInRequestParameter is 1 and LogInResultParameter is 2, so
        /// result = request + 1 and request % 2 == 1 here. Values 19 to 99 are unused, which leaves
        /// room before the dungeon block at 100.
        /// </summary>
        LogInRequestParameter          = 1,
        LogInResultParameter           = 2,
        MakeNickNameRequestParameter   = 3,
        MakeNickNameResultParameter    = 4,
        GetFirstHeroListRequestParameter = 5,
        GetFirstHeroListResultParameter  = 6,
        ChooseFirstHeroRequestParameter  = 7,
        ChooseFirstHeroResultParameter   = 8,
        GetHeroListRequestParameter      = 9,
        GetHeroListResultParameter       = 10,
        GetPlayerFinanceRequestParameter = 11,
        GetPlayerFinanceResultParameter = 12,
        GetItemListRequestParameter = 13,
        GetItemListResultParameter = 14,
        GetNewCountOfMessageBoxRequestParameter = 15,
        GetNewCountOfMessageBoxResultParameter = 16,
        FusionEvent_GetInfoRequestParameter = 17,
        FusionEvent_GetInfoResultParameter = 18, 

        // Start of Dungeon Group
        StartDungeonRequestParameter = 100,
        /// <summary>
        /// This block starts on an even base, so the parity flips compared with the opening block:
        /// StartDungeonRequestParameter is 100 and its Result is 101. A test that called odd values
        /// requests would misread this block. The rule that still holds is that the Result is one
        /// above its Request. The block ends at 105, leaving 106 to 199 free.
        /// </summary>
        StartDungeonResultParameter  = 101,       
        EndDungeonRequestParameter   = 102,         
        EndDungeonResultParameter    = 103,        
        EnterLobbyRequestParameter   = 104,         
        EnterLobbyResultParameter    = 105,        
        // End of Dungeon Group

        // Start of Hero Group
        EnchantingHeroRequestParameter       = 200,         
        /// <summary>
        /// The hero block, 200 through 259, also starts even, so Request names are even and Result
        /// names are odd, e.g. SellHeroRequestParameter 202 and SellHeroResultParameter 203. New
        /// pairs belong at 260 and upward. Slotting one into the middle would mean renumbering
        /// every later member, which changes the name that any stored integer for those members
        /// converts to.
        /// </summary>
        EnchantingHeroResultParameter        = 201,        
        SellHeroRequestParameter             = 202,        
        SellHeroResultParameter              = 203,        
        SellItemRequestParameter             = 204,       
        SellItemResultParameter              = 205,      
        SellEquippedItemRequestParameter     = 206,      
        SellEquippedItemResultParameter      = 207,      
        UnEquipRequestParameter              = 208,      
        UnEquipResultParameter               = 209,     
        EquipRequestParameter                = 210,      
        EquipResultParameter                 = 211,     
        SaveTeamSquadRequestParameter        = 212,     
        SaveTeamSquadResultParameter         = 213,   
        CompositionHeroRequestParameter      = 214,   
        CompositionHeroResultParameter       = 215,       
        GetMessageBoxContentsRequestParameter   = 216,    
        GetMessageBoxContentsResultParameter    = 217,        
        TakeItemFromMessageBoxRequestParameter  = 218,      
        TakeItemFromMessageBoxResultParameter   = 219,       
        TakeAllItemFromMessageBoxRequestParameter = 220,   
        TakeAllItemFromMessageBoxResultParameter  = 221,    
        AddTeamRequestParameter      = 222,      
        AddTeamResultParameter       = 223,     
        SetCurrentTeamRequestParameter    = 224,   
        SetCurrentTeamResultParameter     = 225,  
        ExpandHeroCabinetRequestParameter = 226,   
        ExpandHeroCabinetResultParameter  = 227,   
        ExpandEquipCabinetRequestParameter = 228,   
        ExpandEquipCabinetResultParameter  = 229,   
        HeroDivisionRequestParameter       = 230,   
        HeroDivisionResultParameter        = 231,   
        HeroRandomLevelupRequestParameter  = 232,  
        HeroRandomLevelupResultParameter   = 233,   
        EvolutionHeroRequestParameter      = 234, 
        EvolutionHeroResultParameter       = 235,
        ReCompositionHeroRequestParameter  = 236,
        ReCompositionHeroResultParameter   = 237,

        /// <summary>
        /// The material list and sale pairs continue the hero numbering without a gap: 238/239 and
        /// 240/241 follow ReCompositionHeroResultParameter at 237. The blank line above them is
        /// only visual grouping, and the values stay one contiguous run.
        /// </summary>
        GetHeroMaterialListRequestParameter = 238,
        GetHeroMaterialListResultParameter  = 239,
        SellHeroMaterialRequestParameter    = 240,
        SellHeroMaterialResultParameter     = 241,

        /// <summary>
        /// From 242 onward, names carry a feature prefix and an underscore, such as
        /// HeroExpPotion_Use, but the numbering still steps by two per pair with an even Request.
        /// The TwistDungeon setup pair at 254/255 sits in this hero block, far from the
        /// TwistDungeon block at 747001. Grouping by name prefix therefore does not match grouping
        /// by number.
        /// </summary>
        MessageBox_TakeOptionalCouponRequestParameter = 242,
        MessageBox_TakeOptionalCouponResultParameter  = 243,
        HeroExpPotion_UseRequestParameter             = 244,
        HeroExpPotion_UseResultParameter              = 245,
        HeroAwakening_DoAwakeRequestParameter         = 246,
        HeroAwakening_DoAwakeResultParameter          = 247,
        PassiveSkill_ImbueRequestParameter            = 248,
        PassiveSkill_ImbueResultParameter             = 249,
        PassiveSkill_ConfirmImbueRequestParameter     = 250,
        PassiveSkill_ConfirmImbueResultParameter      = 251,
        AwakeningEquip_UnEquipRequestParameter        = 252,
        AwakeningEquip_UnEquipResultParameter         = 253,
        TwistDungeon_TeamSquadSetupRequestParameter   = 254,
        TwistDungeon_TeamSquadSetupResultParameter    = 255,
		/// <summary>
		/// Hero_LockSwitch is 256/257, while the lock switches for other objects are far away: the
		/// pet one at 803009/803010 and the equip, jewel and rune ones from 817101. A search for
		/// every lock switch pair must cover several distant ranges.
		/// </summary>
		Hero_LockSwitchRequestParameter               = 256,
		Hero_LockSwitchResultParameter                = 257,
        /// <summary>
        /// DataTable_GetOptionalCouponDetailInfo at 258/259 is the last hero pair. If this group
        /// grows, 260 is the next free value, still below the system block at 300.
        /// </summary>
        DataTable_GetOptionalCouponDetailInfoRequestParameter = 258,
        DataTable_GetOptionalCouponDetailInfoResultParameter  = 259,

        // End of Hero Group

        // Start of System Group
        CheckDailyConnectRequestParameter = 300,
        /// <summary>
        /// The system block holds a single pair, 300/301, with the same even Request and odd Result
        /// as the two blocks before it. The next block jumps to 10001, so values 302 to 10000 are
        /// unused.
        /// </summary>
        CheckDailyConnectResultParameter = 301,
        // End of System Group

        // Start of Shop Group
        PickRandomHeroByGemRequestParameter = 10001,
        /// <summary>
        /// From the shop block on, most blocks start at a base ending in 1, so Requests return to
        /// odd values: PickRandomHeroByGemRequestParameter is 10001 and its Result is 10002. The
        /// shop run is contiguous through 10038 as nineteen pairs, so a pair added at the end would
        /// take 10039 and 10040.
        /// </summary>
        PickRandomHeroByGemResultParameter  = 10002,
        PickRandomHeroByGoldRequestParameter = 10003,
        PickRandomHeroByGoldResultParameter  = 10004,
        BuyRandomEquipByGemRequestParameter = 10005,
        BuyRandomEquipByGemResultParameter  = 10006,
        BuyRandomEquipByGoldRequestParameter = 10007,
        BuyRandomEquipByGoldResultParameter  = 10008,
        BuyGoldByGemRequestParameter = 10009,
        BuyGoldByGemResultParameter  = 10010,
        BuyPlayingKeyRequestParameter = 10011,
        BuyPlayingKeyResultParameter  = 10012,
        EnterShopRequestParameter = 10013,
        EnterShopResultParameter  = 10014,
        LeaveShopRequestParameter = 10015,
        LeaveShopResultParameter  = 10016,
        PickLuckyBoxRequestParameter = 10017,
        PickLuckyBoxResultParameter  = 10018,
        BuyVIPPackRequestParameter = 10019,
        BuyVIPPackResultParameter  = 10020,
        PickRandomHeroByVIPRequestParameter = 10021,
        PickRandomHeroByVIPResultParameter  = 10022,
        PickRandomMidRangeHeroByGoldRequestParameter = 10023,
        PickRandomMidRangeHeroByGoldResultParameter  = 10024,
        BuySweepTicketByGemRequestParameter  = 10025,
        BuySweepTicketByGemResultParameter   = 10026,
        Shop_BuyHeroMaterialRequestParameter = 10027,
        Shop_BuyHeroMaterialResultParameter = 10028,
        AwakeningEquip_PickRequestParameter  = 10029,
        AwakeningEquip_PickResultParameter   = 10030,
        Shop_BuyFragmentRequestParameter = 10031,
        Shop_BuyFragmentResultParameter  = 10032,
        AwakeningEquip_EnterShopRequestParameter = 10033,
        AwakeningEquip_EnterShopResultParameter = 10034,
        PurchaseAccumulationEventRequestParameter = 10035,
        PurchaseAccumulationEventResultParameter  = 10036,
        PickRubyShopRequestParameter = 10037,
        PickRubyShopResultParameter  = 10038,
        // End of Shop Group

        // Start of Adventure Group
        EnterAdventureModeRequestParameter = 20001,
        /// <summary>
        /// The adventure block runs 20001 to 20034 as seventeen contiguous pairs, with an odd
        /// Request and an even Result. Four direct-purchase pairs close it at 20027 to 20034. Their
        /// values are separate from the shop block's BuySweepTicketByGem pair at 10025/10026.
        /// </summary>
        EnterAdventureModeResultParameter  = 20002,
        GetAdventureTotalRankingsRequestParameter = 20003,
        GetAdventureTotalRankingsResultParameter  = 20004,
        GetAdventureLevelRankingsRequestParameter = 20005,
        GetAdventureLevelRankingsResultParameter  = 20006,
        GetFriendInfoRequestParameter = 20007,
        GetFriendInfoResultParameter  = 20008,
        GivePlayingKeyToFriendRequestParameter = 20009,
        GivePlayingKeyToFriendResultParameter  = 20010,
        AskGimmePlayingKeyToFriendRequestParameter = 20011,
        AskGimmePlayingKeyToFriendResultParameter  = 20012,
        GiveDailyPlayingKeyToFriendRequestParameter = 20013,
        GiveDailyPlayingKeyToFriendResultParameter  = 20014,
        GetHelperListRequestParameter = 20015,
        GetHelperListResultParameter  = 20016,
        OneMoreAdventureRewardRequestParameter = 20017,
        OneMoreAdventureRewardResultParameter  = 20018,
        BuyAdventureRandomBoosterItemRequestParameter = 20019,
        BuyAdventureRandomBoosterItemResultParameter  = 20020,
        ContinueAdventureCombatRequestParameter = 20021,
        ContinueAdventureCombatResultParameter  = 20022,
        SweepAdventureRequestParameter = 20023,
        SweepAdventureResultParameter  = 20024,
        InitSweepAdventureCountRequestParameter = 20025,
        InitSweepAdventureCountResultParameter  = 20026,
        DirectBuySweepTicketRequestParameter = 20027,
        DirectBuySweepTicketResultParameter = 20028,
        DirectBuyKeyRequestParameter = 20029,
        DirectBuyKeyResultParameter = 20030,
		DirectBuyItemRequestParameter = 20031,
        DirectBuyItemResultParameter = 20032,
        DirectBuyBossRaidTicketRequestParameter = 20033,
        DirectBuyBossRaidTicketResultParameter = 20034,
        // End of Adventure Group

        // Start of Social Group
        SaveSocialFriendListRequestParameter = 30001,
        /// <summary>
        /// The social block runs 30001 to 30036 as eighteen pairs. GiveCloverToFriend (30005/30006)
        /// and GiveCloverToFriendList (30035/30036) are distinct values, so comparing against one
        /// never matches the other.
        /// </summary>
        SaveSocialFriendListResultParameter = 30002,
        EnterFriendManagerRequestParameter = 30003,
        EnterFriendManagerResultParameter = 30004,
        GiveCloverToFriendRequestParameter = 30005,
        GiveCloverToFriendResultParameter = 30006, 
        GetFriendsHeroListRequestParameter = 30007,
        GetFriendsHeroListResultParameter = 30008,
        GetGameFriendDominionRequestParameter = 30009,
        GetGameFriendDominionResultParameter = 30010,
        InviteGameFriendRequestParameter = 30011,
        InviteGameFriendResultParameter = 30012,
        ReplyGameFriendInvitationRequestParameter = 30013,
        ReplyGameFriendInvitationResultParameter = 30014,
        BreakGameFriendRequestParameter = 30015,
        BreakGameFriendResultParameter = 30016,
        SearchUserRequestParameter = 30017,
        SearchUserResultParameter = 30018,
        InviteSocicalFriendRequestParameter = 30019,
        InviteSocicalFriendResultParameter = 30020,
        VoteRecommenderRequestParameter = 30021,
        VoteRecommenderResultParameter = 30022,
		TakeFriendShipAchievementRewardRequestParameter = 30023,
		TakeFriendShipAchievementRewardResultParameter = 30024,
        GetSocialFriendListRequestParameter = 30025,
        GetSocialFriendListResultParameter = 30026,
        GetGameFriendListRequestParameter = 30027,
        GetGameFriendListResultParameter = 30028,
        GetPlayerLobbyInfoRequestParameter = 30029,
        GetPlayerLobbyInfoResultParameter = 30030,
        GetSocialFriendInvitationListRequestParameter = 30031,
        GetSocialFriendInvitationListResultParameter = 30032,
        AskInviteSocialFriendRequestParameter = 30033,
        AskInviteSocialFriendResultParameter = 30034,
        GiveCloverToFriendListRequestParameter = 30035,
        GiveCloverToFriendListResultParameter = 30036,
        // End of Social Group

        // Start of Mission, Tutorial Task and Achievement Group
        GetMissionListRequestParameter              = 40001,
        /// <summary>
        /// Mission, guide quest and achievement entries share 40001 to 40020 as ten pairs, with an
        /// odd Request and an even Result. The GuideQuest_ entries here (40009 to 40016) share no
        /// values with the NewGuideQuest_ entries from 817113.
        /// </summary>
        GetMissionListResultParameter               = 40002,
        GetMissionListByCategoryRequestParameter    = 40003,
        GetMissionListByCategoryResultParameter     = 40004,
        TakeMissionRewardRequestParameter           = 40005,
        TakeMissionRewardResultParameter            = 40006,
        Mission_GetEventMissionListRequestParameter = 40007,
        Mission_GetEventMissionListResultParameter  = 40008,
        GuideQuest_GetJournalListRequestParameter   = 40009,
        GuideQuest_GetJournalListResultParameter    = 40010,
        GuideQuest_TakeRewardRequestParameter       = 40011,
        GuideQuest_TakeRewardResultParameter        = 40012,
        
        GuideQuest_GetGradeRewardsJournalRequestParameter = 40013,
        GuideQuest_GetGradeRewardsJournalResultParameter = 40014,
        GuideQuest_TakeGradeRewardsRequestParameter = 40015,
        GuideQuest_TakeGradeRewardsResultParameter = 40016,
        /// <summary>
        /// TakeMissionPerfectReward (40017/40018) and TakeAchievementReward (40019/40020) keep the
        /// odd/even pattern across the blank lines, so the block has no gap. A new entry would
        /// start at 40021.
        /// </summary>
        TakeMissionPerfectRewardRequestParameter = 40017,
		TakeMissionPerfectRewardResultParameter = 40018,

        TakeAchievementRewardRequestParameter = 40019,
		TakeAchievementRewardResultParameter = 40020,

        // End of Mission, Tutorial Task and Achievement Group

        // Start of Chatting Group
        LoginChattingsRequestParameter    = 50001,
        /// <summary>
        /// The chat block mixes pairs with lone Notification entries, and each Notification uses
        /// one value, which flips the parity of what follows. LoginChattings is 50001/50002 and
        /// SendChatMsg is 50003/50004, but ChatMsgNotificationParameter takes 50005, so
        /// SendPublicMsgRequestParameter lands on the even 50006 and its Result on the odd 50007.
        /// In this block, Result = Request + 1 holds, but no fixed parity for Requests does.
        /// </summary>
        LoginChattingsResultParameter     = 50002,
        SendChatMsgRequestParameter       = 50003,
        SendChatMsgResultParameter        = 50004,
        /// <summary>
        /// Notification entries have no Request or Result counterpart, and each comes right after
        /// the pair it is named for: SendChatMsg 50003/50004 is followed by ChatMsgNotification
        /// 50005, and SendPublicMsg 50006/50007 by PublicMsgNotification 50008.
        /// </summary>
        ChatMsgNotificationParameter      = 50005,
        SendPublicMsgRequestParameter     = 50006,
        SendPublicMsgResultParameter      = 50007,
        PublicMsgNotificationParameter    = 50008,
        /// <summary>
        /// From 50009, the BroadCast entries come in triples of Request, Result and Notification on
        /// three consecutive values: BroadCastPickHero is 50009/50010 with PickHeroNotification at
        /// 50011, and BroadCastFusionHero is 50012/50013 with FusionHeroNotification at 50014. Each
        /// triple moves the next free value up by three, so the Request parity alternates from one
        /// triple to the next.
        /// </summary>
        BroadCastPickHeroRequestParameter = 50009,
        BroadCastPickHeroResultParameter  = 50010,
        PickHeroNotificationParameter     = 50011,
        BroadCastFusionHeroRequestParameter = 50012,
        BroadCastFusionHeroResultParameter = 50013,
        FusionHeroNotificationParameter = 50014,
        ChangeChatChannelRequestParameter       = 50015,
        ChangeChatChannelResultParameter        = 50016,
        BroadCastGetHeroByAdtRewardRequestParameter = 50017,
        BroadCastGetHeroByAdtRewardResultParameter  = 50018,
        GetHeroByAdtRewardNotificationParameter     = 50019,
        BroadCastGetHeroByTowerHeroRequestParameter = 50020,
        BroadCastGetHeroByTowerHeroResultParameter  = 50021,
        GetHeroByTowerHeroNotificationParameter     = 50022,
        BroadCastGetHeroByCouponRequestParameter    = 50023,
        BroadCastGetHeroByCouponResultParameter     = 50024,
        GetHeroByCouponNotificationParameter        = 50025,
        BroadCastPickEquipRequestParameter          = 50026,
        BroadCastPickEquipResultParameter           = 50027,
        PickEquipNotificationParameter              = 50028,
        BroadCastGetEquipByCouponRequestParameter   = 50029,
        BroadCastGetEquipByCouponResultParameter    = 50030,
        GetEquipByCouponNotificationParameter       = 50031,
        BroadCastGetEquipByCraftingRequestParameter = 50032,
        BroadCastGetEquipByCraftingResultParameter  = 50033,
        GetEquipByCraftingNotificationParameter     = 50034,
        BroadCastHeroRandomLevelUpRequestParameter  = 50035,
        BroadCastHeroRandomLevelUpResultParameter   = 50036,
        HeroRandomLevelUpNotificationParameter      = 50037,
        SendGuildChatMsgRequestParameter            = 50038,
        SendGuildChatMsgResultParameter             = 50039,
        GuildChatMsgNotificationParameter           = 50040,
        EnterGuildChatChannelRequestParameter       = 50041,
        EnterGuildChatChannelResultParameter        = 50042,
        LeaveGuildChatChannelRequestParameter       = 50043,
        LeaveGuildChatChannelResultParameter        = 50044,
        GuildMemberChannelInOutNotificationParameter = 50045,
        /// <summary>
        /// GuildMemberChannelInOutNotification at 50045 and the six Notification entries after it
        /// (50046 to 50051, named for guild raid events and a guild public message) make seven lone
        /// values in a row. None of them has a Request or Result between them.
        /// </summary>
        StartGuildRaidCombatNormalNotificationParameter = 50046,
        ClearGuildRaidCombatNormalNotificationParameter = 50047,
        FailGuildRaidCombatNormalNotificationParameter = 50048,
        StartGuildRaidCombatBossNotificationParameter = 50049,
        EndGuildRaidCombatBossNotificationParameter = 50050,
        GuildPublicMSGNotificationParameter = 50051,
        /// <summary>
        /// Triples resume at 50052 with the hero awakening broadcast, so
        /// BroadCastGetHeroByHeroAwakeningRequestParameter is even. The super awakening broadcast
        /// triple is not in this block; it sits at 816607 to 816609, next to the super awakening
        /// pairs.
        /// </summary>
        BroadCastGetHeroByHeroAwakeningRequestParameter = 50052,
        BroadCastGetHeroByHeroAwakeningResultParameter = 50053,
        GetHeroByHeroAwakeningNotificationParameter = 50054,
		BroadCastRubyFusionHeroRequestParameter = 50055,
		BroadCastRubyFusionHeroResultParameter = 50056,
		RubyFusionHeroNotificationParameter = 50057,
        Chat_BroadCastGetCouponByLuckyDiceRequestParameter = 50058,
        Chat_BroadCastGetCouponByLuckyDiceResultParameter = 50059,
        Chat_BroadCastGetCouponByLuckyDiceNotificationParameter = 50060,

        /// <summary>
        /// The boss raid shout and shop pick triples, 50061 to 50066, keep the Request, Result,
        /// Notification order, but their Notification names also begin with BroadCast. The prefix
        /// therefore does not tell which of the three roles a name has; only the suffix does.
        /// </summary>
        BroadCastBossRaidRoomShoutRequestParameter = 50061,
        BroadCastBossRaidRoomShoutResultParameter = 50062,
        BroadCastBossRaidRoomShoutNotificationParameter = 50063,
        BroadCastBossRaidShopPickHeroRequestParameter = 50064,
        BroadCastBossRaidShopPickHeroResultParameter = 50065,
        BroadCastBossRaidShopPickHeroNotificationParameter = 50066,

        /// <summary>
        /// The pet broadcast triples run 50067 to 50075. ChangeChatWorld then takes the pair
        /// 50076/50077, and NoticeMsgNotificationParameter takes the lone 50078, the last chat
        /// value, so a new chat entry would begin at 50079.
        /// </summary>
        BroadCastPickPetRequestParameter = 50067,
        BroadCastPickPetResultParameter = 50068,
        PickPetNotificationParameter = 50069,
        BroadCastGetPetByAdtRewardRequestParameter = 50070,
        BroadCastGetPetByAdtRewardResultParameter = 50071,
        GetPetByAdtRewardNotificationParameter = 50072,
        BroadCastFusionPetRequestParameter = 50073,
        BroadCastFusionPetResultParameter = 50074,
        FusionPetNotificationParameter = 50075,

        ChangeChatWorldRequestParameter = 50076,
		ChangeChatWorldResultParameter = 50077,
        NoticeMsgNotificationParameter = 50078,
        // End of Chatting Group

        // start of arena group
		EnterArenaWorldRequestParameter = 60001,
		/// <summary>
		/// The arena block runs 60001 to 60022 as eleven pairs, with an odd Request and an even
		/// Result. It shares no values with WorldArena (from 801001), ArenaTournament (from 816101)
		/// or RealTimeArena (from 817601), each of which has its own range.
		/// </summary>
		EnterArenaWorldResultParameter = 60002,
		ReadyArenaMatchRequestParameter = 60003,
		ReadyArenaMatchResultParameter = 60004,
		EndArenaMatchRequestParameter = 60005,
		EndArenaMatchResultParameter = 60006,
		GetArenaRankOfWorldRequestParameter = 60007,
		GetArenaRankOfWorldResultParameter = 60008,
		GetArenaRankOfFriendsRequestParameter = 60009,
		GetArenaRankOfFriendsResultParameter = 60010,
		RecoverWinComboRequestParameter = 60011,
		RecoverWinComboResultParameter = 60012,
		BuyHonorShopProductRequestParameter = 60013,
		BuyHonorShopProductResultParameter = 60014,
		TakeArenaRewardRequestParameter = 60015,
        TakeArenaRewardResultParameter = 60016,
        GetArenaMatchHistoryRequestParameter = 60017,
        GetArenaMatchHistoryResultParameter = 60018,
        SaveArenaTeamRequestParameter = 60019,
        SaveArenaTeamResultParameter = 60020,
        Arena_GetPlayerLobbyInfoRequestParameter = 60021,
        Arena_GetPlayerLobbyInfoResultParameter = 60022,
		// end of arena group
		
        // start of tower rush group
		EnterTowerRushWorldRequestParameter = 70001,
		/// <summary>
		/// The tower rush block runs 70001 to 70012 as six pairs. The V2 names at 816201 to 816208
		/// repeat four of these operations (enter, ready, end, summon) under new values, so an
		/// original name and its V2 name never compare equal.
		/// </summary>
		EnterTowerRushWorldResultParameter = 70002,
		GetFriendsTowerRushRecordRequestParameter = 70003,
		GetFriendsTowerRushRecordResultParameter = 70004,
		ReadyTowerRushCombatRequestParameter = 70005,
		ReadyTowerRushCombatResultParameter = 70006,
		RevivalTowerRushCombatRequestParameter = 70007,
		RevivalTowerRushCombatResultParameter = 70008,
		EndTowerRushCombatRequestParameter = 70009,
		EndTowerRushCombatResultParameter = 70010,
		SummonTowerHeroRequestParameter = 70011,
		SummonTowerHeroResultParameter = 70012,
		// end of tower rush group

        // start of collection group
        GetHeroCollectionsRequestParameter   = 80001,
        /// <summary>
        /// Collection entries use three pairs at 80001 to 80006, and crafting and material entries
        /// use another three at 90001 to 90006. The ten-thousand spacing between these bases leaves
        /// thousands of unused values after each block.
        /// </summary>
        GetHeroCollectionsResultParameter    = 80002,
        GetEquipCollectionsRequestParameter  = 80003,
        GetEquipCollectionsResultParameter   = 80004,
        TakeCollectionRewardRequestParameter = 80005,
        TakeCollectionRewardResultParameter  = 80006,
		// end of collection group

		// start of crafting and material group
        GetMaterialListRequestParameter = 90001,
        /// <summary>
        /// SellMaterialItem at 90005/90006 is separate from SellHeroMaterial at 240/241 in the hero
        /// block; the names overlap only partly and the values are far apart.
        /// </summary>
        GetMaterialListResultParameter = 90002,
        CommitEquipCraftingRequestParameter = 90003,
        CommitEquipCraftingResultParameter = 90004,
        SellMaterialItemRequestParameter = 90005,
        SellMaterialItemResultParameter = 90006,
		// end of crafting and material group

		// start of login and account group
		GuestLogInRequestParameter = 100001,
		/// <summary>
		/// The login and account block spans two bases. The guest, legal login, transition and
		/// device pairs fill 100001 to 100010, and the entries from C2SHive_LogIn restart at 110001
		/// and run to 110018, still with an odd Request and an even Result. Values 100011 to 110000
		/// are unused.
		/// </summary>
		GuestLogInResultParameter =100002,
		LegalLogInRequestParameter = 100003,
		LegalLogInResultParameter = 100004,
		GuestTransCheckBindRequestParameter = 100005,
		GuestTransCheckBindResultParameter = 100006,
		GuestTransitionAcceptRequestParameter = 100007,
		GuestTransitionAcceptResultParameter = 100008,
        CheckDeviceRequestParameter = 100009,
        CheckDeviceResultParameter = 100010,

        C2SHive_LogInRequestParameter = 110001,
		C2SHive_LogInResultParameter = 110002,
		C2SHive_TransCheckRequestParameter = 110003,
		C2SHive_TransCheckResultParameter = 110004,
		C2SHive_TransAcceptRequestParameter = 110005,
		C2SHive_TransAcceptResultParameter = 110006,
		
        /// <summary>
        /// DecisionLocalWorld, AskVoteGame, VoteGame and DecisionGeoIP continue at 110007 to
        /// 110014, straight after the C2SHive pairs, so the 110001 base also holds entries without
        /// that prefix.
        /// </summary>
        DecisionLocalWorldRequestParameter = 110007,
		DecisionLocalWorldResultParameter = 110008,
		AskVoteGameRequestParameter = 110009,
		AskVoteGameResultParameter = 110010,
		VoteGameRequestParameter = 110011,
		VoteGameResultParameter = 110012,
		DecisionGeoIPRequestParameter = 110013,
		DecisionGeoIPResultParameter = 110014,

        GetAdditionServerInfoRequestParameter = 110015,
        GetAdditionServerInfoResultParameter = 110016,
		
        /// <summary>
        /// GetServiceInfo at 110017/110018 is distinct from CheckServiceStatus at 400001/400002;
        /// the names are close but the values are not.
        /// </summary>
        GetServiceInfoRequestParameter = 110017,
        GetServiceInfoResultParameter = 110018,
        // end of login and account group

        // start of cash group
        GetBasicCashProductsRequestParameter     = 120001,
        /// <summary>
        /// The cash block runs 120001 to 120020 as ten pairs. Purchases appear as a Prepare pair
        /// followed by a Confirm pair, e.g. PreparePurchaseCashProduct 120003/120004,
        /// ConfirmPurchaseCashProduct 120005/120006 and Cancel at 120007/120008. The numbering
        /// records that layout only and does not enforce any order of use.
        /// </summary>
        GetBasicCashProductsResultParameter      = 120002,
        PreparePurchaseCashProductRequestParameter = 120003,
        PreparePurchaseCashProductResultParameter  = 120004,
        ConfirmPurchaseCashProductRequestParameter = 120005,
        ConfirmPurchaseCashProductResultParameter = 120006,
        CancelPurchaseCashProductRequestParameter = 120007,
        CancelPurchaseCashProductResultParameter  = 120008,
        GetEventCashProductSaleInfoRequestParameter = 120009,
        GetEventCashProductSaleInfoResultParameter = 120010,
        PreparePurchaseEventCashPackProductRequestParameter = 120011,
        PreparePurchaseEventCashPackProductResultParameter  = 120012,
        ConfirmPurchaseEventCashPackProductRequestParameter = 120013,
        ConfirmPurchaseEventCashPackProductResultParameter  = 120014,
        PrepareGuerrillaCashPackProductRequestParameter = 120015,
        PrepareGuerrillaCashPackProductResultParameter = 120016,
        ConfirmGuerrillaCashPackProductRequestParameter = 120017,
        ConfirmGuerrillaCashPackProductResultParameter = 120018,
        GetEventCashProductListRequestParameter = 120019,
        GetEventCashProductListResultParameter = 120020,
        // end of cash group

        // start of Tutorial group
        GetTutorialStatusRequestParameter = 130001,
		/// <summary>
		/// The tutorial block uses 130001 to 130028, and the next two blocks continue in the same
		/// base without restarting: event dungeon at 130029 to 130034 and defense at 130035 to
		/// 130048. Value 130029 already belongs to GetEventDungeonFestInfoRequestParameter, so a
		/// new tutorial pair needs a value past 130048 or a fresh base.
		/// </summary>
		GetTutorialStatusResultParameter = 130002,
		UpdateTutorialProgressRequestParameter = 130003,
		UpdateTutorialProgressResultParameter = 130004,
		DoneTutorialRequestParameter = 130005,
		DoneTutorialResultParameter = 130006,
		StartCommonTutorialsRequestParameter = 130007,
		StartCommonTutorialsResultParameter = 130008,
		GuideCommonTutorialsRequestParameter = 130009,
		GuideCommonTutorialsResultParameter = 130010,
		StartInGameBasicPlayTutorialRequestParameter = 130011,
		StartInGameBasicPlayTutorialResultParameter = 130012,
		StartEquipTutorialRequestParameter = 130013,
		StartEquipTutorialResultParameter = 130014,
		StartEnchantingHeroTutorialRequestParameter = 130015,
		StartEnchantingHeroTutorialResultParameter = 130016,
		StartCompositionHeroTutorialRequestParameter = 130017,
		StartCompositionHeroTutorialResultParameter = 130018,
		StartEquipCraftingTutorialRequestParameter = 130019,
		StartEquipCraftingTutorialResultParameter = 130020,
		StartPickRandomHeroByGemTutorialRequestParameter = 130021,
		StartPickRandomHeroByGemTutorialResultParameter = 130022,
		StartTowerRushFirstTutorialRequestParameter = 130023,
		StartTowerRushFirstTutorialResultParameter = 130024,
		/// <summary>
		/// ReportAbusing and GetNextFriend sit inside the tutorial numbering at 130025 to 130028. A
		/// range check over 130001 to 130028 meant to catch tutorial entries also catches these two
		/// pairs.
		/// </summary>
		ReportAbusingRequestParameter = 130025,
		ReportAbusingResultParameter = 130026,
		GetNextFriendRequestParameter = 130027,
		GetNextFriendResultParameter = 130028,
        // end of tutorial group

        // start of eventDungeon Group
		GetEventDungeonFestInfoRequestParameter = 130029,
		/// <summary>
		/// The event dungeon pairs at 130029 to 130034 have an odd Request. They share no values
		/// with the always-open event dungeon block from 170001.
		/// </summary>
		GetEventDungeonFestInfoResultParameter = 130030,
		StartEventDungeonRequestParameter = 130031,
		StartEventDungeonResultParameter = 130032,
		EndEventDungeonRequestParameter = 130033,
		EndEventDungeonResultParameter = 130034,
        // end of eventDungeon Group

		// start of defense Group
		EnterDefenseWorldRequestParameter = 130035,
		/// <summary>
		/// Defense takes seven pairs, 130035 to 130048, the last entries under the 130001 base. The
		/// next block restarts at 140001.
		/// </summary>
		EnterDefenseWorldResultParameter = 130036,
		StartDefenseCombatRequestParameter = 130037,
		StartDefenseCombatResultParameter = 130038,
		EndDefenseCombatRequestParameter = 130039,
		EndDefenseCombatResultParameter = 130040,
		GetDefenseWorldRankRequestParameter = 130041,
		GetDefenseWorldRankResultParameter = 130042,
		GetDefenseFriendRankRequestParameter = 130043,
		GetDefenseFriendRankResultParameter = 130044,
		TakeDefenseRewardRequestParameter = 130045,
		TakeDefenseRewardResultParameter = 130046,
		BuyDefenseShopProductRequestParameter = 130047,
		BuyDefenseShopProductResultParameter = 130048,
		// end of defense group

        // start of attendance group
        GetAttendanceInfoRequestParameter = 140001,
        /// <summary>
        /// Attendance (140001 to 140004) and super enchanting (150001/150002) each use the first
        /// values of their own base. SuperEnchantingHero differs in value from EnchantingHero at
        /// 200 and SpecialEnchantingHero at 817701.
        /// </summary>
        GetAttendanceInfoResultParameter = 140002,
        GoAttendanceRequestParameter = 140003,
        GoAttendanceResultParameter = 140004,
        // end of attendance group

        // start of super enchanting group
		SuperEnchantingHeroRequestParameter = 150001,
		SuperEnchantingHeroResultParameter = 150002,
		// end of super enchanting group

        // start of guild group
		CreateGuildRequestParameter = 160001,
		/// <summary>
		/// The guild block runs 160001 to 160072 as thirty-six contiguous pairs, with an odd
		/// Request and an even Result. CancelJoinGuildRequestRequestParameter and
		/// CancelJoinGuildRequestResultParameter (160017/160018) contain the word Request twice, so
		/// only the final suffix marks which side of the pair each name is.
		/// </summary>
		CreateGuildResultParameter = 160002,
		CheckGuildNameRequestParameter = 160003,
		CheckGuildNameResultParameter = 160004,
		GetRecommenderGuildRequestParameter = 160005,
		GetRecommenderGuildResultParameter = 160006,
		RefreshRecommenderGuildRequestParameter = 160007,
		RefreshRecommenderGuildResultParameter = 160008,
		SearchGuildRequestParameter = 160009,
		SearchGuildResultParameter = 160010,
        GetGuildVisibleInfoRequestParameter = 160011,
		GetGuildVisibleInfoResultParameter = 160012,
		JoinGuildRequestParameter = 160013,
		JoinGuildResultParameter = 160014,
		DisjoinGuildRequestParameter = 160015,
		DisjoinGuildResultParameter = 160016,
		CancelJoinGuildRequestRequestParameter = 160017,
		CancelJoinGuildRequestResultParameter = 160018,
		GetMyGuildInfoRequestParameter = 160019,
		GetMyGuildInfoResultParameter = 160020,
        GetGuildJoinAskListRequestParameter = 160021,
		GetGuildJoinAskListResultParameter = 160022,
		ReplyGuildJoinAskRequestParameter = 160023,
		ReplyGuildJoinAskResultParameter = 160024,
		DeleteGuildRequestParameter = 160025,
		DeleteGuildResultParameter = 160026,
		PermissionGuildMasterRequestParameter = 160027,
		PermissionGuildMasterResultParameter = 160028,
		BanishGuildMemberRequestParameter = 160029,
		BanishGuildMemberResultParameter = 160030,
		GuildCheckInRequestParameter = 160031,
		GuildCheckInResultParameter = 160032,
		GetGuildCheckInJournalRequestParameter = 160033,
		GetGuildCheckInJournalResultParameter = 160034,
		TakeGuildCheckInRewardRequestParameter = 160035,
		TakeGuildCheckInRewardResultParameter = 160036,
		ModifyGuildIntroRequestParameter = 160037,
		ModifyGuildIntroResultParameter = 160038,
		ModifyGuildPublicNoticeRequestParameter = 160039,
		ModifyGuildPublicNoticeResultParameter = 160040,
        SetGuildJoinTypeRequestParameter = 160041,
		SetGuildJoinTypeResultParameter = 160042,
		DepositGuildGoldRequestParameter = 160043,
		DepositGuildGoldResultParameter = 160044,
		UpgradeGuildLevelRequestParameter = 160045,
		UpgradeGuildLevelResultParameter = 160046,
		UpgradeGuildBuffRequestParameter = 160047,
		UpgradeGuildBuffResultParameter = 160048,
		InitiateGuildBuffRequestParameter = 160049,
		InitiateGuildBuffResultParameter = 160050,
		ActivateGuildBuffRequestParameter = 160051,
		ActivateGuildBuffResultParameter = 160052,
		DeactivateGuildBuffRequestParameter = 160053,
        DeactivateGuildBuffResultParameter = 160054,
		GetGuildBuffListInfoRequestParameter = 160055,
		GetGuildBuffListInfoResultParameter = 160056,
		ReleaseAllGuildBuffRequestParameter = 160057,
		ReleaseAllGuildBuffResultParameter = 160058,

        /// <summary>
        /// The guild mission and member point list pairs at 160059 to 160062 continue straight
        /// after ReleaseAllGuildBuff (160057/160058), despite the blank line.
        /// </summary>
        GetGuildMissionListRequestParameter = 160059,
        GetGuildMissionListResultParameter = 160060,
        GetGuildMemberPointListRequestParameter = 160061,
        GetGuildMemberPointListResultParameter = 160062,

        PromotionToElderGuildMembershipRequestParameter = 160063,
        PromotionToElderGuildMembershipResultParameter = 160064,
        DemotionToNormalGuildMembershipRequestParameter = 160065,
        DemotionToNormalGuildMembershipResultParameter = 160066,

        GuildAdmiration_GetJournalListRequestParameter = 160067,
        GuildAdmiration_GetJournalListResultParameter = 160068,
        GuildAdmiration_PerformRequestParameter = 160069,
        GuildAdmiration_PerformResultParameter = 160070,

        /// <summary>
        /// ChangeGuildMaster at 160071/160072 is separate from PermissionGuildMaster at
        /// 160027/160028. A guild pair added after it would take 160073/160074.
        /// </summary>
        ChangeGuildMasterRequestParameter = 160071,
        ChangeGuildMasterResultParameter = 160072,
        // end of guild group

        // start of always open event dungeon group
		GetAlwaysEventDungeonRequestParameter = 170001,
		/// <summary>
		/// The always-open event dungeon block, 170001 to 170010, holds five pairs and closes with
		/// AlwaysEventShopBuyItem at 170009/170010.
		/// </summary>
		GetAlwaysEventDungeonResultParameter = 170002,
		GetAlwaysEventDungeonShopRequestParameter = 170003,
		GetAlwaysEventDungeonShopResultParameter = 170004,
		StartAlwaysEventDungeonRequestParameter = 170005,
		StartAlwaysEventDungeonResultParameter = 170006,
		EndAlwaysEventDungeonRequestParameter = 170007,
		EndAlwaysEventDungeonResultParameter = 170008,
		AlwaysEventShopBuyItemRequestParameter = 170009,
        AlwaysEventShopBuyItemResultParameter = 170010,
		// end of always open event dungeon group

        // start of premium pack product
		PreparePurchasePremiumPackProductRequestParameter = 180001,
		/// <summary>
		/// The premium pack block has three pairs, 180001 to 180006, in the order Prepare, Confirm,
		/// sale info. A fourth pair would take 180007/180008.
		/// </summary>
		PreparePurchasePremiumPackProductResultParameter = 180002,
		ConfirmPurchasePremiumProductRequstParameter = 180003,
		ConfirmPurchasePremiumProductResultParameter = 180004,
		GetPremiumProductSaleInfoRequestParameter = 180005,
		GetPremiumProductSaleInfoResultParameter = 180006,
		// end of premium pack product

        // start of lead
		StartTouchHeroAndEquipButtonRequestParameter = 190001,
		/// <summary>
		/// The lead block, 190001 to 190008, holds four pairs whose names begin with Start. They
		/// share no values with the tutorial Start entries from 130007.
		/// </summary>
		StartTouchHeroAndEquipButtonResultParameter = 190002,
		StartTouchEnchantButtonRequestParameter = 190003,
		StartTouchEnchantButtonResultParameter = 190004,
		StartScenarioTouchLeadRequestParameter = 190005,
		StartScenarioTouchLeadResultParameter = 190006,
        StartLeadShopButtonTouchRequestParameter = 190007,
		StartLeadShopButtonTouchResultParameter = 190008,
        // end of lead

        // start of guild world group
		EnterGuildRaidWorldRequestParameter = 200001,
		/// <summary>
		/// The guild raid world block runs 200001 to 200030 as fifteen pairs. The guild raid
		/// notifications are not here; they sit in the chat block at 50046 to 50050 with no Request
		/// or Result partners.
		/// </summary>
		EnterGuildRaidWorldResultParameter = 200002,
		GetGuildRaidRewardInfoRequestParameter = 200003,
		GetGuildRaidRewardInfoResultParameter = 200004,
		TakeGuildRaidRewardRequestParameter = 200005,
		TakeGuildRaidRewardResultParameter = 200006,
		GetGuildNoticeBoardRequestParameter = 200007,
		GetGuildNoticeBoardResultParameter = 200008,
		PostGuildNoticeBoardRequestParameter = 200009,
		PostGuildNoticeBoardResultParameter = 200010,
		ModifyGuildNoticeBoardRequestParameter = 200011,
		ModifyGuildNoticeBoardResultParameter = 200012,
		DeleteGuildNoticeBoardRequestParameter = 200013,
		DeleteGuildNoticeBoardResultParameter = 200014,
		GetGuildRaidRankingsRequestParameter = 200015,
        GetGuildRaidRankingsResultParameter = 200016,
        ReadyGuildRaidCombatRequestParameter = 200017,
		ReadyGuildRaidCombatResultParameter = 200018,
		GetGuildRaidMemberListRequestParameter = 200019,
        GetGuildRaidMemberListResultParameter = 200020,
        GetGuildRaidBuffInfoRequestParameter = 200021,
		GetGuildRaidBuffInfoResultParameter = 200022,
		StartGuildRaidCombatRequestParameter = 200023,
		StartGuildRaidCombatResultParameter = 200024,
		EndGuildRaidCombatRequestParameter = 200025,
		EndGuildRaidCombatResultParameter = 200026,
		RegisterGuildNoticetoGuildPublicChatMSGRequestParameter = 200027,
		RegisterGuildNoticetoGuildPublicChatMSGResultParameter = 200028,
		SetGuildRaidDifficultyRequestParameter = 200029,
		SetGuildRaidDifficultyResultParameter = 200030,
        // end of guild world group

		// start of shop rune room group
		PickShopRuneRequestParameter = 300001,
		/// <summary>
		/// Shop rune (300001/300002) and service status (400001/400002) each hold a single pair at
		/// the start of a hundred-thousand base. The rune system starts separately at 500001.
		/// </summary>
		PickShopRuneResultParameter = 300002,
		// end of shop rune room group

        // start of service status group
        CheckServiceStatusRequestParameter = 400001,
        CheckServiceStatusResultParameter = 400002,
        // end of service status group

        // start of rune system
		OpenHeroRuneSlotRequestParameter = 500001,
		/// <summary>
		/// The rune system runs 500001 to 500028 as fourteen pairs, with an odd Request and an even
		/// Result. The later Rune_ prefixed entries from 500023 continue the same run without a
		/// gap.
		/// </summary>
		OpenHeroRuneSlotResultParameter = 500002,
		GetRuneListRequestParameter = 500003,
		GetRuneListResultParameter = 500004,
		EquipRuneRequestParameter = 500005,
		EquipRuneResultPrameter = 500006,
		UnEquipRuneRequestParameter = 500007,
		UnEquipRuneResultParameter = 500008,
		ExpandRuneCabinetRequestParameter = 500009,
		ExpandRuneCabinetResultParameter = 500010,
		PickRandomRuneByRubyRequestParameter = 500011,
		PickRandomRuneByRubyResultParameter = 500012,
		PickRandomRuneByGoldRequestParameter = 500013,
		PickRandomRuneByGoldResultParameter = 500014,
		SellRuneRequestParameter = 500015,
		SellRuneResultParameter = 500016,
		GetFriendRuneSlotReqeustParameter = 500017,
		GetFriendRuneSlotResultParameter = 500018,
		TransFormRuneRequestParameter = 500019,
		TransFormRuneResultParameter = 500020,
		ComposeRuneRequestParameter = 500021,
		ComposeRuneResultParameter = 500022, 

        Rune_ChangeOptionRequestParameter = 500023,
        Rune_ChangeOptionResultParameter = 500024,
        Rune_ChangeOptionRollbackRequestParameter = 500025,
        Rune_ChangeOptionRollbackResultParameter = 500026,
        /// <summary>
        /// SellEquippedRune at 500027/500028 parallels SellEquippedItem (206/207) and
        /// SellEquippedJewel (816519/816520). Each is a separate value in a separate block.
        /// </summary>
        SellEquippedRuneRequestParameter = 500027,
        SellEquippedRuneResultParameter  = 500028,
        // end of rune system

        // start of guild war
		GuildWarRequestParameter = 600001,
		/// <summary>
		/// GuildWarRequestParameter takes 600001 alone with no Result, which shifts every pair
		/// after it by one. EnterGuildWarLobbyRequestParameter is the even 600002 and its Result
		/// the odd 600003, and the pattern continues through GuildWarPushConfig_Set at
		/// 600050/600051. Finding a partner as Request + 1 still works here, but a test that treats
		/// odd values as Requests does not.
		/// </summary>
		EnterGuildWarLobbyRequestParameter = 600002,
		EnterGuildWarLobbyResultParameter = 600003,
		FlipGuildWarMembershipRequestParameter = 600004,
		FlipGuildWarMembershipResultParameter = 600005,
		GetFlipGuildWarMembershipListRequestParameter = 600006,
		GetFlipGuildWarMembershipListResultParameter = 600007,
		GetGuildWarDefenceTeamRequestParameter = 600008,
		GetGuildWarDefenceTeamResultParameter = 600009,
		SetupGuildWarDefenceTeamRequestParameter = 600010,
		SetupGuildWarDefenceTeamResultParameter = 600011,
		JoinGuildWarLeagueRequestParameter = 600012,
		JoinGuildWarLeagueResultParameter = 600013,
		DeclareGuildWarRequestParameter = 600014,
		DeclareGuildWarResultParameter = 600015,
		ChooseEnemyInGuildWarRequestParameter = 600016,
		ChooseEnemyInGuildWarResultParameter = 600017,
		StartCombatInGuildWarRequestParameter = 600018,
		StartCombatInGuildWarResultParameter = 600019,
		EndCombatInGuildWarRequestParameter = 600020,
		EndCombatInGuildWarResultParameter = 600021,
		SurrenderGuildWarRequestParameter = 600022,
		SurrenderGuildWarResultParameter = 600023,
		DeclareWinGuildWarRequestParameter = 600024,
		DeclareWinGuildWarResultParameter = 600025,
		GetGuildWarfareHistoryAsInvaderRequestParameter = 600026,
		GetGuildWarfareHistoryAsInvaderResultParameter = 600027,
		GetGuildWarfareHistoryAsDefenderRequestParameter = 600028,
		GetGuildWarfareHistoryAsDefenderResultParameter = 600029,
		GetGuildWarMemberAttackHistoryRequestParameter = 600030,
		GetGuildWarMemberAttackHistoryResultParameter = 600031,
		GetGuildWarMemberDefenceHistoryRequestParameter = 600032,
		GetGuildWarMemberDefenceHistoryResultParameter = 600033,
		GetMyGuildWarDefenceRequestParameter = 600034,
		GetMyGuildWarDefenceResultParameter = 600035,
		GetGuildWarSeasonRankingsRequestParameter = 600036,
		GetGuildWarSeasonRankingsResultParameter = 600037,
		GetGuildWarMemberRankingsRequestParameter = 600038,
		GetGuildWarMemberRankingsResultParameter = 600039,
		GetGuildWarAttackerListRequestParameter = 600040,
		GetGuildWarAttackerListResultParameter = 600041,
		GetGuildWarSeasonSubLeagueRankingsRequestParameter = 600042,
		GetGuildWarSeasonSubLeagueRankingsResultParameter = 600043,
		GetGuildWarSeasonRewardInfoRequestParameter = 600044,
		GetGuildWarSeasonRewardInfoResultParameter = 600045,
		TakeGuildWarSeasonRewardRequestParameter = 600046,
		TakeGuildWarSeasonRewardResultParameter = 600047,
		RefreshGuildWarStatusRequestParameter = 600048,
        RefreshGuildWarStatusResultParameter = 600049,
        /// <summary>
        /// GuildWarPushConfig_Set closes the guild war block at 600050/600051. A new pair that
        /// keeps the even-Request pattern would take 600052/600053.
        /// </summary>
        GuildWarPushConfig_SetRequestParameter = 600050,
        GuildWarPushConfig_SetResultParameter = 600051,
		// end of guild war

		// start of pickHeroContinue in shop group
		PickRandomHeroContinueByGemsRequestParameter = 610001,
		/// <summary>
		/// PickRandomHeroContinueByGems uses 610001/610002, a base 10000 above guild war rather
		/// than a new hundred-thousand base.
		/// </summary>
		PickRandomHeroContinueByGemsResultParameter = 610002,
		// end of pickHeroContinue in shop group

		// start of Personal Vendor group
		PersonalVendor_GetProductListRequestParameter = 700001,
		/// <summary>
		/// The personal vendor block has three pairs at 700001 to 700006, with get, buy and refresh
		/// in that numeric order.
		/// </summary>
		PersonalVendor_GetProductListResultParameter = 700002,
		PersonalVendor_BuyProductRequestParameter = 700003,
		PersonalVendor_BuyProductResultParameter = 700004,
		PersonalVendor_RefreshProductListRequestParameter = 700005,
		PersonalVendor_RefreshProductListResultParameter = 700006,
		// end of Personal Vendor group

		// start of hero dungeon group
		StartHeroDungeonRequestParameter = 710001,
		/// <summary>
		/// The hero dungeon block runs 710001 to 710016 as eight pairs. From here, many bases step
		/// by 10000 or by 1000 (720001, 730001, 740001, 741001) rather than by 100000.
		/// </summary>
		StartHeroDungeonResultParameter = 710002,
		EndHeroDungeonRequestParameter = 710003,
		EndHeroDungeonResultParameter = 710004,
		EnterSpecialDungeonModeRequestParameter = 710005,
		EnterSpecialDungeonModeResultParameter = 710006,
        /// <summary>
        /// The Ex hero dungeon pairs (710007 to 710010) and the reward take, choose and delete
        /// pairs (710011 to 710016) share the hero dungeon base instead of having their own.
        /// </summary>
        StartExHeroDungeonRequestParameter = 710007,
        StartExHeroDungeonResultParameter = 710008,
        EndExHeroDungeonRequestParameter = 710009,
        EndExHeroDungeonResultParameter = 710010,
        HeroDungeonAccumulateReward_TakeRequestParameter = 710011,
        HeroDungeonAccumulateReward_TakeResultParameter = 710012,
        ExHeroDungeon_ChooseClrRewardsRequestParameter = 710013,
        ExHeroDungeon_ChooseClrRewardsResultParameter = 710014,
        ExHeroDungeon_DeleteClrRewardsRequestParameter = 710015,
        ExHeroDungeon_DeleteClrRewardsResultParameter = 710016,
        // end of hero dungeon group

        // start of vortex dungeon group
        VortexDungeon_GetRemainEnterCountRequestParameter = 720001,
        /// <summary>
        /// The vortex dungeon uses 720001 to 720010 as five pairs, and piece exchange uses 730001
        /// to 730008 as four. Their ChooseClrRewards and craft entries are separate values from the
        /// similarly named entries in other dungeon blocks.
        /// </summary>
        VortexDungeon_GetRemainEnterCountResultParameter = 720002,
        VortexDungeon_StartGameRequestParameter = 720003,
        VortexDungeon_StartGameResultParameter = 720004,
        VortexDungeon_EndGameRequestParameter = 720005,
        VortexDungeon_EndGameResultParameter = 720006,
        VortexDungeon_ChooseClrRewardsRequestParameter = 720007,
        VortexDungeon_ChooseClrRewardsResultParameter = 720008,
        VortexDungeon_RandomEquipByPieceItemRequestParameter = 720009,
        VortexDungeon_RandomEquipByPieceItemResultParameter = 720010,
        // end of vortex dungeon group

        // start of piece exchange group
        PieceExchange_GetRequestParameter = 730001,
        PieceExchange_GetResultParameter = 730002,
        PieceExchange_TakeRequestParameter = 730003,
        PieceExchange_TakeResultParameter = 730004,
        PieceExchange_CommitEquipCraftRequestParameter = 730005,
        PieceExchange_CommitEquipCraftResultParameter = 730006,
        PieceExchange_SellPieceRequestParameter = 730007,
        PieceExchange_SellPieceResultParameter = 730008,
        // end of piece exchange group

        // start of daily connect group
        GetDailyConnectRewardRequestParameter = 740001,
        /// <summary>
        /// The daily connect reward pair (740001/740002) has a different value from
        /// CheckDailyConnect at 300/301 in the system block.
        /// </summary>
        GetDailyConnectRewardResultParameter = 740002,
        // end of daily connect group

        // start of exploration group
        Exploration_EnterModeRequestParameter = 741001,
        /// <summary>
        /// The exploration base 741001 also holds the LuckyDice pairs at 741007 to 741010. Bases
        /// here step by 1000, so this block can use values up to 742000 before it collides with
        /// 742001.
        /// </summary>
        Exploration_EnterModeResultParameter = 741002,
        Exploration_SentExplTeamRequestParameter = 741003,
        Exploration_SentExplTeamResultParameter = 741004,
        Exploration_ReturnExplTeamRequestParameter = 741005,
        Exploration_ReturnExplTeamResultParameter = 741006,
        LuckyDice_GetBoardRequestParameter = 741007,
        LuckyDice_GetBoardResultParameter = 741008,
        LuckyDice_GoGameRequestParameter = 741009,
        LuckyDice_GoGameResultParameter = 741010,
        // end of exploration group

        // start of leby cash shop group
        GetNorritecCashProductList_RequestParameter = 742001,
        /// <summary>
        /// GetNorritecCashProductList_ puts an underscore before RequestParameter and
        /// ResultParameter; the pair is 742001/742002.
        /// </summary>
        GetNorritecCashProductList_ResultParameter = 742002,
        // end of leby cash shop group

        // start of costume group
        Costume_EquipRequestParameter = 743001,
        /// <summary>
        /// The costume block runs 743001 to 743018 as nine pairs. CostumeSwitchVisible at
        /// 743017/743018 has no underscore after the prefix, unlike the other costume names.
        /// </summary>
        Costume_EquipResultParameter = 743002,
        Costume_UnEquipRequestParameter = 743003,
        Costume_UnEquipResultParameter = 743004,
        Costume_EnterShopRequestParameter = 743005,
        Costume_EnterShopResultParameter = 743006,
        Costume_BuyCommonProductRequestParameter = 743007,
        Costume_BuyCommonProductResultParameter = 743008,
        Costume_BuyPackageProductRequestParameter = 743009,
        Costume_BuyPackageProductResultParameter = 743010,
        Costume_BuyEncPointRequestParameter = 743011,
        Costume_BuyEncPointResultParameter = 743012,
        Costume_EnchantRequestParameter = 743013,
        Costume_EnchantResultParameter = 743014,
        Costume_GetFinanceRequestParameter = 743015,
        Costume_GetFinanceResultParameter = 743016,
        CostumeSwitchVisibleRequestParameter = 743017,
        CostumeSwitchVisibleResultParameter = 743018,
        // end of costume group

        // start of discountFestival group
        Discount_GetDiscountFestivalRequestParameter = 744001,
        Discount_GetDiscountFestivalResultParameter  = 744002,
        /// <summary>
        /// ReCompositionHeroConfirm sits in the discount festival block at 744003/744004, not next
        /// to ReCompositionHero at 236/237, so the two pairs for that feature are far apart by
        /// value.
        /// </summary>
        ReCompositionHeroConfirmRequestParameter = 744003,
        ReCompositionHeroConfirmResultParameter  = 744004,
        // end of discountFestival group

        // start of facebook group
        SaveFaceBookApplicationScopedID_RequestParameter = 745001,
        /// <summary>
        /// The facebook block has three pairs, 745001 to 745006. The first two use a
        /// _RequestParameter/_ResultParameter suffix with an underscore, and the third does not.
        /// </summary>
        SaveFaceBookApplicationScopedID_ResultParameter = 745002,
        FaceBookFriendInvitationAcccept_RequestParameter = 745003,
        FaceBookFriendInvitationAcccept_ResultParameter =745004,
        FaceBook_AddInvitationLogRequestParameter = 745005,
        FaceBook_AddInvitationLogResultParameter = 745006,
        // end of facebook group

		// start of gift box group
		GiftBox_GetChoiceListRequestParameter = 746001,
		/// <summary>
		/// Gift box (746001 to 746004) and twist dungeon (747001 to 747006) each start a fresh
		/// thousand base. TwistDungeon_TeamSquadSetup stays at 254/255 in the hero block.
		/// </summary>
		GiftBox_GetChoiceListResultParameter = 746002,
		GiftBox_ChoiceRequestParameter = 746003,
		GiftBox_ChoiceResultParameter = 746004,
		// end of gift box group

		// start of twist dungeon group
		TwistDungeon_EnterModeRequestParameter = 747001,
		TwistDungeon_EnterModeResultParameter = 747002,
		TwistDungeon_StartRequestParameter = 747003,
		TwistDungeon_StartResultParameter = 747004,
		TwistDungeon_EndRequestParameter = 747005,
		TwistDungeon_EndResultParameter = 747006,
		// end of twist dungeon group

        // start of new user cash pack product
        NewUserCashPackProduct_PreparePurchaseRequestParameter = 748001,
        /// <summary>
        /// Three cash product groups share the 748001 base in sequence: new user at 748001 to
        /// 748004, awakening at 748005 to 748008 and special at 748009 to 748012, each with Prepare
        /// before Confirm. A fourth group after them would start at 748013.
        /// </summary>
        NewUserCashPackProduct_PreparePurchaseResultParameter = 748002,
        NewUserCashPackProduct_ConfirmPurchaseRequestParameter = 748003,
        NewUserCashPackProduct_ConfirmPurchaseResultParameter = 748004,
        // end of new user cash pack product
        
        // awakening cash pack product
		AwakeningCashPackProduct_PreparePurchaseRequestParameter = 748005,
		AwakeningCashPackProduct_PreparePurchaseResultParameter = 748006,
		AwakeningCashPackProduct_ConfirmPurchaseRequestParameter = 748007,
		AwakeningCashPackProduct_ConfirmPurchaseResultParameter = 748008,
		// end of awakening cash pack product

		// start of special cash product
        SpecialCashProduct_PreparePurchaseRequestParameter = 748009,
        SpecialCashProduct_PreparePurchaseResultParameter = 748010,
        SpecialCashProduct_ConfirmPurchaseRequestParameter = 748011,
        SpecialCashProduct_ConfirmPurchaseResultParameter = 748012,
        // end of special cash product

        // start of bosss raid group
        BossRaid_CreateRaidPartyRequestParameter = 800001,
		/// <summary>
		/// The boss raid block runs 800001 to 800042 as twenty-one pairs, with an odd Request and
		/// an even Result. Values from 800043 stay free below the world arena base at 801001.
		/// </summary>
		BossRaid_CreateRaidPartyResultParameter = 800002,
		BossRaid_QuickJoinPartyRequestParameter = 800003,
		BossRaid_QuickJoinPartyResultParameter = 800004,
		BossRaid_DirectJoinPartyRequestParameter = 800005,
		BossRaid_DirectJoinPartyResultParameter = 800006,
		BossRaid_EnterBossRaidRequestParameter = 800007,
		BossRaid_EnterBossRaidResultParameter = 800008,
		BossRaid_EnterBossRaidShopRequestParameter = 800009,
		BossRaid_EnterBossRaidShopResultParameter = 800010,
		BossRaid_BossRaidSetUsingTeamRequestParameter = 800011,
		BossRaid_BossRaidSetUsingTeamResultParameter = 800012,
		BossRaid_BossRaidEquipSkillRequestParameter = 800013,
		BossRaid_BossRaidEquipSkillResultParameter = 800014,
		BossRaid_BossRaidSkillLevelUpRequestParameter = 800015,
		BossRaid_BossRaidSkillLevelUpResultParameter = 800016,
        BossRaid_BossRaidRoleTypeLevelUpRequestParameter = 800017,
		BossRaid_BossRaidRoleTypeLevelUpResultParameter = 800018,
		BossRaid_GetBossRaidSeasonInfoRequestParameter = 800019,
		BossRaid_GetBossRaidSeasonInfoResultPaarameter = 800020,
		BossRaid_GetBossRaidFinanceRequestParameter = 800021,
        BossRaid_GetBossRaidFinanceResultParameter = 800022,
		BossRaid_BossRaidEquipTeamInHeroRequestParameter = 800023,
		BossRaid_BossRaidEquipTeamInHeroResultParameter = 800024,
		BossRaid_BuyBossRaidShopRequestParameter = 800025,
        BossRaid_BuyBossRaidShopResultParameter = 800026,
		BossRaid_BossRaidUnEquipSkillRequestParameter = 800027,
		BossRaid_BossRaidUnEquipSkillResultParameter = 800028,
		BossRaid_BossRaidUsingRoleTypeRequestParameter = 800029,
		BossRaid_BossRaidUsingRoleTypeResultParameter = 800030,
		BossRaid_BossRaidUnEquipTeamInHeroRequestParameter = 800031,
		BossRaid_BossRaidUnEquipTeamInHeroResultParameter = 800032,
		BossRaid_BossRaidSupportsEquipRequestParameter = 800033,
		BossRaid_BossRaidSupportsEquipResultParameter = 800034,
		BossRaid_BossRaidSupportsUnEquipRequestParameter = 800035,
		BossRaid_BossRaidSupportsUnEquipResultParameter = 800036,
		BossRaid_BuyBossRaidTicketRequestParameter = 800037,
        BossRaid_BuyBossRaidTicketResultParameter = 800038,
        /// <summary>
        /// The pet join and disjoin pairs at 800039 to 800042 are in the boss raid block. The pet
        /// broadcast triples are in chat (50067 to 50075), and the other pet pairs start at 803001.
        /// </summary>
        BossRaid_JoinPet_BossRaidTeamRequestParameter = 800039,
        BossRaid_JoinPet_BossRaidTeamResultParameter = 800040,
        BossRaid_DisjoinPet_BossRaidTeamRequestParameter = 800041,
        BossRaid_DisjoinPet_BossRaidTeamResultParameter = 800042,
        // end of boss raid group

        // start of world arena
        WorldArena_BuyShopProductRequestParameter = 801001,
		/// <summary>
		/// The world arena block runs 801001 to 801034 as seventeen pairs. The first eleven,
		/// through 801022, are ordered alphabetically by verb: Buy, End, Enter, Get, Refresh, Set,
		/// Start, Take.
		/// </summary>
		WorldArena_BuyShopProductResultParameter = 801002,
		WorldArena_EndChallengeRequestParameter = 801003,
		WorldArena_EndChallengeResultParameter = 801004,
		WorldArena_EndRevengeRequestParameter = 801005,
		WorldArena_EndRevengeResultParameter = 801006,
		WorldArena_EnterRequestParameter = 801007,
		WorldArena_EnterResultParameter = 801008,
		WorldArena_GetCombatHistoryRequestParameter = 801009,
		WorldArena_GetCombatHistoryResultParameter = 801010,
		WorldArena_GetRankRequestParameter = 801011,
		WorldArena_GetRankResultParameter = 801012,
		WorldArena_RefreshMatchListRequestParameter = 801013,
		WorldArena_RefreshMatchListResultParameter = 801014,
		WorldArena_SetDefenseTeamRequestParameter = 801015,
		WorldArena_SetDefenseTeamResultParameter = 801016,
		WorldArena_StartChallengeRequestParameter = 801017,
		WorldArena_StartChallengeResultParameter = 801018,
		WorldArena_StartRevengeRequestParameter = 801019,
		WorldArena_StartRevengeResultParameter = 801020,
		WorldArena_TakeRankRewardsRequestParameter = 801021,
		WorldArena_TakeRankRewardsResultParameter = 801022,
        /// <summary>
        /// The pairs from 801023 do not follow the alphabetical order of the first eleven. A new
        /// pair goes at 801035 whatever its name, because inserting it alphabetically would
        /// renumber every later member.
        /// </summary>
        WorldArena_GetRecentDefenseTeamInfoRequestParameter = 801023,
        WorldArena_GetRecentDefenseTeamInfoResultParameter = 801024,
		WorldArena_GetTotalRankingRequestParameter = 801025,
		WorldArena_GetTotalRankingResultPrameter = 801026,
		WorldArena_GetAttackRankingRequestParameter = 801027,
		WorldArena_GetAttackRankingResultParameter = 801028,
		WorldArena_GetDefenseRankingRequestParameter = 801029,
		WorldArena_GetDefenseRankingResultParameter = 801030,
        WorldArena_SetDefenseTeamSkillOrderRequestParameter = 801031,       
		WorldArena_SetDefenseTeamSkillOrderResultParameter =801032,
		WorldArena_SetAttackTeamRequestParameter = 801033,
        WorldArena_SetAttackTeamResultParameter = 801034,
        // end of world arena

        // start of hero ascension
        HeroAscension_GetPlanListRequestParameter = 802001,
        /// <summary>
        /// Hero ascension starts at 802001 with the GetPlanList and CommitPlanProduction pairs. The
        /// alias names that follow point at 802001 and 802002, so GetPlanList has two names for its
        /// Request and two for its Result. RefreshPlanList and ExtensionPlanLife, at 802005 to
        /// 802008, have only the _Request/_Result style.
        /// </summary>
        HeroAscension_GetPlanListResultParameter = 802002,
        HeroAscension_CommitPlanProductionRequestParameter = 802003,
		HeroAscension_CommitPlanProductionResultParameter = 802004,
        /// <summary>The newer names of the plan list pair (the same messages).</summary>
        HeroAscension_GetPlanList_Request = HeroAscension_GetPlanListRequestParameter,
        /// <summary>
        /// HeroAscension_GetPlanList_Result equals HeroAscension_GetPlanListResultParameter
        /// (802002), so Enum.GetValues yields 802002 twice. A Dictionary&lt;PacketType, T&gt;
        /// filled from that array would throw on the repeated key.
        /// </summary>
        HeroAscension_GetPlanList_Result = HeroAscension_GetPlanListResultParameter,
        HeroAscension_RefreshPlanList_Request = 802005,
        HeroAscension_RefreshPlanList_Result = 802006,
        HeroAscension_ExtensionPlanLife_Request = 802007,
        HeroAscension_ExtensionPlanLife_Result = 802008,
        // end of hero ascension

        // start of pet category
        Pet_Enchant_Request = 803001,
        /// <summary>
        /// The pet pairs use the shorter _Request/_Result suffix, eight pairs from 803001 to
        /// 803016. Pet_HeroExpPotion_Use (803011/803012) is separate from HeroExpPotion_Use
        /// (244/245).
        /// </summary>
        Pet_Enchant_Result = 803002,
        Pet_Fusion_Request = 803003,
        Pet_Fusion_Result = 803004,
        Pet_Evolution_Request = 803005,
        Pet_Evolution_Result = 803006,
        Pet_Sell_Request = 803007,
        Pet_Sell_Result = 803008,
        Pet_LockSwitch_Request = 803009,
        Pet_LockSwitch_Result = 803010,
        Pet_HeroExpPotion_Use_Request = 803011,
        Pet_HeroExpPotion_Use_Result = 803012,
        Pet_BuyRandomPetByGems_Request = 803013,
        Pet_BuyRandomPetByGems_Result = 803014,
        Pet_ExpandCabinet_Request = 803015,
        Pet_ExpandCabinet_Result = 803016,
        // end of pet category

        // start of growth cash package
        GrowthCashPackages_PreparePurchaseRequestParameter = 804001,
        /// <summary>
        /// The growth cash packages use 804001 to 804006, and the second set uses 804007 to 804012.
        /// The Take pairs are named with the singular GrowthCashPackage_ and GrowthCashPackage2_,
        /// while Prepare and Confirm use the plural, so a prefix search for GrowthCashPackages
        /// misses the Take pairs.
        /// </summary>
        GrowthCashPackages_PreparePurchaseResultParameter = 804002,
        GrowthCashPackages_ConfirmPurchaseRequestParameter = 804003,
        GrowthCashPackages_ConfirmPurchaseResultParameter = 804004,
        GrowthCashPackage_TakeRequestParameter = 804005,
        GrowthCashPackage_TakeResultParameter = 804006,

        GrowthCashPackages2_PreparePurchaseRequestParameter = 804007,
		GrowthCashPackages2_PreparePurchaseResultParameter = 804008,
		GrowthCashPackages2_ConfirmPurchaseRequestParameter = 804009,
		GrowthCashPackages2_ConfirmPurchaseResultParameter = 804010,
		GrowthCashPackage2_TakeRequestParameter = 804011,
		GrowthCashPackage2_TakeResultParameter = 804012,
        // end of growth cash package

        // start of wgw
        WGW_EnterGuildWarLobbyRequestParameter = 805001,
		/// <summary>
		/// WGW repeats the guild war operations at 805001 to 805050 as twenty-five pairs. With no
		/// lone leading entry, Requests are odd here, while the guild war block from 600002 has
		/// even Requests. The same operation name maps to unrelated values in the two blocks, e.g.
		/// WGW_EnterGuildWarLobbyRequestParameter is 805001 and EnterGuildWarLobbyRequestParameter
		/// is 600002.
		/// </summary>
		WGW_EnterGuildWarLobbyResultParameter = 805002,
		WGW_FlipGuildWarMembershipRequestParameter = 805003,
		WGW_FlipGuildWarMembershipResultParameter = 805004,
		WGW_GetFlipGuildWarMembershipListRequestParameter = 805005,
		WGW_GetFlipGuildWarMembershipListResultParameter = 805006,
		WGW_GetGuildWarDefenceTeamRequestParameter = 805007,
		WGW_GetGuildWarDefenceTeamResultParameter = 805008,
		WGW_SetupGuildWarDefenceTeamRequestParameter = 805009,
		WGW_SetupGuildWarDefenceTeamResultParameter = 805010,
		WGW_JoinGuildWarLeagueRequestParameter = 805011,
		WGW_JoinGuildWarLeagueResultParameter = 805012,
		WGW_DeclareGuildWarRequestParameter = 805013,
		WGW_DeclareGuildWarResultParameter = 805014,
		WGW_ChooseEnemyInGuildWarRequestParameter = 805015,
		WGW_ChooseEnemyInGuildWarResultParameter = 805016,
		WGW_StartCombatInGuildWarRequestParameter = 805017,
		WGW_StartCombatInGuildWarResultParameter = 805018,
		WGW_EndCombatInGuildWarRequestParameter = 805019,
		WGW_EndCombatInGuildWarResultParameter = 805020,
		WGW_SurrenderGuildWarRequestParameter = 805021,
		WGW_SurrenderGuildWarResultParameter = 805022,
		WGW_DeclareWinGuildWarRequestParameter = 805023,
		WGW_DeclareWinGuildWarResultParameter = 805024,
		WGW_GetGuildWarfareHistoryAsInvaderRequestParameter = 805025,
		WGW_GetGuildWarfareHistoryAsInvaderResultParameter = 805026,
		WGW_GetGuildWarfareHistoryAsDefenderRequestParameter = 805027,
		WGW_GetGuildWarfareHistoryAsDefenderResultParameter = 805028,
		WGW_GetGuildWarMemberAttackHistoryRequestParameter = 805029,
		WGW_GetGuildWarMemberAttackHistoryResultParameter = 805030,
		WGW_GetGuildWarMemberDefenceHistoryRequestParameter = 805031,
		WGW_GetGuildWarMemberDefenceHistoryResultParameter = 805032,
		WGW_GetMyGuildWarDefenceRequestParameter = 805033,
		WGW_GetMyGuildWarDefenceResultParameter = 805034,
		WGW_GetGuildWarSeasonRankingsRequestParameter = 805035,
		WGW_GetGuildWarSeasonRankingsResultParameter = 805036,
		WGW_GetGuildWarMemberRankingsRequestParameter = 805037,
		WGW_GetGuildWarMemberRankingsResultParameter = 805038,
		WGW_GetGuildWarAttackerListRequestParameter = 805039,
		WGW_GetGuildWarAttackerListResultParameter = 805040,
		WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter = 805041,
		WGW_GetGuildWarSeasonSubLeagueRankingsResultParameter = 805042,
		WGW_GetGuildWarSeasonRewardInfoRequestParameter = 805043,
		WGW_GetGuildWarSeasonRewardInfoResultParameter = 805044,
		/// <summary>
		/// The WGW reward pair is named TakeGuildWarfareReward, while the guild war block calls its
		/// counterpart TakeGuildWarSeasonReward, so a name match between the two lists does not
		/// pair them one for one. WGW_CheckTakableRewards at 805049/805050 has no counterpart in
		/// the guild war block, and GuildWarPushConfig_Set has none in WGW.
		/// </summary>
		WGW_TakeGuildWarfareRewardRequestParameter = 805045,
		WGW_TakeGuildWarfareRewardResultParameter = 805046,
		WGW_RefreshGuildWarStatusRequestParameter = 805047,
		WGW_RefreshGuildWarStatusResultParameter = 805048,
        WGW_CheckTakableRewardsRequestParameter = 805049,
        WGW_CheckTakableRewardsResultParameter = 805050,
        // end of wgw

		// start of rename
		Rename_AccountNickNameRequestParameter = 806001,
		/// <summary>
		/// Rename (806001 to 806004) and limit break (807001/807002) each use the first values of
		/// their thousand base. Rename_AccountNickName is a separate value from MakeNickName at
		/// 3/4.
		/// </summary>
		Rename_AccountNickNameResultParameter = 806002,
		Rename_GuildNameRequestParameter = 806003,
		Rename_GuildNameResultParameter = 806004,
		// end of rename

		// start of limite break
		LimiteBreakHeroRequestParameter = 807001,
		LimiteBreakHeroResultParameter = 807002,
		// end of limite break

        // start of CashShopTest
        GetShopCashProductRequest = 808001,
        /// <summary>
        /// This block drops the Parameter suffix: GetShopCashProductRequest is 808001 and
        /// GetShopCashProductResult is 808002, with nine pairs through 808018. A name match on the
        /// Parameter ending misses this block.
        /// </summary>
        GetShopCashProductResult = 808002,
        CommonShopCashProduct_PreparePurchaseRequest = 808003,
        CommonShopCashProduct_PreparePurchaseResult = 808004,
        CommonShopCashProduct_ConfirmRequest = 808005,
        CommonShopCashProduct_ConfirmResult = 808006,
        ExchangeMileageBoxRequest = 808007,
        ExchangeMileageBoxResult = 808008,
        DirectBuyShopHeroRequest = 808009,
        DirectBuyShopHeroResult = 808010,
        MessageBuyShopHeroRequest = 808011,
        MessageBuyShopHeroResult = 808012,
        DirectBuyShopFunctionRequest = 808013,
        DirectBuyShopFunctionResult = 808014,
        /// <summary>
        /// The Check_ prepare and confirm pairs at 808015 to 808018 are distinct from the
        /// CommonShopCashProduct_ PreparePurchase and Confirm pairs at 808003 to 808006.
        /// </summary>
        CommonShopCashProductCheck_PreparePurchaseRequest = 808015,
        CommonShopCashProductCheck_PreparePurchaseResult = 808016,
        CommonShopCashProductCheck_ConfirmPurchaseRequest = 808017,
        CommonShopCashProductCheck_ConfirmPurchaseResult = 808018,
        // end of CashShopTest

		// start of DokiDokiCashPackage
        DokiDokiCashPackage_PreparePurchaseRequestParameter = 809001,
        /// <summary>
        /// DokiDokiCashPackage runs 809001 to 809006, with Prepare, Confirm and Take in that order.
        /// </summary>
        DokiDokiCashPackage_PreparePurchaseResultParameter = 809002,
        DokiDokiCashPackage_ConfirmPurchaseRequestParameter = 809003,
        DokiDokiCashPackage_ConfirmPurchaseResultParameter = 809004,
		DokiDokiCashPackage_TakeRequestParameter = 809005,
        DokiDokiCashPackage_TakeResultParameter = 809006,
		// end of DokiDokiCashPackage

        //start of AwakeningHero_CashPackage
        AwakeningHeroCashPackage_PreparePurchaesRequestParameter = 810001,
        /// <summary>
        /// AwakeningHeroCashPackage at 810001 to 810004 is separate from AwakeningCashPackProduct
        /// at 748005 to 748008, although both are Prepare and Confirm pairs.
        /// </summary>
        AwakeningHeroCashPackage_PreparePurchaesResultParameter = 810002,
        AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter = 810003,
        AwakeningHeroCashPackage_ConfirmPurchaesResultParameter = 810004,
        //end of AwakeningHero_CashPackage

        GetHeroEvaluationListRequestParameter = 811001,
        /// <summary>
        /// Hero evaluation (811001/811002) and continue sweep adventure (812001/812002) are single
        /// pairs, each on its own thousand base. ContinueSweepAdventure differs in value from
        /// SweepAdventure at 20023/20024.
        /// </summary>
        GetHeroEvaluationListResultParameter = 811002,

        ContinueSweepAdventureRequestParameter = 812001,
        ContinueSweepAdventureResultParameter = 812002,

        // start of MonthlyCashProductPackage
        MonthlyCashProductPackage_PrepareRequestParameter = 813001,
        /// <summary>
        /// The monthly cash package uses 813001 to 813004, with Prepare before Confirm.
        /// </summary>
        MonthlyCashProductPackage_PrepareResultParameter = 813002,
        MonthlyCashProductPackage_ConfirmRequestParameter = 813003,
        MonthlyCashProductPackage_ConfirmResultParameter = 813004,
        // end of MonthlyCashProductPackage
 
        //start of guild coin shop 
        GetGuildCoinShopRequestParameter = 814001,
        /// <summary>
        /// The guild coin shop runs 814001 to 814006 as three pairs: get, charge and buy.
        /// </summary>
        GetGuildCoinShopResultParameter = 814002,
        GuildCoinShopChargeProductRequestParameter = 814003,
        GuildCoinShopChargeProductResultParameter = 814004,
        GuildCoinShopBuyProductRequestParameter = 814005,
        GuildCoinShopBuyProductResultParameter = 814006,
        //end of guild coin shop

        GuildTreasureHunter_EnterModeRequestParameter = 815001,
        /// <summary>
        /// The guild treasure hunter uses six pairs from 815001 to 815012, followed by the lone
        /// GuildTreasureHunterChatMsgNotificationParameter at 815013. That is the same
        /// pair-then-notification layout as the chat block, in a separate range from
        /// GuildChatMsgNotificationParameter at 50040.
        /// </summary>
        GuildTreasureHunter_EnterModeResultParameter = 815002,
        GuildTreasureHunter_FindRequestParameter = 815003,
        GuildTreasureHunter_FindResultParameter = 815004,
        GuildTreasureHunter_RegRequestParameter = 815005,
        GuildTreasureHunter_RegResultParameter = 815006,
        GuildTreasureHunter_HelpRequestParameter = 815007,
        GuildTreasureHunter_HelpResultParameter = 815008,
        GuildTreasureHunter_TakeRewardRequestParameter = 815009,
        GuildTreasureHunter_TakeRewardResultParameter = 815010,
        GuildTreasureHunter_UesGuildChatRequestParameter = 815011,
        GuildTreasureHunter_UesGuildChatResultParameter = 815012,
        GuildTreasureHunterChatMsgNotificationParameter = 815013,

        PickRandomHeroBestByGemsRequestParameter = 816001,
        /// <summary>
        /// From 816001, the bases mostly step by 100: 816001, 816101, 816201 and so on up to
        /// 816901, then 817001 to 817701, with 817201 unused. Each such block can use values only
        /// up to the one just below the next base; for example, arena tournament from 816101 can go
        /// up to 816200.
        /// </summary>
        PickRandomHeroBestByGemsResultParameter = 816002,

        GetContentsNavigationRequestParameter = 816003,
        /// <summary>
        /// GetContentsNavigation shares the 816001 base with PickRandomHeroBestByGems instead of
        /// opening its own.
        /// </summary>
        GetContentsNavigationResultParameter = 816004,

        //start of arena tournament
        ArenaTournamentEnterRequestParameter = 816101,
        /// <summary>
        /// Arena tournament uses 816101 to 816124 as twelve pairs.
        /// ArenaTournament_TakeCheerRankReward at 816123/816124 has an underscore after the prefix,
        /// which the other eleven do not.
        /// </summary>
        ArenaTournamentEnterResultParameter = 816102,

        ArenaTournamentTeamSettingRequestParameter = 816103,
        ArenaTournamentTeamSettingResultParameter = 816104,

        ArenaTournamentCheerRequestParameter = 816105,
        ArenaTournamentCheerResultParameter = 816106,

        ArenaTournamentStartCombatRequestParameter = 816107,
        ArenaTournamentStartCombatResultParameter = 816108,

        ArenaTournamentEndCombatRequestParameter = 816109,
        ArenaTournamentEndCombatResultParameter = 816110,

        ArenaTournamentGetRewardRequestParameter = 816111,
        ArenaTournamentGetRewardResultParameter = 816112,

        ArenaTournamentTakeJoinRewardRequestParameter = 816113,
        ArenaTournamentTakeJoinRewardResultParameter = 816114,

        ArenaTournamentTakeCheerRewardRequestParameter = 816115,
        ArenaTournamentTakeCheerRewardResultParameter = 816116,

        ArenaTournamentEndCombatInfoRequestParameter = 816117,
        ArenaTournamentEndCombatInfoResultParameter = 816118,

        ArenaTournamentJoinPlayerInfoRequestParameter = 816119,
        ArenaTournamentJoinPlayerInfoResultParameter = 816120,

        ArenaTournamentGetMatchDefenderInfoRequestParameter = 816121,
        ArenaTournamentGetMatchDefenderInfoResultParameter = 816122,

        ArenaTournament_TakeCheerRankRewardRequestParameter = 816123,
        ArenaTournament_TakeCheerRankRewardResultParameter = 816124,
        //end of arena tournament

		// start of tower rush v2 group
		EnterTowerRushWorldV2RequestParameter = 816201,
		/// <summary>
		/// Tower rush V2 occupies 816201 to 816208. The original tower rush names at 70001 onward
		/// keep their own values.
		/// </summary>
		EnterTowerRushWorldV2ResultParameter = 816202,
		ReadyTowerRushCombatV2RequestParameter = 816203,
		ReadyTowerRushCombatV2ResultParameter = 816204,
		EndTowerRushCombatV2RequestParameter = 816205,
		EndTowerRushCombatV2ResultParameter = 816206,
		SummonTowerHeroV2RequestParameter = 816207,
		SummonTowerHeroV2ResultParameter = 816208,
		// end of tower rush v2 group

        RuneEvolution_RequestParameter = 816301,
        /// <summary>
        /// RuneEvolution_ at 816301/816302 is a single pair on its own hundred base, away from the
        /// rune system block at 500001.
        /// </summary>
        RuneEvolution_ResultParameter = 816302,

        Pet_PassiveSkill_ImbueRequestParameter = 816401,
        /// <summary>
        /// The pet passive skill imbue and confirm pairs (816401 to 816404) differ from the hero
        /// PassiveSkill pairs at 248 to 251 and from SuperPassiveSkill at 816603 to 816606.
        /// Pet_LimitBreake (816405/816406) differs from LimiteBreakHero (807001/807002).
        /// </summary>
        Pet_PassiveSkill_ImbueResultParameter = 816402,
        Pet_PassiveSkill_ConfirmImbueRequestParameter = 816403,
        Pet_PassiveSkill_ConfirmImbueResultParameter = 816404,
        Pet_LimitBreake_RequestParameter = 816405,
        Pet_LimitBreake_ResultParameter = 816406,
        
        Equip_OpenJewelSlotRequestParameter = 816501,
        /// <summary>
        /// The jewel block runs 816501 to 816522 as eleven pairs. It ends with
        /// GetFriendHeroInfoDetail at 816521/816522, which has no Jewel prefix but shares this
        /// base.
        /// </summary>
        Equip_OpenJewelSlotResultParameter = 816502,
        Jewel_SetInSlotRequestParameter = 816503,
        Jewel_SetInSlotResultParameter = 816504,
        Jewel_RemoveFromSlotRequestParameter = 816505,
        Jewel_RemoveFromSlotResultParameter = 816506,
        Jewel_CompositionRequestParameter = 816507,
        Jewel_CompositionResultParameter = 816508,
        Jewel_EvolutionRequestParameter = 816509,
        Jewel_EvolutionResultParameter = 816510,
        Jewel_EnchantRequestParameter = 816511,
        Jewel_EnchantResultParameter = 816512,
        Jewel_SellRequestParameter = 816513,
        Jewel_SellResultParameter = 816514,
        Jewel_ExpandCabinetRequestParameter = 816515,
        Jewel_ExpandCabinetResultParameter = 816516,
        PickRandomJewelRequestParameter = 816517,
        PickRandomJewelResultParameter = 816518,
        SellEquippedJewelRequestParameter = 816519,
        SellEquippedJewelResultParameter = 816520,
        GetFriendHeroInfoDetailReqeustParameter = 816521,
        GetFriendHeroInfoDetailResultParameter = 816522,

        HeroSuperAwakening_DoAwakeRequestParameter = 816601,
        /// <summary>
        /// Super awakening uses three pairs from 816601 to 816606 and then a broadcast triple from
        /// 816607 to 816609. The Notification takes the lone value 816609, so a new pair here would
        /// start at the even 816610.
        /// </summary>
        HeroSuperAwakening_DoAwakeResultParameter = 816602,
        SuperPassiveSkill_ImbueRequestParameter = 816603,
        SuperPassiveSkill_ImbueResultParameter = 816604,
        SuperPassiveSkill_ConfirmImbueRequestParameter = 816605,
        SuperPassiveSkill_ConfirmImbueResultParameter = 816606,
        BroadCastGetHeroByHeroSuperAwakeningRequestParameter = 816607,
        BroadCastGetHeroByHeroSuperAwakeningResultParameter = 816608,
        GetHeroByHeroSuperAwakeningNotificationParameter = 816609,

        // Start of Dungeon Group
        AwakeningDungeon_StartRequestParameter = 816701,
        /// <summary>
        /// The awakening dungeon pairs run 816701 to 816708, and the super awakening dungeon pairs
        /// run 816709 to 816716, four pairs each in the same order: Start, End, ChooseClrRewards,
        /// AccumulateReward_Take. The awakening dungeon delete-rewards pair is not here; it sits at
        /// 816911/816912.
        /// </summary>
        AwakeningDungeon_StartResultParameter = 816702,       
        AwakeningDungeon_EndRequestParameter = 816703,         
        AwakeningDungeon_EndResultParameter = 816704,
        AwakeningDungeon_ChooseClrRewardsRequestParameter = 816705,
        AwakeningDungeon_ChooseClrRewardsResultParameter = 816706,
        AwakeningDungeonAccumulateReward_TakeRequestParameter = 816707,
        AwakeningDungeonAccumulateReward_TakeResultParameter = 816708,

        SuperAwakeningDungeon_StartRequestParameter = 816709,
        SuperAwakeningDungeon_StartResultParameter = 816710,       
        SuperAwakeningDungeon_EndRequestParameter = 816711,         
        SuperAwakeningDungeon_EndResultParameter = 816712,
        SuperAwakeningDungeon_ChooseClrRewardsRequestParameter = 816713,
        SuperAwakeningDungeon_ChooseClrRewardsResultParameter = 816714,
        SuperAwakeningDungeonAccumulateReward_TakeRequestParameter = 816715,
        SuperAwakeningDungeonAccumulateReward_TakeResultParameter = 816716,
        // End of Dungeon Group

        MessageBox_TakeRenameCouponRequestParameter = 816801,
        /// <summary>
        /// MessageBox_TakeRenameCoupon at 816801/816802 is distinct from
        /// MessageBox_TakeOptionalCoupon at 242/243.
        /// </summary>
        MessageBox_TakeRenameCouponResultParameter = 816802,

        HeroTeamBuff_GetInfoListRequestParameter = 816901,
        /// <summary>
        /// Hero team buff uses 816901 to 816910 as five pairs. AwakeningDungeon_DeleteClrRewards
        /// then takes 816911/816912 under the same base, so two features share it.
        /// </summary>
        HeroTeamBuff_GetInfoListResultParameter = 816902,
        HeroTeamBuff_ExpandListRequestParameter = 816903,
        HeroTeamBuff_ExpandListResultParameter = 816904,
        HeroTeamBuff_SaveRequestParameter = 816905,
        HeroTeamBuff_SaveResultParameter = 816906,
        HeroTeamBuff_DeleteRequestParameter = 816907,
        HeroTeamBuff_DeleteResultParameter = 816908,
        HeroTeamBuff_TakeRewardRequestParameter = 816909,
        HeroTeamBuff_TakeRewardResultParameter = 816910,

        AwakeningDungeon_DeleteClrRewardsRequestParameter = 816911,
        AwakeningDungeon_DeleteClrRewardsResultParameter = 816912,

        ScenarioAutoClearRequestParameter = 817001,
		/// <summary>
		/// ScenarioAutoClear is a single pair at 817001/817002.
		/// </summary>
		ScenarioAutoClearResultParameter = 817002,

        Equip_LockSwitchRequestParameter = 817101,
		/// <summary>
		/// The lock and decomposition switches for equip, jewel and rune run 817101 to 817108. The
		/// awakening equip effect pairs follow at 817109 to 817112 and the NewGuideQuest pairs at
		/// 817113 to 817118, so three features share one base. Values from 817119 up to 817300 are
		/// free, because 817201 is unused and the growth room starts at 817301.
		/// </summary>
		Equip_LockSwitchResultParameter = 817102,
		Equip_DecompositionSwitchRequestParameter = 817103,
		Equip_DecompositionSwitchResultParameter = 817104,
		Jewel_LockSwitchRequestParameter = 817105,
		Jewel_LockSwitchResultParameter = 817106,
		Rune_LockSwitchRequestParameter = 817107,
        Rune_LockSwitchResultParameter = 817108,
		
		AwakeningEquip_ChangeEffectRequestParameter = 817109,
		AwakeningEquip_ChangeEffectResultParameter = 817110,
		AwakeningEquip_ChangeEffectConfirmRequestParameter = 817111,
		AwakeningEquip_ChangeEffectConfirmResultParameter = 817112,

        // start of Tutorial group
        NewGuideQuest_GetJournalListRequestParameter = 817113,
        /// <summary>
        /// The NewGuideQuest pairs continue the 817101 numbering; the tutorial group comment around
        /// them does not give them a separate base. They share no values with the GuideQuest_
        /// entries at 40009 to 40016.
        /// </summary>
        NewGuideQuest_GetJournalListResultParameter = 817114,
        NewGuideQuest_TakeRewardRequestParameter = 817115,
        NewGuideQuest_TakeRewardResultParameter = 817116,
        NewGuideQuest_GetJournalRequestParameter = 817117,
        NewGuideQuest_GetJournalResultParameter = 817118,
        // end of tutorial group

        // start of growthroom group
		GrowthRoom_EnterRequestParameter = 817301,
		/// <summary>
		/// The growth room runs 817301 to 817314 as seven pairs, from Enter to BuyTicket.
		/// </summary>
		GrowthRoom_EnterResultParameter = 817302,
		GrowthRoom_SetRequestParameter = 817303,
		GrowthRoom_SetResultParameter = 817304,
		GrowthRoom_CancelRequestParameter = 817305,
		GrowthRoom_CancelResultParameter = 817306,
		GrowthRoom_ForceDoneRequestParameter = 817307,
		GrowthRoom_ForceDoneResultParameter = 817308,
		GrowthRoom_DoneRequestParameter = 817309,
		GrowthRoom_DoneResultParameter = 817310,
		GrowthRoom_InitRequestParameter = 817311,
		GrowthRoom_InitResultParameter = 817312,
		GrowthRoom_BuyTicketRequestParameter = 817313,
		GrowthRoom_BuyTicketResultParameter = 817314,
		// end of growthroom group

        //start of china specifics group
        CheckChinaIPRequestParameter = 817401,
        /// <summary>
        /// These four pairs, 817401 to 817408, include LimitGuestUser_Get, whose name lacks the
        /// China wording but shares the base.
        /// </summary>
        CheckChinaIPResultParameter = 817402,
        CheckChinaIPWithNicknameRequestParameter = 817403,
        CheckChinaIPWithNicknameResultParameter = 817404,
        ProtocolDailyActiveLimitRequestParameter = 817405,
        ProtocolDailyActiveLimitResultParameter = 817406,
        LimitGuestUser_GetRequestParameter = 817407,
        LimitGuestUser_GetResultParameter = 817408,
        //end of china specifics group

        ReformCashShop_GetRequestParameter  = 817501,
        /// <summary>
        /// ReformCashShop_Get is a single pair at 817501/817502, separate from
        /// GetShopCashProductRequest at 808001.
        /// </summary>
        ReformCashShop_GetResultParameter = 817502,

        // start of real time arena group
		RealTimeArena_EnterModeRequestParameter = 817601,
		/// <summary>
		/// Real time arena runs 817601 to 817620 as ten pairs. Matching uses three separate pairs:
		/// start at 817613/817614, check at 817615/817616 and cancel at 817617/817618.
		/// </summary>
		RealTimeArena_EnterModeResultParameter = 817602,

		RealTimeArena_EnterShopRequestParameter = 817603,
		RealTimeArena_EnterShopResultParameter = 817604,

		RealTimeArena_BuyShopProductRequestParameter = 817605,
		RealTimeArena_BuyShopProductResultParameter = 817606,

		RealTimeArena_RefreshShopProductRequestParameter = 817607,
		RealTimeArena_RefreshShopProductResultParameter = 817608,
		RealTimeArena_TakeRankRewardsRequestParameter = 817609,
		RealTimeArena_TakeRankRewardsResultParameter = 817610,

		RealTimeArena_BuyTicketRequestParameter = 817611,
		RealTimeArena_BuyTicketResultParameter = 817612,

		RealTimeArena_StartMatchingRequestParameter = 817613,
		RealTimeArena_StartMatchingResultParameter = 817614,

		RealTimeArena_CheckMatchingRequestParameter = 817615,
		RealTimeArena_CheckMatchingResultParameter = 817616,

		RealTimeArena_CancelMatchingRequestParameter = 817617,
		RealTimeArena_CancelMatchingResultParameter = 817618,

		RealTimeArena_MissionRequestParameter = 817619,
        RealTimeArena_MissionResultParameter = 817620,
        // end of real time arena group

        // start of special enchanting group
		SpecialEnchantingHeroRequestParameter = 817701,
		/// <summary>
		/// SpecialEnchantingHero at 817701/817702 is the last pair before the large jump to
		/// 1000001. It differs from SuperEnchantingHero at 150001/150002.
		/// </summary>
		SpecialEnchantingHeroResultParameter = 817702,
		// end of special enchanting group


        CommonErrorResultParameter = 1000001,

        //start of FBPrivateServerCommonPacket
        FBP_Flow_EnterLobbyFastRequest = 2000001,
        /// <summary>
        /// After CommonErrorResultParameter at 1000001, which has no Request partner, the enter
        /// lobby and keep alive pairs take 2000001 to 2000004. They return to an odd Request and an
        /// even Result and use the short Request/Result suffix without Parameter.
        /// </summary>
        FBP_Flow_EnterLobbyFastResult = 2000002,

        /// <summary>
        /// KeepAlive_Request is 2000003 and KeepAlive_Result is 2000004, in the same base as the
        /// lobby pair, so a new entry here would take 2000005.
        /// </summary>
        KeepAlive_Request = 2000003,
        KeepAlive_Result = 2000004,
        //end of FBPrivateServerCommonPacket

        // start of Sentry group
        ClientCrushLog_Request = 3100001,
        /// <summary>
        /// ClientCrushLog at 3100001/3100002 is the largest value in the enum and still far below
        /// int.MaxValue (2147483647), so new bases above it fit in the default int underlying type.
        /// </summary>
        ClientCrushLog_Result = 3100002,
		// end of Sentry group
    }
}
