/*
 * Sends the store's purchase requests to the server, picks the result popup to show, and decides
 * when to fetch the shop product list again. ReceivePacket branches on the packet type. Most
 * purchase branches first run client-side capacity and cost checks, then fill the shared
 * gProductPacket list in a fixed field order and call NetworkCS.instance.Connect with a callback
 * for that type. The result coroutines wait Popup_WaitTime, then either create the matching result
 * popup or switch an open one to its repurchase state. refreshShopCashProductData sends
 * GetShopCashProductRequest when any of its refresh conditions holds; two of those conditions come
 * from CheckGetShopUTC and CheckRefreshTimer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using static ServerCommon.DataTables.ShopExTable;
using ServerCommon.RenewShop;

public partial class RenewalStoreUI : MonoBehaviour
{
    /// <summary>
    /// Takes a request type, checks it, and sends it. A failed check returns before Connect is
    /// called, so nothing goes to the server. A type with no case sends nothing and leaves
    /// bShopPurchaseConnect false.
    /// </summary>
    public void ReceivePacket(PacketType _type)
    {
        // The flag is cleared on every call. Only the branches under the first "Purchase branches"
        // comment below set it back to true, and only just before they connect; the cash product,
        // mileage and accumulation branches leave it false.
        bShopPurchaseConnect = false;

        // This list is the argument every failed check passes to RemoveAllPopsAndSave, so those
        // calls always receive OK and OKCLR.
        List<PopupType> _mPopupType = new List<PopupType>();
        _mPopupType.Add(PopupType.OK);
        _mPopupType.Add(PopupType.OKCLR);


        switch (_type)
        {
            // Purchase branches. Three checks run in order: cost, hero capacity, then equip
            // capacity. The first one that fails clears popups and returns. The packet is item
            // pick count, pIdx, then the daily buy limit flag.
            case PacketType.PickLuckyBoxRequestParameter:
               

                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!_uiFinance.IsInventoryCapacity(RewardType.Hero)  )
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!_uiFinance.IsInventoryCapacity(RewardType.Equip))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }




                // The flag is set only after every check has passed, right before the request is
                // sent.
                bShopPurchaseConnect = true;
                // gProductPacket is one list shared by every branch. Clearing it keeps fields left
                // over from an earlier request out of the front of this one.
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultItem_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add( ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit );
                NetworkCS.instance.Connect(PacketType.PickLuckyBoxRequestParameter, gProductPacket, receivePickLuckyBox);

                break;
            // Ten-hero pick. Capacity is tested as if ten heroes were already added. For example,
            // 95 heroes with a max of 100 gives 105 > 100, so it is refused; 90 heroes gives
            // exactly 100 and passes.
            case PacketType.PickRandomHeroContinueByGemsRequestParameter:
                if (_uiController.GetHeroList.heroes.Count + 10 > _uiController.GetHeroList.heroMaxCapacity)
                {
                    // This failure shows its own OKCLR popup with localized text and the
                    // GoTeamManagement action, instead of calling RemoveAllPopsAndSave.
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19), _uiController._FinaceObject.GoTeamManagement,null);
                    return;
                }
                
                // Here a failed cost check returns without calling RemoveAllPopsAndSave, unlike
                // the other branches.
                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    return;
                }


                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero10_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.PickRandomHeroContinueByGemsRequestParameter, gProductPacket, receivePickRandomHeroContinueByGems);
                break;
            // Single-gem hero pick. The packet is five fields in this order: pick count, tutorial
            // index, free flag, pIdx, daily limit flag. The order must match what the server
            // reads.
            case PacketType.PickRandomHeroByGemRequestParameter:


                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);

                // While the PickRandomHeroByGem tutorial is active, the index is 12; at any other
                // time it is 0.
                if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
                {
                    gProductPacket.Add(12);//튜토리얼 하드코딩 인덱스
                }
                else
                {
                    gProductPacket.Add(0);//튜토리얼용 인덱스
                }
                //무료 로직 체크 

                if (PopupShopResultHero_PickCount == 1)
                {
                    ShopRestrictProductInfo tmpInfo = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                    ServerCommon.DataTables.ShopExTable.HeroInfo Infos = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == gProductInfo.pIdx);
                    // A pull is free only if the table gives the product a cooldown and its
                    // remaining seconds have run out. For example, freeCoolTimeMins 60 with
                    // remainsec 0 gives true, and remainsec 120 gives false. A product whose
                    // cooldown is 0 is never free.
                    if (Infos.freeCoolTimeMins > 0 && tmpInfo.remainsec <= 0)
                    {
                        gProductPacket.Add(true);
                    }
                    else
                    {
                        gProductPacket.Add(false);
                    }
                }
                else
                {
                    if ( !_uiController._FinaceObject.IsHeroCapacity())
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }

                    if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }
                    gProductPacket.Add(false);
                }

                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);

                NetworkCS.instance.Connect(PacketType.PickRandomHeroByGemRequestParameter, gProductPacket, receivePickRandomHeroByGem);
                break;
            // Mid-range gold pick. The free test runs for any pick count. The packet has four
            // fields, with no tutorial index: pick count, free flag, pIdx, daily limit flag.
            case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
             

                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);

                ShopRestrictProductInfo tmpInfoM = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                ServerCommon.DataTables.ShopExTable.HeroInfo InfosM = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == gProductInfo.pIdx);
                // A free pull skips both checks below. Otherwise hero capacity and cost must both
                // pass before false is added.
                if (InfosM.freeCoolTimeMins > 0 && tmpInfoM.remainsec <= 0)
                {
                    gProductPacket.Add(true);
                }
                else
                {
                    if ( !_uiController._FinaceObject.IsHeroCapacity())
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }

                    if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }
                    gProductPacket.Add(false);
                }

                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);

                NetworkCS.instance.Connect(PacketType.PickRandomMidRangeHeroByGoldRequestParameter, gProductPacket, receivePickRandomMidRangeHeroByGold);

                break;
            // Gold hero pick. It follows the same free-or-checked path and packet layout as the
            // mid-range branch, with its own callback.
            case PacketType.PickRandomHeroByGoldRequestParameter:
             

                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);

                ShopRestrictProductInfo tmpInfoG = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                ServerCommon.DataTables.ShopExTable.HeroInfo InfosG = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == gProductInfo.pIdx);
                if (InfosG.freeCoolTimeMins > 0 && tmpInfoG.remainsec <= 0)
                {
                    gProductPacket.Add(true);
                }
                else
                {
                    if ( !_uiController._FinaceObject.IsHeroCapacity())
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }

                    if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }
                    gProductPacket.Add(false);
                }

                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);

                NetworkCS.instance.Connect(PacketType.PickRandomHeroByGoldRequestParameter, gProductPacket, receivePickRandomHeroByGold);

                break;

            // Pet pick. Pet capacity and then cost are checked. The packet is pet pick count,
            // pIdx, daily limit flag.
            case PacketType.Pet_BuyRandomPetByGems_Request:  // 팻 뽑기는 요따구구나. -_-a 

                if (!_uiController._FinaceObject.IsPetCapacity())
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }




                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultPet_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.Pet_BuyRandomPetByGems_Request, gProductPacket, receivePet_BuyRandomPetByGems);
                break;

            // Direct hero buy. Cost is checked with isEnoughGeneralValue, which is given only the
            // spend type and spend_v1, not pIdx or the sale value.
            case PacketType.DirectBuyShopHeroRequest://즉시뽑기 가능 타입
                if ( !_uiController._FinaceObject.IsHeroCapacity())
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }
                if (!isEnoughGeneralValue(gProductInfo.SpendType, gProductInfo.spend_v1))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }



                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.DirectBuyShopHeroRequest, gProductPacket, receiveDirectBuyShopHero);
                break;
            // Message hero buy. Only cost is checked here; no capacity check runs before sending.
            case PacketType.MessageBuyShopHeroRequest:

                if (!isEnoughGeneralValue(gProductInfo.SpendType, gProductInfo.spend_v1))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.MessageBuyShopHeroRequest, gProductPacket, receiveMessageBuyShopHero);

                break;

            // Best-by-gems pick. The pick count goes into the packet before the checks run. If a
            // check fails, the list is left partly filled, but every branch that sends clears it
            // before use.
            case PacketType.PickRandomHeroBestByGemsRequestParameter:
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultHero_PickCount);


                if (!_uiController._FinaceObject.IsHeroCapacity())
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.PickRandomHeroBestByGemsRequestParameter, gProductPacket, receivePickRandomHeroBestByGems);
                break;

            // Gem equip pick. This uses the same free test as the hero branches, but reads the
            // equip table. IsItemCapacity is the capacity gate on the paid path.
            case PacketType.BuyRandomEquipByGemRequestParameter:

                #region 무료 상점일때 
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultItem_PickCount);
                //무료 로직 체크 
                ShopRestrictProductInfo tmpInfoEquipG = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                ServerCommon.DataTables.ShopExTable.EquipInfo InfosEquipG = TableManagerCS.instance.ShopExTable.equip.Find( row => row.pIdx == gProductInfo.pIdx  );
                // For example, freeCoolTimeMins 30 with remainsec -5 counts as free, because
                // remainsec only has to be at or below zero.
                if (InfosEquipG.freeCoolTimeMins > 0 && tmpInfoEquipG.remainsec <= 0)
                {
                    gProductPacket.Add(true);
                }
                else
                {
                    if (!_uiController._FinaceObject.IsItemCapacity())
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }

                    if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }
                    gProductPacket.Add(false);
                }
                #endregion

                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuyRandomEquipByGemRequestParameter, gProductPacket, receiveBuyRandomEquipByGem);
                break;

            // Gold equip pick. It has the same free-or-checked structure and packet layout as the
            // gem equip branch: item count, free flag, pIdx, daily limit flag.
            case PacketType.BuyRandomEquipByGoldRequestParameter:



                #region 무료 상점일때 
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultItem_PickCount);
                //무료 로직 체크 
                ShopRestrictProductInfo tmpInfoEquipGl = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                ServerCommon.DataTables.ShopExTable.EquipInfo InfosEquipGl = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
                if (InfosEquipGl.freeCoolTimeMins > 0 && tmpInfoEquipGl.remainsec <= 0)
                {
                    gProductPacket.Add(true);
                }
                else
                {
                    if (!_uiController._FinaceObject.IsItemCapacity())
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }

                    if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                    {
                        PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                        return;
                    }
                    gProductPacket.Add(false);
                }
                #endregion




                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuyRandomEquipByGoldRequestParameter, gProductPacket, receiveBuyRandomEquipByGold);

                break;


            // Rune pick. Rune capacity and then cost are checked. The packet is rune pick count,
            // pIdx, daily limit flag.
            case PacketType.PickShopRuneRequestParameter:

                if (!_uiController._FinaceObject.IsRuneCapacity())
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }



                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultRune_PickCount);
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.PickShopRuneRequestParameter, gProductPacket, receivePickShopRune);
                break;

            // Jewel pick. There is no free flag in the packet: item count, pIdx, daily limit flag.
            // Jewel capacity and cost must both pass.
            case PacketType.PickRandomJewelRequestParameter:
                gProductPacket.Clear();
                gProductPacket.Add(PopupShopResultItem_PickCount);

                //무료 로직 체크 
                ServerCommon.RenewShop.ShopRestrictProductInfo tmpInfoJ = ManagerCS.instance.GetShopCashProduct.freelist.Find(row => row.pidx == gProductInfo.pIdx);
                ServerCommon.DataTables.ShopExTable.EquipInfo InfosJ = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == gProductInfo.pIdx);
                // The send depends only on the jewel capacity and cost checks.
                if ( !_uiController._FinaceObject.IsJewelCapacity())
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }

                if (!isEnoughPickableValue(gProductInfo.pIdx, gProductInfo.SpendType, gProductInfo.spend_v1, gProductInfo.salesSpendValue, true))
                {
                    PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
                    return;
                }




                bShopPurchaseConnect = true;
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.PickRandomJewelRequestParameter, gProductPacket, receivePickRandomJewel);

                break;

            // This and the next three cases send without any client-side check. Each packet is
            // pIdx and the daily limit flag, with a different callback for each.
            case PacketType.BuyPlayingKeyRequestParameter:

                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuyPlayingKeyRequestParameter, gProductPacket, receiveBuyPlayingKey);
                break;
            case PacketType.BuySweepTicketByGemRequestParameter:

                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuySweepTicketByGemRequestParameter, gProductPacket, receiveBuySweepTicketByGem);

                break;

            case PacketType.BuyVIPPackRequestParameter:
                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuyVIPPackRequestParameter, gProductPacket, receiveBuyVIPPack);
                break;
            case PacketType.DirectBuyShopFunctionRequest:
                bShopPurchaseConnect = true;

           
                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.DirectBuyShopFunctionRequest, gProductPacket, receiveDirectBuyShopFunction);

                break;
            case PacketType.BuyGoldByGemRequestParameter:
                bShopPurchaseConnect = true;
                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                gProductPacket.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
                NetworkCS.instance.Connect(PacketType.BuyGoldByGemRequestParameter, gProductPacket, receiveBuyGoldByGem);
                break;


            // The prepare step of a cash purchase sends only pIdx. bShopPurchaseConnect stays
            // false here.
            case PacketType.PreparePurchaseCashProductRequestParameter:

                gProductPacket.Clear();
                gProductPacket.Add(gProductInfo.pIdx);
                NetworkCS.instance.Connect(PacketType.PreparePurchaseCashProductRequestParameter, gProductPacket, receivePrepareCashProduct );
             

                break;
            // Confirm sends seven fields in this order: restore flag, product id, prepare
            // sequence, receipt, signature, transaction id, promo code flag. These fields are read
            // from instance fields, so they must be set before this packet type arrives.
            case PacketType.ConfirmPurchaseCashProductRequestParameter:
                gProductPacket.Clear();
                gProductPacket.Add(bRestoreProduct);
                gProductPacket.Add(tmpProductid);
                gProductPacket.Add(tmpPrepareSeq);
                gProductPacket.Add(tmpReceipt);
                gProductPacket.Add(tmpSignature);
                gProductPacket.Add(tmpTransactionId);
                gProductPacket.Add(bGooglePromoCode);
                NetworkCS.instance.Connect(PacketType.ConfirmPurchaseCashProductRequestParameter, gProductPacket, receiveConfirmCashProduct);
                break;
            // Cancel identifies the pending purchase by the prepare sequence alone.
            case PacketType.CancelPurchaseCashProductRequestParameter:
                gProductPacket.Clear();
                gProductPacket.Add(tmpPrepareSeq);
                NetworkCS.instance.Connect(PacketType.CancelPurchaseCashProductRequestParameter, gProductPacket, receiveCancelCashProduct);
                break;
            // Mileage exchange and the accumulation event send an empty packet; the list is
            // cleared only so that it carries no earlier fields.
            case PacketType.ExchangeMileageBoxRequest:
                gProductPacket.Clear();
                NetworkCS.instance.Connect(PacketType.ExchangeMileageBoxRequest, gProductPacket, receiveExchangeMileageBox);
                break;
            case PacketType.PurchaseAccumulationEventRequestParameter:
                gProductPacket.Clear();
                NetworkCS.instance.Connect(PacketType.PurchaseAccumulationEventRequestParameter, gProductPacket, receivePurchaseAccumulationEvent);
                break;
           
        }
    }




    /// <summary>
    /// Shows the ten-hero result after a short wait. If no ShopResultHero10 popup is open, it
    /// creates one, waits one frame, then calls RemoveAllPopsAndSave with that type. If one is
    /// already open, it calls SetRePurchaseUI on it instead of creating a new one. The five
    /// coroutines below follow the same steps.
    /// </summary>
    IEnumerator CoroutineShopResultHero10Popup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultHero10);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultHero10Popup();
            // The one-frame pause comes between creating the popup and calling
            // RemoveAllPopsAndSave.
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultHero10);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupShopResultHero10>().SetRePurchaseUI();
        }
    }

    /// <summary>
    /// Single hero result. It opens with CallUIState.Shop and a null second argument.
    /// </summary>
    IEnumerator CoroutineShopResultHeroPopup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultHero);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultHeroPopup(PopupResultGetHero.CallUIState.Shop,null);
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultHero);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupResultGetHero>().SetRePurchaseUI();
        }
    }

    /// <summary>
    /// Pet result. It reuses an open ShopResultPet popup through its PopupShopResultPet component.
    /// </summary>
    IEnumerator CoroutineShopResultPetPopup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultPet);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultPetPopup();
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultPet);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupShopResultPet>().SetRePurchaseUI();
        }
    }

    /// <summary>
    /// Item result. It is used for equip-type results.
    /// </summary>
    IEnumerator CoroutineShopResultItemPopup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultItem);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultItemPopup();
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultItem);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupShopResultItem>().SetRePurchaseUI();
        }
    }

    /// <summary>
    /// Rune result. It uses the ShopResultRune popup and its PopupShopResultRune component.
    /// </summary>
    IEnumerator CoroutineShopResultRunePopup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultRune);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultRunePopup();
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultRune);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupShopResultRune>().SetRePurchaseUI();
        }
    }

    /// <summary>
    /// Jewel result. It uses the ShopResultJewel popup and its PopupShopResultJewel component.
    /// </summary>
    IEnumerator CoroutineShopResultJewelPopup()
    {
        yield return new WaitForSeconds(Popup_WaitTime);
        var _newPopup = PopupManager.instance.GetPopup(PopupType.ShopResultJewel);
        if (_newPopup == null)
        {
            PopupManager.instance.MakeShopResultJewelPopup();
            yield return null;
            List<PopupType> _mPopupType = new List<PopupType>();
            _mPopupType.Add(PopupType.ShopResultJewel);
            PopupManager.instance.RemoveAllPopsAndSave(_mPopupType);
        }
        else
        {
            _newPopup.GetComponent<PopupShopResultJewel>().SetRePurchaseUI();
        }
    }






    /// <summary>
    /// Requests the shop product list again if any one of four conditions holds. The request's only
    /// field is the market type, and the reply goes to getShopCashProductDlg.
    /// </summary>
    void refreshShopCashProductData(bool bForced = false)
    {
        // This is the local time elapsed since the last fetch. It is compared in hours against the
        // configured refresh interval.
        TimeSpan utcTime = DateTime.Now - ManagerCS.instance.GetShopCashProductTime;
        // The checks are joined with OR and evaluated left to right. Once one is true, the later
        // checks, and any side effects they have, do not run.
        if (utcTime.TotalHours >= GameConstraints.GetShopCashProduct_RefreshTime_Hour
            || CheckGetShopUTC()
            || CheckRefreshTimer()
            || bForced)
        {
            List<object> packet = new List<object>();
            // The market type is sent as an int, not as its enum type.
            packet.Add((int)ApplicationData.MarketType);
            NetworkConnection.instance.NetCommand(PacketType.GetShopCashProductRequest, packet, getShopCashProductDlg);
        }
    }


    /// <summary>
    /// Marks two daily refresh boundaries, at 03:00 and 15:00 UTC. It returns true when the last
    /// fetch came before the latest boundary that has already passed.
    /// </summary>
    private bool CheckGetShopUTC()
    {
        var nowDate = DateTime.UtcNow;

        int nowHour = nowDate.Hour;
        // If the last fetch was on an earlier UTC date, its hour is shifted down by 24 so it
        // counts as before today's boundaries. For example, a fetch yesterday at 20:00 gives -4.
        int refreshHour = ManagerCS.instance.GetShopCashProductUTC.Hour - ((ManagerCS.instance.GetShopCashProductUTC.Date < nowDate.Date) ? 24 : 0);

        // Now at 16:00 with a fetch today at 10:00: refreshHour 10 is below 15, so the result is
        // true. Now at 14:00 with the same fetch: 10 is not below 3, so the result is false.
        if (nowHour >= 15)
        {
            if (refreshHour < 15) return true;
        }
        else if (nowHour >= 3)
        {
            if (refreshHour < 3) return true;
        }

        // Between 00:00 and 02:59 UTC neither branch runs, so this returns false even when the
        // last fetch was on an earlier date.
        return false;
    }

    /// <summary>
    /// Returns true only when product data is loaded and the store refresh timer has counted down
    /// to zero or below.
    /// </summary>
    private bool CheckRefreshTimer()
    {
        // Before any product data is loaded, this check never triggers a refresh.
        if( ManagerCS.instance.GetShopCashProduct == null )
        {
            return false;
        }

        var timer = ManagerCS.instance.GetStoreRefreshTimer;
        if( timer != null )
        {
            // Zero counts as expired, so a timer at exactly 0 seconds triggers the refresh.
            return timer.TotalSeconds <= 0;
        }

        return false;
    }
}
