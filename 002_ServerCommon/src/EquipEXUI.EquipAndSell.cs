/*
 * Runs equipping, unequipping, awakened unequipping and selling on the equipment screen, and
 * tracks inventory icon selection for batch sales. Each request sends a parameter list through
 * NetworkCS.Connect. Its callback only parses the JSON result into a field and raises a flag.
 * Update polls every Receive method each frame; each one clears its flag, closes popups, checks
 * NetworkCS.CheckNetworkError and then applies the server's post-change hero info to the slots,
 * HeroData, the lobby item list and the inventory grid. Click handlers share InventoryIcon, which
 * OpenRightPop sets and the later equip and sell delegates read, so OpenRightPop must run before
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.Runes;
using ServerCommon.DataTables;
using Newtonsoft.Json;
using Runes = ServerCommon.Runes;

public partial class EquipEXUI : MonoBehaviour
{
    /// <summary>
    /// Starts removing an awakened item from the selected slot. It clears all popups, stops when
    /// the configured cost exceeds the player's balance, and otherwise shows a resource-cost
    /// confirmation whose OK runs UnAwakenUnEquipBtnDlg.
    /// </summary>
    private void UpEquipAwakenBtnDlg()
    {
        CloseRightPop();
        CloseLeftPop();
        PopupManager.instance.RemoveAllPops();

        // Cost type 22 is checked against ruby and type 5 against cash; any other type skips both
        // checks and goes straight to the confirmation. Example: with V1 = 100, ruby = 80 and type
        // 22, the not-enough-ruby popup is shown and no request is sent.
        if (GameConstraints.AwakeningEquip_UnEquipCostRewardType == 22 && GameConstraints.AwakeningEquip_UnEquipCostRewardV1 > _uiController._FinaceObject._Finance.ruby)
        {
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.NotEnoughRuby));
            return;
        }
        if (GameConstraints.AwakeningEquip_UnEquipCostRewardType == 5 && GameConstraints.AwakeningEquip_UnEquipCostRewardV1 > _uiController._FinaceObject._Finance.cash)
        {
            // Unlike the ruby case, this popup has a second button that opens the store through
            // GoStoreDia.
            PopupManager.instance.MakePopup(PopupType.OKCLR, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.NotEnoughGem), _uiController._FinaceObject.GoStoreDia);
            return;
        }
        // SelectedSlot is one-based against EquipItem, so slot 1 reads EquipItem[0], the weapon
        // written by SetHeroItems. The item's name fills the confirmation text.
        PopupManager.instance.MakeResourcePopup(SSLocalization.Format("heroEquip", 130, TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[(int)SelectedSlot - 1].idx).names),
             (RewardType)GameConstraints.AwakeningEquip_UnEquipCostRewardType, GameConstraints.AwakeningEquip_UnEquipCostRewardV1, UnAwakenUnEquipBtnDlg);
    }

    /// <summary>
    /// Sends a plain unequip for SelectedHero's SelectedSlot; the reply lands in UnEquipNetDlg and
    /// is applied on a later frame by UnEquipReceive.
    /// </summary>
    private void UnEquipBtnDlg()
    {
        SortListHide();

        List<System.Object> Params = new List<System.Object>();
        Params.Add(SelectedHero);
        Params.Add(SelectedSlot);

        NetworkCS.instance.Connect(PacketType.UnEquipRequestParameter, Params, UnEquipNetDlg);
    }

    /// <summary>
    /// Only stores the parsed result and raises the flag; all UI work happens in UnEquipReceive,
    /// which Update polls.
    /// </summary>
    private void UnEquipNetDlg(ref string p)
    {
        UnEquipData = JsonConvert.DeserializeObject<UnEquipResultParameter>(p);
        bUnEquipResultReceive = true;
    }

    /// <summary>
    /// Runs from the cost popup's OK. It uses the same parameters as UnEquipBtnDlg but a different
    /// packet, and the reply goes to AwakeningEquip_UnEquipDlg.
    /// </summary>
    private void UnAwakenUnEquipBtnDlg()
    {
        List<System.Object> Params = new List<System.Object>();
        Params.Add(SelectedHero);
        Params.Add(SelectedSlot);

        NetworkCS.instance.Connect(PacketType.AwakeningEquip_UnEquipRequestParameter, Params, AwakeningEquip_UnEquipDlg);
    }

    /// <summary>
    /// Polled from Update; handles the plain and the awakened unequip results, each behind its own
    /// flag, so each result is applied once.
    /// </summary>
    private void UnEquipReceive()
    {
        if (bUnEquipResultReceive)
        {
            // The flag is cleared before the error check, so a failed reply is still consumed and
            // the popups still close.
            bUnEquipResultReceive = false;
            CloseRightPop();
            CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            if (NetworkCS.CheckNetworkError())
            {
                // Reactivates every icon under grid 0, the inventory grid that AddIcons fills,
                // before the returned data is applied.
                Transform Grids = EquipGrid[0].transform;
                for (int i = 0; i < Grids.childCount; i++)
                    Grids.GetChild(i).gameObject.SetActive(true);

                // The server's post-unequip hero info replaces all three slots and both sprt
                // values.
                SetHeroItems(UnEquipData.postheroinfo.wpn, UnEquipData.postheroinfo.amr, UnEquipData.postheroinfo.asr1, UnEquipData.postheroinfo.sprt1, UnEquipData.postheroinfo.sprt2);

                // Insert to inventory
                if (!UnEquipData.bDestroyEquip)
                    AddIcons(UnEquipData.unequiped);

                // Reposition to ASC
                SetHeroAbility();
                // Sorting the active tab and then switching the first tab toggle on brings the
                // inventory view forward with the returned item in place.
                Sort((EquipMenu)SelectedTab);
                TabToggleBtn[0].value = true;
            }
        }

        if (bAwakeningEquip_UnEquipReceive)
        {
            bAwakeningEquip_UnEquipReceive = false;
            CloseRightPop();
            CloseLeftPop();
            PopupManager.instance.RemoveAllPops();

            // On error this path returns right after closing popups, so hero data stays as it was.
            if (!NetworkCS.CheckNetworkError())
                return;

            // The reply's bSync and dfInfo go to IsDiscountEventSync; when it returns false, none
            // of this result is applied.
            if (!ManagerCS.instance.IsDiscountEventSync(DiscountCategory.EQUIP, PacketType.AwakeningEquip_UnEquipRequestParameter, AwakeningEquip_UnEquip.bSync, AwakeningEquip_UnEquip.dfInfo))
                return;

            Transform Grids = EquipGrid[0].transform;
            for (int i = 0; i < Grids.childCount; i++)
                Grids.GetChild(i).gameObject.SetActive(true);

            // Applied the same way as the plain path, except the removed item always goes back to
            // the inventory because this reply has no destroy flag.
            SetHeroItems(AwakeningEquip_UnEquip.postheroinfo.wpn, AwakeningEquip_UnEquip.postheroinfo.amr, AwakeningEquip_UnEquip.postheroinfo.asr1, AwakeningEquip_UnEquip.postheroinfo.sprt1, AwakeningEquip_UnEquip.postheroinfo.sprt2);

            // Insert to inventory
            AddIcons(AwakeningEquip_UnEquip.unequiped);

            // Reposition to ASC
            SetHeroAbility();
            Sort((EquipMenu)SelectedTab);
            TabToggleBtn[0].value = true;
        }
    }

    /// <summary>
    /// Sells the item in SelectedSlot straight from the hero rather than from inventory;
    /// SellEquippedItemReceive applies the result.
    /// </summary>
    private void SellMaterialBtnDlg()
    {
        SortListHide();

        List<System.Object> Params = new List<System.Object>();
        Params.Add(SelectedHero);
        Params.Add(SelectedSlot);

        NetworkCS.instance.Connect(PacketType.SellEquippedItemRequestParameter, Params, SellEquippedItemNetDlg);
    }

    private void SellEquippedItemNetDlg(ref string p)
    {
        SellEquippedData = JsonConvert.DeserializeObject<SellEquippedItemResultParameter>(p);
        bSellEquippedItemReceive = true;
    }

    /// <summary>
    /// Polled from Update. On success only the hero slots and stats are refreshed, since the sold
    /// item had no inventory icon.
    /// </summary>
    private void SellEquippedItemReceive()
    {
        if (bSellEquippedItemReceive)
        {
            CloseLeftPop();
            CloseRightPop();
            PopupManager.instance.RemoveAllPops();
            bSellEquippedItemReceive = false;

            if (NetworkCS.CheckNetworkError())
            {
                // Remove Icon on Equip
                SetHeroItems(SellEquippedData.postheroinfo.wpn, SellEquippedData.postheroinfo.amr, SellEquippedData.postheroinfo.asr1, SellEquippedData.postheroinfo.sprt1, SellEquippedData.postheroinfo.sprt2);
                // Runs after SetHeroItems so the stat refresh follows the new slot contents
                // written into HeroData.
                SetHeroAbility();
            }
        }
    }

    /// <summary>
    /// Records on the controller that detail was entered from equipment, and with which hero.
    /// </summary>
    public void SaveCurrentHero()
    {
        _uiController.bDetailEntryEquip = true;
        _uiController.LastSelectedIconUidx = SelectedHero;
    }

    /// <summary>
    /// Unity calls this once per frame. Each Receive method checks a flag set by a network
    /// callback, so results are applied here rather than inside the callbacks. Results that arrive
    /// in the same frame are handled in this order, for example a sell-equipped result before an
    /// unequip result before an equip result.
    /// </summary>
    private void Update()
    {
        Receive_EquipItemChange();
        Receive_EquipItemChangeConfirm();
        ItemSellReceive();
        BatchSellReceive();
        SellEquippedItemReceive();
        UnEquipReceive();
        EquipItemReceive();
        ExpandEquipUpdate();
        ExpandRuneReceive();
        ChangeRuneReceive();
        EquipRuneReceive();
        UnEquipRuneReceive();
        RuneSellReceive();
        SellMaterialReceive();
        ItemMakeReceive();
        CheckChatMode();
        SellJewelReceive();
        ExpandJewelUpdate();
    }

    /// <summary>
    /// Click handler for inventory icons. In batch mode it toggles the icon in SelectedItem for a
    /// later batch sale; otherwise it opens the item popup for the icon and presses the matching
    /// slot button.
    /// </summary>
    public void SelectEquipIcon()
    {
        // Collapses the detail panel if its tween is set to play forward.
        if (DetailBtn.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Forward)
            DetailBtn.GetComponent<UIPlayTween>().Play(false);

        Transform Instance = UIEventTrigger.current.gameObject.transform;
        IconManage Icon = Instance.GetComponent<IconManage>();
        if (BatchMode)
        {
            // Locked items (tlock 1) can't be picked for a batch sale, so the click is ignored.
            if (Icon.EquipItemContext.tlock.Equals((short)1))
                return;

            // Deselect swaps the back sprites and drops the icon from SelectedItem; Contains keeps
            // it from removing an icon that isn't listed.
            if (Icon.GetIsSelect())
            {
                Transform backObj = Instance.Find("back");
                backObj.Find("Select").gameObject.SetActive(false);
                backObj.Find("Deselect").gameObject.SetActive(true);

                Icon.SetIsSelect(false);
                if (SelectedItem.Contains(Icon))
                    SelectedItem.Remove(Icon);
            }
            else
            {
                // An icon is added only when it is absent, so repeated clicks never put duplicates
                // in SelectedItem.
                if (!SelectedItem.Contains(Instance.GetComponent<IconManage>()))
                {
                    Transform backObj = Instance.Find("back");
                    backObj.Find("Select").gameObject.SetActive(true);
                    backObj.Find("Deselect").gameObject.SetActive(false);

                    Icon.SetIsSelect(true);
                    SelectedItem.Add(Icon);
                }
            }
        }
        else
        {
            PopupManager.instance.RemoveAllPops();

            // Resets the discount event info for the awakening change-effect packet before a new
            // item popup is built.
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter, false);

            // Also sets InventoryIcon, which every later equip and sell delegate reads.
            OpenRightPop();

            long InvenIconIdx = Icon.uidx;
            // During the Equip tutorial the clicked icon is swapped for InventoryIcon, which
            // OpenRightPop has already found in InvenIconList by uidxstring.
            if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.Equip)
            {
                Icon = InventoryIcon.GetComponent<IconManage>();
                InvenIconIdx = InventoryIcon.GetComponent<IconManage>().uidx;
            }

            // If the lobby item list has no entry with this manidx, the right panel is closed and
            // no popup is shown.
            if (_uiController.GetEnterLobby.items.Find(row => row.manidx == InvenIconIdx) == null)
            {
                CloseRightPop();
                return;
            }

            // Walks the popups from the end so RemovePop can't cause an entry to be skipped. Only
            // the first ITEM2 popup whose equip type differs from the clicked item is removed,
            // together with the left panel.
            for (var i = PopupManager.CurrentPops.Count - 1; i >= 0; --i)
            {
                if (PopupManager.CurrentPops[i]._PType == PopupType.ITEM2 && TableManagerCS.instance.EquipItemTable.FindAbility(PopupManager.CurrentPops[i].ItemIdx).equiptype != TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).equiptype)
                {
                    PopupManager.CurrentPops[i].RemovePop();
                    CloseLeftPop();
                    break;
                }
            }

            int AwakenGrade = TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).grade;
            // Grade 7 or higher gets the awaken popup, which also takes JewelEquipRefreshDlg and
            // is kept in SaveEquipmentInfoPopup_Inventory; lower grades get the normal item popup.
            // Both use SellItemPop for sell and CloseRightPop2 for close.
            if (AwakenGrade >= 7)
            {
                // 보석 장착 가능 장비인 경우 Awaken Popup 내부의 Jewel Popup을 함께 출력
                SaveEquipmentInfoPopup_Inventory = (Popup)PopupManager.instance.MakeItemAwakenPopup(PopupType.ITEM, string.Empty, Icon, Icon.EquipItemContext, AwakenEquipItemPopDlg, SellItemPop, CloseRightPop2, JewelEquipRefreshDlg);
            }
            else
            {
                PopupManager.instance.MakeItemPopup(PopupType.ITEM, string.Empty, Icon, EquipItemPopDlg, SellItemPop, CloseRightPop2, Icon.EquipItemContext);
            }

            // Presses the slot button that matches the item's equip type; any other type presses
            // none.
            EquipCategory SelectedEquipType = TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).equiptype;
            if (SelectedEquipType == EquipCategory.Weapon)
                WeaponBtn();
            else if (SelectedEquipType == EquipCategory.Armor)
                ArmorBtn();
            else if (SelectedEquipType == EquipCategory.Accessary)
                Acc1Btn();
        }
    }

    /// <summary>
    /// Replaces both rune articles with new empty ones, dropping the left and right rune choices.
    /// </summary>
    private void CancelBatchRuneIconSelect()
    {
        LeftRuneArticle = new Runes.RuneArticle();
        RightRuneArticle = new Runes.RuneArticle();
    }

    /// <summary>
    /// Resolves InventoryIcon from the current event, shows the right panel and sets the slot
    /// blocks by the item's category.
    /// </summary>
    public void OpenRightPop()
    {
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.Equip)
        {
            // In the Equip tutorial the icon is looked up in InvenIconList by uidxstring instead
            // of taken from the event directly.
            string tlong = UIEventTrigger.current.GetComponent<IconManage>().uidxstring;
            InventoryIcon = InvenIconList.Find(row => row.uidxstring == tlong).gameObject;
        }
        else
        {
            // Outside the tutorial, a null current event leaves InventoryIcon unchanged, so the
            // panel follows the previously chosen icon.
            if (UIEventTrigger.current != null)
                InventoryIcon = UIEventTrigger.current.gameObject;
        }

        RightBackHandle(true);
        EquipCategory Category = TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype;
        // 99 matches no IconBlock index, so an unlisted category sends every block to the else
        // branch. Example: Armor sets Type to 1, so block 1 is hidden with its parent tween
        // enabled, while blocks 0 and 2 are shown at scale 0.9 with their tweens disabled.
        int Type = 99;

        if (Category == EquipCategory.Weapon)
            Type = 0;
        else if (Category == EquipCategory.Armor)
            Type = 1;
        else if (Category == EquipCategory.Accessary)
            Type = 2;
        for (var i = 0; i < IconBlock.Count; i++)
        {
            if (i == Type)
            {
                IconBlock[i].gameObject.SetActive(false);
                IconBlock[i].transform.parent.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                IconBlock[i].gameObject.SetActive(true);
                IconBlock[i].transform.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                IconBlock[i].transform.parent.GetComponent<TweenScale>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Hides the right panel and resets every slot block to inactive, parent scale 0.9 and tween
    /// disabled.
    /// </summary>
    public void CloseRightPop()
    {
        SortListHide();
        RightBackHandle(false);
        for (var i = 0; i < IconBlock.Count; i++)
        {
            IconBlock[i].gameObject.SetActive(false);
            IconBlock[i].transform.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            IconBlock[i].transform.parent.GetComponent<TweenScale>().enabled = false;
        }
    }
    /// <summary>
    /// Close handler given to the item popups. It closes the right side, hides the left panel and
    /// removes every ITEM2 popup, looping backwards because RemovePop shrinks CurrentPops. It
    /// doesn't call CloseLeftPop, so ITEM popups don't refresh their text here.
    /// </summary>
    public void CloseRightPop2()
    {
        SortListHide();
        CloseRightPop();
        LeftBack.SetActive(false);
        for (var i = PopupManager.CurrentPops.Count - 1; i >= 0; --i)
        {
            if (PopupManager.CurrentPops[i]._PType.Equals(PopupType.ITEM2))
                PopupManager.CurrentPops[i].RemovePop();
        }
    }
    void OpenLeftPop()
    {
        LeftBack.SetActive(true);
    }
    /// <summary>
    /// After the left panel is hidden, every ITEM popup refreshes its text.
    /// </summary>
    public void CloseLeftPop()
    {
        SortListHide();
        LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; ++i)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.ITEM)
                PopupManager.CurrentPops[i].UpdateItemText();
        }
    }
    /// <summary>
    /// Equip handler for the awaken popup. Any open ITEM2 popup is closed first; then the item
    /// already worn in the same category decides which confirmation appears.
    /// </summary>
    private void AwakenEquipItemPopDlg()
    {
        if (PopupManager.instance.GetPopup(PopupType.ITEM2) != null)
            PopupManager.instance.GetPopup(PopupType.ITEM2).PressCloseBtn();

        EquipCategory Category = TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype;

        // The slot is EquipItem at the category value minus one. When a grade 7+ item is already
        // worn there, message 132 appears: its OK sends the equip request directly and its cancel
        // closes both panels.
        if (EquipItem[(int)Category - 1] != null && EquipItem[(int)Category - 1].idx != 0 &&
            TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[(int)Category - 1].idx).grade >= 7)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 132), (delegatePopupMessage)delegate
            {
                List<System.Object> Params = new List<System.Object>();
                Params.Add(SelectedHero);
                Params.Add(InventoryIcon.GetComponent<IconManage>().uidx);
                Params.Add(TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype);

                NetworkCS.instance.Connect(PacketType.EquipRequestParameter, Params, EquipItemNetDlg);

            }, (delegatePopupMessage)delegate
            {
                CloseRightPop();
                CloseLeftPop();
            });
        }
        else
        {
            // Otherwise message 127 confirms, and its OK goes through EquipItemPopDlg, which runs
            // AlreadyAwakenEquipped before sending.
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 127), EquipItemPopDlg, CloseRightPop);
        }
    }

    /// <summary>
    /// When the target slot already holds a grade 7+ item, clears popups, shows its own
    /// confirmation and returns true; the caller must then stop, because that popup's OK sends the
    /// equip request itself.
    /// </summary>
    private bool AlreadyAwakenEquipped()
    {
        EquipCategory Category = TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype;
        if (EquipItem[(int)Category - 1] != null && EquipItem[(int)Category - 1].idx != 0 &&
            TableManagerCS.instance.EquipItemTable.FindAbility(EquipItem[(int)Category - 1].idx).grade >= 7)
        {
            CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            // 착용가능한 장비가 이미 각성된경우
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 131), (delegatePopupMessage)delegate
            {
                List<System.Object> Params = new List<System.Object>();
                Params.Add(SelectedHero);
                Params.Add(InventoryIcon.GetComponent<IconManage>().uidx);
                Params.Add(TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype);

                NetworkCS.instance.Connect(PacketType.EquipRequestParameter, Params, EquipItemNetDlg);
            },
            delegate 
            {
                CloseRightPop();
                CloseLeftPop();
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equip path for ordinary items: sends the hero, the inventory uidx and the equip type unless
    /// AlreadyAwakenEquipped has taken over with its own popup.
    /// </summary>
    private void EquipItemPopDlg()
    {
        SortListHide();

        if (AlreadyAwakenEquipped())
            return;

        List<System.Object> Params = new List<System.Object>();
        Params.Add(SelectedHero);
        Params.Add(InventoryIcon.GetComponent<IconManage>().uidx);
        Params.Add(TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype);

        NetworkCS.instance.Connect(PacketType.EquipRequestParameter, Params, EquipItemNetDlg);
    }

    /// <summary>
    /// Sends the same request as EquipItemPopDlg but skips the check for an awakened item already
    /// in the slot.
    /// </summary>
    private void EquipAwakenItemPopDlg()
    {
        List<System.Object> Params = new List<System.Object>();
        Params.Add(SelectedHero);
        Params.Add(InventoryIcon.GetComponent<IconManage>().uidx);
        Params.Add(TableManagerCS.instance.EquipItemTable.FindAbility(InventoryIcon.GetComponent<IconManage>().idx).equiptype);

        NetworkCS.instance.Connect(PacketType.EquipRequestParameter, Params, EquipItemNetDlg);
    }

    /// <summary>
    /// Asks to confirm selling InventoryIcon after clearing every popup. It uses message 214 when
    /// CheckEquipJewel returns true and 13 otherwise, both filled with the item's name and
    /// sellprice.
    /// </summary>
    private void SellItemPop()
    {
        SortListHide();

        CloseRightPop();
        CloseLeftPop();
        PopupManager.instance.RemoveAllPops();

        IconManage Icon = InventoryIcon.GetComponent<IconManage>();

        string strSellItem = string.Empty;

        if (CheckEquipJewel(Icon))
            strSellItem = SSLocalization.Format("heroEquip", 214, TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).sellprice);
        else
            strSellItem = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).names, TableManagerCS.instance.EquipItemTable.FindAbility(Icon.idx).sellprice);
        PopupManager.instance.MakePopup(PopupType.OKCLR, strSellItem, InvenSellItem, CloseRightPop);
    }

    /// <summary>
    /// Sends only the inventory uidx; SellItemNetDlg receives the reply.
    /// </summary>
    private void InvenSellItem()
    {
        List<System.Object> Params = new List<System.Object>();
        Params.Add(InventoryIcon.GetComponent<IconManage>().uidx);
        
        NetworkCS.instance.Connect(PacketType.SellItemRequestParameter, Params, SellItemNetDlg);
    }

    private void EquipItemNetDlg(ref string obj)
    {
        EquipResultdata = JsonConvert.DeserializeObject<EquipResultParameter>(obj);
        bEquipItemReceive = true;
    }

    /// <summary>
    /// Single and batch sales share one result type, so BatchMode when the reply arrives decides
    /// whether ItemSellReceive or BatchSellReceive handles it.
    /// </summary>
    private void SellItemNetDlg(ref string obj)
    {
        SellItemResultData = JsonConvert.DeserializeObject<SellItemResultParameter>(obj);

        if (!BatchMode)
            bItemSellReceive = true;
        else
            bBatchSellReceive = true;
    }

    /// <summary>
    /// Polled from Update. On success it applies the server's hero items, removes the equipped item
    /// from the lobby list, InvenIconList and the grid, and returns any replaced item to the
    /// inventory.
    /// </summary>
    private void EquipItemReceive()
    {
        if (bEquipItemReceive)
        {
            bEquipItemReceive = false;
            CloseRightPop();
            CloseLeftPop();
            PopupManager.instance.RemoveAllPops();

            if (NetworkCS.CheckNetworkError())
            {
                //확인용 튜토리얼 '각성무기' 장착 연출 처리
                if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.Equip)
                {
                    // During the Equip tutorial the detail panel plays forward after the item is
                    // equipped.
                    DetailBtn.GetComponent<UIPlayTween>().Play(true);
                }

                var i = 0;

                SetHeroItems(EquipResultdata.postheroinfo.wpn, EquipResultdata.postheroinfo.amr, EquipResultdata.postheroinfo.asr1, EquipResultdata.postheroinfo.sprt1, EquipResultdata.postheroinfo.sprt2);
                // Drops the lobby entry whose manidx equals InventoryIcon's uidx.
                _uiController.GetEnterLobby.items.Remove(_uiController.GetEnterLobby.items.Find(row => row.manidx == InventoryIcon.GetComponent<IconManage>().uidx));

                // Remove from InvenIconList
                for (i = 0; i < InvenIconList.Count; i++)
                {
                    // InventoryIcon leaves the list only if some icon's SelectHerouidx equals
                    // SelectedHero; the loop stops at the first match.
                    if (InvenIconList[i].SelectHerouidx == SelectedHero)
                    {
                        InvenIconList.Remove(InventoryIcon.GetComponent<IconManage>());
                        break;
                    }
                }
                // The icon is destroyed only after it has left InvenIconList.
                NGUITools.Destroy(InventoryIcon);

                // If Before Equip, there was a item, insert into InvenIconList and EquipGrid
                if (EquipResultdata.equipeditem != null && EquipResultdata.equipeditem.idx != 0)
                    AddIcons(EquipResultdata.equipeditem);
                // Runs after the replaced item is added, so that item is sorted and counted with
                // the rest; repositionNow asks the grid to lay out again.
                Sort((EquipMenu)SelectedTab);
                SetHeroAbility();
                SetSquadListCount();
                EquipGrid[(int)SelectedTab].repositionNow = true;

                //- 가이드퀘스트 (장비장착)
                ManagerCS.instance.RenewalGuideQuestUpdate();
            }
        }
    }

    /// <summary>
    /// Polled from Update for single sales. It erases each sold item through the controller,
    /// removes and destroys InventoryIcon, then updates the counts and repositions the grid.
    /// </summary>
    private void ItemSellReceive()
    {
        if (bItemSellReceive)
        {
            bItemSellReceive = false;

            if (NetworkCS.CheckNetworkError())
            {
                for (int i = 0; i < SellItemResultData.eraseditems.Count; i++)
                    _uiController.RemoveEquipItem(SellItemResultData.eraseditems[i].manidx);

                for (int i = 0; i < InvenIconList.Count; i++)
                {
                    if (InvenIconList[i].SelectHerouidx == SelectedHero)
                    {
                        InvenIconList.Remove(InventoryIcon.GetComponent<IconManage>());
                        break;
                    }
                }
                CloseRightPop();
                NGUITools.Destroy(InventoryIcon);
                SetSquadListCount();
                EquipGrid[(int)SelectedTab].Reposition();
            }
        }
    }
    /// <summary>
    /// Polled from Update for batch sales. The rune tab reads SellRuneResultData and removes runes
    /// by their donelist ids; other tabs read SellItemResultData. Either way the SelectedItem icons
    /// are destroyed, the gold total is shown and batch mode ends.
    /// </summary>
    private void BatchSellReceive()
    {
        if (bBatchSellReceive)
        {
            bBatchSellReceive = false;

            if (NetworkCS.CheckNetworkError())
            {
                int incomegold = 0;
                if (SelectedTab == EquipMenu.RUNE)
                {
                    for (int i = 0; i < SellRuneResultData.donelist.Count; i++)
                    {
                        // Find returns the matching rune or null; Contains guards the Remove, so
                        // an id that isn't in the list changes nothing.
                        if (_uiController.GetEnterLobby.runes.Contains(_uiController.GetEnterLobby.runes.Find(row => row.MANIDX == (long)SellRuneResultData.donelist[i])))
                            _uiController.GetEnterLobby.runes.Remove(_uiController.GetEnterLobby.runes.Find(row => row.MANIDX == (long)SellRuneResultData.donelist[i]));
                    }
                    long tidx = 0;
                    IconManage[] Arr = null;
                    GameObject obj = null;
                    // Looks for each selected rune icon by uidx among all IconManage children of
                    // grid 1, inactive ones included; with no match, obj stays null when passed to
                    // Destroy.
                    for (int i = 0; i < SelectedItem.Count; i++)
                    {
                        tidx = SelectedItem[i].uidx;
                        Arr = EquipGrid[1].GetComponentsInChildren<IconManage>(true);
                        obj = null;
                        for (int j = 0; j < Arr.Length; j++)
                        {
                            if (Arr[j].uidx == tidx)
                            {
                                obj = Arr[j].gameObject;
                                break;
                            }
                        }
                        NGUITools.Destroy(obj);
                    }
                    // The gold is read before SellRuneResultData is set to null.
                    incomegold = SellRuneResultData.incomeGold;
                    SetSquadListCount();
                    SellRuneResultData = null;
                }
                else
                {
                    for (int i = 0; i < SellItemResultData.eraseditems.Count; i++)
                    {
                        if (_uiController.GetEnterLobby.items.Contains(_uiController.GetEnterLobby.items.Find(row => row.manidx == SellItemResultData.eraseditems[i].manidx)))
                            _uiController.GetEnterLobby.items.Remove(_uiController.GetEnterLobby.items.Find(row => row.manidx == SellItemResultData.eraseditems[i].manidx));
                    }

                    string tstring = null;
                    GameObject delObj = null;
                    EquipItemAbility ability = null;
                    for (int i = 0; i < SelectedItem.Count; i++)
                    {
                        // Finds each selected icon in InvenIconList by uidxstring, takes it out of
                        // the list and destroys its game object.
                        tstring = SelectedItem[i].uidxstring;
                        delObj = InvenIconList.Find(row => row.uidxstring == tstring).gameObject;
                        ability = TableManagerCS.instance.EquipItemTable.FindAbility(SelectedItem[i].idx);
                        InvenIconList.Remove(SelectedItem[i]);
                        NGUITools.Destroy(delObj);
                    }
                    incomegold = SellItemResultData.incomeGold;
                    SetSquadListCount();
                    SellItemResultData = null;
                }
                EquipGrid[(int)SelectedTab].Reposition();
                // Message 32 shows incomegold; for example, a server total of 1500 shows 1500.
                // After that the selection is cleared and batch mode is turned off.
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip", 32, incomegold));
                SelectedItem.Clear();
                SetBatchMode(false);
            }
        }
    }
    /// <summary>
    /// Shows or hides the right-side background.
    /// </summary>
    private void RightBackHandle(bool tf)
    {
        RightBack.SetActive(tf);
    }
    /// <summary>
    /// Writes the three slot items into EquipItem and HeroData. A null item or idx 0 counts as
    /// empty and shows that slot's placeholder icon.
    /// </summary>
    public void SetHeroItems(EquipItemContext wea, EquipItemContext arm, EquipItemContext acc, int sp1, int sp2)
    {
        EquipItem[0] = wea;
        EquipItem[1] = arm;
        EquipItem[2] = acc;

        if (wea != null && wea.idx != 0)
        {
            // Uses the same 0.55 argument as AddIcons. The slot icon's uidx is set to manidx only
            // when the slot is filled; an empty slot keeps its old uidx.
            EquipIcon[0].SetEquipIcon(wea,0.55f);
            EquipIcon[0].uidx = wea.manidx;
        }
        else
        {
            EquipIcon[0].SetEquipIcon(ItemIconType.Weapon);
        }
        if (arm != null && arm.idx != 0)
        {
            EquipIcon[1].SetEquipIcon(arm,0.55f);
            EquipIcon[1].uidx = arm.manidx;
        }
        else
        {
            EquipIcon[1].SetEquipIcon(ItemIconType.Armor);
        }
        if (acc != null && acc.idx != 0)
        {
            EquipIcon[2].SetEquipIcon(acc,0.55f);
            EquipIcon[2].uidx = acc.manidx;
        }
        else
        {
            EquipIcon[2].SetEquipIcon(ItemIconType.Acc);
        }

        var heroidx = _uiController.GetHeroList.heroes.Find(row => row.manidx == SelectedHero).idx;

        // HeroData gets the same three items plus the two sprt values passed in.
        HeroData.wpn = wea;
        HeroData.amr = arm;
        HeroData.asr1 = acc;
        HeroData.sprt1 = sp1;
        HeroData.sprt2 = sp2;
    }
    /// <summary>
    /// Creates an inventory icon for data under grid 0, adds it to InvenIconList, binds it to this
    /// screen and SelectedHero, and hooks its click to SelectEquipIcon. It also passes the item to
    /// the controller through GetEquipItem and updates the counts; the grid lays out again on its
    /// next reposition.
    /// </summary>
    public void AddIcons(EquipItemContext data)
    {
        GameObject obj = NGUITools.AddChild(EquipGrid[0].gameObject, ManagerCS.instance.IconItem);
        IconManage icon = obj.GetComponent<IconManage>();
        {
            InvenIconList.Add(icon);
            icon._Equip = this;
            icon.SelectHerouidx = SelectedHero;
            icon.uidx = data.manidx;
            icon.uidxstring = data.manidx.ToString();
            icon.SetEquipIcon(data, 0.55f);
            icon.SetLock(data.tlock);
            obj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this.SelectEquipIcon));

            _uiController.GetEquipItem(data);
            SetSquadListCount();
        }

        EquipGrid[0].repositionNow = true;
    }

    /// <summary>
    /// Adds one false sort direction per grid, creating the list if it is null; with three grids
    /// the list gains three false entries.
    /// </summary>
    void InitListGridSort()
    {
        if (bSortUpToDownState == null)
            bSortUpToDownState = new List<bool>();

        for (var i = 0; i < EquipGrid.Count; ++i)
            bSortUpToDownState.Add(false);
    }

    /// <summary>
    /// Re-sorts the current tab when the hero selection closes.
    /// </summary>
    void CloseSelectHero()
    {
        Sort((EquipMenu)SelectedTab);
    }
}
