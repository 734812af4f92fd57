/*
 * Fills one shop slot prefab from a shop table row and wires its buy button. Three builders handle
 * equipment, function and gold rows, and all follow the same flow. Each sets the title and icon,
 * then picks the explain or explain2 text depending on daily purchase-limit data. It then sets the
 * spend icon and price label. Finally it either locks the slot below the required level or parses
 * the row's funcid into a PacketType and binds a matching click handler. Handlers run their
 * checks, then store the product in the shared gProductInfo and gProductObj fields before opening
 * a popup, so those fields hold the last product whose checks all passed.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.RenewShop;
using ServerCommon.DataTables;
using System;

public partial class RenewalStoreUI : MonoBehaviour
{
    /// <summary>
    /// Builds an equipment slot. The price may come from an awakening-shop row linked by
    /// awakenpickidx. When _bFreeTimer is true, it also resets the free badge and may start the
    /// free cooldown coroutine. Children "title", "icon", "btn" and "btn/value" must exist, because
    /// their lookups are dereferenced without a null check. The other children are optional and are
    /// skipped when missing.
    /// </summary>
    private bool    setStoreEquipItemObj(GameObject _itemObj, ShopExTable.EquipInfo _info, bool _bFreeTimer = true)
    {
        bool bOff = false;

        // bOff is true on every path, so the slot is always activated at the end and the method
        // always returns true.
        bOff = true;
        Transform tr = _itemObj.transform;

        UILabel lblTitle = tr.FindChild("title").GetComponent<UILabel>();
        lblTitle.text = SSLocalization.Format("newShop", _info.title_csv);

        UISprite spriteIcon = tr.FindChild("icon").GetComponent<UISprite>();
        spriteIcon.spriteName = _info.iconName;

        Transform explain = tr.FindChild("explain");
        Transform explain2 = tr.FindChild("explain2");

        // Looks up this product's purchase-restriction entry by pIdx; null when no entry matches.
        ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx.Equals(_info.pIdx));
        // Limit mode needs all three: the global daily-limit flag, a matching entry, and its
        // buyinfo. Otherwise the plain description path below is used.
        if ((true == ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit) && (null != srpi) && (null != srpi.buyinfo))
        {
            if (null != explain)
            {
                explain.gameObject.SetActive(false);
            }

            if (null != explain2)
            {
                // In limit mode explain2 carries the description, left empty when explain_csv is
                // 0. Its "limit" child shows the counters, for example cur 1 and max 3 passed into
                // Shop string 351.
                explain2.GetComponent<UILabel>().text = _info.explain_csv == 0 ? string.Empty : SSLocalization.Format("newShop", _info.explain_csv);
                explain2.gameObject.SetActive(true);
                explain2.FindChild("limit").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 351, srpi.buyinfo.cur, srpi.buyinfo.max);
            }
        }
        else
        {
            if (null != explain)
            {
                // explain_csv 0 means no description, so the label is hidden rather than shown
                // empty.
                if (_info.explain_csv != 0)
                {
                    explain.GetComponent<UILabel>().text = SSLocalization.Format("newShop", _info.explain_csv);
                    explain.gameObject.SetActive(true);
                }
                else
                {
                    explain.gameObject.SetActive(false);
                }
            }

            if (null != explain2)
            {
                explain2.gameObject.SetActive(false);
            }
        }

        // The awakening row found here, or null when none matches, decides the spend icon and
        // price below. It is also captured by the awakening buy handler, so the lookup happens
        // once at setup time and not on click.
        var awakeningEquip = TableManagerCS.instance.Shop_AwakeningEquip.AwakeningEquipShop.Find(row => row.pickidx == _info.awakenpickidx);

        Transform spendImg = tr.FindChild("btn/spendImg");
        if (null != spendImg)
        {
            string iconName = string.Empty;
            // With an awakening row, only three v1 ids map to a sprite. Any other v1 leaves
            // iconName empty, which blanks the spend icon.
            if (null != awakeningEquip)
            {
                if (awakeningEquip.v1 == 5000301)
                {
                    iconName = "top_DimensionShard";
                }
                else if (awakeningEquip.v1 == 5000302)
                {
                    iconName = "top_TimeShard";
                }
                else if (awakeningEquip.v1 == 5000303)
                {
                    iconName = "top_FissureShard";
                }
            }
            else
            {
                // Without an awakening row, the icon comes from the row's own SpendType.
                iconName = TableManagerCS.instance.FindIconName(_info.SpendType);
            }
            spendImg.GetComponent<UISprite>().spriteName = iconName;
            spendImg.GetComponent<UISprite>().MakePixelPerfect();
            spendImg.gameObject.SetActive(true);
        }

        UILabel valueLbl = tr.FindChild("btn/value").GetComponent<UILabel>();
        // The price is the awakening row's v2 when that row exists, otherwise spend_v1. A price of
        // 0 shows Shop string 59 instead of a number. For example, spend_v1 300 gives "[b]300".
        if (null != awakeningEquip)
        {
            if (awakeningEquip.v2 == 0)
            {
                valueLbl.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
            }
            else
            {
                valueLbl.text = string.Format("[b]{0}", awakeningEquip.v2);
            }
        }
        else if (_info.spend_v1 == 0)
        {
            valueLbl.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
        }
        else
        {
            valueLbl.text = string.Format("[b]{0}", _info.spend_v1);
        }

        valueLbl.gameObject.SetActive(true);

        Transform tf2 = tr.FindChild("btn2");
        if (null != tf2)
        {
            // Clearing first means rebuilding a slot never stacks old info handlers. When info_csv
            // is 0 the info button is left with no handler.
            tf2.GetComponent<UIButton>().onClick.Clear();
            if (_info.info_csv != 0)
            {
                EventDelegate.Set(tf2.GetComponent<UIButton>().onClick, () => 
                {
                    PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("newShop", _info.info_csv));
                });
            }
        }


        Transform freeObj = tr.FindChild("free");
        UIButton buyButton = tr.FindChild("btn").GetComponent<UIButton>();

        // Locked only when the required level is strictly higher than the player's. For example,
        // lvRestriction 30 with curLv 25 locks the slot, while 30 with curLv 30 does not.
        if (_info.lvRestriction > this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv)
        {
            Transform lockObj = tr.FindChild("lock");
            if (null != lockObj)
            {
                // The lock overlay shows the level requirement, and the icon is grayed only when
                // the lock child exists.
                lockObj.gameObject.SetActive(true);
                // 구매 제한 
                lockObj.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 256, _info.lvRestriction);

                spriteIcon.color = Color.gray;
            }

            Transform restrictionObj = tr.FindChild("restriction");
            if (null != restrictionObj)
            {
                // In locked state the buy button only flashes a restriction message instead of
                // buying.
                EventDelegate.Set(buyButton.onClick, () =>
                {
                    restrictionObj.gameObject.SetActive(true);
                    restrictionObj.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 96, _info.lvRestriction);
                    // Resetting before playing restarts the fade on every click, even
                    // mid-animation. The finish callback hides the message again.
                    restrictionObj.GetComponent<TweenAlpha>().ResetToBeginning();
                    restrictionObj.GetComponent<TweenAlpha>().PlayForward();
                    restrictionObj.GetComponent<TweenAlpha>().SetOnFinished(() =>
                    {
                        restrictionObj.gameObject.SetActive(false);
                    });
                });
            }

            if (null != freeObj)
            {
                // Locked slots never show the free badge.
                freeObj.gameObject.SetActive(false);
            }
        }
        else
        {
            // funcid must be an exact, case-sensitive PacketType member name or its numeric value.
            // Otherwise Enum.Parse throws and setup stops here, leaving the slot inactive. A
            // parsed type with no case below gets no buy handler from this method.
            PacketType pType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);

            switch(pType)
            {
                case PacketType.BuyRandomEquipByGemRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        // Checks run in order: purchase count, then price including the sale
                        // value, then item inventory space. The first failing check ends the click
                        // without recording a product.
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue))
                        {
                            return;
                        }

                        if (false == this._uiController._FinaceObject.IsItemCapacity())
                        {
                            return;
                        }

                        // Recording the product and the clicked slot object before the popup opens
                        // leaves gProductInfo and gProductObj pointing at this slot.
                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
                    });
                }
                break;

                // The gold variant runs the same checks and popup as the gem variant; only the
                // packet type stored with the product differs.
                case PacketType.BuyRandomEquipByGoldRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                        {
                            if (false == isEnoughBuyCount(_info.pIdx))
                            {
                                return;
                            }

                            if (false == isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue))
                            {
                                return;
                            }

                            if (false == this._uiController._FinaceObject.IsItemCapacity())
                            {
                                return;
                            }

                            setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, 0, pType, _info.title_csv);
                            gProductObj = _itemObj;

                            PopupManager.instance.MakeShopPickOkCLRPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)));
                        });
                }
                break;

                case PacketType.PickShopRuneRequestParameter:
                {
                    // Unlike the equipment cases, the rune case checks rune space before the
                    // price, and uses isEnoughGeneralValue without the sale value.
                    EventDelegate.Set(buyButton.onClick, () =>
                        {
                            if (false == isEnoughBuyCount(_info.pIdx))
                            {
                                return;
                            }

                            if (false == this._uiController._FinaceObject.IsRuneCapacity())
                            {
                                return;
                            }

                            if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                            {
                                return;
                            }

                            setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, 0, pType, _info.title_csv);
                            gProductObj = _itemObj;

                            // Runes open the ask popup instead of the pick confirmation popup used
                            // for equipment.
                            PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                        });
                }
                break;
                    
                case PacketType.AwakeningEquip_PickRequestParameter:
                {
                    // The awakening pick checks only the purchase count and the awakening row
                    // captured at setup. It records no product and hands the row straight to its
                    // own pick popup.
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }
                        // No matching awakening row makes the button do nothing after the count
                        // check.
                        if (null == awakeningEquip)
                        {
                            return;
                        }
                        PopupManager.instance.MakeAwakenFragmentEquipPickPopup(awakeningEquip);

                    });
                }
                break;

                case PacketType.PickRandomJewelRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughPickableValue(_info.pIdx, _info.SpendType, _info.spend_v1, _info.salesSpendValue))
                        {
                            return;
                        }

                        // Jewels check jewel inventory space instead of item space.
                        if (false == this._uiController._FinaceObject.IsJewelCapacity())
                        {
                            return;
                        }

                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, _info.salesSpendValue, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        // The jewel popup text comes from pick_csv rather than the shared Shop 39
                        // title message.
                        PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("newShop", _info.pick_csv), null, null);
                    });
                }
                break;

            }
            // Passing _bFreeTimer false skips this block entirely, leaving the free badge and any
            // timer as they are. Otherwise the badge is hidden, and a cooldown coroutine starts
            // only for a positive freeCoolTimeMins.
            if ((true == _bFreeTimer) && (null != freeObj))
            {
                freeObj.gameObject.SetActive(false);

                if (0 < _info.freeCoolTimeMins)
                {
                    StartCoroutine(CoroutineStoreFreeTimer(_itemObj, _info.pIdx, _info.spend_v1));
                }
            }
        }
        
        // The slot is shown only after every child has been configured.
        _itemObj.transform.gameObject.SetActive(bOff);

        return bOff;
    }

    /// <summary>
    /// Builds a slot for a function product such as keys, sweep tickets, VIP packs or renames. It
    /// uses the same layout flow as the equipment builder but has no awakening lookup or free
    /// timer. "title", "icon", "btn" and "btn/value" are required children.
    /// </summary>
    private bool    setStoreFuncItemObj(GameObject _itemObj, ShopExTable.FuncInfo _info)
    {
        bool bOff = false;

        bOff = true;
        Transform tr = _itemObj.transform;

        UILabel lblTitle = tr.FindChild("title").GetComponent<UILabel>();
        lblTitle.text = SSLocalization.Format("newShop", _info.title_csv);

        UISprite spriteIcon = tr.FindChild("icon").GetComponent<UISprite>();
        spriteIcon.spriteName = _info.iconName;

        Transform explain = tr.FindChild("explain");
        Transform explain2 = tr.FindChild("explain2");

        // Same daily-limit lookup as for equipment, keyed by this row's pIdx.
        ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx.Equals(_info.pIdx));
        if ((true == ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit) && (null != srpi) && (null != srpi.buyinfo))
        {
            if (null != explain)
            {
                explain.gameObject.SetActive(false);
            }

            if (null != explain2)
            {
                // In limit mode explain2 shows the description, or empty text when explain_csv is
                // 0, plus the cur/max counters.
                explain2.GetComponent<UILabel>().text = _info.explain_csv == 0 ? string.Empty : SSLocalization.Format("newShop", _info.explain_csv);
                explain2.gameObject.SetActive(true);
                explain2.FindChild("limit").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 351, srpi.buyinfo.cur, srpi.buyinfo.max);
            }
        }
        else
        {
            if (null != explain)
            {
                // Without limit data, a nonzero explain_csv shows the description and 0 hides it.
                if (_info.explain_csv != 0)
                {
                    explain.GetComponent<UILabel>().text = SSLocalization.Format("newShop", _info.explain_csv);
                    explain.gameObject.SetActive(true);
                }
                else
                {
                    explain.gameObject.SetActive(false);
                }
            }

            if (null != explain2)
            {
                explain2.gameObject.SetActive(false);
            }
        }

        Transform spendImg = tr.FindChild("btn/spendImg");
        if (null != spendImg)
        {
            // Function items always take their spend icon from SpendType.
            spendImg.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_info.SpendType);
            spendImg.GetComponent<UISprite>().MakePixelPerfect();
            spendImg.gameObject.SetActive(true);
        }

        UILabel valueLbl = tr.FindChild("btn/value").GetComponent<UILabel>();
        // A price of 0 shows Shop string 59 instead of a number.
        if (_info.spend_v1 == 0)
        {
            valueLbl.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
        }
        else
        {
            valueLbl.text = string.Format("[b]{0}", _info.spend_v1);
        }
        valueLbl.gameObject.SetActive(true);

        Transform freeObj = tr.FindChild("free");
        UIButton buyButton = tr.FindChild("btn").GetComponent<UIButton>();

        // Same strict comparison as for equipment: a required level equal to the player's level
        // unlocks the slot.
        if (_info.lvRestriction > this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv)
        {
            Transform lockObj = tr.FindChild("lock");
            if (null != lockObj)
            {
                lockObj.gameObject.SetActive(true);
                // 구매 제한 
                lockObj.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 256, _info.lvRestriction);

                spriteIcon.color = Color.gray;
            }

            Transform restrictionObj = tr.FindChild("restriction");
            if (null != restrictionObj)
            {
                // Locked slots get a handler that only fades in the level restriction message and
                // hides it when the tween ends.
                EventDelegate.Set(buyButton.onClick, () =>
                {
                    restrictionObj.gameObject.SetActive(true);
                    restrictionObj.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 96, _info.lvRestriction);
                    restrictionObj.GetComponent<TweenAlpha>().ResetToBeginning();
                    restrictionObj.GetComponent<TweenAlpha>().PlayForward();
                    restrictionObj.GetComponent<TweenAlpha>().SetOnFinished(() =>
                    {
                        restrictionObj.gameObject.SetActive(false);
                    });
                });
            }

            if (null != freeObj)
            {
                freeObj.gameObject.SetActive(false);
            }
        }
        else
        {
            // The same Enum.Parse rule applies: a funcid that names no PacketType throws here.
            PacketType pType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);

            switch(pType)
            {
                case PacketType.BuyPlayingKeyRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        // Each function case checks the purchase count, then affordability without
                        // a sale value, before recording the product.
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                        {
                            return;
                        }

                        // Function products pass 0 where equipment passes salesSpendValue, so no
                        // sale price is recorded for them.
                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                    });
                }
                break;

                case PacketType.BuySweepTicketByGemRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                        {
                            return;
                        }

                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                    });
                }
                break;

                case PacketType.BuyVIPPackRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                        {
                            return;
                        }

                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                    });
                }
                break;

                case PacketType.DirectBuyShopFunctionRequest: 
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                        {
                            return;
                        }

                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;

                        PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                    });
                }
                    break;

                case PacketType.Rename_AccountNickNameRequestParameter: 
                {
                    // Account rename records the product, then opens the nickname popup with pIdx
                    // and receiveNickChange as its result callback instead of a generic ask popup.
                    EventDelegate.Set(buyButton.onClick, () =>
                    {
                        if (false == isEnoughBuyCount(_info.pIdx))
                        {
                            return;
                        }

                        if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                        {
                            return;
                        }

                        setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                        gProductObj = _itemObj;
                        PopupManager.instance.MakeNickChangePopup(_info.pIdx, receiveNickChange);
                    });
                }
                    break;

                case PacketType.Rename_GuildNameRequestParameter:
                {
                    // Guild rename eligibility is decided once at setup. The player must be in a
                    // guild and be its master, meaning the guild's gm_accidx equals the player's
                    // own accidx. The else-if reads guildInfo only after guild membership is
                    // confirmed.
                    bool isChangeOk = true;
                    if (false == NetworkCS.bGuildJoin)
                    {
                        isChangeOk = false;
                    }
                    else if (_uiController.GetEnterLobby.guildInfo.gm_accidx != _uiController.GetEnterLobby.primeInfo.accidx)
                    {
                        
                        isChangeOk = false;
                    }
                    
                    if (!isChangeOk)
                    {
                        // Ineligible players see the "un" marker and a grayed button, and no buy
                        // handler is bound here.
                        buyButton.transform.FindChild("un").gameObject.SetActive(true);
                        buyButton.GetComponent<UISprite>().color = Color.gray;
                    }
                    else
                    {
                        
                        EventDelegate.Set(buyButton.onClick, () =>
                        {
                            if (false == isEnoughBuyCount(_info.pIdx))
                            {
                                return;
                            }
                            
                            if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                            {
                                return;
                            }
                            
                            setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                            gProductObj = _itemObj;
                            // Eligible players pass the same count and price checks, then get the
                            // guild rename popup with receiveGuildNameChange as its callback.
                            PopupManager.instance.MakeGuildNameChangePopup(_info.pIdx, receiveGuildNameChange);
                        });                        
                    }
                }
                    break;
            }
        }
        
        _itemObj.transform.gameObject.SetActive(bOff);

        return bOff;
    }
    
    /// <summary>
    /// Builds a gold package slot. Beyond the shared layout, it shows the base and bonus amounts.
    /// Its only bound purchase type is BuyGoldByGemRequestParameter.
    /// </summary>
    private bool    setStoreGoldItemObj(GameObject _itemObj, ShopExTable.GoldInfo _info)
    {
        bool bOff = false;

        bOff = true;
        Transform tr = _itemObj.transform;

        UILabel lblTitle = tr.FindChild("title").GetComponent<UILabel>();
        lblTitle.text = SSLocalization.Format("newShop", _info.title_csv);

        UISprite spriteIcon = tr.FindChild("icon").GetComponent<UISprite>();
        spriteIcon.spriteName = _info.iconName;

        Transform explain = tr.FindChild("explain");
        Transform explain2 = tr.FindChild("explain2");

        // Same daily-limit lookup and explain/explain2 switch as the other builders, keyed by
        // pIdx.
        ShopRestrictProductInfo srpi = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx.Equals(_info.pIdx));
        if ((true == ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit) && (null != srpi) && (null != srpi.buyinfo))
        {
            if (null != explain)
            {
                explain.gameObject.SetActive(false);
            }

            if (null != explain2)
            {
                explain2.GetComponent<UILabel>().text = _info.explain_csv == 0 ? string.Empty : SSLocalization.Format("newShop", _info.explain_csv);
                explain2.gameObject.SetActive(true);
                explain2.FindChild("limit").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 351, srpi.buyinfo.cur, srpi.buyinfo.max);
            }
        }
        else
        {
            if (null != explain)
            {
                if (_info.explain_csv != 0)
                {
                    explain.GetComponent<UILabel>().text = SSLocalization.Format("newShop", _info.explain_csv);
                    explain.gameObject.SetActive(true);
                }
                else
                {
                    explain.gameObject.SetActive(false);
                }
            }

            if (null != explain2)
            {
                explain2.gameObject.SetActive(false);
            }
        }

        Transform baseValue = tr.FindChild("baseValue");
        if (null != baseValue)
        {
            // Both amount labels are optional. For example, baseValue 1000 and bonusValue 100 show
            // "[b]1000" and "[b]+100".
            baseValue.GetComponent<UILabel>().text = string.Format("[b]{0}", _info.baseValue);
        }

        Transform bonusValue = tr.FindChild("bonusValue");
        if (null != bonusValue)
        {
            bonusValue.GetComponent<UILabel>().text = string.Format("[b]+{0}", _info.bonusValue);
        }

        Transform spendImg = tr.FindChild("btn/spendImg");
        if (null != spendImg)
        {
            // The spend icon comes from SpendType, and MakePixelPerfect resizes the sprite to its
            // source size.
            spendImg.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_info.SpendType);
            spendImg.GetComponent<UISprite>().MakePixelPerfect();
            spendImg.gameObject.SetActive(true);
        }

        UILabel valueLbl = tr.FindChild("btn/value").GetComponent<UILabel>();
        // A price of 0 shows Shop string 59 instead of a number.
        if (_info.spend_v1 == 0)
        {
            valueLbl.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
        }
        else
        {
            valueLbl.text = string.Format("[b]{0}", _info.spend_v1);
        }
        valueLbl.gameObject.SetActive(true);

        Transform freeObj = tr.FindChild("free");
        UIButton buyButton = tr.FindChild("btn").GetComponent<UIButton>();

        // Below the required level, the slot shows the lock overlay and restriction message
        // instead of a buy handler.
        if (_info.lvRestriction > this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv)
        {
            Transform lockObj = tr.FindChild("lock");
            if (null != lockObj)
            {
                lockObj.gameObject.SetActive(true);
                // 구매 제한 
                lockObj.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 256, _info.lvRestriction);

                spriteIcon.color = Color.gray;
            }

            Transform restrictionObj = tr.FindChild("restriction");
            if (null != restrictionObj)
            {
                EventDelegate.Set(buyButton.onClick, () =>
                {
                    restrictionObj.gameObject.SetActive(true);
                    restrictionObj.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 96, _info.lvRestriction);
                    restrictionObj.GetComponent<TweenAlpha>().ResetToBeginning();
                    restrictionObj.GetComponent<TweenAlpha>().PlayForward();
                    restrictionObj.GetComponent<TweenAlpha>().SetOnFinished(() =>
                    {
                        restrictionObj.gameObject.SetActive(false);
                    });
                });
            }

            if (null != freeObj)
            {
                freeObj.gameObject.SetActive(false);
            }
        }
        else
        {
            // Any parsed type other than BuyGoldByGemRequestParameter leaves the buy button
            // without a handler from this method.
            PacketType pType = (PacketType)Enum.Parse(typeof(PacketType), _info.funcid);

            switch(pType)
            {
                case PacketType.BuyGoldByGemRequestParameter:
                {
                    buyButton.onClick.Clear();
                    EventDelegate.Set(buyButton.onClick, () =>
                        {
                            // Checks the purchase count, then affordability, before recording the
                            // gold product and opening the ask popup.
                            if (false == isEnoughBuyCount(_info.pIdx))
                            {
                                return;
                            }

                            if (false == isEnoughGeneralValue(_info.SpendType, _info.spend_v1))
                            {
                                return;
                            }

                            setProductInfo(gProductInfo, _info.pIdx, _info.iconName, _info.SpendType, _info.spend_v1, 0, 0, pType, _info.title_csv);
                            gProductObj = _itemObj;

                            PopupManager.instance.MakeShopAskPopup(SSLocalization.Format("Shop", 39, SSLocalization.Format("newShop", _info.title_csv)), null, null);
                        });
                }
                break;
            }
        }
        
        // As in the other builders, the slot is always activated and the method returns true.
        _itemObj.transform.gameObject.SetActive(bOff);

        return bOff;
    }

}
