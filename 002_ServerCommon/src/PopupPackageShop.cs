/*
 * Runs the package shop popup: it builds a list of sellable packages from
 * ManagerCS.instance.PackageShopProduct, shows a detail prefab for the selected package, and
 * drives an in-app purchase through several steps. A buy button stores the prepare packet type and
 * product ids in the g-fields and asks the player to confirm. PackageOK then goes through
 * TryInappPrepare and TyrInappPurchase to send a server prepare packet. Each server reply is
 * parsed in a receive callback into a result field and a flag, and Update handles that flag; a
 * successful prepare starts C2SModule.Inapp.Purchase, and HiveCallBack turns the store receipt
 * into the matching confirm packet. Failures send a cancel packet, and the bPurchaseInfo
 * PlayerPrefs value marks an unfinished purchase so the next attempt restores it instead of buying
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.CashProduct;
using ServerCommon.RenewShop;
using System;
using Newtonsoft.Json;

public class PopupPackageShop : MonoBehaviour
{
	/// <summary>
	/// Found by object name in Awake. Used for the lobby state read through GetEnterLobby, the
	/// current UI state, and switching back to the lobby.
	/// </summary>
	private UIController _uiController = null;
	/// <summary>
	/// Refreshed from ManagerCS.instance.PackageShopProduct on every Initialize call, so it is the
	/// same object the confirm handlers change through the manager. List building,
	/// CheckActivePackage and the prepare handlers all read from it.
	/// </summary>
	private ServerCommon.RenewShop.ReformCashShop_GetResultParameter PackageShopData;

	/// <summary>
	/// Set by the last pressed buy button and read later by SendPacket. gProductPacketType is the
	/// prepare packet to send. The ids are the fields that packet carries, and gProductPidx and
	/// gProductBtnidx are also used after the prepare step to find the store product id again.
	/// </summary>
	private ServerCommon.PacketType		gProductPacketType;
	private int							gProductPidx = 0;
	private int							gProductManidx = 0;
	private int							gProductEvtidx = 0;
	/// <summary>
	/// Zero-based index into a common product's products list, taken from the clicked button's
	/// parent name, so a button under child "2" stores 1.
	/// </summary>
	private int							gProductBtnidx = 0;
	/// <summary>
	/// One list shared by every request. Each SendPacket case clears it first and then adds that
	/// packet's fields in order.
	/// </summary>
	private List<object>				gProductPacket = new List<object>();
	private List<object>				gSpecialProductPacket = new List<object>();
	/// <summary>
	/// Holds a specific message when the store reports ITEM_ALREADY_PURCHASED.
	/// updateCancelCashProduct shows it once and empties it; when it is empty, the generic cancel
	/// message is shown instead.
	/// </summary>
	private string 						gErrorMsg = string.Empty;

	/// <summary>
	/// Set only when a restore returns a receipt. It is sent as the first field of
	/// ConfirmPurchaseCashProduct, picks the restored-purchase message, and is cleared when that
	/// confirm is handled.
	/// </summary>
	private bool 						bRestoreProduct		= false;
	private bool 						bGooglePromoCode 	= false;

	/// <summary>
	/// Purchase data shared across steps. tmpPrepareSeq takes the server's pseq from a prepare
	/// reply and goes back to "0" after Finish, store errors and restores. The other four are
	/// filled from the store receipt in HiveCallBack and read by the confirm packets.
	/// </summary>
	private string 						tmpPrepareSeq		= string.Empty;
	private string 						tmpProductid		= string.Empty;
	private string 						tmpReceipt			= string.Empty;
	private string 						tmpSignature		= string.Empty;
	private string 						tmpTransactionId	= string.Empty;

	/// <summary>
	/// Records which package has a store purchase in flight. A prepare handler sets one flag just
	/// before calling Inapp.Purchase, HiveCallBack reads them to choose the confirm packet, and
	/// resetPurchaseValue clears all of them.
	/// </summary>
	private bool						bGrowthPackagePurchase			= false;
	private bool						bGrowthPackage2Purchase			= false;
	private bool						bPremiumPackagePurchase			= false;
	private bool						bMonthlyPackagePurchase			= false;
	private bool						bCommonPackagePurchase			= false;
	private bool						bAwakeningHeroCash_Purchase		= false;
	private bool						bCheckCommonPackagePurchase		= false;

	/// <summary>
	/// Each result and flag pair below works the same way. The receive callback stores the parsed
	/// reply and sets the flag. The matching update method, polled in Update, clears the flag and
	/// handles the stored reply once.
	/// </summary>
	private ServerCommon.GrowthCashPackages_PreparePurchaseResultParameter			GrowthPackagePrepareResult = null;
	private bool					 												bGrowthPackagePrepare = false;
	private ServerCommon.GrowthCashPackages_ConfirmPurchaseResultParameter			GrowthPackageConfirmResult = null;
	private bool							 										bGrowthPackageConfirm = false;
	private ServerCommon.GrowthCashPackages2_PreparePurchaseResultParameter			GrowthPackage2PrepareResult = null;
	private bool					 												bGrowthPackage2Prepare = false;
	private ServerCommon.GrowthCashPackages2_ConfirmPurchaseResultParameter			GrowthPackage2ConfirmResult = null;
	private bool							 										bGrowthPackage2Confirm = false;
	private ServerCommon.PreparePurchasePremiumPackProductResultParameter			PremiumPackagePrepareResult = null;
	private bool 						 											bPremiumPackagePrepare = false;
	private ServerCommon.ConfirmPremiumPackProductResultParameter					PremiumPackageConfirmResult = null;
	private bool							 										bPremiumPackageConfirm = false;
	private ServerCommon.MonthlyCashProductPackage_PrepareResultParameter			MonthlyPackagePrepareResult = null;
	private bool						 											bMonthlyPackagePrepare = false;
	private ServerCommon.MonthlyCashProductPackage_ConfirmResultParameter			MonthlyPackageConfirmResult = null;
	private bool							 										bMonthlyPackageConfirm = false;
	private ServerCommon.RenewShop.CommonShopCashProductPrepareResult 				CommonProductPrepareResult = null;
	private bool						 											bCommonProductPrepare = false;
	private ServerCommon.RenewShop.CommonShopCashProductConfirmResult 				CommonProductConfirmResult = null;
	private bool							 										bCommonProductConfirm = false;
	private ServerCommon.AwakeningHeroCashPackage_PreparePurchaesResultParameter		AwakeningHeroCashPackage_PreparePurchaesResult = null;
	private bool																		bAwakeningHeroCashPackage_PreparePurchaesResult = false;
	private ServerCommon.AwakeningHeroCashPackage_ConfirmPurchaesResultParameter	AwakeningHeroCashPackage_ConfirmPurchaesResult = null;
	private bool																	bAwakeningHeroCashPackage_ConfirmPurchaesResult = false;
	private ServerCommon.RenewShop.CommonShopCashProductCheck_PreparePurchaseResult 	CheckCommonProductPrepareResult = null;
	private bool						 												bCheckCommonProductPrepare = false;
	private ServerCommon.RenewShop.CommonShopCashProductCheck_ConfirmPurchaseResult 	CheckCommonProductConfirmResult = null;
	private bool							 										bCheckCommonProductConfirm = false;
	private ServerCommon.ConfirmPurchaseCashProductResultParameter					CashProductConfirmResult = null;
	private bool							 										bCashProductConfirm = false;
	private ServerCommon.CancelPurchaseCashProductResultParameter					CancelCashProductResult = null;
	private bool							 										bCancelCashProduct = false;
	private ServerCommon.RenewShop.ReformCashShop_GetResultParameter 				ReformCashShop_GetResult = null;
	private bool							 										bReformCashShop_GetResult = false;
	
	/// <summary>
	/// Hero chosen for an awakening package, set through AwakenHeroPrepare. Its uidx is the second
	/// field of the awakening prepare packet. Until a hero is chosen, this is a freshly constructed
	/// HeroBases.
	/// </summary>
	private ServerCommon.DataTables.HeroBases AwakenProductHeroBases = new ServerCommon.DataTables.HeroBases();

	/// <summary>
	/// TyrInappPurchase sets this to true when it sends a prepare packet, and SelectPackageItem
	/// ignores clicks while it is set. Confirm handlers, cancel and Initialize clear it.
	/// </summary>
	private bool						bPackageListBtnLock = false;
	/// <summary>
	/// Set when the server answers AlreadyDonePurchaseProduct. When the following Finish callback
	/// arrives, it makes HiveCallBack resend the stored prepare packet.
	/// </summary>
	private bool						bRestartPrepare = false;
	/// <summary>
	/// Tracks whether this popup turned on the shared NetworkCS progress overlay, so that Active
	/// and Inactive calls pair up and repeated Active calls do not stack.
	/// </summary>
	private bool						bActiveCashProgress = false;

	/// <summary>
	/// OpenPage is shown when CheckPackageList finds anything purchasable. ClosePage is shown
	/// otherwise.
	/// </summary>
	public GameObject OpenPage;
	public GameObject ClosePage;
	private GameObject PackageListItemObj;
	private PackageShopListItem SelectedPackageItem;
	private List<PackageShopListItem> PackageList = new List<PackageShopListItem>();
	public UIGrid PackageListGrid;
	public UIScrollView PackageListScrollView;
	public UILabel PackageTitle;
	public UILabel TimeText;
	public UILabel CountText;
	/// <summary>
	/// Instance of the selected package's detail prefab. SelectPackageItem replaces it on every
	/// selection.
	/// </summary>
	private GameObject PackageObject;
	public UIGrid PackageObjectGrid;
	public UIScrollView PackageObjectScrollView;

	/// <summary>
	/// Shown only for packages whose AView is nonzero, and handled by SelectAwakenHeroDicBtn.
	/// </summary>
	public UIButton AwakenHeroDicBtn;
	public GameObject AutoOpenCheckBoxObj;


	/// <summary>
	/// Loads the list item prefab once, so each Initialize only instantiates it.
	/// </summary>
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		PackageListItemObj = Resmanager.Load("UI/ListItem/PackageShopList", "prefab") as GameObject;
	}

	/// <summary>
	/// Network callbacks only store data. All reply handling happens here, one update method per
	/// request type. Each method clears its own flag before acting, so a reply is processed once.
	/// </summary>
	void Update()
	{
		updatePrepareGrowthPackage();
		updateConfirmGrowthPackage();
		updatePrepareGrowthPackage2();
		updateConfirmGrowthPackage2();
		updatePreparePremiumPackage();
		updateConfirmPremiumPackage();
		updatePrepareMonthlyPackage();
		updateConfirmMonthlyPackage();
		updatePrepareCommonProduct();
		updateConfirmCommonProduct();
		updateAwakeningHeroCashPackage_PreparePurchaes();
		updateAwakeningHeroCashPackage_ConfirmPurchaes();
		updatePrepareCheckCommonProduct();
		updateConfirmCheckCommonProduct();
		updateConfirmCashProduct();
		updateCancelCashProduct();

		updatePackageShopData();
	}

	/// <summary>
	/// Rebuilds the whole list and selects a package. Purchase handlers call it after they change
	/// the shop data, and updatePackageShopData calls it after a refresh. Only the open-page path
	/// registers HiveCallBack with CommonModuleDelegate.SetCachedCallback, so store results reach
	/// this popup only after it has found something to show.
	/// </summary>
	public void Initialize(bool bRecommended = false)
	{
		PackageShopData = ManagerCS.instance.PackageShopProduct;
		// Unlocks the list, because a rebuild can happen while a purchase has it locked.
		bPackageListBtnLock = false;

		// If nothing is purchasable, the old list is kept and only the closed page is shown.
		if (CheckPackageList()) {
			OpenPage.SetActive(true);
			ClosePage.SetActive(false);

			//기존 리스트 삭제
			for (int i = PackageList.Count - 1; i >= 0; i--) {
				NGUITools.Destroy(PackageList[i].gameObject);
			}
			PackageList.Clear();
			SelectedPackageItem = null;

			//판매 아이템 리스트
			for (int i = 0; i < PackageShopData.list.Count; i++) {
				if (PackageShopData.list[i] == null) {
					continue;
				}
				// Entries marked "and" are shown only on GooglePlay or googleplay_norritec, and
				// entries marked "ios" only on IOS. Any other e_Mkt value passes on to the
				// CheckActivePackage check.
				if (PackageShopData.list[i].e_Mkt.Equals("and") && ApplicationData.MarketType != ServerCommon.MktType.GooglePlay && ApplicationData.MarketType != ServerCommon.MktType.googleplay_norritec) {
					continue;
				}
				if (PackageShopData.list[i].e_Mkt.Equals("ios") && ApplicationData.MarketType != ServerCommon.MktType.IOS) {
					continue;
				}
				if (!CheckActivePackage(PackageShopData.list[i])) {
					continue;
				}
				// The UIDragScrollView lets a drag that starts on an item scroll the list.
				GameObject obj = NGUITools.AddChild(PackageListGrid.gameObject, (GameObject)PackageListItemObj);
				obj.AddComponent<UIDragScrollView>().scrollView = PackageListScrollView;
				PackageShopListItem item = obj.GetComponent<PackageShopListItem>();
				item.SetPackageListItem(PackageShopData.list[i]);
				// item is declared inside the loop, so each click delegate captures its own list
				// item and not the last one.
				EventDelegate.Set(obj.GetComponent<UIButton>().onClick, delegate() {
					SelectPackageItem(item);
				});
				PackageList.Add(item);
			}
			SortPackageList(true);

			//아이템 최초 상세정보 보여주기
			if (bRecommended) {
				for (int i = 0; i < PackageList.Count; i++) {
					if (PackageList[i].PackageData.p_cate == CashProductCategory.GrowthCash && ManagerCS.instance.CheckGrowthPackageTakeReward(CashProductCategory.GrowthCash)) {
						continue;
					}
					if (PackageList[i].PackageData.p_cate == CashProductCategory.GrowthCash2 && ManagerCS.instance.CheckGrowthPackageTakeReward(CashProductCategory.GrowthCash2)) {
						continue;
					}
					SelectPackageItem(PackageList[i]);
					break;
				}
			}
			else {
				// Without bRecommended, the first sorted item is selected, if there is one.
				if (PackageList.Count > 0) {
					SelectPackageItem(PackageList[0]);
				}
			}
			//콜백함수 저장
			CommonModuleDelegate.SetCachedCallback(HiveCallBack);
		}
		else {
			OpenPage.SetActive(false);
			ClosePage.SetActive(true);
		}

		//오픈시 자동 띄우기 체크박스 표시
		AutoOpenCheckBoxObj.SetActive(bRecommended);
	}
	/// <summary>
	/// Saves the current time as a string under a key built by ManagerCS.ConvertKey, then closes
	/// the popup through its Popup component.
	/// </summary>
	public void AutoOpenOff()
	{
		PlayerPrefs.SetString(ManagerCS.instance.ConvertKey("PackageStoreLastAutoOpenTime_{0}"), System.DateTime.Now.ToString());

		GetComponent<Popup>().PressCloseBtn();
	}
	/// <summary>
	/// Sorts PackageList in place and makes the grid follow that order. When b is a growth package
	/// whose reward check is true, the comparer returns 1 and places a after b. All other pairs
	/// sort by ascending orderid, then by pidx: orderid 2 comes before 5, and at equal orderid,
	/// pidx 10 comes before 12.
	/// </summary>
	private void SortPackageList(bool _bResetScroll = true)
	{
		PackageList.Sort((PackageShopListItem a, PackageShopListItem b) => {
			if (b.PackageData.p_cate == CashProductCategory.GrowthCash && ManagerCS.instance.CheckGrowthPackageTakeReward(CashProductCategory.GrowthCash)) {
				return 1;
			}
			if (b.PackageData.p_cate == CashProductCategory.GrowthCash2 && ManagerCS.instance.CheckGrowthPackageTakeReward(CashProductCategory.GrowthCash2)) {
				return 1;
			}
			if (a.PackageData.orderid > b.PackageData.orderid) {
				return 1;
			}
			if (a.PackageData.orderid < b.PackageData.orderid) {
				return -1;
			}
			if (a.PackageData.pidx > b.PackageData.pidx) {
				return 1;
			}
			if (a.PackageData.pidx < b.PackageData.pidx) {
				return -1;
			}
			return 0;
		});
		// The grid sorts alphabetically, so items are renamed to four-digit indexes so that name
		// order matches list order. For example, "0010" sorts after "0009", whereas "10" would
		// sort before "9".
		for (int i = 0; i < PackageList.Count; i++) {
			PackageList[i].gameObject.name = string.Format("{0:0000}", i);
		}
		PackageListGrid.sorting = UIGrid.Sorting.Alphabetic;
		PackageListGrid.Reposition();

		// Every shown caller uses the default, so the scroll view is reset after each sort.
		if (_bResetScroll) {
			PackageListScrollView.ResetPosition();
		}
	}
	/// <summary>
	/// Shows the detail for one package: it replaces the detail prefab, sets the title, time and
	/// count labels, and wires the buy button to store the purchase target and ask for
	/// confirmation. A confirm handler may call it again with the same item after unlocking, to
	/// redraw the counts or buy state.
	/// </summary>
	private void SelectPackageItem(PackageShopListItem _item)
	{
		// Ignored while a prepare or purchase is pending, so the purchase target cannot change
		// under an open purchase.
		if (bPackageListBtnLock) {
			return;
		}

		if (SelectedPackageItem != null) {
			SelectedPackageItem.SetSelect(false);
		}
		//기존 선택된 팝업 객체 제거
		if (PackageObject != null) {
			// Destroy takes effect only at the end of the frame. The old prefab is detached first
			// so the Reposition at the end of this method does not lay it out again.
			PackageObject.transform.parent = null;
			Destroy(PackageObject);
			PackageObject = null;
		}
		//새로운 팝업 생성
		SelectedPackageItem = _item;
		SelectedPackageItem.SetSelect(true);

		ServerCommon.ReformCashShopOrderInfo packData = SelectedPackageItem.PackageData;

		PackageTitle.text = SSLocalization.Get("newShop", packData.t_csv);

		AwakenHeroDicBtn.gameObject.SetActive(packData.AView != 0);

		// Each case finds the package's sale data and loads the prefab "UI_Event_Store/" plus
		// p_name. A case returns early when its data or prefab is missing, which skips the final
		// Reposition. A category with no case only gets the title and the dictionary button.
		switch (packData.p_cate) {
		case CashProductCategory.CommonShopCashPackage: {
				ServerCommon.RenewShop.ShopSaleInfo commonProduct = PackageShopData.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
					return row.pidx == packData.pidx;
				});
				if (commonProduct == null) {
					return;
				}
				if (packData.bTView) {
					TimeText.gameObject.SetActive(true);
					// remainsec is read as seconds. For example, 90061 seconds gives 1 day, 1 hour
					// and 1 minute, and only days, hours and minutes reach the label.
					TimeSpan time = new TimeSpan(0, 0, commonProduct.remainsec);
					TimeText.text = string.Format(SSLocalization.Get("mainlobby", 14), time.Days, time.Hours, time.Minutes);
				}
				else {
					TimeText.gameObject.SetActive(false);
				}

				// A buymax of 0 means no purchase limit, matching CheckActivePackage, so the count
				// label is hidden then.
				if (commonProduct.buymax > 0) {
					CountText.gameObject.SetActive(true);
					CountText.text = SSLocalization.Format("EventPackage", 5004, commonProduct.buycount, commonProduct.buymax);
				}else {
					CountText.gameObject.SetActive(false);
				}
				
				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				// The prefab's children are named "1", "2" and so on, one per product, so child
				// i+1 goes with products[i]. A product without a matching child gets no button or
				// price.
				for (int i = 0; i < commonProduct.products.Count; i++) {
					if (PackageObject.transform.FindChild((i + 1).ToString()) != null) {
						UIButton BuyBtn = PackageObject.transform.FindChild((i + 1) + "/btn").GetComponent<UIButton>();
						EventDelegate.Set(BuyBtn.onClick, delegate() {
							// The index comes from the clicked button's parent name, not from the
							// loop variable. A button under child "3" gives idx 2.
							int idx = System.Convert.ToInt32(UIButton.current.transform.parent.name) - 1;

							gProductPacketType = ServerCommon.PacketType.CommonShopCashProduct_PreparePurchaseRequest;
							gProductManidx = commonProduct.products[idx].manidx;
							gProductEvtidx = commonProduct.products[idx].evtidx;
							gProductBtnidx = idx;
							// gProductPidx and gProductBtnidx are what the common prepare handlers
							// use to find this product's store id once the server has answered.
							gProductPidx = commonProduct.pidx;

							string msg = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", commonProduct.products[idx].detailinfo_csv));
							// OK leads to PackageOK and the purchase flow. Cancel leads to
							// PackageClr, which only logs, so the stored g-fields stay until the
							// next buy button is pressed.
							PopupManager.instance.MakePopup(PopupType.OKCLR, msg, PackageOK, PackageClr);
						});
						UILabel BuyPrice = PackageObject.transform.FindChild((i + 1) + "/btn/price").GetComponent<UILabel>();
						BuyPrice.text = ManagerCS.instance.GetCashPrice(commonProduct.products[i].productid);
					}
				}
				break;
			}
		case CashProductCategory.GrowthCash: {
				ServerCommon.RenewShop.GrowthProduct growthProduct = PackageShopData.growthpack;
				if (growthProduct == null) {
					return;
				}

				// takeinfo comes from the lobby entry data. When it says the package was already
				// bought, the growth prefab gets an empty product id and the buy button is hidden,
				// so only reward taking is left.
				ServerCommon.CashProduct.GrowthCashPackageRewardTakeState takeinfo = _uiController.GetEnterLobby.growthcashtakeinfo;
				bool bbuy = false;
				if (takeinfo != null && takeinfo.bBuy) {
					bbuy = true;
				}

				if (packData.bTView) {
					TimeText.gameObject.SetActive(true);
					TimeSpan time = new TimeSpan(0, 0, growthProduct.remaintimesec);
					TimeText.text = string.Format(SSLocalization.Get("mainlobby", 14), time.Days, time.Hours, time.Minutes);
				}
				else {
					TimeText.gameObject.SetActive(false);
				}
				CountText.gameObject.SetActive(false);

				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				PopupGrowupPackageStore _PopupGrowupPackageStore = PackageObject.GetComponent<PopupGrowupPackageStore>();
				// Initialize is passed as a callback, so the growth prefab can trigger a full
				// rebuild of this shop.
				_PopupGrowupPackageStore.Init(growthProduct, takeinfo, (bbuy == true) ? string.Empty : growthProduct.productid, CashProductCategory.GrowthCash, (Initialize));

				if (bbuy) {
					_PopupGrowupPackageStore.BuyBtn.gameObject.SetActive(false);
				}else {
					_PopupGrowupPackageStore.BuyBtn.gameObject.SetActive(true);
					EventDelegate.Set(_PopupGrowupPackageStore.BuyBtn.onClick, delegate() {
						gProductPacketType = ServerCommon.PacketType.GrowthCashPackages_PreparePurchaseRequestParameter;
						gProductManidx = growthProduct.manidx;
						gProductEvtidx = growthProduct.evtidx;

						string msg = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", packData.t_csv));
						PopupManager.instance.MakePopup(PopupType.OKCLR, msg, PackageOK, PackageClr);
					});
				}
				break;
			}
		// Same flow as GrowthCash, but it uses growthpack2, growthcash2takeinfo and the Packages2
		// prepare packet.
		case CashProductCategory.GrowthCash2: {
				ServerCommon.RenewShop.GrowthProduct growthProduct = PackageShopData.growthpack2;
				if (growthProduct == null) {
					return;
				}

				ServerCommon.CashProduct.GrowthCashPackageRewardTakeState takeinfo = _uiController.GetEnterLobby.growthcash2takeinfo;
				bool bbuy = false;
				if (takeinfo != null && takeinfo.bBuy) {
					bbuy = true;
				}

				if (packData.bTView) {
					TimeText.gameObject.SetActive(true);
					TimeSpan time = new TimeSpan(0, 0, growthProduct.remaintimesec);
					TimeText.text = string.Format(SSLocalization.Get("mainlobby", 14), time.Days, time.Hours, time.Minutes);
				}
				else {
					TimeText.gameObject.SetActive(false);
				}
				CountText.gameObject.SetActive(false);

				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				PopupGrowupPackageStore _PopupGrowupPackageStore = PackageObject.GetComponent<PopupGrowupPackageStore>();
				_PopupGrowupPackageStore.Init(growthProduct, takeinfo, (bbuy == true) ? string.Empty : growthProduct.productid, CashProductCategory.GrowthCash2, (Initialize));

				if (bbuy) {
					_PopupGrowupPackageStore.BuyBtn.gameObject.SetActive(false);
				}else {
					_PopupGrowupPackageStore.BuyBtn.gameObject.SetActive(true);
					EventDelegate.Set(_PopupGrowupPackageStore.BuyBtn.onClick, delegate() {
						gProductPacketType = ServerCommon.PacketType.GrowthCashPackages2_PreparePurchaseRequestParameter;
						gProductManidx = growthProduct.manidx;
						gProductEvtidx = growthProduct.evtidx;

						string msg = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", packData.t_csv));
						PopupManager.instance.MakePopup(PopupType.OKCLR, msg, PackageOK, PackageClr);
					});
				}
				break;
			}
		// Premium reads monthlyproduct and stores its product_manidx. The button and price label
		// are found at fixed paths in the prefab.
		case CashProductCategory.Premium: {
				ServerCommon.RenewShop.RenewPremiumPackage monthlyProduct = PackageShopData.monthlyproduct;
				if (monthlyProduct == null) {
					return;
				}
				TimeText.gameObject.SetActive(false);
				CountText.gameObject.SetActive(false);
				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				UIButton BuyBtn = PackageObject.transform.FindChild("btn/buy").GetComponent<UIButton>();
				EventDelegate.Set(BuyBtn.onClick, delegate() {
					gProductPacketType = ServerCommon.PacketType.PreparePurchasePremiumPackProductRequestParameter;
					gProductManidx = monthlyProduct.product_manidx;
					gProductEvtidx = monthlyProduct.evtidx;

					string msg = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", packData.t_csv));
					PopupManager.instance.MakePopup(PopupType.OKCLR, msg, PackageOK, PackageClr);
				});
				UILabel BuyPrice = PackageObject.transform.FindChild("btn/buy/price").GetComponent<UILabel>();
				BuyPrice.text = ManagerCS.instance.GetCashPrice(monthlyProduct.productid);
				break;
			}
		// For this category, only evtidx is stored, because its prepare packet carries just that
		// field.
		case CashProductCategory.MonthlyCashPackage: {
				ServerCommon.RenewShop.MonthlyProduct monthlyProduct = PackageShopData.monthlyproduct2;
				if (monthlyProduct == null) {
					return;
				}
				TimeText.gameObject.SetActive(false);
				CountText.gameObject.SetActive(false);
				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				UIButton BuyBtn = PackageObject.transform.FindChild("btn/buy").GetComponent<UIButton>();
				EventDelegate.Set(BuyBtn.onClick, delegate() {
					gProductPacketType = ServerCommon.PacketType.MonthlyCashProductPackage_PrepareRequestParameter;
					gProductEvtidx = monthlyProduct.evtidx;

					string msg = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", packData.t_csv));
					PopupManager.instance.MakePopup(PopupType.OKCLR, msg, PackageOK, PackageClr);
				});
				UILabel BuyPrice = PackageObject.transform.FindChild("btn/buy/price").GetComponent<UILabel>();
				BuyPrice.text = ManagerCS.instance.GetCashPrice(monthlyProduct.productid);
				break;
			}
		// This buy button does not ask for confirmation here. It stores the pidx and opens the
		// hero picking popup. AwakenHeroPrepare is the public entry that stores the chosen hero
		// and then continues through PackageOK.
		case CashProductCategory.AwakeHeroCashPackage: {
				ServerCommon.CashProduct.AwakeningHeroCashProduct awakenProduct = PackageShopData.awakeningherocashlist.Find(delegate(ServerCommon.CashProduct.AwakeningHeroCashProduct row) {
					return row.pidx == packData.pidx;
				});
				if (awakenProduct == null) {
					return;
				}

				if (packData.bTView) {
					TimeText.gameObject.SetActive(true);
					TimeSpan time = new TimeSpan(0, 0, awakenProduct.remaintimesec);
					TimeText.text = string.Format(SSLocalization.Get("mainlobby", 14), time.Days, time.Hours, time.Minutes);
				}else {
					TimeText.gameObject.SetActive(false);
				}

				if (awakenProduct.buycntmax > 0) {
					CountText.gameObject.SetActive(true);
					CountText.text = SSLocalization.Format("EventPackage", 5004, awakenProduct.buycnt, awakenProduct.buycntmax);
				}else {
					CountText.gameObject.SetActive(false);
				}

				GameObject popupPrefab = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/" + packData.p_name, "prefab") as GameObject;
				if (popupPrefab == null) {
					Debug.LogError("Popup Prefab is Null");
					return;
				}
				PackageObject = NGUITools.AddChild(PackageObjectGrid.gameObject, popupPrefab);
				UIButton AwakeBtn = PackageObject.transform.FindChild("btn/buy").GetComponent<UIButton>();
				EventDelegate.Set(AwakeBtn.onClick, delegate() {
					gProductPacketType = ServerCommon.PacketType.AwakeningHeroCashPackage_PreparePurchaesRequestParameter;
					gProductPidx = awakenProduct.pidx;
					PopupManager.instance.MakeShopAwakenHeroPickingPopup(packData, awakenProduct);
				});
				break;
			}
		}

		PackageObjectGrid.Reposition();
		PackageObjectScrollView.ResetPosition();
	}

	//기간 체크 함수
	private bool CheckActivePackage(ServerCommon.ReformCashShopOrderInfo _packData)
	{
		switch (_packData.p_cate) {
		case CashProductCategory.CommonShopCashPackage: {
				ServerCommon.RenewShop.ShopSaleInfo commonProduct = PackageShopData.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
					return row.pidx == _packData.pidx;
				});

				if (commonProduct == null) {
					return false;
				}
				if (commonProduct.buymax > 0) {
					return (commonProduct.buycount < commonProduct.buymax);
				}else {
					return true;
				}
			}
		case CashProductCategory.GrowthCash:
			if (PackageShopData.growthpack != null) {
				if (PackageShopData.growthpack.bPossible) {
					return true;
				} else if (_uiController.GetEnterLobby.growthcashtakeinfo.bBuy && !_uiController.GetEnterLobby.growthcashtakeinfo.bTakeAll) {
					return true;
				}else {
					return false;
				}
			}else {
				return false;
			}
		case CashProductCategory.GrowthCash2:
			if (PackageShopData.growthpack2 != null) {
				if (PackageShopData.growthpack2.bPossible) {
					return true;
				} else if (_uiController.GetEnterLobby.growthcash2takeinfo.bBuy && !_uiController.GetEnterLobby.growthcash2takeinfo.bTakeAll) {
					return true;
				}else {
					return false;
				}
			}else {
				return false;
			}
		case CashProductCategory.Premium:
			if (PackageShopData.monthlyproduct != null && PackageShopData.monthlyproduct.bPossible) {
				return true;
			}
			return false;
		case CashProductCategory.MonthlyCashPackage:
			if (PackageShopData.monthlyproduct2 != null && PackageShopData.monthlyproduct2.bPossible) {
				return true;
			}
			return false;
		case CashProductCategory.AwakeHeroCashPackage: {
				ServerCommon.CashProduct.AwakeningHeroCashProduct awakenProduct = PackageShopData.awakeningherocashlist.Find(delegate(ServerCommon.CashProduct.AwakeningHeroCashProduct row) {
					return row.pidx == _packData.pidx;
				});
				if (awakenProduct != null && awakenProduct.bPossible) {
					return true;
				}
				return false;
			}
		}
		// A category not handled above is never shown.
		return false;
	}

	//모든 패키지샵 구입 여부 체크
	private bool CheckPackageList()
	{
		for (int i = 0; i < PackageShopData.commoncashlist.Count; i++) {
			if (PackageShopData.commoncashlist[i] == null) {
				continue;
			}
			if (PackageShopData.commoncashlist[i].buymax == 0) {
				return true;
			}else if (PackageShopData.commoncashlist[i].buycount < PackageShopData.commoncashlist[i].buymax) {
				return true;
			}
		}

		if (PackageShopData.growthpack != null) {
			if (PackageShopData.growthpack.bPossible) {
				return true;
			} else if (_uiController.GetEnterLobby.growthcashtakeinfo.bBuy && !_uiController.GetEnterLobby.growthcashtakeinfo.bTakeAll) {
				return true;
			}
		}

		if (PackageShopData.growthpack2 != null) {
			if (PackageShopData.growthpack2.bPossible) {
				return true;
			} else if (_uiController.GetEnterLobby.growthcash2takeinfo.bBuy && !_uiController.GetEnterLobby.growthcash2takeinfo.bTakeAll) {
				return true;
			}
		}

		if (PackageShopData.monthlyproduct != null && PackageShopData.monthlyproduct.bPossible) {
			return true;
		}

		if (PackageShopData.monthlyproduct2 != null && PackageShopData.monthlyproduct2.bPossible) {
			return true;
		}

		for (int i = 0; i < PackageShopData.awakeningherocashlist.Count; i++) {
			if (PackageShopData.awakeningherocashlist[i] != null && PackageShopData.awakeningherocashlist[i].bPossible) {
				return true;
			}
		}

		return false;
	}

	//////////////////////////////////////////////////////////////////////////////
	////		PackageShopData Update
	//////////////////////////////////////////////////////////////////////////////
	private void refreshPackageShopData()
	{
		List<object> packet = new List<object>();
		packet.Add((int)ApplicationData.MarketType);
		NetworkCS.instance.Connect(ServerCommon.PacketType.ReformCashShop_GetRequestParameter, packet, refreshPackageShopDataDlg);
	}

	/// <summary>
	/// Continues an awakening purchase once a hero is chosen. The hero's uidx goes into the prepare
	/// packet, and PackageOK starts the normal prepare flow.
	/// </summary>
	public void AwakenHeroPrepare(ServerCommon.DataTables.HeroBases _herobases)
	{
		AwakenProductHeroBases = _herobases;
		PackageOK();
	}
	public void SelectAwakenHeroDicBtn()
	{
		if (SelectedPackageItem == null || SelectedPackageItem.PackageData == null) {
			return;
		}

		// An AView of 1 opens the Awaken dictionary and 2 opens SuperAwaken. Any other value opens
		// nothing.
		if (SelectedPackageItem.PackageData.AView == 1) {
			PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.Awaken);
		}
		else if (SelectedPackageItem.PackageData.AView == 2) {
			PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.SuperAwaken);
		}
	}

	/// <summary>
	/// Builds and sends one request, and names the receive callback for its reply. Prepare packets
	/// carry the ids stored by the buy buttons. Confirm packets carry tmpPrepareSeq and the receipt
	/// fields filled by HiveCallBack, so those must be set before a confirm is sent. A type not
	/// listed sends nothing.
	/// </summary>
	public void SendPacket(ServerCommon.PacketType _type)
	{
		switch (_type) {
		case ServerCommon.PacketType.GrowthCashPackages_PreparePurchaseRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(gProductManidx);
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.GrowthCashPackages_PreparePurchaseRequestParameter, gProductPacket, receivePrepareGrowthPackage);
			break;
		case ServerCommon.PacketType.GrowthCashPackages_ConfirmPurchaseRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.GrowthCashPackages_ConfirmPurchaseRequestParameter, gProductPacket, receiveConfirmGrowthPackage);
			break;
		case ServerCommon.PacketType.GrowthCashPackages2_PreparePurchaseRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(gProductManidx);
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.GrowthCashPackages2_PreparePurchaseRequestParameter, gProductPacket, receivePrepareGrowthPackage2);
			break;
		case ServerCommon.PacketType.GrowthCashPackages2_ConfirmPurchaseRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.GrowthCashPackages2_ConfirmPurchaseRequestParameter, gProductPacket, receiveConfirmGrowthPackage2);
			break;
		case ServerCommon.PacketType.PreparePurchasePremiumPackProductRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(gProductManidx);
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.PreparePurchasePremiumPackProductRequestParameter, gProductPacket, receivePreparePremiumPackage);
			break;
		// This confirm starts with a literal false ahead of the usual four fields. The awakening
		// confirm instead ends with one, so the field order differs per packet.
		case ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter:
			gProductPacket.Clear();
			gProductPacket.Add(false);
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter, gProductPacket, receiveConfirmPremiumPackage);
			break;
		case ServerCommon.PacketType.MonthlyCashProductPackage_PrepareRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.MonthlyCashProductPackage_PrepareRequestParameter, gProductPacket, receivePrepareMonthlyPackage);
			break;
		case ServerCommon.PacketType.MonthlyCashProductPackage_ConfirmRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.MonthlyCashProductPackage_ConfirmRequestParameter, gProductPacket, receiveConfirmMonthlyPackage);
			break;
		case ServerCommon.PacketType.CommonShopCashProduct_PreparePurchaseRequest:
			gProductPacket.Clear();
			gProductPacket.Add(gProductManidx);
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.CommonShopCashProduct_PreparePurchaseRequest, gProductPacket, receivePrepareCommonProduct);
			break;
		case ServerCommon.PacketType.CommonShopCashProduct_ConfirmRequest:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.CommonShopCashProduct_ConfirmRequest, gProductPacket, receiveConfirmCommonProduct);
			break;
		case ServerCommon.PacketType.CommonShopCashProductCheck_PreparePurchaseRequest:
			gProductPacket.Clear();
			gProductPacket.Add(gProductManidx);
			gProductPacket.Add(gProductEvtidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.CommonShopCashProductCheck_PreparePurchaseRequest, gProductPacket, receivePrepareCheckCommonProduct);
			break;
		case ServerCommon.PacketType.CommonShopCashProductCheck_ConfirmPurchaseRequest:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			NetworkCS.instance.Connect(ServerCommon.PacketType.CommonShopCashProductCheck_ConfirmPurchaseRequest, gProductPacket, receiveConfirmCheckCommonProduct);
			break;
		case ServerCommon.PacketType.AwakeningHeroCashPackage_PreparePurchaesRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(gProductPidx);
			gProductPacket.Add(AwakenProductHeroBases.uidx);
			NetworkCS.instance.Connect(ServerCommon.PacketType.AwakeningHeroCashPackage_PreparePurchaesRequestParameter, gProductPacket, receiveAwakeningHeroCashPackage_PreparePurchaes);
			break;
		case ServerCommon.PacketType.AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			gProductPacket.Add(false);
			NetworkCS.instance.Connect(ServerCommon.PacketType.AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter, gProductPacket, receiveAwakeningHeroCashPackage_ConfirmPurchaes);
			break;
		// The generic confirm is the one used for restored purchases. It adds bRestoreProduct
		// first, tmpProductid second, and bGooglePromoCode last.
		case ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(bRestoreProduct);
			gProductPacket.Add(tmpProductid);
			gProductPacket.Add(tmpPrepareSeq);
			gProductPacket.Add(tmpReceipt);
			gProductPacket.Add(tmpSignature);
			gProductPacket.Add(tmpTransactionId);
			gProductPacket.Add(bGooglePromoCode);
			NetworkCS.instance.Connect(ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter, gProductPacket, receiveConfirmCashProduct);
			break;
		// Cancel sends only the prepare sequence, so it must run before tmpPrepareSeq is reset to
		// "0".
		case ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter:
			gProductPacket.Clear();
			gProductPacket.Add(tmpPrepareSeq);
			NetworkCS.instance.Connect(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter, gProductPacket, receiveCancelCashProduct);
			break;
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePrepareGrowthPackage(ref string p)
	{
		GrowthPackagePrepareResult 	= JsonConvert.DeserializeObject<ServerCommon.GrowthCashPackages_PreparePurchaseResultParameter>(p);
		bGrowthPackagePrepare		= true;
	}
	/// <summary>
	/// Handles the growth prepare reply. A failing ResultValue goes to setNetworkError. Otherwise
	/// the pseq is kept and the store purchase starts, and the store's result arrives later in
	/// HiveCallBack.
	/// </summary>
	private void updatePrepareGrowthPackage()
	{
		if (bGrowthPackagePrepare) {
			bGrowthPackagePrepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = GrowthPackagePrepareResult.pseq;

					// bPurchaseInfo is persisted as YES before the store purchase. If the flow is
					// interrupted, TyrInappPurchase will restore first instead of preparing a new
					// purchase.
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bGrowthPackagePurchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					ServerCommon.RenewShop.GrowthProduct growthProduct = PackageShopData.growthpack;
					param["pid"] = growthProduct.productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					// A false return means the store rejected the purchase right away. The store
					// transaction is finished as unsuccessful and the server is told to cancel the
					// prepared sequence.
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmGrowthPackage(ref string p)
	{
		GrowthPackageConfirmResult 	= JsonConvert.DeserializeObject<ServerCommon.GrowthCashPackages_ConfirmPurchaseResultParameter>(p);
		bGrowthPackageConfirm			= true;
	}
	/// <summary>
	/// Handles the growth confirm. It stores the new reward state, shows the success popup,
	/// re-sorts and redraws the detail so the buy button hides, and updates the lobby mark. It then
	/// closes the store transaction with success.
	/// </summary>
	private void updateConfirmGrowthPackage()
	{
		if (bGrowthPackageConfirm) {
			bGrowthPackageConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					_uiController.GetEnterLobby.growthcashtakeinfo = GrowthPackageConfirmResult.growthcashtakeinfo;

					ServerCommon.ReformCashShopOrderInfo result = ManagerCS.instance.PackageShopProduct.list.Find(delegate(ServerCommon.ReformCashShopOrderInfo row) {
						return row.pidx == GrowthPackageConfirmResult.pidx;
					});
					if (result != null) {
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Format("newShop", result.t_csv)));
					}

					bPackageListBtnLock = false;
					SortPackageList();
					// Redrawing the same item after the unlock rebuilds its prefab from the new
					// takeinfo.
					SelectPackageItem(SelectedPackageItem);
					if (_uiController.State == UIState.MainLobby) {
						LobbyUI lobby = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
						lobby.PackageShop_GrowthPackageGetRewardMark();
					}
					// The overlay stays on until the Finish callback reaches HiveCallBack, which
					// hides it.
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePrepareGrowthPackage2(ref string p)
	{
		GrowthPackage2PrepareResult = JsonConvert.DeserializeObject<ServerCommon.GrowthCashPackages2_PreparePurchaseResultParameter>(p);
		bGrowthPackage2Prepare		= true;
	}
	/// <summary>
	/// Same as updatePrepareGrowthPackage, but for growthpack2 and its flag.
	/// </summary>
	private void updatePrepareGrowthPackage2()
	{
		if (bGrowthPackage2Prepare) {
			bGrowthPackage2Prepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = GrowthPackage2PrepareResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bGrowthPackage2Purchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					ServerCommon.RenewShop.GrowthProduct growthProduct = PackageShopData.growthpack2;
					param["pid"] = growthProduct.productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmGrowthPackage2(ref string p)
	{
		GrowthPackage2ConfirmResult = JsonConvert.DeserializeObject<ServerCommon.GrowthCashPackages2_ConfirmPurchaseResultParameter>(p);
		bGrowthPackage2Confirm		= true;
	}
	/// <summary>
	/// Same as updateConfirmGrowthPackage, but it writes growthcash2takeinfo.
	/// </summary>
	private void updateConfirmGrowthPackage2()
	{
		if (bGrowthPackage2Confirm) {
			bGrowthPackage2Confirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					_uiController.GetEnterLobby.growthcash2takeinfo = GrowthPackage2ConfirmResult.growthcashtakeinfo;

					ServerCommon.ReformCashShopOrderInfo result = ManagerCS.instance.PackageShopProduct.list.Find(delegate(ServerCommon.ReformCashShopOrderInfo row) {
						return row.pidx == GrowthPackage2ConfirmResult.pidx;
					});
					if (result != null) {
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Format("newShop", result.t_csv)));
					}

					bPackageListBtnLock = false;
					SortPackageList();
					SelectPackageItem(SelectedPackageItem);
					if (_uiController.State == UIState.MainLobby) {
						LobbyUI lobby = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
						lobby.PackageShop_GrowthPackageGetRewardMark();
					}
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePreparePremiumPackage(ref string p)
	{
		PremiumPackagePrepareResult = JsonConvert.DeserializeObject<ServerCommon.PreparePurchasePremiumPackProductResultParameter>(p);
		bPremiumPackagePrepare		= true;
	}
	/// <summary>
	/// Same prepare flow, buying monthlyproduct's store product id.
	/// </summary>
	private void updatePreparePremiumPackage()
	{
		if (bPremiumPackagePrepare) {
			bPremiumPackagePrepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = PremiumPackagePrepareResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bPremiumPackagePurchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					ServerCommon.RenewShop.RenewPremiumPackage monthlyProduct = PackageShopData.monthlyproduct;
					param["pid"] = monthlyProduct.productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmPremiumPackage(ref string p)
	{
		PremiumPackageConfirmResult = JsonConvert.DeserializeObject<ServerCommon.ConfirmPremiumPackProductResultParameter>(p);
		bPremiumPackageConfirm		= true;
	}
	private void updateConfirmPremiumPackage()
	{
		if (bPremiumPackageConfirm) {
			bPremiumPackageConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					// The bought premium info is added to the lobby's premiumcabinet and its timer
					// is started from remainsec. The lobby icon is flagged for an update and the
					// message count is raised.
					_uiController.GetEnterLobby.premiumcabinet.Add(PremiumPackageConfirmResult.premiuminfo);
					ManagerCS.instance.SetPremiumPackageTimer(PremiumPackageConfirmResult.premiuminfo.evtidx, PremiumPackageConfirmResult.premiuminfo.remainsec);
					if (_uiController.State == UIState.MainLobby) {
						LobbyUI lobby = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
						lobby.bPremiumIconUpdate = true;
					}
					_uiController.GetEnterLobby.newMsgCnt++;

					// The shop data is changed locally so that the premium package is no longer
					// offered and monthlyproduct2 is. The Initialize below then rebuilds the list
					// without a server refresh.
					ManagerCS.instance.PackageShopProduct.monthlyproduct.bPossible = false;
					ManagerCS.instance.PackageShopProduct.monthlyproduct2.bPossible = true;
					ServerCommon.ReformCashShopOrderInfo result = ManagerCS.instance.PackageShopProduct.list.Find(delegate(ServerCommon.ReformCashShopOrderInfo row) {
						return row.pidx == PremiumPackageConfirmResult.pidx;
					});
					if (result != null) {
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Format("newShop", result.t_csv)));
					}

					bPackageListBtnLock = false;
					// A full rebuild, with bRecommended false, so the first sorted package is
					// selected and the auto-open checkbox is hidden.
					Initialize();
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePrepareMonthlyPackage(ref string p)
	{
		MonthlyPackagePrepareResult = JsonConvert.DeserializeObject<ServerCommon.MonthlyCashProductPackage_PrepareResultParameter>(p);
		bMonthlyPackagePrepare		= true;
	}
	/// <summary>
	/// Same prepare flow for monthlyproduct2.
	/// </summary>
	private void updatePrepareMonthlyPackage()
	{
		if (bMonthlyPackagePrepare) {
			bMonthlyPackagePrepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = MonthlyPackagePrepareResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bMonthlyPackagePurchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					ServerCommon.RenewShop.MonthlyProduct monthlyProduct = PackageShopData.monthlyproduct2;
					param["pid"] = monthlyProduct.productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmMonthlyPackage(ref string p)
	{
		MonthlyPackageConfirmResult = JsonConvert.DeserializeObject<ServerCommon.MonthlyCashProductPackage_ConfirmResultParameter>(p);
		bMonthlyPackageConfirm		= true;
	}
	private void updateConfirmMonthlyPackage()
	{
		if (bMonthlyPackageConfirm) {
			bMonthlyPackageConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					// The lobby's mcd is replaced with the purchased cabinet and its timer
					// restarts from remainsec. monthlyproduct2 is then marked as no longer on
					// sale.
					_uiController.GetEnterLobby.mcd = MonthlyPackageConfirmResult.buycabinet;
					ManagerCS.instance.SetMonthlyPacakgeTimer(MonthlyPackageConfirmResult.buycabinet.remainsec);
					if (_uiController.State == UIState.MainLobby) {
						LobbyUI lobby = _uiController.MainLobbyObj.GetComponent<LobbyUI>();
						lobby.bPremiumIconUpdate = true;
					}
					_uiController.GetEnterLobby.newMsgCnt++;

					ManagerCS.instance.PackageShopProduct.monthlyproduct2.bPossible = false;
					ServerCommon.ReformCashShopOrderInfo result = ManagerCS.instance.PackageShopProduct.list.Find(delegate(ServerCommon.ReformCashShopOrderInfo row) {
						return row.pidx == MonthlyPackageConfirmResult.buycabinet.pidx;
					});
					if (result != null) {
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Format("newShop", result.t_csv)));
					}

					bPackageListBtnLock = false;
					Initialize();
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePrepareCommonProduct(ref string p)
	{
		CommonProductPrepareResult	= JsonConvert.DeserializeObject<ServerCommon.RenewShop.CommonShopCashProductPrepareResult>(p);
		bCommonProductPrepare		= true;
	}
	private void updatePrepareCommonProduct()
	{
		if (bCommonProductPrepare) {
			bCommonProductPrepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = CommonProductPrepareResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bCommonPackagePurchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					// The store product id is looked up again from the stored pidx and button
					// index. For example, pidx 7 with button index 1 buys products[1] of the
					// common entry whose pidx is 7.
					param["pid"] = PackageShopData.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
						return row.pidx == gProductPidx;
					})
					.products[gProductBtnidx].productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmCommonProduct(ref string p)
	{
		CommonProductConfirmResult	= JsonConvert.DeserializeObject<ServerCommon.RenewShop.CommonShopCashProductConfirmResult>(p);
		bCommonProductConfirm		= true;
	}
	/// <summary>
	/// Handles the common confirm. It raises the local buycount and updates the count label. The
	/// list is rebuilt only when the limit is reached; for example, with buymax 3, the third
	/// purchase makes buycount 3 and hides the package. Otherwise the detail stays as it is.
	/// </summary>
	private void updateConfirmCommonProduct()
	{
		if (bCommonProductConfirm) {
			bCommonProductConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ServerCommon.RenewShop.ShopSaleInfo result = ManagerCS.instance.PackageShopProduct.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
						return row.pidx == CommonProductConfirmResult.pidx;
					});
					result.buycount++;
					if (result.buymax > 0) {
						CountText.gameObject.SetActive(true);
						CountText.text = SSLocalization.Format("EventPackage", 5004, result.buycount, result.buymax);
					}else{
						CountText.gameObject.SetActive(false);
					}

					if (result != null) {
						// The message names the bought product from the stored button index, not
						// the whole package.
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Get("newShop", result.products[gProductBtnidx].detailinfo_csv)));
					}

					bPackageListBtnLock = false;
					if (result.buymax > 0) {
						if (result.buycount >= result.buymax) {
							Initialize();
						}
					}

					_uiController.GetEnterLobby.newMsgCnt++;
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receiveAwakeningHeroCashPackage_PreparePurchaes(ref string p)
	{
		AwakeningHeroCashPackage_PreparePurchaesResult 	= JsonConvert.DeserializeObject<ServerCommon.AwakeningHeroCashPackage_PreparePurchaesResultParameter>(p);
		bAwakeningHeroCashPackage_PreparePurchaesResult	= true;
	}
	/// <summary>
	/// Awakening prepare differs from the others on an immediate store failure. It calls Restore
	/// with no parameters instead of Finish, and only if Restore also fails does it log, set the
	/// message and send a cancel. A successful Restore is handled in HiveCallBack's restore branch.
	/// </summary>
	private void updateAwakeningHeroCashPackage_PreparePurchaes()
	{
		if (bAwakeningHeroCashPackage_PreparePurchaesResult) {
			bAwakeningHeroCashPackage_PreparePurchaesResult = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = AwakeningHeroCashPackage_PreparePurchaesResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bAwakeningHeroCash_Purchase = true;

					ServerCommon.CashProduct.AwakeningHeroCashProduct awaken = PackageShopData.awakeningherocashlist.Find(delegate(ServerCommon.CashProduct.AwakeningHeroCashProduct row) {
						return row.pidx == gProductPidx;
					});

					C2SModule.Parameter param = new C2SModule.Parameter();
					param["pid"] = awaken.productid;
					Debug.Log("productid : " + awaken.productid);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Restore;
						if (!C2SModule.Inapp.Restore(null, out _error)) {
							CommonModuleDelegate.Log(_error);
							if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
								gErrorMsg = SSLocalization.Format("Shop", 78);
							}
							SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
						}
					}
				}
			}
		}
	}
	private void receiveAwakeningHeroCashPackage_ConfirmPurchaes(ref string p)
	{
		AwakeningHeroCashPackage_ConfirmPurchaesResult	= JsonConvert.DeserializeObject<ServerCommon.AwakeningHeroCashPackage_ConfirmPurchaesResultParameter>(p);
		bAwakeningHeroCashPackage_ConfirmPurchaesResult	= true;
	}
	/// <summary>
	/// Handles the awakening confirm. Every list entry with the same pidx is replaced by the
	/// server's product, so buycnt and bPossible come from the server. The list is rebuilt when the
	/// purchase cap is reached; otherwise only the detail is redrawn.
	/// </summary>
	private void updateAwakeningHeroCashPackage_ConfirmPurchaes()
	{
		if (bAwakeningHeroCashPackage_ConfirmPurchaesResult) {
			bAwakeningHeroCashPackage_ConfirmPurchaesResult = false;
			if (NetworkCS.CheckNetworkError()) {
				ServerCommon.CashProduct.AwakeningHeroCashProduct productinfo = AwakeningHeroCashPackage_ConfirmPurchaesResult.product;
				for (int i = 0; i < ManagerCS.instance.PackageShopProduct.awakeningherocashlist.Count; i++) {
					if (ManagerCS.instance.PackageShopProduct.awakeningherocashlist[i].pidx == productinfo.pidx) {
						ManagerCS.instance.PackageShopProduct.awakeningherocashlist[i] = productinfo;
					}
				}
				ServerCommon.ReformCashShopOrderInfo result = ManagerCS.instance.PackageShopProduct.list.Find(delegate(ServerCommon.ReformCashShopOrderInfo row) {
					return row.pidx == AwakeningHeroCashPackage_ConfirmPurchaesResult.product.pidx;
				});
				if (result != null) {
					// This success message uses its own text key, unlike the other packages.
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 252, SSLocalization.Format("newShop", result.t_csv)));
				}

				bPackageListBtnLock = false;
				if (productinfo.buycntmax > 0 && productinfo.buycnt >= productinfo.buycntmax) {
					Initialize();
				}else{
					SelectPackageItem(SelectedPackageItem);
				}

				_uiController.GetEnterLobby.newMsgCnt++;
				ActiveCashProgress();
				PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
				ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
				C2SModule.Error _error = null;
				C2SModule.Parameter param = new C2SModule.Parameter();
				param["isPurchaseSuccess"] = true;
				if (!C2SModule.Inapp.Finish(param, out _error)) {
					CommonModuleDelegate.Log(_error);
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receivePrepareCheckCommonProduct(ref string p)
	{
		CheckCommonProductPrepareResult	= JsonConvert.DeserializeObject<ServerCommon.RenewShop.CommonShopCashProductCheck_PreparePurchaseResult>(p);
		bCheckCommonProductPrepare		= true;
	}
	/// <summary>
	/// The account-check variant of the common prepare. TyrInappPurchase sends its prepare whenever
	/// PackageShopData.bCheckAccount is set, and the product is still found from gProductPidx and
	/// gProductBtnidx.
	/// </summary>
	private void updatePrepareCheckCommonProduct()
	{
		if (bCheckCommonProductPrepare) {
			bCheckCommonProductPrepare = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ActiveCashProgress();
					tmpPrepareSeq = CheckCommonProductPrepareResult.pseq;

					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.YES);
					bCheckCommonPackagePurchase = true;

					C2SModule.Parameter param = new C2SModule.Parameter();
					param["pid"] = PackageShopData.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
						return row.pidx == gProductPidx;
					})
					.products[gProductBtnidx].productid;
					ActiveCashProgress();
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Purchase;
					C2SModule.Error _error = null;
					if (!C2SModule.Inapp.Purchase(param, out _error)) {
						CommonModuleDelegate.Log(_error);
						if ((C2SModule.ErrorCode)_error.code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED) {
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}

						ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
						C2SModule.Parameter param2 = new C2SModule.Parameter();
						param2["isPurchaseSuccess"] = false;
						if (!C2SModule.Inapp.Finish(param2, out _error)) {
							CommonModuleDelegate.Log(_error);
						}
						SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}
	private void receiveConfirmCheckCommonProduct(ref string p)
	{
		CheckCommonProductConfirmResult	= JsonConvert.DeserializeObject<ServerCommon.RenewShop.CommonShopCashProductCheck_ConfirmPurchaseResult>(p);
		bCheckCommonProductConfirm		= true;
	}
	/// <summary>
	/// Same handling as updateConfirmCommonProduct, for the account-check confirm.
	/// </summary>
	private void updateConfirmCheckCommonProduct()
	{
		if (bCheckCommonProductConfirm) {
			bCheckCommonProductConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					ServerCommon.RenewShop.ShopSaleInfo result = ManagerCS.instance.PackageShopProduct.commoncashlist.Find(delegate(ServerCommon.RenewShop.ShopSaleInfo row) {
						return row.pidx == CheckCommonProductConfirmResult.pidx;
					});
					result.buycount++;
					if (result.buymax > 0) {
						CountText.gameObject.SetActive(true);
						CountText.text = SSLocalization.Format("EventPackage", 5004, result.buycount, result.buymax);
					}else{
						CountText.gameObject.SetActive(false);
					}

					if (result != null) {
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Get("newShop", result.products[gProductBtnidx].detailinfo_csv)));
					}

					bPackageListBtnLock = false;
					if (result.buymax > 0) {
						if (result.buycount >= result.buymax) {
							Initialize();
						}
					}

					_uiController.GetEnterLobby.newMsgCnt++;
					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receiveConfirmCashProduct(ref string p)
	{
		CashProductConfirmResult = JsonConvert.DeserializeObject<ServerCommon.ConfirmPurchaseCashProductResultParameter>(p);
		bCashProductConfirm		= true;
	}
	/// <summary>
	/// Confirms a purchase found by restore. The popup reports addDia using the restored-purchase
	/// text when bRestoreProduct is set, and the normal purchase text otherwise.
	/// </summary>
	private void updateConfirmCashProduct()
	{
		if (bCashProductConfirm) {
			bCashProductConfirm = false;
			if (NetworkCS.ResultValue != (int)ServerCommon.ErrorCode.Success) {
				setNetworkError(NetworkCS.ResultValue);
			}else{
				if (NetworkCS.CheckNetworkError()) {
					string 	cashmsg = string.Empty;
					if (bRestoreProduct) {
						bRestoreProduct = false;
						cashmsg = SSLocalization.Format("Shop", 50, CashProductConfirmResult.addDia);
					}else{
						cashmsg	= SSLocalization.Format("Shop", 49, CashProductConfirmResult.addDia);
					}
					PopupManager.instance.MakePopup(PopupType.OK, cashmsg);

					ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
					C2SModule.Error _error = null;
					C2SModule.Parameter param = new C2SModule.Parameter();
					param["isPurchaseSuccess"] = true;
					if (!C2SModule.Inapp.Finish(param, out _error)) {
						CommonModuleDelegate.Log(_error);
					}
					_uiController.GetEnterLobby.newMsgCnt++;
				}
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void receiveCancelCashProduct(ref string p)
	{
		CancelCashProductResult = JsonConvert.DeserializeObject<ServerCommon.CancelPurchaseCashProductResultParameter>(p);
		bCancelCashProduct		= true;
	}
	/// <summary>
	/// Ends a cancelled purchase. It hides the overlay, clears the persisted pending mark and all
	/// purchase flags, and unlocks the list. It then shows either the stored store error or the
	/// generic message.
	/// </summary>
	private void updateCancelCashProduct()
	{
		if (bCancelCashProduct) {
			bCancelCashProduct = false;
			if (NetworkCS.CheckNetworkError()) {
				InactiveCashProgress();

				PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);

				resetPurchaseValue();
				
				bPackageListBtnLock = false;

				if (string.IsNullOrEmpty(gErrorMsg)) {
					string msg = SSLocalization.Get("mainlobby", 57);
					Debug.Log(msg);
					PopupManager.instance.MakePopup(PopupType.OK, msg);
				}else{
					PopupManager.instance.MakePopup(PopupType.OK, gErrorMsg);
					gErrorMsg = string.Empty;
				}
			}
		}
	}
	/// <summary>
	/// Clears every in-flight purchase flag, so no later store result sends a confirm.
	/// </summary>
	private void resetPurchaseValue()
	{
		bGrowthPackagePurchase			= false;
		bGrowthPackage2Purchase			= false;
		bPremiumPackagePurchase			= false;
		bMonthlyPackagePurchase			= false;
		bCommonPackagePurchase			= false;
		bAwakeningHeroCash_Purchase		= false;
		bCheckCommonPackagePurchase		= false;
	}
	//////////////////////////////////////////////////////////////////////////////
	private void refreshPackageShopDataDlg(ref string p)
	{
		ReformCashShop_GetResult	= JsonConvert.DeserializeObject<ServerCommon.RenewShop.ReformCashShop_GetResultParameter>(p);
		bReformCashShop_GetResult	= true;
	}
	/// <summary>
	/// Installs the refreshed shop data in the manager before Initialize, because Initialize reads
	/// PackageShopData from there.
	/// </summary>
	private void updatePackageShopData()
	{
		if (bReformCashShop_GetResult) {
			bReformCashShop_GetResult = false;
			if (NetworkCS.CheckNetworkError()) {
				ManagerCS.instance.PackageShopProduct = ReformCashShop_GetResult;
				Initialize();
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void setNetworkError(int _errorCode)
	{
		InactiveCashProgress();

		switch ((ServerCommon.ErrorCode)_errorCode) {
		// The server says this purchase is already done. The store transaction is finished as
		// unsuccessful, and bRestartPrepare makes the Finish callback resend the stored prepare
		// packet. The overlay stays on until then.
		case ServerCommon.ErrorCode.AlreadyDonePurchaseProduct:
			ActiveCashProgress();
			bRestartPrepare = true;
			PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
			ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Finish;
			C2SModule.Error _error = null;
			C2SModule.Parameter param = new C2SModule.Parameter();
			param["isPurchaseSuccess"] = false;
			if (!C2SModule.Inapp.Finish(param, out _error)) {
				CommonModuleDelegate.Log(_error);
			}
			break;
		case ServerCommon.ErrorCode.NoExistProduct:
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 215));
			break;
		// The shop data is fetched again only after the player closes the popup.
		case ServerCommon.ErrorCode.ReCashProductSync:
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 339), delegate() {
				refreshPackageShopData();
			});
			break;
		// Other codes are left to NetworkCS.CheckNetworkError, and its return value is not used.
		default:
			NetworkCS.CheckNetworkError();
			break;
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	void HiveCallBack(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
	{
		InactiveCashProgress();

		if (error != null) {
			InactiveCashProgress();
			Debug.Log("Error ========================");
			if (api == C2SModule.Api.C2SModule_Inapp_Purchase || api == C2SModule.Api.C2SModule_Inapp_Restore) {
				// The cancel packet reads tmpPrepareSeq right away, so it still carries the
				// prepared sequence before this line resets it.
				SendPacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
				tmpPrepareSeq = "0";
			}
			CommonModuleDelegate.Log(error);
		}else{
			Debug.LogError("api : " + api);
			Debug.LogError("save api : " + ApplicationData.saveC2sApi);
			if (api == ApplicationData.saveC2sApi) {
				switch (api) {
				// A successful prepare sets the market to GooglePlay and calls TryInappPrepare
				// again. bInappPrepare is already true by then, so it goes on to the purchase
				// step.
				case C2SModule.Api.C2SModule_Inapp_Prepare:
					ApplicationData.SetMarketType(ServerCommon.MktType.GooglePlay);
					TryInappPrepare();
					break;
				case C2SModule.Api.C2SModule_Inapp_Purchase: {
					// The overlay goes back on for the confirm request, which its update method
					// later ends through Finish.
					ActiveCashProgress();

					string pid = (string)arg["pid"];
					Debug.Log("pid --------------" + pid);
					string transactionId = string.Empty;
					Dictionary<string, object> receipt = arg["receipt"] as Dictionary<string, object>;
					string str_receipt = string.Empty;
					string str_signature = string.Empty;
					transactionId = (string)arg["transactionId"];
					Debug.Log("transactionId --------------" + transactionId);
					// googleplay_norritec receipts carry only a billing number and no signature, so
					// tmpSignature stays empty for that market. bNorritecPurchase is stored in
					// PlayerPrefs so other code can tell that such a purchase took place.
					if (ApplicationData.MarketType == ServerCommon.MktType.googleplay_norritec) {
						PlayerPrefs.SetInt("bNorritecPurchase", 1);
						str_receipt = (string)receipt["NORRITEC_BILLINGNUM"];
					}else{
						str_receipt = (string)receipt["GOOGLEPLAY_RECEIPT"];
						str_signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];
					}
					Debug.Log("receipt ------------:" + (string.IsNullOrEmpty(str_receipt) ? "none" : "received"));
					Debug.Log("signature ------------:" + (string.IsNullOrEmpty(str_signature) ? "none" : "received"));

					ApplicationData.PartyTrackSendPayment(pid);

					// The tmp fields are fully overwritten here, so the confirm packet never mixes
					// in data from an earlier purchase.
					tmpProductid = string.Empty;
					tmpReceipt = string.Empty;
					tmpSignature = string.Empty;
					tmpTransactionId = string.Empty;
					tmpProductid = pid;
					tmpReceipt = str_receipt;
					tmpSignature = str_signature;
					tmpTransactionId = transactionId;
					bGooglePromoCode = false;

					// Normally only the flag set by the last prepare handler is true, so one
					// confirm is sent. If none is set, no confirm goes out and the flags are
					// simply reset.
					if (bGrowthPackagePurchase) {
						bGrowthPackagePurchase = false;
						SendPacket(ServerCommon.PacketType.GrowthCashPackages_ConfirmPurchaseRequestParameter);
					}
					if (bGrowthPackage2Purchase) {
						bGrowthPackage2Purchase = false;
						SendPacket(ServerCommon.PacketType.GrowthCashPackages2_ConfirmPurchaseRequestParameter);
					}
					if (bPremiumPackagePurchase) {
						bPremiumPackagePurchase = false;
						SendPacket(ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter);
					}
					if (bMonthlyPackagePurchase) {
						bMonthlyPackagePurchase = false;
						SendPacket(ServerCommon.PacketType.MonthlyCashProductPackage_ConfirmRequestParameter);
					}
					if (bCommonPackagePurchase) {
						bCommonPackagePurchase = false;
						SendPacket(ServerCommon.PacketType.CommonShopCashProduct_ConfirmRequest);
					}
					if (bAwakeningHeroCash_Purchase) {
						bAwakeningHeroCash_Purchase = false;
						SendPacket(ServerCommon.PacketType.AwakeningHeroCashPackage_ConfirmPurchaesRequestParameter);
					}
					if (bCheckCommonPackagePurchase) {
						bCheckCommonPackagePurchase = false;
						SendPacket(ServerCommon.PacketType.CommonShopCashProductCheck_ConfirmPurchaseRequest);
					}
					resetPurchaseValue();
					break;
				}
				// Restore is reached from TyrInappPurchase when bPurchaseInfo says a purchase is
				// unfinished. No result, or no receipt, means nothing to recover, so the stored
				// prepare packet starts a new purchase.
				case C2SModule.Api.C2SModule_Inapp_Restore:
					if (arg == null) {
						SendPacket(gProductPacketType);
					}else{
						ActiveCashProgress();
						if (arg.ContainsKey("receipt")) {
							// A receipt means an earlier purchase can be confirmed. It is sent
							// through the generic confirm with pseq "0" and marked as restored.
							bRestoreProduct = true;
							string pid = (string)arg["pid"];
							Debug.Log("pid --------------" + pid);
							string transactionId = string.Empty;
							Dictionary<string, object> receipt = arg["receipt"] as Dictionary<string, object>;
							string str_receipt = string.Empty;
							string str_signature = string.Empty;
							transactionId = (string)arg["transactionId"];
							Debug.Log("transactionId --------------" + transactionId);
							if (ApplicationData.MarketType == ServerCommon.MktType.googleplay_norritec) {
								str_receipt = (string)receipt["NORRITEC_BILLINGNUM"];
							}else{
								str_receipt = (string)receipt["GOOGLEPLAY_RECEIPT"];
								str_signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];
							}

							Debug.Log("receipt ------------:" + (string.IsNullOrEmpty(str_receipt) ? "none" : "received"));
							Debug.Log("signature ------------:" + (string.IsNullOrEmpty(str_signature) ? "none" : "received"));
							ApplicationData.PartyTrackSendPayment(pid);

							tmpProductid = string.Empty;
							tmpReceipt = string.Empty;
							tmpSignature = string.Empty;
							tmpTransactionId = string.Empty;
							tmpProductid = pid;
							tmpReceipt = str_receipt;
							tmpSignature = str_signature;
							tmpTransactionId = transactionId;
							tmpPrepareSeq = "0";
							bGooglePromoCode = false;
							SendPacket(ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter);
						}else{
							SendPacket(gProductPacketType);
						}
					}
					break;
				// Finish closes the store transaction. The pending mark and sequence are cleared,
				// and an AlreadyDonePurchaseProduct result restarts the prepare here.
				case C2SModule.Api.C2SModule_Inapp_Finish:
					PlayerPrefs.SetInt("bPurchaseInfo", (int)C2SModule.eYN.NO);
					tmpPrepareSeq = "0";
					InactiveCashProgress();
					if (bRestartPrepare) {
						bRestartPrepare = false;
						SendPacket(gProductPacketType);
					}
					break;
				}
			}else{
				// When the prepare call was the last request but the answer comes back as
				// GetProductPriceInfo, the market is switched to googleplay_norritec. The shop list is
				// then fetched again, so the packages are filtered and priced for that market.
				if (ApplicationData.saveC2sApi == C2SModule.Api.C2SModule_Inapp_Prepare && api == C2SModule.Api.C2SModule_Inapp_GetProductPriceInfo) {
					ApplicationData.SetMarketType(ServerCommon.MktType.googleplay_norritec);
					refreshPackageShopData();
				}
			}
		}
	}

	/// <summary>
	/// First step after the player confirms. In each app run, the first call sends Inapp.Prepare
	/// with the product id list, and its result comes back through HiveCallBack, which calls this
	/// method again. bInappPrepare is set before Prepare is called, so later calls go straight to
	/// the purchase step even if Prepare failed.
	/// </summary>
	private void TryInappPrepare()
	{
		if (ApplicationData.bInappPrepare) {
			if (ApplicationData.MarketType == ServerCommon.MktType.googleplay_norritec) {
				// On the googleplay_norritec market a player logged in as "GUEST" cannot buy. The
				// player is sent back to the lobby with a login reserved instead.
				if (ApplicationData.HiveNickName.Equals("GUEST")) {
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 71), delegate() {
						_uiController.SetReserveHiveLogin(true);
						_uiController.ChangeUI2(UIState.MainLobby);
					});
				}else{
					TyrInappPurchase();
				}
			}else{
				TyrInappPurchase();
			}
		}else{
			ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Prepare;
			C2SModule.Parameter param = new C2SModule.Parameter();
			C2SModule.Error _error = null;
			// These ids are added in this fixed order and passed to Prepare as one list under
			// pidList.
			List<string> pidlist = new List<string>();
			pidlist.Add("020101580001");
			pidlist.Add("020101580002");
			pidlist.Add("020101580003");
			pidlist.Add("020101580004");
			pidlist.Add("020101580005");
			pidlist.Add("020101580006");
			pidlist.Add("020101580007");
			pidlist.Add("020101580008");
			pidlist.Add("020101580009");
			pidlist.Add("020101580010");
			pidlist.Add("020101580011");
			pidlist.Add("020101580012");
			pidlist.Add("020101580013");
			pidlist.Add("020101580014");
			pidlist.Add("020101580015");
			pidlist.Add("020101580016");
			pidlist.Add("020101580017");
			pidlist.Add("020101580018");
			pidlist.Add("020101580019");
			pidlist.Add("020101580020");
			pidlist.Add("020101580021");
			pidlist.Add("020101580022");
			pidlist.Add("020101580023");
			pidlist.Add("020101580024");
			pidlist.Add("020101580025");
			pidlist.Add("020101580026");
			pidlist.Add("020101580027");
			pidlist.Add("020101580028");
			pidlist.Add("020101580029");
			pidlist.Add("020101580030");
			pidlist.Add("020101580031");
			pidlist.Add("020101580032");
			pidlist.Add("020101580033");
			pidlist.Add("020101580034");
			pidlist.Add("020101580035");
			pidlist.Add("020101580036");
			pidlist.Add("020101580037");
			pidlist.Add("020101580038");
			pidlist.Add("020101580039");
			pidlist.Add("020101580040");
			pidlist.Add("020101580041");
			pidlist.Add("020101580042");
			pidlist.Add("020101580043");
			pidlist.Add("020101580044");
			pidlist.Add("020101580045");
			pidlist.Add("020101580046");
			pidlist.Add("020101580047");
			pidlist.Add("020101580048");
			pidlist.Add("020101580049");
			pidlist.Add("020101580050");
			pidlist.Add("020101580051");
			pidlist.Add("020101580052");
			pidlist.Add("020101580053");
			pidlist.Add("020101580075");
			pidlist.Add("020101580076");
			pidlist.Add("020101580077");
			pidlist.Add("020101580057");
			pidlist.Add("020101580058");
			pidlist.Add("020101580059");
			pidlist.Add("020101580060");
			pidlist.Add("020101580061");
			pidlist.Add("020101580062");
			pidlist.Add("020101580063");
			pidlist.Add("020101580064");
			pidlist.Add("020101580065");
			pidlist.Add("020101580066");
			pidlist.Add("020101580067");
			pidlist.Add("020101580068");
			pidlist.Add("020101580069");
			pidlist.Add("020101580070");
			pidlist.Add("020101580071");
			pidlist.Add("020101580072");
			pidlist.Add("020101580073");
			pidlist.Add("020101580074");
			pidlist.Add("020101580078");
			pidlist.Add("020101580079");
			pidlist.Add("020101580080");
			param["pidList"] = pidlist;
			ApplicationData.bInappPrepare = true;
			ActiveCashProgress();
			if (!C2SModule.Inapp.Prepare(param, out _error)) {
				CommonModuleDelegate.Log(_error);
			}
		}
	}

	/// <summary>
	/// When bPurchaseInfo still says YES, an earlier purchase never finished, so Restore runs first
	/// and its callback decides whether to confirm it or to start the stored prepare. Otherwise the
	/// list is locked and the prepare packet is sent.
	/// </summary>
	private void TyrInappPurchase()
	{
		if (PlayerPrefs.GetInt("bPurchaseInfo", 0) == (int)C2SModule.eYN.YES) {
			ActiveCashProgress();
			ApplicationData.saveC2sApi = C2SModule.Api.C2SModule_Inapp_Restore;
			C2SModule.Error _error = null;
			if (!C2SModule.Inapp.Restore(null, out _error)) {
				CommonModuleDelegate.Log(_error);
			}
		}else{
			bPackageListBtnLock = true;

			//GooglePlay 계정 체크할때만 분기
			if (PackageShopData.bCheckAccount) {
				SendPacket(ServerCommon.PacketType.CommonShopCashProductCheck_PreparePurchaseRequest);
			}else{
				SendPacket(gProductPacketType);
			}
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	private void PackageOK()
	{
		TryInappPrepare();
	}

	private void PackageClr()
	{
		Debug.Log("clrclr");
	}

	/// <summary>
	/// Turns on the shared NetworkCS.instance.LoadProgress overlay. The flag makes repeated calls
	/// do nothing until InactiveCashProgress runs.
	/// </summary>
	private void ActiveCashProgress()
	{
		if (!bActiveCashProgress) {
			bActiveCashProgress = true;

			if (!NetworkCS.instance.LoadProgress.activeInHierarchy) {
				NetworkCS.instance.LoadProgress.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Hides the overlay only when this popup turned it on, so an overlay shown by other code is
	/// left alone.
	/// </summary>
	private void InactiveCashProgress()
	{
		if (bActiveCashProgress) {
			bActiveCashProgress = false;

			if (NetworkCS.instance.LoadProgress.activeInHierarchy) {
				NetworkCS.instance.LoadProgress.SetActive(false);
			}
		}
	}
}
