/*
 * Fills a jewel detail popup from a JewelPrime (icon, name, three option lines and a lock toggle)
 * and wires its buttons to callbacks from the caller, in one of three layouts: general with
 * enchant, upgrade, evolution and sell; equip mode with sell and equip; or unequip mode with
 * enchant and unequip. Upgrade and sell are refused with a message while the jewel's tlock is 1.
 * Changing the lock toggle sends a lock-switch request, and the response handler only stores the
 * result and sets a flag. Update then applies it to the stored jewel, the optional list icon and
 * the optional refresh callback.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Jewels;
using System;
using Newtonsoft.Json;
using ServerCommon.Enums;

public class PopupJewelDetail : MonoBehaviour
{
    JewelPrime JewelPrimeData;

    public IconManage Icon;

    public UILabel Title;
    public UILabel Name;
    public UILabel[] Option;

    public UIButton EnchantBtn;
    public UIButton UpgradeBtn;
    public UIButton SellBtn;

    public UIButton EquipBtn;
    public UIButton UnequipBtn;

    public UIButton CloseBtn;

    public UIButton EvolutionBtn;

    public delegatePopupMessage CloseDlg;

    public UIToggle LockToggleBtn;
    private IconManage SelectedIcon = null;

    /// <summary>
    /// Set by the network callback and cleared by UpdateJewelLock, so the lock result is applied in
    /// the next Update rather than inside the callback.
    /// </summary>
    bool bUpdateJewelLock = false;
    Jewel_LockSwitchResultParameter Jewel_LockSwitchResultData;

    /// <summary>
    /// Only the equip-mode setup assigns this; while it is null, a lock change refreshes nothing
    /// but the stored data and the icon.
    /// </summary>
    delegatePopupMessage RefreshDelegate = null;

    void Update()
    {
        UpdateJewelLock();
    }

    public void SetJewelDetailPopup(JewelPrime _jewelprime, delegatePopupMessage _enchantDlg, delegatePopupMessage _upgradeDlg, delegatePopupMessage _evolutionDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg)
    {
        SetJewelDetailPopup(null, _jewelprime, _enchantDlg, _upgradeDlg, _evolutionDlg, _sellDlg, _closeDlg);
    }
    /// <summary>
    /// selectIcon may be null, as the shorter overload passes; in that case lock changes are not
    /// copied onto a list icon.
    /// </summary>
    public void SetJewelDetailPopup(IconManage selectIcon, JewelPrime _jewelprime, delegatePopupMessage _enchantDlg, delegatePopupMessage _upgradeDlg, delegatePopupMessage _evolutionDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg)
    {
        SelectedIcon = selectIcon;
        SetJewelInfo(_jewelprime);

        EventDelegate.Set(this.EnchantBtn.onClick, new EventDelegate(() => { _enchantDlg(); }));
        // A tlock of 1 means locked: upgrade and sell show a message instead of calling back,
        // while enchant and evolution are not checked.
        EventDelegate.Set(this.UpgradeBtn.onClick, new EventDelegate(() => { if (JewelPrimeData.tlock.Equals((short)1)) { PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106), null); } else { _upgradeDlg(); }; })); 
        EventDelegate.Set(this.SellBtn.onClick, new EventDelegate(() => { if (JewelPrimeData.tlock.Equals((short)1)) { PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106), null); } else { _sellDlg(); }; }));
        EventDelegate.Set(this.EvolutionBtn.onClick, new EventDelegate(() => { _evolutionDlg(); }));

        EventDelegate.Set(this.CloseBtn.onClick, new EventDelegate(() => { _closeDlg(); }));

        // The == binds after >=, so this reads true == (grade >= Jewel_MaxGrade); at or above the
        // maximum grade the upgrade button's Mask child is shown.
        if (true == TableManagerCS.instance.JewelTable.FindJewelBaseInfo(_jewelprime.jidx).grade >= GameConstraints.Jewel_MaxGrade) { UpgradeBtn.transform.FindChild("Mask").gameObject.SetActive(true); }
        CloseDlg = _closeDlg;
    }

    public void SetJewelDetailPopup_EquipBtn(JewelPrime _jewelprime, delegatePopupMessage _equipDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg)
    {
        SetJewelDetailPopup_EquipBtn(null, _jewelprime, _equipDlg, _sellDlg, _closeDlg, null);
    }

    public void SetJewelDetailPopup_EquipBtn(IconManage selectIcon, JewelPrime _jewelprime, delegatePopupMessage _equipDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg, delegatePopupMessage _refreshDlg)
    {
        SelectedIcon = selectIcon;
        SetJewelInfo(_jewelprime);

        SetJewelDetailPopup_EquipBtnSetting(_equipDlg, _sellDlg, _closeDlg, _refreshDlg);
    }

    public void SetJewelDetailPopup_EquipBtnSetting(delegatePopupMessage _equipDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg)
    {
        SetJewelDetailPopup_EquipBtnSetting(_equipDlg, _sellDlg, _closeDlg, null);
    }

    /// <summary>
    /// Shows sell and equip and hides enchant and unequip; the upgrade and evolution buttons are
    /// left as they are.
    /// </summary>
    public void SetJewelDetailPopup_EquipBtnSetting(delegatePopupMessage _equipDlg, delegatePopupMessage _sellDlg, delegatePopupMessage _closeDlg, delegatePopupMessage _refreshDlg)
    {
        SellBtn.gameObject.SetActive(true);
        EquipBtn.gameObject.SetActive(true);
        EnchantBtn.gameObject.SetActive(false);
        UnequipBtn.gameObject.SetActive(false);
        EventDelegate.Set(this.SellBtn.onClick, new EventDelegate(() => { if (JewelPrimeData.tlock.Equals((short)1)) { PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106), null); } else { _sellDlg(); } }));
        EventDelegate.Set(this.EquipBtn.onClick, new EventDelegate(() => { _equipDlg(); }));

        EventDelegate.Set(this.CloseBtn.onClick, new EventDelegate(() => { _closeDlg(); }));
        RefreshDelegate = _refreshDlg;
        CloseDlg = _closeDlg;
    }

    public void SetJewelDetailPopup_UnEquipBtn(JewelPrime _jewelprime, delegatePopupMessage _enchantDlg, delegatePopupMessage _unequipDlg, delegatePopupMessage _closeDlg)
    {
        SetJewelDetailPopup_UnEquipBtn(null, _jewelprime, _enchantDlg, _unequipDlg, _closeDlg);
    }

    public void SetJewelDetailPopup_UnEquipBtn(IconManage selectIcon, JewelPrime _jewelprime, delegatePopupMessage _enchantDlg, delegatePopupMessage _unequipDlg, delegatePopupMessage _closeDlg)
    {
        SelectedIcon = selectIcon;
        SetJewelInfo(_jewelprime);

        SetJewelDetailPopup_UnEquipBtnSetting(_enchantDlg, _unequipDlg, _closeDlg);
    }

    public void SetJewelDetailPopup_UnEquipBtnSetting(delegatePopupMessage _enchantDlg, delegatePopupMessage _unequipDlg, delegatePopupMessage _closeDlg)
    {
        SellBtn.gameObject.SetActive(false);
        EquipBtn.gameObject.SetActive(false);
        EnchantBtn.gameObject.SetActive(true);
        UnequipBtn.gameObject.SetActive(true);
        // With no removal cost the currency sprite is hidden and the label is centred; otherwise
        // the sprite shows the cost type's icon, and the label, holding the cost amount, moves 17
        // units right beside it.
        if (GameConstraints.Equip_JewelRemoveCostV1 == 0)
        {
            UnequipBtn.transform.FindChild("Sprite").gameObject.SetActive(false);
            UnequipBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("heroEquip", 220);
            UnequipBtn.transform.FindChild("Label").localPosition = Vector3.zero;
        }
        else
        {
            UnequipBtn.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)GameConstraints.Equip_JewelRemoveCostType);
            UnequipBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 185, GameConstraints.Equip_JewelRemoveCostV1);
            UnequipBtn.transform.FindChild("Label").localPosition = new Vector3(17f, 0f, 0f);
        }

        EventDelegate.Set(this.EnchantBtn.onClick, new EventDelegate(() => { _enchantDlg(); }));
        EventDelegate.Set(this.UnequipBtn.onClick, new EventDelegate(() => { _unequipDlg(); }));

        EventDelegate.Set(this.CloseBtn.onClick, new EventDelegate(() => { _closeDlg(); }));
        CloseDlg = _closeDlg;
    }

    /// <summary>
    /// Stores the jewel that the lock checks in the button callbacks read, then fills the view from
    /// it; Title is only replaced when a non-empty title is given.
    /// </summary>
    public void SetJewelInfo(JewelPrime _jewelprime, string _title = "")
    {
        JewelPrimeData = _jewelprime;
        if (this.Title != null && !string.IsNullOrEmpty(_title))
        {
            this.Title.text = _title;
        }
        Icon.SetJewelIcon(JewelPrimeData, 0f);
        if (LockToggleBtn != null)
        {
            // Both the start state and the current state follow tlock, so the toggle shows the
            // stored lock whenever the popup is filled.
            LockToggleBtn.startsActive = JewelPrimeData.tlock.Equals((short)1);
            LockToggleBtn.Set(JewelPrimeData.tlock.Equals((short)1), true);
        }
        Name.text = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(JewelPrimeData.jidx).name;

        // Option labels 0, 1 and 2 hold the weapon, armor and accessory options, each described by
        // the jewel table at the jewel's enchant step ent_st.
        JewelOptionDesc option;
        option = _jewelprime.optlist.Find(row => row.type == JewelApplyType.WEAPON);
        Option[0].text = TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx, JewelPrimeData.ent_st);

        option = _jewelprime.optlist.Find(row => row.type == JewelApplyType.ARMOR);
        Option[1].text = TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx, JewelPrimeData.ent_st);

        option = _jewelprime.optlist.Find(row => row.type == JewelApplyType.ACCESSORY);
        Option[2].text = TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx, JewelPrimeData.ent_st);
    }

    public void SelectJewelLockToggleBtn()
    {
        // A request is sent only when the toggle differs from the stored lock, so setting the
        // toggle to match tlock, as SetJewelInfo does, sends nothing.
        if (UIToggle.current.value != JewelPrimeData.tlock.Equals((short)1))
        {
            List<object> param = new List<object>();
            // The request carries the jewel's manidx and the wanted lock as a short, 1 for locked
            // and 0 for unlocked.
            param.Add(JewelPrimeData.manidx);
            param.Add((short)(UIToggle.current.value.Equals(true) ? 1 : 0));

            NetworkCS.instance.Connect(PacketType.Jewel_LockSwitchRequestParameter, param, Jewel_LockSwitchResult, false);
        }
    }

    void Jewel_LockSwitchResult(ref string p)
    {
        // The response JSON is parsed here and applied later in UpdateJewelLock.
        Jewel_LockSwitchResultData = JsonConvert.DeserializeObject<Jewel_LockSwitchResultParameter>(p);
        bUpdateJewelLock = true;
    }

    void UpdateJewelLock()
    {
        if (bUpdateJewelLock)
        {
            // Clearing the flag first makes each response apply only once.
            bUpdateJewelLock = false;
            // Later upgrade and sell clicks check this updated value.
            JewelPrimeData.tlock = Jewel_LockSwitchResultData.tlock;
            if (SelectedIcon != null)
            {
                SelectedIcon.SetLock(Icon.JewelItemInfo.tlock); 
            }

            if (RefreshDelegate != null)
            {
                RefreshDelegate();
            }
        }
    }
}
