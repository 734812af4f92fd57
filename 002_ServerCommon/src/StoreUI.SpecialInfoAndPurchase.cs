/*
 * Shows the special cash product popup (Popups[8]) and starts its purchase, runs the normal store
 * purchase button, and handles the store's tabs, info tooltip and loading indicator.
 * setSpecialProductInfoPopup picks one layout under "types" by product type and fills it. Its buy
 * button passes the product to selectSpecialProductBuyBtn, which puts it in gSpecialProductInfo,
 * fills gPacket and gPacketType, and then calls TryInappPrepare. The Heroes3 layout keeps its
 * selected hero in nSelectSpecialProductHeroesLengthIdx across icon clicks. SelectPopupPurchaseBtn
 * builds gPacket from gProductInfo for each request type and sends it through NetworkCS.
 * bTouchBlock blocks repeat taps: purchase paths set it, and early exits in this file clear it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.DataTables;
using ServerCommon.CashProduct;
using ServerCommon.Tutorials;

public partial class StoreUI : MonoBehaviour
{
    /// <summary>
    /// Hides every layout under "types" and sets the title from the explain row whose no matches
    /// _desc.no. It then fills the one child that matches product_type: 0 Adventure3, 1 Resource1,
    /// 2 Rune1, 3 EquipCoupon1, 4 Hatzling3, 5 Heroes3. Each branch points price_btn at
    /// selectSpecialProductBuyBtn for this product and shows its price from GetCashPrice. A product
    /// type with no case leaves every layout hidden. The types node must have at least six children
    /// in that order.
    /// </summary>
    void setSpecialProductInfoPopup(SpecialCashProductDesc _desc)
    {
        Transform popup_base = Popups[8].transform;

        // Every layout is hidden first, because the popup is reused and the previous product's
        // layout may still be active.
        Transform types_trans = popup_base.FindChild("types");
        Transform[] types_childs = new Transform[types_trans.childCount];
        for (int i = 0; i < types_trans.childCount; ++i)
        {
            types_childs[i] = types_trans.GetChild(i);
            if (types_childs[i] != null)
            {
                types_childs[i].gameObject.SetActive(false);
            }
        }

        // The explain table must have a row with this product's no, since its title is read with
        // no null check; the "[b]" prefix is NGUI bold markup.
        GeneralGameSpecialShopTable.ExplainInfo explain_info = TableManagerCS.instance.GeneralGameSpecialShopTable.explain.Find(row => row.no == _desc.no);
        popup_base.FindChild("title").GetComponent<UILabel>().text = ("[b]" + explain_info.title);

        switch(_desc.product_type)
        {
            case SpecialCashProductType.Adventure3:
                {
                    Transform d3_trans = types_childs[0];
                    Transform icons_trans = d3_trans.FindChild("icons");

                    // Icon slots are hidden first and then shown one per reward, so reward i fills
                    // slot i and the reward count must not exceed the slot count.
                    Transform[] icons = new Transform[icons_trans.childCount];
                    
                    for (int i = 0; i < icons_trans.childCount; ++i)
                    {
                        if (icons_trans.GetChild(i) != null)
                        {
                            icons[i] = icons_trans.GetChild(i);
                            icons[i].gameObject.SetActive(false);
                        }
                    }

                    for (int i = 0; i < _desc.rewards.Count; ++i)
                    {
                        // Each reward's text comes from GetRewardExplain, using its type and three
                        // values.
                        icons[i].FindChild("name/Label").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain(_desc.rewards[i].type, _desc.rewards[i].v1, _desc.rewards[i].v2, _desc.rewards[i].v3);
                        
                        icons[i].gameObject.SetActive(true);
                    }

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    // The button object is shared by every product type and every opening, so old
                    // listeners are removed; the lambda captures this _desc, so a tap buys the
                    // product shown now.
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    d3_trans.gameObject.SetActive(true);
                }
                break;
            case SpecialCashProductType.Resource1:
                {
                    Transform resource1_trans = types_childs[1];
                    UISprite icon = resource1_trans.FindChild("icon").GetComponent<UISprite>();

                    SpecialCashProductDesc.RewardInfo reward_info = null;
                    // The loop only keeps the last reward, so a Resource1 product shows a single
                    // reward, namely its last one.
                    for (int i = 0; i < _desc.rewards.Count; ++i)
                    {
                        reward_info = _desc.rewards[i];
                    }

                    // With no rewards, the method returns before the resource layout is activated,
                    // so no type layout is visible.
                    if(reward_info == null)
                    {
                        return;
                    }

                    string format = string.Empty;
                    // The icon sprite and the localized format are chosen by reward type. Any type
                    // other than Gold, Gems or Ruby leaves the format empty, and the value label
                    // then becomes an empty string.
                    switch (reward_info.type)
                    {
                        case RewardType.Gold:
                            {
                                icon.spriteName = "Gold5";

                                format = SSLocalization.Get("Shop", 242);
                            }
                            break;
                        case RewardType.Gems:
                            {
                                icon.spriteName = "Dia6";

                                format = SSLocalization.Get("Shop", 243);
                            }
                            break;
                        case RewardType.Ruby:
                            {
                                icon.spriteName = "RubyBox";

                                format = SSLocalization.Get("Shop", 244);
                            }
                            break;
                    }

                    // Gets the reward amount and formats it with thousands separators, so 12345 is
                    // shown as "12,345" inside the chosen format.
                    int origin_count = ManagerCS.instance.GetRewardCount(reward_info.type, reward_info.v1, reward_info.v2, reward_info.v3);

                    resource1_trans.FindChild("value").GetComponent<UILabel>().text = string.Format(format, origin_count.ToString("#,##0"));

                    int per = 0;
                    if (per > 0)
                    {
                        resource1_trans.FindChild("bonus").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 245, origin_count.ToString("#,##0"));
                    }
                    else
                    {
                        // With per left at 0, this branch runs and the bonus label is hidden.
                        resource1_trans.FindChild("bonus").gameObject.SetActive(false);
                    }

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    resource1_trans.gameObject.SetActive(true);
                }
                break;
            case SpecialCashProductType.Rune1:
                {
                    Transform rune1_trans = types_childs[2];
                    Transform names_trans = rune1_trans.FindChild("names");
                    // Label slots 0, 1 and 2 are filled by category (ATK, DEFENSE, STAMINA), not
                    // by reward order, so names needs at least three children.
                    UILabel[] names_labels = new UILabel[names_trans.childCount];

                    for (int i = 0; i < names_trans.childCount; ++i)
                    {
                        names_labels[i] = names_trans.GetChild(i).GetComponent<UILabel>();

                        names_labels[i].gameObject.SetActive(false);
                    }

                    RuneTable.MainOptMapsInfo map_info = null;
                    for(int i = 0; i < _desc.rewards.Count; ++i)
                    {
                        // Each reward's v2 is looked up as a rune option category. A reward with
                        // no matching map row is skipped.
                        map_info = TableManagerCS.instance.RuneTable.MainOptMaps.Find(row => row.optcategory == _desc.rewards[i].v2);
                        if (map_info != null)
                        {
                            // Categories other than the three listed show nothing. Two rewards of
                            // the same category write to the same label, and the later one wins.
                            switch ((RuneCategory)_desc.rewards[i].v2)
                            {
                                case RuneCategory.ATK:
                                    {
                                        // Shop text 246 is formatted with the reward's v1, the
                                        // option map name and the reward count.
                                        names_labels[0].text = SSLocalization.Format("Shop", 246, _desc.rewards[i].v1, map_info.name, _desc.rewards[i].count);
                                        names_labels[0].gameObject.SetActive(true);
                                    }
                                    break;
                                case RuneCategory.DEFENSE:
                                    {
                                        names_labels[1].text = SSLocalization.Format("Shop", 246, _desc.rewards[i].v1, map_info.name, _desc.rewards[i].count);
                                        names_labels[1].gameObject.SetActive(true);
                                    }
                                    break;
                                case RuneCategory.STAMINA:
                                    {
                                        names_labels[2].text = SSLocalization.Format("Shop", 246, _desc.rewards[i].v1, map_info.name, _desc.rewards[i].count);
                                        names_labels[2].gameObject.SetActive(true);
                                    }
                                    break;
                            }
                        }
                    }

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    rune1_trans.gameObject.SetActive(true);
                }
                break;
            case SpecialCashProductType.EquipCoupon1:
                {
                    Transform equip1_trans = types_childs[3];
                    UILabel text = equip1_trans.FindChild("text").GetComponent<UILabel>();

                    // The total count is summed here but not displayed; only the first reward's
                    // explain text is shown below.
                    int origin_count = 0;
                    for(int i = 0; i < _desc.rewards.Count; ++i)
                    {
                        origin_count += _desc.rewards[i].count;
                    }

                    // Empty rewards hide the text label instead of showing a blank line.
                    if (_desc.rewards.Count > 0)
                    {
                        text.text = ManagerCS.instance.GetRewardExplain(_desc.rewards[0].type, _desc.rewards[0].v1, _desc.rewards[0].v2, _desc.rewards[0].v3);
                    }
                    else
                    {
                        text.gameObject.SetActive(false);
                    }

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    equip1_trans.gameObject.SetActive(true);
                }
                break;
            case SpecialCashProductType.Hatzling3:
                {
                    Transform hatzling3_base = types_childs[4];
                    Transform icons_trans = hatzling3_base.FindChild("icons");

                    Transform[] icons = new Transform[icons_trans.childCount];

                    for (int i = 0; i < icons_trans.childCount; ++i)
                    {
                        if (icons_trans.GetChild(i) != null)
                        {
                            icons[i] = icons_trans.GetChild(i);
                            icons[i].gameObject.SetActive(false);
                        }
                    }

                    for (int i = 0; i < _desc.rewards.Count; ++i)
                    {
                        // The hatchling sprite is chosen by the reward's v1 colour index. An
                        // unlisted value leaves the sprite from the last product that used this
                        // slot.
                        switch((eHatzlingHeroIdxType)_desc.rewards[i].v1)
                        {
                            case eHatzlingHeroIdxType.RED:
                                {
                                    icons[i].FindChild("icon").GetComponent<UISprite>().spriteName = "Hatchling1_i";
                                }
                                break;
                            case eHatzlingHeroIdxType.GREEN:
                                {
                                    icons[i].FindChild("icon").GetComponent<UISprite>().spriteName = "Hatchling2_i";
                                }
                                break;
                            case eHatzlingHeroIdxType.BLUE:
                                {
                                    icons[i].FindChild("icon").GetComponent<UISprite>().spriteName = "Hatchling3_i";
                                }
                                break;
                            case eHatzlingHeroIdxType.SILVER:
                                {
                                    icons[i].FindChild("icon").GetComponent<UISprite>().spriteName = "Hatchling4_i";
                                }
                                break;
                            case eHatzlingHeroIdxType.GOLD:
                                {
                                    icons[i].FindChild("icon").GetComponent<UISprite>().spriteName = "Hatchling5_i";
                                }
                                break;
                        }

                        var name = ManagerCS.instance.GetRewardTitle(_desc.rewards[i].type, _desc.rewards[i].v1, _desc.rewards[i].v2, _desc.rewards[i].v3);
                        // The label combines the reward title with its count through Shop text
                        // 247.
                        icons[i].FindChild("name/Label").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 247, name, _desc.rewards[i].count);

                        icons[i].gameObject.SetActive(true);
                    }

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    hatzling3_base.gameObject.SetActive(true);
                }
                break;
            case SpecialCashProductType.Heroes3:
                {
                    // Resetting to 0 matters because selectSpecialProductHeroIconCheck returns
                    // early when asked for the index already selected. Without this, reopening the
                    // popup with hero 1 still selected would skip the first-hero refresh below.
                    nSelectSpecialProductHeroesLengthIdx = 0;

                    Transform heroes3_trans = types_childs[5];
                    Transform icons_trans = heroes3_trans.FindChild("icons");
                    Transform infoHeroTrans = heroes3_trans.FindChild("info");

                    Transform[] heroIcons = new Transform[icons_trans.childCount];

                    // Every icon gets the same handler and the whole icon array. The handler
                    // learns which icon was tapped from UIEventTrigger.current's name, so icon
                    // children must be named "1", "2", … in reward order.
                    for (int l0 = 0; l0 < icons_trans.childCount; l0++)
                    {
                        heroIcons[l0] = icons_trans.GetChild(l0);
                        heroIcons[l0].GetComponent<UIEventTrigger>().onClick.Clear();
                        EventDelegate.Set(heroIcons[l0].GetComponent<UIEventTrigger>().onClick, () =>
                        {
                            selectSpecialProductHeroes3CheckBtn(heroIcons, infoHeroTrans, _desc);
                        });

                        heroIcons[l0].gameObject.SetActive(false);
                    }

                    string strCmd = string.Empty;
                    string strValue = string.Empty;

                    HeroBases heroBaseData = null;
                    UISprite starSprite = null;
                    UISprite backSprite = null;

                    MasterHeroTable.BaseInfo masterData = null;
                    for (int l0 = 0; l0 < _desc.rewards.Count; l0++)
                    {
                        // SetRewardIcon fills the icon for this reward; strCmd and strValue are
                        // passed by reference and are not read again here.
                        ManagerCS.instance.SetRewardIcon(heroIcons[l0], ref strCmd, ref strValue, _desc.rewards[l0].type, _desc.rewards[l0].v1, _desc.rewards[l0].v2, _desc.rewards[l0].v3);

                        heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(_desc.rewards[l0].v1);

                        // The master step row is matched on reward v2, and the hero base on v1. An
                        // icon is shown only when a master row exists, so a reward without one
                        // stays hidden.
                        masterData = TableManagerCS.instance.MasterHeroTable.mastersteplist.Find(row => row.uidx == _desc.rewards[l0].v2);
                        if (masterData != null)
                        {
                            starSprite = heroIcons[l0].FindChild("star").GetComponent<UISprite>();
                            // The star sprite name carries the hero grade: grade 5 gives
                            // "team_star_5". MakePixelPerfect resizes the sprite first, and then
                            // the fixed VECTOR_06 scale is applied.
                            starSprite.spriteName = string.Format("team_star_{0}", heroBaseData.grade);
                            starSprite.MakePixelPerfect();
                            starSprite.transform.localScale = DefineClass.VECTOR_06;

                            backSprite = heroIcons[l0].transform.GetComponent<UISprite>();
                            backSprite.color = DefineClass.getHeroBackColor(heroBaseData.grade);

                            heroIcons[l0].gameObject.SetActive(true);
                        }
                    }

                    //first select sprite init
                    selectSpecialProductHeroIconCheck(1, heroIcons, infoHeroTrans, _desc.rewards);
                    // The info panel is activated after the first hero's stats have been written
                    // into it by the call above.
                    infoHeroTrans.gameObject.SetActive(true);

                    UIButton buy_btn = popup_base.FindChild("price_btn").GetComponent<UIButton>();
                    buy_btn.onClick.Clear();
                    EventDelegate.Set(buy_btn.onClick, () => {
                        selectSpecialProductBuyBtn(_desc);
                    });

                    UILabel price = popup_base.FindChild("price_btn/price").GetComponent<UILabel>();
                    price.text = GetCashPrice(_desc.productid, _desc.cashchar);

                    heroes3_trans.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Starts the in-app purchase of a special product. Taps are dropped while bTouchBlock is set,
    /// and this method sets it without clearing it. The packet holds cp_manidx followed by no. The
    /// product, packet and packet type stay in shared fields when TryInappPrepare is called.
    /// </summary>
    void selectSpecialProductBuyBtn(SpecialCashProductDesc _desc)
    {
        if (bTouchBlock)
        {
            return;
        }
        bTouchBlock = true;

        gSpecialProductInfo = _desc;
        gPacket.Clear();
        gPacket.Add(gSpecialProductInfo.cp_manidx);
        gPacket.Add(gSpecialProductInfo.no);
        gPacketType = PacketType.SpecialCashProduct_PreparePurchaseRequestParameter;

        TryInappPrepare();
    }

    /// <summary>
    /// Turns a tap on a Heroes3 icon into a 1-based reward index read from the icon's name: an icon
    /// named "2" selects rewards[1]. int.Parse throws if the name is not a number, and idx must lie
    /// in 1..rewards.Count.
    /// </summary>
    void selectSpecialProductHeroes3CheckBtn(Transform[] _iconsTrans, Transform _infoHeroTrans, SpecialCashProductDesc _desc)
    {
        Transform trans = UIEventTrigger.current.transform;
        int idx = int.Parse(trans.name);

        if(_desc.rewards.Count == 0)
        {
            return;
        }

        if (_desc.rewards[idx - 1] == null)
        {
            return;
        }

        selectSpecialProductHeroIconCheck(idx, _iconsTrans, _infoHeroTrans, _desc.rewards);
    }

    /// <summary>
    /// Shows the stats of the hero at 1-based _idx and marks its icon. Calling it again with the
    /// current index does nothing, so repeated taps don't replay the sound. The index and sound
    /// change before the master row lookup, so a missing row leaves the old highlight and stats
    /// with the new index stored.
    /// </summary>
    void selectSpecialProductHeroIconCheck(int _idx, Transform[] _iconsTrans, Transform _infoHeroTrans, List<SpecialCashProductDesc.RewardInfo> _rewards)
    {
        if (nSelectSpecialProductHeroesLengthIdx == _idx)
        {
            return;
        }

        nSelectSpecialProductHeroesLengthIdx = _idx;

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        MasterHeroTable.BaseInfo baseInfo = TableManagerCS.instance.MasterHeroTable.mastersteplist.Find(row => row.uidx == _rewards[nSelectSpecialProductHeroesLengthIdx - 1].v2);
        if (baseInfo == null)
        {
            return;
        }

        // All select markers are cleared first so that only the chosen icon ends up marked.
        for (int l0 = 0; l0 < _iconsTrans.Length; l0++)
        {
            _iconsTrans[l0].FindChild("select").gameObject.SetActive(false);
        }

        HeroBases baseData = TableManagerCS.instance.HeroTable.FindHeroBase(_rewards[nSelectSpecialProductHeroesLengthIdx - 1].v1);

        // The master row's enchant step is clamped to 0..the hero's maximum: a step of 12 with a
        // maximum of 10 gives 10, and -1 gives 0.
        int enchant = baseInfo.enchantstep;
        int maxEnchantStep = TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel(baseData.uidx);
        if (enchant <= 0)
        {
            enchant = 0;
        }
        else if (enchant >= maxEnchantStep)
        {
            enchant = maxEnchantStep;
        }

        // A temporary companion carries only hero id, level and clamped enchant step, so the
        // preview is not tied to any owned hero.
        HeroCompanion tmpComp = new HeroCompanion();
        tmpComp.idx = baseData.uidx;
        tmpComp.lv = baseInfo.level;
        tmpComp.entStep = enchant;

        // Every optional source is passed as null except the equip and set item tables.
        CombatUnitAbilities herodata = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(tmpComp,
                                                                                            null, null, null, null, null,
                                                                                            null, null, null, null, null,
                                                                                            null, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable);

        _infoHeroTrans.FindChild("status/atk/Label").GetComponent<UILabel>().text = herodata.atkPW.ToString();
        _infoHeroTrans.FindChild("status/def/Label").GetComponent<UILabel>().text = herodata.defPW.ToString();
        _infoHeroTrans.FindChild("status/hp/Label").GetComponent<UILabel>().text = herodata.maxHp.ToString();

        _iconsTrans[nSelectSpecialProductHeroesLengthIdx - 1].FindChild("select").gameObject.SetActive(true);

        // Shop text 248 gives level and hero name. The enchant suffix is added only when the raw
        // enchantstep is above 0 and shows the clamped value.
        string tmpStr = SSLocalization.Format("Shop", 248, tmpComp.lv, baseData.heroname);
        if(baseInfo.enchantstep > 0)
        {
            tmpStr = string.Format("{0}{1}", tmpStr, SSLocalization.Format("Shop", 249, tmpComp.entStep));
        }

        _infoHeroTrans.FindChild("text").GetComponent<UILabel>().text = tmpStr;
    }

    /// <summary>
    /// The flag makes repeated calls harmless: only the first call after a hide touches the shared
    /// LoadProgress object.
    /// </summary>
    void ActiveProgress()
    {
        if(!bActiveProgress)
        {
            bActiveProgress = true;

            if(!NetworkCS.instance.LoadProgress.activeInHierarchy)
            {
                NetworkCS.instance.LoadProgress.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears bActiveProgress and hides LoadProgress only if this flag was set. It does not check
    /// bActiveCashProgress, which shares the same indicator.
    /// </summary>
    void InactiveProgress()
    {
        if(bActiveProgress)
        {
            bActiveProgress = false;

            if(NetworkCS.instance.LoadProgress.activeInHierarchy)
            {
                NetworkCS.instance.LoadProgress.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The cash-purchase counterpart of ActiveProgress: it has its own flag and the same NetworkCS
    /// LoadProgress object.
    /// </summary>
    void ActiveCashProgress()
    {
        if (!bActiveCashProgress)
        {
            bActiveCashProgress = true;

            if (!NetworkCS.instance.LoadProgress.activeInHierarchy)
            {
                NetworkCS.instance.LoadProgress.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the shared indicator only when bActiveCashProgress was set, and clears that flag.
    /// </summary>
    void InactiveCashProgress()
    {
        if (bActiveCashProgress)
        {
            bActiveCashProgress = false;

            if (NetworkCS.instance.LoadProgress.activeInHierarchy)
            {
                NetworkCS.instance.LoadProgress.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates every popup in Popups and clears bOpenPopup. It leaves bTouchBlock alone, so
    /// callers that abort a purchase clear it themselves.
    /// </summary>
    void CloseAllPopup()
    {
        bOpenPopup = false;
        for(int i = 0; i < Popups.Length; ++i)
        {
            Popups[i].SetActive(false);
        }
    }

    /// <summary>
    /// The tapped trigger's GameObject name must exactly match an eStoreMenu member, or Enum.Parse
    /// throws. Nothing happens when the tab is already current. Otherwise the button sound plays
    /// and the currency display switches: PICK shows clover, and every other tab shows ruby.
    /// </summary>
    void SelectTabBtn()
    {
        eStoreMenu select_menu = (eStoreMenu)Enum.Parse(typeof(eStoreMenu), (UIEventTrigger.current.name));
        if(currentStoreMenu != select_menu)
        {
            currentStoreMenu = select_menu;

            SoundPlay.instance.BtnSoundPlay();

            if(currentStoreMenu == eStoreMenu.PICK)
            {
                GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
            }
            else
            {
                GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeCloverToRuby();
            }
        }
    }

    /// <summary>
    /// Opens the Popups[5] tooltip with its lucky content and hides the text label. Both tweens are
    /// rewound before playing, so the slide-in restarts on every opening. It is ignored while
    /// bTouchBlock is set.
    /// </summary>
    void SelectLuckyInfoBtn()
    {
        if (bTouchBlock)
        {
            return;
        }

        bOpenPopup = true;

        Popups[5].SetActive(true);
        Popups[5].transform.FindChild("CB/Sprite/lucky").gameObject.SetActive(true);
        Popups[5].transform.FindChild("CB/Sprite/Label").gameObject.SetActive(false);

        Popups[5].transform.FindChild("CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        Popups[5].transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();

        Popups[5].transform.FindChild("CB/Texture").GetComponent<TweenPosition>().PlayForward();
        Popups[5].transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Sets the tooltip text from Shop localization entry idx. Callers set the text this way or
    /// through the string overload before or after SelectInfoBtn opens the tooltip.
    /// </summary>
    void SetInfoLabel(int idx)
    {
        UILabel explain_label = Popups[5].transform.FindChild("CB/Sprite/Label").GetComponent<UILabel>();
        explain_label.text = SSLocalization.Format("Shop", idx);
    }

    /// <summary>
    /// Puts already-built text into the same tooltip label.
    /// </summary>
    void SetInfoLabel(string _explain)
    {
        UILabel explain_label = Popups[5].transform.FindChild("CB/Sprite/Label").GetComponent<UILabel>();
        explain_label.text = _explain;
    }

    /// <summary>
    /// Same opening as SelectLuckyInfoBtn, but it shows the text label and hides the lucky content.
    /// The label keeps whatever SetInfoLabel last wrote.
    /// </summary>
    void SelectInfoBtn()
    {
        if (bTouchBlock)
        {
            return;
        }

        bOpenPopup = true;

        Popups[5].SetActive(true);
        Popups[5].transform.FindChild("CB/Sprite/lucky").gameObject.SetActive(false);
        Popups[5].transform.FindChild("CB/Sprite/Label").gameObject.SetActive(true);

        Popups[5].transform.FindChild("CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        Popups[5].transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();

        Popups[5].transform.FindChild("CB/Texture").GetComponent<TweenPosition>().PlayForward();
        Popups[5].transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Sends the store request named by gProductInfo.funcid. Pick-type requests keep the popup open
    /// and may first check inventory capacity and cost; failing either closes every popup, clears
    /// bTouchBlock and sends nothing. A successful send leaves bTouchBlock set.
    /// </summary>
    public void SelectPopupPurchaseBtn()
    {
        if (bTouchBlock)
        {
            return;
        }
        bTouchBlock = true;

        // Stays true for the simple purchases, so their popup closes after the request; pick cases
        // set it to false so their popup stays.
        bool bClosePopup = true;

        try
        {
            // funcid must be the exact name of a PacketType. If it is not, the parse throws into
            // the catch below, nothing is sent, and the popup still closes because bClosePopup is
            // still true.
            PacketType tmpPacketType = (PacketType)Enum.Parse(typeof(PacketType), gProductInfo.funcid);
            gPacket.Clear();

            switch (tmpPacketType)
            {
                // The lucky box request is sent with an empty packet.
                case PacketType.PickLuckyBoxRequestParameter:
                    {

                    }
                    break;
                // The packet is [gHeroPickCount, tutorial value, free flag]. It sends 12 during
                // the PickRandomHeroByGem tutorial and 0 otherwise. Example: count 1 with a free
                // pick ready gives [1, 0, true], and the count then becomes 2.
                case PacketType.PickRandomHeroByGemRequestParameter:
                    {
                        bClosePopup = false;

                        gPacket.Add(gHeroPickCount);

                        if (TutorialManager.instance.CurrentTutorial == TutorialID.PickRandomHeroByGem)
                        {
                            gPacket.Add(12);
                        }
                        else
                        {
                            gPacket.Add(0);
                        }

                        // Only pick number 1 may be free, and it skips the capacity and cost
                        // checks. Later picks must pass both and always send false.
                        if (gHeroPickCount == 1)
                        {
                            // The product must be in the shop's picklist, since the result of Find
                            // is used without a null check.
                            PickableGameShopProductDesc pick_info_first = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                            if (pick_info_first.bCanFree && pick_info_first.freeCoolTimeSecs <= 0)
                            {
                                gPacket.Add(true);
                            }
                            else
                            {
                                gPacket.Add(false);
                            }
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsHeroCapacity();
                            if (ret == false)
                            {                                
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if(ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }

                        // The count goes up only after a packet is built, so early returns above
                        // don't advance it.
                        gHeroPickCount++;
                    }
                    break;
                // The continue-ten request sends an empty packet. It needs room for ten more
                // heroes: 95 owned with capacity 100 gives 105 > 100. That opens a popup whose OK
                // leads to team management.
                case PacketType.PickRandomHeroContinueByGemsRequestParameter:
                    {
                        bClosePopup = false;

                        if (_uiController.GetHeroList.heroes.Count + 10 > _uiController.GetHeroList.heroMaxCapacity)
                        {
                            CloseAllPopup();
                            bTouchBlock = false;

                            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19), _uiController._FinaceObject.GoTeamManagement);
                            return;
                        }

                        var ret = IsEnoughPickableValue(gProductInfo, true);
                        if (ret == false)
                        {
                            CloseAllPopup();
                            bTouchBlock = false;

                            return;
                        }
                    }
                    break;
                // A free equip pick ready now sends true and skips the checks. Otherwise item
                // capacity and cost must pass and false is sent.
                case PacketType.BuyRandomEquipByGemRequestParameter:
                    {
                        bClosePopup = false;

                        PickableGameShopProductDesc equip_pick_info_first = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                        if (equip_pick_info_first.bCanFree && equip_pick_info_first.freeCoolTimeSecs <= 0)
                        {
                            gPacket.Add(true);
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsItemCapacity();
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }
                    }
                    break;
                // Same rule as the gem equip pick, but it checks hero capacity instead of item
                // capacity.
                case PacketType.PickRandomHeroByGoldRequestParameter:
                    {
                        bClosePopup = false;

                        PickableGameShopProductDesc gold_pick_info_first = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                        if (gold_pick_info_first.bCanFree && gold_pick_info_first.freeCoolTimeSecs <= 0)
                        {
                            gPacket.Add(true);
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsHeroCapacity();
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }
                    }
                    break;
                // Same as the gem equip pick: the free pick skips the checks, and otherwise item
                // capacity and cost are checked.
                case PacketType.BuyRandomEquipByGoldRequestParameter:
                    {
                        bClosePopup = false;

                        PickableGameShopProductDesc gold_pick_info_first = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                        if (gold_pick_info_first.bCanFree && gold_pick_info_first.freeCoolTimeSecs <= 0)
                        {
                            gPacket.Add(true);
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsItemCapacity();
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }
                    }
                    break;
                // Same as the gold hero pick: when the free pick is not ready, hero capacity and
                // cost must pass first.
                case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
                    {
                        bClosePopup = false;

                        PickableGameShopProductDesc midPickInfo = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                        if (midPickInfo.bCanFree && midPickInfo.freeCoolTimeSecs <= 0)
                        {
                            gPacket.Add(true);
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsHeroCapacity();
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }
                    }
                    break;
                // This case and the ones below send only the product no and leave bClosePopup
                // true, so the popup closes after sending.
                case PacketType.BuyPlayingKeyRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                case PacketType.BuyVIPPackRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                case PacketType.BuyGoldByGemRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                case PacketType.PickRubyShopRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                case PacketType.PickRandomRuneByRubyRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                case PacketType.BuySweepTicketByGemRequestParameter:
                    {
                        gPacket.Add(gProductInfo.no);
                    }
                    break;
                // The pet pick packet is [gPetPickCount, 0, free flag]. Pick 1 may be free without
                // checks; later picks must pass pet capacity and cost.
                case PacketType.Pet_BuyRandomPetByGems_Request:
                    {
                        bClosePopup = false;

                        gPacket.Add(gPetPickCount);
                        gPacket.Add(0);

                        if (gPetPickCount == 1)
                        {
                            PickableGameShopProductDesc pick_info_first = _uiController.GetEnterShop.picklist.Find(row => row.no == gProductInfo.no);

                            if (pick_info_first.bCanFree && pick_info_first.freeCoolTimeSecs <= 0)
                            {
                                gPacket.Add(true);
                            }
                            else
                            {
                                gPacket.Add(false);
                            }
                        }
                        else
                        {
                            var ret = _uiController._FinaceObject.IsPetCapacity();
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            ret = IsEnoughPickableValue(gProductInfo, true);
                            if (ret == false)
                            {
                                CloseAllPopup();
                                bTouchBlock = false;

                                return;
                            }

                            gPacket.Add(false);
                        }
                        gPetPickCount++;
                    }
                    break;
            }

            // The response goes to RevDelegate, and NetworkRev is started as a coroutine for the
            // same packet type. Both are reached only when no case returned early.
            NetworkCS.instance.Connect(tmpPacketType, gPacket, RevDelegate, false);
            StartCoroutine(NetworkRev(tmpPacketType));
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }

        // Runs after the try block and after any caught exception, so a failed parse still closes
        // the popup.
        if (bClosePopup)
        {
            CloseAllPopup();
        }
    }

    /// <summary>
    /// The buy-again button: it respects bTouchBlock, closes the ten-hero continue popup, and then
    /// sends the same gProductInfo purchase again.
    /// </summary>
    public void SelectPopupRePurchaseBtn()
    {
        if (bTouchBlock)
        {
            return;
        }        

        Hero10ContinuePopupClose();
        
        SelectPopupPurchaseBtn();
    }
}
