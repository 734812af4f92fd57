using System.Collections.Generic;
using System;
using System.Reflection;

namespace ServerCommon
{
	public class GameConstraints
	{
		public static int BossRaid_SearchingWaitTime = 2;
		public static int BossRaid_TeamSettingHeroes_MinGrade = 5;
		public static int BossRaid_TeamSettingSupporters_MinGrade = 5;
		public static int BossRaid_Ping_RedZone = 20;
		public static int BossRaid_Ping_GreenZone = 2;
		public static int BossRaid_EnterInGameWaitTimeSec = 5;

		public static int BossRaid_PartyRoomReadyActiveSec = 1;
		public static int BossRaid_PartyRoomCinemaActiveSec = 1;
		public static int BossRaid_PartyRoomPromoTimeSec = 30;
		public static int BossRaid_PartyRoomNumberLength = 4;
		public static int BossRaid_PartyRoomPasswordLength = 4;

		public static int BossRaid_ResultWinCloseTimeSec = 4;
		public static int BossRaid_ResultLoseCloseTimeSec = 11;
		public static int BossRaid_ResultRewardCloseTimeSec = 21;
		public static int BossRaid_ResultChatCloseTimeSec = 241;

		public static int BossRaid_Attack_Melee_Distance = 10;
		public static int BossRaid_Attack_Range_Distance = 20;
		public static int BossRaid_Skill_Melee_Distance = 10;
		public static int BossRaid_Skill_Range_Distance = 20;
		public static int BossRaid_EnterEnoughUserLv = 50;
		public static int BossRaid_SearchingTimeOut = 20;
		public static int BossRaid_KeepAliveTickTime = 1000;
		public static int BossRaid_MaxSupportersSlotCnt = 5;
		public static int BossRaid_TryAgainDBLoadingTimeOutSec = 30;
		public static int BossRaid_KeepAliveReceiveWaitTime = 10;
		public static int BossRaid_MaxPetsSlotCnt = 1;
		public static int Pet_MaxFusionGrade = 4;
		public static int BossRaid_Attack_Melee_Distance_Auto = 8;
		public static int BossRaid_Attack_Range_Distance_Auto = 16;
		public static int BossRaid_Skill_Melee_Distance_Auto = 16;
		public static int BossRaid_Skill_Range_Distance_Auto = 16;
		public static int BossRaid_Pet_Search_Auto = 16;
		public static int BossRaid_Pet_Search = 16;
		public static int Chat_Emoji = 1;
		public static int LodingImage_Count = 16;
		public static int PushToastRemoveTime = 2;
		public static int Scenario_Pet_Search = 11;
		public static int StoreBannerRotateTime = 5;
		public static int StoreBannerMoveSpeed = 7;
		public static int StoreBannerMoveSpeedRate = 200;
		public static int StoreResultItemEffectEquipGrade = 5;
		public static int StoreResultHero10SortFirstGrade = 4;
		public static int LimitHeroMaxLv = 40;
		public static int GetShopCashProduct_RefreshTime_Hour = 24;
		public static int LobbyRecommendPackageIcon_UpdateTime_Sec = 5;
		public static int MissionAlarmPopupActiveDuration = 5;
		public static int GuildStoreRefreshTime = 20;
		public static int GuildTreasureHunter_TimeGapProtect = 10;
		public static int GuildStoreChargeUnderstandPressTime = 5;
		public static int GuildStoreChargeCountPressTime = 9;
		public static int TowerFloorAddFixCount = 3;
		public static int ArenaTournamentMaxWinScore = 10;
		public static int TowerBossSummonLookingMinGrade = 4;
		public static int AwakenCostumeEquipGrade = 7;
		public static int CharNormalMaxListCount = 50;
		public static int CharGuildMaxListCount = 50;
		public static int NormalStoneMaxCount = 3;
		public static int AwakenPetSummonPosLength = 20;
		public static int AwakenPetCheerUpTime = 50;
		public static int AwakenPetPVPCheerUpTime = 30;
		public static int LeaderReceiveAwakenPetCheerUpEffectTime = 20;
		public static int AwakenPetPVPSummonPosLength = 100;
		public static int TutorialStoreHeroTabScrollMoveFixDivideCount = 3;
		public static int HeroSkillAnimationNum = 2;
		public static int SpamTextLength = 20;
		public static int SpamTextTime = 30;
		public static int SpamTextListCount = 5;
		public static int JewelEnchantMaxCount = 5;
		public static int JewelUpgradeMaxCount = 4;
		public static int GuildTowerRankMaxList = 50;
		public static int SuperAwakenAbleHeroGrade = 7;
		public static int SuperAwakenAbleHeroLv = 30;
		public static int SuperAwakenAbleHeroEntStep = 7;
		public static int AwakenAbleHeroGrade = 6;
		public static int AwakenAbleHeroLv = 30;
		public static int AwakenAbleHeroEntStep = 10;
		public static int bUseGPGS;
		public static int GuideLineTutorial_CancelLevelGap;
		public static int ScenarioMinStage = 73;
		public static int FortressOfDevilsLimit = 30;
		public static int LobbyBGType;
		public static string DayBGName = "spring_morning";
		public static string NightBGName = "spring_night";
		public static int NormalPVP = 60;
		public static int GuildPVP = 60;
		public static int TournamentPVP = 60;
		public static int RealTimeArena_CheckPingTickTime = 1000;
		public static int RTA_PlayLimitTime = 300;
		public static int RealTimeArena_HeroSelectWaitSec = 3;
		public static int RealTimeArena_HeroBanWaitSec = 3;
		public static int RealTimeArena_StartCombatWaitSec = 5;
		public static int RealTimeArena_BanHeroMinCount = 3;
		public static int RealTimeArena_InvensibleTime = 2;
		public static int RealTimeArena_ForceOutMaxTimeSec = 30;
		public static int PackageStoreOpenWaitHour = 24;
		public static int RealTimeArena_MinLv = 25;
		public static int MaxPlayerLevel = 30;
		public static int JoinHiveBonusGem = 30;
        public static int MaxDailyInviteSocialFriend = 10;
        public static int PlayingKeyRegenTimeSecs = 2;

