/*
 * Runs the popup for socketing jewels into one equipment item. SetJewelEquipPopup picks a
 * left/right layout for a worn or unworn item, lists the lobby's loose jewels as icons, and shows
 * the item's slots as filled or open. Clicking a listed jewel opens a detail panel with equip and
 * sell actions; clicking a filled slot offers enchant or removal. Equipping takes two steps: equip
 * mode marks the open slots, and clicking one asks for confirmation and sends the request. Each
 * server reply is only stored with a flag by its callback; Update applies it on a later frame,
 * then patches local data, rebuilds slots, re-sorts and calls RefreshDlg.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Jewels;
using ServerCommon.DataTables;

/// <summary>
/// SetJewelEquipPopup must run before any click handler or stored reply is handled, since
/// BasePanel, the slot transforms, the grid and EquipItem are only filled from there.
/// </summary>
public class PopupJewelEquip : MonoBehaviour {

    private UIController _uiController;

    /// <summary>
    /// Two layouts indexed by EquipItemState: element 0 is used for a worn item and element 1 for
    /// an unworn one, and only one is active at a time.
    /// </summary>
    public GameObject[] EquipItemStatePanel;


    private Transform BasePanel;
    private Transform JewelSlotPop;
    private Transform JewelDetailPop;
    private UIScrollView JewelListScroll;
    private UIGrid      JewelListGrid;
    /// <summary>
    /// Icons for the loose jewels in the lobby inventory, kept in display order by SortJewelList
    /// and shrunk or extended as jewels are equipped, sold or removed.
    /// </summary>
    private List<IconManage> JewelIconList = new List<IconManage>();
    /// <summary>
    /// The slot arrays are indexed directly by slot number from 0 through Equip_MaxSlotNo, so they
    /// are one entry longer than that constant.
    /// </summary>
    private Transform[] JewelSlot ;
    /// <summary>
    /// A slot is Open while it holds no jewel; CheckJewelSlotOpen and equip mode read this to
    /// decide which slots may take a jewel.
    /// </summary>
    private SlotState[] JewelSlotState;
    private GameObject[] OpenSlotEffect;

    private EquipItemContext EquipItem;
    private EquipItemState EquipState;

    /// <summary>
    /// The icon whose detail panel is showing, either a list icon or a slot icon; its idx drives
    /// table lookups and its uidx drives server requests and list lookups.
    /// </summary>
    private IconManage SelectedJewel;
    /// <summary>
    /// Slot number of the last clicked slot, set by that slot's click handler before
    /// EquipJewelPopup or the detail panel runs, and sent with equip and remove requests.
    /// </summary>
    private int SelectedSlotIdx ;

    /// <summary>
    /// True between OnJewelEquipMode and OffJewelEquipMode; while it is set, a click on any jewel
    /// icon only cancels the mode, and a click on an open slot starts equipping.
    /// </summary>
    private bool bJewelEquipMode;

    /// <summary>
    /// Invoked after each successful equip, sell or removal so the caller can refresh its own view;
    /// the three calls here all check it for null first.
    /// </summary>
    private delegatePopupMessage RefreshDlg;

    public delegate void voidDel();

    
    /////////////////////////   Sort  //////////////////////////
    public GameObject SortListObj;
    public GameObject SortArrow;
    public UILabel    SortBtnText;

    /// <summary>
    /// Kept across SortJewelList(SortKind.NONE) calls, which re-sort by the last chosen kind.
    /// </summary>
    private SortKind CurrentSortType;
    /// <summary>
    /// False, the default, shows the comparer's order; true shows it reversed.
    /// </summary>
    private bool bIsAscending;
    private bool bSortListActiveNow;
    


    public void Awake()
    {
        // GameObject.Find returns null when no object has that name, so the GetComponent call
        // throws unless a UIObject with a UIController is in the scene.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        // One entry per slot number from 0 through Equip_MaxSlotNo inclusive; for example, a
        // maximum of 3 gives 4 entries.
        JewelSlot = new Transform[GameConstraints.Equip_MaxSlotNo+1];
        JewelSlotState = new SlotState[GameConstraints.Equip_MaxSlotNo+1];
        OpenSlotEffect = new GameObject[GameConstraints.Equip_MaxSlotNo + 1];
    }

    public void Update()
    {
        // Applies any server reply stored by the network callbacks since the last frame; each of
        // these methods clears its own flag first, so a reply is handled once.
        EquipJewelUpdate();
        SellJewelUpdate();
        UnequipJewelUpdate();
    }


    public enum EquipItemState
    {
        Equiped = 0,
        NotEquiped,
    }

    /// <summary>
    /// Stores the item, whether it is worn and the refresh callback, then builds the layout;
    /// _refreshDlg may be null.
    /// </summary>
    public void SetJewelEquipPopup(EquipItemContext _equip, EquipItemState _state, delegatePopupMessage _refreshDlg)
    {
        EquipItem = _equip;
        EquipState = _state;
        RefreshDlg = _refreshDlg;

        // The worn layout puts the slot list on the right and details on the left, and the unworn
        // layout mirrors it; any other value leaves BasePanel unset.
        switch(_state)
        {
            case EquipItemState.Equiped:
                {
                    EquipItemStatePanel[0].SetActive(true);
                    EquipItemStatePanel[1].SetActive(false);

                    BasePanel = EquipItemStatePanel[0].transform;
                    JewelSlotPop = BasePanel.FindChild("Right");
                    JewelDetailPop = BasePanel.FindChild("Left");
                }
                break;
            case EquipItemState.NotEquiped:
                {
                    EquipItemStatePanel[0].SetActive(false);
                    EquipItemStatePanel[1].SetActive(true);

                    BasePanel = EquipItemStatePanel[1].transform;
                    JewelSlotPop = BasePanel.FindChild("Left");
                    JewelDetailPop = BasePanel.FindChild("Right");

                }
                break;
        }
        

        // Must come after the switch, since it reads the JewelSlotPop chosen there.
        SetJewelSlotPanel();
    }

 
    private void SetJewelSlotPanel()
    {
        

        // The detail panel stays hidden until an icon is clicked.
        JewelSlotPop.gameObject.SetActive(true);
        JewelDetailPop.gameObject.SetActive(false);
        
        JewelListScroll = JewelSlotPop.FindChild("top/Scroll View").GetComponent<UIScrollView>();
        JewelListGrid = JewelSlotPop.FindChild("top/Scroll View/Grid").GetComponent<UIGrid>();

        // The icons must exist before the sort below names and positions them.
        InitJewelList();
        InitJewelSlot();
        // Every opening sorts by amethyst first, which also sets CurrentSortType for later
        // re-sorts that pass NONE.
        SortJewelList(SortKind.AMETHYST);  
    }


    private void InitJewelList()
    {
        // Each inventory jewel's manidx becomes the icon's uidx, the key later used to find it in
        // the inventory, in this list and in server requests.
        for (int _lp = 0; _lp < _uiController.GetEnterLobby.jewellist.Count; _lp++)
        {
            JewelPrime _jewel = _uiController.GetEnterLobby.jewellist[_lp];

            GameObject obj = NGUITools.AddChild(JewelListGrid.gameObject, ManagerCS.instance.IconItem);
            IconManage _icon = obj.GetComponent<IconManage>();
            _icon.uidx = _jewel.manidx;
            _icon.uidxstring = _jewel.manidx.ToString();

            _icon.SetJewelIcon(_jewel, 0.55f);
            _icon.SetLock(_jewel.tlock);
            // _icon is declared inside the loop, so each click handler captures its own icon; list
            // icons open the detail panel with equip and sell actions.
            EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, delegate()
            {
                SetJewelDetailPanel(_icon, false);
            });

            JewelIconList.Add(_icon);
        }
    }

    /// <summary>
    /// Per-slot display state: Equip shows the jewel icon and Open shows the empty-slot marker.
    /// </summary>
    enum SlotState
    {
        Equip = 0,
        Open,
    }

    /// <summary>
    /// Rebuilds every slot from EquipItem.slots; it runs again after equip and removal, once
    /// EquipItem has been replaced by the server's copy.
    /// </summary>
    private void InitJewelSlot()
    {
        for (int _lp = 0; _lp < JewelSlot.Length; _lp++)
        {
            JewelSlot[_lp] = JewelSlotPop.FindChild("bottom/Grid/" + _lp);
            // The slot defaults to Open first, so a slot number missing from EquipItem.slots is
            // still counted as open by CheckJewelSlotOpen.
            JewelSlotState[_lp] = SlotState.Open;

            // Matches by slot number, not by list position, so slots may arrive in any order.
            JewelSlotContext _slot = EquipItem.slots.Find(row=>row.no == _lp);
            if (_slot == null)
            {
                Debug.LogError("[" + _lp + "] Slot is Null !");
                continue;
            }
            else
            {
                if (_slot.jp == null)
                {
                    SetJewelSlotState(_lp, SlotState.Open);

                    // EventDelegate.Set replaces the earlier handler, so rebuilding the slots does
                    // not stack click handlers; an empty slot only acts while equip mode is on, as
                    // EquipJewelPopup checks.
                    EventDelegate.Set(JewelSlot[_lp].FindChild("no_slot").GetComponent<UIEventTrigger>().onClick, delegate()
                    {
                        SelectedSlotIdx = _slot.no;
                        EquipJewelPopup(_slot);
                    });
                }
                else
                {
                    SetJewelSlotState(_lp, SlotState.Equip);

                    IconManage _icon = JewelSlot[_lp].FindChild("Icon").GetComponent<IconManage>();
                    // A filled slot draws its jewel unselected, and clicking it opens the detail
                    // panel with enchant and remove actions.
                    _icon.SetJewelIcon(_slot.jp, 0f);
					_icon.SetSelectIcon (false);

                    EventDelegate.Set(JewelSlot[_lp].FindChild("Icon").GetComponent<UIEventTrigger>().onClick, delegate()
                    {
                        SelectedSlotIdx = _slot.no;
                        SetJewelDetailPanel(_icon, true);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Shows exactly one of the slot's Icon and no_slot children, matching the state.
    /// </summary>
    private void SetJewelSlotState(int _slotidx, SlotState _state)
    {
        JewelSlotState[_slotidx] = _state;
        JewelSlot[_slotidx].FindChild("Icon").gameObject.SetActive(_state == SlotState.Equip);         //아이콘 활성화 비활성화
        JewelSlot[_slotidx].FindChild("no_slot").gameObject.SetActive(_state == SlotState.Open);   //빈슬롯 글자와 +이미지 비활성화
    }

    /// <summary>
    /// True if any slot is Open; false only when every slot holds a jewel.
    /// </summary>
    private bool CheckJewelSlotOpen()
    {
        for (int _lp = 0; _lp < JewelSlotState.Length; _lp++)
        {
            if (JewelSlotState[_lp] == SlotState.Open)
            {
                return true;
            }
        }

        return false;
    }

    private void SetJewelDetailPanel(IconManage _jewel, bool _bEquiped)
    {
        // While a slot is being chosen, clicking any jewel cancels equip mode and leaves the
        // current selection and panel as they are.
        if (bJewelEquipMode)
        {
            OffJewelEquipMode();
            return;
        }
        
        // Moves the highlight from the previous icon to the clicked one.
        if (SelectedJewel != null)
        {
            SelectedJewel.SetSelectIcon(false);
        }
        SelectedJewel = _jewel;
        SelectedJewel.SetSelectIcon(true);

        JewelDetailPop.gameObject.SetActive(true);

        JewelPrime _jwl = null;
        // A slot jewel's data is looked up in the item's slots, skipping empty ones, and a list
        // jewel's in the lobby inventory; if nothing matches, null is passed on.
        if (_bEquiped)
        {
            for (int _lp = 0; _lp < EquipItem.slots.Count; _lp++)
            {
                if (EquipItem.slots[_lp].jp == null)
                    continue;

                if (EquipItem.slots[_lp].jp.manidx == _jewel.uidx)
                {
                    _jwl = EquipItem.slots[_lp].jp;
                    break;
                }
            }

            // Actions for a socketed jewel: enchant, remove, close.
            JewelDetailPop.GetComponent<PopupJewelDetail>().SetJewelDetailPopup_UnEquipBtn
            (
                null,
                _jwl,
                EnchantJewel, 
                UnequipJewelPopup, 
                CloseJewelDetailPanel
            );

        }
        else
        {
            List<JewelPrime> _jewellist = _uiController.GetEnterLobby.jewellist;
            for (int _lp = 0; _lp < _jewellist.Count; _lp++)
            {
                if (_jewellist[_lp].manidx == _jewel.uidx)
                {
                    _jwl = _jewellist[_lp];
                    break;
                }
            }

            // Actions for a loose jewel: start equip mode, sell, close; RefreshDlg is passed on as
            // well.
            JewelDetailPop.GetComponent<PopupJewelDetail>().SetJewelDetailPopup_EquipBtn
            (
                SelectedJewel, 
                _jwl, 
                OnJewelEquipMode, 
                SelectJewelSellPopup,
                CloseJewelDetailPanel,
                RefreshDlg
            );
        }
    }

    private void OnJewelEquipMode()
    {
        // With every slot filled, a message is shown and equip mode is not entered.
        if (!CheckJewelSlotOpen())
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 207));
            return;
        }

        bJewelEquipMode = true;

        // Resets each select tween so its animation restarts, and shows the marker only on open
        // slots; for example, with slots 0 and 2 open, only those two are marked.
        for (int _lp = 0; _lp < JewelSlot.Length; _lp++)
        {
            DefineClass.UITweener_ResetToBeginning(JewelSlot[_lp].FindChild("select").GetComponent<TweenPosition>());
            JewelSlot[_lp].FindChild("select").gameObject.SetActive(JewelSlotState[_lp] == SlotState.Open);
        }
    }

    /// <summary>
    /// Clears the flag and hides every slot marker, which has no further effect when the mode is
    /// already off.
    /// </summary>
    private void OffJewelEquipMode()
    {
        bJewelEquipMode = false;

        for (int _lp = 0; _lp < JewelSlot.Length; _lp++)
        {
            JewelSlot[_lp].FindChild("select").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Serves as the detail panel's close action and runs after each successful change; it also
    /// ends equip mode.
    /// </summary>
    private void CloseJewelDetailPanel()
    {
        if (SelectedJewel != null)
        {
            SelectedJewel.SetSelectIcon(false);
        }

        OffJewelEquipMode();

        JewelDetailPop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the confirmation text from the jewel table using the selected icon's idx (its name
    /// and sell gold); OK runs SelectJewelSell.
    /// </summary>
    private void SelectJewelSellPopup()
    {       
        string msg = SSLocalization.Format("heroEquip", 13, 
            TableManagerCS.instance.JewelTable.FindJewelBaseInfo(SelectedJewel.idx).name,
            TableManagerCS.instance.JewelTable.FindJewelGradeInfo(SelectedJewel.idx).sell_gold);

        PopupManager.instance.MakePopup(
            PopupType.OKCLR,
            msg,
            SelectJewelSell);
    }

    /// <summary>
    /// Sends only the jewel's uidx, and the reply goes to SellJewelDlg.
    /// </summary>
    private void SelectJewelSell()
    {
        List<object> _sendData = new List<object>();
        _sendData.Add(SelectedJewel.uidx);

        NetworkCS.instance.Connect(PacketType.Jewel_SellRequestParameter, _sendData, SellJewelDlg);
    }
    private Jewel_SellResultParameter JewelSellResult;
    private bool bJewelSell = false;
    /// <summary>
    /// Only stores the parsed reply and raises a flag; SellJewelUpdate applies it from Update.
    /// </summary>
    private void SellJewelDlg(ref string obj)
    {
        JewelSellResult = JsonConvert.DeserializeObject<Jewel_SellResultParameter>(obj);
        bJewelSell = true;
    }
    private void SellJewelUpdate()
    {
        if (bJewelSell == true)
        {
            bJewelSell = false;

            // The local changes below run only when CheckNetworkError returns true; otherwise
            // nothing changes here.
            if (NetworkCS.CheckNetworkError())
            {
                // Removes the sold jewel from the inventory, destroys its list icon and closes the
                // panel, then re-sorts so the grid closes the gap.
                _uiController.RemoveJewel(SelectedJewel.uidx);

                IconManage _icon = JewelIconList.Find(row => row.uidx == SelectedJewel.uidx);
                JewelIconList.Remove(_icon);
                NGUITools.Destroy(_icon.gameObject);
                CloseJewelDetailPanel();

                
                SortJewelList(SortKind.NONE);

                if (RefreshDlg != null)
                {
                    RefreshDlg();
                }
            }
        }
    }
    

    /// <summary>
    /// Runs when an open slot is clicked and does nothing outside equip mode; inside it, the mode
    /// ends before the confirmation popup, so cancelling returns to normal browsing.
    /// </summary>
    private void EquipJewelPopup(JewelSlotContext _slot)
    {
        if (bJewelEquipMode)
        {
            OffJewelEquipMode();
            
            string Msg = SSLocalization.Format("heroEquip", 197,
                TableManagerCS.instance.JewelTable.FindJewelBaseInfo(SelectedJewel.idx).name);

            PopupManager.instance.MakePopup(
                PopupType.OKCLR,
                Msg,
                EquipJewel);
        }
    }



    /// <summary>
    /// Sends jewel uidx, item manidx and slot number in that order; SelectedSlotIdx was set by the
    /// slot's click handler.
    /// </summary>
    private void EquipJewel()
    {
        List<object> _sendData = new List<object>();
        _sendData.Add(SelectedJewel.uidx);
        _sendData.Add(EquipItem.manidx);
        _sendData.Add(SelectedSlotIdx);

        NetworkCS.instance.Connect(PacketType.Jewel_SetInSlotRequestParameter, _sendData, EquipJewelDlg);
    }

    private Jewel_SetInSlotResultParameter JewelSetInSlotResult;
    private bool bJewelSetInSlot = false;
    private void EquipJewelDlg(ref string _data)
    {
        JewelSetInSlotResult = JsonConvert.DeserializeObject<Jewel_SetInSlotResultParameter>(_data);
        bJewelSetInSlot = true;
    }


    private void EquipJewelUpdate()
    {
        if (bJewelSetInSlot == true)
        {
            bJewelSetInSlot = false;

            if (NetworkCS.CheckNetworkError())
            {
                // The jewel leaves the loose inventory and its list icon is destroyed, since it
                // now sits in the slot.
                _uiController.RemoveJewel(SelectedJewel.uidx);

                IconManage _icon = JewelIconList.Find(row => row.uidx == SelectedJewel.uidx);
                JewelIconList.Remove(_icon);
                NGUITools.Destroy(_icon.gameObject);

                // A worn item is updated in place on the hero selected in EquipEXUI: the first of
                // wpn, amr and asr1 whose manidx matches the returned item gets its fields copied.
                // An unworn item goes through UpdateEquipItem instead.
                if (EquipState == EquipItemState.Equiped)
                {
                    HeroCompanion _hc = _uiController.GetEnterLobby.heroes.Find(row => row.manidx ==
                            _uiController.CurStateObject.GetComponent<EquipEXUI>().SelectedHero);

                    if (_hc.wpn!= null && _hc.wpn.manidx == JewelSetInSlotResult.equip.manidx)
                    {
                        _hc.wpn.CopyFrom(JewelSetInSlotResult.equip);
                    }
                    else if (_hc.amr != null && _hc.amr.manidx == JewelSetInSlotResult.equip.manidx)
                    {
                        _hc.amr.CopyFrom(JewelSetInSlotResult.equip);
                    }
                    else if (_hc.asr1 != null && _hc.asr1.manidx == JewelSetInSlotResult.equip.manidx)
                    {
                        _hc.asr1.CopyFrom(JewelSetInSlotResult.equip);
                    }
                }
                else
                {
                    _uiController.UpdateEquipItem(JewelSetInSlotResult.equip);
                }
                
                // The local item is replaced with the server's copy before InitJewelSlot rebuilds
                // the slots from it.
                EquipItem = JewelSetInSlotResult.equip;

                CloseJewelDetailPanel();
                InitJewelSlot();
                SortJewelList(SortKind.NONE);


                if (RefreshDlg != null)
                {
                    RefreshDlg();
                }
            }
        }

    }

    private void UnequipJewelPopup()
    {      
        // The removed jewel returns to the inventory, so removal is refused when the inventory
        // already holds jewelMaxCapacity jewels or more.
        if(_uiController.GetEnterLobby.jewellist.Count >= _uiController.GetEnterLobby.jewelMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 221));            
            return;
        }

        // Removal has a cost; if CheckEnoughCost returns false, nothing else happens here.
        if(!ManagerCS.instance.CheckEnoughCost(GameConstraints.Equip_JewelRemoveCostType, GameConstraints.Equip_JewelRemoveCostV1))
        {
            return;
        }

        string Msg = SSLocalization.Format("heroEquip", 198,
            TableManagerCS.instance.JewelTable.FindJewelBaseInfo(SelectedJewel.idx).name);

        PopupManager.instance.MakePopup(
            PopupType.OKCLR,
            Msg,
            UnequipJewel);
    }



    /// <summary>
    /// No jewel id is sent, only the item's manidx and SelectedSlotIdx.
    /// </summary>
    private void UnequipJewel()
    {
        List<object> _sendData = new List<object>();
        _sendData.Add(EquipItem.manidx);
        _sendData.Add(SelectedSlotIdx);

        NetworkCS.instance.Connect(PacketType.Jewel_RemoveFromSlotRequestParameter, _sendData, UnequipJewelDlg);
    }

    private Jewel_RemoveFromSlotResultParameter JewelUnequipResult;
    private bool bJewelUnequip = false;
    private void UnequipJewelDlg(ref string _data)
    {
        JewelUnequipResult = JsonConvert.DeserializeObject<Jewel_RemoveFromSlotResultParameter>(_data);
        bJewelUnequip = true;
    }
    private void UnequipJewelUpdate()
    {
        if (bJewelUnequip)
        {
            bJewelUnequip = false;

            if (NetworkCS.CheckNetworkError())
            {
                // Same hero-or-inventory update as in EquipJewelUpdate, using the returned item.
                if (EquipState == EquipItemState.Equiped)
                {
                    HeroCompanion _hc = _uiController.GetEnterLobby.heroes.Find(row => row.manidx ==
                            _uiController.CurStateObject.GetComponent<EquipEXUI>().SelectedHero);

                    if (_hc.wpn!= null && _hc.wpn.manidx == JewelUnequipResult.equip.manidx)
                    {
                        _hc.wpn.CopyFrom(JewelUnequipResult.equip);
                    }
                    else if (_hc.amr != null && _hc.amr.manidx == JewelUnequipResult.equip.manidx)
                    {
                        _hc.amr.CopyFrom(JewelUnequipResult.equip);
                    }
                    else if (_hc.asr1 != null && _hc.asr1.manidx == JewelUnequipResult.equip.manidx)
                    {
                        _hc.asr1.CopyFrom(JewelUnequipResult.equip);
                    }
                }
                else
                {
                    _uiController.UpdateEquipItem(JewelUnequipResult.equip);
                }
                    
                EquipItem = JewelUnequipResult.equip;

                InitJewelSlot();

                // Adds the returned jewel to the inventory and builds a list icon for it, the same
                // way InitJewelList does.
                _uiController.GetJewel(JewelUnequipResult.addJewel);

                GameObject obj = NGUITools.AddChild(JewelListGrid.gameObject, ManagerCS.instance.IconItem);
                IconManage _icon = obj.GetComponent<IconManage>();
                _icon.uidx = JewelUnequipResult.addJewel.manidx;
                _icon.uidxstring = JewelUnequipResult.addJewel.manidx.ToString();

                _icon.SetJewelIcon(JewelUnequipResult.addJewel, 0.55f);
                _icon.SetLock(JewelUnequipResult.addJewel.tlock);
                EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, delegate()
                {
                    SetJewelDetailPanel(_icon, false);
                });
                JewelIconList.Add(_icon);

                // The new icon becomes the selection, and the open detail panel switches to the
                // equip, sell and close actions, since the jewel is now loose.
                SelectedJewel = _icon;
                _icon.SetSelectIcon(true);
                JewelDetailPop.GetComponent<PopupJewelDetail>().SetJewelDetailPopup_EquipBtnSetting
                (
                    OnJewelEquipMode,
                    SelectJewelSellPopup,
                    CloseJewelDetailPanel
                );
                

                // Slots are rebuilt, then the list is re-sorted so the new icon takes its place.
                InitJewelSlot();
                SortJewelList(SortKind.NONE);

                if (RefreshDlg != null)
                {
                    RefreshDlg();
                }
            }
        }
    }


    /// <summary>
    /// Records on UIController whether the item is worn and its manidx, then finds the selected
    /// jewel among the item's slots and switches to the enchant screen on its Enchant tab.
    /// </summary>
    private void EnchantJewel()
    {
        EquipEXUI.SaveEquipmentInfo _saveequipinfo;
        _saveequipinfo.bIsEquip = (EquipState == EquipItemState.Equiped) ? true : false;
        _saveequipinfo.EquipManidx = EquipItem.manidx;
        _uiController.bSaveEquipment = true;
        _uiController.SaveEquipment = _saveequipinfo;

        JewelPrime _jewel = null;
        for (int _lp = 0; _lp < EquipItem.slots.Count; _lp++)
        {
            if (EquipItem.slots[_lp].jp != null && EquipItem.slots[_lp].jp.manidx == SelectedJewel.uidx)
            {
                _jewel = EquipItem.slots[_lp].jp;
                break;
            }
        }

        // If the selected jewel is in no slot, this logs an error and stays on this screen, though
        // the saved equipment info has already been set.
        if ( _jewel == null )
        {
			Debug.LogError("JewelInfo is Null !");
            return;
        }

        _uiController.SelectedJewel = _jewel;
        _uiController.JewelEnchantTabType = JewelEnchantUI.eTabType.Enchant;

        _uiController.ChangeUI(UIState.JewelEnchant);
    }


    /////////////////////////////////////////////////////////////////////////////
    //
    // 보석 리스트 소팅
    //
    /////////////////////////////////////////////////////////////////////////////

    public void SelectWhatKindOfSort()
    {
        // Toggles the sort menu and mirrors its state in bSortListActiveNow.
        if(SortListObj.activeSelf)
        {
            SortListObj.SetActive(false);
            bSortListActiveNow = false;
        }
        else
        {
            SortListObj.gameObject.SetActive(true);
            bSortListActiveNow = true;
        }
    }

    public void SelectSortUpToDownBtn()
    {
        SortListHide();

        // Flips the direction and re-sorts by the current kind.
        bIsAscending = (bIsAscending == true) ? false : true;

        SortJewelList(SortKind.NONE);
    }


    void SortListHide()
    {
    }


    /// <summary>
    /// Sorts JewelIconList, then names the icons so the grid's alphabetic sorting shows that order.
    /// In descending mode the names are 1000, 1001 and so on; in ascending mode they are 999, 998
    /// and so on, which alphabetic order reverses. For example, three icons A, B, C in ascending
    /// mode get 999, 998, 997 and show as C, B, A.
    /// </summary>
    private void SortJewelList(SortKind _sortType)
    {
        // NONE keeps the previous kind; any other kind becomes the current one.
        if (_sortType != SortKind.NONE) { CurrentSortType = _sortType; }

        JewelSort();

        if (bIsAscending == true)
        {
            for (int i = 0; i < JewelIconList.Count; i++)
            {
                JewelIconList[i].name = (1000 - (1 + i)).ToString();
            }
        }
        else
        {
            for (int i = 0; i < JewelIconList.Count; i++)
            {
                JewelIconList[i].name = (1000 + i).ToString();
            }
        }

        // Alphabetic order by name matches the numeric order here because the names share a digit
        // count.
        JewelListGrid.sorting = UIGrid.Sorting.Alphabetic;
        JewelListGrid.Reposition(); 
    }


    /// <summary>
    /// Each comparer ends on uidx, so no two distinct icons compare equal and the unstable
    /// List.Sort still gives one result; a kind with no case, such as NONE, leaves the order
    /// unchanged.
    /// </summary>
    private void JewelSort()
    {
        switch (CurrentSortType)
        {
            // Higher grade comes first; ties go amethyst, emerald, topaz, then any other type,
            // then lower idx, then uidx.
            case SortKind.GRADE:
                //등급순
                JewelIconList.Sort((a, b) =>
                {
                    // Returning 1 when a's grade is lower puts a after b, which gives descending
                    // grade.
                    if (a.grade < b.grade) return 1;
                    else if (a.grade > b.grade) return -1;
                    else
                    {
                        // Each pair of checks pulls one type ahead of all later ones; for example,
                        // an emerald against a topaz passes the amethyst checks and returns -1 at
                        // the emerald check.
                        if (a.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST) return 1;
                        if (a.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST) return -1;
                        if (a.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD) return 1;
                        if (a.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD) return -1;
                        if (a.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ) return 1;
                        if (a.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ) return -1;

						if (a.idx > b.idx) return 1;
						else if (a.idx < b.idx) return -1;
						else return a.uidx.CompareTo(b.uidx);
                    }
                });
                
                break;
            // Type comes first (amethyst, emerald, topaz, others), then grade descending, idx
            // ascending and uidx.
            case SortKind.AMETHYST:
                JewelIconList.Sort((a, b) =>
                {
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ) return -1;

                    if ( a.grade < b.grade ) return 1;
                    else if ( a.grade > b.grade ) return -1;
                    else
                    {
						if (a.idx > b.idx) return 1;
						else if (a.idx < b.idx) return -1;
						else return a.uidx.CompareTo(b.uidx);
                    }
                });
                break;
            // Same as the amethyst order but with emerald first, then amethyst, topaz and others.
            case SortKind.EMERALD:
                JewelIconList.Sort((a, b) =>
                {
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ) return -1;

                    if (a.grade < b.grade) return 1;
                    else if (a.grade > b.grade) return -1;
                    else
                    {
						if (a.idx > b.idx) return 1;
						else if (a.idx < b.idx) return -1;
						else return a.uidx.CompareTo(b.uidx);
                    }
                });
                break;
            // Topaz comes first, then amethyst, emerald and others, with ties broken as above.
            case SortKind.TOPAZ:
                JewelIconList.Sort((a, b) =>
                {
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.TOPAZ && b.GetJewelType() != ServerCommon.DataTables.JewelType.TOPAZ) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.AMETHYST && b.GetJewelType() != ServerCommon.DataTables.JewelType.AMETHYST) return -1;
                    if (a.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD) return 1;
                    if (a.GetJewelType() == ServerCommon.DataTables.JewelType.EMERALD && b.GetJewelType() != ServerCommon.DataTables.JewelType.EMERALD) return -1;

                    if (a.grade < b.grade) return 1;
                    else if (a.grade > b.grade) return -1;
                    else
                    {
						if (a.idx > b.idx) return 1;
						else if (a.idx < b.idx) return -1;
						else return a.uidx.CompareTo(b.uidx);
                    }
                });
                break;
        }
    }
    
    /// <summary>
    /// These public entry points each set a new current sort kind and re-sort in the current
    /// direction.
    /// </summary>
    public void SortGrade()
    {
        SortJewelList(SortKind.GRADE);
    }

    public void SortAmethyst()
    {
        SortJewelList(SortKind.AMETHYST);
    }
    public void SortEmerald()
    {
        SortJewelList(SortKind.EMERALD);
    }
    public void SortTopaz()
    {
        SortJewelList(SortKind.TOPAZ);
    }

    /// <summary>
    /// Sets the sort button's label from localization for each kind; NONE leaves it unchanged.
    /// </summary>
    void SortStateSetting(SortKind _SortKind)
    {
        switch (_SortKind)
        {
            case SortKind.GRADE:
                SortBtnText.text = SSLocalization.Get("heroEquip", 10);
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
    }
}
