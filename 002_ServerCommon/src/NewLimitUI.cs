/*
 * Runs the hero limit-break screen. Init fills a reusable grid with the allowed material heroes,
 * clicking a grid cell copies that hero into a free slot among LimitUPIcons, and CalcLv recomputes
 * the target stage and price after every slot change. LimitUPBtn checks currency and opens a
 * confirmation popup whose callback, LimitUpBtnDlg, builds the request, locks input and sends it.
 * The network callback only stores the parsed result and raises bLimitUp; Update then consumes it,
 * steps a card animation across frames through iAniStep, and finally removes spent heroes,
 * refreshes the grid and unlocks input. While bAniStart is set, slot edits are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using Newtonsoft.Json;

public class NewLimitUI : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake by finding a scene object named "UIObject", so that object must exist with a
    /// UIController before any other method here runs.
    /// </summary>
    [HideInInspector]
    public UIController _uiController;

    // 영웅 각성에 보여지는 메인 objects 정보
    public GameObject HeroIconLoad;

    /// <summary>
    /// Indexed in step with LimitUPIcons, LimitUpEffect and EquipArray: slot i uses element i of
    /// each, so these arrays must be at least as long as LimitUPIcons.
    /// </summary>
    public GameObject[] CardIcons;

    /// <summary>
    /// Starts out holding the slot parents; Init replaces each element with a clone of HeroIconLoad
    /// created under that parent, and from then on an active element means a filled slot.
    /// </summary>
    public List<GameObject> LimitUPIcons;

    public CharModelViewUI ModelView;
    
    public HeroCompanion companionData;

    public HeroBases basesData;
    
    public UILabel LimitLevelLabel;

    public UILabel RewardLabel;

    public UISprite RewardSprite;

    public GameObject DiscountTooltip;

    /// <summary>
    /// Holds the manidx of the heroes passed to Init as allowed materials. It filters the grid, is
    /// trimmed by the server's erased list after each break, and LimitUpFinishDlg closes the screen
    /// once it is empty.
    /// </summary>
    private List<Int64> LimitMaterialHeroManIdxList = new List<Int64>();

    #region 변수 선언

    // 서버로 부터 전달받은 영웅 각성 정보
    private LimiteBreakHeroResultParameter LimitBreakHeroResult;

    // 영웅 각성이 있는지 서버에 체크하기 위한 플래그 변수
    private bool bLimitUp = false;

    // 영웅 각성을 시작하는지를 알려주는 플래그 변수
    private bool bAniStart = false;

    // 영웅 각성 에니메이션 단계를 저장하는 변수
    private int iAniStep = 0;


    /// <summary>
    /// Active from the moment a request is sent until the result has been handled, in the same
    /// spans as ManagerCS.instance.IsLock.
    /// </summary>
    public GameObject HoldCollider;

    public UISprite Star;

    /// <summary>
    /// Step 1 of the animation polls bFinished on the entries for filled slots; step 2 sets it back
    /// to false so the next run waits again.
    /// </summary>
    public powerUpEff[] LimitUpEffect;

    // 카드 애니메이션의 에니메이션 재생 정보
    public AnimationClip CardAnimation;

    /// <summary>
    /// One tween per slot, played forward when the slot's hero has a weapon, armor or first
    /// accessory index; EquipArray_ActiveFalse jumps it straight to its end value.
    /// </summary>
    public TweenAlpha[] EquipArray;

    /// <summary>
    /// Lists only the material heroes named in Init; entries are removed after a successful break.
    /// </summary>
    public UIReuseGrid HeroGrid;

    /// <summary>
    /// Set by CalcLv from the table row whose upmaxlv equals the target level, and used by
    /// LimitUPBtn to choose which balance to check.
    /// </summary>
    private RewardType LimitRewardType;

    /// <summary>
    /// Index of the first Lvinfo row whose baselv equals the hero's current maxlv, or 0 when no row
    /// matches.
    /// </summary>
    private int FirstInLimitStage;

    /// <summary>
    /// FirstInLimitStage plus one for each filled slot whose hero is found in GetHeroList; each
    /// extra stage raises the target level by 2 in CalcLv.
    /// </summary>
    private int UpLimitStage;

    private PacketType SaleType;

    private int explv;

    private int expexp;

    private int expmoney;
    #endregion

    #region 초기화

    void Awake()
    {
        // GameObject.Find returns null when no object has that name, and the GetComponent call
        // then throws.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    // Use this for initialization
    void Start()
    {
        // SetBackBtn yields once, so the back button is rewired one frame after Start.
        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Every element of LimitMaterialHero must be a HeroCompanion, or the cast below throws.
    /// </summary>
    public void Init(HeroCompanion companion, List<object> LimitMaterialHero)
    {
        companionData = companion;
        // basesData.grade is read further down, so HeroTable.bases must contain a row with this
        // hero's idx.
        basesData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == companion.idx);
              

        #region 정보 저장부
        // Cleared first so that repeated calls do not keep material ids from an earlier hero.
        LimitMaterialHeroManIdxList.Clear();
        for (int i = 0; i < LimitMaterialHero.Count; ++i)
        {
            HeroCompanion temp = (HeroCompanion)LimitMaterialHero[i];
            LimitMaterialHeroManIdxList.Add(temp.manidx);
        }
        #endregion



        #region ReuseGrid

        // The grid is rebuilt from the lobby hero list in its freshly sorted order, and each
        // cell's Index is the hero's position in that sorted list.
        HeroGrid.ClearItem();
        _uiController.SortHero();
        for (int j = 0; j < _uiController.GetEnterLobby.heroes.Count; ++j)
        {
            // Heroes for which CheckGrowingHero returns true are never offered as material, even
            // when the caller listed them.
            if (ManagerCS.instance.CheckGrowingHero(_uiController.GetEnterLobby.heroes[j].manidx))
                continue;
                    
            if (LimitMaterialHeroManIdxList.Contains(_uiController.GetEnterLobby.heroes[j].manidx))
            {
                ItemCellData cellData = new ItemCellData();
                cellData.heroCompanionData = _uiController.GetEnterLobby.heroes[j];
                cellData.Index = j;
                HeroGrid.AddItem(cellData);
            }
        }
        HeroGrid.UpdateAllCellData();
        // Grid buttons call LimitIconBtn with no arguments, so that method reads the clicked icon
        // from UIButton.current; Set replaces any handlers already on the button.
        UIButton[] GridButtons = HeroGrid.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < GridButtons.Length; ++i)
        {
            EventDelegate.Set(GridButtons[i].onClick, () =>
            {
                LimitIconBtn();
            });
        }
        #endregion 

        // DetachIcon reads the clicked button's parent name as a 1-based slot number, so the slot
        // parents must be named "1", "2" and so on.
        EventDelegate.Set(HeroIconLoad.GetComponent<UIButton>().onClick, DetachIcon);       

        #region LimitUpIcon
        for (int i = 0; i < LimitUPIcons.Count; ++i)
        {
            // AddChild returns the new clone under the old element, and the clone replaces the
            // element in the list.
            LimitUPIcons[i] = NGUITools.AddChild(LimitUPIcons[i], HeroIconLoad);
            LimitUPIcons[i].SetActive(false);
            // Registering the clip under the name "card" is what lets the CardEffect coroutines
            // call Play("card") on each slot.
            LimitUPIcons[i].AddComponent<Animation>();
            LimitUPIcons[i].GetComponent<Animation>().AddClip(CardAnimation, "card");
        }
        #endregion

        ModelView.MakeSimpleModel(companionData.idx, companionData.costidx, companionData.cosmanidx);

        Star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, companionData.maxlv, basesData.grade);
        Star.MakePixelPerfect();

        // Loads discount state for the limit-break packet type; CalcLv and LimitUpReceiveUpdate
        // later call GetDiscountPrice and SetDiscountEventLabel with it.
        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.LimiteBreakHeroRequestParameter, false);
        ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip, false);

        // With no slots filled yet, UpLimitStage equals FirstInLimitStage, so the price label
        // starts at "0".
        CalcLv();
    }
    #endregion 

    #region 영웅 각성의 전체 UI를 닫는다. 
    /// <summary>
    /// Clears every existing handler on the back button before adding SelectBackBtn, so only this
    /// screen's handler runs.
    /// </summary>
    public IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(
            new EventDelegate(new EventDelegate.Callback(SelectBackBtn))
            );
    }

    /// <summary>
    /// For each filled slot, sets the matching lobby hero's c_state back to 0, the same value
    /// DetachIcon writes, before the screen is popped.
    /// </summary>
    public void SelectBackBtn()
    {      
        for (int i = 0; i < LimitUPIcons.Count; ++i)
            if (LimitUPIcons[i].activeInHierarchy)
                _uiController.GetEnterLobby.heroes.Find(row => row.manidx == LimitUPIcons[i].GetComponent<NewIconManage>().heroManidx).c_state = 0;
        GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
        _uiController.PopUI();
    }
    #endregion

    #region 업데이트
    /// <summary>
    /// Receiving runs before animating, so a result that sets bAniStart starts animation step 0 in
    /// the same frame.
    /// </summary>
    void Update()
    {
        LimitUpReceiveUpdate();
        LimitUpAniUpdate();
    }

    /// <summary>
    /// Popup callback after a completed break. The screen closes when no materials remain or the
    /// hero has reached GameConstraints.LimitHeroMaxLv; otherwise it stays open for another break.
    /// </summary>
    void LimitUpFinishDlg()
    {
        ManagerCS.instance.RenewalGuideQuestUpdate();
        ManagerCS.instance.MissionNoticePopup();

        if (LimitMaterialHeroManIdxList.Count > 0)
        {
            if (LimitBreakHeroResult.updatehero.maxlv == GameConstraints.LimitHeroMaxLv)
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

    #endregion 


    #region 영웅 각성 애니메이션 실행 함수
    /// <summary>
    /// Runs one step per frame while bAniStart is set. Step 0 starts a delayed coroutine for each
    /// filled slot, step 1 waits until all those slots' effects report bFinished and then hides
    /// them, and step 2 applies the server result and resets everything. For example, with slots 0
    /// and 2 filled, the effects start after 0 and 0.4 seconds.
    /// </summary>
    void LimitUpAniUpdate()
    {
        if (bAniStart)
        {
            #region 리턴 단계
            if (iAniStep == 2)
            {
                // The result popup is shown only when the returned maxlv differs from the current
                // one; the grid and labels are refreshed either way.
                if(LimitBreakHeroResult.updatehero.maxlv != companionData.maxlv)
                {
                    for (int i = 0; i < LimitBreakHeroResult.erasedheromanidxlist.Count; ++i)
                    {
                        // Erased heroes leave the material list here, so the list handed to the
                        // popup and checked later in LimitUpFinishDlg holds only heroes that still
                        // exist.
                        if(LimitMaterialHeroManIdxList.Contains(LimitBreakHeroResult.erasedheromanidxlist[i].value))
                        {
                            LimitMaterialHeroManIdxList.Remove(LimitBreakHeroResult.erasedheromanidxlist[i].value);
                        }
                    }

                    List<object> ContentList = new List<object>();
                    ContentList.Add(UpLimitStage.ToString());
                    ContentList.Add(LimitBreakHeroResult.updatehero.maxlv.ToString());
                    ContentList.Add(LimitBreakHeroResult.updatehero);
                    ContentList.Add(LimitMaterialHeroManIdxList);
                    PopupManager.instance.MakeLimitUPPopup(ContentList, LimitUpFinishDlg);
                }
     
                #region HeroGrid 갱신
                // Each erased hero is removed from both the controller's hero list and the grid,
                // matched by manidx.
                for (int k = 0; k < LimitBreakHeroResult.erasedheromanidxlist.Count; ++k )
                {
                    _uiController.RemoveHeros(LimitBreakHeroResult.erasedheromanidxlist[k].value);
                    HeroGrid.RemoveItem(HeroGrid.DataList.Find(row => row.heroCompanionData.manidx == LimitBreakHeroResult.erasedheromanidxlist[k].value));
                }
              
                HeroGrid.UpdateAllCellData();
                #endregion

                LimitLevelLabel.text = SSLocalization.Format("heroUpgrade", 48, UpLimitStage);
                _uiController.SetHero(LimitBreakHeroResult.updatehero.manidx, LimitBreakHeroResult.updatehero);
                // Reset here so that the next run's step 1 waits for fresh completions.
                for (int i = 0; i < LimitUpEffect.Length; ++i )
                    LimitUpEffect[i].bFinished = false;
                bAniStart = false;
                // Releases the input locks set in LimitUpBtnDlg.
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false; 

                // Clears each slot's hero data and shows the CardIcons again that the coroutines
                // hid.
                for (int i = 0; i < LimitUPIcons.Count; ++i)
                {
                    LimitUPIcons[i].GetComponent<NewIconManage>().heroCompanionData = null;
                    CardIcons[i].SetActive(true);
                }

                HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;
                iAniStep = 0;

                // maxlv is updated before CalcLv so that FirstInLimitStage is looked up from the
                // new level; all slots are inactive at this point, so the price returns to "0".
                companionData.maxlv = LimitBreakHeroResult.updatehero.maxlv;
                CalcLv();

            }
            #endregion
            #region 이펙트 단계
            else if (iAniStep == 1)
            {
                // Stays true only if every active slot's effect has finished; inactive slots are
                // not checked.
                bool bCheck = true;
                for (int j = 0; j < LimitUPIcons.Count; ++j)
                {
                    if (LimitUPIcons[j].activeInHierarchy)
                    {
                        if (!LimitUpEffect[j].bFinished)
                            bCheck = false;
                    }
                }

                if (bCheck)
                {
                    for (int j = 0; j < LimitUPIcons.Count; ++j)
                    {
                        if (LimitUPIcons[j].activeInHierarchy)
                        {

                            LimitUPIcons[j].SetActive(false);
                        }
                    }
                    // The slots are hidden before moving on, so step 2 and CalcLv see no filled
                    // slots.
                    ++iAniStep;
                }
            }
            #endregion
            #region 애니메이션 단계
            else if (iAniStep == 0)
            {
                // Only slots 0 to 5 have a coroutine; the delay is the slot index times 0.2
                // seconds.
                for (int j = 0; j < LimitUPIcons.Count; ++j)
                {
                    if (LimitUPIcons[j].activeInHierarchy)
                    {
                        if (j == 0)
                            StartCoroutine(CardEffect1(j * 0.2f));

                        else if (j == 1)
                            StartCoroutine(CardEffect2(j * 0.2f));
                        else if (j == 2)
                            StartCoroutine(CardEffect3(j * 0.2f));
                        else if (j == 3)
                            StartCoroutine(CardEffect4(j * 0.2f));
                        else if (j == 4)
                            StartCoroutine(CardEffect5(j * 0.2f));
                        else if (j == 5)
                            StartCoroutine(CardEffect6(j * 0.2f));
                                                
                    }
                }
                // Advances right after starting the coroutines, so step 1 begins polling on the
                // next frame while the delayed effects may not have started yet.
                ++iAniStep;
            }
            #endregion

        }
    }

    #region 코루틴 에니메이션
    /// <summary>
    /// After the delay, plays slot 0's effect and card clip and hides its card icon.
    /// </summary>
    IEnumerator CardEffect1(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[0].Play();
        LimitUPIcons[0].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[0].SetActive(false);

    }

    /// <summary>
    /// CardEffect2 to CardEffect6 repeat this for slots 1 to 5; the slot index is fixed in each
    /// body and sec only sets the delay.
    /// </summary>
    IEnumerator CardEffect2(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[1].Play();
        LimitUPIcons[1].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[1].SetActive(false);

    }

    IEnumerator CardEffect3(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[2].Play();
        LimitUPIcons[2].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[2].SetActive(false);

    }

    IEnumerator CardEffect4(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[3].Play();
        LimitUPIcons[3].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[3].SetActive(false);

    }

    IEnumerator CardEffect5(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[4].Play();
        LimitUPIcons[4].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[4].SetActive(false);

    }

    IEnumerator CardEffect6(float sec)
    {
        yield return new WaitForSeconds(sec);
        LimitUpEffect[5].Play();
        LimitUPIcons[5].gameObject.GetComponent<Animation>().Play("card");
        CardIcons[5].SetActive(false);

    }

    #endregion
    #endregion

    #region 사용 할 영웅 클릭 
    /// <summary>
    /// 팀으로 구성된 Icon click 에 등록될 함수 
    /// </summary>
    public void LimitIconBtn(NewIconManage IconManage = null, bool bFirstCheck = false)
    {
        // Slot changes are ignored while the break animation runs.
        if (bAniStart)
            return;

        NewIconManage _IconManage = null;

        // Grid buttons pass no icon, so it comes from the button that was just clicked.
        if (IconManage == null)
            _IconManage = UIButton.current.GetComponent<NewIconManage>();
        else
            _IconManage = IconManage;

        if (_IconManage == null)
            return;

        // A clicked icon that is already marked and present in a slot acts as a toggle: its slot
        // is emptied and the method returns without adding.
        if (_IconManage._State != IconState.None)
        {
            #region 장착 해제기능
            for (int i = 0; i < LimitUPIcons.Count; i++)
            {
                if (LimitUPIcons[i].GetComponent<NewIconManage>().heroManidx == _IconManage.heroManidx)
                {
                    EquipArray_ActiveFalse(i);
                    LimitUPIcons[i].SetActive(false);
                    _IconManage.SetState(IconState.None);
                    CalcLv();
                    return;
                }
            }
            #endregion
        }

        HeroCompanion heroCom = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _IconManage.heroManidx);

        if (heroCom != null)
        {
            // Heroes with c_grade above DefineClass.HeroGradeSix need confirmation; OK calls this
            // method again with bFirstCheck true, which skips the prompt, and the captured copy
            // keeps the same icon for that call.
            if (!bFirstCheck && heroCom.c_grade > DefineClass.HeroGradeSix)
            {

                NewIconManage __IconManage = _IconManage;
                string RegMsg = SSLocalization.Format("heroUpgrade", 60);
                
                PopupManager.instance.MakeBasicOKCLRPopup(PopupType.OKCLR, RegMsg, () => LimitIconBtn(__IconManage, true), () => PopupManager.instance.RemoveSmallPops());

                return;
            }
        }
        #region 한계 서버 체크
        List<LimiteBreakHeroTable.lvinfo> lvinfo = TableManagerCS.instance.LimiteBreakHeroTable.Lvinfo;
        int OneStepPluseLvVal = 0;

        if (lvinfo == null)
        {
            Debug.LogError("영웅 각성 레벨 정보가 없습니다. ");
            return;
        }

        if (lvinfo.Count <= 0)
        {
            Debug.LogError("영웅 각성 레벨 데이터를 작성하세요 ");
            return;
        }

        // The level gain of one stage is taken from the first table row. With, say,
        // HeroNormalMaxLevel 60, a first upmaxlv of 62 and LimitHeroMaxLv 70, one stage is 2
        // levels and LimitValue is (70-60)/2 = 5.
        OneStepPluseLvVal = lvinfo[0].upmaxlv - GameConstraints.HeroNormalMaxLevel;

        // Also guards the division below; when the first row gives no gain, no slot is filled.
        if (OneStepPluseLvVal > 0)
        {
            int LimitValue = (GameConstraints.LimitHeroMaxLv - GameConstraints.HeroNormalMaxLevel) / OneStepPluseLvVal;

            // Once UpLimitStage reaches the number of available stages, further clicks add
            // nothing.
            if (UpLimitStage >= LimitValue)
                return; 

            // Fills the first inactive slot only; when every slot is active nothing is added, but
            // CalcLv still runs.
            for (int i = 0; i < LimitUPIcons.Count; i++)
            {
                if (!LimitUPIcons[i].activeInHierarchy)
                {
                    NewIconManage NewIcon = LimitUPIcons[i].GetComponent<NewIconManage>();

                    LimitUPIcons[i].SetActive(true);
                    // Resets the clone's transform, which the card animation may have moved.
                    LimitUPIcons[i].transform.localPosition = Vector3.zero;
                    LimitUPIcons[i].transform.localScale = new Vector3(1f, 1f, 1f);
                    LimitUPIcons[i].transform.localRotation = Quaternion.identity;

                    // Marks the grid icon so that the next click on it takes the toggle-off path
                    // above.
                    _IconManage.SetState(IconState.LimitMenu);
                    NewIcon.SetHero(_IconManage.heroCompanionData, 0f, false, true);

                    if (_IconManage.heroCompanionData.wpnidx() != 0 ||
                        _IconManage.heroCompanionData.amridx() != 0 ||
                        _IconManage.heroCompanionData.asr1idx() != 0)
                    {
                        EquipArray[i].ResetToBeginning();
                        EquipArray[i].PlayForward();
                    }
                    
                    break;
                }
            }
            CalcLv();
        }

        #endregion
    }
    #endregion

    #region 장착 해제 아이콘 클릭
    public void DetachIcon()
    {
        if (bAniStart)
            return;

        // A parent named "3" gives slot index 2; int.Parse throws if the parent name is not a
        // number.
        int idx = int.Parse(UIButton.current.transform.parent.name) - 1;        
        Int64 manidx = UIButton.current.GetComponent<NewIconManage>().heroCompanionData.manidx;
        EquipArray_ActiveFalse(idx);
        
        // Unmarks the hero in the lobby list so the grid shows it as free again after the refresh.
        _uiController.GetEnterLobby.heroes.Find(row => row.manidx == manidx).c_state = 0;
        HeroGrid.UpdateAllCellData();


        // Hiding the clicked slot is what removes it from the count in CalcLv.
        UIButton.current.gameObject.SetActive(false);
        CalcLv();
    }
    #endregion

    #region 영웅 각성 처리

    #region 서버 통신
    #region 영웅 각성에 필요한 재료를 체크하고 서버로 정보를 전달하여 가능여부를 체크한다. 
    /// <summary>
    /// 영웅 각성에 진입하여 꼭 설정해줘야할 데이터(서버패킷 PacketType.LimiteBreakHeroRequestParameter)
    /// List.[0] : 영웅 각성에 대상이 되는 영웅 Manidx(Int64)
    /// List.[1] : 영웅 각성에 소모되는 영웅 Manidx(List<Int64>)
    /// List.[2] : 팀 정보가 변경되었는지 여부(bool)
    /// List.[3] : 팀 정보가 변경되었을 때만 팀정보를 담아줌 그렇지 않으면 null
    /// List.[4] : UsingTeamIdx  
    /// </summary>
    public void LimitUPBtn()
    {
        // CalcLv writes "0" whenever no stage is gained, so this catches an empty selection.
        if (RewardLabel.text == "0")
        {
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroUpgrade", 50), null, null, UIButton.current.transform.position + new Vector3(0, 0.2f, 0));
            return;
        }

        // Compares the shown, already discounted price with the matching balance; reward types not
        // listed here are sent without a balance check.
        switch (LimitRewardType)
        {
            case RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < int.Parse(RewardLabel.text))
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 22), ShopDlg, null, new Vector3(), 3f);
                    return;
                }
                break;
            case RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < int.Parse(RewardLabel.text))
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 51), GoStoreDia, null, new Vector3(), 3f);
                    return;
                }
                break;
            case RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < int.Parse(RewardLabel.text))
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 52), null, null, new Vector3(), 3f);
                    return;
                }
                break;
        }

        // The confirmation popup reads these by position: starting stage, target stage, current
        // maxlv, target level, price text, currency sprite, hero.
        List<object> ContentList = new List<object>();
        ContentList.Add(FirstInLimitStage.ToString());
        ContentList.Add(UpLimitStage.ToString());
        ContentList.Add(companionData.maxlv.ToString());
        // Same target-level formula as in CalcLv, so the popup shows the level the price was built
        // for.
        ContentList.Add((GameConstraints.HeroNormalMaxLevel + UpLimitStage * 2).ToString());
        ContentList.Add(RewardLabel.text);
        ContentList.Add(RewardSprite.spriteName);
        ContentList.Add(companionData);

        PopupManager.instance.MakePreLimitUPPopup(ContentList, LimitUpBtnDlg);
    }

    void GoStoreDia()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        _uiController.ChangeUI2(UIState.Shop, false);
        return;
    }

    void ShopDlg()
    {
        // When the PickRandomHeroByGem tutorial has not been done and the hero list has room, that
        // tutorial starts instead of the gold shop.
        if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
            && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }
        else
        {
            _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
            _uiController.ChangeUI2(UIState.Shop, false);
            return;
        }
    }
    

    /// <summary>
    /// Decides whether the team layout changed since the controller's snapshot, by comparing hsidx
    /// slot by slot for heroes and then pets, then the used team index when the snapshot index is
    /// not -1. The snapshot must hold as many teams and members as the current lists.
    /// </summary>
    void LimitUpBtnDlg()
    {
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        if (_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) == false &&
            _uiController.bTeamManagementBackKeyNetworkCheck == false &&
            _uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
        {
            _uiController.bTeamManagementBackKeyNetworkCheck = true;
        }

        // Builds the request in the order given in the summary of LimitUPBtn, with the material
        // ids taken from the active slots in slot order.
        List<object> ContentList = new List<object>();
        ContentList.Add(companionData.manidx);
        List<Numeric64> StringList = new List<Numeric64>();

        for (int i = 0; i < LimitUPIcons.Count; ++i )
        {
            if(LimitUPIcons[i].activeInHierarchy)
            {
                Numeric64 temp = new Numeric64(LimitUPIcons[i].GetComponent<NewIconManage>().heroManidx);
                StringList.Add(temp);
            }
        }
        ContentList.Add(StringList);
        // The team list goes into the request only when a change was found; otherwise a null keeps
        // the positions fixed.
        if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
        {
            ContentList.Add(true);
            ContentList.Add(_uiController.GetEnterLobby.teams);
            ContentList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            ContentList.Add(false);
            ContentList.Add(null);
            ContentList.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        // Input stays locked until LimitUpReceiveUpdate unlocks it, or, on success, until
        // animation step 2.
        _uiController.BackBtnHold = true;
        _uiController.TopUIBtnHold = true;
        HoldCollider.SetActive(true);
        ManagerCS.instance.IsLock = true;

        // LimitUpDlg is passed as the callback that receives the server's answer.
        NetworkCS.instance.Connect(PacketType.LimiteBreakHeroRequestParameter, ContentList, LimitUpDlg);

    }
    #endregion

    #region 서버로 부터 영웅 각성 정보를 전달받으면 실행됨(서버패킷 : PacketType.LimiteBreakHeroResultParameter)
    /// <summary>
    /// Only stores the result and raises a flag; the work happens in Update through
    /// LimitUpReceiveUpdate.
    /// </summary>
    void LimitUpDlg(ref string p)
    {
        LimitBreakHeroResult = JsonConvert.DeserializeObject<LimiteBreakHeroResultParameter>(p);
        bLimitUp = true;
    }
    #endregion

    #region 서버로 부터 받은 영웅 각성 정보로 애니메이션 실행 및 초기화시킴
    /// <summary>
    /// Handles a result once. On a network error it just unlocks. When IsDiscountEventSync accepts
    /// the result, the animation starts and input stays locked. Otherwise the label is repriced
    /// through GetDiscountPrice and input is unlocked with no animation.
    /// </summary>
    void LimitUpReceiveUpdate()
    {
        if (bLimitUp)
        {
            // Cleared first so that each result is handled in exactly one frame.
            bLimitUp = false;

            if(NetworkCS.CheckNetworkError())
            {
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.LimiteBreakHeroRequestParameter, LimitBreakHeroResult.bSync, LimitBreakHeroResult.dfInfo))
                {
                    bAniStart = true;
                    iAniStep = 0;

                    ManagerCS.instance.SetDiscountEventLabel(RewardLabel, 0, 0);
                }
                else
                {
                    // Reprices from the shown text; a label of "1000" shows GetDiscountPrice(1000)
                    // afterwards.
                    int iOriValue = int.Parse(RewardLabel.text);
                    int iDiscountValue = ManagerCS.instance.GetDiscountPrice(iOriValue);

                    ManagerCS.instance.SetDiscountEventLabel(RewardLabel, iDiscountValue, iOriValue);

                    RewardLabel.text = iDiscountValue.ToString();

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
    #endregion
    #endregion 

    #region 등급 계산 루틴
    /// <summary>
    /// Recomputes stage, price and currency from the current slots. With, say, HeroNormalMaxLevel
    /// 60, maxlv 60 and the matching row at index 0, two filled slots give UpLimitStage 2 and a
    /// target of 64. The v1 values of rows with upmaxlv in (60, 64], for example 500 + 800 = 1300,
    /// are summed, and the label shows GetDiscountPrice(1300).
    /// </summary>
    public void CalcLv()
    {
        FirstInLimitStage = 0;
        for (int i = 0; i < TableManagerCS.instance.LimiteBreakHeroTable.Lvinfo.Count; ++i)
        {
            if (companionData.maxlv == TableManagerCS.instance.LimiteBreakHeroTable.Lvinfo[i].baselv)
            {
                FirstInLimitStage = i;
                break;
            }
        }
        UpLimitStage = FirstInLimitStage;

        List<HeroCompanion> TempHero = new List<HeroCompanion>();

        for (int i = 0; i < LimitUPIcons.Count; ++i)
        {
            if (LimitUPIcons[i].activeInHierarchy)
            {
                Int64 tempmanidx = LimitUPIcons[i].GetComponent<NewIconManage>().heroManidx;
                
                // Each active slot adds one stage for every hero in GetHeroList with the same
                // manidx.
                for (int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
                {
                    if (tempmanidx == _uiController.GetHeroList.heroes[j].manidx)
                    {
                        ++UpLimitStage;                        
                    }
                }
            }
        }       

        LimiteBreakHeroTable task = TableManagerCS.instance.LimiteBreakHeroTable;
        int TotalPrice = 0;

        for (int i = 0; i < task.Lvinfo.Count; ++i)
        {
            int temp = GameConstraints.HeroNormalMaxLevel + UpLimitStage * 2;
          
            if (FirstInLimitStage < UpLimitStage)
            {
                // The label is rewritten with the running total after each matching row, so it
                // ends with the discounted sum of all rows in range.
                if (task.Lvinfo[i].upmaxlv > companionData.maxlv && task.Lvinfo[i].upmaxlv <= temp)
                {
                    TotalPrice += task.Lvinfo[i].v1;

                    int iResetValue = TotalPrice;
                    int iDiscountValue = ManagerCS.instance.GetDiscountPrice(iResetValue);

                    ManagerCS.instance.SetDiscountEventLabel(RewardLabel, iDiscountValue, iResetValue);

                    RewardLabel.text = iDiscountValue.ToString();
                }
                // Currency and sprite come only from the row that reaches the target level
                // exactly; if no row matches, the previous type stays.
                if (task.Lvinfo[i].upmaxlv == temp)
                {
                    LimitRewardType = (RewardType)task.Lvinfo[i].rewardtype;
                    RewardSprite.spriteName = TableManagerCS.instance.FindIconName(LimitRewardType);
                }
            }
            else
            {
                // Runs on every row when no stage is gained, leaving the price at "0", which
                // LimitUPBtn rejects.
                ManagerCS.instance.SetDiscountEventLabel(RewardLabel, 0, 0);

                RewardLabel.text = "0";
            }
        }       

        LimitLevelLabel.text = SSLocalization.Format("heroUpgrade", 48, UpLimitStage);
    }

        
    #endregion   


    #endregion

    public void sortHeroBtn() {
        // Flips the controller's shared sort direction and re-sorts its hero list before the grid
        // is refreshed.
        _uiController.bSortDirection = !_uiController.bSortDirection;
        _uiController.SortHero();

        var itemCellDataArray = new List<IReuseCellData>();
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
        }
        HeroGrid.ChangeItem(itemCellDataArray);
        HeroGrid.UpdateAllCellData();
    }


    void EquipArray_ActiveFalse(int idx)
    {
        // Out-of-range indexes are ignored, so an unexpected slot name in DetachIcon cannot reach
        // EquipArray.
        if (idx < 0 || idx >= EquipArray.Length)
            return;
        // Setting the factor to 1 and sampling shows the tween's end value at once without playing
        // it.
        EquipArray[idx].tweenFactor = 1f;
        EquipArray[idx].Sample(EquipArray[idx].tweenFactor, false);
    }

    /// <summary>
    /// static 에 공간을 잡아둡니다. 1회용
    /// </summary>
    static delegatePopupMessage duy;
}
