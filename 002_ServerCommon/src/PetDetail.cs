/*
 * Shows one owned pet in a detail panel: its name, grade stars, level and experience, four combat
 * stats, 3D model and skill list, plus buttons to lock, sell, join or leave the active team, power
 * up, raise the level limit, fuse or evolve, and re-roll awakened passive skills. InitPet is the
 * entry point. It finds the pet record by manidx in the controller's lobby data, then runs
 * SetPetData, SetUniqueData and CheckButtons in that order. Server replies arrive in callbacks
 * that only deserialize and raise a flag, and Update applies them on the next frame. Lock and
 * skill-reroll replies write back into the shared lobby lists and redraw the panel. CloseBtn hands
 * control back to team management.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System;
using Newtonsoft.Json;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;

public class PetDetail : MonoBehaviour
{
    /// <summary>
    /// Found in Awake through the scene object named "UIObject". Every lobby list this panel reads
    /// or changes (pets, teams, locks, subsystems) is reached through it.
    /// </summary>
    [HideInInspector]
    public UIController _uiController;
    /// <summary>
    /// Team management screen that CloseBtn re-enables and refreshes. Selling and team join/leave
    /// also act on it.
    /// </summary>
    [HideInInspector]
    public NewTeamManagement _TeamManagement;
		
    //Player Info
    public UILabel CharNameText;
    public UISprite GradeSpr;
    public UILabel Level;
    public UIProgressBar ExpGauge;
    public UILabel ExpValue;

    /// <summary>
    /// Filled by CalcAbility in step with four stat field names, so it must hold at most four
    /// labels or the lookup runs past the name array.
    /// </summary>
    public UILabel[] AbilityText;
    public UILabel PowerLevel;
    public CharModelViewUI ModelView;

    public GameObject LockBtn;
    
    public GameObject SellBtn;
    
    public GameObject TeamSetupBtn;
    
    public GameObject TeamReleaseBtn;

    public GameObject ExpPotionBtn; //경험치포션

    /// <summary>
    /// Set by SetPetData to the change button of the newly built awakened-skill row, or to null
    /// when no such row exists. checkAwakenBtn only wires it when it is non-null.
    /// </summary>
    private GameObject SkillChangeBtn; //초월 스킬 변경 버튼

    public GameObject TopFirstBtns;

    /// <summary>
    /// Child "Btn" of TopFirstBtns, found in Awake. Whether any click handler is attached to it
    /// decides whether its group is shown.
    /// </summary>
    private UIButton TopFirstBtn;
    private UIButton TopFirstHelpBtn;

    public GameObject TopSecondBtns;

    private UIButton TopSecondBtn;
    private UIButton TopSecondHelpBtn;

    //스킬 리스트
    public UITable SkillsUITable;
    /// <summary>
    /// Row prefabs loaded once in Awake and cloned into SkillsUITable on every SetPetData call.
    /// </summary>
    private GameObject Instantiate_AwakenSkillList;
    private GameObject Instantiate_SkillList;
    private GameObject Instantiate_AwakenSkillChange;

    public GameObject EvolutionEffect;
    public GameObject AwakenEffect;

    //Get/Set
    private PetPrime PetBasesData;
    /// <summary>
    /// The player's own pet record from the lobby pet list. Its manidx identifies the pet in every
    /// request this panel sends.
    /// </summary>
    private PetCompanion PetCompanionData;
    
    //베이스 캐릭터
    int SynastryType; //속성타입
	
    /// <summary>
    /// Written by checkLockBtn. checkFusionBtn and checkSellBtn read it, and CheckButtons runs them
    /// after checkLockBtn.
    /// </summary>
    [HideInInspector]
    public bool bCurrentLock = false;
    /// <summary>
    /// Each server reply is stored here by its callback, and the paired flag tells the matching
    /// Update handler to process it once.
    /// </summary>
    Pet_LockSwitch_Result LockSwitchResult;
    bool bLockSwitchResult = false;
		
    Pet_Sell_Result SellPetResult;
    bool bSellPet = false;

    bool bFusionBtn = false;
    bool bPetEvolution = false;

    private enum PetSkill
    {
        Primary = 0,
        Secondary = 1,
        Awaken1 = 2,
        Awaken2 = 3
    }

    /// <summary>
    /// Only index 1 (old-versus-new skill comparison popup) and index 4 (skill selection panel) are
    /// used in this class.
    /// </summary>
    public GameObject[] AwakenSkillPops;
    public GameObject DiscountTooltip;
    private GameObject AwakenSkillListObj;
    
    Pet_PassiveSkill_ImbueResultParameter PassiveSkill_ImbueResult;
    bool bPassiveSkill_ImbueResult = false;

    Pet_PassiveSkill_ConfirmImbueResultParameter PassiveSkill_ConfirmImbueResult;
    bool bPassiveSkill_ConfirmImbueResult = false;

    /// <summary>
    /// Slot of the awakened skill being re-rolled: 0 for PassiveSkillID1, 1 for PassiveSkillID2.
    /// </summary>
    int AwakenSkillNum = 0;
    /// <summary>
    /// NewAwakenSkill holds the id the server rolled, and BeforeAwakenSkill holds the id the slot
    /// had before the roll. The confirm request sends one of them back.
    /// </summary>
    int NewAwakenSkill = 0;
    int BeforeAwakenSkill = 0;

    /// <summary>
    /// Set when a re-roll is started straight from the result popup. The confirm reply handler then
    /// keeps the slot and skill ids in place instead of clearing them.
    /// </summary>
    bool bAwakenSkillReChange = false;

    public UIButton BackBtn;

    public UIToggle Normal_Info;
    public UIToggle Skill_Info;

    long lastestUidx = -1;
    
    void Awake( )
    {
        // Caches the controller, the team screen and the row prefabs. FindChild throws later if
        // the expected "Btn" or "Help" children are missing.
        _uiController = GameObject.Find("UIObject").GetComponent< UIController >();
        _TeamManagement = _uiController.UIStorageObject.TeamManagement.GetComponent< NewTeamManagement >();
        
        AwakenSkillListObj = Resmanager.Load("UI/Listitem/New_PassiveSkillList", "prefab") as GameObject;

        TopFirstBtn = TopFirstBtns.transform.FindChild("Btn").GetComponent<UIButton>();
        TopFirstHelpBtn = TopFirstBtns.transform.FindChild("Help").GetComponent<UIButton>();

        TopSecondBtn = TopSecondBtns.transform.FindChild("Btn").GetComponent<UIButton>();
        TopSecondHelpBtn = TopSecondBtns.transform.FindChild("Help").GetComponent<UIButton>();

        Instantiate_AwakenSkillList = Resmanager.Load("UI/Listitem/New_AwakenSkillList", "prefab") as GameObject;
        Instantiate_SkillList = Resmanager.Load("UI/Listitem/New_SkillList", "prefab") as GameObject;
        Instantiate_AwakenSkillChange = Resmanager.Load("UI/Listitem/New_SkillChange", "prefab") as GameObject;
    }
		
    void Start( )
    {
        // Replaces the back button's handlers one frame after start.
        StartCoroutine(selectBackBtn());

    }
    IEnumerator selectBackBtn(){
		
        // Waits one frame, then clears every handler on BackBtn so CloseBtnClick is the only one
        // left.
        yield return null;
        BackBtn.onClick.Clear();
        BackBtn.onClick.Add(new EventDelegate(CloseBtnClick));
    }
		
    void Update( )
    {
        // Polled every frame. Each handler returns at once unless its reply flag is set, so all UI
        // changes from replies happen on the main loop.
        lockSwitchReceive();
        SellPetReceive();
        AwakeChangeUpdate();
        AwakeChangeChoiceUpdate();
    }

    public void CloseBtnClick( )
    {
        // Parameterless wrapper so the method can be used as an EventDelegate target.
        CloseBtn();
    }

    public void CloseBtn(bool bStack = false)
    {
        // With bStack true, the detail flag and this pet's manidx are stored on the controller
        // before leaving. With false they are reset to false and 0.
        if( bStack )
        {
            _uiController.bPetDetail = true;
            _uiController.DetailPetManIdx = PetCompanionData.manidx;
        }
        else
        {
            _uiController.bPetDetail = false;
            _uiController.DetailPetManIdx = 0;
        }

        PopupManager.instance.RemoveAllPops();
        PopupManager.instance.RemoveSmallPops();

        // The team screen is activated and refreshed before this panel is hidden and its model
        // destroyed.
        _TeamManagement.gameObject.SetActive(true);
        _TeamManagement.SetGridState(TeamGridMenu.Pet);
        _TeamManagement.RefreshPetTeam();

        _uiController.UIStorageObject.CurDetailPopup = DetailPopupState.None;
        gameObject.SetActive(false);
        ModelView.DestroyModel();

        RenewalGuideQuestUpdated.instance.CreateObject();
    }
		
    //FunctionList
    public void InitPet( long uidx, bool bAwakenSkillChange = false )
    {
        //스킬 초월 변경하면 자동으로 정보창으로 변경되서 막았다.
        if (!bAwakenSkillChange)
        {
            // Selects the info tab over the skill tab whenever the panel is opened normally.
            Normal_Info.value = true;
            Skill_Info.value = false;
        }

        _uiController.UIStorageObject.CurDetailPopup = DetailPopupState.PetDetail;
        // If no pet in the lobby list has this manidx, the field becomes null and the calls below
        // fail on it.
        PetCompanionData = _uiController.GetEnterLobby.petList.Find(row => row.manidx == uidx);

        // bPetEvolution is only switched on when the Pet_Evolution subsystem entry exists and is
        // open. checkFusionBtn reads it to choose between fusion and evolution.
        ProtocolSubSystemControlDesc temp = _uiController.GetEnterLobby.subsysConList.Find(row => row.id == ProtocolSubSystemID.Pet_Evolution);
        if (temp != null && temp.bOpen == true)
        {
            bPetEvolution = true;
        }

        // SetPetData must come first: it sets PetBasesData and SkillChangeBtn, which CheckButtons
        // and the grade check below read.
        SetPetData();
        SetUniqueData(true);

        CheckButtons();        

        // The awaken effect shows only for an enhancement step above 7. For example, step 8 shows
        // it and step 7 hides it.
        if (PetCompanionData.entStep > 7)
        {
            AwakenEffect.SetActive(true);
        }
        else
        {
            AwakenEffect.SetActive(false);
        }

        if (TableManagerCS.instance.PetTable.CheckAwakenGrade(PetBasesData.grade))
        {
            EvolutionEffect.SetActive(true);
        }
        else
        {
            EvolutionEffect.SetActive(false);
        }
    }

    public void SetPetData( )
    {
        //스킬빌드
        for (int i = SkillsUITable.transform.childCount - 1; i >= 0; --i)
        {
            // Children are destroyed from the last index down, so removing one never shifts the
            // index of a child not yet visited.
            NGUITools.Destroy(SkillsUITable.transform.GetChild(i));
        }

        //베이스
        PetBasesData = TableManagerCS.instance.PetTable.FindPetBase(PetCompanionData.idx);

        CharNameText.text = PetBasesData.name;

        // The star sprite depends on both the pet's current max level and its base grade, then is
        // rescaled to a fixed size.
        GradeSpr.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, PetCompanionData.maxlv, PetBasesData.grade);
        GradeSpr.MakePixelPerfect();
        GradeSpr.transform.localScale = DefineClass.VECTOR_06;

        //Skillslist
        PetAbilityPrime PetSkill = null;

        //각성 스킬
        bool bHavaAwakenSkill = false;
        // Awakened rows appear only for an awaken-grade pet with both passive ids above 0. If
        // either id is 0, no rows and no change button are built.
        if (TableManagerCS.instance.PetTable.CheckAwakenGrade(PetBasesData.grade) && PetCompanionData.PassiveSkillID1 > 0 && PetCompanionData.PassiveSkillID2 > 0)
        {
            bHavaAwakenSkill = true;
        }

        if (bHavaAwakenSkill)
        {
            //1번 각성스킬
            PetSkillThirdTable.SkillInfo tempSkilldata = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PetCompanionData.PassiveSkillID1);

            // Both awakened skills are added before the base skills, and the table positions rows
            // in child order.
            GameObject AwakenSkillList = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillList);

            AwakenSkillList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, tempSkilldata.g_idx);
            AwakenSkillList.transform.FindChild("skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(tempSkilldata.name_csv);
            AwakenSkillList.transform.FindChild("skill_info").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(tempSkilldata.explain_csv);

            //2번 각성스킬
            tempSkilldata = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PetCompanionData.PassiveSkillID2);

            GameObject AwakenSkillList2 = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillList);

            AwakenSkillList2.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, tempSkilldata.g_idx);
            AwakenSkillList2.transform.FindChild("skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(tempSkilldata.name_csv);
            AwakenSkillList2.transform.FindChild("skill_info").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(tempSkilldata.explain_csv);

            GameObject AwakenSkillChange = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_AwakenSkillChange);
            // The change button of the row just created is kept so checkAwakenBtn can attach the
            // re-roll handler.
            SkillChangeBtn = AwakenSkillChange.transform.FindChild("change_btn").gameObject;

            SkillChangeBtn.transform.FindChild("alarm").gameObject.SetActive(false);
        }
        else
        {
            // Cleared so a change button from a previously shown pet is not wired again.
            SkillChangeBtn = null;

        }
        
        //1번스킬
        if (PetBasesData.skillprimary > 0)
        {
            PetSkill = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(PetBasesData.skillprimary);

            GameObject SkillList = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);

            SkillList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, PetSkill.g_index);
            SkillList.transform.FindChild("skill_name").GetComponent<UILabel>().text = PetSkill.title;
            SkillList.transform.FindChild("skill_info").GetComponent<UILabel>().text = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(PetBasesData.skillprimary);
        }

        //2번스킬
        if (PetBasesData.skillsecondary > 0)
        {
            PetSkill = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(PetBasesData.skillsecondary);

            GameObject SkillList = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);

            SkillList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, PetSkill.g_index);
            SkillList.transform.FindChild("skill_name").GetComponent<UILabel>().text = PetSkill.title;
            SkillList.transform.FindChild("skill_info").GetComponent<UILabel>().text = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(PetBasesData.skillsecondary);
        }
        else
        {
            // Placeholder row: the default skill icon, the name label hidden, and a localized
            // message in place of the description.
            GameObject SkillList = NGUITools.AddChild(SkillsUITable.gameObject, Instantiate_SkillList);

            SkillList.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
            SkillList.transform.FindChild("skill_name").GetComponent<UILabel>().gameObject.SetActive(false);
            SkillList.transform.FindChild("skill_info").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 95);

        }

        // Repositions the rebuilt rows and scrolls the list back to its start.
        SkillsUITable.repositionNow = true;
        SkillsUITable.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    void SwapBtnFunction(RightBtnState _BtnState, bool bFusion = false)
    {
        // Limit and Fusion both write to the first top button, and Powerup writes to the second.
        // EventDelegate.Set replaces existing handlers, so when limit-up and fusion both apply,
        // the later checkFusionBtn call overwrites the limit-up label and action.
        switch (_BtnState)
        {
            case RightBtnState.Limit:
                                
                TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 128);
                EventDelegate.Set(TopFirstBtn.onClick, SelectLimitUpBtn);
                EventDelegate.Set(TopFirstHelpBtn.onClick, delegate()
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.PET, (int)PetStrongGuideSelectIdx.Limit);
                });
                break;

            case RightBtnState.Fusion:

                // true gives the fusion label and SelectFusionBtn. false gives the evolution label
                // and SelectFusionExBtn. Both use the same help page.
                if (bFusion)
                {
                    TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 129);
                    EventDelegate.Set(TopFirstBtn.onClick, SelectFusionBtn);
                    EventDelegate.Set(TopFirstHelpBtn.onClick, delegate()
                    {
                        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.PET, (int)PetStrongGuideSelectIdx.Fusion);
                    });
                }
                else
                {
                    TopFirstBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 130);
                    EventDelegate.Set(TopFirstBtn.onClick, SelectFusionExBtn);
                    EventDelegate.Set(TopFirstHelpBtn.onClick, delegate()
                    {
                        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.PET, (int)PetStrongGuideSelectIdx.Fusion);
                    });
                }
                break;

            case RightBtnState.Powerup:         //등급초월
                TopSecondBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 131);

                EventDelegate.Set(TopSecondBtn.onClick, SelectPowerUPBtn);
                EventDelegate.Set(TopSecondHelpBtn.onClick, delegate()
                {
                    PopupManager.instance.MakeStrongGuidePopup(GuidePopType.PET, (int)PetStrongGuideSelectIdx.PowerUp);
                });
                break;
        }

        // CheckButtons hides both groups and clears their handlers first, so a group shows again
        // only when some check assigned a handler in this pass.
        if(TopFirstBtn.onClick.Count > 0)
            TopFirstBtns.SetActive(true);
        if(TopSecondBtn.onClick.Count > 0)
            TopSecondBtns.SetActive(true);
    }

    //uidx, 모델 셋
    public void SetUniqueData(bool _bModel = false)
    {
        // The model is rebuilt only on request, and stats are recalculated on every call.
        if (_bModel)
        {
            ModelView.DestroyModel();
            ModelView.MakePetModel(PetCompanionData.idx);
            ModelView.transform.FindChild("character").localRotation = new Quaternion(0, -165.2f, 0, 0);
        }

        CalcAbility();
    }


    //ability계산
    void CalcAbility( )
    {
        CombatUnitAbilities UnitAbility = new CombatUnitAbilities();
        
        // If the table cannot compute the stats, the method returns before touching any label, so
        // level, experience and stats keep whatever they showed before.
        if (TableManagerCS.instance.PetTable.GetAbility(PetCompanionData, UnitAbility) == false)
            return;

        // One sign per stat, in the same order as the field names below, used to pick each value's
        // color tag.
        int[] tempAry = new int[4] { 0, 0, 0, 0 };

        Level.text = SSLocalization.Format("heroInfo", 100, PetCompanionData.lv, PetCompanionData.maxlv);
        PowerLevel.text = string.Format(SSLocalization.Get("heroInfo", 2), PetCompanionData.entStep);
        
        // At max level the gauge is full and the max-level text is shown, with no experience
        // lookup.
        if (PetCompanionData.lv == PetCompanionData.maxlv)
        {
            ExpGauge.value = 1.0f;
            ExpValue.text = SSLocalization.Format("heroInfo", 4);
        }
        else
        {
            int NeedExp = 0;
            if (TableManagerCS.instance.PetTable.GetNeedExp(PetCompanionData.idx, PetCompanionData.lv, ref NeedExp))
            {
                // Ratio of current experience to the amount needed for the next level. For
                // example, exp 150 with NeedExp 600 gives 0.25.
                ExpGauge.value = (float)PetCompanionData.exp / (float)NeedExp;
            }
            else
            {
                ExpGauge.value = 1.0f;
            }
            // A NeedExp of 0 (lookup failed or table value 0) shows the max-level text and avoids
            // dividing by zero.
            if (NeedExp == 0)
            {
                ExpValue.text = SSLocalization.Format("heroInfo", 4);
            }
            else
            {
                // The cast truncates, so exp 599 of 600 shows "99%", not "100%".
                ExpValue.text = (int)((float)PetCompanionData.exp / (float)NeedExp * 100) + "%";
            }
        }

        // Stat values are read by reflection using these public field names of
        // CombatUnitAbilities. An unmatched name makes GetField return null, and the call on it
        // throws.
        string[] _str = new string[] { "atkPW", "atkSPD", "movSPD", "criC" };
        for (int i = 0; i < AbilityText.Length; ++i)
        {
            string _s = string.Empty;
            string _sValue = typeof(CombatUnitAbilities).GetField(_str[i]).GetValue(UnitAbility).ToString();

            // NGUI color tags: green for a positive sign, red for a negative one, and the default
            // light color for zero.
            if (tempAry[i] > 0)
            {
                _s += "[A0FF30]";
            }
            else if (tempAry[i] < 0)
            {
                _s += "[BF1915]";
            }
            else
            {
                _s += "[FFEECA]";
            }
            _s += typeof(CombatUnitAbilities).GetField(_str[i]).GetValue(UnitAbility).ToString();

            AbilityText[i].text = _s;
        }
    }

    // 버튼 체크
    public void CheckButtons( )
    {
        // Resets both top groups so each check below can decide from scratch. checkLockBtn runs
        // first because the fusion and sell checks read the lock state it sets.
        TopFirstBtn.onClick.Clear();
        TopSecondBtn.onClick.Clear();

        TopFirstBtns.SetActive(false);
        TopSecondBtns.SetActive(false);

        checkLockBtn();
        checkExpPotionBtn();
        checkPowerUpBtn();
        checkLimitUpBtn();
        checkFusionBtn();
        checkAwakenBtn();
        checkSellBtn();
        checkTeamSetBtn();
    }

    //경험치포션 사용
    void checkExpPotionBtn( )
    {
        // The experience potion button is hidden once the level reaches the current max level.
        if (PetCompanionData.lv >= PetCompanionData.maxlv)
        {
            ExpPotionBtn.SetActive(false);
        }
        else
        {
            ExpPotionBtn.SetActive(true);
        }
    }

    //강화
    void checkPowerUpBtn( )
    {
        bool bFusion = false;

        // Power-up is offered only while the enhancement step is below the species' table maximum.
        int CheckEnchantStep = TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(PetCompanionData.idx);

        if (PetCompanionData.entStep >= CheckEnchantStep)
        {

        }
        else
        {
            SwapBtnFunction(RightBtnState.Powerup, bFusion);
        }
    }

    //한정판-등급-max레벨상승
    void checkLimitUpBtn( )
    {
        // The limit-up button needs a base grade of at least Pet_LimitGrade and a current max
        // level still below Pet_LimitMaxLevel.
        if (PetBasesData.grade >= GameConstraints.Pet_LimitGrade && PetCompanionData.maxlv < GameConstraints.Pet_LimitMaxLevel)
        {
            SwapBtnFunction(RightBtnState.Limit, false);
        }
    }

    //합성, 진화
    void checkFusionBtn( )
    {
        bool bFusion = false;

		// Locked pets, and pets above Pet_MaxFusionGrade, get no fusion or evolution button. With
		// evolution open, a species that has an evolution entry gets the evolution button and any
		// other gets fusion.
		if(!bCurrentLock)
		{
			if (PetBasesData.grade <= GameConstraints.Pet_MaxFusionGrade)
			{
                if(bPetEvolution)
                {
                    PetEvolutionInfo petEvol = TableManagerCS.instance.PetFusionTable.evolution.Find(row => row.petidx == PetCompanionData.idx);
                    //진화
                    if (petEvol != null)
                    {
                        SwapBtnFunction(RightBtnState.Fusion, false);
                    }
                    //합성
                    else
                    {
                        SwapBtnFunction(RightBtnState.Fusion, true);
                    }
                }
                else
                {
                    SwapBtnFunction(RightBtnState.Fusion, true);

                }
			}
		}
    }

    // 초월버튼
    void checkAwakenBtn( )
    {
        // Clicking the awakened-skill change button opens the selection panel on slot 0.
        if (TableManagerCS.instance.PetTable.CheckAwakenGrade(PetBasesData.grade) && SkillChangeBtn != null)
        {
            EventDelegate.Set(SkillChangeBtn.GetComponent<UIButton>().onClick, delegate()
            {
                AwakenSkillChange(0);
            });
        }
    }
		
    //판매
    void checkSellBtn( )
    {
        bool bUse = false;
        // Scans every team, not only the active one. The break leaves only the inner loop, but
        // bUse stays true once set.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx == PetCompanionData.manidx)
                {
                    bUse = true;
                    break;
                }
            }
        }
				
        // Selling is hidden for a locked pet or one placed in any team.
        if (bCurrentLock)
        {
            SellBtn.SetActive(false);
        }
        else if (bUse)
        {
            SellBtn.SetActive(false);
        }
        else
        {
            SellBtn.SetActive(true);
        }
    }
		
    //lock버튼
    void checkLockBtn( )
    {
        // The lock state comes from the lobby's locked-manidx list, not from the pet record. The
        // toggle, bCurrentLock and the label are set together.
        if (_uiController.GetEnterLobby.lockedPetManidxList.Find(row => row.value == PetCompanionData.manidx) == null)
        {
            LockBtn.GetComponent<UIToggle>().value = false;
            bCurrentLock = false;
            LockBtn.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 89);
        }
        else
        {
            LockBtn.GetComponent<UIToggle>().value = true;
            bCurrentLock = true;
            LockBtn.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 90);
        }
    }
		
    //팀셋업(출전, 미출전)
    void checkTeamSetBtn( )
    {
        // Both buttons start hidden. If the active team index matches no team, neither is shown.
        // Otherwise "join" shows when the pet is absent from that team and "release" when it is
        // present.
        TeamSetupBtn.SetActive(false);
        TeamReleaseBtn.SetActive(false);

        TeamSquadParameter temp = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx);
        if (temp == null)
            return;

        TeamSquadParameter.TeamNode outData = temp.petList.Find(row => row.hsidx == PetCompanionData.manidx);
				
        //출전버튼
        if (outData == null)
        {
            TeamSetupBtn.SetActive(true);
        }
        //미출전
        else
        {
            TeamReleaseBtn.SetActive(true);
        }
    }

    //경험치 포션
    public void SelectEXPPotionBtn( )
    {
        Transform go = PopupManager.instance.MakeEXPPotionPopup().transform;
    }

    //강화
    public void SelectPowerUPBtn( )
    {
        // The power-up screen receives idx then manidx, in that order. CloseBtn(true) runs first
        // so the controller records this pet before the UI changes.
        if (CheckPowerUPAbleCount() <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroInfo", 42));
            return;
        }

        List<object> InfoList = new List<object>();
        InfoList.Add(PetCompanionData.idx);
        InfoList.Add(PetCompanionData.manidx);

        PopupManager.instance.RemoveAllPops();
        CloseBtn(true);

        _uiController.ChangeUI(UIState.PetPowerUp, InfoList);
    }

    int CheckPowerUPAbleCount( )
    {
        int _PairCount = 0;
        // The pair count is 0, so the result is just the number of owned pets. For example, 12
        // pets give 12, and only an empty list gives 0 or less.
        int AbleCount = _TeamManagement._uiController.GetEnterLobby.petList.Count - _PairCount;

        return AbleCount;
    }

    //합성
    public void SelectFusionBtn( )
    {
        // Fusion and evolution open the same PetFusion screen. PetFusionState, set before
        // ChangeUI, tells that screen which mode to use.
        if (!checkFusion())
            return;
        
        PopupManager.instance.RemoveAllPops();

        _uiController.PetFusionState = PetFusionState.Fusion;

        List<object> InfoList = new List<object>();

        InfoList.Add(PetCompanionData.idx);
        InfoList.Add(PetCompanionData.manidx);
        CloseBtn(true);
        
        _uiController.ChangeUI(UIState.PetFusion, InfoList);
    }

    //진화(탈피)
    public void SelectFusionExBtn( )
    {
        if (!checkFusion())
            return;
 
        PopupManager.instance.RemoveAllPops();
        _uiController.PetFusionState = PetFusionState.Evolution;              
        
        List<object> InfoList = new List<object>();

        InfoList.Add(PetCompanionData.idx);
        InfoList.Add(PetCompanionData.manidx);
        CloseBtn(true);

        _uiController.ChangeUI(UIState.PetFusion, InfoList);
    }

    bool checkFusion( )
    {
        // A pet placed in any team is rejected with error 30306 before any level check.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx == PetCompanionData.manidx)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(30306));
                    return false;
                }
            }
        }

        // Both paths require the level to reach the species' base maxLV and the enhancement step
        // to reach the table maximum, and both fail with error 30311.
        PetEvolutionInfo petEvol = TableManagerCS.instance.PetFusionTable.evolution.Find(row => row.petidx == PetCompanionData.idx);
        //진화
        if (petEvol != null)
        {
            if (PetCompanionData.lv < PetBasesData.maxLV)
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(30311));
                return false;
            }

            if (PetCompanionData.entStep < TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(PetCompanionData.idx) )
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(30311));
                return false;
            }
        }
        //합성
        else
        {
            if (PetCompanionData.lv < PetBasesData.maxLV)
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(30311));
                return false;
            }

            if (PetCompanionData.entStep < TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(PetCompanionData.idx))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(30311));
                return false;
            }
        }

        return true;
    }

    //한정판, 등급, 레벨 상승
    public void SelectLimitUpBtn( )
    {
        // Passes the same idx-then-manidx list as power-up and fusion, after the material checks
        // in checkLimitUp pass.
        if (!checkLimitUp())
            return;
 
        PopupManager.instance.RemoveAllPops();
        
        List<object> InfoList = new List<object>();

        InfoList.Add(PetCompanionData.idx);
        InfoList.Add(PetCompanionData.manidx);
        CloseBtn(true);

        _uiController.ChangeUI(UIState.PetLimitUp, InfoList);
    }

    bool checkLimitUp( )
    {
        // Uses the same owned-pet count check and message as power-up.
        if (CheckPowerUPAbleCount() <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroInfo", 42));
            return false;
        }

        ServerCommon.DataTables.Pets.PetTable PetTable = TableManagerCS.instance.PetTable;

        int GroupNum = PetTable.FindPetBase(PetCompanionData.idx).GroupNumber;
        int HadGroupPetCount = 0;

        // Counts other owned pets that could serve as material. The pet itself is skipped by
        // manidx, and each other pet counts once for sharing its GroupNumber and once more if its
        // idx is 4921.
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; i++)
        {
            int GroupNumb = PetTable.FindPetBase(_uiController.GetEnterLobby.petList[i].idx).GroupNumber;

            if (_uiController.GetEnterLobby.petList[i].manidx == PetCompanionData.manidx)
                continue;

            if (GroupNumb == GroupNum)
                HadGroupPetCount++;

            if (_uiController.GetEnterLobby.petList[i].idx == 4921)
                HadGroupPetCount++;
        }

        // For example, owning only this pet of its group, with no 4921 pet, gives a count of 0, so
        // a message parameterized with Pet_AwakenGrade - 1 is shown and the screen does not open.
        if (HadGroupPetCount <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroInfo", 103,  GameConstraints.Pet_AwakenGrade - 1));
            return false;
        }

        return true;
    }

    // 버튼
    public void SelectLockBtn( )
    {
        List<object> InfoList = new List<object>();

        InfoList.Add(PetCompanionData.manidx);
        // Sends the opposite of the current state: 1 to lock an unlocked pet, 0 to unlock a locked
        // one.
        if (bCurrentLock)
        {
            InfoList.Add((short)0);
        }
        else
        {
            InfoList.Add((short)1);
        }

        NetworkCS.instance.Connect(PacketType.Pet_LockSwitch_Request, InfoList, lockSwitchDlg);
    }

    void lockSwitchDlg( ref string p )
    {
        // Runs from the network layer, so it only stores the reply. lockSwitchReceive applies it
        // on the next Update.
        LockSwitchResult = JsonConvert.DeserializeObject< Pet_LockSwitch_Result >( p );
        bLockSwitchResult = true;
    }

    void lockSwitchReceive( )
    {
        if (bLockSwitchResult == true)
        {
            // The flag is cleared first so the reply is handled exactly once, even if the network
            // check fails.
            bLockSwitchResult = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                // The reply's petmanidx, not PetCompanionData, picks the pet. Locking adds it to
                // the locked list and sets c_lock to 1. Unlocking removes the matching entry and
                // sets c_lock to 0.
                Numeric64 getPair = new Numeric64(LockSwitchResult.petmanidx);
                //선택
                if (LockSwitchResult.tlock == 1)
                {
                    _uiController.GetEnterLobby.lockedPetManidxList.Add(getPair);
                    _uiController.GetEnterLobby.petList.Find(row => row.manidx == LockSwitchResult.petmanidx).c_lock = 1;
                }
                else
                {
                    _uiController.GetEnterLobby.lockedPetManidxList.Remove(
                        _uiController.GetEnterLobby.lockedPetManidxList.Find(row => row.value == LockSwitchResult.petmanidx)
                    );
                    _uiController.GetEnterLobby.petList.Find(row => row.manidx == LockSwitchResult.petmanidx).c_lock = 0;
                }

                // Re-running CheckButtons refreshes the toggle, label and the sell and fusion
                // buttons for the new lock state.
                CheckButtons();
            }
        }
    }
		
    //판매
    public void SelectSellPetBtn( )
    {
        // Shows a confirmation with the pet's name and sell price. SellBtnDlg runs only if the
        // player confirms.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroInfo", 22, PetBasesData.name, PetBasesData.sellprice), SellBtnDlg);
    }

    void SellBtnDlg( )
    {
        // The request holds a one-element list of manidx values, followed by a changed-flag, the
        // team list or null, and the active team index.
        List<long> SellPetList = new List<long>();
        SellPetList.Add(PetCompanionData.manidx);

        List<object> InfoList = new List<object>();
        InfoList.Add(SellPetList);
        _uiController.bTeamManagementBackKeyNetworkCheck = false;

        // Compares each team's hero slots by position against the snapshot taken for team
        // management. Any difference means the unsaved team layout must be sent along with the
        // sale. The snapshot must have at least as many teams and slots as the current lists.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }

        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            // Pet slots are compared only while no hero difference has been found.
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
                break;

            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }

        // A snapshot index of -1 skips the active-team comparison. Otherwise a different active
        // team also counts as a change.
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1))
        {
            if (!_uiController.bTeamManagementBackKeyNetworkCheck)
            {
                if (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                }
            }
        }

        // When something changed, the current teams are sent in full with true. Otherwise false
        // and null are sent. The active team index is sent in both cases.
        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            InfoList.Add(true);
            InfoList.Add(_uiController.GetEnterLobby.teams); //팀 정보 변경되었으면 리스트 그대로 보냄
            InfoList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            InfoList.Add(false);
            InfoList.Add(null);
            InfoList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        NetworkCS.instance.Connect(PacketType.Pet_Sell_Request, InfoList, SellPetDlg);
    }

    void SellPetDlg( ref string p )
    {
        SellPetResult = JsonConvert.DeserializeObject< Pet_Sell_Result >( p );
        bSellPet = true;
    }

    void SellPetReceive( )
    {
        if (bSellPet == true)
        {
            bSellPet = false;

            // On success the pet is removed from the lobby data, the team screen's pet count and
            // capacity are updated, and the panel closes without recording this pet.
            if (NetworkCS.CheckNetworkError() == true)
            {
                //나의 겸둥이 정보
                _TeamManagement.gameObject.SetActive(true);
                _uiController.RemoveUseManidxPet(PetCompanionData.manidx);
                _TeamManagement.SetSquadListCount(TeamGridMenu.Pet, _uiController.GetEnterLobby.petList.Count, _uiController.GetEnterLobby.petMaxCapacity);
                CloseBtn();

                PopupManager.instance.RemoveAllPops();
            }
        }
    }

    public void SelectAttachPetBtn( )
    {
        // Closes first, then puts the team screen in join mode for this pet.
        CloseBtn();
        _TeamManagement.SetPetSettingMode(NewTeamManagement.SettingMode.TEAMJOIN, PetCompanionData.manidx);
    }

    public void SelectDetachPetBtn( )
    {
        // Closes first, then removes this pet from its team on the team screen.
        CloseBtn();
        _TeamManagement.DetachPetTeam(PetCompanionData.manidx);
    }

    public void SetPetCompanion( PetCompanion _data )
    {
        // Only replaces the record. Nothing is redrawn until SetPetData or InitPet runs.
        PetCompanionData = _data;
    }

    public PetCompanion GetPetCompanion( )
    {
        return PetCompanionData;
    }

    #region 새로운 각성스킬 변경 이벤트

    public void AwakenSkillChangeStart(int _AwakenSkillNum)
    {
        // The confirmation text shows the discounted price, plus today's used and maximum count
        // when a daily limit exists for this request.
        string str = SSLocalization.Format("heroEquip", 91, GetSkillChangePrice());

        ProtocolDailyActiveLimitContext limitData = ManagerCS.instance.GetActiveLimitInfo(PacketType.Pet_PassiveSkill_ImbueRequestParameter);
        if(limitData != null)
        {
            str += "\n" + SSLocalization.Format("mainlobby", 638, limitData.cur, limitData.max);
        }
        
        PopupManager.instance.MakePopup(PopupType.OKCLR, str, delegate()
        {
            // Before sending, the result popup's re-roll button is pointed at
            // AwakenSkillReChangeStart for this same slot.
            UIButton NoAwSkillChangeBtn = AwakenSkillPops[1].transform.FindChild("right/alpha2/0").GetComponent<UIButton>();
            EventDelegate.Set(NoAwSkillChangeBtn.onClick, delegate()
            {
                AwakenSkillReChangeStart(_AwakenSkillNum);
            });

            List<object> InfoList = new List<object>();

            InfoList.Add(PetCompanionData.manidx);
            InfoList.Add((short)_AwakenSkillNum);
            AwakenSkillNum = _AwakenSkillNum;

            // Slot 0 records PassiveSkillID1 and slot 1 records PassiveSkillID2 as the old skill.
            // Any other slot leaves BeforeAwakenSkill unchanged.
            if (_AwakenSkillNum == 0)
            {
                BeforeAwakenSkill = PetCompanionData.PassiveSkillID1;
            }
            else if (_AwakenSkillNum == 1)
            {
                BeforeAwakenSkill = PetCompanionData.PassiveSkillID2;
            }

            NetworkCS.instance.Connect(PacketType.Pet_PassiveSkill_ImbueRequestParameter, InfoList, AwakenSkillDlg);
        });
    }

    public void AwakenSkillReChangeStart(int _AwakenSkillNum)
    {
        string str = SSLocalization.Format("heroEquip", 91, GetSkillChangePrice());
        ProtocolDailyActiveLimitContext limitData = ManagerCS.instance.GetActiveLimitInfo(PacketType.Pet_PassiveSkill_ImbueRequestParameter);
        if (limitData != null)
        {
            str += "\n" + SSLocalization.Format("mainlobby", 638, limitData.cur, limitData.max);
        }

        PopupManager.instance.MakePopup(PopupType.OKCLR, str, delegate()
        {
            // Must come before the fields below change. It confirms the previous roll by keeping
            // BeforeAwakenSkill in AwakenSkillNum's slot, and it flags the re-roll.
            AwakeSkillChoiceBtn(true);

            List<object> InfoList = new List<object>();

            InfoList.Add(PetCompanionData.manidx);
            InfoList.Add((short)_AwakenSkillNum);
            // These values, now set for the new roll, are still in use after this reply, which is
            // why the confirm handler skips its reset when bAwakenSkillReChange is set.
            AwakenSkillNum = _AwakenSkillNum;

            if (_AwakenSkillNum == 0)
            {
                BeforeAwakenSkill = PetCompanionData.PassiveSkillID1;
            }
            else if (_AwakenSkillNum == 1)
            {
                BeforeAwakenSkill = PetCompanionData.PassiveSkillID2;
            }
            NetworkCS.instance.Connect(PacketType.Pet_PassiveSkill_ImbueRequestParameter, InfoList, AwakenSkillDlg);
        });
    }

    public void SwapAwakenSkillChange()
    {
        // The clicked button's name stores the slot it shows, so the slot flips between 0 and 1.
        // For example, "0" becomes "1" and the panel opens on slot 1. A name other than "0" or "1"
        // is parsed unchanged, and a non-numeric one throws.
        switch (UIButton.current.name)
        {
            case "0": UIButton.current.name = "1"; break;
            case "1": UIButton.current.name = "0"; break;
        }
        AwakenSkillChange(int.Parse(UIButton.current.name));
    }

    public void AwakenSkillChange(int _AwakenSkillNum)
    {
        // Discount info and tooltip are refreshed for the confirm request before the panel is
        // filled.
        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.Pet_PassiveSkill_ConfirmImbueRequestParameter, false);
        ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip, false);

        GameObject Left = AwakenSkillPops[4];
        Left.SetActive(true);
        Left.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
        Transform HoldSkill = Left.transform.FindChild("hold_skill").transform;

        GameObject ChoiceBoard = Left.transform.FindChild("board").gameObject;
        UIButton[] ChoiceBtn = ChoiceBoard.GetComponentsInChildren<UIButton>(true);
        // The first board button is labeled slot + 1 and renamed to the slot number, which
        // SwapAwakenSkillChange later reads and flips.
        if (ChoiceBtn != null && ChoiceBtn.Length > 0)
        {
            ChoiceBtn[0].gameObject.SetActive(true);
            ChoiceBtn[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 110, (_AwakenSkillNum + 1));
            ChoiceBtn[0].name = _AwakenSkillNum.ToString();
        }

        // The "held skill" area shows the slot's current skill. Slot 0 reads PassiveSkillID1 and
        // slot 1 reads PassiveSkillID2.
        if (_AwakenSkillNum == 0)
        {
            PetSkillThirdTable.SkillInfo HoldSkillData = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PetCompanionData.PassiveSkillID1);
            string HoldSkillName = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(HoldSkillData.name_csv);
            string HoldSkillExplain = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(HoldSkillData.explain_csv);

            HoldSkill.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, HoldSkillData.g_idx);

            HoldSkill.FindChild("skill_name").GetComponent<UILabel>().text = HoldSkillName;
            HoldSkill.FindChild("skill_info").GetComponent<UILabel>().text = HoldSkillExplain;
        }
        else if (_AwakenSkillNum == 1)
        {
            PetSkillThirdTable.SkillInfo HoldSkill2Data = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PetCompanionData.PassiveSkillID2);
            string HoldSkill2Name = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(HoldSkill2Data.name_csv);
            string HoldSkill2Explain = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(HoldSkill2Data.explain_csv);

            HoldSkill.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, HoldSkill2Data.g_idx);

            HoldSkill.FindChild("skill_name").GetComponent<UILabel>().text = HoldSkill2Name;
            HoldSkill.FindChild("skill_info").GetComponent<UILabel>().text = HoldSkill2Explain;
        }

        GameObject CreateGrid = Left.transform.FindChild("Scroll View/Grid").gameObject; //리스트

        // The list of every skill in the table is built only when the grid is empty. Later
        // openings reuse the rows already there.
        if (CreateGrid.transform.childCount <= 0)
        {
            GameObject GO;
            PetSkillThirdTable.SkillInfo skillData;
            PetSkillThirdTable NewPetSkillThirdTable = TableManagerCS.instance.PetSkillThirdTable;

            for (int i = 0; i < TableManagerCS.instance.PetSkillThirdTable.skillList.Count; i++)
            {
                skillData = TableManagerCS.instance.PetSkillThirdTable.skillList[i];

                if (skillData != null && NewPetSkillThirdTable != null)
                {
                    GO = NGUITools.AddChild(CreateGrid, AwakenSkillListObj);

                    GO.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillData.g_idx);
                    GO.transform.FindChild("skill_name").GetComponent<UILabel>().text = NewPetSkillThirdTable.ParseCSVToString(skillData.name_csv);
                    GO.transform.FindChild("skill_info").GetComponent<UILabel>().text = NewPetSkillThirdTable.ParseCSVToString(skillData.explain_csv);
                }
            }
        }

        UIButton ChoiceBtn2 = Left.transform.FindChild("change").GetComponent<UIButton>();
        // The change button is rebound on every opening, so it always re-rolls the slot currently
        // shown.
        EventDelegate.Set(ChoiceBtn2.onClick, delegate()
        {
            AwakenSkillChangeStart(_AwakenSkillNum);
        });
    }
    
    public void AwakenSkillChangeCloseBtn()
    {
        // Hides only the selection panel. The result popup is separate.
        AwakenSkillPops[4].SetActive(false);
    }

    void AwakenSkillDlg(ref string p)
    {
        // Only stores the reply. AwakeChangeUpdate applies it on the next frame.
        PassiveSkill_ImbueResult = JsonConvert.DeserializeObject<Pet_PassiveSkill_ImbueResultParameter>(p);
        bPassiveSkill_ImbueResult = true;
    }

    void AwakeChangeUpdate()
    {
        if (bPassiveSkill_ImbueResult == true)
        {
            bPassiveSkill_ImbueResult = false;

            // This result code is checked before the general network check. The error popup
            // returns to the main lobby when confirmed, and the selection panel is closed.
            if(NetworkCS.ResultValue == 32404)  //32404 아이템 재화 부족으로 인한 스킬 변경 불가
            {                
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), ManagerCS.instance.GoMainLobby);
                AwakenSkillChangeCloseBtn();

                return;
            }

            if (NetworkCS.CheckNetworkError() == true)
            {
                // Updates the daily limit counter from the reply.
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.Pet_PassiveSkill_ImbueRequestParameter, PassiveSkill_ImbueResult.limit);

                // Both buttons call AwakeSkillChoiceBtn, which reads the clicked button's name.
                // "left/0" is named 0 and keeps the old skill, and "right/alpha/1" is named 1 and
                // takes the rolled one.
                UIButton LeftCloseBtn = AwakenSkillPops[1].transform.FindChild("left/0").GetComponent<UIButton>();
                EventDelegate.Set(LeftCloseBtn.onClick, delegate()
                {
                    AwakeSkillChoiceBtn();
                });

                UIButton RightCloseBtn = AwakenSkillPops[1].transform.FindChild("right/alpha/1").GetComponent<UIButton>();
                EventDelegate.Set(RightCloseBtn.onClick, delegate()
                {
                    AwakeSkillChoiceBtn();
                });

                AwakenSkillPops[1].SetActive(true);
                AwakenSkillPops[1].transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 121, (AwakenSkillNum + 1));
                
                // Replays the popup's tweens from the beginning for each roll.
                StartTween();

                PetSkillThirdTable.SkillInfo BeforeSkillData = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(BeforeAwakenSkill);

                AwakenSkillPops[1].transform.FindChild("left").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, BeforeSkillData.g_idx);
                AwakenSkillPops[1].transform.FindChild("left/skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(BeforeSkillData.name_csv);
                AwakenSkillPops[1].transform.FindChild("left/text").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(BeforeSkillData.explain_csv);

                // The rolled id is kept for the confirm request. The same variable then holds the
                // rolled skill's table row for the right side.
                NewAwakenSkill = PassiveSkill_ImbueResult.PassiveSkillID;
                BeforeSkillData = null;
                BeforeSkillData = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(NewAwakenSkill);

                AwakenSkillPops[1].transform.FindChild("right").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, BeforeSkillData.g_idx);
                AwakenSkillPops[1].transform.FindChild("right/skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(BeforeSkillData.name_csv);
                AwakenSkillPops[1].transform.FindChild("right/text").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(BeforeSkillData.explain_csv);

                // The re-roll button shows the discounted price in bold.
                AwakenSkillPops[1].transform.FindChild("right/alpha2/0/price").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", GetSkillChangePrice());
            }
            else
            {
                Debug.LogError("초월스킬 변경 에러!! ");
            }
        }
    }

    int GetSkillChangePrice()
    {
        // Base cost is v1 of the Imbuecost row with idx 1, so that row must exist. The discount is
        // then applied to it.
        int result = TableManagerCS.instance.PetAwakeningTable.Imbuecost.Find(row => row.idx == 1).v1;
        int Dis_result = ManagerCS.instance.GetDiscountPrice(result);

        return Dis_result;
    }
    void StartTween()
    {
        UITweener[] all = AwakenSkillPops[1].GetComponentsInChildren<UITweener>();
        for (int i = 0; i < all.Length; i++)
        {
            // Resets each tween before playing it, so every roll animates from the start.
            all[i].ResetToBeginning();
            all[i].PlayForward();
        }
    }

    public void AwakeSkillChoiceBtn(bool _bReChange = false)
    {
        if (!_bReChange)
        {
            short getNum;
            // A name of 0 sends back the old skill id. Any other number sends the rolled id. A
            // name that is not a number sends nothing.
            if (short.TryParse(UIButton.current.name, out getNum))
            {
                if(getNum == 0)
                {
                    NewAwakenSkill = BeforeAwakenSkill;
                }

                List<object> InfoList = new List<object>();

                InfoList.Add(PetCompanionData.manidx);
                InfoList.Add((short)AwakenSkillNum);
                InfoList.Add(NewAwakenSkill);

                NetworkCS.instance.Connect(PacketType.Pet_PassiveSkill_ConfirmImbueRequestParameter, InfoList, AwakenSkillChoicedlg);
            }
        }
        else
        {
            // Re-roll path: the old skill is kept without reading any button name, and the flag
            // marks this confirm as part of a re-roll.
            List<object> InfoList = new List<object>();

            InfoList.Add(PetCompanionData.manidx);
            InfoList.Add((short)AwakenSkillNum);
            InfoList.Add(BeforeAwakenSkill);

            NetworkCS.instance.Connect(PacketType.Pet_PassiveSkill_ConfirmImbueRequestParameter, InfoList, AwakenSkillChoicedlg);

            bAwakenSkillReChange = true;
        }
    }

    void AwakenSkillChoicedlg(ref string p)
    {
        PassiveSkill_ConfirmImbueResult = JsonConvert.DeserializeObject<Pet_PassiveSkill_ConfirmImbueResultParameter>(p);
        // Only stores the reply. AwakeChangeChoiceUpdate applies it on the next frame.
        bPassiveSkill_ConfirmImbueResult = true;

    }

    void AwakeChangeChoiceUpdate()
    {
        if (bPassiveSkill_ConfirmImbueResult == true)
        {
            bPassiveSkill_ConfirmImbueResult = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                // Writes the updated pet into the lobby data, then finds it again by manidx to
                // check the result.
                _uiController.SetPet(PassiveSkill_ConfirmImbueResult.updatepet.manidx, PassiveSkill_ConfirmImbueResult.updatepet);

                PetCompanion ComparisonData = _uiController.GetEnterLobby.petList.Find(row => row.manidx == PassiveSkill_ConfirmImbueResult.updatepet.manidx);

                if (ComparisonData != null)
                {
                    // Only when both passive ids are set is the panel rebuilt: InitPet with true
                    // keeps the current tab, the selection panel reopens on the same slot, and the
                    // result popup closes.
                    if (ComparisonData.PassiveSkillID1 > 0 && ComparisonData.PassiveSkillID2 > 0)
                    {
                        InitPet(PetCompanionData.manidx, true);
                        AwakenSkillChange(AwakenSkillNum);
                        AwakenSkillPops[1].SetActive(false);
                    }
                    else
                    {
                        Debug.LogError(string.Format("서버에서 받은 PassiveSkillId1 {0} 서버에서 받은 PassiveSkillId2 {1}", ComparisonData.PassiveSkillID1, ComparisonData.PassiveSkillID2));
                    }
                }
                else
                {
                    Debug.LogError("서버에서 받은 manIdx와 EnterLobby의 manIdx가 같지않다.");
                }
                // After a normal confirm, the slot and ids are cleared. After a re-roll, they
                // belong to the new roll already sent and are kept.
                if (!bAwakenSkillReChange)
                {
                    NewAwakenSkill = 0;
                    BeforeAwakenSkill = 0;
                    AwakenSkillNum = 0;
                }

                bAwakenSkillReChange = false;
            }
        }
    }

    #endregion

    /// <summary>
    /// Passed as an int to the guide popup. Implicit numbering gives Fusion 3, PowerUp 4 and Limit
    /// 5.
    /// </summary>
    public enum PetStrongGuideSelectIdx
    {
        Pet = 0,
        Effect,
        Lv,
        Fusion,
        PowerUp,
        Limit,
        Awake,
    }
}