        public static int MaxPlayingKeyByRegen = 5;
        public static int DefaultSpendPlayingKeyPointOnAdventureMode = 1;

		public static int MaxTeam = 5;
		public static int MaxEnchantHeroRawCnt = 3;
		public static int MaxAddSkillLv = 4;
		public static int MaxCloverCapacity = 1000;
        public static int OneMoreAdventureRewardSpendGem = 9;
		public static int Shop_PickHeroByGemLuckChance = 20;
		public static int Shop_PickHeroByGemLuckCnt = 3;
		public static int FriendlyHeroCloverPoint = 10;
		public static int ExpPotion_IncRate = 30;
		public static int GiveCloverPoint = 9;
		public static int HelperCloverPoint = 10;
        public static int CoolTime_UsingHelper = 1;
        public static int CoolTime_GiveKey = 1;
        public static int CoolTime_GiveClover = 1;
        public static int CoolTime_AskKey = 1;

        public static int Max_SocialFriendOwns = 1;
        public static int Max_GameFriendOwns = 1;
        public static int Max_RecvGameFriendInvitation = 1;
		public static int CoolTime_Recommend = 3600;

		public static int HelperUsingTimeInCombat = 29;
		public static int SpendCashAddTeam = 49;
		public static int ScenarioAutoSkillSpendGold = 1500;

		public static int ArenaMaxMatchTicket = 10;
		public static int ArenaMatchTicketRechargeTime = 10;
		public static int ArenaStartRankPoint = 1000;
		public static int ArenaMatchGem = 1;
		public static int ArenaMatchTicket = 1;

