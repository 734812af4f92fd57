/*
 * Runs a costume equip screen. It narrows the player's heroes to those that can wear one costume
 * group, lists that group's skins for the selected hero, and lets the player preview, buy, equip,
 * unequip or hide a costume through server requests. Start pulls lobby and shop data from the UI
 * controller and builds the hero grid. Clicking a hero rebuilds the costume grid; clicking the
 * same costume twice acts on it according to its product state. Replies arrive through RevDelegate
 * into revParam, which the NetworkRev coroutine polls, parses and applies before clearing. Hide
 * toggles and the sale-buff countdown are handled from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Costume;
using ServerCommon.Tutorials;
using Newtonsoft.Json;
using System;


public class CostumeEquip : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback type, used for the LongPress body and for the action LimitTimer runs
    /// when its countdown reaches zero.
    /// </summary>
    private delegate void voidDelegate();

    private UIController _uiController;
    private CostumeStore tCostumeStore;
    /// <summary>
    /// Shop data read from the UI controller at Start. Its saleBuff, dcProducts and TLPrdList are
    /// changed in place here as timers expire and purchases complete, so later lookups see the
    /// updated lists.
    /// </summary>
    private Costume_EnterShopResultParameter Costume_EnterShopResult;
    /// <summary>
    /// Taken from the lobby data at Start and pointed at the lobby list again after a purchase
    /// reply appends the new costumes.
    /// </summary>
    private List<CostumeArticle> costumeList;		// 소유한 코스튬 목록
    private List<HeroCompanion> heroList;			// 소유한 영웅 목록
    /// <summary>
    /// Rebuilt by every InitHeroList call, and read by SetCostumeObj to find which hero wears an
    /// owned costume and by the equip branch to require at least one wearable hero.
    /// </summary>
    private List<HeroCompanion> wearableHeroList;	// 착용가능한 코스튬을 가진 영웅목록
    /// <summary>
    /// Reused request list. It is cleared before each send, so it only ever carries one parameter
    /// object.
    /// </summary>
    private List<object> packet;
    /// <summary>
    /// Raw reply text from the last request. Null means no reply is pending: NetworkRev waits while
    /// it is null and sets it back to null once the reply is handled, so only one request can be
    /// awaited at a time.
    /// </summary>
    private string revParam;
    private CostumeTopUI costumeTopUI;

    /// <summary>
    /// Last formatted sale-buff countdown, handed to the sale-buff popup; it becomes empty once the
    /// remaining time is under one second.
    /// </summary>
    string SaleBuffTimeText = string.Empty;
    /// <summary>
    /// Chooses which title and guide text OpenCostumeSaleBuffPopup shows. It is set true when a
    /// purchase goes through the plain confirm popup, and false when the buff confirm popup is used
    /// or the buff runs out.
    /// </summary>
    bool bCostumeSaleSystemFirstVisit = false;

    public Transform TopPanel;
    public CharModelViewUI ModelViewUI;
    public GameObject CostumeInfoPanel;
    public GameObject HeroGrid;
    public GameObject CostumeGrid;

    /// <summary>
    /// Currently selected hero. A fresh HeroCompanion (idx 0, cosmanidx 0) means none is selected,
    /// which makes the costume list and model viewer fall back to the group's representative hero.
    /// </summary>
    HeroCompanion selectHero;
    /// <summary>
    /// Hero returned by the last equip or unequip reply. InitHeroList auto-clicks the icon whose
    /// manidx matches, or the first icon while manidx is still 0.
    /// </summary>
    HeroCompanion sync_hero;
    /// <summary>
    /// One countdown coroutine per costume icon. SetCostumeObj stops and removes the old entry
    /// before reconfiguring an icon, so a reused icon never runs two timers on the same label.
    /// </summary>
    Dictionary<GameObject, Coroutine> costumeTimers = new Dictionary<GameObject, Coroutine>();
    GameObject selectHeroObj;
    /// <summary>
    /// A click on a costume that Equals this value triggers its action instead of selecting it.
    /// Resetting it to a new SkinList makes the next click count as a plain selection.
    /// </summary>
    SkinList selectCostume;
    GameObject selectCostumeObj;
    /// <summary>
    /// Group index set by SetSelectCostumeIdx. It decides which heroes are wearable and which skins
    /// are listed; it stays 0 unless SetSelectCostumeIdx runs before Start.
    /// </summary>
    int costumeGroup;
    /// <summary>
    /// Costume to preselect when the costume grid is next built. A value of 0 means preselect the
    /// hero's current costume. InitCostumeList clears it after each build.
    /// </summary>
    int prevCostumeIdx;

    #region 코스튬 가리기 버튼
    public UIButton CostumeHideBtn;
    #endregion

    #region 가격할인 시간
    /// <summary>
    /// Countdown for the shop-wide sale buff; null whenever there is no buff with remaining time.
    /// </summary>
    CountRef SaleBuffTimer;
    #endregion

    #region 서버에서 호출되는 CallBack 함수.
    /// <summary>
    /// Reply to a hide or show request. The network callback stores it and raises
    /// bCostumeHideParam, and the next Update applies it.
    /// </summary>
    ServerCommon.Costume.CostumeSwitchVisibleResultParameter CostumeHidResultParameter;
    bool bCostumeHideParam;
    #endregion

    #region About frame
    void Start()
    {
        try
        {
            // Lookup errors are only logged, so the rest of Start still runs with whatever fields
            // were set before the exception.
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
            costumeList = _uiController.GetEnterLobby.costumeList;
            Costume_EnterShopResult = _uiController.Costume_EnterShopResult;
            heroList = _uiController.GetEnterLobby.heroes;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        // Placeholders give the Equals and manidx checks an object before any selection. A
        // sync_hero with manidx 0 makes InitHeroList click the first hero icon.
        selectHero = new HeroCompanion();
        sync_hero = new HeroCompanion();
        selectCostume = new SkinList();
        packet = new List<object>();
        revParam = null;
        InitCostumeEquip();

        // Deferred to a coroutine so the hero grid built by InitCostumeEquip exists before a hero
        // icon is clicked programmatically.
        StartCoroutine(SelectDetailHero());
    }

    void Update()
    {
        // Both steps run every frame. InitTopUI also calls Update directly, so they can run one
        // extra time during initialisation or after a reply.
        UpdateHideCostume();
        SaleBuffTimeUpdate();
    }
    #endregion

    /// <summary>
    /// 서버로 부터 받아온 코스튬을 가렸을 때
    /// </summary>
    private void UpdateHideCostume()
    {
        // The flag is cleared first, so each reply is applied once even if the error check fails.
        if (bCostumeHideParam == true)
        {
            bCostumeHideParam = false;

            // The unvisible lists are replaced only when NetworkCS.CheckNetworkError returns true;
            // otherwise the reply is dropped.
            if (NetworkCS.CheckNetworkError() == true)
            {
                ManagerCS.instance.MyCostumeUnvisiblelist.Clear();
                _uiController.GetEnterLobby.unvisiblelist.Clear();

                // Each holder gets its own new List built from the server's array, so later edits
                // to one list do not touch the other. The hide button is then redrawn for the
                // selected costume.
                ManagerCS.instance.MyCostumeUnvisiblelist = new List<CostumeVisibleDesc>(CostumeHidResultParameter.unvisiblelist);
                _uiController.GetEnterLobby.unvisiblelist = new List<CostumeVisibleDesc>(CostumeHidResultParameter.unvisiblelist);
                
                InitCostumeHidBtn(selectCostume);
            }
        }
    }

    #region 코스튬 할인 버프 초기화
    void InitSaleData()
    {
        // Creates the countdown only when the shop reports a buff with remainTimes above 0,
        // starting from the current time. In every other case the timer is set to null, which
        // stops SaleBuffTimeUpdate.
        if (Costume_EnterShopResult.saleBuff != null)
        {
            if (Costume_EnterShopResult.saleBuff.remainTimes > 0 )
            {
                // A new CountRef is created whether or not one already exists, so each call
                // restarts the countdown from the server's remainTimes.
                if (SaleBuffTimer != null)
                {
                    SaleBuffTimer = new CountRef();
                    SaleBuffTimer.Init(System.DateTime.Now, Costume_EnterShopResult.saleBuff.remainTimes);
                }
                else
                {
                    SaleBuffTimer = new CountRef();
                    SaleBuffTimer.Init(System.DateTime.Now, Costume_EnterShopResult.saleBuff.remainTimes);
                }
            }
            else
            {
                SaleBuffTimer = null;
            }
        }
        else
        {
            SaleBuffTimer = null;
        }
    }
    #endregion

    #region 코스튬 할인 버프 타이머 처리
    void SaleBuffTimeUpdate()
    {
        if (SaleBuffTimer != null)
        {
            // Advances the countdown each frame. While seconds remain, the display text is
            // refreshed; at zero, the stored buff is swapped for an empty CostumeSaleBuffInfo and
            // the timer is dropped, so purchases stop using the buff path.
            SaleBuffTimer.CounterUpdate();

            if (SaleBuffTimer.TotalSeconds > 0)
            {
                SetSaleBuffTimeText(SaleBuffTimer.TotalSeconds);
            }
            else
            {
                if (Costume_EnterShopResult.saleBuff != null)
                {
                    if (Costume_EnterShopResult.saleBuff.remainTimes > 0)
                    {
                        // Replacing the buff with a new empty object, rather than null, keeps
                        // later saleBuff reads non-null while its remainTimes no longer passes the
                        // greater-than-zero checks.
                        Costume_EnterShopResult.saleBuff = null;
                        Costume_EnterShopResult.saleBuff = new CostumeSaleBuffInfo();

                        // After expiry, the next buff popup shows the first-visit wording again.
                        bCostumeSaleSystemFirstVisit = false;

                        SaleBuffTimer = null;
                    }
                }
            }
        }
    }
    #endregion

    #region 코스튬 할인 버프 팝업
    public void OpenCostumeSaleBuffPopup()
    {
        // Shows nothing unless a buff with remaining uses exists. Both texts pass the current
        // dcRate and the last countdown text to the same popup builder.
        if (Costume_EnterShopResult.saleBuff != null)
        {
            if(Costume_EnterShopResult.saleBuff.remainTimes > 0)
            {
                /// 처음일 경우
                if (bCostumeSaleSystemFirstVisit == true)
                {
                    string title = SSLocalization.Format("costume", 76);//코스튬 구매시 할인 시스템 적용!!
                    string guide = SSLocalization.Format("costume", 82);//앞으로 하루 동안 일정량의 횟수만큼 코스튬 구매 시 다이아 또는 루비가 경감된 가격으로 구입이 가능합니다!
                    PopupManager.instance.MakeCostumeSaleBuffPopup(guide, title, Costume_EnterShopResult.saleBuff.dcRate, SaleBuffTimeText);
                }
                else
                {
                    string title = SSLocalization.Format("costume", 77);//코스튬 할인 적용 중!!
                    string guide = SSLocalization.Format("costume", 83);//적용 중인 할인이 소진 될 때 까지 할인된 가격으로 코스튬 구입이 가능합니다!
                    PopupManager.instance.MakeCostumeSaleBuffPopup(guide, title, Costume_EnterShopResult.saleBuff.dcRate, SaleBuffTimeText);
                }
            }
        }
    }
    #endregion

    #region 코스튬 할인 버프 타이머 텍스는 
    void SetSaleBuffTimeText(int _TotalSecond)
    {
        // Builds the countdown text from whole seconds. For example, 3725 s gives TotalMinutes 62,
        // so the hours-and-minutes text shows 1 and 2 and drops the 5 seconds. 45 s uses the
        // seconds-only text, and 0 or less clears the text.
        TimeSpan time = new TimeSpan(0, 0, _TotalSecond);

        if (time.TotalMinutes >= 1)
        {
            SaleBuffTimeText = SSLocalization.Format("costume", 79,time.Hours,time.Minutes);//구매가능 시간 : {0}시간 {1}분
        }
        else if (time.TotalSeconds < 60 && time.TotalSeconds > 0)
        {
            SaleBuffTimeText = SSLocalization.Format("costume", 80, time.Seconds);//구매가능 시간 : {0}초
        }
        else if (time.TotalSeconds < 1)
        {
            SaleBuffTimeText = string.Empty;
        }
    }
    #endregion

    IEnumerator SelectDetailHero()
    {
        // Waits for the end of the frame so the hero icons from InitHeroList exist.
        yield return new WaitForEndOfFrame();

        // Used only when the screen was opened from the character detail view. Hero icons are
        // named by manidx in SetHeroIconObj, so LastSelectedIconUidx finds the matching icon, and
        // OnClick is sent to select that hero.
        if (_uiController.bCharactorDetailToCostume && _uiController.LastSelectedIconUidx != 0)
        {
            HeroGrid.transform.FindChild(_uiController.LastSelectedIconUidx.ToString()).GetComponent<UIButton>().SendMessage("OnClick");
        }
    }


    /// <summary>
    /// Must run before Start: InitHeroList and InitCostumeList read costumeGroup, and the first
    /// costume-grid build preselects prevCostumeIdx. The group comes from the skin table row of
    /// cosIdx, and the optional store is kept for later refreshes and for GetCostumeTopUI.
    /// </summary>
    public void SetSelectCostumeIdx(int cosIdx, CostumeStore store = null)
    {
        prevCostumeIdx = cosIdx;
        tCostumeStore = store;
        costumeGroup = TableManagerCS.instance.CostumeListTable.FindSkinList(cosIdx).group_idx;
    }


    #region 코스튬 장착 기본 데이터 및 리스트 초기화
    /// <summary>
    /// Order matters. The sale timer must exist before InitTopUI runs Update. The hero list comes
    /// last because building it auto-clicks a hero, which in turn builds the costume grid.
    /// </summary>
    void InitCostumeEquip()
    {
        // 코스튬 정보 초기화
        InitSaleData();

        // 우측 상단 UI 초기화
        InitTopUI();

        // 보유중인 영웅중 착용가능한 영웅 목록 초기화
        InitHeroList();
    }
    #endregion

    #region 보유중인 영웅을 코스튬 착용 가능한지 또는 코스튬 착용 여부로 구분되쳐 속내 초기화
    void InitHeroList()
    {
        // if grid is null create grids
        // 하단 영웅 아이콘이 없을 경우 초기 하단 아이콘 생성
        bool bEmpty = false;
        // The empty test looks at CostumeGrid's child count. When true, new hero icons are added
        // to HeroGrid; otherwise existing HeroGrid children are reused by index.
        if (CostumeGrid.transform.childCount <= 0)
        {
            bEmpty = true;
        }

        // Rows of the costume group; each row names a hero_index that can wear the group.
        List<GroupList> groupList = TableManagerCS.instance.CostumeListTable.GetCoustumGroup(costumeGroup);

        wearableHeroList = new List<HeroCompanion>();

        for (int i = 0; i < heroList.Count; i++)
        {
            HeroCompanion hc = heroList[i];
            // A hero counts as wearable when any group row has its idx. Several owned copies of
            // the same hero are each added.
            GroupList group = groupList.Find(row => row.hero_index == hc.idx);

            // 해당 코스튬을 착용가능한 영웅만 추려냄
            if (group != null)
            {
                wearableHeroList.Add(hc);
            }
        }

        // 코스튬 착용가능 영웅이 없을 시 일반 코스튬 창으로 전환
        if (wearableHeroList.Count <= 0)
        {
            InitCostumeList();
            HeroGrid.GetComponent<UIGrid>().Reposition();
            return;
        }

        // Order: higher grade first, then higher level, then higher entStep, then lower hero idx,
        // then lower manidx. For example, two grade-5 heroes at level 60 with entStep 3 and 1 are
        // placed with the entStep 3 hero first.
        wearableHeroList.Sort((hcA, hcB) =>
        {
            long aManidx = hcA.manidx;
            long bManidx = hcB.manidx;

            int gradeA = TableManagerCS.instance.HeroTable.GetGrade(hcA.idx);
            int gradeB = TableManagerCS.instance.HeroTable.GetGrade(hcB.idx);

            if (gradeA.Equals(gradeB))
            {
                if (hcA.lv.Equals(hcB.lv))
                {
                    if (hcA.entStep.Equals(hcB.entStep))
                    {
                        if (hcA.idx.Equals(hcB.idx))
                        {
                            return hcA.manidx.CompareTo(hcB.manidx);
                        }
                        else
                        {
                            return hcA.idx.CompareTo(hcB.idx);
                        }
                    }
                    else
                    {
                        return -hcA.entStep.CompareTo(hcB.entStep);
                    }
                }
                else
                {
                    return -hcA.lv.CompareTo(hcB.lv);
                }
            }
            else
            {
                return -gradeA.CompareTo(gradeB);
            }
        });

        // 하단 영웅 아이콘 생성 prefab
        GameObject prefab = Resmanager.Load("UI/Costume/New_CostumeHeroIcon", "prefab") as GameObject;

        // In reuse mode, HeroGrid needs at least as many children as there are wearable heroes,
        // because children are taken by position.
        for (int i = 0; i < wearableHeroList.Count; i++)
        {
            HeroCompanion hc = wearableHeroList[i];
            GameObject obj = null;

            if (bEmpty == true)
            {
                obj = NGUITools.AddChild(HeroGrid, prefab);
            }
            else
            {
                obj = HeroGrid.transform.GetChild(i).gameObject;
            }

            SetHeroIconObj(obj, hc);

            // Auto-selects the hero from the last equip reply, or the first icon when there was
            // none. The click only takes effect when selectHero differs from that hero, which is
            // why the equip reply resets selectHero before calling InitHeroList.
            if ((sync_hero.manidx == 0 && i == 0) || sync_hero.manidx == hc.manidx)
            {
                EventDelegate.Execute(obj.GetComponent<UIButton>().onClick);
            }
        }

        UIGrid HeroGridComp = HeroGrid.GetComponent<UIGrid>();
        HeroGridComp.Reposition();
    }


    /// <summary>
    /// 코스튬 장착 화면에서 하단 영웅 목록의 내용 초기화
    /// </summary>
    /// <param name="obj">하단 영웅 목록 그리드</param>
    /// <param name="hc">영웅 정보</param>
    void SetHeroIconObj(GameObject obj, HeroCompanion hc)
    {
        Transform trans = obj.transform;

        // The icon's name is the hero's manidx. SelectDetailHero relies on this to find a hero's
        // icon by name.
        trans.name = hc.manidx.ToString();

        // Base setup turns every overlay off, so the steps below only need to switch on the
        // markers that apply.
        SetBaseHeroObj(obj, hc);

        trans.FindChild("ribon").gameObject.SetActive(false);

        UILabel level = trans.FindChild("level").GetComponent<UILabel>();
        level.gameObject.SetActive(true);
        level.text = SSLocalization.Format("heroInfo", 83, hc.lv);

        UILabel powerUp = trans.FindChild("power").GetComponent<UILabel>();
        UILabel specialLv = trans.FindChild("specialpowerLv").GetComponent<UILabel>();
        // Special steps take priority: a hero with entStep 5 and specialStep 2 shows 7 on the
        // special label and hides the plus label. Without special steps, entStep 3 shows +3, and 0
        // shows nothing.
        if (hc.specialStep > 0)
        {
            powerUp.gameObject.SetActive(false);
            specialLv.gameObject.SetActive(true);
            specialLv.text = (hc.entStep + hc.specialStep).ToString();
        }
        else
        {
            specialLv.gameObject.SetActive(false);
            if (hc.entStep > 0)
            {
                powerUp.gameObject.SetActive(true);
                powerUp.text = string.Format("+{0}", hc.entStep);
            }
            else
            {
                powerUp.gameObject.SetActive(false);
            }
        }

        // Shows the month marker when the hero's idx appears in the month-of-hero id list.
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
            {
                if (hc.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    trans.FindChild("HeroMonthLine").gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Shows the join marker if the hero's manidx is in any team's hero list, and stops at the
        // first match.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            TeamSquadParameter.TeamNode node = _uiController.GetEnterLobby.teams[i].herolist.Find(row => row.hsidx == hc.manidx);
            if (node != null)
            {
                trans.FindChild("join").gameObject.SetActive(true);
                break;
            }
        }

        UIButton btn = trans.GetComponent<UIButton>();
        // EventDelegate.Set replaces any earlier handler, so a reused icon only ever carries the
        // handler for its current hero. Clicking the already selected hero does nothing.
        EventDelegate.Set(btn.onClick, delegate()
        {
            if (selectHero.Equals(hc) == false)
            {
                if (selectHeroObj != null)
                {
                    selectHeroObj.transform.FindChild("select").gameObject.SetActive(false);
                }

                selectHero = hc;
                selectHeroObj = obj;

                trans.FindChild("select").gameObject.SetActive(true);

                // When the pending preselection is the group's representative costume, it is
                // swapped for what this hero actually wears: its basic skin if it has no costume,
                // otherwise the cosidx of the owned costume matching its cosmanidx.
                if (prevCostumeIdx != 0)
                {
                    if (prevCostumeIdx == TableManagerCS.instance.CostumeListTable.GetRepresentationCostumeIdx(costumeGroup))
                    {
                        // 코스튬 리스트의 대표 스킨 클릭(기본 스킨은 150000000 및 76000000번대로 시작하지 않음)
                        if (selectHero.cosmanidx == 0)
                        {
                            // 소유코스튬이 없을 경우(기본코스튬) 기본코스튬 idx로 
                            prevCostumeIdx = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(selectHero.idx);
                        }
                        else
                        {
                            // 소유코스튬이 있을 경우 해당 소유중인 코스튬 idx로
                            prevCostumeIdx = costumeList.Find(row => row.manidx == selectHero.cosmanidx).cosidx;
                        }
                    }
                }

                // Rebuilds the costume grid for the new hero, which preselects prevCostumeIdx and
                // then clears it.
                InitCostumeList();
            }
            return;
        });
    }
    #endregion

    #region 하단 영웅 아이콘 기본 정보 초기화
    void SetBaseHeroObj(GameObject obj, HeroCompanion hc)
    {
        Transform trans = obj.transform;

        // The icon comes from GetHeroCostumeIcon with the hero's cosmanidx, so it reflects the
        // worn costume.
        HeroBases hb = TableManagerCS.instance.HeroTable.FindHeroBase(hc.idx);
        string move = ManagerCS.instance.GetHeroCostumeIcon(hc.idx, 0, hc.cosmanidx);
        trans.FindChild("icon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, move);

        UILabel name = trans.FindChild("name").GetComponent<UILabel>();
        name.text = hb.heroname;

        UISprite star = trans.FindChild("star").GetComponent<UISprite>();
        star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hc.maxlv, hb.grade);
        star.MakePixelPerfect();
        star.transform.localScale = DefineClass.VECTOR_06;

        UISprite back = trans.FindChild("back").GetComponent<UISprite>();
        back.color = DefineClass.getHeroBackColor(hb.grade);

        trans.FindChild("type").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(hc.idx);

        // Every overlay starts hidden; SetHeroIconObj re-enables level, power, month and join
        // markers as they apply.
        trans.FindChild("ribon").gameObject.SetActive(false);
        trans.FindChild("level").gameObject.SetActive(false);
        trans.FindChild("power").gameObject.SetActive(false);
        trans.FindChild("select").gameObject.SetActive(false);
        trans.FindChild("HeroMonthLine").gameObject.SetActive(false);
        trans.FindChild("join").gameObject.SetActive(false);
    }
    #endregion

    #region 코스튬 장착 화면에서 코스튬 목록 초기화
    /// <summary>
    /// Lists the hero's basic skin plus each group skin that appears in the shop's skin list, sorts
    /// them, fills the grid and preselects one. Shop skins outside the group are skipped.
    /// </summary>
    void InitCostumeList()
    {
        bool bEmpty = false;
        if (CostumeGrid.transform.childCount <= 0)
        {
            bEmpty = true;
        }

        // Cleared so the preselection click below counts as a selection and does not trigger a
        // purchase or equip.
        selectCostume = new SkinList();

        // 코스튬 아이콘 prefab
        GameObject prefab = Resmanager.Load("UI/Costume/New_CostumeIcon", "prefab") as GameObject;

        List<Costume_EnterShopResultParameter.SkinNode> skinlist = Costume_EnterShopResult.skinlist;
        // Falls back to the group's representative hero when no hero is selected, such as when no
        // owned hero can wear the group.
        int heroidx = selectHero.idx == 0 ? TableManagerCS.instance.CostumeListTable.GetRepresentationHero(costumeGroup) : selectHero.idx;
        int basicIdx = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(heroidx);
        SkinList basicSkin = TableManagerCS.instance.CostumeListTable.FindSkinList(basicIdx);
        List<SkinList> groupSkin = TableManagerCS.instance.CostumeListTable.GetCostumeList(costumeGroup);
        List<SkinList> sortSkin = new List<SkinList>();

        // 기본코스튬
        sortSkin.Add(basicSkin);
        // 상점 목록 중 해당 그룹의 코스튬
        for (int i = 0; i < skinlist.Count; i++)
        {
            SkinList skin = groupSkin.Find(row => row.cosidx == skinlist[i].cosidx);
            if(skin != null)
            {
					sortSkin.Add(skin);
            }            
        }

        // The basic skin always comes first. The rest are ordered by eProductState declaration
        // order (Wear, Retention, Sale, NotForSale, Event), and then by higher orderid. For
        // example, an owned costume (Retention) lands before one for sale, and two for-sale
        // costumes with orderid 7 and 3 show 7 first.
        sortSkin.Sort((a, b) =>
        {
            eSaleState saleStateA = GetSaleState(a);
            eSaleState saleStateB = GetSaleState(b);

            if (saleStateA == eSaleState.Basic)
                return -1;
            if (saleStateB == eSaleState.Basic)
                return 1;

            eProductState stateA = GetCostumeProductState(a);
            eProductState stateB = GetCostumeProductState(b);

            if (stateA.Equals(stateB))
            {
                return -a.orderid.CompareTo(b.orderid);
            }
            else
            {
                return stateA.CompareTo(stateB);
            }
        });

        for (int i = 0; i < sortSkin.Count; i++)
        {
            GameObject obj = null;

            // Reuse mode takes existing children by position, so CostumeGrid needs at least as
            // many children as sortSkin has entries.
            if (bEmpty == true)
            {
                obj = NGUITools.AddChild(CostumeGrid, prefab);
            }
            else
            {
                obj = CostumeGrid.transform.GetChild(i).gameObject;
            }

            // The basicSkin variable is reused here for the current entry; the basic skin's cosidx
            // is still held in basicIdx for the comparisons below.
            basicSkin = sortSkin[i];
            SetCostumeObj(obj, basicSkin);

            // 페이지 이동 시 넘어오는 코스튬 idx가 있을 경우 최초 검색 시
            if (prevCostumeIdx == 0)
            {
                if (selectHero.cosmanidx == 0)
                {
                    if (basicIdx == basicSkin.cosidx)
                    {
                        EventDelegate.Execute(obj.GetComponent<UIButton>().onClick);
                    }
                }
                else
                {
                    if (costumeList.Find(row => row.manidx == selectHero.cosmanidx).cosidx == basicSkin.cosidx)
                    {
                        EventDelegate.Execute(obj.GetComponent<UIButton>().onClick);
                    }
                }
            }
            else if (prevCostumeIdx == basicSkin.cosidx)
            {
                EventDelegate.Execute(obj.GetComponent<UIButton>().onClick);
            }
        }

        // Cleared so later rebuilds, such as after switching heroes, preselect the hero's own
        // costume again.
        prevCostumeIdx = 0;

        UIGrid grid = CostumeGrid.GetComponent<UIGrid>();
        grid.Reposition();
    }
    #endregion

    #region 코스튬 목록에 출력되는 코스튬 정보 설정
    /// <summary>
    /// Configures one costume icon from the shop data: ribbon by sale state, label and price by
    /// product state, a wearer icon, timers, and a click handler. It can be called again on the
    /// same icon when a timer expires or a purchase completes.
    /// </summary>
    void SetCostumeObj(GameObject obj, SkinList costume)
    {
        Transform trans = obj.transform;

        Coroutine oldTimer;
        // Stops the icon's previous countdown before reuse, so an old timer cannot overwrite this
        // icon's label or run its expiry action.
        if (costumeTimers.TryGetValue(obj, out oldTimer) && oldTimer != null)
        {
            StopCoroutine(oldTimer);
        }
        costumeTimers.Remove(obj);

        CostumeArticle costumeArticle = costumeList.Find(row => row.cosidx == costume.cosidx);
        // Price lookup: common products first. When not found, the time-limited list supplies both
        // the product and its own sale schedule, replacing the common schedule used for the
        // purchase request.
        CostumeSaleProduct product = Costume_EnterShopResult.commonProducts.Find(row => row.cosidx == costume.cosidx);	// 일반상품처리
        CostumeSaleEventSchedule saleInfo = Costume_EnterShopResult.commonSaleInfo;
        if (product == null)
        {
            Costume_EnterShopResultParameter.CommonTimeLimitProduct TLProduct = Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == costume.cosidx);
            if (TLProduct != null)
            {
                product = TLProduct.product;
                saleInfo = TLProduct.saleInfo;
            }
        }
        CostumeCommonDCSale dcProduct = Costume_EnterShopResult.dcProducts.Find(row => row.cosidx == costume.cosidx);   // 할인상품처리

        UILabel name = trans.FindChild("name").GetComponent<UILabel>();
        name.text = costume.name;

        UITexture img = trans.FindChild("costume").GetComponent<UITexture>();

        img.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, costume.list_icon);

        UITexture icon = trans.FindChild("icon").GetComponent<UITexture>();
        icon.gameObject.SetActive(false);
        // When the costume is owned and a wearable hero wears it (cosmanidx equals its manidx),
        // that hero's icon is shown. It is hidden again below unless the product state is Wear.
        CostumeArticle ca = costumeList.Find(row => row.cosidx == costume.cosidx);
        if (ca != null)
        {
            HeroCompanion wearHero = wearableHeroList.Find(row => row.cosmanidx == ca.manidx);
            if (wearHero != null)
            {
                HeroBases hb = TableManagerCS.instance.HeroTable.FindHeroBase(wearHero.idx);
                icon.gameObject.SetActive(true);
                icon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, hb.g_index);
                icon.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(hb.grade);
            }
        }

        UISprite ribon = trans.FindChild("ribon").GetComponent<UISprite>();
        ribon.gameObject.SetActive(false);
        UILabel ribonTxt = trans.FindChild("ribon/text").GetComponent<UILabel>();

        UILabel state = trans.FindChild("state").GetComponent<UILabel>();
        state.gameObject.SetActive(false);
        UISprite underBack = trans.FindChild("under_back").GetComponent<UISprite>();
        underBack.gameObject.SetActive(true);

        UILabel time = trans.FindChild("time").GetComponent<UILabel>();
        time.gameObject.SetActive(false);

        Transform price = trans.FindChild("price");
        price.gameObject.SetActive(false);

        GameObject specialIcons = trans.FindChild("7star").gameObject;
        // The 7star marker is shown only for costumes with nAwaken equal to 1.
        specialIcons.SetActive(costume.nAwaken == 1);

        eSaleState saleState = GetSaleState(costume);

        switch (saleState)
        {
            case eSaleState.Basic:
                break;
            case eSaleState.Sale:
                break;
            case eSaleState.Event:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(121, 43, 139);
                ribonTxt.text = SSLocalization.Format("costume", 55); 
                break;
            case eSaleState.DC:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(248, 88, 29);
                ribonTxt.text = SSLocalization.Format("costume", 52, dcProduct.dcRate);

                time.gameObject.SetActive(true);
                // DC items count down their remaining seconds. At zero, the discount entry is
                // removed, this icon is rebuilt, and the selected icon is clicked again with
                // selectCostume cleared, so the preview refreshes as a new selection.
                costumeTimers[obj] = StartCoroutine(LimitTimer(time, dcProduct.remainTimes, delegate()
                {
                    Costume_EnterShopResult.dcProducts.Remove(dcProduct);
                    selectCostume = new SkinList();
                    SetCostumeObj(obj, costume);
                    EventDelegate.Execute(selectCostumeObj.GetComponent<UIButton>().onClick);
                }));
                break;
            case eSaleState.Hot:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(223, 239, 106);
                ribonTxt.text = SSLocalization.Format("costume", 23);
                break;
            case eSaleState.Limit:
                // The limited-time ribbon and timer appear only while the costume is not owned. On
                // expiry, the costume's time-limited entry is removed from TLPrdList before the
                // icon is rebuilt.
                if (costumeArticle == null)
                {
                    ribon.gameObject.SetActive(true);
                    ribon.color = DefineClass.getColor(163, 231, 251);
                    ribonTxt.text = SSLocalization.Format("costume", 24);

                    time.gameObject.SetActive(true);
                    costumeTimers[obj] = StartCoroutine(LimitTimer(time, saleInfo.remainTimeSecs, delegate()
                    {
                        Costume_EnterShopResultParameter.CommonTimeLimitProduct TLProduct = Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == costume.cosidx);
                        Costume_EnterShopResult.TLPrdList.Remove(TLProduct);
                        selectCostume = new SkinList();
                        SetCostumeObj(obj, costume);
                        EventDelegate.Execute(selectCostumeObj.GetComponent<UIButton>().onClick);
                    }));
                }
                break;
            case eSaleState.New:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(251, 194, 92);
                ribonTxt.text = SSLocalization.Format("costume", 22);
                break;
            case eSaleState.NotForSale:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(163, 40, 40);
                ribonTxt.text = SSLocalization.Format("costume", 25);
                break;
        }

        // Computed for the selected hero, so the same costume can read Wear for one hero and
        // Retention for another.
        eProductState productState = GetCostumeProductState(costume);

        if (productState != eProductState.Wear)
        {
            icon.gameObject.SetActive(false);
        }

        switch (productState)
        {
            case eProductState.Wear:
                state.gameObject.SetActive(true);
                state.text = SSLocalization.Format("costume", 21);
                underBack.color = DefineClass.getColor(103, 197, 100);
                break;

            case eProductState.Retention:
                state.gameObject.SetActive(true);
                state.text = SSLocalization.Format("costume", 20);
                underBack.color = DefineClass.getColor(255, 234, 114);
                break;

            case eProductState.NotForSale:
                state.gameObject.SetActive(true);
                state.text = SSLocalization.Format("costume", 19);
                underBack.color = DefineClass.getColor(236, 95, 78);
                break;

            case eProductState.Sale:
                price.gameObject.SetActive(true);
                UILabel dia = price.FindChild("dia").GetComponent<UILabel>();
                UILabel ruby = price.FindChild("ruby").GetComponent<UILabel>();
                dia.gameObject.SetActive(false);
                ruby.gameObject.SetActive(false);

                // Discounted prices replace the regular ones when a DC entry exists. Only
                // currencies with a cost above 0 are shown, and the price grid is repositioned so
                // the visible labels close up.
                if(dcProduct == null)
                {
                    if (product.dia_cost > 0)
                    {
                        dia.gameObject.SetActive(true);
                        dia.text = product.dia_cost.ToString();
                    }
                    if (product.ruby_cost > 0)
                    {
                        ruby.gameObject.SetActive(true);
                        ruby.text = product.ruby_cost.ToString();
                    }
                }
                else
                {
                    if (dcProduct.dia_cost > 0)
                    {
                        dia.gameObject.SetActive(true);
                        dia.text = dcProduct.dia_cost.ToString();
                    }
                    if (dcProduct.ruby_cost > 0)
                    {
                        ruby.gameObject.SetActive(true);
                        ruby.text = dcProduct.ruby_cost.ToString();
                    }
                }

                price.GetComponent<UIGrid>().Reposition();
                underBack.color = DefineClass.getColor(246, 168, 70);
                break;

            case eProductState.Event:
                state.gameObject.SetActive(true);
                state.text = SSLocalization.Format("costume", 58);
                underBack.color = DefineClass.getColor(236, 95, 78);
                break;
        }

        GameObject select = trans.FindChild("select").gameObject;
        select.SetActive(false);

        UIButton btn = trans.GetComponent<UIButton>();
        // First click selects and previews the costume; a second click on the selected costume
        // acts on it according to the product state captured when the icon was built. The hide
        // button is refreshed on every click.
        EventDelegate.Set(btn.onClick, delegate()
        {
            InitCostumeHidBtn(costume);

            if (selectCostume.Equals(costume))
            {
                switch (productState)
                {
                    case eProductState.Sale:        // 구매
                        string saleTxt = string.Empty;
                        // Confirmation text: awakened costumes (nAwaken 1) use their own wording.
                        // Either wording is replaced by a package message carrying the package's
                        // dcRate when the costume belongs to any shop package.
                        if (selectCostume.nAwaken != 1)
                        {
                            saleTxt = SSLocalization.Format("Shop", 39, costume.name);
                            if (Costume_EnterShopResult != null && Costume_EnterShopResult.packages != null)
                            {
                                for (int i = 0; i < Costume_EnterShopResult.packages.Count; ++i)
                                {
                                    if (Costume_EnterShopResult.packages[i].products.Exists(x => x.cosidx == costume.cosidx))
                                    {
                                        saleTxt = SSLocalization.Format("costume", 54, costume.name, Costume_EnterShopResult.packages[i].dcRate);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            saleTxt = SSLocalization.Format("costume", 61, costume.name);
                            if (Costume_EnterShopResult != null && Costume_EnterShopResult.packages != null)
                            {
                                for (int i = 0; i < Costume_EnterShopResult.packages.Count; ++i)
                                {
                                    if (Costume_EnterShopResult.packages[i].products.Exists(x => x.cosidx == costume.cosidx))
                                    {
                                        saleTxt = SSLocalization.Format("costume", 62, costume.name, Costume_EnterShopResult.packages[i].dcRate);
                                        break;
                                    }
                                }
                            }
                        }

                        /// 할인적용 팝업 체크.
                        if (Costume_EnterShopResult.saleBuff != null && Costume_EnterShopResult.saleBuff.remainTimes > 0)
                        {
                            bCostumeSaleSystemFirstVisit = false;

                            int diaCost = 0;
                            int rubyCost = 0;

                            // Base costs come from the DC entry only when the sale state is DC;
                            // otherwise the regular product's costs are used.
                            if(saleState == eSaleState.DC)
                            {
                                diaCost = dcProduct.dia_cost;
                                rubyCost = dcProduct.ruby_cost;
                            }
                            else
                            {
                                diaCost = product.dia_cost;
                                rubyCost = product.ruby_cost;
                            }

                            float DiaCost = 0.0f;
                            // Buff price is cost minus dcRate percent of cost, kept as float. For
                            // example, 300 dia at dcRate 20 gives 300 - 300 × 0.2 = 240, and this
                            // 240 is what is compared against the player's cash.
                            DiaCost = (diaCost - ((int)diaCost * ((float)Costume_EnterShopResult.saleBuff.dcRate * 0.01f)));
                            float RubyCost = 0.0f;
                            RubyCost = (rubyCost - ((int)rubyCost * ((float)Costume_EnterShopResult.saleBuff.dcRate * 0.01f)));

                            PopupManager.instance.MakeCostumeSaleBuffOkClrPopup(saleTxt,
                                DiaCost,
                                RubyCost,
                                Costume_EnterShopResult.saleBuff.dcRate,
                                delegate()
                                {
                                    // Dia shortage is checked first and offers a way to the dia
                                    // store through SelectDiaBtn; ruby shortage only shows a
                                    // notice. Either case sends nothing.
                                    if (DiaCost > _uiController._FinaceObject._Finance.cash)
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OKCLR
                                                            , SSLocalization.Get("arenaReady", 13) // 다이아 부족
                                                            , SelectDiaBtn);

                                        Debug.Log("다이아 부족.");
                                        return;
                                    }
                                    else if (RubyCost > _uiController._FinaceObject._Finance.ruby)
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OK
                                                            , SSLocalization.Get("Shop", 149) // 루비가 부족합니다.
                                                            , null);
                                        Debug.Log("루비 부족.");
                                        return;
                                    }

                                packet.Clear();
                                Costume_BuyCommonProductRequestParameter param = new Costume_BuyCommonProductRequestParameter();
                                param.ctoken = NetworkCS.UserAccount.ctoken;
                                param.version = ApplicationData.GameVersion;
                                param.langCode = ApplicationData.language;
                                param.sessionKey = ApplicationData.Sessionkey;
                                param.countryCode = ApplicationData.ClientLanguage;
                                param.saleInfo = saleInfo;
                                param.buyWhat = product;
                                param.bSaleBuff = true;                                                                      
                                packet.Add(param);

                                // The reply is stored by RevDelegate, and NetworkRev waits for it
                                // and then applies the purchase.
                                NetworkCS.instance.Connect(PacketType.Costume_BuyCommonProductRequestParameter, packet, RevDelegate);
                                StartCoroutine(NetworkRev(PacketType.Costume_BuyCommonProductRequestParameter));
                        });

                            return;
                        }
                        /// 할인적용 팝업 체크.
                        /// 
                        bCostumeSaleSystemFirstVisit = true;


                        PopupManager.instance.MakePopup(PopupType.OKCLR
                                        , saleTxt
                                        , delegate ()
                                        {
                                            int diaCost = 0;
                                            int rubyCost = 0;

                                            // Same cost choice as the buff path, but the costs are
                                            // compared unreduced, and the request carries
                                            // bSaleBuff false.
                                            if (saleState == eSaleState.DC)
                                            {
                                                diaCost = dcProduct.dia_cost;
                                                rubyCost = dcProduct.ruby_cost;
                                            }
                                            else
                                            {
                                                diaCost = product.dia_cost;
                                                rubyCost = product.ruby_cost;
                                            }
                                            
                                            if (diaCost > _uiController._FinaceObject._Finance.cash)
                                            {
                                                PopupManager.instance.MakePopup(PopupType.OKCLR
                                                                    , SSLocalization.Get("arenaReady", 13) // 다이아 부족
                                                                    , SelectDiaBtn);

                                                Debug.Log("다이아 부족.");
                                                return;
                                            }
                                            else if (rubyCost > _uiController._FinaceObject._Finance.ruby)
                                            {
                                                PopupManager.instance.MakePopup(PopupType.OK
                                                                    , SSLocalization.Get("Shop", 149) // 루비가 부족합니다.
                                                                    , null);
                                                Debug.Log("루비 부족.");
                                                return;
                                            }

                                            packet.Clear();
                                            Costume_BuyCommonProductRequestParameter param = new Costume_BuyCommonProductRequestParameter();
                                            param.ctoken = NetworkCS.UserAccount.ctoken;
                                            param.version = ApplicationData.GameVersion;
                                            param.langCode = ApplicationData.language;
                                            param.sessionKey = ApplicationData.Sessionkey;
                                            param.countryCode = ApplicationData.ClientLanguage;
                                            param.saleInfo = saleInfo;
                                            param.buyWhat = product;
                                            param.bSaleBuff = false;                                            
                                            packet.Add(param);

                                            NetworkCS.instance.Connect(PacketType.Costume_BuyCommonProductRequestParameter, packet, RevDelegate);
                                            StartCoroutine(NetworkRev(PacketType.Costume_BuyCommonProductRequestParameter));
                                        });

                        break;

                    case eProductState.NotForSale:  // 판매종료
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 31), null);
                        break;

                    case eProductState.Event:  // 이벤트
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 59), null);
                        break;

                    case eProductState.Wear:    // 해제
                        break;

                    case eProductState.Retention:   // 착용
                        // Equipping needs at least one wearable hero; when there is none, only a
                        // notice popup is shown.
                        if (wearableHeroList.Count > 0)
                        {
                            // Choosing the basic skin is sent as an unequip for the selected
                            // hero's manidx, which puts the hero back in its basic look.
                            if (costume.type == eSkinType.basic)
                            {
                                packet.Clear();
                                Costume_UnEquipRequestParameter param = new Costume_UnEquipRequestParameter();
                                param.ctoken = NetworkCS.UserAccount.ctoken;
                                param.version = ApplicationData.GameVersion;
                                param.langCode = ApplicationData.language;
                                param.sessionKey = ApplicationData.Sessionkey;
                                param.countryCode = ApplicationData.ClientLanguage;
                                List<Numeric64> manidxList = new List<Numeric64>();
                                manidxList.Add(new Numeric64(selectHero.manidx));
                                param.heromanidxList = manidxList;
                                packet.Add(param);

                                NetworkCS.instance.Connect(PacketType.Costume_UnEquipRequestParameter, packet, RevDelegate);
                                StartCoroutine(NetworkRev(PacketType.Costume_UnEquipRequestParameter));
                            }
                            else
                            {
                                if (costume.nAwaken == 1)
                                {
                                    // Awakened costumes are equipped only on heroes whose grade is
                                    // at least GameConstraints.AwakenCostumeEquipGrade; lower
                                    // grades get a notice naming the costume.
                                    if (TableManagerCS.instance.HeroTable.GetGrade(selectHero.idx) >= GameConstraints.AwakenCostumeEquipGrade)
                                    {
                                        packet.Clear();
                                        Costume_EquipRequestParameter param = new Costume_EquipRequestParameter();
                                        param.ctoken = NetworkCS.UserAccount.ctoken;
                                        param.version = ApplicationData.GameVersion;
                                        param.langCode = ApplicationData.language;
                                        param.sessionKey = ApplicationData.Sessionkey;
                                        param.countryCode = ApplicationData.ClientLanguage;
                                        param.hero_manidx = selectHero.manidx;
                                        // Uses the owned article's manidx. The Retention state for
                                        // a non-basic skin comes only from ownership, so the
                                        // article was found when the icon was built.
                                        param.costume_manidx = costumeArticle.manidx;
                                        packet.Add(param);

                                        NetworkCS.instance.Connect(PacketType.Costume_EquipRequestParameter, packet, RevDelegate);
                                        StartCoroutine(NetworkRev(PacketType.Costume_EquipRequestParameter));
                                    }
                                    else
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 60, costume.name), null);
                                    }
                                }
                                else
                                {
                                    packet.Clear();
                                    Costume_EquipRequestParameter param = new Costume_EquipRequestParameter();
                                    param.ctoken = NetworkCS.UserAccount.ctoken;
                                    param.version = ApplicationData.GameVersion;
                                    param.langCode = ApplicationData.language;
                                    param.sessionKey = ApplicationData.Sessionkey;
                                    param.countryCode = ApplicationData.ClientLanguage;
                                    param.hero_manidx = selectHero.manidx;
                                    param.costume_manidx = costumeArticle.manidx;
                                    packet.Add(param);

                                    NetworkCS.instance.Connect(PacketType.Costume_EquipRequestParameter, packet, RevDelegate);
                                    StartCoroutine(NetworkRev(PacketType.Costume_EquipRequestParameter));
                                }
                            }
                        }
                        else
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 33), null);
                        }
                        break;
                }
            }
            else
            {
                // Moves the highlight from the previously selected icon to this one, stores the
                // selection, and refreshes the model and info panel.
                if (selectCostumeObj != null)
                {
                    selectCostumeObj.transform.FindChild("select").gameObject.SetActive(false);
                }

                selectCostume = costume;
                selectCostumeObj = obj;

                select.SetActive(true);
                SetModelViewer();
            }
        });
    }
    #endregion

    #region 모델뷰 초기화
    void SetModelViewer()
    {
        // Shows the model on the selected hero, or on the group's representative hero when none is
        // selected.
        int idx = selectHero.idx == 0 ? TableManagerCS.instance.CostumeListTable.GetRepresentationHero(costumeGroup) : selectHero.idx;
        ModelViewUI.MakeCostumeModel(idx, selectCostume.cosidx);

        // update costume info
        Transform t = CostumeInfoPanel.transform;

        CostumeArticle costumeInfo = costumeList.Find(row => row.cosidx == selectCostume.cosidx);
        bool bHas = false;
        if (costumeInfo == null)
        {
            costumeInfo = new CostumeArticle();
            costumeInfo.cosidx = selectCostume.cosidx;
        }
        else
        {
            bHas = true;
        }

        t.FindChild("powerup").gameObject.SetActive(false);
        t.FindChild("option").gameObject.SetActive(false);
        t.FindChild("help").gameObject.SetActive(false);

        // Only real costumes (not basic skins) show stats, the help button and the buy button. For
        // basic skins only the name is set.
        if (selectCostume.type == eSkinType.costume)
        {
            UIButton powerBtn = t.FindChild("powerup").GetComponent<UIButton>();
            t.FindChild("option").gameObject.SetActive(true);
            t.FindChild("help").gameObject.SetActive(true);

            CostumeStatDesc costumeStat = TableManagerCS.instance.CostumeStatTable.GetCostumeStat(costumeInfo.cosidx, costumeInfo.en_lv);
            CostumeStatDesc maxStat = TableManagerCS.instance.CostumeStatTable.GetCostumeMaxStat(costumeInfo.cosidx);

            UIGrid statGrid = t.FindChild("option/Grid").GetComponent<UIGrid>();
            for (int i = 0; i < statGrid.transform.childCount; i++)
            {
                statGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            t.FindChild("name").GetComponent<UILabel>().text = selectCostume.name;

            // Owned costumes show stats for their current en_lv against the max. Unowned ones show
            // max stats and get the buy button in the powerup slot.
            if (bHas)
            {
                powerBtn.gameObject.SetActive(false);

                SetCostumeStat(statGrid, costumeStat, maxStat);
            }
            else
            {
                powerBtn.gameObject.SetActive(true);

                SetCostumeStat(statGrid, maxStat, maxStat);

                // Same lookup as SetCostumeObj: common product first, then the time-limited
                // product with its own sale schedule.
                CostumeSaleProduct product = Costume_EnterShopResult.commonProducts.Find(row => row.cosidx == selectCostume.cosidx);     // 일반상품처리
                CostumeSaleEventSchedule saleInfo = Costume_EnterShopResult.commonSaleInfo;

                if (product == null)
                {
                    Costume_EnterShopResultParameter.CommonTimeLimitProduct TLProduct = Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == selectCostume.cosidx);
                    
                    if (TLProduct != null)
                    {
                        product = TLProduct.product;
                        saleInfo = TLProduct.saleInfo;
                    }
                }
                CostumeCommonDCSale dcProduct = Costume_EnterShopResult.dcProducts.Find(row => row.cosidx == selectCostume.cosidx);    // 할인상품처리

                powerBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("costume", 12);
                EventDelegate.Set(powerBtn.onClick, delegate()
                {
                    // The state is re-read at click time, so a costume whose sale ended after the
                    // panel was drawn is refused with a notice.
                    if (GetCostumeProductState(selectCostume) == eProductState.NotForSale)
                    {
                        Debug.Log("판매종료된 코스튬");
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 31), null);
                        return;
                    }
					else if (GetCostumeProductState(selectCostume) == eProductState.Event)
					{
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 59), null);
						return;
					}

                    string saleTxt = string.Empty;
                    if (selectCostume.nAwaken != 1)
                    {
                        saleTxt = SSLocalization.Format("Shop", 39, selectCostume.name);
                        if (Costume_EnterShopResult != null && Costume_EnterShopResult.packages != null)
                        {
                            for (int i = 0; i < Costume_EnterShopResult.packages.Count; ++i)
                            {
                                if (Costume_EnterShopResult.packages[i].products.Exists(x => x.cosidx == selectCostume.cosidx))
                                {
                                    saleTxt = SSLocalization.Format("costume", 54, selectCostume.name, Costume_EnterShopResult.packages[i].dcRate);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        saleTxt = SSLocalization.Format("costume", 61, selectCostume.name);
                        if (Costume_EnterShopResult != null && Costume_EnterShopResult.packages != null)
                        {
                            for (int i = 0; i < Costume_EnterShopResult.packages.Count; ++i)
                            {
                                if (Costume_EnterShopResult.packages[i].products.Exists(x => x.cosidx == selectCostume.cosidx))
                                {
                                    saleTxt = SSLocalization.Format("costume", 62, selectCostume.name, Costume_EnterShopResult.packages[i].dcRate);
                                    break;
                                }
                            }
                        }
                    }

                    if (Costume_EnterShopResult.saleBuff != null && Costume_EnterShopResult.saleBuff.remainTimes > 0)
                    {
                        bCostumeSaleSystemFirstVisit = false;

                        // Unlike the grid's buy path, each DC cost replaces the regular cost only
                        // when that DC cost is above 0. For example, a DC entry with dia 200 and
                        // ruby 0 on a product costing 300 dia and 50 ruby gives 200 dia and 50
                        // ruby.
                        int diaCost = product.dia_cost;
                        int rubyCost = product.ruby_cost;

                        if (dcProduct != null)
                        {
                            if (dcProduct.dia_cost > 0)
                            {
                                diaCost = dcProduct.dia_cost;
                            }
                            if (dcProduct.ruby_cost > 0)
                            {
                                rubyCost = dcProduct.ruby_cost;
                            }
                        }

                        float DiaCost = 0.0f;
                        // Same percentage reduction as the grid's buff path: 200 dia at dcRate 10
                        // becomes 180.
                        DiaCost = (diaCost - ((int)diaCost * ((float)Costume_EnterShopResult.saleBuff.dcRate * 0.01f)));
                        float RubyCost = 0.0f;
                        RubyCost = (rubyCost - ((int)rubyCost * ((float)Costume_EnterShopResult.saleBuff.dcRate * 0.01f)));

                        PopupManager.instance.MakeCostumeSaleBuffOkClrPopup(saleTxt,
                            DiaCost,
                            RubyCost,
                            Costume_EnterShopResult.saleBuff.dcRate,
                            delegate()
                            {
                                if (DiaCost > _uiController._FinaceObject._Finance.cash)
                            {
                                PopupManager.instance.MakePopup(PopupType.OKCLR
                                                , SSLocalization.Get("arenaReady", 13) // 다이아 부족
                                                , SelectDiaBtn);

                                Debug.Log("다이아 부족.");
                                return;
                            }
                            else if (RubyCost > _uiController._FinaceObject._Finance.ruby)
                            {
                                PopupManager.instance.MakePopup(PopupType.OK
                                                    , SSLocalization.Get("Shop", 149) // 루비가 부족합니다.
                                                    , null);
                                Debug.Log("루비 부족.");
                                return;
                            }

                            packet.Clear();
                            Costume_BuyCommonProductRequestParameter param = new Costume_BuyCommonProductRequestParameter();
                            param.ctoken = NetworkCS.UserAccount.ctoken;
                            param.version = ApplicationData.GameVersion;
                            param.langCode = ApplicationData.language;
                            param.sessionKey = ApplicationData.Sessionkey;
                            param.countryCode = ApplicationData.ClientLanguage;
                            param.saleInfo = saleInfo;
                            param.buyWhat = product;
                            param.bSaleBuff = true;                            
                            packet.Add(param);

                            NetworkCS.instance.Connect(PacketType.Costume_BuyCommonProductRequestParameter, packet, RevDelegate);
                            StartCoroutine(NetworkRev(PacketType.Costume_BuyCommonProductRequestParameter));
                        });
                        return;
                    }
                    /// 할인적용 팝업 체크.
                    /// 
                    bCostumeSaleSystemFirstVisit = true;

                    PopupManager.instance.MakePopup(PopupType.OKCLR
                                    , saleTxt
                                    , delegate ()
                                    {
                                        int diaCost = product.dia_cost;
                                        int rubyCost = product.ruby_cost;

                                        if (dcProduct != null)
                                        {
                                            if (dcProduct.dia_cost > 0)
                                            {
                                                diaCost = dcProduct.dia_cost;
                                            }
                                            if (dcProduct.ruby_cost > 0)
                                            {
                                                rubyCost = dcProduct.ruby_cost;
                                            }
                                        }
                                        
                                        if (diaCost > _uiController._FinaceObject._Finance.cash)
                                        {
                                            PopupManager.instance.MakePopup(PopupType.OKCLR
                                                                , SSLocalization.Get("arenaReady", 13) // 다이아 부족
                                                                , SelectDiaBtn);

                                            Debug.Log("다이아 부족.");
                                            return;
                                        }
                                        else if (rubyCost > _uiController._FinaceObject._Finance.ruby)
                                        {
                                            PopupManager.instance.MakePopup(PopupType.OK
                                                                , SSLocalization.Get("Shop", 149) // 루비가 부족합니다.
                                                                , null);
                                            Debug.Log("루비 부족.");
                                            return;
                                        }

                                        packet.Clear();
                                        Costume_BuyCommonProductRequestParameter param = new Costume_BuyCommonProductRequestParameter();
                                        param.ctoken = NetworkCS.UserAccount.ctoken;
                                        param.version = ApplicationData.GameVersion;
                                        param.langCode = ApplicationData.language;
                                        param.sessionKey = ApplicationData.Sessionkey;
                                        param.countryCode = ApplicationData.ClientLanguage;
                                        param.saleInfo = saleInfo;
                                        param.buyWhat = product;
                                        param.bSaleBuff = false;                                        
                                        packet.Add(param);

                                        NetworkCS.instance.Connect(PacketType.Costume_BuyCommonProductRequestParameter, packet, RevDelegate);
                                        StartCoroutine(NetworkRev(PacketType.Costume_BuyCommonProductRequestParameter));
                                    });
                });

                // Starts the costume setting tutorial the first time an unowned costume's info is
                // shown, as long as CheckTutorial reports it has not been done.
                if (!TutorialManager.instance.CheckTutorial(TutorialID.CostumeTutorial_Setting))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.CostumeTutorial_Setting, null);
                }
            }
        }
        else
        {
            t.FindChild("name").GetComponent<UILabel>().text = string.Format("{0}", selectCostume.name);
        }

        UIButton help = t.FindChild("help").GetComponent<UIButton>();
        // Help text depends on whether the selected costume is owned; bHas is captured when the
        // panel is built.
        EventDelegate.Set(help.onClick, delegate()
        {
            if (bHas)
            {
                PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("costume", 42));
            }
            else
            {
                PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("costume", 41));
            }
        });
    }
    #endregion

    /// <summary>
    /// Runs the action once, waits 0.3 seconds, and then runs it every frame until the coroutine is
    /// stopped.
    /// </summary>
    IEnumerator LongPress(voidDelegate update)
    {
        update();
        yield return new WaitForSeconds(0.3f);
        while (true)
        {
            update();
            yield return null;
        }
    }

    #region 강화 단계 계산
    /// <summary>
    /// Spends upPoint across enhancement levels starting at en_lv and en_exp. It returns the stat
    /// of the level reached and gives back the leftover progress and the gold cost. A needPoint of
    /// 0 marks the top level and stops the loop.
    /// </summary>
    ServerCommon.DataTables.CostumeStatDesc GetNextStat(int upPoint, CostumeArticle costumeInfo, CostumeStatDesc curStat, out int RemainPoint, out int costGold)
    {
        int grade = costumeInfo.en_lv;
        int remainPoint = upPoint;
        int exp = costumeInfo.en_exp;
        ServerCommon.DataTables.CostumeStatDesc stat = TableManagerCS.instance.CostumeStatTable.GetCostumeStat(costumeInfo.cosidx, grade);
        costGold = 0;

        // Trace: en_lv 2 with exp 30, level 2 needPoint 100 at 10 gold, level 3 needPoint 120 at
        // 12 gold, upPoint 150. The first pass costs 70 × 10 = 700 and leaves 80 at level 3. The
        // loop then stops, giving RemainPoint 80 and gold 700 + 80 × 12 = 1660.
        while (stat.needPoint != 0 && remainPoint >= stat.needPoint - exp)
        {
            costGold += (stat.needPoint - exp) * stat.costGoldPerPoint;
            remainPoint -= (stat.needPoint - exp);
            grade++;
            exp = 0;
            stat = TableManagerCS.instance.CostumeStatTable.GetCostumeStat(costumeInfo.cosidx, grade);
        }

        // Existing exp is added back only when no level was gained. For example, upPoint 50 from
        // exp 30 gives RemainPoint 80 and gold 500.
        RemainPoint = remainPoint + exp;
        costGold += remainPoint * stat.costGoldPerPoint;

        return stat;
    }
    #endregion

    #region 강화단계에 따른 스텟 증가량 표시(공 방 체 이속 버프스텟 표시 애니 포함)
    /// <summary>
    /// Fills at most three slots, in the order attack, defense, health, attack speed, move speed. A
    /// stat is included when maxStat has it above 0, and its value is shown from stat. For example,
    /// a max stat with only defense and move speed fills slot 0 with defense and slot 1 with move
    /// speed.
    /// </summary>
    void SetCostumeStat(UIGrid grid, CostumeStatDesc stat, CostumeStatDesc maxStat)
    {
        int idx = 0;
        // Slots are children of the grid taken by position, so the grid needs at least three
        // children. SetModelViewer hides all of them beforehand, so unused slots stay hidden.
        if (maxStat.atkRate > 0 && idx < 3)       //(50대 미만)+단계당 {0}% 공격력 증가
        {
            UISprite spt = grid.transform.GetChild(idx).GetComponent<UISprite>();
            spt.gameObject.SetActive(true);
            UILabel txt = spt.transform.GetChild(0).GetComponent<UILabel>();
            spt.spriteName = "support_attack_i";
            spt.MakePixelPerfect();
            txt.text = string.Format("+{0}%", stat.atkRate);
            idx++;
        }

        if (maxStat.defRate > 0 && idx < 3)       //(50대 미만)+단계당 {0}% 방어력 증가
        {
            UISprite spt = grid.transform.GetChild(idx).GetComponent<UISprite>();
            spt.gameObject.SetActive(true);
            UILabel txt = spt.transform.GetChild(0).GetComponent<UILabel>();
            spt.spriteName = "support_protection_i";
            spt.MakePixelPerfect();
            txt.text = string.Format("+{0}%", stat.defRate);
            idx++;
        }

        if (maxStat.hpRate > 0 && idx < 3)        //(50대 미만)+단계당 {0}% 생명력 증가
        {
            UISprite spt = grid.transform.GetChild(idx).GetComponent<UISprite>();
            spt.gameObject.SetActive(true);
            UILabel txt = spt.transform.GetChild(0).GetComponent<UILabel>();
            spt.spriteName = "support_strength_i";
            spt.MakePixelPerfect();
            txt.text = string.Format("+{0}%", stat.hpRate);
            idx++;
        }

        if (maxStat.atkSPD > 0 && idx < 3)        //(50대 미만)+단계당 {0}% 공격속도 증가
        {
            UISprite spt = grid.transform.GetChild(idx).GetComponent<UISprite>();
            spt.gameObject.SetActive(true);
            UILabel txt = spt.transform.GetChild(0).GetComponent<UILabel>();
            spt.spriteName = "support_ATK_speed_i";
            spt.MakePixelPerfect();
            txt.text = string.Format("+{0}%", stat.atkSPD);
            idx++;
        }

        if (maxStat.movSPD > 0 && idx < 3)        //(50대 미만)+단계당 {0}% 이동속도 증가
        {
            UISprite spt = grid.transform.GetChild(idx).GetComponent<UISprite>();
            spt.gameObject.SetActive(true);
            UILabel txt = spt.transform.GetChild(0).GetComponent<UILabel>();
            spt.spriteName = "support_mobility_i";
            spt.MakePixelPerfect();
            txt.text = string.Format("+{0}%", stat.movSPD);
            idx++;
        }

        grid.Reposition();
    }
    #endregion

    #region 코스튬 판매타입 구분을 위한 수치
    /// <summary>
    /// Only Basic is checked by the grid sort; the other values pick the ribbon in SetCostumeObj
    /// and feed GetCostumeProductState. Their order is not compared anywhere.
    /// </summary>
    enum eSaleState
    {
        Basic,      // 잠김
        Sale,       // 판매중
        Hot,        // 인기
        Limit,      // 기간한정
        New,        // new
        DC,         // 할인
        Event,      // 이벤트
        NotForSale  // 판매종료
    }
    #endregion

    #region 코스튬 UI 판매, Lock 등등을 위한 SaleType 설정 function
    /// <summary>
    /// Priority when a costume appears in several shop lists: basic skin, event flag, discount,
    /// new, popular, time-limited, common, otherwise not for sale. For example, a costume in both
    /// newProducts and commonProducts is reported as New.
    /// </summary>
    eSaleState GetSaleState(SkinList costume)
    {
        if (costume.type == eSkinType.basic)
        {
            return eSaleState.Basic;
        }
        else
        {
			if (costume.nEvent == 1)
			{
				return eSaleState.Event;
			}
			else
			{
				if (Costume_EnterShopResult.dcProducts.Find(row => row.cosidx == costume.cosidx) != null)
				{
					return eSaleState.DC;
				}
				else if (Costume_EnterShopResult.newProducts.Find(row => row.value == costume.cosidx) != null)
				{
					return eSaleState.New;
				}
				else if (Costume_EnterShopResult.popularProducts.Find(row => row.value == costume.cosidx) != null)
				{
					return eSaleState.Hot;
				}
				else if (Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == costume.cosidx) != null)
				{
					return eSaleState.Limit;
				}
				else if (Costume_EnterShopResult.commonProducts.Find(row => row.cosidx == costume.cosidx) != null)
				{
					return eSaleState.Sale;
				}
				else
				{
					return eSaleState.NotForSale;
				}
			}
        }
    }
    #endregion

    #region 코스튬 판매 구분을 위한 Enum 수치
    /// <summary>
    /// Declaration order is the sort order of non-basic skins in the costume grid.
    /// </summary>
    enum eProductState
    {
        Wear,       // 착용중
        Retention,  // 소유중
        Sale,       // 판매중
        NotForSale,  // 판매종료
        Event
    }
    #endregion

    #region 코스튬 판매 상태별 GetSaleState Function 통해서 가져와 할당
    /// <summary>
    /// Ownership beats sale status. The basic skin is Wear when the selected hero has no costume
    /// (cosmanidx 0) and Retention otherwise. An owned costume is Wear only when its manidx equals
    /// the hero's cosmanidx. Unowned costumes map NotForSale and Event through, and every other
    /// sale state becomes Sale.
    /// </summary>
    eProductState GetCostumeProductState(SkinList currentCostumeSkin)
    {
        CostumeArticle myCostume = costumeList.Find(row => row.cosidx == currentCostumeSkin.cosidx);
        eSaleState saleState = GetSaleState(currentCostumeSkin);
        eProductState result = eProductState.NotForSale;

        if (currentCostumeSkin.type == eSkinType.basic)
        {
            // 기본 코스튬
            // 착용중이 아닐 때 착용중 처리
            if (selectHero.cosmanidx == 0)
            {
                result = eProductState.Wear;
            }
            else
            {
                result = eProductState.Retention;
            }
        }
        else if (myCostume != null)
        {
            // 소유중인 치장
            // 착용중이 아닐 때 착용중 처리
            if (selectHero.cosmanidx == myCostume.manidx)
            {
                result = eProductState.Wear;
            }
            else
            {
                result = eProductState.Retention;
            }
        }
        else if (saleState == eSaleState.NotForSale)
        {
            result = eProductState.NotForSale;
        }
		else if (saleState == eSaleState.Event)
		{
			result = eProductState.Event;
		}
		else
        {
            result = eProductState.Sale;
        }

        return result;
    }

    /// <summary>
    /// Cached after the first call. It comes from the store passed to SetSelectCostumeIdx, or else
    /// the component is added to a scene object found by name.
    /// </summary>
    CostumeTopUI GetCostumeTopUI()
    {
        if (costumeTopUI == null)
        {
            if (tCostumeStore != null)
            {
                costumeTopUI = tCostumeStore.GetComponent<CostumeTopUI>();
            }
            else
            {
                costumeTopUI = GameObject.Find("New_Costume2(Clone)").AddComponent<CostumeTopUI>();
            }
        }

        return costumeTopUI;
    }
    #endregion

    /// <summary>
    /// Counts down whole seconds by summing Time.deltaTime. The label shows days and hours, hours
    /// and minutes, or minutes and seconds: 90061 s shows 1 day 1 hour, and 3725 s shows 1 hour 2
    /// minutes. At zero the optional callback runs.
    /// </summary>
    IEnumerator LimitTimer(UILabel label, int time, voidDelegate d = null)
    {
        float seconds = 0;
        // The do-while shows the label once even when time starts at 0 or below; after one frame
        // the loop ends and the callback runs.
        do
        {
            TimeSpan span = new TimeSpan(0, 0, time);
            if (span.Days > 0)
            {
                label.text = SSLocalization.Format("costume", 27, span.Days, span.Hours);
            }
            else if (span.Hours > 0)
            {
                label.text = SSLocalization.Format("costume", 28, span.Hours, span.Minutes);
            }
            else
            {
                label.text = SSLocalization.Format("costume", 29, span.Minutes, span.Seconds);
            }
            yield return null;
            seconds += Time.deltaTime;
            // Subtracting one second, instead of resetting to zero, keeps the leftover fraction,
            // so frames longer than a second still lose only one second per frame.
            if (seconds >= 1.0f)
            {
                time -= 1;
                seconds -= 1.0f;
            }
        } while (0 < time);

        if (d != null)
        {
            d();
        }
    }

    #region 각종 뒤로가기 버튼, 다이아 추가 버튼 컨트롤
    public void InitTopUI()
    {
        // Shows the current cash and ruby balances. The chat button handler is replaced on every
        // call, so repeated calls never stack handlers.
        TopPanel.FindChild("Cash").GetComponent<UILabel>().text = string.Format("[b]{0}", _uiController._FinaceObject._Finance.cash);
        TopPanel.FindChild("Ruby").GetComponent<UILabel>().text = string.Format("[b]{0}", _uiController._FinaceObject._Finance.ruby);
        EventDelegate.Set(TopPanel.FindChild("ChatBtn").GetComponent<UIButton>().onClick, new EventDelegate(delegate()
        {
            _uiController.GoChat();
        }));

        // Runs the per-frame work once right away, so the hide-reply and sale-timer updates are
        // applied when the top UI is refreshed.
        Update();
    }

    public void SelectPowerupPointBtn()
    {
    }

    public void SelectGoldBtn()
    {
        // Before leaving for the gold store, the store position is restored from the tmp values.
        // The costume index is restored only when the screen was not opened from character detail;
        // in that case the character detail view is closed instead.
        if (_uiController.bCharactorDetailToCostume == false)
        {
            ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;
            ManagerCS.instance.costumeStoreCosIdx = ManagerCS.instance.tmpcostumeStoreCosIdx;
        }
        else
        {
            ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;

            _uiController.UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>().CloseBtn(false);
        }
        _uiController._FinaceObject.GoStoreGold();
    }

    public void SelectDiaBtn()
    {
        // Same restore-and-close steps as SelectGoldBtn, but it leads to the dia store. It is also
        // the OK action of the dia-shortage popups.
        if (_uiController.bCharactorDetailToCostume == false)
        {
            ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;
            ManagerCS.instance.costumeStoreCosIdx = ManagerCS.instance.tmpcostumeStoreCosIdx;
        }
        else
        {
            ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;

            _uiController.UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>().CloseBtn(false);
        }
        _uiController._FinaceObject.GoStoreDia();
    }
    #endregion

    #region 코스튬 구매후튜토리얼
    /// <summary>
    /// Called when the purchase-done popup closes: it shows the buy tutorial once, and later
    /// purchases open the sale-buff popup instead.
    /// </summary>
    void TutorialCostumeBuy()
    {
        if (TutorialManager.instance.CheckTutorial(TutorialID.CostumeTutorial_Buy) == false)
        {
            TutorialManager.instance.StartTutorial(TutorialID.CostumeTutorial_Buy, null);
        }
        else
        {
            OpenCostumeSaleBuffPopup();
        }
    }
    #endregion

    /// <summary>
    /// Destroys the object after the given delay in seconds.
    /// </summary>
    IEnumerator DestoryTimer(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        NGUITools.Destroy(obj);
    }

    private void RevDelegate(ref string param)
    {
        // Network callback. Storing a non-null string releases the NetworkRev loop waiting on it.
        revParam = param;
    }

    IEnumerator NetworkRev(ServerCommon.PacketType pType)
    {
        // Polls once per frame until the reply arrives; the reply is handled only when
        // NetworkCS.CheckNetworkError returns true.
        while (revParam == null)
        {
            yield return null;
        }

        if (NetworkCS.CheckNetworkError() == true)
        {
            switch (pType)
            {
                case PacketType.Costume_BuyCommonProductRequestParameter:
                    {
                        Costume_BuyCommonProductResultParameter param 
                            = JsonConvert.DeserializeObject<Costume_BuyCommonProductResultParameter>(revParam);

                        // Bought costumes are appended to the lobby list, and prevCostumeIdx
                        // points at the bought one.
                        for (int i = 0; i < param.sync_Costumes.Count; i++ )
                        {
                            _uiController.GetEnterLobby.costumeList.Add(param.sync_Costumes[i]);
                        }

                        costumeList = _uiController.GetEnterLobby.costumeList;
                        prevCostumeIdx = param.buyWhat.cosidx;

                        SkinList buyCostume = TableManagerCS.instance.CostumeListTable.FindSkinList(param.buyWhat.cosidx);
                        PopupManager.instance.MakePopup(PopupType.OKNONEBACK
                            , SSLocalization.Format("costume", 32, buyCostume.name)
                            , TutorialCostumeBuy
                            , TutorialCostumeBuy);

                        SkinList Costume = TableManagerCS.instance.CostumeListTable.FindSkinList(param.buyWhat.cosidx);
                        // selectCostume is cleared so the click below re-selects the refreshed
                        // icon as a preview, and is then set to the bought costume so the next
                        // click acts on it.
                        selectCostume = new SkinList();
                        SetCostumeObj(selectCostumeObj, Costume);
                        EventDelegate.Execute(selectCostumeObj.GetComponent<UIButton>().onClick);
                        selectCostume = Costume;

                        _uiController.GetCostume(param.sync_Costumes);
                        _uiController.GetEnterLobby.nCostumeShop_NewProduct = param.nCostumeShop_NewProduct;

                        _uiController.Costume_EnterShopResult.saleBuff = new CostumeSaleBuffInfo();
                        // The reply's buff replaces the stored one, and the lobby discount rate
                        // follows it (0 when the reply has no buff). InitSaleData then restarts or
                        // clears the countdown.
                        _uiController.Costume_EnterShopResult.saleBuff = param.saleBuff;

                        Costume_EnterShopResult.saleBuff = param.saleBuff;
                        _uiController.GetEnterLobby.costume_discount_rate = Costume_EnterShopResult.saleBuff != null ? Costume_EnterShopResult.saleBuff.dcRate : 0;

                        InitSaleData();

                        // When opened from a store, its listing is refreshed and re-sorted so the
                        // bought costume shows as owned there.
                        if (tCostumeStore != null)
                        {
                            tCostumeStore.InitStore();
                            tCostumeStore.CostumeHaveSort();
                        }
                    }

                    InitTopUI();
                    InitCostumeHidBtn(selectCostume);
                    break;

                case PacketType.Costume_EquipRequestParameter:
                    {
                        Costume_EquipResultParameter param 
                            = JsonConvert.DeserializeObject<Costume_EquipResultParameter>(revParam);

                        for (int i = 0; i < param.sync_heroes.Count; i++)
                        {
                            // Each synced hero replaces the entry with the same manidx in heroList
                            // and in the UI controller, and hero usage is recalculated each time.
                            heroList.Remove(heroList.Find(row => row.manidx == param.sync_heroes[i].manidx));
                            HeroCompanion hc = param.sync_heroes[i];
                            heroList.Add(hc);
                            _uiController.SetHero(hc.manidx, hc);
                            _uiController.ReCalcUseHero();
                        }

                        // sync_hero is the equipped hero. selectHero is reset first so
                        // InitHeroList's auto-click passes the already-selected check and rebuilds
                        // the costume grid for that hero.
                        sync_hero = param.sync_heroes.Find(row => row.manidx == param.hero_manidx);
                        selectHero = new HeroCompanion();
                        InitHeroList();
                        selectHero = sync_hero;
                    }
                    break;

                case PacketType.Costume_UnEquipRequestParameter:
                    {
                        Costume_UnEquipResultParameter param 
                            = JsonConvert.DeserializeObject<Costume_UnEquipResultParameter>(revParam);

                        for (int i = 0; i < param.sync_heroes.Count; i++)
                        {
                            heroList.Remove(heroList.Find(row => row.manidx == param.sync_heroes[i].manidx));
                            HeroCompanion hc = param.sync_heroes[i];
                            heroList.Add(hc);
                            _uiController.SetHero(hc.manidx, hc);
                            _uiController.ReCalcUseHero();
                        }

                        // Unequip affects only the selected hero, so only its icon is redrawn and
                        // clicked again; the reset selectHero lets that click rebuild the costume
                        // grid.
                        sync_hero = param.sync_heroes.Find(row => row.manidx == selectHero.manidx);
                        selectHero = new HeroCompanion();
                        SetHeroIconObj(selectHeroObj, sync_hero);
                        EventDelegate.Execute(selectHeroObj.GetComponent<UIButton>().onClick);
                        selectHero = sync_hero;
                    }
                    break;

                case PacketType.Costume_BuyEncPointRequestParameter:    // 보유 코스튬 강화 공격력 증가
                    {
                        Costume_BuyEncPointResultParameter param 
                            = JsonConvert.DeserializeObject<Costume_BuyEncPointResultParameter>(revParam);

                        ManagerCS.instance.UpdateActiveLimitInfo(pType, param.limit);

                        // Applies the synced finance and refreshes both the costume top UI and
                        // this screen's balances. The new point total is written into the powerup
                        // popup if it is open.
                        _uiController.GetEnterLobby.finance = param.sync_Finance;
                        GetCostumeTopUI().SetCostumFinance();

                        InitTopUI();

                        Popup powerupPopup = PopupManager.instance.GetPopup(PopupType.POWERUPCOSTUME);
                        if (powerupPopup != null)
                        {
                            powerupPopup.transform.FindChild("Camera/Panel/point").GetComponent<UILabel>().text = param.addPoint.ToString();
                        }

                        // 제한 정보 갱신
                        ManagerCS.instance.UpdateActiveLimitInfo(pType, param.limit);
                    }
                    break;
            }
        }

        // Cleared on every path, including errors, so the next request's NetworkRev starts waiting
        // afresh.
        revParam = null;
    }

    #region 코스튬 숨기기
    /// <summary>
    /// Shows or hides the hide toggle for a costume and binds its click to a visibility request.
    /// Ownership is checked against ManagerCS's costume list, not this screen's costumeList.
    /// </summary>
    void InitCostumeHidBtn(SkinList costume)
    {

        List<CostumeVisibleDesc> unvisibleCostumeList = ManagerCS.instance.MyCostumeUnvisiblelist;
        List<CostumeArticle> MyCostumeList = ManagerCS.instance.MyCostumeArticleList;

        if (costume == null)
        {
            return;
        }

        if (MyCostumeList == null)
        {
            return;
        }

        //소유하지 않은 코스튬 버튼을 숨김.
        if(MyCostumeList.Find(row=>row.cosidx == costume.cosidx) == null)
        {
            // Costumes the player does not own cannot be hidden, so the button is removed.
            CostumeHideBtn.gameObject.SetActive(false);
            return;
        }



        // When the unvisible list is null, the button is left as it was.
        if (unvisibleCostumeList != null)
        {
            // A costume not in the unvisible list is visible: the button shows its off state, and
            // clicking sends flag 1 with the costume's manidx and cosidx.
            if (unvisibleCostumeList.Find(row => row.costidx == costume.cosidx) == null)
            {
                CostumeHideBtn.gameObject.SetActive(true);
                CostumeHideBtn.transform.Find("off").gameObject.SetActive(true);
                CostumeHideBtn.transform.Find("on").gameObject.SetActive(false);
                                
                EventDelegate.Set(CostumeHideBtn.GetComponent<UIButton>().onClick, delegate ()
                {//코스튬 숨기기 버튼.
                    SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);

                    List<object> costumesend2server = new List<object>();
                    costumesend2server.Add(1);

                    costumesend2server.Add(MyCostumeList.Find(row => row.cosidx == costume.cosidx).manidx);
                    costumesend2server.Add(MyCostumeList.Find(row => row.cosidx == costume.cosidx).cosidx);

                    //코스튬 가리기 서버에 보냄
                    NetworkCS.instance.Connect(ServerCommon.PacketType.CostumeSwitchVisibleRequestParameter,costumesend2server, CostumeSwitchVisibleDlg);

                });
            }
            else
            {
                // A costume already hidden shows the on state, and clicking sends flag 0 with the
                // same manidx and cosidx.
                CostumeHideBtn.gameObject.SetActive(true);
                CostumeHideBtn.transform.Find("off").gameObject.SetActive(false);
                CostumeHideBtn.transform.Find("on").gameObject.SetActive(true);

                EventDelegate.Set(CostumeHideBtn.GetComponent<UIButton>().onClick, delegate ()
                {//코스튬 숨기기 버튼.
                    SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);

                    List<object> costumesend2server = new List<object>();
                    costumesend2server.Add(0);

                    costumesend2server.Add(MyCostumeList.Find(row => row.cosidx == costume.cosidx).manidx);
                    costumesend2server.Add(MyCostumeList.Find(row => row.cosidx == costume.cosidx).cosidx);
                    
                    NetworkCS.instance.Connect(ServerCommon.PacketType.CostumeSwitchVisibleRequestParameter,costumesend2server, CostumeSwitchVisibleDlg); 
                });
            }
        }       
    }
    #endregion

    #region 코스튬 가리기 기능 서버 dlg
    /// <summary>
    /// Only parses the reply and raises the flag; UpdateHideCostume applies the new lists and
    /// redraws the button on the next Update.
    /// </summary>
    void CostumeSwitchVisibleDlg(ref string p)
    {
        CostumeHidResultParameter = JsonConvert.DeserializeObject<ServerCommon.Costume.CostumeSwitchVisibleResultParameter>(p);
        bCostumeHideParam = true;
    }
    #endregion

    #region 코스튬 가리기 버튼 클릭 시 처리
    public void SelectHideCostume()
    {

    }
    #endregion
}
