/*
 * Shows an owned hero beside its awakened form, lists the hero-material costs with owned/required
 * gauges, and sends the awaken request. Init reads the awakening rule and cost rows for TargetIdx
 * and targetmanIdx, clones one gauge icon per material into MaterialIconPos, and sets the currency
 * price through the discount helpers. AwakenBtn checks team membership, materials and currency,
 * then after confirmation locks the UI and sends the request. The network callback only stores the
 * parsed result and raises a flag; Update, which Unity calls each frame, consumes that flag to
 * sync materials, replace the hero and start ChangeSixToSeven. TargetIdx and targetmanIdx must be
 * set before Init, and the prev/next buttons change both and rebuild through DestroyObj followed
 * by Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;

public class AwakenUI : MonoBehaviour
{
    /// <summary>
    /// Init and changeMaterialCount fill these slots with a running counter in cost-table order, so
    /// there must be at least as many slots as HeroMaterial cost rows.
    /// </summary>
    public GameObject[] MaterialIconPos;
    public CharModelViewUI LeftChar;
    public CharModelViewUI RightChar;

    /// <summary>
    /// Hero table index of the hero shown on the left; the awakening rule and every cost row are
    /// looked up from it.
    /// </summary>
    public int TargetIdx;
    /// <summary>
    /// Matched against manidx in the hero lists and hsidx in team lists, and sent as the only
    /// request parameter.
    /// </summary>
    public long targetmanIdx;

    [HideInInspector]
    public UIController _uiController;
	public UISprite RewardIcon;
    public UILabel RewardValue;

    /// <summary>
    /// The network callback writes the result here and sets the flag below. Update clears the flag
    /// before handling the result, so each result is processed once.
    /// </summary>
    HeroAwakening_DoAwakeResultParameter HeroAwakening_DoAwakeResult;
    bool bHeroAwakening_DoAwakeResult;

    /// <summary>
    /// Hidden all at once when an awakening succeeds, before EffectObject is shown.
    /// </summary>
    public GameObject[] UiObjects;
    public GameObject EffectObject;

    /// <summary>
    /// ChangeSixToSeven hides SixObjects and shows SevenObjects after its 4-second wait.
    /// </summary>
    public GameObject[] SixObjects;
    public GameObject[] SevenObjects;

    public UILabel AnimationLabel;

    public GameObject NaviPopup;

    /// <summary>
    /// Kept active while a request is pending, together with BackBtnHold, TopUIBtnHold and IsLock;
    /// the success and failure paths both turn all four back off.
    /// </summary>
    public GameObject HoldCollider;

    public GameObject MaterialShopBtnObj;
    public GameObject AwakenBtnObj;
    public GameObject AwakenDiscountObj;
    public Transform AwakenBtnOriginPos;
    public Transform AwakenBtnMaterialPos;
    [SerializeField]
    private UIButton btMoveDetailHeroDungeonEnable;
    private int iDropHDIDX;

    private float fCheckTime = 2.0f;

    /// <summary>
    /// Built on the first GetCanAwakenHero call and not cleared anywhere in this class, so it keeps
    /// the hero list as it was at that call.
    /// </summary>
    List<HeroCompanion> liCanAwakenHero;
    List<GameObject> liIcon;

    /// <summary>
    /// Previous/next buttons; InitPNBt hides them when fewer than two heroes qualify.
    /// </summary>
    [SerializeField]
    GameObject[] gPNBtn;

    /// <summary>
    /// Captured in Init; CompareCurrentTime reads its startTime.
    /// </summary>
    private RenewValue serverTime;

    private GameObject tIconGauge;

    /// <summary>
    /// Loads the gauge prefab once so Init can clone it for each material, and clears any lock left
    /// by an earlier screen.
    /// </summary>
    private void Awake()
    {
        tIconGauge = Resmanager.Load("UI/Icon/IconGauge", "prefab") as GameObject;
        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;

        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Waits one frame before rebinding, because _uiController is assigned in Init. Clearing
    /// onClick first leaves SelectBackBtn as the back button's only handler.
    /// </summary>
    private IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        Debug.LogWarning("AwakenUI back");
        _uiController.PopUI();
    }

    /// <summary>
    /// Can run more than once: OnPNBt calls DestroyObj and then Init again to show a different
    /// hero.
    /// </summary>
    public void Init()
    {
		liIcon = new List<GameObject>();
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        // Init expects a rule row for TargetIdx and an owned hero with targetmanIdx. Both results
        // are used without null checks. The rule's idx keys the cost rows, and nextheroidx is the
        // awakened hero.
        AwakeningTable.Rules rules = TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == TargetIdx);
        HeroCompanion targetHero = _uiController.GetHeroList.heroes.Find (row => row.manidx == targetmanIdx);
        // The left model keeps the hero's costume; the right model shows the awakened hero with
        // costume indexes 0.
        LeftChar.MakeSimpleModel(TargetIdx, targetHero.costidx, targetHero.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        RightChar.MakeSimpleModel(rules.nextheroidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        // HeroMaterial rows become gauge icons; the first row of any other reward type is treated
        // as the currency price further down.
        List<AwakeningTable.Cost> materialListpool = TableManagerCS.instance.AwakeningTable.cost.FindAll(row => row.idx == rules.idx);
		List<AwakeningTable.Cost> heromateriallist = materialListpool.FindAll (row => row.rewardtype == RewardType.HeroMaterial);

		List<ShopBuyPopupTable.ShopBuyPopupDesc> listDesc = new List<ShopBuyPopupTable.ShopBuyPopupDesc>();
        int _icount = 0;
		GameObject tIcon = null;

		for(int i = 0; i < heromateriallist.Count; i++)
        {
			tIcon = Instantiate (tIconGauge) as GameObject;
			// The post-increment pairs material i with slot i, and changeMaterialCount relies on
			// the same pairing.
			tIcon.transform.parent = MaterialIconPos[_icount++].transform;
			tIcon.transform.localPosition = Vector3.zero;
			tIcon.transform.localScale = Vector3.one;
			tIcon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(heromateriallist[i].v1).g_index);
			tIcon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(NaviBtn));
			// The item id becomes the icon's name so NaviBtn can parse it back from
			// UIEventTrigger.current.name.
			tIcon.name = heromateriallist[i].v1.ToString();

			liIcon.Add (tIcon);

			// Only the count of matches is used: the shop button appears when at least one
			// material is sold in the popup shop.
			ShopBuyPopupTable.ShopBuyPopupDesc shopBuyDesc = TableManagerCS.instance.ShopBuyPopupTable.popupdata.Find(
				row => row.sell_product_v1 == heromateriallist[i].v1);
			if(shopBuyDesc != null)
				listDesc.Add(shopBuyDesc);
		}
        // When the shop button is shown, the awaken button moves to AwakenBtnMaterialPos so the
        // two don't overlap; otherwise it stays at its original spot.
        if (listDesc.Count > 0)
        {
            AwakenBtnObj.transform.localPosition = AwakenBtnMaterialPos.localPosition;
            MaterialShopBtnObj.SetActive(true);
        }
        else
        {
            AwakenBtnObj.transform.localPosition = AwakenBtnOriginPos.localPosition;
            MaterialShopBtnObj.SetActive(false);
        }

        // Started as a coroutine; the counts are filled one frame later.
        StartCoroutine(changeMaterialCount());

        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.HeroAwakening_DoAwakeRequestParameter, false);
        ManagerCS.instance.SetDiscountEventTooltip(AwakenDiscountObj, false);

        // The price goes through GetDiscountPrice, so the label shows the discounted value while
        // SetDiscountEventLabel receives both values.
        AwakeningTable.Cost _heroLevelupRewardInfo = materialListpool.Find(row => row.rewardtype != RewardType.HeroMaterial);
        int _nHeroLevelupRewardValue = _heroLevelupRewardInfo.v1;
        int _Discounteventpricecalc_value = ManagerCS.instance.GetDiscountPrice(_nHeroLevelupRewardValue);
        ManagerCS.instance.SetDiscountEventLabel(RewardValue, _Discounteventpricecalc_value, _nHeroLevelupRewardValue);
        // Reward types other than Gems, Gold and Ruby leave the sprite name unchanged.
        if (_heroLevelupRewardInfo.rewardtype == RewardType.Gems)
        {
            RewardIcon.spriteName = "top_dia";
        }
        else if (_heroLevelupRewardInfo.rewardtype == RewardType.Gold)
        {
            RewardIcon.spriteName = "top_gold";
        }
		else if(_heroLevelupRewardInfo.rewardtype == RewardType.Ruby)
		{
			RewardIcon.spriteName = "top_ruby";
		}
        RewardIcon.MakePixelPerfect();
        // Overwrites the label text with the discounted price as a plain number.
        RewardValue.text = _Discounteventpricecalc_value.ToString();

        serverTime = MonoSingleton<ServerTime>.instance.GetRenewValue(RenewValue.RenewValueType.ServerTime);

        InitPNBt();
    }

    /// <summary>
    /// Rebuilds the same HeroMaterial list in the same order as Init, so slot i holds the icon made
    /// for row i. Update reruns it after a material purchase.
    /// </summary>
    private IEnumerator changeMaterialCount()
    {
        yield return null;

        AwakeningTable.Rules rules = TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == TargetIdx);
        List<AwakeningTable.Cost> matlist = TableManagerCS.instance.AwakeningTable.cost.FindAll (row => row.idx == rules.idx && row.rewardtype == RewardType.HeroMaterial);
        Transform icon = null;
        int transformCount = 0;
        for(int i = 0; i < matlist.Count; i++) {
            // Takes the icon Init placed as the slot's first child.
            icon = MaterialIconPos [transformCount++].transform.GetChild (0);
            if(icon == null){
                continue;
            }
            // Example: v2 = 10 and 3 owned give the label "3/10" and a bar value of 0.3; when no
            // owned item matches, the label is "0/10" and the bar is 0.
            ItemArticle item = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == matlist[i].v1);
            if(item == null) {
                icon.transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = "0/" + matlist[i].v2;
                icon.transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = 0;
            } else {
                icon.transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = item.cnt + "/" + matlist[i].v2;
                icon.transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = (float)item.cnt/(float)matlist[i].v2;
            }
            icon.transform.FindChild("IconBack").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
        }
    }

    /// <summary>
    /// Click handler for a material icon. It fills the info popup from the item table and sets
    /// where the move button goes.
    /// </summary>
    void NaviBtn()
    {
        int dropItemIDX = Int32.Parse(UIEventTrigger.current.name);
        NaviPopup.SetActive(true);

        NaviPopup.transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(dropItemIDX).itmnames;
        NaviPopup.transform.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(dropItemIDX).explains;
        NaviPopup.transform.FindChild("item").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(dropItemIDX).g_index);
        NaviPopup.transform.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

        string sMention = TableManagerCS.instance.ItemTable.Find(dropItemIDX).getexplain;
        string sMentionKR = TableManagerCS.instance.ItemTable.Find(dropItemIDX).getexplainKR;

        Transform trn = this.btMoveDetailHeroDungeonEnable.transform;
        // Both the label and its shadow get the same text so they stay matched.
        trn.FindChild("name").GetComponent<UILabel>().text = sMention;
        trn.FindChild("shadow").GetComponent<UILabel>().text = sMention;

        AwakeningTable.Navi navi = TableManagerCS.instance.AwakeningTable.navi.Find (row => row.uidx == dropItemIDX);
        // With no navi row, the method returns before binding, so the move button stays visible
        // with its earlier handler.
        if(navi == null)
            return;

        // Ranges are exclusive: 1001–1999 go to a tower, 2001–2999 to the boss raid, and anything
        // else, including exactly 1000 or 2000, goes to GoNavi.
        iDropHDIDX = navi.rotationidx;

        // 탑 이동
        if(1000 < navi.rotationidx && navi.rotationidx < 2000)
        {
            ActivateDetailDungeon(true);
            // EventDelegate.Set replaces any earlier handler, so only the last clicked material's
            // destination runs.
            EventDelegate.Set(this.btMoveDetailHeroDungeonEnable.onClick, new EventDelegate(()=>
            {
                // Example: rotationidx 1003 calls GoTowerFortress(3).
                GoTowerFortress(navi.rotationidx - 1000);

            }));
        }
        else if(2000 < navi.rotationidx && navi.rotationidx < 3000)
        {
            ActivateDetailDungeon(true);
            EventDelegate.Set(this.btMoveDetailHeroDungeonEnable.onClick, new EventDelegate(GoBossRaid));
        }
        else // 기존 네비 던전 이동
        {
            ActivateDetailDungeon(true);
            EventDelegate.Set(this.btMoveDetailHeroDungeonEnable.onClick, new EventDelegate(()=>
            {
                // The raw rotationidx is passed on and later cast to the dungeon type.
                GoNavi(navi.rotationidx);

            }));
        }
    }

    private void ActivateDetailDungeon(bool state)
    {
        if(state) this.btMoveDetailHeroDungeonEnable.gameObject.SetActive(true);
        else this.btMoveDetailHeroDungeonEnable.gameObject.SetActive(false);
    }

    // 넘겨받은 date가 시작, 종료시간안에 들어가는지 확인
    private bool CompareCurrentTime(System.DateTime startTime, System.DateTime endTime)
    {
        // Both comparisons are strict, so a server time exactly equal to startTime or endTime
        // returns false.
        bool check = false;

        System.DateTime insertTime = this.serverTime.startTime;
        // 서버 시간이 startTime과 endTime 범위안에 있는지 
        if(System.DateTime.Compare(insertTime, startTime) > 0 && System.DateTime.Compare(insertTime, endTime) < 0)
        {
            check = true;
        }

        return check;
    }

    // 넘겨받은 rotationIDX로 네비 던전 이동
    private void GoNavi(int _RotaIdx)
    {
        // Players below the level limit get a popup and stay on this screen.
        if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54), null, null, Vector3.zero, 3f, -1);
        else
        {
            _uiController.LastSelectedIconUidx = 0;
            // The navi value is cast directly to the dungeon enum, so table values must match its
            // members.
            _uiController.SpecialDungeonType = (SpecialDungeonLobbyUI.eDungeonType)_RotaIdx;
            _uiController.ChangeUI2(UIState.SpecialDungeon);
        }
    }

    // 타워(성) 열기
    private void GoTowerFortress(int _naviIdx)
    {
        // Example: 3 becomes 108, which is cast to TowerCategory.
        int iTowerFortressIndex = _naviIdx + 105;
        _uiController.TowerFortressCategory = (TowerCategory)iTowerFortressIndex;
        _uiController.LastSelectedIconUidx = 0;
        _uiController.ChangeUI2(UIState.TowerFortress);
    }

    private void GoBossRaid()
    {
        _uiController.LastSelectedIconUidx = 0;
        _uiController.ChangeUI2(UIState.BossRaidMenu);
    }

    /// <summary>
    /// Same level check as GoNavi, but always opens the Awaken special dungeon.
    /// </summary>
    public void MoveDetailDropDungeon()
    {
        if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54), null, null, Vector3.zero, 3f, -1);
        else
        {
            _uiController.LastSelectedIconUidx = 0;
            _uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
            _uiController.ChangeUI2(UIState.SpecialDungeon);
        }
    }

    public void NaviClose()
    {
        NaviPopup.SetActive(false);
        // Stops only a coroutine started by the name "CheckTime".
        StopCoroutine("CheckTime");
    }

    void Update()
    {
        // The controller raises bBuyAwakenMaterial; clearing it here means each raise refreshes
        // the gauges once.
        if(_uiController.bBuyAwakenMaterial)
        {
            _uiController.bBuyAwakenMaterial = false;
            StartCoroutine(changeMaterialCount());
        }

        if(bHeroAwakening_DoAwakeResult)
        {
            bHeroAwakening_DoAwakeResult = false;

            // Network errors skip the success path and only unlock the screen.
            if(NetworkCS.CheckNetworkError(null))
            {
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.HeroAwakening_DoAwakeRequestParameter,
                    HeroAwakening_DoAwakeResult.bSync, HeroAwakening_DoAwakeResult.dfInfo, null))
                {
                    // Runs only after the discount sync check passes.
                    NetworkCS.ChatServer.BroadCastGetAwakenHero(HeroAwakening_DoAwakeResult.updatehero.idx, HeroAwakening_DoAwakeResult.updatehero.PassiveSkillID);

                    // Each synced material is matched by manidx. A count of 0 removes the local
                    // entry, and any other count overwrites it. Example: a synced cnt of 4 sets
                    // the local entry to 4.
                    for (int i = 0; i < HeroAwakening_DoAwakeResult.sync_HeroMaterial.Count; i++)
                    {
                        if (HeroAwakening_DoAwakeResult.sync_HeroMaterial[i].cnt == 0)
                        {
                            _uiController.GetEnterLobby.heroMaterialList.Remove(
                                _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == HeroAwakening_DoAwakeResult.sync_HeroMaterial[i].manidx));
                        }
                        else
                        {
                            _uiController.GetEnterLobby.heroMaterialList.Find(row => row.manidx == HeroAwakening_DoAwakeResult.sync_HeroMaterial[i].manidx).cnt = HeroAwakening_DoAwakeResult.sync_HeroMaterial[i].cnt;
                        }
                    }

                    // Replaces the stored hero with the server's updated hero; DetailmanIdx then
                    // takes the updated manidx.
                    _uiController.SetHero(targetmanIdx, HeroAwakening_DoAwakeResult.updatehero);
                    _uiController.DetailmanIdx = HeroAwakening_DoAwakeResult.updatehero.manidx;

                    for(int i = 0; i < UiObjects.Length; i++) {
                        UiObjects[i].SetActive(false);
                    }

                    EffectObject.SetActive(true);

                    HeroCompanion targetHero = _uiController.GetHeroList.heroes.Find (row => row.manidx == targetmanIdx);
                    // Uses this object's own CharModelViewUI, not LeftChar or RightChar.
                    GetComponent<CharModelViewUI>().MakeSimpleModel(TargetIdx, targetHero.costidx, targetHero.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

                    // The locks are not released here; ChangeSixToSeven releases them after its
                    // delay.
                    StartCoroutine(ChangeSixToSeven());

                    _uiController.LastSelectedIconUidx = targetmanIdx;
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                }
                else
                {
                    // A failed discount sync releases all four locks right away so the screen
                    // stays usable.
                    _uiController.BackBtnHold = false;
                    _uiController.TopUIBtnHold = false;
                    HoldCollider.SetActive (false);
                    ManagerCS.instance.IsLock = false;
                }
            }
            else
            {
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false;
                HoldCollider.SetActive (false);
                ManagerCS.instance.IsLock = false;
            }
        }
    }

    /// <summary>
    /// Checks run in order: team membership, materials, then currency. Each failure shows a popup
    /// and returns before any request is sent.
    /// </summary>
    public void AwakenBtn()
    {
        // 해당 영웅은 팀에 장착이 되어 있으므로 초월할 수 없습니다.
        for(int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++) {
            for(int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++) {
                if(_uiController.GetEnterLobby.teams[i].herolist[j].hsidx == targetmanIdx) {
                    PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(126), null, null, Vector3.zero, 3f, -1);
                    return;
                }
            }
        }

        bool isReady = true;
        AwakeningTable.Rules rules = TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == TargetIdx);
        List<AwakeningTable.Cost> materialList = new List<AwakeningTable.Cost>();
        materialList = TableManagerCS.instance.AwakeningTable.cost.FindAll (row => row.idx == rules.idx);
        List<AwakeningTable.Cost> list = materialList.FindAll(row => row.rewardtype == RewardType.HeroMaterial);
        // Stops at the first shortfall. Example: needs 10, owns 7, so isReady becomes false and
        // error 8202 is shown.
        for(int i = 0; i < list.Count; i++) {
            ItemArticle item = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == list[i].v1);
            if(item == null) {
                isReady = false;
                break;
            }
            if(item.cnt < list[i].v2) {
                isReady = false;
                break;
            }
        }
        if(isReady == false) {
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(8202), null, null, Vector3.zero, 3f, -1);
            return;
        }

        AwakeningTable.Cost _heroLevelupRewardInfo = materialList.Find(row => row.rewardtype != RewardType.HeroMaterial);
        // Compares the discounted price, not the table price, with the balance of the matching
        // currency: cash for Gems, gold for Gold, ruby for Ruby.
        int _Discounteventpricecalc_value = ManagerCS.instance.GetDiscountPrice(_heroLevelupRewardInfo.v1);
        if (_heroLevelupRewardInfo.rewardtype == RewardType.Gems)
        {
            if (_Discounteventpricecalc_value > _uiController._FinaceObject._Finance.cash)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
                return;
            }
        }
        else if (_heroLevelupRewardInfo.rewardtype == RewardType.Gold)
        {
            if (_Discounteventpricecalc_value > _uiController._FinaceObject._Finance.gold)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), _uiController._FinaceObject.GoStoreGold);
                return;
            }
        }
		else if(_heroLevelupRewardInfo.rewardtype == RewardType.Ruby)
		{
			if(_Discounteventpricecalc_value > _uiController._FinaceObject._Finance.ruby)
			{
				// Unlike the gem and gold cases, this popup offers no store link.
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149));
				return;
			}
		}

        // The confirmation text names the current hero and the hero it becomes.
        string message = SSLocalization.Format("heroEquip", 90, TableManagerCS.instance.HeroTable.GetHeroName(TargetIdx), 
            TableManagerCS.instance.HeroTable.GetHeroName(TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == TargetIdx).nextheroidx));
        PopupManager.instance.MakePopup(PopupType.OKCLR, message, delegate
        {
            // Locks the back and top buttons, the screen collider and ManagerCS before sending, so
            // no other input can interfere while the request is pending.
            _uiController.BackBtnHold = true;
            _uiController.TopUIBtnHold = true;
            HoldCollider.SetActive (true);
            ManagerCS.instance.IsLock = true;

			List<object> param = new List<object>();
			param.Add(targetmanIdx);
			NetworkCS.instance.Connect(PacketType.HeroAwakening_DoAwakeRequestParameter, param, delegate(ref string p)
			{
				// The callback only parses and flags; the UI work happens in Update.
				HeroAwakening_DoAwakeResult = JsonConvert.DeserializeObject<HeroAwakening_DoAwakeResultParameter>(p);
				bHeroAwakening_DoAwakeResult = true;
			}, false);
		});
    }

    /// <summary>
    /// Hides the finance bar and plays the sound, then waits 4 seconds before unlocking and
    /// switching the Six/Seven objects. It then rebuilds this object's model as the awakened hero
    /// and shows that hero's name. FinishBtn shows the finance bar again.
    /// </summary>
    private IEnumerator ChangeSixToSeven()
    {
        _uiController._FinaceObject.gameObject.SetActive(false);
        SoundPlay.instance.Play (SND_EFFECT.EFFECT_HERO_UP, SOUND_TYPE.EFFECT_TYPE);

        yield return new WaitForSeconds(4);

        _uiController.BackBtnHold = false;
        _uiController.TopUIBtnHold = false;
        HoldCollider.SetActive (false);
        ManagerCS.instance.IsLock = false;

        for(int i = 0; i < SixObjects.Length; i++) {
            SixObjects[i].SetActive(false);
        }

        for (int i = 0; i < SevenObjects.Length; i++)
        {
            SevenObjects[i].SetActive(true);
        }

        GetComponent<CharModelViewUI>().DestroyModel();
        AwakeningTable.Rules rules = TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == TargetIdx);
        GetComponent<CharModelViewUI>().MakeSimpleModel(rules.nextheroidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        AnimationLabel.text = TableManagerCS.instance.HeroTable.GetHeroName(rules.nextheroidx);
    }

    #region ButtonFunction//--------- 버튼함수

    /// <summary>
    /// An empty gPNBtn makes HidePNBt do nothing. With a single qualifying hero the buttons are
    /// hidden because paging would have nowhere to go.
    /// </summary>
    void InitPNBt()
    {
		if(gPNBtn.Length == 0) {
			HidePNBt();
		}

		if(GetCanAwakenHero() == null) {
			HidePNBt();
			return;
		}
		if(GetCanAwakenHero().Count == 1)
		{
			HidePNBt();
		}
	}

	/// <summary>
	/// Buttons whose name starts with "b" step backward and all others step forward, wrapping at
	/// both ends. Example: with three heroes, stepping back from index 0 selects index 2.
	/// </summary>
	public void OnPNBt() {
		if(UIButton.current.name.StartsWith("b")) {
			TargetIdx = GetNextAwkenHero(targetmanIdx, false).idx;
			targetmanIdx = GetNextAwkenHero(targetmanIdx, false).manidx;
		} else {
			TargetIdx = GetNextAwkenHero(targetmanIdx, true).idx;
			targetmanIdx = GetNextAwkenHero(targetmanIdx, true).manidx;
		}
		_uiController.LastSelectedIconUidx = targetmanIdx;
		_uiController.CurrentSelectIdx = TargetIdx;
		_uiController.CurrentSelectUIdx = targetmanIdx;
		// Icons and models are destroyed before Init builds new ones for the new target.
		DestroyObj();
		Init();
	}

	void DestroyObj()
    {
		for(int i = 0; i < liIcon.Count; i++)
        {
			Destroy(liIcon[i]);
		}

		LeftChar.DestroyModel();
		RightChar.DestroyModel();
	}

	/// <summary>
	/// Returns null when no hero qualifies, when only one does, or when manidx is not in the list.
	/// </summary>
	HeroCompanion GetNextAwkenHero(long manidx, bool isNext)
	{
		HeroCompanion hero = null;
		if(GetCanAwakenHero().Count == 0) {
			Debug.LogError("초월 가능한 영웅이 없습니다.");
			return null;
		}
		if(GetCanAwakenHero().Count > 1) {
			for(int i = 0; i < GetCanAwakenHero().Count; i++) {
				if(GetCanAwakenHero()[i].manidx == manidx) {
					if(isNext) {
						if(GetCanAwakenHero().Count > i + 1) {
							hero = GetCanAwakenHero()[i + 1];
							break;
						} else {
							hero = GetCanAwakenHero()[0];
							break;
						}
					} else {
						if(i != 0) {
							hero = GetCanAwakenHero()[i - 1];
							break;
						} else {
							hero = GetCanAwakenHero()[GetCanAwakenHero().Count - 1];
							break;
						}
					}
				}
			}
		}
		return hero;
	}

	/// <summary>
	/// A hero qualifies when it has an awakening rule and its entStep equals the maximum
	/// super-enchant step for its idx. The list is sorted by idx ascending, which sets the paging
	/// order.
	/// </summary>
	List<HeroCompanion> GetCanAwakenHero()
	{
		if(liCanAwakenHero == null)
		{
			liCanAwakenHero = new List<HeroCompanion>();
			List<HeroCompanion> haveHero = _uiController.GetEnterLobby.heroes;
			for(int i = 0; i < haveHero.Count; i++)
			{
				AwakeningTable.Rules rule = TableManagerCS.instance.AwakeningTable.rules.Find (o => o.heroidx == haveHero [i].idx);
				if(rule != null) {
					if(TableManagerCS.instance.HeroTable.GetMaxSuperEnchantStep(haveHero [i].idx) == haveHero [i].entStep) {
						liCanAwakenHero.Add(haveHero[i]);
					}
				}
			}
			if(liCanAwakenHero.Count > 1)
			{
				liCanAwakenHero.Sort(delegate(HeroCompanion x, HeroCompanion y)
				{
					return x.idx.CompareTo(y.idx);
				});
			}
		}
		return liCanAwakenHero;
	}

	void HidePNBt()
	{
		for(int i = 0; i < gPNBtn.Length; i++)
		{
			gPNBtn[i].SetActive(false);
		}
	}

    /// <summary>
    /// Shows the finance bar that ChangeSixToSeven hid, then leaves the screen.
    /// </summary>
    public void FinishBtn()
    {
        _uiController._FinaceObject.gameObject.SetActive(true);
        _uiController.PopUI();
    }

    public void BuyAwakenMaterialBtn()
    {
        // Passes TargetIdx to the store popup along with the fixed value 100001.
        PopupManager.instance.MakeStoreBuyPopup(100001, TargetIdx);
    }

    #endregion
}
