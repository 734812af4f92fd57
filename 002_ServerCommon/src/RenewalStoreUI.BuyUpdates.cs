/*
 * Applies server replies for shop purchases to the client's state and UI. Most purchase kinds come
 * as a pair: a receive method deserializes the JSON reply into a result field and raises a flag,
 * and an update method consumes that flag once. On a zero result code the update method adjusts
 * buy counts, the store tile, mileage, cached player data and a result popup; most handlers send a
 * nonzero code to setNetworkError instead. The handlers share gProductInfo and gProductObj, so
 * both must still describe the product the request was sent for when its reply is handled. The
 * cash-product handlers run as prepare, store purchase, then confirm or cancel, and a PlayerPrefs
 * flag marks a purchase in flight.
 */
using System;
using UnityEngine;


public partial class RenewalStoreUI : MonoBehaviour
{
	/// <summary>
	/// Handles a gem-paid hero pick. A restricted product gets its buy count and tile refreshed.
	/// The picked hero is then broadcast to chat, mileage is updated, the hero is added through the
	/// UI controller, and the hero result popup opens marked as paid.
	/// </summary>
	private void updatePickRandomHeroBestByGems()
	{
		if (bPickRandomHeroBestByGemsResult)
		{
			// The flag is cleared before any handling. Each received reply is therefore processed
			// once, and an exception further down does not make it run again on the next call.
			bPickRandomHeroBestByGemsResult = false;

			// A nonzero server result code goes to setNetworkError and skips every state change
			// below. CheckNetworkError then gates the success path.
			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				// Only products in the restricted list track a purchase count. For any other
				// product the buy count and tile are left unchanged.
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.HeroInfo info = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreHeroItemObj(gProductObj, info, false);
				}

				// The pick sound plays only when Popup_WaitTime is positive. The ShopPick popup
				// gets its pick effect only if it is currently found.
				if (Popup_WaitTime > 0f)
				{
					SoundPlay.instance.Play(2029, SOUND_TYPE.EFFECT_TYPE);

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if (popup != null) popup.GetComponent<PopupShopPick>().SetPickEffect();
				}

				NetworkCS.ChatServer.BroadCastPickHero(PickRandomHeroBestByGemsResult.pickedheroidx);

				SetShopMileage(PickRandomHeroBestByGemsResult.totalMileagePoint);

				PopupShopResultHero_AddHero = PickRandomHeroBestByGemsResult.addhero;
				// The hero result popup is told this pick was paid, not free.
				bPopupShopResultHero_Free = false;

				_uiController.GetHero(PickRandomHeroBestByGemsResult.addhero, false);

				StartCoroutine(CoroutineShopResultHeroPopup());

				// The count rises after StartCoroutine. Unity runs a coroutine up to its first
				// yield immediately, so code before that yield still sees the old count.
				++PopupShopResultHero_PickCount;
			}
		}
	}

	/// <summary>
	/// Deserializes the reply with Newtonsoft and raises the flag that updateBuyRandomEquipByGem
	/// consumes. The ref string is only read here.
	/// </summary>
	private void receiveBuyRandomEquipByGem(ref string p)
	{
		BuyRandomEquipByGemResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuyRandomEquipByGemResultParameter>(p);
		bBuyRandomEquipByGemResult = true;
	}

	/// <summary>
	/// Handles a gem-paid or free random equipment pull. The reply's bFree chooses which shop list
	/// is checked: the free list restarts a cooldown, and the restricted list bumps a buy count.
	/// </summary>
	private void updateBuyRandomEquipByGem()
	{
		if (bBuyRandomEquipByGemResult)
		{
			bBuyRandomEquipByGemResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = null;
				bool updateUI = false;
				bool bFree = false;

				// For a free pull, the server's reply decides the branch, not local state.
				if (BuyRandomEquipByGemResult.bFree)
				{
					srp = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);

					// A free pull counts locally only if its free-list entry exists and its
					// countdown has reached zero. The free timer then restarts with the cooldown
					// sent by the server.
					if (srp != null && srp.remainsec <= 0)
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free(gProductInfo.pIdx, BuyRandomEquipByGemResult.freeCooltime);

						updateUI = true;
						bFree = true;
					}
				}
				else
				{
					srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

					if (srp != null)
					{
						IncreaseBuyCount(gProductInfo.pIdx);

						updateUI = true;
					}
				}

				// Only the free or restricted branch sets updateUI. A free reply whose entry is
				// missing or still counting down leaves the tile untouched.
				if (updateUI)
				{
					ServerCommon.DataTables.ShopExTable.EquipInfo info = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreEquipItemObj(gProductObj, info, bFree);
				}

				if (Popup_WaitTime > 0f)
				{
					SoundPlay.instance.Play(2029, SOUND_TYPE.EFFECT_TYPE);

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if (popup != null) popup.GetComponent<PopupShopPick>().SetPickEffect();
				}

				SetShopMileage(BuyRandomEquipByGemResult.totalMileagePoint);

				NetworkCS.ChatServer.BroadCastPickEquip(BuyRandomEquipByGemResult.pickeditemidx);

				_uiController.GetEquipItem(BuyRandomEquipByGemResult.additem);

				// Both popup fields are assigned before StartCoroutine, because the coroutine may
				// run up to its first yield at once. v1 carries the picked item index.
				ServerCommon.RewardValueDesc rd = new ServerCommon.RewardValueDesc();
				rd.type = ServerCommon.RewardType.Equip;
				rd.v1 = BuyRandomEquipByGemResult.pickeditemidx;

				PopupShopResultItem_RewardDesc = rd;
				// The free marker comes from the reply, so a free pull whose local timer was not
				// reset still shows as free.
				bPopupShopResultItem_Free = BuyRandomEquipByGemResult.bFree;

				StartCoroutine(CoroutineShopResultItemPopup());
			}
		}
	}

	private void receiveBuyRandomEquipByGold(ref string p)
	{
		BuyRandomEquipByGoldResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuyRandomEquipByGoldResultParameter>(p);
		bBuyRandomEquipByGoldResult = true;
	}

	/// <summary>
	/// Follows the same steps as updateBuyRandomEquipByGem, but reads the gold result. Free and
	/// paid pulls take the same branches.
	/// </summary>
	private void updateBuyRandomEquipByGold()
	{
		if (bBuyRandomEquipByGoldResult)
		{
			bBuyRandomEquipByGoldResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = null;
				bool updateUI = false;
				bool bFree = false;

				if (BuyRandomEquipByGoldResult.bFree)
				{
					srp = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);

					if (srp != null && srp.remainsec <= 0)
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free(gProductInfo.pIdx, BuyRandomEquipByGoldResult.freeCooltime);

						updateUI = true;
						bFree = true;
					}
				}
				else
				{
					srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

					if (srp != null)
					{
						IncreaseBuyCount(gProductInfo.pIdx);

						updateUI = true;
					}
				}

				if (updateUI)
				{
					ServerCommon.DataTables.ShopExTable.EquipInfo info = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreEquipItemObj(gProductObj, info, bFree);
				}

				if (Popup_WaitTime > 0f)
				{
					SoundPlay.instance.Play(2029, SOUND_TYPE.EFFECT_TYPE);

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if (popup != null) popup.GetComponent<PopupShopPick>().SetPickEffect();
				}

				SetShopMileage(BuyRandomEquipByGoldResult.totalMileagePoint);

				NetworkCS.ChatServer.BroadCastPickEquip(BuyRandomEquipByGoldResult.pickeditemidx);

				_uiController.GetEquipItem(BuyRandomEquipByGoldResult.additem);

				ServerCommon.RewardValueDesc rd = new ServerCommon.RewardValueDesc();
				rd.type = ServerCommon.RewardType.Equip;
				rd.v1 = BuyRandomEquipByGoldResult.pickeditemidx;

				PopupShopResultItem_RewardDesc = rd;
				bPopupShopResultItem_Free = BuyRandomEquipByGoldResult.bFree;

				StartCoroutine(CoroutineShopResultItemPopup());
			}
		}
	}

	private void receivePickShopRune(ref string p)
	{
		PickShopRuneResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.PickShopRuneResultParameter>(p);
		bPickShopRuneResult = true;
	}

	/// <summary>
	/// Handles a rune pick. Unlike the equipment pulls, it plays no pick sound or effect.
	/// </summary>
	private void updatePickShopRune()
	{
		if (bPickShopRuneResult)
		{
			bPickShopRuneResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					// The rune tile is redrawn from the equip table entry with the same pIdx.
					ServerCommon.DataTables.ShopExTable.EquipInfo info = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreEquipItemObj(gProductObj, info, false);
				}

				SetShopMileage(PickShopRuneResult.totalMileagePoint);

				_uiController.GetRune(PickShopRuneResult.addRune);

				PopupShopResultRune_RuneArticle = PickShopRuneResult.addRune;

				// Popup_WaitTime is zeroed before the rune result coroutine starts. After the pick
				// count rises, guide quest progress is refreshed.
				Popup_WaitTime = 0f;
				StartCoroutine(CoroutineShopResultRunePopup());

				++PopupShopResultRune_PickCount;

				ManagerCS.instance.RenewalGuideQuestUpdate();
			}
		}
	}

	private void receivePickRandomJewel(ref string p)
	{
		PickRandomJewelResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.PickRandomJewelResultParameter>(p);
		bPickRandomJewelResult = true;
	}

	/// <summary>
	/// Handles a jewel pick. Its steps match the rune handler, minus the guide quest refresh.
	/// </summary>
	private void updatePickRandomJewel()
	{
		if (bPickRandomJewelResult)
		{
			bPickRandomJewelResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.EquipInfo info = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreEquipItemObj(gProductObj, info, false);
				}

				SetShopMileage(PickRandomJewelResult.totalMileagePoint);

				_uiController.GetJewel(PickRandomJewelResult.addjewel);

				PopupShopResultJewel_JewelPrime = PickRandomJewelResult.addjewel;

				// As with runes, the wait time is reset before the jewel result coroutine starts.
				Popup_WaitTime = 0f;
				StartCoroutine(CoroutineShopResultJewelPopup());

				++PopupShopResultJewel_PickCount;
			}
		}
	}

	private void receiveBuyPlayingKey(ref string p)
	{
		BuyPlayingKeyResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuyPlayingKeyByGemResultParameter>(p);
		bBuyPlayingKeyResult = true;
	}

	/// <summary>
	/// Handles a gem purchase of playing keys. It replaces the finance snapshot and reports the
	/// bought amount in an OK popup.
	/// </summary>
	private void updateBuyPlayingKey()
	{
		if (bBuyPlayingKeyResult)
		{
			bBuyPlayingKeyResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				SetShopMileage(BuyPlayingKeyResult.totalMileagePoint);

				// Three copies are refreshed together from the same server snapshot: the receive
				// timestamp, the lobby's finance copy and the finance controller on screen.
				NetworkCS.ReceivedFinaceTimer = DateTime.Now;
				_uiController.GetEnterLobby.finance = BuyPlayingKeyResult.finance;
				_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(BuyPlayingKeyResult.finance);

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 47, BuyPlayingKeyResult.amount));
			}
		}
	}

	private void receiveBuySweepTicketByGem(ref string p)
	{
		BuySweepTicketByGemResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuySweepTicketByGemResultParameter>(p);
		bBuySweepTicketByGemResult = true;
	}

	/// <summary>
	/// Handles a gem purchase of sweep tickets. It adds the bought amount to the cached
	/// adventure-mode supplies.
	/// </summary>
	private void updateBuySweepTicketByGem()
	{
		if (bBuySweepTicketByGemResult)
		{
			bBuySweepTicketByGemResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				SetShopMileage(BuySweepTicketByGemResult.totalMileagePoint);

				// The adventure-mode result may not be loaded yet. When it is, the cached count
				// grows by the bought amount; for example, 5 tickets plus an amount of 10 gives
				// 15.
				if (NetworkStorageCS.GetEnterAdventureModeResult() != null)
				{
					NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket += BuySweepTicketByGemResult.amount;
				} 

				// The popup names the product through its title_csv key in the newShop table.
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 62, SSLocalization.Format("newShop", gProductInfo.title_csv)));
			}
		}
	}


	private void receiveBuyVIPPack(ref string p)
	{
		BuyVIPPackResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuyVIPPackResultParameter>(p);
		bBuyVIPPackResult = true;
	}

	/// <summary>
	/// Handles a VIP pack purchase. The bought buff is merged into the lobby's buff list, and the
	/// matching potion timer is restarted where one exists.
	/// </summary>
	private void updateBuyVIPPack()
	{
		if (bBuyVIPPackResult)
		{
			bBuyVIPPackResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				SetShopMileage(BuyVIPPackResult.totalMileagePoint);

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 48));

				// Buffs are matched by no, so the list holds at most one entry per buff number
				// added here. A new buff is appended, and an existing one only gets its remaining
				// seconds replaced.
				ServerCommon.PlayerBuffDesc pbd = _uiController.GetEnterLobby.playerbufflist.Find(row => row.no == BuyVIPPackResult.boughtbuff.no);

				if (pbd == null)
				{
					_uiController.GetEnterLobby.playerbufflist.Add(BuyVIPPackResult.boughtbuff);
				}
				else
				{
					pbd.remainsecs = BuyVIPPackResult.boughtbuff.remainsecs;
				}

				// Only the hero and player experience potion buffs drive an on-screen timer. Any
				// other buff number is stored without starting one.
				switch ((ServerCommon.DataTables.PlayerBuff)BuyVIPPackResult.boughtbuff.no)
				{
				case ServerCommon.DataTables.PlayerBuff.HeroExpPotion:
					_uiController.HeroPotionTimer.Init(DateTime.Now, BuyVIPPackResult.boughtbuff.remainsecs, 0, 1);
					break;
				case ServerCommon.DataTables.PlayerBuff.PlayerExpPotion:
					_uiController.PlayerPotionTimer.Init(DateTime.Now, BuyVIPPackResult.boughtbuff.remainsecs, 0, 1);
					break;
				}
			}
		}
	}

	private void receiveDirectBuyShopFunction(ref string p)
	{
		DirectBuyShopFunctionResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.RenewShop.DirectBuyShopFunctionResult>(p);
		bDirectBuyShopFunctionResult = true;
	}

	/// <summary>
	/// Handles a direct function-item purchase. The granted consumables in synclist are applied
	/// through the UI controller.
	/// </summary>
	private void updateDirectBuyShopFunction()
	{
		if (bDirectBuyShopFunctionResult)
		{
			bDirectBuyShopFunctionResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				SetShopMileage(DirectBuyShopFunctionResult.totalMileagePoint);

				_uiController.GetConsumableItem(DirectBuyShopFunctionResult.synclist);

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 333, SSLocalization.Format("newShop", gProductInfo.title_csv)));
			}
		}
	}

	private void receiveNickChange(ref string p)
	{
		Rename_AccountNickNameResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Rename_AccountNickNameResultParameter>(p);
		bRename_AccountNickNameResult = true;
	}

	/// <summary>
	/// Handles a nickname change. Success is gated only on CheckNetworkError; there is no separate
	/// ResultValue test.
	/// </summary>
	private void updateNickChange()
	{
		if (bRename_AccountNickNameResult)
		{
			bRename_AccountNickNameResult = false;

			if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				// tmpNick holds the name that was requested. It is written to the user data only
				// when that exists, and to the network layer's copy in every case.
				if (ManagerCS.instance.UserData != null) ManagerCS.instance.UserData.nickname = tmpNick;
				NetworkCS.UserNickName = tmpNick;

				SetShopMileage(Rename_AccountNickNameResult.totalMileagePoint);

				// All open popups are removed first, so the confirmation is the only popup left
				// showing.
				PopupManager.instance.RemoveAllPops();

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 282));

				// The chat connection is closed and logged in again after the nickname has been
				// updated locally.
				ChattingConnection.instance.Close();

				_uiController.LoginChat();
			}
		}
	}

	private void receiveGuildNameChange(ref string p)
	{
		Rename_GuildNameResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Rename_GuildNameResultParameter>(p);
		bRename_GuildNameResult = true;
	}

	/// <summary>
	/// Handles a guild rename. Success is gated only on CheckNetworkError.
	/// </summary>
	private void updateGuildNameChange()
	{
		if (bRename_GuildNameResult)
		{
			bRename_GuildNameResult = false;

			if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.FuncInfo info = TableManagerCS.instance.ShopExTable.function.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreFuncItemObj(gProductObj, info);
				}

				// tmpNick is reused here as the requested guild name, and tmpEmblem supplies the
				// emblem. Both overwrite the lobby's guild info.
				_uiController.GetEnterLobby.guildInfo.name = tmpNick;
				_uiController.GetEnterLobby.guildInfo.emblem = tmpEmblem;

				SetShopMileage(Rename_GuildNameResult.totalMileagePoint);

				PopupManager.instance.RemoveAllPops();

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 283));
			}
		}
	}


	private void receiveBuyGoldByGem(ref string p)
	{
		BuyGoldByGemResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.BuyGoldByGemResultParameter>(p);
		bBuyGoldByGemResult = true;
	}

	/// <summary>
	/// Handles a gem-for-gold purchase. The tile is redrawn from the gold table, and the amount
	/// sent by the server is shown in the OK popup.
	/// </summary>
	private void updateBuyGoldByGem()
	{
		if (bBuyGoldByGemResult)
		{
			bBuyGoldByGemResult = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ServerCommon.RenewShop.ShopRestrictProductInfo srp = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == gProductInfo.pIdx);

				if (srp != null)
				{
					IncreaseBuyCount(gProductInfo.pIdx);

					ServerCommon.DataTables.ShopExTable.GoldInfo info = TableManagerCS.instance.ShopExTable.gold.Find(row => row.pIdx == gProductInfo.pIdx);
					setStoreGoldItemObj(gProductObj, info);
				}

				SetShopMileage(BuyGoldByGemResult.totalMileagePoint);

				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 46, BuyGoldByGemResult.amount));
			}
		}
	}

	private void receivePrepareCashProduct(ref string p)
	{
		CashProductPrepareResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.PreparePurchaseCashProductResultParameter>(p);
		bCashProductPrepare = true;
	}

	/// <summary>
	/// Starts a store purchase once the server has prepared it. It keeps the server's purchase
	/// sequence, marks the purchase in flight, and asks the in-app module to buy the matching
	/// product.
	/// </summary>
	private void updatePrepareCashProduct()
	{
		if (bCashProductPrepare)
		{
			bCashProductPrepare = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				ActiveCashProgress();

				tmpPrepareSeq = CashProductPrepareResult.pseq;

				// This flag stays at 1 until the confirm or cancel handler sets it back to 0.
				UnityEngine.PlayerPrefs.SetInt("bPurchaseInfo", 1);

				bCashProductPurchase = true;

				C2SModule.Parameter parameter = new C2SModule.Parameter();
				// The cash product is matched by manidx against the selected pIdx, not by a pidx
				// field. Its productid is what the store purchase receives.
				ServerCommon.CashProduct.BasicCashProductDesc bcpd = ManagerCS.instance.GetShopCashProduct.productlist.Find(row => row.manidx == gProductInfo.pIdx);
				parameter["pid"] = bcpd.productid;

				Debug.Log("productid : " + bcpd.productid);

				// saveC2sApi is set before each in-app call, so it names the operation currently
				// in progress.
				ApplicationData.saveC2sApi = C2SModule.Api.API_INAPP_PURCHASE_SAVE;

				C2SModule.Error error;
				// If Purchase fails, a Restore is tried instead, with saveC2sApi switched to
				// match. Only if both fail does the purchase get cancelled.
				if (!C2SModule.Inapp.Purchase(parameter, out error))
				{
					ApplicationData.saveC2sApi = C2SModule.Api.API_INAPP_PURCHASE_RESTORE_SAVE;

					if (!C2SModule.Inapp.Restore(null, out error))
					{
						CommonModuleDelegate.Log(error);

						// Error code -5000 sets the Shop 78 message. Any other failure leaves
						// gErrorMsg as it was for the cancel handler to show.
						if ((int)error.code == -5000)
						{
							gErrorMsg = SSLocalization.Format("Shop", 78);
						}
						// The cancel is pushed through ReceivePacket with the cancel packet type,
						// so the usual cancel handling runs.
						ReceivePacket(ServerCommon.PacketType.CancelPurchaseCashProductRequestParameter);
					}
				}
			}
		}
	}

	private void receiveConfirmCashProduct(ref string p)
	{
		CashProductConfirmResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.ConfirmPurchaseCashProductResultParameter>(p);
		bCashProductConfirm = true;
	}

	/// <summary>
	/// Finishes a confirmed cash purchase. It shows the added diamonds, clears the in-flight flag,
	/// and tells the in-app module the purchase succeeded.
	/// </summary>
	private void updateConfirmCashProduct()
	{
		if (bCashProductConfirm)
		{
			bCashProductConfirm = false;

			if (NetworkCS.ResultValue != 0)
			{
				setNetworkError(NetworkCS.ResultValue);
			}
			else if (NetworkCS.CheckNetworkError(null))
			{
				string value = string.Empty;

				// bRestoreProduct chooses the restore wording. It is reset on use, so the next
				// confirmation uses the normal message.
				if (bRestoreProduct == true)
				{
					bRestoreProduct = false;
					value = SSLocalization.Format("Shop", 50, CashProductConfirmResult.addDia);
				}
				else
				{
					value = SSLocalization.Format("Shop", 49, CashProductConfirmResult.addDia);
				}

				PopupManager.instance.MakePopup(PopupType.OK, value);

				ActiveCashProgress();

                // The in-flight flag is cleared before Finish is called.
                UnityEngine.PlayerPrefs.SetInt("bPurchaseInfo", 0);
				ApplicationData.saveC2sApi = C2SModule.Api.API_INAPP_FINISH;

				C2SModule.Error error;
				C2SModule.Parameter parameter = new C2SModule.Parameter();
				parameter["isPurchaseSuccess"] = true;
				// A Finish failure is only logged; the confirmation popup is already showing.
				if (!C2SModule.Inapp.Finish(parameter, out error))
				{
					CommonModuleDelegate.Log(error);
				}

				// The lobby's new-message count rises by one after every confirmed purchase.
				_uiController.GetEnterLobby.newMsgCnt++;

			}
		}
	}

	private void receiveCancelCashProduct(ref string p)
	{
		CancelCashProductResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.CancelPurchaseCashProductResultParameter> (p);
		bCancelCashProduct = true;
	}

	/// <summary>
	/// Handles a cancelled cash purchase. It stops the progress display, clears the in-flight flag
	/// and purchase values, and shows a message.
	/// </summary>
	private void updateCancelCashProduct()
	{
		if (bCancelCashProduct)
		{
			bCancelCashProduct = false;

			if (NetworkCS.CheckNetworkError(null))
			{
				InactiveCashProgress();

                UnityEngine.PlayerPrefs.SetInt("bPurchaseInfo", 0);
				resetPurchaseValue();

				// A message set during the prepare step wins over the default. It is then cleared,
				// so a later cancel falls back to the default text.
				if (string.IsNullOrEmpty(gErrorMsg))
				{
					string msg = SSLocalization.Get("mainlobby", 57);
					Debug.Log(msg);
					PopupManager.instance.MakePopup(PopupType.OK, msg);
				}
				else
				{
					PopupManager.instance.MakePopup(PopupType.OK, gErrorMsg);
					gErrorMsg = string.Empty;
				}
			}
		}
	}

	private void receiveExchangeMileageBox(ref string p)
	{
		ExchangeMileageBoxResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.RenewShop.ExchangeMileageBoxResult>(p);
		bExchangeMileageBoxResult = true;
	}

	/// <summary>
	/// Applies a mileage box exchange. The mileage is set to the server's myMileagePoint, and the
	/// result popup gets the whole reply.
	/// </summary>
	private void updateExchangeMileageBox()
	{
		if (bExchangeMileageBoxResult)
		{
			bExchangeMileageBoxResult = false;

			if (NetworkCS.CheckNetworkError(null))
			{
				SetShopMileage(ExchangeMileageBoxResult.myMileagePoint);

				PopupManager.instance.MakeShopMileageResultPopup(ExchangeMileageBoxResult);
			}
		}
	}
}
