/*
 * Handles the store screen's purchase callbacks and builds hero shop entries. A
 * purchase-accumulation packet is parsed into a field and flagged, and a later call to
 * updatePurchaseAccumulationEvent consumes the flag and shows the popup. HiveCallBack reacts to
 * in-app billing results by copying the product id, receipt, signature and transaction id into tmp
 * fields and sending confirm or cancel packets through ReceivePacket; ApplicationData.saveC2sApi
 * decides which success result is acted on. setStoreHeroItemObj fills a store item's labels,
 * price, lock state and timers, and binds its buy button. A click stores the product in
 * gProductInfo and gProductObj before a confirmation popup opens, and PickRandomHero does the same
 * for the tutorial hero pick.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;
using UnityEngine;
using C2SModule;

#pragma warning disable 436

public partial class RenewalStoreUI : MonoBehaviour
{
	#region Packet Callback
	/// <summary>
	/// Only parses and flags the result; the popup is raised later by
	/// updatePurchaseAccumulationEvent, so the two share PurchaseAccumulationEventResult and
	/// bPurchaseAccumulationEventResult.
	/// </summary>
	private void receivePurchaseAccumulationEvent(ref string p)
	{
		PurchaseAccumulationEventResult = JsonConvert.DeserializeObject<ServerCommon.PurchaseAccumulationEventResultParameter>(p);
		bPurchaseAccumulationEventResult = true;
	}
	#endregion

	#region Updates
	/// <summary>
	/// Consumes the flag set by receivePurchaseAccumulationEvent, so each received result is
	/// handled once.
	/// </summary>
	private void updatePurchaseAccumulationEvent()
	{
		if (bPurchaseAccumulationEventResult)
		{	
			// The flag is cleared before the network check, so a result that arrives with a
			// network error is dropped and never shown.
			bPurchaseAccumulationEventResult = false;
			if (NetworkCS.CheckNetworkError (null)) 
			{
				PopupManager.instance.MakeAccureSystemPopup (PurchaseAccumulationEventResult);					
			}
		}
	}
	#endregion

	#region ETC
	/// <summary>
	/// Every callback first hides the general progress indicator. Failures hide the cash progress
	/// too, and a failed prepare or get also cancels the pending purchase. Successes are handled
	/// only when api equals ApplicationData.saveC2sApi; the one other success case handled is a
	/// read that follows a saved init.
	/// </summary>
	private void HiveCallBack(Api api, Parameter arg, Error error)
	{
		InactiveProgress();

		if (error != null)
		{
			InactiveCashProgress();
			Debug.Log("Error ========================");
			// Only prepare and get can leave a purchase open, so only they send the cancel packet
			// and reset tmpPrepareSeq to "0".
			if(api == Api.prepare || api == Api.get)
			{
				ReceivePacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
				tmpPrepareSeq = "0";
			}
			CommonModuleDelegate.Log(error);
		}
		else
		{
			Debug.LogError("api : " + api);
			Debug.LogError("save api : " + ApplicationData.saveC2sApi);

			if(api == ApplicationData.saveC2sApi)
			{
				switch (api)
				{
				// A successful init selects GooglePlay as the market and goes straight on to
				// TryInappPrepare.
				case C2SModule.Api.init:
					ApplicationData.SetMarketType(MktType.GooglePlay);
					TryInappPrepare();
					break;
				// Unpacks a completed purchase. pid and transactionId come from arg, and the
				// receipt fields come from the nested "receipt" dictionary under market-specific
				// keys.
				case C2SModule.Api.prepare:
					{
					ActiveCashProgress();
					string itemNo = (string)arg["pid"];
					Debug.Log("pid --------------" + itemNo);
					string orderKey = string.Empty;
					object objReceipt = arg["receipt"];
					Dictionary<string, object> receipt = objReceipt as Dictionary<string, object>;
					string originalJson = string.Empty;
					string signature = string.Empty;
					orderKey = (string)arg["transactionId"];
					Debug.Log("transactionId --------------" + orderKey);

					// A googleplay_norritec receipt carries only a billing number and no signature, so
					// signature stays empty; the PlayerPrefs flag records that a norritec purchase was
					// made.
					if(ApplicationData.MarketType == MktType.googleplay_norritec) {
						PlayerPrefs.SetInt("bNorritecPurchase", 1);
						originalJson = (string)receipt["NORRITEC_BILLINGNUM"];
					}
					else {
						originalJson = (string)receipt["GOOGLEPLAY_RECEIPT"];
						signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];
					}

					Debug.Log("receipt ------------:" + (string.IsNullOrEmpty(originalJson) ? 0 : originalJson.Length));
					Debug.Log("signature ------------:" + (string.IsNullOrEmpty(signature) ? 0 : signature.Length));

					ApplicationData.PartyTrackSendPayment(itemNo);

					tmpProductid = string.Empty;
					tmpReceipt = string.Empty;
					tmpSignature = string.Empty;
					tmpTransactionId = string.Empty;
					tmpProductid = itemNo;
					tmpReceipt = originalJson;
					tmpSignature = signature;
					tmpTransactionId = orderKey;
					bGooglePromoCode = false;

					// The confirm packet is sent here only while bCashProductPurchase is set, and
					// the flag is cleared first so a repeated callback cannot confirm twice.
					// Without the flag, the values wait in the tmp fields.
					if (bCashProductPurchase)
					{
						bCashProductPurchase = false;
						ReceivePacket(ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter);
					}
					}
					break;
				case C2SModule.Api.get:					
					// A null arg means the get found nothing to restore, so the request in
					// gProductInfo.FunType is sent instead.
					if(arg == null)
						ReceivePacket(gProductInfo.FunType);
					else
					{
						ActiveCashProgress();
						// A receipt in the get result is an unconsumed earlier purchase. It is
						// restored with the same field unpacking as prepare, but it sets
						// bRestoreProduct and sends the confirm packet without checking
						// bCashProductPurchase.
						if (((Dictionary<string, object>)arg).ContainsKey("receipt"))
						{
							bRestoreProduct = true;
							string itemNo = (string)arg["pid"];
							Debug.Log("pid --------------" + itemNo);
							string orderKey = string.Empty;
							object objReceipt = arg["receipt"];
							Dictionary<string, object> receipt = objReceipt as Dictionary<string, object>;
							string originalJson = string.Empty;
							string signature = string.Empty;
							orderKey = (string)arg["transactionId"];
							Debug.Log("transactionId --------------" + orderKey);

							if(ApplicationData.MarketType == MktType.googleplay_norritec) { 
								originalJson = (string)receipt["NORRITEC_BILLINGNUM"];
							}
							else {
								originalJson = (string)receipt["GOOGLEPLAY_RECEIPT"];
								signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];
							}

							Debug.Log("receipt ------------:" + (string.IsNullOrEmpty(originalJson) ? 0 : originalJson.Length));
							Debug.Log("signature ------------:" + (string.IsNullOrEmpty(signature) ? 0 : signature.Length));

							ApplicationData.PartyTrackSendPayment(itemNo);

							tmpProductid = string.Empty;
							tmpReceipt = string.Empty;
							tmpSignature = string.Empty;
							tmpTransactionId = string.Empty;
							tmpProductid = itemNo;
							tmpReceipt = originalJson;
							tmpSignature = signature;
							tmpTransactionId = orderKey;
							// A restored purchase has no prepare sequence of its own, so
							// tmpPrepareSeq is reset to "0" before confirming.
							tmpPrepareSeq = "0";
							bGooglePromoCode = false;
							ReceivePacket(ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter);
						}
						else
						{
							ReceivePacket(gProductInfo.FunType);
						}
					}
					break;
				// sys clears the saved bPurchaseInfo preference and the prepare sequence. If
				// bRestartPrepare was set, it then re-sends the request in gProductInfo.FunType.
				case C2SModule.Api.sys:
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					tmpPrepareSeq = "0";
					InactiveCashProgress();
					if(bRestartPrepare)
					{
						bRestartPrepare = false;
						ReceivePacket(gProductInfo.FunType);
					}
					break;
				default:
					break;
				}
			}
			else
			{
				// An init followed by a read marks the market as googleplay_norritec and forces a
				// reload of the cash product list for that market.
				if(ApplicationData.saveC2sApi == Api.init && api == Api.read)
				{
					ApplicationData.SetMarketType(MktType.googleplay_norritec);
					bRefreshDataForced_Norritec = true;
					refreshShopCashProductData(true);
				}
			}
		}
	}
	/// <summary>
	/// Clearing bCashProductPurchase means a later successful prepare only stores the receipt
	/// fields and does not send the confirm packet.
	/// </summary>
	private void resetPurchaseValue()
	{
		bCashProductPurchase = false;
	}
	#endregion

	#region Store ItemObj
	/// <summary>
	/// Prefix joined with the prefab name to form the resource path; for a prefab name "X", the
	/// path loaded is "UI/StoreItem/X".
	/// </summary>
	const string PREFAB_FOLDER = "UI/StoreItem/";

	/// <summary>
	/// Returns null when the entry is for a market other than the current one: "and" entries show
	/// only on GooglePlay or googleplay_norritec, and "ios" entries only on ITunes. Any other tag is
	/// shown everywhere.
	/// </summary>
	GameObject addStoreItemObj(string _strPrefab, string _strExposeMkt)
	{
		if ((_strExposeMkt.Equals("and") && ApplicationData.MarketType != ServerCommon.MktType.GooglePlay && ApplicationData.MarketType != ServerCommon.MktType.googleplay_norritec)
			|| (_strExposeMkt.Equals("ios") && ApplicationData.MarketType != ServerCommon.MktType.IOS))
		{
			return null;
		}

		GameObject itemPrefab = null;
		// Each prefab name is loaded through Resmanager once and then served from tStoreItemObjs,
		// so repeated calls return the same cached prefab object.
		if (!tStoreItemObjs.TryGetValue(_strPrefab, out itemPrefab))
		{
			itemPrefab = (GameObject)Resmanager.Load(string.Format("{0}{1}", PREFAB_FOLDER, _strPrefab), "prefab");
			tStoreItemObjs.Add(_strPrefab, itemPrefab);
		}

		return itemPrefab;
	}

	/// <returns><c>true</c>, if store hero item object was set, <c>false</c> otherwise.</returns>
	/// <param name="_itemObj">new shop groupItemObj</param>
	/// <param name="_info">new shop hero info</param>
	/// <param name="_bFreeTimer">if set to <c>true</c> indicate free begin</param>
	bool setStoreHeroItemObj(GameObject _itemObj, ServerCommon.DataTables.ShopExTable.HeroInfo _info, bool _bFreeTimer = true)
	{
		// _bCase is set to true and never changed afterwards, so this method activates the item
		// and returns true on every call that completes.
		bool _bCase = false;

		_bCase = true;
		Transform t = _itemObj.transform;

		UILabel lbTitle = t.FindChild("title").GetComponent<UILabel>();
		lbTitle.text = SSLocalization.Format("newShop", _info.title_csv);

		UISprite icon = t.FindChild("icon").GetComponent<UISprite>();
		icon.spriteName = _info.iconName;

		Transform t_explain1 = t.FindChild("explain");
		Transform t_explain2 = t.FindChild("explain2");

		// Looks up the daily-limit entry whose pidx matches this product. Find returns null when
		// there is none, and the explain-text branch below handles that.
		ServerCommon.RenewShop.ShopRestrictProductInfo tShopRestrictProductInfo = ManagerCS.instance.GetShopCashProduct.srpilist.Find((row) => { return row.pidx == _info.pIdx; });

		// The limit layout needs the shop-wide daily-limit switch on and a buyinfo for this
		// product. It then shows explain2 with the "cur/max" counter, for example cur 2 and max 5
		// passed to Shop entry 351, and hides explain.
		if (ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit && tShopRestrictProductInfo != null && tShopRestrictProductInfo.buyinfo != null)
		{
			if (t_explain1 != null)
				t_explain1.gameObject.SetActive(false);

			if (t_explain2 != null)
			{
				// An explain_csv of 0 means no explanation text, so the label is emptied instead
				// of looking up entry 0.
				t_explain2.GetComponent<UILabel>().text = (_info.explain_csv == 0)?string.Empty:SSLocalization.Format("newShop", _info.explain_csv);
				t_explain2.gameObject.SetActive(true);

				t_explain2.FindChild("limit").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 351, tShopRestrictProductInfo.buyinfo.cur, tShopRestrictProductInfo.buyinfo.max);
			}
		}
		else
		{
			if (t_explain1 != null)
			{
				if (_info.explain_csv != 0)
				{
					t_explain1.GetComponent<UILabel>().text = SSLocalization.Format("newShop", _info.explain_csv);
					t_explain1.gameObject.SetActive(true);
				}
				else
				{
					t_explain1.gameObject.SetActive(false);
				}
			}
			if(t_explain2 != null)
				t_explain2.gameObject.SetActive(false);
		}
		
		// The tutorial branch below renames the buy button to "Tutorial". Restoring the name "btn"
		// lets the FindChild("btn/...") lookups that follow work when the same object is set up
		// again.
		if (t.FindChild("Tutorial") != null)
			t.FindChild("Tutorial").gameObject.name = "btn";

		Transform t_spendImg = t.FindChild("btn/spendImg");
		UILabel t_labelValue = t.FindChild("btn/value").GetComponent<UILabel>();
		// Price and spend icon are filled in only when popupidx is 0. Items with a popup index
		// keep whatever the prefab shows.
		if (_info.popupidx == 0)
		{
			if (t_spendImg != null)
			{
				if (_info.SpendType == RewardType.None)
				{
					t_spendImg.gameObject.SetActive(false);
				}
				else
				{
					t_spendImg.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_info.SpendType);
					t_spendImg.GetComponent<UISprite>().MakePixelPerfect();
					t_spendImg.gameObject.SetActive(true);
				}
			}

			// A spend value of 0 shows the localized Shop 59 text in bold instead of the number 0.
			if (_info.spend_v1 == 0)
			{
				t_labelValue.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
			}
			else
			{
				t_labelValue.text = string.Format("[b]{0}", _info.spend_v1);
			}

			t_labelValue.gameObject.SetActive(true);
		}


		// 구매제한 시간 표기
		if (_info.buyTimeGapMin > 0)
		{
			// The timer coroutine gets its own ProductInfo instead of gProductInfo, so a later
			// click on another item cannot change the product the timer counts for. funcid must be
			// the exact name of a PacketType member, or Enum.Parse throws.
			ProductInfo newPinfo = new ProductInfo();
			PacketType newFunType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);
			setProductInfo(newPinfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, newFunType, _info.title_csv);
			StartCoroutine(CoroutineStorePurchaseTimer(_itemObj, newPinfo));
		}

		// 정보 창
		Transform t_btn2 = t.FindChild("btn2");  
		// Handlers are cleared first. The lucky box prefab gets its dedicated popup, other items
		// get a help popup only when info_csv is nonzero, and the rest keep an info button with no
		// action.
		if (t_btn2 != null)
		{
			t_btn2.GetComponent<UIButton>().onClick.Clear();
			// 행운상자는 특수 정보창 나오게
			if (_info.prefabName.Equals("StoreItemLuckyBox"))
				EventDelegate.Set(t_btn2.GetComponent<UIButton>().onClick, () => {
					PopupManager.instance.MakeShopLuckyInfoPopup();
				});
			else if (_info.info_csv != 0)
			{
				EventDelegate.Set(t_btn2.GetComponent<UIButton>().onClick, () => {
					PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("newShop", _info.info_csv));
				});
			}
		}  

		Transform t_free = t.FindChild("free");  
		UIButton btn = t.FindChild("btn").GetComponent<UIButton>();

		// Items above the player's current level get a lock overlay and a grayed icon. Their buy
		// button only plays a fading level notice and never starts a purchase.
		if (_info.lvRestriction > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv)
		{
			Transform t_lock = t.FindChild("lock");  
			if (t_lock != null)
			{
				t_lock.gameObject.SetActive(true);
				t.FindChild("lock/level").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 256, _info.lvRestriction);
				icon.color = Color.gray;
			}

			Transform restrictionObj = t.FindChild("restriction"); 
			if (restrictionObj != null)
			{
				EventDelegate.Set(btn.onClick, () => {
					restrictionObj.gameObject.SetActive(true);
					restrictionObj.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 96, _info.lvRestriction);
					restrictionObj.GetComponent<TweenAlpha>().ResetToBeginning();
					restrictionObj.GetComponent<TweenAlpha>().PlayForward();
					// The notice object hides itself when the alpha tween ends, so each click
					// shows it again from the start.
					restrictionObj.GetComponent<TweenAlpha>().SetOnFinished(()=>{
						restrictionObj.gameObject.SetActive(false);
					});
				});
			}

			if (t_free != null)
				t_free.gameObject.SetActive(false);
		}
		else
		{
			// button event
			// 지니박스류
			PacketType pType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);

			// Every bound handler repeats the checks before touching shared state. On success it
			// copies the item into gProductInfo and gProductObj, which the confirmation popup then
			// acts on. A funcid not listed here leaves the button's handlers untouched.
			switch (pType)
			{
			case PacketType.PickLuckyBoxRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;

						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv))
							, null, null);
					});
				break;
				// 프리미엄 영웅가챠
			case PacketType.PickRandomHeroContinueByGemsRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;

						// A continuous pick needs room for 10 more heroes. With 95 heroes and a
						// capacity of 100, 105 exceeds 100, so the handler offers team management
						// instead of buying.
						if ((_uiController.GetHeroList.heroes.Count + 10) > _uiController.GetHeroList.heroMaxCapacity)
						{
							PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19),
								new delegatePopupMessage(_uiController._FinaceObject.GoTeamManagement));
							return;
						}

						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
					});
				break;
				// 기본 영웅 가챠는 예외(튜토리얼 신경써야함)
			case PacketType.PickRandomHeroByGemRequestParameter:
				// During the pick-hero tutorial, the product goes into the tutorial fields and
				// tmpShopExTableHeroInfo, and the button is renamed "Tutorial". The button then
				// calls PickRandomHero directly.
				if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
				{
					setProductInfo(gTutorialProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
					tmpShopExTableHeroInfo = _info;
					gTutorialProductObj = _itemObj;
					btn.name = string.Format("Tutorial");
					btn.onClick.Clear();
					EventDelegate.Set(btn.onClick, PickRandomHero);
				}
				else
				{
					btn.onClick.Clear();
					EventDelegate.Set(btn.onClick, () =>
						{
							if (!isEnoughBuyCount(_info.pIdx)) return;
							if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;
							if (!_uiController._FinaceObject.IsHeroCapacity()) return;
							
							setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
							gProductObj = _itemObj;
							PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
						});
				}
				break;
			case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;
						if (!_uiController._FinaceObject.IsHeroCapacity()) return;
						
						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
					});
				break;

			case PacketType.PickRandomHeroByGoldRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;
						if (!_uiController._FinaceObject.IsHeroCapacity()) return;
						
						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
					});
				break;

			// Hero material purchases only check the buy count and then open the store buy popup
			// for this item's popupidx. They do not fill gProductInfo.
			case PacketType.Shop_BuyHeroMaterialRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;

						PopupManager.instance.MakeStoreBuyPopup(_info.popupidx, 0, true);
					});
				break;

				// 펫 가챠 
			case PacketType.Pet_BuyRandomPetByGems_Request:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;
						if (!_uiController._FinaceObject.IsPetCapacity()) return;
						
						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
					});
				break;

			// Direct and message hero buys check cost with isEnoughGeneralValue on spend_v1 alone,
			// while the pick types pass salesSpendValue to isEnoughPickableValue.
			case PacketType.DirectBuyShopHeroRequest:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!_uiController._FinaceObject.IsHeroCapacity()) return;
						if (!isEnoughGeneralValue(_info.SpendType, _info.spend_v1)) return;

						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv))
							, null, null);
					});
				break;

			case PacketType.MessageBuyShopHeroRequest:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughGeneralValue(_info.SpendType, _info.spend_v1)) return;

						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv))
							, null, null);
					});
				break;

			case PacketType.PickRandomHeroBestByGemsRequestParameter:
				btn.onClick.Clear();
				EventDelegate.Set(btn.onClick, () =>
					{
						if (!isEnoughBuyCount(_info.pIdx)) return;
						if (!isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue)) return;
						if (!_uiController._FinaceObject.IsHeroCapacity()) return;
						
						setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, _info.dcpercent, pType, _info.title_csv);
						gProductObj = _itemObj;
						PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
					});
				break;
			}
						
			// The free label starts hidden. A countdown coroutine for it is started only when the
			// caller allows timers and the item has a free cooldown above 0 minutes.
			if (_bFreeTimer && t_free != null)
			{
				t_free.gameObject.SetActive(false);

				if (_info.freeCoolTimeMins > 0)
					StartCoroutine(CoroutineStoreFreeTimer(_itemObj, _info.pIdx, _info.spend_v1));
			}
		}

		t.gameObject.SetActive(_bCase);

		return _bCase;
	}

	/// <summary>
	/// Requires the tutorial branch of setStoreHeroItemObj to have run first, because it reads
	/// tmpShopExTableHeroInfo and the tutorial product fields that branch fills.
	/// </summary>
	public void PickRandomHero()
	{
		// Cost and hero-capacity checks apply only when no tutorial is active. While a tutorial
		// runs, the pick goes ahead without them.
		if( TutorialManager.instance.CurrentTutorial == default(ServerCommon.Tutorials.TutorialID))
		{
			if (!isEnoughPickableValue(tmpShopExTableHeroInfo.pIdx, tmpShopExTableHeroInfo.SpendType, tmpShopExTableHeroInfo.spend_v1, tmpShopExTableHeroInfo.salesSpendValue))
				return;

			if (!_uiController._FinaceObject.IsHeroCapacity())
				return;

		}

		// Copying the tutorial product and object into the shared fields makes the confirmation
		// popup buy the tutorial item.
		gProductInfo = gTutorialProductInfo;
		gProductObj = gTutorialProductObj;
		PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", tmpShopExTableHeroInfo.title_csv)));
	}
	#endregion
}
