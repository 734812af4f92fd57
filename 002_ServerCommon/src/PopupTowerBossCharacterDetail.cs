/*
 * Runs a popup that previews the five tower-rush boss heroes and lets the player summon the
 * selected one by spending its pieces. Init first builds per-boss hero-base lists and piece data
 * and the selection icons, then shows the linked boss. Boss, grade, level and enchant changes all
 * end in setBossAbility, which clamps level and enchant and refreshes the labels, stats and skill
 * icons. Model reloads are deferred through the bModelLoad flag that Update consumes. The summon
 * reply is stored by the network callback and applied on the next Update through
 * SummonTowerBossReceive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.TowerRush;
using Tutorials = ServerCommon.Tutorials;

/// <summary>
/// Bosses are addressed by their TowerBossMonster value 1 to 5, so every per-boss list here is
/// indexed by that value minus one. Grades use eBossHeroGradeType values 1 to 3 as an index plus
/// one into each boss's baseList.
/// </summary>
public class PopupTowerBossCharacterDetail : MonoBehaviour
{
    #region UI 변수
    public UIGrid SelectBossGrid;
    public CharModelViewUI ModelView;
    public GameObject TranscendenceEffect;
    public GameObject EvolutionEffect;
    public UILabel NameLabel;
    public UISprite GradeImg;
    public GameObject GradeUpBtnObj;
    public GameObject GradeDownBtnObj;
    public UILabel LevelLabel;
    public GameObject LevelUpBtnObj;
    public GameObject LevelDownBtnObj;
    public UILabel EnchantLabel;
    public UISprite EnchantSprite;
    public UILabel[] AbilityLabels;
    public UIGrid SkillGrid;
    public GameObject[] SkillObjs;
    public UIEventTrigger[] SkillBtns;
    public IconLoad PieceIconLoad;
    public UILabel PieceLabel;
    #endregion

    #region Private 변수

    /// <summary>
    /// Icon prefab for the boss selection grid, loaded on first use and then reused.
    /// </summary>
    private GameObject tIconTowerBossSummon;
    private UIController _uiController;
    private Popup popup;
    /// <summary>
    /// While true, Update counts fSkillExplainTickTime up and closes the skill explanation popup
    /// once it reaches fSkillExplainCloseTime (5 seconds).
    /// </summary>
    private bool bSkillExplainSmallPopup = false;
    private float fSkillExplainCloseTime = 5f;
    private float fSkillExplainTickTime;
    private TowerBossMonster _TowerBossMonster;
    /// <summary>
    /// Current grade; its value minus one picks the hero base out of the selected boss's baseList.
    /// </summary>
    private eBossHeroGradeType _BossHeroGradeType;
    /// <summary>
    /// Lowest grade value the grade-down button may reach, clamped in initBossSelectGrid.
    /// </summary>
    private int nBossSummonLookingMinGrade;
    private int nLevel;
    private int nEnchantStep;
    private int nEnchantMaxLevel;
    /// <summary>
    /// One entry per boss in boss-number order, filled by initBossList.
    /// </summary>
    private List<BossHeroIndex> BossHeroIdxList = new List<BossHeroIndex>();
    /// <summary>
    /// Selection icons in boss-number order; setBossInfo toggles their "un" marks by position.
    /// </summary>
    private List<Transform> BossSummonIconPrefabs = new List<Transform>();
    /// <summary>
    /// Piece data in boss-number order, parallel to BossSummonIconPrefabs; rebuilt after a summon
    /// reply.
    /// </summary>
    private List<BossPieceData> BossPieceDataList = new List<BossPieceData>();
    /// <summary>
    /// Boss number passed to Init, shown first.
    /// </summary>
    private int Linksummonboss;
    /// <summary>
    /// Hero base currently displayed; the level, enchant and model code all read it.
    /// </summary>
    private ServerCommon.DataTables.HeroBases BossBase = new ServerCommon.DataTables.HeroBases();
    private SummonTowerHeroV2ResultParameter SummonTowerHeroV2Result;
    /// <summary>
    /// Set by the network callback and cleared by SummonTowerBossReceive once the reply is applied.
    /// </summary>
    private bool bSummonTowerHeroV2Result;
    /// <summary>
    /// Set by each boss or grade change and consumed by Update, so several changes in one frame
    /// start only one model load.
    /// </summary>
    private bool bModelLoad;
    private bool bFirstModelLoad;
    #endregion

    #region 구조체
    /// <summary>
    /// Hero bases for one boss, ordered by grade slot.
    /// </summary>
    private class BossHeroIndex
    {
        public List<ServerCommon.DataTables.HeroBases> baseList = new List<ServerCommon.DataTables.HeroBases>();
    }
    /// <summary>
    /// Groups a piece's item table row, the owned count article and its tower-rush piece
    /// definition.
    /// </summary>
    private class BossPieceData
    {
        public ServerCommon.DataTables.Item item = new ServerCommon.DataTables.Item();
        public ItemArticle article = new ItemArticle();
        public ServerCommon.DataTables.TowerRushTable.PieceInfo pieceInfo = new ServerCommon.DataTables.TowerRushTable.PieceInfo();
    }
    #endregion

    #region 열거형
    /// <summary>
    /// Grade values double as one-based indices into BossHeroIndex.baseList. Max shares the value 3
    /// with Grade_6 and is the ceiling for the grade-up button.
    /// </summary>
    private enum eBossHeroGradeType
    {
        None = 0,
        Grade_4 = 1,
        Grade_5 = 2,
        Grade_6 = 3,
        Max = 3
    }

    /// <summary>
    /// Positions of the stat labels in AbilityLabels.
    /// </summary>
    private enum eAbilityType
    {
        ATK_POWER = 0,
        DEFENCE = 1,
        HP = 2,
        ATK_SPEED = 3,
        MOVE_SPEED = 4,
        CRITICAL = 5,
    }

    /// <summary>
    /// Values match the GameObject names of the skill buttons, which selectOpenSkillExplainBtn
    /// parses back into this enum.
    /// </summary>
    private enum eSkillType
    {
        NONE = 0,
        SKILL = 1,
        ADD_EFFECT = 2,
        SUPPORTER = 3,
        PASSVIE = 4,
    }
    #endregion

    #region Projcet Func
    /// <summary>
    /// Returns the g_index of a boss's first hero base (the same index initBossList puts in the
    /// grade 4 slot), used as the icon asset name. It returns null when the boss is not in the
    /// switch or the table lookup finds nothing.
    /// </summary>
    string getBossHero_gIndexToBossType(TowerBossMonster _bossType)
    {
        int nowBossTypeToBossHeroidx = 0;

        switch (_bossType)
        {
            case TowerBossMonster.Tyrannus:
                nowBossTypeToBossHeroidx = 273;
                break;
            case TowerBossMonster.Despero:
                nowBossTypeToBossHeroidx = 276;
                break;
            case TowerBossMonster.Chaos:
                nowBossTypeToBossHeroidx = 279;
                break;
            case TowerBossMonster.Exitium:
                nowBossTypeToBossHeroidx = 282;
                break;
            case TowerBossMonster.Andria:
                nowBossTypeToBossHeroidx = 6414;
                break;
        }

        // An unmatched boss leaves the index at 0, so the lookup is done with 0.
        ServerCommon.DataTables.HeroBases nowBoss_gIndex = TableManagerCS.instance.HeroTable.FindHeroBase(nowBossTypeToBossHeroidx);

        if (nowBoss_gIndex != null)
        {
            return nowBoss_gIndex.g_index;
        }
        return null;
    }
    #endregion

    #region MonoBehaviour Func
    void Awake()
    {
        // Other methods later read EnterTowerRushWorldV2Result, GetHeroList and GetEnterLobby from
        // this controller.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    void Start()
    {
        //튜토리얼
        if(!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.TowerRushRenwal_Shop))
        {
            // Starts the shop tutorial only when CheckTutorial reports it as not yet done.
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.TowerRushRenwal_Shop);
        }
    }

    void Update()
    {
        if (bSkillExplainSmallPopup)
        {
            fSkillExplainTickTime += Time.deltaTime;
            if (fSkillExplainTickTime >= fSkillExplainCloseTime)
            {
                // Closing also resets the timer and the flag.
                selectCloseSkillExplainBtn();
            }
        }

        if (bModelLoad)
        {
            bModelLoad = false;
            // The load runs as a coroutine because the first load waits one frame before building
            // the model.
            StartCoroutine(CoroutineCharacterLoad());
        }

        // Polled every frame, so a summon reply is applied at most one frame after the callback
        // sets its flag.
        SummonTowerBossReceive();
    }
    #endregion

    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 팝업 등록, 데이터 초기화
    /// </summary>
    public void Init(Popup _popup, int linksummonboss)
    {
        //팝업 등록
        popup = _popup;
        // Init must run before any button works, because the lists, grade and default level it
        // sets up are read by every later handler.
        Linksummonboss = linksummonboss;

        //Icon 프리팹 로드
        initBossList();
        // Must run before setBossInfo, which indexes BossSummonIconPrefabs and BossPieceDataList
        // and reads the grade set here.
        initBossSelectGrid();

        // The linked boss number is cast straight to the enum, so it must be 1 to 5 for the list
        // indexing in setBossInfo.
        setBossInfo((TowerBossMonster)Linksummonboss);
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 보스 리스트 등록
    /// </summary>
    void initBossList()
    {
        // Cleared so repeated calls do not stack duplicate entries.
        BossHeroIdxList.Clear();

        // The cast binds before the addition, so i = 0 yields boss value 1 and i = 4 yields value
        // 5. Each boss gets four bases in grade order.
        for (int i = 0; i < 5; i++)
        {
            BossHeroIndex idxBossHero = new BossHeroIndex();
            switch ((TowerBossMonster)i + 1)
            {
                case TowerBossMonster.Tyrannus:
                    {
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(273)); //Grade 4
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(274)); //Grade 5
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(275)); //Grade 6
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(7412));//Grade 7
                    }
                    break;
                case TowerBossMonster.Despero:
                    {
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(276)); //Grade 4
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(277)); //Grade 5
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(278)); //Grade 6
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(7413));//Grade 7
                    }
                    break;
                case TowerBossMonster.Chaos:
                    {
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(279)); //Grade 4
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(280)); //Grade 5
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(281)); //Grade 6
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(7414));//Grade 7
                    }
                    break;
                case TowerBossMonster.Exitium:
                    {
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(282)); //Grade 4
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(283)); //Grade 5
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(284)); //Grade 6
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(7415));//Grade 7
                    }
                    break;
                case TowerBossMonster.Andria:
                    {
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(6414)); //Grade 4
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(6414)); //Grade 5
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(6414)); //Grade 6
                        idxBossHero.baseList.Add(TableManagerCS.instance.HeroTable.FindHeroBase(7424));//Grade 7
                    }
                    break;
            }
            BossHeroIdxList.Add(idxBossHero);
        }
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 보스 선택 목록
    /// </summary>
    void initBossSelectGrid()
    {
        if (tIconTowerBossSummon == null)
        {
            // Resmanager.Load returns an object, so a non-GameObject result becomes null through
            // the as cast.
            tIconTowerBossSummon = Resmanager.Load("UI/Icon/IconTowerBossSummon") as GameObject;
        }
        //보스 선택 리스트에 열 생성
        int Count = TableManagerCS.instance.TowerRushTable.towerheropiecelist.Count;
        // One selection icon is created per row of the tower-rush piece list, and the row position
        // decides the boss number.
        for (int i = 0; i < Count; i++)
        {
            ServerCommon.DataTables.TowerRushTable.PieceInfo _PieceData = TableManagerCS.instance.TowerRushTable.towerheropiecelist[i];
            if (_PieceData == null) continue;

            Transform bossSelecIconTrans = NGUITools.AddChild(SelectBossGrid.gameObject, tIconTowerBossSummon).transform;
            // The icon is named after its boss number, and selectBossInfoBtn parses that name to
            // know which boss was clicked.
            bossSelecIconTrans.name = (i + 1).ToString();

            string loadIconName = getBossHero_gIndexToBossType((TowerBossMonster)i + 1);
            // A null g_index skips the icon load and leaves the prefab's default image.
            if (loadIconName != null)
            {
                bossSelecIconTrans.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, loadIconName);
            }
            // Cleared before Set so the click invokes only selectBossInfoBtn.
            bossSelecIconTrans.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(bossSelecIconTrans.GetComponent<UIButton>().onClick, selectBossInfoBtn);//선택 delegate설정

            //un 마크 보이기  

            bossSelecIconTrans.FindChild("un").gameObject.SetActive(true);

            BossSummonIconPrefabs.Add(bossSelecIconTrans);

            // Owned counts come from the piece list the controller received when entering the
            // tower-rush world.
            BossPieceDataList.Add(getPiece((TowerBossMonster)(i + 1), _PieceData, _uiController.EnterTowerRushWorldV2Result.piecelist));
        }
        //최소 소환 가능 보스 등급 세팅
        nBossSummonLookingMinGrade = (int)ServerCommon.GameConstraints.TowerBossSummonLookingMinGrade - 3;
        // The constant is shifted by 3 to turn a star grade into this enum. A constant of 5 gives
        // 2 (Grade_5), 3 or lower clamps to Grade_4, and 7 or higher clamps to Max.
        if (nBossSummonLookingMinGrade < (int)eBossHeroGradeType.Grade_4)
            nBossSummonLookingMinGrade = (int)eBossHeroGradeType.Grade_4;
        else if (nBossSummonLookingMinGrade > (int)eBossHeroGradeType.Max)
            nBossSummonLookingMinGrade = (int)eBossHeroGradeType.Max;

        _BossHeroGradeType = (eBossHeroGradeType)nBossSummonLookingMinGrade;

        // Starting level and enchant, which setBossAbility later clamps per hero base.
        nLevel = GameConstraints.HeroNormalMaxLevel;
        nEnchantStep = 0;
        nEnchantMaxLevel = GameConstraints.MaxHeroNormalEnchant;

        // When the minimum grade is already the top value there is only one grade to show, so both
        // grade buttons are hidden.
        if (nBossSummonLookingMinGrade >= (int)eBossHeroGradeType.Grade_6)
        {
            GradeUpBtnObj.SetActive(false);
            GradeDownBtnObj.SetActive(false);
        }
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 코루틴 3D리소스 로드
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineCharacterLoad()
    {
        // The previous model is destroyed first, so the view never holds two models.
        ModelView.DestroyModel();

        if (!bFirstModelLoad)
        {
            bFirstModelLoad = true;

            // Only the first load waits one frame before building the model; later loads build it
            // at once.
            yield return null;

            // Builds from BossBase as it is when this line runs, i.e. after the latest
            // setBossAbility.
            ModelView.MakeModel(BossBase.uidx, 0, 0, false);
        }
        else
        {
            ModelView.MakeModel(BossBase.uidx, 0, 0, false);
        }
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 조각 정보 설정
    /// </summary>
    /// <param name="_bossType"></param>
    /// <param name="_info"></param>
    /// <param name="_pieceList"></param>
    /// <returns></returns>
    BossPieceData getPiece(TowerBossMonster _bossType, ServerCommon.DataTables.TowerRushTable.PieceInfo _info, List<ItemArticle> _pieceList)
    {
        // A missing item table row leaves item null and article freshly constructed with its
        // default fields.
        BossPieceData _data = new BossPieceData();

        ItemArticle article = new ItemArticle();
        ServerCommon.DataTables.Item itemInfo = TableManagerCS.instance.ItemTable.Find(_info.itemidx);

        if (itemInfo != null)
        {
            // Matches the server piece list by item uidx. The first match is used, and when found
            // the returned article is the list's own object.
            ItemArticle item = _pieceList.Find(row => row.idx == itemInfo.uidx);
            if (item == null)
            {
                //서버에 없는경우
                article.idx = itemInfo.uidx;
                // A piece the server did not list counts as owned 0, so the summon check sees it
                // as short.
                article.cnt = 0;
            }
            else
            {
                article = item;
            }
        }

        _data.item = itemInfo;
        _data.article = article;
        _data.pieceInfo = _info;

        return _data;
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 보스 정보 UI에 등록(선택, 해제, 정보설정)
    /// </summary>
    /// <param name="_bossType"></param>
    void setBossInfo(TowerBossMonster _bossType)
    {
        // Stored before the loop because the loop and the lookups below read the field.
        _TowerBossMonster = _bossType;

        //un 마크 보이기
        for (int i = 0; i < 5; i++)
        {
            // Only the selected boss icon hides its "un" mark; every other icon shows it.
            if (i + 1 == (int)_TowerBossMonster)
            {
                //선택
                BossSummonIconPrefabs[i].FindChild("un").gameObject.SetActive(false);
            }
            else
            {
                //un 켜기
                BossSummonIconPrefabs[i].FindChild("un").gameObject.SetActive(true);
            }
        }

        //보스 정보 UI에 세팅
        ServerCommon.DataTables.HeroBases _bases = BossHeroIdxList[(int)_TowerBossMonster - 1].baseList[(int)_BossHeroGradeType - 1];
        // Passes the current level and enchant, so they carry over between bosses except where
        // setBossAbility clamps them to the new base.
        setBossAbility(_bases, nLevel, nEnchantStep);
        setBossPieceInfo(BossPieceDataList[(int)_TowerBossMonster - 1]);

        // The model is rebuilt in the next Update rather than here.
        bModelLoad = true;
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 보스조각 정보 세팅
    /// </summary>
    /// <param name="_data"></param>
    void setBossPieceInfo(BossPieceData _data)
    {
        PieceIconLoad.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM,_data.item.g_index);
        // Shows owned count against needed count, e.g. 3 owned of 10 needed are the two arguments
        // after the text id.
        PieceLabel.text = SSLocalization.Format("towerReady", 132, _data.article.cnt, _data.pieceInfo.needcnt); //조각수
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 보스 정보 세팅
    /// </summary>
    /// <param name="_bases"></param>
    /// <param name="_level"></param>
    /// <param name="_entStep"></param>
    void setBossAbility(ServerCommon.DataTables.HeroBases _bases, int _level, int _entStep)
    {
        // Every other method reads BossBase as the displayed hero, so it is replaced before
        // anything else.
        BossBase = _bases;

        // The enchant cap is per hero, and SelectEnchantUpBtn also checks against it.
        nEnchantMaxLevel = TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel(BossBase.uidx);

        //_entStep값 보정(MaxEnt보다 높은 경우 보정)
        if (_entStep >= nEnchantMaxLevel)     //최대 강화 수치로 보정
        {
            // For example, an enchant step of 12 on a hero whose cap is 10 becomes 10.
            _entStep = nEnchantMaxLevel;
        }

        nEnchantStep = _entStep;

        // Grade 6 and above may go past the base max level up to LimitHeroMaxLv with the level
        // buttons. Lower grades are pinned to at most their own maxlevel with the buttons hidden.
        if (BossBase.grade >= 6)      //6등급부터 레벨 업/다운 버튼이 활성화
        {
            if (_level >= GameConstraints.LimitHeroMaxLv)
            {
                _level = GameConstraints.LimitHeroMaxLv;
            }
            nLevel = _level;

            LevelUpBtnObj.SetActive(true);
            LevelDownBtnObj.SetActive(true);
        }
        else
        {
            // Only an upper bound is applied, so a level below maxlevel is kept as is.
            if (_level >= BossBase.maxlevel)
            {
                _level = BossBase.maxlevel;
            }
            nLevel = _level;

            LevelUpBtnObj.SetActive(false);
            LevelDownBtnObj.SetActive(false);
        }

        NameLabel.text = BossBase.heroname;
        GradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, BossBase.grade);
        GradeImg.MakePixelPerfect();
        LevelLabel.text = SSLocalization.Format("Shop", 256, nLevel);
        EnchantLabel.text = SSLocalization.Format("Dictionary", 20, nEnchantStep);

        //초월 상태 세팅
        if (TableManagerCS.instance.HeroTable.IsSuperEnchantState(BossBase.uidx, nEnchantStep))
        {
            // Transcendence is decided by the hero table from the hero and enchant step, and it
            // switches the effect object and the enchant colours.
            TranscendenceEffect.SetActive(true);
            EnchantSprite.color = new Color(69f / 255f, 29f / 255f, 20f / 255f, 1f);
            EnchantLabel.gradientTop = new Color32(255, 159, 82, 255);
            EnchantLabel.gradientBottom = new Color32(248, 47, 0, 255);
        }
        else
        {
            TranscendenceEffect.SetActive(false);
            EnchantSprite.color = new Color(49f / 255f, 34f / 255f, 18f / 255f, 1f);
            EnchantLabel.gradientTop = new Color32(254, 217, 107, 255);
            EnchantLabel.gradientBottom = new Color32(254, 217, 107, 255);
        }

        //능력치 세팅
        ServerCommon.HeroCompanion compan = new ServerCommon.HeroCompanion();
        // A bare companion with only id, level and enchant, so the stats exclude every optional
        // source passed as null below.
        compan.idx = BossBase.uidx;
        compan.lv = nLevel;
        compan.entStep = nEnchantStep;

        CombatUnitAbilities _abilities = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(compan, null,
                                                                                             null, null, null,
                                                                                             null, null, null, null,
                                                                                             null, null, null, null,
                                                                                             TableManagerCS.instance.EquipItemTable,
                                                                                             TableManagerCS.instance.SetItemTable,
                                                                                             TableManagerCS.instance.JewelTable);

        AbilityLabels[(int)eAbilityType.ATK_POWER].text = _abilities.atkPW.ToString();
        AbilityLabels[(int)eAbilityType.DEFENCE].text = _abilities.defPW.ToString();
        AbilityLabels[(int)eAbilityType.HP].text = _abilities.maxHp.ToString();
        AbilityLabels[(int)eAbilityType.ATK_SPEED].text = _abilities.atkSPD.ToString();
        AbilityLabels[(int)eAbilityType.MOVE_SPEED].text = _abilities.movSPD.ToString();
        AbilityLabels[(int)eAbilityType.CRITICAL].text = _abilities.criC.ToString();

        //스킬 아이콘 세팅
        string _strIconID = string.Empty;

        ServerCommon.DataTables.SkillDesc _skillDesc = null;
        ServerCommon.DataTables.SkillOptionDesc _skillOpDesc = null;

        TableManagerCS.instance.SkillPrimaryHeroTable.Find(BossBase.skillprimary, ref _skillDesc, ref _skillOpDesc);

        // The primary skill icon comes from the option description filled by the lookup above.
        _strIconID = _skillOpDesc.g_index;
        SkillObjs[0].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _strIconID);
        SkillBtns[0].onClick.Clear();
        // onDeselect closes the explanation, so tapping elsewhere hides it before the timer does.
        EventDelegate.Set(SkillBtns[0].onClick, selectOpenSkillExplainBtn);
        SkillBtns[0].onDeselect.Clear();
        EventDelegate.Set(SkillBtns[0].onDeselect, selectCloseSkillExplainBtn);

        // The same two reference variables are reused, so their values from the primary lookup are
        // overwritten here.
        TableManagerCS.instance.SkillSecondaryHeroTable.Find(BossBase.skillsecondary, ref _skillDesc, ref _skillOpDesc);

        _strIconID = _skillOpDesc.g_index;
        SkillObjs[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _strIconID);
        SkillBtns[1].onClick.Clear();
        EventDelegate.Set(SkillBtns[1].onClick, selectOpenSkillExplainBtn);
        SkillBtns[1].onDeselect.Clear();
        EventDelegate.Set(SkillBtns[1].onDeselect, selectCloseSkillExplainBtn);

        // The third icon is the supporter passive buff's icon.
        _strIconID = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(BossBase.uidx).bufficon;
        SkillObjs[2].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _strIconID);
        SkillBtns[2].onClick.Clear();
        EventDelegate.Set(SkillBtns[2].onClick, selectOpenSkillExplainBtn);
        SkillBtns[2].onDeselect.Clear();
        EventDelegate.Set(SkillBtns[2].onDeselect, selectCloseSkillExplainBtn);

        // The fourth slot is shown only for grade 7 bases, with a fixed icon id.
        if (BossBase.grade >= 7)
        {
            _strIconID = "PS00_Default";
            SkillObjs[3].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _strIconID);
            SkillObjs[3].SetActive(true);
        }
        else
        {
            SkillObjs[3].SetActive(false);
        }

        // Repositions the grid after slot 3 is shown or hidden, so the visible icons stay packed.
        SkillGrid.Reposition();
    }

    /// <summary>
    /// Builds the small skill popup for the tapped button. The button's GameObject name is parsed
    /// as an eSkillType, so a non-numeric name makes int.Parse throw. Types other than SKILL,
    /// ADD_EFFECT and SUPPORTER leave all three strings empty.
    /// </summary>
    void selectOpenSkillExplainBtn()
    {
        //스킬 선택 시 해당 스킬 설명 Popup을 띄운다.      
        int _nCardSkillType = int.Parse(UIEventTrigger.current.name);

        // Restarts the auto-close timer that Update checks.
        bSkillExplainSmallPopup = true;
        fSkillExplainTickTime = 0f;

        string _skillapply = string.Empty;
        string _skillExplain = string.Empty;
        string _cool = string.Empty;
        switch ((eSkillType)_nCardSkillType)
        {
            case eSkillType.SKILL:
                ServerCommon.DataTables.SkillDesc _skillDesc = null;
                ServerCommon.DataTables.SkillOptionDesc _skillOpDesc = null;
                TableManagerCS.instance.SkillPrimaryHeroTable.Find(BossBase.skillprimary, ref _skillDesc, ref _skillOpDesc);
                _skillapply = _skillDesc.explain;
                _skillExplain = _skillDesc.skillname;
                // The cooldown text is built from a localized format, and a cooldown of 0 is
                // replaced by a single space.
                _cool = "[" + string.Format(SSLocalization.Get("Dictionary",18), BossBase.skillcool) + "]";
                if(BossBase.skillcool == 0)
                {
                    _cool = " ";
                }
                break;
            case eSkillType.ADD_EFFECT:
                ServerCommon.DataTables.SkillDesc _skillDesc2 = null;
                ServerCommon.DataTables.SkillOptionDesc _skillOpDesc2 = null;

                TableManagerCS.instance.SkillSecondaryHeroTable.Find(BossBase.skillsecondary, ref _skillDesc2, ref _skillOpDesc2);

                _skillapply = _skillDesc2.explain;
                _skillExplain = _skillDesc2.skillname;
                break;
            case eSkillType.SUPPORTER:
                _skillapply = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(BossBase.uidx).explain;
                _skillExplain = SSLocalization.Get("Dictionary", 33);
                break;
        }

        // The popup is placed at the tapped button offset by (-1, 0.2, 0) in world units.
        PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _skillExplain, _cool, _skillapply, transform.position, UIEventTrigger.current.transform.position
            + new Vector3(-1f, 0.2f, 0f), 3f);
    }

    void selectCloseSkillExplainBtn()
    {
        bSkillExplainSmallPopup = false;
        fSkillExplainTickTime = 0f;
        PopupManager.instance.RemoveSmallPops();
    }
    //보스 선택 리스트 버튼 눌렀을때 반응
    void selectBossInfoBtn()
    {
        // UIButton.current holds the button of the click being dispatched.
        Transform obj = UIButton.current.transform;
        if (obj == null) return;
        // The name is the boss number given in initBossSelectGrid.
        int _idx = int.Parse(obj.name);

        // Clicking the boss already shown does nothing, with no sound and no reload.
        if ((int)_TowerBossMonster == _idx)
        {
            //선택한 보스면 리턴
            return;
        }
        // Remembered in the shared manager state, which SelectCloseBtn resets.
        ManagerCS.instance.TowerBossDetail.LastBossIdx = _idx;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        setBossInfo((TowerBossMonster)_idx);
    }

    //등급 up down 버튼 눌렀을때 처리
    public void SelectGradeUpBtn()
    {
        // Moves one grade up, up to Max. The level and enchant are carried over and clamped by
        // setBossAbility for the new base.
        int nGradeVal = (int)_BossHeroGradeType + 1;

        if (nGradeVal > (int)eBossHeroGradeType.Max)
            return;

        _BossHeroGradeType = (eBossHeroGradeType)nGradeVal;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        //보스 정보 UI에 세팅
        ServerCommon.DataTables.HeroBases _bases = BossHeroIdxList[(int)_TowerBossMonster - 1].baseList[(int)_BossHeroGradeType - 1];
        setBossAbility(_bases, nLevel, nEnchantStep);

        bModelLoad = true;
    }

    public void SelectGradeDownBtn()
    {
        // Moves one grade down, but not below the clamped minimum from initBossSelectGrid.
        int nGradeVal = (int)_BossHeroGradeType - 1;

        if (nGradeVal < (int)nBossSummonLookingMinGrade)
            return;

        _BossHeroGradeType = (eBossHeroGradeType)nGradeVal;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        //보스 정보 UI에 세팅
        ServerCommon.DataTables.HeroBases _bases = BossHeroIdxList[(int)_TowerBossMonster - 1].baseList[(int)_BossHeroGradeType - 1];
        setBossAbility(_bases, nLevel, nEnchantStep);

        bModelLoad = true;
    }

    public void SelectLevelUpBtn()
    {
        //레벨 UP버튼 동작
        int _nLv = nLevel + 1;

        // For example, at LimitHeroMaxLv the next value is over the limit and nothing happens.
        if (_nLv > GameConstraints.LimitHeroMaxLv)
            return;

        nLevel = _nLv;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        setBossAbility(BossBase, nLevel, nEnchantStep);
    }

    public void SelectLevelDownBtn()
    {
        //레벨 Down 버튼 동작
        int _nLv = nLevel - 1;

        // The floor is the base's maxlevel, so on a grade 6 base the level ranges from maxlevel up
        // to LimitHeroMaxLv.
        if (_nLv < BossBase.maxlevel)
            return;

        nLevel = _nLv;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        // Recomputes the stats for the same base with the new level.
        setBossAbility(BossBase, nLevel, nEnchantStep);
    }

    public void SelectEnchantUpBtn()
    {
        int _entStep = nEnchantStep + 1;

        // nEnchantMaxLevel comes from the hero table for the current base in setBossAbility.
        if (_entStep > nEnchantMaxLevel)
            return;

        nEnchantStep = _entStep;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        setBossAbility(BossBase, nLevel, nEnchantStep);
    }

    public void SelectEnchantDownBtn()
    {
        int _entStep = nEnchantStep - 1;

        // The enchant step never goes below 0.
        if (_entStep < 0)
            return;

        nEnchantStep = _entStep;

        //SoundPlay
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        setBossAbility(BossBase, nLevel, nEnchantStep);
    }

    public void SelectCloseBtn()
    {
        //마지막 추천 보스
        ManagerCS.instance.TowerBossDetail = new ManagerCS.LastTowerBossDetailSelectState();
        // A new state object replaces the shared one, which drops the boss remembered by
        // selectBossInfoBtn.
        PopupManager.instance.RemoveSmallPops();
        popup.PressCloseBtn();
    }

    public void SelectOpenPassivePopupBtn()
    {
        // Any open skill explanation is removed first so it does not stay over the passive list.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.instance.MakePassiveSkillListPopup();
    }

    public void SelectSummonBossBtn()
    {
        // The check order is pieces, then hero capacity, then confirmation. Only the
        // confirmation's OK sends the request.
        BossPieceData pieceData = BossPieceDataList[(int)_TowerBossMonster - 1];

        // For example, 7 owned against 10 needed shows the shortage popup naming the piece item.
        if (pieceData.article.cnt < pieceData.pieceInfo.needcnt)
        {
            //조각을 부족함 -> 조각을 모두 모아세요
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("towerReady", 134, pieceData.item.itmnames));
            return;
        }

        //영웅 보유 수 체크
        if (_uiController.GetHeroList.heroes.Count >= _uiController.GetHeroList.heroMaxCapacity)
        {
            // With a full hero list, confirming leads to the team management screen.
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19), new delegatePopupMessage(selectChangeTeamManagerMentUI));
            return;
        }
        //조각x개로 X 영웅 획득하시겠습니까?
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("towerReady", 133, pieceData.item.itmnames, pieceData.pieceInfo.needcnt, BossBase.heroname),
                                        () => sendSummonTowerHero(pieceData));

    }

    /// <summary>
    /// This popup is destroyed before the UI state switches to team management.
    /// </summary>
    void selectChangeTeamManagerMentUI()
    {
        NGUITools.Destroy(this.gameObject);
        _uiController.ChangeUI2(UIState.TeamManagement, false);
    }

    void sendSummonTowerHero(BossPieceData _data)
    {
        // The request carries the owned article's idx and manidx, but its count is the number of
        // pieces to spend, not the number owned.
        ItemArticle sendItem = new ItemArticle();
        sendItem.idx = _data.article.idx;
        sendItem.manidx = _data.article.manidx;
        sendItem.cnt = _data.pieceInfo.needcnt;

        List<object> objectList = new List<object>();
        // The payload order is the piece category id followed by the article.
        objectList.Add(_data.pieceInfo.cateid);
        objectList.Add(sendItem);

        NetworkCS.instance.Connect(PacketType.SummonTowerHeroV2RequestParameter, objectList, new delegateReceiveMessage(SummonTowerBossDlg));
    }
    void SummonTowerBossDlg(ref string p)
    {
        // The callback only parses and flags; Update applies the result in SummonTowerBossReceive.
        SummonTowerHeroV2Result = JsonConvert.DeserializeObject<SummonTowerHeroV2ResultParameter>(p);
        bSummonTowerHeroV2Result = true;
    }
    void SummonTowerBossReceive()
    {
        if (bSummonTowerHeroV2Result)
        {
            // Cleared first, so each reply is handled exactly once even if it did not succeed.
            bSummonTowerHeroV2Result = false;

            // The result is applied only when CheckNetworkError returns true.
            if (NetworkCS.CheckNetworkError())
            {
                // The server's updated piece list replaces the controller's copy, which getPiece
                // reads below.
                _uiController.EnterTowerRushWorldV2Result.piecelist = SummonTowerHeroV2Result.updatedpiecelist;
                for (int i = 0; i < 5; i++)
                {
                    // Rows are matched by cateid 1 to 5 here, while Init used row position. A
                    // missing category keeps its old entry.
                    ServerCommon.DataTables.TowerRushTable.PieceInfo _PieceData = TableManagerCS.instance.TowerRushTable.towerheropiecelist.Find(row => (row.cateid == i + 1));
                    if (_PieceData == null) continue;

                    BossPieceDataList[i] = getPiece((TowerBossMonster)(i + 1), _PieceData, _uiController.EnterTowerRushWorldV2Result.piecelist);
                }
                // Refreshes the piece count of the boss still shown.
                setBossPieceInfo(BossPieceDataList[(int)_TowerBossMonster - 1]);
                
                //획득 영웅 리스트 추가
                _uiController.GetHero(SummonTowerHeroV2Result.addhero, false);
                //3D로드 Popup
                PopupManager.instance.MakeShopResultHeroPopup(PopupResultGetHero.CallUIState.TowerBossShop, SummonTowerHeroV2Result.addhero);
                //미션 NoticePopup
                ManagerCS.instance.MissionNoticePopup();
            }
        }
    }
}
