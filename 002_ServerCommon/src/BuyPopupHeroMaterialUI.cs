/*
 * Runs a popup for buying awakening or super-awakening hero materials with diamonds and rubies.
 * InitBuyPopupHeroMaterialUI fills PopupDataList from the shop tables, builds one icon per row and
 * selects the first one. Selecting an icon or changing the count recomputes the discounted totals
 * through SetBuyPopupLabels. The purchase count lives only in CountLabel.text, where an empty
 * string means nothing is selected yet. SelectBuyAskBtn opens a confirmation view, and
 * SelectPurchaseBtn checks funds and sends the request. RevDelegate then stores the reply in
 * gRevParam, which NetworkRev polls every frame before applying the result and clearing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon;
using System;
using static ServerCommon.DataTables.ShopBuyPopupTable;
using Newtonsoft.Json;

public class BuyPopupHeroMaterialUI : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel ExplainLabel;
	public UIButton DictionaryBtn;
	public UIButton DecCountBtn;
	public UIButton IncCountBtn;
	public UILabel CountLabel;
	public UILabel ItemLabel;
	public GameObject ItemGrid;
	public GameObject PriceGrid;
	public GameObject BaseBlackPanel;

	UIController _uiController;
	int popupidx;	// 구매팝업Idx 100001: 각성재료, 100002: 초월각성재료
	/// <summary>
	/// Item idx of the selected icon, which also matches a row's sell_product_v1; 0 means no
	/// selection, and SelectBuyAskBtn refuses to open while it is 0.
	/// </summary>
	int SelectedIdx;
	/// <summary>
	/// Shop row for SelectedIdx, looked up by GetBuyPopupData; its unit prices feed every price
	/// calculation.
	/// </summary>
	ShopBuyPopupDesc SelectedItem;
	List<ShopBuyPopupDesc> PopupDataList;
	/// <summary>
	/// Stays empty until an icon is selected; SetBuyPopupLabels does nothing while it is empty.
	/// </summary>
	string ItemName = string.Empty;
	/// <summary>
	/// Captured once after the icons are created, so the previously selected icon can be found by
	/// idx.
	/// </summary>
	IconManage[] IconList;

	public GameObject PopupObject;
	public UILabel PopupTitleLabel;
	public GameObject AskParentObject;
	public GameObject CmpltParentObject;
	public UITexture IconTexture;
	public UILabel AskLabel;
	public GameObject AskPriceGrid;
	public UILabel AskLimitCountLabel;
	public UILabel CmpltLabel;
	public GameObject DiscountObj;
	public GameObject AskDiscountObj;

	/// <summary>
	/// True while the confirmation view is open, so Escape closes only that view instead of
	/// removing the whole popup.
	/// </summary>
	bool bPopup;
	/// <summary>
	/// Request payload list, cleared and refilled on every purchase.
	/// </summary>
	List<object> gPacket;
	/// <summary>
	/// Raw reply text; it stays null while a request is pending, RevDelegate fills it, and
	/// NetworkRev sets it back to null when done.
	/// </summary>
	string gRevParam;
	/// <summary>
	/// Totals after discount for the current count; SelectPurchaseBtn compares these with the
	/// player's funds.
	/// </summary>
	int sellPrice_Dia = 0;
	int sellPrice_Ruby = 0;
	bool bDiscount = false;
	private void Awake()
	{
		// Clears the count and item labels so that the empty-string checks mean no selection,
		// shows a diamond price of 0 and hides the ruby price.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		gPacket = new List<object>();

		ItemLabel.text = string.Empty;
		CountLabel.text = string.Empty;
		PriceGrid.transform.FindChild("ruby").gameObject.SetActive(false);
		PriceGrid.transform.FindChild("dia").GetComponent<UILabel>().text = "[b]0";
		PriceGrid.transform.GetComponent<UIGrid>().repositionNow = true;

		PopupDataList = new List<ShopBuyPopupDesc>();
	}


	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored during a tutorial or while the guide quest forbids leaving.
			if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
				return;

			if (ManagerCS.instance.bGuideQuestEscapePossible() == false)
				return;

			if (bPopup == true)
				CloseBuyAskPopup();
			else
				GetComponent<Popup>().RemovePop();
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// Init
	public void InitBuyPopupHeroMaterialUI(int popupidx, int _targetidx)
	{
		this.popupidx = popupidx;

		#region 타입에 따른 메시지 설정
		if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_Awaken)
		{
			TitleLabel.text = SSLocalization.Get ("Shop", 207);	// 각성재료 구입
			ExplainLabel.text = SSLocalization.Get ("Shop", 208);	// 레벨한계 돌파에 필요한 각성재료를 구입합니다.
			PopupTitleLabel.text = SSLocalization.Get ("Shop", 207);	// 각성재료 구입	
		}
		else if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_SuperAwaken)
		{
			TitleLabel.text = SSLocalization.Get ("Shop", 349);	// 초월각성재료 구입
			ExplainLabel.text = SSLocalization.Get ("Shop", 350);	// 레벨한계 돌파에 필요한 초월각성재료를 구입합니다.
			PopupTitleLabel.text = SSLocalization.Get ("Shop", 349);	// 초월각성재료 구입	
		}
		#endregion

		#region 데이터 가져오기
		// A positive target means the popup was opened for one hero, so only the hero materials in
		// that hero's awakening cost are listed. Materials with no shop row for this popupidx are
		// skipped. Otherwise every row with this popupidx is listed.
		if (_targetidx > 0)
		{
			#region 각성팝업으로 들어온 경우
			if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_Awaken)
			{
				var rules = TableManagerCS.instance.AwakeningTable.rules.Find (row => row.heroidx == _targetidx);
				var matlist = TableManagerCS.instance.AwakeningTable.cost.FindAll (row => row.idx == rules.idx &&
					row.rewardtype == RewardType.HeroMaterial);

				for (int i = 0; i < matlist.Count; i++)
				{
					var data = TableManagerCS.instance.ShopBuyPopupTable.popupdata.Find (
						row => row.sell_product_v1 == matlist [i].v1 &&
						row.popupidx == popupidx
					);
					if (data != null)
						PopupDataList.Add (data);
				}
			}
			else if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_SuperAwaken)
			{
				var rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find (row => row.heroidx == _targetidx);
				var matlist = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll (row => row.idx == rules.idx &&
						row.rewardtype == RewardType.HeroMaterial);

				for (int i = 0; i < matlist.Count; i++)
				{
					var data = TableManagerCS.instance.ShopBuyPopupTable.popupdata.Find (
						row => row.sell_product_v1 == matlist [i].v1 &&
						row.popupidx == popupidx
					);
					if (data != null)
						PopupDataList.Add (data);
				}
			}
			#endregion
		}
		else
		{
			// Replaces the empty list created in Awake with a new filtered list.
			PopupDataList = TableManagerCS.instance.ShopBuyPopupTable.popupdata.FindAll (row => row.popupidx == popupidx);
		}


		// Ascending by orderid. Equal orderids may end up in any order because List.Sort is not
		// stable.
		PopupDataList.Sort(delegate(ShopBuyPopupDesc x, ShopBuyPopupDesc y)
		{
			if (x.orderid == y.orderid)
				return 0;
			else if (x.orderid > y.orderid)
				return 1;
			else
				return -1;
		});

		for (var i = 0; i < PopupDataList.Count; i++)
		{
			// One icon per row, shown with count 1. The lambda captures obj, so each click selects
			// its own icon.
			var obj = NGUITools.AddChild(ItemGrid, ManagerCS.instance.IconC);


			var itemArticle = new ItemArticle ();
			itemArticle.idx = PopupDataList [i].sell_product_v1;
			itemArticle.cnt = 1;

			obj.GetComponent<IconManage>().SetIconMaterialLabel2(itemArticle, true);

			obj.GetComponent<UIEventTrigger>().onClick.Clear();
			obj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => SelectItemIcon(obj)));
		}

		// Passing true includes inactive children, so every created icon ends up in IconList.
		IconList = ItemGrid.GetComponentsInChildren<IconManage>(true);

		// Auto-selects the first icon, which also sets the count to "1" and fills the price
		// labels.
		if (ItemGrid.transform.childCount > 0)
			SelectItemIcon(ItemGrid.transform.GetChild(0).gameObject);

		if (SelectedItem != null)
		{
			sellPrice_Dia = SelectedItem.sell_price_dia * int.Parse (CountLabel.text);
			sellPrice_Ruby = SelectedItem.sell_price_ruby * int.Parse (CountLabel.text);
		}
		#endregion
	}

	/// <summary>
	/// The count wraps: at the maximum it goes back to 1, otherwise it rises by one. An empty label
	/// means nothing is selected, so the method does nothing.
	/// </summary>
	public void SelectIncreaseCount()
	{
		if (CountLabel.text == string.Empty) return;

		if (int.Parse(CountLabel.text) >= GameConstraints.Shop_BuyHeroMaterial_MaxCnt)
			CountLabel.text = Convert.ToString(1);
		else
			CountLabel.text = Convert.ToString(int.Parse(CountLabel.text) + 1);

		SetBuyPopupLabels();
	}

	/// <summary>
	/// Mirror of the increase: at 1 or below the count wraps to the maximum.
	/// </summary>
	public void SelectDecreaseCount()
	{
		if (CountLabel.text == string.Empty)
			return;
		if (int.Parse(CountLabel.text) <= 1)
			CountLabel.text = Convert.ToString(GameConstraints.Shop_BuyHeroMaterial_MaxCnt);
		else
			CountLabel.text = Convert.ToString(int.Parse(CountLabel.text) - 1);

		SetBuyPopupLabels();
	}

	/// <summary>
	/// Copies the current totals and their visibility from PriceGrid into the confirmation view, so
	/// the prices shown there match SetBuyPopupLabels.
	/// </summary>
	public void SelectBuyAskBtn()
	{
		if (SelectedIdx == 0)	return;

		PopupObject.SetActive(true);
		bPopup = true;
		AskParentObject.SetActive(true);
		BaseBlackPanel.SetActive(false);

		if (bDiscount)
		{
			AskDiscountObj.SetActive(true);
			UILabel label = AskDiscountObj.transform.Find("Label").GetComponent<UILabel>();
			label.text = DiscountObj.transform.Find ("Label").GetComponent<UILabel>().text;
		}
		else
			AskDiscountObj.SetActive(false);

		AskLabel.text = SSLocalization.Format("Shop", 211, ItemName, CountLabel.text);
		AskPriceGrid.transform.Find("dia").GetComponent<UILabel>().text = "[b]" + PriceGrid.transform.Find ("dia").GetComponent<UILabel>().text;
		AskPriceGrid.transform.Find("ruby").GetComponent<UILabel>().text = "[b]" + PriceGrid.transform.Find ("ruby").GetComponent<UILabel>().text;

		AskPriceGrid.transform.Find ("dia").gameObject.SetActive(PriceGrid.transform.Find ("dia").gameObject.activeSelf);
		AskPriceGrid.transform.Find ("ruby").gameObject.SetActive (PriceGrid.transform.Find ("ruby").gameObject.activeSelf);
		AskPriceGrid.GetComponent<UIGrid>().repositionNow = true;

		// When a purchase limit is active for this packet type, the confirmation shows its current
		// and maximum counts.
		var limitInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.Shop_BuyHeroMaterialRequestParameter);
		if (limitInfo != null)
		{
			AskLimitCountLabel.gameObject.SetActive(true);
			AskLimitCountLabel.text = SSLocalization.Format("mainlobby", 638, limitInfo.cur, limitInfo.max);
		}
		else
		{
			AskLimitCountLabel.gameObject.SetActive(false);
		}

		// Finds the selected icon to reuse its texture in the confirmation view and to reset its
		// backframe color.
		for (var i = 0; i < IconList.Length; i++)
		{
			if (IconList[i].idx == SelectedIdx)
			{
				IconTexture.mainTexture = IconList[i].transform.Find ("Sprite (backframe)/CharIcon").GetComponent<UITexture>().mainTexture;
				IconList[i].transform.Find("Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
				break;
			}
		}
	}

	public void CloseBuyAskPopup()
	{
		bPopup = false;
		AskParentObject.SetActive(false);
		CmpltParentObject.SetActive(false);
		PopupObject.SetActive(false);
		BaseBlackPanel.SetActive(true);
	}

	public void SelectPurchaseBtn()
	{
		#region 재화비교
		// A diamond shortfall offers a jump to the diamond store and closes both views. A ruby
		// shortfall only shows a message and leaves the confirmation view open.
		if (_uiController._FinaceObject._Finance.cash < sellPrice_Dia)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), () => {
				if (_uiController.State == UIState.Shop)
				{
					if (_uiController.CurStateObject.GetComponent<RenewalStoreUI>() != null)
						_uiController.CurStateObject.GetComponent<RenewalStoreUI>().SelectTabDiaBtn();
					else
						_uiController._FinaceObject.GoStoreDia();
				}
				else
					_uiController._FinaceObject.GoStoreDia();
				}
			);
			CloseBuyAskPopup();
			GetComponent<Popup>().RemovePop();
			return;
		}
		else if (_uiController._FinaceObject._Finance.ruby < sellPrice_Ruby)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get ("Shop", 149));
				return;
		}
		#endregion

		// The request carries a single node: the product of the selected row and the count taken
		// from CountLabel.
		var list = new List<ServerCommon.Shop_BuyHeroMaterialRequestParameter.BuyHeroMaterialNode>();
		ServerCommon.Shop_BuyHeroMaterialRequestParameter.BuyHeroMaterialNode node = new ServerCommon.Shop_BuyHeroMaterialRequestParameter.BuyHeroMaterialNode ();
		node.popupidx = popupidx;
		node.productidx = GetBuyPopupData(SelectedIdx).productidx;
		node.buyCnt = int.Parse(CountLabel.text);
		list.Add(node);

		gPacket.Clear ();
		gPacket.Add (list);

		// The reply arrives through RevDelegate, and the coroutine started next waits for it.
		NetworkCS.instance.Connect (PacketType.Shop_BuyHeroMaterialRequestParameter, gPacket, new delegateReceiveMessage (RevDelegate), false);
		StartCoroutine (NetworkRev (PacketType.Shop_BuyHeroMaterialRequestParameter));
	}

	public void SelectDictionaryBtn()
	{
		// 팝업 띄워주기
		if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_Awaken)
			PopupManager.instance.MakeAwakenMaterialDictionaryPopup (PopupAwakenMaterialDictionary.AwakenMaterialDicType.Awaken);
		else if (popupidx == ServerCommon.GameConstraints.Shop_BuyHeroMaterial_SuperAwaken)
			PopupManager.instance.MakeAwakenMaterialDictionaryPopup (PopupAwakenMaterialDictionary.AwakenMaterialDicType.SuperAwaken);
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// 함수
	void SelectItemIcon(GameObject obj)
	{
		// Selection marker of the clicked icon.
		var _select = obj.transform.FindChild("Sprite (backframe)/CharIcon/select").gameObject;

		// Hides the marker on the previously selected icon before switching.
		if (SelectedIdx != 0)
			for (var i = 0; i < IconList.Length; i++)
			{
				if (IconList[i].idx == SelectedIdx)
				{
					IconList[i].transform.FindChild("Sprite (backframe)/CharIcon/select").gameObject.SetActive(false);
					break;
				}
			}

		if (CountLabel.text == string.Empty)
			CountLabel.text = "1";

		SelectedIdx = obj.GetComponent<IconManage>().idx;
		ItemName = TableManagerCS.instance.ItemTable.Find(SelectedIdx).itmnames;
		// Because the loop above hid the old marker, toggling here shows it, even when the same
		// icon is clicked again.
		_select.SetActive(_select.activeSelf == true ? false : true);
		SelectedItem = GetBuyPopupData(SelectedIdx);

		// The ruby price is shown only for rows that have a ruby price.
		if (SelectedItem.sell_price_ruby > 0)
			PriceGrid.transform.FindChild("ruby").gameObject.SetActive(true);
		else
			PriceGrid.transform.FindChild("ruby").gameObject.SetActive(false);
		
		PriceGrid.GetComponent<UIGrid>().repositionNow = true;

		SetBuyPopupLabels();
	}

	/// <summary>
	/// Multiplies unit prices by the count, then applies a multi-pack discount when a table row
	/// matches the count exactly. Integer division truncates the discount: a unit price of 33 times
	/// 3 gives 99, and a 10% rate removes 9, leaving 90.
	/// </summary>
	void SetBuyPopupLabels()
	{
		if (ItemName != string.Empty)
		{
			var multiPack = TableManagerCS.instance.MultiPackDiscountTable.heromaterial;

			sellPrice_Dia = SelectedItem.sell_price_dia * int.Parse (CountLabel.text);
			sellPrice_Ruby = SelectedItem.sell_price_ruby * int.Parse (CountLabel.text);

			for (int i = 0; i < multiPack.Count; i++)
			{
				if (multiPack[i].count == int.Parse (CountLabel.text))
				{
					if (multiPack[i].discountrate > 0)
					{
						int val_dia = (sellPrice_Dia * multiPack[i].discountrate / 100);
						int val_ruby = (sellPrice_Ruby * multiPack[i].discountrate / 100);

						sellPrice_Dia -= val_dia;
						sellPrice_Ruby -= val_ruby;
						bDiscount = true;
						DiscountObj.SetActive(true);
						UILabel label = DiscountObj.transform.Find("Label").GetComponent<UILabel>();
						label.text = SSLocalization.Format("Shop", 260, multiPack[i].discountrate);
						break;
					}
					else
					{
						DiscountObj.SetActive(false);
						bDiscount = false;
					}
				}
			}

			ItemLabel.text = SSLocalization.Format("Shop", 213, ItemName, CountLabel.text);

			// A label is rewritten only when its currency has a positive unit price.
			if (SelectedItem.sell_price_dia > 0)
				PriceGrid.transform.Find("dia").GetComponent<UILabel>().text = "[b]" + sellPrice_Dia;
			if (SelectedItem.sell_price_ruby > 0)
				PriceGrid.transform.Find("ruby").GetComponent<UILabel>().text = "[b]" + sellPrice_Ruby;

			PriceGrid.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// Returns null when no row sells this idx.
	/// </summary>
	ShopBuyPopupDesc GetBuyPopupData(int idx)
	{
		return PopupDataList.Find(row => row.sell_product_v1 == idx);
	}

	/// <summary>
	/// Only stores the raw reply; all handling happens in NetworkRev.
	/// </summary>
	void RevDelegate (ref string param)
	{
		gRevParam = param;
	}

	IEnumerator NetworkRev(PacketType pType)
	{
		// Yields one frame at a time until RevDelegate has set gRevParam.
		do
		{
			yield return null;
		} while (gRevParam == null);

		if (NetworkCS.CheckNetworkError())
		{
			Debug.Log ("pType : " + pType);
			switch (pType)
			{
			case PacketType.Shop_BuyHeroMaterialRequestParameter:
				var res = JsonConvert.DeserializeObject<ServerCommon.Shop_BuyHeroMaterialResultParameter>(gRevParam);

				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.Shop_BuyHeroMaterialRequestParameter, res.limit);

				// The amount bought is the synced count minus the count the lobby list holds
				// before the update, or minus 0 if the material was not owned. For example, 8
				// synced minus 5 held shows 3. With several synced materials, the label keeps the
				// last one.
				for (var i = 0; i < res.sync_HeroMaterials.Count; i++)
				{
					var item = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == res.sync_HeroMaterials[i].idx);
					int cnt = 0;
					if (item != null)
					{
						cnt = item.cnt;
					}

					AskParentObject.SetActive(false);
					CmpltParentObject.SetActive(true);
					CmpltLabel.text = SSLocalization.Format("Shop", 212,
						ItemName, res.sync_HeroMaterials[i].cnt - cnt);	// G_0의 제작이 완료되었습니다.
				}

				// This must run after the loop, because the loop reads the lobby counts from
				// before the purchase.
				_uiController.GetHeroMaterial(res.sync_HeroMaterials);

				// Records whether the purchase happened from an awakening screen.
				if(_uiController.State == UIState.Awaken || _uiController.State == UIState.SuperAwaken)
				{
					_uiController.bBuyAwakenMaterial = true;
				} else {
					_uiController.bBuyAwakenMaterial = false;
				}

				// In the shop the store UI shows the new mileage directly; elsewhere the value is
				// stored through the controller.
				RenewalStoreUI store = null;
				if (_uiController.State == UIState.Shop)
				{
					store = _uiController.CurStateObject.GetComponent<RenewalStoreUI>();
					if (store != null)
						store.SetShopMileage(res.totalMileagePoint);
				}
				else
				{
					_uiController.SetShopMileageValue(res.totalMileagePoint);
				}

				break;
			}
		}
		// Clears the reply so that the next request waits again.
		gRevParam = null;
	}
}
