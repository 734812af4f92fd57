using UnityEngine;

public partial class NetworkCS
{
    /// <summary>
    /// True when the last reply succeeded (ResultValue 0); otherwise its error message is shown
    /// and okdlg runs when the popup is closed.
    /// </summary>
    public static bool CheckNetworkError(delegatePopupMessage okdlg = null)
    {
        if (ResultValue == 0)
        {
            return true;
        }

        PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(ResultValue), okdlg);
        return false;
    }

    /// <summary>
    /// Shows the error message of the last reply (handed to UIController.changedlg to show it after
    /// a screen change).
    /// </summary>
    public static void MakeErrorPopup()
    {
        PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(ResultValue));
    }
}
