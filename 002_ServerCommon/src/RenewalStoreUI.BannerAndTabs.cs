/*
 * Builds and drives the store screen's sub-tab bars, recommendation banners and mileage gauge. Tab
 * contents are built once per tab from ShopExTable rows into NGUI grids, and each item object's
 * name records its tab, category, order id, product index and display condition. setDiaStoreBarTab
 * later reads those fields back from the name to filter the grid. Banners are created from the
 * sorted recommend list, with a matching row of order indicators that follows whichever banner is
 * centered. A banner click opens its linked tab and sub-tab. SetShopMileage picks the current and
 * next mileage products to fill the progress bar.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.CashProduct;

public partial class RenewalStoreUI : MonoBehaviour {

    /// <summary>
    /// Switches the Dia tab to the given sub-tab by showing only the grid items whose category
    /// field matches it and whose condition field is true, then re-sorts the grid. Selecting the
    /// sub-tab already shown does nothing.
    /// </summary>
    private void setDiaStoreBarTab(eDiaStoreBarTabType _type) {
        if(_DiaStoreBarTabType == _type)
            return;

        // No sound plays when the previous state is None, which is the state initStoreBarTab sets
        // just before selecting the default sub-tab.
        if(_DiaStoreBarTabType != eDiaStoreBarTabType.None) {
            SoundPlay.instance.Play(SOUND_LIST.UI_SELECT2, SOUND_TYPE.EFFECT_TYPE);
        }

        _DiaStoreBarTabType = _type;

        // StoreTabMaxCount holds the number of distinct categories found by initStoreTab. With one
        // category or none, the sub-tab bar is hidden.
        if(StoreTabMaxCount[(int)eStoreTabType.Dia - 1] <= 1) {
            StoreBarObjs[(int)eStoreTabType.Dia - 1].SetActive(false);            
        }
        else {
            StoreBarObjs[(int)eStoreTabType.Dia - 1].SetActive(true);

            // Only two sub-tab buttons exist. Button i belongs to the sub-tab whose enum value is
            // i + 1, so Normal is assumed to be 1 and Dia2 to be 2.
            for(int i = 0; i < 2; ++i) {
                if((int)_DiaStoreBarTabType == i + 1) {
                    DiaStoreTabBarOnBtnObjs[i].SetActive(true);
                    DiaStoreTabBarOffBtnObjs[i].SetActive(false);
                }
                else {
                    DiaStoreTabBarOnBtnObjs[i].SetActive(false);
                    DiaStoreTabBarOffBtnObjs[i].SetActive(true);
                }
            }
        }

        string[] objNames = null;
        GameObject object_item = null;
        for(int i = 0; i < StoreListGrids[(int)eStoreTabType.Dia - 1].transform.childCount; ++i) {
            object_item = StoreListGrids[(int)eStoreTabType.Dia - 1].transform.GetChild(i).gameObject;

            // Index 1 is compared with the sub-tab value and index 4 is parsed as the condition.
            // initStoreTab writes the category second and the condition fifth into
            // strNameRuleFormat. A name that does not parse makes int.Parse or bool.Parse throw.
            objNames = getStoreItemName(object_item.name);
            int typeValue = int.Parse(objNames[1]);
            bool bCondition = bool.Parse(objNames[4]);
            if(typeValue == (int)_DiaStoreBarTabType) {
                if(bCondition) {
                    object_item.SetActive(true);
                }
                else {
                    object_item.SetActive(false);
                }
            }
            else {
                object_item.SetActive(false);
            }
        }
        // The scroll position is reset before repositioning, so the filtered list starts at the
        // top.
        StoreListScrollViews[(int)eStoreTabType.Dia - 1].ResetPosition();
        // Alphabetic sorting goes by object name, which is why initStoreTab pads the order id to
        // two digits: order 2 becomes "02" and sorts before "10", whereas "2" would sort after
        // "10".
        StoreListGrids[(int)eStoreTabType.Dia - 1].sorting = UIGrid.Sorting.Alphabetic;
        StoreListGrids[(int)eStoreTabType.Dia - 1].Reposition();
    }

#region EventCallback Function
    /// <summary>
    /// Button callbacks that pick a Dia sub-tab. initStoreBarTab also calls the Normal one to
    /// select the default.
    /// </summary>
    public void SelectDiaStoreBarTab_NormalBtn() {
        setDiaStoreBarTab(eDiaStoreBarTabType.Normal);
    }
    public void SelectDiaStoreBarTab_Dia2Btn() {
        setDiaStoreBarTab(eDiaStoreBarTabType.Dia2);
    }
#endregion

#region Banner Function
    /// <summary>
    /// Sorts the shared table list in place by ascending orderid, so later readers of
    /// ShopExTable.recommand see this order. The banners and the order indicators are then built in
    /// that order.
    /// </summary>
    private void setBanner() {
        List<ShopExTable.RecommandInfo> bannerList = TableManagerCS.instance.ShopExTable.recommand;
        bannerList.Sort((ShopExTable.RecommandInfo _left, ShopExTable.RecommandInfo _right) => _left.orderid.CompareTo(_right.orderid));
        createBanner(bannerList);

        BannerGrid.Reposition();
        setBannerOrderList(bannerList);
    }
    /// <summary>
    /// Adds one banner per recommend entry whose prefab loads. An entry whose prefab is missing is
    /// skipped.
    /// </summary>
    private void createBanner(List<ShopExTable.RecommandInfo> _bannerList) {
        GameObject _bannerItem = null;
        GameObject _newBanner = null;
        for(int i = 0; i < _bannerList.Count; ++i) {
            _newBanner = Resmanager.AssetLoad(ASSET_TYPE.ETC_UI, "Etc_UI/ShopBanner/" + _bannerList[i].prefab, "prefab") as GameObject;
            if(_newBanner == null) {
                continue;
            }

            _bannerItem = NGUITools.AddChild(BannerGrid.gameObject, _newBanner);
            // The banner name is its orderid, and activeBannerOrder matches indicators to banners
            // by that number. Two entries sharing an orderid would light the same indicators.
            _bannerItem.name = _bannerList[i].orderid.ToString();

            // The click list is cleared first so that only selectBannerBtn is bound, even if the
            // prefab came with its own handlers.
            _bannerItem.GetComponent<UIEventTrigger>().onClick.Clear();
            EventDelegate.Set(_bannerItem.GetComponent<UIEventTrigger>().onClick, selectBannerBtn);

            // The prefab may or may not already carry StoreBannerInfoLoad. It is added when
            // missing, so every created banner can report its table entry.
            StoreBannerInfoLoad infoLoad = _bannerItem.GetComponent<StoreBannerInfoLoad>();
            if(infoLoad == null) {
                infoLoad = _bannerItem.AddComponent<StoreBannerInfoLoad>();
            }
            infoLoad.SetStoreBannerInfo(_bannerList[i]);
        }
    }
    /// <summary>
    /// With a single banner or none, no indicators are made and no center callback is set.
    /// </summary>
    private void setBannerOrderList(List<ShopExTable.RecommandInfo> _bannerList) {
        if(_bannerList.Count <= 1) {
            return;
        }

        GameObject _orderItem = null;
        for(int i = 0; i < _bannerList.Count; ++i) {
            // The indicators are created for every list entry, including entries whose banner
            // prefab did not load.
            _orderItem = NGUITools.AddChild(BannerOrderListGrid.gameObject, tStoreBannerOrderList);
            _orderItem.name = _bannerList[i].orderid.ToString();
        }

        // BannerCenterOnChild calls this whenever a banner becomes centered, so the indicator row
        // follows scrolling.
        BannerCenterOnChild.onCenter = (GameObject oncenterObj) => {
            activeBannerOrder(oncenterObj);
            return;
        };
    }
    /// <summary>
    /// Turns on the "active" child of the indicator whose name equals the centered banner's
    /// orderid, and turns it off on all others.
    /// </summary>
    private void activeBannerOrder(GameObject _oncenterObj) {
        StoreBannerInfoLoad info = _oncenterObj.transform.GetComponent<StoreBannerInfoLoad>();
        Transform _orderItem = null;
        for(int i = 0; i < BannerOrderListGrid.transform.childCount; ++i) {
            _orderItem = BannerOrderListGrid.transform.GetChild(i);

            if(_orderItem != null) {
                int _value = int.Parse(_orderItem.name);
                if(_value == info.GetStoreBannerInfo().orderid) {
                    _orderItem.FindChild("active").gameObject.SetActive(true);
                }
                else {
                    _orderItem.FindChild("active").gameObject.SetActive(false);
                }
            }
        }
    }
    private void selectBannerBtn() {
        // UIEventTrigger.current is the trigger now firing, which is the clicked banner because
        // createBanner bound this handler on each banner's trigger.
        Transform bannerObj = UIEventTrigger.current.transform;
        if(bannerObj == null)
            return;

        StoreBannerInfoLoad info = bannerObj.GetComponent<StoreBannerInfoLoad>();

        if(info == null)
            return;

        // linkType picks the main tab and linkSubType the sub-tab within it. The main tab is
        // selected first, so the sub-tab set from the banner is the one left showing. A linkType
        // that matches no case does nothing.
        switch((eStoreTabType)info.GetStoreBannerInfo().linkType) {
            case eStoreTabType.Hero:
                SelectTabHeroBtn();
                setHeroStoreBarTab((eHeroStoreBarTabType)info.GetStoreBannerInfo().linkSubType);
                break;
            case eStoreTabType.Equip:
                SelectTabEquipBtn();
                setEquipStoreBarTab((eEquipStoreBarTabType)info.GetStoreBannerInfo().linkSubType);
                break;
            case eStoreTabType.Func:
                SelectTabFuncBtn();
                setFuncStoreBarTab((eFuncStoreBarTabType)info.GetStoreBannerInfo().linkSubType);
                break;
            case eStoreTabType.Gold:
                SelectTabGoldBtn();
                setGoldStoreBarTab((eGoldStoreBarTabType)info.GetStoreBannerInfo().linkSubType);
                break;
            case eStoreTabType.Dia:
                SelectTabDiaBtn();
                setDiaStoreBarTab((eDiaStoreBarTabType)info.GetStoreBannerInfo().linkSubType);
                break;
        }
    }
#endregion

#region Mileage Function
    /// <summary>
    /// Picks the current and next mileage products for the given point total and fills the gauge.
    /// </summary>
    public void SetShopMileage(long _point) {
        _uiController.SetShopMileageValue(_point);

        int index = 0;
        CurMileageProductInfo = null;
        List<ShopExMileageTable.ProductInfo> MileageList = TableManagerCS.instance.ShopExMileageTable.products;
        // The negated comparison sorts the shared product list by descending orderid.
        MileageList.Sort((ShopExMileageTable.ProductInfo a, ShopExMileageTable.ProductInfo b) => -a.orderid.CompareTo(b.orderid));
        // Every product whose spend_mileage the point total reaches overwrites the choice, so the
        // last such product in the sorted order becomes current. The entry right after it in that
        // order becomes next, or null when it is the last entry.
        for(int i = 0; i < MileageList.Count; ++i) {
            if(_point >= MileageList[i].spend_mileage) {
                CurMileageProductInfo = MileageList[i];
                index = i + 1;
                if(index < MileageList.Count) {
                    NextMileageProductInfo = MileageList[index];
                }
                else {
                    NextMileageProductInfo = null;
                }
            }
        }


        float curValue = 0f;
        float nextValue = 0f;

        MileageEffect.SetActive(false);
        MileageUnObj.SetActive(false);
        // Worked example: current spend_mileage 100, next 300, points 150 gives curValue 50 and
        // nextValue 199, so the bar is about 0.25.
        if(CurMileageProductInfo != null) {
            if(NextMileageProductInfo != null) {
                curValue = _point - CurMileageProductInfo.spend_mileage;
                nextValue = NextMileageProductInfo.spend_mileage - 1 - CurMileageProductInfo.spend_mileage;
            }
            else {
                curValue = _point - CurMileageProductInfo.spend_mileage;
                nextValue = curValue;
                MileageEffect.SetActive(true);
            }

            MileageBoxImg.spriteName = CurMileageProductInfo.iconName;
        }
        else {
            NextMileageProductInfo = MileageList[0];
            curValue = _point;
            nextValue = NextMileageProductInfo.spend_mileage - 1;
            MileageBoxImg.spriteName = "MileageBox1";
            MileageUnObj.SetActive(true);
        }

        MileageProgressBar.value = curValue / nextValue;
        // "#,##0" groups thousands, so 12345 shows as "12,345". The leading [b] is NGUI bold
        // markup.
        MileageGaugeValue.text = string.Format("[b]{0}", _point.ToString("#,##0"));
    }
    
#endregion

#region EventCallback Function
    public void SelectShopMileageExchangeBtn() {
        // Passes the current product to the exchange popup. It is null when no tier has been
        // reached.
        PopupManager.instance.MakeShopMileageAskPopup(CurMileageProductInfo);
    }

    public void SelectShopMileageHelpBtn() {
        PopupManager.instance.MakeShopMileageHelpPopup();
    }

    public void SelectAccureSystemBtn() {
        ReceivePacket(PacketType.PurchaseAccumulationEventRequestParameter);
    }
#endregion

    /// <summary>
    /// Populates a tab's grid once. The flag stays set until resetTab clears it. Arrays are indexed
    /// by enum value minus one, so the first tab type is taken to be 1.
    /// </summary>
    private void initStoreTab(eStoreTabType _type) {
        if(!bInitializeTab[(int)_type - 1]) {
            bInitializeTab[(int)_type - 1] = true;

            // Collects the distinct categories of the rows that were actually added. Its count
            // becomes StoreTabMaxCount, which decides whether the sub-tab bar is shown.
            List<int> categoryList = new List<int>();
            switch(_type) {
                case eStoreTabType.Hero:
                    // A switch statement shares one scope, so this variable declared in the Hero
                    // section is also used by the later sections, each of which resets it first.
                    GameObject tmpItemObj = null;
                    for(int i = 0; i < TableManagerCS.instance.ShopExTable.hero.Count; ++i) {
                        // addStoreItemObj returns the template for the row, or null, and a null
                        // result skips the row entirely.
                        tmpItemObj = addStoreItemObj(TableManagerCS.instance.ShopExTable.hero[i].prefabName, TableManagerCS.instance.ShopExTable.hero[i].exposeMkt);
                        if(tmpItemObj != null) {
                            tmpItemObj = NGUITools.AddChild(StoreListGrids[(int)_type - 1].gameObject, tmpItemObj);
                            // The setter fills the new object from the row and returns whether the
                            // item should show. That result is written into the name for
                            // setDiaStoreBarTab-style filtering.
                            bool bCondition = setStoreHeroItemObj(tmpItemObj, TableManagerCS.instance.ShopExTable.hero[i], true);

                            tmpItemObj.name = string.Format(strNameRuleFormat, (int)_type, TableManagerCS.instance.ShopExTable.hero[i].category, TableManagerCS.instance.ShopExTable.hero[i].orderid.ToString("00"), TableManagerCS.instance.ShopExTable.hero[i].pIdx, bCondition);
                            if(!categoryList.Contains(TableManagerCS.instance.ShopExTable.hero[i].category)) {
                                categoryList.Add(TableManagerCS.instance.ShopExTable.hero[i].category);
                            }
                        }
                    }
                    break;
                case eStoreTabType.Equip:
                    tmpItemObj = null;
                    for(int i = 0; i < TableManagerCS.instance.ShopExTable.equip.Count; ++i) {
                        tmpItemObj = addStoreItemObj(TableManagerCS.instance.ShopExTable.equip[i].prefabName, TableManagerCS.instance.ShopExTable.equip[i].exposeMkt);
                        if(tmpItemObj != null) {
                            tmpItemObj = NGUITools.AddChild(StoreListGrids[(int)_type - 1].gameObject, tmpItemObj);
                            bool bCondition = setStoreEquipItemObj(tmpItemObj, TableManagerCS.instance.ShopExTable.equip[i], true);

                            tmpItemObj.name = string.Format(strNameRuleFormat, (int)_type, TableManagerCS.instance.ShopExTable.equip[i].category, TableManagerCS.instance.ShopExTable.equip[i].orderid.ToString("00"), TableManagerCS.instance.ShopExTable.equip[i].pIdx, bCondition);
                            if(!categoryList.Contains(TableManagerCS.instance.ShopExTable.equip[i].category)) {
                                categoryList.Add(TableManagerCS.instance.ShopExTable.equip[i].category);
                            }
                        }
                    }
                    break;
                case eStoreTabType.Func:
                    tmpItemObj = null;
                    for(int i = 0; i < TableManagerCS.instance.ShopExTable.function.Count; ++i) {
                        tmpItemObj = addStoreItemObj(TableManagerCS.instance.ShopExTable.function[i].prefabName, TableManagerCS.instance.ShopExTable.function[i].exposeMkt);
                        if(tmpItemObj != null) {
                            tmpItemObj = NGUITools.AddChild(StoreListGrids[(int)_type - 1].gameObject, tmpItemObj);
                            bool bCondition = setStoreFuncItemObj(tmpItemObj, TableManagerCS.instance.ShopExTable.function[i]);

                            tmpItemObj.name = string.Format(strNameRuleFormat, (int)_type, TableManagerCS.instance.ShopExTable.function[i].category, TableManagerCS.instance.ShopExTable.function[i].orderid.ToString("00"), TableManagerCS.instance.ShopExTable.function[i].pIdx, bCondition);
                            if(!categoryList.Contains(TableManagerCS.instance.ShopExTable.function[i].category)) {
                                categoryList.Add(TableManagerCS.instance.ShopExTable.function[i].category);
                            }
                        }
                    }

                    break;
                case eStoreTabType.Gold:
                    tmpItemObj = null;
                    for(int i = 0; i < TableManagerCS.instance.ShopExTable.gold.Count; ++i) {
                        tmpItemObj = addStoreItemObj(TableManagerCS.instance.ShopExTable.gold[i].prefabName, TableManagerCS.instance.ShopExTable.gold[i].exposeMkt);
                        if(tmpItemObj != null) {
                            tmpItemObj = NGUITools.AddChild(StoreListGrids[(int)_type - 1].gameObject, tmpItemObj);
                            bool bCondition = setStoreGoldItemObj(tmpItemObj, TableManagerCS.instance.ShopExTable.gold[i]);

                            tmpItemObj.name = string.Format(strNameRuleFormat, (int)_type, TableManagerCS.instance.ShopExTable.gold[i].category, TableManagerCS.instance.ShopExTable.gold[i].orderid.ToString("00"), TableManagerCS.instance.ShopExTable.gold[i].pIdx, bCondition);
                            if(!categoryList.Contains(TableManagerCS.instance.ShopExTable.gold[i].category)) {
                                categoryList.Add(TableManagerCS.instance.ShopExTable.gold[i].category);
                            }
                        }
                    }

                    break;
                case eStoreTabType.Dia:
                    tmpItemObj = null;
                    BasicCashProductDesc tmpCashData = null;
                    for(int i = 0; i < TableManagerCS.instance.ShopExTable.dia.Count; ++i) {
                        tmpItemObj = addStoreItemObj(TableManagerCS.instance.ShopExTable.dia[i].prefabName, TableManagerCS.instance.ShopExTable.dia[i].exposeMkt);
                        if(tmpItemObj != null) {
                            // Dia rows also look up their cash product description by pIdx, which
                            // setStoreDiaItemObj uses together with the row.
                            tmpCashData = getBasicCashProductDesc(TableManagerCS.instance.ShopExTable.dia[i].pIdx);
                            tmpItemObj = NGUITools.AddChild(StoreListGrids[(int)_type - 1].gameObject, tmpItemObj);
                            bool bCondition = setStoreDiaItemObj(tmpItemObj, TableManagerCS.instance.ShopExTable.dia[i], tmpCashData);

                            tmpItemObj.name = string.Format(strNameRuleFormat, (int)_type, TableManagerCS.instance.ShopExTable.dia[i].category, TableManagerCS.instance.ShopExTable.dia[i].orderid.ToString("00"), TableManagerCS.instance.ShopExTable.dia[i].pIdx, bCondition);
                            if(!categoryList.Contains(TableManagerCS.instance.ShopExTable.dia[i].category)) {
                                categoryList.Add(TableManagerCS.instance.ShopExTable.dia[i].category);
                            }
                        }
                    }
                    break;
            }

            // If every row was skipped, the count is 0 and the bar is hidden, as it is for a
            // single category.
            StoreTabMaxCount[(int)_type - 1] = categoryList.Count;
        }
    }

    /// <summary>
    /// Resets the tab's sub-tab state to None before selecting Normal. Without that reset, the
    /// equality check in the setter could skip the refresh. For the Dia tab, the None state also
    /// keeps the selection sound from playing.
    /// </summary>
    private void initStoreBarTab(eStoreTabType _type) {
        switch(_type) {
            case eStoreTabType.Hero:
                _HeroStoreBarTabType = eHeroStoreBarTabType.None;
                SelectHeroStoreBarTab_NormalBtn();
                break;
            case eStoreTabType.Equip:
                _EquipStoreBarTabType = eEquipStoreBarTabType.None;
                SelectEquipStoreBarTab_NormalBtn();
                break;
            case eStoreTabType.Func:
                _FuncStoreBarTabType = eFuncStoreBarTabType.None;
                SelectFuncStoreBarTab_NormalBtn();
                break;
            case eStoreTabType.Gold:
                _GoldStoreBarTabType = eGoldStoreBarTabType.None;
                SelectGoldStoreBarTab_NormalBtn();
                break;
            case eStoreTabType.Dia:
                _DiaStoreBarTabType = eDiaStoreBarTabType.None;
                SelectDiaStoreBarTab_NormalBtn();
                break;
        }
    }

    /// <summary>
    /// Destroys every item in the tab's grid and clears the init flag, so the next initStoreTab
    /// rebuilds it from the tables.
    /// </summary>
    private void resetTab(eStoreTabType _type) {
        // Children are walked from last to first, so GetChild(i) stays valid even if destroying
        // one removes it from the parent at once.
        for(int i = StoreListGrids[(int)_type - 1].transform.childCount - 1; i >= 0; --i) {
            NGUITools.Destroy(StoreListGrids[(int)_type - 1].transform.GetChild(i).gameObject);
        }
        bInitializeTab[(int)_type - 1] = false;
    }
}
