/*
 * A two-button confirmation popup: Init stores the owning Popup and two optional callbacks and
 * fills the message and both button labels, and each button handler runs its callback, if any, and
 * then removes the popup, so Init must run before either button is pressed.
 */
using UnityEngine;

public class PopupOKButton3 : MonoBehaviour {

    public UILabel MessageLabel;
    public UILabel Button1Label;
    public UILabel Button2Label;
    public UIButton Button1;
    public UIButton Button2;

    Popup popup;
    delegatePopupMessage btn1dlg;
    delegatePopupMessage btn2dlg;

    //-------------------------------------------------------------------------------------------------

    public void SelectBtn1()
    {
        // A null callback is allowed; the popup is still removed either way.
        if (btn1dlg != null)
        {
            btn1dlg();
        }
        popup.RemovePop();
    }

    public void SelectBtn2()
    {
        if (btn2dlg != null)
        {
            btn2dlg();
        }
        popup.RemovePop();
    }

    public void Init(Popup _popup, string _msg, string _btn1msg, string _btn2msg,
                     delegatePopupMessage _btn1msgdlg, delegatePopupMessage _btn2msgdlg)
    {
        popup = _popup;
        btn1dlg = _btn1msgdlg;
        btn2dlg = _btn2msgdlg;

        setUI(_msg, _btn1msg, _btn2msg);
    }

    void setUI(string _msg, string _btn1msg, string _btn2msg)
    {
        MessageLabel.text = _msg;
        Button1Label.text = _btn1msg;
        Button2Label.text = _btn2msg;
    }
}