		public static int TowerRushMaxTicket = 10;
		public static int TowerRushTicketRechargeTime = 10;
		public static int TowerRushCombatGem = 1;
		public static int TowerRushRevivalGem = 5;
		public static int TowerRushPlayingTicket = 1;
		public static int TowerRushDevilCount = 5;

		public static int MaxHeroCabinets = 500;
		public static int ExpandHeroCabinetCount = 5;
		public static int ExpandHeroCabinetGem = 50;

		public static int MaxEquipCabinets = 500;
		public static int ExpandEquipCabinetCount = 5;
		public static int ExpandEquipCabinetGem = 50;

		public static int RandomLevelupSpendGem = 29;
		public static int HeroReachMaxLvBonusGem = 30;

        public static int DailyGameFriendDeleteMax = 10;

		public static int DefenseMaxTicket = 5;
		public static int DefenseTicketRechargeTime = 1800;

        public static int MaxRecvCloverMessage = 100;

		public static int AttendanceGoSpendDia = 20;
		public static int AttendanceFreeDiceRechargeTime = 60;

		public static int FirstEventDelayPerMin = 10;
		public static int EventDelayPerMin = 10;
		public static int GuarrilaDelayPerMin = 10;
		public static int PickHeroByGem_SmartMax = 9;
		public static int PickHeroByGem_SmartGrade = 4;
		public static int PickHeroByGem_Under5Limit = 30;
		public static int CreateGuild_LowUserLv = 10;
		public static int CreateGuild_NeedGold = 50000;
		public static int GuildJoinRequestMax = 10;
		public static int MaxActiveGuildBuffCnt = 8;
		public static int GuildRejoinTerm = 7;

		public static int ScenarioAutoSkillBoosterItemID = 1000004;
		public static int TowerBlock = 3;
		public static int DefenceBlock = 5;
		public static int MaxGuildNoticeBoardPost = 29;
		public static int RaidNoticeWriteLimit = 70;

		public static int FirstEventShowPerMin = 1;
		public static int NoticeLimit = 80;
		public static int MaxSweepTicket = 999;

		public static int MaxGuildRaidCombatTicket = 5;
		public static int MaxRunecabinets = 100;
        public static int ExpandRuneCabinetGem = 50;
        public static int ExpandRuneCabinetCount = 5;
		public static int MaxRuneGrade = 3;
		public static int MaxComposeRuneSlot = 4;

        public static int GuildWar_StartGuildRankPoint = 999;
        public static int GuildWar_DefCntDaily = 999;
        public static int GuildWar_StartWarTicket = 999;
        public static int GuildWar_CombatTimeOutSecs = 140;
        public static int GuildWar_InitStarPoint = 3;
        public static int GuildWar_MaxWarDecTicketRegen = 8;

        public static int GuildWarDecTicketRegenTimeSecs = 300;
        public static int GuildWarInitAttackCountMax = 2;
		public static int GuildWar_WarfarePlayingTimeSecs = 3000;
        public static int GuildWarDecleationSpendTicket = 1;
        public static int GuildWarAtkSuccessIncrementPoint = 10;
        public static int GuildWarDefSuccessIncrementPoint = 8;
        public static int GuildWarAtkFailDecrementPoint = 5;
        public static int GuildWarDefFailDecremnetPoint = 4;

		public static int GuildWarGiveUpTimeSec = 120;
		public static int GuildWarDefenceSetupCoolSecs = 120;
		public static int GuildWarWinPercent = 70;

		public static int GuildWar_WarfareMinPlayingTimeSecs = 1800;
    
		public static int GuildWar_LeagueInReadyTimeSecs = 79200;
		public static int GuildWar_LeagueInPlayTimeSecs = 518400;
        public static int GuildWar_LeagueInReportTimeSecs = 3600;
        public static int GuildWar_LeagueInWaitNextOpenTimeSecs = 3600;
		public static int GuildWar_RemotePushCheckTimeSec = 300;
		
