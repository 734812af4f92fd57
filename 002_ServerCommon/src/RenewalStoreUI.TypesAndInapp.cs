/*
 * Defines the store screen's tab and sub-tab enums and a product record, and handles the currency
 * and in-app side of buying. A diamond card's button stores its product in gProductInfo and
 * gProductObj, then calls TryInappPrepare, which either sends a one-time prepare request with the
 * product id list or goes on to TyrInappPurchase. TyrInappPurchase restores purchases when a saved
 * flag is set, or else hands gProductInfo.FunType to ReceivePacket. Balance checks show a
 * shortfall popup and return false. Buy counts live in the shared restricted-product list, and two
 * coroutines redraw countdown labels every frame from shared remainsec values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RenewShop;
using ServerCommon.CashProduct;
using CashProductDesc = ServerCommon.CashProduct.BasicCashProductDesc;
using UnityEngine;

public partial class RenewalStoreUI : MonoBehaviour
{
	/// <summary>
	/// Tab values start at 1 and are used minus one as indexes into StoreListGrids and
	/// StoreListScrollViews, so None would index -1 there; Max equals Dia and names the last tab
	/// rather than a count.
	/// </summary>
	public enum eStoreTabType : int
	{
		None = 0,
		Hero = 1,
		Equip = 2,
		Func = 3,
		Gold = 4,
		Dia = 5,
		Max = 5,
		// The cash shop (diamonds bought for money): UIController's ReserveMenu starts here, so the
		// store opens on the Dia tab unless a caller reserved another one.
		cash = Dia,
	}

	public enum eHatzlingHeroIdxType : int
	{
		RED = 1302,
		GREEN = 2302,
		BLUE = 3302,
		SILVER = 4306,
		GOLD = 5306,
	}

	/// <summary>
	/// Each bar enum below has Normal = 1 and Max = 2, so Max names the second sub-tab and is not
	/// one past it.
	/// </summary>
	public enum eHeroStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Ruby = 2,
		Max = 2,
	}

	public enum eGoldStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Gold2 = 2,
		Max = 2,
	}

	public enum eDiaStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Dia2 = 2,
		Max = 2,
	}

	public enum ePackageStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Limited = 2,
		Max = 2,
	}

	public enum eSpecialStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Special2 = 2,
		Max = 2,
	}

	public enum eEquipStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Awaken = 2,
		Max = 2,
	}

	public enum eFuncStoreBarTabType : int
	{
		None = 0,
		Normal = 1,
		Posion = 2,
		Max = 2,
	}

	public enum eSpeicalProductRuneType : int
	{
		AtkRune = 0,
		DefRune = 1,
		HpRune = 2,
		Max = 3,
	}

	private enum eStoreNameRule : int
	{
		StoreTabType = 0,
		Category = 1,
		OrderId = 2,
		ProductIdx = 3,
		Active = 4,
	}

	/// <summary>
	/// Product a purchase is about to use; setProductInfo is handed the shared gProductInfo with
	/// these values, and TyrInappPurchase later reads its FunType to choose the packet.
	/// </summary>
	public class ProductInfo
	{
		public int pIdx;
		public string iconName;
		public RewardType SpendType;
		public int spend_v1;
		public int salesSpendValue;
		public int dcpercent;
		public PacketType FunType;
		public int title_csv;
	}

	/// <summary>
	/// Fills one diamond card from its table row; the baseValue, bonusValue and bonusRuby children
	/// are skipped when the card lacks them, and bonusRuby is hidden when its amount is 0.
	/// </summary>
	private bool setStoreDiaItemObj(GameObject _itemObj, ShopExTable.DiaInfo _info, CashProductDesc _desc)
	{
		bool result = false;

		result = true;

		UnityEngine.Transform objTransform = _itemObj.transform;

		UILabel title = objTransform.FindChild("title").GetComponent<UILabel>();
		title.text = SSLocalization.Format("newShop", _info.title_csv);

		UISprite icon = objTransform.FindChild("icon").GetComponent<UISprite>();
		icon.spriteName = _info.iconName;

		UnityEngine.Transform normalValue = objTransform.FindChild("baseValue");
		if (normalValue != null)
			normalValue.GetComponent<UILabel>().text = string.Format("[b]{0}", _info.baseValue);

		UnityEngine.Transform bonusValue = objTransform.FindChild("bonusValue");
		if (bonusValue != null)
			bonusValue.GetComponent<UILabel>().text = string.Format("[b]+{0}", _info.bonusValue);

		UnityEngine.Transform bonusRuby = objTransform.FindChild("bonusRuby");
		if (bonusRuby != null)
		{
			if (_info.bonusRuby == 0)
				bonusRuby.gameObject.SetActive(false);
			else
			{
				bonusRuby.gameObject.SetActive(true);
				UnityEngine.Transform bonusRubyValue = bonusRuby.FindChild("value");
				bonusRubyValue.GetComponent<UILabel>().text = string.Format("[b]+{0}", _info.bonusRuby);
			}
		}

		UILabel value1 = objTransform.FindChild("btn/value").GetComponent<UILabel>();
		// A base value of 0 shows the free label; otherwise the store price of the linked cash
		// product is shown, or nothing when no product description was passed.
		if (_info.baseValue == 0)
			value1.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));	//"무료"
		else if (_desc != null)
			value1.text = ManagerCS.instance.GetCashPrice(_desc.productid);
		else
			value1.text = string.Empty;
		value1.gameObject.SetActive(true);
		
		UnityEngine.Transform freeTimeObj = objTransform.FindChild("free");

		UIButton btn = objTransform.FindChild("btn").GetComponent<UIButton>();
		// funcid holds the literal text "null" when the card has no action and "offerwall" for the
		// offer wall; anything else is read as a PacketType name, and Enum.Parse throws if it is
		// not one.
		if (_info.funcid.Equals("null") == false)
		{
			if (_info.funcid.Equals("offerwall") == true)
			{
					btn.onClick.Clear();
					EventDelegate.Set(btn.onClick, () => selectOfferwallSystemBtn());
			}
			else
			{
				PacketType pType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);

				// Only the cash-purchase packet wires a handler, and on click it records the
				// product and card before calling TryInappPrepare, because the purchase path reads
				// gProductInfo instead of taking arguments; other packet types leave the button as
				// it was.
				switch (pType)
				{
					case PacketType.PreparePurchaseCashProductRequestParameter:
						EventDelegate.Set(btn.onClick, delegate () {
							setProductInfo(gProductInfo, _info.pIdx, _info.iconName, RewardType.None, 0, 0, 0, pType, _info.title_csv);
							this.gProductObj = _itemObj;
							this.TryInappPrepare();
						});
						break;
					default:
						break;
				}
			}
		}
		_itemObj.gameObject.SetActive(result);

		return result;
	}


	private void selectOfferwallSystemBtn()
	{
		C2SModule.Parameter param = new C2SModule.Parameter();
		param["type"] = "offerwall";
		param["forced"] = true;

		string additionalInfo = string.Empty;
		// Login indexes 1 to 6 each map to a server tag sent as JSON; any other index sends an
		// empty additionalInfo.
		switch (ApplicationData.loginIndex)
		{
			case 1:
				additionalInfo = "{\"server\":\"kor\"}";
				break;
			case 2:
				additionalInfo = "{\"server\":\"global\"}";
				break;
			case 3:
				additionalInfo = "{\"server\":\"asia\"}";
				break;
			case 4:
				additionalInfo = "{\"server\":\"china\"}";
				break;
			case 5:
				additionalInfo = "{\"server\":\"global-2\"}";
				break;
			case 6:
				additionalInfo = "{\"server\":\"global-3\"}";
				break;
		}
		
		param["additionalInfo"] = additionalInfo;
		ApplicationData.saveC2sApi = (C2SModule.Api)19;
		if (!C2SModule.Promotion.Show(param, out C2SModule.Error error))
			CommonModuleDelegate.Log(error);
	}


	/// <summary>
	/// Counts a purchase only when the daily limit is on and the product is in srpilist with buy
	/// info; cur never passes max, so a count at 5 of 5 stays 5.
	/// </summary>
	private void IncreaseBuyCount(int _pIdx)
	{
		if (ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit)
		{
			ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.srpilist.Find((ShopRestrictProductInfo row) => row.pidx == _pIdx);
			if (srpi != null)
			{
				if (srpi.buyinfo != null && srpi.buyinfo.cur < srpi.buyinfo.max)
					srpi.buyinfo.cur++;
			}
		}
	}

	/// <summary>
	/// Uses the same lookup as IncreaseBuyCount and fails, with a popup, only when the limit is on
	/// and cur has reached max; products missing from the list or lacking buy info pass.
	/// </summary>
	private bool isEnoughBuyCount(int _pIdx)
	{
		if (ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit)
		{
			ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.srpilist.Find((ShopRestrictProductInfo row) => row.pidx == _pIdx);
			if (srpi != null)
			{
				if (srpi.buyinfo != null && srpi.buyinfo.cur >= srpi.buyinfo.max)
				{
					PopupManager.instance.MakePopup(
						PopupType.OK,
						SSLocalization.Format("Shop", 352),  //현재 패키지는 구매 할 수 없습니다
						null, null, default(Vector3), 3f);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A freelist entry whose remainsec is 0 or less passes at once as a free claim. Otherwise the
	/// retry flag swaps in the sale price, and gold, gems and clovers are checked against the
	/// player's balance; any other spend type passes.
	/// </summary>
	private bool isEnoughPickableValue(int _pIdx, RewardType _spendType, int _spend_v1, int _salesSpendValue, bool _retry = false)
	{
		ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.freelist.Find((ShopRestrictProductInfo row) => row.pidx == _pIdx);

		int spendValue = _spend_v1;
		if (_retry) spendValue = _salesSpendValue;

		if (srpi != null)
		{
			if (srpi.remainsec <= 0)
				return true;
		}
		
		// For example, with 900 gold, spend_v1 1000 and a sale value of 800, the first try fails
		// with the gold popup and a retry passes.
		switch (_spendType)
		{
			case RewardType.Gold:
				if (_uiController._FinaceObject._Finance.gold < spendValue)
				{
					// SelectTabGoldBtn is passed as the popup's handler, and the gem case below
					// passes SelectTabDiaBtn in the same way.
					PopupManager.instance.MakePopup(
						PopupType.OKCLR,
						SSLocalization.Get("HeroUpgrade", 22),  //골드가 부족합니다.
						SelectTabGoldBtn, null, default(Vector3), 3f,-1);
					return false;
				}
				break;
			case RewardType.Gems:
				if (_uiController._FinaceObject._Finance.cash < spendValue)
				{
					PopupManager.instance.MakePopup(
						PopupType.OKCLR,
						SSLocalization.Get("arenaReady", 13),  //다이아가 부족합니다.
						SelectTabDiaBtn, null, default(Vector3), 3f, -1);
					return false;
				}
				break;
			case RewardType.Clover:
				if (_uiController._FinaceObject._Finance.curClovers < spendValue)
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 24),null,null,default(Vector3),3f); //클로버가 부족합니다.
					return false;
				}
				break;
		}

		return true;
	}

	/// <summary>
	/// Runs the same checks without the free shortcut or the sale price, and adds ruby, whose popup
	/// has no tab handler.
	/// </summary>
	private bool isEnoughGeneralValue(RewardType _spendType, int _spend_v1)
	{
		switch (_spendType)
		{
			case RewardType.Gold:
				if (_uiController._FinaceObject._Finance.gold < _spend_v1)
				{
					PopupManager.instance.MakePopup(
						PopupType.OKCLR,
						SSLocalization.Get("HeroUpgrade", 22),  //골드가 부족합니다.
						SelectTabGoldBtn, null, default(Vector3), 3f, -1);
					return false;
				}
				break;
			case RewardType.Gems:
				if (_uiController._FinaceObject._Finance.cash < _spend_v1)
				{
					PopupManager.instance.MakePopup(
						PopupType.OKCLR,
						SSLocalization.Get("arenaReady", 13),  //다이아가 부족합니다.
						SelectTabDiaBtn, null, default(Vector3), 3f, -1);
					return false;
				}
				break;
			case RewardType.Clover:
				if (_uiController._FinaceObject._Finance.curClovers < _spend_v1)
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 24),null,null,default(Vector3),3f); //클로버가 부족합니다.
					return false;
				}
				break;
			case RewardType.Ruby:
				if (_uiController._FinaceObject._Finance.ruby < _spend_v1)
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149),null,null,default(Vector3),3f); //루비가 부족합니다.
					return false;
				}
				break;
		}

		return true;
	}

	/// <summary>
	/// Shows a countdown on a card that can turn free, and does nothing if the product is not in
	/// freelist. remainsec is read again each frame from the shared entry; when it reaches 0 the
	/// free label and free price are shown and the coroutine ends, and a negative value at the
	/// start ends it with only the free marker shown.
	/// </summary>
	private IEnumerator CoroutineStoreFreeTimer(GameObject _itemObj, int _pIdx, int _spend_v1)
	{
		ShopRestrictProductInfo desc = ManagerCS.instance.GetShopCashProduct.freelist.Find((ShopRestrictProductInfo row) => row.pidx == _pIdx);
		if (desc == null) 
			yield break;

		var trans = _itemObj.transform;
		var free = trans.FindChild("free");
		free.gameObject.SetActive(true);
		var freeObj = free.FindChild("1").gameObject;
		var timeObj = free.FindChild("2").gameObject;
		UILabel freeLabel = free.FindChild("1").GetComponent<UILabel>();
		UILabel timeLabel = free.FindChild("2").GetComponent<UILabel>();
		UILabel spendValueLabel = trans.FindChild("btn/value").GetComponent<UILabel>();

		freeObj.SetActive(false);

		while(desc.remainsec >= 0)
		{
			if (desc.remainsec <= 0)
			{
				if (timeObj.activeInHierarchy)
					timeObj.SetActive(false);

				freeLabel.text = SSLocalization.Format("Shop", 97); //"시간 도달"
				spendValueLabel.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));	//"무료"

				if (freeObj.activeInHierarchy == false)
					freeObj.SetActive(true);

				yield break;
			}

			// remainsec is whole seconds: 3725 gives 1 h 2 min 5 s, so the hours branch formats 1
			// and 2, while 90061 gives 1 day 1 h and takes the days branch.
			TimeSpan itemStartTime = new TimeSpan(0, 0, desc.remainsec);
			if (freeObj.activeInHierarchy)
				freeObj.SetActive(false);

			if (itemStartTime.Days > 0)
			{
				timeLabel.text = SSLocalization.Format("Shop", 74, itemStartTime.Days, itemStartTime.Hours);	//"후 무료
			}
			else if (itemStartTime.Hours > 0)
			{
				timeLabel.text = SSLocalization.Format("Shop", 75, itemStartTime.Hours, itemStartTime.Minutes);		//"후 무료
			}
			else if (itemStartTime.Minutes > 0)
			{
				timeLabel.text = SSLocalization.Format("Shop", 76, itemStartTime.Minutes);											//"후 무료
			}
			else
			{
				timeLabel.text = SSLocalization.Format("Shop", 77, itemStartTime.Seconds);								//"잠시 후 무료
			}

			if (timeObj.activeInHierarchy == false)
				timeObj.SetActive(true);

			// While the countdown runs, the button shows the normal price.
			spendValueLabel.text = string.Format("[b]{0}", _spend_v1);

			yield return null;
		}
	}

	/// <summary>
	/// Runs the same kind of countdown for restricted products from srpilist. While remainsec is
	/// above 0, the spend icon and price are hidden and the time label is shown, and at 0 they swap
	/// back; the button's click list is cleared before the loop and not set again here.
	/// </summary>
	private IEnumerator CoroutineStorePurchaseTimer(GameObject _itemObj, ProductInfo _info)
	{
		ShopRestrictProductInfo desc = ManagerCS.instance.GetShopCashProduct.srpilist.Find((ShopRestrictProductInfo row) => row.pidx == _info.pIdx);
		if (desc == null) 
			yield break;

		var trans = _itemObj.transform;
		var spendTrans = trans.FindChild("btn/spendImg");
		if (spendTrans != null)
		{
			spendTrans.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_info.SpendType);
			spendTrans.GetComponent<UISprite>().MakePixelPerfect();
		}

		UILabel spendValueLabel = trans.FindChild("btn/value").GetComponent<UILabel>();


		if (_info.spend_v1 == 0)
			spendValueLabel.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));	//"무료"
		else
			spendValueLabel.text = string.Format("[b]{0}", _info.spend_v1);
			
		var time = trans.FindChild("btn/time").GetComponent<UILabel>();
		UIButton btn = trans.FindChild("btn").GetComponent<UIButton>();

		string packageName = string.Format(SSLocalization.Get("Shop", 39), SSLocalization.Format("newShop", _info.title_csv));	//"<""{0}""> 패키지를 구매 하시겠습니까?"

		btn.onClick.Clear();

		while(desc.remainsec >= 0)
		{
			if (desc.remainsec <= 0)
			{
				spendTrans.gameObject.SetActive(true);
				spendValueLabel.gameObject.SetActive(true);
				time.gameObject.SetActive(false);
				yield break;
			}

			TimeSpan itemStartTime = new TimeSpan(0, 0, desc.remainsec);
			
			spendTrans.gameObject.SetActive(false);
			spendValueLabel.gameObject.SetActive(false);
			time.gameObject.SetActive(true);

			if (itemStartTime.Days > 0)
			{
				time.text = SSLocalization.Format("Shop", 127, itemStartTime.Days, itemStartTime.Hours);	//일
			}
			else if (itemStartTime.Hours > 0)
			{
				time.text = SSLocalization.Format("Shop", 128, itemStartTime.Hours, itemStartTime.Minutes);		//시간
			}
			else if (itemStartTime.Minutes > 0)
			{
				// Under an hour, this format shows seconds along with minutes, unlike the free
				// timer's.
				time.text = SSLocalization.Format("Shop", 136, itemStartTime.Minutes, itemStartTime.Seconds);
			}
			else
			{
				time.text = SSLocalization.Format("Shop", 137, itemStartTime.Seconds);
			}

			yield return null;
		}
	}

	/// <summary>
	/// Scrolls the current tab's list toward the first card that has a child named Tutorial. The
	/// offset is the card's index times the scaled cell width, pulled back by one cell divided by
	/// the divide count; cellWidth 200, scale 1, a divide count of 4 and index 3 give x = -600 + 50
	/// = -550. Index 0, or no match, leaves the view as it is.
	/// </summary>
	public void TutorialMoveScroll()
	{
		var moveDivideCount = ServerCommon.GameConstraints.TutorialStoreHeroTabScrollMoveFixDivideCount;

		int moveCount = 0;

		var child = null as UnityEngine.Transform;

		for (int i = 0; i < StoreListGrids[(int)_StoreTabType - 1].transform.childCount; i++)
		{
			child = StoreListGrids[(int)_StoreTabType - 1].transform.GetChild(i);

			if(child == null)
				continue;

			bool tutorialAnchorOn = false;

			for(int j = 0; j < child.childCount; j++)
			{
				if(child.GetChild(j).name.Equals("Tutorial") == true)
				{
					tutorialAnchorOn = true;
					break;
				}
			}

			if(tutorialAnchorOn == true)
			{
				moveCount = i;
				break;
			}
		}

		if(moveCount <= 0)
			return;

		var cellWidth = StoreListGrids[(int)_StoreTabType - 1].cellWidth;

		var currentScaleX = StoreListGrids[(int)_StoreTabType - 1].transform.localScale.x;

		var moveDividePos = cellWidth * currentScaleX / moveDivideCount;


		Vector3 p = Vector3.zero;
		p.x += (cellWidth * currentScaleX) * moveCount * -1 + moveDividePos;

		StoreListScrollViews[(int)_StoreTabType - 1].MoveRelative(p);
		StoreListScrollViews[(int)_StoreTabType - 1].RestrictWithinBounds(false);
	}

	/// <summary>
	/// Throws for any string that is not a PacketType name.
	/// </summary>
	private PacketType GetPacketType(string _funcid)
	{
		return (PacketType)Enum.Parse(typeof(PacketType), _funcid);
	}

	/// <summary>
	/// Confirm handler for a package popup, leading into the same prepare-or-purchase path.
	/// </summary>
	private void PackageOK()
	{
		TryInappPrepare();
	}

	private void PackageClr()
	{
		Debug.Log("clrclr");
	}

	/// <summary>
	/// Runs in-app prepare once per session; after that, a purchase goes straight on. A guest on
	/// the googleplay_norritec market is sent to the main lobby with a login queued instead.
	/// </summary>
	private void TryInappPrepare()
	{
		if (ApplicationData.bInappPrepare == true)
		{
			if (ApplicationData.MarketType == MktType.googleplay_norritec)
			{
				if (ApplicationData.HiveNickName.Equals("GUEST") == true)
				{
					PopupManager.instance.MakePopup(PopupType.OK,
						SSLocalization.Format("Shop", 71),
						() => {
							_uiController.SetReserveHiveLogin(true);
							_uiController.ChangeUI2(UIState.MainLobby, false);
						},
						null, default(Vector3), 3f);
				}
				else
				{
					TyrInappPurchase();
				}
			}
			else
			{
				TyrInappPurchase();
			}
		}
		else
		{
			ApplicationData.saveC2sApi = C2SModule.Api.InappPrepare;

			C2SModule.Parameter param = new C2SModule.Parameter();
			C2SModule.Error error;

			List<string> packageList = new List<string>();
			packageList.Add("020101580001");
			packageList.Add("020101580002");
			packageList.Add("020101580003");

			packageList.Add("020101580004");
			packageList.Add("020101580005");
			packageList.Add("020101580006");

			packageList.Add("020101580007");
			packageList.Add("020101580008");
			packageList.Add("020101580009");

			packageList.Add("020101580010");
			packageList.Add("020101580011");
			packageList.Add("020101580012");

			packageList.Add("020101580013");
			packageList.Add("020101580014");
			packageList.Add("020101580015");

			packageList.Add("020101580016");
			packageList.Add("020101580017");
			packageList.Add("020101580018");

			packageList.Add("020101580019");
			packageList.Add("020101580020");
			packageList.Add("020101580021");

			packageList.Add("020101580022");
			packageList.Add("020101580023");
			packageList.Add("020101580024");

			packageList.Add("020101580025");
			packageList.Add("020101580026");
			packageList.Add("020101580027");

			packageList.Add("020101580028");
			packageList.Add("020101580029");
			packageList.Add("020101580030");

			packageList.Add("020101580031");
			packageList.Add("020101580032");
			packageList.Add("020101580033");

			packageList.Add("020101580034");
			packageList.Add("020101580035");
			packageList.Add("020101580036");

			packageList.Add("020101580037");
			packageList.Add("020101580038");
			packageList.Add("020101580039");

			packageList.Add("020101580040");
			packageList.Add("020101580041");
			packageList.Add("020101580042");

			packageList.Add("020101580043");
			packageList.Add("020101580044");
			packageList.Add("020101580045");

			packageList.Add("020101580046");
			packageList.Add("020101580047");
			packageList.Add("020101580048");

			packageList.Add("020101580049");
			packageList.Add("020101580050");
			packageList.Add("020101580051");

			packageList.Add("020101580052");
			packageList.Add("020101580053");

			packageList.Add("020101580075");
			packageList.Add("020101580076");
			packageList.Add("020101580077");

			packageList.Add("020101580057");
			packageList.Add("020101580058");
			packageList.Add("020101580059");

			packageList.Add("020101580060");
			packageList.Add("020101580061");
			packageList.Add("020101580062");

			packageList.Add("020101580063");
			packageList.Add("020101580064");
			packageList.Add("020101580065");

			packageList.Add("020101580066");
			packageList.Add("020101580067");
			packageList.Add("020101580068");

			packageList.Add("020101580069");
			packageList.Add("020101580070");
			packageList.Add("020101580071");

			packageList.Add("020101580072");
			packageList.Add("020101580073");
			packageList.Add("020101580074");
			packageList.Add("020101580078");
			packageList.Add("020101580079");
			packageList.Add("020101580080");

			// Every listed product id goes out as pidList, in the order added.
			param["pidList"] = packageList;

			// Set before Prepare is called, so a second tap while the request is out takes the
			// purchase branch instead of preparing again.
			ApplicationData.bInappPrepare = true;
			ActiveCashProgress();

			if (!C2SModule.Inapp.Prepare(param, out error))
				CommonModuleDelegate.Log(error);
		}
	}

	/// <summary>
	/// A saved bPurchaseInfo of 1 sends a restore request instead of buying; otherwise the packet
	/// in gProductInfo.FunType goes to ReceivePacket, so setProductInfo must have run first.
	/// </summary>
	private void TyrInappPurchase()
	{
		if (PlayerPrefs.GetInt("bPurchaseInfo", 0) == 1)
		{
			ActiveCashProgress();
			ApplicationData.saveC2sApi = C2SModule.Api.InappRestore;

			C2SModule.Error error;
			if (!C2SModule.Inapp.Restore(null, out error))
			{
				CommonModuleDelegate.Log(error);
			}
		}
		else
		{
			ReceivePacket(gProductInfo.FunType);
		}
	}

	private void ReInitializeTab(eStoreTabType _type)
	{
		resetTab(_type);
		setStoreTab(_type, true);
	}

	/// <summary>
	/// Hooks each dictionary button only when the panel has it, and each one opens the material
	/// dictionary popup in its matching mode.
	/// </summary>
	private void SetAnotherBtn(UnityEngine.Transform _Panel)
	{

		if(_Panel.FindChild("AwakenHeroDicBtn")!=null )
		{
			EventDelegate.Set(_Panel.FindChild("AwakenHeroDicBtn").GetComponent<UIButton>().onClick, () => 
			{
				PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.Awaken);
			});
		}

		if (_Panel.FindChild("SuperAwakenHeroDicBtn") != null)
		{
			EventDelegate.Set(_Panel.FindChild("SuperAwakenHeroDicBtn").GetComponent<UIButton>().onClick, () =>
			{
				PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.SuperAwaken);
			});
		}
	}

	/// <summary>
	/// Returns during any tutorial. An empty stored time becomes DateTime.MinValue, so a first call
	/// always passes the hours check; after ShopRecommendPackage_Hour hours the current time is
	/// saved again, written with ToString and read back with Convert.ToDateTime, both using the
	/// device's culture.
	/// </summary>
	private void CheckOpenRecommendPackagePopup()
	{
		if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
			return;

		const string _recommendPackagePopupOpenTimeKey = "ShopLastRecommendPackTime_{0}";
		
		var lastRecommendPackagePopupOpenDateTimeStr = PlayerPrefs.GetString(ManagerCS.instance.ConvertKey(_recommendPackagePopupOpenTimeKey));
		var lastRecommendPackagePopupOpenDateTime = string.IsNullOrEmpty(lastRecommendPackagePopupOpenDateTimeStr)
			? DateTime.MinValue
			: Convert.ToDateTime(lastRecommendPackagePopupOpenDateTimeStr);
		
		var elapsedPopupOpenTime = (DateTime.Now - lastRecommendPackagePopupOpenDateTime).TotalHours;
		
		if(elapsedPopupOpenTime < GameConstraints.ShopRecommendPackage_Hour)
			return;
		
		PlayerPrefs.SetString(ManagerCS.instance.ConvertKey(_recommendPackagePopupOpenTimeKey), DateTime.Now.ToString());
	}
}
