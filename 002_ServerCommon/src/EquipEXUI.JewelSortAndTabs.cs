/*
 * Drives the equipment screen's tab bar, sort menus, storage expansion and rune equip flow. Each
 * tab (equipment, rune, jewel) has its own grid, sort-list object, sort kind in TabSortState and
 * sort direction in bSortUpToDownState, all indexed in that tab order, and SortStateSetting plus
 * Sort must run together so the button label and the list agree. Network replies are not applied
 * inside their callbacks: ExpandEquipDlg and ChangeRuneNetDlg store the parsed result and raise a
 * flag that a later update consumes. Rune popups come in a right (selected rune) and left
 * (equipped rune for comparison) pair, and the Close methods tear them down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using Newtonsoft.Json;
using System;
using ServerCommon.Runes;

public partial class EquipEXUI : MonoBehaviour
{
    /// <summary>
    /// Sorts the jewel list in place by the kind stored for the jewel tab. A kind with no case
    /// here, such as WEAPON, leaves the list order unchanged. Every branch ends with idx ascending
    /// and then uidx, so icons that tie on grade and jewel type still get a fixed order.
    /// </summary>
    void JewelSort(ref List<IconManage> SortObj)
    {
        switch (TabSortState[2])
        {
            // Grade descending first, then jewel type in the fixed order amethyst, emerald, topaz,
            // then anything else. Two grade 5 icons, one emerald and one amethyst, put the
            // amethyst first; a grade 6 topaz goes ahead of both.
            case SortKind.GRADE:
                SortObj.Sort(delegate (IconManage a, IconManage b)
                {
                    if (a.grade > b.grade)
                        return -1;
                    else if (a.grade < b.grade)
                        return 1;

                    // Each of these pairs returns only when exactly one side has the type, so two
                    // amethysts fall through to the next key.
                    if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
                        return 1;
                    else if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
                        return -1;

                    if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
                        return 1;
                    else if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
                        return -1;

                    if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
                        return 1;
                    else if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
                        return -1;

                    if (a.idx > b.idx)
                        return 1;
                    else if (a.idx < b.idx)
                        return -1;

                    return a.uidx.CompareTo(b.uidx);
                });
                break;
            // The chosen jewel type goes first, the other two types follow in a fixed order, and
            // grade descending only decides within the same type. A grade 1 amethyst is placed
            // ahead of a grade 9 emerald here.
            case SortKind.AMETHYST:
                SortObj.Sort(delegate (IconManage a, IconManage b)
                {
                    if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
                        return 1;
                    else if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
                        return -1;

                    if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
                        return 1;
                    else if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
                        return -1;

                    if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
                        return 1;
                    else if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
                        return -1;

                    if (a.grade > b.grade)
                        return -1;
                    else if (a.grade < b.grade)
                        return 1;

                    if (a.idx > b.idx)
                        return 1;
                    else if (a.idx < b.idx)
                        return -1;

                    return a.uidx.CompareTo(b.uidx);
                });
                break;
            // Same scheme with emerald first, then amethyst, then topaz, then grade.
            case SortKind.EMERALD:
                SortObj.Sort(delegate (IconManage a, IconManage b)
                {
                    if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
                        return 1;
                    else if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
                        return -1;

                    if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
                        return 1;
                    else if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
                        return -1;

                    if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
                        return 1;
                    else if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
                        return -1;

                    if (a.grade > b.grade)
                        return -1;
                    else if (a.grade < b.grade)
                        return 1;

                    if (a.idx > b.idx)
                        return 1;
                    else if (a.idx < b.idx)
                        return -1;

                    return a.uidx.CompareTo(b.uidx);
                });
                break;
            // Same scheme with topaz first, then amethyst, then emerald, then grade.
            case SortKind.TOPAZ:
                SortObj.Sort(delegate (IconManage a, IconManage b)
                {
                    if (a.GetJewelType() != JewelType.TOPAZ && b.GetJewelType() == JewelType.TOPAZ)
                        return 1;
                    else if (a.GetJewelType() == JewelType.TOPAZ && b.GetJewelType() != JewelType.TOPAZ)
                        return -1;

                    if (a.GetJewelType() != JewelType.AMETHYST && b.GetJewelType() == JewelType.AMETHYST)
                        return 1;
                    else if (a.GetJewelType() == JewelType.AMETHYST && b.GetJewelType() != JewelType.AMETHYST)
                        return -1;

                    if (a.GetJewelType() != JewelType.EMERALD && b.GetJewelType() == JewelType.EMERALD)
                        return 1;
                    else if (a.GetJewelType() == JewelType.EMERALD && b.GetJewelType() != JewelType.EMERALD)
                        return -1;

                    if (a.grade > b.grade)
                        return -1;
                    else if (a.grade < b.grade)
                        return 1;

                    if (a.idx > b.idx)
                        return 1;
                    else if (a.idx < b.idx)
                        return -1;

                    return a.uidx.CompareTo(b.uidx);
                });
                break;
        }
    }

    /// <summary>
    /// Coroutine: after the delay it activates every child of the grid for the tab that is selected
    /// at that moment, not when the coroutine started, then repositions that grid.
    /// </summary>
    IEnumerator RepositionIcon(float sec)
    {
        yield return new WaitForSeconds(sec);
        Transform _t = EquipGrid[(int)SelectedTab].transform;
        for (int i = 0; i < _t.childCount; i++)
        {
            _t.GetChild(i).gameObject.SetActive(true);
        }
        EquipGrid[(int)SelectedTab].Reposition();
    }
    #region Select Tab
    /// <summary>
    /// Tab toggle handler. It switches the active grid to the front, re-sorts it, swaps slot icons
    /// and the tab title, leaves rune slot selection when leaving the rune tab, and closes open
    /// item popups.
    /// </summary>
    public void SelectTabBtn()
    {
        // When the method is called directly instead of from a toggle, UIToggle.current is null
        // and the previously selected tab is refreshed.
        if (UIToggle.current != null)
        {
            // A toggle group reports the toggle being turned off as well; returning here handles
            // only the one turned on.
            if (UIToggle.current.value == false)
                return;


            // The toggle's position in TabToggleBtn becomes the tab value, so that array must
            // follow the same tab order as the enum.
            for (int i = 0; i < TabToggleBtn.Length; i++)
            {
                if (UIToggle.current == TabToggleBtn[i])
                    SelectedTab = (EquipMenu)i;
            }
        }
        // Pushes all three grid panels back to depth -1, then only the selected one is raised to
        // depth 3 below, so it draws above the others.
        for (int i = 0; i < 3; i++)
        {
            EquipGrid[i].transform.parent.GetComponent<UIPanel>().depth = -1;
        }
        // Reapplies the tab's stored sort kind, which also resets the shared sort button label to
        // this tab's kind.
        SortStateSetting(SelectedTab, TabSortState[(int)SelectedTab]);
        Sort(SelectedTab);
        EquipGrid[(int)SelectedTab].transform.parent.GetComponent<UIPanel>().depth = 3;

        switch (SelectedTab)
        {
            case EquipMenu.EQUIP:
                EquipTypeLabel.text = SSLocalization.Format("heroEquip", 9);
                SetEquipIcon();
                break;
            case EquipMenu.RUNE:
                EquipTypeLabel.text = SSLocalization.Format("heroEquip", 25);
                SetRuneIcon();
                break;

            case EquipMenu.JEWEL:
                EquipTypeLabel.text = SSLocalization.Format("heroEquip", 174);
                // The jewel tab reuses the equipment slot icons, not the rune ones.
                SetEquipIcon();
                break;
        }
        SetSquadListCount();
        SetBatchMode(true);
        // Rune slot arrows and rune popups only make sense on the rune tab, so selection mode is
        // cleared when switching to another tab.
        if (SelectedTab != EquipMenu.RUNE && bRuneSlotSelectMode)
        {
            for (int i = 0; i < bRuneSlotArrow.Length; i++)
            {
                SetRuneSlotArrow(i, false);
            }

            CloseLeftRunePop();
            CloseRightRunePop2();
            bRuneSlotSelectMode = false;
        }
        SortListHide();
        // The shared arrow is rotated to show the direction stored for the newly selected tab.
        if (bSortUpToDownState[(int)SelectedTab])
                SortArrow.transform.localRotation = new Quaternion(180, 0, 0, 0);
        else
            SortArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);

        // One-shot flag: when set, it is cleared and the popup cleanup below is skipped for this
        // tab change only.
        if(_uiController.bSaveEquipment)
        {
            _uiController.bSaveEquipment = false;
            return;
        }
        // Walks from the last popup down so that, if closing removes entries from CurrentPops, the
        // indices still to be visited stay valid. Each popup has its matching side panel closed
        // before it is removed.
        for (int i = PopupManager.CurrentPops.Count -1; i >= 0; i-- )
        {
            switch (PopupManager.CurrentPops[i]._PType)
            {
                case PopupType.ITEM:
                case PopupType.ITEM2:
                    CloseLeftPop();
                    break;
                case PopupType.RUNEPOP:
                case PopupType.RUNEPOP2:
                    CloseLeftRunePop();
                    break;
                case PopupType.Jewel:    //어떤 탭을 눌러도 다른 팝업들이 없어지도록 수정
                    CloseRightJewelPop();
                    break;
            }
            PopupManager.CurrentPops[i].RemovePop();
        }
    }
    #endregion

    /// <summary>
    /// Shows the equipment slot icons and hides the rune slot icons; SetRuneIcon does the reverse.
    /// </summary>
    void SetEquipIcon()
    {
        for (int i = 0; i < EquipIconPos.Length; i++)
        {
            EquipIconPos[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < RuneIconPos.Length; i++)
        {
            RuneIconPos[i].gameObject.SetActive(false);
        }
    }

    void SetRuneIcon()
    {
        for (int i = 0; i < EquipIconPos.Length; i++)
        {
            EquipIconPos[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < RuneIconPos.Length; i++)
        {
            RuneIconPos[i].gameObject.SetActive(true);
        }
    }

    #region Sort Btn
    /// <summary>
    /// Toggles the sort dropdown of the current tab open or closed and records whether a dropdown
    /// is showing.
    /// </summary>
    public void SelectWhatKindOfSort()
    {
        switch(SelectedTab)
        {
            case EquipMenu.EQUIP:
                if (SortListObj[0].activeSelf == true)
                {
                    SortListObj[0].gameObject.SetActive(false);
                    bSortListActiveNow = false;
                }
                else
                {
                    SortListObj[0].gameObject.SetActive(true);
                    bSortListActiveNow = true;
                }
                break;

            case EquipMenu.RUNE:
                if (SortListObj[1].activeSelf == true)
                {
                    SortListObj[1].gameObject.SetActive(false);
                    bSortListActiveNow = false;
                }
                else
                {
                    SortListObj[1].gameObject.SetActive(true);
                    bSortListActiveNow = true;
                }
                break;

            case EquipMenu.JEWEL:
                if (SortListObj[2].activeSelf == true)
                {
                    SortListObj[2].gameObject.SetActive(false);
                    bSortListActiveNow = false;
                }
                else
                {
                    SortListObj[2].gameObject.SetActive(true);
                    bSortListActiveNow = true;
                }
                break;
        }
    }

    /// <summary>
    /// Flips the direction flag for the current tab only, updates the arrow, and re-sorts so the
    /// new direction shows at once.
    /// </summary>
    public void SelectSortUpToDownBtn()
    {
        SortListHide();
        bSortUpToDownState[(int)SelectedTab] = !bSortUpToDownState[(int)SelectedTab];
        if (bSortUpToDownState[(int)SelectedTab])
            SortArrow.transform.localRotation = new Quaternion(180, 0, 0, 0);
        else
            SortArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);

        Sort(SelectedTab);
    }

    /// <summary>
    /// Grade sorting is the only kind offered on every tab, so it follows SelectedTab; the methods
    /// below always target one fixed tab.
    /// </summary>
    public void SortGrade()
    {
        SortStateSetting(SelectedTab, SortKind.GRADE);
        Sort(SelectedTab);
    }

    /// <summary>
    /// Weapon, armor and accessory kinds belong to the equipment tab, whichever tab is currently
    /// shown.
    /// </summary>
    public void SortWeapon()
    {
        SortStateSetting(EquipMenu.EQUIP, SortKind.WEAPON);
        Sort(EquipMenu.EQUIP);
    }

    public void SortArmor()
    {
        SortStateSetting(EquipMenu.EQUIP, SortKind.ARMOR);
        Sort(EquipMenu.EQUIP);
    }

    public void SortAccessory()
    {
        SortStateSetting(EquipMenu.EQUIP, SortKind.ACCESSORY);
        Sort(EquipMenu.EQUIP);
    }

    /// <summary>
    /// Attack, defense, HP, equipped and unequipped kinds are stored for and applied to the rune
    /// tab.
    /// </summary>
    public void SortAtkPower()
    {
        SortStateSetting(EquipMenu.RUNE, SortKind.ATKPW);
        Sort(EquipMenu.RUNE);
    }

    public void SortDefPower()
    {
        SortStateSetting(EquipMenu.RUNE, SortKind.DEFPW);
        Sort(EquipMenu.RUNE);
    }

    public void SortHp()
    {
        SortStateSetting(EquipMenu.RUNE, SortKind.MAXHP);
        Sort(EquipMenu.RUNE);
    }

    public void SortEquip()
    {
        SortStateSetting(EquipMenu.RUNE, SortKind.EQUIP);
        Sort(EquipMenu.RUNE);
    }

    public void SortUnEquip()
    {
        SortStateSetting(EquipMenu.RUNE, SortKind.UN_EQUIP);
        Sort(EquipMenu.RUNE);
    }

    /// <summary>
    /// Amethyst, emerald and topaz kinds are stored for the jewel tab, where JewelSort reads them.
    /// </summary>
    public void SortAmethyst()
    {
        SortStateSetting(EquipMenu.JEWEL, SortKind.AMETHYST);
        Sort(EquipMenu.JEWEL);
    }

    public void SortEmerald()
    {
        SortStateSetting(EquipMenu.JEWEL, SortKind.EMERALD);
        Sort(EquipMenu.JEWEL);
    }

    public void SortTopaz()
    {
        SortStateSetting(EquipMenu.JEWEL, SortKind.TOPAZ);
        Sort(EquipMenu.JEWEL);
    }

    /// <summary>
    /// Stores the sort kind for a tab, closes that tab's dropdown and sets the shared sort button
    /// text from the localization entry for the kind. It does not sort; callers follow it with
    /// Sort. A kind with no case leaves the button text unchanged.
    /// </summary>
    void SortStateSetting(EquipMenu _SortTab, SortKind _SortKind)
    {
        switch (_SortTab)
        {
            case EquipMenu.EQUIP:
                SortListObj[0].gameObject.SetActive(false);
                TabSortState[0] = _SortKind;
                break;

            case EquipMenu.RUNE:
                SortListObj[1].gameObject.SetActive(false);
                TabSortState[1] = _SortKind;
                break;

            case EquipMenu.JEWEL:
                SortListObj[2].gameObject.SetActive(false);
                TabSortState[2] = _SortKind;
                break;
        }

        switch (_SortKind)
        {
            case SortKind.GRADE:
                SortBtnText.text = SSLocalization.Get("heroEquip", 10);
                break;

            case SortKind.WEAPON:
                SortBtnText.text = SSLocalization.Get("heroEquip", 186);
                break;

            case SortKind.ARMOR:
                SortBtnText.text = SSLocalization.Get("heroEquip", 187);
                break;

            case SortKind.ACCESSORY:
                SortBtnText.text = SSLocalization.Get("heroEquip", 188);
                break;

            case SortKind.ATKPW:
                SortBtnText.text = SSLocalization.Get("heroEquip", 157);
                break;

            case SortKind.DEFPW:
                SortBtnText.text = SSLocalization.Get("heroEquip", 158);
                break;

            case SortKind.MAXHP:
                SortBtnText.text = SSLocalization.Get("heroEquip", 159);
                break;

            case SortKind.EQUIP:
                SortBtnText.text = SSLocalization.Get("heroEquip", 160);
                break;

            case SortKind.UN_EQUIP:
                SortBtnText.text = SSLocalization.Get("heroEquip", 161);
                break;

            case SortKind.AMETHYST:
                SortBtnText.text = SSLocalization.Get("heroEquip", 190);
                break;

            case SortKind.EMERALD:
                SortBtnText.text = SSLocalization.Get("heroEquip", 191);
                break;

            case SortKind.TOPAZ:
                SortBtnText.text = SSLocalization.Get("heroEquip", 192);
                break;
        }
        // Every dropdown is closed by this point, so the open flag is cleared whichever tab was
        // changed.
        bSortListActiveNow = false;
    }
    #endregion
    #region Extend Btn
    /// <summary>
    /// Sends the expand button to the expansion method for the current tab after closing any sort
    /// dropdown.
    /// </summary>
    public void ExtandBtn()
    {
        SortListHide();
        switch (SelectedTab)
        {
            case EquipMenu.EQUIP:
                ExpandEquipBtn();
                break;

            case EquipMenu.RUNE:
                ExpandRuneBtn();
                break;

            case EquipMenu.JEWEL:
                ExpandJewelBtn();
                break;
        }
    }

    /// <summary>
    /// Checks run in order: too little cash opens a confirm popup whose accept goes to the store,
    /// storage already at the maximum shows the limit, and only then is the expansion popup opened
    /// with ExpandEquip as its confirm action.
    /// </summary>
    void ExpandEquipBtn()
    {
        if (_uiController._FinaceObject._Finance.cash < GameConstraints.ExpandEquipCabinetGem)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia);
            return;
        }

        if (_uiController.GetEnterLobby.itemMaxCapacity >= GameConstraints.MaxEquipCabinets)
        {
            string str = SSLocalization.Format("heroEquip", 21, GameConstraints.MaxEquipCabinets);
            PopupManager.instance.MakePopup(PopupType.OK, str);
            return;
        }

        PopupManager.instance.MakeExpandEquipPopup(_uiController.GetEnterLobby.itemMaxCapacity, ExpandEquip);
    }

    /// <summary>
    /// Sends the expansion request with no parameters; ExpandEquipDlg handles the reply.
    /// </summary>
    void ExpandEquip()
    {
        //Request
        NetworkCS.instance.Connect(PacketType.ExpandEquipCabinetRequestParameter, null, ExpandEquipDlg);
    }

    /// <summary>
    /// Only parses the new capacity and raises bExpandEquip; ExpandEquipUpdate applies it on a
    /// later call.
    /// </summary>
    void ExpandEquipDlg(ref string p)
    {
        MaxCount = JsonConvert.DeserializeObject<ExpandEquipCabinetResultParameter>(p).curMaxCapacity;
        bExpandEquip = true;
    }

    /// <summary>
    /// Consumes the flag set by ExpandEquipDlg. The flag is cleared before the check, so one reply
    /// is applied at most once, and the lobby capacity and slot count change only when
    /// CheckNetworkError returns true.
    /// </summary>
    void ExpandEquipUpdate()
    {
        if (bExpandEquip)
        {
            bExpandEquip = false;
            if(NetworkCS.CheckNetworkError() == true)
            {
                _uiController.GetEnterLobby.itemMaxCapacity = MaxCount;
                SetSquadListCount();
            }
        }
    }

    #endregion

    /// <summary>
    /// Closes every popup and panel, opens hero selection with CloseSelectHero as its close
    /// callback, then hides this screen.
    /// </summary>
    public void HeroSelectBtn()
    {
        SortListHide();
        PopupManager.instance.RemoveAllPops();
        PopupManager.instance.RemoveSmallPops();
        CloseRightPop();
        CloseLeftPop();
        PopupManager.instance.MakeSelectHero(SelectedHero, CloseSelectHero);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// While the crafting tutorial is not yet done, the button starts that tutorial and returns;
    /// the crafting popup opens only after it is done.
    /// </summary>
    public void MakeItemBtn()
    {
        SortListHide();
        if (TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.EquipCrafting) == false)
        {
            TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.EquipCrafting);
            return;
        }
        PopupManager.instance.RemoveAllPops();
        CloseRightPop();
        CloseLeftPop();
        PopupManager.instance.RemoveSmallPops();
        PopupManager.instance.MakeMakeItemPopup();
    }

    #region Rune
    /// <summary>
    /// Rune icon click handler. In batch mode it toggles the icon in SelectedItem; otherwise it
    /// opens the left popup for an equipped rune or the right popup for an unequipped one.
    /// </summary>
    public void SelectRuneIcon()
    {
        // Collapses the detail panel if its tween last played forward, before any rune popup
        // opens.
        if (DetailBtn.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Forward)
        {
            DetailBtn.GetComponent<UIPlayTween>().Play(false);
        }
        RuneSelectModeClear();
        Transform _icon = UIEventTrigger.current.gameObject.transform;
        IconManage icon = _icon.GetComponent<IconManage>();
        if (BatchMode)
        {
            // Locked runes (tlock equal to 1) cannot be picked for batch actions and are ignored.
            if(icon.RuneItemInfo.primeInfo.tlock == 1)
                return;
            // The Select and Deselect children under "back" show the selection state and are kept
            // in step with SetIsSelect and SelectedItem.
            if (_icon.GetComponent<IconManage>().GetIsSelect() == true)
            {
                Transform _back = _icon.Find("back");
                _back.Find("Select").gameObject.SetActive(false);
                _back.Find("Deselect").gameObject.SetActive(true);
                icon.SetIsSelect(false);
                if (SelectedItem.Contains(icon))
                {
                    SelectedItem.Remove(icon);
                }
            }
            else
            {
                // An equipped rune is not added; the user is asked to unequip it, with
                // LeftRuneArticle set first so UnEquipRuneBtnDlg knows which rune to act on.
                if (icon.GetRuneEquip() || icon.GetRuneEquipMe())
                {
                    LeftRuneArticle = _uiController.GetEnterLobby.runes.Find(row => row.MANIDX == icon.uidx);
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip",64), UnEquipRuneBtnDlg, CancelBatchRuneIconSelect);
                    return;
                }
                else
                {
                    // The Contains check keeps SelectedItem free of duplicates if the same icon is
                    // clicked again.
                    if (SelectedItem.Contains(_icon.GetComponent<IconManage>()) == false)
                    {
                        Transform _back = _icon.Find("back");
                        _back.Find("Select").gameObject.SetActive(true);
                        _back.Find("Deselect").gameObject.SetActive(false);
                        icon.SetIsSelect(true);
                        SelectedItem.Add(icon);
                    }
                }
            }
        }
        else
        {
            // Icons map to lobby runes through uidx equal to MANIDX; an icon with no matching rune
            // logs an error and opens nothing.
            ServerCommon.Runes.RuneArticle rune = _uiController.GetEnterLobby.runes.Find(row => row.MANIDX == icon.uidx);

            if (rune == null)
            {
                Debug.LogError("Selected Rune is not found.");
                return;
            }
            if (icon.GetRuneEquip() || icon.GetRuneEquipMe())
            {
                LeftRuneArticle = rune;
                OpenLeftRunePop(LeftRuneArticle);
            }
            else
            {
                RightRuneArticle = rune;
                OpenRightRunePop(icon, RightRuneArticle);
            }
        }
    }
    /// <summary>
    /// Opens the popup for an unequipped rune and, when the hero has an equipped rune with the same
    /// main option, opens that one on the left for comparison.
    /// </summary>
    public void OpenRightRunePop(IconManage selectIcon, RuneArticle rune)
    {
        string optString = string.Empty;
        // The main option is the first segment, split at '■', of the explanation of the option in
        // group 1. If several options are in group 1, the last one wins; with none, optString
        // stays empty.
        for (int e = 0; e < rune.optionList.Count; e++)
        {
            if (rune.optionList[e].optgroupno == 1)
            {
                string[] sArray = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[e].optidx).explains.ToString().Split(new char[] { '■' });
                optString = sArray[0];
            }
        }

        // An open RUNEPOP2 popup for a different main option is closed together with the left
        // comparison panel, so the two sides never compare unrelated runes.
        if (PopupManager.CurrentPops.Count > 0)
        {
            for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
            {
                if (PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP2 && PopupManager.CurrentPops[i].GetRuneMainOpt() != optString)
                {
                    PopupManager.CurrentPops[i].RemovePop();
                    CloseLeftRunePop();
                }
            }
        }
        // EquipSlot becomes the 1-based index of the last EquipRuneMainOpt entry that matches, and
        // 0 means no match. A match at index 2 gives EquipSlot 3, which reads runeslots[2] below,
        // so the two arrays must share slot order.
        int EquipSlot = 0;
        for (int i = 0; i < EquipRuneMainOpt.Length; i++)
        {
            if (EquipRuneMainOpt[i] == optString)
                EquipSlot = i + 1;
        }
        RightBackHandle(true);
        // Equip actions in the popup are enabled only when the hero has at least one rune slot.
        bool SlotActive = HeroData.runeslots.Count > 0 ? true : false;
        // The change, fusion, option change and upgrade callbacks each capture this rune and also
        // close the sort dropdown.
        PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP, selectIcon, rune, HeroData.idx, SellRunePopDlg, EquipRunePopDlg, () => { SelectOpenRuneChange(rune); SortListHide(); }, () => { SelectOpenRuneFusion(rune); SortListHide(); }, () => { SelectOpenRuneOptionChange(rune); SortListHide(); }, CloseRightRunePop, () => { SelectOpenRuneUpgrade(rune); SortListHide(); }, SlotActive);
        if (EquipSlot != 0)
        {
            LeftRuneArticle = FindRuneArticle(HeroData.runeslots[EquipSlot - 1]);
            OpenLeftRunePop(LeftRuneArticle);
        }
    }

    /// <summary>
    /// Hides the left backdrop and, for each RUNEPOP popup, clears its comparison and resets its
    /// equip button label. The child path is fixed, so a change to the popup prefab hierarchy must
    /// be matched here.
    /// </summary>
    public void CloseLeftRunePop()
    {
        SortListHide();
        LeftBack.SetActive(false);
        Transform _Equio = null;
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP)
            {
                PopupManager.CurrentPops[i].CompareRuneOptions(null);
                _Equio = PopupManager.CurrentPops[i].transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)").FindChild("equip").FindChild("Label");
                _Equio.GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 40);
            }
        }
    }

    /// <summary>
    /// Hides both backdrops and removes every RUNEPOP2 popup. CloseRightRunePop2 only hides the
    /// backdrops and leaves popups and the sort list alone.
    /// </summary>
    public void CloseRightRunePop()
    {
        SortListHide();
        RightBackHandle(false);
        LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP2)
            {
                PopupManager.CurrentPops[i].RemovePop();
            }
        }
    }

    public void CloseRightRunePop2()
    {
        RightBackHandle(false);
        LeftBack.SetActive(false);
    }

    /// <summary>
    /// Keeps the arrow flag and the arrow object for slot i in step.
    /// </summary>
    void SetRuneSlotArrow(int i, bool tf)
    {
        bRuneSlotArrow[i] = tf;
        RuneSlotArrow[i].SetActive(tf);
    }

    /// <summary>
    /// Equip action of the rune popup. A matching slot gets the rune swapped in directly; otherwise
    /// the user picks a slot by arrow, or a single slot is filled or replaced.
    /// </summary>
    void EquipRunePopDlg()
    {
        SortListHide();
        // With no rune slots the user gets a message and the rune popup is removed, so nothing
        // below runs with zero slots.
        if (HeroData.runeslots.Count <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip",68));
            PopupManager.instance.GetPopup(PopupType.RUNEPOP).RemovePop();
            return;
        }

        PopupManager.instance.RemoveAllPops();
        CloseRightRunePop();

        int SlotCount = 0;
        bool[] SlotArrowVisible = new bool[RuneSlotArrow.Length];
        // A slot whose category equals this rune's category is replaced directly, before any slot
        // choice is offered.
        int RightRuneType = RightRuneArticle.primeInfo.category;

        for (int i = 0; i < SlotArrowVisible.Length; i++)
        {
            SlotArrowVisible[i] = false;
        }
        SlotCount = HeroData.runeslots.Count;
        // Marks one arrow per hero slot, so runeslots.Count must not exceed RuneSlotArrow.Length.
        // The first slot with the same category wins: with categories 4, 2, 2 and a category 2
        // rune, slot 2 (i + 1) is chosen.
        for (int i = 0; i < HeroData.runeslots.Count; i++)
        {
            SlotArrowVisible[i] = true;
            if (HeroData.runeslots[i].category == RightRuneType)
            {
                SelectedRuneSlot = i + 1;
                tmpRuneSlot = HeroData.runeslots[i];
                ChangeRuneDlg();
                CloseLeftRunePop();
                CloseRightRunePop2();
                return;
            }
        }
        // No slot matched. With several slots every slot gets an arrow and slot selection mode
        // starts, so the user's next slot tap decides; for example, slots of category 3 and 0 with
        // a category 5 rune show both arrows.
        if (SlotCount > 1)
        {
            for (int i = 0; i < RuneSlotArrow.Length; i++)
            {
                if (SlotArrowVisible[i] == true)
                {
                    if (DetailBtn.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Forward)
                    {
                        DetailBtn.GetComponent<UIPlayTween>().Play(false);
                    }
                    bRuneSlotSelectMode = true;
                    SetRuneSlotArrow(i, true);
                }
            }
        }
        else if (SlotCount == 1)
        {
            if (HeroData.runeslots[0] == null)
            {
            }

            else if (HeroData.runeslots[0].category == RightRuneType)
            {
                tmpRuneSlot = HeroData.runeslots[0];
                SelectedRuneSlot = HeroData.runeslots[0].slotno;
                ChangeRuneDlg();
                CloseLeftRunePop();
                CloseRightRunePop2();
            }
            else if (HeroData.runeslots[0].category == 0)
            {
                EquipRuneSlotAvailable(HeroData.runeslots[0]);
            }
            else
            {
                // A single slot of another category is replaced directly without asking.
                SelectedRuneSlot = 1;
                tmpRuneSlot = HeroData.runeslots[0];
                ChangeRuneDlg();
            }
        }

        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip",68));
            CloseRightRunePop();
            return;
        }
    }

    /// <summary>
    /// Sends the equip or swap request for RightRuneArticle. It checks first that a slot with
    /// slotno equal to SelectedRuneSlot exists and logs a warning and aborts if not, then takes
    /// slotno from tmpRuneSlot. Callers must set both SelectedRuneSlot and tmpRuneSlot before
    /// calling.
    /// </summary>
    void ChangeRuneDlg()
    {
        RuneSlotDesc to = HeroData.runeslots.Find(row => row.slotno == SelectedRuneSlot);
        if (to == null)
        {
            Debug.LogWarning("Not found EquipRuneSlot Object.");
            return;
        }
        SelectedRuneSlot = tmpRuneSlot.slotno;
        // Parameter order is rune MANIDX, hero manidx, slot manidx.
        List<object> param = new List<object>();
        param.Add(RightRuneArticle.MANIDX);
        param.Add(HeroData.manidx);
        param.Add(tmpRuneSlot.manidx);
        NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, param, ChangeRuneNetDlg);
    }

    /// <summary>
    /// Only parses the reply and raises bChangeRune; the result is applied when that flag is
    /// consumed.
    /// </summary>
    void ChangeRuneNetDlg(ref string p)
    {
        EquipRuneResultData = JsonConvert.DeserializeObject<EquipRuneResultParameter>(p);
        bChangeRune = true;
    }
    #endregion
}
