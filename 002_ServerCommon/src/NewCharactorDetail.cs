/*
 * Shows the detail screen for one owned hero and routes the player to the flows that act on it.
 * The screen covers name, grade, role, race and synastry icons, level and experience, six ability
 * lines, equipped items and runes, a skill list and a 3D model. The flows are team placement,
 * limit break, power-up, fusion, awakening, costume, lock, sell, divide and awaken-skill rerolls.
 * InitCharactor takes a hero manidx, copies that hero from the lobby data into HeroCompanionData
 * and its table row into HeroBasesData, and every later step reads those two fields. Server
 * replies come back through callbacks that only deserialize the text and raise a flag. Update
 * polls those flags every frame and applies the results. Leaving the screen goes through CloseBtn,
 * which hands control back to the team management view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System;
using Newtonsoft.Json;
using ServerCommon.DataTables;
using Newtonsoft.Json.Linq;
using ServerCommon.Runes;
using Tutorials = ServerCommon.Tutorials;

public class NewCharactorDetail : MonoBehaviour
{
    /// <summary>
    /// Hidden from the inspector because Awake always overwrites it with the UIController found on
    /// the scene object named "UIObject".
    /// </summary>
    [HideInInspector]
    public UIController _uiController;

    /// <summary>
    /// Taken in Awake from the controller's UI storage. The detail screen shows this view again
    /// when it closes, and hides it while the costume shop or the gold store is open.
    /// </summary>
    public NewTeamManagement _TeamManagement;

    public UILabel CharNameText;
    public UISprite GradeSpr;
    public UISprite RoleSpr;
    public UILabel RoleText;
    public UISprite RaceSpr;
    public UILabel RaceText;
    public UISprite SynastrySpr;
    public UILabel SynastryText;

    public UILabel HeroLevel;
    public UIProgressBar HeroExpGauge;
    public UILabel HeroExpValue;
    public UILabel[] AbilityText;
    public UILabel PowerLevel;
    public UISprite PowerLevelBack;

    public CharModelViewUI ModelView;

    public GameObject TopFirstBtns;
    public UIButton TopFirstBtn;
    public UIButton TopFirstHelpBtn;
    public GameObject TopSecondBtns;
    public UIButton TopSecondBtn;
    public UIButton TopSecondHelpBtn;

    public GameObject ExpPotionBtn;
    public GameObject SellBtn;
    public GameObject LockBtn;
    public GameObject DivideBtn;
    public GameObject CostumeBtn;
    public UIGrid BtnGrid;
    public GameObject RightBtn;
    public GameObject LeftBtn;

    public GameObject[] EquipItems;
    public GameObject[] RuneSlots;

    /// <summary>
    /// Set by SetMode from the hero's place in the active team. CheckSellBtn also reads it, hiding
    /// the sell button in every mode except Default.
    /// </summary>
    public DetailMode _Mode;
    /// <summary>
    /// Table row for the shown hero's idx, filled by SetCommonData. Skill lists, button checks,
    /// fusion checks and the info popups all read it afterwards.
    /// </summary>
    ServerCommon.DataTables.HeroBases HeroBasesData;
    /// <summary>
    /// The hero being shown. InitCharactor reloads it from the lobby list by manidx. Almost every
    /// method here dereferences it without a null check, so InitCharactor must have run before any
    /// button handler fires.
    /// </summary>
    ServerCommon.HeroCompanion HeroCompanionData;
    /// <summary>
    /// True when the hero's idx is in the lobby's month-of-hero list. Recomputed in SetCommonData
    /// and read by CalcAbility to add the month bonus.
    /// </summary>
    bool bHeroMonth;

    /// <summary>
    /// Mirrors whether the hero's manidx is in lockedHeromanidxList. CheckSellBtn sets it, and
    /// HeroLockBtn uses it to decide whether to ask for lock or unlock.
    /// </summary>
    public bool bCurrentLock = false;
    /// <summary>
    /// Each result field here is paired with a bool. The network callback stores the parsed reply
    /// and sets the bool, and the matching Receive or Update method, polled from Update, clears the
    /// bool before handling the reply. A reply is therefore applied once, on the next frame after
    /// it arrives.
    /// </summary>
    ServerCommon.Hero_LockSwitchResultParameter Hero_LockSwitchResult;
    bool bHero_LockSwitchResult = false;

    ServerCommon.SellHeroResultParameter SellHeroResult;
    bool bSellHero = false;

    ServerCommon.Costume.Costume_EnterShopResultParameter Costume_EnterShopResult;
    bool bCostume_EnterShopResult = false;

    ServerCommon.HeroDivisionResultParameter HeroDivisionResultParameter;
    bool bDivide = false;

    /// <summary>
    /// The fusion and awaken button handlers only set these flags. UpdateFusionBtn and
    /// UpdateAwakenBtn then do the real work from Update on the following frame.
    /// </summary>
    bool bFusionBtn = false;
    bool bAwakenBtn = false;
    /// <summary>
    /// This class reads entry 4 as the skill-change choice popup, which shows the held skill, the
    /// full skill list, the price and the sale label. It reads entry 1 as the before/after
    /// comparison popup shown after a reroll.
    /// </summary>
    public GameObject[] AwakenSkillPops;
    /// <summary>
    /// Row prefab for each entry of the full awaken-skill list that AwakenSkillChangeBtn and
    /// SuperAwakenSkillChange build inside popup 4.
    /// </summary>
    GameObject tPassiveDic;
    /// <summary>
    /// The hero's awaken skill id captured just before a normal reroll result is shown.
    /// CancleAwakeChangeBtn sends it back to the server to keep the old skill.
    /// </summary>
    int TmpPassiveSkill = 0;
    ServerCommon.PassiveSkill_ImbueResultParameter PassiveSkill_ImbueResult;
    bool bPassiveSkill_ImbueResult = false;
    ServerCommon.PassiveSkill_ConfirmImbueResultParameter PassiveSkill_ConfirmImbueResult;
    bool bPassiveSkill_ConfirmImbueResult = false;

    public GameObject CharEffect1;
    public GameObject CharEffect2;
    public List<GameObject> SuperAwakenEffect = new List<GameObject>();
    public GameObject Nomarl_Creation_Eff; // 일반창조캐릭터
    public GameObject Nomarl_Destruction_Eff; // 일반파괴캐릭터
    public GameObject Nomarl_Peace_Eff; // 일반평화캐릭터

    /// <summary>
    /// Slot being rerolled on a super-awakened hero, 0 for PassiveSkillID and 1 for
    /// PassiveSkillID2. It is sent with every super imbue and confirm request and shown in popup
    /// titles as the slot number plus one.
    /// </summary>
    private int SuperAwakenSkillNum;
    /// <summary>
    /// Skill id the server rolled for the current super reroll. SuperAwakeSkillChoiceBtn sends it
    /// when the player keeps the new skill.
    /// </summary>
    private int NewSuperAwakenSkill;
    /// <summary>
    /// Skill id the chosen slot held before the reroll. It is shown on the left of the comparison
    /// popup and sent when the player keeps the old skill.
    /// </summary>
    private int BeforeSuperAwakenSkill;

    ServerCommon.SuperPassiveSkill_ImbueResultParameter SuperPassiveSkill_ImbueResult;
    bool bSuperPassiveSkill_ImbueResult = false;
    ServerCommon.SuperPassiveSkill_ConfirmImbueResultParameter SuperPassiveSkill_ConfirmImbueResult;
    bool bSuperPassiveSkill_ConfirmImbueResult = false;

    /// <summary>
    /// Set when a reroll first confirms the old skill and then immediately asks for a new roll.
    /// While it is set, SuperAwakeChangeChoiceUpdate keeps the slot and skill ids instead of
    /// zeroing them, so the pending roll can still be shown and confirmed.
    /// </summary>
    bool bAwakenSkillReChange = false;


    /// <summary>
    /// Row prefabs loaded once in Awake and instantiated by SetSkillIcons each time the skill list
    /// is rebuilt.
    /// </summary>
    private GameObject Instantiate_AwakenSkillList;
    private GameObject Instantiate_SkillList;
    private GameObject Instantiate_AwakenSkillChange;

    public UITable SkillsUITable;
    public UIToggle Normal_Info;
    public UIToggle Skill_Info;

    /// <summary>
    /// The change button inside the skill-change row that SetSkillIcons adds. The row is only added
    /// for heroes above HeroGradeSix, so this field is only valid after SetSkillIcons has run for
    /// such a hero.
    /// </summary>
    GameObject SkillChangeBtn;
    public UIButton BackBtn;
    public GameObject GrowInfo;
    public GameObject GrowInfoPopup;

    /// <summary>
    /// Objects hidden when the grow-info popup opens. The same list is handed to that popup.
    /// </summary>
    public List<GameObject> CharacterDetailCameraObjs = new List<GameObject>();
    public UIGrid BottomLeftGrid;

    public UILabel SpecialPowerLv;
    public GameObject SpecialPowerup_SelectPopup;
    public GameObject SpecialPowerup_NormalPowerupMask;
    public GameObject SpecialPowerup_SpecialPowerupMask;
    long lastestUidx = -1;
	// Use this for initialization
	void Awake ()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        _TeamManagement = _uiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>();

        tPassiveDic = Resmanager.Load("UI/Listitem/New_PassiveSkillList", "prefab") as GameObject;
        Instantiate_AwakenSkillList = Resmanager.Load("UI/Listitem/New_AwakenSkillList", "prefab") as GameObject;
        Instantiate_SkillList = Resmanager.Load("UI/Listitem/New_SkillList", "prefab") as GameObject;
        Instantiate_AwakenSkillChange = Resmanager.Load("UI/Listitem/New_SkillChange", "prefab") as GameObject;
        
    }

    private void Start()
    {
        // Defers the back-button wiring to a coroutine so that it happens after the first frame.
        StartCoroutine(selectBackBtn());
    }

    /// <summary>
    /// Waits one frame, then clears every listener on the back button and registers CloseBtnClick
    /// as its only handler. Anything attached to the button during the first frame is dropped.
    /// </summary>
    System.Collections.IEnumerator selectBackBtn()
    {
        yield return null;
        BackBtn.onClick.Clear();
        BackBtn.onClick.Add(new EventDelegate(CloseBtnClick));
    }
    
    // Update is called once per frame
    void Update()
    {
        Hero_LockSwitchReceive();
        SellHeroReceive();
        Costume_EnterShopReceive();
        DivideReceive();
        
        AwakenChangeConfirmUpdate();
        AwakeChangeUpdate();
        SuperAwakeChangeChoiceUpdate();
        SuperAwakeSkillChangeUpdate();

        UpdateAwakenSkillSaleTimerText();

        UpdateFusionBtn();
        UpdateAwakenBtn();
    }

    /// <summary>
    /// Runs every frame. An empty timer string is treated as the sale having ended. The visible
    /// sale labels in popups 1 and 4 are then hidden and their prices rewritten with
    /// GetSkillChangePrice, which gives the undiscounted price once the sale timer is gone. While
    /// the timer is running, only labels that are already visible get the discount rate and
    /// remaining time.
    /// </summary>
    void UpdateAwakenSkillSaleTimerText()
    {
        string timer = _uiController.GetHeroAwakenSkillSaleTimerTextString();
        if(timer == string.Empty)
        {
            if(AwakenSkillPops[1].transform.FindChild("right/sale_buff").gameObject.activeSelf)
            {
                AwakenSkillPops[1].transform.FindChild("right/sale_buff").gameObject.SetActive(false);
                AwakenSkillPops[1].transform.FindChild("right/alpha2/0/price").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", GetSkillChangePrice());
            }

            if(AwakenSkillPops[4].transform.FindChild("sale_buff").gameObject.activeSelf)
            {
                AwakenSkillPops[4].transform.FindChild("sale_buff").gameObject.SetActive(false);
                AwakenSkillPops[4].transform.FindChild("change/price").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", GetSkillChangePrice());
            }
        }
        else
        {
            if (AwakenSkillPops[1].transform.FindChild("right/sale_buff").gameObject.activeSelf)
            {
                AwakenSkillPops[1].transform.FindChild("right/sale_buff").GetComponent<UILabel>().text =
                    SSLocalization.Format("heroInfo", 126, _uiController.GetEnterLobby.skillImbueSaleBuff.dcRate, timer);
            }

            if (AwakenSkillPops[4].transform.FindChild("sale_buff").gameObject.activeSelf)
            {
                AwakenSkillPops[4].transform.FindChild("sale_buff").GetComponent<UILabel>().text =
                    SSLocalization.Format("heroInfo", 126, _uiController.GetEnterLobby.skillImbueSaleBuff.dcRate, timer);
            }
        }
    }

    /// <summary>
    /// Parameterless wrapper so the back button's EventDelegate can call CloseBtn with its default
    /// argument.
    /// </summary>
    public void CloseBtnClick()
    {
        CloseBtn();
    }

    /// <summary>
    /// If the special power-up selection popup is open, the first call closes only that popup and
    /// returns. A second call leaves the screen.
    /// </summary>
    public void CloseBtn(bool bStack = false)
    {
        if (SpecialPowerup_SelectPopup.activeInHierarchy)
        {
            SpecialPowerup_SelectPopup.SetActive(false);
            return;
        }
        // A true bStack records this hero on the controller before another UI takes over. A plain
        // close clears that record, with DetailmanIdx set to 0.
        if (bStack)
        {
            _uiController.bCharacterDetail = true;
            _uiController.DetailmanIdx = HeroCompanionData.manidx;
        }
        else
        {
            _uiController.bCharacterDetail = false;
            _uiController.DetailmanIdx = 0;
        }
        // Tears down in a fixed order: popups are removed, the team view is shown and refreshed on
        // its hero grid with recalculated abilities, the detail state is reset, and this object is
        // hidden and its model destroyed.
        PopupManager.instance.RemoveAllPops();
        PopupManager.instance.RemoveSmallPops();
        _TeamManagement.gameObject.SetActive(true);
        _TeamManagement.SetGridState(TeamGridMenu.Hero);
        _TeamManagement.RefreshHeroTeam();
        _TeamManagement.CalcAbility();
        _uiController.UIStorageObject.CurDetailPopup = DetailPopupState.None;
        this.gameObject.SetActive(false);
        ModelView.DestroyModel();
        RenewalGuideQuestUpdated.instance.CreateObject();
    }

    /// <summary>
    /// Passed as the close callback of the costume popup. It resets the team dialog state and
    /// reloads the same hero so the new costume and stats appear.
    /// </summary>
    void InitCharCostumeDlg()
    {
        _TeamManagement.SetTeamStateDlg();

        InitCharactor(HeroCompanionData.manidx);
    }

    /// <summary>
    /// Loads the hero with this manidx and rebuilds the whole screen. Passing true for
    /// bAwakenSkillChange keeps whichever tab is open, which the skill-reroll confirm paths rely on
    /// to stay on the skill tab.
    /// </summary>
    public void InitCharactor(long uidx, bool bAwakenSkillChange = false)
    {
        if (!bAwakenSkillChange)
        {
            Normal_Info.value = true;
            Skill_Info.value = false;
        }

        _uiController.UIStorageObject.CurDetailPopup = DetailPopupState.CharacterDetail;

        // uidx must be a manidx in the lobby hero list, because SetCommonData and the calls after
        // it read HeroCompanionData directly.
        HeroCompanionData = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == uidx);
        // SetCommonData must come first, since it fills HeroBasesData. SetSkillIcons must come
        // before SetButtons, because CheckPowerUpBtn uses the SkillChangeBtn that SetSkillIcons
        // creates. SetUniqueData also calls SetButtons, so the buttons are evaluated twice per
        // load.
        SetCommonData();
        SetSkillIcons();
        SetUniqueData(true);
        SetMode();
        SetButtons();

        if (HeroBasesData != null)
        {
            // Every aura is turned off first, so a hero shown earlier never leaves its effect on.
            HideSuperAwakenEffect(); // 전체이펙트 Off

            CharEffect1.SetActive(false);
            CharEffect2.SetActive(false);

            // Picks the aura from grade and enchant step. A HeroGradeSix hero shows CharEffect1
            // once entStep passes 7, so step 8 shows it and step 7 does not. Grades above
            // HeroGradeSix show CharEffect2, unless they are also above AwakenGrade; those instead
            // show the super-awaken effect for their synastry.
            if (HeroBasesData.grade == DefineClass.HeroGradeSix)
            {
                if(HeroCompanionData.entStep > 7)
                {
                    CharEffect1.SetActive(true);
                }
                else
                {
                    CharEffect1.SetActive(false);
                }
            }
            else if (HeroBasesData.grade > DefineClass.HeroGradeSix)
            {
                CharEffect2.SetActive(true);

                if (HeroBasesData.grade > DefineClass.AwakenGrade)
                {
                    CharEffect2.SetActive(false);

                    // The synastry value is used directly as an index into SuperAwakenEffect, so
                    // the list needs an entry at every synastry value a super-awakened hero can
                    // have.
                    OpenSuperAwakenEffect(HeroBasesData.hero_synastry);
                }
            }
        }

        CheckGrowInfoBtn(HeroCompanionData.idx);
    }

    void HideSuperAwakenEffect()
    {
        // Null entries are skipped, so gaps left in the inspector list are allowed.
        for (int i = 0; i < SuperAwakenEffect.Count; i++)
        {
            if (SuperAwakenEffect[i] == null)
                continue;

            SuperAwakenEffect[i].SetActive(false);
        }
    }

    void OpenSuperAwakenEffect(int Idx)
    {
        // A null entry logs an error instead of throwing. An index past the list's end still
        // throws.
        if (SuperAwakenEffect[Idx] != null)
        {
            SuperAwakenEffect[Idx].SetActive(true);
        }
        else
        {
            Debug.LogError("Effect Is Null or None");
        }
    }

    /// <summary>
    /// Finds the active team by usingTeamIdx, then looks for this hero in it. A hero that is absent
    /// gets Default, a hero in slot 1 gets SetLeader, and any other slot gets SetSupporter. The
    /// mode then decides the labels and click handlers of the bottom Left and Right buttons.
    /// </summary>
    void SetMode()
    {
        // The team with usingTeamIdx must exist; the next line dereferences the result.
        ServerCommon.TeamSquadParameter TargetList = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx);
        ServerCommon.TeamSquadParameter.TeamNode Target = TargetList.herolist.Find(row => row.hsidx == HeroCompanionData.manidx);

        if (Target == null)
            _Mode = DetailMode.Default;
        else if (Target.slotidx == 1)
            _Mode = DetailMode.SetLeader;
        else
            _Mode = DetailMode.SetSupporter;

        switch (_Mode)
        {
            case DetailMode.Default:
                LeftBtn.SetActive(false);
                RightBtn.SetActive(true);
                RightBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("heroInfo", 14);
                EventDelegate.Set(RightBtn.GetComponent<UIButton>().onClick, SetTeamSetMode);
                break;
            case DetailMode.SetLeader:
                LeftBtn.SetActive(false);
                RightBtn.SetActive(true);
                RightBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("heroInfo", 20);
                EventDelegate.Set(RightBtn.GetComponent<UIButton>().onClick, SetTeamPositionChangeMode);
                break;
            case DetailMode.SetSupporter:
                LeftBtn.SetActive(true);
                RightBtn.SetActive(true);
                LeftBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("heroInfo", 21);
                RightBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("heroInfo", 20);
                EventDelegate.Set(RightBtn.GetComponent<UIButton>().onClick, SetTeamPositionChangeMode);
                EventDelegate.Set(LeftBtn.GetComponent<UIButton>().onClick, DetachTeamBtn);
                break;
            // Change sets no buttons, so they keep whatever an earlier load gave them.
            case DetailMode.Change:
                break;
        }
    }

    /// <summary>
    /// Closes with a plain close, so the detail screen is not re-opened, and puts the team view
    /// into join mode for this hero.
    /// </summary>
    public void SetTeamSetMode()
    {
        CloseBtn();
        _TeamManagement.SetSettingMode(NewTeamManagement.SettingMode.TEAMJOIN, HeroCompanionData.manidx);
    }

    /// <summary>
    /// Same pattern as SetTeamSetMode, but the team view enters position-change mode.
    /// </summary>
    public void SetTeamPositionChangeMode()
    {
        CloseBtn();
        _TeamManagement.SetSettingMode(NewTeamManagement.SettingMode.CHANGEPOSITION, HeroCompanionData.manidx);
    }

    /// <summary>
    /// Closes, then asks the team view to remove this hero from the active team.
    /// </summary>
    public void DetachTeamBtn()
    {
        CloseBtn();
        _TeamManagement.DetachTeam(HeroCompanionData.manidx);
    }

    /// <summary>
    /// Fills the header from the hero table row. GradeSpr's sprite is chosen from the hero's maxlv
    /// and grade, so a limit-broken hero can show a different star sprite from an unbroken one of
    /// the same grade.
    /// </summary>
    public void SetCommonData()
    {
        HeroBasesData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == HeroCompanionData.idx);
        CharNameText.text = HeroBasesData.heroname;
        GradeSpr.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, HeroCompanionData.maxlv, HeroBasesData.grade);
        GradeSpr.MakePixelPerfect();
        GradeSpr.transform.localScale = DefineClass.VECTOR_06;
        RoleSpr.spriteName = TableManagerCS.instance.FindIconType(HeroBasesData.HEROTYPE);
        RoleText.text = TableManagerCS.instance.FindIconTypeStr(HeroBasesData.HEROTYPE);
        RaceSpr.spriteName = TableManagerCS.instance.FindIconMode(HeroBasesData.race);
        RaceText.text = TableManagerCS.instance.FindIconModeStr(HeroBasesData.race);
        SynastrySpr.gameObject.SetActive(false);
        // A hero_synastry of 0 means no synastry, and the sprite stays hidden.
        if (HeroBasesData.hero_synastry != 0)
        {
            SynastrySpr.gameObject.SetActive(true);
            SynastrySpr.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBasesData.hero_synastry);
            SynastryText.text = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(HeroBasesData.hero_synastry).name;
            // Adds a click listener on the synastry icon that opens the synastry popup.
            EventDelegate.Add(SynastrySpr.GetComponent<UIEventTrigger>().onClick, () =>
                {
                    PopupManager.instance.MakeSynastryPopup();
                });
        }

        SpecialPowerLv.text = HeroCompanionData.specialStep.ToString();

        // The special-enchant level is visible only for heroes at or above SuperAwakenGrade whose
        // level has reached SpecialEnchant_StartMaxLv. CheckPowerUpBtn repeats the same test.
        if(HeroCompanionData.c_grade >= DefineClass.SuperAwakenGrade && HeroCompanionData.lv >= ServerCommon.GameConstraints.SpecialEnchant_StartMaxLv)
        {
            SpecialPowerLv.gameObject.SetActive(true);
        }
        else
        {
            SpecialPowerLv.gameObject.SetActive(false);
        }

        // Reset before the scan so a previous hero's month status cannot carry over. A null
        // heroIdList leaves it false.
        bHeroMonth = false;
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
            {
                if (HeroCompanionData.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    bHeroMonth = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// With bModel true, the 3D model is destroyed and rebuilt with the hero's costume. Buttons,
    /// abilities, equipment and runes are refreshed either way.
    /// </summary>
    public void SetUniqueData(bool bModel = false)
    {
        if (bModel)
        {
            ModelView.DestroyModel();
            ModelView.MakeModel(HeroCompanionData.idx, HeroCompanionData.costidx, HeroCompanionData.cosmanidx);
            ModelView.transform.FindChild("character").localRotation = new Quaternion(0, 170.8f, 0, 0);
        }

        SetButtons();
        CalcAbility();
        SetEquippedItemInfo();
        SetEquippedRuneInfo();
    }

    public void SetSkillIcons()
    {
        // Destroys existing rows from the last child backwards so removing a child does not shift
        // the indexes still to be visited.
        for (int i = SkillsUITable.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(SkillsUITable.transform.GetChild(i));
        }

        // Rows are added in display order. Heroes above HeroGradeSix get the first awaken skill.
        // Heroes whose grade is also above 7 add the second awaken skill, the change row and, when
        // skillprimary2 is set, that skill. Other heroes above HeroGradeSix get only the change
        // row. Then come the primary skill, the secondary skill and the support buff.
        if (HeroBasesData.grade > DefineClass.HeroGradeSix)
        {
            GameObject AddObj = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillList);
            SkillThirdDesc Ret;
            SkillThirdExplainDesc Ret2;
            // If the skill id is not found, the row keeps the prefab's default icon and text.
            if (TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID, out Ret, out Ret2))
            {
                AddObj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
                AddObj.transform.FindChild("skill_name").GetComponent<UILabel>().text = Ret.explain;
                AddObj.transform.FindChild("skill_info").GetComponent<UILabel>().text = Ret2.explain;
            }

            if (HeroBasesData.grade > 7)
            {
                GameObject AddObjAwaken2 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillList);
                SkillThirdDesc Ret3;
                SkillThirdExplainDesc Ret4;
                if (TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID2, out Ret3, out Ret4))
                {
                    AddObjAwaken2.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret3.g_idx);
                    AddObjAwaken2.transform.FindChild("skill_name").GetComponent<UILabel>().text = Ret3.explain;
                    AddObjAwaken2.transform.FindChild("skill_info").GetComponent<UILabel>().text = Ret4.explain;
                }

                GameObject AddObj3 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillChange);

                SkillChangeBtn = AddObj3.transform.FindChild("change_btn").gameObject;

                if (HeroBasesData.skillprimary2 != 0)
                {
                    GameObject AddObj4 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);
                    SkillDesc Ret5;
                    SkillOptionDesc Ret6;
                    // The result of Find is not checked here, so skillprimary2 must exist in
                    // SkillPrimaryHeroTable2 or Ret5 and Ret6 are unusable.
                    TableManagerCS.instance.SkillPrimaryHeroTable2.Find(HeroBasesData.skillprimary2, out Ret5, out Ret6);
                    AddObj4.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret6.g_index);
                    AddObj4.transform.FindChild("skill_name").GetComponent<UILabel>().text = Ret5.skillname;
                    AddObj4.transform.FindChild("skill_info").GetComponent<UILabel>().text = Ret5.explain;
                }
            }
            else
            {
                GameObject AddObj3 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillChange);
                SkillChangeBtn = AddObj3.transform.FindChild("change_btn").gameObject;
            }
        }

        if (HeroBasesData.skillprimary != 0)
        {
            SkillDesc Ret1;
            SkillOptionDesc Ret2;
            TableManagerCS.instance.SkillPrimaryHeroTable.Find(HeroBasesData.skillprimary, out Ret1, out Ret2);
            GameObject AddObj = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);
            AddObj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret2.g_index);
            AddObj.transform.FindChild("skill_name").GetComponent<UILabel>().text = Ret1.skillname;
            AddObj.transform.FindChild("skill_info").GetComponent<UILabel>().text = Ret1.explain;

			// The cooldown line is filled only for the primary skill, using the row's skillcool in
			// the localized format.
			string cool = string.Format(SSLocalization.Get("heroInfo", 45), HeroBasesData.skillcool);

                AddObj.transform.FindChild("skill_subinfo").gameObject.SetActive(true);
                AddObj.transform.FindChild("skill_subinfo").GetComponent<UILabel>().text = cool;
        }

        if (HeroBasesData.skillsecondary != 0)
        {
            SkillDesc Ret1;
            SkillOptionDesc Ret2;
            TableManagerCS.instance.SkillSecondaryHeroTable.Find(HeroBasesData.skillsecondary, out Ret1, out Ret2);
            GameObject AddObj = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);
            AddObj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret2.g_index);
            AddObj.transform.FindChild("skill_name").GetComponent<UILabel>().text = Ret1.skillname;
            AddObj.transform.FindChild("skill_info").GetComponent<UILabel>().text = Ret1.explain;
        }

        // The support passive buff row is always added, even for heroes with no primary or
        // secondary skill.
        GameObject AddObj2 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);
        AddObj2.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL,
            TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(HeroCompanionData.idx).bufficon);
        string FTxt = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(HeroCompanionData.idx).explain;
        AddObj2.transform.FindChild("skill_name").GetComponent<UILabel>().text = SSLocalization.Get("heroInfo", 46);
        AddObj2.transform.FindChild("skill_info").GetComponent<UILabel>().text = FTxt;

        // Asks the table to lay out the new rows and resets the parent scroll view to the top.
        SkillsUITable.repositionNow = true;
        SkillsUITable.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Builds the six ability labels. GetAbilityEx fills TotalAbil_Org and TotalAbil and the
    /// equipment, rune, support and costume accumulators passed in. TextUpdateCounts separately
    /// sums the bonus parts of each stat, and its sign only picks the label color.
    /// </summary>
    void CalcAbility()
    {
        CombatUnitAbilities TotalAbil_Org = new CombatUnitAbilities();
        CombatUnitAbilities TotalAbil = new CombatUnitAbilities();
        bool bTeamMng = false;
        // Checks the first five slots of the active team, so that team's herolist must hold at
        // least five nodes. bTeamMng becomes true only if the hero is in one of those slots and
        // its base idx is also in the team view's current base list.
        for (int i = 0; i < 5; i++)
        {
            if (HeroCompanionData.manidx == _uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx)
                .herolist[i].hsidx)
            {
                for (int ii = 0; ii < _TeamManagement.list_CurTeamHeroBases.Count; ii++)
                {
                    if (HeroCompanionData.idx == _TeamManagement.list_CurTeamHeroBases[ii].uidx)
                    {
                        bTeamMng = true;
                    }
                }
            }
        }

        // Month-of-hero modifiers stay at their empty defaults unless the hero qualifies and the
        // lobby sent non-null values.
        ServerCommon.CombatUnitAbilityMods HeroMonthMoadi = new CombatUnitAbilityMods();
        ServerCommon.CombatUnitAbilities HeroMonthAbil = new CombatUnitAbilities();
        if (bHeroMonth)
        {
            if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
            {
                HeroMonthMoadi = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
            }
            if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
            {
                HeroMonthAbil = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
            }
        }

        CombatUnitAbilities AddGuildAbil = new CombatUnitAbilities();
        CombatUnitAbilityMods AddGuildMod = new CombatUnitAbilityMods();

        HeroCombatRoleType targetRoleType = HeroBasesData.HEROTYPE;
        ServerCommon.DataTables.GuildBuffProcessor guildBuffProcessor = null;

        // Defaults to 6 for heroes not found in the team view's setTeamlist, one past the 0 to 5
        // range a placed hero gets. A hero in slot 1 becomes 0.
        int slotidx = 6;
        TeamSquadParameter.TeamNode tn = _TeamManagement.setTeamlist.Find(row => row.hsidx == HeroCompanionData.manidx);
        if (tn != null)
        {
            slotidx = tn.slotidx - 1;  // slotidx(1~6) -> index(0~5)
        }

        // Sums every active guild buff whose processor matches the hero's role type. Null
        // processors and null ability or mod parts are skipped.
        for (int i = 0; i < _uiController.GetEnterLobby.activatedguildbuffList.Count; i++)
        {
            guildBuffProcessor = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_uiController.GetEnterLobby.activatedguildbuffList[i].buffidx,
                _uiController.GetEnterLobby.activatedguildbuffList[i].bufflv).processor;
            if (guildBuffProcessor != null && guildBuffProcessor.IsMatch(targetRoleType))
            {
                if (guildBuffProcessor.cua != null) AddGuildAbil.Add(guildBuffProcessor.cua);
                if (guildBuffProcessor.mod != null) AddGuildMod.Add(guildBuffProcessor.mod);
            }
        }

        ServerCommon.CombatUnitAbilities EquipItemAbil = new CombatUnitAbilities();
        ServerCommon.CombatUnitAbilityMods EquipItemMod = new CombatUnitAbilityMods();
        ServerCommon.CombatUnitAbilities RuneMod = new CombatUnitAbilities();
        ServerCommon.DataTables.SupportPassiveBuff SuppoetPassiveBuff = new ServerCommon.DataTables.SupportPassiveBuff();
        ServerCommon.CombatUnitAbilities CostumeAbility = new CombatUnitAbilities();

        // Index order is attack, defense, HP, attack speed, move speed, crit chance, matching
        // abilTypes below. Rate and flat values are added together because only the sign of each
        // sum is used.
        float[] TextUpdateCounts = new float[6];
        TextUpdateCounts[0] = HeroMonthMoadi.atkPWRate + HeroMonthAbil.atkPW + AddGuildMod.atkPWRate + AddGuildAbil.atkPW;
        TextUpdateCounts[1] = HeroMonthMoadi.defPWRate + HeroMonthAbil.defPW + AddGuildMod.defPWRate + AddGuildAbil.defPW;
        TextUpdateCounts[2] = HeroMonthMoadi.maxHPRate + HeroMonthAbil.maxHp + AddGuildMod.maxHPRate + AddGuildAbil.maxHp;
        TextUpdateCounts[3] = HeroMonthAbil.atkSPD + AddGuildAbil.atkSPD;
        TextUpdateCounts[4] = HeroMonthAbil.movSPD + AddGuildAbil.movSPD;
        TextUpdateCounts[5] = HeroMonthAbil.criC + AddGuildAbil.criC;

        {
            // In-team heroes get the team view's current team buff copied in and added to the
            // color sums. GetAbilityEx also receives that buff, and it is stored on the controller
            // for other screens.
            if (bTeamMng)
            {
                TeamBuffInfo teambuffinfo = new TeamBuffInfo();

                TableManagerCS.instance.TeamBuffTable.CopyFrom(teambuffinfo, _TeamManagement.cCurHeroBuffInfo);

                TextUpdateCounts[0] += teambuffinfo.IncRateAtkPow + teambuffinfo.AddAtkPow;
                TextUpdateCounts[1] += teambuffinfo.IncRateDefPow + teambuffinfo.AddDefPow;
                TextUpdateCounts[2] += teambuffinfo.IncRateMaxHP + teambuffinfo.AddMaxLife;
                TextUpdateCounts[3] += teambuffinfo.AddAtkSpd;
                TextUpdateCounts[4] += teambuffinfo.AddMovSpd;
                TextUpdateCounts[5] += teambuffinfo.AddCriChance;
                TableManagerCS.instance.HeroTable.GetAbilityEx(HeroCompanionData, TotalAbil_Org, TotalAbil,
                    teambuffinfo, HeroMonthMoadi, HeroMonthAbil, AddGuildAbil, AddGuildMod, EquipItemAbil, EquipItemMod, CostumeAbility,
                    TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable,
                    TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes, RuneMod, SuppoetPassiveBuff
                    , _uiController.GetEnterLobby.costumeList, slotidx: slotidx);

                _uiController.CharacterDetailsToHeroTeamBuff = teambuffinfo;
            }
            else
            {
                // Heroes outside the team use an empty buff marked with uidx -1, and that marker
                // buff is what the controller stores.
                var nantalTeamBuff = new TeamBuffInfo();
                nantalTeamBuff.uidx = -1;

                TableManagerCS.instance.HeroTable.GetAbilityEx(HeroCompanionData, TotalAbil_Org, TotalAbil,
                    nantalTeamBuff, HeroMonthMoadi, HeroMonthAbil, AddGuildAbil, AddGuildMod, EquipItemAbil, EquipItemMod, CostumeAbility,
                    TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable,
                    TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes, RuneMod, SuppoetPassiveBuff
                    , _uiController.GetEnterLobby.costumeList, slotidx: slotidx);

                _uiController.CharacterDetailsToHeroTeamBuff = nantalTeamBuff;
            }
        }


        // Costume and equipment contributions are added after GetAbilityEx, because that call is
        // what fills CostumeAbility, EquipItemAbil and EquipItemMod.
        ServerCommon.DataTables.CostumeStatDesc CostumeAbilityRate =
            TableManagerCS.instance.HeroTable.GetCostumeAbility(HeroCompanionData, _uiController.GetEnterLobby.costumeList);

        TextUpdateCounts[0] += CostumeAbility.atkPW + CostumeAbilityRate.atkRate + EquipItemAbil.atkPW + EquipItemMod.atkPWRate;
        TextUpdateCounts[1] += CostumeAbility.defPW + CostumeAbilityRate.defRate + EquipItemAbil.defPW + EquipItemMod.defPWRate;
        TextUpdateCounts[2] += CostumeAbility.maxHp + CostumeAbilityRate.hpRate + EquipItemAbil.maxHp + EquipItemMod.maxHPRate;
        TextUpdateCounts[3] += CostumeAbility.atkSPD + CostumeAbilityRate.atkSPD;
        TextUpdateCounts[4] += CostumeAbility.movSPD + CostumeAbilityRate.movSPD + EquipItemAbil.movSPD + EquipItemAbil.g1;
        TextUpdateCounts[5] += CostumeAbility.criC + EquipItemAbil.criC + EquipItemAbil.g2;

        HeroLevel.text = SSLocalization.Format("heroInfo", 100, HeroCompanionData.lv, HeroCompanionData.maxlv);

        // At max level the gauge is full and shows the max text. Otherwise it shows exp over
        // needExp, so exp 250 of 1000 gives 0.25 and "25%". If GetNeedExp fails the gauge is full,
        // and if needExp stays 0 the max text is shown instead of dividing by zero.
        if (HeroCompanionData.lv == HeroCompanionData.maxlv)
        {
            HeroExpGauge.value = 1;
            HeroExpValue.text = SSLocalization.Format("heroInfo", 4);
        }
        else
        {
            int needExp = 0;
            if (TableManagerCS.instance.HeroTable.GetNeedExp(HeroCompanionData.idx, HeroCompanionData.lv, out needExp))
                HeroExpGauge.value = (float)HeroCompanionData.exp / (float)needExp;
            else
                HeroExpGauge.value = 1;

            if (needExp == 0)
                HeroExpValue.text = SSLocalization.Format("heroInfo", 4);
            else
                HeroExpValue.text = ((int)(((float)HeroCompanionData.exp / (float)needExp) * 100)).ToString() + "%";

        }

        PowerLevel.text = string.Format(SSLocalization.Get("heroInfo", 2), HeroCompanionData.entStep);
        // The enchant label switches to a different gradient and backing color once the hero is in
        // the super-enchant state for its step.
        if (TableManagerCS.instance.HeroTable.IsSuperEnchantState(HeroCompanionData.idx, HeroCompanionData.entStep))
        {
            PowerLevel.gradientTop = DefineClass.getColor(255, 159, 82);
            PowerLevel.gradientBottom = DefineClass.getColor(248, 47, 0);
            PowerLevelBack.color = DefineClass.getColor(69, 29, 20);
        }
        else
        {
            PowerLevel.gradientTop = DefineClass.getColor(254, 217, 107);
            PowerLevel.gradientBottom = DefineClass.getColor(254, 217, 107);
            PowerLevelBack.color = DefineClass.getColor(49, 34, 18);
        }

        // Reads each stat from CombatUnitAbilities by field name through reflection, so these
        // strings must match the field names exactly. The loop runs for AbilityText.Length, so it
        // must not exceed six. For example, a base atkPW of 1200, a bonus of 300 and a positive
        // sum give "[A0FF30]1200[-](+300)".
        string[] abilTypes = new string[] { "atkPW", "defPW", "maxHp", "atkSPD", "movSPD", "criC" };
        for (int i = 0; i < AbilityText.Length; i++)
        {
            string FText = string.Empty;
            string s = typeof(CombatUnitAbilities).GetField(abilTypes[i]).GetValue(TotalAbil_Org).ToString();
            if (TextUpdateCounts[i] > 0)
                FText += "[A0FF30]";
            else if (TextUpdateCounts[i] < 0)
                FText += "[BF1915]";
            else
                FText += "[FFEECA]";

            FText += typeof(CombatUnitAbilities).GetField(abilTypes[i]).GetValue(TotalAbil_Org).ToString();
            FText += "[-](+";
            FText += typeof(CombatUnitAbilities).GetField(abilTypes[i]).GetValue(TotalAbil).ToString();
            FText += ")";
            AbilityText[i].text = FText;
        }
    }

    void SetEquippedItemInfo()
    {
        // The three slots are weapon, armor and accessory, in the same order as EquipItems.
        ServerCommon.EquipItemContext[] Items = new EquipItemContext[3];
        Items[0] = HeroCompanionData.wpn;
        Items[1] = HeroCompanionData.amr;
        Items[2] = HeroCompanionData.asr1;

        for (int i = 0; i < Items.Length; i++)
        {
            // A missing item or an item with idx 0 counts as empty. The placeholder icon is chosen
            // by the slot object's name, "1", "2" or "3", the jewel grid and stars are hidden, and
            // the icon idx is reset to 0, which SelectEquipSlotBtn reads as empty.
            if (Items[i] == null || Items[i].idx == 0)
            {
                string idxValue = string.Empty;
                if (EquipItems[i].name.Equals("1"))
                {
                    idxValue = "no_1_s";
                    EquipItems[i].transform.FindChild("Jewel_Grid").gameObject.SetActive(false);
                }
                else if (EquipItems[i].name.Equals("2"))
                {
                    idxValue = "no_2_a";
                    EquipItems[i].transform.FindChild("Jewel_Grid").gameObject.SetActive(false);
                }
                else if (EquipItems[i].name.Equals("3"))
                {
                    idxValue = "no_3_r";
                    EquipItems[i].transform.FindChild("Jewel_Grid").gameObject.SetActive(false);
                }
                EquipItems[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, idxValue);
                IconManage OtherObj = EquipItems[i].GetComponent<IconManage>();
                OtherObj._Stars.gameObject.SetActive(false);
                OtherObj._StarsBox.gameObject.SetActive(false);
                OtherObj.idx = 0;
                EquipItems[i].transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
            }
            else
                EquipItems[i].GetComponent<IconManage>().SetEquipIcon(Items[i], 0.45f);
        }
    }

    void SetEquippedRuneInfo()
    {
        // runeslots holds only the unlocked slots, so there may be fewer than three.
        List<ServerCommon.Runes.RuneSlotDesc> runeinfo = HeroCompanionData.runeslots;

        for (int i = 0; i < 3; i++)
        {
            // Slots past the unlocked count show the empty rune icon.
            if (i > runeinfo.Count - 1)
            {
                RuneSlots[i].GetComponent<IconManage>().SetNoneRuneIcon();
                continue;
            }
            // Looks up the equipped rune in the lobby rune list by the manidx the slot stores and
            // hands the result to the icon.
            ServerCommon.Runes.RuneArticle FindRuneContext = _uiController.GetEnterLobby.runes.Find(row => row.primeInfo.manidx == runeinfo[i].equip_rune_manidx);
            RuneSlots[i].GetComponent<IconManage>().SetRuneIconInfo2(FindRuneContext, HeroCompanionData.idx, false);
        }
    }

    /// <summary>
    /// Both top buttons are cleared and their groups hidden first. Each check then wires buttons
    /// through SwapBtnFunction, which shows a group only if its button has a handler. The order
    /// matters: CheckLimitBtn can set the first button to Limit, and CheckSellBtn runs later and
    /// can replace it with Fusion, since EventDelegate.Set overwrites.
    /// </summary>
    void SetButtons()
    {
        TopFirstBtn.onClick.Clear();
        TopSecondBtn.onClick.Clear();
        TopFirstBtns.SetActive(false);
        TopSecondBtns.SetActive(false);

        CheckExpPotionBtn();

        CheckLimitBtn();

        CheckPowerUpBtn();

        CheckSellBtn();
        CheckSortBtns();


        // The costume button follows IsCostume: shown only when the hero's costume group has an
        // open skin.
        if (IsCostume(HeroCompanionData.idx))
        {
            CostumeBtn.SetActive(true);
        }
        else
        {
            CostumeBtn.SetActive(false);
        }
    }

    public void SelectCostumeBtn()
    {
        // Clears popups and asks the server to open the costume shop with no parameters. The reply
        // comes through Costume_EnterShopDlg.
        PopupManager.instance.RemoveAllPops();
        NetworkCS.instance.Connect(PacketType.Costume_EnterShopRequestParameter, null,
            new delegateReceiveMessage(Costume_EnterShopDlg), false);
    }

    /// <summary>
    /// Runs as the network callback. It only parses and flags the reply; Costume_EnterShopReceive
    /// applies it from Update.
    /// </summary>
    void Costume_EnterShopDlg(ref string obj)
    {
        Costume_EnterShopResult = JsonConvert.DeserializeObject<ServerCommon.Costume.Costume_EnterShopResultParameter>(obj);
        bCostume_EnterShopResult = true;
    }

    void Costume_EnterShopReceive()
    {
        if (bCostume_EnterShopResult)
        {
            bCostume_EnterShopResult = false;

            // On success the reply is handed to the controller and this hero is recorded as the
            // last selected one. The costume popup opens with InitCharCostumeDlg as its callback,
            // and the team view and model are hidden while the shop is open.
            if (NetworkCS.CheckNetworkError())
            {
                _uiController.Costume_EnterShopResult = Costume_EnterShopResult;

                _uiController.LastSelectedIconUidx = HeroCompanionData.manidx;
                _TeamManagement._uiController.bCharactorDetailToCostume = true;
                
                ManagerCS.instance.StartCostumeStoreTimer();

                GameObject popup = PopupManager.instance.MakeEquipCostumePopup(InitCharCostumeDlg);
                // The popup opens on the representative costume of the hero's costume group.
                int groupIdx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(HeroCompanionData.idx);      // 해당 영웅의 코스튬 그룹번호
                int recentCostumeIdx = TableManagerCS.instance.CostumeListTable.GetRepresentationCostumeIdx(groupIdx);  // 그룹번호로 가장 최근의 대표 코스튬 idx 번호.
                popup.GetComponent<CostumeEquip>().SetSelectCostumeIdx(recentCostumeIdx);

                this._TeamManagement.gameObject.SetActive(false);
                ModelView.DestroyModel();

                // The server's costume discount is used when positive. Otherwise the sale buff
                // rate replaces it, so a rate of 0 with a dcRate of 20 stores 20.
                _uiController.GetEnterLobby.costume_discount_rate = Costume_EnterShopResult.costume_discount_rate;
                if(_uiController.GetEnterLobby.costume_discount_rate <= 0)
                {
                    _uiController.GetEnterLobby.costume_discount_rate = Costume_EnterShopResult.saleBuff.dcRate;
                }
            }
        }
    }

    /// <summary>
    /// The EXP potion button shows only while level is below maxlv, and it returns early if no hero
    /// is loaded. A hero capped at LimitHeroMaxLv fails that test, so the button stays hidden for
    /// it.
    /// </summary>
    public void CheckExpPotionBtn()
    {
        if (HeroCompanionData == null)
            return;

        if (HeroCompanionData.lv < HeroCompanionData.maxlv)
        {
            ExpPotionBtn.SetActive(true);
        }
        else
        {
            ExpPotionBtn.SetActive(false);
        }

        if((HeroCompanionData.maxlv == GameConstraints.LimitHeroMaxLv) && (HeroCompanionData.lv == GameConstraints.LimitHeroMaxLv))
        {
            ExpPotionBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a state to a label, a click handler and a help-guide index. Limit and Fusion use the
    /// first button; every other state uses the second. Both buttons are switched on at the start,
    /// and each group is shown only when its button has at least one handler at the end.
    /// </summary>
    void SwapBtnFunction(RightBtnState _BtnState, bool bFusion = false)
    {
        TopFirstBtn.gameObject.SetActive(true);
        TopSecondBtn.gameObject.SetActive(true);

        switch (_BtnState)
        {
            case RightBtnState.Limit:
                TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 128);
                EventDelegate.Set(TopFirstBtn.onClick, SelectLimitBtn);
                EventDelegate.Set(TopFirstHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 6);
                });
                break;
            case RightBtnState.Fusion:
                // bFusion only changes the label and the help-guide index; the click always goes
                // to SetFusionBtn.
                if (bFusion)
                {
                    TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 129);

                    EventDelegate.Set(TopFirstHelpBtn.onClick, () =>
                    {
                        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 1);
                    });
                }
                else
                {
                    TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 130);

                    EventDelegate.Set(TopFirstHelpBtn.onClick, () =>
                    {
                        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 2);
                    });
                }
                EventDelegate.Set(TopFirstBtn.onClick, SetFusionBtn);
                break;
            case RightBtnState.Powerup:
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 131);
                EventDelegate.Set(TopSecondBtn.onClick, PowerUPBtn);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 0);
                });
                break;
            case RightBtnState.Awake:
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 132);
                EventDelegate.Set(TopSecondBtn.onClick, AwakenBtn);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 4);
                });
                break;
            case RightBtnState.SuperAwake:
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 133);
                EventDelegate.Set(TopSecondBtn.onClick, SuperAwakenBtnDlg);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 7);
                });
                break;
            case RightBtnState.SuperPowerup:
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 134);
                EventDelegate.Set(TopSecondBtn.onClick, SuperPowerUPBtn);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 3);
                });
                break;

            case RightBtnState.SpecialPowerup:
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 131);
                EventDelegate.Set(TopSecondBtn.onClick, OpenSelectPowerUpPopup);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 0);
                });
                break;

            // The second button is hidden and given no click handler. After SetButtons has cleared
            // it, its group therefore stays hidden, although the help button gets the guide
            // handler.
            case RightBtnState.SpecialPowerupMax:
                TopSecondBtn.gameObject.SetActive(false);
                EventDelegate.Set(TopSecondHelpBtn.onClick, () =>
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 0);
                });
                break;
        }
        if (TopFirstBtn.onClick.Count > 0)
        {
            TopFirstBtns.SetActive(true);
        }
        if (TopSecondBtn.onClick.Count > 0)
        {
            TopSecondBtns.SetActive(true);
        }
    }

    /// <summary>
    /// The pressed button's name must be a number, since it is parsed as the equipment guide index;
    /// any other name throws.
    /// </summary>
    public void OpenEquipAndRuneGuide()
    {
        int strongIdx = int.Parse(UIButton.current.name);
        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.EQUIP, strongIdx);
    }

    public void CheckLimitBtn()
    {
        if (HeroCompanionData == null)
            return;

        // Offers the limit break for heroes at HeroGradeSix or above whose maxlv is still under
        // LimitHeroMaxLv.
        if (HeroCompanionData.c_grade >= DefineClass.HeroGradeSix && HeroCompanionData.maxlv < GameConstraints.LimitHeroMaxLv)
        {
            SwapBtnFunction(RightBtnState.Limit);
        }
    }

    /// <summary>
    /// Builds the list for the limit menu: the hero itself first, then other heroes of the same
    /// limitGroup that can be used as material. Fewer than two entries means no material, and a
    /// popup is shown. Otherwise the screen closes with bStack set and the list is passed to
    /// LimitMenu.
    /// </summary>
    public void SelectLimitBtn()
    {
        ServerCommon.DataTables.HeroTable tableTemp = TableManagerCS.instance.HeroTable;
        int idxTemp = tableTemp.FindHeroBase(HeroCompanionData.idx).limitGroup;
        List<object> selectHeroSync = new List<object>();
        selectHeroSync.Add(HeroCompanionData);

        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
        {
            int idx = tableTemp.FindHeroBase(_uiController.GetHeroList.heroes[i].idx).limitGroup;
            // Candidates are skipped if they are the hero itself, or have a c_state other than 0
            // or -1. A c_state of 0 is also skipped when the hero is locked or growing; -1 passes
            // without those two checks.
            if (_uiController.GetHeroList.heroes[i].manidx == HeroCompanionData.manidx)
            {
                continue;
            }
            if (_uiController.GetHeroList.heroes[i].c_state != 0)
            {
                if (_uiController.GetHeroList.heroes[i].c_state != -1)
                {
                    continue;
                }
            }
            else if (_uiController.GetHeroList.heroes[i].c_lock == 1)
            {
                continue;
            }
            else
            {
                if (ManagerCS.instance.CheckGrowingHero(_uiController.GetHeroList.heroes[i].manidx))
                    continue;
            }

            // 사피니아는 한정화할 수가 없음. 그래서 한정화 리스트에 사피니아를 추가시키는 강제조작. 사피니아 한정화 요구 6개
            if (_uiController.GetEnterLobby.heroes[i].idx == 6312)
            {
                selectHeroSync.Add(_uiController.GetHeroList.heroes[i]);
            }

            if (idx == idxTemp)
            {
                selectHeroSync.Add(_uiController.GetHeroList.heroes[i]);
            }
        }

        // The list always holds the hero itself, so a count of one or less means no candidate was
        // added.
        if (selectHeroSync.Count <= 1)
        {
            PopupManager.instance.MakePopup(PopupType.OK,
                SSLocalization.Format("heroInfo", 99),
                null,
                null,
                Vector3.zero,
                3f);
        }
        else
        {
            PopupManager.instance.RemoveAllPops();
            CloseBtn(true);
            _uiController.ChangeUI(UIState.LimitMenu, selectHeroSync);
        }
    }

    /// <summary>
    /// Returns true and offers both the limit break and the EXP potion only for heroes of c_grade 6
    /// or more whose maxlv lies between HeroNormalMaxLevel inclusive and LimitHeroMaxLv exclusive,
    /// and whose level is at least HeroNormalMaxLevel but under maxlv. In every other case it hides
    /// the potion and returns false.
    /// </summary>
    public bool CheckLimitAndExpPotionBtn()
    {
        if (HeroCompanionData == null)
            return false;

        if ((HeroCompanionData.maxlv == GameConstraints.LimitHeroMaxLv) && (HeroCompanionData.lv == GameConstraints.LimitHeroMaxLv))
        {
            ExpPotionBtn.SetActive(false);
            return false;
        }

        if (HeroCompanionData.c_grade >= 6)
        {
            if ((HeroCompanionData.maxlv >= GameConstraints.HeroNormalMaxLevel) && (HeroCompanionData.maxlv < GameConstraints.LimitHeroMaxLv)
                && (HeroCompanionData.lv >= GameConstraints.HeroNormalMaxLevel) && (HeroCompanionData.lv < HeroCompanionData.maxlv))
            {
                SwapBtnFunction(RightBtnState.Limit);
                ExpPotionBtn.SetActive(true);
                return true;
            }
            else
            {
                ExpPotionBtn.SetActive(false);
                return false;
            }
        }
        ExpPotionBtn.SetActive(false);
        return false;
    }

    /// <summary>
    /// Chooses the second top button from three tiers: special enchant for high-level
    /// super-awakened heroes, the transcend and awaken steps once normal enchanting is maxed, and
    /// plain power-up otherwise. It then sets up the skill-change button for awakened and
    /// super-awakened heroes.
    /// </summary>
    public void CheckPowerUpBtn()
    {
        SpecialPowerLv.gameObject.SetActive(HeroCompanionData.c_grade >= DefineClass.SuperAwakenGrade && HeroCompanionData.lv >= GameConstraints.SpecialEnchant_StartMaxLv);

        if(HeroCompanionData.c_grade >= DefineClass.SuperAwakenGrade && HeroCompanionData.lv >= GameConstraints.SpecialEnchant_StartMaxLv)
        {
            SpecialPowerLv.gameObject.SetActive(true);

            // Both enchant paths are compared with their table maximums. If both are maxed the
            // button is hidden; otherwise the selection popup's mask covers whichever option is
            // maxed. For example, entStep at its max and specialStep below its max gives the
            // normal mask on and the special mask off.
            bool CanEnchatNormal = HeroCompanionData.entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroCompanionData.idx);
            bool CanEnchantSpecial = HeroCompanionData.specialStep < TableManagerCS.instance.SpecialEnchantingTable.GetMaxEnchantLevel();

            if (!CanEnchatNormal && !CanEnchantSpecial)
            {
                SwapBtnFunction(RightBtnState.SpecialPowerupMax);
            }
            else
            {
                SpecialPowerup_NormalPowerupMask.SetActive(!CanEnchatNormal);
                SpecialPowerup_SpecialPowerupMask.SetActive(!CanEnchantSpecial);

                SwapBtnFunction(RightBtnState.SpecialPowerup);
            }
        }
        else if (HeroCompanionData.entStep >= TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroCompanionData.idx))
        {
            // Super power-up is offered while entStep is below the super-enchant maximum. The
            // Awake and SuperAwake checks below can overwrite it, because they set the same
            // button.
            if (TableManagerCS.instance.HeroTable.GetMaxSuperEnchantStep(HeroCompanionData.idx) > HeroCompanionData.entStep)
            {
                SwapBtnFunction(RightBtnState.SuperPowerup);
            }

            ServerCommon.TeamSquadParameter.TeamNode InTeam = null;
            // Finds whether the hero is in any team, including teams other than the active one,
            // for the tutorial check below.
            for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
            {
                InTeam = _uiController.GetEnterLobby.teams[i].herolist.Find(row => row.hsidx == HeroCompanionData.manidx);
                if (InTeam != null)
                    break;
            }

            if (TableManagerCS.instance.HeroTable.GetMaxSuperEnchantStep(HeroCompanionData.idx) == HeroCompanionData.entStep
                && IsAwaken(HeroCompanionData.idx)
                )
            {
                // 각성 캐릭터의 최대 초월 상황
                SwapBtnFunction(RightBtnState.Awake);

                // The awakening tutorial starts only for a hero outside every team. Starting it
                // returns at once, which skips the skill-change button setup below for this pass.
                if (InTeam == null)
                {
                    if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Awakening_1))
                    {
                        TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Awakening_1);
                        return;
                    }
                }
            }
            else if (TableManagerCS.instance.HeroTable.IsSuperEnchantMaxLv(HeroCompanionData.idx, HeroCompanionData.entStep) &&
                IsSuperAwakenHaveRulesHero(HeroCompanionData.idx) && (HeroCompanionData.lv >= GameConstraints.HeroNormalMaxLevel))
            {
                SwapBtnFunction(RightBtnState.SuperAwake);
            }
        }
        else
            SwapBtnFunction(RightBtnState.Powerup);

        // SkillChangeBtn is created by SetSkillIcons for heroes above HeroGradeSix, so it exists
        // for both grades handled here. Its alarm mirrors whether the sale timer is running.
        if (TableManagerCS.instance.HeroTable.GetGrade(HeroCompanionData.idx) == DefineClass.AwakenGrade)
        {
            SkillChangeBtn.SetActive(true);
            EventDelegate.Set(SkillChangeBtn.GetComponent<UIButton>().onClick, AwakenSkillChangeBtn);
            if (_uiController.HeroAwakenSkillSaleTimer == null)
            {
                SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(false);
            }
            else
            {
                SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(true);
            }


            if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Awakening_2))
            {
                TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Awakening_2);
            }
        }
        else if (TableManagerCS.instance.HeroTable.GetGrade(HeroCompanionData.idx) == DefineClass.SuperAwakenGrade)
        {
            SkillChangeBtn.SetActive(true);
            // Super-awakened heroes open the choice popup on slot 0; the slot toggle there
            // switches to slot 1.
            EventDelegate.Set(SkillChangeBtn.GetComponent<UIButton>().onClick, () => SuperAwakenSkillChange(0));

            if (_uiController.HeroAwakenSkillSaleTimer == null)
            {
                SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(false);
            }
            else
            {
                SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(true);
            }

            if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.HeroSuperAwakening))
            {
                TutorialManager.instance.StartTutorial(Tutorials.TutorialID.HeroSuperAwakening);
            }
        }
    }

    /// <summary>
    /// Hides selling for heroes in any team, locked heroes and heroes opened in a team mode. It
    /// mirrors the lock toggle and its label, offers fusion where allowed, and shows divide only
    /// for grade 6 heroes that can be sold.
    /// </summary>
    public void CheckSellBtn()
    {
        bool bTeam = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == HeroCompanionData.manidx)
                {
                    bTeam = true;
                    break;
                }

        if (bTeam)
        {
            SellBtn.SetActive(false);
        }
        else
        {
            SellBtn.SetActive(true);
        }

        if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == HeroCompanionData.manidx) == null)
        {
            LockBtn.GetComponent<UIToggle>().value = false;
            bCurrentLock = false;
            LockBtn.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 84);
        }
        else
        {
            LockBtn.GetComponent<UIToggle>().value = true;
            bCurrentLock = true;
            LockBtn.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 85);
        }

        if (bCurrentLock)
        {
            SellBtn.SetActive(false);
        }

        // Locked heroes get the fusion button only if they are in the evolution table. Unlocked
        // heroes under grade 6 always get it, labeled as evolution when listed and as plain fusion
        // otherwise. Unlocked heroes of grade 6 or more get no fusion button.
        if (bCurrentLock)
        {
            if (TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == HeroCompanionData.idx) != null)
                SwapBtnFunction(RightBtnState.Fusion);
        }
        else
        {
            if (TableManagerCS.instance.HeroTable.GetGrade(HeroCompanionData.idx) < 6)
                if (TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == HeroCompanionData.idx) != null)
                {
                    SwapBtnFunction(RightBtnState.Fusion);
                }
                else
                {
                    SwapBtnFunction(RightBtnState.Fusion, true);
                }
        }

        if (_Mode == DetailMode.SetLeader || _Mode == DetailMode.SetSupporter ||
            _Mode == DetailMode.Change)
        {
            SellBtn.SetActive(false);
        }

        if (TableManagerCS.instance.HeroTable.GetGrade(HeroCompanionData.idx) == 6)
        {
            // activeInHierarchy also depends on the parents being active, so divide follows the
            // sell button as it is actually shown.
            DivideBtn.SetActive(SellBtn.activeInHierarchy);
        }
        else
            DivideBtn.SetActive(false);
    }

    public void CheckSortBtns()
    {
        // Re-lays out the bottom button grid after the visibility changes above.
        BtnGrid.Reposition();
    }

    public void EXPPotionBtn()
    {
        // Opens the EXP potion popup; the transform is not used further.
        Transform obj = PopupManager.instance.MakeEXPPotionPopup().transform;
    }

    /// <summary>
    /// True if any awakening rule names this hero idx. The whole rule list is scanned even after a
    /// match.
    /// </summary>
    bool IsAwaken(int idx)
    {
        bool bAwaken = false;

        List<ServerCommon.DataTables.AwakeningTable.Rules> rule = TableManagerCS.instance.AwakeningTable.rules;
        for (int i = 0; i < rule.Count; i++)
        {
            if (rule[i].heroidx == idx)
            {
                bAwaken = true;
            }
        }
        return bAwaken;
    }
    
    /// <summary>
    /// Same scan as IsAwaken, over the super-awakening rules.
    /// </summary>
    bool IsSuperAwakenHaveRulesHero(int idx)
    {
        bool bAwaken = false;

        List<ServerCommon.DataTables.SuperAwakeningTable.Rules> rule = TableManagerCS.instance.SuperAwakeningTable.rules;
        for (int i = 0; i < rule.Count; i++)
        {
            if (rule[i].heroidx == idx)
            {
                bAwaken = true;
            }
        }
        return bAwaken;
    }

    /// <summary>
    /// Sends the manidx and the wanted state as a short: 0 to unlock a locked hero and 1 to lock an
    /// unlocked one. The reply comes through Hero_LockSwitchDlg.
    /// </summary>
    public void HeroLockBtn()
    {
        List<object> ItemLockList = new List<object>();
        ItemLockList.Add(HeroCompanionData.manidx);
        if (bCurrentLock)
        {
            ItemLockList.Add((short)0);
        }
        else
        {
            ItemLockList.Add((short)1);
        }

        NetworkCS.instance.Connect(PacketType.Hero_LockSwitchRequestParameter, ItemLockList,
            new delegateReceiveMessage(Hero_LockSwitchDlg), false);
    }

    /// <summary>
    /// Network callback; it only stores the reply for Hero_LockSwitchReceive to apply from Update.
    /// </summary>
    void Hero_LockSwitchDlg(ref string p)
    {
        Hero_LockSwitchResult = JsonConvert.DeserializeObject<ServerCommon.Hero_LockSwitchResultParameter>(p);
        bHero_LockSwitchResult = true;
    }

    void Hero_LockSwitchReceive()
    {
        if (bHero_LockSwitchResult)
        {
            bHero_LockSwitchResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                ServerCommon.Numeric64 hero = new Numeric64(Hero_LockSwitchResult.heromanidx);

                // Applies the state the server returned rather than the one requested. A tlock of
                // 1 adds the manidx to the locked list and sets c_lock on the hero; any other
                // value removes it and clears c_lock. The sell, fusion and divide buttons are then
                // re-evaluated.
                if (Hero_LockSwitchResult.tlock == 1)
                {
                    _uiController.GetEnterLobby.lockedHeromanidxList.Add(hero);
                    _uiController.GetEnterLobby.heroes.Find(row => row.manidx == Hero_LockSwitchResult.heromanidx).c_lock = 1;
                }
                else
                {
                    _uiController.GetEnterLobby.lockedHeromanidxList.Remove(_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == Hero_LockSwitchResult.heromanidx));
                    _uiController.GetEnterLobby.heroes.Find(row => row.manidx == Hero_LockSwitchResult.heromanidx).c_lock = 0;
                }
                CheckSellBtn();
                CheckSortBtns();
            }
        }
    }

    public void SellHero()
    {
        // A hero currently growing cannot be sold, and only a notice is shown.
        if (ManagerCS.instance.CheckGrowingHero(HeroCompanionData.manidx))
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 614), null, null, Vector3.zero, 3f);
            return;
        }

        string ConfirmPopupText = string.Empty;
        int equipPrice = 0;
        // If anything is equipped, the confirmation quotes the hero's price plus the sell prices
        // of the equipped items, using a different text. For example, a hero price of 500 with a
        // weapon at 200 and an accessory at 100 gives 800.
        if (HeroCompanionData.wpnidx() != 0 || HeroCompanionData.amridx() != 0 || HeroCompanionData.asr1idx() != 0)
        {
            if (HeroCompanionData.wpnidx() != 0)
            {
                equipPrice += TableManagerCS.instance.EquipItemTable.FindAbility(HeroCompanionData.wpnidx()).sellprice;
            }
            if (HeroCompanionData.amridx() != 0)
            {
                equipPrice += TableManagerCS.instance.EquipItemTable.FindAbility(HeroCompanionData.amridx()).sellprice;
            }
            if (HeroCompanionData.asr1idx() != 0)
            {
                equipPrice += TableManagerCS.instance.EquipItemTable.FindAbility(HeroCompanionData.asr1idx()).sellprice;
            }
            ConfirmPopupText =
                string.Format(SSLocalization.Get("Hero_Equip", 83), TableManagerCS.instance.HeroTable.GetHeroName(HeroCompanionData.idx),
                TableManagerCS.instance.HeroTable.GetSellPrice(HeroCompanionData.idx) + equipPrice);
        }
        else
        {
            ConfirmPopupText =
            string.Format(SSLocalization.Get("heroInfo", 22), TableManagerCS.instance.HeroTable.GetHeroName(HeroCompanionData.idx),
            TableManagerCS.instance.HeroTable.GetSellPrice(HeroCompanionData.idx));
        }

        // OK on the confirmation runs SellBtnDlg; nothing is sent before that.
        PopupManager.instance.MakePopup(PopupType.OKCLR,
            ConfirmPopupText,
            SellBtnDlg,
            null,
            Vector3.zero,
            3f);
    }

    // 팀덱을 동기화해주기 위해 동기화 작업을 추가하였음
    void SellBtnDlg()
    {
        // Payload order: a list holding the manidx, a sync flag, the full team list or null, and
        // the active team index.
        List<object> ItemSellList = new List<object>();
        List<long> ItemBUIDList = new List<long>();
        ItemBUIDList.Add(HeroCompanionData.manidx);
        ItemSellList.Add(ItemBUIDList);

        // The sync flag is set when any team's hero slot differs from the snapshot taken by team
        // management, so unsaved team edits go to the server with the sale. The snapshot must have
        // the same team and slot layout, because it is indexed in parallel.
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)  //pvp팀포함
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // Pet slots are compared only while no hero difference has been found yet.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)   // 팀데이터 체크
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
                break;

            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }

        // A recorded index of -1 means there is no snapshot of the active team, so the index
        // comparison is skipped.
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) && !_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            if (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
            {
                _uiController.bTeamManagementBackKeyNetworkCheck = true;
            }
        }
        

        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            ItemSellList.Add(true);
            ItemSellList.Add(_uiController.GetEnterLobby.teams);
            ItemSellList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            ItemSellList.Add(false);
            ItemSellList.Add(null);
            ItemSellList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        NetworkCS.instance.Connect(PacketType.SellHeroRequestParameter, ItemSellList,
            new delegateReceiveMessage(SellHeroDlg), false);
    }

    void SellHeroDlg(ref string p)
    {
        SellHeroResult = JsonConvert.DeserializeObject<ServerCommon.SellHeroResultParameter>(p);
        bSellHero = true;
    }

    /// <summary>
    /// On success the hero is removed locally, the team view's hero count is updated and the screen
    /// closes.
    /// </summary>
    void SellHeroReceive()
    {
        if (bSellHero)
        {
            bSellHero = false;

            if (NetworkCS.CheckNetworkError())
            {
                this._TeamManagement.gameObject.SetActive(true);
                _uiController.RemoveHeros(HeroCompanionData.manidx);
                _TeamManagement.SetSquadListCount(TeamGridMenu.Hero, _uiController.GetHeroList.heroes.Count, _uiController.GetHeroList.heroMaxCapacity);
                CloseBtn();
                PopupManager.instance.RemoveAllPops();
            }
        }
    }

    /// <summary>
    /// True when the hero's costume group has a skin entry whose CosOpen is above 0.
    /// </summary>
    bool IsCostume(int idx)
    {
        List<ServerCommon.DataTables.SkinList> skinList = TableManagerCS.instance.CostumeListTable.GetCostumeList();

        int group = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(idx);

        ServerCommon.DataTables.SkinList skin = skinList.Find(row => row.group_idx == group);

        if (skin != null && skin.CosOpen > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Only stores the hero. Nothing is redrawn, and a later InitCharactor reloads the field from
    /// the lobby list by manidx.
    /// </summary>
    public void SetHeroCompanion(ServerCommon.HeroCompanion data)
    {
        this.HeroCompanionData = data;
    }

    public ServerCommon.HeroCompanion GetHeroCompanion()
    {
        return this.HeroCompanionData;
    }

    /// <summary>
    /// The enchant tutorial takes over if it has not been completed, with the hero recorded as the
    /// current selection. Otherwise at least one hero that is not growing is required before
    /// switching to the power-up UI with the hero's idx and manidx.
    /// </summary>
    public void PowerUPBtn()
    {
        CloseSelectPowerUpPopup();

        if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.EnchatingHero))
        {
            _uiController.CurrentSelectIdx = HeroCompanionData.idx;
            _uiController.CurrentSelectUIdx = HeroCompanionData.manidx;
            TutorialManager.instance.EnchatIdx = HeroCompanionData.idx;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.EnchatingHero);
            return;
        }
        else
        {
            if(CheckPowerUPAbleCount() <= 0)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroInfo", 42), null, null, Vector3.zero, 3f);
                return;
            }
            List<object> EnchantContext = new List<object>();
            EnchantContext.Add(HeroCompanionData.idx);
            EnchantContext.Add(HeroCompanionData.manidx);
            PopupManager.instance.RemoveAllPops();
            CloseBtn(true);
            _uiController.ChangeUI(UIState.PowerUP, EnchantContext);
        }
    }

    /// <summary>
    /// Returns the number of heroes that are not growing, so 40 heroes with 3 growing gives 37. The
    /// count includes the shown hero.
    /// </summary>
    int CheckPowerUPAbleCount()
    {
        List<Int64> selectHeroSync = new List<Int64>();
        int count = 0;
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if (ManagerCS.instance.CheckGrowingHero(_uiController.GetHeroList.heroes[i].manidx))
                count++;
        }
        return _uiController.GetHeroList.heroes.Count - count;
    }

    /// <summary>
    /// The equipment tutorial takes over if not done. Otherwise the equipment UI opens on the equip
    /// tab with idx, manidx and the lobby data, and the screen is closed with bStack so it can be
    /// returned to.
    /// </summary>
    public void EquipBtn()
    {
        if(!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Equip))
        {
            _uiController.bDetailEntryEquip = true;
            _TeamManagement._uiController.CurrentSelectIdx = HeroCompanionData.idx;
            _TeamManagement._uiController.CurrentSelectUIdx = HeroCompanionData.manidx;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Equip);
            return;
        }

        List<object> EquipContext = new List<object>();
        EquipContext.Add(HeroCompanionData.idx);
        EquipContext.Add(HeroCompanionData.manidx);
        EquipContext.Add(_uiController.GetEnterLobby);

        _uiController.bDetailEntryEquip = true;

        _TeamManagement.gameObject.SetActive(true);
        CloseBtn(true);
        _uiController.ChangeUI(UIState.EquipEX, EquipContext);
        _uiController.EquipExStartingTab = EquipMenu.EQUIP;
        PopupManager.instance.RemoveAllPops();
    }

    /// <summary>
    /// Same as EquipBtn, including the same tutorial, but the equipment UI starts on the rune tab.
    /// </summary>
    public void RuneBtn()
    {
        if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.Equip))
        {
            _uiController.bDetailEntryEquip = true;
            _TeamManagement._uiController.CurrentSelectIdx = HeroCompanionData.idx;
            _TeamManagement._uiController.CurrentSelectUIdx = HeroCompanionData.manidx;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.Equip);
            return;
        }
        List<object> EquipContext = new List<object>();
        EquipContext.Add(HeroCompanionData.idx);
        EquipContext.Add(HeroCompanionData.manidx);
        EquipContext.Add(_uiController.GetEnterLobby);

        _uiController.bDetailEntryEquip = true;

        _TeamManagement.gameObject.SetActive(true);
        CloseBtn(true);
        _uiController.ChangeUI(UIState.EquipEX, EquipContext);
        _uiController.EquipExStartingTab = EquipMenu.RUNE;
        PopupManager.instance.RemoveAllPops();
    }

    /// <summary>
    /// Super power-up needs the hero at its table max level and at least one usable material hero
    /// before the UI switches.
    /// </summary>
    public void SuperPowerUPBtn()
    {
        if (HeroCompanionData.lv < HeroBasesData.maxlevel)
        {
            string str = SSLocalization.Format("heroInfo", 55);
            PopupManager.instance.MakePopup(PopupType.OK, str, null, null, Vector3.zero, 3f);
            return;
        }
        if(CheckSuperPowerUPAbleCount() <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroInfo", 56), null, null, Vector3.zero, 3f);
            return;
        }
        List<object> SuperEnchantContext = new List<object>();
        SuperEnchantContext.Add(HeroCompanionData.idx);
        SuperEnchantContext.Add(HeroCompanionData.manidx);

        _TeamManagement.gameObject.SetActive(true);
        CloseBtn(true);
        _TeamManagement._uiController.ChangeUI(UIState.SuperPowerUP, SuperEnchantContext);
        PopupManager.instance.RemoveAllPops();
    }

    /// <summary>
    /// Counts heroes that are not growing and not the shown hero. A hero counts if it has the same
    /// idx at grade 6 or more, or if the SuperEnchant table lists its idx for the shown hero's
    /// grade.
    /// </summary>
    int CheckSuperPowerUPAbleCount()
    {
        int count = 0;
        for(int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if (ManagerCS.instance.CheckGrowingHero(_uiController.GetHeroList.heroes[i].manidx))
                continue;
            if (TableManagerCS.instance.HeroTable.GetGrade(_uiController.GetEnterLobby.heroes[i].idx) >= 6 &&
                _uiController.GetEnterLobby.heroes[i].idx == HeroCompanionData.idx &&
                _uiController.GetEnterLobby.heroes[i].manidx != HeroCompanionData.manidx)
            {
                count++;
            }
            else if (TableManagerCS.instance.HeroFusionTable.SuperEnchant.Find(row =>
                row.grade == TableManagerCS.instance.HeroTable.GetGrade(HeroCompanionData.idx) && row.heroidx == _uiController.GetEnterLobby.heroes[i].idx) != null &&
                _uiController.GetEnterLobby.heroes[i].manidx != HeroCompanionData.manidx)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Deferred to UpdateAwakenBtn on the next Update.
    /// </summary>
    public void AwakenBtn()
    {
        bAwakenBtn = true;
    }

    /// <summary>
    /// Deferred to UpdateFusionBtn on the next Update.
    /// </summary>
    public void SetFusionBtn()
    {
        bFusionBtn = true;
    }

    /// <summary>
    /// Growing heroes cannot be divided. equipCheck tells the popup whether gear is equipped. The
    /// discount info for the division packet is prepared before the popup opens, and OK runs
    /// DivideBtnDlg.
    /// </summary>
    public void DivideBtnClick()
    {
        if (ManagerCS.instance.CheckGrowingHero(HeroCompanionData.manidx))
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 615), null, null, Vector3.zero, 3f);
            return;
        }

        bool equipCheck = false;
        if (HeroCompanionData.wpnidx() != 0 || HeroCompanionData.amridx() != 0 || HeroCompanionData.asr1idx() != 0)
        {
            equipCheck = true;
        }

        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.HeroDivisionRequestParameter);

        PopupManager.instance.MakeDividePopup(PopupType.OKCLR,
            HeroCompanionData.idx,
            HeroCompanionData.manidx,
            equipCheck,
            DivideBtnDlg);
    }

    void DivideBtnDlg()
    {
        // The cost is the first division rule's needGold after the current discount.
        int price = ManagerCS.instance.GetDiscountPrice(TableManagerCS.instance.HeroDivisionTable.rulelist[0].needGold);
        
        // The finance display is looked up lazily under the team view's camera if the controller
        // has none yet.
        if (_uiController._FinaceObject == null)
        {
            _uiController._FinaceObject = _TeamManagement.transform.Find("Camera/TopUI(Clone)").GetComponent<UIFinaceController>();
        }

        // Not enough gold offers the gold store. A full hero box shows a popup whose OK closes the
        // detail screen. Either way nothing is sent.
        if (_uiController._FinaceObject._Finance.gold < price)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR
                , SSLocalization.Get("HeroUpgrade", 22)
                , GoStoreGoldDivideDlg
                , null, Vector3.zero, 3f);
            return;
        }
        else if (_TeamManagement._uiController.GetHeroList.heroes.Count >= _TeamManagement._uiController.GetHeroList.heroMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19),
            CloseBtnClick, null, Vector3.zero, 3f);
            return;
        }

        List<object> UpgradeHeroParam = new List<object>();
        UpgradeHeroParam.Add(HeroCompanionData.manidx);

        // Same team and pet snapshot comparison as SellBtnDlg, so unsaved team changes are sent
        // along with the division.
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)  //pvp팀포함
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)   // 팀데이터 체크
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
                break;

            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }

        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1)
            && !_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            if (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
            {
                _uiController.bTeamManagementBackKeyNetworkCheck = true;
            }
        }


        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            UpgradeHeroParam.Add(true);
            UpgradeHeroParam.Add(_uiController.GetEnterLobby.teams);
            UpgradeHeroParam.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            UpgradeHeroParam.Add(false);
            UpgradeHeroParam.Add(null);
            UpgradeHeroParam.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        NetworkCS.instance.Connect(PacketType.HeroDivisionRequestParameter, UpgradeHeroParam,
            new delegateReceiveMessage(DivideDlg), false);
    }

    /// <summary>
    /// Opens the gold store, closes the detail screen with bStack, hides the team view and clears
    /// popups.
    /// </summary>
    void GoStoreGoldDivideDlg()
    {
        _TeamManagement._uiController._FinaceObject.GoStoreGold();
        CloseBtn(true);
        _TeamManagement.gameObject.SetActive(false);
        PopupManager.instance.RemoveAllPops();
    }

    /// <summary>
    /// Network callback; it only stores the reply for DivideReceive to apply from Update.
    /// </summary>
    void DivideDlg(ref string p)
    {
        HeroDivisionResultParameter = JsonConvert.DeserializeObject<ServerCommon.HeroDivisionResultParameter>(p);
        bDivide = true;
    }

    void DivideReceive()
    {
        if (bDivide)
        {
            bDivide = false;

            if (NetworkCS.CheckNetworkError())
            {
                // The reply is applied only if the discount event state matches what the client
                // expected.
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.HeroDivisionRequestParameter,
                    HeroDivisionResultParameter.bSync, HeroDivisionResultParameter.dfInfo))
                {
                    // Result heroes not yet owned are added. Owned ones have their runes
                    // unequipped, their data replaced, and are removed from exploration and
                    // catching data.
                    for (int i = 0; i < HeroDivisionResultParameter.resultHeroList.Count; i++)
                    {
                        if (_uiController.GetHeroList.heroes.Find(row => row.manidx ==
                            HeroDivisionResultParameter.resultHeroList[i].manidx) == null)
                        {
                            _uiController.GetHero(HeroDivisionResultParameter.resultHeroList[i]);
                        }
                        else
                        {
                            _uiController.UnEquipRunes(HeroDivisionResultParameter.resultHeroList[i].manidx);
                            _uiController.SetHero(HeroDivisionResultParameter.resultHeroList[i].manidx, HeroDivisionResultParameter.resultHeroList[i]);
                            ManagerCS.instance.RemoveAtExplorationArmes(HeroDivisionResultParameter.resultHeroList[i].manidx);
                            ManagerCS.instance.RemoveAllClientCatchingHeroData(HeroDivisionResultParameter.resultHeroList[i].manidx);
                        }
                    }
                    
                    CloseBtn();
                    PopupManager.instance.RemoveAllPops();
                    // The finish popup reads the first two result heroes, so a successful reply
                    // must contain at least two.
                    PopupManager.instance.MakeDivideFinishPopup(PopupType.OKCLR,
                        HeroDivisionResultParameter.resultHeroList[0].idx,
                        HeroDivisionResultParameter.resultHeroList[1].idx);
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Opens popup 4 for a single-skill awakened hero. The board's first button, the slot toggle
    /// used by super awakening, is hidden, the held skill is shown, and the change button is bound
    /// to AwakenSkillChangeStart.
    /// </summary>
    public void AwakenSkillChangeBtn()
    {
        GameObject tObj = AwakenSkillPops[4];

        tObj.SetActive(true);
        tObj.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();

        CheckAwakenSkillSale(tObj);

        GameObject ChoicePopBoard = tObj.transform.FindChild("board").gameObject;

        UIButton[] CheckButtons = ChoicePopBoard.GetComponentsInChildren<UIButton>(true);

        if((CheckButtons != null) && (CheckButtons.Length > 0))
        {
            CheckButtons[0].gameObject.SetActive(false);
        }

        SkillThirdDesc Ret;
        SkillThirdExplainDesc Ret2;

        Transform tTr = tObj.transform.FindChild("hold_skill").transform;

        if (TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID, out Ret, out Ret2))
        {
            tTr.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
            tTr.FindChild("skill_name").GetComponent<UILabel>().text = Ret.explain;
            tTr.FindChild("skill_info").GetComponent<UILabel>().text = Ret2.explain;
        }

        GameObject list = tObj.transform.FindChild("Scroll View/Grid").gameObject;

        // The full skill list is built only while the grid is empty, so it is made once and reused
        // by later openings, including the super-awaken popup that shares it.
        if (list.transform.childCount <= 0)
        {
            GameObject obj = null;
            List<SkillThirdDesc> lts = TableManagerCS.instance.SkillThirdTable.skillList;
            List<SkillThirdExplainDesc> lts2 = TableManagerCS.instance.SkillThirdTable.explain;

            for (int i = 0; i < lts.Count; i++)
            {
                obj = NGUITools.AddChild(list, tPassiveDic);
                obj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, lts[i].g_idx);
                obj.transform.FindChild("skill_name").GetComponent<UILabel>().text = lts[i].explain;
                obj.transform.FindChild("skill_info").GetComponent<UILabel>().text = lts2.Find(row => row.uidx == lts[i].uidx).explain;
            }
        }

        EventDelegate.Set(tObj.transform.FindChild("change").GetComponent<UIButton>().onClick, AwakenSkillChangeStart);
    }

    public void AwakenSkillChangeCloseBtn()
    {
        AwakenSkillPops[4].SetActive(false);
    }

    /// <summary>
    /// The base price comes from the Imbuecost row with idx 1 in the awakening or super-awakening
    /// table. While the sale timer exists, the sale buff's value replaces it outright rather than
    /// being applied as a rate, so a base of 300 with a value of 150 gives 150. Converting to int
    /// truncates any fraction.
    /// </summary>
    int GetSkillChangePrice(bool bSuperAwaken = false)
    {
        int price = 0;
        if (bSuperAwaken)
        {
            price = TableManagerCS.instance.SuperAwakeningTable.Imbuecost.Find(row => row.idx == 1).v1;
        }
        else
            price = TableManagerCS.instance.AwakeningTable.Imbuecost.Find(row => row.idx == 1).v1;

        int basePrice = price;//상수에 의해 원래 가격은 정수형만 가능 였으이ㅔ 스킬 변경시 할인을 얼한 실수형 가격 처리를 위한 형변환
        float salePrice = basePrice;

        if(_uiController.HeroAwakenSkillSaleTimer != null)
        {
            salePrice = _uiController.GetEnterLobby.skillImbueSaleBuff.value; 
        }

        return (int)salePrice;
    }

    /// <summary>
    /// Returns the currency of the same Imbuecost row that GetSkillChangePrice reads.
    /// </summary>
    ServerCommon.RewardType GetSkillChangeRewardType(bool bSuperAwaken = false)
    {
        if (bSuperAwaken)
            return TableManagerCS.instance.SuperAwakeningTable.Imbuecost.Find(row => row.idx == 1).RewardType;
        return TableManagerCS.instance.AwakeningTable.Imbuecost.Find(row => row.idx == 1).RewardType;
    }

    /// <summary>
    /// Shows a confirmation with the price and, when the server tracks a daily limit for this
    /// request, the used and maximum counts. On OK, the reroll button of the comparison popup is
    /// bound to AwakenSkillReChangeStart and the imbue request is sent with the manidx and whether
    /// a sale is active.
    /// </summary>
    void AwakenSkillChangeStart()
    {
        int price = GetSkillChangePrice();
        string txt = SSLocalization.Format("heroEquip", 91, price);
        ServerCommon.ProtocolDailyActiveLimitContext activeInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.PassiveSkill_ImbueRequestParameter);
        if(activeInfo != null)
        {
            txt += "\n" + SSLocalization.Format("mainlobby", 638, activeInfo.cur, activeInfo.max);
        }
        PopupManager.instance.MakePopup(PopupType.OKCLR,
            txt,
            () =>
            {
                UIButton tButton = AwakenSkillPops[1].transform.FindChild("right/alpha2/0").GetComponent<UIButton>(); ;
                EventDelegate.Set(tButton.onClick, AwakenSkillReChangeStart);

                bool SaleIs = false;
                List<object> ItemUpgradeList = new List<object>();
                ItemUpgradeList.Add(HeroCompanionData.manidx);
                if (_uiController.HeroAwakenSkillSaleTimer != null)
                {
                    SaleIs = true;
                }
                ItemUpgradeList.Add(SaleIs);
                NetworkCS.instance.Connect(PacketType.PassiveSkill_ImbueRequestParameter, ItemUpgradeList,
                    new delegateReceiveMessage(AwakenSkillDlg), false);


            }, null, Vector3.zero, 3f);
    }

    /// <summary>
    /// Both store helpers set the tab to open and then switch to the shop UI.
    /// </summary>
    void GoStoreDia()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        _uiController.ChangeUI2(UIState.Shop);
    }
    void GoStoreGold()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
        _uiController.ChangeUI2(UIState.Shop);
    }

    /// <summary>
    /// Network callback; it only stores the roll for AwakeChangeUpdate to apply from Update.
    /// </summary>
    void AwakenSkillDlg(ref string p)
    {
        PassiveSkill_ImbueResult = JsonConvert.DeserializeObject<ServerCommon.PassiveSkill_ImbueResultParameter>(p);
        bPassiveSkill_ImbueResult = true;
    }

    void AwakeChangeUpdate()
    {
        if (bPassiveSkill_ImbueResult)
        {
            bPassiveSkill_ImbueResult = false;

            // This result value is checked before the general error check. It shows the server's
            // message, returns to the main lobby on OK and closes the choice popup.
            if (NetworkCS.ResultValue == 32404) // 대기시간제 이므로 년월일시분초로 퍼블에서 처리해달라함.
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), ManagerCS.instance.GoMainLobby, null, Vector3.zero, 3f);
                AwakenSkillChangeCloseBtn();
                return;
            }

            if (NetworkCS.CheckNetworkError())
            {
                //각성 스킬
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.PassiveSkill_ImbueRequestParameter, PassiveSkill_ImbueResult.limit);
                UIButton tButton = AwakenSkillPops[1].transform.FindChild("left/0").GetComponent<UIButton>(); ;
                tButton.onClick.Clear();
                EventDelegate.Add(tButton.onClick, CancleAwakeChangeBtn);

                UIButton tButton2 = AwakenSkillPops[1].transform.FindChild("right/alpha/1").GetComponent<UIButton>();
                tButton2.onClick.Clear();
                EventDelegate.Add(tButton2.onClick, ConfirmAwakeChangeBtn);
                // Captures the current skill before the view changes. The local hero still holds
                // the old id at this point, which CancleAwakeChangeBtn needs.
                TmpPassiveSkill = HeroCompanionData.PassiveSkillID;
                AwakenSkillPops[1].SetActive(true);
                AwakenSkillPops[4].SetActive(false);

                AwakenSkillPops[1].transform.FindChild("title").GetComponent<UILabel>().text =
                    SSLocalization.Format("heroInfo", 75);
                StartTween();

                SkillThirdDesc Ret;
                SkillThirdExplainDesc Ret2;

                // The left side shows the held skill and the right side the rolled one from the
                // reply.
                TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID, out Ret, out Ret2);
                AwakenSkillPops[1].transform.FindChild("left").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
                AwakenSkillPops[1].transform.FindChild("left/skill_name").GetComponent<UILabel>().text = Ret.explain;
                AwakenSkillPops[1].transform.FindChild("left/text").GetComponent<UILabel>().text = Ret2.explain;

                SkillThirdDesc Ret3;
                SkillThirdExplainDesc Ret4;

                TableManagerCS.instance.SkillThirdTable.Find(PassiveSkill_ImbueResult.PassiveSkillID, out Ret3, out Ret4);
                AwakenSkillPops[1].transform.FindChild("right").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret3.g_idx);
                AwakenSkillPops[1].transform.FindChild("right/skill_name").GetComponent<UILabel>().text = Ret3.explain;
                AwakenSkillPops[1].transform.FindChild("right/text").GetComponent<UILabel>().text = Ret4.explain;

                EnterLobbyAwakenSkillSaleBuffUpdate(PassiveSkill_ImbueResult.saleBuff);
            }
        }
    }

    /// <summary>
    /// Opens popup 4 for one of a super-awakened hero's two slots. The board button is shown,
    /// labeled with the slot number plus one, and renamed to skillNum so SwapSuperAwakenSkillChange
    /// can flip it. The held skill of that slot is shown, and the change button is bound to roll
    /// that slot.
    /// </summary>
    public void SuperAwakenSkillChange(int skillNum)
    {
        GameObject tObj = AwakenSkillPops[4];

        tObj.SetActive(true);
        tObj.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();

        CheckAwakenSkillSale(tObj);

        SkillThirdDesc Ret;
        SkillThirdExplainDesc Ret2;

        Transform tTr = tObj.transform.FindChild("hold_skill").transform;

        GameObject ChoicePopBoard = tObj.transform.FindChild("board").gameObject;

        UIButton[] CheckButtons = ChoicePopBoard.GetComponentsInChildren<UIButton>(true);

        if ((CheckButtons != null) && (CheckButtons.Length > 0))
        {
            CheckButtons[0].gameObject.SetActive(true);
            CheckButtons[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 110, (skillNum + 1));
            CheckButtons[0].name = skillNum.ToString();
        }


        if (skillNum == 0)
        {
            if (TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID, out Ret, out Ret2))
            {
                tTr.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
                tTr.FindChild("skill_name").GetComponent<UILabel>().text = Ret.explain;
                tTr.FindChild("skill_info").GetComponent<UILabel>().text = Ret2.explain;
            }
        }
        else if (skillNum == 1) 
        {
            if (TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID2, out Ret, out Ret2))
            {
                tTr.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
                tTr.FindChild("skill_name").GetComponent<UILabel>().text = Ret.explain;
                tTr.FindChild("skill_info").GetComponent<UILabel>().text = Ret2.explain;
            }
        }

        GameObject list = tObj.transform.FindChild("Scroll View/Grid").gameObject;

        if (list.transform.childCount <= 0)
        {
            GameObject obj = null;
            List<SkillThirdDesc> lts = TableManagerCS.instance.SkillThirdTable.skillList;
            List<SkillThirdExplainDesc> lts2 = TableManagerCS.instance.SkillThirdTable.explain;

            for (int i = 0; i < lts.Count; i++)
            {
                obj = NGUITools.AddChild(list, tPassiveDic);
                obj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, lts[i].g_idx);
                obj.transform.FindChild("skill_name").GetComponent<UILabel>().text = lts[i].explain;
                obj.transform.FindChild("skill_info").GetComponent<UILabel>().text = lts2.Find(row => row.uidx == lts[i].uidx).explain;
            }
        }

        EventDelegate.Set(tObj.transform.FindChild("change").GetComponent<UIButton>().onClick, () => SuperAwakenSkillChangeStart(skillNum));
    }

    /// <summary>
    /// Shows the sale label while the timer exists and refreshes the price with the default
    /// awakening price.
    /// </summary>
    void CheckAwakenSkillSale(GameObject _Obj)
    {
        if (_uiController.HeroAwakenSkillSaleTimer != null)
        {
            _Obj.transform.FindChild("sale_buff").gameObject.SetActive(true);
        }
        else
        {
            _Obj.transform.FindChild("sale_buff").gameObject.SetActive(false);
        }

        _Obj.transform.FindChild("change/price").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", GetSkillChangePrice());
    }

    /// <summary>
    /// Same confirmation as the normal reroll, using the super-awakening price and limit. On OK the
    /// slot and its current skill are recorded for the comparison popup, and the request carries
    /// the manidx, the slot as a short and the sale flag.
    /// </summary>
    void SuperAwakenSkillChangeStart(int _SkillNum)
    {
        int price = GetSkillChangePrice(true);
        string txt = SSLocalization.Format("heroEquip", 91, price);
        ServerCommon.ProtocolDailyActiveLimitContext activeInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.SuperPassiveSkill_ImbueRequestParameter);
        if (activeInfo != null)
        {
            txt += "\n" + SSLocalization.Format("mainlobby", 638, activeInfo.cur, activeInfo.max);
        }
        PopupManager.instance.MakePopup(PopupType.OKCLR,
                    txt,
                    () =>
                    {
                        UIButton tButton = AwakenSkillPops[1].transform.FindChild("right/alpha2/0").GetComponent<UIButton>(); ;
                        EventDelegate.Set(tButton.onClick, () => SuperAwakenSkillReChangeStart(_SkillNum));

                        bool SaleIs = false;
                        List<object> ItemUpgradeList = new List<object>();
                        ItemUpgradeList.Add(HeroCompanionData.manidx);
                        ItemUpgradeList.Add((short)_SkillNum);

                        SuperAwakenSkillNum = _SkillNum;

                        if(_SkillNum == 0)
                        {
                            BeforeSuperAwakenSkill = HeroCompanionData.PassiveSkillID;
                        }
                        else if(_SkillNum == 1)
                        {
                            BeforeSuperAwakenSkill = HeroCompanionData.PassiveSkillID2;
                        }

                        if (_uiController.HeroAwakenSkillSaleTimer != null)
                        {
                            SaleIs = true;
                        }
                        ItemUpgradeList.Add(SaleIs);
                        NetworkCS.instance.Connect(PacketType.SuperPassiveSkill_ImbueRequestParameter, ItemUpgradeList,
                            new delegateReceiveMessage(SuperAwakenSkillDlg), false);
                    }, null, Vector3.zero, 3f);
    }

    /// <summary>
    /// Reroll from the comparison popup. The balance is checked first, so gems compare against cash
    /// and gold and ruby against their own balances. A shortfall shows a popup, with a store link
    /// for gems and gold, and sends nothing. Otherwise the old skill is confirmed through
    /// SuperAwakeSkillChoiceBtn(true) and a new roll is requested straight after.
    /// </summary>
    void SuperAwakenSkillReChangeStart(int _SkillNum)
    {
        var price = GetSkillChangePrice(true);
        string a = SSLocalization.Format("heroEquip", 91, GetSkillChangePrice(true));
        ServerCommon.ProtocolDailyActiveLimitContext activeInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.SuperPassiveSkill_ImbueRequestParameter);
        if (activeInfo != null)
        {
            a += "\n" + SSLocalization.Format("mainlobby", 638, activeInfo.cur, activeInfo.max);
        }
        RewardType tType = GetSkillChangeRewardType();
        PopupManager.instance.MakePopup(PopupType.OKCLR
                                            , a
                                            , () =>
                                            {
                                                if (tType == RewardType.Gems)
                                                {
                                                    if (NetworkCS.FinaceData.cash < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OKCLR,
                                                            SSLocalization.Format("heroEquip", 65),
                                                            GoStoreDia, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                else if (tType == RewardType.Gold)
                                                {
                                                    if (NetworkCS.FinaceData.gold < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OKCLR,
                                                            SSLocalization.Format("battleReady", 113),
                                                            GoStoreGold, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                else if (tType == RewardType.Ruby)
                                                {
                                                    if (NetworkCS.FinaceData.ruby < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OK,
                                                        SSLocalization.Format("battleReady", 114),
                                                        null, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                SuperAwakeSkillChoiceBtn(true);
                                                bool SaleIs = false;
                                                List<object> ItemUpgradeList = new List<object>();
                                                ItemUpgradeList.Add(HeroCompanionData.manidx);
                                                ItemUpgradeList.Add((short)_SkillNum);
                                                SuperAwakenSkillNum = _SkillNum;

                                                if (_SkillNum == 0)
                                                {
                                                    BeforeSuperAwakenSkill = HeroCompanionData.PassiveSkillID;
                                                }
                                                else if (_SkillNum == 1)
                                                {
                                                    BeforeSuperAwakenSkill = HeroCompanionData.PassiveSkillID2;
                                                }

                                                if (_uiController.HeroAwakenSkillSaleTimer != null)
                                                {
                                                    SaleIs = true;
                                                }
                                                ItemUpgradeList.Add(SaleIs);
                                                NetworkCS.instance.Connect(PacketType.SuperPassiveSkill_ImbueRequestParameter, ItemUpgradeList,
                                                    new delegateReceiveMessage(SuperAwakenSkillDlg), false);
                                            }, null, Vector3.zero, 3f);
    }

    /// <summary>
    /// Network callback; it only stores the roll for SuperAwakeSkillChangeUpdate to apply from
    /// Update.
    /// </summary>
    void SuperAwakenSkillDlg(ref string p)
    {
        SuperPassiveSkill_ImbueResult = JsonConvert.DeserializeObject<ServerCommon.SuperPassiveSkill_ImbueResultParameter>(p);
        bSuperPassiveSkill_ImbueResult = true;
    }

    void SuperAwakeSkillChangeUpdate()
    {
        if (bSuperPassiveSkill_ImbueResult)
        {
            bSuperPassiveSkill_ImbueResult = false;

            if (NetworkCS.ResultValue == 32404) // 대기시간제 이므로 년월일시분초로 퍼블에서 처리해달라함.
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), ManagerCS.instance.GoMainLobby, null, Vector3.zero, 3f);
                AwakenSkillChangeCloseBtn();
                return;
            }

            if (NetworkCS.CheckNetworkError())
            {
                //각성 스킬
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.SuperPassiveSkill_ImbueRequestParameter, SuperPassiveSkill_ImbueResult.limit);
                UIButton tButton = AwakenSkillPops[1].transform.FindChild("left/0").GetComponent<UIButton>(); ;
                // Both comparison buttons go to SuperAwakeSkillChoiceBtn, which tells them apart
                // by the clicked button's name.
                EventDelegate.Set(tButton.onClick,  () => SuperAwakeSkillChoiceBtn());

                UIButton tButton2 = AwakenSkillPops[1].transform.FindChild("right/alpha/1").GetComponent<UIButton>();
                EventDelegate.Set(tButton2.onClick, () => SuperAwakeSkillChoiceBtn());

                AwakenSkillPops[1].SetActive(true);
                AwakenSkillPops[4].SetActive(false);

                AwakenSkillPops[1].transform.FindChild("title").GetComponent<UILabel>().text =
                    SSLocalization.Format("heroInfo", 111, SuperAwakenSkillNum + 1);
                StartTween();

                SkillThirdDesc Ret;
                SkillThirdExplainDesc Ret2;

                // The left side uses the recorded pre-roll skill rather than the hero data. The
                // rolled id is kept in NewSuperAwakenSkill for the confirm request.
                TableManagerCS.instance.SkillThirdTable.Find(BeforeSuperAwakenSkill, out Ret, out Ret2);
                AwakenSkillPops[1].transform.FindChild("left").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret.g_idx);
                AwakenSkillPops[1].transform.FindChild("left/skill_name").GetComponent<UILabel>().text = Ret.explain;
                AwakenSkillPops[1].transform.FindChild("left/text").GetComponent<UILabel>().text = Ret2.explain;

                SkillThirdDesc Ret3;
                SkillThirdExplainDesc Ret4;

                TableManagerCS.instance.SkillThirdTable.Find(SuperPassiveSkill_ImbueResult.PassiveSkillID, out Ret3, out Ret4);
                NewSuperAwakenSkill = SuperPassiveSkill_ImbueResult.PassiveSkillID;
                AwakenSkillPops[1].transform.FindChild("right").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, Ret3.g_idx);
                AwakenSkillPops[1].transform.FindChild("right/skill_name").GetComponent<UILabel>().text = Ret3.explain;
                AwakenSkillPops[1].transform.FindChild("right/text").GetComponent<UILabel>().text = Ret4.explain;

                EnterLobbyAwakenSkillSaleBuffUpdate(SuperPassiveSkill_ImbueResult.saleBuff);
            }
        }
    }

    /// <summary>
    /// Replaces the lobby's sale buff with the server's. A positive value restarts the sale
    /// countdown from remainTimes and shows the sale label and the alarm. A popup announcing the
    /// sale appears only when no timer existed before. A zero or negative value hides the label and
    /// alarm but leaves any existing timer in place.
    /// </summary>
    void EnterLobbyAwakenSkillSaleBuffUpdate(ServerCommon.SkillImbueSaleBuffInfo _SaleInfo)
    {
        _uiController.GetEnterLobby.skillImbueSaleBuff = new ServerCommon.SkillImbueSaleBuffInfo();
        _uiController.GetEnterLobby.skillImbueSaleBuff = _SaleInfo;

        bool bActivateTime = false;
        if (_SaleInfo.value > 0)
        {
            if (_uiController.HeroAwakenSkillSaleTimer == null)
            {
                bActivateTime = true;
            }
            _uiController.HeroAwakenSkillSaleTimer = new CountRef();
            _uiController.HeroAwakenSkillSaleTimer.Init(System.DateTime.Now, _uiController.GetEnterLobby.skillImbueSaleBuff.remainTimes, 0, 1, 0);
            _uiController.HeroAwakenSkillSaleTimer.CounterUpdate();
            AwakenSkillPops[1].transform.FindChild("right/sale_buff").gameObject.SetActive(true);
            SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(true);

        }
        else
        {
            AwakenSkillPops[1].transform.FindChild("right/sale_buff").gameObject.SetActive(false);
            SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(false);
        }
        // The price label is refreshed after the timer is set, so it reflects the sale state just
        // applied.
        AwakenSkillPops[1].transform.FindChild("right/alpha2/0/price").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", GetSkillChangePrice());

        if (bActivateTime)
        {
            string timer = _uiController.GetHeroAwakenSkillSaleTimerTextString();
            string saleText = SSLocalization.Format("heroInfo", 118, timer);
            PopupManager.instance.MakeAwakenSkillSalfBuffPopup(saleText);
        }
    }

    public void SuperAwakeSkillChoiceBtn(bool _bReChange = false)
    {
        // Without a reroll, the clicked button's name decides. A name of "0" keeps the old skill
        // and any other number keeps the rolled one, so pressing the button named "0" confirms
        // BeforeSuperAwakenSkill. A name that is not a number sends nothing.
        if(_bReChange == false)
        {
            short PassiveSkillNum;
            bool bSucces = short.TryParse(UIButton.current.name, out PassiveSkillNum);

            if (bSucces)
            {
                if (PassiveSkillNum == 0)
                {
                    NewSuperAwakenSkill = BeforeSuperAwakenSkill;
                }

                List<object> ItemUpgradeList = new List<object>();
                ItemUpgradeList.Add(HeroCompanionData.manidx);
                ItemUpgradeList.Add((short)SuperAwakenSkillNum);

                ItemUpgradeList.Add(NewSuperAwakenSkill);
                NetworkCS.instance.Connect(PacketType.SuperPassiveSkill_ConfirmImbueRequestParameter, ItemUpgradeList,
                    new delegateReceiveMessage(SuperAwakenSkillChoicedlg), false);
            }
        }
        else
        {
            // The reroll path always confirms the old skill and sets bAwakenSkillReChange, so the
            // slot and skill ids survive until the next roll arrives.
            List<object> ItemUpgradeList2 = new List<object>();
            ItemUpgradeList2.Add(HeroCompanionData.manidx);
            ItemUpgradeList2.Add((short)SuperAwakenSkillNum);

            ItemUpgradeList2.Add(BeforeSuperAwakenSkill);
            NetworkCS.instance.Connect(PacketType.SuperPassiveSkill_ConfirmImbueRequestParameter, ItemUpgradeList2,
                new delegateReceiveMessage(SuperAwakenSkillChoicedlg), false);

            bAwakenSkillReChange = true;
        }
    }

    /// <summary>
    /// Network callback; it only stores the reply for SuperAwakeChangeChoiceUpdate to apply from
    /// Update.
    /// </summary>
    void SuperAwakenSkillChoicedlg(ref string p)
    {
        SuperPassiveSkill_ConfirmImbueResult = JsonConvert.DeserializeObject<ServerCommon.SuperPassiveSkill_ConfirmImbueResultParameter>(p);
        bSuperPassiveSkill_ConfirmImbueResult = true;
    }

    void SuperAwakeChangeChoiceUpdate()
    {
        if (bSuperPassiveSkill_ConfirmImbueResult)
        {
            bSuperPassiveSkill_ConfirmImbueResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                // 업데이트된 영웅 정보넣기
                _uiController.SetHero(SuperPassiveSkill_ConfirmImbueResult.updatehero.manidx, SuperPassiveSkill_ConfirmImbueResult.updatehero);

                // 서버에서 받은 manIdx와 EnterLobby의 manIdx가 같은지 확인
                ServerCommon.HeroCompanion tHero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == SuperPassiveSkill_ConfirmImbueResult.updatehero.manidx);

                // When both slots hold a skill, the view is reloaded on the skill tab and the
                // choice popup reopens on the same slot. Otherwise only an error is logged.
                if (tHero != null)
                {
                    if (tHero.PassiveSkillID > 0 && tHero.PassiveSkillID2 > 0)
                    {
                        InitCharactor(HeroCompanionData.manidx, true);
                        SuperAwakenSkillChange(SuperAwakenSkillNum);

                        AwakenSkillPops[1].SetActive(false);
                        AwakenSkillPops[4].SetActive(true);
                    }
                    else
                    {
                        Debug.LogError(String.Format("서버에서 받은 PassiveSkillId1 {0} 서버에서 받은 PassiveSkillId2 {1}", tHero.PassiveSkillID, tHero.PassiveSkillID2));
                    }
                }
                else
                {
                    Debug.LogError("서버에서 받은 manIdx와 EnterLobby의 manIdx가 같지않다.");
                }

                // The roll state is cleared only after a plain confirm. A confirm sent as part of
                // a reroll keeps it for the pending roll, and the flag is reset either way.
                if (bAwakenSkillReChange == false)
                {
                    NewSuperAwakenSkill = 0;
                    BeforeSuperAwakenSkill = 0;
                    SuperAwakenSkillNum = 0;
                }

                bAwakenSkillReChange = false;
            }
        }
    }


    /// <summary>
    /// Replays every tween in the comparison popup from its start each time a new roll is shown.
    /// </summary>
    void StartTween()
    {

        UITweener[] tTweeners = AwakenSkillPops[1].GetComponentsInChildren<UITweener>();

        for (int i = 0; i < tTweeners.Length; i++)
        {
            tTweeners[i].ResetToBeginning();
            tTweeners[i].PlayForward();
        }

    }

    /// <summary>
    /// Keeps the old skill by confirming the id captured before the roll, sent as an int. The reply
    /// is handled by AwakenChangeConfirmUpdate.
    /// </summary>
    public void CancleAwakeChangeBtn()
    {
        List<object> ItemUpgradeList = new List<object>();
        ItemUpgradeList.Add(HeroCompanionData.manidx);
        ItemUpgradeList.Add((int)TmpPassiveSkill);
        NetworkCS.instance.Connect(PacketType.PassiveSkill_ConfirmImbueRequestParameter, ItemUpgradeList,
            new delegateReceiveMessage(AwakenSkillConfirmDlg), false);
    }

    /// <summary>
    /// Normal-awakening counterpart of SuperAwakenSkillReChangeStart. The balance is checked, the
    /// old skill is confirmed through CancleAwakeChangeBtn and a new roll is requested straight
    /// after.
    /// </summary>
    void AwakenSkillReChangeStart()
    {
        var price = GetSkillChangePrice();
        string a = SSLocalization.Format("heroEquip", 91, GetSkillChangePrice());
        ServerCommon.ProtocolDailyActiveLimitContext activeInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.PassiveSkill_ImbueRequestParameter);
        if (activeInfo != null)
        {
            a += "\n" + SSLocalization.Format("mainlobby", 638, activeInfo.cur, activeInfo.max);
        }
        RewardType tType = GetSkillChangeRewardType();
        PopupManager.instance.MakePopup(PopupType.OKCLR
                                            , a
                                            , () =>
                                            {
                                                if (tType == RewardType.Gems)
                                                {
                                                    if (NetworkCS.FinaceData.cash < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OKCLR,
                                                            SSLocalization.Format("heroEquip", 65),
                                                            GoStoreDia, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                else if (tType == RewardType.Gold)
                                                {
                                                    if (NetworkCS.FinaceData.gold < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OKCLR,
                                                            SSLocalization.Format("battleReady", 113),
                                                            GoStoreGold, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                else if (tType == RewardType.Ruby)
                                                {
                                                    if (NetworkCS.FinaceData.ruby < price)
                                                    {
                                                        PopupManager.instance.MakePopup(PopupType.OK,
                                                        SSLocalization.Format("battleReady", 114),
                                                        null, null, Vector3.zero, 3f);
                                                        return;
                                                    }
                                                }
                                                CancleAwakeChangeBtn();
                                                bool SaleIs = false;
                                                List<object> ItemUpgradeList = new List<object>();
                                                ItemUpgradeList.Add(HeroCompanionData.manidx);
                                                if (_uiController.HeroAwakenSkillSaleTimer != null)
                                                {
                                                    SaleIs = true;
                                                }
                                                ItemUpgradeList.Add(SaleIs);
                                                NetworkCS.instance.Connect(PacketType.PassiveSkill_ImbueRequestParameter, ItemUpgradeList,
                                                    new delegateReceiveMessage(AwakenSkillDlg), false);
                                            }, null, Vector3.zero, 3f);
    }

    /// <summary>
    /// Sends no request. It writes the rolled skill into the local hero list, reloads the view on
    /// the skill tab and reopens the choice popup.
    /// </summary>
    public void ConfirmAwakeChangeBtn()
    {

        _TeamManagement._uiController.GetHeroList.heroes.Find(row => row.manidx == HeroCompanionData.manidx).PassiveSkillID = PassiveSkill_ImbueResult.PassiveSkillID;
        InitCharactor(HeroCompanionData.manidx, true);
        AwakenSkillChangeBtn();

        AwakenSkillPops[1].SetActive(false);
        AwakenSkillPops[4].SetActive(true);
    }

    void AwakenSkillConfirmDlg(ref string p)
    {
        PassiveSkill_ConfirmImbueResult = JsonConvert.DeserializeObject<ServerCommon.PassiveSkill_ConfirmImbueResultParameter>(p);
        bPassiveSkill_ConfirmImbueResult = true;
    }

    /// <summary>
    /// On success it refreshes popup 4's sale label and price and returns from the comparison popup
    /// to it. The local hero data is not changed here.
    /// </summary>
    void AwakenChangeConfirmUpdate()
    {
        if (bPassiveSkill_ConfirmImbueResult)
        {
            bPassiveSkill_ConfirmImbueResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                CheckAwakenSkillSale(AwakenSkillPops[4]);
                AwakenSkillPops[1].SetActive(false);
                AwakenSkillPops[4].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Flips the clicked slot button's name between "0" and "1" and reopens the popup for that
    /// slot, so viewing slot 0 and pressing it opens slot 1. Any other name is left unchanged and
    /// then parsed as the slot.
    /// </summary>
    public void SwapSuperAwakenSkillChange()
    {
        switch(UIButton.current.name)
        {
            case "0":
                UIButton.current.name = "1";
                break;
            case "1":
                UIButton.current.name = "0";
                break;
        }

        SuperAwakenSkillChange(int.Parse(UIButton.current.name));

    }

    /// <summary>
    /// The clicked trigger's name picks the skill kind: 1 primary, 2 secondary, 3 support buff, 4
    /// and 6 the two awaken skills, and 5 skillprimary2. An unknown name stays at 1. A primary or
    /// secondary that the hero lacks opens nothing.
    /// </summary>
    public void SkillBtn()
    {
        int Flag = 1;
        switch (UIEventTrigger.current.name)
        {
            case "Skill":
                Flag = 1;
                break;
            case "BonesSkill":
                Flag = 2;
                break;
            case "SuffoterSkill":
                Flag = 3;
                break;
            case "AwakenSkill":
                Flag = 4;
                break;
            case "UltimateAwakenSkill":
                Flag = 5;
                break;
            case "AwakenSkill2":
                Flag = 6;
                break;
        }

        if (HeroBasesData.skillprimary == 0 && Flag == 1)
            return;
        if (HeroBasesData.skillsecondary == 0 && Flag == 2)
            return;

        if (Flag == 3)
        {
            string FTxt = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(HeroCompanionData.idx).explain;
            string FTxt2 = SSLocalization.Get("heroInfo", 46);
            string FTxt3 = " ";
            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, FTxt2, FTxt3, FTxt,
                this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0));
        }
        else if (Flag == 4)
        {
            SkillThirdDesc Ret;
            SkillThirdExplainDesc Ret2;
            TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID, out Ret, out Ret2);
            string FTxt = Ret2.explain;
            string FTxt2 = Ret.explain;
            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, FTxt2, " ",
                FTxt, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0));
        }
        else if (Flag == 6)
        {
            SkillThirdDesc Ret;
            SkillThirdExplainDesc Ret2;
            TableManagerCS.instance.SkillThirdTable.Find(HeroCompanionData.PassiveSkillID2, out Ret, out Ret2);
            string FTxt = Ret2.explain;
            string FTxt2 = Ret.explain;
            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, FTxt2, " ",
                FTxt, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0));
        }
        else
        {
            SkillDesc Ret = null;
            SkillOptionDesc Ret2 = null;

            if (Flag == 1)
                TableManagerCS.instance.SkillPrimaryHeroTable.Find(
                    TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroCompanionData.idx).skillprimary, out Ret, out Ret2);
            else if (Flag == 2)
                TableManagerCS.instance.SkillSecondaryHeroTable.Find(
                    TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroCompanionData.idx).skillsecondary, out Ret, out Ret2);
            else if (Flag == 5)
            {
                TableManagerCS.instance.SkillPrimaryHeroTable2.Find(
                    TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroCompanionData.idx).skillprimary2, out Ret, out Ret2);
            }

            string FTxt = Ret.explain;
            string FTxt2 = Ret.skillname;
            string FTxt3 = string.Format(SSLocalization.Get("heroInfo", 45),
                HeroBasesData.skillcool);
            // The cooldown line appears only for the primary skill with a non-zero skillcool; it
            // is blanked for every other kind.
            if (HeroBasesData.skillcool == 0)
                FTxt3 = " ";
            if(Flag == 2 || Flag == 5)
                FTxt3 = " ";
            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, FTxt2, FTxt3, FTxt,
                this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0));
        }
    }

    public void SelectSuperPowerUpHelpBtn()
    {
        PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("heroInfo", 57));
    }

    /// <summary>
    /// An icon idx of 0 marks an empty slot, set by SetEquippedItemInfo, and no popup opens. The
    /// trigger's name must be a number, since it is parsed even though the slot number is not used
    /// further.
    /// </summary>
    public void SelectEquipSlotBtn()
    {
        Transform btn = UIEventTrigger.current.transform;
        if (btn == null) return;

        IconManage iconM = btn.GetComponent<IconManage>();
        if (iconM == null) return;

        int equipSlot = int.Parse(UIEventTrigger.current.name);

        int itemIdx = iconM.idx;
        if (itemIdx == 0) return;

        PopupManager.instance.MakeSmallPopupItem(PopupType.SMALLPOP, itemIdx,
            this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-1f, 0.2f, 0));
    }

    public void SelectRuneSlotBtn()
    {
        Transform btn = UIEventTrigger.current.transform;
        if (btn == null) return;

        IconManage iconM = btn.GetComponent<IconManage>();
        if (iconM == null) return;

        int equipSlot = int.Parse(btn.name);

        long runeGuid = iconM.uidx;

        // A slot number above the unlocked count means the slot is locked. With one unlocked slot,
        // pressing slot 2 shows a message built from 2 and MaxHeroNormalEnchant plus 2.
        if(HeroCompanionData.runeslots.Count < equipSlot)
        {
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroEquip", 86, equipSlot, GameConstraints.MaxHeroNormalEnchant + equipSlot),
                null, null, btn.position + new Vector3(-0.45f, -0.09f, 0), 1f);
            return;
        }

        // The rune is found by the manidx stored on the icon. A missing rune or a manidx of 0
        // opens nothing.
        ServerCommon.Runes.RuneArticle RuneData = _TeamManagement._uiController.GetEnterLobby.runes.Find(row => row.MANIDX == runeGuid);

        if (RuneData == null) return;
        if (RuneData.MANIDX == 0) return;

        PopupManager.instance.MakeSmallPopupRune(PopupType.SMALLPOP, RuneData,
            this.transform.position, btn.transform.position + new Vector3(-1f, 0.2f, 0));
    }

    public void SelectSynastryBtn()
    {
        PopupManager.instance.MakeSynastryPopup();
    }

    /// <summary>
    /// Runs from Update one frame after the fusion button. The composition tutorial takes over if
    /// not done. A hero in any team is refused. The hero must then be at its table max level and
    /// max enchant step, with a different error code depending on whether it is in the evolution
    /// table. Only then does the fusion UI open with idx and manidx.
    /// </summary>
    void UpdateFusionBtn()
    {
        if (!bFusionBtn) return;
        bFusionBtn = false;

        if (!TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.CompositionHero))
        {
            _TeamManagement._uiController.CurrentSelectIdx = HeroCompanionData.idx;
            _TeamManagement._uiController.CurrentSelectUIdx = HeroCompanionData.manidx;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.CompositionHero);
            return;
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == HeroCompanionData.manidx)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126), null, null, Vector3.zero, 3f);
                    return;
                }
            }
        }
        if (TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == HeroCompanionData.idx) != null)
        {
            if (HeroCompanionData.lv < HeroBasesData.maxlevel)
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(601), null, null, Vector3.zero, 3f);
                return;
            }
            if (HeroCompanionData.entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroCompanionData.idx))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(601), null, null, Vector3.zero, 3f);
                return;
            }
        }
        else
        {
            if (HeroCompanionData.lv < HeroBasesData.maxlevel)
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(121), null, null, Vector3.zero, 3f);
                return;
            }
            if (HeroCompanionData.entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(HeroCompanionData.idx))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(121), null, null, Vector3.zero, 3f);
                return;
            }
        }

        List<object> FusionContext = new List<object>();
        FusionContext.Add(HeroCompanionData.idx);
        FusionContext.Add(HeroCompanionData.manidx);
        CloseBtn(true);
        _TeamManagement._uiController.ChangeUI(UIState.Fusion, FusionContext);
        PopupManager.instance.RemoveAllPops();
    }

    /// <summary>
    /// Runs from Update one frame after the awaken button. A hero in any team or one that is
    /// growing is refused; otherwise the awaken UI opens with idx and manidx.
    /// </summary>
    void UpdateAwakenBtn()
    {
        if (!bAwakenBtn) return;
        bAwakenBtn = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == HeroCompanionData.manidx)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126), null, null, Vector3.zero, 3f);
                    return;
                }
            }
        }

        if(ManagerCS.instance.CheckGrowingHero(HeroCompanionData.manidx))
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 616), null, null, Vector3.zero, 3f);
            return;
        }

        List<object> AwakenContext = new List<object>();
        AwakenContext.Add(HeroCompanionData.idx);
        AwakenContext.Add(HeroCompanionData.manidx);
        CloseBtn(true);
        _TeamManagement._uiController.ChangeUI(UIState.Awaken, AwakenContext);
        PopupManager.instance.RemoveAllPops();

    }

    /// <summary>
    /// Same checks as UpdateAwakenBtn, with its own growing message, but it runs as soon as the
    /// button is pressed and opens the super-awaken UI.
    /// </summary>
    public void SuperAwakenBtnDlg()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == HeroCompanionData.manidx)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126), null, null, Vector3.zero, 3f);
                    return;
                }
            }
        }

        if (ManagerCS.instance.CheckGrowingHero(HeroCompanionData.manidx))
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 617), null, null, Vector3.zero, 3f);
            return;
        }

        List<object> SuperAwakenContext = new List<object>();
        SuperAwakenContext.Add(HeroCompanionData.idx);
        SuperAwakenContext.Add(HeroCompanionData.manidx);
        CloseBtn(true);
        _TeamManagement._uiController.ChangeUI(UIState.SuperAwaken, SuperAwakenContext);
        PopupManager.instance.RemoveAllPops();
    }

    public void HeroSuperAwakeningTutorialScrollMove()
    {
    }

    public void HeroAwakeningTutorialScrollMove()
    {
    }

    /// <summary>
    /// Opens the race info popup for the hero's race.
    /// </summary>
    public void SelectHerolRaceInfo()
    {
        PopupManager.instance.MakeCharacterDetailRaceInfoPopup(HeroBasesData.race);
    }

    /// <summary>
    /// Opens the role type info popup for the hero's role type.
    /// </summary>
    public void SelectHeroRoleTypeInfo()
    {
        PopupManager.instance.MakeCharacterDetailRoleTypeInfoPopup(HeroBasesData.HEROTYPE);
    }

    /// <summary>
    /// Sorts active objects before inactive ones, then by the numeric value of their names, so
    /// every child of BottomLeftGrid must have a numeric name. An active "3" sorts before an
    /// inactive "1".
    /// </summary>
    int SortBottomLeftObj(Transform a, Transform b)
    {
        if (a.gameObject.activeSelf && b.gameObject.activeSelf == false)
            return -1;
        else if (a.gameObject.activeSelf == false && b.gameObject.activeSelf)
            return 1;
        int aa = int.Parse(a.name);
        int bb = int.Parse(b.name);
        if (aa < bb) return -1;
        else if (aa > bb) return 1;
        return -(aa.CompareTo(bb));
    }

    /// <summary>
    /// Finds the pre-awakening hero idx whose growth info can be shown. Heroes above AwakenGrade
    /// first map to their pre-super-awakening idx. Heroes at AwakenGrade, or above it with no
    /// match, map to their pre-awakening idx. Heroes below it use their own idx if they have an
    /// awakening rule. A result of -1 hides the button.
    /// </summary>
    void CheckGrowInfoBtn(int idx)
    {
        GrowInfo.SetActive(false);

        int awakenIdx = -1;
        int eventAwaken = -1;

        ServerCommon.DataTables.HeroBases heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(idx);
        if(heroBase.grade >= DefineClass.AwakenGrade)
        {
            if(heroBase.grade > DefineClass.AwakenGrade)
            {
                eventAwaken = ManagerCS.instance.IsSuperAwakenBeforeHeroIdx(idx);
            }

            if(eventAwaken > -1)
            {
                awakenIdx = ManagerCS.instance.IsAwakenBeforeHeroIdx(eventAwaken);
            }
            else
            {
                awakenIdx = ManagerCS.instance.IsAwakenBeforeHeroIdx(idx);
            }
        }
        else if(heroBase.grade < DefineClass.AwakenGrade)
        {
            if (IsAwaken(idx))
            {
                awakenIdx = idx;
            }
        }
        
        if(awakenIdx > -1)
        {
            GrowInfo.SetActive(true);
            // The idx is stored in the button's name; SelectDetailInfoBtn parses it back when the
            // button is pressed.
            GrowInfo.name = awakenIdx.ToString();
        }
            
        BottomLeftGrid.sorting = UIGrid.Sorting.Custom;
        BottomLeftGrid.onCustomSort = SortBottomLeftObj;
        BottomLeftGrid.Reposition();
    }

    public void SelectDetailInfoBtn()
    {
        // Reads the hero idx that CheckGrowInfoBtn stored in the button name, hides the detail
        // camera objects and opens the grow-info popup with that idx and the same object list.
        int selectIdx = int.Parse(UIButton.current.name);

        foreach (GameObject obj in CharacterDetailCameraObjs)
        {
            obj.SetActive(false);
        }

        GrowInfoPopup.SetActive(true);
        GrowInfoPopup.transform.FindChild("GrowInfo").GetComponent<PopupDictionaryGrowInfo>().InitGrowInfoDetail(selectIdx, CharacterDetailCameraObjs);
    }

    public void OpenSelectPowerUpPopup()
    {
        // While this popup is open, CloseBtn closes only the popup instead of leaving the screen.
        SpecialPowerup_SelectPopup.SetActive(true);
    }

    public void CloseSelectPowerUpPopup()
    {
        SpecialPowerup_SelectPopup.SetActive(false);
    }

    /// <summary>
    /// Closes the selection popup. With a usable material the special power-up UI opens; otherwise
    /// the same no-material notice as the normal power-up is shown.
    /// </summary>
    public void SpecialPowerUpBtn()
    {
        CloseSelectPowerUpPopup();

        if (CheckSpecialPowerUpMaterial())
        {
            List<object> EnchantContext = new List<object>();
            EnchantContext.Add(HeroCompanionData.idx);
            EnchantContext.Add(HeroCompanionData.manidx);
            PopupManager.instance.RemoveAllPops();
            CloseBtn(true);
            _uiController.ChangeUI(UIState.SpecialPowerUp, EnchantContext);
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroInfo", 42), null, null, Vector3.zero, 3f);
            return;
        }
    }
    /// <summary>
    /// Returns true at the first hero that can serve as material. Candidates come from the material
    /// ids listed for the hero's c_grade, and the hero itself, heroes with a c_state other than 0
    /// or -1, locked heroes with c_state 0 and growing heroes are skipped. An empty id list or no
    /// match returns false.
    /// </summary>
    bool CheckSpecialPowerUpMaterial()
    {
        List<int> MaterialHeroIdxList = TableManagerCS.instance.SpecialEnchantingTable.GetMaterialHeroidxList(HeroCompanionData.c_grade);

        List<HeroCompanion> tCanFindHeroes = null;

        for(int i = 0; i < MaterialHeroIdxList.Count; i++)
        {
            tCanFindHeroes = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == MaterialHeroIdxList[i]);

            if (tCanFindHeroes == null || tCanFindHeroes.Count == 0)
                continue;

            for(int j = 0; j < tCanFindHeroes.Count; j++)
            {
                if (tCanFindHeroes[j].manidx == HeroCompanionData.manidx)
                    continue;
                if (tCanFindHeroes[j].c_state != 0)
                {
                    if (tCanFindHeroes[j].c_state != -1)
                        continue;
                }
                else if (tCanFindHeroes[j].c_lock == 1)
                {
                    continue;
                }
                if (ManagerCS.instance.CheckGrowingHero(tCanFindHeroes[j].manidx))
                    continue;

                return true;
            }
        }

        return false;
    }
}
