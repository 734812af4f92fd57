using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ServerCommon;
using ServerCommon.ArenaTournament;
using ServerCommon.CashProduct;
using ServerCommon.Costume;
using ServerCommon.DataTables.Pets;
using ServerCommon.DataTables;
using ServerCommon.DefenseWorld;
using ServerCommon.Exploration;
using ServerCommon.GuildConquest;
using ServerCommon.RealTimeArena;
using ServerCommon.RenewShop;
using ServerCommon.SpecialDungeon;
using ServerCommon.WorldArena;

/// <summary>
/// The program's global manager: state the screens and battles share, and the helpers they call.
/// Members A-G live here and in ManagerCS.StateLookups.cs/ManagerCS.TableLookups.cs; H-Z (and _) in
/// ManagerCS.State.cs, ManagerCS.BattleSetup.cs and ManagerCS.LobbyHelpers.cs.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    private static ManagerCS s_Instance = null;
    /// <summary>
    /// Lazy singleton, as TableManagerCS's: reuses a ManagerCS already in the scene, or creates a
    /// "ManagerCS" object that survives scene loads.
    /// </summary>
    public static ManagerCS instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ManagerCS)) as ManagerCS;
            }

            if (s_Instance == null)
            {
                GameObject obj = new GameObject("ManagerCS");

                s_Instance = obj.AddComponent(typeof(ManagerCS)) as ManagerCS;
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }

    /// <summary>Seconds a request may wait for its answer before it counts as timed out.</summary>
    public static float NetworkWaitTime = 30.0f;
    /// <summary>Seconds a reconnect may take before the request is given up.</summary>
    public static float NetworkConnectWaitTime = 10.0f;

    /// <summary>Local push notifications the options screen can switch on and off.</summary>
    public enum LocalPushKeyType
    {
        AdventureKey,
        TowerKey,
        ArenaKey,
        WarPointKey,
        BossRaidTime,
    }

    /// <summary>How the boss-raid room was entered: a fresh entry or a restart after a battle.</summary>
    public enum BossRaidEnterRoomResponseType
    {
        NORMAL,
        RESTART,
    }

    /// <summary>Asset bundle slots (Asset_Datas) the store reads icons from.</summary>
    public enum VEAT
    {
        Icon_Equip,
        Icon_Hero,
    }

    /// <summary>The special-dungeon entry state the result and reward screens read.</summary>
    public class EnterSpecialDungeonInfo
    {
        public bool bADEvent = false;
        public bool bSADEvent = false;
        public List<AwakeningDungeonNumberInfo> ADNumberInfos = new List<AwakeningDungeonNumberInfo>();

        /// <summary>Takes the entry info of the server's answer into this manager copy.</summary>
        public void CopyTo(EnterSpecialDungeonModeResultParameter _result)
        {
            if (_result == null)
                return;

            bADEvent = _result.bADEvent;
            bSADEvent = _result.bSADEvent;
            ADNumberInfos = new List<AwakeningDungeonNumberInfo>(_result.ADNumberInfos);
        }
    }

    /// <summary>The tower boss last picked in the boss detail popup, to reopen it on return.</summary>
    public class LastTowerBossDetailSelectState
    {
        public bool bOpenPopup = false;
        public int LastBossIdx = 0;
        public int CateIdx = 0;

        public void SetTowerState(bool _bOpenPopup, int _lastBossIdx, int _cateIdx)
        {
            bOpenPopup = _bOpenPopup;
            LastBossIdx = _lastBossIdx;
            CateIdx = _cateIdx;
        }
    }

    /// <summary>
    /// Discount festivals known to the client (kept in sync by IsDiscountEventSync) and the
    /// discount of the action now on screen (chosen by SetDiscountEventInfo, null when none).
    /// GetDiscountPrice, Getdfevtidx and GetbProgressDF read them.
    /// </summary>
    public List<DiscountFestival> DiscountFestivalList = new List<DiscountFestival>();
    public DiscountContent CurDiscountContent = null;

    /// <summary>The discount event of the action now on screen, sent with its request.</summary>
    public static int Getdfevtidx()
    {
        DiscountContent content = instance.CurDiscountContent;
        return content != null ? content.evtidx : 0;
    }

    /// <summary>Whether a discount event applies to the action now on screen.</summary>
    public static bool GetbProgressDF()
    {
        return instance.CurDiscountContent != null;
    }

    public static void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>A player's card in a guild-war or arena-tournament battle (name, leader hero, flag).</summary>
    public class InGameUserInfo
    {
        public long accidx = 0;
        public string nickName = string.Empty;
        public int level = 0;
        public int idx = 0;
        public int cosIdx = 0;
        public string country = string.Empty;
        public int ServerIdx = 0;
        public int guildIdx = 0;
        public int groupIdx = 0;
    }

    /// <summary>Loaded asset bundles by their AssetListTable slot (the title screen creates the array).</summary>
    public AssetBundle[] Asset_Datas = null;

    // --- game mode and stage flow ---
    public GAME_TYPE GameType;
    public int CurrentSceneNumber = 0;
    public DimensionState Dimension_State;
    /// <summary>The real area slot (1-based) of each Armes dimension area as the map shows it.</summary>
    public int[] DimensionRealArea = new int[] { 1, 2, 3, 4, 5, 6 };
    public bool DungeonFirstClear = false;
    public int EventDungeonDifficult = 0;
    public int EvtIdx = 0;
    public int currentclearlevel = 0;
    public string clrcode = string.Empty;
    public long dticket = 0;
    public float clrtimesecs = 0f;
    public int clrrewardindex = 0;
    public List<RewardDropNodeDesc> clrrewardrullets = new List<RewardDropNodeDesc>();
    public Login_State eLoginState = Login_State.None;
    public bool firstEnterLobby = false;
    public DateTime AttendanceSwitch = DateTime.MinValue;
    public DateTime GetEnterLobbyTime = DateTime.Now;
    /// <summary>The lobby context of the last lobby entry, which the next lobby scene's UIController goes on from.</summary>
    public EnterLobbyContext GetEnterLobby = null;

    // --- return flags: which screen the lobby opens after a battle ---
    public bool bAgain = false;
    public bool bWorldMap = false;
    public bool bDimensionReady = false;
    public bool bChangePvpUI = false;
    public bool bChangeGuildWarUI = false;
    public bool bChangeArenaTournamentUI = false;
    public bool bGuildTowerReady = false;
    public bool bGuildTowerReadyPause = false;
    public bool bAwakenSpecialDungeonReady = false;
    public bool bSuperAwakenSpecialDungeonReady = false;
    public bool bTwistDungeonReady = false;
    public bool bTower = false;
    public bool bTowerFortress = false;
    public bool bTeammanagement = false;
    public bool bEquip = false;
    public bool bDefenseMode = false;
    public bool bFriendLobby = false;
    public bool bShop = false;
    public bool bBossRaidReady = false;
    public bool bBossRaidParty = false;
    public bool bDirectNavi_RTA = false;
    public bool bDirectEnterGuildLobby = false;
    public bool bEventDungeonAgain = false;
    public bool bMissionDaily = false;
    public bool bMissionAchieve = false;
    public bool bNormalClear = false;
    public bool bHardClear = false;
    public bool bHellClear = false;
    public bool bWorldMapEnterHeroDungeon = false;
    public bool bOpenContentsPopup = false;
    public bool bStartPvp = false;
    public bool bRevenge = false;
    public bool bArenaChallengeBattle = false;
    public bool bArenaRevengeBattle = false;

    // --- player, lobby and shop state ---
    public PlayingPlayerLevelStatus curPlayerLevelStatus = new PlayingPlayerLevelStatus();
    public bool bPlayerLvUp = false;
    public bool bUsedExpPotion = false;
    public bool bUsedHeroExpPotion = false;
    public bool bUsedPlayerExpPotion = false;
    public bool bShowPlayerMaxKey = false;
    public bool bFacebookLogIn = false;
    public bool bDailyActiveLimit = false;
    public bool bInitHeroPopularityData = false;
    public bool bInitShopCashProductResult = false;
    public bool bPieceExchange = false;
    public bool bMarbleDiceNew = false;
    public bool bGoblinStoreNew = false;
    public bool bGoblinStoreTimer = false;
    /// <summary>Seconds until the goblin store may be refreshed again.</summary>
    public float GoblinStoreCoolTime = 0f;
    /// <summary>1 when the boss-raid push is registered, 0 when not.</summary>
    public int bRaidPushState = 0;
    public int ArenaTournamentPushTime = 0;
    public ArenaTournamentSeasonState ArenaTournamentSeasonLocalPushState;
    public List<RewardValueDesc> firstClearRewarad = new List<RewardValueDesc>();
    public List<Numeric64> firstFullLvHeroManidxList = new List<Numeric64>();
    public List<Numeric64> firstFullLvPetManidxList = new List<Numeric64>();
    public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();
    public bool bNewGuideQuest = false;
    public bool bGuideQuestClose = false;
    public bool bStartStoryBoard = false;
    public List<ExplorationProgress> ArmesExplorations = new List<ExplorationProgress>();
    public GetPlayerLobbyInfoResultParameter GetPlayerLobbyInfo = null;
    public GetShopCashProudctResult GetShopCashProduct = null;
    public DateTime GetShopCashProductTime = DateTime.Now;
    public DateTime GetShopCashProductUTC = DateTime.UtcNow;
    public GetEventCashProductListResultParameter EventCashProductList = null;
    public DateTime EventCashTimer = DateTime.Now;
    public DateTime GuarrilaCashTimer = DateTime.Now;
    /// <summary>The shop's refresh countdown; null until the shop sets one.</summary>
    public CountRef GetStoreRefreshTimer = null;
    /// <summary>One countdown per growth room that has a hero in it.</summary>
    public List<CountRef> GetGrowthRoomTimerList { get { return new List<CountRef>(GrowthRoomTimerDic.Values); } }
    public HeroCompanion GrowthRoom_SelectedHeroData = null;
    public int GrowthRoom_SelectedRoomIdx = 0;
    public int costumeStoreIdx = 0;
    public int costumeStoreCosIdx = 0;

    // --- adventure and special dungeons ---
    public EnterSpecialDungeonInfo EnterSpecialDungeonsInfo = new EnterSpecialDungeonInfo();
    public int AwakenSpecialDungeonChooseCardIdx = 0;
    public List<RewardValueDesc> AwakenSpecialDungeonClrReward = new List<RewardValueDesc>();
    public List<AwakeningDungeonClrReward> awakenSpecialDungeonClrrewardList = new List<AwakeningDungeonClrReward>();
    /// <summary>The adventure screen to open straight away (a guide or mission's shortcut), None when none.</summary>
    public NewBattleUI.AdventureState eDirectAdventureBattleState = NewBattleUI.AdventureState.None;
    public int FriendHelperidx = 0;
    public int FriendHelperCosidx = 0;
    public string FriendHelperUrl = string.Empty;
    public float FriendPlayTime = 0f;
    public float FriendStartTime = 0f;

    // --- battle ---
    public List<GameObject> EnemyList = new List<GameObject>();
    public List<DieMonsterInfo> DieMonster_List = new List<DieMonsterInfo>();
    /// <summary>The boxes opened in this battle (stage and position), reported with its end.</summary>
    public List<GainBoxInfo> GainBox_List = new List<GainBoxInfo>();
    public GoblinEngagementInfo DieGoblin = new GoblinEngagementInfo();
    public GoblinInfo GoblinInfoData = null;
    public Soccer.Inzaghi GainGold = 0;
    public float fReservation_Hp = 0f;
    public bool bSwapAwakenSkill = false;
    public Shader BasicState = null;
    public Shader EnemyShadowState = null;
    public Texture GoldenState = null;
    public Font ChinaFont = null;
    public Font GlobalFont = null;
    public string[] BGM_Names = new string[0];

    // --- defense mode ---
    public StartDefenseCombatResultParameter DefenseCombatData = null;
    public CombatUnitAbilities_InGame CrystalData = new CombatUnitAbilities_InGame();
    public Soccer.Inzaghi CurDefensePhaseScore = 0;
    public Soccer.Inzaghi CurDefenseRoundScore = 0;
    public Soccer.Inzaghi CurDefenseComboScore = 0;
    public bool bDefenseAuto = false;
    /// <summary>The defense battle's phase, round, combo and score as it is played (DefenseUI starts it from the server's record).</summary>
    public DefenseRecord_InGame DefenseRecord = new DefenseRecord_InGame();

    // --- arena, arena tournament, guild war ---
    public WorldArena_StartResultInfo ArenaData = null;
    public WorldArenaWinComboBuff ArenaBuff = null;
    /// <summary>The two sides of the arena battle being fought, as the arena's ready screen had them.</summary>
    public WorldArenaReadyData ArenaMyData = new WorldArenaReadyData();
    public WorldArenaReadyData ArenaEnemyData = new WorldArenaReadyData();
    public bool bPvpCustomSkillOrder = false;
    public bool bPvpEnemyCustomSkillOrder = false;
    /// <summary>-1 while no tournament round is being fought.</summary>
    public int ArenaTournamentRound = -1;
    public int ArenaTournamentSeasonNum = -1;
    public ArenaTournamentStartCombatResultParameter ArenaTournamentStartInfo = null;
    public InGameUserInfo ArenaTournamentInGameMyInfo = new InGameUserInfo();
    public InGameUserInfo ArenaTournamentInGameEnemyInfo = new InGameUserInfo();
    public InGameUserInfo GuildWarInGameMyInfo = new InGameUserInfo();
    public InGameUserInfo GuildWarInGameEnemyInfo = new InGameUserInfo();
    public int GetGuildWarStarPoint = 0;

    // --- guild raid and guild tower ---
    public int GuildIdx = 0;
    public int GuildRaidBuffAtk = 0;
    public int GuildRaidBuffDef = 0;
    public int GuildRaidBuffHp = 0;
    public StartGuildRaidCombatResultParameter GuildTowerRushStartData = null;
    public EndGuildRaidCombatRequestParameter GuildTowerRushEndData = new EndGuildRaidCombatRequestParameter();

    // --- boss raid and real-time arena ---
    public NextDirectBuyBossRaidTicketInfo BossRaidNextBuyTicketInfo = null;
    public List<BossRaidBaseTable.ConsumeItemInfo> BossRaidPlayerConsumeItemList = new List<BossRaidBaseTable.ConsumeItemInfo>();
    public bool bBossRaidDisconnectToNetwork = false;
    public bool bRTADisconnectToNetwork = false;
    /// <summary>The player's raid party whose abilities the boss-raid battle reckons.</summary>
    public BossRaidHeroAbility BossRaidHeroAbility = new BossRaidHeroAbility();

    // --- helpers ---
    /// <summary>The boss-raid room the player is in.</summary>
    public BossRaidRoom CurBossRaidRoom = new BossRaidRoom();

    /// <summary>The player's camp settings sent when logging into the boss-raid room server.</summary>
    public object PlayerRaidCampSettingData = null;

    /// <summary>The real-time-arena room the player was matched into.</summary>
    public RealTimeArenaRoomDesc CurRealTimeArenaRoomDesc = new RealTimeArenaRoomDesc();

    /// <summary>Today's use counts of the protocols with a daily limit.</summary>
    public List<ProtocolDailyActiveLimitContext> ActiveLimitList = new List<ProtocolDailyActiveLimitContext>();

    /// <summary>Growth-room countdowns by room (slot) number.</summary>
    public Dictionary<int, CountRef> GrowthRoomTimerDic = new Dictionary<int, CountRef>();

    /// <summary>Game modes in which auto combat / auto skill is switched on.</summary>
    public List<GAME_TYPE> AutoCombatList = new List<GAME_TYPE>();

    public List<GAME_TYPE> AutoSkillList = new List<GAME_TYPE>();

    /// <summary>Damage dealt in the current battle, shown by the frame counter.</summary>
    public long DPSTotalDamage = 0;

    /// <summary>The environment cubemap put on character materials.</summary>
    public Texture CubemapTexture = null;

    /// <summary>Heroes and pets whose model has its own scale, by index (no entry: the prefab's scale).</summary>
    public Dictionary<int, Vector3> HeroLocalScaleDic = new Dictionary<int, Vector3>();

    public Dictionary<int, Vector3> PetLocalScaleDic = new Dictionary<int, Vector3>();

    /// <summary>The maps a PvP battle (arena, guild war) is fought on, one picked per battle.</summary>
    public List<string> PVPMapNames = new List<string>();

    public List<string> GuildPVPMapNames = new List<string>();

    /// <summary>Growth packages whose next reward can be taken, by category.</summary>
    public Dictionary<CashProductCategory, bool> GrowthPackageRewardState = new Dictionary<CashProductCategory, bool>();

    /// <summary>Loads a battle or lobby scene after waiting _ReadyTime seconds (the fade).</summary>
    public IEnumerator CorutineLoadLevel(string _SceneName, float _ReadyTime = 0f)
    {
        if (_ReadyTime > 0f)
            yield return new WaitForSeconds(_ReadyTime);

        yield return Application.LoadLevelAsync(_SceneName);
    }

    /// <summary>The folder downloaded asset files are saved in.</summary>
    public string GetPath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>The saved file of a downloaded bundle (saved under its key).</summary>
    public string GetAssetDataPathLocation(string _assetname, string _keystring)
    {
        return GetPath() + "/" + (string.IsNullOrEmpty(_keystring) ? Path.GetFileName(_assetname) : _keystring);
    }

    /// <summary>The address a bundle is downloaded from with WWW: its asset-list name (the CDN address).</summary>
    public string GetFileAssetDataPathLocation(string _assetname)
    {
        return _assetname.Trim();
    }

    /// <summary>Keeps a button (or trigger) from being pressed again until the next second.</summary>
    public IEnumerator DoesNotSupportMultiTouch(UIButton _button = null, UIEventTrigger _trigger = null)
    {
        if (_button != null) _button.isEnabled = false;
        if (_trigger != null) _trigger.enabled = false;

        yield return new WaitForSeconds(1.0f);

        if (_button != null) _button.isEnabled = true;
        if (_trigger != null) _trigger.enabled = true;
    }

    // --- transforms, layers, materials ---

    /// <summary>Depth-first search of the hierarchy under _root for a transform named _name.</summary>
    public Transform FindTransform(Transform _root, string _name)
    {
        if (_root == null)
            return null;
        if (_root.name == _name)
            return _root;
        for (int i = 0; i < _root.childCount; i++)
        {
            Transform found = FindTransform(_root.GetChild(i), _name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void ChangeLayersRecursively(Transform _trans, string _layerName)
    {
        if (_trans == null)
            return;
        _trans.gameObject.layer = LayerMask.NameToLayer(_layerName);
        for (int i = 0; i < _trans.childCount; i++)
        {
            ChangeLayersRecursively(_trans.GetChild(i), _layerName);
        }
    }

    /// <summary>Puts the environment cubemap on every material of the object's renderer.</summary>
    public void ChangeCubemap(GameObject _obj)
    {
        if (_obj == null || CubemapTexture == null)
            return;
        Renderer renderer = _obj.GetComponent<Renderer>();
        if (renderer == null)
            return;
        Material[] mats = renderer.materials;
        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i] != null)
                mats[i].SetTexture("_Cube", CubemapTexture);
        }
    }

    /// <summary>Moves from _start to _end by the fraction _t along the given ease.</summary>
    public Vector3 GetEaseCurve(Vector3 _start, Vector3 _end, float _t, EaseType _type)
    {
        float t = Mathf.Clamp01(_t);
        float e;
        switch (_type)
        {
            case EaseType.easeInOutQuad:
                e = t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                break;
            case EaseType.easeOutQuad:
                e = 1f - (1f - t) * (1f - t);
                break;
            case EaseType.easeOutSine:
                e = Mathf.Sin(t * Mathf.PI / 2f);
                break;
            default:
                e = t;
                break;
        }
        return _start + (_end - _start) * e;
    }

    /// <summary>The kind of creature an object's tag names.</summary>
    public CREATURE_TYPE getObjectType(string _tag)
    {
        switch (_tag)
        {
            case "LEADER": return CREATURE_TYPE.LEADER_TYPE;
            case "HERO": return CREATURE_TYPE.HERO_TYPE;
            case "SUPPORTER": return CREATURE_TYPE.SUPPORTER_TYPE;
            case "PET": return CREATURE_TYPE.PET_TYPE;
            case "MONSTER": return CREATURE_TYPE.MONSTER_TYPE;
        }
        return CREATURE_TYPE.NONE;
    }

    GameObject LoadCharacter(string _folder, string _name)
    {
        return Resources.Load(_folder + "/" + _name) as GameObject;
    }

    public GameObject GetMonsterPrefab(string _name) { return LoadCharacter("Monster/Prefab", _name); }

    public GameObject GetMonsterResource(string _name) { return LoadCharacter("Monster/Resource", _name); }

    public GameObject GetMonsterSkin(string _name) { return LoadCharacter("Monster/Skin", _name); }

    public GameObject GetMonsterTrasformationSkin(string _name, string _g_index) { return LoadCharacter("Monster/Skin", _name + "_" + _g_index); }

    public GameObject GetGoblinResource(string _name) { return LoadCharacter("Monster/Resource", _name); }

    public GameObject GetGoblinSkin(string _name) { return LoadCharacter("Monster/Skin", _name); }
    /// <summary>The hero's own model scale; Vector3.zero when it has none (callers then keep the prefab's).</summary>
    public Vector3 FindHeroLocalScale(int _heroidx)
    {
        Vector3 scale;
        return HeroLocalScaleDic.TryGetValue(_heroidx, out scale) ? scale : Vector3.zero;
    }

    public Vector3 FindPetLocalScale(int _petidx)
    {
        Vector3 scale;
        return PetLocalScaleDic.TryGetValue(_petidx, out scale) ? scale : Vector3.zero;
    }

    /// <summary>The battle copy of a unit's abilities: every field of the same name.</summary>
    public CombatUnitAbilities_InGame GetTransferCombatUnitAbilities(CombatUnitAbilities _src)
    {
        CombatUnitAbilities_InGame result = new CombatUnitAbilities_InGame();
        if (_src == null)
            return result;

        System.Reflection.FieldInfo[] targets = typeof(CombatUnitAbilities_InGame).GetFields();
        for (int i = 0; i < targets.Length; i++)
        {
            System.Reflection.FieldInfo source = typeof(CombatUnitAbilities).GetField(targets[i].Name);
            if (source == null)
                continue;
            object value = source.GetValue(_src);
            if (targets[i].FieldType == source.FieldType)
                targets[i].SetValue(result, value);
            else if (targets[i].FieldType == typeof(Soccer.Inzaghi) && value is int)
                targets[i].SetValue(result, (Soccer.Inzaghi)(int)value);
        }
        return result;
    }

    public CombatUnitAbilities_InGame GetTransferCombatPetAbilities(CombatUnitAbilities _src)
    {
        return GetTransferCombatUnitAbilities(_src);
    }

    // --- costs, discounts, limits ---

    /// <summary>The price after the discount event of the action on screen (SetDiscountEventInfo).</summary>
    public int GetDiscountPrice(int _price)
    {
        if (CurDiscountContent == null || CurDiscountContent.discountrate <= 0)
            return _price;
        return _price - (int)((long)_price * CurDiscountContent.discountrate / 100);
    }
    /// <summary>Today's use count of a protocol with a daily limit; null when it has none.</summary>
    public ProtocolDailyActiveLimitContext GetActiveLimitInfo(PacketType _type)
    {
        return ActiveLimitList.Find(row => row.packettype == (int)_type);
    }

    /// <summary>The shop's price text of a store product.</summary>
    public string GetCashPrice(string _productid)
    {
        if (GetShopCashProduct == null)
            return string.Empty;
        BasicCashProductDesc desc = GetShopCashProduct.productlist.Find(row => row.productid == _productid);
        if (desc == null)
            return string.Empty;
        return desc.cashChar + desc.price.ToString();
    }

    // --- rewards ---

    /// <summary>The amount a reward gives: the amount itself for currencies, v2 for items given by index.</summary>
    public int GetRewardCount(RewardType _type, int _v1, int _v2, int _v3)
    {
        switch (_type)
        {
            case RewardType.Hero:
            case RewardType.Equip:
            case RewardType.Pet:
            case RewardType.MasterHero:
            case RewardType.Costume:
            case RewardType.Rune:
            case RewardType.Jewel:
            case RewardType.CraftMaterial:
            case RewardType.RuneMaterial:
            case RewardType.ConsumableItem:
            case RewardType.HeroMaterial:
            case RewardType.PieceItem:
            case RewardType.RandomCoupon:
            case RewardType.OptionalCoupon:
            case RewardType.OptionalCouponGroup:
            case RewardType.PlayerBuffProducts:
                return Math.Max(_v2, 1);
        }
        return _v1;
    }

    // --- guild tower, guild war, arena ---

    /// <summary>Tower types above 5 are the extra modes of towers 1-5.</summary>
    public int Correct_GuildTowerType(int _towerType)
    {
        if (_towerType <= 0)
            return _towerType;
        return (_towerType - 1) % 5 + 1;
    }

    public string GetPVPMapName()
    {
        return GetRandomMapName(PVPMapNames);
    }

    public string GetGuildPVPMapName()
    {
        return GetRandomMapName(GuildPVPMapNames);
    }

    string GetRandomMapName(List<string> _names)
    {
        if (_names == null || _names.Count == 0)
            return string.Empty;
        return _names[UnityEngine.Random.Range(0, _names.Count)];
    }

    /// <summary>The letter shown for a server number: 1 is A, 2 is B ...</summary>
    public string FindServerType_Alphabet(int _serverid)
    {
        if (_serverid <= 0)
            return string.Empty;
        return ((char)('A' + (_serverid - 1) % 26)).ToString();
    }

    /// <summary>Loads the flag of a country code into the texture.</summary>
    public IEnumerator GetCountryFlag(string _countryCode, UITexture _texture)
    {
        if (_texture == null || string.IsNullOrEmpty(_countryCode))
            yield break;
        Texture flag = Resources.Load("Flag/" + _countryCode.ToLower()) as Texture;
        yield return null;
        if (_texture != null && flag != null)
            _texture.mainTexture = flag;
    }

    // --- boss raid and real-time arena rooms ---

    public BossRaidRoom GetBossRaidRoom()
    {
        return CurBossRaidRoom;
    }

    public int GetBossRaidBossType()
    {
        return CurBossRaidRoom.nBossType;
    }

    public BossRaidUser GetBossRaidUserData(long _accidx)
    {
        return CurBossRaidRoom.UserDataList.Find(row => row.accidx == _accidx);
    }

    /// <summary>Adds a member to the room, or replaces the entry of the same account.</summary>
    public void AddBossRaidUserData(BossRaidUser _user)
    {
        if (_user == null)
            return;
        int i = CurBossRaidRoom.UserDataList.FindIndex(row => row.accidx == _user.accidx);
        if (i >= 0)
            CurBossRaidRoom.UserDataList[i] = _user;
        else
            CurBossRaidRoom.UserDataList.Add(_user);
    }

    /// <summary>True when every member other than the room master is ready.</summary>
    public bool CheckBossRaidUserAllReady()
    {
        for (int i = 0; i < CurBossRaidRoom.UserDataList.Count; i++)
        {
            BossRaidUser user = CurBossRaidRoom.UserDataList[i];
            if (!user.bMaster && !user.bReady)
                return false;
        }
        return true;
    }

    public bool CheckBossRaidRoomCinema()
    {
        return CurBossRaidRoom.bCinema;
    }

    public object GetPlayerRaidCampSettingData()
    {
        return PlayerRaidCampSettingData;
    }

    public RealTimeArenaRoomDesc GetRealTimeArenaRoomDesc()
    {
        return CurRealTimeArenaRoomDesc;
    }

    // --- growth room, guide quests, packages, inventory ---

    public CountRef GetGrowthRoomTimer(int _roomIdx)
    {
        CountRef timer;
        return GrowthRoomTimerDic.TryGetValue(_roomIdx, out timer) ? timer : null;
    }

    /// <summary>A growth room has finished (its countdown is over): the contents button shows "new".</summary>
    public bool CheckGrowthRoomNewMark()
    {
        foreach (CountRef timer in GrowthRoomTimerDic.Values)
        {
            if (timer != null && timer.TotalSeconds <= 0)
                return true;
        }
        return false;
    }

    /// <summary>Whether a growth package of the category has a reward waiting.</summary>
    public bool CheckGrowthPackageTakeReward(CashProductCategory _category)
    {
        bool ready;
        return GrowthPackageRewardState.TryGetValue(_category, out ready) && ready;
    }

    /// <summary>
    /// Whether this player level is in the window of a guide-line tutorial: from a content's
    /// unlock level up to GuideLineTutorial_CancelLevelGap levels later (as the lobby starts them).
    /// </summary>
    public bool CheckGuideLineTutorial(int _playerLevel)
    {
        int[] unlockLevels = new int[] {
            GameConstraints.TowerBlock,
            GameConstraints.FortressOfDevilsLimit,
            GameConstraints.Exploration_MinULv,
            GameConstraints.VortexDungeon_MinULv,
            GameConstraints.PersonalVendor_MinULv };
        for (int i = 0; i < unlockLevels.Length; i++)
        {
            if (_playerLevel >= unlockLevels[i] && _playerLevel < unlockLevels[i] + GameConstraints.GuideLineTutorial_CancelLevelGap)
                return true;
        }
        return false;
    }

    /// <summary>False while an unfinished guide quest keeps the player on its screen.</summary>
    public bool bGuideQuestEscapePossible()
    {
        if (guideQuestList == null)
            return true;
        PerformGuideQuestTask task = guideQuestList.Find(row => row != null && row.bDone == 0);
        if (task == null)
            return true;
        return !bStartStoryBoard;
    }

    // --- auto modes ---

    public void AddAutoCombatList(GAME_TYPE _type)
    {
        if (!AutoCombatList.Contains(_type)) AutoCombatList.Add(_type);
    }

    public bool ContainAutoCombatList(GAME_TYPE _type)
    {
        return AutoCombatList.Contains(_type);
    }

    public void AddAutoSkillList(GAME_TYPE _type)
    {
        if (!AutoSkillList.Contains(_type)) AutoSkillList.Add(_type);
    }

    public bool ContainAutoSkillList(GAME_TYPE _type)
    {
        return AutoSkillList.Contains(_type);
    }

    /// <summary>The battle's damage so far, for the frame counter.</summary>
    public string GetDPSRank()
    {
        return DPSTotalDamage.ToString();
    }
}
