/*
 * Runs a five-tab in-game store screen with an auto-rotating banner carousel, sub-tab filtering of
 * product lists, a shared loading indicator, and many request results that Update polls every
 * frame. Awake looks up the UI controllers, loads the banner order prefab, schedules the
 * back-button rebinding and calls initStore, which resets the per-tab arrays and opens the tab
 * held in UIController.ReserveMenu. Each sub-tab setter filters its list's children by parsing
 * their underscore-separated names, then re-sorts and repositions the grid. Every request result
 * field is paired with a bool flag, and Update calls one update method per request in a fixed
 * order after advancing the banner timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.CashProduct;
using ServerCommon.DataTables;

public partial class RenewalStoreUI : MonoBehaviour
{
	// =============================================================
	// public variable
	// =============================================================
	
	/// <summary>
	/// 배너
	/// </summary>
	public UIGrid BannerGrid;
	/// <summary>
	/// Banner carousel parts: Start tunes the scroll view's momentum and the centering spring's
	/// strength, and Update checks the scroll view's SpringPanel before letting BannerTouch move to
	/// the next banner.
	/// </summary>
	public UIScrollView BannerScrollView;
	public UICenterOnChild BannerCenterOnChild;
	public UIWrapContent BannerWrapContent;
	public DragTouch BannerTouch;
	public UIGrid BannerOrderListGrid;
	/// <summary>
	/// Banner order list prefab, loaded from resources once in Awake.
	/// </summary>
	private GameObject tStoreBannerOrderList;
	/// <summary>
	/// Seconds since the last automatic banner move; Update adds Time.deltaTime each frame and
	/// resets it after a move or while the banner spring is enabled.
	/// </summary>
	private float fBannerRotateTime;
	
	/// <summary>
	/// 스토어 탭
	/// </summary>
	public GameObject[] StoreTabObjs;
	/// <summary>
	/// Parallel per-tab arrays: element i belongs to the top tab whose eStoreTabType value is i+1,
	/// and setStoreTab turns on only that element's On button, scroll list and bar.
	/// </summary>
	public GameObject[] StoreTabOnBtnObjs;
	public GameObject[] StoreTabOffBtnObjs;
	public GameObject[] StoreBarObjs;
	public UILabel StoreBarTitleLabel;
	public UIScrollView[] StoreListScrollViews;
	public UIGrid[] StoreListGrids;
	/// <summary>
	/// One flag per top tab, sized to five and cleared in initStore.
	/// </summary>
	private bool[] bInitializeTab;
	
	/// <summary>
	/// 하위 스토어 탭바
	/// </summary>
	public GameObject[] HeroStoreTabBarOnBtnObjs;
	/// <summary>
	/// On/Off button pairs for each top tab's two sub-tabs; element i matches the sub-tab enum
	/// value i+1, and each sub-tab setter lights the On button of the selected one and the Off
	/// button of the other.
	/// </summary>
	public GameObject[] HeroStoreTabBarOffBtnObjs;
	public GameObject[] EquipStoreTabBarOnBtnObjs;
	public GameObject[] EquipStoreTabBarOffBtnObjs;
	public GameObject[] FuncStoreTabBarOnBtnObjs;
	public GameObject[] FuncStoreTabBarOffBtnObjs;
	public GameObject[] GoldStoreTabBarOnBtnObjs;
	public GameObject[] GoldStoreTabBarOffBtnObjs;
	public GameObject[] DiaStoreTabBarOnBtnObjs;
	public GameObject[] DiaStoreTabBarOffBtnObjs;
	/// <summary>
	/// Current top tab and sub-tab selections; the setters compare against these to ignore repeat
	/// selections and to skip the click sound on the first selection.
	/// </summary>
	private RenewalStoreUI.eStoreTabType _StoreTabType;
	private RenewalStoreUI.eHeroStoreBarTabType _HeroStoreBarTabType;
	private RenewalStoreUI.eEquipStoreBarTabType _EquipStoreBarTabType;
	private RenewalStoreUI.eFuncStoreBarTabType _FuncStoreBarTabType;
	private RenewalStoreUI.eGoldStoreBarTabType _GoldStoreBarTabType;
	private RenewalStoreUI.eDiaStoreBarTabType _DiaStoreBarTabType;

	private Dictionary<string, GameObject> tStoreItemObjs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Five-part underscore name pattern for list items; the sub-tab setters split names on '_' and
	/// read part 1 as the sub-tab number and part 4 as a bool visibility flag, so "a_2_b_c_True"
	/// belongs to sub-tab 2 and is visible.
	/// </summary>
	private string strNameRuleFormat = "{0}_{1}_{2}_{3}_{4}";

	/// <summary>
	/// 마일리지
	/// </summary>
	public GameObject MileageUnObj;
	public UISprite MileageBoxImg;
	public UIProgressBar MileageProgressBar;
	public GameObject MileageEffect;
	public UILabel MileageGaugeValue;

	/// <summary>
	/// Two independent owners of the one shared LoadProgress object: ordinary requests use
	/// bActiveProgress and cash purchases use bActiveCashProgress.
	/// </summary>
	private bool bActiveProgress = false;
	private bool bActiveCashProgress = false;
	
	// =============================================================
	// private variable
	// =============================================================
	
	private UIController _uiController;
	private TopUI _TopUI;
	private UIFinaceController _uiFinance;

	// let's send
	// product information variables
	private ProductInfo gProductInfo = new ProductInfo();
	private ProductInfo gTutorialProductInfo = new ProductInfo();
	private GameObject gProductObj;
	private GameObject gTutorialProductObj;
	private List<object> gProductPacket = new List<object>();
	private string gErrorMsg = string.Empty;

	private ServerCommon.RenewShop.GetShopCashProudctResult TempGetShopCashProduct = null;
	private bool bGetShopCashProductDlg = false;
	private bool bCashProductPurchase = false;

	private bool bRestoreProduct = false;
	private bool bGooglePromoCode = false;

	// buy product variables
	private string tmpPrepareSeq;
	private string tmpProductid;
	private string tmpReceipt;
	private string tmpSignature;
	private string tmpTransactionId;

	/// <summary>
	/// Prepare, confirm and cancel results each sit beside their own bool flag; Update calls
	/// updatePrepareCashProduct, updateConfirmCashProduct and updateCancelCashProduct in that order
	/// every frame.
	/// </summary>
	private ServerCommon.PreparePurchaseCashProductResultParameter CashProductPrepareResult;
	private bool bCashProductPrepare = false;

	private ServerCommon.ConfirmPurchaseCashProductResultParameter CashProductConfirmResult;
	private bool bCashProductConfirm = false;

	private ServerCommon.CancelPurchaseCashProductResultParameter CancelCashProductResult;
	private bool bCancelCashProduct = false;

	private bool bRestartPrepare = false;

	// receive
	// NetworkAnswer variables
	private ServerCommon.PickLuckyBoxResultParameter PickLuckyBoxResult;
	private bool bPickLuckyBoxResult = false;
	
	private ServerCommon.PickRandomHeroContinueByGemsResultParameter PickRandomHeroContinueByGemsResult;
	private bool bPickRandomHeroContinueByGemsResult = false;
	
	private ServerCommon.PickRandomHeroByGemResultParameter PickRandomHeroByGemResult;
	private bool bPickRandomHeroByGemResult = false;
	
	private ServerCommon.PickRandomMidRangeHeroByGoldResultParameter PickRandomMidRangeHeroByGoldResult;
	private bool bPickRandomMidRangeHeroByGoldResult = false;
	
	private ServerCommon.PickRandomHeroByGoldResultParameter PickRandomHeroByGoldResult;
	private bool bPickRandomHeroByGoldResult = false;
	
	private ServerCommon.BuyRandomPetByGemsResultParameter BuyRandomPetByGemsResult;
	private bool bBuyRandomPetByGemsResult = false;
	
	private ServerCommon.RenewShop.DirectBuyShopHeroResult DirectBuyShopHeroResult;
	private bool bDirectBuyShopHeroResult = false;
	
	private ServerCommon.RenewShop.MessageBuyShopHeroResult MessageBuyShopHeroResult;
	private bool bMessageBuyShopHeroResult = false;
	
	private ServerCommon.PickRandomHeroBestByGemsResultParameter PickRandomHeroBestByGemsResult;
	private bool bPickRandomHeroBestByGemsResult = false;
	
	private ServerCommon.BuyRandomEquipByGemResultParameter BuyRandomEquipByGemResult;
	private bool bBuyRandomEquipByGemResult = false;
	
	private ServerCommon.BuyRandomEquipByGoldResultParameter BuyRandomEquipByGoldResult;
	private bool bBuyRandomEquipByGoldResult = false;
	
	private ServerCommon.PickShopRuneResultParameter PickShopRuneResult;
	private bool bPickShopRuneResult = false;
	
	private ServerCommon.PickRandomJewelResultParameter PickRandomJewelResult;
	private bool bPickRandomJewelResult = false;
	
	private ServerCommon.BuyPlayingKeyByGemResultParameter BuyPlayingKeyResult;
	private bool bBuyPlayingKeyResult = false;
	
	private ServerCommon.BuySweepTicketByGemResultParameter BuySweepTicketByGemResult;
	private bool bBuySweepTicketByGemResult = false;
	
	private ServerCommon.BuyVIPPackResultParameter BuyVIPPackResult;
	private bool bBuyVIPPackResult = false;
	
	private ServerCommon.RenewShop.DirectBuyShopFunctionResult DirectBuyShopFunctionResult;
	private bool bDirectBuyShopFunctionResult = false;
	
	private ServerCommon.Rename_AccountNickNameResultParameter Rename_AccountNickNameResult;
	private bool bRename_AccountNickNameResult = false;
	
	private ServerCommon.Rename_GuildNameResultParameter Rename_GuildNameResult;
	private bool bRename_GuildNameResult = false;
	
	private ServerCommon.BuyGoldByGemResultParameter BuyGoldByGemResult;
	private bool bBuyGoldByGemResult = false;

	/// <summary>
	/// A second PreparePurchaseCashProductResultParameter field, separate from
	/// CashProductPrepareResult, with its own flag.
	/// </summary>
	private ServerCommon.PreparePurchaseCashProductResultParameter PreparePurchaseCashProductResult;
	private bool bPreparePurchaseCashProductResult = false;

	private ServerCommon.RenewShop.ExchangeMileageBoxResult ExchangeMileageBoxResult;
	private bool bExchangeMileageBoxResult = false;
	
	private ServerCommon.PurchaseAccumulationEventResultParameter PurchaseAccumulationEventResult;
	private bool bPurchaseAccumulationEventResult = false;

	// ==========================
	// PopupShopResultHero
	// ==========================
	[HideInInspector]
	public bool bShopPurchaseConnect;
	/// <summary>
	/// HideInInspector keeps these public fields out of the Unity inspector while other scripts can
	/// still read and write them.
	/// </summary>
	[HideInInspector]
	public string tmpNick;
	[HideInInspector]
	public int tmpEmblem;
	
	// "일반 모집-다이아몬드 소모(PickRandomHeroByGemResultParameter)"
	[HideInInspector]
	public int PopupShopResultHero_PickCount;
	
	// "특별 모집(PickRandomHeroContinueByGemsResultParameter)"
	[HideInInspector]
	public int PopupShopResultHero10_PickCount;
	[HideInInspector]
	public List<int> PopupShopResultHero10_HeroIdxList = new List<int>();	

	// "펫(BuyRandomPetByGemsResultParameter)"
	[HideInInspector]
	public int PopupShopResultPet_PickCount;

	// "캐시템(PickShopRuneResultParameter)"
	[HideInInspector]
	public int PopupShopResultRune_PickCount;

	// "결계석(PickRandomJewelResultParameter)"
	[HideInInspector]
	public int PopupShopResultJewel_PickCount;

	// "아이템 모집(PickRandomEquipItemsResultParameter)"
	[HideInInspector]
	public int PopupShopResultItem_PickCount;

	// "모집공통"
	[HideInInspector]
	public float Popup_WaitTime;
	[HideInInspector]
	public HeroCompanion PopupShopResultHero_AddHero = new HeroCompanion();

	[HideInInspector]
	public bool bPopupShopResultHero_Free = false;
	
	[HideInInspector]
	public ServerCommon.Pets.PetCompanion PopupShopResultPet_AddPet = new ServerCommon.Pets.PetCompanion();
	[HideInInspector]
	public bool bPopupShopResultPet_Free = false;

	[HideInInspector]
	public RewardValueDesc PopupShopResultItem_RewardDesc = new RewardValueDesc();
	[HideInInspector]
	public bool bPopupShopResultItem_Free = false;

	[HideInInspector]
	public ServerCommon.Runes.RuneArticle PopupShopResultRune_RuneArticle = new ServerCommon.Runes.RuneArticle();
	[HideInInspector]
	public ServerCommon.Jewels.JewelPrime PopupShopResultJewel_JewelPrime = new ServerCommon.Jewels.JewelPrime();

	private bool bRefreshDataForced_NetError = false;
	private bool bRefreshDataForced_Norritec = false;
	private bool bRefreshDataForced_LimitCount = false;

	// ---------------------
	// 마일리지
	// ---------------------
	private ServerCommon.DataTables.ShopExMileageTable.ProductInfo CurMileageProductInfo = null;
	private ServerCommon.DataTables.ShopExMileageTable.ProductInfo NextMileageProductInfo = null;

	// ---------------------
	// 특수 각성공용모집
	// ---------------------
	private HeroBases SelectShopSpecialAwakenProductHeroBases = new HeroBases();

	private ServerCommon.DataTables.ShopExTable.HeroInfo tmpShopExTableHeroInfo;
	
	// =============================================================
	// public methods
	// =============================================================
	
	private void setProductInfo(ProductInfo left, int _pIdx, string _iconName, RewardType _SpendType, int _spend_v1, int _salesSpendValue, int _dcpercent,
		PacketType _FunType, int _title_csv, int _specialCashProductType = 0, int _cp_manidx = 0)
	{
		// Overwrites eight members of the object passed as left with the given arguments.
		left.pIdx = _pIdx;
		left.iconName = _iconName;
		left.SpendType = _SpendType;
		left.spend_v1 = _spend_v1;
		left.salesSpendValue = _salesSpendValue;
		left.dcpercent = _dcpercent;
		left.FunType = _FunType;
		left.title_csv = _title_csv;
	}

	public ProductInfo GetProductInfo()
	{
		return gProductInfo;
	}

	public void ClearPickCount()
	{
		// Resets all six result-popup pick counts to 1 rather than 0.
		PopupShopResultHero_PickCount = 1;
		PopupShopResultHero10_PickCount = 1;
		PopupShopResultPet_PickCount = 1;
		PopupShopResultItem_PickCount = 1;
		PopupShopResultRune_PickCount = 1;
		PopupShopResultJewel_PickCount = 1;
	}

	// =============================================================================
	// private methods
	// =============================================================================

	private string[] getStoreItemName(string _name)
	{
		// Splits on every underscore, so a name in the five-part format yields five entries; an
		// extra underscore inside a part shifts the later indexes, and a name with fewer than five
		// parts makes the callers' index 4 throw IndexOutOfRangeException.
		string[] tmpArray = _name.Split('_');
		return tmpArray;
	}

	private BasicCashProductDesc getBasicCashProductDesc(int _pIdx)
	{
		// Finds the cash product whose manidx equals _pIdx; List.Find returns null when nothing
		// matches, so an unknown index gives callers null.
		return ManagerCS.instance.GetShopCashProduct.productlist.Find(row => row.manidx == _pIdx);
	}

	private void ActiveProgress()
	{
		// The flag makes repeated calls harmless: only the first call after an InactiveProgress
		// turns the shared LoadProgress object on.
		if (!bActiveProgress)
		{
			bActiveProgress = true;
			
			if (!NetworkCS.instance.LoadProgress.activeInHierarchy)
			{
				NetworkCS.instance.LoadProgress.SetActive(true);
			}
		}
	}

	private void InactiveProgress()
	{
		// Hides the shared indicator even while bActiveCashProgress is still set; in that case
		// Update turns it back on the next frame.
		if (bActiveProgress)
		{
			bActiveProgress = false;
			
			if (NetworkCS.instance.LoadProgress.activeInHierarchy)
			{
				NetworkCS.instance.LoadProgress.SetActive(false);
			}
		}
	}

	private void ActiveCashProgress()
	{
		// Same pattern as ActiveProgress but with its own flag, so cash-purchase progress and
		// ordinary request progress are raised and cleared separately.
		if (!bActiveCashProgress)
		{
			bActiveCashProgress = true;
			
			if (!NetworkCS.instance.LoadProgress.activeInHierarchy)
			{
				NetworkCS.instance.LoadProgress.SetActive(true);
			}
		}
	}
	
	private void InactiveCashProgress()
	{
		if (bActiveCashProgress)
		{
			bActiveCashProgress = false;
			
			if (NetworkCS.instance.LoadProgress.activeInHierarchy)
			{
				NetworkCS.instance.LoadProgress.SetActive(false);
			}
		}
	}

	// =============================================================
	// MonoBehaviour methods
	// =============================================================

	private void Awake()
	{
		// Order matters: _TopUI must be found before _uiFinance, which is taken from its TopUIObj,
		// and initStore uses both through setStoreTab.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_TopUI = this.transform.GetComponent<TopUI>();
		_uiFinance = _TopUI.TopUIObj.GetComponent<UIFinaceController>();
		tStoreBannerOrderList = Resmanager.Load("UI/ListItem/ShopBannerOrderList", "prefab") as GameObject;
		StartCoroutine(setBackBtn());
		initStore();
	}

	private void Start()
	{
		// Spring strength and momentum both scale with StoreBannerMoveSpeed, and
		// StoreBannerMoveSpeedRate acts as a percentage: a rate of 50 with a speed of 8 gives
		// momentum 50 × 0.01 × 8 = 4.
		BannerCenterOnChild.springStrength = GameConstraints.StoreBannerMoveSpeed;
		BannerScrollView.momentumAmount = GameConstraints.StoreBannerMoveSpeedRate * 0.01f * GameConstraints.StoreBannerMoveSpeed;
		// Wrap sorting is only run when there are at least two banners; with zero or one the grid
		// is left alone.
		if (BannerGrid.transform.childCount >= 2)
		{
			BannerWrapContent.SortBasedOnScrollMovement();
		}
	}
	
	private void Update()
	{
		// The timer keeps running while popups are open, so once the last popup closes the banner
		// can move on the very next frame.
		fBannerRotateTime += Time.deltaTime;
		if (PopupManager.CurrentPops.Count <= 0)
		{
			// Nothing moves while a popup is open or the banner has no SpringPanel; while the
			// spring is enabled the carousel is still moving, so the timer restarts and the next
			// automatic move waits a full StoreBannerRotateTime after it stops.
			if (BannerScrollView.GetComponent<SpringPanel>() != null)
			{
				if (!BannerScrollView.GetComponent<SpringPanel>().enabled)
				{
					if (fBannerRotateTime >= GameConstraints.StoreBannerRotateTime)
					{
						BannerTouch.MoveLeftScroll();
						fBannerRotateTime = 0;
					}
				}
				else
				{
					fBannerRotateTime = 0;
				}
			}
		}

		// bActiveCashProgress가 true 경우 progress 노출
		if (bActiveCashProgress == true && NetworkCS.instance.LoadProgress.activeInHierarchy == false)
		{
			NetworkCS.instance.LoadProgress.SetActive(true);
		}

		// shopcashproduct
		getShopCashProductData();

		// pickluckybox
		updatePickLuckyBox();

		// pickrandomherocontinuebygems
		updatePickRandomHeroContinueByGems();

		// pickrandomherobygem
		updatePickRandomHeroByGem();

		// pickrandommidrangeherobygold
		updatePickRandomMidRangeHeroByGold();

		// pickrandomherobygold
		updatePickRandomHeroByGold();

		// buyrandompetbygems
		updatePet_BuyRandomPetByGems();

		// directbuyshophero
		updateDirectBuyShopHero();

		// messagebuyshophero
		updateMessageBuyShopHero();

		// pickrandomherobestbygems
		updatePickRandomHeroBestByGems();

		// buyrandomequipbygem
		updateBuyRandomEquipByGem();

		// buyrandomequipbygold
		updateBuyRandomEquipByGold();

		// pickshoprune
		updatePickShopRune();

		// pickrandomjewel
		updatePickRandomJewel();

		// buyplayingkey
		updateBuyPlayingKey();

		// buysweepticketbygem
		updateBuySweepTicketByGem();

		// buyvippack
		updateBuyVIPPack();

		// directbuyshopfunction
		updateDirectBuyShopFunction();

		// rename_accountnickname
		updateNickChange();

		// rename_guildname
		updateGuildNameChange();

		// buygoldbygem
		updateBuyGoldByGem();
		
		// preparepurchasecashproduct
		updatePrepareCashProduct();
		
		// confirmpurchasecashproduct
		updateConfirmCashProduct();

		// cancelpurchasecashproduct
		updateCancelCashProduct();

		// exchangemileagebox
		updateExchangeMileageBox();

		// purchaseaccumulationevent
		updatePurchaseAccumulationEvent();
	}
	
	// =============================================================
	// UI set
	// =============================================================
	
	IEnumerator setBackBtn()
	{
		// Resumes on the next frame, after this frame's Start and Update calls; Clear then drops
		// any earlier onClick listeners, so SelectEscapeBtn is the button's only handler.
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectEscapeBtn));
	}
	
	public void SelectEscapeBtn()
	{
		// Escape is ignored while an awaken-item popup clone exists in the scene, found by its
		// instance name.
		if (GameObject.Find("New_PopupAwakenItem(Clone)") != null)
		{
			return;
		}
		// 튜토리얼인 경우 배너로 닫히는 현상 발생.
		if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
		{
			return;
		}
		
		// With no popup open, a set chat escape flag is cleared instead of closing; otherwise the
		// currency display is restored with ChangeRubyToClover2 and this UI is popped. With popups
		// open, all of them are removed and the store stays open.
		if (PopupManager.CurrentPops.Count <= 0)
		{
			if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None)
			{
				if (_uiController != null && _uiController.GetChatUIEscapeFlag() == true)
				{
					_uiController.SetChatUIEscapeFlag(false);
				}
				else
				{
					_uiFinance.ChangeRubyToClover2();
					_uiController.PopUI();
				}
			}
		}
		else
		{
			PopupManager.instance.RemoveAllPops();
		}
	}
	
	private void initStore()
	{
		refreshShopCashProductData(false);
		
		CommonModuleDelegate.SetCachedCallback(HiveCallBack);

		// One entry per top tab (five), all starting false.
		bInitializeTab = new bool[5];
		for (int i=0; i<bInitializeTab.Length; i++)
		{
			bInitializeTab[i] = false;
		}

		// Must be allocated before setStoreTab runs, because the sub-tab setters index it to
		// decide whether a sub-tab bar is shown.
		StoreTabMaxCount = new int[5];
		for (int i=0; i<StoreTabMaxCount.Length; i++)
		{
			StoreTabMaxCount[i] = 0;
		}

		// _StoreTabType still holds its default value here, so this call gets past setStoreTab's
		// early return unless the reserved tab equals that default.
		setStoreTab(_uiController.ReserveMenu);
		setBanner();
		
		// The mileage display starts from shop_mileagePoint in the lobby entry data.
		SetShopMileage(_uiController.GetEnterLobby.shop_mileagePoint);
	}

	/// <summary>
	/// Read by the sub-tab setters: index i is the tab with value i+1, and a count of 0 or 1 hides
	/// that tab's sub-tab bar, while 2 or more shows it with its two buttons.
	/// </summary>
	private int[] StoreTabMaxCount;
	private void setStoreTab(RenewalStoreUI.eStoreTabType _type, bool _bForced = false)
	{
		// Reselecting the current tab does nothing unless _bForced is true, which rebuilds the
		// same tab.
		if (_StoreTabType == _type && !_bForced)
		{
			return;
		}

		// No click sound plays while _StoreTabType is still None, so the first selection on
		// opening is silent.
		if (_StoreTabType != RenewalStoreUI.eStoreTabType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}
		
		_StoreTabType = _type;
		// Top tabs use enum values 1 to 5, so a tab with value 3 lights element 2's On button and
		// every other element's Off button.
		for (int i=0; i<5; i++)
		{
			if (_StoreTabType == (RenewalStoreUI.eStoreTabType)(i+1))
			{
				StoreTabOnBtnObjs[i].SetActive(true);
				StoreTabOffBtnObjs[i].SetActive(false);
			}
			else
			{
				StoreTabOnBtnObjs[i].SetActive(false);
				StoreTabOffBtnObjs[i].SetActive(true);
			}
		}
		
		for (int i=0; i<StoreListScrollViews.Length; i++)
		{
			// Shows only the scroll list and bar at index value-1 and hides the rest.
			StoreListScrollViews[i].gameObject.SetActive(i == ((int)_type - 1));
		}
		
		for (int i=0; i<StoreBarObjs.Length; i++)
		{
			StoreBarObjs[i].SetActive(i == ((int)_type - 1));
		}

		// The top bar is reset before per-tab setup, and the currency swaps in the switch below
		// run after initStoreTab and initStoreBarTab.
		_TopUI.SetStore();

		initStoreTab(_StoreTabType);
		initStoreBarTab(_StoreTabType);

		// Each tab sets its bar title from the Shop localization table; Hero switches the currency
		// display from ruby to clover, Func, Gold and Dia switch it from clover to ruby, and Equip
		// changes nothing. During the PickRandomHeroByGem tutorial the Hero tab also calls
		// TutorialMoveScroll.
		switch ((RenewalStoreUI.eStoreTabType)_type)
		{
		case RenewalStoreUI.eStoreTabType.Hero:
			_uiFinance.ChangeRubyToClover();
			StoreBarTitleLabel.text = SSLocalization.Get("Shop", 302);
			if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
			{
				TutorialMoveScroll();
			}
			break;
		case RenewalStoreUI.eStoreTabType.Equip:
			StoreBarTitleLabel.text = SSLocalization.Get("Shop", 303);
			break;
		case RenewalStoreUI.eStoreTabType.Func:
			_uiFinance.ChangeCloverToRuby();
			StoreBarTitleLabel.text = SSLocalization.Get("Shop", 304);
			break;
		case RenewalStoreUI.eStoreTabType.Gold:
			_uiFinance.ChangeCloverToRuby();
			StoreBarTitleLabel.text = SSLocalization.Get("Shop", 305);
			break;
		case RenewalStoreUI.eStoreTabType.Dia:
			_uiFinance.ChangeCloverToRuby();
			StoreBarTitleLabel.text = SSLocalization.Get("Shop", 306);
			break;
		}
	}
	
	// Hero Tab
	public void SelectTabHeroBtn()
	{
		// Button handler; setStoreTab ignores clicks on the tab that is already open.
		setStoreTab(RenewalStoreUI.eStoreTabType.Hero);
	}

	// Equip Tab
	public void SelectTabEquipBtn()
	{
		setStoreTab(RenewalStoreUI.eStoreTabType.Equip);
	}
	
	// Func Tab
	public void SelectTabFuncBtn()
	{
		setStoreTab(RenewalStoreUI.eStoreTabType.Func);
	}
	
	// Gold Tab
	public void SelectTabGoldBtn()
	{
		setStoreTab(RenewalStoreUI.eStoreTabType.Gold);
	}
	
	// Dia Tab
	public void SelectTabDiaBtn()
	{
		setStoreTab(RenewalStoreUI.eStoreTabType.Dia);
	}
	
	// =============================================================

	private void setHeroStoreBarTab(RenewalStoreUI.eHeroStoreBarTabType _type)
	{
		// Reselecting the same sub-tab returns here, so neither the sound nor the currency swap
		// repeats.
		if (_HeroStoreBarTabType == _type)
		{
			return;
		}

		if (_HeroStoreBarTabType != RenewalStoreUI.eHeroStoreBarTabType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}

		// The currency swap reads the previous sub-tab before it is overwritten: leaving Normal
		// switches clover to ruby, leaving Ruby switches ruby to clover, and coming from None
		// changes nothing.
		if (_HeroStoreBarTabType == RenewalStoreUI.eHeroStoreBarTabType.Normal)
		{
			_uiFinance.ChangeCloverToRuby();
		}
		else if (_HeroStoreBarTabType == RenewalStoreUI.eHeroStoreBarTabType.Ruby)
		{
			_uiFinance.ChangeRubyToClover();
		}
		
		_HeroStoreBarTabType = _type;
		
		// If the Hero tab counts one sub-tab or none, the bar is hidden and its buttons are left
		// unchanged; otherwise element i's On button lights when the sub-tab value is i+1.
		if (StoreTabMaxCount[0] <= 1)
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Hero - 1].SetActive(false);
		}
		else
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Hero - 1].SetActive(true);
			for (int i=0; i<2; i++)
			{
				if (_HeroStoreBarTabType == (RenewalStoreUI.eHeroStoreBarTabType)(i+1))
				{
					HeroStoreTabBarOnBtnObjs[i].SetActive(true);
					HeroStoreTabBarOffBtnObjs[i].SetActive(false);
				}
				else
				{
					HeroStoreTabBarOnBtnObjs[i].SetActive(false);
					HeroStoreTabBarOffBtnObjs[i].SetActive(true);
				}
			}
		}
		
		string[] tmpRuleName = null;
		GameObject tmpObj = null;
		
		// Each child of the Hero list is shown only when part 1 of its name equals the selected
		// sub-tab value and part 4 parses as true: for value 1, "a_1_b_c_True" shows, while
		// "a_1_b_c_False" and "a_2_b_c_True" hide. int.Parse and bool.Parse throw if those parts
		// are not an integer and a boolean string.
		for (int i=0; i<StoreListGrids[0].transform.childCount; i++)
		{
			tmpObj = StoreListGrids[0].transform.GetChild(i).gameObject;
			tmpRuleName = getStoreItemName(tmpObj.name);
			
			int tmpTab = int.Parse(tmpRuleName[1]);
			bool tmpIsActive = bool.Parse(tmpRuleName[4]);
			
			if (tmpTab == (int)_HeroStoreBarTabType)
			{
				if (tmpIsActive == true)
				{
					tmpObj.SetActive(true);
				}
				else
				{
					tmpObj.SetActive(false);
				}	
			}
			else
			{
				tmpObj.SetActive(false);
			}
		}
		
		// After the visibility changes the view goes back to its start position, and the grid is
		// re-sorted by child name as text, so "10" comes before "9", then repositioned.
		StoreListScrollViews[0].ResetPosition();
		StoreListGrids[0].sorting = UIGrid.Sorting.Alphabetic;
		StoreListGrids[0].Reposition();
	}
	
	public void SelectHeroStoreBarTab_NormalBtn()
	{
		setHeroStoreBarTab(RenewalStoreUI.eHeroStoreBarTabType.Normal);
	}
	
	public void SelectHeroStoreBarTab_RubyBtn()
	{
		setHeroStoreBarTab(RenewalStoreUI.eHeroStoreBarTabType.Ruby);
	}
	
	/// <summary>
	/// Filters list 1 the same way as the Hero sub-tabs, but its display change depends on the
	/// newly selected sub-tab rather than the previous one.
	/// </summary>
	private void setEquipStoreBarTab(RenewalStoreUI.eEquipStoreBarTabType _type)
	{
		if (_EquipStoreBarTabType == _type)
		{
			return;
		}

		if (_EquipStoreBarTabType != RenewalStoreUI.eEquipStoreBarTabType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}
		
		_EquipStoreBarTabType = _type;
		
		if (StoreTabMaxCount[1] <= 1)
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Equip - 1].SetActive(false);
		}
		else
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Equip - 1].SetActive(true);
			for (int i=0; i<2; i++)
			{
				if (_EquipStoreBarTabType == (RenewalStoreUI.eEquipStoreBarTabType)(i+1))
				{
					EquipStoreTabBarOnBtnObjs[i].SetActive(true);
					EquipStoreTabBarOffBtnObjs[i].SetActive(false);
				}
				else
				{
					EquipStoreTabBarOnBtnObjs[i].SetActive(false);
					EquipStoreTabBarOffBtnObjs[i].SetActive(true);
				}
			}
		}
		
		string[] tmpRuleName = null;
		GameObject tmpObj = null;
		
		for (int i=0; i<StoreListGrids[1].transform.childCount; i++)
		{
			tmpObj = StoreListGrids[1].transform.GetChild(i).gameObject;
			tmpRuleName = getStoreItemName(tmpObj.name);
			
			int tmpTab = int.Parse(tmpRuleName[1]);
			bool tmpIsActive = bool.Parse(tmpRuleName[4]);
			
			if (tmpTab == (int)_EquipStoreBarTabType)
			{
				if (tmpIsActive == true)
				{
					tmpObj.SetActive(true);
				}
				else
				{
					tmpObj.SetActive(false);
				}	
			}
			else
			{
				tmpObj.SetActive(false);
			}
		}
		
		// Runs after filtering: Normal restores the store top bar and the ruby display, Awaken
		// switches to the awakening-equipment top bar and the fragment currency, and any other
		// value leaves both unchanged.
		switch (_EquipStoreBarTabType)
		{
		case RenewalStoreUI.eEquipStoreBarTabType.Normal:
			_TopUI.SetStore();
			_uiFinance.ChangeCloverToRuby();
			break;
		case RenewalStoreUI.eEquipStoreBarTabType.Awaken:
			_TopUI.SetStoreAwakeningEquip();
			_uiFinance.SetFragmentFinance();
			break;
		}

		StoreListScrollViews[1].ResetPosition();
		StoreListGrids[1].sorting = UIGrid.Sorting.Alphabetic;
		StoreListGrids[1].Reposition();
	}
	
	public void SelectEquipStoreBarTab_NormalBtn()
	{
		setEquipStoreBarTab(RenewalStoreUI.eEquipStoreBarTabType.Normal);
	}
	
	public void SelectEquipStoreBarTab_AwakenBtn()
	{
		setEquipStoreBarTab(RenewalStoreUI.eEquipStoreBarTabType.Awaken);
	}
	
	/// <summary>
	/// Func sub-tabs use list index 2 and StoreTabMaxCount[2]; unlike the Hero and Equip setters,
	/// this one changes neither the currency nor the top bar.
	/// </summary>
	private void setFuncStoreBarTab(RenewalStoreUI.eFuncStoreBarTabType _type)
	{
		if (_FuncStoreBarTabType == _type)
		{
			return;
		}

		if (_FuncStoreBarTabType != RenewalStoreUI.eFuncStoreBarTabType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}
		
		_FuncStoreBarTabType = _type;
		
		if (StoreTabMaxCount[2] <= 1)
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Func - 1].SetActive(false);
		}
		else
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Func - 1].SetActive(true);
			for (int i=0; i<2; i++)
			{
				if (_FuncStoreBarTabType == (RenewalStoreUI.eFuncStoreBarTabType)(i+1))
				{
					FuncStoreTabBarOnBtnObjs[i].SetActive(true);
					FuncStoreTabBarOffBtnObjs[i].SetActive(false);
				}
				else
				{
					FuncStoreTabBarOnBtnObjs[i].SetActive(false);
					FuncStoreTabBarOffBtnObjs[i].SetActive(true);
				}
			}
		}
		
		string[] tmpRuleName = null;
		GameObject tmpObj = null;
		
		for (int i=0; i<StoreListGrids[2].transform.childCount; i++)
		{
			tmpObj = StoreListGrids[2].transform.GetChild(i).gameObject;
			tmpRuleName = getStoreItemName(tmpObj.name);
			
			int tmpTab = int.Parse(tmpRuleName[1]);
			bool tmpIsActive = bool.Parse(tmpRuleName[4]);
			
			if (tmpTab == (int)_FuncStoreBarTabType)
			{
				if (tmpIsActive == true)
				{
					tmpObj.SetActive(true);
				}
				else
				{
					tmpObj.SetActive(false);
				}	
			}
			else
			{
				tmpObj.SetActive(false);
			}
		}

		StoreListScrollViews[2].ResetPosition();
		StoreListGrids[2].sorting = UIGrid.Sorting.Alphabetic;
		StoreListGrids[2].Reposition();
	}
	
	public void SelectFuncStoreBarTab_NormalBtn()
	{
		setFuncStoreBarTab(RenewalStoreUI.eFuncStoreBarTabType.Normal);
	}
	
	public void SelectFuncStoreBarTab_PosionBtn()
	{
		setFuncStoreBarTab(RenewalStoreUI.eFuncStoreBarTabType.Posion);
	}

	/// <summary>
	/// Gold sub-tabs follow the same filtering on list index 3 with StoreTabMaxCount[3], again
	/// without any currency or top-bar change.
	/// </summary>
	private void setGoldStoreBarTab(RenewalStoreUI.eGoldStoreBarTabType _type)
	{
		if (_GoldStoreBarTabType == _type)
		{
			return;
		}

		if (_GoldStoreBarTabType != RenewalStoreUI.eGoldStoreBarTabType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		}
		
		_GoldStoreBarTabType = _type;
		
		if (StoreTabMaxCount[3] <= 1)
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Gold - 1].SetActive(false);
		}
		else
		{
			StoreBarObjs[(int)RenewalStoreUI.eStoreTabType.Gold - 1].SetActive(true);
			for (int i=0; i<2; i++)
			{
				if (_GoldStoreBarTabType == (RenewalStoreUI.eGoldStoreBarTabType)(i+1))
				{
					GoldStoreTabBarOnBtnObjs[i].SetActive(true);
					GoldStoreTabBarOffBtnObjs[i].SetActive(false);
				}
				else
				{
					GoldStoreTabBarOnBtnObjs[i].SetActive(false);
					GoldStoreTabBarOffBtnObjs[i].SetActive(true);
				}
			}
		}
		
		string[] tmpRuleName = null;
		GameObject tmpObj = null;
		
		for (int i=0; i<StoreListGrids[3].transform.childCount; i++)
		{
			tmpObj = StoreListGrids[3].transform.GetChild(i).gameObject;
			tmpRuleName = getStoreItemName(tmpObj.name);
			
			int tmpTab = int.Parse(tmpRuleName[1]);
			bool tmpIsActive = bool.Parse(tmpRuleName[4]);
			
			if (tmpTab == (int)_GoldStoreBarTabType)
			{
				if (tmpIsActive == true)
				{
					tmpObj.SetActive(true);
				}
				else
				{
					tmpObj.SetActive(false);
				}	
			}
			else
			{
				tmpObj.SetActive(false);
			}
		}

		StoreListScrollViews[3].ResetPosition();
		StoreListGrids[3].sorting = UIGrid.Sorting.Alphabetic;
		StoreListGrids[3].Reposition();
	}
	
	/// <summary>
	/// Button handlers for the two Gold sub-tabs; setGoldStoreBarTab ignores a click on the sub-tab
	/// that is already selected.
	/// </summary>
	public void SelectGoldStoreBarTab_NormalBtn()
	{
		setGoldStoreBarTab(RenewalStoreUI.eGoldStoreBarTabType.Normal);
	}
	
	public void SelectGoldStoreBarTab_Gold2Btn()
	{
		setGoldStoreBarTab(RenewalStoreUI.eGoldStoreBarTabType.Gold2);
	}
}
