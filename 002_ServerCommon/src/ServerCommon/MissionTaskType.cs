/*
 * Defines the mission task kinds as named integer codes. Every member has an explicit value, so a
 * member's number stays the same if members are reordered or new ones are added in gaps. Related
 * tasks share a numeric block, such as the 1–26, 101–111, 201–210 and 301–321 ranges, and most
 * later blocks start on a multiple of 100. The numbers are not contiguous.
 */
namespace ServerCommon {
/// <summary>
/// Casting an int that matches no member, such as 27 or 112, gives an unnamed enum value rather
/// than an exception. Code that turns raw numbers into this type should check with Enum.IsDefined
/// first.
/// </summary>
public enum MissionTaskType
{
    /// <summary>
    /// The hero block starts at 1, and the value 0 is not used. A default-initialized
    /// MissionTaskType field therefore holds no named member.
    /// </summary>
    Hero_Get_Any = 1,
    Hero_Get_G4 = 2,
    Hero_Get_G5 = 3,
    Hero_Get_G6 = 4,
    Hero_Get_A1 = 5,
    Hero_Get_A2 = 6,
    Hero_Get_A3 = 7,
    Hero_Get_A4 = 8,
    Hero_Get_A5 = 9,
    /// <summary>
    /// Hero_LvMax_G1 through G6 take 11–16 in order, so the grade number matches the value minus
    /// 10.
    /// </summary>
    Hero_Lv_Any = 10,
    Hero_LvMax_G1 = 11,
    Hero_LvMax_G2 = 12,
    Hero_LvMax_G3 = 13,
    Hero_LvMax_G4 = 14,
    Hero_LvMax_G5 = 15,
    Hero_LvMax_G6 = 16,
    Hero_Enchant = 17,
    Hero_Fusion = 18,
    Team_Setup = 19,
    Hero_Sell = 20,
    Hero_Get_All = 21,
    Hero_SkillUp = 22,
    Hero_Own = 23,
    Hero_Get_Idx = 24,
    Hero_ReFusion = 25,
    Hero_ReFusion_G6 = 26,

    /// <summary>
    /// Within the kill block, the grades are not in order: Kill_A4 and Kill_A5 come before A1 to
    /// A3, so A1 is 104 and A4 is 102.
    /// </summary>
    Kill_Any = 101,
    Kill_A4 = 102,
    Kill_A5 = 103,
    Kill_A1 = 104,
    Kill_A2 = 105,
    Kill_A3 = 106,
    Kill_Boss = 107,
    Kill_Rare = 108,
    Kill_Uniquue = 109,
    Join_BossRaid = 110,
    Win_BossRaid = 111,
    
    /// <summary>
    /// Adventure-level tasks use the 201 block, and Win_AdtLevel_Any is 209, not next to
    /// Try_AdtLevel_Any at 201.
    /// </summary>
    Try_AdtLevel_Any = 201,
    Win_AdtLevel_What = 202,
    GetStar3_AdvLv = 203,
    Get_Star_Area2 = 204,
    Get_Star_Area3 = 205,
    Get_Star_Area4 = 206,
    Get_Star_Area5 = 207,
    Get_Star_Area6 = 208,
    Win_AdtLevel_Any = 209,
    Win_Adt_Difficuly = 210,

    /// <summary>
    /// Equipment tasks fill 301–321 with no gaps. Lower and higher grades are added much later at
    /// 3001–3004.
    /// </summary>
    Equip_Get_Any = 301,
    Equip_Get_G4 = 302,
    Equip_Get_G5 = 303,
    Equip_Get_G6 = 304,
    Equip_Sell = 305,
    Equip_Own_UnCommon = 306,
    Equip_Own_Rare = 307,
    Equip_Own_Unique = 308,
    Equip_Own_Set = 309,
    Equip_Craft_UnCommon = 310,
    Equip_Craft_Rare = 311,
    Equip_Craft_Unique = 312,
    Equip_Craft_Set = 313,
    Equip_Craft_Weapon = 314,
    Equip_Craft_Defender = 315,
    Equip_Craft_Accessory = 316,
    Equip_Decomposition = 317,
    Equip_Rune_Sell = 318,
    Equip_Jewel_Sell = 319,
    Equip_Rune_Any = 320,
    Equip_Item_Any = 321,

    /// <summary>
    /// The social tasks at 401–403 are counted in uses or saves, as their Count suffixes show.
    /// </summary>
    GiveClover_Count = 401,
    Helper_UsingCount = 402,
    HeroTeamBuff_SaveCount = 403,
  
    LuckBox_UsingCount = 501,
    Gold_Get = 502,
    Gold_Own = 503,
    Gold_Spend = 504,
    SilverTreasureBox_Get = 505,
    GoldTreasureBox_Get = 506,
    Goods_Spend_Any = 507,
    KeyPoint_Spend = 508,

