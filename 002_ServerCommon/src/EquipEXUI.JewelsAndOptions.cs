/*
 * Runs the jewel sell, jewel cabinet expansion, jewel and equipment icon refresh, and awakened
 * equipment option change and confirm flows of the equipment screen. Each network callback ending
 * in Dlg only deserializes the response into a field and raises a bool flag. The matching Receive
 * or Update method later checks that flag, clears it, and applies the result to the lobby data and
 * the icons only when NetworkCS.CheckNetworkError() passes. Selling runs SelectJewelSellPopup,
 * then SelectJewelSell, SellJewelDlg and SellJewelReceive. An option change runs
 * EquipItemOptionChnageDlg, Receive_EquipItemChange and a delayed confirm popup, then
 * EquipItemOptionConfirmDlg and Receive_EquipItemChangeConfirm.
 */
using UnityEngine; 
using System.Collections.Generic; 
using ServerCommon; 
using Newtonsoft.Json; 
using ServerCommon.DataTables; 
using ServerCommon.Jewels; 

public partial class EquipEXUI : MonoBehaviour 
{ 
    public struct SaveEquipmentInfo
    {
        public bool bIsEquip;
        public long EquipManidx;
    }

    /// <summary>
    /// Clears the sort list and every popup so that only this prompt is open. The name and the
    /// sell_gold shown come from the jewel table, looked up by the icon's idx. OK calls
    /// SelectJewelSell and cancel closes the right jewel panel.
    /// </summary>
    private void SelectJewelSellPopup()
    {
        SortListHide();
        PopupManager.instance.RemoveAllPops();

        string message = SSLocalization.Format("heroEquip", 13, TableManagerCS.instance.JewelTable.FindJewelBaseInfo(InventoryIcon.GetComponent<IconManage>().idx).name, TableManagerCS.instance.JewelTable.FindJewelGradeInfo(InventoryIcon.GetComponent<IconManage>().idx).sell_gold);
        PopupManager.instance.MakePopup(PopupType.OKCLR, message, SelectJewelSell, CloseRightJewelPop, default(Vector3), 3.0f);
    }
    private void SelectJewelSell()
    {
        List<object> parameter = new List<object>();
        // The request carries the icon's uidx, the per-item id, while the popup text used idx.
        parameter.Add(InventoryIcon.GetComponent<IconManage>().uidx);
        NetworkCS.instance.Connect(PacketType.Jewel_SellRequestParameter, parameter, SellJewelDlg);
    }
    private void SellJewelDlg(ref string obj)
    {
        // BatchMode is read when the response arrives, not when the request was sent, and it
        // decides which of the two branches in SellJewelReceive applies the result.
        Jewel_SellResult = JsonConvert.DeserializeObject<Jewel_SellResultParameter>(obj);

        if (BatchMode == true)
        {
            bBatchJewelSellReceive = true;
        }
        else
        {
            bSelectJewelSellReceive = true;
        }
    }
    private void SellJewelReceive()
    {
        // Each flag is cleared before the error check, so a failed response is used up once and
        // changes nothing.
        if (bBatchJewelSellReceive == true)
        {
            bBatchJewelSellReceive = false;

            if (NetworkCS.CheckNetworkError())
            {
                // The selected jewels must leave the lobby data before the sweep below, because
                // the sweep destroys exactly the icons whose uidx is no longer in jewellist. For
                // example, after selling jewels 5 and 9 only their icons go and all others stay.
                for(int i = 0 ; i < SelectedItem.Count ; i++)
                {
                    _uiController.RemoveJewel(SelectedItem[i].uidx);
                }

                List<IconManage> IconList = GetIconList(EquipMenu.JEWEL);
                List<JewelPrime> JewelList = _uiController.GetEnterLobby.jewellist;
                JewelPrime _JewelPrime = null;
                
                for (int i = 0; i < IconList.Count; i++)
                {
                    _JewelPrime = JewelList.Find(row => row.manidx == IconList[i].uidx);
                    if (_JewelPrime == null)
                        NGUITools.Destroy(IconList[i].gameObject);
                }

                SetSquadListCount();
                EquipGrid[(int)SelectedTab].Reposition();

                // The selection is emptied before batch mode is turned off.
                SelectedItem.Clear();

                SetBatchMode(false);
            }
        }

        if (bSelectJewelSellReceive == true)
        {
            bSelectJewelSellReceive = false;

            if (NetworkCS.CheckNetworkError())
            {
                CloseRightJewelPop();

                PopupManager.instance.RemoveAllPops();

                _uiController.RemoveJewel(InventoryIcon.GetComponent<IconManage>().uidx);

                // The icon is dropped from InvenIconList before its GameObject is destroyed, so
                // the list keeps no destroyed entry.
                InvenIconList.Remove(InventoryIcon.GetComponent<IconManage>());
                NGUITools.Destroy(InventoryIcon);

                SetSquadListCount();
                EquipGrid[(int)SelectedTab].Reposition();
            }
        }
    }

