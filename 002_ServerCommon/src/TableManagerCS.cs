/*
 * Keeps the game's data tables for the client in a single Unity component and loads each table the
 * first time its property is read. Every table comes from the asset source
 * ManagerCS.instance.Asset_Datas[88]. A table is either parsed from a one-value-per-line text
 * asset by a private Load method or deserialized from JSON with Json.NET, and
 * ApplicationData.bBinaryTableLoad picks the route where both exist. Loaded tables stay in
 * protected fields until DestroyInstance nulls them, after which the next read loads them again.
 * The public helpers read several tables at once to build icon names, localized labels, mail
 * titles and error text.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using DefenseWorld = ServerCommon.DefenseWorld;

public partial class TableManagerCS : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference. It stays null until the instance getter first finds or creates a
    /// component, and that getter is the only place in this file that assigns it.
    /// </summary>
    private static TableManagerCS s_Instance = null;
    /// <summary>
    /// Resolves the singleton in a fixed order: the cached reference, then any TableManagerCS
    /// already in the loaded scenes, then a new GameObject made for it. Callers may use it at any
    /// time without setup, because the first access creates the component if none exists.
    /// </summary>
    public static TableManagerCS instance
    {
        get
        {
            // Looks in the scene only when nothing is cached yet. FindObjectOfType returns active
            // objects only, so a disabled TableManagerCS in the scene is not found, and a new one
            // is created instead.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(TableManagerCS)) as TableManagerCS;
            }

            // This runs only when the scene search also failed. The component is then created in
            // code rather than placed in a scene.
            if( s_Instance == null)
            {
                // The name only labels the object in the hierarchy. Lookups go through the type,
                // not through this name.
                GameObject obj = new GameObject("TableManager");

                // AddComponent with a Type returns Component, so the cast makes it a
                // TableManagerCS. The result is cached so later calls skip both searches.
                s_Instance = obj.AddComponent(typeof(TableManagerCS)) as TableManagerCS;
                // Only a manager created here is marked to survive scene loads. A manager found in
                // a scene is not marked by this getter, so its cached tables last only as long as
                // that scene object.
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }
    public AssetListTable		AssetListTable;

    //기본 유닛 테이블(기본+강화)
    protected HeroTable  _HeroTable;
    /// <summary>
    /// Cache for the hero fusion table. Its getter loads from JSON only and catches load errors,
    /// leaving this null so the next read tries again. DestroyInstance clears it.
    /// </summary>
    protected HeroFusionsTable  _HeroFusionTable;

    /// <summary>
    /// Cache for the hero synastry list. It loads from JSON with errors caught, and DestroyInstance
    /// does not reset it.
    /// </summary>
    protected HeroSynastryListTable _HeroSynastryListTable;
    /// <summary>
    /// Cache for the arena tournament table. The getter catches failures and returns null, and
    /// DestroyInstance does not clear this field.
    /// </summary>
    protected Arenatournament _ArenatournamentTable;
    protected EquipDecomposition _EquipDecompositionTable;
    /// <summary>
    /// Cache for the equipment table. It is read by IsEquipable, FindDropIconName,
    /// GetHeroRealAtkSPD, MakeMessageBoxTitle and GetTowerFloorFirstRewardValue, and it can be
    /// parsed from the line-based asset or from JSON.
    /// </summary>
    protected EquipItemTable _EquipItemTable;
    /// <summary>
    /// Cache for the item table. FindIconName, GetTowerFloorFirstRewardValue and
    /// MakeMessageBoxTitle look up consumables, materials and hero pieces in it by id.
    /// </summary>
    protected ItemTable _ItemTable;
    protected RandomCouponTable _RandomCouponTable;

    protected WorldMapTable _WorldMapTable;
    protected GeneralGameShopTable _GeneralGameShopTable;
        
    protected ClientMessageTable _ClientMessageTable;
    protected MissionTable _MissionTable;
    protected SkillPrimaryHeroTable _SkillPrimaryHeroTable;
    /// <summary>
    /// Cache for the second primary hero skill table. Unlike the first one, its rows carry BP
    /// values for normal, support and arena use.
    /// </summary>
    protected SkillPrimaryHeroTable2 _SkillPrimaryHeroTable2;
    protected SkillPrimaryMonsterTable _SkillPrimaryMonsterTable;
    protected SkillSecondaryHeroTable _SkillSecondaryHeroTable;
    protected SkillSecondaryMonsterTable _SkillSecondaryMonsterTable;
    protected TeamBuffTable _TeamBuffTable;
    protected PlayerBuffTable _PlayerBuffTable;
    protected CollectionTable _CollectionTable;
    protected SetItemTable _SetItemTable;

    protected AdventureLevelRewardTable _AdventureLevelRewardTable;
    protected EquipCraftingPlanTable _EquipCraftingPlanTable;
    protected ArenaTable _ArenaTable;
    protected ScenarioTable _ScenarioTable;
    protected MessageBoxStringFormatTable _MessageBoxStringFormatTable;
    /// <summary>
    /// Cache for player level data. GetMinLvOfSupport replaces its levellist with a copy sorted by
    /// level, so any later reader sees that order.
    /// </summary>
    protected PlayerStatusTable _PlayerStatusTable;
    protected AbuseTextFilterTable _AbuseTextFilterTable;
    protected RaiseFestivalTable _RaiseFestivalTable;
    protected ErrorMsgTable _ErrorMsgTable;
    protected PickHeroTable _PickHeroTable;
    protected PickEquipTable _PickEquipTable;

    protected EventDungeonTable _EventDungeonTable; 
    protected DefenseModeTable _DefenseModeTable;  
    protected GuildTable _GuildTable;
    protected ChatTable _ChatTable;
    protected HeroDivisionTable _HeroDivisionTable;
    protected GuildRaidTable _GuildRaidTable;
    protected RuneTable _RuneTable;
    protected DungeonSweepTable _DungeonSweepTable;
    protected GuildWarTable _GuildWarTable;
    protected DirectBuyTable _DirectBuyTable;
    protected RuneRareRulesTable _RuneRareRulesTable;
    protected HeroDungeonTable _HeroDungeonTable;
    protected ExHeroDungeonTable _ExHeroDungeonTable;
    /// <summary>
    /// Cache exposed through the HeroReFusionsTable property. The field name drops the word Table.
    /// </summary>
    protected HeroReFusionsTable _HeroReFusions;
    protected PieceItemTable _PieceItemTable;
    protected VortexDungeonTable _VortexDungeonTable;
    protected OptionalCouponTable _OptionalCouponTable;
    protected ExplorationTable _ExplorationTable;
    protected SkillThirdTable _SkillThirdTable;
    protected AwakeningTable _AwakeningTable;
    protected SuperAwakeningTable _SuperAwakeningTable;
    protected NewTutorial _NewTutorial;
    protected GuideQuestTable _GuideQuestTable;
    protected RenewalGuideQuestTable _RenewalGuideQuestTable;
    protected AwakeningEquipOptionTable _AwakeningEquipOptionTable;
    protected Shop_AwakeningEquip _Shop_AwakeningEquip;
    protected BossRaidBaseTable _BossRaidBaseTable;//보스레이드의 
    protected BossRaidSeasonTable _BossRaidSeasonTable;//보스레이드의
    protected BossRaidSkillTable _BossRaidSkillTable;//보스레이드의
    protected BossRaidTacticsTable _BossRaidTacticsTable;//보스레이드의
    protected SoulEffectTable _SoulEffectTable;//보스레이드의
    protected BossRaidSkillAnimationTable _BossRaidSkillAnimationTable;//보스레이드의
    protected BossRaidStatusTable _BossRaidStatusTable;//보스레이드의
    protected WorldArenaInfoTable _WorldArenaInfoTable;//세계관 아레나의
    protected WorldArenaRankTable _WorldArenaRankTable;//세계관 아레나의
    protected MasterHeroTable _MasterHeroTable;
    /// <summary>
    /// Cache exposed as HeroMix_Table. It is filled from the DataTable_HeroAscension asset, and
    /// DestroyInstance assigns null to it twice.
    /// </summary>
    protected HeroMixTable _HeroMixTable;
    protected HeroAscensionNavi _HeroAscensionNavi;
    /// <summary>
    /// Cache exposed as MultiPackDiscountTable. It is one of the few getters that catch load
    /// errors, and DestroyInstance does not clear it.
    /// </summary>
    protected MultiPackDiscountTable _MultiPackDiscounTable;

    protected PetTable _PetTable;
    protected PetEnchantTable _PetEnchantTable;
    protected PetStatTable _PetStatTable;
    protected PetAbilitiesTable _PetAbilitiesTable;
    protected PetFusionTable _PetFusionTable;
    protected PickPetTable _PickPetTable;


    protected HeroSynastryTable _HeroSynastryTable;
    protected LimiteBreakHeroTable _LimiteBreakHeroTable;

    protected ShopExTable _ShopExTable;
    protected ShopExGrowthPackageTable _ShopExGrowthPackageTable;
    protected ShopExNormalPackageTable _ShopExNormalPackageTable;
    protected ShopExPremiumPackageTable _ShopExPremiumPackageTable;
    protected ShopExRecommendPackageListTable _ShopExRecommendPackageListTable;
    protected ShopExMileageTable _ShopExMileageTable;
    protected ShopExSpecialProductTable _ShopExSpecialProductTable;

    protected RecommendRollingTable _RecommendRollingTable;

    protected RuneComposeInfoTable _RuneComposeInfoTable;
    /// <summary>
    /// Cache exposed as RuneChangeOptionCostTable. It holds a RuneChangeOptionTable loaded from the
    /// rune change option cost asset.
    /// </summary>
    protected RuneChangeOptionTable _RuneChangeOptionCostTable;

    protected GuildCoinShopTable _GuildCoinShopTable;

    protected GuildTreasureHunterTable _GuildTreasureHunterTable;

    protected FacebookInviteInfoTable _FacebookInviteInfoTable;

    protected CostumeList _CostumeListTable;

    protected ShopBuyPopupTable _ShopBuyPopupTable;

    protected TowerRushTable _TowerRushTable;

    protected PetLimitBreakTable _PetLimitBreakTable;
    protected PetSkillThirdTable _PetSkillThirdTable;
    protected PetAwakeningTable _PetAwakeningTable;

    protected JewelTable _JewelTable;

    protected AwakeningDungeonTable _AwakeningDungeonTable;

    protected SuperAwakeningDungeonTable _SuperAwakeningDungeonTable;

    protected GrowthRoomTable _GrowthRoomTable;

    /// <summary>
    /// Cache exposed as BossRaidAITable. DestroyInstance does not reset it, so the first loaded
    /// copy lasts for the component's life.
    /// </summary>
    protected BossRaidAIHero _BossRaidAITable;

    protected LoadingListTable _LoadingListTable;

    /// <summary>
    /// Cache exposed as AwakenEquipEffectTable. Like the other caches it is filled on first read
    /// and never reloaded while it is non-null.
    /// </summary>
    protected AwakeningEquipEffectTable _AwakenEquipEffectTable;

    protected HeroScaleTable _HeroScaleTable;

    protected RealTimeArenaTable _RealTimeArenaTable;
    protected RealTimeArenaSkillTable _RealTimeArenaSkillTable;

    protected SpecialEnchantingTable _SpecialEnchantingTable;

    /// <summary>
    /// Costume stat cache. It is loaded with its errors caught, and DestroyInstance leaves it in
    /// place.
    /// </summary>
    protected CostumeStat _CostumeStatTable;
    /// <summary>
    /// Guild admiration cache. It loads from JSON without a catch and is not cleared by
    /// DestroyInstance.
    /// </summary>
    protected GuildAdmirationTable _GuildAdmirationTable;


    /// <summary>
    /// Writes the UTF-16 little-endian bytes of str into a zero-filled buffer of fixed size. For
    /// example, "AB" gives 41 00 42 00 followed by 124 zero bytes with the default size of 128,
    /// which holds 64 UTF-16 code units. The encoded string must fit within size bytes, because the
    /// copy loop indexes the buffer directly.
    /// </summary>
    private byte[] ChangeToByte(string str, int size = 128)
    {
        // A new array starts all zero, so every byte after the copied text is zero padding.
        byte[] bufStr = new byte[size];
        // Encoding.Unicode is UTF-16 little-endian, so each BMP character takes two bytes and
        // surrogate pairs take four.
        byte[] bufTmpStr = System.Text.Encoding.Unicode.GetBytes(str);
        // Copies byte by byte and stops at the encoded length, not at the buffer length.
        for (int i = 0; i < bufTmpStr.Length; i++)
        {
            bufStr[i] = bufTmpStr[i];
        }
        return bufStr;
    }

    /// <summary>
    /// Parses an unsigned decimal line by hand, with no culture, trimming or sign handling, for the
    /// many counts and values in the line-based tables. It expects digits only. An empty string
    /// yields 0, and a null line, which StreamReader returns at end of stream, throws when Length
    /// is read.
    /// </summary>
    private int intParser(string s)
    {
        int ret = 0;
        for (int i = 0; i < s.Length; i++)
        {
            // Shifts the running value one decimal place and adds the next digit. For "1207" the
            // steps are 1, 12, 120 and 1207. The arithmetic is unchecked by default, so a value
            // past int.MaxValue wraps instead of throwing.
            ret = ret * 10 + (s[i] - '0');
        }
        return ret;
    }

    /// <summary>
    /// Parses a decimal line that may be negative. It is used for the defense mode camera offsets.
    /// A leading '-' goes to int.Parse, and anything else takes the same digit loop as intParser.
    /// </summary>
    private int signedintParser(string s)
    {
        int ret = 0;
        // Reading s[0] needs a non-empty line, so an empty string throws IndexOutOfRangeException
        // here before any parsing.
        if (s[0] == '-')
        {
            // int.Parse handles the sign and checks the rest, so "-35" gives -35, and text that is
            // not an integer throws FormatException.
            return int.Parse(s);
        }

        // Non-negative lines take the cheaper loop, so "35" gives 3 and then 35.
        for (int i = 0; i < s.Length; i++)
        {
            ret = ret * 10 + (s[i] - '0');
        }
        return ret;
    }

    #region 유닛 테이블
    //유닛 테이블
    private HeroTable LoadHeroTable()
    {
        // Loads the line-based hero asset, which is named without an extension. If the load
        // returns nothing or not a TextAsset, the as-cast gives null, the next line throws, and
        // the HeroTable getter logs it and returns null.
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Hero", typeof(TextAsset)) as TextAsset;

        // The raw bytes are read as text below. StreamReader detects a UTF-8 or UTF-16 byte order
        // mark and otherwise reads UTF-8.
        byte[] decodeDataBytes = asset.bytes;

        // Lists such as bases and stats are appended to directly, so HeroTable's constructor has
        // to create them.
        HeroTable pNodes = new HeroTable();
        // Both using blocks dispose the reader and stream even when a parse throws partway through
        // the file.
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                // This first instance is replaced before use. Each loop pass makes a fresh
                // HeroBases so that list entries never share an object.
                HeroBases pNode = new HeroBases();

                // The file is a series of sections in a fixed order: bases, stats, exp,
                // enchantstats, firstpicklist, enchantmul, skilluprate, sprtPassiveBuffRenew. Each
                // section is one count line followed by that many records of fixed length. A
                // record added, removed or reordered here must change in the file too, or every
                // later value is read into the wrong field.
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new HeroBases();

                    pNode.uidx = intParser(sr.ReadLine());
                    // Localized text comes in a fixed 14-language order: KR, US, JP, CN, TW, DE,
                    // FR, RU, ES, PT, ID, VN, IR, MY. The same order recurs in nearly every block
                    // in this file.
                    pNode.heronameKR = sr.ReadLine();
                    pNode.heronameUS = sr.ReadLine();
                    pNode.heronameJP = sr.ReadLine();
                    pNode.heronameCN = sr.ReadLine();
                    pNode.heronameTW = sr.ReadLine();
                    pNode.heronameDE = sr.ReadLine();
                    pNode.heronameFR = sr.ReadLine();
                    pNode.heronameRU = sr.ReadLine();
                    pNode.heronameES = sr.ReadLine();
                    pNode.heronamePT = sr.ReadLine();
                    pNode.heronameID = sr.ReadLine();
                    pNode.heronameVN = sr.ReadLine();
                    pNode.heronameIR = sr.ReadLine();
                    pNode.heronameMY = sr.ReadLine();
                    // Grade is the number later compared with equipment grade in IsEquipable and
                    // mapped to a draw effect in FindIconName.
                    pNode.grade = intParser(sr.ReadLine());
                    // Race is kept as text. FindIconMode and FindIconModeStr turn it into RaceType
                    // with Enum.Parse, and IsEquipable compares it with the equipment's race
                    // string.
                    pNode.race = sr.ReadLine();
                    pNode.g_index = sr.ReadLine();
                    pNode.maxlevel = intParser(sr.ReadLine());

                    pNode.atkspd = intParser(sr.ReadLine());
                    pNode.movspd = intParser(sr.ReadLine());
                    pNode.crichance = intParser(sr.ReadLine());

                    pNode.expindex = intParser(sr.ReadLine());
                    pNode.enchantindex = intParser(sr.ReadLine());
                    pNode.comsumeEnchantExp = intParser(sr.ReadLine());
                    pNode.sellprice = intParser(sr.ReadLine());
                    pNode.skillprimary = intParser(sr.ReadLine());
                    pNode.skillsecondary = intParser(sr.ReadLine());

                    // Unlike intParser, Byte.Parse checks its input. Non-numeric text throws
                    // FormatException, and a value outside 0 to 255 throws OverflowException.
                    pNode.usingSupports = System.Byte.Parse(sr.ReadLine());
                    pNode.skillcool = intParser(sr.ReadLine());

                    // The role appears twice in the record: this free-text line, then an integer
                    // line cast to the enum that FindIconType and FindIconTypeStr switch on.
                    pNode.herotype = sr.ReadLine();
                    // Casting an int to an enum has no range check, so a value outside the defined
                    // roles is stored as is and falls through every role switch to an empty
                    // string.
                    pNode.HEROTYPE = (HeroCombatRoleType)(intParser(sr.ReadLine()));

                    pNode.attackType = sr.ReadLine();
                    // Attack type follows the same text-then-integer pairing as the hero role
                    // above.
                    pNode.ATTACKTYPE = (HeroAttackType)(intParser(sr.ReadLine()));

                    pNode.voicesnd = sr.ReadLine();
                    pNode.sexual = sr.ReadLine();

                    pNode.modeltype = intParser(sr.ReadLine());
                    pNode.batkspd = intParser(sr.ReadLine());

                    pNode.hero_bone = sr.ReadLine();
                    pNode.hero_skin = intParser(sr.ReadLine());
                    pNode.bShow = intParser(sr.ReadLine());
                    pNode.howtoget = intParser(sr.ReadLine());
                    pNode.hero_synastry = intParser(sr.ReadLine());

                    pNode.limitGroup = intParser(sr.ReadLine());
                    pNode.skillprimary2 = intParser(sr.ReadLine());
                    pNode.RevisionAtk1 = intParser(sr.ReadLine());
                    pNode.RevisionAtk2 = intParser(sr.ReadLine());
                    pNode.RevisionAtk3 = intParser(sr.ReadLine());

                    pNodes.bases.Add(pNode);
                }

                // Stats section: 5 lines per row, keyed by hero uidx and level.
                HeroStats pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new HeroStats();

                    pNode2.uidx = intParser(sr.ReadLine());
                    pNode2.level = intParser(sr.ReadLine());
                    pNode2.hp = intParser(sr.ReadLine());
                    pNode2.attackpower = intParser(sr.ReadLine());
                    pNode2.defensepower = intParser(sr.ReadLine());

                    pNodes.stats.Add(pNode2);
                }
                // Experience section: 3 lines per row, giving the exp needed for each level under
                // an exp index.
                HeroExp pNode3 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode3 = null;
                    pNode3 = new HeroExp();

                    pNode3.uidx = intParser(sr.ReadLine());
                    pNode3.level = intParser(sr.ReadLine());
                    pNode3.needexp = intParser(sr.ReadLine());

                    pNodes.exp.Add(pNode3);
                }

                // Enchant stats section: 8 lines per row, grouped by enchant_index and rank.
                HeroEnchantStats pNode4 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode4 = null;
                    pNode4 = new HeroEnchantStats();

                    pNode4.enchant_index = intParser(sr.ReadLine());
                    pNode4.rank = intParser(sr.ReadLine());
                    pNode4.hp = intParser(sr.ReadLine());
                    pNode4.attackpower = intParser(sr.ReadLine());
                    pNode4.defensepower = intParser(sr.ReadLine());
                    pNode4.needexp = intParser(sr.ReadLine());
                    pNode4.goldperone = intParser(sr.ReadLine());
                    pNode4.type = intParser(sr.ReadLine());

                    pNodes.enchantstats.Add(pNode4);
                }

                // First-pick section: 32 lines per row, made of the index, 14 info lines, grade,
                // race, hero type and 14 story lines.
                FirstPickHeroInfo pNode5 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode5 = null;
                    pNode5 = new FirstPickHeroInfo();

                    pNode5.index = intParser(sr.ReadLine());
                    pNode5.infoKR = sr.ReadLine();
                    pNode5.infoUS = sr.ReadLine();
                    pNode5.infoJP = sr.ReadLine();
                    pNode5.infoCN = sr.ReadLine();
                    pNode5.infoTW = sr.ReadLine();
                    pNode5.infoDE = sr.ReadLine();
                    pNode5.infoFR = sr.ReadLine();
                    pNode5.infoRU = sr.ReadLine();
                    pNode5.infoES = sr.ReadLine();
                    pNode5.infoPT = sr.ReadLine();
                    pNode5.infoID = sr.ReadLine();
                    pNode5.infoVN = sr.ReadLine();
                    pNode5.infoIR = sr.ReadLine();
                    pNode5.infoMY = sr.ReadLine();

                    pNode5.grade = intParser(sr.ReadLine());
                    pNode5.race = sr.ReadLine();
                    pNode5.herotype = sr.ReadLine();

                    pNode5.storyKR = sr.ReadLine();
                    pNode5.storyUS = sr.ReadLine();
                    pNode5.storyJP = sr.ReadLine();
                    pNode5.storyCN = sr.ReadLine();
                    pNode5.storyTW = sr.ReadLine();
                    pNode5.storyDE = sr.ReadLine();
                    pNode5.storyFR = sr.ReadLine();
                    pNode5.storyRU = sr.ReadLine();
                    pNode5.storyES = sr.ReadLine();
                    pNode5.storyPT = sr.ReadLine();
                    pNode5.storyID = sr.ReadLine();
                    pNode5.storyVN = sr.ReadLine();
                    pNode5.storyIR = sr.ReadLine();
                    pNode5.storyMY = sr.ReadLine();

                    pNodes.firstpicklist.Add(pNode5);
                }

                // Enchant multiplier section: 3 lines per row.
                HeroEnchatMul pNode6 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode6 = null;
                    pNode6 = new HeroEnchatMul();

                    pNode6.selidx = intParser(sr.ReadLine());
                    pNode6.arate = intParser(sr.ReadLine());
                    pNode6.multiple = intParser(sr.ReadLine());

                    pNodes.enchantmul.Add(pNode6);
                }

                // Skill-up rate section: 3 lines per row, giving a rate by grade and hero count.
                HeroSkillUpRate pNode7 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode7 = null;
                    pNode7 = new HeroSkillUpRate();

                    pNode7.grade = intParser(sr.ReadLine());
                    pNode7.herocnt = intParser(sr.ReadLine());
                    pNode7.rate = intParser(sr.ReadLine());

                    pNodes.skilluprate.Add(pNode7);
                }

                // Support passive buff section: 20 lines per row, made of five numbers, 14
                // explanation lines and an icon name.
                SupportPassiveBuff pNode8 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode8 = null;
                    pNode8 = new SupportPassiveBuff();

                    pNode8.heroidx = intParser(sr.ReadLine());
                    pNode8.grade = intParser(sr.ReadLine());
                    pNode8.IncRateAtkPow = intParser(sr.ReadLine());
                    pNode8.IncRateDefPow = intParser(sr.ReadLine());
                    pNode8.IncRateMaxHP = intParser(sr.ReadLine());
                    pNode8.explainKR = sr.ReadLine();
                    pNode8.explainUS = sr.ReadLine();
                    pNode8.explainJP = sr.ReadLine();
                    pNode8.explainCN = sr.ReadLine();
                    pNode8.explainTW = sr.ReadLine();
                    pNode8.explainDE = sr.ReadLine();
                    pNode8.explainFR = sr.ReadLine();
                    pNode8.explainRU = sr.ReadLine();
                    pNode8.explainES = sr.ReadLine();
                    pNode8.explainPT = sr.ReadLine();
                    pNode8.explainID = sr.ReadLine();
                    pNode8.explainVN = sr.ReadLine();
                    pNode8.explainIR = sr.ReadLine();
                    pNode8.explainMY = sr.ReadLine();
                    pNode8.bufficon = sr.ReadLine();

                    pNodes.sprtPassiveBuffRenew.Add(pNode8);
                }
            }
        }
        // If the file ends early, ReadLine returns null and intParser throws, so a short file
        // never yields a partly filled table. The exception reaches the getter instead.
        return pNodes;
    }

    /// <summary>
    /// Lazily loads the hero table. It is the table most used here, by icon, race and role helpers,
    /// equipment checks, mail titles and attack speed. On a load error it logs and returns null,
    /// and since the field stays null the next read tries the load again.
    /// </summary>
    public HeroTable HeroTable
    {
        get
        {
            try
            {
                if (_HeroTable == null)
                {
                    // The flag picks the line-based parser or JSON. Both routes must give the same
                    // HeroTable shape, because callers do not know which one ran.
                    if (ApplicationData.bBinaryTableLoad)
                    {
                        _HeroTable = LoadHeroTable();
                    }
                    else
                    {
                        // The JSON route loads a differently named asset and takes its text from
                        // ToString on the loaded object.
                        _HeroTable = JsonConvert.DeserializeObject<HeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Hero.xlsx").ToString());
                    }
                }

                return _HeroTable;
            }
            catch (System.Exception e)
            {
                // Only the exception is logged. Callers get null and have to handle it, or their
                // own catch turns it into an empty result.
                Debug.Log(e);
                return null;
            }
        }
    }
    //유닛 테이블
    	public HeroFusionsTable HeroFusionTable
	{
		// JSON-only fusion table. Load errors are logged and produce null without caching, so a
		// failed read is retried on the next access.
		get
		{
			try
			{
				if( _HeroFusionTable == null )
				{
                    _HeroFusionTable = JsonConvert.DeserializeObject<HeroFusionsTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroFusions.xlsx").ToString());
				}

				return _HeroFusionTable;
			}
			catch( System.Exception e)
			{
				Debug.Log( e );
				return null;
			}
		}
	}

    /// <summary>
    /// JSON-only synastry list. Errors are caught and logged, and the cache is left empty so the
    /// next access reloads.
    /// </summary>
    public HeroSynastryListTable HeroSynastryListTable
    {
        get
        {
            try
            {
                if (_HeroSynastryListTable == null)
                {
                    _HeroSynastryListTable = JsonConvert.DeserializeObject<HeroSynastryListTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroSynastry_List.xlsx").ToString());
                }

                return _HeroSynastryListTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }
    /// <summary>
    /// Tournament table, loaded from the DataTable_ArenaTournament asset with errors caught. A
    /// failure returns null and is retried on the next read.
    /// </summary>
    public Arenatournament ArenatournamentTable
    {
        get
        {
            try
            {
                if (_ArenatournamentTable == null)
                {
                    _ArenatournamentTable = JsonConvert.DeserializeObject<Arenatournament>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ArenaTournament.xlsx").ToString());
                }

                return _ArenatournamentTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }
    /// <summary>
    /// Equipment decomposition table from JSON. It catches load errors and returns null in that
    /// case.
    /// </summary>
    public EquipDecomposition EquipDecompositionTable
    {
        get
        {
            try
            {
                if (_EquipDecompositionTable == null)
                {
                    _EquipDecompositionTable = JsonConvert.DeserializeObject<EquipDecomposition>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_EquipDecomposition.xlsx").ToString());
                }

                return _EquipDecompositionTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// Parses the line-based equipment asset into five sections in order: ItemAbilities,
    /// optiontooltip, optionnamelist, grouplist, equipnavigrade. Like every loader here it reads
    /// strictly in sequence, so the field order below has to match the file line for line.
    /// </summary>
    private EquipItemTable LoadEquipItemTable()
    {
        // A missing or non-text asset makes the as-cast null, and reading bytes then throws. This
        // getter has no catch, so the exception reaches its caller.
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_EquipItems", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        EquipItemTable pNodes = new EquipItemTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                EquipItemAbility pNode = null;
                // Ability records are 65 lines each: identity and grade, 14 names, combat stats,
                // eight resistances, sale and race data, 14 acquisition texts, and the awakening
                // and rate fields.
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new EquipItemAbility();

                    pNode.uidx = intParser(sr.ReadLine());
                    // The category number is stored as an enum. IsEquipable tests (int)equiptype
                    // >= 4 to choose the race rule over the grade rule.
                    pNode.equiptype = (ServerCommon.EquipCategory)intParser(sr.ReadLine());
                    pNode.grade = intParser(sr.ReadLine());
                    pNode.groupno = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.namesKR = sr.ReadLine();
                    pNode.namesUS = sr.ReadLine();
                    pNode.namesJP = sr.ReadLine();
                    pNode.namesCN = sr.ReadLine();
                    pNode.namesTW = sr.ReadLine();
                    pNode.namesDE = sr.ReadLine();
                    pNode.namesFR = sr.ReadLine();
                    pNode.namesRU = sr.ReadLine();
                    pNode.namesES = sr.ReadLine();
                    pNode.namesPT = sr.ReadLine();
                    pNode.namesID = sr.ReadLine();
                    pNode.namesVN = sr.ReadLine();
                    pNode.namesIR = sr.ReadLine();
                    pNode.namesMY = sr.ReadLine();
                    pNode.attackspeed = intParser(sr.ReadLine());
                    pNode.attackpower = intParser(sr.ReadLine());
                    pNode.crichance = intParser(sr.ReadLine());
                    pNode.defensepower = intParser(sr.ReadLine());
                    pNode.maxhp = intParser(sr.ReadLine());
                    pNode.ccres = intParser(sr.ReadLine());
                    pNode.attackpowerIncrate = intParser(sr.ReadLine());
                    pNode.rarity = intParser(sr.ReadLine());
                    pNode.dodgechance = intParser(sr.ReadLine());
                    pNode.skillpower = intParser(sr.ReadLine());
                    pNode.movspeed = intParser(sr.ReadLine());

                    // The eight resistance values are read in this fixed order, FD, ID, PD, ED,
                    // WD, All, Melee, Ranged, all unsigned.
                    pNode.resFD = intParser(sr.ReadLine());
                    pNode.resID = intParser(sr.ReadLine());
                    pNode.resPD = intParser(sr.ReadLine());
                    pNode.resED = intParser(sr.ReadLine());
                    pNode.resWD = intParser(sr.ReadLine());
                    pNode.resAll = intParser(sr.ReadLine());
                    pNode.resMelee = intParser(sr.ReadLine());
                    pNode.resRanged = intParser(sr.ReadLine());


                    pNode.addSkill2sec = intParser(sr.ReadLine());
                    pNode.addSumtime = intParser(sr.ReadLine());

                    pNode.sellprice = intParser(sr.ReadLine());
                    // The race text must be spelled exactly like RaceType.None.ToString() or like
                    // the hero's race. IsEquipable uses plain string equality, so case and spacing
                    // matter.
                    pNode.race = sr.ReadLine();
                    pNode.primeOptName = sr.ReadLine();

                    pNode.ignoreEnArmor = intParser(sr.ReadLine());
                    pNode.decSkillCool = intParser(sr.ReadLine());
                    pNode.howtogetKR = sr.ReadLine();
                    pNode.howtogetUS = sr.ReadLine();
                    pNode.howtogetJP = sr.ReadLine();
                    pNode.howtogetCN = sr.ReadLine();
                    pNode.howtogetTW = sr.ReadLine();
                    pNode.howtogetDE = sr.ReadLine();
                    pNode.howtogetFR = sr.ReadLine();
                    pNode.howtogetRU = sr.ReadLine();
                    pNode.howtogetES = sr.ReadLine();
                    pNode.howtogetPT = sr.ReadLine();
                    pNode.howtogetID = sr.ReadLine();
                    pNode.howtogetVN = sr.ReadLine();
                    pNode.howtogetIR = sr.ReadLine();
                    pNode.howtogetMY = sr.ReadLine();
                    pNode.awOptidx = intParser(sr.ReadLine());
                    pNode.atkPWRate = intParser(sr.ReadLine());
                    pNode.defPWRate = intParser(sr.ReadLine());
                    pNode.maxHPRate = intParser(sr.ReadLine());
                    pNode.skillPWRate = intParser(sr.ReadLine());
                    pNode.effectgroup = intParser(sr.ReadLine());

                    pNodes.ItemAbilities.Add(pNode);
                }

                OptionDesc pNode2 = null;
                // The option tooltip section is 16 lines per row: an option index, a name and 14
                // localized tooltips.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new OptionDesc();

                    pNode2.optidx = intParser(sr.ReadLine());
                    pNode2.names = sr.ReadLine();
                    pNode2.tooltipsKR = sr.ReadLine();
                    pNode2.tooltipsUS = sr.ReadLine();
                    pNode2.tooltipsJP = sr.ReadLine();
                    pNode2.tooltipsCN = sr.ReadLine();
                    pNode2.tooltipsTW = sr.ReadLine();
                    pNode2.tooltipsDE = sr.ReadLine();
                    pNode2.tooltipsFR = sr.ReadLine();
                    pNode2.tooltipsRU = sr.ReadLine();
                    pNode2.tooltipsES = sr.ReadLine();
                    pNode2.tooltipsPT = sr.ReadLine();
                    pNode2.tooltipsID = sr.ReadLine();
                    pNode2.tooltipsVN = sr.ReadLine();
                    pNode2.tooltipsIR = sr.ReadLine();
                    pNode2.tooltipsMY = sr.ReadLine();

                    pNodes.optiontooltip.Add(pNode2);
                }

                // This second option section has the same 16-line layout but fills optionnamelist.
                // Its place in the file, not its content, decides which list it goes to.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new OptionDesc();

                    pNode2.optidx = intParser(sr.ReadLine());
                    pNode2.names = sr.ReadLine();
                    pNode2.tooltipsKR = sr.ReadLine();
                    pNode2.tooltipsUS = sr.ReadLine();
                    pNode2.tooltipsJP = sr.ReadLine();
                    pNode2.tooltipsCN = sr.ReadLine();
                    pNode2.tooltipsTW = sr.ReadLine();
                    pNode2.tooltipsDE = sr.ReadLine();
                    pNode2.tooltipsFR = sr.ReadLine();
                    pNode2.tooltipsRU = sr.ReadLine();
                    pNode2.tooltipsES = sr.ReadLine();
                    pNode2.tooltipsPT = sr.ReadLine();
                    pNode2.tooltipsID = sr.ReadLine();
                    pNode2.tooltipsVN = sr.ReadLine();
                    pNode2.tooltipsIR = sr.ReadLine();
                    pNode2.tooltipsMY = sr.ReadLine();

                    pNodes.optionnamelist.Add(pNode2);
                }
                EquipItemGroupDesc pNode3 = null;
                // Group description section: 15 lines per row, a group number then 14 tooltips.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode3 = null;
                    pNode3 = new EquipItemGroupDesc();

                    pNode3.groupno = intParser(sr.ReadLine());
                    pNode3.tooltipKR = sr.ReadLine();
                    pNode3.tooltipUS = sr.ReadLine();
                    pNode3.tooltipJP = sr.ReadLine();
                    pNode3.tooltipCN = sr.ReadLine();
                    pNode3.tooltipTW = sr.ReadLine();
                    pNode3.tooltipDE = sr.ReadLine();
                    pNode3.tooltipFR = sr.ReadLine();
                    pNode3.tooltipRU = sr.ReadLine();
                    pNode3.tooltipES = sr.ReadLine();
                    pNode3.tooltipPT = sr.ReadLine();
                    pNode3.tooltipID = sr.ReadLine();
                    pNode3.tooltipVN = sr.ReadLine();
                    pNode3.tooltipIR = sr.ReadLine();
                    pNode3.tooltipMY = sr.ReadLine();

                    pNodes.grouplist.Add(pNode3);
                }
                EquipNaviGradeInfo pNode4 = null;
                // Navigation grade section: 2 lines per row, a grade and its howtoget code.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode4 = null;
                    pNode4 = new EquipNaviGradeInfo();

                    pNode4.grade = intParser(sr.ReadLine());
                    pNode4.howtoget = intParser(sr.ReadLine());

                    pNodes.equipnavigrade.Add(pNode4);
                }
            }
        }
        return pNodes;
    }

    //장비 테이블
    public EquipItemTable EquipItemTable
    {
        // Lazily loads the equipment table. Unlike HeroTable, there is no catch, so a failed load
        // throws straight to callers such as IsEquipable and FindDropIconName, and the field stays
        // null for a retry.
        get
        {
            if (_EquipItemTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _EquipItemTable = LoadEquipItemTable();
                }
                else
                {
                    _EquipItemTable = JsonConvert.DeserializeObject<EquipItemTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_EquipItems.xlsx").ToString());
                }
            }

            return _EquipItemTable;
        }
    }

    //Costume
    public CostumeList CostumeListTable
    {
        // Costume list from JSON, with errors caught. MakeMessageBoxTitle uses its FindSkinList
        // for costume mail, and a null from a failed load makes that call throw there.
        get
        {
            try
            {
                if (_CostumeListTable == null)
                {
                    _CostumeListTable = JsonConvert.DeserializeObject<CostumeList>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_CostumeList.xlsx").ToString());
                }

                return _CostumeListTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// Costume stat table from JSON, caught like the costume list. DestroyInstance leaves this
    /// cache untouched.
    /// </summary>
    public CostumeStat CostumeStatTable
    {
        get
        {
            try
            {
                if (_CostumeStatTable == null)
                {
                    _CostumeStatTable = JsonConvert.DeserializeObject<CostumeStat>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_CostumeStat.xlsx").ToString());
                }

                return _CostumeStatTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// Gives the top-bar icon for a currency type without looking at an amount. Types not listed,
    /// including Hero and Equip, give an empty string. The catch wraps constant returns and acts as
    /// a fallback.
    /// </summary>
    public string FindIconName(RewardType type)
    {
        try
        {
            switch (type)
            {
                // The names returned here differ from the amount-tiered names of the descriptor
                // overload. Clover, for example, is "top_clover" here and "Clover" there.
                case RewardType.DPlayPoint: return "top_key";
                case RewardType.Gold: return "top_gold";
                case RewardType.Gems: return "top_dia";
                case RewardType.Ruby: return "top_ruby";
                case RewardType.Clover: return "top_clover";
                case RewardType.HonorPoint: return "reward_i";
                case RewardType.RealTimeArenaHonorPoint: return "reward_i2"; 
                case RewardType.RealTimArenaTicket: return "i_arena2"; 
            }
        }
        catch
        {
            return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Puts the loose values into a RewardValueDesc and defers to the descriptor overload. Only
    /// type and v1 affect the result there; v2 and v3 are carried but not read.
    /// </summary>
    public string FindIconName(RewardType type, int v1, int v2 = 0, int v3 = 0, bool bNewGuideQuest = false)
    {
        ServerCommon.RewardValueDesc desc = new ServerCommon.RewardValueDesc();

        desc.type = type;
        desc.v1 = v1;
        desc.v2 = v2;
        desc.v3 = v3;

        return FindIconName(desc, bNewGuideQuest);
    }

    /// <summary>
    /// Chooses a reward icon or draw-effect name from a reward descriptor. Currencies are tiered by
    /// amount, heroes and pets by grade, and coupons and items by a g_index looked up in their
    /// tables. Any exception from a lookup is swallowed and gives an empty string, as do unmatched
    /// types and values.
    /// </summary>
    public string FindIconName(ServerCommon.RewardValueDesc rvd, bool bNewGuideQuest = false)
    {
        try
        {
            // This holds the tier number formatted into names such as "Gold3". It starts at 0, but
            // every branch that formats it sets it first.
            int itemg = 0;

            switch (rvd.type)
            {
                case RewardType.Clover: return "Clover";
                case RewardType.DPlayPoint:
                    {
                        // Key tiers: 0 to 4 give Key1, 5 to 9 give Key2, and 10 or more give Key3.
                        // For example, v1 = 7 gives "Key2". Negative amounts count as tier 1.
                        if (rvd.v1 < 5)
                        {
                            itemg = 1;
                        }
                        else if (rvd.v1 < 10)
                        {
                            itemg = 2;
                        }
                        else
                        {
                            itemg = 3;
                        }
                        return string.Format("Key{0}", itemg);
                    }
                case RewardType.Gems:
                    {
                        // Gem tiers split at 5, 10, 20, 50 and 100. For example, 30 fails the
                        // first three tests, passes < 50, and gives "Dia4", while exactly 100
                        // gives "Dia6".
                        if (rvd.v1 < 5)
                        {
                            itemg = 1;
                        }
                        else if (rvd.v1 < 10)
                        {
                            itemg = 2;
                        }
                        else if (rvd.v1 < 20)
                        {
                            itemg = 3;
                        }
                        else if (rvd.v1 < 50)
                        {
                            itemg = 4;
                        }
                        else if (rvd.v1 < 100)
                        {
                            itemg = 5;
                        }
                        else
                        {
                            itemg = 6;
                        }
                        return string.Format("Dia{0}", itemg);
                    }
                case RewardType.Gold:
                    {
                        // Gold tiers split at 1000, 5000, 10000 and 50000. For example, 5000 fails
                        // < 5000, passes < 10000, and gives "Gold3", while 999 gives "Gold1".
                        if (rvd.v1 < 1000)
                        {
                            itemg = 1;
                        }
                        else if (rvd.v1 < 5000)
                        {
                            itemg = 2;
                        }
                        else if (rvd.v1 < 10000)
                        {
                            itemg = 3;
                        }
                        else if (rvd.v1 < 50000)
                        {
                            itemg = 4;
                        }
                        else
                        {
                            itemg = 5;
                        }
                        return string.Format("Gold{0}", itemg);
                    }
                case RewardType.Hero:
                    // Reads the list directly rather than through FindHeroBase. If HeroTable is
                    // null after a failed load, this throws and the outer catch returns an empty
                    // string.
                    ServerCommon.DataTables.HeroBases heroBase = instance.HeroTable.bases.Find(row => row.uidx == rvd.v1);
                    string gradeEffect = string.Empty;
                    if (heroBase != null)
                    {
                        // Grades 2 to 4 share MiddleHeroDraw, and grades 6 and 7 share 6HeroDraw.
                        // Any other grade falls back to NormalHeroDraw, while a hero id not in the
                        // table returns an empty string.
                        switch (heroBase.grade)
                        {
                            case 1: gradeEffect = "NormalHeroDraw"; break;
                            case 2: gradeEffect = "MiddleHeroDraw"; break;
                            case 3: gradeEffect = "MiddleHeroDraw"; break;
                            case 4: gradeEffect = "MiddleHeroDraw"; break;
                            case 5: gradeEffect = "5HeroDraw"; break;
                            case 6: gradeEffect = "6HeroDraw"; break;
                            case 7: gradeEffect = "6HeroDraw"; break;
                            default: gradeEffect = "NormalHeroDraw"; break;
                        }
                    }

                    return gradeEffect;
                case RewardType.Pet:
                    // Pet grades 1 to 4 map to four effects, and any other grade gives
                    // NormalPetDraw. An unknown pet id leaves the result empty.
                    PetPrime petBase = instance.PetTable.FindPetBase(rvd.v1);
                    string gradeEffect1 = string.Empty;
                    if (petBase != null)
                    {
                        switch (petBase.grade)
                        {
                            case 1: gradeEffect1 = "NormalPetDraw"; break;
                            case 2: gradeEffect1 = "MiddlePetDraw"; break;
                            case 3: gradeEffect1 = "PremiumPetDraw"; break;
                            case 4: gradeEffect1 = "SilverPetDraw"; break;
                            default: gradeEffect1 = "NormalPetDraw"; break;
                        }
                    }

                    return gradeEffect1;
                case RewardType.Equip: return "NormalEquipDraw";
                case RewardType.RandomCoupon:
                    // Find returns null for an unknown coupon uidx, and reading g_index then
                    // throws. The catch turns that into an empty string.
                    return RandomCouponTable.couponlist.Find(row => row.uidx == rvd.v1).g_index;
                case RewardType.OptionalCoupon:
                    {
                        // Optional coupons are found by coupon uidx through the table's helper.
                        // Optional coupon groups below are matched on gidx instead.
                        return OptionalCouponTable.FindCouponGroupDescUseUidx(rvd.v1).g_index;
                    }
                case RewardType.OptionalCouponGroup:
                    {
                        return OptionalCouponTable.couponGroupList.Find(row => row.gidx == rvd.v1).g_index;
                    }
                case RewardType.Ruby:
                    {
                        // Rubies have only two numbered tiers: 0 to 9 give Ruby1 and 10 to 99 give
                        // Ruby2. From 100 upward the box icon is returned directly.
                        if (rvd.v1 < 10)
                        {
                            itemg = 1;
                        }
                        else if (rvd.v1 < 100)
                        {
                            itemg = 2;
                        }
                        else
                        {
                            return "RubyBox";
                        }
                        return string.Format("Ruby{0}", itemg);
                    }
                case RewardType.HonorPoint:
                    return "reward_i";
                case RewardType.SweepTicket:
                    {
                        return "SweepTicket";
                    }
                case RewardType.ConsumableItem:
                    {
                        // Only two item groups have icons here. Any other group number, or an
                        // unknown item, leaves the switch by break and ends with an empty string.
                        var item = instance.ItemTable.Find(rvd.v1);
                        if (item != null)
                        {
                            if (item.groupno == 5000201)
                            {
                                return item.g_index;
                            }
                            else if (item.groupno == 5000101)
                            {
                                // The same g_index names two sprites: the guide quest view uses it
                                // as is, and other views add the "_i" suffix.
                                if (bNewGuideQuest)
                                {
                                    return item.g_index;
                                }
                                else
                                {
                                    return item.g_index + "_i";
                                }
                            }
                        }
                    }
                    break;
                case RewardType.PieceItem:
                    {
                        // Only piece ids 1 and 2 have icons. Other ids fall through to an empty
                        // string.
                        if (rvd.v1 == 1)
                        {
                            return "DiaShard";
                        }
                        else if (rvd.v1 == 2)
                        {
                            return "RubyShard";
                        }
                    }
                    break;
                case RewardType.PlayerBuffProducts:
                    {
                        // Potion ids 1 and 2 map to the two EXP potion icons. Any other id falls
                        // through to an empty string.
                        if (rvd.v1 == 1)
                        {
                            return "EXPPotion";
                        }
                        else if (rvd.v1 == 2)
                        {
                            return "EXPPotion_User";
                        }
                    }
                    break;
                case RewardType.RenameCoupon:
                    {
                        return "NameChange1";
                    }
            }
        }
        catch
        {
            // A failure from any table lookup or null entry above ends up here as an empty name.
            // Callers cannot tell a missing icon from a failed lookup.
            return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Gives the role icon for a hero id. There is no catch, so an unknown id makes FindHeroBase's
    /// result null, and the HEROTYPE read throws to the caller. Roles outside the four cases give
    /// an empty string.
    /// </summary>
    public string FindIconType(int idx)
    {
        string icon = string.Empty;
        switch (instance.HeroTable.FindHeroBase(idx).HEROTYPE)
        {
            case ServerCommon.HeroCombatRoleType.all:
                icon = "all_i";
                break;
            case ServerCommon.HeroCombatRoleType.atk:
                icon = "attack_i";
                break;
            case ServerCommon.HeroCombatRoleType.def:
                icon = "shield_i";
                break;
            case ServerCommon.HeroCombatRoleType.sup:
                icon = "heal_i";
                break;
        }
        return icon;
    }

    /// <summary>
    /// Same mapping as the id-based overload, but it takes the role directly, so it needs no table
    /// and cannot fail on lookup.
    /// </summary>
    public string FindIconType(HeroCombatRoleType type)
    {
        string icon = string.Empty;
        switch (type)
        {
            case ServerCommon.HeroCombatRoleType.all:
                icon = "all_i";
                break;
            case ServerCommon.HeroCombatRoleType.atk:
                icon = "attack_i";
                break;
            case ServerCommon.HeroCombatRoleType.def:
                icon = "shield_i";
                break;
            case ServerCommon.HeroCombatRoleType.sup:
                icon = "heal_i";
                break;
        }
        return icon;
    }

    /// <summary>
    /// Gives the localized role name for a hero id using "tableManager" keys 1 to 4. These are the
    /// same keys as the non-bold branch of the role-typed overload below. An unknown id throws at
    /// FindHeroBase's result.
    /// </summary>
    public string FindIconTypeStr(int idx)
    {
        string type = string.Empty;
        switch (instance.HeroTable.FindHeroBase(idx).HEROTYPE)
        {
            case ServerCommon.HeroCombatRoleType.all:
                type = SSLocalization.Get("tableManager", 1);
                break;
            case ServerCommon.HeroCombatRoleType.atk:
                type = SSLocalization.Get("tableManager", 2);
                break;
            case ServerCommon.HeroCombatRoleType.def:
                type = SSLocalization.Get("tableManager", 3);
                break;
            case ServerCommon.HeroCombatRoleType.sup:
                type = SSLocalization.Get("tableManager", 4);
                break;
        }
        return type;
    }
    /// <summary>
    /// The bBold flag picks a second set of strings from "heroInfo": all 139, atk 136, def 137, sup
    /// 138. Without the flag it uses the "tableManager" keys 1 to 4.
    /// </summary>
    public string FindIconTypeStr(HeroCombatRoleType type, bool bBold = false)
    {
        string role = string.Empty;
        if (bBold)
        {
            switch (type)
            {
                case ServerCommon.HeroCombatRoleType.all:
                    role = SSLocalization.Get("heroInfo", 139);
                    break;
                case ServerCommon.HeroCombatRoleType.atk:
                    role = SSLocalization.Get("heroInfo", 136);
                    break;
                case ServerCommon.HeroCombatRoleType.def:
                    role = SSLocalization.Get("heroInfo", 137);
                    break;
                case ServerCommon.HeroCombatRoleType.sup:
                    role = SSLocalization.Get("heroInfo", 138);
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case ServerCommon.HeroCombatRoleType.all:
                    role = SSLocalization.Get("tableManager", 1);
                    break;
                case ServerCommon.HeroCombatRoleType.atk:
                    role = SSLocalization.Get("tableManager", 2);
                    break;
                case ServerCommon.HeroCombatRoleType.def:
                    role = SSLocalization.Get("tableManager", 3);
                    break;
                case ServerCommon.HeroCombatRoleType.sup:
                    role = SSLocalization.Get("tableManager", 4);
                    break;
            }
        }

        return role;
    }

    /// <summary>
    /// Gives the localized race name for a hero id. Enum.Parse is case-sensitive and throws
    /// ArgumentException for race text that is not a RaceType member. Keys 5 to 9 map human, devil,
    /// furry, spirit, ancient.
    /// </summary>
    public string FindIconModeStr(int idx)
    {
        string mode = string.Empty;
        switch ((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), instance.HeroTable.FindHeroBase(idx).race))
        {
            case ServerCommon.RaceType.human:
                mode = SSLocalization.Get("tableManager", 5);
                break;
            case ServerCommon.RaceType.devil:
                mode = SSLocalization.Get("tableManager", 6);
                break;
            case ServerCommon.RaceType.furry:
                mode = SSLocalization.Get("tableManager", 7);
                break;
            case ServerCommon.RaceType.spirit:
                mode = SSLocalization.Get("tableManager", 8);
                break;
            case ServerCommon.RaceType.ancient:
                mode = SSLocalization.Get("tableManager", 9);
                break;
        }
        return mode;
    }
    /// <summary>
    /// Race label for a race string. The bold branch uses "heroInfo" 144 to 148 in a different
    /// order from the plain keys: human 144, furry 145, spirit 146, devil 147, ancient 148. An
    /// unparsable string throws from Enum.Parse.
    /// </summary>
    public string FindIconModeStr(string mode, bool bBold = false)
    {
        string race = string.Empty;
        if (bBold)
        {
            switch (((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), mode)))
            {
                case ServerCommon.RaceType.human:
                    race = SSLocalization.Get("heroInfo", 144);
                    break;
                case ServerCommon.RaceType.furry:
                    race = SSLocalization.Get("heroInfo", 145);
                    break;
                case ServerCommon.RaceType.spirit:
                    race = SSLocalization.Get("heroInfo", 146);
                    break;
                case ServerCommon.RaceType.devil:
                    race = SSLocalization.Get("heroInfo", 147);
                    break;
                case ServerCommon.RaceType.ancient:
                    race = SSLocalization.Get("heroInfo", 148);
                    break;
            }
        }
        else
        {
            switch (((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), mode)))
            {
                case ServerCommon.RaceType.human:
                    race = SSLocalization.Get("tableManager", 5);
                    break;
                case ServerCommon.RaceType.devil:
                    race = SSLocalization.Get("tableManager", 6);
                    break;
                case ServerCommon.RaceType.furry:
                    race = SSLocalization.Get("tableManager", 7);
                    break;
                case ServerCommon.RaceType.spirit:
                    race = SSLocalization.Get("tableManager", 8);
                    break;
                case ServerCommon.RaceType.ancient:
                    race = SSLocalization.Get("tableManager", 9);
                    break;
            }
        }

        return race;
    }


    /// <summary>
    /// Despite its name, this takes a race string, not a role. It returns the "heroInfo" text 149
    /// to 153 for that race, and any non-member string throws from Enum.Parse.
    /// </summary>
    public string FindRoleInfoText(string _RaceType)
    {
        string RaceText = string.Empty;
        switch ((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), _RaceType))
        {
            case ServerCommon.RaceType.human:
                RaceText = SSLocalization.Get("heroInfo", 149);
                break;
            case ServerCommon.RaceType.furry:
                RaceText = SSLocalization.Get("heroInfo", 150);
                break;
            case ServerCommon.RaceType.spirit:
                RaceText = SSLocalization.Get("heroInfo", 151);
                break;
            case ServerCommon.RaceType.devil:
                RaceText = SSLocalization.Get("heroInfo", 152);
                break;
            case ServerCommon.RaceType.ancient:
                RaceText = SSLocalization.Get("heroInfo", 153);
                break;
        }
        return RaceText;
    }

    /// <summary>
    /// The parameter is a combat role, not a race. The four roles map to "heroInfo" keys 140 to
    /// 143, and any other value returns an empty string.
    /// </summary>
    public string FindHeroTypeText(ServerCommon.HeroCombatRoleType _RaceType)
    {
        string HeroTypeText = string.Empty;

        switch (_RaceType)
        {
            case ServerCommon.HeroCombatRoleType.all:
                HeroTypeText = SSLocalization.Get("heroInfo", 143);//info 143
                break;
            case ServerCommon.HeroCombatRoleType.atk:
                HeroTypeText = SSLocalization.Get("heroInfo", 140);//info 140
                break;
            case ServerCommon.HeroCombatRoleType.def:
                HeroTypeText = SSLocalization.Get("heroInfo", 141);//info 141
                break;
            case ServerCommon.HeroCombatRoleType.sup:
                HeroTypeText = SSLocalization.Get("heroInfo", 142);//info 142
                break;
        }
        return HeroTypeText;
    }

    /// <summary>
    /// Gives the race icon sprite for a hero id. The furry race uses the "race_beast_i" sprite, and
    /// an unknown id or unparsable race throws to the caller.
    /// </summary>
    public string FindIconMode(int idx)
    {
        string icon = string.Empty;
        switch ((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), instance.HeroTable.FindHeroBase(idx).race))
        {
            case ServerCommon.RaceType.human:
                icon = "race_human_i";
                break;
            case ServerCommon.RaceType.devil:
                icon = "race_devil_i";
                break;
            case ServerCommon.RaceType.furry:
                icon = "race_beast_i";
                break;
            case ServerCommon.RaceType.spirit:
                icon = "race_spirit_i";
                break;
            case ServerCommon.RaceType.ancient:
                icon = "race_ancient_i";
                break;
        }
        return icon;
    }

    /// <summary>
    /// Same sprite mapping, taking the race text directly. Enum.Parse still throws on text that is
    /// not a RaceType name.
    /// </summary>
    public string FindIconMode(string mode)
    {
        string icon = string.Empty;
        switch ((ServerCommon.RaceType)System.Enum.Parse(typeof(ServerCommon.RaceType), mode))
        {
            case ServerCommon.RaceType.human:
                icon = "race_human_i";
                break;
            case ServerCommon.RaceType.devil:
                icon = "race_devil_i";
                break;
            case ServerCommon.RaceType.furry:
                icon = "race_beast_i";
                break;
            case ServerCommon.RaceType.spirit:
                icon = "race_spirit_i";
                break;
            case ServerCommon.RaceType.ancient:
                icon = "race_ancient_i";
                break;
        }
        return icon;
    }

    /// <summary>
    /// Picks the shine effect path for a dropped reward. The int type is cast to RewardType, so any
    /// number compiles and unmatched types give an empty string. Equipment is looked up in
    /// EquipItemTable first, and an unknown equipment id throws at the equiptype read.
    /// </summary>
    public string FindDropIconName(int type, int v1)
    {
        string eff = string.Empty;
        switch ((ServerCommon.RewardType)type)
        {
            case RewardType.Equip:
                // Both branches set the same armor effect, so any equipment found in the table
                // gets it.
                if (EquipItemTable.FindAbility(v1).equiptype == ServerCommon.EquipCategory.SprtGemstone)
                {
                    eff = "Re_Effect/event/e_shine_armor";
                }
                else
                {
                    eff = "Re_Effect/event/e_shine_armor";
                }
                break;
            case ServerCommon.RewardType.CraftMaterial:
                eff = "Re_Effect/event/e_shine_mineral";
                break;
            case ServerCommon.RewardType.PieceItem:
                // Any piece id other than 1 gets the ruby shine. It does not need to be 2.
                if (v1 == 1)
                {
                    eff = "Re_Effect/event/e_shine_mineral";//Diamond Shard
                }
                else
                {
                    eff = "Re_Effect/event/e_shine_ruby";//Ruby Shard
                }
                break;
            case ServerCommon.RewardType.ConsumableItem:
                // Only these three consumable ids get shard effects. Every other consumable leaves
                // the effect empty.
                if (v1 == 5000301)
                {
                    eff = "Re_Effect/event/e_shine_DimensionShard_pieces";
                }
                else if (v1 == 5000302)
                {
                    eff = "Re_Effect/event/e_shine_TimeShard_pieces";
                }
                else if (v1 == 5000303)
                {
                    eff = "Re_Effect/event/e_shine_FissureShard_pieces";
                }
                break;
            case ServerCommon.RewardType.Gold:
                eff = "Re_Effect/event/e_shine_Gold_box";
                break;
        }
        return eff;
    }


    /// <summary>
    /// Returns how many support slots a player level grants. If the level has no row, it uses the
    /// level 1 row. If that row is missing too, reading sprtCnt throws.
    /// </summary>
    public int GetSupportCnt(int userLv)
    {
        PlayerLevelDesc lvdesc = PlayerStatusTable.levellist.Find(row => row.uLv == userLv);
        if (lvdesc == null)
        {//Exception Handled
            lvdesc = PlayerStatusTable.levellist.Find(row => row.uLv == 1);
        }

        return lvdesc.sprtCnt;
    }

    /// <summary>
    /// Tells whether a hero may equip an item. If either id is unknown, it returns false.
    /// Categories numbered 4 and up are checked by race, and lower categories by grade.
    /// </summary>
    public bool IsEquipable(int heroidx, int equipidx)
    {
        HeroBases heroBase = HeroTable.FindHeroBase(heroidx);
        EquipItemAbility eitem = EquipItemTable.FindAbility(equipidx);

        if (heroBase == null || eitem == null)
            return false;

        // In the race rule an item with race "None" fits any hero, and otherwise its race text
        // must equal the hero's exactly. The grade is not checked on this branch.
        if ((int)eitem.equiptype >= 4)
        {
            //1.All / 2.Class / 3.Type
            if (eitem.race == RaceType.None.ToString())
            {
                return true;
            }
            else if (eitem.race == heroBase.race)
            {
                return true;
            }
        }
        else
        {
            // In the grade rule the item's grade may not exceed the hero's. For example, an item
            // of grade 3 fits a grade 5 hero, while an item of grade 6 does not.
            if (eitem.grade <= heroBase.grade)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same result as GetErrorMsgWithInt, under a shorter name.
    /// </summary>
    public string GetErrorMsg(int ercode)
    {
        return GetErrorMsgWithInt(ercode);
    }

    /// <summary>
    /// Returns the lowest player level whose support count is at least sprtcnt. If no level reaches
    /// that count, reading uLv on the null result throws.
    /// </summary>
    public int GetMinLvOfSupport(int sprtcnt)
    {
        // Sorts by level before searching, because Find returns the first match in list order. The
        // sorted copy replaces the shared list, so PlayerStatusTable stays sorted for every later
        // reader, including GetSupportCnt.
        PlayerStatusTable.levellist = PlayerStatusTable.levellist.OrderBy(row => row.uLv).ToList();
        // For example, with rows (level 1, 1 slot), (level 10, 2), (level 20, 3) and sprtcnt = 2,
        // the first match is level 10.
        PlayerLevelDesc desc = PlayerStatusTable.levellist.Find(row => row.sprtCnt >= sprtcnt);
        return desc.uLv;
    }

    /// <summary>
    /// Builds a short text for a tower floor's first-clear reward. An unknown floor gives
    /// "unknown". Entity rewards show a name, materials and pieces show a name and count, and any
    /// other type shows "x" and v1.
    /// </summary>
    public string GetTowerFloorFirstRewardValue(int twcate, int twfloor)
    {
        TowerRushTable.FloorInfo desc = TowerRushTable.towerlist.Find(row => row.twcate == twcate && row.twfloor == twfloor);
        if (desc == null)
        {
            return "unknown";
        }

        string ret = string.Empty;
        switch (desc.CR_Type)
        {
            case RewardType.Hero:
                // A hero id missing from the table makes hb null, and reading heroname throws.
                // There is no catch in this method.
                HeroBases hb = HeroTable.FindHeroBase(desc.cr_v1);
                ret = hb.heroname;
                break;
            case RewardType.Equip:
                EquipItemAbility ei = EquipItemTable.FindAbility(desc.cr_v1);
                ret = ei.names;
                break;
            case RewardType.CraftMaterial:
                Item mt = ItemTable.Find(desc.cr_v1);
                // For materials cr_v2 is the count, so a row with material id M and cr_v2 = 3
                // shows that item's name followed by " 3".
                ret = string.Format("{0} {1}", mt.itmnames, desc.cr_v2);
                break;
            case RewardType.RandomCoupon:
                RandomCouponInfo coup = RandomCouponTable.couponlist.Find(row => row.uidx == desc.cr_v1);
                // A coupon name is shown only when cr_v2 is 1 or less. A larger count leaves the
                // result empty, because no count format exists for coupons here.
                if (1 >= desc.cr_v2)
                {
                    ret = coup.names;
                }
                break;
            case RewardType.TowerHeroPiece:
                {
                    Item pm = ItemTable.Find(desc.cr_v1);
                    ret = string.Format("{0} {1}", pm.itmnames, desc.cr_v2);
                }
                break;
            default:
                // All other reward types show only v1, so a gold reward of 500 reads "x 500".
                ret = string.Format("x {0}", desc.cr_v1);
                break;
        }

        return ret;
    }

    /// <summary>
    /// Drops cached tables so the next property read reloads them, for example after new table
    /// assets arrive. It neither destroys the component nor clears s_Instance. Caches not assigned
    /// here, such as the primary skill tables, HeroSynastryListTable, CostumeStatTable and the
    /// real-time arena tables, keep their loaded data.
    /// </summary>
    public void DestroyInstance()
    {
        _HeroTable = null;
        _EquipItemTable = null;
        _ItemTable = null;
        _RandomCouponTable = null;

        _WorldMapTable = null;
        _GeneralGameShopTable = null;

        _ClientMessageTable = null;
        _MissionTable = null;
        _SkillSecondaryHeroTable = null;
        _SkillSecondaryMonsterTable = null;
        _TeamBuffTable = null;
        _PlayerBuffTable = null;
        _CollectionTable = null;
        _SetItemTable = null;
        _AdventureLevelRewardTable = null;
        _EquipCraftingPlanTable = null;
        _ArenaTable = null;
        _ScenarioTable = null;

        _MessageBoxStringFormatTable = null;
        _PlayerStatusTable = null;
        _AbuseTextFilterTable = null;
        _RaiseFestivalTable = null;
        _ErrorMsgTable = null;
        _PickHeroTable = null;
        _PickEquipTable = null;

        _EventDungeonTable = null; 

        _DefenseModeTable = null;

        _GuildTable = null;

        _ChatTable = null;

        _HeroDivisionTable = null;

        _GuildRaidTable = null;

        _RuneTable = null;

        _DungeonSweepTable = null;

        _GuildWarTable = null;

        _DirectBuyTable = null;

        _HeroFusionTable = null;

        _RuneRareRulesTable = null;

        _HeroDungeonTable = null;

        _ExHeroDungeonTable = null;

        _HeroReFusions = null;

        _PieceItemTable = null;

        _VortexDungeonTable = null;

        _OptionalCouponTable = null;

        _ExplorationTable = null;
        _SkillThirdTable = null;
        _AwakeningTable = null;
        _NewTutorial = null;
        _GuideQuestTable = null;

        _AwakeningEquipOptionTable = null;
        _Shop_AwakeningEquip = null;

        _BossRaidBaseTable = null;
        _BossRaidSeasonTable = null;
        _BossRaidSkillTable = null;
        _BossRaidTacticsTable = null;
        _SoulEffectTable = null;
        _BossRaidSkillAnimationTable = null;
        _BossRaidStatusTable = null;

        _WorldArenaInfoTable = null;
        _WorldArenaRankTable = null;

        _HeroMixTable = null;
        _MasterHeroTable = null;
        _HeroMixTable = null;
        _HeroAscensionNavi = null;

        _PetTable = null;
        _PetEnchantTable = null;
        _PetStatTable = null;
        _PetAbilitiesTable = null;
        _PetFusionTable = null;
        _PickPetTable = null;

        _HeroSynastryTable = null;

        _ShopExTable = null;
        _ShopExGrowthPackageTable = null;
        _ShopExNormalPackageTable = null;
        _ShopExPremiumPackageTable = null;
        _ShopExRecommendPackageListTable = null;
        _ShopExMileageTable = null;
        _ShopExSpecialProductTable = null;

        _RuneComposeInfoTable = null;
        _RuneChangeOptionCostTable = null;

        _GuildCoinShopTable = null;

        _GuildTreasureHunterTable = null;

        _FacebookInviteInfoTable = null;

        _CostumeListTable = null;

        _ShopBuyPopupTable = null;

        _TowerRushTable = null;

        _PetLimitBreakTable = null;
        _PetSkillThirdTable = null;
        _PetAwakeningTable = null;

        _JewelTable = null;

        _AwakeningDungeonTable = null;

        _SuperAwakeningDungeonTable = null;
    }

    #endregion 유닛 테이블

    #region 테이블 연산부

    /// <summary>
    /// 테스트 코드
    /// </summary>
    public void TestCodePartial()
    {
        // Writes a fixed message to the Unity log and has no other effect.
        Debug.Log("Test Partial Class Call");
    }

    /// <summary>
    /// Computes a hero's displayed attack speed as its base speed scaled by the percentage attack
    /// speed from its total abilities. A hero whose base speed is 0 returns 0 before any ability
    /// totals are worked out.
    /// </summary>
    public int GetHeroRealAtkSPD(ServerCommon.HeroCompanion hero)
    {
        int baseAtkSpd = HeroTable.GetBaseAtkSpd(hero.idx);

        if (baseAtkSpd == 0) return 0;

        // The total ability is built from the hero together with the equipment, set item and jewel
        // tables. All three are loaded on demand if they are not cached yet.
        ServerCommon.CombatUnitAbilities rval = HeroTable.GetTotalAbility(hero, EquipItemTable, SetItemTable, JewelTable);

        // Integer math truncates. Base 150 with atkSPD 120 gives 18000 / 100 = 180, and with
        // atkSPD 133 gives 19950 / 100 = 199.
        int spd = baseAtkSpd * rval.atkSPD / 100;
        return spd;
    }
    #endregion 테이블 연산부

    #region 우편물 제목 디비 버전

    /// <summary>
    /// Builds a mailbox title from a format row chosen by the mail's category and reward type. The
    /// reward is filled in by type: {0} is usually the sender, {1} a name or amount, and {2} a
    /// count. A missing format row or a missing reward entry gives an "Unknown …" text rather than
    /// an exception.
    /// </summary>
    public string MakeMessageBoxTitle(ServerCommon.MessageBoxItem item)
    {
        // Without a format row no title can be built, so the method returns early.
        ServerCommon.DataTables.MessageBoxStringFormatTable.Node desc = MessageBoxStringFormatTable.Find(item.category, item.rewardtype);
        if (desc == null)
        {
            return "Unknown Mail";
        }

        // Every case below assigns ret, so this starting value survives only if the format row is
        // found and a case leaves ret as is.
        string ret = "Unknown Mail";
        switch ((ServerCommon.RewardType)item.rewardtype)
        {
            case ServerCommon.RewardType.Equip:
                {
                    ServerCommon.DataTables.EquipItemAbility ab = EquipItemTable.FindAbility(item.rewardv1);
                    if (ab == null)
                    {
                        ret = string.Format("Unknown EquipItem {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, ab.names);
                    }
                }
                break;
            case ServerCommon.RewardType.Hero:
                {
                    ServerCommon.DataTables.HeroBases hb = HeroTable.FindHeroBase(item.rewardv1);
                    if (hb == null)
                    {
                        ret = string.Format("Unknown Hero {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, hb.heroname);
                    }
                }
                break;
            case ServerCommon.RewardType.RandomCoupon:
                {
                    ServerCommon.DataTables.RandomCouponInfo rci = RandomCouponTable.couponlist.Find(row => row.uidx == item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown Coupon {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci.names);
                    }
                }
                break;
            case ServerCommon.RewardType.PlayerBuffProducts:
                {
                    ServerCommon.DataTables.PlayerBuffPotionInfo rci = PlayerBuffTable.GetBuffPotionInfo(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown PlayerBuff {0}", item.rewardv1);
                    }
                    else
                    {
                        // rewardv2 is a duration in seconds. At 86400 or more it is shown in whole
                        // days with Shop key 258, and below that in whole hours with key 259. For
                        // example, 172800 gives 2 days and 5400 gives 1 hour; anything under 3600
                        // shows 0 hours.
                        if (86400 <= item.rewardv2)
                        {
                            int days = item.rewardv2 / 86400;
                            // The empty third argument fills a {2} placeholder when the format has
                            // one. The duration text itself goes into {1}.
                            ret = string.Format(desc.format, item.sender, SSLocalization.Format("Shop", 258, rci.names, days), string.Empty);
                        }
                        else
                        {
                            int hours = item.rewardv2 / 3600;
                            ret = string.Format(desc.format, item.sender, SSLocalization.Format("Shop", 259, rci.names, hours), string.Empty);
                        }
                    }
                }
                break;
            case ServerCommon.RewardType.TowerHeroPiece:
                {
                    ServerCommon.DataTables.Item rci = ItemTable.Find(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown TowerHeroPiece {0}", item.rewardv1);
                    }
                    else
                    {
                        // For tower hero pieces, materials, hero materials, consumables and souls,
                        // the item name goes into {1} and the count in rewardv2 into {2}.
                        ret = string.Format(desc.format, item.sender, rci.itmnames, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.CraftMaterial:
                {
                    ServerCommon.DataTables.Item rci = ItemTable.Find(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown CraftMaterial {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci.itmnames, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.HeroMaterial:
                {
                    ServerCommon.DataTables.Item ht = ItemTable.Find(item.rewardv1);
                    if (ht == null)
                    {
                        ret = string.Format("Unknown HeroMaterial {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, ht.itmnames, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.PieceItem:
                {
                    // The piece table returns a display name directly. A null name is treated as
                    // an unknown piece.
                    string rci = PieceItemTable.FindName(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown PieceItem {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.OptionalCoupon:
                {
                    ServerCommon.DataTables.OptionalCouponTable.CouponGroupDesc rci = OptionalCouponTable.FindCouponGroupDescUseUidx(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown OptionalCoupon {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci.name);
                    }
                }
                break;
            case ServerCommon.RewardType.ConsumableItem:
                {
                    ServerCommon.DataTables.Item rci = ItemTable.Find(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown ConsumableItem {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci.itmnames, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.Costume:
                {
                    var rci = CostumeListTable.FindSkinList(item.rewardv1);
                    if (rci == null)
                    {
                        ret = string.Format("Unknown Costume {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, rci.name);
                    }
                }
                break;
            case ServerCommon.RewardType.HeroSoul:
                {
                    ServerCommon.DataTables.Item ht = ItemTable.Find(item.rewardv1);
                    if (ht == null)
                    {
                        ret = string.Format("Unknown HeroSoul {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, ht.itmnames, item.rewardv2);
                    }
                }
                break;
            case ServerCommon.RewardType.BossRaidPaidTicket:
            case ServerCommon.RewardType.BossRaidCurTicket:
            case ServerCommon.RewardType.GrowthTicket:
                // Ticket rewards carry no entity, so rewardv1, the amount, goes into {1}.
                ret = string.Format(desc.format, item.sender, item.rewardv1);
                break;
            case ServerCommon.RewardType.Rune:
                {
                    // Rune mail is matched on rewardv2 as a main option category, not on rewardv1.
                    // A row found here names the rune's option, while rewardv1 stays a number in
                    // the title.
                    ServerCommon.DataTables.RuneTable.MainOptMapsInfo rci = RuneTable.MainOptMaps.Find(row => row.optcategory == item.rewardv2);

                    if (rci == null)
                    {
                        ret = string.Format("Unknown Rune {0}", item.rewardv1);
                    }
                    else if (item.category == 470)
                    {
                        // Only category 470 adds the option name as a third argument. Other rune
                        // categories get only the sender and rewardv1.
                        ret = string.Format(desc.format, item.sender, item.rewardv1, rci.name);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, item.rewardv1);
                    }
                }
                break;
            case ServerCommon.RewardType.MasterHero:
                {
                    ServerCommon.DataTables.HeroBases hb = HeroTable.FindHeroBase(item.rewardv1);
                    if (hb == null)
                    {
                        ret = string.Format("Unknown Hero {0}", item.rewardv1);
                    }
                    else
                    {
                        // The master step row is found by rewardv2, and the title takes the step
                        // level and the hero name. The sender is not included.
                        ServerCommon.DataTables.MasterHeroTable.BaseInfo rci = MasterHeroTable.mastersteplist.Find(row => row.uidx == item.rewardv2);
                        if (rci == null)
                        {
                            ret = string.Format("Unknown MasterHero {0}", item.rewardv1);
                        }
                        else
                        {
                            ret = string.Format(desc.format, rci.level, hb.heroname);
                        }
                    }
                }
                break;
            case ServerCommon.RewardType.Pet:
                {
                    PetPrime pet = PetTable.FindPetBase(item.rewardv1);
                    if (pet == null)
                    {
                        ret = string.Format("Unknown Pet {0}", item.rewardv1);
                    }
                    else
                    {
                        ret = string.Format(desc.format, item.sender, pet.name);
                    }
                }
                break;
            case ServerCommon.RewardType.RenameCoupon:
                   // Rename coupons take their text from ManagerCS.GetRewardTitle, with 0 passed
                   // for the third value.
                   ret = string.Format(desc.format, item.sender, ManagerCS.instance.GetRewardTitle(((ServerCommon.RewardType)item.rewardtype), item.rewardv1, item.rewardv2, 0));
                   break;
            case ServerCommon.RewardType.Jewel:
                   {
                       JewelBaseInfo jewel = JewelTable.FindJewelBaseInfo(item.rewardv1);
                       if (jewel == null)
                       {
                           ret = string.Format("Unknown Jewel {0}", item.rewardv1);
                       }
                       else
                       {
                           ret = string.Format(desc.format, item.sender, jewel.name);
                       }
                   }
                       break;
            default:
                // Any other type fills only the sender and rewardv1, so a format with more
                // placeholders than that would throw from string.Format.
                ret = string.Format(desc.format, item.sender, item.rewardv1);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Looks up the notice text for an error code. Both a missing code and any failure while
    /// loading or searching ErrorMsgTable give "Unknown Error" followed by the code. For example,
    /// code 1234 with no row gives "Unknown Error 1234".
    /// </summary>
    public string GetErrorMsgWithInt(int ercode)
    {
        try
        {
            ServerCommon.DataTables.ErrorMsgTable.Node ret = ErrorMsgTable.list.Find(row => row.ierCode == ercode);
            if (ret == null)
            {
                return string.Format("Unknown Error {0}", ercode);
            }

            return ret.notices;
        }
        catch (System.Exception)
        {
            return string.Format("Unknown Error {0}", ercode);
        }
    }
    #endregion

    #region 아이템 테이블
    /// <summary>
    /// JSON-only item table. There is no catch, so a bad asset throws to the caller, and
    /// DestroyInstance clears this cache.
    /// </summary>
    public ItemTable ItemTable
    {
        get
        {
            if (_ItemTable == null)
            {
                _ItemTable = JsonConvert.DeserializeObject<ItemTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Item.xlsx").ToString());
            }

            return _ItemTable;
        }
    }
    #endregion

    #region 쿠폰 테이블
    /// <summary>
    /// Random coupon table from JSON. FindIconName, GetTowerFloorFirstRewardValue and
    /// MakeMessageBoxTitle search its couponlist by uidx.
    /// </summary>
    public RandomCouponTable RandomCouponTable
    {
        get
        {
            if (_RandomCouponTable == null)
            {
                _RandomCouponTable = JsonConvert.DeserializeObject<RandomCouponTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RandomCoupon.xlsx").ToString());
            }

            return _RandomCouponTable;
        }
    }
    #endregion

    #region 세계지도 테이블
    /// <summary>
    /// Parses the line-based dungeon asset into two sections: map categories, 15 lines each, then
    /// level definitions, 44 lines each. The order below must match the file line for line.
    /// </summary>
    private WorldMapTable LoadWorldMapTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Dungeons", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        WorldMapTable pNodes = new WorldMapTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                AdventureLevelCatagoryInfo pNode = null;
                // Category rows have an index and 14 localized names.
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AdventureLevelCatagoryInfo();

                    pNode.categoryidx = intParser(sr.ReadLine());
                    pNode.namesKR = sr.ReadLine();
                    pNode.namesUS = sr.ReadLine();
                    pNode.namesJP = sr.ReadLine();
                    pNode.namesCN = sr.ReadLine();
                    pNode.namesTW = sr.ReadLine();
                    pNode.namesDE = sr.ReadLine();
                    pNode.namesFR = sr.ReadLine();
                    pNode.namesRU = sr.ReadLine();
                    pNode.namesES = sr.ReadLine();
                    pNode.namesPT = sr.ReadLine();
                    pNode.namesID = sr.ReadLine();
                    pNode.namesVN = sr.ReadLine();
                    pNode.namesIR = sr.ReadLine();
                    pNode.namesMY = sr.ReadLine();

                    pNodes.mapcategory.Add(pNode);
                }

                AdventureLevelBaseInfo pNode2 = null;
                // Level rows have an id, a clear type, 14 names, 14 explanations, a timer and
                // category, six monster ids, a first-clear reward and the BGM and cost fields.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new AdventureLevelBaseInfo();

                    pNode2.uidx = intParser(sr.ReadLine());
                    // Clear type and first-clear reward type are stored as enums with no range
                    // check, like the other casts in this file.
                    pNode2.cleartype = (ServerCommon.DataTables.AdventureLevelClearType)intParser(sr.ReadLine());
                    pNode2.nameKR = sr.ReadLine();
                    pNode2.nameUS = sr.ReadLine();
                    pNode2.nameJP = sr.ReadLine();
                    pNode2.nameCN = sr.ReadLine();
                    pNode2.nameTW = sr.ReadLine();
                    pNode2.nameDE = sr.ReadLine();
                    pNode2.nameFR = sr.ReadLine();
                    pNode2.nameRU = sr.ReadLine();
                    pNode2.nameES = sr.ReadLine();
                    pNode2.namePT = sr.ReadLine();
                    pNode2.nameID = sr.ReadLine();
                    pNode2.nameVN = sr.ReadLine();
                    pNode2.nameIR = sr.ReadLine();
                    pNode2.nameMY = sr.ReadLine();

                    pNode2.explainKR = sr.ReadLine();
                    pNode2.explainUS = sr.ReadLine();
                    pNode2.explainJP = sr.ReadLine();
                    pNode2.explainCN = sr.ReadLine();
                    pNode2.explainTW = sr.ReadLine();
                    pNode2.explainDE = sr.ReadLine();
                    pNode2.explainFR = sr.ReadLine();
                    pNode2.explainRU = sr.ReadLine();
                    pNode2.explainES = sr.ReadLine();
                    pNode2.explainPT = sr.ReadLine();
                    pNode2.explainID = sr.ReadLine();
                    pNode2.explainVN = sr.ReadLine();
                    pNode2.explainIR = sr.ReadLine();
                    pNode2.explainMY = sr.ReadLine();

                    pNode2.timer = intParser(sr.ReadLine());
                    pNode2.category = intParser(sr.ReadLine());
                    pNode2.monster1 = intParser(sr.ReadLine());
                    pNode2.monster2 = intParser(sr.ReadLine());
                    pNode2.monster3 = intParser(sr.ReadLine());
                    pNode2.monster4 = intParser(sr.ReadLine());
                    pNode2.monster5 = intParser(sr.ReadLine());
                    pNode2.monster6 = intParser(sr.ReadLine());
                    pNode2.fc_rewardtype = (RewardType)intParser(sr.ReadLine());
                    pNode2.fc_rewardv1 = intParser(sr.ReadLine());
                    pNode2.bgm = sr.ReadLine();
                    pNode2.continueDia = intParser(sr.ReadLine());
                    pNode2.difficult = intParser(sr.ReadLine());
                    pNode2.needKey = intParser(sr.ReadLine());

                    pNodes.bases.Add(pNode2);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Lazily loads the world map table by the line parser or JSON, depending on the flag. There is
    /// no catch, so a missing asset throws to the reader.
    /// </summary>
    public WorldMapTable WorldMapTable
    {
        get
        {
            if (_WorldMapTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _WorldMapTable = LoadWorldMapTable();
                }
                else
                {
                    _WorldMapTable = JsonConvert.DeserializeObject<WorldMapTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Dungeons.xlsx").ToString());
                }
            }

            return _WorldMapTable;
        }
    }
    #endregion

    #region 인게임 상점 테이블
    /// <summary>
    /// General in-game shop table from the DataTable_Shop_Etc asset. It is JSON only and reset by
    /// DestroyInstance.
    /// </summary>
    public GeneralGameShopTable GeneralGameShopTable
    {
        get
        {
            if (_GeneralGameShopTable == null)
            {
                _GeneralGameShopTable = JsonConvert.DeserializeObject<GeneralGameShopTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_Etc.xlsx").ToString());
            }

            return _GeneralGameShopTable;
        }
    }

    //그냥 인게임 상점팝업
    public ShopBuyPopupTable ShopBuyPopupTable
    {
        // Shop purchase popup table from the DataTable_Shop_BuyPopup asset, loaded once and reset
        // by DestroyInstance.
        get
        {
            if (_ShopBuyPopupTable == null)
            {
                _ShopBuyPopupTable = JsonConvert.DeserializeObject<ShopBuyPopupTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_BuyPopup.xlsx").ToString());
            }

            return _ShopBuyPopupTable;
        }
    }
    #endregion

    #region Client Message Table
    /// <summary>
    /// Client message table from JSON. A failed load throws to the caller and leaves the cache
    /// empty.
    /// </summary>
    public ClientMessageTable ClientMessageTable
    {
        get
        {
            if (_ClientMessageTable == null)
            {
                _ClientMessageTable = JsonConvert.DeserializeObject<ClientMessageTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ClientMessage.xlsx").ToString());
            }

            return _ClientMessageTable;
        }
    }
    #endregion

    #region 미션 테이블
    /// <summary>
    /// Parses the line-based mission asset into four sections: list, recomms, socialinvitations,
    /// achievements. Missions and achievements share a 40-line layout, and the two friendship
    /// sections share a 20-line one.
    /// </summary>
    private MissionTable LoadMissionTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Mission", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        MissionTable pNodes = new MissionTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                MissionTaskDesc pNode = null;
                int readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;

                    pNode = new MissionTaskDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    // Category is cast to its enum here, but reward_type stays a plain int in this
                    // record. The friendship records below do cast their reward type to
                    // RewardType.
                    pNode.category = (MissionJournalCategory)intParser(sr.ReadLine());
                    pNode.titleKR = sr.ReadLine();
                    pNode.titleUS = sr.ReadLine();
                    pNode.titleJP = sr.ReadLine();
                    pNode.titleCN = sr.ReadLine();
                    pNode.titleTW = sr.ReadLine();
                    pNode.titleDE = sr.ReadLine();
                    pNode.titleFR = sr.ReadLine();
                    pNode.titleRU = sr.ReadLine();
                    pNode.titleES = sr.ReadLine();
                    pNode.titlePT = sr.ReadLine();
                    pNode.titleID = sr.ReadLine();
                    pNode.titleVN = sr.ReadLine();
                    pNode.titleIR = sr.ReadLine();
                    pNode.titleMY = sr.ReadLine();
                    pNode.explainKR = sr.ReadLine();
                    pNode.explainUS = sr.ReadLine();
                    pNode.explainJP = sr.ReadLine();
                    pNode.explainCN = sr.ReadLine();
                    pNode.explainTW = sr.ReadLine();
                    pNode.explainDE = sr.ReadLine();
                    pNode.explainFR = sr.ReadLine();
                    pNode.explainRU = sr.ReadLine();
                    pNode.explainES = sr.ReadLine();
                    pNode.explainPT = sr.ReadLine();
                    pNode.explainID = sr.ReadLine();
                    pNode.explainVN = sr.ReadLine();
                    pNode.explainIR = sr.ReadLine();
                    pNode.explainMY = sr.ReadLine();
                    pNode.task_type = intParser(sr.ReadLine());
                    pNode.task_v1 = intParser(sr.ReadLine());
                    pNode.task_v2 = intParser(sr.ReadLine());
                    pNode.reward_type = intParser(sr.ReadLine());
                    pNode.reward_v1 = intParser(sr.ReadLine());
                    // This line is kept as text and is not parsed.
                    pNode.googlecode = sr.ReadLine();
                    pNode.navi = intParser(sr.ReadLine());
                    pNode.tabCategory = intParser(sr.ReadLine());
                    pNode.groupid = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());

                    pNodes.list.Add(pNode);
                }

                FriendShipTaskDesc pNode2 = null;
                // Friendship task rows: five numbers, 14 titles and a nextidx, 20 lines in all.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new FriendShipTaskDesc();

                    pNode2.idx = intParser(sr.ReadLine());
                    pNode2.taskid = intParser(sr.ReadLine());
                    pNode2.count = intParser(sr.ReadLine());
                    pNode2.rewardtype = (RewardType)intParser(sr.ReadLine());
                    pNode2.rewardv1 = intParser(sr.ReadLine());

                    pNode2.titleKR = sr.ReadLine();
                    pNode2.titleUS = sr.ReadLine();
                    pNode2.titleJP = sr.ReadLine();
                    pNode2.titleCN = sr.ReadLine();
                    pNode2.titleTW = sr.ReadLine();
                    pNode2.titleDE = sr.ReadLine();
                    pNode2.titleFR = sr.ReadLine();
                    pNode2.titleRU = sr.ReadLine();
                    pNode2.titleES = sr.ReadLine();
                    pNode2.titlePT = sr.ReadLine();
                    pNode2.titleID = sr.ReadLine();
                    pNode2.titleVN = sr.ReadLine();
                    pNode2.titleIR = sr.ReadLine();
                    pNode2.titleMY = sr.ReadLine();

                    pNode2.nextidx = intParser(sr.ReadLine());

                    pNodes.recomms.Add(pNode2);
                }

                // Same layout as the section above. Position in the file alone sends these rows to
                // socialinvitations.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new FriendShipTaskDesc();

                    pNode2.idx = intParser(sr.ReadLine());
                    pNode2.taskid = intParser(sr.ReadLine());
                    pNode2.count = intParser(sr.ReadLine());
                    pNode2.rewardtype = (RewardType)intParser(sr.ReadLine());
                    pNode2.rewardv1 = intParser(sr.ReadLine());

                    pNode2.titleKR = sr.ReadLine();
                    pNode2.titleUS = sr.ReadLine();
                    pNode2.titleJP = sr.ReadLine();
                    pNode2.titleCN = sr.ReadLine();
                    pNode2.titleTW = sr.ReadLine();
                    pNode2.titleDE = sr.ReadLine();
                    pNode2.titleFR = sr.ReadLine();
                    pNode2.titleRU = sr.ReadLine();
                    pNode2.titleES = sr.ReadLine();
                    pNode2.titlePT = sr.ReadLine();
                    pNode2.titleID = sr.ReadLine();
                    pNode2.titleVN = sr.ReadLine();
                    pNode2.titleIR = sr.ReadLine();
                    pNode2.titleMY = sr.ReadLine();

                    pNode2.nextidx = intParser(sr.ReadLine());

                    pNodes.socialinvitations.Add(pNode2);
                }


                // Achievements reuse the mission record layout exactly, so a field change to one
                // layout must also go into the other.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;

                    pNode = new MissionTaskDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.category = (MissionJournalCategory)intParser(sr.ReadLine());
                    pNode.titleKR = sr.ReadLine();
                    pNode.titleUS = sr.ReadLine();
                    pNode.titleJP = sr.ReadLine();
                    pNode.titleCN = sr.ReadLine();
                    pNode.titleTW = sr.ReadLine();
                    pNode.titleDE = sr.ReadLine();
                    pNode.titleFR = sr.ReadLine();
                    pNode.titleRU = sr.ReadLine();
                    pNode.titleES = sr.ReadLine();
                    pNode.titlePT = sr.ReadLine();
                    pNode.titleID = sr.ReadLine();
                    pNode.titleVN = sr.ReadLine();
                    pNode.titleIR = sr.ReadLine();
                    pNode.titleMY = sr.ReadLine();
                    pNode.explainKR = sr.ReadLine();
                    pNode.explainUS = sr.ReadLine();
                    pNode.explainJP = sr.ReadLine();
                    pNode.explainCN = sr.ReadLine();
                    pNode.explainTW = sr.ReadLine();
                    pNode.explainDE = sr.ReadLine();
                    pNode.explainFR = sr.ReadLine();
                    pNode.explainRU = sr.ReadLine();
                    pNode.explainES = sr.ReadLine();
                    pNode.explainPT = sr.ReadLine();
                    pNode.explainID = sr.ReadLine();
                    pNode.explainVN = sr.ReadLine();
                    pNode.explainIR = sr.ReadLine();
                    pNode.explainMY = sr.ReadLine();
                    pNode.task_type = intParser(sr.ReadLine());
                    pNode.task_v1 = intParser(sr.ReadLine());
                    pNode.task_v2 = intParser(sr.ReadLine());
                    pNode.reward_type = intParser(sr.ReadLine());
                    pNode.reward_v1 = intParser(sr.ReadLine());
                    pNode.googlecode = sr.ReadLine();
                    pNode.navi = intParser(sr.ReadLine());
                    pNode.tabCategory = intParser(sr.ReadLine());
                    pNode.groupid = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());

                    pNodes.achievements.Add(pNode);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Lazily loads the mission table by either route. Exceptions reach the caller, and
    /// DestroyInstance clears the cache.
    /// </summary>
    public MissionTable MissionTable
    {
        get
        {
            if (_MissionTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _MissionTable = LoadMissionTable();
                }
                else
                {
                    _MissionTable = JsonConvert.DeserializeObject<MissionTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Mission.xlsx").ToString());
                }
            }

            return _MissionTable;
        }
    }
    #endregion

    #region 보조 스킬
    /// <summary>
    /// Parses the secondary hero skill asset. First come option rows of 3 lines: index, g_index and
    /// processor name. Then come skill rows of 36 lines: id, 14 names, 14 explanations and seven
    /// numbers.
    /// </summary>
    private SkillSecondaryHeroTable LoadSkillSecondaryHeroTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillSecondaryHero", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        SkillSecondaryHeroTable pNodes = new SkillSecondaryHeroTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SkillOptionDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SkillOptionDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.processorname = sr.ReadLine();

                    pNodes.optionlist.Add(pNode);
                }

                SkillDesc pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new SkillDesc();

                    pNode2.uidx = intParser(sr.ReadLine());

                    pNode2.skillnameKR = sr.ReadLine();
                    pNode2.skillnameUS = sr.ReadLine();
                    pNode2.skillnameJP = sr.ReadLine();
                    pNode2.skillnameCN = sr.ReadLine();
                    pNode2.skillnameTW = sr.ReadLine();
                    pNode2.skillnameDE = sr.ReadLine();
                    pNode2.skillnameFR = sr.ReadLine();
                    pNode2.skillnameRU = sr.ReadLine();
                    pNode2.skillnameES = sr.ReadLine();
                    pNode2.skillnamePT = sr.ReadLine();
                    pNode2.skillnameID = sr.ReadLine();
                    pNode2.skillnameVN = sr.ReadLine();
                    pNode2.skillnameIR = sr.ReadLine();
                    pNode2.skillnameMY = sr.ReadLine();

                    // A value occupies exactly one line, so line breaks inside a text are stored
                    // as '♧' and restored here. The primary hero skill parsers keep their
                    // explanations as stored.
                    pNode2.explainKR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainUS = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainJP = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainCN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainTW = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainDE = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainFR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainRU = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainES = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainPT = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainID = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainVN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainIR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainMY = sr.ReadLine().Replace('♧', '\n');

                    // The last seven fields hold the skill index, chance and time, and two option
                    // and power pairs.
                    pNode2.Skillidx = intParser(sr.ReadLine());
                    pNode2.skillchance = intParser(sr.ReadLine());
                    pNode2.skilltime = intParser(sr.ReadLine());
                    pNode2.optionidx = intParser(sr.ReadLine());
                    pNode2.skillpower = intParser(sr.ReadLine());
                    pNode2.optionidx2 = intParser(sr.ReadLine());
                    pNode2.skillpower2 = intParser(sr.ReadLine());

                    pNodes.skillList.Add(pNode2);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Monster secondary skills have the same option section, then 8-line numeric rows with no
    /// localized text.
    /// </summary>
    private SkillSecondaryMonsterTable LoadSkillSecondaryMonsterTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillSecondaryMonster", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        SkillSecondaryMonsterTable pNodes = new SkillSecondaryMonsterTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SkillOptionDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SkillOptionDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.processorname = sr.ReadLine();

                    pNodes.optionlist.Add(pNode);
                }

                SkillMonsterDesc pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new SkillMonsterDesc();

                    pNode2.uidx = intParser(sr.ReadLine());
                    pNode2.Skillidx = intParser(sr.ReadLine());
                    pNode2.skillchance = intParser(sr.ReadLine());
                    pNode2.skilltime = intParser(sr.ReadLine());
                    pNode2.optionidx = intParser(sr.ReadLine());
                    pNode2.skillpower = intParser(sr.ReadLine());
                    pNode2.optionidx2 = intParser(sr.ReadLine());
                    pNode2.skillpower2 = intParser(sr.ReadLine());

                    pNodes.skillList.Add(pNode2);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Primary hero skill rows are 33 lines: id, 14 names, 14 explanations, then chance, time,
    /// option and power. The explanations are not passed through the '♧' substitution.
    /// </summary>
    private SkillPrimaryHeroTable LoadSkillPrimaryHeroTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryHero", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        SkillPrimaryHeroTable pNodes = new SkillPrimaryHeroTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SkillOptionDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SkillOptionDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.processorname = sr.ReadLine();

                    pNodes.optionlist.Add(pNode);
                }

                SkillDesc pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new SkillDesc();

                    pNode2.uidx = intParser(sr.ReadLine());

                    pNode2.skillnameKR = sr.ReadLine();
                    pNode2.skillnameUS = sr.ReadLine();
                    pNode2.skillnameJP = sr.ReadLine();
                    pNode2.skillnameCN = sr.ReadLine();
                    pNode2.skillnameTW = sr.ReadLine();
                    pNode2.skillnameDE = sr.ReadLine();
                    pNode2.skillnameFR = sr.ReadLine();
                    pNode2.skillnameRU = sr.ReadLine();
                    pNode2.skillnameES = sr.ReadLine();
                    pNode2.skillnamePT = sr.ReadLine();
                    pNode2.skillnameID = sr.ReadLine();
                    pNode2.skillnameVN = sr.ReadLine();
                    pNode2.skillnameIR = sr.ReadLine();
                    pNode2.skillnameMY = sr.ReadLine();

                    pNode2.explainKR = sr.ReadLine();
                    pNode2.explainUS = sr.ReadLine();
                    pNode2.explainJP = sr.ReadLine();
                    pNode2.explainCN = sr.ReadLine();
                    pNode2.explainTW = sr.ReadLine();
                    pNode2.explainDE = sr.ReadLine();
                    pNode2.explainFR = sr.ReadLine();
                    pNode2.explainRU = sr.ReadLine();
                    pNode2.explainES = sr.ReadLine();
                    pNode2.explainPT = sr.ReadLine();
                    pNode2.explainID = sr.ReadLine();
                    pNode2.explainVN = sr.ReadLine();
                    pNode2.explainIR = sr.ReadLine();
                    pNode2.explainMY = sr.ReadLine();

                    pNode2.skillchance = intParser(sr.ReadLine());
                    pNode2.skilltime = intParser(sr.ReadLine());
                    pNode2.optionidx = intParser(sr.ReadLine());
                    pNode2.skillpower = intParser(sr.ReadLine());

                    pNodes.skillList.Add(pNode2);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// The second primary hero skill table also has 45-line rows. After names, explanations,
    /// option, time and power, it holds three BP groups: the base group with MaxBP, then the
    /// support and arena groups.
    /// </summary>
    private SkillPrimaryHeroTable2 LoadSkillPrimaryHeroTable2()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryHero2", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        SkillPrimaryHeroTable2 pNodes = new SkillPrimaryHeroTable2();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SkillOptionDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SkillOptionDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.processorname = sr.ReadLine();

                    pNodes.optionlist.Add(pNode);
                }

                SkillDesc pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new SkillDesc();

                    pNode2.uidx = intParser(sr.ReadLine());

                    pNode2.skillnameKR = sr.ReadLine();
                    pNode2.skillnameUS = sr.ReadLine();
                    pNode2.skillnameJP = sr.ReadLine();
                    pNode2.skillnameCN = sr.ReadLine();
                    pNode2.skillnameTW = sr.ReadLine();
                    pNode2.skillnameDE = sr.ReadLine();
                    pNode2.skillnameFR = sr.ReadLine();
                    pNode2.skillnameRU = sr.ReadLine();
                    pNode2.skillnameES = sr.ReadLine();
                    pNode2.skillnamePT = sr.ReadLine();
                    pNode2.skillnameID = sr.ReadLine();
                    pNode2.skillnameVN = sr.ReadLine();
                    pNode2.skillnameIR = sr.ReadLine();
                    pNode2.skillnameMY = sr.ReadLine();

                    pNode2.explainKR = sr.ReadLine();
                    pNode2.explainUS = sr.ReadLine();
                    pNode2.explainJP = sr.ReadLine();
                    pNode2.explainCN = sr.ReadLine();
                    pNode2.explainTW = sr.ReadLine();
                    pNode2.explainDE = sr.ReadLine();
                    pNode2.explainFR = sr.ReadLine();
                    pNode2.explainRU = sr.ReadLine();
                    pNode2.explainES = sr.ReadLine();
                    pNode2.explainPT = sr.ReadLine();
                    pNode2.explainID = sr.ReadLine();
                    pNode2.explainVN = sr.ReadLine();
                    pNode2.explainIR = sr.ReadLine();
                    pNode2.explainMY = sr.ReadLine();

                    pNode2.optionidx = intParser(sr.ReadLine());
                    pNode2.skilltime = intParser(sr.ReadLine());
                    pNode2.skillpower = intParser(sr.ReadLine());

                    // Five base BP values come first, then four each with the Sup and Arena
                    // prefixes. The order is fixed by the file.
                    pNode2.MaxBP = intParser(sr.ReadLine());
                    pNode2.BPTime = intParser(sr.ReadLine());
                    pNode2.AtkBP = intParser(sr.ReadLine());
                    pNode2.SkillBP = intParser(sr.ReadLine());
                    pNode2.ChargeBP = intParser(sr.ReadLine());

                    pNode2.SupBPTime = intParser(sr.ReadLine());
                    pNode2.SupAtkBP = intParser(sr.ReadLine());
                    pNode2.SupSkillBP = intParser(sr.ReadLine());
                    pNode2.SupChargeBP = intParser(sr.ReadLine());

                    pNode2.ArenaBPTime = intParser(sr.ReadLine());
                    pNode2.ArenaAtkBP = intParser(sr.ReadLine());
                    pNode2.ArenaSkillBP = intParser(sr.ReadLine());
                    pNode2.ArenaChargeBP = intParser(sr.ReadLine());

                    pNodes.skillList.Add(pNode2);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Primary monster skills have the option section, then 5-line numeric rows.
    /// </summary>
    private SkillPrimaryMonsterTable LoadSkillPrimaryMonsterTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryMonster", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        SkillPrimaryMonsterTable pNodes = new SkillPrimaryMonsterTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SkillOptionDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SkillOptionDesc();

                    pNode.idx = intParser(sr.ReadLine());
                    pNode.g_index = sr.ReadLine();
                    pNode.processorname = sr.ReadLine();

                    pNodes.optionlist.Add(pNode);
                }

                SkillMonsterDesc pNode2 = null;
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new SkillMonsterDesc();

                    pNode2.uidx = intParser(sr.ReadLine());
                    pNode2.skillchance = intParser(sr.ReadLine());
                    pNode2.skilltime = intParser(sr.ReadLine());
                    pNode2.optionidx = intParser(sr.ReadLine());
                    pNode2.skillpower = intParser(sr.ReadLine());

                    pNodes.skillList.Add(pNode2);
                }
            }
        }
        return pNodes;
    }


    /// <summary>
    /// Parses the defense mode asset into seven sections in order: spend costs, phases, spawn
    /// lists, monster abilities, rank rewards, join rewards and emblem shop products. Each starts
    /// with a count line like the other loaders.
    /// </summary>
    private DefenseModeTable LoadDefenseModeTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_DefenseMode", typeof(TextAsset)) as TextAsset;
        byte[] decodeDataBytes = asset.bytes;

        DefenseModeTable pNodes = new DefenseModeTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                SpendListDesc pNode = null;
                int readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new SpendListDesc();

                    // Spend rows hold a key, two costs and 14 popup texts with '♧' line breaks, 17
                    // lines in all.
                    pNode.keyv = sr.ReadLine();
                    pNode.byKeys = intParser(sr.ReadLine());
                    pNode.byDia = intParser(sr.ReadLine());

                    pNode.popstrKR = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrUS = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrJP = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrCN = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrTW = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrDE = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrFR = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrRU = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrES = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrPT = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrID = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrVN = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrIR = sr.ReadLine().Replace('♧', '\n');
                    pNode.popstrMY = sr.ReadLine().Replace('♧', '\n');

                    pNodes.spendList.Add(pNode);
                }


                DefenseWorld.PhaseDesc pNode2 = null;
                // Phase rows are 17 lines: the phase, map, round limit, six stat increases, a
                // start point, six camera values and the crystal HP.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new DefenseWorld.PhaseDesc();

                    pNode2.pIdx = intParser(sr.ReadLine());
                    pNode2.map_name = sr.ReadLine();
                    pNode2.maxRound = intParser(sr.ReadLine());

                    pNode2.IncAtk = intParser(sr.ReadLine());
                    pNode2.IncDef = intParser(sr.ReadLine());
                    pNode2.IncHp = intParser(sr.ReadLine());
                    pNode2.IncAtkstart = intParser(sr.ReadLine());
                    pNode2.IncDefstart = intParser(sr.ReadLine());
                    pNode2.IncHpstart = intParser(sr.ReadLine());

                    pNode2.startpoint = intParser(sr.ReadLine());
                    // Only the six camera values can be negative, so they go through
                    // signedintParser. Every other field here must be written unsigned.
                    pNode2.cameraDistanceM = signedintParser(sr.ReadLine());
                    pNode2.cameraHM = signedintParser(sr.ReadLine());
                    pNode2.cameraVM = signedintParser(sr.ReadLine());
                    pNode2.cameraDistanceA = signedintParser(sr.ReadLine());
                    pNode2.cameraHA = signedintParser(sr.ReadLine());
                    pNode2.cameraVA = signedintParser(sr.ReadLine());

                    pNode2.crystalHP = intParser(sr.ReadLine());

                    pNodes.phaseBasicList.Add(pNode2);
                }

                DefenseWorld.SpawnDesc pNode3 = null;
                // Spawn rows are 11 numeric lines, including a regen count and delay and a min and
                // max scale.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode3 = null;
                    pNode3 = new DefenseWorld.SpawnDesc();

                    pNode3.pIdx = intParser(sr.ReadLine());
                    pNode3.spawnOrder = intParser(sr.ReadLine());
                    pNode3.patternNomber = intParser(sr.ReadLine());
                    pNode3.useaxis = intParser(sr.ReadLine());
                    pNode3.mList = intParser(sr.ReadLine());
                    pNode3.regenCnt = intParser(sr.ReadLine());
                    pNode3.RegenDelay = intParser(sr.ReadLine());
                    pNode3.mType = intParser(sr.ReadLine());
                    pNode3.aiType = intParser(sr.ReadLine());
                    pNode3.scalemin = intParser(sr.ReadLine());
                    pNode3.sacalemax = intParser(sr.ReadLine());

                    pNodes.roundMonserSpawnList.Add(pNode3);
                }

                ServerCommon.CombatUnitAbilities pNode4 = null;
                // Monster ability rows are 14 lines. Unlike HeroTable, race, attack type and role
                // are stored as integers and cast to their enums.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode4 = null;
                    pNode4 = new CombatUnitAbilities();

                    pNode4.idx = intParser(sr.ReadLine());
                    pNode4.resname = sr.ReadLine();
                    pNode4.curHp = intParser(sr.ReadLine());
                    pNode4.maxHp = intParser(sr.ReadLine());
                    pNode4.dodgeC = intParser(sr.ReadLine());
                    pNode4.atkPW = intParser(sr.ReadLine());
                    pNode4.defPW = intParser(sr.ReadLine());
                    pNode4.skillprimary = intParser(sr.ReadLine());
                    pNode4.skillsecondary = intParser(sr.ReadLine());
                    pNode4.skillsecondaryChance = intParser(sr.ReadLine());
                    pNode4.race = (ServerCommon.RaceType)intParser(sr.ReadLine());
                    pNode4.atkType = (ServerCommon.HeroAttackType)intParser(sr.ReadLine());
                    pNode4.heroType = (ServerCommon.HeroCombatRoleType)intParser(sr.ReadLine());
                    pNode4.atkSPD = intParser(sr.ReadLine());

                    pNodes.monAbilList.Add(pNode4);
                }

                RankRewardExplainDesc pNode5 = null;
                // Rank reward rows are 44 lines: 14 rank texts with '♧' restored, then 14 reward
                // formats, 14 comments, a reward type and v1.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode5 = null;
                    pNode5 = new RankRewardExplainDesc();

                    pNode5.rankStringKR = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringUS = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringJP = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringCN = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringTW = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringDE = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringFR = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringRU = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringES = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringPT = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringID = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringVN = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringIR = sr.ReadLine().Replace('♧', '\n');
                    pNode5.rankStringMY = sr.ReadLine().Replace('♧', '\n');

                    pNode5.rewardFormatKR = sr.ReadLine();
                    pNode5.rewardFormatUS = sr.ReadLine();
                    pNode5.rewardFormatJP = sr.ReadLine();
                    pNode5.rewardFormatCN = sr.ReadLine();
                    pNode5.rewardFormatTW = sr.ReadLine();
                    pNode5.rewardFormatDE = sr.ReadLine();
                    pNode5.rewardFormatFR = sr.ReadLine();
                    pNode5.rewardFormatRU = sr.ReadLine();
                    pNode5.rewardFormatES = sr.ReadLine();
                    pNode5.rewardFormatPT = sr.ReadLine();
                    pNode5.rewardFormatID = sr.ReadLine();
                    pNode5.rewardFormatVN = sr.ReadLine();
                    pNode5.rewardFormatIR = sr.ReadLine();
                    pNode5.rewardFormatMY = sr.ReadLine();

                    pNode5.commentKR = sr.ReadLine();
                    pNode5.commentUS = sr.ReadLine();
                    pNode5.commentJP = sr.ReadLine();
                    pNode5.commentCN = sr.ReadLine();
                    pNode5.commentTW = sr.ReadLine();
                    pNode5.commentDE = sr.ReadLine();
                    pNode5.commentFR = sr.ReadLine();
                    pNode5.commentRU = sr.ReadLine();
                    pNode5.commentES = sr.ReadLine();
                    pNode5.commentPT = sr.ReadLine();
                    pNode5.commentID = sr.ReadLine();
                    pNode5.commentVN = sr.ReadLine();
                    pNode5.commentIR = sr.ReadLine();
                    pNode5.commentMY = sr.ReadLine();

                    pNode5.rewardtype = (ServerCommon.RewardType)(intParser(sr.ReadLine()));
                    pNode5.rewardv1 = intParser(sr.ReadLine());

                    pNodes.rankRewardsForClient.Add(pNode5);
                }

                JoinRewardExplainDesc pNode6 = null;
                // Join reward rows follow the same 44-line layout, but none of their texts get '♧'
                // replaced.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode6 = null;
                    pNode6 = new JoinRewardExplainDesc();

                    pNode6.joinStringKR = sr.ReadLine();
                    pNode6.joinStringUS = sr.ReadLine();
                    pNode6.joinStringJP = sr.ReadLine();
                    pNode6.joinStringCN = sr.ReadLine();
                    pNode6.joinStringTW = sr.ReadLine();
                    pNode6.joinStringDE = sr.ReadLine();
                    pNode6.joinStringFR = sr.ReadLine();
                    pNode6.joinStringRU = sr.ReadLine();
                    pNode6.joinStringES = sr.ReadLine();
                    pNode6.joinStringPT = sr.ReadLine();
                    pNode6.joinStringID = sr.ReadLine();
                    pNode6.joinStringVN = sr.ReadLine();
                    pNode6.joinStringIR = sr.ReadLine();
                    pNode6.joinStringMY = sr.ReadLine();

                    pNode6.rewardFormatKR = sr.ReadLine();
                    pNode6.rewardFormatUS = sr.ReadLine();
                    pNode6.rewardFormatJP = sr.ReadLine();
                    pNode6.rewardFormatCN = sr.ReadLine();
                    pNode6.rewardFormatTW = sr.ReadLine();
                    pNode6.rewardFormatDE = sr.ReadLine();
                    pNode6.rewardFormatFR = sr.ReadLine();
                    pNode6.rewardFormatRU = sr.ReadLine();
                    pNode6.rewardFormatES = sr.ReadLine();
                    pNode6.rewardFormatPT = sr.ReadLine();
                    pNode6.rewardFormatID = sr.ReadLine();
                    pNode6.rewardFormatVN = sr.ReadLine();
                    pNode6.rewardFormatIR = sr.ReadLine();
                    pNode6.rewardFormatMY = sr.ReadLine();

                    pNode6.commentKR = sr.ReadLine();
                    pNode6.commentUS = sr.ReadLine();
                    pNode6.commentJP = sr.ReadLine();
                    pNode6.commentCN = sr.ReadLine();
                    pNode6.commentTW = sr.ReadLine();
                    pNode6.commentDE = sr.ReadLine();
                    pNode6.commentFR = sr.ReadLine();
                    pNode6.commentRU = sr.ReadLine();
                    pNode6.commentES = sr.ReadLine();
                    pNode6.commentPT = sr.ReadLine();
                    pNode6.commentID = sr.ReadLine();
                    pNode6.commentVN = sr.ReadLine();
                    pNode6.commentIR = sr.ReadLine();
                    pNode6.commentMY = sr.ReadLine();

                    pNode6.rewardtype = (ServerCommon.RewardType)(intParser(sr.ReadLine()));
                    pNode6.rewardv1 = intParser(sr.ReadLine());


                    pNodes.joinRewardsForClient.Add(pNode6);
                }

                DefenseEmblemShopProductInfo pNode7 = null;
                // Emblem shop rows are 21 lines: product number, price, the product reward triple,
                // 14 explanations with '♧' restored, the cost type and an image name.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode7 = null;
                    pNode7 = new DefenseEmblemShopProductInfo();

                    pNode7.productno = intParser(sr.ReadLine());
                    pNode7.needpoint = intParser(sr.ReadLine());
                    pNode7.product_type = (ServerCommon.RewardType)intParser(sr.ReadLine());
                    pNode7.product_v1 = intParser(sr.ReadLine());
                    pNode7.product_v2 = intParser(sr.ReadLine());

                    pNode7.explainKR = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainUS = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainJP = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainCN = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainTW = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainDE = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainFR = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainRU = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainES = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainPT = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainID = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainVN = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainIR = sr.ReadLine().Replace('♧', '\n');
                    pNode7.explainMY = sr.ReadLine().Replace('♧', '\n');

                    pNode7.needtype = (ServerCommon.RewardType)(intParser(sr.ReadLine()));
                    pNode7.imagename = sr.ReadLine();

                    pNodes.shopList.Add(pNode7);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Parses the line-based collection asset. It holds four entry lists for heroes, equipment,
    /// runes and pets, a catalog of rewards, then four tab and group layouts. CollectionTable has
    /// no JSON route, so this parser always runs.
    /// </summary>
    private CollectionTable LoadCollectionTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Collection", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        CollectionTable pNodes = new CollectionTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                int readCount = intParser(sr.ReadLine());
                // Hero entries are 18 lines: group, hero id, array position, hide flag and 14
                // stories with '♧' restored.
                for (int i = 0; i < readCount; i++)
                {
                    HeroRaceCollectionNode pNode = new HeroRaceCollectionNode();

                    pNode.groupno = intParser(sr.ReadLine());
                    pNode.heroidx = intParser(sr.ReadLine());
                    pNode.arrayNo = intParser(sr.ReadLine());
                    pNode.herohide = intParser(sr.ReadLine());

                    pNode.heroStoryKR = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryUS = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryJP = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryCN = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryTW = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryDE = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryFR = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryRU = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryES = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryPT = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryID = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryVN = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryIR = sr.ReadLine().Replace('♧', '\n');
                    pNode.heroStoryMY = sr.ReadLine().Replace('♧', '\n');

                    pNodes.herolist.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                // Equipment entries are 20 lines: group, icon, grade, 14 names, rarity, item group
                // and array position.
                for (int i = 0; i < readCount; i++)
                {
                    EquipCommonCollectionInfo pNode2 = new EquipCommonCollectionInfo();

                    pNode2.groupno = intParser(sr.ReadLine());
                    pNode2.icon = sr.ReadLine();
                    pNode2.grade = intParser(sr.ReadLine());

                    pNode2.namesKR = sr.ReadLine();
                    pNode2.namesUS = sr.ReadLine();
                    pNode2.namesJP = sr.ReadLine();
                    pNode2.namesCN = sr.ReadLine();
                    pNode2.namesTW = sr.ReadLine();
                    pNode2.namesDE = sr.ReadLine();
                    pNode2.namesFR = sr.ReadLine();
                    pNode2.namesRU = sr.ReadLine();
                    pNode2.namesES = sr.ReadLine();
                    pNode2.namesPT = sr.ReadLine();
                    pNode2.namesID = sr.ReadLine();
                    pNode2.namesVN = sr.ReadLine();
                    pNode2.namesIR = sr.ReadLine();
                    pNode2.namesMY = sr.ReadLine();

                    pNode2.rarity = intParser(sr.ReadLine());
                    pNode2.itmgroupno = intParser(sr.ReadLine());
                    pNode2.arrayNo = intParser(sr.ReadLine());

                    pNodes.equiplist.Add(pNode2);
                }

                readCount = intParser(sr.ReadLine());
                // Rune entries are 19 lines, with five numbers before the 14 names rather than
                // after.
                for (int i = 0; i < readCount; i++)
                {
                    RuneCommonCollectionInfo pNode3 = new RuneCommonCollectionInfo();

                    pNode3.groupno = intParser(sr.ReadLine());
                    pNode3.icon = sr.ReadLine();
                    pNode3.mainAbilityIdx = intParser(sr.ReadLine());
                    pNode3.limithero = intParser(sr.ReadLine());
                    pNode3.arrayno = intParser(sr.ReadLine());

                    pNode3.namesKR = sr.ReadLine();
                    pNode3.namesUS = sr.ReadLine();
                    pNode3.namesJP = sr.ReadLine();
                    pNode3.namesCN = sr.ReadLine();
                    pNode3.namesTW = sr.ReadLine();
                    pNode3.namesDE = sr.ReadLine();
                    pNode3.namesFR = sr.ReadLine();
                    pNode3.namesRU = sr.ReadLine();
                    pNode3.namesES = sr.ReadLine();
                    pNode3.namesPT = sr.ReadLine();
                    pNode3.namesID = sr.ReadLine();
                    pNode3.namesVN = sr.ReadLine();
                    pNode3.namesIR = sr.ReadLine();
                    pNode3.namesMY = sr.ReadLine();

                    pNodes.runelist.Add(pNode3);
                }

                readCount = intParser(sr.ReadLine());
                // Pet entries mirror hero entries at 18 lines, with the pet id in place of the
                // hero id.
                for (int i = 0; i < readCount; i++)
                {
                    PetCollectionInfo pNode4 = new PetCollectionInfo();

                    pNode4.groupno = intParser(sr.ReadLine());
                    pNode4.petidx = intParser(sr.ReadLine());
                    pNode4.arrayNo = intParser(sr.ReadLine());
                    pNode4.pethide = intParser(sr.ReadLine());

                    pNode4.petStoryKR = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryUS = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryJP = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryCN = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryTW = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryDE = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryFR = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryRU = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryES = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryPT = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryID = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryVN = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryIR = sr.ReadLine().Replace('♧', '\n');
                    pNode4.petStoryMY = sr.ReadLine().Replace('♧', '\n');

                    pNodes.petlist.Add(pNode4);
                }

                readCount = intParser(sr.ReadLine());
                // Catalog rows are 8 numeric lines: category, sub id, set name, related number and
                // a reward type with three values.
                for (int i = 0; i < readCount; i++)
                {
                    CollectionCatalogInfo pNode5 = new CollectionCatalogInfo();

                    pNode5.cate = (ServerCommon.CollectionCategory)intParser(sr.ReadLine());
                    pNode5.colsubid = intParser(sr.ReadLine());
                    pNode5.setname = sr.ReadLine();
                    pNode5.relatedno = intParser(sr.ReadLine());
                    pNode5.reward.type = (RewardType)intParser(sr.ReadLine());
                    pNode5.reward.v1 = intParser(sr.ReadLine());
                    pNode5.reward.v2 = intParser(sr.ReadLine());
                    pNode5.reward.v3 = intParser(sr.ReadLine());

                    pNodes.collectionlist.Add(pNode5);
                }

                readCount = intParser(sr.ReadLine());
                // Equipment tab rows are 32 lines: tab index, 14 tab names, group number, 14 group
                // names, an equipment group list number and a jewel flag.
                for (int i = 0; i < readCount; i++)
                {
                    EquipCollectionExNode pNode6 = new EquipCollectionExNode();

                    pNode6.tabidx = intParser(sr.ReadLine());
                    pNode6.tabnameKR = sr.ReadLine();
                    pNode6.tabnameUS = sr.ReadLine();
                    pNode6.tabnameJP = sr.ReadLine();
                    pNode6.tabnameCN = sr.ReadLine();
                    pNode6.tabnameTW = sr.ReadLine();
                    pNode6.tabnameDE = sr.ReadLine();
                    pNode6.tabnameFR = sr.ReadLine();
                    pNode6.tabnameRU = sr.ReadLine();
                    pNode6.tabnameES = sr.ReadLine();
                    pNode6.tabnamePT = sr.ReadLine();
                    pNode6.tabnameID = sr.ReadLine();
                    pNode6.tabnameVN = sr.ReadLine();
                    pNode6.tabnameIR = sr.ReadLine();
                    pNode6.tabnameMY = sr.ReadLine();

                    pNode6.groupno = intParser(sr.ReadLine());
                    pNode6.groupnameKR = sr.ReadLine();
                    pNode6.groupnameUS = sr.ReadLine();
                    pNode6.groupnameJP = sr.ReadLine();
                    pNode6.groupnameCN = sr.ReadLine();
                    pNode6.groupnameTW = sr.ReadLine();
                    pNode6.groupnameDE = sr.ReadLine();
                    pNode6.groupnameFR = sr.ReadLine();
                    pNode6.groupnameRU = sr.ReadLine();
                    pNode6.groupnameES = sr.ReadLine();
                    pNode6.groupnamePT = sr.ReadLine();
                    pNode6.groupnameID = sr.ReadLine();
                    pNode6.groupnameVN = sr.ReadLine();
                    pNode6.groupnameIR = sr.ReadLine();
                    pNode6.groupnameMY = sr.ReadLine();

                    pNode6.equilistgroupno = intParser(sr.ReadLine());
                    pNode6.bJewel = intParser(sr.ReadLine());

                    pNodes.equipCollections.Add(pNode6);
                }

                readCount = intParser(sr.ReadLine());
                // Hero, rune and pet tab rows use the same layout without the jewel flag, 31 lines
                // each, ending in their own list number.
                for (int i = 0; i < readCount; i++)
                {
                    HeroCollectionExNode pNode7 = new HeroCollectionExNode();

                    pNode7.tabidx = intParser(sr.ReadLine());
                    pNode7.tabnameKR = sr.ReadLine();
                    pNode7.tabnameUS = sr.ReadLine();
                    pNode7.tabnameJP = sr.ReadLine();
                    pNode7.tabnameCN = sr.ReadLine();
                    pNode7.tabnameTW = sr.ReadLine();
                    pNode7.tabnameDE = sr.ReadLine();
                    pNode7.tabnameFR = sr.ReadLine();
                    pNode7.tabnameRU = sr.ReadLine();
                    pNode7.tabnameES = sr.ReadLine();
                    pNode7.tabnamePT = sr.ReadLine();
                    pNode7.tabnameID = sr.ReadLine();
                    pNode7.tabnameVN = sr.ReadLine();
                    pNode7.tabnameIR = sr.ReadLine();
                    pNode7.tabnameMY = sr.ReadLine();

                    pNode7.groupno = intParser(sr.ReadLine());
                    pNode7.groupnameKR = sr.ReadLine();
                    pNode7.groupnameUS = sr.ReadLine();
                    pNode7.groupnameJP = sr.ReadLine();
                    pNode7.groupnameCN = sr.ReadLine();
                    pNode7.groupnameTW = sr.ReadLine();
                    pNode7.groupnameDE = sr.ReadLine();
                    pNode7.groupnameFR = sr.ReadLine();
                    pNode7.groupnameRU = sr.ReadLine();
                    pNode7.groupnameES = sr.ReadLine();
                    pNode7.groupnamePT = sr.ReadLine();
                    pNode7.groupnameID = sr.ReadLine();
                    pNode7.groupnameVN = sr.ReadLine();
                    pNode7.groupnameIR = sr.ReadLine();
                    pNode7.groupnameMY = sr.ReadLine();

                    pNode7.herogrouplistno = intParser(sr.ReadLine());

                    pNodes.heroCollections.Add(pNode7);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    RuneCollectionExNode pNode8 = new RuneCollectionExNode();

                    pNode8.tabidx = intParser(sr.ReadLine());
                    pNode8.tabnameKR = sr.ReadLine();
                    pNode8.tabnameUS = sr.ReadLine();
                    pNode8.tabnameJP = sr.ReadLine();
                    pNode8.tabnameCN = sr.ReadLine();
                    pNode8.tabnameTW = sr.ReadLine();
                    pNode8.tabnameDE = sr.ReadLine();
                    pNode8.tabnameFR = sr.ReadLine();
                    pNode8.tabnameRU = sr.ReadLine();
                    pNode8.tabnameES = sr.ReadLine();
                    pNode8.tabnamePT = sr.ReadLine();
                    pNode8.tabnameID = sr.ReadLine();
                    pNode8.tabnameVN = sr.ReadLine();
                    pNode8.tabnameIR = sr.ReadLine();
                    pNode8.tabnameMY = sr.ReadLine();

                    pNode8.groupno = intParser(sr.ReadLine());
                    pNode8.groupnameKR = sr.ReadLine();
                    pNode8.groupnameUS = sr.ReadLine();
                    pNode8.groupnameJP = sr.ReadLine();
                    pNode8.groupnameCN = sr.ReadLine();
                    pNode8.groupnameTW = sr.ReadLine();
                    pNode8.groupnameDE = sr.ReadLine();
                    pNode8.groupnameFR = sr.ReadLine();
                    pNode8.groupnameRU = sr.ReadLine();
                    pNode8.groupnameES = sr.ReadLine();
                    pNode8.groupnamePT = sr.ReadLine();
                    pNode8.groupnameID = sr.ReadLine();
                    pNode8.groupnameVN = sr.ReadLine();
                    pNode8.groupnameIR = sr.ReadLine();
                    pNode8.groupnameMY = sr.ReadLine();

                    pNode8.rundgrouplistno = intParser(sr.ReadLine());

                    pNodes.runeCollections.Add(pNode8);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    PetCollectionExNode pNode9 = new PetCollectionExNode();

                    pNode9.tabidx = intParser(sr.ReadLine());
                    pNode9.tabnameKR = sr.ReadLine();
                    pNode9.tabnameUS = sr.ReadLine();
                    pNode9.tabnameJP = sr.ReadLine();
                    pNode9.tabnameCN = sr.ReadLine();
                    pNode9.tabnameTW = sr.ReadLine();
                    pNode9.tabnameDE = sr.ReadLine();
                    pNode9.tabnameFR = sr.ReadLine();
                    pNode9.tabnameRU = sr.ReadLine();
                    pNode9.tabnameES = sr.ReadLine();
                    pNode9.tabnamePT = sr.ReadLine();
                    pNode9.tabnameID = sr.ReadLine();
                    pNode9.tabnameVN = sr.ReadLine();
                    pNode9.tabnameIR = sr.ReadLine();
                    pNode9.tabnameMY = sr.ReadLine();

                    pNode9.groupno = intParser(sr.ReadLine());
                    pNode9.groupnameKR = sr.ReadLine();
                    pNode9.groupnameUS = sr.ReadLine();
                    pNode9.groupnameJP = sr.ReadLine();
                    pNode9.groupnameCN = sr.ReadLine();
                    pNode9.groupnameTW = sr.ReadLine();
                    pNode9.groupnameDE = sr.ReadLine();
                    pNode9.groupnameFR = sr.ReadLine();
                    pNode9.groupnameRU = sr.ReadLine();
                    pNode9.groupnameES = sr.ReadLine();
                    pNode9.groupnamePT = sr.ReadLine();
                    pNode9.groupnameID = sr.ReadLine();
                    pNode9.groupnameVN = sr.ReadLine();
                    pNode9.groupnameIR = sr.ReadLine();
                    pNode9.groupnameMY = sr.ReadLine();

                    pNode9.petgrouplistno = intParser(sr.ReadLine());

                    pNodes.petCollections.Add(pNode9);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// Lazily loads the first primary hero skill table. DestroyInstance does not clear this cache,
    /// so it stays for the component's life once loaded.
    /// </summary>
    public SkillPrimaryHeroTable SkillPrimaryHeroTable
    {
        get
        {
            if (_SkillPrimaryHeroTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _SkillPrimaryHeroTable = LoadSkillPrimaryHeroTable();
                }
                else
                {
                    _SkillPrimaryHeroTable = JsonConvert.DeserializeObject<SkillPrimaryHeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryHero.xlsx").ToString());
                }
            }

            return _SkillPrimaryHeroTable;
        }
    }
    /// <summary>
    /// Second primary hero skill table, loaded like the first. It is also left in place by
    /// DestroyInstance.
    /// </summary>
    public SkillPrimaryHeroTable2 SkillPrimaryHeroTable2
    {
        get
        {
            if (_SkillPrimaryHeroTable2 == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _SkillPrimaryHeroTable2 = LoadSkillPrimaryHeroTable2();
                }
                else
                {
                    _SkillPrimaryHeroTable2 = JsonConvert.DeserializeObject<SkillPrimaryHeroTable2>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryHero2.xlsx").ToString());
                }
            }

            return _SkillPrimaryHeroTable2;
        }
    }

    /// <summary>
    /// Primary monster skill table by either route. It is not reset by DestroyInstance.
    /// </summary>
    public SkillPrimaryMonsterTable SkillPrimaryMonsterTable
    {
        get
        {
            if (_SkillPrimaryMonsterTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _SkillPrimaryMonsterTable = LoadSkillPrimaryMonsterTable();
                }
                else
                {
                    _SkillPrimaryMonsterTable = JsonConvert.DeserializeObject<SkillPrimaryMonsterTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillPrimaryMonster.xlsx").ToString());
                }
            }

            return _SkillPrimaryMonsterTable;
        }
    }
    /// <summary>
    /// Secondary hero skill table by either route. Unlike the primary ones, DestroyInstance clears
    /// it.
    /// </summary>
    public SkillSecondaryHeroTable SkillSecondaryHeroTable
    {
        get
        {
            if (_SkillSecondaryHeroTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _SkillSecondaryHeroTable = LoadSkillSecondaryHeroTable();
                }
                else
                {
                    _SkillSecondaryHeroTable = JsonConvert.DeserializeObject<SkillSecondaryHeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillSecondaryHero.xlsx").ToString());
                }
            }

            return _SkillSecondaryHeroTable;
        }
    }


    /// <summary>
    /// Secondary monster skill table by either route, cleared by DestroyInstance.
    /// </summary>
    public SkillSecondaryMonsterTable SkillSecondaryMonsterTable
    {
        get
        {
            if (_SkillSecondaryMonsterTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _SkillSecondaryMonsterTable = LoadSkillSecondaryMonsterTable();
                }
                else
                {
                    _SkillSecondaryMonsterTable = JsonConvert.DeserializeObject<SkillSecondaryMonsterTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillSecondaryMonster.xlsx").ToString());
                }
            }

            return _SkillSecondaryMonsterTable;
        }
    }
    /// <summary>
    /// Team buff table from JSON. After deserializing, MakeUniqueBuffCList runs once per load, so a
    /// table reloaded after DestroyInstance gets the derived list built again.
    /// </summary>
    public TeamBuffTable TeamBuffTable
    {
        get
        {
            if (_TeamBuffTable == null)
            {
                _TeamBuffTable = JsonConvert.DeserializeObject<TeamBuffTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_TeamBuff.xlsx").ToString());

                //팀 보너스를 만든다.
                _TeamBuffTable.MakeUniqueBuffCList();
            }

            return _TeamBuffTable;
        }
    }

    /// <summary>
    /// Player buff table. MakeMessageBoxTitle reads potion names from it through GetBuffPotionInfo.
    /// </summary>
    public PlayerBuffTable PlayerBuffTable
    {
        get
        {
            if (_PlayerBuffTable == null)
            {
                _PlayerBuffTable = JsonConvert.DeserializeObject<PlayerBuffTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_PlayerBuffs.xlsx").ToString());
            }

            return _PlayerBuffTable;
        }
    }

    /// <summary>
    /// Always parsed from the line-based asset, whatever bBinaryTableLoad says. A missing asset
    /// throws to the caller.
    /// </summary>
    public CollectionTable CollectionTable
    {
        get
        {
            if (_CollectionTable == null)
            {
                _CollectionTable = LoadCollectionTable();
            }

            return _CollectionTable;
        }
    }

    /// <summary>
    /// Set item table from JSON. GetHeroRealAtkSPD passes it to GetTotalAbility alongside the
    /// equipment and jewel tables.
    /// </summary>
    public SetItemTable SetItemTable
    {
        get
        {
            if (_SetItemTable == null)
            {
                _SetItemTable = JsonConvert.DeserializeObject<SetItemTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SetItem.xlsx").ToString());
            }

            return _SetItemTable;
        }
    }

    /// <summary>
    /// Reward list for adventure levels. It loads the asset named DataTable_Dungeons_RewardList,
    /// without the .xlsx suffix the other JSON getters use.
    /// </summary>
    public AdventureLevelRewardTable AdventureLevelRewardTable
    {
        get
        {
            if (_AdventureLevelRewardTable == null)
            {
                _AdventureLevelRewardTable = JsonConvert.DeserializeObject<AdventureLevelRewardTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Dungeons_RewardList").ToString());
            }

            return _AdventureLevelRewardTable;
        }
    }
    /// <summary>
    /// Equipment crafting plans from JSON, loaded on first read and cleared by DestroyInstance.
    /// </summary>
    public EquipCraftingPlanTable EquipCraftingPlanTable
    {
        get
        {
            if (_EquipCraftingPlanTable == null)
            {
                _EquipCraftingPlanTable = JsonConvert.DeserializeObject<EquipCraftingPlanTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_EquipCraftingPlan.xlsx").ToString());
            }

            return _EquipCraftingPlanTable;
        }
    }

    /// <summary>
    /// Arena table from JSON, loaded on first read and cleared by DestroyInstance.
    /// </summary>
    public ArenaTable ArenaTable
    {
        get
        {
            if (_ArenaTable == null)
            {
                _ArenaTable = JsonConvert.DeserializeObject<ArenaTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Arena.xlsx").ToString());
            }

            return _ArenaTable;
        }
    }

    /// <summary>
    /// Parses the line-based scenario asset: event bases of 4 lines, then script lines of 34 lines.
    /// </summary>
    private ScenarioTable LoadScenarioTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Scenario", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        ScenarioTable pNodes = new ScenarioTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                ScenarioEventDesc pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new ScenarioEventDesc();

                    pNode.midx = intParser(sr.ReadLine());
                    pNode.stage = intParser(sr.ReadLine());
                    pNode.evTiming = sr.ReadLine();
                    pNode.BackImage = sr.ReadLine();

                    pNodes.baselist.Add(pNode);

                }
                ScenarioEventScript pNode2 = null;
                // Script rows hold the event id, order, two position fields, an extra value, the
                // NPC, 14 messages with '♧' restored, then 14 NPC names.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new ScenarioEventScript();

                    pNode2.midx = intParser(sr.ReadLine());
                    pNode2.order = intParser(sr.ReadLine());
                    pNode2.position = sr.ReadLine();
                    pNode2.positionEx = sr.ReadLine();
                    pNode2.valueEx = sr.ReadLine();
                    pNode2.npc = sr.ReadLine();
                    pNode2.messageKR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageUS = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageJP = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageCN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageTW = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageDE = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageFR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageRU = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageES = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messagePT = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageID = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageVN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageIR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.messageMY = sr.ReadLine().Replace('♧', '\n');
                    // NPC names start with US and then KR. This is the reverse of the KR-first
                    // order used everywhere else in the file, and it must be kept to match the
                    // asset.
                    pNode2.npc_nameUS = sr.ReadLine();
                    pNode2.npc_nameKR = sr.ReadLine();
                    pNode2.npc_nameJP = sr.ReadLine();
                    pNode2.npc_nameCN = sr.ReadLine();
                    pNode2.npc_nameTW = sr.ReadLine();
                    pNode2.npc_nameDE = sr.ReadLine();
                    pNode2.npc_nameFR = sr.ReadLine();
                    pNode2.npc_nameRU = sr.ReadLine();
                    pNode2.npc_nameES = sr.ReadLine();
                    pNode2.npc_namePT = sr.ReadLine();
                    pNode2.npc_nameID = sr.ReadLine();
                    pNode2.npc_nameVN = sr.ReadLine();
                    pNode2.npc_nameIR = sr.ReadLine();
                    pNode2.npc_nameMY = sr.ReadLine();

                    pNodes.msglist.Add(pNode2);
                }
            }
        }
        return pNodes;
    }
    /// <summary>
    /// Lazily loads the scenario table by either route, with no catch.
    /// </summary>
    public ScenarioTable ScenarioTable
    {
        get
        {
            if (_ScenarioTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _ScenarioTable = LoadScenarioTable();
                }
                else
                {
                    _ScenarioTable = JsonConvert.DeserializeObject<ScenarioTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Scenario.xlsx").ToString());
                }
            }

            return _ScenarioTable;
        }
    }

    /// <summary>
    /// Mail title formats from the DataTable_MessageBoxContents asset. MakeMessageBoxTitle finds a
    /// row by category and reward type and uses its format string.
    /// </summary>
    public MessageBoxStringFormatTable MessageBoxStringFormatTable
    {
        get
        {
            if (_MessageBoxStringFormatTable == null)
            {
                _MessageBoxStringFormatTable = JsonConvert.DeserializeObject<MessageBoxStringFormatTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_MessageBoxContents.xlsx").ToString());
            }

            return _MessageBoxStringFormatTable;
        }
    }

    /// <summary>
    /// Player level rows. GetSupportCnt searches them, and GetMinLvOfSupport sorts their list in
    /// place.
    /// </summary>
    public PlayerStatusTable PlayerStatusTable
    {
        get
        {
            if (_PlayerStatusTable == null)
            {
                _PlayerStatusTable = JsonConvert.DeserializeObject<PlayerStatusTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_PlayerStatus.xlsx").ToString());
            }

            return _PlayerStatusTable;
        }
    }

    /// <summary>
    /// Parses the line-based text filter asset into six one-line-per-entry lists in order: chat,
    /// chat JP, chat CN, chat TW, names, and a second name list. An entry is a whole line, so a
    /// filtered word cannot contain a line break.
    /// </summary>
    private AbuseTextFilterTable LoadAbuseTextFilterTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_AbuseText", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        AbuseTextFilterTable pNodes = new AbuseTextFilterTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                AbuseTextFilter pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();

                    pNode.ftext = sr.ReadLine();

                    pNodes.chatFilterList.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();

                    pNode.ftext = sr.ReadLine();

                    pNodes.chatFilterListJP.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();

                    pNode.ftext = sr.ReadLine();

                    pNodes.chatFilterListCN.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();
                    pNode.ftext = sr.ReadLine();
                    pNodes.chatFilterListTW.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();

                    pNode.ftext = sr.ReadLine();

                    pNodes.nameList.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new AbuseTextFilter();

                    pNode.ftext = sr.ReadLine();

                    pNodes.nameList2.Add(pNode);
                }
            }
        }
        return pNodes;
    }
    /// <summary>
    /// Lazily loads the filter lists by either route. Exceptions reach the caller.
    /// </summary>
    public AbuseTextFilterTable AbuseTextFilterTable
    {
        get
        {
            if (_AbuseTextFilterTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _AbuseTextFilterTable = LoadAbuseTextFilterTable();
                }
                else
                {
                    _AbuseTextFilterTable = JsonConvert.DeserializeObject<AbuseTextFilterTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_AbuseText.xlsx").ToString());
                }
            }

            return _AbuseTextFilterTable;
        }
    }

    /// <summary>
    /// Festival table from JSON, with no catch, cleared by DestroyInstance.
    /// </summary>
    public RaiseFestivalTable RaiseFestivalTable //프로모션
    {
        get
        {
            if (_RaiseFestivalTable == null)
            {
                _RaiseFestivalTable = JsonConvert.DeserializeObject<RaiseFestivalTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RaiseFestival.xlsx").ToString());
            }

            return _RaiseFestivalTable;
        }
    }

    /// <summary>
    /// Error notices. GetErrorMsgWithInt catches failures from this load and turns them into
    /// "Unknown Error" text.
    /// </summary>
    public ErrorMsgTable ErrorMsgTable //에러 메세지
    {
        get
        {
            if (_ErrorMsgTable == null)
            {
                _ErrorMsgTable = JsonConvert.DeserializeObject<ErrorMsgTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ErrorMsg.xlsx").ToString());
            }

            return _ErrorMsgTable;
        }
    }

    /// <summary>
    /// AI hero data from the DataTable_BossRaidAIHero asset. DestroyInstance does not clear it.
    /// </summary>
    public BossRaidAIHero BossRaidAITable //보스레이드
    {
        get
        {
            if (_BossRaidAITable == null)
            {
                _BossRaidAITable = JsonConvert.DeserializeObject<BossRaidAIHero>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BossRaidAIHero.xlsx").ToString());
            }

            return _BossRaidAITable;
        }
    }
    /// <summary>
    /// Hero draw data from the DataTable_Shop_PickHero asset, cleared by DestroyInstance.
    /// </summary>
    public PickHeroTable PickHeroTable //가챠
    {
        get
        {
            if (_PickHeroTable == null)
            {
                _PickHeroTable = JsonConvert.DeserializeObject<PickHeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_PickHero.xlsx").ToString());
            }

            return _PickHeroTable;
        }
    }
    /// <summary>
    /// Equipment draw data from the DataTable_Shop_PickEquipments asset, cleared by
    /// DestroyInstance.
    /// </summary>
    public PickEquipTable PickEquipTable //가챠
    {
        get
        {
            if (_PickEquipTable == null)
            {
                _PickEquipTable = JsonConvert.DeserializeObject<PickEquipTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_PickEquipments.xlsx").ToString());
            }

            return _PickEquipTable;
        }
    }
   
    /// <summary>
    /// The event dungeon list loads from an asset whose name starts with EventTable_ rather than
    /// DataTable_.
    /// </summary>
    public EventDungeonTable EventDungeonTable
    {
        get
        {
            if (_EventDungeonTable == null)
            {
                _EventDungeonTable = JsonConvert.DeserializeObject<EventDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("EventTable_EventDungeon_DungeonList.xlsx").ToString());
            }

            return _EventDungeonTable;
        }
    }

    /// <summary>
    /// Lazily loads the defense mode table by either route. The line-based route parses seven
    /// sections.
    /// </summary>
    public DefenseModeTable DefenseModeTable
    {
        get
        {
            if (_DefenseModeTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _DefenseModeTable = LoadDefenseModeTable();
                }
                else
                {
                    _DefenseModeTable = JsonConvert.DeserializeObject<DefenseModeTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_DefenseMode.xlsx").ToString());
                }
            }

            return _DefenseModeTable;
        }
    }

    /// <summary>
    /// Guild table from JSON, cached until DestroyInstance.
    /// </summary>
    public GuildTable GuildTable
    {
        get
        {
            if (_GuildTable == null)
            {
                _GuildTable = JsonConvert.DeserializeObject<GuildTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Guild.xlsx").ToString());
            }

            return _GuildTable;
        }
    }

    /// <summary>
    /// Chat table from JSON, cached until DestroyInstance.
    /// </summary>
    public ChatTable ChatTable
    {
        get
        {
            if (_ChatTable == null)
            {
                _ChatTable = JsonConvert.DeserializeObject<ChatTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Chat.xlsx").ToString());

            }

            return _ChatTable;
        }
    }

    /// <summary>
    /// Hero division table from JSON, cached until DestroyInstance.
    /// </summary>
    public HeroDivisionTable HeroDivisionTable
    {
        get
        {
            if (_HeroDivisionTable == null)
            {
                _HeroDivisionTable = JsonConvert.DeserializeObject<HeroDivisionTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroDivision.xlsx").ToString());
            }

            return _HeroDivisionTable;
        }
    }

    /// <summary>
    /// Guild raid table from JSON, cached until DestroyInstance.
    /// </summary>
    public GuildRaidTable GuildRaidTable
    {
        get
        {
            if (_GuildRaidTable == null)
            {
                _GuildRaidTable = JsonConvert.DeserializeObject<GuildRaidTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuildRaid.xlsx").ToString());
            }

            return _GuildRaidTable;
        }
    }

    /// <summary>
    /// Parses the line-based rune asset into nine sections in order: basic info, option rules, main
    /// option maps, option hero limits, option group rules, appearance, evolution, upgrade accrual
    /// and upgrade prices.
    /// </summary>
    private RuneTable LoadRuneTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Rune", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        RuneTable pNodes = new RuneTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                RuneTable.BasicInfo pNode = null;
                // Basic info rows are 25 lines: ten numbers including two price types cast to
                // RewardType, 14 explanations and howtoget.
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.runeGrade = intParser(sr.ReadLine());
                    pNode.rarity = intParser(sr.ReadLine());
                    pNode.sellprice = intParser(sr.ReadLine());
                    pNode.transprice = intParser(sr.ReadLine());
                    pNode.transpricetype = (RewardType)intParser(sr.ReadLine());
                    pNode.composegold = intParser(sr.ReadLine());
                    pNode.revisegem = intParser(sr.ReadLine());
                    pNode.changepricetype = (RewardType)intParser(sr.ReadLine());
                    pNode.changeprice = intParser(sr.ReadLine());
                    pNode.explainsKR = sr.ReadLine();
                    pNode.explainsUS = sr.ReadLine();
                    pNode.explainsJP = sr.ReadLine();
                    pNode.explainsCN = sr.ReadLine();
                    pNode.explainsTW = sr.ReadLine();
                    pNode.explainsDE = sr.ReadLine();
                    pNode.explainsFR = sr.ReadLine();
                    pNode.explainsRU = sr.ReadLine();
                    pNode.explainsES = sr.ReadLine();
                    pNode.explainsPT = sr.ReadLine();
                    pNode.explainsID = sr.ReadLine();
                    pNode.explainsVN = sr.ReadLine();
                    pNode.explainsIR = sr.ReadLine();
                    pNode.explainsMY = sr.ReadLine();
                    pNode.howtoget = intParser(sr.ReadLine());

                    pNodes.RuneBasicInfoList.Add(pNode);
                }

                RuneTable.OptionRules pNode2 = null;
                // Option rules are 21 lines: five fields, 14 explanations with '♧' restored, a
                // position type and a PvP flag.
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode2 = null;
                    pNode2 = new RuneTable.OptionRules();

                    pNode2.optIdx = intParser(sr.ReadLine());
                    pNode2.heroLimit = intParser(sr.ReadLine());
                    pNode2.optcategory = intParser(sr.ReadLine());
                    pNode2.cua_attr = sr.ReadLine();
                    pNode2.mod_attr = sr.ReadLine();

                    pNode2.explainsKR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsUS = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsJP = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsCN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsTW = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsDE = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsFR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsRU = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsES = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsPT = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsID = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsVN = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsIR = sr.ReadLine().Replace('♧', '\n');
                    pNode2.explainsMY = sr.ReadLine().Replace('♧', '\n');

                    pNode2.combatpostype = sr.ReadLine();
                    pNode2.applypvp = intParser(sr.ReadLine());

                    pNodes.RuneOptRules.Add(pNode2);
                }

                RuneTable.MainOptMapsInfo pNode3 = null;
                // Main option maps are 16 lines. MakeMessageBoxTitle matches rune mail against
                // their optcategory to get the option name.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode3 = null;
                    pNode3 = new RuneTable.MainOptMapsInfo();

                    pNode3.optcategory = intParser(sr.ReadLine());
                    pNode3.optIdx = intParser(sr.ReadLine());

                    pNode3.nameKR = sr.ReadLine();
                    pNode3.nameUS = sr.ReadLine();
                    pNode3.nameJP = sr.ReadLine();
                    pNode3.nameCN = sr.ReadLine();
                    pNode3.nameTW = sr.ReadLine();
                    pNode3.nameDE = sr.ReadLine();
                    pNode3.nameFR = sr.ReadLine();
                    pNode3.nameRU = sr.ReadLine();
                    pNode3.nameES = sr.ReadLine();
                    pNode3.namePT = sr.ReadLine();
                    pNode3.nameID = sr.ReadLine();
                    pNode3.nameVN = sr.ReadLine();
                    pNode3.nameIR = sr.ReadLine();
                    pNode3.nameMY = sr.ReadLine();

                    pNodes.MainOptMaps.Add(pNode3);
                }

                RuneTable.OptHeroLimits pNode4 = null;
                // Hero limit rows are two numbers: a hero id and the option it limits.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode4 = null;
                    pNode4 = new RuneTable.OptHeroLimits();

                    pNode4.heroIdx = intParser(sr.ReadLine());
                    pNode4.optIdx = intParser(sr.ReadLine());

                    pNodes.RuneOptHeroLimits.Add(pNode4);
                }

                RuneTable.OptGroupRules pNode5 = null;
                // Group rules are 5 numbers. The last two are the option number and its creation
                // rate.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode5 = null;
                    pNode5 = new RuneTable.OptGroupRules();

                    pNode5.runeIdx = intParser(sr.ReadLine());
                    pNode5.groupNo = intParser(sr.ReadLine());
                    pNode5.orderid = intParser(sr.ReadLine());
                    pNode5.createOptionNo = intParser(sr.ReadLine());
                    pNode5.createOptionRate = intParser(sr.ReadLine());

                    pNodes.RuneOptionGroupRules.Add(pNode5);
                }

                RuneTable.AppearInfo pNode6 = null;
                // Appearance rows are 50 lines: rune and hero ids, six image names, then 14 names,
                // 14 explanations and 14 hero-only texts.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode6 = null;
                    pNode6 = new RuneTable.AppearInfo();

                    pNode6.runeIdx = intParser(sr.ReadLine());
                    pNode6.matchHeroIdx = intParser(sr.ReadLine());
                    pNode6.uImageATK = sr.ReadLine();
                    pNode6.uImageDEF = sr.ReadLine();
                    pNode6.uImageHP = sr.ReadLine();
                    pNode6.dImageATK = sr.ReadLine();
                    pNode6.dImageDEF = sr.ReadLine();
                    pNode6.dImageHP = sr.ReadLine();

                    pNode6.nameKR = sr.ReadLine();
                    pNode6.nameUS = sr.ReadLine();
                    pNode6.nameJP = sr.ReadLine();
                    pNode6.nameCN = sr.ReadLine();
                    pNode6.nameTW = sr.ReadLine();
                    pNode6.nameDE = sr.ReadLine();
                    pNode6.nameFR = sr.ReadLine();
                    pNode6.nameRU = sr.ReadLine();
                    pNode6.nameES = sr.ReadLine();
                    pNode6.namePT = sr.ReadLine();
                    pNode6.nameID = sr.ReadLine();
                    pNode6.nameVN = sr.ReadLine();
                    pNode6.nameIR = sr.ReadLine();
                    pNode6.nameMY = sr.ReadLine();

                    pNode6.explainKR = sr.ReadLine();
                    pNode6.explainUS = sr.ReadLine();
                    pNode6.explainJP = sr.ReadLine();
                    pNode6.explainCN = sr.ReadLine();
                    pNode6.explainTW = sr.ReadLine();
                    pNode6.explainDE = sr.ReadLine();
                    pNode6.explainFR = sr.ReadLine();
                    pNode6.explainRU = sr.ReadLine();
                    pNode6.explainES = sr.ReadLine();
                    pNode6.explainPT = sr.ReadLine();
                    pNode6.explainID = sr.ReadLine();
                    pNode6.explainVN = sr.ReadLine();
                    pNode6.explainIR = sr.ReadLine();
                    pNode6.explainMY = sr.ReadLine();

                    pNode6.heroOnlyKR = sr.ReadLine();
                    pNode6.heroOnlyUS = sr.ReadLine();
                    pNode6.heroOnlyJP = sr.ReadLine();
                    pNode6.heroOnlyCN = sr.ReadLine();
                    pNode6.heroOnlyTW = sr.ReadLine();
                    pNode6.heroOnlyDE = sr.ReadLine();
                    pNode6.heroOnlyFR = sr.ReadLine();
                    pNode6.heroOnlyRU = sr.ReadLine();
                    pNode6.heroOnlyES = sr.ReadLine();
                    pNode6.heroOnlyPT = sr.ReadLine();
                    pNode6.heroOnlyID = sr.ReadLine();
                    pNode6.heroOnlyVN = sr.ReadLine();
                    pNode6.heroOnlyIR = sr.ReadLine();
                    pNode6.heroOnlyMY = sr.ReadLine();



                    pNodes.RuneAppearInfo.Add(pNode6);
                }

                RuneTable.Evolution pNode7 = null;
                // Evolution rows are 2 numbers: a rune count and its upgrade rate.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode7 = null;
                    pNode7 = new RuneTable.Evolution();

                    pNode7.RuneCnt = intParser(sr.ReadLine());
                    pNode7.RuneUpRate = intParser(sr.ReadLine());

                    pNodes.RuneEvolution.Add(pNode7);
                }

                RuneTable.RuneUpgradeAccrueInfo pNode8 = null;
                // Accrual rows are 3 numbers: the target rune, the material rune and the
                // percentage it adds.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode8 = null;
                    pNode8 = new RuneTable.RuneUpgradeAccrueInfo();

                    pNode8.runeidx = intParser(sr.ReadLine());
                    pNode8.material_runeidx = intParser(sr.ReadLine());
                    pNode8.pecent = intParser(sr.ReadLine());

                    pNodes.RuneUpgrade.Add(pNode8);
                }

                RuneTable.RuneUpgradePriceInfo pNode9 = null;
                // Price rows are 7 numbers: a percentage and its maximum, then a spend reward type
                // with three values.
                readCount = intParser(sr.ReadLine());
                for (int i = 0; i < readCount; i++)
                {
                    pNode9 = null;
                    pNode9 = new RuneTable.RuneUpgradePriceInfo(); ;

                    pNode9.runeidx = intParser(sr.ReadLine());
                    pNode9.acc_percent = intParser(sr.ReadLine());
                    pNode9.max_accpercent = intParser(sr.ReadLine());

                    pNode9.evolution_spendtype = (RewardType)intParser(sr.ReadLine());
                    pNode9.evolution_spendv1 = intParser(sr.ReadLine());
                    pNode9.evolution_spendv2 = intParser(sr.ReadLine());
                    pNode9.evolution_spendv3 = intParser(sr.ReadLine());

                    pNodes.RuneUpgradeInfo.Add(pNode9);
                }

            }
        }
        return pNodes;
    }


    /// <summary>
    /// Lazily loads the rune table by either route. MakeMessageBoxTitle reads its MainOptMaps for
    /// rune mail.
    /// </summary>
    public RuneTable RuneTable
    {
        get
        {
            if (_RuneTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _RuneTable = LoadRuneTable();
                }
                else
                {
                    _RuneTable = JsonConvert.DeserializeObject<RuneTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Rune.xlsx").ToString());
                }
            }

            return _RuneTable;
        }
    }

    /// <summary>
    /// Dungeon sweep table from the DataTable_Dungeons_Sweep asset, JSON only.
    /// </summary>
    public DungeonSweepTable DungeonSweepTable
    {
        get
        {
            if (_DungeonSweepTable == null)
            {
                _DungeonSweepTable = JsonConvert.DeserializeObject<DungeonSweepTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Dungeons_Sweep.xlsx").ToString());
            }

            return _DungeonSweepTable;
        }
    }

    /// <summary>
    /// Guild war table from JSON, cleared by DestroyInstance.
    /// </summary>
    public GuildWarTable GuildWarTable
    {
        get
        {
            if (_GuildWarTable == null)
            {
                _GuildWarTable = JsonConvert.DeserializeObject<GuildWarTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuildWar.xlsx").ToString());
            }

            return _GuildWarTable;
        }
    }

    /// <summary>
    /// Direct purchase table from JSON, cleared by DestroyInstance.
    /// </summary>
    public DirectBuyTable DirectBuyTable
    {
        get
        {
            if (_DirectBuyTable == null)
            {
                _DirectBuyTable = JsonConvert.DeserializeObject<DirectBuyTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_DirectBuy.xlsx").ToString());
            }

            return _DirectBuyTable;
        }
    }

    /// <summary>
    /// Parses the rare rune rules asset into six sections of identical 5-line rows: rune, order,
    /// option and a min and max value. Position alone decides the list, so the first section fills
    /// rare_1 and the sixth fills rare_6.
    /// </summary>
    private RuneRareRulesTable LoadRuneRareRulesTable()
    {
        TextAsset asset = ManagerCS.instance.Asset_Datas[88].Load("DataTable_Rune_RareRules_001", typeof(TextAsset)) as TextAsset;

        byte[] decodeDataBytes = asset.bytes;

        RuneRareRulesTable pNodes = new RuneRareRulesTable();
        using (MemoryStream ms = new MemoryStream(decodeDataBytes))
        {
            using (StreamReader sr = new StreamReader(ms))
            {
                RuneRareRulesTable.BasicInfo pNode = null;
                int readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_1.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_2.Add(pNode);
                }
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_3.Add(pNode);
                }
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_4.Add(pNode);
                }
                
                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_5.Add(pNode);
                }

                readCount = intParser(sr.ReadLine());

                for (int i = 0; i < readCount; i++)
                {
                    pNode = null;
                    pNode = new RuneRareRulesTable.BasicInfo();

                    pNode.runeIdx = intParser(sr.ReadLine());
                    pNode.orderid = intParser(sr.ReadLine());
                    pNode.optIdx = intParser(sr.ReadLine());
                    pNode.minVal = intParser(sr.ReadLine());
                    pNode.maxVal = intParser(sr.ReadLine());

                    pNodes.rare_6.Add(pNode);
                }
            }
        }
        return pNodes;
    }

    /// <summary>
    /// 유닛 호감도 테이블들
    /// </summary>
    public HeroSynastryTable HeroSynastryTable
    {
        // Loaded from JSON on first read with no catch. DestroyInstance clears it.
        get
        {
            if (_HeroSynastryTable == null)
            {
                _HeroSynastryTable = JsonConvert.DeserializeObject<HeroSynastryTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroSynastry.xlsx").ToString());
            }
            return _HeroSynastryTable;
        }
    }
  
    /// <summary>
    /// Limit-break hero table from JSON. DestroyInstance does not clear this cache.
    /// </summary>
    public ServerCommon.DataTables.LimiteBreakHeroTable LimiteBreakHeroTable
    {
        get
        {
            if (_LimiteBreakHeroTable == null)
            {
                _LimiteBreakHeroTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.LimiteBreakHeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_LimiteBreakHero.xlsx").ToString());
            }
            return _LimiteBreakHeroTable;
        }
    }

    /// <summary>
    /// Rare rune rules by either route. Both routes use the asset named with the _001 suffix.
    /// </summary>
    public RuneRareRulesTable RuneRareRulesTable
    {
        get
        {
            if (_RuneRareRulesTable == null)
            {
                if (ApplicationData.bBinaryTableLoad)
                {
                    _RuneRareRulesTable = LoadRuneRareRulesTable();
                }
                else
                {
                    _RuneRareRulesTable = JsonConvert.DeserializeObject<RuneRareRulesTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Rune_RareRules_001.xlsx").ToString());
                }
            }

            return _RuneRareRulesTable;
        }
    }

    /// <summary>
    /// Hero dungeon table from JSON, cleared by DestroyInstance.
    /// </summary>
    public HeroDungeonTable HeroDungeonTable
    {
        get
        {
            if (_HeroDungeonTable == null)
            {
                _HeroDungeonTable = JsonConvert.DeserializeObject<HeroDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroDungeons.xlsx").ToString());
            }

            return _HeroDungeonTable;
        }
    }

    /// <summary>
    /// Extended hero dungeon table from the DataTable_ExHeroDungeons asset, cleared by
    /// DestroyInstance.
    /// </summary>
    public ExHeroDungeonTable ExHeroDungeonTable
    {
        get
        {
            if (_ExHeroDungeonTable == null)
            {
                _ExHeroDungeonTable = JsonConvert.DeserializeObject<ExHeroDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ExHeroDungeons.xlsx").ToString());
            }
            return _ExHeroDungeonTable;
        }
    }
    /// <summary>
    /// Exposes the _HeroReFusions cache, loaded from the DataTable_HeroReFusions asset.
    /// </summary>
    public HeroReFusionsTable HeroReFusionsTable
    {
        get
        {
            if (_HeroReFusions == null)
            {
                _HeroReFusions = JsonConvert.DeserializeObject<HeroReFusionsTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroReFusions.xlsx").ToString());
            }
            return _HeroReFusions;
        }
    }

    /// <summary>
    /// Piece item table. MakeMessageBoxTitle takes display names from its FindName and treats null
    /// as an unknown piece.
    /// </summary>
    public PieceItemTable PieceItemTable //조각아이템
    {
        get
        {
            if (_PieceItemTable == null)
            {
                _PieceItemTable = JsonConvert.DeserializeObject<PieceItemTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_PieceItem.xlsx").ToString());
            }

            return _PieceItemTable;
        }
    }

    /// <summary>
    /// Vortex dungeon table from JSON, cleared by DestroyInstance.
    /// </summary>
    public VortexDungeonTable VortexDungeonTable
    {
        get
        {
            if (_VortexDungeonTable == null)
            {
                _VortexDungeonTable = JsonConvert.DeserializeObject<VortexDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_VortexDungeon.xlsx").ToString());
            }

            return _VortexDungeonTable;
        }
    }

    /// <summary>
    /// Optional coupon table. FindIconName and MakeMessageBoxTitle find coupon groups in it by
    /// coupon uidx or by gidx.
    /// </summary>
    public OptionalCouponTable OptionalCouponTable
    {
        get
        {
            if (_OptionalCouponTable == null)
            {
                _OptionalCouponTable = JsonConvert.DeserializeObject<OptionalCouponTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_OptionalCoupon.xlsx").ToString());
            }

            return _OptionalCouponTable;
        }
    }

    /// <summary>
    /// Hero awakening table from the DataTable_HeroAwakening asset, cleared by DestroyInstance.
    /// </summary>
    public AwakeningTable AwakeningTable
    {
        get
        {
            if (_AwakeningTable == null)
            {
                _AwakeningTable = JsonConvert.DeserializeObject<AwakeningTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroAwakening.xlsx").ToString());
            }
            return _AwakeningTable;
        }
    }

    /// <summary>
    /// Super awakening table from JSON. Unlike the awakening table, DestroyInstance leaves it
    /// loaded.
    /// </summary>
    public SuperAwakeningTable SuperAwakeningTable
    {
        get
        {
            if (_SuperAwakeningTable == null)
            {
                _SuperAwakeningTable = JsonConvert.DeserializeObject<SuperAwakeningTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroSuperAwakening.xlsx").ToString());
            }
            return _SuperAwakeningTable;
        }
    }

    /// <summary>
    /// Exploration table from JSON, cleared by DestroyInstance.
    /// </summary>
    public ExplorationTable ExplorationTable
    {
        get
        {
            if (_ExplorationTable == null)
            {
                _ExplorationTable = JsonConvert.DeserializeObject<ExplorationTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Exploration.xlsx").ToString());
            }

            return _ExplorationTable;
        }
    }
    /// <summary>
    /// Third skill table from JSON, cleared by DestroyInstance.
    /// </summary>
    public SkillThirdTable SkillThirdTable
    {
        get
        {
            if (_SkillThirdTable == null)
            {
                _SkillThirdTable = JsonConvert.DeserializeObject<SkillThirdTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SkillThird.xlsx").ToString());
            }

            return _SkillThirdTable;
        }
    }

    /// <summary>
    /// Tutorial table, loaded from the asset named DataTable_NewTutotial, with that exact spelling.
    /// </summary>
    public NewTutorial NewTutorial
    {
        get
        {
            if (_NewTutorial == null)
            {
                _NewTutorial = JsonConvert.DeserializeObject<NewTutorial>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_NewTutotial.xlsx").ToString());
            }

            return _NewTutorial;
        }
    }

    /// <summary>
    /// Guild admiration table from JSON. DestroyInstance does not reset it.
    /// </summary>
    public GuildAdmirationTable GuildAdmirationTable
    {
        get
        {
            if (_GuildAdmirationTable == null)
            {
                _GuildAdmirationTable = JsonConvert.DeserializeObject<GuildAdmirationTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuildAdmiration.xlsx").ToString());
            }

            return _GuildAdmirationTable;
        }
    }

    /// <summary>
    /// Guide quest table from JSON, cleared by DestroyInstance.
    /// </summary>
    public GuideQuestTable GuideQuestTable
    {
        get
        {
            if (_GuideQuestTable == null)
            {
                _GuideQuestTable = JsonConvert.DeserializeObject<GuideQuestTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuideQuest.xlsx").ToString());
            }

            return _GuideQuestTable;
        }
    }

    /// <summary>
    /// Renewed guide quest table from the DataTable_NewGuideQuest asset. It is not cleared by
    /// DestroyInstance.
    /// </summary>
    public RenewalGuideQuestTable RenewalGuideQuestTable
    {
        get
        {
            if (_RenewalGuideQuestTable == null)
            {
                _RenewalGuideQuestTable = JsonConvert.DeserializeObject<RenewalGuideQuestTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_NewGuideQuest.xlsx").ToString());
            }

            return _RenewalGuideQuestTable;
        }
    }

    /// <summary>
    /// Awakened equipment option table from JSON, cleared by DestroyInstance.
    /// </summary>
    public AwakeningEquipOptionTable AwakeningEquipOptionTable
    {
        get
        {
            if (_AwakeningEquipOptionTable == null)
            {
                _AwakeningEquipOptionTable = JsonConvert.DeserializeObject<AwakeningEquipOptionTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_AwakeningEquipOption.xlsx").ToString());
            }

            return _AwakeningEquipOptionTable;
        }
    }

    /// <summary>
    /// Awakened equipment shop table from JSON, cleared by DestroyInstance.
    /// </summary>
    public Shop_AwakeningEquip Shop_AwakeningEquip
    {
        get
        {
            if (_Shop_AwakeningEquip == null)
            {
                _Shop_AwakeningEquip = JsonConvert.DeserializeObject<Shop_AwakeningEquip>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_AwakeningEquip.xlsx").ToString());
            }

            return _Shop_AwakeningEquip;
        }
    }

    /// <summary>
    /// Boss raid base data from JSON. This and the boss raid tables below are all cleared by
    /// DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.BossRaidBaseTable BossRaidBaseTable
    {
        get
        {
            if (_BossRaidBaseTable == null)
            {
                _BossRaidBaseTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidBaseTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BossRaidBase.xlsx").ToString());
            }

            return _BossRaidBaseTable;
        }
    }
    /// <summary>
    /// Boss raid season data, loaded from the DataTable_BossSeasonInfo asset.
    /// </summary>
    public ServerCommon.DataTables.BossRaidSeasonTable BossRaidSeasonTable
    {
        get
        {
            if (_BossRaidSeasonTable == null)
            {
                _BossRaidSeasonTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidSeasonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BossSeasonInfo.xlsx").ToString());
            }

            return _BossRaidSeasonTable;
        }
    }

    /// <summary>
    /// Boss raid skills from the DataTable_BossRaidSkills asset.
    /// </summary>
    public ServerCommon.DataTables.BossRaidSkillTable BossRaidSkillTable
    {
        get
        {
            if (_BossRaidSkillTable == null)
            {
                _BossRaidSkillTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidSkillTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BossRaidSkills.xlsx").ToString());
            }

            return _BossRaidSkillTable;
        }
    }

    /// <summary>
    /// Boss raid tactics from the DataTable_BR_Tactics asset.
    /// </summary>
    public ServerCommon.DataTables.BossRaidTacticsTable BossRaidTacticsTable
    {
        get
        {
            if (_BossRaidTacticsTable == null)
            {
                _BossRaidTacticsTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidTacticsTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BR_Tactics.xlsx").ToString());
            }

            return _BossRaidTacticsTable;
        }
    }

    /// <summary>
    /// Soul effect table from JSON, grouped with the boss raid fields.
    /// </summary>
    public ServerCommon.DataTables.SoulEffectTable SoulEffectTable
    {
        get
        {
            if (_SoulEffectTable == null)
            {
                _SoulEffectTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.SoulEffectTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SoulEffect.xlsx").ToString());
            }

            return _SoulEffectTable;
        }
    }

    /// <summary>
    /// Boss raid skill animations from the DataTable_RaidSkillAnimation asset.
    /// </summary>
    public ServerCommon.DataTables.BossRaidSkillAnimationTable BossRaidSkillAnimationTable
    {
        get
        {
            if (_BossRaidSkillAnimationTable == null)
            {
                _BossRaidSkillAnimationTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidSkillAnimationTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RaidSkillAnimation.xlsx").ToString());
            }

            return _BossRaidSkillAnimationTable;
        }
    }

    /// <summary>
    /// Boss raid status values from JSON.
    /// </summary>
    public ServerCommon.DataTables.BossRaidStatusTable BossRaidStatusTable
    {
        get
        {
            if (_BossRaidStatusTable == null)
            {
                _BossRaidStatusTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.BossRaidStatusTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_BossRaidStatus.xlsx").ToString());
            }

            return _BossRaidStatusTable;
        }
    }

    /// <summary>
    /// World arena info from JSON, cleared by DestroyInstance along with the rank table.
    /// </summary>
    public ServerCommon.DataTables.WorldArenaInfoTable WorldArenaInfoTable
    {
        get
        {
            if (_WorldArenaInfoTable == null)
            {
                _WorldArenaInfoTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.WorldArenaInfoTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_WorldArenaInfo.xlsx").ToString());
            }

            return _WorldArenaInfoTable;
        }
    }

    /// <summary>
    /// World arena rank table from JSON.
    /// </summary>
    public ServerCommon.DataTables.WorldArenaRankTable WorldArenaRankTable
    {
        get
        {
            if (_WorldArenaRankTable == null)
            {
                _WorldArenaRankTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.WorldArenaRankTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_WorldArenaRank.xlsx").ToString());
            }

            return _WorldArenaRankTable;
        }
    }


    /// <summary>
    /// Master hero steps. MakeMessageBoxTitle finds a step by uidx to get the level it shows in
    /// master hero mail.
    /// </summary>
    public ServerCommon.DataTables.MasterHeroTable MasterHeroTable
    {
        get
        {
            if (_MasterHeroTable == null)
            {
                _MasterHeroTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.MasterHeroTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_MasterHero.xlsx").ToString());
            }

            return _MasterHeroTable;
        }
    }

    /// <summary>
    /// Multi-pack discounts from JSON. Errors are logged and return null without caching, so the
    /// next read tries again.
    /// </summary>
    public ServerCommon.DataTables.MultiPackDiscountTable MultiPackDiscountTable
    {
        get
        {
            try
            {
                if (null == _MultiPackDiscounTable)
                {
                    _MultiPackDiscounTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.MultiPackDiscountTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_MultiPackDiscount.xlsx").ToString());
                }

                return _MultiPackDiscounTable;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// Exposes the _HeroMixTable cache, loaded from the DataTable_HeroAscension asset.
    /// </summary>
    public ServerCommon.DataTables.HeroMixTable HeroMix_Table
    {
        get
        {
            if (_HeroMixTable == null)
            {
                _HeroMixTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.HeroMixTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroAscension.xlsx").ToString());
            }

            return _HeroMixTable;
        }
    }

    /// <summary>
    /// Ascension navigation data from JSON, cleared by DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.HeroAscensionNavi HeroAscensionNavi
    {
        get
        {
            if (_HeroAscensionNavi == null)
            {
                _HeroAscensionNavi = JsonConvert.DeserializeObject<ServerCommon.DataTables.HeroAscensionNavi>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroAscensionNavi.xlsx").ToString());
            }

            return _HeroAscensionNavi;
        }
    }
    /// <summary>
    /// 펫 테이블들
    /// </summary>
    public ServerCommon.DataTables.Pets.PetTable PetTable
    {
        // Lazily loads pet base data from the DataTable_Pet_Prime asset. FindIconName and
        // MakeMessageBoxTitle call its FindPetBase.
        get
        {
            if (_PetTable == null)
            {
                _PetTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Prime.xlsx").ToString());
            }
            return _PetTable;
        }
    }
    /// <summary>
    /// Pet enchant data from JSON, cleared by DestroyInstance with the other pet tables.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetEnchantTable PetEnchantTable
    {
        get
        {
            if (_PetEnchantTable == null)
            {
                _PetEnchantTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetEnchantTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Enchants.xlsx").ToString());
            }
            return _PetEnchantTable;
        }
    }
    /// <summary>
    /// Pet stats from the DataTable_Pet_Stats asset.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetStatTable PetStatTable
    {
        get
        {
            if (_PetStatTable == null)
            {
                _PetStatTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetStatTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Stats.xlsx").ToString());
            }
            return _PetStatTable;
        }
    }
    /// <summary>
    /// Pet abilities from the DataTable_Pet_Abilities asset.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetAbilitiesTable PetAbilitiesTable
    {
        get
        {
            if (_PetAbilitiesTable == null)
            {
                _PetAbilitiesTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetAbilitiesTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Abilities.xlsx").ToString());
            }
            return _PetAbilitiesTable;
        }
    }
    /// <summary>
    /// Pet fusions from the DataTable_Pet_Fusions asset.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetFusionTable PetFusionTable
    {
        get
        {
            if (_PetFusionTable == null)
            {
                _PetFusionTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetFusionTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Fusions.xlsx").ToString());
            }
            return _PetFusionTable;
        }
    }
    /// <summary>
    /// Pet draw data from the DataTable_Shop_PickPet asset, cleared by DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.PickPetTable PickPetTable //가챠
    {
        get
        {
            if (_PickPetTable == null)
            {
                _PickPetTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.PickPetTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_PickPet.xlsx").ToString());
            }
            return _PickPetTable;
        }
    }

    /// <summary>
    /// Renewed shop table from the DataTable_Shop_Ex asset. This and the six ShopEx tables below
    /// are all cleared by DestroyInstance.
    /// </summary>
    public ShopExTable ShopExTable // 상점
    {
        get
        {
            if (_ShopExTable == null)
            {

                _ShopExTable = JsonConvert.DeserializeObject<ShopExTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_Ex.xlsx").ToString());
            }

            return _ShopExTable;
        }
    }
    /// <summary>
    /// Loaded from the DataTable_ShopEx_GrowthPackage asset.
    /// </summary>
    public ShopExGrowthPackageTable ShopExGrowthPackageTable // 리뉴얼상점성장패키지
    {
        get
        {
            if (_ShopExGrowthPackageTable == null)
            {

                _ShopExGrowthPackageTable = JsonConvert.DeserializeObject<ShopExGrowthPackageTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ShopEx_GrowthPackage.xlsx").ToString());
            }

            return _ShopExGrowthPackageTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_ShopEx_CommonPackage asset.
    /// </summary>
    public ShopExNormalPackageTable ShopExNormalPackageTable // 리뉴얼상점 일반
    {
        get
        {
            if (_ShopExNormalPackageTable == null)
            {

                _ShopExNormalPackageTable = JsonConvert.DeserializeObject<ShopExNormalPackageTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ShopEx_CommonPackage.xlsx").ToString());
            }

            return _ShopExNormalPackageTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_ShopEx_PremiumPackage asset.
    /// </summary>
    public ShopExPremiumPackageTable ShopExPremiumPackageTable // 리뉴얼상점 프리미엄
    {
        get
        {
            if (_ShopExPremiumPackageTable == null)
            {

                _ShopExPremiumPackageTable = JsonConvert.DeserializeObject<ShopExPremiumPackageTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_ShopEx_PremiumPackage.xlsx").ToString());
            }

            return _ShopExPremiumPackageTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_RecommendPackageList asset.
    /// </summary>
    public ShopExRecommendPackageListTable ShopExRecommendPackageListTable // 리뉴얼상점 추천패키지 리스트
    {
        get
        {
            if (_ShopExRecommendPackageListTable == null)
            {

                _ShopExRecommendPackageListTable = JsonConvert.DeserializeObject<ShopExRecommendPackageListTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RecommendPackageList.xlsx").ToString());
            }

            return _ShopExRecommendPackageListTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_Shop_MileageBox asset.
    /// </summary>
    public ShopExMileageTable ShopExMileageTable // 리뉴얼상점 마일리지 박스
    {
        get
        {
            if (_ShopExMileageTable == null)
            {

                _ShopExMileageTable = JsonConvert.DeserializeObject<ShopExMileageTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_MileageBox.xlsx").ToString());
            }

            return _ShopExMileageTable;
        }
    }
    
    /// <summary>
    /// Loaded from the DataTable_Shop_Special asset.
    /// </summary>
    public ShopExSpecialProductTable ShopExSpecialProductTable // 리뉴얼상점 특별상품 박스
    {
        get
        {
            if (_ShopExSpecialProductTable == null)
            {

                _ShopExSpecialProductTable = JsonConvert.DeserializeObject<ShopExSpecialProductTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_Special.xlsx").ToString());
            }

            return _ShopExSpecialProductTable;
        }
    }

    /// <summary>
    /// Loaded from the asset spelled DataTable_RecommandRolling. DestroyInstance does not clear
    /// this cache.
    /// </summary>
    public RecommendRollingTable RecommendRollingTable // 추천패키지
    {
        get
        {
            if (_RecommendRollingTable == null)
            {
                _RecommendRollingTable = JsonConvert.DeserializeObject<RecommendRollingTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RecommandRolling.xlsx").ToString());
            }

            return _RecommendRollingTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_RuneComposeInfo asset and cleared by DestroyInstance.
    /// </summary>
    public RuneComposeInfoTable RuneComposeInfoTable // 룬 합성
    {
        get
        {
            if (_RuneComposeInfoTable == null)
            {
                _RuneComposeInfoTable = JsonConvert.DeserializeObject<RuneComposeInfoTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RuneComposeInfo.xlsx").ToString());
            }

            return _RuneComposeInfoTable;
        }
    }

    /// <summary>
    /// Rune option change costs from the DataTable_RuneChangeOptionCost asset, held in the
    /// _RuneChangeOptionCostTable field.
    /// </summary>
    public RuneChangeOptionTable RuneChangeOptionCostTable
    {
        get
        {
            if (_RuneChangeOptionCostTable == null)
            {
                _RuneChangeOptionCostTable = JsonConvert.DeserializeObject<RuneChangeOptionTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RuneChangeOptionCost.xlsx").ToString());
            }

            return _RuneChangeOptionCostTable;
        }
    }

    /// <summary>
    /// Guild coin shop from JSON, cleared by DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.GuildCoinShopTable GuildCoinShopTable
    {
        get
        {
            if (_GuildCoinShopTable == null)
            {
                _GuildCoinShopTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.GuildCoinShopTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuildCoinShop.xlsx").ToString());
            }

            return _GuildCoinShopTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_GuildTreasureHunter asset and cleared by DestroyInstance.
    /// </summary>
    public GuildTreasureHunterTable GuildTreasureHunterTable // 길드 보물찾기(발굴진행) 테이블
    {
        get
        {
            if (_GuildTreasureHunterTable == null)
            {
                _GuildTreasureHunterTable = JsonConvert.DeserializeObject<GuildTreasureHunterTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GuildTreasureHunter.xlsx").ToString());
            }

            return _GuildTreasureHunterTable;
        }
    }

    /// <summary>
    /// Loaded from the DataTable_FaceBookInfo asset and cleared by DestroyInstance.
    /// </summary>
    public FacebookInviteInfoTable FacebookInviteInfoTable // 페이스북 친구초대 이벤트
    {
        get
        {
            if (_FacebookInviteInfoTable == null)
            {
                _FacebookInviteInfoTable = JsonConvert.DeserializeObject<FacebookInviteInfoTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_FaceBookInfo.xlsx").ToString());
            }

            return _FacebookInviteInfoTable;
        }
    }

    /// <summary>
    /// Tower rush floors. GetTowerFloorFirstRewardValue finds a floor in towerlist by category and
    /// floor number.
    /// </summary>
    public TowerRushTable TowerRushTable
    {
        get
        {
            if (_TowerRushTable == null)
            {
                _TowerRushTable = JsonConvert.DeserializeObject<TowerRushTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_TowerRush.xlsx").ToString());
            }

            return _TowerRushTable;
        }
    }

    /// <summary>
    /// Pet limit-break data from the DataTable_Pet_LimiteBreak asset.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetLimitBreakTable PetLimitBreakTable
    {
        get
        {
            if (_PetLimitBreakTable == null)
            {
                _PetLimitBreakTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetLimitBreakTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_LimiteBreak.xlsx").ToString());
            }
            return _PetLimitBreakTable;
        }
    }

    /// <summary>
    /// Pet third skill data from JSON, cleared by DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetSkillThirdTable PetSkillThirdTable
    {
        get
        {
            if (_PetSkillThirdTable == null)
            {
                _PetSkillThirdTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetSkillThirdTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_SkillThird.xlsx").ToString());
            }
            return _PetSkillThirdTable;
        }
    }

    /// <summary>
    /// Pet awakening data from JSON, cleared by DestroyInstance.
    /// </summary>
    public ServerCommon.DataTables.Pets.PetAwakeningTable PetAwakeningTable
    {
        get
        {
            if (_PetAwakeningTable == null)
            {
                _PetAwakeningTable = JsonConvert.DeserializeObject<ServerCommon.DataTables.Pets.PetAwakeningTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Pet_Awakening.xlsx").ToString());
            }
            return _PetAwakeningTable;
        }
    }

    /// <summary>
    /// Jewel table. GetHeroRealAtkSPD passes it into ability totals, and MakeMessageBoxTitle takes
    /// jewel names from it.
    /// </summary>
    public JewelTable JewelTable
    {
        get
        {
            if (_JewelTable == null)
            {
                _JewelTable = JsonConvert.DeserializeObject<JewelTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Jewel.xlsx").ToString());
            }

            return _JewelTable;
        }
    }

    /// <summary>
    /// Awakening dungeon table from JSON, cleared by DestroyInstance.
    /// </summary>
    public AwakeningDungeonTable AwakeningDungeonTable
    {
        get
        {
            if (_AwakeningDungeonTable == null)
            {
                _AwakeningDungeonTable = JsonConvert.DeserializeObject<AwakeningDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_AwakeningDungeon.xlsx").ToString());
            }

            return _AwakeningDungeonTable;
        }
    }

    /// <summary>
    /// Super awakening dungeon table from JSON, cleared by DestroyInstance.
    /// </summary>
    public SuperAwakeningDungeonTable SuperAwakeningDungeonTable
    {
        get
        {
            if (_SuperAwakeningDungeonTable == null)
            {
                _SuperAwakeningDungeonTable = JsonConvert.DeserializeObject<SuperAwakeningDungeonTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SuperAwakeningDungeon.xlsx").ToString());
            }

            return _SuperAwakeningDungeonTable;
        }
    }

    /// <summary>
    /// Growth room table from JSON. DestroyInstance does not clear it.
    /// </summary>
    public GrowthRoomTable GrowthRoomTable
    {
        get
        {
            if (_GrowthRoomTable == null)
            {
                _GrowthRoomTable = JsonConvert.DeserializeObject<GrowthRoomTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_GrowthRoom.xlsx").ToString());
            }
            return _GrowthRoomTable;
        }
    }

    /// <summary>
    /// Loading list table from JSON, also not cleared by DestroyInstance.
    /// </summary>
    public LoadingListTable LoadingListTable
    {
        get
        {
            if (_LoadingListTable == null)
            {
                _LoadingListTable = JsonConvert.DeserializeObject<LoadingListTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_LoadingList.xlsx").ToString());
            }
            return _LoadingListTable;
        }
    }

    /// <summary>
    /// Awakened equipment effects from JSON, exposed as AwakenEquipEffectTable and kept across
    /// DestroyInstance.
    /// </summary>
    public AwakeningEquipEffectTable AwakenEquipEffectTable
    {
        get
        {
            if(_AwakenEquipEffectTable == null)
            {
                _AwakenEquipEffectTable = JsonConvert.DeserializeObject<AwakeningEquipEffectTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_AwakeningEquipEffect.xlsx").ToString());
            }
            return _AwakenEquipEffectTable;
        }
    }

    /// <summary>
    /// Hero scale data, exposed as HeroScale_Table, loaded from the DataTable_HeroScale asset.
    /// </summary>
    public HeroScaleTable HeroScale_Table
    {
        get
        {
            if (_HeroScaleTable == null)
            {
                _HeroScaleTable = JsonConvert.DeserializeObject<HeroScaleTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_HeroScale.xlsx").ToString());
            }

            return _HeroScaleTable;
        }
    }

    /// <summary>
    /// Real-time arena table from JSON, kept across DestroyInstance.
    /// </summary>
    public RealTimeArenaTable RealTimeArenaTable
    {
        get
        {
            if (_RealTimeArenaTable == null)
            {
                _RealTimeArenaTable = JsonConvert.DeserializeObject<RealTimeArenaTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RealTimeArena.xlsx").ToString());
            }

            return _RealTimeArenaTable;
        }
    }

    /// <summary>
    /// Real-time arena skills from JSON, kept across DestroyInstance.
    /// </summary>
    public RealTimeArenaSkillTable RealTimeArenaSkillTable
    {
        get
        {
            if (_RealTimeArenaSkillTable == null)
            {
                _RealTimeArenaSkillTable = JsonConvert.DeserializeObject<RealTimeArenaSkillTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_RealTimeArenaSkill.xlsx").ToString());
            }

            return _RealTimeArenaSkillTable;
        }
    }

    /// <summary>
    /// Special enchanting data from the DataTable_SpecialEnchantingHero asset, kept across
    /// DestroyInstance.
    /// </summary>
    public SpecialEnchantingTable SpecialEnchantingTable
    {
        get
        {
            if (_SpecialEnchantingTable == null)
            {
                _SpecialEnchantingTable = JsonConvert.DeserializeObject<SpecialEnchantingTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_SpecialEnchantingHero.xlsx").ToString());
            }

            return _SpecialEnchantingTable;
        }
    }
    #endregion
}
