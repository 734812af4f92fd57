/*
 * Builds and runs a Unity store screen. Start finds the UIController, then fills the tabs and
 * scroll pages from the shop tables, shows the accumulation button, and sets up the back button
 * one frame later. InitStore reads ReserveMenu and GetEnterShop, so it has to run after the
 * controller is assigned. Item prefabs are loaded once and cached by name, then cloned into each
 * page's grid. Buy buttons fill gPacket and gPacketType before they call TryInappPrepare, and
 * Update keeps the shared load-progress object visible while a cash purchase is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.CashProduct;
using ServerCommon.DataTables;

public partial class StoreUI : MonoBehaviour {
	/// <summary>
	/// Assigned in Start. If the lookup throws, the exception is only logged, and InitStore and
	/// InitAccureSystem still run after it.
	/// </summary>
	[HideInInspector]
	public UIController _uiController;

	public GameObject[] Popups;

	public GameObject AccureBtn;

	private float gScrollTime = 2f;
	private float gScrollSpd = 3f;

	bool bOpenPopup = false;
	bool bTouchBlock = false;

	int gHeroPickCount = 1;
	int gPetPickCount = 1;

	string tPrepareSeq = "0";
	string gErrorMsg = string.Empty;

	/// <summary>
	/// Cache of loaded item prefabs, keyed by prefab name, so a prefab used by several products or
	/// tabs is loaded only once. The cached object is a template for NGUITools.AddChild and is not
	/// placed itself.
	/// </summary>
	Dictionary<string, GameObject> ItemObjs = null;
	bool bScrolling = false;

	SpecialCashProductDesc gSpecialProductInfo = null;

	GeneralGameShopTable.ProductInfoEx gProductInfo = null;
	GameObject gProductObj = null;

	PacketType gPacketType;

	bool bActiveProgress = false;
	bool bActiveCashProgress = false;
	bool bRestoreProduct = false;
	bool bRestartPrepare = false;

	/// <summary>
	/// Request parameters for the next purchase prepare call. A buy handler clears and refills it,
	/// together with gPacketType, just before TryInappPrepare.
	/// </summary>
	List<object> gPacket = null;
	string gRevParam;

	// 리스토어 후 프로덕트 재구매를 위한 임시 데이터
	GeneralGameShopTable.ProductInfoEx gTempProductInfo = null;
	GameObject gTempProductObj = null;
	PacketType gTempPacketType;

	GameObject LoadProgress;
	eStoreMenu currentStoreMenu;
	int nSelectSpecialProductHeroesLengthIdx;

	void Start() {
		try {
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		} catch(Exception e) {
			Debug.Log (e);
		}

		ItemObjs = new Dictionary<string, GameObject>();
		gPacket = new List<object>();
		gErrorMsg = string.Empty;

		InitStore();
		InitAccureSystem();
		StartCoroutine(SetBackBtn());
	}

	// Update is called once per frame
	void Update () {
		UpdatePickPopup();

		// Runs every frame while a cash purchase is active, so if anything hides the shared
		// progress object, it is shown again on the next frame.
		if(bActiveCashProgress && !NetworkCS.instance.LoadProgress.activeInHierarchy) {
			NetworkCS.instance.LoadProgress.SetActive(true);
		}
	}

	/// <summary>
	/// 화면진입후 뒤로가기 이벤트 등록.
	/// </summary>
	IEnumerator SetBackBtn() {
		// The rebinding waits until the next frame. Clearing onClick before adding leaves
		// SelectBackBtn as the only back-button handler, so handlers left by other screens do not
		// also run.
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	/// <summary>
	/// 화면닫기
	/// </summary>
	public void SelectBackBtn() {
		this.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover2();
		_uiController.PopUI();
	}
	/// <summary>
	/// 백버튼클릭
	/// </summary>
	public void SelectEscapeBtn() {
		// AwakenView에서 Backbtn처리.
		if(GameObject.Find("New_PopupAwakenItem(Clone)") != null)
			return;

		if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
			return;

		// Escape is ignored during an awaken popup or a tutorial. With no popup or touch block
		// open, a pending chat escape flag is used up first, otherwise the screen closes. With a
		// popup or touch block, the popup closes instead.
		if(!bOpenPopup && !bTouchBlock) {
			if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None) {
				if (_uiController != null && _uiController.GetChatUIEscapeFlag()) {
					_uiController.SetChatUIEscapeFlag(false);
					return;
				}
				SelectBackBtn();
			}
		} else {
			SelectPopupCloseBtn ();
		}
	}

	void InitStore() {
		// HiveCache설정
		CommonModuleDelegate.SetCachedCallback(HiveCallBack);

		//탭버튼 활성화
		InitTabBtn();

		//프로덕트 스크롤리스트
		InitScrollList();

		// From. Main UI
		if (_uiController.ReserveMenu.ToString() == eStoreMenu.PICK.ToString())
			this.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
		else
			this.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeCloverToRuby();
	}

	void InitAccureSystem() {
		if (_uiController.GetEnterShop.PurchaseAccumulationEvent) {
			AccureBtn.SetActive (true);
		} else {
			AccureBtn.SetActive (false); 
		}
	}

	/// <summary>
	/// Only SPECIAL can be turned off, and only by the shop entry flag. Every other menu is always
	/// active.
	/// </summary>
	bool checkActiveStoreTab(eStoreMenu _menu) {
		bool isActive = true;

		switch(_menu) {
		case eStoreMenu.SPECIAL:
			if (!_uiController.GetEnterShop.bSpecialCashProduct)
				isActive = false;
			break;
		}
		return isActive;
	}

	void InitTabBtn() {
		Transform Tab = transform.FindChild("Display/tab");

		for(int i=0; i<Tab.childCount; ++i) {
			Transform trans = Tab.GetChild(i);

			// Tab child names must be eStoreMenu names, or Enum.Parse throws. Only the tab whose
			// name matches ReserveMenu starts toggled on.
			if (!checkActiveStoreTab((eStoreMenu)Enum.Parse(typeof(eStoreMenu), trans.name))) {
				trans.gameObject.SetActive(false);
				continue;
			}

			EventDelegate.Set(trans.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(SelectTabBtn));

			trans.GetComponent<UIToggle>().startsActive = trans.name.Equals(_uiController.ReserveMenu.ToString())? true:false;
		}
	}

	/// <summary>
	/// 상품스크롤리스트 초기화
	/// </summary>
	void InitScrollList() {
		Transform Scroll =	transform.FindChild("Display/scroll");
		Transform Child = null;
		GameObject Grid = null;

		List<GeneralGameShopTable.ProductInfoEx> Table = new List<GeneralGameShopTable.ProductInfoEx>();

		for(int i=0; i<Scroll.childCount; i++) {
			Child = Scroll.GetChild(i);
			Grid = Child.FindChild("Grid").gameObject;

			// Each shared table list is sorted in place by orderid before its items are built, so
			// the grid follows orderid order.
			switch((eStoreMenu)Enum.Parse(typeof(eStoreMenu), Child.name)) {
			case eStoreMenu.PICK:
				TableManagerCS.instance.GeneralGameShopTable.picklistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.picklistEx;
			break;
			case eStoreMenu.KEY:
				TableManagerCS.instance.GeneralGameShopTable.dpkeylistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.dpkeylistEx;
			break;
			case eStoreMenu.FUNC: // 기능성아이템리스트
				TableManagerCS.instance.GeneralGameShopTable.funclistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.funclistEx;
			break;
			case eStoreMenu.GOLD: // 골드리스트
				TableManagerCS.instance.GeneralGameShopTable.goldlistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.goldlistEx;
			break;
			case eStoreMenu.TICKET: // 티켓리스트
				TableManagerCS.instance.GeneralGameShopTable.rubylistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.rubylistEx;
			break;
			case eStoreMenu.DIA: // 보석리스트
				TableManagerCS.instance.GeneralGameShopTable.dialistEx.Sort((a,b)=>a.orderid.CompareTo(b.orderid));
				Table = TableManagerCS.instance.GeneralGameShopTable.dialistEx;
			break;
			case eStoreMenu.SPECIAL:
				break;
			}
			
			if((eStoreMenu)Enum.Parse(typeof(eStoreMenu), Child.name) == eStoreMenu.SPECIAL) {
				if (checkActiveStoreTab(eStoreMenu.SPECIAL)) {
					// Special items are named by their product number. The other tabs name items
					// by their index in the sorted table, so an item name maps back to its table
					// row.
					for(int j=0; j<_uiController.GetEnterShop.spcashlist.Count; j++) {
						GameObject item = addItemPrefabObj(_uiController.GetEnterShop.spcashlist[j].prefab, _uiController.GetEnterShop.spcashlist[j].exposeMkt);

						if(item != null) {
							item = NGUITools.AddChild(Grid, item);
							item.name = _uiController.GetEnterShop.spcashlist[j].no.ToString();
							SetSpecialProductObj(item, _uiController.GetEnterShop.spcashlist[j]);
						}
					}
				}
			}else{
				for(int j=0; j<Table.Count; j++) {
					GameObject item = addItemPrefabObj (Table[j].prefab , Table[j].exposeMkt);
					if (item != null) {
						item = NGUITools.AddChild(Grid, item);
						// For example, gold rows with orderids 3, 1, 2 sort to 1, 2, 3, so the
						// item named "0" is the orderid 1 row.
						item.name = j.ToString();
						SetProductObj(item, Table[j], (eStoreMenu)Enum.Parse(typeof(eStoreMenu), Child.name)==eStoreMenu.DIA);
					}
				}
			}
		}
	}

	GameObject addItemPrefabObj(string _prefab, string _exposeMkt) {
		// Items marked "and" appear only on the two Google Play market types, and items marked
		// "ios" appear only on IOS. Any other exposeMkt value appears on every market. Filtered
		// items return null and the caller skips them.
		if ((_exposeMkt.Equals ("and") && (ApplicationData.MarketType != MktType.GooglePlay && ApplicationData.MarketType != MktType.googleplay_norritec)) 
			|| (_exposeMkt.Equals ("ios") && (ApplicationData.MarketType != MktType.IOS)))
			return null;
		
		GameObject p = null;
		if (!ItemObjs.TryGetValue (_prefab, out p)) {
			p = (GameObject) Resmanager.Load ("UI/StoreItem/New_" + _prefab, "prefab");
			ItemObjs.Add (_prefab, p);
		}

		return p;
	}

	void SetPremiumObj(GameObject obj, PremiumCashProductDesc desc) {
		Transform Obj = obj.transform;
		Transform Info = Obj.FindChild("month");

		if(Info != null) {
			// The month stays numeric unless the client language is "US". In that case a date in
			// that month is built only so its abbreviated name can be taken in the current
			// culture, for example 3 becomes "Mar" under an English culture.
			string month = desc.month.ToString();
			if(ApplicationData.ClientLanguage.Equals("US")) {
				DateTime dt = new DateTime(2000,desc.month, 1);
				month = dt.ToString("MMM", System.Globalization.CultureInfo.CurrentCulture);
			}
			Info.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 94, month);   // {0}월 정기 구독!
		}

		if(desc.type == PremiumTypes.SubScription) {
			Transform Info2 = Obj.FindChild("info");
			if (Info2 != null) {
				// These lines read rwdlist[0], so the subscription needs at least one reward. The
				// total is the daily count times the number of days, for example 5 a day over 30
				// days gives 150.
				Info2.FindChild("v1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 88, desc.rwdlist[0].v1);   // 일일 최대 {0}회
				Info2.FindChild("day").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 93, desc.days);   // {0}일 기간 획득
				Info2.FindChild("v2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 90, desc.rwdlist[0].v1 * desc.days);   // {0}회 획득가능
			}
		}

		Transform Info3 = Obj.FindChild("time");
		if (Info3 != null) {
			UILabel remain = Info3.GetComponent<UILabel>();
			// The remaining seconds are split into days, hours and minutes, and leftover seconds
			// are dropped. For example, 90061 seconds shows as 1 day, 1 hour, 1 minute.
			TimeSpan t = new TimeSpan(0, 0, desc.remainTimeSec);
			remain.text = SSLocalization.Format("Shop", 92, t.Days, t.Hours, t.Minutes);   // 남은 구독기간 {0}일 {1}시간 {2}분
		}
		
		UILabel price = Obj.FindChild ("btn/Label").GetComponent<UILabel> ();
		string amount = string.Empty;

		amount = GetCashPrice(desc.productid, desc.cashChar);

		price.text = SSLocalization.Format("Shop", 89, amount);   // 구매 {0}
		UIButton btn = Obj.FindChild("btn").GetComponent<UIButton>();
		// EventDelegate.Set replaces the existing handlers, so setting the button up again does
		// not stack clicks. The closure captures desc, and the packet order is manidx, then
		// evtidx.
		EventDelegate.Set(btn.onClick, delegate() {			
			// Packet
			gPacket.Clear();
			gPacket.Add(desc.manidx);
			gPacket.Add(desc.evtidx);
            gPacketType = PacketType.PreparePurchasePremiumPackProductRequestParameter;
			TryInappPrepare ();
		});
	}
}