		public static int PossibleMaxIncGold = 100000000;
		public static int CompositionHeroRawCnt = 2;
		public static int PossibleMaxIncGem = 10000;
		public static int PossibleMaxIncRuby = 10000;
		public static long UserAccidxStart = 10000001;
		public static int GameSystemAvatarIdx = -1;
		public static int MaxRuneSlot = 3;
		public static int MaxHeroNormalEnchant = 7;
		public static int BaseRuneCabinetCount = 30;
		public static string RuneExcutor = "CommonP";
        public static int ContinuePickRandomHeroCount = 10;
        public static int GuildWarHashdivide = 5;
        public static int PossibleMaxInt32 = 1000000000;
        public static string NotCheckSumLowVersion = "1.3.3";
        public static int ElderAppointMaxCount = 3;
        public static int HeroDungeonRotationTimeSec = 86400;
		public static int SpecialDungeonEnterUserLevel = 20;

        public static int PersonalVendor_RefreshCoolTimeSecs = 60;
        public static int PersonalVendor_RefreshDia = 10;
        public static int PersonalVendor_MinULv = 8;
        public static int PersonalVendor_RecommandCnt = 2;
        public static int NewUserRewardExpireDay = 7;
        public static int ComeBackUserStartDay = 14;
        public static int LocalPushWaitTimeSecs = 518400;
        public static int MaxPieceItem = int.MaxValue;
        public static int ScenarioMacroTicketItemIdx = 5000101;

        public static int LuckyDice_FreeCooltimeSecs = 100;
        public static int LuckyDice_UseDiamonds = 50;

        public static int Exploration_MinULv = 5;
        public static int GuerrillaEventPackage_NoticeDelaySecs = 180;
        public static int GuerrillaEventPackage_AfterDelaySecs = 43200;

		public static int Costume_MaxEncP = 20;
        public static int Costume_EncP_RechargeTimeSecs = 60;
        public static int Costume_BuyEncP = 20;

        public static int Shop_BuyHeroMaterial_MaxCnt = 10;
        public static int Shop_BuyHeroMaterial_Awaken;
        public static int Shop_BuyHeroMaterial_SuperAwaken;

        
        public static int GuildAdmiration_MaxCnt = 3;
        public static int GuildAdmiration_OverHour;
        
        public static int GuildRaid_NomBossScoreDivide = 100;
        public static int GuildRaid_AwkBossScoreDivide = 100;
        public static int GuildRaid_Boss_TryBonusScore = 100;

        public static int GuideQuest_InitStartPlayerLevel = 1;
        public static int GuideQuest_InitEndPlayerLevel = 10;

        public static int AwakeningEquip_UnEquipCostRewardType = 22;
        public static int AwakeningEquip_UnEquipCostRewardV1 = 13;

        public static int AwakeningCash_EnableTimeSec = 60 * 60 * 24 * 2;

        public static int bUsingQANewUserCash = 0;

        public static int TwistDungeon_MaxTeam = 5;
        public static int TwistDungeon_MaxTeamSlot = 5;
        public static int TwistDungeon_SpendPlayingKey = 2;

        public static int TwistDungeon_MinULv = 12;
        public static int TwistDungeon_MaxEnterPerDay = 10;

        public static int GiftBoxFakeListCnt = 5;


        public static int BossRaid_MaxTicket = 5;

        public static int BossRaid_MaxTeamCnt = 3;
        public static int BossRaid_MaxTeamSlotCnt = 3;
        
        public static int BossRaid_MaxRaidSkillSlot = 3;

        public static int BossRaid_PartyRoomMaxCount = 4;
        
        public static int BossRaid_KeepAliveTimeOutSecs = 60;

        public static int BossRaid_MaxTakeConsumItem = 2;
        
