/*
 * Drives the pet limit-break screen: Init builds a grid of eligible material pets for one
 * companion, the player moves them into the LimitUpIcons slots, and calcLimitLevel turns the
 * filled slots into a target stage and a cost shown in the labels. SelectLimitUpBtn checks the
 * player's currency and opens a confirm popup whose callback, sendLimitUpFinishDlg, locks input
 * and sends the request. The reply is stored by receiveLimitUpDlg and handled later in Update.
 * Update plays a three-step card animation, applies the result to the grid and the shared pet
 * list, then unlocks input. Progress is carried between frames by the bPet_LimitBreake_Result flag
 * and the bAniStart/nAniStep pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;

using ServerCommon.Pets;
using ServerCommon.Tutorials;

public class PetLimitUpUI : MonoBehaviour
{
    public TopUI _topUI;
    public Transform[] CardIcons;

    public CharModelViewUI ModelView;
    public PetCompanion companionData;
    public PetPrime basesData;

    public UILabel LimitLevelLabel;
    public UISprite ValueImg;
    public UILabel ValueLabel;
    public GameObject DiscountTooltip;


    public GameObject HoldCollider;
    public UISprite Star;

    public NewIconManage[] LimitUpIcons;
    public Animation[] LimitUpIconAnimations;
    public powerUpEff[] LimitUpEffect;

    public UIReuseGrid PetGrid;

    public Transform SortArrow;

    UIController _uiController;
    /// <summary>
    /// Set once an accepted reply arrives; while true, Update advances the card animation and both
    /// the grid and slot click handlers ignore clicks.
    /// </summary>
    bool bAniStart = false;
    /// <summary>
    /// Current animation step, cast to AnimationStepType; limitUpAniUpdate moves it from 0 to 2 and
    /// resets it to 0 when done.
    /// </summary>
    int nAniStep = 0;
    enum AnimationStepType {Start = 0, Ing = 1, Finish = 2}

    /// <summary>
    /// Last reply from the server; filled by receiveLimitUpDlg and read by updatelimitUpReceive and
    /// by the Finish animation step.
    /// </summary>
    Pet_LimitBreake_ResultParameter Pet_LimitBreake_Result;
    /// <summary>
    /// Raised by the network callback and cleared by updatelimitUpReceive, so the reply is
    /// processed inside Update instead of in the callback.
    /// </summary>
    bool bPet_LimitBreake_Result = false;
    /// <summary>
    /// manidx values of pets usable as material; it decides which pets appear in PetGrid and
    /// shrinks as material pets are consumed.
    /// </summary>
    List<long> materialPetList = new List<long>();

    /// <summary>
    /// Currency of the current cost, taken from the last limit-break table row that adds to it.
    /// </summary>
    RewardType _limitValueType;
    /// <summary>
    /// Cost after discount for the selected materials; zero means no material is selected.
    /// </summary>
    int nLimitValue = 0;
    /// <summary>
    /// Index of the limit-break table row whose baselv equals the companion's current maxlv, or 0
    /// when no row matches.
    /// </summary>
    int nFirstInLimitStage = 0;
    /// <summary>
    /// nFirstInLimitStage plus one for each filled slot whose pet is in the lobby list; this stage
    /// is shown and passed to the popups.
    /// </summary>
    int nUpLimitStage = 0;
    PacketType _saleType = PacketType.NONE;

    bool bSortArrow = false;

	// Use this for initialization
	void Awake() 
    {
        // Looked up by name once; every later method reaches the lobby pet list, the teams and the
        // finance data through this controller.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
    void Start()
    {
        // Back button wiring is deferred to a coroutine that waits one frame.
        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Must run before the screen is used: it sets companionData and basesData, which every other
    /// method reads, and rebuilds the material list and the grid from scratch.
    /// </summary>
    public void Init(PetCompanion companion)
    {       
        companionData = companion;
        basesData = TableManagerCS.instance.PetTable.FindPetBase(companion.idx);
        materialPetList.Clear();

        // A pet qualifies when it is not the companion itself, its c_state is 0 or -1, it is not
        // locked, and either the table finds it as a limit material for the companion's group or
        // its idx is 4921.
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            if (companion.manidx == _uiController.GetEnterLobby.petList[i].manidx)
                continue;

            if (_uiController.GetEnterLobby.petList[i].c_state != 0 &&
                _uiController.GetEnterLobby.petList[i].c_state != -1)
                continue;

            if (_uiController.GetEnterLobby.petList[i].c_lock == 1)
                continue;

            PetPrime newPetRow = TableManagerCS.instance.PetTable.FindLimitMaterial(_uiController.GetEnterLobby.petList[i].idx,
                                                                                    basesData.GroupNumber);
            if (newPetRow != null)
            {
                materialPetList.Add(_uiController.GetEnterLobby.petList[i].manidx);
            }

            if (_uiController.GetEnterLobby.petList[i].idx == 4921)
            {
                materialPetList.Add(_uiController.GetEnterLobby.petList[i].manidx);
            }
        }

        PetGrid.ClearItem(false);

        // Sorting first makes the grid follow the sorted pet list; Index stores each pet's
        // position in that list.
        _uiController.SortPet();

        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            if(materialPetList.Contains(_uiController.GetEnterLobby.petList[i].manidx))
            {
                ItemCellData tempCellData = new ItemCellData();

                tempCellData.petCompanionData = _uiController.GetEnterLobby.petList[i];
                tempCellData.Index = i;

                PetGrid.AddItem(tempCellData, false);
            }

        }
        PetGrid.UpdateAllCellData();

        Transform childTransform = null;
        UIButton childButton = null;

        // Only grid children that exist at this point get SelectLimitIconBtn as their click
        // handler.
        for (int i = 0; i < PetGrid.transform.childCount; ++i)
        {
            childTransform = PetGrid.transform.GetChild(i);
            if (childTransform == null)
                continue;

            childButton = childTransform.GetComponent<UIButton>();
            if (childButton == null)
                continue;

            EventDelegate.Set(childButton.onClick, SelectLimitIconBtn);
        }

        initLimitUpIconSize();


        // Slots start hidden; clicking a filled slot calls selectDetachIcon to take that material
        // out again.
        for (int i = 0; i < this.LimitUpIcons.Length; i++)
        {
            LimitUpIcons[i].gameObject.SetActive(false);
            LimitUpIcons[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(LimitUpIcons[i].GetComponent<UIButton>().onClick, selectDetachIcon);
        }
        ModelView.MakePetSimpleModel(companionData.idx, 0, 0, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        Star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, companionData.maxlv, basesData.grade);
        Star.MakePixelPerfect();

        ManagerCS.instance.SetDiscountEventInfo(ServerCommon.DiscountCategory.HERO, PacketType.Pet_LimitBreake_RequestParameter);
        ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);

        // Computes the starting stage and cost with no slot filled.
        calcLimitLevel();
    }
    
    /// <summary>
    /// Waits one frame, then replaces every listener on the shared back button so it runs
    /// SelectBackBtn.
    /// </summary>
    public IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Resets c_state to 0 for each pet still shown in a slot, switches the top currency display
    /// back and closes this screen.
    /// </summary>
    public void SelectBackBtn()
    {
        for (int i = 0; i < LimitUpIcons.Length; i++)
        {
            if (LimitUpIcons[i].gameObject.activeSelf)
            {
                PetCompanion findpet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == LimitUpIcons[i].petManidx);
                if (findpet != null)
                    findpet.c_state = 0;
            }
        }

        _topUI.TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();

        _uiController.PopUI();
    }



    /// <summary>
    /// Each frame first advances a running animation, then handles a reply that arrived since the
    /// last frame.
    /// </summary>
    void Update()
    {
        limitUpAniUpdate();

        updatelimitUpReceive();
    }

    /// <summary>
    /// Callback of the result popup: refreshes quest and mission notices, then closes the screen
    /// when no material pets remain or the pet reached Pet_LimitMaxLevel; otherwise the screen
    /// stays open for another limit break.
    /// </summary>
    void limitUpFinishDlg()
    {
        ManagerCS.instance.RenewalGuideQuestUpdate();

        ManagerCS.instance.MissionNoticePopup();

        if (materialPetList.Count > 0)
        {
            if (Pet_LimitBreake_Result.updatepet.maxlv == GameConstraints.Pet_LimitMaxLevel)
            {
                PopupManager.instance.RemoveAllPops();
                _uiController.PopUI();
            }            
        }
        else
        {
            PopupManager.instance.RemoveAllPops();
            _uiController.PopUI();
        }

        
    }

    /// <summary>
    /// Start launches one staggered card effect per filled slot; Ing waits until the effect of
    /// every filled slot reports bFinished, then hides the slots; Finish applies the reply and
    /// unlocks input. Each step runs in a separate frame.
    /// </summary>
    void limitUpAniUpdate()
    {
        if (!bAniStart)
            return;

        switch ((AnimationStepType)nAniStep)
        {
            case AnimationStepType.Start:
                {
                    for (int i = 0; i < LimitUpIcons.Length; i++)
                    {
                        if (LimitUpIcons[i].gameObject.activeSelf)
                        {
                            // Delay grows by 0.2 seconds per slot index, so slot 2 starts 0.4
                            // seconds after the Start step.
                            StartCoroutine(CoroutineCardEffect(i, i * 0.2f));
                        }
                    }
                    nAniStep++;
                }
                break;
            case AnimationStepType.Ing:
                {

                    bool effectEnd = true;
                    for (int i = 0; i < LimitUpIcons.Length; i++)
                    {
                        if (LimitUpIcons[i].gameObject.activeSelf)
                        {
                            if (!LimitUpEffect[i].bFinished)
                                effectEnd = false;
                        }
                    }

                    if (effectEnd)
                    {
                        for (int i = 0; i < LimitUpIcons.Length; i++)
                        {
                            if (LimitUpIcons[i].gameObject.activeSelf)
                            {
                                LimitUpIcons[i].gameObject.SetActive(false);
                            }
                        }
                        nAniStep++;
                    }

                }
                break;

            case AnimationStepType.Finish:
                {
                    
                    // Compared before companionData.maxlv is overwritten at the end of this step;
                    // the popup appears only when the reply changed maxlv.
                    if (Pet_LimitBreake_Result.updatepet.maxlv != companionData.maxlv)
                    {
                        for (int i = 0; i < Pet_LimitBreake_Result.erasedPetManidxList.Count; i++)
                        {
                            if(materialPetList.Contains(Pet_LimitBreake_Result.erasedPetManidxList[i].value))
                                materialPetList.Remove(Pet_LimitBreake_Result.erasedPetManidxList[i].value);
                        }

                        PopupManager.instance.MakePetLimitUpPopup(nUpLimitStage, Pet_LimitBreake_Result.updatepet, limitUpFinishDlg);
                    }

                    // Consumed pets leave the shared pet list and the grid whether or not the
                    // level changed.
                    for (int i = 0; i < Pet_LimitBreake_Result.erasedPetManidxList.Count; i++)
                    {
                        _uiController.RemoveUseManidxPet(Pet_LimitBreake_Result.erasedPetManidxList[i].value);
                        PetGrid.RemoveItem(PetGrid.DataList.Find(row => row.petCompanionData.manidx == Pet_LimitBreake_Result.erasedPetManidxList[i].value), false);
                    }

                    PetGrid.UpdateAllCellData();

                    LimitLevelLabel.text = SSLocalization.Format("heroUpgrade", 48, nUpLimitStage);
                    _uiController.SetPet(Pet_LimitBreake_Result.updatepet.manidx, Pet_LimitBreake_Result.updatepet);

                    // bFinished is cleared so the Ing step of the next limit break waits for fresh
                    // effects.
                    for (int i = 0; i < LimitUpEffect.Length; ++i)
                    {
                        LimitUpEffect[i].bFinished = false;
                    }
                    bAniStart = false;

                    _uiController.BackBtnHold = false;
                    _uiController.TopUIBtnHold = false;
                       
                    initLimitUpIconSize();
                    
                    HoldCollider.SetActive(false);
                    ManagerCS.instance.IsLock = false;
                    nAniStep = 0;
                    // The new maxlv is stored before calcLimitLevel so the next stage and cost are
                    // counted from the upgraded level.
                    companionData.maxlv = Pet_LimitBreake_Result.updatepet.maxlv;
                    calcLimitLevel();
                }
                break;



               
        }
    }

    /// <summary>
    /// After _sec seconds, plays the slot's effect and card animation and hides the card icon at
    /// the same index; CardIcons, LimitUpEffect and LimitUpIconAnimations are indexed in step with
    /// LimitUpIcons.
    /// </summary>
    IEnumerator CoroutineCardEffect(int _index, float _sec)
    {
        yield return new WaitForSeconds(_sec);
        LimitUpEffect[_index].Play();
        LimitUpIconAnimations[_index].Play("e_card_ani");
        CardIcons[_index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Grid click handler: a grid icon already marked as material is returned by hiding the slot
    /// holding the same pet; otherwise the pet goes into the first hidden slot unless the stage
    /// limit is reached. Both paths recompute the cost.
    /// </summary>
    public void SelectLimitIconBtn()
    {
        if (bAniStart)
            return;

        Transform parentTransform = UIButton.current.transform;
        if (parentTransform == null)
            return;

        NewIconManage subIcon = parentTransform.GetComponent<NewIconManage>();
        
        if (subIcon._State != IconState.None)
        {
            for (int i = 0; i < LimitUpIcons.Length; ++i)
            {
                if (LimitUpIcons[i].petManidx == subIcon.petManidx)
                {
                    LimitUpIcons[i].gameObject.SetActive(false);  
                    subIcon.SetState(IconState.None, false);
                    break;
                }                
            }
        }
        else
        {
            List<PetLimitBreakTable.LevelInfo> table = TableManagerCS.instance.PetLimitBreakTable.lvinfo;
            int addStage = 0;

            if (table == null)
            {
                Debug.LogError("펫 각성 레벨 정보가 없습니다. ");
                return;
            }

            if(table.Count <= 0)
            {
                Debug.LogError("펫 각성 레벨 데이터를 작성하세요 ");
                return;
            }
            
            // Levels gained per stage, taken from the first table row. Example: upmaxlv 40 with a
            // normal cap of 30 gives 10; with a limit cap of 60, maxStage is (60 - 30) / 10 = 3.
            addStage = table[0].upmaxlv - GameConstraints.Pet_NormalMaxLevel;

            // When addStage is 0 or less, no material can be added.
            if (addStage > 0)
            {
                int maxStage = (GameConstraints.Pet_LimitMaxLevel - GameConstraints.Pet_NormalMaxLevel) / addStage;

                // Stops adding once the counted stage reaches maxStage; when every slot is already
                // shown, the loop adds nothing.
                if (nUpLimitStage >= maxStage)
                    return;

                for (int i = 0; i < LimitUpIcons.Length; ++i)
                {
                    if (LimitUpIcons[i].gameObject.activeSelf == false)
                    {
                        subIcon.SetState(IconState.LimitPet, false);
                        LimitUpIcons[i].SetPet(subIcon.petCompanionData, 0.0f, false, true);
                        LimitUpIcons[i].gameObject.SetActive(true);
                        break;
                    }
                }                
            }    
        }
        calcLimitLevel();
    }
    /// <summary>
    /// Slot click handler; the slot GameObject's name must parse as an integer counted from 1, so a
    /// slot named "3" maps to LimitUpIcons[2], and int.Parse throws on any other name.
    /// </summary>
    void selectDetachIcon()
    {
        if (bAniStart)
            return;

        Transform parentTransform = UIButton.current.transform;
        if (parentTransform == null)
            return;

        int index = int.Parse(parentTransform.name);
        PetCompanion findpet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == LimitUpIcons[index - 1].petCompanionData.manidx);
        if (findpet == null)
            return;
        // Frees the pet in the shared list, hides the clicked slot and recomputes the cost.
        findpet.c_state = 0;

        PetGrid.UpdateAllCellData();
        parentTransform.gameObject.SetActive(false);
        calcLimitLevel();
    }

    /// <summary>
    /// Refuses with a short popup near the button when no material is chosen, checks the balance
    /// matching _limitValueType, and when funds suffice opens the confirm popup that calls
    /// sendLimitUpFinishDlg. Currency types other than gold, gems and ruby are not checked here.
    /// </summary>
    public void SelectLimitUpBtn()
    {
        if (nLimitValue <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroUpgrade", 50), null, null, UIButton.current.transform.position + new Vector3(0.0f, 0.2f, 0.0f), 5.0f);
            return;
        }

        switch (_limitValueType)
        {
            case ServerCommon.RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < nLimitValue)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 22), selectGoShopGoldDlg);
                    return;
                }
                break;

            case ServerCommon.RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < nLimitValue)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 51), selectGoShopDiaDlg);
                    return;
                }
                break;

            case ServerCommon.RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < nLimitValue)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 52));
                    return;
                }
                break;
        }

        PopupManager.instance.MakePetPreLimitUPPopup(nFirstInLimitStage, nUpLimitStage, companionData, _limitValueType, nLimitValue, sendLimitUpFinishDlg);

    }

    /// <summary>
    /// Opens the gem tab of the shop, unless the PickRandomHeroByGem tutorial is not done and hero
    /// capacity allows it, in which case that tutorial starts instead.
    /// </summary>
    void selectGoShopDiaDlg()
    {
        if (TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) == false &&
            _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem);
            return;
        }

        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        _uiController.ChangeUI2(UIState.Shop);
    }

    /// <summary>
    /// Same as selectGoShopDiaDlg, but opens the gold tab.
    /// </summary>
    void selectGoShopGoldDlg()
    {
        if (TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) == false &&
            _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem);
            return;
        }

        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
        _uiController.ChangeUI2(UIState.Shop);
    }

    /// <summary>
    /// Runs after confirmation: it first decides whether team changes must go with the request,
    /// then locks input and sends the limit-break packet.
    /// </summary>
    void sendLimitUpFinishDlg()
    {
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        // Compares each team's hero hsidx with the saved teamManagementBeforeTeamSquad; break
        // leaves only the inner loop, but the flag stays true once set.
        for (int tempTeamIndex = 0; tempTeamIndex < _uiController.GetEnterLobby.teams.Count; ++tempTeamIndex)
        {
            for (int tempHeroIndex = 0; tempHeroIndex < _uiController.GetEnterLobby.teams[tempTeamIndex].herolist.Count; ++tempHeroIndex)
            {
                if (_uiController.GetEnterLobby.teams[tempTeamIndex].herolist[tempHeroIndex].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[tempTeamIndex].herolist[tempHeroIndex].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }

            }
        }

        // Pet slots are compared only when the heroes showed no change.
        for (int tempTeamIndex = 0; tempTeamIndex < _uiController.GetEnterLobby.teams.Count; ++tempTeamIndex)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
                break;
            for (int tempHeroIndex = 0; tempHeroIndex < _uiController.GetEnterLobby.teams[tempTeamIndex].petList.Count; ++tempHeroIndex)
            {
                if (_uiController.GetEnterLobby.teams[tempTeamIndex].petList[tempHeroIndex].hsidx !=
                    _uiController.teamManagementBeforeTeamSquad[tempTeamIndex].petList[tempHeroIndex].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }

            }
        }

        // A saved team index of -1 skips this check; otherwise a changed using team also sets the
        // flag.
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) && !_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            if (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
                _uiController.bTeamManagementBackKeyNetworkCheck = true;
        }

        // Input stays locked until updatelimitUpReceive or the Finish animation step releases it.
        _uiController.BackBtnHold = true;
        _uiController.TopUIBtnHold = true;
        HoldCollider.SetActive(true);
        ManagerCS.instance.IsLock = true;

        List<long> removePetIdx = new List<long>();
        for (int i = 0; i < LimitUpIcons.Length; i++)
        {
            if (LimitUpIcons[i].gameObject.activeSelf)
            {
                removePetIdx.Add(LimitUpIcons[i].petManidx);
            }
        }

        // Request parameters in order: companion manidx, material manidx list, team-changed flag,
        // using team index, then the team list, or null when nothing changed.
        List<object> tempParamObjList = new List<object>();
        tempParamObjList.Add(companionData.manidx);
        tempParamObjList.Add(removePetIdx);

        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            tempParamObjList.Add(true);
            tempParamObjList.Add(_uiController.GetEnterLobby.usingTeamIdx);
            tempParamObjList.Add(_uiController.GetEnterLobby.teams);
        }
        else
        {
            tempParamObjList.Add(false);
            tempParamObjList.Add(_uiController.GetEnterLobby.usingTeamIdx);
            tempParamObjList.Add(null);
        }

        NetworkCS.instance.Connect(PacketType.Pet_LimitBreake_RequestParameter, tempParamObjList, receiveLimitUpDlg, false);
    }

    /// <summary>
    /// Network callback; it only stores the parsed reply and raises the flag, leaving the work to
    /// Update.
    /// </summary>
    void receiveLimitUpDlg(ref string p)
    {
        Pet_LimitBreake_Result = Newtonsoft.Json.JsonConvert.DeserializeObject<Pet_LimitBreake_ResultParameter>(p);
        bPet_LimitBreake_Result = true;
    }

    /// <summary>
    /// Handles a stored reply once. When both the network check and the discount sync check pass,
    /// the animation starts; otherwise input is unlocked, and a failed sync also recomputes the
    /// cost.
    /// </summary>
    void updatelimitUpReceive()
    {
        if (bPet_LimitBreake_Result)
        {
            bPet_LimitBreake_Result = false;

            if (NetworkCS.CheckNetworkError())
            {
                if (ManagerCS.instance.IsDiscountEventSync(ServerCommon.DiscountCategory.HERO, PacketType.Pet_LimitBreake_RequestParameter, Pet_LimitBreake_Result.bSync, Pet_LimitBreake_Result.dfInfo))
                {
                    bAniStart = true;
                    nAniStep = 0;

                    ManagerCS.instance.SetDiscountEventLabel(ValueLabel, 0, 0);
                }
                else
                {
                    calcLimitLevel();

                    _uiController.BackBtnHold = false;
                    _uiController.TopUIBtnHold = false;
                    HoldCollider.SetActive(false);
                    ManagerCS.instance.IsLock = false;
                }
            }
            else
            {
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false;
                HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;
            }
        }
    }

    /// <summary>
    /// Derives stage and cost. Example: if maxlv equals lvinfo[1].baselv and two slots hold pets
    /// found in the lobby list, the first stage is 1, the up stage is 3, and the cost is
    /// lvinfo[1].v1 + lvinfo[2].v1 in lvinfo[2]'s currency, then discounted.
    /// </summary>
    void calcLimitLevel()
    {
        nFirstInLimitStage = 0;

        for (int i = 0; i < TableManagerCS.instance.PetLimitBreakTable.lvinfo.Count; ++i)
        {
            if (companionData.maxlv == TableManagerCS.instance.PetLimitBreakTable.lvinfo[i].baselv)
            {
                nFirstInLimitStage = i;
                break;
            }
        }

        nUpLimitStage = nFirstInLimitStage;

        for (int i = 0; i < LimitUpIcons.Length; ++i)
        {
            if (LimitUpIcons[i].gameObject.activeSelf)
            {
                for (int j = 0; j < _uiController.GetEnterLobby.petList.Count; ++j)
                {
                    if (LimitUpIcons[i].petManidx == _uiController.GetEnterLobby.petList[j].manidx)
                    {
                        nUpLimitStage++;
                    }
                }
            }
        }

        nLimitValue = 0;
        // With no slot filled, the currency defaults to the type of row 0.
        _limitValueType = TableManagerCS.instance.PetLimitBreakTable.lvinfo[0].rewardType;
        // Rows past the end of the table add nothing, so the cost stops growing once nUpLimitStage
        // exceeds the row count.
        for (int i = nFirstInLimitStage; i < TableManagerCS.instance.PetLimitBreakTable.lvinfo.Count; ++i)
        {
            if (i < nUpLimitStage)
            {
                nLimitValue += TableManagerCS.instance.PetLimitBreakTable.lvinfo[i].v1;
                _limitValueType = TableManagerCS.instance.PetLimitBreakTable.lvinfo[i].rewardType;
            }
        }

        // The discount applies only to a positive cost; a zero cost resets the discount label
        // instead.
        if (nLimitValue > 0)
        {
            int needVal = nLimitValue;
            int discountVal = ManagerCS.instance.GetDiscountPrice(needVal);
            nLimitValue = discountVal;
        }
        else
        {
            ManagerCS.instance.SetDiscountEventLabel(ValueLabel, 0, 0);
        }

        ValueImg.spriteName = TableManagerCS.instance.FindIconName(_limitValueType);
        ValueLabel.text = nLimitValue.ToString();

        LimitLevelLabel.text = SSLocalization.Format("heroUpgrade", 57, nUpLimitStage);
    }

    /// <summary>
    /// Flips the shared sort direction, resorts the pet list, replaces the grid items with the
    /// material pets in the new order and flips the arrow.
    /// </summary>
    public void SelectSortPetBtn()
    {
        _uiController.bSortPetDirection = !_uiController.bSortPetDirection;
        _uiController.SortPet();

        List<IReuseCellData> tempSortPetList = new List<IReuseCellData>();
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            if (materialPetList.Contains(_uiController.GetEnterLobby.petList[i].manidx))
            {
                ItemCellData tempCellData = new ItemCellData();

                tempCellData.petCompanionData = _uiController.GetEnterLobby.petList[i];
                tempCellData.Index = i;

                tempSortPetList.Add(tempCellData);
            }
        }
        PetGrid.ChangeItem(tempSortPetList);
        PetGrid.UpdateAllCellData();

        changeSortArrowImg();
    }

    /// <summary>
    /// A y scale of -1 mirrors the arrow while bSortPetDirection is true.
    /// </summary>
    void changeSortArrowImg()
    {
        if (SortArrow != null)
        {
            if (_uiController.bSortPetDirection)
            {
                SortArrow.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                SortArrow.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Clears slot pet data, resets slot scale to 0.75 and rotation, and shows every card icon
    /// again after CoroutineCardEffect hid them; the slots' own visibility is not changed here.
    /// </summary>
    void initLimitUpIconSize()
    {
        for (int i = 0; i < LimitUpIcons.Length; i++)
        {
            LimitUpIcons[i].petCompanionData = null;
            LimitUpIcons[i].transform.localScale = new Vector3(0.75f, 0.75f, 1);
            LimitUpIcons[i].transform.localRotation = Quaternion.identity;
            LimitUpIcons[i].transform.localRotation = new Quaternion(0, 0, 0, 1);
            CardIcons[i].gameObject.SetActive(true);
        }
    }
}
