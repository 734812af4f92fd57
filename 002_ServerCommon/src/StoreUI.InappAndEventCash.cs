/*
 * Runs the store's in-app purchase flow and its event cash-product popups for StoreUI. A purchase
 * enters through TryInappPrepare, which on its first use only asks C2SModule.Inapp to prepare a
 * product id list. Once prepared, it goes on to TyrInappPurchase, which either restores a pending
 * purchase or sends the prepared gPacketType/gPacket request to the game server. HiveCallBack
 * receives the C2SModule results and matches them against ApplicationData.saveC2sApi; it turns
 * store receipts into confirm packets, cancels the server-side prepare on errors, and can restart
 * a prepare after a confirm. gPacket, gPacketType and tPrepareSeq are shared across these steps,
 * so a caller must fill gPacket and gPacketType before calling TryInappPrepare.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.Tutorials;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.GeneralGameShopTable;

public partial class StoreUI : MonoBehaviour {

    #region pick random hero, equip ( manage gift list )
    
    /// <summary>
    /// Does nothing while any tutorial runs or touches are blocked. Otherwise it clears the 10-card
    /// result popup before closing every popup, so that popup's spawned cards are removed rather
    /// than left behind.
    /// </summary>
    public void SelectPopupCloseBtn()
    {
        if ( TutorialManager.instance.CurrentTutorial != TutorialID.None ) return;
        if(bTouchBlock)
            return;

        Hero10ContinuePopupClose();
        CloseAllPopup();
    }


    #endregion




    #region New Buy progress

    /// <summary>
    /// The first call, with bInappPrepare false, only starts preparation and returns. The purchase
    /// itself happens when HiveCallBack gets the PrepareIAP2 reply and calls this method again with
    /// the flag set. gPacket and gPacketType must already hold the request to send.
    /// </summary>
    private void TryInappPrepare()
    {
        if (ApplicationData.bInappPrepare)
        {
            if (ApplicationData.MarketType == MktType.googleplay_norritec)
            {
                // Norritec guests cannot buy. Closing the message reserves a login and returns to the
                // main lobby, and the purchase is not started.
                if (ApplicationData.HiveNickName.Equals("GUEST"))
                {
                    OpenResultPopup(SSLocalization.Format("Shop", 71), delegate
                    {
                        _uiController.SetReserveHiveLogin(true);
                        _uiController.ChangeUI2(UIState.MainLobby, false);
                    });
                }
                else
                    TyrInappPurchase();
            }
            else
                TyrInappPurchase();
        }
        else
        {
            // saveC2sApi is set before the call so HiveCallBack can tell the expected reply apart
            // from others.
            ApplicationData.saveC2sApi = C2SModule.Api.PrepareIAP2;
            C2SModule.Parameter param = new C2SModule.Parameter();
            C2SModule.Error error;
            List<string> pidList = new List<string>
            {
                "020101580001", "020101580002", "020101580003", "020101580004", "020101580005",
                "020101580006", "020101580007", "020101580008", "020101580009", "020101580010",
                "020101580011", "020101580012", "020101580013", "020101580014", "020101580015",
                "020101580016", "020101580017", "020101580018", "020101580019", "020101580020",
                "020101580021", "020101580022", "020101580023", "020101580024", "020101580025",
                "020101580026", "020101580027", "020101580028", "020101580029", "020101580030",
                "020101580031", "020101580032", "020101580033", "020101580034", "020101580035",
                "020101580036", "020101580037", "020101580038", "020101580039",
            };
            param["pidList"] = pidList;

            // The flag is set before any reply arrives, so a call made after this point takes the
            // purchase branch even if the prepare reply has not come back yet.
            ApplicationData.bInappPrepare = true;
            ActiveCashProgress();
            if (!C2SModule.Inapp.Prepare(param, out error))
                CommonModuleDelegate.Log(error);
        }
    }

    /// <summary>
    /// A bPurchaseInfo value of 1 means a purchase is still pending, so a Restore runs first.
    /// HiveCallBack then either confirms the restored receipt or sends the current request.
    /// Otherwise the prepared request goes straight to the server, and NetworkRev waits on it.
    /// </summary>
    private void TyrInappPurchase()
    {
        if (PlayerPrefs.GetInt("bPurchaseInfo", 0) == 1)
        {
            ActiveCashProgress();
            ApplicationData.saveC2sApi = C2SModule.Api.Restore;
            C2SModule.Error error;
            if (!C2SModule.Inapp.Restore((C2SModule.Parameter)null, out error))
                CommonModuleDelegate.Log(error);
        }
        else
        {
            NetworkCS.instance.Connect(gPacketType, gPacket, RevDelegate);
            StartCoroutine(NetworkRev(gPacketType));
        }
    }

    #endregion

    #region Network packet revicer

    /// <summary>
    /// This is the one callback for C2SModule results, and it closes the progress indicator first
    /// on every path. Replies whose api differs from saveC2sApi are dropped, except for the market
    /// switch below.
    /// </summary>
    void HiveCallBack(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
    {
        InactiveProgress();

        if (error != null)
        {
            InactiveCashProgress();

            Debug.Log("Error ========================");
            // On a Prepare or Restore error, the server-side prepare named by tPrepareSeq is
            // cancelled, and the sequence is then reset to "0". Errors from other apis are only
            // logged.
            if (api == C2SModule.Api.Prepare || api == C2SModule.Api.Restore)
            {
                // gPacket is shared, so it is cleared before it carries just the sequence for the
                // cancel request.
                gPacket.Clear();
                gPacket.Add(tPrepareSeq);
                NetworkCS.instance.Connect(PacketType.CancelPurchaseCashProductRequestParameter, gPacket, RevDelegate);
                StartCoroutine(NetworkRev(PacketType.CancelPurchaseCashProductRequestParameter));
                tPrepareSeq = "0";
            }

            CommonModuleDelegate.Log(error);
            return;
        }
        // For example, with saveC2sApi set to Restore, an arriving Confirm reply is ignored here
        // and nothing is sent.
        if (api != ApplicationData.saveC2sApi)
        {
            // A GetPosIAPInspectInfo reply that arrives while PrepareIAP2 is pending switches this
            // session to the norritec market and requests the norritec product list instead of going on
            // with Google Play.
            if (ApplicationData.saveC2sApi == C2SModule.Api.PrepareIAP2 && api == C2SModule.Api.GetPosIAPInspectInfo)
            {
                ApplicationData.SetMarketType(MktType.googleplay_norritec);
                NetworkCS.instance.Connect(PacketType.GetNorritecCashProductList_RequestParameter, null, RevDelegate);
                StartCoroutine(NetworkRev(PacketType.GetNorritecCashProductList_RequestParameter));
            }
            return;
        }

        switch (api)
        {
            case C2SModule.Api.PrepareIAP2:
                // Reaching this line means PrepareIAP2 succeeded for Google Play. Because
                // bInappPrepare is now true, TryInappPrepare goes on to the purchase.
                ApplicationData.SetMarketType(MktType.GooglePlay);
                TryInappPrepare();
                break;
            case C2SModule.Api.Prepare:
                {
                    // The store payment has completed. The receipt fields now become a confirm
                    // request for the server, sent under the current tPrepareSeq.
                    ActiveCashProgress();
                    
                    // SendPacket
                    string pid = (string)arg["pid"];
                    Debug.Log("pid --------------" + pid);
                    string transactionId = string.Empty;
                    Dictionary<string, object> curObj = arg["receipt"] as Dictionary<string, object>;
                    string receipt = string.Empty;
                    string signature = string.Empty;

                    transactionId = (string)arg["transactionId"];
                    Debug.Log("transactionId --------------" + transactionId);

                    // Norritec receipts have no signature, so signature is sent as an empty string.
                    // bNorritecPurchase records that a norritec purchase was made.
                    if (ApplicationData.MarketType == MktType.googleplay_norritec)
                    {
                        PlayerPrefs.SetInt("bNorritecPurchase",1);
                        receipt = (string)curObj["NORRITEC_BILLINGNUM"];
                    }
                    else
                    {
                        receipt = (string)curObj["GOOGLEPLAY_RECEIPT"];
                        signature = (string)curObj["GOOGLEPLAY_SIGNATURE"];
                    }

                    Debug.Log("receipt ------------:" + receipt);
                    Debug.Log("signature ------------:" + signature);

                    ApplicationData.PartyTrackSendPayment(pid);

                    // The prepare type decides the confirm type and the leading fields.
                    // PreparePurchaseCashProductRequestParameter gives [false, pid, tPrepareSeq,
                    // receipt, signature, transactionId, false]. The guerrilla and special
                    // confirms start directly at tPrepareSeq. Any other type, such as the premium
                    // pack, becomes ConfirmPurchasePremiumProductRequstParameter with pid first.
                    gPacket.Clear();
                    if (gPacketType == PacketType.PreparePurchaseCashProductRequestParameter)
                    {
                        gPacketType = PacketType.ConfirmPurchaseCashProductRequestParameter;

                        gPacket.Add(false);
                        gPacket.Add(pid);
                    }
                    else if (gPacketType == PacketType.PrepareGuerrillaCashPackProductRequestParameter)
                    {
                        gPacketType = PacketType.ConfirmGuerrillaCashPackProductRequestParameter;
                    }
                    else if (gPacketType == PacketType.SpecialCashProduct_PreparePurchaseRequestParameter)
                    {
                        gPacketType = PacketType.SpecialCashProduct_ConfirmPurchaseRequestParameter;
                    }
                    else
                    {
                        gPacketType = PacketType.ConfirmPurchasePremiumProductRequstParameter;

                        gPacket.Add(pid);
                    }
                    gPacket.Add(tPrepareSeq);
                    gPacket.Add(receipt);
                    gPacket.Add(signature);
                    gPacket.Add(transactionId);
                    gPacket.Add(false);
                    NetworkCS.instance.Connect(gPacketType, gPacket, RevDelegate);
                    StartCoroutine(NetworkRev(gPacketType));
                    break;
                }
            case C2SModule.Api.Restore:
                {
                    // A null arg means there is nothing to restore, so the current prepared
                    // request is sent as a normal purchase.
                    if (arg == null)
                    {
                        NetworkCS.instance.Connect(gPacketType, gPacket, RevDelegate);
                        StartCoroutine(NetworkRev(gPacketType));
                        break;
                    }
                    ActiveCashProgress();
                    if (arg.ContainsKey("receipt"))
                    {
                        // bRestoreProduct is set before the confirm request for the restored
                        // receipt is sent.
                        bRestoreProduct = true;
                        string pid = (string)arg["pid"];
                        Debug.Log("pid --------------" + pid);
                        string transactionId = string.Empty;
                        Dictionary<string, object> curObj = arg["receipt"] as Dictionary<string, object>;
                        string receipt = string.Empty;
                        string signature = string.Empty;

                        transactionId = (string)arg["transactionId"];
                        Debug.Log("transactionId --------------" + transactionId);

                        if (ApplicationData.MarketType == MktType.googleplay_norritec)
                            receipt = (string)curObj["NORRITEC_BILLINGNUM"];
                        else
                        {
                            receipt = (string)curObj["GOOGLEPLAY_RECEIPT"];
                            signature = (string)curObj["GOOGLEPLAY_SIGNATURE"];
                        }
                        Debug.Log("receipt ------------:" + receipt);
                        Debug.Log("signature ------------:" + signature);

                        ApplicationData.PartyTrackSendPayment(pid);

                        // A restored receipt is confirmed as a plain cash product whatever
                        // gPacketType holds. The leading field is true here, where a fresh
                        // purchase sends false, and the sequence slot is "0".
                        gPacket.Clear();
                        gPacket.Add(true);
                        gPacket.Add(pid);
                        gPacket.Add("0");
                        gPacket.Add(receipt);
                        gPacket.Add(signature);
                        gPacket.Add(transactionId);
                        gPacket.Add(false);
                        NetworkCS.instance.Connect(PacketType.ConfirmPurchaseCashProductRequestParameter, gPacket, RevDelegate);
                        StartCoroutine(NetworkRev(PacketType.ConfirmPurchaseCashProductRequestParameter));
                    }
                    else
                    {
                        // With no receipt in the restore result, the current prepared request is
                        // sent as a normal purchase.
                        NetworkCS.instance.Connect(gPacketType, gPacket, RevDelegate);
                        StartCoroutine(NetworkRev(gPacketType));
                    }
                    break;
                }
            // Clearing bPurchaseInfo and tPrepareSeq stops the next TyrInappPurchase from
            // restoring again. If bRestartPrepare was set, the prepare for the current product is
            // sent again.
            case C2SModule.Api.Confirm:
                {
                    // inapp prepare key reset
                    PlayerPrefs.SetInt("bPurchaseInfo", 0);
                    tPrepareSeq = "0";

                    InactiveCashProgress();

                    if (bRestartPrepare)
                    {
                        bRestartPrepare = false;
                        
                        gPacket.Clear();

                        // Special products need both cp_manidx and no for the prepare, while every
                        // other type sends only gProductInfo.no.
                        if (gPacketType == PacketType.SpecialCashProduct_PreparePurchaseRequestParameter)
                        {
                            gPacket.Add(gSpecialProductInfo.cp_manidx);
                            gPacket.Add(gSpecialProductInfo.no);
                        }
                        else
                            gPacket.Add(gProductInfo.no);

                        NetworkCS.instance.Connect(gPacketType, gPacket, RevDelegate);
                        StartCoroutine(NetworkRev(gPacketType));
                    }
                    
                    break;
                }
        }
    }

    /// <summary>
    /// Keeps the raw reply text in gRevParam.
    /// </summary>
    void RevDelegate(ref string param) { gRevParam = param; }

    #endregion

    #region save anniversary product
    
    /// <summary>
    /// Switches the store to the DIA tab by turning on the toggle of the tab named after the enum
    /// value. It is used as the OK action of the not-enough-gems popups.
    /// </summary>
    public void EnoughDIA()
    {
        Transform trMenus = gameObject.transform.FindChild("Display/tab/" + eStoreMenu.DIA.ToString());
        trMenus.GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Same as EnoughDIA for the GOLD tab, and used by the not-enough-gold popups.
    /// </summary>
    public void EnoughGOLD()
    {
        Transform trMenus = gameObject.transform.FindChild("Display/tab/" + eStoreMenu.GOLD.ToString());
        trMenus.GetComponent<UIToggle>().value = true;
    }
    
    #endregion

    #region Enough values check methods

    /// <summary>
    /// Checks only when the product is in picklist and is either free but cooling down, or paid
    /// with no cooldown. In every other case, including a product missing from the list, it returns
    /// true. With _retry the sale price salesSpendValue is used. Example: a Gold cost of 500 with
    /// 300 gold opens a popup that leads to the gold tab and returns false.
    /// </summary>
    bool IsEnoughPickableValue(ServerCommon.DataTables.GeneralGameShopTable.ProductInfoEx _info,bool _retry = false)
    {
        PickableGameShopProductDesc desc = _uiController.GetEnterShop.picklist.Find(row => row.no == _info.no);
        if (desc != null)
        {
            if ((desc.bCanFree && desc.freeCoolTimeSecs > 0) || (!desc.bCanFree && desc.freeCoolTimeSecs == 0))
            {
                RewardType type = (RewardType)_info.spendtype;
                int cost;

                if (!_retry)
                    cost = _info.spendvalue;
                else
                    cost = _info.salesSpendValue;

                // Spend types other than Gold, Gems and Clover are not checked and pass.
                switch (type)
                {
                    case RewardType.Gold:
                        if (_uiController._FinaceObject._Finance.gold < cost)
                        {
                            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), EnoughGOLD);
                            return false;
                        }
                        break;
                    case RewardType.Gems:
                        if (_uiController._FinaceObject._Finance.cash < cost)
                        {
                            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), EnoughDIA);
                            return false;
                        }
                        break;
                    case RewardType.Clover:
                        if (_uiController._FinaceObject._Finance.curClovers < cost)
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 24));
                            return false;
                        }
                        break;
                }
            }
            else
            {
                Debug.LogWarning("Store UI : IsEnoughPickableValue . _desc is null");
            }
        }
        
        return true;
    }

    /// <summary>
    /// Same currency check without the pick-state filter, and it adds Ruby. Types other than these
    /// four return true.
    /// </summary>
    bool IsEnoughGeneralValue(ServerCommon.DataTables.GeneralGameShopTable.ProductInfoEx _info)
    {
        RewardType type = (RewardType)_info.spendtype;
        int cost = _info.spendvalue;

        switch (type)
        {
              case RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < cost)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), EnoughGOLD);
                    return false;
                }
                break;
            case RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < cost)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), EnoughDIA);
                    return false;
                }
                break;
            case RewardType.Clover:
                if (_uiController._FinaceObject._Finance.curClovers < cost)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 24));
                    return false;
                }
                break;
            case RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < cost)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149));
                    return false;
                }
                break;
        }

        return true;
    }

    #endregion

    #region Hero Graph result Popup

    /// <summary>
    /// Runs only while Popups[7] is open. Its Card children are looked up by the names "0", "1" and
    /// so on. Each card's scale and rotation tweens are reset and replayed forward, then the card
    /// is hidden and its first child destroyed, so the next opening starts empty.
    /// </summary>
    void Hero10ContinuePopupClose()
    {
        if (Popups[7].gameObject.activeSelf)
        {
            Transform parent = Popups[7].gameObject.transform.FindChild("Card");

            for (int i = 0; i < parent.childCount; i++)
            {
                Transform _childCard = parent.FindChild(i.ToString());

                _childCard.GetComponent<TweenScale>().ResetToBeginning();
                _childCard.GetComponent<TweenRotation>().ResetToBeginning();
                _childCard.GetComponent<TweenScale>().PlayForward();
                _childCard.GetComponent<TweenRotation>().PlayForward();
            
                _childCard.gameObject.SetActive(false);
                Object.Destroy(_childCard.GetChild(0).gameObject);
            }
        }
    }

    #endregion

    #region EventCashProduct
    /// <summary>
    /// Runs only when a product list exists, outside the gem-pick tutorial, and once
    /// StoreEventCashProductSecs has reached 0 or below. A SpecialGuarrila product takes priority.
    /// The premium sale is shown only when no such product exists at all, so an expired guerrilla
    /// entry (remaintimesec 0) means nothing is shown.
    /// </summary>
    public void CheckStoreEventCashProduct()
    {
        if (ManagerCS.instance.EventCashProductList == null)
            return;

        if (TutorialManager.instance.CurrentTutorial == TutorialID.PickRandomHeroByGem)
            return;

        if (ManagerCS.instance.StoreEventCashProductSecs <= 0)
        {
            var guerrillPackageProductDesc = ManagerCS.instance.EventCashProductList.productlist.Find(row => row.evtinfo.types == ServerCommon.CashProduct.EventCashProductSaleType.SpecialGuarrila);

            if (guerrillPackageProductDesc != null)
            {
                if (guerrillPackageProductDesc != null &&
                            guerrillPackageProductDesc.evtinfo.remaintimesec > 0)
                {
                    Popup popup = PopupManager.instance.MakeEventCashProductPopup(guerrillPackageProductDesc.evtinfo.imageurl);

                    if (popup != null)
                    {
                        SetEventCashProductPopup(popup, guerrillPackageProductDesc);
                        // Resetting the countdown makes the check above fail until it drops back
                        // to 0, so the popup is not raised again straight away.
                        ManagerCS.instance.StoreEventCashProductSecs = ServerCommon.GameConstraints.GuerrillaEventPackage_NoticeDelaySecs;
                    }
                }
            }
            else
            {
                var premiumSaleInfo = ManagerCS.instance.EventCashProductList.premiumSaleInfo;
                if (premiumSaleInfo != null && premiumSaleInfo.remainTimeSec > 0)
                {
                    Popup popup = PopupManager.instance.MakeEventCashProductPopup(premiumSaleInfo.imgurl);

                    if (popup != null)
                    {
                        SetEventCashProductPopup(popup, premiumSaleInfo);
                        ManagerCS.instance.StoreEventCashProductSecs = ServerCommon.GameConstraints.GuerrillaEventPackage_NoticeDelaySecs;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the guerrilla package popup. The timer counts down remaintimesec into SubText[0], and
    /// SubText[1] shows the purchases left, e.g. buymax 3 and my_buycnt 1 give 2. Only the first
    /// product in productlist is priced and sold.
    /// </summary>
    private void SetEventCashProductPopup(Popup popup, IntegratedGuarrilaEventProductDesc desc)
    {
        UpdateTimer timer = popup.gameObject.AddComponent<UpdateTimer>();
        timer.CoolTime = desc.evtinfo.remaintimesec;

        timer.TimeLabel = popup.SubText[0];

        popup.SubText[1].text = SSLocalization.Format("popupCS", 27, desc.evtinfo.buymax - desc.evtinfo.my_buycnt);

        ServerCommon.CashProduct.EventCashProductDesc product = desc.productlist[0];
        ServerCommon.CashProduct.BeforeEventPriceInfo beforeEventInfo = ManagerCS.instance.EventCashProductList.GetBeforePrice(ServerCommon.CashProduct.BeforeEventPriceType.Guarrila, desc.productlist[0].manidx);

        // Shows the price before the event next to the current price, both formatted through
        // GetCashPrice.
        popup.Explain.text = SSLocalization.Format("EventPackage", 240, GetCashPrice(beforeEventInfo.cashChar, beforeEventInfo.price), GetCashPrice(product.productid, product.cashChar));
        UIButton button = popup.RightBtn.transform.FindChild("sell").GetComponent<UIButton>();
        // Buy first asks for confirmation. On OK it fills gPacket with [manidx, evtidx] and sets
        // gPacketType, as TryInappPrepare needs, then starts the purchase.
        EventDelegate.Set(button.onClick, delegate
        {
            string sz = SSLocalization.Format("mainlobby", 54, product.titles);
            PopupManager.instance.MakePopup(PopupType.OKCLR, sz, delegate
            {
                gPacket.Clear();
                gPacket.Add(product.manidx);
                gPacket.Add(desc.evtinfo.evtidx);
                gPacketType = PacketType.PrepareGuerrillaCashPackProductRequestParameter;
                TryInappPrepare();
            });
        });

        // The no button, the close button and Btn3Dlg all open the same confirmation, and its OK
        // removes all popups.
        EventDelegate onClickClose = new EventDelegate(delegate
        {
            string sz = SSLocalization.Format("mainlobby", 211);
            PopupManager.instance.MakePopup(PopupType.OKCLR, sz, PopupManager.instance.RemoveAllPops);
        });

        button = popup.RightBtn.transform.FindChild("no").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, onClickClose);

        button = popup.RightBtn.transform.FindChild("close").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, onClickClose);

        popup.Btn3Dlg = delegate
        {
            string sz = SSLocalization.Format("mainlobby", 211);
            PopupManager.instance.MakePopup(PopupType.OKCLR, sz, PopupManager.instance.RemoveAllPops);
        };
    }

    /// <summary>
    /// Fills the premium package popup. Paired labels (0/1 and 2/3) get the same text, then the
    /// daily gem amount, day count, total and bonus are written into SubText[4] to SubText[7].
    /// </summary>
    private void SetEventCashProductPopup(Popup popup, ServerCommon.CashProduct.PremiumCashProductDesc desc)
    {
        ServerCommon.CashProduct.BeforeEventPriceInfo beforeEventInfo = ManagerCS.instance.EventCashProductList.GetBeforePrice(ServerCommon.CashProduct.BeforeEventPriceType.Premium, desc.manidx);

        string sz = string.Empty;
        sz = SSLocalization.Format("EventPackage", 204, desc.days);

        popup.SubText[0].text = sz;
        popup.SubText[1].text = sz;

        sz = SSLocalization.Format("EventPackage", 205, GetCashPrice(desc.productid, desc.cashChar), GetCashPrice(beforeEventInfo.cashChar, beforeEventInfo.price));
        popup.SubText[2].text = sz;
        popup.SubText[3].text = sz;

        // Only Gems rewards are counted. For example, gem rewards of 100 and 50 over 30 days show
        // 150 per day and 4500 in total.
        IEnumerable<RewardValueDesc> rewards = desc.rwdlist.FindAll(row => row.type == RewardType.Gems);

        int value = rewards.Sum(row => row.v1);

        popup.SubText[4].text = SSLocalization.Format("EventPackage", 245, value);
        popup.SubText[5].text = SSLocalization.Format("EventPackage", 246, desc.days);
        popup.SubText[6].text = SSLocalization.Format("EventPackage", 137, value * desc.days);
        popup.SubText[7].text = SSLocalization.Format("EventPackage", 248, desc.addDia);

        UIButton button = popup.RightBtn.GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, delegate
        {
            string sz2= SSLocalization.Format("mainlobby", 54, desc.titles);
            PopupManager.instance.MakePopup(PopupType.OKCLR, sz2, delegate
            {
                gPacket.Clear();
                gPacket.Add(desc.manidx);
                gPacket.Add(desc.evtidx);
                // This type reaches the last branch of the Prepare case in HiveCallBack, so its
                // confirm is ConfirmPurchasePremiumProductRequstParameter with pid first.
                gPacketType = PacketType.PreparePurchasePremiumPackProductRequestParameter;
                TryInappPrepare();
            });
        });
    }
    #endregion
    #region Promotion Popup
    /// <summary>
    /// Opens the store buy popup for the given index, passing 0 and true.
    /// </summary>
    private void OpenShownPopup(int popupidx)
    {
        PopupManager.instance.MakeStoreBuyPopup(popupidx, 0, true);
    }
    #endregion
    #region Anniversary
    public void SelectAccureSystemBtn()
    {
        // Sends the accumulation-event request with no body, and NetworkRev waits on the reply.
        NetworkCS.instance.Connect(PacketType.PurchaseAccumulationEventRequestParameter, null, RevDelegate);
        StartCoroutine(NetworkRev(PacketType.PurchaseAccumulationEventRequestParameter));
    }
  
    /// <summary>
    /// Grade 7 has its own text, and every other grade is formatted with its number.
    /// </summary>
    string getHeroGradeName(int _grade)
    {
        if (_grade == 7)
            return SSLocalization.Format("Shop", 254);
        else
            return SSLocalization.Format("Shop", 253, _grade);
    }
    #endregion

    #region Normal Purchase
    /// <summary>
    /// Each DIA grid child is named after its index in dialistEx, e.g. a child named "3" is
    /// refilled from dialistEx[3]. Every name must parse as an int. The loop walks from the last
    /// child to the first.
    /// </summary>
    void ResetNorritecPurchaseCashProduct()
    {
        Transform parent = gameObject.transform.FindChild("Display/scroll/DIA/Grid");

        List<ServerCommon.DataTables.GeneralGameShopTable.ProductInfoEx> norritecProductEx = TableManagerCS.instance.GeneralGameShopTable.dialistEx;

        for (int i = parent.childCount; i > 0; i--)
        {
            GameObject childobj = parent.GetChild(i - 1).gameObject;
            SetProductObj(parent.GetChild(i - 1).gameObject, (norritecProductEx[int.Parse(childobj.name)]), bDia: true);
        }
    }

    /// <summary>
    /// Runs only while the SPECIAL tab is active. The i-th grid child is refilled from the i-th
    /// spcashlist entry, so the two are matched by position.
    /// </summary>
    void ResetNorritecPurchaseSpecialCashProduct()
    {
        if (checkActiveStoreTab(eStoreMenu.SPECIAL))
        {
            Transform parent = gameObject.transform.FindChild("Display/scroll/SPECIAL/Grid");
            GameObject childObject = null;
            for (int i = 0; i < parent.childCount; ++i)
            {
                childObject = parent.GetChild(i).gameObject;
                SetSpecialProductObj(childObject, _uiController.GetEnterShop.spcashlist[i]);
            }
        }
    }
    #endregion
}
