/*
 * Waits for the server's reply to a store request and applies it to the shop and lobby state.
 * After a request is sent, NetworkRev is started with its packet type and polls once per frame
 * until the shared field gRevParam holds the reply text. It then branches on
 * NetworkCS.ResultValue. On zero, the JSON reply is deserialized into the result type for that
 * packet, and the cached lists, currencies, cooldowns and popups are updated. On any other value,
 * the matching error message is shown. Cash purchases run as a chain of calls: a Prepare reply
 * starts C2SModule.Inapp.Purchase, a Confirm reply calls Inapp.Finish, and a failed purchase sends
 * a Cancel request and starts a second NetworkRev; the PlayerPrefs key "bPurchaseInfo" is 1 while
 * a purchase is open and 0 once it is confirmed or cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using Newtonsoft.Json;

public partial class StoreUI : MonoBehaviour
{
	/// <summary>
	/// Coroutine that must be started right after a request of type pType is sent. It reads the
	/// shared fields gRevParam, gPacketType, gProductInfo, gProductObj, gScrollTime and gErrorMsg,
	/// so only one reply should be pending at a time. It always ends by clearing gRevParam.
	/// </summary>
	private IEnumerator NetworkRev (ServerCommon.PacketType pType)
	{
		// Seconds spent waiting so far. Only the two confirm packet types add to it, so every
		// other request waits with no time limit.
		float fTimeOver = 0f;
		bool bTimeOver = false;
		do{
			// The coroutine yields before it checks for the first time, so at least one frame
			// always passes. A NetworkRev started from inside another one therefore sees the old
			// reply already cleared by the time it checks.
			yield return null;
			if(pType == ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter || pType == ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter){
				// Adds frame time until the wait is over 10 seconds. At 60 frames per second that
				// is about 600 frames, after which the loop ends even though no reply has come.
				fTimeOver += Time.deltaTime;
				if(fTimeOver>10f){
					bTimeOver = true;
				}
			}
		}while(gRevParam == null && !bTimeOver);

		if(bTimeOver){
			if(pType == ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter || pType == ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter){
				// A confirm that gets no reply within the limit restarts the game instead of
				// leaving the purchase open. On timeout no other packet type reaches this branch.
				ManagerCS.instance.RestartGame(true);
			}
		}else{
			// Zero is the only result value handled as success. Any other value goes to the error
			// switch in the else branch.
			if (NetworkCS.ResultValue == 0) {
				Debug.Log ("pType : " + pType);
				switch (pType) {
				case ServerCommon.PacketType.PickLuckyBoxRequestParameter:
					// The reward type picks which list the new object joins. When the returned
					// hero or item has a manidx of 0, it is not added to the list; the lobby's
					// newMsgCnt counter is raised by one instead.
					PickLuckyBoxResultParameter pickLuckyBoxResult = (PickLuckyBoxResultParameter)(JsonConvert.DeserializeObject<PickLuckyBoxResultParameter>(gRevParam));
					if (pickLuckyBoxResult.pickedWhat.type == RewardType.Hero) {
						NetworkCS.ChatServer.BroadCastPickHero(pickLuckyBoxResult.pickedWhat.v1);
						if(pickLuckyBoxResult.addHero != null){
							if (pickLuckyBoxResult.addHero.manidx != 0) {
								_uiController.GetHero(pickLuckyBoxResult.addHero);
							} else {
								_uiController.GetEnterLobby.newMsgCnt += 1;
							}
						}
					} else if (pickLuckyBoxResult.pickedWhat.type == RewardType.Equip) {
						if(pickLuckyBoxResult.addItem != null){
							if (pickLuckyBoxResult.addItem.manidx != 0) {
								_uiController.GetEquipItem(pickLuckyBoxResult.addItem);
							} else {
								_uiController.GetEnterLobby.newMsgCnt += 1;
							}
						}
					}
					// Stamps the time the finance data was received, then writes the new finance
					// both to the lobby data and to the on-screen finance display, so the two stay
					// in step.
					NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;
					_uiController.GetEnterLobby.finance = pickLuckyBoxResult.finance;
					_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(pickLuckyBoxResult.finance);
					// This lucky box popup opens with no delay and with the free flag set to
					// false.
					StartCoroutine(OpenItemResultPopup(pickLuckyBoxResult.pickedWhat, 0f, false));
					break;
				case ServerCommon.PacketType.PickRandomHeroByGemRequestParameter:
					PickRandomHeroByGemResultParameter pickHeroResult = (PickRandomHeroByGemResultParameter)(JsonConvert.DeserializeObject<PickRandomHeroByGemResultParameter>(gRevParam));
					// On a free pick, the cooldown of the picklist entry whose poolkey is 10 is
					// always overwritten. The item and gold cases below only overwrite it when the
					// stored cooldown is already 0 or less. SetProductObj then redraws the
					// selected product so the new cooldown shows.
					if (pickHeroResult.bFree) {
						PickableGameShopProductDesc gameShopProductDesc = _uiController.GetEnterShop.picklist.Find(obj => obj.poolkey == 10);
						gameShopProductDesc.freeCoolTimeSecs = pickHeroResult.freeCooltime;
						SetProductObj (gProductObj, gProductInfo);
					}
					// A nonzero gScrollTime plays the scroll sound and sets bScrolling. The same
					// gScrollTime is passed to the result popup as its delay, so the popup waits
					// for the scroll. A gScrollTime of 0 skips both and the popup opens at once.
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					NetworkCS.ChatServer.BroadCastPickHero(pickHeroResult.pickedheroidx);
					_uiController.GetHero(pickHeroResult.addhero);
					StartCoroutine(OpenHeroResultPopup(pickHeroResult.pickedheroidx, gScrollTime, pickHeroResult.bFree));
					break;
				case ServerCommon.PacketType.PickRandomHeroContinueByGemsRequestParameter:
					PickRandomHeroContinueByGemsResultParameter pickHeroContinueResult = (PickRandomHeroContinueByGemsResultParameter)(JsonConvert.DeserializeObject<PickRandomHeroContinueByGemsResultParameter>(gRevParam));
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					// Each hero index in addheroidxlist is broadcast one by one, in list order.
					// All heroes in addheros are then added in a single call, and the whole index
					// list goes to the ten-pick popup.
					for (int iCnt = 0; iCnt < pickHeroContinueResult.addheroidxlist.Count; ++iCnt) {
						NetworkCS.ChatServer.BroadCastPickHero (pickHeroContinueResult.addheroidxlist [iCnt]);
					}
					_uiController.GetHero (pickHeroContinueResult.addheros);
					StartCoroutine(OpenHero10ContinueResultPopup (pickHeroContinueResult.addheroidxlist, gScrollTime));
					break;
				case ServerCommon.PacketType.BuyRandomEquipByGemRequestParameter:
					BuyRandomEquipByGemResultParameter buyItemResult = (BuyRandomEquipByGemResultParameter)(JsonConvert.DeserializeObject<BuyRandomEquipByGemResultParameter>(gRevParam));
					if (buyItemResult.bFree) {
						PickableGameShopProductDesc randomEquip = _uiController.GetEnterShop.picklist.Find (obj => obj.poolkey == 1);
						if (randomEquip.freeCoolTimeSecs <= 0) {
							randomEquip.freeCoolTimeSecs = buyItemResult.freeCooltime;
							SetProductObj (gProductObj, gProductInfo);
						}
					}
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					NetworkCS.ChatServer.BroadCastPickEquip(buyItemResult.pickeditemidx);
					_uiController.GetEquipItem(buyItemResult.additem);
					// The item result popup takes a RewardValueDesc, so one is built here with
					// type Equip and v1 set to the picked item index. This gives it the same shape
					// as the lucky box reward.
					RewardValueDesc pickResult = new RewardValueDesc();
					pickResult.type = RewardType.Equip;
					pickResult.v1 = buyItemResult.pickeditemidx;
					StartCoroutine(OpenItemResultPopup(pickResult, gScrollTime, buyItemResult.bFree));
					break;
				case ServerCommon.PacketType.PickRandomHeroByGoldRequestParameter:
					PickRandomHeroByGoldResultParameter pickedHeroGoldResult = (PickRandomHeroByGoldResultParameter)(JsonConvert.DeserializeObject<PickRandomHeroByGoldResultParameter>(gRevParam));
					if (pickedHeroGoldResult.bFree) {
						PickableGameShopProductDesc pickedheroClover = _uiController.GetEnterShop.picklist.Find (obj => obj.poolkey == 10);
						if (pickedheroClover.freeCoolTimeSecs <= 0) {
							pickedheroClover.freeCoolTimeSecs =pickedHeroGoldResult.freeCooltime;
							SetProductObj (gProductObj, gProductInfo);
						}
					}
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					NetworkCS.ChatServer.BroadCastPickHero(pickedHeroGoldResult.pickedheroidx);
					_uiController.GetHero(pickedHeroGoldResult.addhero);
					StartCoroutine(OpenHeroResultPopup(pickedHeroGoldResult.pickedheroidx, gScrollTime, pickedHeroGoldResult.bFree));
					break;
				case ServerCommon.PacketType.BuyRandomEquipByGoldRequestParameter:
					// Same as the gem equip case, except that no equip broadcast is sent here.
					BuyRandomEquipByGoldResultParameter buyEquipByGlodResult = (BuyRandomEquipByGoldResultParameter)(JsonConvert.DeserializeObject<BuyRandomEquipByGoldResultParameter>(gRevParam));
					if (buyEquipByGlodResult.bFree) {
						PickableGameShopProductDesc randomItem = _uiController.GetEnterShop.picklist.Find (obj => obj.poolkey == 1);
						if (randomItem.freeCoolTimeSecs <= 0) {
							randomItem.freeCoolTimeSecs = buyEquipByGlodResult.freeCooltime;
							SetProductObj (gProductObj, gProductInfo);
						}
					}
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					_uiController.GetEquipItem(buyEquipByGlodResult.additem);
					RewardValueDesc pickResultGloded = new RewardValueDesc();
					pickResultGloded.type = RewardType.Equip;
					pickResultGloded.v1 = buyEquipByGlodResult.pickeditemidx;
					StartCoroutine(OpenItemResultPopup(pickResultGloded, gScrollTime, buyEquipByGlodResult.bFree));
					break;
				case ServerCommon.PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
					PickRandomMidRangeHeroByGoldResultParameter pickedHeroByGoldResult = (PickRandomMidRangeHeroByGoldResultParameter)(JsonConvert.DeserializeObject<PickRandomMidRangeHeroByGoldResultParameter>(gRevParam));
					if (pickedHeroByGoldResult.bFree) {
						// The mid-range hero pick uses the picklist entry with poolkey 20. The
						// cooldown is only set when the stored value is 0 or less, then the
						// product is redrawn.
						PickableGameShopProductDesc pickedHeroByGold = _uiController.GetEnterShop.picklist.Find (obj => obj.poolkey == 20);
						if (pickedHeroByGold.freeCoolTimeSecs <= 0) {
							pickedHeroByGold.freeCoolTimeSecs =pickedHeroByGoldResult.freeCooltime;
							SetProductObj (gProductObj, gProductInfo);
						}
					}
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					NetworkCS.ChatServer.BroadCastPickHero(pickedHeroByGoldResult.pickedheroidx);
					_uiController.GetHero(pickedHeroByGoldResult.addhero);
					StartCoroutine(OpenHeroResultPopup(pickedHeroByGoldResult.pickedheroidx, gScrollTime, pickedHeroByGoldResult.bFree));
					break;
				case ServerCommon.PacketType.BuyGoldByGemRequestParameter:
					BuyGoldByGemResultParameter buyResult = (BuyGoldByGemResultParameter)(JsonConvert.DeserializeObject<BuyGoldByGemResultParameter>(gRevParam));
					// The localized format string gets the amount bought. For example, an amount
					// of 5000 is put into its placeholder.
					string strAckBuyCash = string.Format (SSLocalization.Get ("Shop", 46), buyResult.amount);
					OpenResultPopup(strAckBuyCash, null);
					break;
				case ServerCommon.PacketType.BuyPlayingKeyRequestParameter:
					// Buying a key refreshes finance the same way as the lucky box case before the
					// message is shown. Buying gold does not do this.
					BuyPlayingKeyByGemResultParameter buyResultGem = (BuyPlayingKeyByGemResultParameter)(JsonConvert.DeserializeObject<BuyPlayingKeyByGemResultParameter>(gRevParam));
					string strAckBuyCashGem = string.Format (SSLocalization.Get ("Shop", 47), buyResultGem.amount);
					NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;
					_uiController.GetEnterLobby.finance = buyResultGem.finance;
					_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(buyResultGem.finance);
					OpenResultPopup(strAckBuyCashGem, null);
					break;
				case ServerCommon.PacketType.BuyVIPPackRequestParameter:
					BuyVIPPackResultParameter buyVipPackResult = (BuyVIPPackResultParameter)(JsonConvert.DeserializeObject<BuyVIPPackResultParameter>(gRevParam));
					string strBuyVipPackMsg = SSLocalization.Get("Shop", 48);
					OpenResultPopup(strBuyVipPackMsg, null);
					// Buffs are matched by no. A new buff is appended to the list. An existing one
					// keeps its entry, and only its remaining seconds are replaced.
					PlayerBuffDesc buff = _uiController.GetEnterLobby.playerbufflist.Find(obj => obj.no == buyVipPackResult.boughtbuff.no);
					if (buff == null)
						_uiController.GetEnterLobby.playerbufflist.Add (buyVipPackResult.boughtbuff);
					else
						buff.remainsecs = buyVipPackResult.boughtbuff.remainsecs;
					break;
				case ServerCommon.PacketType.PickRubyShopRequestParameter:
					PickRubyShopResultParameter pickRubyShopResult = (PickRubyShopResultParameter)(JsonConvert.DeserializeObject<PickRubyShopResultParameter>(gRevParam));
					// The ruby product is looked up by the selected gProductInfo.no, and its buy
					// cooldown is set from the reply before the product is redrawn.
					RubyGameShopProductDesc rubyProduct = _uiController.GetEnterShop.rubylist.Find(obj => obj.no == gProductInfo.no);
					rubyProduct.buytimegapsec = pickRubyShopResult.coolTimeSec;
					SetProductObj (gProductObj, gProductInfo);
					// With bDirectGet, the checks run in order: hero, equip item, rune, then a
					// nonzero sweepTick. Only the first match is shown. Without bDirectGet, a
					// titled message is shown and newMsgCnt is raised by one.
					if(pickRubyShopResult.bDirectGet){
						if (pickRubyShopResult.addHero != null) {
							NetworkCS.ChatServer.BroadCastPickHero(pickRubyShopResult.pickHeroidx);
							_uiController.GetHero(pickRubyShopResult.addHero);
							StartCoroutine(OpenHeroResultPopup(pickRubyShopResult.pickHeroidx, 0f, true));
						} else if (pickRubyShopResult.addItem!=null) {
							NetworkCS.ChatServer.BroadCastPickEquip(pickRubyShopResult.pickItemidx);
							_uiController.GetEquipItem(pickRubyShopResult.addItem);
							RewardValueDesc pickResultRuby = new RewardValueDesc();
							pickResultRuby.type = RewardType.Equip;
							pickResultRuby.v1 = pickRubyShopResult.pickItemidx;
							StartCoroutine(OpenItemResultPopup(pickResultRuby, 0f, true));
						}else if(pickRubyShopResult.addRune!=null){
							OpenRunePopup(pickRubyShopResult.addRune);
							_uiController.GetRune(pickRubyShopResult.addRune);
						}else if(pickRubyShopResult.sweepTick!=0){
							string strBuySweepMsg = string.Format(SSLocalization.Get("Shop", 62), gProductInfo.title);
							OpenResultPopup(strBuySweepMsg, null);
						}
					}else{
						string strRubyShopMsg = string.Format(SSLocalization.Get("Shop",72),gProductInfo.title);
						OpenResultPopup(strRubyShopMsg,null);	
						_uiController.GetEnterLobby.newMsgCnt += 1;
					}
					break;
				case ServerCommon.PacketType.PickRandomRuneByRubyRequestParameter:
					PickRandomRuneByRubyResultParameter pickRandomRubyResult = (PickRandomRuneByRubyResultParameter)(JsonConvert.DeserializeObject<PickRandomRuneByRubyResultParameter>(gRevParam));
					RubyGameShopProductDesc pickedRubyProduct = _uiController.GetEnterShop.rubylist.Find(obj => obj.no == gProductInfo.no);
					pickedRubyProduct.buytimegapsec = pickRandomRubyResult.coolTimeSec;
					SetProductObj (gProductObj, gProductInfo);
					OpenRunePopup(pickRandomRubyResult.runedesc);
					break;
				case ServerCommon.PacketType.BuySweepTicketByGemRequestParameter:
					BuySweepTicketByGemResultParameter sweepResult = (BuySweepTicketByGemResultParameter)(JsonConvert.DeserializeObject<BuySweepTicketByGemResultParameter>(gRevParam));
					string strBuySweepTicketMsg = string.Format(SSLocalization.Get("Shop", 62), gProductInfo.title);
					// Tickets are added to the cached adventure mode result only if one exists. If
					// none is cached, only the message is shown.
					if (NetworkStorageCS.GetEnterAdventureModeResult() != null){
						NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket += sweepResult.amount;
					}
					OpenResultPopup(strBuySweepTicketMsg, null);
					break;
				case ServerCommon.PacketType.GetBasicCashProductsRequestParameter:
					GetBasicCashProductsResultParameter cashProductList = (GetBasicCashProductsResultParameter)(JsonConvert.DeserializeObject<GetBasicCashProductsResultParameter>(gRevParam));
					// The basic cash product list is replaced with the one from the server. The
					// DIA grid is then redrawn from its last child to its first.
					this._uiController.GetEnterShop.productlist.Clear();
					this._uiController.GetEnterShop.productlist = cashProductList.productlist;

					Transform ditatable = this.transform.FindChild ("Display/scroll/DIA/Grid");
					List<GeneralGameShopTable.ProductInfoEx> resultdiatable = TableManagerCS.instance.GeneralGameShopTable.dialistEx;
					int Diacount = ditatable.childCount;
					while (Diacount > 0) {						
						GameObject diaChild = ditatable.GetChild(Diacount-1).gameObject;						
						// Each child's name is parsed as an int and used as an index into
						// dialistEx. A child named "3" is drawn from dialistEx[3], so every child
						// name must be a number within that list's range.
						SetProductObj(ditatable.GetChild (Diacount-1).gameObject, resultdiatable [(int.Parse (diaChild.name))], true);
						Diacount -= 1;
					}
					TryInappPrepare ();
					break;
				case ServerCommon.PacketType.GetEventCashProductListRequestParameter:
					GetEventCashProductListResultParameter eventCashProductList = (GetEventCashProductListResultParameter)(JsonConvert.DeserializeObject<GetEventCashProductListResultParameter>(gRevParam));
					// The reply is stored on ManagerCS before anything reads it. gPacketType, the
					// purchase flow that asked for this list, then decides whether the guerrilla
					// event popup or the premium sale popup is offered.
					ManagerCS.instance.EventCashProductList = eventCashProductList;
					if(gPacketType == ServerCommon.PacketType.PrepareGuerrillaCashPackProductRequestParameter){
						// The guerrilla popup is only made when the entry with evtidx 1 exists and
						// still has remaining seconds above 0. The premium branch below applies
						// the same remaining-time rule.
						IntegratedGuarrilaEventProductDesc eventPackage= ManagerCS.instance.EventCashProductList.productlist.Find (obj => obj.evtinfo.evtidx == 1);
						if (eventPackage != null) {
							if (eventPackage.evtinfo.remaintimesec > 0) {
								UIEventCashProductPopupButton evetpopupbtn = PopupManager.instance.MakeEventCashProductPopup (eventPackage.evtinfo.imageurl);
								if (evetpopupbtn != null) {
									SetEventCashProductPopup (evetpopupbtn, eventPackage);
								}
							}
						}
						TryInappPrepare ();
					}else{
						ServerCommon.CashProduct.PremiumCashProductDesc premiumPackage=ManagerCS.instance.EventCashProductList.premiumSaleInfo;
						if(premiumPackage!=null){
							if(premiumPackage.remainTimeSec>0){
								UIEventCashProductPopupButton evetpopupbtn = PopupManager.instance.MakeEventCashProductPopup (premiumPackage.imgurl);
								if (evetpopupbtn != null) {
									SetEventCashProductPopup (evetpopupbtn, premiumPackage);
								}
							}
						}
						TryInappPrepare ();
					}
					break;
				case ServerCommon.PacketType.PrepareGuerrillaCashPackProductRequestParameter:
					PrepareGuerrillaCashPackProductResultParameter guerrillaCahsPackage = (PrepareGuerrillaCashPackProductResultParameter)(JsonConvert.DeserializeObject<PrepareGuerrillaCashPackProductResultParameter>(gRevParam));
					// tPrepareSeq keeps the server's purchase sequence number, and "bPurchaseInfo"
					// is set to 1 before the store purchase starts.
					this.ActiveCashProgress();
					tPrepareSeq = guerrillaCahsPackage.pseq;
					PlayerPrefs.SetInt("bPurchaseInfo", 1);
					C2SModule.Parameter param = new C2SModule.Parameter();
					IntegratedGuarrilaEventProductDesc eventPackageData=ManagerCS.instance.EventCashProductList.productlist.Find (obj => obj.evtinfo.evtidx == 1);
					// The store product id is taken from the first product of the event entry with
					// evtidx 1.
					var guarrilaCashPackdesc = eventPackageData.productlist [0];

					param ["pid"] = guarrilaCashPackdesc.productid;
					// saveC2sApi is set to PURCHASE before the call and changed to RESTORE before
					// the fallback, so it always names the last store call attempted.
					ApplicationData.saveC2sApi = C2SModule.Api.PURCHASE;
					C2SModule.Error error = new C2SModule.Error ();
					// If Purchase returns false, a Restore is tried. Only when both return false
					// is the purchase cancelled on the server.
					if (!C2SModule.Inapp.Purchase (param, ref error)) {
						ApplicationData.saveC2sApi = C2SModule.Api.RESTORE;
						if (!C2SModule.Inapp.Restore (null, out error)) {
							CommonModuleDelegate.Log (error);
							// An error code of -5000 stores a localized message in gErrorMsg. The
							// Cancel reply then shows that message instead of the default cancel
							// text.
							if ((int)error.code == -5000) {
								gErrorMsg = SSLocalization.Format ("Shop", 78);
							}
							gPacket.Clear ();
							gPacket.Add (guerrillaCahsPackage.pseq);
							// The cancel request carries the same pseq the server gave in Prepare.
							// A new NetworkRev is started to wait for its reply, and it runs until
							// its first yield before this coroutine goes on to clear gRevParam.
							NetworkCS.instance.Connect (ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter, gPacket, RevDelegate, false);		
							StartCoroutine(NetworkRev(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter));
						}
					}
					break;
				case ServerCommon.PacketType.PreparePurchasePremiumPackProductRequestParameter:
					PreparePurchasePremiumPackProductResultParameter premiumCahsPackage = (PreparePurchasePremiumPackProductResultParameter)(JsonConvert.DeserializeObject<PreparePurchasePremiumPackProductResultParameter>(gRevParam));
					this.ActiveCashProgress();
					tPrepareSeq = premiumCahsPackage.pseq;
					PlayerPrefs.SetInt("bPurchaseInfo", 1);
					C2SModule.Parameter premiumparam = new C2SModule.Parameter();
					// Same flow as the guerrilla prepare, but the product id comes from the stored
					// premium sale info.
					ServerCommon.CashProduct.PremiumCashProductDesc premiumPackageData=ManagerCS.instance.EventCashProductList.premiumSaleInfo;
					premiumparam ["pid"] = premiumPackageData.productid;
					ApplicationData.saveC2sApi = C2SModule.Api.PURCHASE;
					C2SModule.Error premiumerror = new C2SModule.Error ();
					if (!C2SModule.Inapp.Purchase (premiumparam, ref premiumerror)) {
						ApplicationData.saveC2sApi = C2SModule.Api.RESTORE;
						if (!C2SModule.Inapp.Restore (null, out premiumerror)) {
							CommonModuleDelegate.Log (premiumerror);
							if ((int)premiumerror.code == -5000) {
								gErrorMsg = SSLocalization.Format ("Shop", 78);
							}
							gPacket.Clear ();
							gPacket.Add (premiumCahsPackage.pseq);
							NetworkCS.instance.Connect (ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter, gPacket, RevDelegate, false);		
							StartCoroutine(NetworkRev(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter));
						}
					}
					break;
				case ServerCommon.PacketType.PreparePurchaseCashProductRequestParameter:
					// Same flow as the other prepare cases, except that the store product id comes
					// from the basic cash product list.
					this.ActiveCashProgress();
					PreparePurchaseCashProductResultParameter cashProduct = (PreparePurchaseCashProductResultParameter)(JsonConvert.DeserializeObject<PreparePurchaseCashProductResultParameter>(gRevParam));
					tPrepareSeq = cashProduct.pseq;
					PlayerPrefs.SetInt("bPurchaseInfo", 1);
					C2SModule.Parameter productparam = new C2SModule.Parameter();
					// Basic cash product manidx values are offset by 4000 from the shop item idx. For
					// example, server manidx 4003 matches gProductInfo.no 3.
					ServerCommon.CashProduct.BasicCashProductDesc cashclassdata = _uiController.GetEnterShop.productlist.Find (obj => obj.manidx - 4000 == gProductInfo.no);
					productparam["pid"] = cashclassdata.productid;
					Debug.Log ("productid : " + cashclassdata.productid);
					ApplicationData.saveC2sApi = C2SModule.Api.PURCHASE;
					C2SModule.Error error1 = new C2SModule.Error();
					if (!C2SModule.Inapp.Purchase (productparam, ref error1)){
						ApplicationData.saveC2sApi = C2SModule.Api.RESTORE;
						if (!C2SModule.Inapp.Restore(null, out error1)) {
							CommonModuleDelegate.Log(error1);
							if ((int)error1.code == -5000) {
								gErrorMsg = SSLocalization.Format ("Shop", 78);
							}
							gPacket.Clear ();
							gPacket.Add (cashProduct.pseq);
							NetworkCS.instance.Connect (ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter, gPacket, RevDelegate, false);		
							StartCoroutine(NetworkRev(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter));
						}	
					}
					break;
				case ServerCommon.PacketType.ConfirmGuerrillaCashPackProductRequestParameter:
					ConfirmGuerrillaCashPackProductResultParameter guerrillaCahsPackConfirem = (ConfirmGuerrillaCashPackProductResultParameter)(JsonConvert.DeserializeObject<ConfirmGuerrillaCashPackProductResultParameter>(gRevParam));
					// All popups are closed, then this player's buy count for the evtidx 1 event
					// is raised by one.
					PopupManager.instance.RemoveAllPops();
					IntegratedGuarrilaEventProductDesc eventPackageDesc = new IntegratedGuarrilaEventProductDesc ();
					eventPackageDesc=ManagerCS.instance.EventCashProductList.productlist.Find (obj => obj.evtinfo.evtidx == 1);
					eventPackageDesc.evtinfo.my_buycnt+=1;
					// The event is removed from the product list once the remaining count reaches
					// 0 or below. For example, with buymax 3 and my_buycnt going from 2 to 3, 3
					// minus 3 is 0, so it is removed.
					if(eventPackageDesc.evtinfo.buymax-eventPackageDesc.evtinfo.my_buycnt<=0){
						ManagerCS.instance.EventCashProductList.productlist.Remove (eventPackageDesc);
					}
					string strGuarrilaCashAck = string.Format (SSLocalization.Get ("mainlobby", 56), guerrillaCahsPackConfirem.titles);
					_uiController.GetEnterLobby.newMsgCnt += 1;
					PopupManager.instance.MakePopup(PopupType.OK,strGuarrilaCashAck,null,null,default(Vector3),3.0f);
					this.ActiveCashProgress();
					// The open-purchase flag is cleared before Finish reports success to the store
					// module. A failed Finish is only logged; the server side is already
					// confirmed.
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					ApplicationData.saveC2sApi = C2SModule.Api.FINISH;
					C2SModule.Parameter guerrillaCashparam = new C2SModule.Parameter();
					guerrillaCashparam ["isPurchaseSuccess"] = true;
					C2SModule.Error guerrillaCasherror = new C2SModule.Error ();
					if (!C2SModule.Inapp.Finish (guerrillaCashparam, ref guerrillaCasherror)) {
						CommonModuleDelegate.Log (guerrillaCasherror);
					}
					break;
				case ServerCommon.PacketType.ConfirmPurchaseCashProductRequestParameter:
					ConfirmPurchaseCashProductResultParameter productList = (ConfirmPurchaseCashProductResultParameter)(JsonConvert.DeserializeObject<ConfirmPurchaseCashProductResultParameter>(gRevParam));
					string strCashAck = string.Empty;
					// bRestoreProduct picks the restored-purchase message over the normal one. It
					// is reset here so the next confirm shows the normal text.
					if(bRestoreProduct){
						bRestoreProduct=false;	
						strCashAck = string.Format(SSLocalization.Get("Shop", 50), productList.addDia);
					}else{
						strCashAck = string.Format (SSLocalization.Get ("Shop", 49), productList.addDia);
					}
					OpenResultPopup(strCashAck, null);
					this.ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					ApplicationData.saveC2sApi = C2SModule.Api.FINISH;
					C2SModule.Parameter Cashparam = new C2SModule.Parameter();
					Cashparam ["isPurchaseSuccess"] = true;
					C2SModule.Error Casherror = new C2SModule.Error ();
					if (!C2SModule.Inapp.Finish (Cashparam, ref Casherror)) {
						CommonModuleDelegate.Log (Casherror);
					}
					break;
				case ServerCommon.PacketType.ConfirmPurchasePremiumProductRequstParameter:
					ConfirmPremiumPackProductResultParameter premiumPackConfirem = (ConfirmPremiumPackProductResultParameter)(JsonConvert.DeserializeObject<ConfirmPremiumPackProductResultParameter>(gRevParam));
					PopupManager.instance.RemoveAllPops();
					// The premium sale is cleared and its info is added to premiumcabinet. The
					// lobby buttons are swapped only when the main lobby object exists.
					ManagerCS.instance.EventCashProductList.premiumSaleInfo=null;
					_uiController.GetEnterLobby.premiumcabinet.Add (premiumPackConfirem.premiuminfo);
					if (_uiController.MainLobbyObj != null) {
						_uiController.MainLobbyObj.GetComponent<LobbyUI> ().PremiumEventstore.SetActive (false);
						_uiController.MainLobbyObj.GetComponent<LobbyUI> ().PrimiumBtnObj.SetActive (true);
						// Reposition is called after the visibility change so the grid lays out
						// the buttons that are now active.
						_uiController.MainLobbyObj.GetComponent<LobbyUI> ().FuncBtnIconGrid.Reposition ();
					}
					string strPremiumAck = string.Format (SSLocalization.Get ("mainlobby", 56), premiumPackConfirem.titles);
					_uiController.GetEnterLobby.newMsgCnt += 1;
					PopupManager.instance.MakePopup(PopupType.OK,strPremiumAck,null,null,default(Vector3),3.0f);
					this.ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					ApplicationData.saveC2sApi = C2SModule.Api.FINISH;
					C2SModule.Parameter premiumConfirmParam = new C2SModule.Parameter();
					premiumConfirmParam ["isPurchaseSuccess"] = true;
					C2SModule.Error premiumConfirmError = new C2SModule.Error ();
					if (!C2SModule.Inapp.Finish (premiumConfirmParam, ref premiumConfirmError)) {
						CommonModuleDelegate.Log (premiumConfirmError);
					}
					break;
				case ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter:
					// A cancel closes the open purchase. gErrorMsg, if set by a failed restore, is
					// shown once and then emptied so it cannot show up on a later cancel.
					this.InactiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					if(string.IsNullOrEmpty(gErrorMsg)){
						string cashAckCancle = SSLocalization.Get ("Shop", 58);
						Debug.Log (cashAckCancle);
						OpenResultPopup(cashAckCancle, null);
					}else{
						OpenResultPopup(gErrorMsg, null);
						gErrorMsg = string.Empty;
					}
					break;
				case ServerCommon.PacketType.GetNorritecCashProductList_RequestParameter:
					GetNorritecCashProductListResultParameter cashNorritecProductList = (GetNorritecCashProductListResultParameter)(JsonConvert.DeserializeObject<GetNorritecCashProductListResultParameter>(gRevParam));
					// Every cash catalogue is replaced from this one reply: basic, special, event,
					// before-price, premium, new-user and awakening. Everything below reads the
					// new data.
					this._uiController.GetEnterShop.productlist.Clear();
					this._uiController.GetEnterShop.productlist = cashNorritecProductList.basicproductlist;
					this._uiController.GetEnterShop.spcashlist.Clear ();
					this._uiController.GetEnterShop.spcashlist = cashNorritecProductList.spcashlist;
					ManagerCS.instance.EventCashProductList.productlist.Clear();
					ManagerCS.instance.EventCashProductList.productlist=cashNorritecProductList.productlist;
					ManagerCS.instance.EventCashProductList.beforepriceiist.Clear ();
					ManagerCS.instance.EventCashProductList.beforepriceiist = cashNorritecProductList.beforepriceiist;
					ManagerCS.instance.EventCashProductList.premiumSaleInfo = null;
					ManagerCS.instance.EventCashProductList.premiumSaleInfo = cashNorritecProductList.premiumSaleInfo;
					_uiController.ResetNewUserPackageData(cashNorritecProductList.bNewUserCashProduct, cashNorritecProductList.newusercashinfolist, cashNorritecProductList.newusercashproductlist);
					_uiController.ResetAweakeningPackageData(cashNorritecProductList.bAwakeningCashProduct, cashNorritecProductList.awakeningcashinfo, cashNorritecProductList.awakeningcashproductlist);
					// gPacketType, the flow that asked for the refresh, decides what follows. The
					// basic and special flows reset both product views. The guerrilla and other
					// flows offer the event popups under the same remaining-time rules as the
					// event list case.
					if(gPacketType == ServerCommon.PacketType.PreparePurchaseCashProductRequestParameter){
						ResetNorritecPurchaseCashProduct();
						ResetNorritecPurchaseSpecialCashProduct ();
						TryInappPrepare();
					}else if(gPacketType == ServerCommon.PacketType.SpecialCashProduct_PreparePurchaseRequestParameter){
						ResetNorritecPurchaseCashProduct();
						this.ResetNorritecPurchaseSpecialCashProduct ();
						// The special product info popup is only reopened when the special tab is
						// active and the selected product's fixedpackageproduct_idx is found in
						// spcashlist.
						if (this.checkActiveStoreTab (eStoreMenu.SPECIAL)) {
							SpecialCashProductDesc specialCashInfo = this._uiController.GetEnterShop.spcashlist.Find (specialCash => specialCash.idx == this.gProductInfo.fixedpackageproduct_idx);
							if (specialCashInfo != null) {
								this.setSpecialProductInfoPopup (specialCashInfo);
							}
						}
						TryInappPrepare();
					}else if(gPacketType == ServerCommon.PacketType.PrepareGuerrillaCashPackProductRequestParameter){
						IntegratedGuarrilaEventProductDesc eventPackage= ManagerCS.instance.EventCashProductList.productlist.Find (obj => obj.evtinfo.evtidx == 1);
						if (eventPackage != null) {
							if (eventPackage.evtinfo.remaintimesec > 0) {
								UIEventCashProductPopupButton evetpopupbtn = PopupManager.instance.MakeEventCashProductPopup (eventPackage.evtinfo.imageurl);
								if (evetpopupbtn != null) {
									SetEventCashProductPopup (evetpopupbtn, eventPackage);
								}
							}
						}
						TryInappPrepare ();
					}else{
						ServerCommon.CashProduct.PremiumCashProductDesc premiumPackage=ManagerCS.instance.EventCashProductList.premiumSaleInfo;
						if(premiumPackage!=null){
							if(premiumPackage.remainTimeSec>0){
								UIEventCashProductPopupButton evetpopupbtn = PopupManager.instance.MakeEventCashProductPopup (premiumPackage.imgurl);
								if (evetpopupbtn != null) {
									SetEventCashProductPopup (evetpopupbtn, premiumPackage);
								}
							}
						}
						TryInappPrepare ();
					}
					break;
				case ServerCommon.PacketType.SpecialCashProduct_PreparePurchaseRequestParameter:
					this.ActiveCashProgress();
					SpecialCashProduct_PreparePurchaseResultParameter specialCashProduct = (SpecialCashProduct_PreparePurchaseResultParameter)(JsonConvert.DeserializeObject<SpecialCashProduct_PreparePurchaseResultParameter>(gRevParam));
					tPrepareSeq = specialCashProduct.pseq;
					PlayerPrefs.SetInt("bPurchaseInfo", 1);
					// The product from the special prepare reply is kept in gSpecialProductInfo.
					// The store product id is then looked up in spcashlist by the selected
					// product's fixedpackageproduct_idx.
					this.gSpecialProductInfo = specialCashProduct.product;
					C2SModule.Parameter specialParam = new C2SModule.Parameter();
					SpecialCashProductDesc specialCashClassData = _uiController.GetEnterShop.spcashlist.Find (obj => obj.idx == gProductInfo.fixedpackageproduct_idx);
					specialParam["pid"] = specialCashClassData.productid;
					Debug.Log ("productid : " + specialCashClassData.productid);
					ApplicationData.saveC2sApi = C2SModule.Api.PURCHASE;
					C2SModule.Error specialError = new C2SModule.Error();
					if (!C2SModule.Inapp.Purchase (specialParam, ref specialError)){
						ApplicationData.saveC2sApi = C2SModule.Api.RESTORE;
						if (!C2SModule.Inapp.Restore(null, out specialError)) {
							CommonModuleDelegate.Log(specialError);
							if ((int)specialError.code == -5000) {
								gErrorMsg = SSLocalization.Format ("Shop", 78);
							}
							gPacket.Clear ();
							gPacket.Add (specialCashProduct.pseq);
							NetworkCS.instance.Connect (ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter, gPacket, RevDelegate, false);		
							StartCoroutine(NetworkRev(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter));
						}	
					}
					break;
				case ServerCommon.PacketType.SpecialCashProduct_ConfirmPurchaseRequestParameter:
					SpecialCashProduct_ConfirmPurchaseResultParameter specialCashProductList = (SpecialCashProduct_ConfirmPurchaseResultParameter)(JsonConvert.DeserializeObject<SpecialCashProduct_ConfirmPurchaseResultParameter>(gRevParam));
					// The special confirm shows its own result popup and raises newMsgCnt. It then
					// closes the purchase the same way as the other confirm cases.
					this.OpenSpecialProductResultPopup (specialCashProductList);
					this._uiController.GetEnterLobby.newMsgCnt += 1;
					this.ActiveCashProgress();
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					ApplicationData.saveC2sApi = C2SModule.Api.FINISH;
					C2SModule.Parameter specialCashparam = new C2SModule.Parameter();
					specialCashparam ["isPurchaseSuccess"] = true;
					C2SModule.Error specialCasherror = new C2SModule.Error ();
					if (!C2SModule.Inapp.Finish (specialCashparam, ref specialCasherror)) {
						CommonModuleDelegate.Log (specialCasherror);
					}
					break;
				case ServerCommon.PacketType.Shop_BuyHeroMaterialRequestParameter:
					Shop_BuyHeroMaterialResultParameter heroMaterial = (Shop_BuyHeroMaterialResultParameter)(JsonConvert.DeserializeObject<Shop_BuyHeroMaterialResultParameter>(gRevParam));
					// Hero material purchases only sync the returned materials. No popup is opened
					// here.
					_uiController.GetHeroMaterial(heroMaterial.sync_HeroMaterials);
					break;
				case ServerCommon.PacketType.PurchaseAccumulationEventRequestParameter:
					PurchaseAccumulationEventResultParameter accumulationEventResult = (PurchaseAccumulationEventResultParameter)(JsonConvert.DeserializeObject<PurchaseAccumulationEventResultParameter>(gRevParam));
					PopupManager.instance.MakeAccureSystemPopup (accumulationEventResult);
					break;
				case ServerCommon.PacketType.Pet_BuyRandomPetByGems_Request:
					BuyRandomPetByGemsResultParameter pickPetbyGemResult = (BuyRandomPetByGemsResultParameter)(JsonConvert.DeserializeObject<BuyRandomPetByGemsResultParameter>(gRevParam));
					// The pet pick uses the same gScrollTime rule as the hero picks before it adds
					// the pet and opens the pet popup.
					if (this.gScrollTime != 0) {
						SoundPlay.instance.Play (2029, SOUND_TYPE.EFFECT_TYPE);
						bScrolling = true;
					}
					_uiController.GetPet (pickPetbyGemResult.addpet);
					StartCoroutine(OpenPetResultPopup (pickPetbyGemResult.pickedpetidx, gScrollTime));
					break;
				default:
					break;
				}
			} else {				
				// Every error first clears bTouchBlock, calls InactiveCashProgress and closes the
				// selection popup. Only then is the error code handled.
				string strerror = string.Empty;
				this.bTouchBlock=false;
				
				Debug.Log("PacketType ================" + pType);
				Debug.Log("NetworkCS.ResultValue====== "+ NetworkCS.ResultValue);
				this.InactiveCashProgress();
				SelectPopupCloseBtn();
				switch ((ServerCommon.ErrorCode)(NetworkCS.ResultValue)) {
				case ServerCommon.ErrorCode.NotEnoughGold:
					strerror = SSLocalization.Get ("Shop", 52);
					// The not-enough-gold and not-enough-gem cases use an ask popup with an empty
					// callback. Not-enough-clover uses a result popup.
					OpenAskPopup (strerror, delegate() {
					});
					break;
				case ServerCommon.ErrorCode.NotEnoughGem:
					strerror = SSLocalization.Get ("Shop", 51);
					OpenAskPopup (strerror, delegate() {
					});
					break;
				case ServerCommon.ErrorCode.NotEnoughClover:
					strerror = SSLocalization.Get ("Shop", 24);
					OpenResultPopup(strerror,null);
					break;
				case ServerCommon.ErrorCode.AlreadyDonePurchaseProduct:				
					// For an already done purchase, bRestartPrepare is set, the open-purchase flag
					// is cleared and Finish is called with isPurchaseSuccess set to false. No
					// message popup is opened in this case.
					this.ActiveCashProgress();
					this.bRestartPrepare = true;
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					ApplicationData.saveC2sApi = C2SModule.Api.FINISH;
					C2SModule.Parameter apparam = new C2SModule.Parameter();
					apparam ["isPurchaseSuccess"] = false;
					C2SModule.Error aperror = new C2SModule.Error ();
					if (!C2SModule.Inapp.Finish (apparam, ref aperror)) {
						CommonModuleDelegate.Log (aperror);
					}
					break;
				case ServerCommon.ErrorCode.NoExistProduct:
					strerror = SSLocalization.Format ("Shop", 215);
					OpenResultPopup(strerror,null);
					break;
				case ServerCommon.ErrorCode.PurchaseAccumulationEvent_Not:
					PopupManager.instance.MakePopup(PopupType.OK,SSLocalization.Format("Shop", 229),null,null,default(Vector3),3.0f);
					break;
				default:
					// Any other error code is turned into text through the error message table by
					// its numeric value.
					strerror = TableManagerCS.instance.GetErrorMsg (NetworkCS.ResultValue);
					OpenResultPopup(strerror,null);
					break;
				}
			}
		}
		// Runs on every path, timeout included, so the next NetworkRev waits for a new reply
		// instead of reading this one again.
		gRevParam = null;

	}
}
