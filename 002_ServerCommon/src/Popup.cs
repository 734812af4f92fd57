/*
 * Fills a popup's widgets for equipment, crafting materials, crafting plans and hero division,
 * reading names, stats and counts from TableManagerCS tables and from the lobby data held by the
 * UIController on "UIObject". Most Set* methods create an icon from ManagerCS.instance.IconC under
 * ItemIconPos and store a delegate in Btn3Dlg. The two equipment popups, ITEM and ITEM2, find each
 * other through PopupManager.CurrentPops and swap abilities, so each shows a comparison against
 * the other. Icons in a crafting plan open sub-popups: SelectMaterialIcon fills list_ablestageidx,
 * which OpenAdventureStage later reads by button name. The sell amount lives in the shared
 * PopupManager.SellCount, and SellCountPre and SellCountPost wrap it within the owned count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public partial class Popup : MonoBehaviour
{
    /// <summary>
    /// Forwards to the full overload with no selected icon, so SelectedIcon ends up null.
    /// </summary>
    public void SetAwakenItemIcon(
        ServerCommon.EquipItemContext _equip,
        delegatePopupMessage _equipDlg,
        delegatePopupMessage _sellDlg,
        delegatePopupMessage _closeDlg,
        delegatePopupMessage _refreshDlg,
        PopupJewelEquip.EquipItemState _state
        ) {
        SetAwakenItemIcon(null, _equip, _equipDlg, _sellDlg,_closeDlg, _refreshDlg, _state);
    }

    /// <summary>
    /// Shows an owned awakening-grade item and binds its buttons; the equip button is withheld when
    /// the item grade is 7 or more and the selected hero's grade is below 7.
    /// </summary>
    public void SetAwakenItemIcon(
        IconManage selectIcon,
        ServerCommon.EquipItemContext _equip,
        delegatePopupMessage _equipDlg,
        delegatePopupMessage _sellDlg,
        delegatePopupMessage _closeDlg,
        delegatePopupMessage _refreshDlg,
        PopupJewelEquip.EquipItemState _state
        ){
            GameObject Icon = GameObject.Instantiate(ManagerCS.instance.IconC) as GameObject;
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // The hero is the companion whose manidx equals the hero selected in the current EquipEXUI
        // screen. The grade checks below read heroCompanion.idx, so they assume this match exists.
        ServerCommon.HeroCompanion heroCompanion = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.CurStateObject.GetComponent<EquipEXUI>().SelectedHero);

            // The icon is parented before it is reset, so position zero and scale one are relative
            // to ItemIconPos.
            Icon.transform.parent = ItemIconPos.transform; 
            Icon.transform.localPosition = Vector3.zero;
            Icon.transform.localScale = Vector3.one;

            ItemIcon = Icon.GetComponent<IconManage>();
            ItemIcon.SetEquipIcon(_equip, 0.0f);
            SelectedIcon = selectIcon;

            EquipItemInfo = _equip;
            ItemIdx = _equip.idx;
            EquipItemManIdx = _equip.manidx;

            ItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx);
            ItemName.text = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).names;

            // UpdateItemData must run before the comparison block below, which only swaps ability
            // text between popups.
            UpdateItemData(_equip.idx);

            // On the ITEM2 popup, an item of grade 7 or more turns the right button into a paid
            // unequip: the cost reward's icon is shown, resized to its native pixels, and the cost
            // amount is formatted into the label.
            if (_PType == PopupType.ITEM2 && TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).grade >= 7)
            {
                RightBtn.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)ServerCommon.GameConstraints.AwakeningEquip_UnEquipCostRewardType);
                RightBtn.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
                RightBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 129, (object)ServerCommon.GameConstraints.AwakeningEquip_UnEquipCostRewardV1);
            }
            // A hero below grade 7 cannot take a grade 7+ item, so existing clicks are cleared and
            // the "un" overlay is shown. The same test is repeated at the equip binding below, so
            // no new click handler is added either.
            if (TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).grade >= 7 && TableManagerCS.instance.HeroTable.GetGrade(heroCompanion.idx) < 7)
            {
                if (RightBtn != null)
                {
                    RightBtn.GetComponent<UIButton>().onClick.Clear();
                    RightBtn.transform.FindChild("un").gameObject.SetActive(true);
                }
            }

            // While the team management screen is open, only the left button remains, moved to x =
            // 0 to centre it.
            if (GameObject.Find("New_TeamManagement(Clone)") != null) {
                LeftBtn.transform.localPosition = new Vector3(0.0f, LeftBtn.transform.localPosition.y, LeftBtn.transform.localPosition.z);
                if (RightBtn != null) {
                    RightBtn.SetActive(false);
                }
            }

            // Pairs the two equipment popups. Each one shows its text against the other's ability,
            // and the other popup is rebuilt against this item. Example: with ITEM2 already open,
            // opening ITEM makes both show the difference between the two items.
            if (_PType == PopupType.ITEM) {
                Popup popup2 = PopupManager.CurrentPops.Find(row => ( row._PType == PopupType.ITEM2 ));
                if (popup2 != null) {
                    UpdateItemText(popup2.ItemAbility);

                    popup2.UpdateItemData(popup2.ItemIdx);
                    popup2.UpdateItemText(ItemAbility);
                }
                else {
                // With no ITEM2 popup open, a null ability makes UpdateItemText show this item
                // without a comparison.
                UpdateItemText(null);
                }
            }
            else {
                // In the ITEM2 branch, no UpdateItemText call is made when no ITEM popup is open.
                Popup popup2 = PopupManager.CurrentPops.Find(row => ( row._PType == PopupType.ITEM ));
                if (popup2 != null) {
                    UpdateItemText(popup2.ItemAbility);

                    popup2.UpdateItemData(popup2.ItemIdx);
                    popup2.UpdateItemText(ItemAbility);
                }
            }

            Btn3Dlg = _closeDlg;

            // EventDelegate.Set replaces any earlier handlers, so reusing the popup does not stack
            // equip calls.
            if (RightBtn != null && _equipDlg != null && !(TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).grade >= 7 && TableManagerCS.instance.HeroTable.GetGrade(heroCompanion.idx) < 7)) {
                EventDelegate.Set(RightBtn.GetComponent<UIButton>().onClick, delegate {
                _equipDlg();
                });
            }

            if (CenterBtn != null) {
                EventDelegate.Set(CenterBtn.GetComponent<UIButton>().onClick, delegate {
                    // The jewel popup's callback redraws this icon from the same _equip context,
                    // so jewel changes made there appear here, and then runs the caller's refresh
                    // delegate if one was given.
                    PopupManager.instance.MakeJewelEquipPopup(_equip, _state,
                        delegate {
                            ItemIcon.SetEquipIcon(_equip, 0.0f);

                            if (_refreshDlg != null) {
                                _refreshDlg();
                            }
                        });
                });
            }
        }

    /// <summary>
    /// The equipment item popup below grade 7 (PopupManager.MakeItemPopup): the icon of equip, or
    /// of the item idx when there is no owned item, its name and stats, compared with the item of
    /// the other item popup (ITEM with ITEM2) as SetAwakenItemIcon does. closedlg runs on close.
    /// </summary>
    public void SetItemIcon(IconManage selectIcon, int idx, ServerCommon.EquipItemContext equip, PopupItemSubType subtype, delegatePopupMessage closedlg)
    {
        GameObject Icon = GameObject.Instantiate(ManagerCS.instance.IconC) as GameObject;
        Icon.transform.parent = ItemIconPos.transform;
        Icon.transform.localPosition = Vector3.zero;
        Icon.transform.localScale = Vector3.one;

        ItemIcon = Icon.GetComponent<IconManage>();
        // An owned item overrides the idx argument. Example: idx 0 with an equip whose idx is 1203
        // shows and looks up 1203. Without an owned item, the icon is built from the table idx
        // alone, and EquipItemInfo and EquipItemManIdx keep their earlier values.
        if (equip != null)
        {
            idx = equip.idx;
            ItemIcon.SetEquipIcon(equip, 0.0f);
            EquipItemInfo = equip;
            EquipItemManIdx = equip.manidx;
        }
        else
        {
            ItemIcon.SetEquipIcon(idx, 0.0f);
        }
        SelectedIcon = selectIcon;
        ItemIdx = idx;

        ItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(idx);
        ItemName.text = ItemAbility.names;

        UpdateItemData(idx);

        // Whichever type this popup is, the partner is the other type, so ITEM looks for ITEM2 and
        // ITEM2 looks for ITEM.
        PopupType otherType = (_PType == PopupType.ITEM) ? PopupType.ITEM2 : PopupType.ITEM;
        Popup popup2 = PopupManager.CurrentPops.Find(row => (row._PType == otherType));
        if (popup2 != null) {
            UpdateItemText(popup2.ItemAbility);

            popup2.UpdateItemData(popup2.ItemIdx);
            popup2.UpdateItemText(ItemAbility);
        }
        else {
            UpdateItemText(null);
        }

        Btn3Dlg = closedlg;
    }

    /// <summary>
    /// Shows a crafting material: icon, name, owned count, description and where to get it. The
    /// owned count comes from the lobby CraftMaterialList entry with the same idx; a missing entry
    /// makes the Find return null.
    /// </summary>
    public void SetMaterialIcon(ServerCommon.ItemArticle item, PopupItemSubType subtype, delegatePopupMessage closedlg)
    {
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        ItemIdx = item.idx;
        Btn3Dlg = closedlg;

        // This local GameObject hides the ItemIcon field, so the field is left unchanged here. The
        // image is loaded through IconLoad and not through IconManage.SetEquipIcon.
        GameObject ItemIcon = GameObject.Instantiate(ManagerCS.instance.IconC) as GameObject;
        ItemIcon.transform.parent = ItemIconPos.transform;
        ItemIcon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        ItemIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        ItemIcon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(item.idx).g_index);
        ItemName.text = TableManagerCS.instance.ItemTable.Find(item.idx).itmnames;
        SubText[0].text = SSLocalization.Format("popupCS", 4, _uiController.GetEnterLobby.CraftMaterialList.Find(row => row.idx == item.idx).cnt);
        SubText[1].text = TableManagerCS.instance.ItemTable.Find(item.idx).explains;
        SubText[2].text = TableManagerCS.instance.ItemTable.Find(item.idx).getexplain;
        // Shows the shared sell amount that PopupManager already holds; this method does not reset
        // it.
        SellCount.text = PopupManager.SellCount.ToString();
    }

    /// <summary>
    /// Same layout as SetMaterialIcon, except the owned count comes from heroMaterialList. It also
    /// records the stack's manidx, which SellCountPre and SellCountPost use to find the count
    /// limit.
    /// </summary>
    public void SetHeroMaterialIcon(ServerCommon.ItemArticle item, PopupItemSubType subtype, delegatePopupMessage closedlg)
    {
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        selectedmanidx = item.manidx;
        Btn3Dlg = closedlg;

        GameObject ItemIcon = GameObject.Instantiate(ManagerCS.instance.IconC) as GameObject;
        ItemIcon.transform.parent = ItemIconPos.transform;
        ItemIcon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        ItemIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        ItemIcon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(item.idx).g_index);
        ItemName.text = TableManagerCS.instance.ItemTable.Find(item.idx).itmnames;
        SubText[0].text = SSLocalization.Format("popupCS", 4, _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == item.idx).cnt);
        SubText[1].text =  TableManagerCS.instance.ItemTable.Find(item.idx).explains;
        SubText[2].text = TableManagerCS.instance.ItemTable.Find(item.idx).getexplain;
        SellCount.text = PopupManager.SellCount.ToString();
    }

    /// <summary>
    /// Shows a crafting plan: the product's icon and options, one icon per required material with
    /// its owned and needed counts, and the gold cost.
    /// </summary>
    public void SetMakeIcon(ServerCommon.DataTables.EquipCraftingPlanDetailDesc plan, PopupItemSubType subtype, delegatePopupMessage closedlg)
    {
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        Btn3Dlg = closedlg;
        GameObject Icon = GameObject.Instantiate(ManagerCS.instance.IconC) as GameObject;
        Icon.transform.parent = ItemIconPos.transform;
        Icon.transform.localPosition = Vector3.zero;
        Icon.transform.localScale = Vector3.one;
        ItemIcon = Icon.GetComponent<IconManage>();
        ItemIcon.SetEquipIcon(plan.productinfo.uidx, 0.0f);

        if (ItemName != null) {
            ItemName.text = plan.productinfo.names;
        }
        string[] tooltips = new string[] { string.Empty, SSLocalization.Format("popupCS", 5), SSLocalization.Format("popupCS", 6), SSLocalization.Format("popupCS", 7), SSLocalization.Format("popupCS", 8), SSLocalization.Format("popupCS", 9) };
        // The prime-option lines are read by position: [0] is the option name, and [1] and [2] are
        // the low and high values. Example: "5" and "8" show "+5 ~ +8", while equal values show
        // only "+5".
        List<string> TooltipLines = plan.productinfo.GetPrimeOptTooltipEx(TableManagerCS.instance.EquipItemTable);
        ItemToolTips[0].gameObject.SetActive(true);
        ItemToolTips[0].text = TooltipLines[0];
        ItemToolTipsValue[0].gameObject.SetActive(true);

        ItemToolTipsValue[0].text = "+" + TooltipLines[1];
        if (TooltipLines[1] != TooltipLines[2]) {
            ItemToolTipsValue[0].text += " ~";
            ItemToolTipsValue[0].text += " +" + TooltipLines[2];
        }

        // Each remaining line holds a label and a value separated by '■'. A line with no separator
        // would leave values[1] out of range, except at rarity 3, where the value is hidden as
        // "???".
        List<string> TooltipLines2 = plan.productinfo.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
        for (int i = 0; i < TooltipLines2.Count; ++i) {
            string[] values = TooltipLines2[i].Split('■');
            SetItemToolTips[i].gameObject.SetActive(true);
            SetItemToolTips[i].text = values[0];
            SetItemToolTipsValue[i].gameObject.SetActive(true);
            if (plan.productinfo.rarity == 3) {
                SetItemToolTipsValue[i].text = "???";
            }
            else {
                SetItemToolTipsValue[i].text = values[1];
            }
        }

        // The material list fills slots by index, so SetItemPos and MakeMaterialRes need at least
        // as many entries as the plan has materials.
        for (int i = 0; i < plan.materiallist.Count; i++)
        {
            SetItemPos[i].SetActive(true);

            GameObject Icon2 = NGUITools.AddChild(SetItemPos[i], ManagerCS.instance.IconC);
            IconManage iconManage = Icon2.GetComponent<IconManage>();
            // Material icons open the stage navigation popup and equipment icons open the
            // how-to-get tooltip. Equipment icons also get a background and stars from the item's
            // grade. Other categories get no click handler.
            if (plan.materiallist[i].category == ServerCommon.ItemCategos.Material)
            {
                Icon2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectMaterialIcon));
            }
            else if (plan.materiallist[i].category == ServerCommon.ItemCategos.Equipments)
            {
                iconManage.SetBackGround(TableManagerCS.instance.EquipItemTable.FindAbility(plan.materiallist[i].itmidx).grade);
                iconManage.SetStar(TableManagerCS.instance.EquipItemTable.FindAbility(plan.materiallist[i].itmidx).grade, 0.0f);
                Icon2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectEquipIcon));
            }

            Icon2.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, plan.materiallist[i].iconname);
            // The click handlers read this idx back through UIEventTrigger.current to know which
            // material was tapped.
            iconManage.idx = plan.materiallist[i].itmidx;
            MakeMaterialRes[i].SetActive(true);
            // Owned over needed, e.g. 3 owned of 10 needed shows "3/10".
            MakeMaterialRes[i].transform.FindChild("Label").GetComponent<UILabel>().text = plan.materiallist[i].ownCnt + "/" + plan.materiallist[i].itemCnt;
        }


        SellCount.text = plan.basicinfo.needGold.ToString();
    }

    /// <summary>
    /// Shows the hero to be divided, the gold cost for its grade and its current model. The cost
    /// rule is the first HeroDivisionTable entry whose grade equals the hero's grade; if no rule
    /// matches, the label reads "error".
    /// </summary>
    public void SetDivideIcon(int idx, long uidx, bool bequip)
    {
        SubText[0].text = TableManagerCS.instance.HeroTable.GetHeroName(idx);

        HeroDivisionRuleInfo divideprice = TableManagerCS.instance.HeroDivisionTable.rulelist.Find(row => row.grade == TableManagerCS.instance.HeroTable.GetGrade(idx));
        ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild("UICamera/Anchor/Panel/discount").gameObject, false);
        if (divideprice != null)
        {
            // The discounted price becomes the label text, while SetDiscountEventLabel receives
            // both prices to show the discount event.
            int price = ManagerCS.instance.GetDiscountPrice(divideprice.needGold);
            ManagerCS.instance.SetDiscountEventLabel(SubText[1],price, divideprice.needGold);
            SubText[1].text = price.ToString();
        }
        else
        {
            SubText[1].text = "error";
        }

        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // uidx is matched against manidx in the hero list, and the hero's costume fields dress the
        // model, so the hero must be present in that list.
        ServerCommon.HeroCompanion selectedHero = _uiController.GetHeroList.heroes.Find(row => row.manidx == uidx);

        ModelView.MakeSimpleModel(idx, selectedHero.costidx, selectedHero.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        if ((null != ItemName) && (true == bequip)) {
            ItemName.gameObject.SetActive(true);
        }
    }

    public void SetRandom()
    {
        SubText[0].text = ServerCommon.GameConstraints.RandomLevelupSpendGem.ToString();
    }

    /// <summary>
    /// Shows the two heroes that result from division, each by name and with a model. Both models
    /// use 0 for the costume values, unlike SetDivideIcon.
    /// </summary>
    public void SetDivideFinishIcon(int idx, int idx2)
    {
        SubText[0].text = TableManagerCS.instance.HeroTable.GetHeroName(idx);
        SubText[1].text = TableManagerCS.instance.HeroTable.GetHeroName(idx2);

        ModelView.MakeSimpleModel(idx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        ModelView2.MakeSimpleModel(idx2, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
    }

    /// <summary>
    /// Opens the material navigation sub-popup for the tapped material icon and builds one button
    /// per stage that drops it. The stages are kept in list_ablestageidx in the same order as the
    /// buttons named "1", "2" and so on.
    /// </summary>
    public void SelectMaterialIcon()
    {
        bOpenItemNaviUI = true;
        GameObject materialPopup = transform.FindChild("Camera/Anchor/go_popup").gameObject;
        materialPopup.SetActive(true);
        // The item is matched by uidx against the idx the tapped icon received in SetMakeIcon.
        ServerCommon.DataTables.Item itemInfo = TableManagerCS.instance.ItemTable.items.Find(row => row.uidx == UIEventTrigger.current.GetComponent<IconManage>().idx);

        GameObject bg = materialPopup.transform.FindChild("Panel/Sprite").gameObject;
        // Set replaces the close handler, so reopening the popup does not add duplicate handlers.
        EventDelegate.Set(bg.transform.FindChild("close").GetComponent<UIButton>().onClick, delegate {
            bOpenItemNaviUI = false;
            materialPopup.SetActive(false);
        });
        bg.transform.FindChild("item").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, itemInfo.g_index);
        bg.transform.FindChild("item/IconBack").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
        bg.transform.FindChild("name").GetComponent<UILabel>().text = itemInfo.itmnames;
        bg.transform.FindChild("explain").GetComponent<UILabel>().text = itemInfo.explains;

        // The list is cleared and refilled with every navigation entry for this item, in table
        // order. A length of 2 or less selects the 2x1 background and anything longer the 2x2 one.
        list_ablestageidx.Clear();
        for (int i = 0; i < TableManagerCS.instance.ItemTable.itemNavis.Count; ++i) {
            if (TableManagerCS.instance.ItemTable.itemNavis[i].itemidx == itemInfo.uidx) {
                list_ablestageidx.Add(TableManagerCS.instance.ItemTable.itemNavis[i].didx);
            }
        }
        if (2 >= list_ablestageidx.Count) {
            bg.transform.FindChild("bg").GetComponent<UISprite>().SetAnchor(bg.transform.FindChild("bg(2x1)").gameObject, 0, 0, 0, 0);
        }
        else {
            bg.transform.FindChild("bg").GetComponent<UISprite>().SetAnchor(bg.transform.FindChild("bg(2x2)").gameObject, 0, 0, 0, 0);
        }

        GameObject Btns = materialPopup.transform.FindChild("Panel/Btns").gameObject;
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // Buttons beyond the stage count are hidden. Every variant child is switched off first, so
        // a button reused from an earlier opening does not keep an old look.
        for (int i = 0; i < Btns.transform.childCount; ++i) {
            if (i < list_ablestageidx.Count) {
                GameObject Button = Btns.transform.FindChild((i + 1).ToString()).gameObject;
                Button.SetActive(true);
                Button.GetComponent<UIButton>().isEnabled = true;
                Button.transform.FindChild("normal").gameObject.SetActive(false);
                Button.transform.FindChild("hard").gameObject.SetActive(false);
                Button.transform.FindChild("hell").gameObject.SetActive(false);
                Button.transform.FindChild("continent").gameObject.SetActive(false);
                Button.transform.FindChild("inactive").gameObject.SetActive(false);

                string midtopic = string.Empty;
                string bottompic = string.Empty;

                int topNum = 0;
                int bottomNum = 0;
                ScenarioState SERIES = ScenarioState.NONE;

                int _ARMLENGTH = 12;
                int _CONLENGTH = 10;
                int _SEALLENGTH = 12;
                int _ARMCOUNT = 6;
                int _CONCOUNT = 4;
                int _SEALCOUNT = 4;

                // Splits a stage index into a series, chapter and stage. Example: 80 gives 79 / 12
                // = 6, 6 % 6 = 0, so chapter 1, stage 79 % 12 + 1 = 8, series ARMES. 230 gives 229
                // - 216 = 13, so chapter 13 / 10 % 4 + 1 = 2, stage 4, series CONTINENT. 300 gives
                // chapter 1, stage 4, series SEAL.
                if (list_ablestageidx[i] - 1 < 216) {
                    topNum = (((list_ablestageidx[i] - 1) / _ARMLENGTH) % _ARMCOUNT) + 1;
                    bottomNum = ((list_ablestageidx[i] - 1) % _ARMLENGTH) + 1;

                    SERIES = ScenarioState.ARMES;
                }
                // Because the first range test stands alone, this if/else-if pair never overwrites
                // a result from it: a value below 216 fails both tests.
                if (list_ablestageidx[i] - 1 >= 216 && list_ablestageidx[i] - 1 < 296) {
                    topNum = (((list_ablestageidx[i] - 1 - 216) / _CONLENGTH) % _CONCOUNT) + 1;
                    bottomNum = ((list_ablestageidx[i] - 1 - 216) % _CONLENGTH) + 1;

                    SERIES = ScenarioState.CONTINENT;
                }
                else if (list_ablestageidx[i] - 1 >= 296) {
                    topNum = (((list_ablestageidx[i] - 1 - 296) / _SEALLENGTH) % _SEALCOUNT) + 1;
                    bottomNum = ((list_ablestageidx[i] - 1 - 296) % _SEALLENGTH) + 1;

                    SERIES = ScenarioState.SEAL;
                }

                bottompic = SSLocalization.Format("Hero_Equip", 64, topNum, bottomNum);
                Color col = Color.white;
                // Within ARMES, the thresholds 72, 144 and 216 choose the normal, hard or hell
                // variant and its tint. CONTINENT at or below 256 uses the continent variant. SEAL
                // sets no text and keeps the white tint, as does a continent stage above 256.
                switch (SERIES) {
                case ScenarioState.ARMES:
                    if (list_ablestageidx[i] <= 72) {
                        midtopic = SSLocalization.Format("Hero_Equip", 65);
                        col = DefineClass.getColor(169, 144, 117, 255);

                        Button.transform.FindChild("normal").gameObject.SetActive(true);
                        Button.transform.FindChild("normal/Label").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                        Button.transform.FindChild("normal/shadow").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                    }
                    else if (list_ablestageidx[i] <= 144) {
                        midtopic = SSLocalization.Format("Hero_Equip", 66);
                        col = DefineClass.getColor(174, 87, 47, 255);

                        Button.transform.FindChild("hard").gameObject.SetActive(true);
                        Button.transform.FindChild("hard/Label").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                        Button.transform.FindChild("hard/shadow").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                    }
                    else if (list_ablestageidx[i] <= 216) {
                        midtopic = SSLocalization.Format("Hero_Equip", 67);
                        col = DefineClass.getColor(128, 43, 26, 255);

                        Button.transform.FindChild("hell").gameObject.SetActive(true);
                        Button.transform.FindChild("hell/Label").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                        Button.transform.FindChild("hell/shadow").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                    }
                    break;
                case ScenarioState.CONTINENT:
                    if (list_ablestageidx[i] <= 256) {
                        midtopic = SSLocalization.Format("Hero_Equip", 99);
                        col = DefineClass.getColor(171, 123, 53, 255);

                        Button.transform.FindChild("continent").gameObject.SetActive(true);
                        Button.transform.FindChild("continent/Label").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                        Button.transform.FindChild("continent/shadow").GetComponent<UILabel>().text = string.Format("[b]{0}\n{1}", midtopic, bottompic);
                    }
                    break;
                case ScenarioState.SEAL:
                    break;
                }
                // The same colour goes to the sprite and to every UIButton state, so the tint does
                // not change on hover or press.
                Button.GetComponent<UISprite>().color = col;
                UIButton iconbtn = Button.GetComponent<UIButton>();
                iconbtn.defaultColor = col;
                iconbtn.hover = col;
                iconbtn.pressed = col;

                // A stage is playable once curStep has reached its index. Otherwise every variant
                // is hidden, the inactive child shows the same two lines and the button is
                // disabled.
                if (_uiController.GetEnterLobby.curStep >= list_ablestageidx[i]) {
                    EventDelegate.Add(Button.GetComponent<UIButton>().onClick, OpenAdventureStage);
                }
                else {
                    Button.transform.FindChild("normal").gameObject.SetActive(false);
                    Button.transform.FindChild("hard").gameObject.SetActive(false);
                    Button.transform.FindChild("hell").gameObject.SetActive(false);
                    Button.transform.FindChild("continent").gameObject.SetActive(false);
                    Button.transform.FindChild("inactive").gameObject.SetActive(true);
                    Button.transform.FindChild("inactive/Label").GetComponent<UILabel>().text = "[b]" + midtopic + "\n" + bottompic;
                    Button.transform.FindChild("inactive/shadow").GetComponent<UILabel>().text = "[b]" + midtopic + "\n" + bottompic;
                    Button.GetComponent<UIButton>().isEnabled = false;
                }
            }
            else {
                Btns.transform.FindChild((i + 1).ToString()).gameObject.SetActive(false);
            }
        }
    }

    public void CloseMaterialPopup()
    {
        bOpenItemNaviUI = false;
        GameObject materialPopup = transform.FindChild("Camera/Anchor/go_popup").gameObject;
        materialPopup.SetActive(false);
    }

    /// <summary>
    /// Maps the clicked button back to its stage by name: button "k" opens list_ablestageidx[k -
    /// 1]. It relies on the list still holding the order built by SelectMaterialIcon. OpenMakeItem
    /// is set after the jump.
    /// </summary>
    public void OpenAdventureStage()
    {
        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        for (int i = 0; i < list_ablestageidx.Count; ++i) {
            if (UIButton.current.name.Equals((i + 1).ToString()) && 
                UIButton.current.isEnabled) {
                _uiController.GoScenarioAdventureDirectUI(list_ablestageidx[i], false);
                _uiController.OpenMakeItem = true;
            }
        }
    }

    /// <summary>
    /// Builds the tooltip as the item name in an NGUI colour tag, then a line with how to obtain
    /// it. The tooltip is placed at the tapped icon's world position and hidden after 3 seconds by
    /// a coroutine.
    /// </summary>
    public void SelectEquipIcon()
    {
        string _itmnames = "";
        _itmnames = "[16C0FD]";
        _itmnames += TableManagerCS.instance.EquipItemTable.FindAbility(((UIEventTrigger.current.GetComponent<IconManage>()).idx)).names;
        _itmnames += "[-]\n";
        _itmnames += TableManagerCS.instance.EquipItemTable.FindAbility(((UIEventTrigger.current.GetComponent<IconManage>()).idx)).howtoget;

        transform.FindChild("Camera/Anchor/equip_popup").gameObject.SetActive(true);
        transform.FindChild("Camera/Anchor/equip_popup/Panel/Label").GetComponent<UILabel>().text = _itmnames;
        transform.FindChild("Camera/Anchor/equip_popup").transform.position = UIEventTrigger.current.transform.position;

        // The coroutine is stored in closeequip so that CloseEquipIcon can stop it before hiding
        // the tooltip at once.
        closeequip = CloseEquipIconCoro(3.0f);
        StartCoroutine(closeequip);
    }

    public void CloseEquipIcon()
    {
        if (closeequip != null) {
            StopCoroutine(closeequip);
        }
        transform.FindChild("Camera/Anchor/equip_popup").gameObject.SetActive(false);
    }

    IEnumerator CloseEquipIconCoro(float sec) {
        yield return new WaitForSeconds(sec);
        transform.FindChild("Camera/Anchor/equip_popup").gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps the shared sell amount down and wraps below 1 to the owned count of the stack whose
    /// manidx is selectedmanidx. Example: with 5 owned, 1 becomes 0 and then wraps to 5.
    /// </summary>
    public void SellCountPre()
    {
        PopupManager.SellCount--;
        if (PopupManager.SellCount <= 0)
        {
            if (_PType == PopupType.HEROMATERIALITEM)
            {
                PopupManager.SellCount = GameObject.Find("UIObject").GetComponent<UIController>().GetEnterLobby.heroMaterialList.Find(row => row.manidx == selectedmanidx).cnt;
            }
            else
            {
                PopupManager.SellCount = GameObject.Find("UIObject").GetComponent<UIController>().GetEnterLobby.CraftMaterialList.Find(row => row.manidx == selectedmanidx).cnt;
            }
        }
        SellCount.text = PopupManager.SellCount.ToString();
    }

    /// <summary>
    /// Steps the sell amount up and wraps past the owned count back to 1. Example: with 5 owned, 5
    /// becomes 6 and then wraps to 1. The limit comes from heroMaterialList for HEROMATERIALITEM
    /// popups and from CraftMaterialList otherwise.
    /// </summary>
    public void SellCountPost()
    {
        PopupManager.SellCount++;
        if (_PType == PopupType.HEROMATERIALITEM)
        {
            if (PopupManager.SellCount > GameObject.Find("UIObject").GetComponent<UIController>().GetEnterLobby.heroMaterialList.Find(row => row.manidx == selectedmanidx).cnt)
            {
                PopupManager.SellCount = 1;
            }
        }
        else
        {
            if (PopupManager.SellCount > GameObject.Find("UIObject").GetComponent<UIController>().GetEnterLobby.CraftMaterialList.Find(row => row.manidx == selectedmanidx).cnt)
            {
                PopupManager.SellCount = 1;
            }
        }

        SellCount.text = PopupManager.SellCount.ToString();
    }

}