        public static int BossRaid_TimeOutStartMS_OffCinema = 30000;
        public static int BossRaid_TimeOutStartMS_OnCinema = 60000;
        public static int BossRaid_WaitEndCombat_MS = 1000;
        public static int BossRaid_WaitChooseReward_MS = 25000;
        public static int BossRaid_DestroyRoom_MS = 120000;

		public static int BossRaidMaxJoinCount = 4;

        public static int BossRaid_TimeOut_WaitRoom_1 = 3;
        public static int BossRaid_TimeOut_WaitRoom_2 = 20;
        public static int BossRaid_IntervalMS_RefreshPartyState = 10000;
        public static int BossRaid_TimeOut_EndingWaitRoom_Sec = 10;

        public static int DeBuffAttackSpeedLimit = -99;
        public static int DeBuffMoveSpeedLimit = -99;

        public static int WorldArena_NewPlayerInitPoint = 1000;
        public static int WorldArena_MaxTicket = 5;
        public static int WorldArena_TicketRechargeTime = 1800;
        public static int WorldArena_ProtectWinComboBuffDia = 10;
        public static int WorldArena_bInstantRefreshDia = 30;
        public static int WorldArena_UseDia = 10;
        public static int WorldArena_WinComboBuffAddTimeSec = 600;
        public static int WorldArena_MaxMatchCount = 10;
        public static int WorldArena_SecondLogic_RankMinDec = 25;
        public static int WorldArena_SecondLogic_RankMaxInc = 25;
        public static int WorldArena_SecondLogic_NormalRankPointMinDec = 100;
        public static int WorldArena_SecondLogic_NormalRankPointMaxInc = 200;
        public static int WorldArena_SecondLogic_NormalRankMinDec = 40;
        public static int WorldArena_SecondLogic_NormalRankMaxDec = 40;

        public static int WorldArena_FreeRefrashMatchListTimeSec = 300;
        public static int Arena_MinULv = 9;

        public static int BossRaidGameWaitSec = 2093;

        public static int BossRaid_StoneDamangeCount = 3;

        public static int PickPetByGem_MaxSmartCount = 9;
        public static int PickPetByGem_SmartGrade = 2;
        public static int HeroNormalMaxLevel = 30;

        public static int DokiDokiCashPackage_OpenTimeSec = 7200;

        public static int ContinueSweepAdventure_MaxCount = 5;

        public static int GuildTreasureHunter_MaxReg = 5;
        public static int GuildTreasureHunter_MaxRegPerDay = 7;
        public static int GuildTreasureHunter_MaxHelpPerDay = 5;
        public static int GuildTreasureHunter_FindCount = 3;
        public static int GuildTreasureHunter_RegCostType = 5;
        public static int GuildTreasureHunter_RegCostV1 = 5;
        public static int GuildTreasureHunter_FindCostType = 5;
        public static int GuildTreasureHunter_FindCostV1 = 5;
        public static int GuildTreasureHunter_HelpTimeSec = 300;
        public static int GuildTreasureHunter_FreeFindTimeHour = 3;
        public static int GuildTreasureHunter_FreeRegTimeHour = 4;
        public static int GuildTreasureHunter_ChatTimeMin = 30;

        public static int GuildCoinShopMessageExpireDay = 7;

        public static int FaceBookLevelUp_Conditional = 10;
        public static int FacebookMaxMissionCount = 10;

        public static int ArenaTournament_BanCount = 3;
        public static int ArenaTournament_CheerGold = 1000;
        public static int ArenaTournament_NotStartCombatMinAgoSec = 300;
        public static int ArenaTournament_CheerIncCount = 1;
        public static int ArenaTournament_Round_ReportTimeSec = 600;
        public static int ArenaTournament_Round32_WaitPlaySec = 1800;
        public static int ArenaTournament_Round32_PlaySec = 1800;
        public static int ArenaTournament_Round16_WaitPlaySec = 1800;
        public static int ArenaTournament_Round16_PlaySec = 1800;
        public static int ArenaTournament_Round8_WaitPlaySec = 1800;
        public static int ArenaTournament_Round8_PlaySec = 1800;
        public static int ArenaTournament_Round4_WaitPlaySec = 1800;
        public static int ArenaTournament_Round4_PlaySec = 1800;
        public static int ArenaTournament_RoundSemiFinal_WaitPlaySec = 1800;
        public static int ArenaTournament_RoundSemiFinal_PlaySec = 1800;
        public static int ArenaTournament_RoundFinal_WaitPlaySec = 1800;
        public static int ArenaTournament_RoundFinal_PlaySec = 1800;

