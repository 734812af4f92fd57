/*
 * A confirmation popup that shows a message, a reward-type icon and a value text; Init stores the
 * Popup and two optional callbacks, and each button runs its callback, if any, before removing the
 * popup.
 */
using UnityEngine;
using ServerCommon;

public class PopupResOKCLR : MonoBehaviour {

    public UILabel MessageLabel;
    public UIButton Button1;
    public UIButton Button2;
    public UISprite IconSprite;
    public UILabel ValueLabel;

    Popup popup;
    delegatePopupMessage btn1dlg;
    delegatePopupMessage btn2dlg;

    //-------------------------------------------------------------------------------------------------

    public void SelectOKBtn()
    {
        if (btn1dlg != null)
        {
            btn1dlg();
        }
        popup.RemovePop();
    }

    public void SelectCloseBtn()
    {
        if (btn2dlg != null)
        {
            btn2dlg();
        }
        popup.RemovePop();
    }

    public void Init(Popup _popup, string _msg, RewardType _rewardtype, string _value, delegatePopupMessage _btn1dlg, delegatePopupMessage _btn2dlg)
    {
        popup = _popup;
        btn1dlg = _btn1dlg;
        btn2dlg = _btn2dlg;

        setUI(_msg, _rewardtype, _value);
    }

    void setUI(string _msg, RewardType _rewardtype, string _value)
    {
        MessageLabel.text = _msg;
        // The icon sprite name comes from the reward type alone, while the value is shown exactly
        // as the string given.
        IconSprite.spriteName = TableManagerCS.instance.FindIconName(_rewardtype);
        ValueLabel.text = _value;
    }
}
