/*
 * Drives the super-awakening screen for one owned hero. Init reads the hero's awakening rule and
 * cost rows from the table manager and uses them to build a model preview of the current hero and
 * of the next hero. It also builds one gauge icon per required material and shows the discounted
 * price. The prev/next buttons move through the owned heroes that can be awakened, and each move
 * runs Init again. SuperAwakenBtn checks team use, materials and currency, asks for confirmation,
 * locks input and sends the request; the response callback only stores the parsed result and sets
 * a flag. Update then polls that flag through UpdateSuperAwakenPram, which syncs the lobby data
 * and starts ChangeSevenToEight to play the effect and swap in the new model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.DataTables;

public class SuperAwakenUI : MonoBehaviour
{
    /// <summary>
    /// Cast to int and used as indexes into GPNBtn: PREV is slot 0 and NEXT is slot 1.
    /// </summary>
    enum P_N_TYPE
    {
        PREV,
        NEXT,
        NONE,
    };

    UIController _uiController;

    /// <summary>
    /// Prefab loaded once in Awake; Init instantiates one copy per hero-material cost row.
    /// </summary>
    GameObject tIconGauge;

    float fCheckTime = 2f;
    /// <summary>
    /// Holds the icons made by the latest Init, so DestroyObj can remove them before Init runs
    /// again.
    /// </summary>
    List<GameObject> liIcon;

    /// <summary>
    /// TargetIdx is the hero table index used to find the rule and cost rows, and TargetmanIdx
    /// identifies the owned hero in the lobby lists; both must be set before Init.
    /// </summary>
    public int TargetIdx;
    public long TargetmanIdx;

    public CharModelViewUI LeftChar;
    public CharModelViewUI RightChar;

    /// <summary>
    /// Slot i gets the icon for material row i, and changeMaterialCount reads child 0 of each slot
    /// in the same order, so slots must be at least as many as material rows.
    /// </summary>
    public GameObject[] MaterialIconPos;

    public GameObject NaviPopup;
    public GameObject SuperAwakenDiscountObj;

    public UISprite RewardIcon;
    public UILabel RewardValue;

    public UIButton[] GPNBtn;
    /// <summary>
    /// Built on the first call to GetCanAwakenHero and reused afterwards; nothing in this class
    /// clears it.
    /// </summary>
    List<HeroCompanion> liCanAwakenHero;

    public GameObject HoldCollider;

    /// <summary>
    /// Written by the network callback and read by UpdateSuperAwakenPram when the flag on the next
    /// line is set.
    /// </summary>
    ServerCommon.HeroSuperAwakening_DoAwakeResultParameter	HeroSuperAwakening_DoAwakeResult = null;
    bool													bHeroSuperAwakening_DoAwakeResult = false;
    /// <summary>
    /// True from confirmation until the effect ends; while it is true, UpdateSuperAwakenPram does
    /// not release the input locks.
    /// </summary>
    bool													bAwaitingAwakeResult = false;

    /// <summary>
    /// Hidden when an awakening succeeds, before the effect plays.
    /// </summary>
    public GameObject[] UiObjects;

	/// <summary>
	/// Indexed directly by the hero's hero_synastry value in ChangeSevenToEight.
	/// </summary>
	public List<GameObject> SuperAwakenPlayEffectObj;

    /// <summary>
    /// In each synastry pair, ChangeSevenToEight hides the single object and shows every object in
    /// the array; element 2 of the array must carry a UILabel for the next hero's name.
    /// </summary>
    public GameObject Creation_SevenObjects;
    public GameObject[] Creation_EightObjects;

    public GameObject Destruction_SevenObjects;
    public GameObject[] Destruction_EightObjects;

    public GameObject Peace_SevenObjects;
    public GameObject[] Peace_EightObjects;

    public GameObject Justice_SevenObjects;
    public GameObject[] Justice_EightObjects;

    public GameObject Devil_SevenObjects;
    public GameObject[] Devil_EightObjects;

    public GameObject Feith_SevenObjects;
    public GameObject[] Feith_EightObjects;

    //공동 던전
    public UIButton	btMoveDetailHeroDungeonEnable;

    //재료 구매 버튼 , 연계 여부
    private GameObject	MaterialShopBtnObj;

    private RenewValue serverTime;

    private int         iDropHDIDX;

    /// <summary>
    /// Indexed by hero_synastry in Init; null entries are skipped when hiding.
    /// </summary>
    public List<GameObject> SuperAwakenEffect;

    void Awake()
    {
        tIconGauge = Resmanager.Load("UI/Icon/IconGauge", "prefab") as GameObject;
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        MaterialShopBtnObj = transform.FindChild("Camera/Anchor/Panel/board/buymaterialBtn").gameObject;
        // Rebinding is deferred to a coroutine, which yields one frame first.
        StartCoroutine(SetBackBtn());
    }
    /// <summary>
    /// After one frame, removes every handler on the shared back button and binds SelectBackBtn, so
    /// back pops this UI.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }
    public void SelectBackBtn()
    {
		Debug.LogWarning("SuperAwakenUI back");
        _uiController.PopUI();
    }

    public void Init()
    {
        liIcon = new List<GameObject>();
        // List.Find returns null when nothing matches, so TargetIdx must have a rule row and
        // TargetmanIdx must be in the hero list.
        SuperAwakeningTable.Rules rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.heroidx == TargetIdx);
        HeroCompanion Curhero = _uiController.GetHeroList.heroes.Find(row => row.manidx == TargetmanIdx);

		// The left model wears the owned hero's costume; the right model shows the next-tier hero
		// with costume values 0.
		LeftChar.MakeSimpleModel(TargetIdx,Curhero.costidx, Curhero.cosmanidx, null,LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		RightChar.MakeSimpleModel(rules.nextheroidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        HeroBases Herocourse = TableManagerCS.instance.HeroTable.FindHeroBase(TargetIdx);

		HideSuperAwakenEffect();
		// Shows only the effect entry for this hero's synastry, after all entries were hidden.
		OpenSuperAwakenEffect(Herocourse.hero_synastry);

        // All cost rows share the rule's idx; rows of type HeroMaterial are materials and the
        // other row is the price.
        List<SuperAwakeningTable.Cost> slist = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll(row => row.idx == rules.idx);
        List<SuperAwakeningTable.Cost> heromateriallist = slist.FindAll(row => row.rewardtype == RewardType.HeroMaterial);

        List<ShopBuyPopupTable.ShopBuyPopupDesc> BuyPopupDescList = new List<ShopBuyPopupTable.ShopBuyPopupDesc>();

        int temp = 0;
        GameObject goicon = null;
        for (int i = 0; i < heromateriallist.Count; ++i)
        {
            goicon = Instantiate(tIconGauge) as GameObject;
            // temp rises in step with i, so material i goes into slot i.
            goicon.transform.parent = MaterialIconPos[temp++].transform;
            goicon.transform.localPosition = Vector3.zero;
            goicon.transform.localScale = Vector3.one;
            goicon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(heromateriallist[i].v1).g_index);
            goicon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(NaviBtn));
            // The icon name stores the item index, which NaviBtn parses back with int.Parse when
            // the icon is clicked.
            goicon.name = heromateriallist[i].v1.ToString();
            liIcon.Add(goicon);

            // Matches a buy-popup row by the material's item index; the collected list only
            // decides whether the shop button shows.
            ShopBuyPopupTable.ShopBuyPopupDesc popupDesc = TableManagerCS.instance.ShopBuyPopupTable.popupdata.Find(row => row.sell_product_v1 == heromateriallist[i].v1);
            if (popupDesc != null)
            {
                BuyPopupDescList.Add(popupDesc);
            }
        }

        // The material shop button shows when at least one material has a buy-popup row and is
        // hidden otherwise.
        if (BuyPopupDescList.Count > 0)
            MaterialShopBtnObj.SetActive(true);
        else
            MaterialShopBtnObj.SetActive(false);

        // Fills the owned/required counts one frame later, after the new icons exist under their
        // slots.
        StartCoroutine(changeMaterialCount());              //재료 표시하는 코루틴 호출

        // 할인 이벤트
        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.HeroSuperAwakening_DoAwakeRequestParameter, false);
        // Refreshes the discount tooltip after the discount info for the awakening packet has been
        // set on the line above.
        ManagerCS.instance.SetDiscountEventTooltip(SuperAwakenDiscountObj, false);


        // The price is the first cost row that is not a hero material, and its v1 is the base
        // price before discount.
        SuperAwakeningTable.Cost superAwakeningCost = slist.Find(row => row.rewardtype != RewardType.HeroMaterial);
        int finalPrice = superAwakeningCost.v1;
        int discountPrice = ManagerCS.instance.GetDiscountPrice(finalPrice);
        ManagerCS.instance.SetDiscountEventLabel(RewardValue, discountPrice, finalPrice);
        // Reward types other than Gems, Gold and Ruby keep whatever sprite was set before.
        if (superAwakeningCost.rewardtype == RewardType.Gems)
        {
            RewardIcon.spriteName = "top_dia";
        }
        else if (superAwakeningCost.rewardtype == RewardType.Gold)
        {
            RewardIcon.spriteName = "top_gold";
        }
        else if (superAwakeningCost.rewardtype == RewardType.Ruby)
        {
            RewardIcon.spriteName = "top_ruby";
        }
        RewardIcon.MakePixelPerfect();
        // Overwrites the label text with the discounted price after SetDiscountEventLabel has used
        // the label.
        RewardValue.text = discountPrice.ToString();

        // Cached here for CompareCurrentTime.
        serverTime = MonoSingleton<ServerTime>.instance.GetRenewValue(RenewValue.RenewValueType.ServerTime);
        InitPNBt();
    }

    /// <summary>
    /// UIButton.current tells which button fired; any other sender skips the target change but
    /// still rebuilds the screen.
    /// </summary>
    public void OnPNBt()
    {
        if (UIButton.current == GPNBtn[(int)P_N_TYPE.PREV])
        {
            // Example: eligible heroes A, B and C sorted by idx with B current; PREV picks A and
            // NEXT picks C, and NEXT from C wraps to A.
            TargetIdx = GetNextAwkenHero(TargetmanIdx, false).idx;
            TargetmanIdx = GetNextAwkenHero(TargetmanIdx, false).manidx;
        }
        else if (UIButton.current == GPNBtn[(int)P_N_TYPE.NEXT])
        {
            TargetIdx = GetNextAwkenHero(TargetmanIdx, true).idx;
            TargetmanIdx = GetNextAwkenHero(TargetmanIdx, true).manidx;
        }
        // Stores the selection on the controller so other screens see the newly chosen hero.
        _uiController.LastSelectedIconUidx = TargetmanIdx;
        _uiController.CurrentSuperAwakeningSelectIdx = TargetIdx;
        _uiController.CurrentSuperAwakeningSelectManIdx = TargetmanIdx;
        // The old icons and both models must go before Init builds new ones, or they would pile up
        // under the same slots.
        DestroyObj();
        Init();
    }

    void DestroyObj()
    {
        for (int i = 0; i < liIcon.Count; ++i)
        {
            Destroy(liIcon[i]);
        }
        LeftChar.DestroyModel();
        RightChar.DestroyModel();
    }

    /// <summary>
    /// Returns the neighbour of manidx in the eligible list, wrapping at both ends; it returns null
    /// when the list is empty, has one entry, or does not contain manidx.
    /// </summary>
    HeroCompanion GetNextAwkenHero(long manidx, bool isNext)
    {
        HeroCompanion hero = null;

        if (GetCanAwakenHero().Count == 0)
        {
            Debug.LogError("초월 가능한 영웅이 없습니다.");
            return null;
        }

        if (GetCanAwakenHero().Count > 1)
        {
            for (int i = 0; i < GetCanAwakenHero().Count; ++i)
            {
                if (GetCanAwakenHero()[i].manidx == manidx)
                {
                    if (isNext)
                    {
                        // With a count of 3 and i = 2, i + 1 is not below the count, so the result
                        // wraps to index 0.
                        if (GetCanAwakenHero().Count > i + 1)
                        {
                            hero = GetCanAwakenHero()[i + 1];
                        }
                        else
                            hero = GetCanAwakenHero()[0];
                    }
                    else
                    {
                        // With i = 0 the previous hero wraps to the last index, Count - 1.
                        if (i != 0)
                            hero = GetCanAwakenHero()[i - 1];
                        else
                            hero = GetCanAwakenHero()[GetCanAwakenHero().Count - 1];
                    }
                }
            }
        }
        return hero;
    }
    /// <summary>
    /// Hides the prev/next buttons when none are assigned or when only one hero is eligible, since
    /// moving would land on the same hero.
    /// </summary>
    void InitPNBt()
    {
        if (GPNBtn.Length == 0)
            HidePNBt();
        if (GetCanAwakenHero() == null)
            HidePNBt();
        else if (GetCanAwakenHero().Count == 1)
            HidePNBt();
    }
    void HidePNBt()
    {
        for (int i = 0; i < GPNBtn.Length; ++i)
        {
            GPNBtn[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Eligible heroes come from GetEnterLobby.heroes; Init looks up the current hero in
    /// GetHeroList.heroes instead.
    /// </summary>
    List<HeroCompanion> GetCanAwakenHero()
    {
        if (liCanAwakenHero == null)
        {
            liCanAwakenHero = new List<HeroCompanion>();
            List<HeroCompanion> haveHero = _uiController.GetEnterLobby.heroes;

            for (int i = 0; i < haveHero.Count; ++i)
            {
                SuperAwakeningTable.Rules rule = TableManagerCS.instance.SuperAwakeningTable.rules.Find(o => o.heroidx == haveHero[i].idx);
                if (rule != null)
                {
                    // A hero qualifies only if it has a rule row and IsSuperEnchantMaxLv is true
                    // for its idx and entStep.
                    if (TableManagerCS.instance.HeroTable.IsSuperEnchantMaxLv(haveHero[i].idx, haveHero[i].entStep))
                        liCanAwakenHero.Add(haveHero[i]);
                }
            }
            if (liCanAwakenHero.Count > 1)
            {
                // Sorting by idx gives a fixed order for prev/next no matter how the lobby list is
                // ordered.
                liCanAwakenHero.Sort((x, y) => x.idx.CompareTo(y.idx));
            }
        }
        return liCanAwakenHero;
    }

    IEnumerator changeMaterialCount()                       //재료 보유 표시하기
    {
        // Waits one frame so the icons instantiated in Init are parented under their slots before
        // GetChild(0) is read.
        yield return null;

        SuperAwakeningTable.Rules rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.heroidx == TargetIdx);
        // Uses the same material filter as Init, so row i lines up with slot i.
        List<SuperAwakeningTable.Cost> matlist = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll(row => row.idx == rules.idx && row.rewardtype == RewardType.HeroMaterial);

        Transform icon = null;
        int transformCount = 0;

        for (int i = 0; i < matlist.Count; ++i)
        {
            icon = MaterialIconPos[transformCount++].transform.GetChild(0);
            if (icon != null)
            {
                ItemArticle item = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == matlist[i].v1);
                // A material the player does not own shows as zero of the required count.
                if (null == item)
                {
                    icon.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = "0/" + matlist[i].v2;
                    icon.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = 0;
                }
                else
                {
                    icon.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = item.cnt + "/" + matlist[i].v2;
                    // Example: owning 3 of a required 5 shows "3/5" and a bar value of 0.6.
                    icon.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = (item.cnt * 1.0f) / (matlist[i].v2);
                }
                icon.FindChild("IconBack").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
            }
        }
    }
    void Update()
    {
        // The controller sets this flag after a material purchase, and the counts are redrawn once
        // per purchase.
        if (_uiController.bBuyAwakenMaterial)
        {
            _uiController.bBuyAwakenMaterial = false;
            StartCoroutine(changeMaterialCount());
        }

        // Polls every frame for the awakening result stored by the network callback.
        UpdateSuperAwakenPram();
    }

    /// <summary>
    /// Plays the awakening effect for the hero's synastry, waits four seconds, then releases the
    /// input locks, swaps in the next-tier model and shows the name label.
    /// </summary>
    IEnumerator ChangeSevenToEight()
    {
        HeroBases _HeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(TargetIdx);

        GameObject _EffectObject = null;
        GameObject _SevenObject = null;
        GameObject[] _EightObject = null;
        GameObject _PositionObject = null;

        if ( null != _HeroBases )
        {
            // Synastry values 1 to 6 choose an object set; any other value leaves the seven and
            // eight variables null.
            switch ( _HeroBases.hero_synastry )
            {
                // 창조
                case 1: 
                    {
                        _SevenObject = Creation_SevenObjects;
                        _EightObject = Creation_EightObjects; 
                     }
                    break;

                // 파괴
                case 2:
                    {
                        _SevenObject = Destruction_SevenObjects;
                        _EightObject = Destruction_EightObjects;
                    }
                    break;

                // 평화
                case 3:
                    {
                        _SevenObject = Peace_SevenObjects;
                        _EightObject = Peace_EightObjects;
                    }
                    break;

                // 정의
                case 4:
                    {
                        _SevenObject = Justice_SevenObjects;
                        _EightObject = Justice_EightObjects;
                    }
                    break;

                // 악마
                case 5:
                    {
                        _SevenObject = Devil_SevenObjects;
                        _EightObject = Devil_EightObjects;
                    }
                    break;

                // 공허
                case 6:
                    {
                        _SevenObject = Feith_SevenObjects;
                        _EightObject = Feith_EightObjects;
                    }
                    break;
            }
        }
        
        // 이펙트 오브젝트
        if ( SuperAwakenPlayEffectObj.Count > _HeroBases.hero_synastry )
            _EffectObject = SuperAwakenPlayEffectObj[_HeroBases.hero_synastry];

        // The effect object must have a child named HeroPosition; without one the coroutine ends
        // here.
        if ( null != _EffectObject )
        {
            _EffectObject.SetActive( true );
            _PositionObject = _EffectObject.transform.FindChild("HeroPosition").gameObject;
        }

        if ( null == _PositionObject )
            yield break;

        HeroCompanion _HeroCompanion = _uiController.GetHeroList.heroes.Find(row => row.manidx == TargetmanIdx);

        // The model is built through this object's own CharModelViewUI under the effect's hero
        // position, not through the left or right preview.
        this.GetComponent<CharModelViewUI>().CharPosition = _PositionObject;

        // change model
		this.GetComponent<CharModelViewUI>().MakeSimpleModel(TargetIdx, _HeroCompanion.costidx, _HeroCompanion.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        // ui
        _uiController._FinaceObject.gameObject.SetActive(false);

        // Plays the awakening sound as an effect sound right after the finance bar is hidden.
        SoundPlay.instance.Play(2075, SOUND_TYPE.EFFECT_TYPE, 0.0f);

        // The locks set at confirmation stay in place for these four seconds.
        yield return  new WaitForSeconds(4.0f);

        _uiController.BackBtnHold				= false;
        _uiController.TopUIBtnHold				= false;

        HoldCollider.SetActive( false );
        ManagerCS.instance.IsLock				= false;
        // Clearing this lets the else branch in UpdateSuperAwakenPram release the locks again each
        // frame.
        bAwaitingAwakeResult = false;

        _SevenObject.SetActive( false );

        for ( int i = 0; i < _EightObject.Length; i++ )
            _EightObject[i].SetActive( true );
		
        GetComponent<CharModelViewUI>().DestroyModel();

        // TargetIdx still holds the pre-tier hero, so this lookup yields the rule whose
        // nextheroidx is the new model.
        SuperAwakeningTable.Rules rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.heroidx == TargetIdx);
        GetComponent<CharModelViewUI>().MakeSimpleModel(rules.nextheroidx, 0,0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        _EightObject[2].transform.parent.gameObject.SetActive(true);
        _EightObject[2].GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(rules.nextheroidx);

        // Guide 와 퀘스트
        ManagerCS.instance.RenewalGuideQuestUpdate();
        // Runs after the guide and quest refresh on the line above.
        ManagerCS.instance.MissionNoticePopup();
    }


	void HideSuperAwakenEffect()
	{
		for(int i = 0; i < SuperAwakenEffect.Count; ++i)
		{
			// Null entries are skipped so a partly filled list can still be hidden.
			if( SuperAwakenEffect[i] == null ) continue;
			SuperAwakenEffect[i].SetActive(false);
		}
	}
	/// <summary>
	/// Shows the entry at Idx and logs an error when that entry is null.
	/// </summary>
	void OpenSuperAwakenEffect(int Idx)
	{
		if( SuperAwakenEffect[Idx] != null )
		{
			SuperAwakenEffect[Idx].SetActive(true);
		}
		else{
			Debug.LogError("Effect Is Null or None");
		}
    }

    public void FinishBtn()
    {
		// Brings back the finance bar that ChangeSevenToEight hid, then leaves this screen.
		_uiController._FinaceObject.gameObject.SetActive(true);
		_uiController.PopUI();
    }
    //재료 구매 버튼
    public void BuyAwakenMaterialBtn()
    {
        // Opens the store buy popup with a fixed popup id and the current hero's table index.
        PopupManager.instance.MakeStoreBuyPopup(100002, TargetIdx);
    }
    //재료 수급 버튼
    public void NaviClose()
    {
        // Hides the material navigation popup opened by NaviBtn.
        NaviPopup.SetActive(false);
        StopCoroutine("CheckTime");
    }
    /// <summary>
    /// Checks run in order (hero in any team, materials, currency), and the first failure shows a
    /// popup and returns before any request.
    /// </summary>
    public void SuperAwakenBtn()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                // A hero placed in any team's hero list cannot be awakened, so error message 126
                // is shown.
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == TargetmanIdx)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126));
                    return;
                }
            }
        }
        bool ismatcount = true;
        SuperAwakeningTable.Rules rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.heroidx == TargetIdx);
        List<SuperAwakeningTable.Cost> costlist = new List<SuperAwakeningTable.Cost>();
        costlist = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll(row => row.idx == rules.idx);

        List<SuperAwakeningTable.Cost> heromateriallist = costlist.FindAll(row => row.rewardtype == RewardType.HeroMaterial);

        for (int i = 0; i < heromateriallist.Count; ++i)
        {
            ItemArticle item = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == heromateriallist[i].v1);

            if (item == null)
            {
                ismatcount = false;
                break;
            }
            else
            {
                // Example: needing 5 of a material while owning 4 fails, and the loop stops at the
                // first short material.
                if (item.cnt < heromateriallist[i].v2)
                {
                    ismatcount = false;
                    break;
                }
            }

        }
        if (ismatcount == false)
        {
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(8204));
            return;
        }

        // 골드 혹은 젬 체크
        SuperAwakeningTable.Cost superAwakeningCost = costlist.Find(row => row.rewardtype != RewardType.HeroMaterial);
        // Currency is checked against the discounted price, the same value Init displays.
        int finalPrice = superAwakeningCost.v1;
        int discountPrice = ManagerCS.instance.GetDiscountPrice(finalPrice);
        if (superAwakeningCost.rewardtype == RewardType.Gems)
        {
            // Gems are compared against the cash field of the finance data.
            if (discountPrice > _uiController._FinaceObject._Finance.cash)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
                return;
            }
        }
        else if (superAwakeningCost.rewardtype == RewardType.Gold)
        {
            if (discountPrice > _uiController._FinaceObject._Finance.gold)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), _uiController._FinaceObject.GoStoreGold);
                return;
            }
        }
        else if (superAwakeningCost.rewardtype == RewardType.Ruby)
        {
            if (discountPrice > _uiController._FinaceObject._Finance.ruby)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149));
                return;
            }
        }

        // The confirmation text names the current hero and the hero it becomes.
        string message = SSLocalization.Format("heroEquip", 219, TableManagerCS.instance.HeroTable.GetHeroName(TargetIdx), TableManagerCS.instance.HeroTable.GetHeroName(TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.heroidx == TargetIdx).nextheroidx));
        PopupManager.instance.MakePopup(PopupType.OKCLR, message,
            delegate
            {
                // Runs only when the player confirms; holds the back and top buttons, shows the
                // blocking collider and sets IsLock before sending.
                _uiController.BackBtnHold				= true;
                _uiController.TopUIBtnHold				= true;
                HoldCollider.SetActive( true );
                ManagerCS.instance.IsLock				= true;
                bAwaitingAwakeResult					= true;

                List<object> box = new List<object>();
                // The only payload is the owned hero's TargetmanIdx.
                box.Add(TargetmanIdx);
                NetworkCS.instance.Connect(PacketType.HeroSuperAwakening_DoAwakeRequestParameter, box,
                delegate(ref string p) 
                {
                    // The callback only parses and flags; all UI and data changes wait for
                    // UpdateSuperAwakenPram on a later Update.
                    HeroSuperAwakening_DoAwakeResult	= Newtonsoft.Json.JsonConvert.DeserializeObject<HeroSuperAwakening_DoAwakeResultParameter>(p);
                    bHeroSuperAwakening_DoAwakeResult	= true;
                });
            }
        );
    }

    /// <summary>
    /// Called every frame from Update. When no result is pending and no request awaits a response
    /// or plays its effect, the else branch clears the button holds, HoldCollider and IsLock every
    /// frame, so those locks set in the confirm delegate stay up for the wait on the response.
    /// </summary>
    void UpdateSuperAwakenPram()
    {
        if (bHeroSuperAwakening_DoAwakeResult)
        {
            // Both flags are cleared first so each result is handled once.
            bHeroSuperAwakening_DoAwakeResult = false;
            bAwaitingAwakeResult = false;

            // When CheckNetworkError returns false nothing more happens here, and because
            // bAwaitingAwakeResult is already false, the next frame's else branch releases the
            // locks.
            if (NetworkCS.CheckNetworkError())
            {
                // If the discount state is out of sync, the locks are released at once and the
                // awakening is not applied locally.
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO
                    , PacketType.HeroSuperAwakening_DoAwakeRequestParameter, HeroSuperAwakening_DoAwakeResult.bSync, HeroSuperAwakening_DoAwakeResult.dfInfo))
                {
                    //전체 방송
                    NetworkCS.ChatServer.BroadCastGetSuperAwakenHero(HeroSuperAwakening_DoAwakeResult.updatehero.idx, 
                        HeroSuperAwakening_DoAwakeResult.updatehero.PassiveSkillID, 
                        HeroSuperAwakening_DoAwakeResult.updatehero.PassiveSkillID2);

                    // Applies the server's material counts by manidx: a count of 0 removes the
                    // lobby entry and any other count replaces it, for example 7 becoming 2.
                    for (int i = 0; i < HeroSuperAwakening_DoAwakeResult.sync_HeroMaterial.Count; ++i)
                    {
                        if (HeroSuperAwakening_DoAwakeResult.sync_HeroMaterial[i].cnt == 0)
                        {
                            _uiController.GetEnterLobby.heroMaterialList.Remove(_uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == HeroSuperAwakening_DoAwakeResult.sync_HeroMaterial[i].manidx));
                        }
                        else
                        {
                            _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == HeroSuperAwakening_DoAwakeResult.sync_HeroMaterial[i].manidx).cnt = HeroSuperAwakening_DoAwakeResult.sync_HeroMaterial[i].cnt;
                        }
                    }

                    // Replaces the owned hero at TargetmanIdx with the updated hero, and
                    // DetailmanIdx then points at the updated hero's manidx.
                    _uiController.SetHero(TargetmanIdx, HeroSuperAwakening_DoAwakeResult.updatehero);
					_uiController.DetailmanIdx = HeroSuperAwakening_DoAwakeResult.updatehero.manidx;

                    for (int i = 0; i < UiObjects.Length; ++i )
                        UiObjects[i].SetActive(false);

                    // The hero data is already updated at this point, and the coroutine reads
                    // TargetIdx and TargetmanIdx, which still hold the pre-tier hero, to show the
                    // old model first and then the next-tier model.
                    // The locks stay up while the effect plays; ChangeSevenToEight releases them.
                    bAwaitingAwakeResult = true;
                    StartCoroutine(ChangeSevenToEight());
                    _uiController.LastSelectedIconUidx	= TargetmanIdx;
                }
                else
                {
                    _uiController.BackBtnHold				= false;
                    _uiController.TopUIBtnHold				= false;
                    HoldCollider.SetActive( false );
                    ManagerCS.instance.IsLock				= false;
                }
            }
        }
        else if (!bAwaitingAwakeResult)
        {
            _uiController.BackBtnHold						= false;
            _uiController.TopUIBtnHold						= false;
            HoldCollider.SetActive( false );
            ManagerCS.instance.IsLock						= false;
        }
    }

    void NaviBtn()
    {
        // Reads the item index that Init stored in the clicked icon's name.
        int targetidx = int.Parse(UIEventTrigger.current.name);
        NaviPopup.SetActive(true);
        NaviPopup.transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(targetidx).itmnames;
        NaviPopup.transform.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(targetidx).explains;
        NaviPopup.transform.FindChild("item").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM,TableManagerCS.instance.ItemTable.Find(targetidx).g_index); 
        NaviPopup.transform.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

        // The item's getexplain text becomes the label and shadow of the dungeon button.
        string goDes = TableManagerCS.instance.ItemTable.Find(targetidx).getexplain;
        string goDesKR = TableManagerCS.instance.ItemTable.Find(targetidx).getexplainKR;
        Transform moveDetailDungeon = btMoveDetailHeroDungeonEnable.transform;
        moveDetailDungeon.FindChild("name").GetComponent<UILabel>().text = goDes;
        moveDetailDungeon.FindChild("shadow").GetComponent<UILabel>().text = goDes;

        // A navi row matched by item index gives the rotationidx that chooses where the dungeon
        // button leads.
        SuperAwakeningTable.Navi findMaterial = TableManagerCS.instance.SuperAwakeningTable.navi.
                                    Find(row => row.uidx == targetidx);
        if(findMaterial != null)
        {
            iDropHDIDX = findMaterial.rotationidx;

            //던전 타입별로 분류
            if (1000 < findMaterial.rotationidx && 2000 > findMaterial.rotationidx)
            {
                // Example: rotationidx 1003 binds GoTowerFortress(3); values of exactly 1000, 2000
                // or 3000 fall through to the last branch.
                ActivateDetailDungeon(true);
                // EventDelegate.Set replaces earlier handlers, so the button only leads to the
                // material opened last.
                EventDelegate.Set(btMoveDetailHeroDungeonEnable.onClick, () => { GoTowerFortress(findMaterial.rotationidx - 1000); });
            }
            else if(2000 < findMaterial.rotationidx && 3000 > findMaterial.rotationidx)
            {
                ActivateDetailDungeon(true);
                // Values from 2001 to 2999 all open the boss raid menu, without passing the index.
                EventDelegate.Set(btMoveDetailHeroDungeonEnable.onClick, () => { GoBossRaid(); });
            }
            else
            {
                ActivateDetailDungeon(true);
                // Any other rotationidx is passed unchanged to GoNavi as a special dungeon type.
                EventDelegate.Set(btMoveDetailHeroDungeonEnable.onClick, () => { GoNavi(findMaterial.rotationidx); });
            }
        }   
    }

    // 해당 재료 획득 장소 이동 던전 표시
    void GoNavi(int _RotaIdx)
    {
        // Players below the special dungeon entry level get a popup and stay on this screen.
        if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54));
            return;
        }

        // Clears the remembered icon selection before switching screens.
        _uiController.LastSelectedIconUidx = 0;
        // The rotation index is cast straight to the dungeon type enum.
        _uiController.SpecialDungeonType = (SpecialDungeonLobbyUI.eDungeonType)_RotaIdx;
        _uiController.ChangeUI2(UIState.SpecialDungeon);
    }

    //퀘스트 바로가기
    void GoTowerFortress(int _naviIdx)
    {
        // The tower category is the navi index plus 105; for example, index 3 gives category 108.
        int card = _naviIdx + 105;
        _uiController.TowerFortressCategory = (TowerCategory)card;
        _uiController.LastSelectedIconUidx = 0;
        _uiController.ChangeUI2(UIState.TowerFortress);
    }
    void GoBossRaid()
    {
        // Clears the remembered icon selection, then switches to the boss raid menu.
        _uiController.LastSelectedIconUidx = 0;
        _uiController.ChangeUI2(UIState.BossRaidMenu);
    }

    //공용 던전 이동
    public void MoveDetailDropDungeon()
    {
        // Uses the same level gate as GoNavi, but always opens the SuperAwaken dungeon type.
        if(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54));
            return;
        }

        _uiController.LastSelectedIconUidx = 0;
        _uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.SuperAwaken;
        _uiController.ChangeUI2(UIState.SpecialDungeon);
    }
    /// <summary>
    /// True shows the dungeon move button and false hides it.
    /// </summary>
    void ActivateDetailDungeon(bool state)
    {
        if (state)
            btMoveDetailHeroDungeonEnable.gameObject.SetActive(true);
        else
            btMoveDetailHeroDungeonEnable.gameObject.SetActive(false);
    }

    bool CompareCurrentTime(DateTime startTime, DateTime endTime)
    {
        bool bResult = false;

        DateTime curServerTime = serverTime.startTime;
        // Both bounds are exclusive: a server time equal to startTime or endTime returns false.
        if (DateTime.Compare(curServerTime, startTime) > 0 &&
            DateTime.Compare(curServerTime, endTime) < 0)
            bResult = true;

        return bResult;
    }
}
