/*
 * Keeps the state that scenes share as public fields with defaults: account data, lobby and shop
 * values, the stage and dungeon choices screens make before a battle, tower and battle-scene data,
 * battle switches and shared assets. Every list and array field starts allocated rather than null.
 * The ten battle slots are filled with fresh objects by a static helper during field
 * initialization, so callers can index them without null checks. The document's lookup methods
 * read these fields, for example Scenario_State with SelectStageIdx for scenario areas and
 * SelectDimensionStageIdx for dimension areas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.Costume;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.RenewShop;
using ServerCommon.SpecialDungeon;

/// <summary>
/// ManagerCS state (members H-Z and _): the player, the battle being fought and the screens'
/// choices that the lobby and the battle scenes hand to each other.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    // --- player and account ---
    public PlayerPrimeDesc UserData = null;
    /// <summary>The player's level, as the replay recorder reports it.</summary>
    public int UserDataLv { get { return curPlayerLevelStatus != null ? curPlayerLevelStatus.curLv : 0; } }
    public PlayingPlayerLevelStatus prePlayerLevelStatus = new PlayingPlayerLevelStatus();
    public int playerLvUpReward_Dia = 0;
    public int playerLvUpReward_Key = 0;
    public FinanceParameter MoFinance = new FinanceParameter();
    public long NowCash = 0;
    public byte UserArena = 0;
    public byte UserArena_ex = 0;
    public string receiveEnterLobby = string.Empty;
    public string MyAppScopeID = string.Empty;
    public string InviteAppScopeID = string.Empty;
    public string InappRestoreText = string.Empty;
    public string TokenID = string.Empty;
    public LimitGuestUser_GetResultParameter LimitGuestUser_ResultData = null;
    public List<CommonEvaluation> HeroPopularityData = new List<CommonEvaluation>();
    public List<CostumeArticle> MyCostumeArticleList = new List<CostumeArticle>();
    /// <summary>
    /// CheckCoustumeVisible searches this list by costume index, and also by costume serial when
    /// one is passed (a serial of 0 matches any row). A matching row with bvisible 0 makes it
    /// return 0, and a costume with no row stays shown.
    /// </summary>
    public List<CostumeVisibleDesc> MyCostumeUnvisiblelist = new List<CostumeVisibleDesc>();
    /// <summary>Costumes of the other player in the battle (friend, arena or guild-war enemy).</summary>
    public List<CostumeArticle> FriendCostumeArticleList = new List<CostumeArticle>();
    public bool IsBasicTutorial = false;
    public bool IsLock = false;

    // --- lobby and shop ---
    public ReformCashShop_GetResultParameter PackageShopProduct = null;
    public int tmpcostumeStoreIdx = 0;
    public int tmpcostumeStoreCosIdx = 0;
    public float MarbleDiceCoolTime = 0f;
    public float StoreEventCashProductSecs = 0f;
    public long RaidPushTime = 0;
    public int VortexRemainEnterCount = 0;
    public eMissionDailyTab MissionDailyState = eMissionDailyTab.None;
    public eMissionAchieveTab MissionAchieveState = eMissionAchieveTab.None;
    public int RenewalGuideQuestMidx = -1;
    /// <summary>
    /// GetIntroName returns the last entry of this array or LobbyIntroNameArray, depending on the
    /// intro type, so the current movie must be placed last; an empty array yields an empty string.
    /// </summary>
    public string[] TitleIntroNameArray = new string[0];
    public string[] LobbyIntroNameArray = new string[0];

    // --- what the screens chose to play ---
    public WorldMapState WorldMap_State = WorldMapState.SCENARIO;
    /// <summary>
    /// GetScenarioRegion turns this into the region's first stage and its stages per area. ARMES
    /// and any value it does not list fall to the default of first stage 1 with 36 stages per area.
    /// </summary>
    public ScenarioState Scenario_State = ScenarioState.ARMES;
    /// <summary>
    /// This is the global scenario stage number; the area and the local stage are found by
    /// subtracting the region's first stage. For example, CONTINENT (first 217, 20 per area) with
    /// 240 gives area 23/20+1 = 2 and local stage 23%20+1 = 4.
    /// </summary>
    public int SelectStageIdx = 0;
    /// <summary>
    /// Dimension stage from 1 to 112. For example, 30 gives Armes area 29/12+1 = 3 and local stage
    /// 29%12+1 = 6, while 80 gives continent area (80-73)/10+1 = 1, overall area 7, and local stage
    /// 7%10+1 = 8. With _bLocal, an Armes area becomes its position in DimensionRealArea plus one,
    /// or stays unchanged when it is not there.
    /// </summary>
    public int SelectDimensionStageIdx = 0;
    public int SelectEventStageIdx = 0;
    public int SelectSpecialStageIdx = 0;
    public int SelectDungeonIdx = 0;
    public int SelectVortexgIdx = 0;
    public int SelectVortexlIdx = 0;
    /// <summary>The tower category last shown; -1 until the tower screen picks one.</summary>
    public int SelectedTower = -1;
    public HeroDungonRecord _HeroDungonRecord = null;
    public AwakeningDungeonTable.DungeonInfo SelectAwakenSpecialDungeonData = null;
    public SuperAwakeningDungeonTable.DungeonInfo SelectSuperAwakenSpecialDungeonData = null;
    public HeroSynastryTable.HeroSynastryData SelectSuperAwakenSpecialDungeonSynastryData = new HeroSynastryTable.HeroSynastryData();
    /// <summary>
    /// The length is fixed at three entries, so any index above 2 throws.
    /// </summary>
    public bool[] SelectSuperAwakenSpecialDungeonSynastryMonsterTypes = new bool[3];
    public int SuperAwakenSpecialDungeonChooseCardIdx = 0;
    public List<RewardValueDesc> SuperAwakenSpecialDungeonClrReward = new List<RewardValueDesc>();
    public List<AwakeningDungeonClrReward> superAwakenSpecialDungeonClrrewardList = new List<AwakeningDungeonClrReward>();
    public List<HeroCompanion> SpecialDungeonHeroCompanionList = new List<HeroCompanion>();
    public int UsingTeamIdx = 0;
    public long RevengeUserAccidx = 0;
    public ServerCommon.WorldGuildWar.WGW_StartCombatInGuildWarResultParameter StartCombatInGuildWarResult = null;
    public List<int> PvpCustomSkillOrder = new List<int>();
    public List<int> PvpEnemyCustomSkillOrder = new List<int>();
    public BossRaidEnterRoomResponseType _BossRaidEnterRoomResponseType = BossRaidEnterRoomResponseType.NORMAL;
    public ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Response TryAgainPlay_Response = null;

    // --- towers ---
    public LastTowerBossDetailSelectState TowerBossDetail = new LastTowerBossDetailSelectState();
    public ServerCommon.TowerRush.EndTowerRushCombatV2RequestParameter TowerRushEndData = new ServerCommon.TowerRush.EndTowerRushCombatV2RequestParameter();
    public TowerRushTable.FloorInfo TowerNormalFloorInfo = null;
    public List<TowerRushTable.BuffInfo> TowerFortressBuffList = new List<TowerRushTable.BuffInfo>();
    /// <summary>
    /// It has no initializer, so it starts at the enum's zero value until something assigns it.
    /// </summary>
    public TowerCategory TowerFortressCategory;
    public int TowerFortressLevel = 0;

    // --- the battle's scenes and units ---
    public List<SceneInfo> SceneInfo_List = new List<SceneInfo>();
    public List<TwistStageParameter> TwistStageInfo_List = new List<TwistStageParameter>();
    public int MaxSceneNumber = 0;
    public string[] MapFolders = new string[0];
    public GameObject LeaderObject = null;
    public GameObject PhantomObject = null;
    /// <summary>Battle slots: 0 the leader, 1 the friend, up to 4 the player's team; 5-9 the enemy team (PvP).</summary>
    public PlayersData[] LFData = NewPlayersDataSlots(10);
    public List<PlayersData> PetData = new List<PlayersData>();
    /// <summary>
    /// These start as empty arrays rather than null, so reading Length works before a battle
    /// assigns them.
    /// </summary>
    public PlayersData[] SupporterData = new PlayersData[0];
    public bool[] IsPetStart = new bool[0];
    public List<BaseSkillThird> liSkillThird = new List<BaseSkillThird>();
    public HERO_RECALL_TYPE RecallType;
    public Soccer.Inzaghi LeaderAvaterIdx = 0;
    public int LeaderAvaterCosIdx = 0;
    public long LeaderAvaterCosmanidx = 0;
    public int StageMaxTime = 0;
    public long TotalDamage = 0;
    public int PlayBgmNumber = 0;
    public List<HeroCompanion> TwistPlayedHeroes = new List<HeroCompanion>();
    public List<RewardValueDesc> TwistRewards_List = new List<RewardValueDesc>();
    public List<TwistDungeonSlayMonsterInfo> TwistSlayMob_List = new List<TwistDungeonSlayMonsterInfo>();

    // --- battle switches ---
    public bool IsAutoMoveMode = false;
    public bool IsAutoSkillMode = false;
    public bool IsAutoGoblinMode = false;
    public bool IsMO_AutoMoveMode = false;
    public bool IsMO_AutoSkillMode = false;
    public bool IsJoypadMode = false;
    public bool IsMoLockCamera = false;
    public bool IsStageStart = false;
    public bool IsLeaderStart = false;
    /// <summary>
    /// Of the battle switches, only this one starts true.
    /// </summary>
    public bool IsLeaderMove = true;
    public bool IsGameContinue = false;
    public bool IsAppearGoblin = false;
    public bool IsCreateGoblin = false;

    // --- automated play ---
    // the stage screen starts a run's stage 3 s after it opens; the result's pick/confirm step, 5 s for a player, closes 2 s in
    public MacroSystem MacroSystem = new MacroSystem { ReadyCoolTime = 3f, CardDecisionCount = 3f };

    // --- shared resources ---
    public GameObject IconC = null;
    public GameObject IconHero = null;
    public GameObject IconItem = null;
    public GameObject PetAwakenHexChickenAnimationResource = null;
    public Shader ShadowState = null;
    public Texture StoneState = null;
    public Font JapanFont = null;

    /// <summary>
    /// Builds an array of _count separate PlayersData objects; it is static because field
    /// initializers cannot call instance methods. A count of 0 gives an empty array.
    /// </summary>
    static PlayersData[] NewPlayersDataSlots(int _count)
    {
        PlayersData[] slots = new PlayersData[_count];
        for (int i = 0; i < _count; i++)
            slots[i] = new PlayersData();
        return slots;
    }
}
