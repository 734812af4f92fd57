/*
 * Runs a two-view popup for buying awakening fragments: Init stores the product, price and
 * fragment count, then shows the Purchase view. SelectPurchaseBtn checks the matching balance and
 * either opens a shortage popup or sends a buy request. The network callback only stores the reply
 * and raises a flag. Update then picks the reply up and applies it: limits, inventory, finance and
 * mileage are refreshed, the view switches to Result, and any open fragment store popup gets the
 * new finance data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;

public class PopupAwakenFragmentBuy : MonoBehaviour
{
	/// <summary>
	/// Purchase and Result double as 1-based positions in PopupObjs. None is the starting value of
	/// _PopupType, so the first setUI call is never skipped as a repeat.
	/// </summary>
	public enum ePopupType
	{
		None = 0,
		Purchase = 1,
		Result = 2,
		Max = 2
	}

	public enum eSpendType
	{
		Dia,
		Rudy,
		Max
	}

	public UITexture FragmentImg;
	public UISprite FragmentBackImg;
	public GameObject[] PopupObjs;
	public GameObject[] PurchaseSpendObjs;
	public UILabel PurchaseExplainLabel;
	public UILabel LimitCountLabel;
	public UILabel ResultExplainLabel;
	private Popup popup;
	private Shop_AwakeningEquip.FragmentList fragmentProduct;
	private ItemTable.eFragmentType _FragmentType;
	/// <summary>
	/// Price in the product's reward currency; it is both shown and compared against the player's
	/// balance.
	/// </summary>
	private int fragmentBuyValue;
	/// <summary>
	/// Total fragments being bought; SelectPurchaseBtn divides it by the product's buycnt to get
	/// the count sent to the server.
	/// </summary>
	private int fragmentCntValue;
	private PopupAwakenFragmentBuy.ePopupType _PopupType;
	private UIController _uiContoller;
	private UIFinaceController _uiFinanceController;
	private RenewalStoreUI _uiStore;
	private Shop_BuyFragmentResultParameter Shop_BuyFragmentResult;
	private bool bShop_BuyFragmentResult;
	/// <summary>
	/// Reused request argument list, cleared before each send so no arguments carry over from an
	/// earlier purchase.
	/// </summary>
	private List<object> gPacket = new List<object>();

	private void Awake()
	{
		this._uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
		this._uiFinanceController = this._uiContoller._FinaceObject;
		// Unity's GetComponent returns null when the current state object has no RenewalStoreUI;
		// that null later sends the mileage update to the UIController instead.
		this._uiStore = this._uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
	}

	private void Update()
	{
		this.updateShop_BuyFragment();
	}

	public void Init(Popup _popup, Shop_AwakeningEquip.FragmentList _fragmentProduct, ItemTable.eFragmentType _type, int _fragmentBuyValue, int _fragmentCntValue)
	{
		this.popup = _popup;
		this.fragmentProduct = _fragmentProduct;
		this._FragmentType = _type;
		this.fragmentBuyValue = _fragmentBuyValue;
		this.fragmentCntValue = _fragmentCntValue;
		this.setUI(PopupAwakenFragmentBuy.ePopupType.Purchase);
	}

	private void setUI(PopupAwakenFragmentBuy.ePopupType _type)
	{
		// Asking for the view already shown does nothing, so labels and icons are not rebuilt
		// twice.
		if (this._PopupType == _type)
		{
			return;
		}
		this._PopupType = _type;
		for (int i = 0; i < 2; i++)
		{
			// Turns on only the panel for the chosen view: Purchase (1) enables PopupObjs[0],
			// Result (2) enables PopupObjs[1], and the other one is hidden.
			if (i + 1 == (int)this._PopupType)
			{
				this.PopupObjs[i].SetActive(true);
			}
			else
			{
				this.PopupObjs[i].SetActive(false);
			}
		}
		// The item row supplies both the icon and the display name used by either view.
		ServerCommon.DataTables.Item item = TableManagerCS.instance.ItemTable.Find(this.fragmentProduct.itemidx);
		this.FragmentImg.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);
		this.FragmentBackImg.color = DefineClass.DEFAULT_BGCOLOR;
		switch (_type)
		{
		case PopupAwakenFragmentBuy.ePopupType.Purchase:
			// Both price labels are hidden first, then only the one for the product's currency is
			// shown; any other reward type leaves both hidden.
			for (int j = 0; j < 2; j++)
			{
				this.PurchaseSpendObjs[j].SetActive(false);
			}
			switch (this.fragmentProduct.rewardtype)
			{
			case RewardType.Gems:
				(this.PurchaseSpendObjs[0].transform.GetComponent<UILabel>()).text = string.Format("[b]{0}[/b]", this.fragmentBuyValue);
				this.PurchaseSpendObjs[0].SetActive(true);
				break;
			case RewardType.Ruby:
				(this.PurchaseSpendObjs[1].transform.GetComponent<UILabel>()).text = string.Format("[b]{0}[/b]", this.fragmentBuyValue);
				this.PurchaseSpendObjs[1].SetActive(true);
				break;
			}
			this.PurchaseExplainLabel.text = SSLocalization.Format("Shop", 0xd3, item.itmnames, this.fragmentCntValue);
			{
				// The daily limit line appears only when limit info exists for this request type.
				ProtocolDailyActiveLimitContext activeLimitInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.Shop_BuyFragmentRequestParameter);
				if (activeLimitInfo != null)
				{
					this.LimitCountLabel.gameObject.SetActive(true);
					this.LimitCountLabel.text = SSLocalization.Format("mainlobby", 0x27e, activeLimitInfo.cur, activeLimitInfo.max);
				}
				else
				{
					this.LimitCountLabel.gameObject.SetActive(false);
				}
			}
			break;
		case PopupAwakenFragmentBuy.ePopupType.Result:
			this.ResultExplainLabel.text = SSLocalization.Format("Shop", 0xd4, item.itmnames, this.fragmentCntValue);
			break;
		}
	}

	/// <summary>
	/// Checks the balance in the product's currency before sending anything; a shortage opens a
	/// popup and returns with no request.
	/// </summary>
	public void SelectPurchaseBtn()
	{
		switch (this.fragmentProduct.rewardtype)
		{
		case RewardType.Gold:
			if (this._uiFinanceController._Finance.gold < this.fragmentBuyValue)
			{
				// On OK, the Shop state switches its own tab; from any other state the finance
				// controller navigates to the store.
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Shop", 0x34), delegate()
				{
					if (this._uiContoller.State == UIState.Shop)
					{
						RenewalStoreUI component = this._uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
						component.SelectTabGoldBtn();
					}
					else
					{
						this._uiFinanceController.GoStoreGold();
					}
				}, null, default(Vector3), 3f, -1);
				return;
			}
			break;
		case RewardType.Gems:
			if (this._uiFinanceController._Finance.cash < this.fragmentBuyValue)
			{
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Shop", 0x33), delegate()
				{
					if (this._uiContoller.State == UIState.Shop)
					{
						RenewalStoreUI component2 = this._uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
						component2.SelectTabDiaBtn();
					}
					else
					{
						this._uiFinanceController.GoStoreDia();
					}
				}, null, default(Vector3), 3f, -1);
				return;
			}
			break;
		case RewardType.Ruby:
			if (this._uiFinanceController._Finance.ruby < this.fragmentBuyValue)
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 0x95), null, null, default(Vector3), 3f, -1);
				return;
			}
			break;
		}
		// Fragments are requested in bundles: buying 30 fragments of a product with buycnt 10
		// sends 3.
		int num = this.fragmentCntValue / this.fragmentProduct.buycnt;
		this.gPacket.Clear();
		this.gPacket.Add(this.fragmentProduct.itemidx);
		this.gPacket.Add(num);
		NetworkCS.instance.Connect(PacketType.Shop_BuyFragmentRequestParameter, this.gPacket, new delegateReceiveMessage(this.receiveShop_BuyFragment), false);
	}

	public void SelectCloseBtn()
	{
		this.popup.PressCloseBtn();
	}

	private void receiveShop_BuyFragment(ref string p)
	{
		// Only stores the parsed reply and sets the flag; all UI and data changes happen later in
		// Update.
		this.Shop_BuyFragmentResult = JsonConvert.DeserializeObject<Shop_BuyFragmentResultParameter>(p);
		this.bShop_BuyFragmentResult = true;
	}

	private void updateShop_BuyFragment()
	{
		if (this.bShop_BuyFragmentResult)
		{
			// The flag is cleared before anything else, so each reply is handled once, even when
			// the network check fails.
			this.bShop_BuyFragmentResult = false;
			// Every refresh below runs only when the network check passes.
			if (NetworkCS.CheckNetworkError(null))
			{
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.Shop_BuyFragmentRequestParameter, this.Shop_BuyFragmentResult.limit);
				this._uiContoller.GetConsumableItem(this.Shop_BuyFragmentResult.ConsumeItemCabinetList);
				this._uiFinanceController.SetFragmentFinance();
				if (this._uiStore != null)
				{
					this._uiStore.SetShopMileage(this.Shop_BuyFragmentResult.totalMileagePoint);
				}
				else
				{
					this._uiContoller.SetShopMileageValue(this.Shop_BuyFragmentResult.totalMileagePoint);
				}
				this.setUI(PopupAwakenFragmentBuy.ePopupType.Result);
				// Keeps the store popup underneath showing the new fragment balance for this
				// fragment type.
				Popup popup = PopupManager.instance.GetPopup(PopupType.AwakenFragmentStore);
				if (popup != null)
				{
					PopupAwakenFragmentStore component = popup.GetComponent<PopupAwakenFragmentStore>();
					component.SetFinanceData(this._FragmentType, this.Shop_BuyFragmentResult.finance);
				}
			}
		}
	}
}
