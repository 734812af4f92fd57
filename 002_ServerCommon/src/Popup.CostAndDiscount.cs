/*
 * Sets up a Popup for equipment stat comparison and for several cost, discount and confirmation
 * dialogs. UpdateEquipItemText asks the equip item table for a comparison, reads the result's
 * fields by reflection, and colors each tooltip slot by the sign of its value. Every Set method
 * follows the same order: move the popup forward on z based on how many popups are open, fill its
 * labels and button delegates, then call RemoveSmallPops, add itself to PopupManager.CurrentPops
 * and re-sort cameras. The z offset must be computed before the add, because it reads the current
 * count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon.DataTables;

public partial class Popup : MonoBehaviour {
    /// <summary>
    /// Ability of the item this popup shows and the base of every comparison. UpdateEquipItemText
    /// reads it without a null check, so it must be assigned before that call.
    /// </summary>
    EquipItemAbility ItemAbility;

    /// <summary>
    /// A null comparetarget means there is nothing to compare against. An empty target is built
    /// that carries only the primeOptName, and the arrow is hidden. For an ITEM popup, the color
    /// tags are stripped from the first five slots and the method returns. Other popup types fall
    /// through and compare against that nearly empty target.
    /// </summary>
    public void UpdateEquipItemText(EquipItemAbility comparetarget) {
        // Bracketed color tags, closed by "[-]". Stripping uses exact string matches, so removal
        // only works for these same tags.
        string RedColor = "[27FF2A]", BlueColor = "[FF3434]";

        if (comparetarget == null) {
            comparetarget = new EquipItemAbility();
            comparetarget.primeOptName = this.ItemAbility.primeOptName;
            this.ItemTopTipsArrow[0].gameObject.SetActive(false);

            if (_PType == PopupType.ITEM) {
                // The fixed bound of five requires ItemToolTips and ItemToolTipsValue to have at
                // least five entries.
                for (int i = 0; i < 5; ++i) {
                    this.ItemToolTips[i].text = this.ItemToolTips[i].text.Replace(RedColor, string.Empty).Replace(BlueColor, string.Empty).Replace("[-]", string.Empty);
                    this.ItemToolTipsValue[i].text = this.ItemToolTipsValue[i].text.Replace(RedColor, string.Empty).Replace(BlueColor, string.Empty).Replace("[-]", string.Empty);
                }
                return;
            }
        }

        EquipItemAbility comparetarget1 = new EquipItemAbility();
        EquipItemAbility comparetarget2 = new EquipItemAbility();
        ServerCommon.CombatUnitAbilities playerAbil = new ServerCommon.CombatUnitAbilities();
        UIController UIController = ManagerCS.instance.GetUIController();

        // comparetarget1 and comparetarget2 are filled by ref. Only comparetarget1 is read below,
        // and the sign of each of its int fields picks the color. playerAbil is passed as a fresh
        // default instance.
        TableManagerCS.instance.EquipItemTable.MakeCompareEx(this.ItemAbility, comparetarget, playerAbil, ref comparetarget1, ref comparetarget2);

        List<string> tooltips = new List<string>();
        List<int> effectOrder = new List<int>();

        Type type = typeof(EquipItemAbility);
        // First pass: for each option tooltip row, find the public EquipItemAbility field whose
        // name equals the row's names. Rows with no such field are skipped, and only nonzero
        // values are kept. The (int) cast requires the field to be an int; a boxed value of any
        // other type throws InvalidCastException.
        for (int i = 0; i < TableManagerCS.instance.EquipItemTable.optiontooltip.Count; ++i) {
            System.Reflection.FieldInfo info = type.GetField(TableManagerCS.instance.EquipItemTable.optiontooltip[i].names);

            if (info == null) continue;
            int val = (int)info.GetValue(comparetarget1);
            if (val != 0) {
                tooltips.Add(TableManagerCS.instance.EquipItemTable.optiontooltip[i].names);
            }
        }

        // Second pass: each kept field name is matched against every tooltip slot through the
        // optidx of its table row.
        for (int i = 0; i < tooltips.Count; ++i) {
            Type type1 = typeof(EquipItemAbility);
            System.Reflection.FieldInfo info1 = type1.GetField(tooltips[i]);
            int val = (int)info1.GetValue(comparetarget1);

            for (int j = 0; j < ItemToolTips.Length; ++j) {
                // Find returns the first row with this name. It is looked up again for every slot
                // so that the remapping below starts fresh each time.
                int tooltipidx = TableManagerCS.instance.EquipItemTable.optiontooltip.Find(row2 => row2.names == tooltips[i]).optidx;
                // Slots tagged 601, 602 and 603 accept the rows whose optidx is 3, 5 and 6. For
                // example, if slot j has ItemToolTipsIdx 602 and the row's optidx is 5, tooltipidx
                // becomes 602 and the slot matches. The same row still matches a slot tagged 5 on
                // other iterations.
                if (ItemToolTipsIdx[j] == 601 && tooltipidx == 3) tooltipidx = 601;
                else if (ItemToolTipsIdx[j] == 602 && tooltipidx == 5) tooltipidx = 602;
                else if (ItemToolTipsIdx[j] == 603 && tooltipidx == 6) tooltipidx = 603;
                // Rows with optidx 0 are never shown in any slot.
                if (tooltipidx == 0) continue;
                if (ItemToolTipsIdx[j] == tooltipidx) {
                    this.ItemToolTips[j].gameObject.SetActive(true);
                    this.ItemToolTipsValue[j].gameObject.SetActive(true);

                    // A negative value wraps both the label and the value text in BlueColor. The
                    // existing text is wrapped as it is.
                    if (val < 0) {
                        this.ItemToolTips[j].text = BlueColor + this.ItemToolTips[j].text + "[-]";
                        this.ItemToolTipsValue[j].text = BlueColor + this.ItemToolTipsValue[j].text + "[-]";

                        // Slot 4 is the only slot tied to ItemTopTipsArrow[0]. It shows "down_a"
                        // for a negative value and "up_a" for a positive one.
                        if (j == 4) {
                            this.ItemTopTipsArrow[0].gameObject.SetActive(true);
                            this.ItemTopTipsArrow[0].spriteName = "down_a";
                            this.ItemTopTipsArrow[0].MakePixelPerfect();
                        }

                    }
                    else if (val > 0) {
                        this.ItemToolTips[j].text = RedColor + this.ItemToolTips[j].text + "[-]";
                        this.ItemToolTipsValue[j].text = RedColor + this.ItemToolTipsValue[j].text + "[-]";

                        if (j == 4) {
                            this.ItemTopTipsArrow[0].gameObject.SetActive(true);
                            this.ItemTopTipsArrow[0].spriteName = "up_a";
                            this.ItemTopTipsArrow[0].MakePixelPerfect();
                        }
                    }
                    else {
                        this.ItemToolTips[j].text = this.ItemToolTips[j].text.Replace(RedColor, string.Empty).Replace(BlueColor, string.Empty).Replace("[-]", string.Empty);
                        this.ItemToolTipsValue[j].text = this.ItemToolTipsValue[j].text.Replace(RedColor, string.Empty).Replace(BlueColor, string.Empty).Replace("[-]", string.Empty);

                        if (j == 4) {
                            this.ItemTopTipsArrow[0].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a jewel slot opening cost: the message, the icon for the cost type, and the amount
    /// under board/cost. OK runs _okDlg, and there is no second-button delegate.
    /// </summary>
    public void SetJewelSlotOpenCostPopup(string _msg, ServerCommon.RewardType _costtype, int _costvalue, delegatePopupMessage _okDlg)
    {
        // z = (open count + 1) * -5. With two popups already open this gives -15, five units more
        // negative than the one before. The count does not yet include this popup.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
        this._PType = PopupType.JewelSlotOpen;

        if (this.PopupText != null)
            this.PopupText.text = _msg;

        this.Btn1Dlg = _okDlg;
        this.Btn2Dlg = null;

        // Every FindChild path must exist. A missing child returns null, and the next GetComponent
        // call then throws NullReferenceException.
        Transform trans = this.transform.FindChild("Camera/Anchor/Panel/board");

        Transform costitemTrans = trans.FindChild("cost/icon");
        costitemTrans.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_costtype);
        costitemTrans.GetComponent<UISprite>().MakePixelPerfect();

        Transform costvalueTrans = trans.FindChild("cost/num");
        costvalueTrans.GetComponent<UILabel>().text = _costvalue.ToString();

        // Small popups are removed before this one registers itself, and SortCamera runs last so
        // that it sees the updated list.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Free variant: shows free_btn and hides buy_btn. A null or empty _freeBtnText falls back to
    /// the localized mainlobby entry 30.
    /// </summary>
    public void SetCheckCostPopup(string _msg, delegatePopupMessage _okdel, string _freeBtnText)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
        this._PType = PopupType.CheckPrice;

        if (this.PopupText != null)
            this.PopupText.text = _msg;

        this.Btn1Dlg = _okdel;
        this.Btn2Dlg = null;

        Transform trans = this.transform.FindChild("Camera/Anchor/Panel");
        trans.FindChild("free_btn").gameObject.SetActive(true);
        trans.FindChild("free_btn/Label").GetComponent<UILabel>().text = string.IsNullOrEmpty(_freeBtnText) ? SSLocalization.Get("mainlobby", 30) : _freeBtnText;

        trans.FindChild("buy_btn").gameObject.SetActive(false);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Priced variant: the reverse of the free variant. buy_btn shows the icon for _priceType and
    /// the long price as plain digits.
    /// </summary>
    public void SetCheckCostPopup(string _msg, delegatePopupMessage _okdel, ServerCommon.RewardType _priceType, long _priceValue)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
        this._PType = PopupType.CheckPrice;

        if (this.PopupText != null)
            this.PopupText.text = _msg;

        this.Btn1Dlg = _okdel;
        this.Btn2Dlg = null;

        Transform trans = this.transform.FindChild("Camera/Anchor/Panel");
        trans.FindChild("free_btn").gameObject.SetActive(false);
        trans.FindChild("buy_btn").gameObject.SetActive(true);

        Transform iconTrans = trans.FindChild("buy_btn/icon");

        iconTrans.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_priceType);
        iconTrans.GetComponent<UISprite>().MakePixelPerfect();
        trans.FindChild("buy_btn/price").GetComponent<UILabel>().text = _priceValue.ToString();

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Fills the costume sale texts without changing _PType or any button delegate. SubText needs
    /// at least four entries.
    /// </summary>
    public void SetCostumeSaleBuff(string _SaleMsg, string _Msg, int _DiscountRate, string _RemainMsg)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        if (this.SubText != null)
        {
            // Only an exactly empty string skips this block. A null _SaleMsg is not equal to
            // string.Empty, so it still activates the parent and sets the text.
            if (_SaleMsg != string.Empty)
            {
                this.SubText[0].transform.parent.gameObject.SetActive(true);
                this.SubText[0].text = _SaleMsg;
            }

            this.SubText[1].text = _Msg;

            // Both conditions must hold for the costume 73 text to fill both labels. For example,
            // with rate 0 and a null _RemainMsg the else branch runs and formats entry 78 with 0.
            if (_DiscountRate <= 0 && _RemainMsg != null)
            {
                this.SubText[2].text = SSLocalization.Format("costume", 73);
                this.SubText[3].text = SSLocalization.Format("costume", 73);
            }
            else
            {
                this.SubText[2].text = SSLocalization.Format("costume", 78, _DiscountRate);
                this.SubText[3].text = _RemainMsg;
            }
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Shows diamond and ruby costs with a discount rate. Both costs are truncated toward zero by
    /// the int cast, so 1499.9 shows as 1499. The "[b]" prefix makes the numbers bold.
    /// </summary>
    public void SetCostumeSaleBuffOkClr(string _MainMSG, float _DiaCost, float _RubyCost, int _DiscountRate, delegatePopupMessage _OKDelegate)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        if(this.SubText != null)
        {
            int iDCost = (int)_DiaCost;
            int iRCost = (int)_RubyCost;

            if(this.SubText != null)
            {
                this.SubText[0].text = _MainMSG;
                this.SubText[1].text = string.Format("[b]{0}", iDCost);
                this.SubText[2].text = string.Format("[b]{0}", iRCost);
                this.SubText[3].text = SSLocalization.Format("costume", 84, _DiscountRate);
            }
        }

        // The old handlers are cleared so that earlier OK actions no longer fire. The new handler
        // runs _OKDelegate first and then PressCLRBtn. A null _OKDelegate throws only when the
        // button is clicked.
        this.RightBtn.GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Set(this.RightBtn.GetComponent<UIButton>().onClick, () => { _OKDelegate(); this.PressCLRBtn(); });

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Minimal dialog that sets only the ScenarioAutoClear type and the OK delegate.
    /// </summary>
    public void SetBasicWorldMapClearPopup(delegatePopupMessage _okdel)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
        this._PType = PopupType.ScenarioAutoClear;

        this.Btn1Dlg = _okdel;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Generic discount dialog. The discount child's tooltip is set with false, and PopupText must
    /// be assigned because it is written without a null check.
    /// </summary>
    public void SetBagicDiscountPopup(PopupType _PopupType, string _Msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, ServerCommon.DiscountCategory _Category, ServerCommon.PacketType _PacketType)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        ManagerCS.instance.SetDiscountEventTooltip(this.transform.FindChild("Camera/Anchor/Panel/discount").gameObject, false);
        this._PType = _PopupType;
        this.PopupText.text = _Msg;

        this.Btn1Dlg = okdlg;
        this.Btn2Dlg = clrdlg;

        if (_PopupType == PopupType.OKCLRINGAME)
        {
            // Only for OKCLRINGAME: a UIKeyBinding is added to SetInfo so that pressing Escape
            // acts as a press and click on it.
            this.SetInfo.AddComponent<UIKeyBinding>();

            this.SetInfo.GetComponent<UIKeyBinding>().keyCode = KeyCode.Escape;
            this.SetInfo.GetComponent<UIKeyBinding>().modifier = UIKeyBinding.Modifier.None;
            this.SetInfo.GetComponent<UIKeyBinding>().action = UIKeyBinding.Action.PressAndClick;
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Plain OK dialog with no button delegates. The message goes into the ItemName label rather
    /// than PopupText.
    /// </summary>
    public void SetAwakenSkillSalfBuffPopup(string _PopupMsg)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
        this._PType = PopupType.OK;

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;
        this.ItemName.text = _PopupMsg;

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
}