        public static int PrevSeasonViewCount = 2;
        public static int ArenaTournamentMessageExpiredDay = 7;

        public static int TowerRush_JoinLevel = 1;

        public static int Equip_MaxSlotNo = 2;
        public static int Jewel_CompositionCnt = 5;
        public static int Jewel_EvolutionRawCnt = 4;
        public static int Jewel_EnchantRawCnt = 5;
        public static int Jewel_MaxEnchantStep = 5;
        public static int Jewel_MaxGrade = 7;

        public static int Equip_JewelRemoveCostType = 3;
        public static int Equip_JewelRemoveCostV1 = 1000;
        public static int Jewel_BaseCabinetCount = 50;
        public static int Jewel_ExpandCabinetCountLimite = 100;
        public static int Jewel_IncCabinetCount = 5;
        public static int Jewel_ExpandCabinetGem = 75;
        public static int Jewel_AddExpRate = 5;

        public static int AwakeningDungeon_MaxEnterCnt = 3;
        public static int AwakeningDungeon_BuyPointMax = 9;

        public static int SuperAwakeningDungeon_MaxEnterCnt = 3;
        public static int SuperAwakeningDungeon_BuyPointMax = 9;

        public static int AwakenDungeon_MinULv = 10;
        public static int SuperAwakenDungeon_MinULv = 35;

        public static int ChooseFirstHeroIdx = 5112;
        public static int FirstSuppoterHeroIdx_01 = 4305;
        public static int FirstSuppoterHeroIdx_02 = 4201;

        public static int PlayerCostumeSaleBuff_TimeMin = 30;
        public static int PlayerCostumeSaleBuff_MaxRateNo = 4;

        public static int BaseHeroTeamBuffList = 5;
        public static int MaxHeroTeamBuffList = 15;
        public static int ExpandHeroTeamBuffList = 1;
        public static int HeroTeamBuffRewardExpireDay = 7;
        public static int HeroTeamBuffHeroGrade = 5;

        public static int ScenarioAutoClearStart = 6;
        public static int ScenarioAutoClearEnd = 216;
        public static int ScenarioAutoClearStarGrade = 2;

        public static int PlayerSkillImbueSaleBuff_TimeMin = 30;
        public static int PlayerSkillImbueSaleBuff_MaxRateNo = 4;

		public static int Equip_DecompositionLimitGrade = 6;

        public static int GrowthRoom_SlotCnt = 3;
        public static int GrowthRoom_MaxTicketCnt = 3;
        public static int GrowthRoom_TicketRechargeTimeSec = 600;
        public static int GrowthRoom_CancelRefundPercent = 50;
        public static int GrowthRoom_LevelupCostRewardType = 5;

        public static int EnchantingHeroTutorial_Raw1 = 2;
        public static int EnchantingHeroTutorial_Raw2 = 2;

		public static int ProtocolDailyActiveLimit_MaxCnt = 20;

        #region ====================================================
        public static readonly int RemovedAdventure_Level = 72;
        public static readonly int RemovedAdventure_StarSum = 216;
        #endregion

        public static int ShopRecommendPackage_Hour = 4;
        public static int GuildMasterNotConnected_Day = 15;
        public static int GuildMemberChange_JoinDay = 15;

		public static int VortexDungeon_MinULv = 7;
		public static int VortexDungeonEnterLimit = 10;