    private void ExpandJewelBtn()
    {
        // Cash is checked before capacity. A player below Jewel_ExpandCabinetGem gets the store
        // popup even when the cabinet is already at its limit. At or above
        // Jewel_ExpandCabinetCountLimite, only an info popup appears. Otherwise the expand popup
        // runs ExpandJewel on confirm.
        if (_uiController._FinaceObject._Finance.cash < GameConstraints.Jewel_ExpandCabinetGem)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia, null);
        }
        else
        {
            if (_uiController.GetEnterLobby.jewelMaxCapacity >= GameConstraints.Jewel_ExpandCabinetCountLimite)
            {
                var message = SSLocalization.Format("heroEquip", 216, GameConstraints.Jewel_ExpandCabinetCountLimite);
                PopupManager.instance.MakePopup(PopupType.OK, message);
            }
            else
            {
                PopupManager.instance.MakeExpandJewelPopup(_uiController.GetEnterLobby.jewelMaxCapacity, ExpandJewel);
            }
        }
    }

    private void ExpandJewel()
    {
        // The request has no parameters, and the server returns the new capacity.
        NetworkCS.instance.Connect(PacketType.Jewel_ExpandCabinetRequestParameter, null, ExpandJewelDlg);
    }

    private void ExpandJewelDlg(ref string p)
    {
        JewelMaxCapacity = JsonConvert.DeserializeObject<Jewel_ExpandCabinetResultParameter>(p).jewelMaxCapacity;
        bExpandJewelUpdate = true;
    }

    private void ExpandJewelUpdate()
    {
        if (bExpandJewelUpdate == true)
        {
            bExpandJewelUpdate = false;

            if (NetworkCS.CheckNetworkError())
            {
                // The lobby capacity is overwritten only on success, and the counts are redrawn
                // afterwards.
                _uiController.GetEnterLobby.jewelMaxCapacity = JewelMaxCapacity;
                SetSquadListCount();
            }
        }
    }

    /// <summary>
    /// Takes no response string and re-syncs the screen with the lobby data. It refreshes the
    /// selected inventory icon from items and the equipment icon from the selected hero's gear. It
    /// then reconciles the jewel grid in both directions, re-sorts, and recomputes counts and hero
    /// ability.
    /// </summary>
    private void JewelEquipRefreshDlg()
    {
        EquipItemContext _EquipItemContext = null;
        IconManage _IconManage = null;
        if (InventoryIcon != null)
        {
            _IconManage = InventoryIcon.GetComponent<IconManage>();
            _EquipItemContext = _uiController.GetEnterLobby.items.Find(row => row.manidx == _IconManage.uidx);
            if (_EquipItemContext != null)
                _IconManage.SetEquipIcon(_EquipItemContext, 0f);
        }
        if (EquipmentIcon != null)
        {
            _IconManage = EquipmentIcon.GetComponent<IconManage>();
            _EquipItemContext = null;
            HeroCompanion _HeroCompanion = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == SelectedHero);
            // The hero's weapon, armor and asr1 are checked in that order, and the first one whose
            // manidx matches the icon's uidx is used.
            if (_HeroCompanion.wpn != null && _HeroCompanion.wpn.manidx == _IconManage.uidx)
                _EquipItemContext = _HeroCompanion.wpn;
            else if (_HeroCompanion.amr != null && _HeroCompanion.amr.manidx == _IconManage.uidx)
                _EquipItemContext = _HeroCompanion.amr;
            else if (_HeroCompanion.asr1 != null && _HeroCompanion.asr1.manidx == _IconManage.uidx)
                _EquipItemContext = _HeroCompanion.asr1;

            if (_EquipItemContext != null)
                _IconManage.SetEquipIcon(_EquipItemContext, 0f);
        }

        List<IconManage> IconList = GetIconList(EquipMenu.JEWEL);
        List<JewelPrime> JewelList = _uiController.GetEnterLobby.jewellist;
        JewelPrime _JewelPrime = null;

        // First pass: icons whose jewel is no longer in jewellist are destroyed.
        for (int i = 0; i < IconList.Count; i++)
        {
            _JewelPrime = JewelList.Find(row => row.manidx == IconList[i].uidx); 
            if (_JewelPrime == null)
                NGUITools.Destroy(IconList[i].gameObject);
        }

        // Second pass: a jewel without an icon gets a new one under the jewel grid, with a click
        // handler. An icon that already exists only has its lock state updated.
        for (int i = 0; i < JewelList.Count; i++)
        {
            _IconManage = IconList.Find(row => row.uidx == JewelList[i].manidx); 
            if (_IconManage == null)
            {
                JewelBaseInfo _JewelBaseInfo = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(JewelList[i].jidx);
                GameObject newObj = NGUITools.AddChild(EquipGrid[(int)EquipMenu.JEWEL].gameObject, ManagerCS.instance.IconItem);
                IconManage _IM = newObj.GetComponent<IconManage>();
                InvenIconList.Add(_IM);
                _IM.SelectHerouidx = SelectedHero;
                _IM.uidx = _uiController.GetEnterLobby.jewellist[i].manidx;
                _IM.uidxstring = _uiController.GetEnterLobby.jewellist[i].manidx.ToString();

                _IM.SetJewelIcon(_uiController.GetEnterLobby.jewellist[i], (float)0.55);

                _IM.SetLock(JewelList[i].tlock);

                newObj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectJewelIcon));
            }
            else
            {
                _IconManage.SetLock(JewelList[i].tlock);
            }
        }

        // The sort runs only when the jewel tab is the one shown.
        if (SelectedTab == EquipMenu.JEWEL)
        {
            Sort(SelectedTab);
        }

        SetSquadListCount();
        SetHeroAbility();
    }

    /// <summary>
    /// True when any icon's equipment has at least one slot holding a jewel; an empty list gives
    /// false.
    /// </summary>
    bool CheckEquipJewel(List<IconManage> _iconList)
    {
        for (int i = 0; i < _iconList.Count; ++i)
        {
            if (CheckEquipJewel(_iconList[i]))
                return true;
        }
        return false;
    }

    bool CheckEquipJewel(IconManage _icon) 
    {
        // Looks the item up by uidx in the lobby items. A missing item logs an error and counts as
        // holding no jewel.
        EquipItemContext _context = _uiController.GetEnterLobby.items.Find(row => row.manidx == _icon.uidx);
        if (_context != null)
        {
            for (int i = 0; i < _context.slots.Count; ++i)
            {
                if (_context.slots[i].jp != null)
                    return true;
            }
        }
        else
        {
            Debug.LogError("EquipItemContext is Null [" + _icon.uidx + "]");
        }
        return false;
    }

    private void Receive_EquipItemChange()
    {
        if (bEquipItemChange == true)
        {
            bEquipItemChange = false;

            // Applies the result only when the network succeeded and the discount event check
            // passes. After that it updates the limit info for this packet type.
            if (NetworkCS.CheckNetworkError() && ManagerCS.instance.IsDiscountEventSync(ServerCommon.DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter, EquipItemChangeResult.bSync, EquipItemChangeResult.dfInfo))
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.AwakeningEquip_ChangeEffectRequestParameter, EquipItemChangeResult.limit);

                // The previous item's table idx comes from the inventory items, or from hero gear
                // when the item is not in the inventory.
                EquipItemContext _CaslbakItemContext = _uiController.GetEnterLobby.items.Find(row => row.manidx == BeforeEquipItemManIdx);
                if(_CaslbakItemContext != null)
                {
                    BeforeEquipItemIdx = _CaslbakItemContext.idx;
                }
                else // 캐릭터 장착장비일경우.
                {
                    BeforeEquipItemIdx = _uiController.FindHeroEquipItemUIdx(BeforeEquipItemManIdx);
                }
                NewEquipItemIdx = EquipItemChangeResult.equipitemidx;

                // A negative idx ends the method here. The flag is already cleared and
                // AwakenEquipItemPopup keeps its reference.
                if(BeforeEquipItemIdx < 0)
                {
                    Debug.LogError("찾는 장비의 Idx가 없다");
                    return;
                }

                // The order is previous idx, then new idx; the confirm popup receives the list in
                // this order.
                List<int> EquipItemIdxs = new List<int>();
                EquipItemIdxs.Add(BeforeEquipItemIdx);
                EquipItemIdxs.Add(NewEquipItemIdx);

                AwakenEquipItemPopup.SellObj.SetActive(true); // 작업을 팝업 뒤에서 해서 잠깐 보인다
                // After this the reference is gone, so a later change needs
                // SetAwakenEquipItemPopup to be called again.
                AwakenEquipItemPopup = null;

                StartCoroutine(WaitEffectAfter_OpenPopup(1f, EquipItemIdxs, BeforeEquipItemManIdx));
            }
        }
    }
    
    /// <summary>
    /// Waits _Time seconds and then opens the confirm popup with the idx pair and the previous
    /// manidx.
    /// </summary>
    System.Collections.IEnumerator WaitEffectAfter_OpenPopup(float _Time, List<int> _EquipItemIdxs, long BeforeEquipItemManIdx) 
    {
        yield return new WaitForSeconds(_Time);
        PopupManager.instance.MakeEquipChangeConfirmPopup(_EquipItemIdxs, BeforeEquipItemManIdx);
    }

    public void SetAwakenEquipItemPopup(Popup _Popup)
    {
        AwakenEquipItemPopup = _Popup;
    }

    /// <summary>
    /// Only stores the result and raises the flag; Receive_EquipItemChange applies it.
    /// </summary>
    public void EquipItemOptionChnageDlg(ref string obj)
    {
        EquipItemChangeResult = JsonConvert.DeserializeObject<AwakeningEquip_ChangeEffectResultParameter>(obj);
        bEquipItemChange = true;
    }

    public void EquipItemOptionConfirmDlg(ref string obj)
    {
        EquipItemChangeConfirmResult = JsonConvert.DeserializeObject<AwakeningEquip_ChangeEffectConfirmResultParameter>(obj);
        bEquipItemChangeConfirm = true;
    }

    private void Receive_EquipItemChangeConfirm()
    {
        if (bEquipItemChangeConfirm == true)
        {
            bEquipItemChangeConfirm = false;

            if (NetworkCS.CheckNetworkError())
            {
                // When ChangeEquipItem returns true, every icon in the equip grid whose context
                // manidx matches gets the changed context. Otherwise the change goes to the hero's
                // equipped item through ChangeHeroEquipItemUIdx.
                if (_uiController.ChangeEquipItem(EquipItemChangeConfirmResult.changeditem) == true)
                {
                    UIGrid _UIGrid = EquipGrid[(int)EquipMenu.EQUIP];
                    int _IconCount = _UIGrid.GetChildList().Count;
                    IconManage item;
                    for (int i = 0; i < _IconCount; ++i)
                    {
                        item = _UIGrid.GetChild(i).GetComponent<IconManage>();
                        if (item.EquipItemContext.manidx == EquipItemChangeConfirmResult.changeditem.manidx)
                            item.EquipItemContext = EquipItemChangeConfirmResult.changeditem;
                    }
                }
                else
                {
                    _uiController.ChangeHeroEquipItemUIdx(EquipItemChangeConfirmResult.changeditem);
                }
                CloseLeftPop();
                CloseRightPop();
                PopupManager.instance.RemoveAllPops();
            }
            // The three tracking fields are reset even after a network error, so no stale idx
            // carries into the next change.
            BeforeEquipItemIdx = 0;
            NewEquipItemIdx = 0;
            BeforeEquipItemManIdx = 0;
        }
    }

    /// <summary>
    /// Stores the unequip result and raises a flag for later processing.
    /// </summary>
    private void AwakeningEquip_UnEquipDlg(ref string p)
    {
        AwakeningEquip_UnEquip = JsonConvert.DeserializeObject<AwakeningEquip_UnEquipResultParameter>(p);
        bAwakeningEquip_UnEquipReceive = true;
    }
}
