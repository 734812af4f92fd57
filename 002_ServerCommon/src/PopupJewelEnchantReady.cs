/*
 * Fills an enchant preview popup with the experience to be gained, the number of enchant steps to
 * add, each of the three option lines at the resulting step, and a message naming the jewel.
 */
using UnityEngine;
using ServerCommon.Jewels;
using ServerCommon;

public class PopupJewelEnchantReady : MonoBehaviour
{
    public UILabel AddEnchantExp;
    public UILabel AddEnchantStep;
    public UILabel[] Option;
    public UILabel Explain;

    public void SetJewelEnchantReadyPopup(JewelPrime _jewelinfo, int _enchantExp, int _enchantEncStep)
    {
        AddEnchantExp.text = SSLocalization.Format("heroEquip", 212, _enchantExp);

        AddEnchantStep.text = _enchantEncStep.ToString();

        JewelOptionDesc option;
        string value = string.Empty;

        option = _jewelinfo.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.WEAPON);
        // The value is looked up at the step the jewel would reach, ent_st plus the added steps,
        // and is put into the option's explanation template.
        value = TableManagerCS.instance.JewelTable.GetOptionValue(option.idx, _jewelinfo.ent_st + _enchantEncStep).ToString();
        // When steps are added, the value is wrapped in an NGUI colour tag so the changed number
        // stands out; for example, ent_st 3 with 2 added steps shows the step 5 value coloured,
        // and 0 steps shows the current value plain.
        Option[0].text = string.Format(TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx), (_enchantEncStep == 0) ? value : string.Format("[8bde2a]{0}[-]", value)); 
        
        option = _jewelinfo.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.ARMOR);
        value = TableManagerCS.instance.JewelTable.GetOptionValue(option.idx, _jewelinfo.ent_st + _enchantEncStep).ToString();
        Option[1].text = string.Format(TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx), (_enchantEncStep == 0) ? value : string.Format("[8bde2a]{0}[-]", value)); 
        
        option = _jewelinfo.optlist.Find(row => row.type == ServerCommon.Enums.JewelApplyType.ACCESSORY);
        value = TableManagerCS.instance.JewelTable.GetOptionValue(option.idx, _jewelinfo.ent_st + _enchantEncStep).ToString();
        Option[2].text = string.Format(TableManagerCS.instance.JewelTable.GetOptionExplain(option.idx), (_enchantEncStep == 0) ? value : string.Format("[8bde2a]{0}[-]", value)); 

        string jewelName = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(_jewelinfo.jidx).name;
        Explain.text = SSLocalization.Format("heroEquip", 182, jewelName);
    }
}