		public static int NPCHelperPassiveSkillNo = 10;

        public static int CombatUnitAbilities_PvPHpMultiply = 10;

		#region ============================================================================================
        public static int RealTimeArena_MaxTicket = 3;
        public static int RealTimeArena_MaxShopProduct = 3;
        public static int RealTimeArena_RefreshShopProductTimeSec = 300;
        public static int RealTimeArena_RefreshShopDia = 100;
        public static int RealTimeArena_BuyTicketDia = 100;
        public static int RealTimeArena_BuyTicketCnt = 3;
		public static int RealTimeArena_ManagerServerMaxConnectTimeSec = 600;
		public static int RealTimeArena_MatchingRuleChangeTimeSec = 20;
		public static int RealTimeArena_InitRankPoint = 1000;
		public static int RealTimeArena_MaxPickTimeSec = 5;
		public static int RealTimeArena_MaxBanTimeSec = 5;
		public static int RealTimeArena_MaxHeroSelectCount = 12;
		public static int RealTimeArena_MaxHeroBanCount = 2;
		public static int RealTimeArena_PingLimitTimeSec = 5;
		public static int RealTimeArena_CombatStartWaitLimitTimeSec = 30;
        #endregion

		public static int SpecialEnchant_StartMaxLv = 50;

        #region ===============================================================================================
        public static int HeroAscension_PlanLifeTime = 120;
        public static int HeroAscension_SClassCount = 2;
        public static int HeroAscension_AClassCount = 2;
        public static int HeroAscension_ExtensionPlanLifeTime = 300;
        #endregion

		#region ===============================================================================================
		public static int FreePickRandomCouponGems = 150;
		#endregion

		#region ===============================================================================================
        public static int Pet_ReachMaxLvBonusGem = 10;

        public static int Pet_BasePetCabinetCount = 50;
        
        public static int Pet_IncPetCabinetCount = 5;

        public static int Pet_PetCabinetMax = 150;

        public static int Pet_MaxEnchantRawCnt = 6;

        public static int Pet_FusionRawCnt = 2;

		public static int Pet_ExpandCabinetGem = 50;

		public static int Pet_AwakenGrade = 5;

        public static int Pet_NormalMaxLevel = 30;

        public static int Pet_LimitMaxLevel = 40;

        public static int Pet_LimitGrade = 5;

        #endregion
        
#if !SERVER
		public class GameConstraintsLoader
		{
			static Dictionary<string, int> d_game;
			static Dictionary<string, int> d_shop;
			public List<Node> list = new List<Node>();
            public List<Node> shop = new List<Node>();
			public GameConstraintsLoader()
			{
			}

			public void MappingToGameConstraints()
			{
				foreach (Node n in list)
				{
					try
					{
						Type t = typeof(GameConstraints);
						if (t == null)
						{
							continue;
						}
						System.Reflection.FieldInfo f = t.GetField(n.cname.Trim(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
						if (f == null)
						{
							continue;
						}

						switch (f.FieldType.Name)
						{
							case "Int32":
								f.SetValue(null, Int32.Parse(n.values.Trim()));
								break;
							default:
								f.SetValue(null, n.values);
								break;
						}
					}
					catch
					{
					}
				}

                foreach (Node n in shop)
                {
                    try
                    {
                        Type t = typeof(GameConstraints);
                        if (t == null)
                        {
                            continue;
                        }
                        System.Reflection.FieldInfo f = t.GetField(n.cname.Trim(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                        if (f == null)
                        {
                            continue;
                        }

                        switch (f.FieldType.Name)
                        {
                            case "Int32":
                                f.SetValue(null, Int32.Parse(n.values.Trim()));
                                break;
                            default:
                                f.SetValue(null, n.values);
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
			}
			public class Node
			{
				public int idx;
				public string cname;
				public string values;
				public Node()
				{
				}
			}
		}
#endif
	}
}