    Kill_GoblinThief = 601,

    /// <summary>
    /// RealTimeArena_Try is 711, which leaves 704–710 unused in the arena block.
    /// </summary>
    Entry_Arena = 701,
    Arena_Victory = 702,
    Arena_Win = 703,
    RealTimeArena_Try = 711,

    Entry_Tower = 801,
    TowerA_ClearFloor = 802,
    TowerB_ClearFloor = 803,
    TowerC_ClearFloor = 804,
    TowerD_ClearFloor = 805,
    Kill_TowerBossA = 806,
    Kill_TowerBossB = 807,
    Kill_TowerBossC = 808,
    Kill_TowerBossD = 809,
    Get_TowerBossA = 810,
    Get_TowerBossB = 811,
    Get_TowerBossC = 812,
    Get_TowerBossD = 813,
    Tower_AnyClear = 814,
    Kill_TowerBossAny = 815,

    /// <summary>
    /// Entry_Fortress is 816. This puts it in the tower range that ends at 815, not in a block of
    /// its own.
    /// </summary>
    Entry_Fortress = 816,
    
    UserLv_Up = 901,

    DefenseJoin = 1001,
    DefensePhase = 1002,
    GuildRaidJoin = 1101,

    Done_MissionAny = 1201,
    CreateGuild = 1301,
    SuperEnchant_Any = 1401,
    SuperEncahnt_G6 = 1402,
    SuperEncahnt_G7 = 1403,

    Rune_Get_Any = 1501,
    Rune_Get_G1 = 1502,
    Rune_Get_G2 = 1503,
    Rune_Get_G3 = 1504,
    Rune_Get_G4 = 1505,
    Rune_Get_G5 = 1506,
    Rune_Get_G6 = 1507,

    Rune_Composition = 1601,
    Rune_Trans_Any = 1701,
    Rune_Trans_G1 = 1702,
    Rune_Trans_G2 = 1703,
    Rune_Trans_G3 = 1704,
    Rune_Trans_G4 = 1705,
    Rune_Trans_G5 = 1706,
    Rune_Trans_G6 = 1707,

    TryAttendance = 1801,
    /// <summary>
    /// Hero_Awakening is 1806, which puts it in the 1801 block next to TryAttendance.
    /// </summary>
    Hero_Awakening = 1806,

    RubyEvolution_Any = 1901,
    RubyEvolution_G4 = 1902,
    RubyEvolution_G5 = 1903,
    /// <summary>
    /// Composition_G5 and G6 are 1906 and 1907, so 1904 and 1905 are unused.
    /// </summary>
    Composition_G5 = 1906,
    Composition_G6 = 1907,

    Sweep_Any = 2001,

    GuildWarMemberCombat_Try = 2101,

    HeroDungeon_Clr_Any = 2201,
    ExHeroDungeon_Clr_Any = 2202,

    AwkDungeon_Try_Any = 2251,
    AwkDungeon_Clr_Any = 2252,

    VortexDungeon_Clr_Any = 2301,
    VortexDungeon_Clr_T1 = 2302,
    VortexDungeon_Clr_T2 = 2303,
    VortexDungeon_Clr_T3 = 2304,
    VortexDungeon_Clr_T4 = 2305,
    VortexDungeon_Goblin_Kill = 2306,
    VortexDungeon_Goblin_Met = 2307,
    VortexDungeon_Try_Any = 2308,

    PersonalVendor_BuyAny = 2401,
    /// <summary>
    /// The hero grade 7 and grade 8 tasks use the 2501 block, far from the grade 1–6 values.
    /// Hero_Get_G8 is 2503, with the level-max task at 2502 in between.
    /// </summary>
    Hero_Get_G7 = 2501,
    Hero_LvMax_G7 = 2502,

    Hero_Get_G8 = 2503,
    Hero_LvMax_G8 = 2504,

    Exploration_Send_Any = 2601,
    Exploration_Send_Map1 = 2602,
    Exploration_Send_Map2 = 2603,
    Exploration_Send_Map3 = 2604,
    Exploration_Send_Map4 = 2605,

    HeroExpPotion_Use_Any = 2701,
    HeroExpPotion_Use_Small = 2702,
    HeroExpPotion_Use_Medium = 2703,
    HeroExpPotion_Use_Large = 2704,

    ScenarioMacroTicket_Use = 2801,

    /// <summary>
    /// Grade 1–3 hero acquisition takes 2901–2903. A numeric range check over Hero_Get values
    /// cannot assume the grades run in order.
    /// </summary>
    Hero_Get_G1 = 2901,
    Hero_Get_G2 = 2902,
    Hero_Get_G3 = 2903,

    Equip_Get_G1 = 3001,
    Equip_Get_G2 = 3002,
    Equip_Get_G3 = 3003,

