/*
 * Shows the material slots for mixing the main hero held in _uiController.HeroMix_MainHeroInfo,
 * lets the player pick owned heroes for each slot, and sends the commit request. Awake caches the
 * UI controller and the row prefab. Start paints the slots, builds ExistList (candidate heroes per
 * slot) and RegisterList (picked manidx per slot), and rewires the back button one frame later. A
 * pick is stored in RegisterList and mirrored into MaterialIdxs[slot].SetOnManIdx. The network
 * callback only stores the result and raises a flag; Update polls that flag to apply the result
 * and run the success-effect coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.HeroAcensions;

public class HeroMixMaterialInfo : MonoBehaviour {

    /// <summary>
    /// Candidate heroes for one material slot, with GroupIdx holding the slot index passed in by
    /// ExistMaterialCheck.
    /// </summary>
    public class ExistHeroList
    {
        public List<ServerCommon.HeroCompanion> HeroList;
        public int GroupIdx;
        public ExistHeroList(List<ServerCommon.HeroCompanion> _List, int _GroupIdx)
        {
            // Builds a new list from the filtered list, so SortExistList reorders this list rather
            // than the caller's.
            HeroList = new List<ServerCommon.HeroCompanion>(_List);
            GroupIdx = _GroupIdx;
        }
    }

    UIController _uiController;
    /// <summary>
    /// One entry per Hero_Idx or Hero_Grade slot, added in slot order; an entry is null when no
    /// usable candidate remains after filtering. Not_Material slots add no entry.
    /// </summary>
    private List<HeroMixMaterialInfo.ExistHeroList> ExistList = new List<HeroMixMaterialInfo.ExistHeroList>();
    /// <summary>
    /// Picked manidx per slot, filled in step with ExistList. A value of 0 or less means the slot
    /// is empty; SelectHeroMixBtn and CommitImpossibleCheck_BtnLock both test for this.
    /// </summary>
    private List<long> RegisterList = new List<long>();
    public GameObject HeroInfo;

    /// <summary>
    /// Row prefab loaded once in Awake and instanced for each candidate row by MakeHaveMaterial.
    /// </summary>
    GameObject MaterialAddList_Exist;

    /// <summary>
    /// Slot buttons indexed like MaterialIdxs; SelectHeroMaterialBtn parses the pressed button's
    /// name as this index, so each name must be its slot number.
    /// </summary>
    public List<GameObject> HeroMaterialBtn;

    public CharModelViewUI CharModelView;

    public Transform StartHeroMixTrans;
    public GameObject DiscountTooltip;
    public GameObject BackCollider;

    /// <summary>
    /// Popup opened by the latest slot tap; MakeHaveMaterial fills the UIGrid on its CenterBtn.
    /// </summary>
    Popup HaveMaterialPopup;



	void Awake()
	{
        // Runs before Start, so the controller and prefab are ready when Start builds the slots.
        _uiController = (UIController)GameObject.Find("UIObject").GetComponent<UIController>();
        MaterialAddList_Exist = Resmanager.Load("UI/ListItem/New_HeroMixMaterialList", "prefab") as GameObject;
	}


	void Start () {
        

        // Static slot art is painted first. ExistMaterialCheck then fills the lists, and its
        // closing call to CommitImpossibleCheck_BtnLock draws saved picks over that art.
        InitMaterialRenewalUI();
        ExistMaterialCheck();

        StartCoroutine(SetBackBtn());
	}

    /// <summary>
    /// yield return null delays the rewiring by one frame, so it runs after every Start call of the
    /// first frame. Clearing onClick first leaves SelectBackBtn as the only handler.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Resets every slot's SetOnManIdx to 0 so picks are dropped when leaving. It is also the
    /// completion popup's callback; by then MakeSuccessEffect has set HeroMix_MainHeroInfo to null,
    /// so the reset is skipped and only the camera and UI are removed.
    /// </summary>
    public void SelectBackBtn()
    {
        if (_uiController.HeroMix_MainHeroInfo != null)
        {
            for (int i = 0; i < _uiController.HeroMix_MainHeroInfo.MaterialIdxs.Count; i++)
            {
                _uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].SetOnManIdx = 0;
            }
        }
        DestroyEffectCamera();
        _uiController.PopUI();
    }

    void InitMaterialRenewalUI()
    {
        ServerCommon.DataTables.HeroBases MaterialHero;
        // With no main hero info set, the slots and the mix button keep their prefab state.
        if (_uiController.HeroMix_MainHeroInfo == null)
        {
            return;
        }

        for (int i = 0; i < _uiController.HeroMix_MainHeroInfo.MaterialIdxs.Count; i++)
        {
            // Cleared every pass so a hero looked up for one slot never carries over to the next.
            MaterialHero = null;   
            switch(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Type)
            {
                case HeroMixRenewalUI.HeroMaterialType.Hero_Idx:
                case HeroMixRenewalUI.HeroMaterialType.Hero_Grade:
                    // Hero_Idx slots hold a hero table id in Index. That hero's grade drives the
                    // back colour and stars, and its 128 icon is shown.
                    if(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Type == HeroMixRenewalUI.HeroMaterialType.Hero_Idx)
                    {
                        MaterialHero = TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);

                        HeroMaterialBtn[i].transform.FindChild("hero_back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(MaterialHero.grade);
                        HeroMaterialBtn[i].transform.FindChild("star/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, MaterialHero.grade);
                        HeroMaterialBtn[i].transform.FindChild("star/star").GetComponent<UISprite>().MakePixelPerfect();

                        Texture2D HeroImage = (Texture2D)ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.ASSET_ICON_128].Load(MaterialHero.g_index);
                        HeroMaterialBtn[i].transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = HeroImage;

                        HeroMaterialBtn[i].transform.FindChild("UnKnownHero").gameObject.SetActive(false);
                    }
                    else
                    {
                        // Hero_Grade slots hold a grade in Index. That grade sets the colour and
                        // stars directly, and the UnKnownHero placeholder replaces the icon
                        // because any hero of that grade will do.
                        HeroMaterialBtn[i].transform.FindChild("hero_back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);
                        HeroMaterialBtn[i].transform.FindChild("star/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);
                        HeroMaterialBtn[i].transform.FindChild("star/star").GetComponent<UISprite>().MakePixelPerfect();

                        HeroMaterialBtn[i].transform.FindChild("Texture").gameObject.SetActive(false);
                        HeroMaterialBtn[i].transform.FindChild("UnKnownHero").gameObject.SetActive(true);
                    }
                    break;

                case HeroMixRenewalUI.HeroMaterialType.Not_Material:
                    // Slots that need no material are hidden entirely.
                    HeroMaterialBtn[i].SetActive(false);
                    break;
                
            }
        }

        // Main hero panel: grade stars, name and a 3D model built from the hero's uidx.
        HeroInfo.transform.FindChild("grade_star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _uiController.HeroMix_MainHeroInfo.HeroBases.grade);
        HeroInfo.transform.FindChild("grade_star").GetComponent<UISprite>().MakePixelPerfect();
        // NAME TEXT SETTING
        HeroInfo.transform.FindChild("heroname_back/hero_name").GetComponent<UILabel>().text = _uiController.HeroMix_MainHeroInfo.HeroBases.heroname;
        CharModelView.MakeSimpleModel(_uiController.HeroMix_MainHeroInfo.HeroBases.uidx, 0, 0);

        // The discount info is set for the HERO category and the commit packet before
        // SettingHeroMixBtn prices the button through GetDiscountPrice.
        ManagerCS.instance.SetDiscountEventInfo(ServerCommon.DiscountCategory.HERO, ServerCommon.PacketType.HeroAscension_CommitPlanProductionRequestParameter);
        ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);

        SettingHeroMixBtn();
    }

    void SettingHeroMixBtn()
    {
        // Cost comes from the recipe plan keyed by the main hero's MixGrade. The icon reflects the
        // spend type, and the label shows the discounted amount, not spendValue.
        HeroMixTable.recipePlanList CommitInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];
        int SpendValue = CommitInfo.spendValue;
        ServerCommon.RewardType SpendType = CommitInfo.spendType;

        int DiscountPrice = ManagerCS.instance.GetDiscountPrice(SpendValue);

        StartHeroMixTrans.FindChild("dia").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(SpendType);
        StartHeroMixTrans.FindChild("dia").GetComponent<UISprite>().MakePixelPerfect();

        StartHeroMixTrans.FindChild("dia/Label").GetComponent<UILabel>().text = DiscountPrice.ToString();
    }

    public void SelectHeroMixBtn()
    {

        // Starts the shared multi-touch guard before handling the press.
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(null, null));
        SoundPlay.instance.Play((uint)SOUND_LIST.UI_BATTLE_START_BTN, SOUND_TYPE.EFFECT_TYPE);


        // Repeats the recipe and discount lookup so the balance check uses the same price the
        // button shows.
        HeroMixTable.recipePlanList CommitInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];
        int SpendValue = CommitInfo.spendValue;
        ServerCommon.RewardType SpendType = CommitInfo.spendType;
        int DiscountPrice = ManagerCS.instance.GetDiscountPrice(SpendValue);

        // Compares the balance with the discounted price. Gems are checked against cash. Example:
        // a Gold plan whose discounted price is 800 with 700 gold shows popup 113 with a store
        // link and stops. Ruby shortfalls get an OK-only popup, and spend types not listed here
        // skip the check.
        switch(SpendType)
        {
            case ServerCommon.RewardType.Gems:
                if(_uiController._FinaceObject._Finance.cash < DiscountPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112), new delegatePopupMessage(_uiController._FinaceObject.GoStoreDia));
                    return;
                }
                break;

            case ServerCommon.RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < DiscountPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), new delegatePopupMessage(_uiController._FinaceObject.GoStoreGold));
                    return;
                }
                break;

            case ServerCommon.RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < DiscountPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114), null);
                    return;
                }
                break;
        }

        // Any slot whose pick is 0 or less blocks the commit with message 339. An empty
        // RegisterList passes this check.
        bool FailCheckBool = false;
        for (int i = 0; i < RegisterList.Count; i++)
        {
            if (RegisterList[i] <= 0)
            {
                FailCheckBool = true;
                break;
            }
        }

        if (FailCheckBool)
        {
            PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("mainlobby", 339), null);
            return;
        }

        // Clears open popups, then shows the confirmation popup; its OK runs HeroMixOkDlg.
        PopupManager.instance.RemoveAllPops();
        PopupManager.instance.MakeHeroMixPopup(new delegatePopupMessage(HeroMixOkDlg), _uiController.HeroMix_MainHeroInfo.HeroBases);
    }

    void HeroMixOkDlg()
    {
        // Payload order is recipe heroGroupIdx, main hero uidx, then the per-slot manidx list.
        System.Collections.Generic.List<object> SendParam = new System.Collections.Generic.List<object>();

        HeroMixTable.recipePlanList CommitInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];
        SendParam.Add(CommitInfo.heroGroupIdx);
        SendParam.Add(_uiController.HeroMix_MainHeroInfo.HeroBases.uidx);
        SendParam.Add(RegisterList);

        // The reply goes to CommitPlanPoductionDlg, which only stores it; Update applies it.
        NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_CommitPlanProductionRequestParameter, SendParam, new delegateReceiveMessage(CommitPlanPoductionDlg), false);
    }

    HeroAscension_CommitPlanProductionResultParameter HeroMixCommitResult;
    bool bCommitFinish = false;
    /// <summary>
    /// Deserializes the JSON reply into HeroMixCommitResult and raises bCommitFinish. All handling
    /// waits for Receive_ResultHeroAscension on a later Update.
    /// </summary>
    void CommitPlanPoductionDlg(ref string p)
    {
        HeroMixCommitResult = Newtonsoft.Json.JsonConvert.DeserializeObject<HeroAscension_CommitPlanProductionResultParameter>(p);
        bCommitFinish = true;
    }

    /// <summary>
    /// Called every frame from Update and returns at once until a reply has arrived.
    /// </summary>
    void Receive_ResultHeroAscension()
    {
        if (!bCommitFinish)
            return;

        // The flag is lowered before any checks, so each reply is handled once even when a check
        // below returns early.
        bCommitFinish = false;

        // On a network error, CheckNetworkError's delegate pops this UI.
        if (!NetworkCS.CheckNetworkError(delegate() { _uiController.PopUI(); }))
        {
            return;
        }

        // 할인상품 처리
        if (!ManagerCS.instance.IsDiscountEventSync(ServerCommon.DiscountCategory.HERO, ServerCommon.PacketType.HeroAscension_CommitPlanProductionRequestParameter, HeroMixCommitResult.bSync, HeroMixCommitResult.dfInfo)) return;

        // Turned on for the success effect; MakeSuccessEffect turns it off at the end.
        BackCollider.SetActive(true);

        // Collects the table idx of each consumed material for the effect. The lookup runs before
        // HeroMixRemoveHeros removes that hero. A material missing from the lobby list is left out
        // of the effect, but its hero is still removed and slot j is still cleared.
        List<int> HeroUidxs = new List<int>();
        for (int j = 0; j < HeroMixCommitResult.materials.Count; j++)
        {
            ServerCommon.HeroCompanion FindCompanion = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == HeroMixCommitResult.materials[j]);
            if (FindCompanion != null)
            {
                int CompanionUidx = FindCompanion.idx;
                HeroUidxs.Add(CompanionUidx);
            }    

            _uiController.HeroMixRemoveHeros(HeroMixCommitResult.materials[j]);
            // The slot is cleared by response position j, so RegisterList is reset slot by slot in
            // the order the server returns materials.
            RegisterList[j] = 0;
        }

        // The product's uidx is added last. MakeSuccessEffect treats the last entry as the new
        // hero, hides it at first and reveals it at the end.
        int productCompanionUidx = _uiController.HeroMix_MainHeroInfo.HeroBases.uidx;
        HeroUidxs.Add(productCompanionUidx);
        StartCoroutine(MakeSuccessEffect(HeroUidxs));
        // Adds the product hero to the player's data while the effect plays.
        _uiController.GetHero(HeroMixCommitResult.productHero, false); 
    }


    public void SelectHeroMaterialBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(null, null));
        // The pressed button's name is the slot index; a non-numeric name makes int.Parse throw.
        int ButtonStr = int.Parse(UIButton.current.name);

        if (ExistList[ButtonStr] == null)
            return;

        // Counts this slot's candidates already picked in other slots. The slot's own entry is
        // skipped, so its current pick still counts as available.
        int SelectCount = 0;

        for (int i = 0; i < ExistList[ButtonStr].HeroList.Count; i++)
        {
            for (int j = 0; j < RegisterList.Count; j++)
            {
                if (j == ButtonStr)
                {
                    continue;
                }

                if (RegisterList[j] == ExistList[ButtonStr].HeroList[i].manidx)
                {
                    SelectCount += 1;
                }
            }
        }

        // Example: 3 candidates, two of them picked in slots 0 and 2, gives 3 - 2 = 1, so the
        // popup opens. If all 3 were picked elsewhere the result is 0 and the tap does nothing.
        int HaveMaterialCount = ExistList[ButtonStr].HeroList.Count - SelectCount;

        if (HaveMaterialCount <= 0)
        {
            return;
        }

        SoundPlay.instance.Play((uint)SOUND_LIST.UI_BATTLE_START_BTN, SOUND_TYPE.EFFECT_TYPE);
        HaveMaterialPopup = PopupManager.instance.MakeHeroMixMaterialPopup();

        MakeHaveMaterial(ButtonStr);


    }

    /// <summary>
    /// Builds ExistList and RegisterList from the player's heroes, then refreshes the slot visuals.
    /// </summary>
    void ExistMaterialCheck()
    {
        // Collects the hsidx of every hero in every team squad. These values are compared with
        // manidx below, so squad members are never offered as material.
        List<long> lockedMaterials = new List<long>();
        List<ServerCommon.TeamSquadParameter> TeamList = _uiController.GetHeroList.teams;

        for (int i = 0; i < TeamList.Count; i++)
        {
            for (int j = 0; j < TeamList[i].herolist.Count; j++)
            {
                lockedMaterials.Add(TeamList[i].herolist[j].hsidx);
            }
        }

        List<HeroMixRenewalUI.HeroMixIconInfo> _MaterialList = _uiController.HeroMix_MainHeroInfo.MaterialIdxs;
        for (int i = 0; i < _MaterialList.Count; i++)
        {
            List<ServerCommon.HeroCompanion> OneList = null;
            switch (_MaterialList[i].Type)
            {
                case HeroMixRenewalUI.HeroMaterialType.Hero_Idx:
                case HeroMixRenewalUI.HeroMaterialType.Hero_Grade:
                    if (_MaterialList[i].Type == HeroMixRenewalUI.HeroMaterialType.Hero_Idx)
                    {
                        // Hero_Idx slots match heroes with the same table idx; Hero_Grade slots
                        // match on c_grade.
                        OneList = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == _MaterialList[i].Index);
                    }

                    else
                    {
                        OneList = _uiController.GetEnterLobby.heroes.FindAll(row => row.c_grade == _MaterialList[i].Index);
                    }

                    if (OneList == null)
                    {
                        HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(false);
                        ExistList.Add(null);
                        RegisterList.Add(_MaterialList[i].SetOnManIdx);
                        continue;
                    }

                    // Walks backwards so Remove does not shift entries that are still to be
                    // visited. Heroes for which CheckGrowingHero returns true are dropped, as are
                    // locked squad members.
                    for (int k = OneList.Count - 1; k >= 0; k--)
                    {
                        if (ManagerCS.instance.CheckGrowingHero(OneList[k].manidx))
                        {
                            OneList.Remove(OneList[k]);
                            continue;
                        }

                        if (lockedMaterials.Contains(OneList[k].manidx))
                        {
                            OneList.Remove(OneList[k]);
                            continue;
                        }
                    }

                    HeroMixMaterialInfo.ExistHeroList HeroGroup;

                    // A non-empty list lights edge_effect and is stored and sorted; an empty list
                    // adds null so ExistList stays in step with RegisterList.
                    if (OneList.Count > 0)
                    {
                        HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(true);
                        HeroGroup = new HeroMixMaterialInfo.ExistHeroList(OneList, i);
                        ExistList.Add(HeroGroup);

                        SortExistList(i);
                    }

                    else
                    {
                        HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(false);
                        ExistList.Add(null);
                    }

                    // Starts each slot from the SetOnManIdx already saved on MaterialIdxs, so
                    // earlier picks are restored when the screen opens again.
                    RegisterList.Add(_MaterialList[i].SetOnManIdx);

                    break;
                case HeroMixRenewalUI.HeroMaterialType.Not_Material:
                    break;
            }

        }
        CommitImpossibleCheck_BtnLock();
    }

    /// <summary>
    /// Orders candidates by lv descending, then entStep descending, then manidx descending.
    /// Example: two level-30 heroes with entStep 2 and 1 put the entStep-2 hero first; with lv and
    /// entStep equal, the larger manidx comes first.
    /// </summary>
    void SortExistList(int ListArr)
    {
        if (ExistList[ListArr] == null)
            return;

        ExistList[ListArr].HeroList.Sort(
            delegate(ServerCommon.HeroCompanion a, ServerCommon.HeroCompanion b)
            {
                // lv 비교
                if (a.lv > b.lv)
                    return -1;
                else if (a.lv < b.lv)
                    return 1;

                // 진화단계 비교
                if (a.entStep > b.entStep)
                    return -1;
                else if (a.entStep < b.entStep)
                    return 1;

                // 다른영웅들이 쓰는 순서로 비교
                // 최근 획득한 영웅이 앞으로 오도록
                return -a.manidx.CompareTo(b.manidx);
            }
        );
    }

    /// <summary>
    /// Adds one popup row per candidate in sorted order. A candidate whose manidx appears anywhere
    /// in RegisterList is drawn as selected using its lobby hero record; every other candidate is
    /// drawn unselected. Reposition then lays out the grid.
    /// </summary>
    void MakeHaveMaterial(int ListArr)
    {
        UIGrid HaveGrid = HaveMaterialPopup.CenterBtn.GetComponent<UIGrid>();
        if (ExistList[ListArr] != null)
        {
            bool SelectCheck = false;
            for (int i = 0; i < ExistList[ListArr].HeroList.Count; i++)
            {
                SelectCheck = false;
                for (int j = 0; j < RegisterList.Count; j++)
                {
                    if (ExistList[ListArr].HeroList[i].manidx == RegisterList[j])
                    {
                        ServerCommon.HeroCompanion SelectedHeroInfo = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == RegisterList[j]);
                        MaterialSelectObjectSetting(NGUITools.AddChild(HaveGrid.gameObject, MaterialAddList_Exist), true, ListArr, SelectedHeroInfo);
                        SelectCheck = true;
                        break;
                    }
                } 
                if (SelectCheck)
                {
                    continue;
                }
                MaterialSelectObjectSetting(NGUITools.AddChild(HaveGrid.gameObject, MaterialAddList_Exist), false, ListArr, ExistList[ListArr].HeroList[i]);
            }
        }
        HaveGrid.Reposition();
    }


    /// <summary>
    /// Fills one candidate row and binds its select button. bSelect marks a hero that is already
    /// registered.
    /// </summary>
    void MaterialSelectObjectSetting(GameObject Obj, bool bSelect, int ListArr, ServerCommon.HeroCompanion Companion = null)
    {
        Obj.transform.FindChild("select_frame").gameObject.SetActive(bSelect);

        ServerCommon.DataTables.HeroBases FindHero = TableManagerCS.instance.HeroTable.FindHeroBase(Companion.idx);

        Transform IconObj = Obj.transform.FindChild("IconHeroMixMaterial");

        IconObj.FindChild("hero_back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(FindHero.grade);
        IconObj.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(FindHero.uidx));


        IconObj.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, FindHero.grade);
        IconObj.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
        IconObj.FindChild("star").localScale = DefineClass.VECTOR_06;

        // A c_lock value of 1 shows the lock icon and the black cover. The click handler returns
        // while that cover is active, so locked heroes cannot be picked.
        IconObj.FindChild("hero_lock").gameObject.SetActive(Companion.c_lock == 1 ? true : false);
        Obj.transform.FindChild("select_btn/black").gameObject.SetActive(Companion.c_lock == 1 ? true : false);

        Obj.transform.FindChild("select_btn").gameObject.SetActive(!bSelect);
        Obj.transform.FindChild("name").GetComponent<UILabel>().text = FindHero.heroname;
        // With entStep 0 or less the status shows only the level (text 341); otherwise it shows
        // level and entStep (text 342).
        if (Companion.entStep <= 0)
        {
            Obj.transform.FindChild("status").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 341, (int)Companion.lv);
        }
        else
        {
            Obj.transform.FindChild("status").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 342, (int)Companion.lv, Companion.entStep);
        }

        if (bSelect)
        {
            Obj.transform.FindChild("select_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 388);
        }
        else
        {
            Obj.transform.FindChild("select_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 304);
        }

        // EventDelegate.Set replaces any earlier handler on this button. ListArr, bSelect and
        // Companion are captured for this row.
        EventDelegate.Set(Obj.transform.FindChild("select_btn").GetComponent<UIButton>().onClick, delegate()
        {
            // 선택 불가한 영웅일 경우 처리
            if (Obj.transform.FindChild("select_btn/black").gameObject.activeSelf)
            {
                return;
            }

            if (bSelect)
            {
                // Deselecting empties the slot, closes the popup and writes 0 back to
                // MaterialIdxs.
                RegisterList[ListArr] = 0;
                PopupManager.instance.RemoveAllPops();
                SaveCommitMaterial(ListArr);
            }
            else
            {
                // Scans rune slots for an equipped rune; a missing runeslots list counts as none
                // equipped.
                bool HaveEquip = false;
                if (Companion.runeslots != null)
                {
                    for (int i = 0; i < Companion.runeslots.Count; i++)
                    {
                        if (Companion.runeslots[i].equip_rune_manidx > 0)
                        {
                            HaveEquip = true;
                            break;
                        }
                    }
                }
                // Turned off before either path, so it only comes back on after a hero is
                // registered.
                HeroMaterialBtn[ListArr].transform.FindChild("explosion").gameObject.SetActive(false);
                // A hero with no weapon, armour, asr1 or rune is registered at once. Otherwise
                // popup 340 asks first, and the same steps run only on OK.
                if (Companion.wpn == null && Companion.amr == null && Companion.asr1 == null && !HaveEquip)
                {
                    RegisterList[ListArr] = Companion.manidx;
                    PopupManager.instance.RemoveAllPops();
                    SaveCommitMaterial(ListArr);
                    HeroMaterialBtn[ListArr].transform.FindChild("explosion").gameObject.SetActive(true);
                    SoundPlay.instance.Play((uint)SOUND_LIST.UI_MATERIAL_SELECT, SOUND_TYPE.EFFECT_TYPE);

                }
                else
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 340),
                        delegate ()
                        {
                            RegisterList[ListArr] = Companion.manidx;
                            PopupManager.instance.RemoveAllPops();
                            SaveCommitMaterial(ListArr);
                            HeroMaterialBtn[ListArr].transform.FindChild("explosion").gameObject.SetActive(true);
                            SoundPlay.instance.Play((uint)SOUND_LIST.UI_MATERIAL_SELECT, SOUND_TYPE.EFFECT_TYPE);
                            // Refreshes again after the delayed registration, because the refresh
                            // below has already run while the popup was open.
                            CommitImpossibleCheck_BtnLock();
                    });
                }
            }

            // Runs right after every click, including one that only opened the confirmation popup.
            CommitImpossibleCheck_BtnLock();
        }
        );
    }

    /// <summary>
    /// Copies the slot's pick into the shared MaterialIdxs. ExistMaterialCheck reads it back on the
    /// next Start, and SelectBackBtn clears it.
    /// </summary>
    void SaveCommitMaterial(int ListArr)
    {
        long manidx = RegisterList[ListArr];
        _uiController.HeroMix_MainHeroInfo.MaterialIdxs[ListArr].SetOnManIdx = manidx;
    }

    /// <summary>
    /// Redraws each slot from RegisterList. An empty slot shows the "Sprite" marker, and Hero_Grade
    /// slots fall back to the placeholder. edge_effect stays on only while some candidate is still
    /// unregistered; for example, 2 candidates both found in RegisterList give SelectCount 2 &gt;=
    /// 2, so it turns off. A filled slot shows the picked hero's icon and hides the marker.
    /// </summary>
    void CommitImpossibleCheck_BtnLock()
    {
        for (int i = 0; i < RegisterList.Count; i++)
        {
            if (RegisterList[i] <= 0)
            {

                if(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Type == HeroMixRenewalUI.HeroMaterialType.Hero_Grade)
                {
                    HeroMaterialBtn[i].transform.FindChild("Texture").gameObject.SetActive(false);
                    HeroMaterialBtn[i].transform.FindChild("UnKnownHero").gameObject.SetActive(true);
                }

                HeroMaterialBtn[i].transform.FindChild("Sprite").gameObject.SetActive(true);
                if (ExistList[i] == null)
                {
                    HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(false);
                }
                else
                {
                    int SelectCount = 0;
                    for (int j = 0; j < ExistList[i].HeroList.Count; j++)
                    {
                        if (RegisterList.Contains(ExistList[i].HeroList[j].manidx))
                        {
                            SelectCount++;
                        }
                    }
                    if (ExistList[i].HeroList.Count <= SelectCount)
                    {
                        HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(false);
                    }
                    else
                    {
                        HeroMaterialBtn[i].transform.FindChild("edge_effect").gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // The icon is taken from the lobby hero record; if the hero or its table base is
                // not found, the slot keeps its current art.
                ServerCommon.HeroCompanion FindCompanion = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == RegisterList[i]);
                if (FindCompanion != null)
                {
                    ServerCommon.DataTables.HeroBases FindHeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(FindCompanion.idx);
                    if (FindHeroBase != null)
                    {
                        Texture2D HeroImage = (Texture2D)ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.ASSET_ICON_128].Load(FindHeroBase.g_index);
                        HeroMaterialBtn[i].transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = HeroImage;

                        HeroMaterialBtn[i].transform.FindChild("Texture").gameObject.SetActive(true);
                        HeroMaterialBtn[i].transform.FindChild("UnKnownHero").gameObject.SetActive(false);
                    }
                }

                HeroMaterialBtn[i].transform.FindChild("Sprite").gameObject.SetActive(false);
            }
        }
    }

    #region HeroMixSuccessEffect

    /// <summary>
    /// True from the start of MakeSuccessEffect until its last step.
    /// </summary>
    [HideInInspector]
    public bool bEffectPlay = false;
    public enum CharacterPos
    {
        Material_1,
        Material_2,
        Material_3,
        MainCharacter,
    }

    /// <summary>
    /// Camera rig instanced by MakeSuccessEffect and removed by DestroyEffectCamera.
    /// </summary>
    GameObject EffectCameraObj;

    public void DestroyEffectCamera()
    {
        if (EffectCameraObj == null)
            return;
        // Destroyed immediately rather than at frame end. With no rig present, nothing happens.
        DestroyImmediate(EffectCameraObj);
    }


    /// <summary>
    /// Places the rig 1200 units above this object and builds model i under child i of
    /// Charposition. Timeline: 3 s showing the materials, hide them, 0.7 s, reveal the product, 2
    /// s, then the completion popup. Example: two materials give 3 uidx, so children 0 and 1 show
    /// materials and child 2 the product. Charposition needs at least as many children as there are
    /// entries.
    /// </summary>
    IEnumerator MakeSuccessEffect(List<int> _Uidxs)
    {
        bEffectPlay = true;
        EffectCameraObj = Instantiate(Resources.Load("Re_Effect/HeroMix/HeroMixDirection_Camera"), transform.position + Vector3.up * 1200, transform.rotation) as GameObject;
        Transform _EffectCharTrans = EffectCameraObj.transform.FindChild("Charposition");
        SoundPlay.instance.Play((int)SOUND_LIST.UI_HEROMIX_EFFECT, SOUND_TYPE.EFFECT_TYPE);

        for (int i = 0; i < _Uidxs.Count; i++)
        {
            _EffectCharTrans.gameObject.GetComponent<CharModelViewUI>().MakeSimpleModel(_Uidxs[i], 0, 0, _EffectCharTrans.GetChild(i).gameObject);
            if (i == _Uidxs.Count - 1)
            {
                // The product model is built now but hidden until the reveal step.
                _EffectCharTrans.GetChild(i).gameObject.SetActive(false);
            }

        }
        yield return new WaitForSeconds(3.0f);
        for (int i = 0; i < _Uidxs.Count; i++)
        {
            if (i == _Uidxs.Count - 1)
            {
                continue;
            }
            _EffectCharTrans.GetChild(i).gameObject.SetActive(false);

        }
        yield return new WaitForSeconds(0.7f);
        _EffectCharTrans.GetChild(_Uidxs.Count - 1).gameObject.SetActive(true); // 신규영웅 spawn
        yield return new WaitForSeconds(2.0f);

        BackCollider.SetActive(false);
        // The popup receives HeroBases before the next line nulls HeroMix_MainHeroInfo; the null
        // then makes the popup's SelectBackBtn callback skip the slot reset.
        PopupManager.instance.MakeHeroMixCompletePopup(_uiController.HeroMix_MainHeroInfo.HeroBases, new delegatePopupMessage(SelectBackBtn));
        _uiController.HeroMix_MainHeroInfo = null;
        bEffectPlay = false;
    }

    #endregion

    /// <summary>
    /// Polls for the commit reply every frame, since the network callback only raises
    /// bCommitFinish.
    /// </summary>
    void Update()
    {
        Receive_ResultHeroAscension();
        if (Input.GetKeyDown(KeyCode.Z))
        {
            EffectCameraObj = Instantiate(Resources.Load("Re_Effect/HeroMix/HeroMixDirection_Camera"), transform.position, transform.rotation) as GameObject;
            
        }
    }
}