    /// <summary>
    /// Equip_Get_G7 is 3004, right after the 3001–3003 low grades, not after Equip_Get_G6 at 304.
    /// </summary>
    Equip_Get_G7 = 3004,

    Hero_Enchant_AnyG = 3101,
    Hero_Enchant_G1 = 3102,
    Hero_Enchant_G2 = 3103,
    Hero_Enchant_G3 = 3104,
    Hero_Enchant_G4 = 3105,
    Hero_Enchant_G5 = 3106,
    Hero_Enchant_G6 = 3107,
    Hero_Enchant_G7 = 3108,

    /// <summary>
    /// The _Any enchant variants 3109–3115 repeat grades 1–7 after the plain grade members
    /// 3102–3108. The grade can be found as value minus 3101 for the plain members and value minus
    /// 3108 for the _Any members.
    /// </summary>
    Hero_Enchant_G1_Any = 3109,
    Hero_Enchant_G2_Any = 3110,
    Hero_Enchant_G3_Any = 3111,
    Hero_Enchant_G4_Any = 3112,
    Hero_Enchant_G5_Any = 3113,
    Hero_Enchant_G6_Any = 3114,
    Hero_Enchant_G7_Any = 3115,

    /// <summary>
    /// Hero picks take 3201–3205, and equipment picks continue in the same block at 3206–3208.
    /// </summary>
    Shop_PickHero_Any = 3201,
    Shop_PickHero_Gem = 3202,
    Shop_PickHero_Gem10 = 3203,
    Shop_PickHero_Middle = 3204,
    Shop_PickHero_Normal = 3205,

    Shop_PickEquip_Any = 3206,
    Shop_PickEquip_Gem = 3207,
    Shop_PickEquip_Normal = 3208,


    Friend_Invite = 3301,
    Guild_Join = 3302,
    Guild_Admiration = 3303,

    BossRaid_Try = 3401,
    BossRaid_Clear = 3402,

    HeroAscension_Get_Any = 3501,
    HeroAscension_Get_S = 3502,
    HeroAscension_Get_A = 3503,
    HeroAscension_Get_B = 3504,
    
    /// <summary>
    /// Pet_Get_Any is 3607, after the grade members 3601–3606, while most other blocks put their
    /// Any member first.
    /// </summary>
    Pet_Get_G1 = 3601,
    Pet_Get_G2 = 3602,
    Pet_Get_G3 = 3603,
    Pet_Get_G4 = 3604,
    Pet_Get_G5 = 3605,
    Pet_Get_G6 = 3606,
    Pet_Get_Any = 3607,
    Pet_Enchant_Any = 3608,
    Pet_Fusion_Any = 3609,
    Pet_LvMax_Any = 3610,
    Pet_LvMax_G1 = 3611,
    Pet_LvMax_G2 = 3612,
    Pet_LvMax_G3 = 3613,
    Pet_LvMax_G4 = 3614,
    Pet_LvMax_G5 = 3615,
    Pet_LvMax_G6 = 3616,
    Pet_Try_Adventure = 3617,
    Pet_Try_VD = 3618,
    Pet_Try_Arena = 3619,
    Pet_Try_TW = 3620,
    Pet_Try_BR = 3621,
    Pet_Try_GW = 3622,
    Pet_Try_DS = 3623,
    Pet_Try_TD = 3624,
    Pet_Try_HD = 3625,
    Pet_LimitBreak_Any = 3626,

    Rune_ChangeOption_Any = 3701,
    Rune_ChangeOption_G1 = 3702,
    Rune_ChangeOption_G2 = 3703,
    Rune_ChangeOption_G3 = 3704,
    Rune_ChangeOption_G4 = 3705,
    Rune_ChangeOption_G5 = 3706,
    Rune_ChangeOption_G6 = 3707,

    /// <summary>
    /// Star_Sum_Total is the only member in the 3801 block.
    /// </summary>
    Star_Sum_Total = 3801,
    
    LimiteBreakHero_Any = 3901,

    DailyConnect = 4001,

    MessageBox_TakeAny = 5001,

    GuildTreasureHunter_RegAny = 6001,
    GuildTreasureHunter_Reg_S = 6002,
    GuildTreasureHunter_Reg_A = 6003,
    GuildTreasureHunter_Reg_B = 6004,
    GuildTreasureHunter_HelpAny = 6005,
    GuildTreasureHunter_Help_S = 6006,
    GuildTreasureHunter_Help_A = 6007,
    GuildTreasureHunter_Help_B = 6008,
    /// <summary>
    /// AT_Cheer is 7001 and sits directly under the 6001 guild treasure hunter block, with no blank
    /// line between them.
    /// </summary>
    AT_Cheer = 7001,

    /// <summary>
    /// SpecialDungeon_Join at 8001 is the highest value. A trailing comma after the last member is
    /// allowed in C#.
    /// </summary>
    SpecialDungeon_Join = 8001,
}
}
